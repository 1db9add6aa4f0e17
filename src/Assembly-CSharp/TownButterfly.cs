/*
 * Moves a butterfly forever between random points in one of two horizontal bands, the upper band
 * when isUp is set. Start places it at a random point, and each finished position tween registers
 * the next move.
 */
using UnityEngine;

public class TownButterfly : MonoBehaviour {
	public bool isUp = false;
	// Use this for initialization
	void Start () {
		float xPos = Random.Range (-300, 300) / 100f;
		float yPos = 0;
		if (isUp) {
			yPos = Random.Range (-650, -500) / 100f;
		}else{
			yPos = Random.Range (-1100, -850) / 100f;
		}
		this.transform.localPosition = new Vector3 (xPos, yPos, 0f);
		GoNextPostion ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void GoNextPostion(){
		float xPos = Random.Range (-300, 300) / 100f;
		float yPos = 0;
		// Integer Random.Range excludes its maximum, so durations run from 3.5 to 5.49 s and
		// delays from 0.5 to 1.99 s.
		float timeTween = Random.Range (350, 550) / 100f;
		float waitTween = Random.Range (50, 200) / 100f;
		if (isUp) {
			yPos = Random.Range (-650, -500) / 100f;
		}else{
			yPos = Random.Range (-1100, -850) / 100f;
		}
		// x scale is 1 when heading left and -1 otherwise, so the sprite faces its direction of
		// travel.
		if(xPos < this.transform.localPosition.x){
			this.transform.localScale = new Vector3(1f,1f,1f);
		}else{
			this.transform.localScale = new Vector3(-1f,1f,1f);
		}
		TweenPosition tw = TweenPosition.Begin(gameObject,timeTween,new Vector3(xPos, yPos,0f));
		tw.delay = waitTween;
		// The callback is not one-shot, so each new tween starts the chain again.
		EventDelegate.Add(tw.onFinished,GoNextPostion);
	}
}
