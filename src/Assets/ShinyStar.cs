/*
 * After delayTime, replays the object's TweenAlpha from its start every delayTime seconds.
 */
using UnityEngine;

public class ShinyStar : MonoBehaviour 
{
	public float delayTime;
	
	TweenAlpha twAlp;
	
	// Use this for initialization
	void Start () 
	{
		twAlp = gameObject.GetComponent<TweenAlpha>();
		
		InvokeRepeating("startEffect",delayTime,(float)1);
	}
	
	private void startEffect()
	{
		CancelInvoke("startEffect");
		
		// The first replay is immediate.
		InvokeRepeating("showStar",0,delayTime);
	}
	
	private void showStar()
	{
		twAlp.Reset();
		twAlp.PlayForward();
	}
}
