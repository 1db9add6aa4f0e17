/*
 * Loops a star burst: each star grows from the centre to the position and scale it had at Start,
 * fades out, and restarts while isAutoPlay is true. Stars start at staggered times based on the
 * last character of their name.
 */
using UnityEngine;

public class SubRecipeStar : MonoBehaviour
{
	private Vector3 targetPos = Vector3.zero;
	private Vector3 targetScale = Vector3.zero;
	private float delayTime = 0;
	private float disTime = 0;
	public bool isAutoPlay = true;
	
	// Use this for initialization
	void Start ()
	{
		targetPos = transform.localPosition;
		targetScale = transform.localScale;
	
		// The name must end in a digit: "Star6" gives 6 % 4 = 2 and a delay of 0.4 s.
		int thisIndex = int.Parse(name.Substring(name.Length - 1));
		delayTime = (thisIndex % 4) * 0.2f;
		PlayEffect();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void PlayEffect()
	{
		UITexture uiTex = GetComponent<UITexture>();
		uiTex.alpha = 1;
		transform.localPosition = new Vector3(0,0,0);
		transform.localScale = new Vector3(0,0,1);
		
		TweenScale ts = TweenScale.Begin(gameObject,1.0f,targetScale);
		ts.delay = delayTime;
		TweenPosition tp = TweenPosition.Begin(gameObject,1.0f,targetPos);
		tp.delay = delayTime;
		EventDelegate.Add(tp.onFinished, CompletedAppera);
		// The fade shrinks as the delay grows: 0.4 + 1.0 + 0.6 = 2 s, so every star's cycle lasts
		// 2 s and staggered stars stay in step.
		disTime = 1.0f - delayTime;
	}
	
	void CompletedAppera()
	{
		TweenAlpha ta = TweenAlpha.Begin(gameObject,disTime,0);
		if(isAutoPlay){
			EventDelegate.Add(ta.onFinished, PlayEffect);
		}
	}
	
}
