// Stand-in for NGUI (not available here): UIScrollView, a panel whose content is dragged; ResetPosition brings it back to its start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStart;

	void Awake()
	{
		mStart = transform.localPosition;
	}

	public void ResetPosition()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
		transform.localPosition = mStart;
	}
}
