// Stand-in for NGUI (not available here): UIPanel, the holder of widgets: alpha over its widgets, draw depth and clip region.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int depth;
	public Vector4 baseClipRegion;
	float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
