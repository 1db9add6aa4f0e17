using UnityEngine;

/// <summary>
/// Touch live2d.
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/gameTouchLive2d/Beat Collect")]
public class BeatCollect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		TweenAlpha ta = GetComponent<TweenAlpha>();
		EventDelegate.Add(ta.onFinished,CompletedAlpha);
	}
	
	private void CompletedAlpha()
	{
		NGUITools.Destroy(gameObject);
	}
}
