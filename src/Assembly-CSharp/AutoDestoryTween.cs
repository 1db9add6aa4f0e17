/*
 * Destroys its GameObject once one NGUI tween on it finishes. The inspector-set tweenType picks
 * which tween component Start hooks, and CompltetedTween is added to that tween's onFinished list.
 */
using UnityEngine;

public class AutoDestoryTween : MonoBehaviour {
	public enum TWEEN_TYPE {TweenTypeAlpha, TweenTypeScale, TweenTypePostion, TweenTypeColor, TweenTypeRoation}
	public TWEEN_TYPE tweenType;
	// Use this for initialization
	void Start () {
		switch (tweenType) {
		case TWEEN_TYPE.TweenTypeAlpha:
			TweenAlpha ta =  GetComponent<TweenAlpha> ();
			// The true argument makes this a one-shot callback that NGUI removes after it fires.
			EventDelegate.Add(ta.onFinished, CompltetedTween,true);
			break;
		case TWEEN_TYPE.TweenTypeScale:
			TweenScale ts = GetComponent<TweenScale>();
			EventDelegate.Add(ts.onFinished, CompltetedTween,true);
			break;
		case TWEEN_TYPE.TweenTypePostion:
			TweenPosition tp = GetComponent<TweenPosition>();
			EventDelegate.Add(tp.onFinished, CompltetedTween,true);
			break;
		case TWEEN_TYPE.TweenTypeColor:
			TweenColor tc = GetComponent<TweenColor>();
			EventDelegate.Add(tc.onFinished, CompltetedTween,true);
			break;
		case TWEEN_TYPE.TweenTypeRoation:
			TweenRotation tr = GetComponent<TweenRotation>();
			EventDelegate.Add(tr.onFinished, CompltetedTween,true);
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// This removes the whole GameObject, not only the tween, so every component on it goes too.
	/// </summary>
	void CompltetedTween(){
		NGUITools.Destroy (gameObject);
	}
}
