// Stand-in for NGUI (not available here): SpringPanel, while enabled springs its panel's local position to target, then turns itself off.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 pos = transform.localPosition;
		// Unlike NGUI, clipOffset stays unchanged.
		pos = pos + (target - pos) * (1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime));
		if (Vector3.Distance(pos, target) < 0.01f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}
}
