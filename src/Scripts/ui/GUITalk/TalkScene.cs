/*
 * On start, asks the shared talk UI, if present, to begin its story event.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/talk/Talk Scene")]
public class TalkScene : MonoBehaviour
{
	void Start ()
	{
		if(UiTalk.uiTalk != null)
		{
			UiTalk.uiTalk.CallStoryEvent(true);
		}
	}
	
	void Update ()
	{
	}
}
