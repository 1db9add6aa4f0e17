/*
 * Fades a numbered beat in, enables its collider once the fade ends, then after keepTime shrinks
 * it over three seconds and destroys it; the number read from its name staggers both delays.
 */
using UnityEngine;

/// <summary>
/// Touch live2d.
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/gameTouchLive2d/Beat Spin")]
public class BeatSpin : MonoBehaviour {
	
	static public float keepTime = 10.0f;
	
	BoxCollider box;
	
	// Use this for initialization
	void Start () {
		// The name must be "Beat" plus an integer, or int.Parse throws; for example, Beat3 fades
		// in after 0.6s and starts shrinking after 10.3s.
		int no = int.Parse(name.Substring("Beat".Length));

		box = GetComponent<BoxCollider>();
		box.enabled =false;

		

		TweenAlpha ta = GetComponent<TweenAlpha>();
		ta.enabled = false;
		ta.Reset();
		ta.from = 0f;
		ta.to = 1f;
		ta.delay = 0.3f + (no)*0.1f;
		ta.enabled = true;
		EventDelegate.Add(ta.onFinished,CompletedDisplay);

		TweenScale ts = GetComponent<TweenScale>();
		ts.enabled = false;
		ts.Reset();
		ts.from = new Vector3(1,1,1);
		ts.to = new Vector3(0.5f,0.5f,1f);
		ts.duration = 3.0f;
		ts.delay = (no)*0.1f + keepTime;
		ts.enabled = true;
		EventDelegate.Add(ts.onFinished,CompletedDisappear);
		
		if((no)%2==0){
			Spin sp = this.gameObject.GetComponent<Spin>();
			sp.rotationsPerSecond.z = -0.3f;
		}
	}
	
	private void CompletedDisplay(){
		box.enabled = true;
	}
	
	private void CompletedDisappear(){
		NGUITools.Destroy(this.gameObject);
	}
}
