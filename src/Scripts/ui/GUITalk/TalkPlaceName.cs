/*
 * Slides a place-name label to the top left of the screen and hands control back through a
 * callback. If the command has no wait, the callback fires as soon as the slide starts. With a
 * wait, the callback is deferred: the slide's end sets movingStatus to 1, Update starts a
 * one-second hold and then a half-second fade, and the fade's end destroys the object before
 * calling back.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Enjoy Cookie/ui/talk/Talk Place Name")]
public class TalkPlaceName : MonoBehaviour
{
	private int movingStatus;
	private EnjoyParameters.OnCompleted callback;
	
	void Update ()
	{
		// Moving from 1 to 2 in the same frame means the hold coroutine starts only once per
		// slide.
		switch(movingStatus)
		{
		case 1:
			movingStatus = 2;
			StartCoroutine (WaitForDisable());
			break;
		}
	}
	
	IEnumerator WaitForDisable()
	{
		yield return new WaitForSeconds (1.0f);
		TweenAlpha taPlace = TweenAlpha.Begin(gameObject , 0.5f , 0f);
		EventDelegate.Add (taPlace.onFinished , CompletedFade , false);
	}
	
	public void SetPlaceName(Hashtable commandTable , EnjoyParameters.OnCompleted back)
	{
		callback = back;
		string place = commandTable["place"]as string;
		
		movingStatus = 0;
		
		UILabel label = EnjoyGameObject.GetComponent<UILabel>( gameObject, "LabelPlaceName");
		if( label != null)
		{
			label.text = place;
		}
		float moveTime = 1.0f;
		if(Global.isTalkTurbo == true)
		{
			moveTime = 0.2f;
		}
		
		TweenPosition tower;
		// Wider screens use a fixed x of -140; narrower ones sit 180 units in from the left edge,
		// for example -320 + 180 = -140 on a 640-wide screen.
		if(ScreenScale.screenWidth > 640)
		{
			tower = TweenPosition.Begin(gameObject , moveTime , new Vector3(-140f , (float)(ScreenScale.screenHeight / 2 - 80) , 0));
		}
		else
		{
			tower = TweenPosition.Begin(gameObject , moveTime , new Vector3((float)(-ScreenScale.screenWidth / 2 + 180) , (float)(ScreenScale.screenHeight / 2 - 80) , 0));
		}
		
		bool isWait = false;
		// A "wait" value that is not an integer makes int.Parse throw here.
		if(commandTable["wait"] != null && int.Parse(commandTable["wait"] as string) >= 1)
		{
			isWait = true;
		}


		if(isWait == true)
			EventDelegate.Add (tower.onFinished , CompletedMove , false);
		else
		{
			if(callback != null)
			{
				callback();
			}
		}
	}
	
	void CompletedMove()
	{
		movingStatus = 1;
	}

	void CompletedFade()
	{
		movingStatus = 3;
		NGUITools.Destroy(gameObject);
		if(callback != null)
		{
			callback();
		}
	}
}
