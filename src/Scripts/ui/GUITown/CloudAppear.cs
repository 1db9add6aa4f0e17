/*
 * Drifts a cloud right to x 7.5, then tells CloudLoop it has gone, destroys it and asks CloudLoop
 * for a new one.
 */
using UnityEngine;

public class CloudAppear : MonoBehaviour
{
	void Start ()
	{
		TweenPosition tween;
		// A cloud starting left of -1 takes 60 seconds to cross and any other takes 30, so its
		// speed roughly evens out over the longer trip.
		if(transform.localPosition.x < -1)
		{
			tween = TweenPosition.Begin(gameObject , 60f , new Vector3(7.5f , transform.localPosition.y , transform.localPosition.z));
		}
		else
		{
			tween = TweenPosition.Begin(gameObject , 30f , new Vector3(7.5f , transform.localPosition.y , transform.localPosition.z));
		}
		EventDelegate.Add(tween.onFinished , CompletedPostion);
	}
	
	void Update ()
	{
	}

	private void CompletedPostion()
	{
		CloudLoop.cloudLoop.DisappearCloud(gameObject);
		Destroy(gameObject);
		CloudLoop.cloudLoop.CreateCloud();
	}
}
