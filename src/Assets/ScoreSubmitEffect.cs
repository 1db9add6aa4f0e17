/*
 * Shows a score that pops and fades. openGui writes the score to its own label and to the
 * ScoreInfo child, resets the position and hides the object. After delayT, StartAnim shows it,
 * scales ScoreInfo to 3x over 0.8 s, fades it out from 0.2 s, and destroys the object when the
 * scale tween finishes.
 */
using UnityEngine;

public class ScoreSubmitEffect : MonoBehaviour 
{
	EnjoyParameters.OnCompleted funBackEffect;
	
	TweenScale twScal;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void openGui(int score,float delayT,EnjoyParameters.OnCompleted funback = null)
	{
		funBackEffect = funback;
		
		UILabel label = gameObject.GetComponent<UILabel>();
		label.text = score.ToString();
		
		UILabel effLabel = EnjoyGameObject.GetComponent<UILabel>(gameObject,"ScoreInfo");
		effLabel.text = score.ToString();
		
		transform.localPosition = new Vector3(0,0,0);
		
		gameObject.SetActive(false);
		
		Invoke("StartAnim",delayT);
		
		// The callback fires at the same delay as the animation start, not when it ends.
		Invoke("startFunback",delayT);
	}
	
	private void startFunback()
	{
		if(funBackEffect != null)
		{
			funBackEffect();
		}
	}
	
	private void StartAnim()
	{
		CancelInvoke("StartAnim");
		
		gameObject.SetActive(true);
		
		UILabel label = EnjoyGameObject.GetComponent<UILabel>(gameObject,"ScoreInfo");
		twScal = TweenScale.Begin(label.gameObject,0.8f,new Vector3(3,3,0));
		twScal.method = UITweener.Method.EaseOut;
		
		EventDelegate.Add(twScal.onFinished,removeObj);
		
		TweenAlpha twAlp = TweenAlpha.Begin(label.gameObject,0.6f,0);
		twAlp.delay = 0.2f;
	}
	
	void removeObj()
	{
		NGUITools.Destroy(gameObject);
	}
}
