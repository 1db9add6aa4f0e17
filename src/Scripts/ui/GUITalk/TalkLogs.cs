/*
 * Builds a running transcript of dialogue as a static NGUI markup string through AddLog, and when
 * this panel starts it shows that transcript in a scroll view sized to the screen. Start scales
 * the close button and label to the screen width, then sizes the drag collider and spring target
 * from the label's rendered height. Closing by button or escape removes the escape handler and
 * destroys the panel, but the transcript string is kept.
 */
using UnityEngine;

public class TalkLogs : MonoBehaviour
{
	void Start ()
	{
		UIButton btnClose = EnjoyGameObject.GetComponent< UIButton >( gameObject , "BtnClose" );
		Debug.Log("ScreenScale.screenHeight=" + ScreenScale.screenHeight);
		// The rate stays 1 on screens wider than 640; for example a 480-wide screen gives 480 /
		// 640 = 0.75, which then scales the label and the button's x offset.
		float fScreenRate = 1;
		if(ScreenScale.screenWidth > 640)
		{
		}
		else
		{
			fScreenRate = ((float)ScreenScale.screenWidth / 640f);
		}
		btnClose.transform.localPosition = new Vector3(fScreenRate * -230f , (float)(ScreenScale.screenHeight / 2 - 45), 0);
		EventDelegate.Add (btnClose.onClick, ClickClose, true);
		EnjoyEscape.addEscapeEvent(ClickClose);
		
		UIScrollView scroll = EnjoyGameObject.GetComponent< UIScrollView >( gameObject , "Scroll View" );
		UILabel labelTitle = EnjoyGameObject.GetComponent< UILabel >( scroll.gameObject , "LabelTalk" );
		labelTitle.transform.localScale= new Vector3(fScreenRate , fScreenRate , 1);
		labelTitle.transform.localPosition= new Vector3(fScreenRate * -300 , fScreenRate * -312 , 0);
		labelTitle.text = szTalkLogs;
		// The drag collider is never shorter than 960, so a short transcript still gets a
		// full-height area to drag on.
		int boxHeight = labelTitle.height;
		if(boxHeight < 960)
			boxHeight = 960;
		BoxCollider dragBox = EnjoyGameObject.GetComponent< BoxCollider >( scroll.gameObject , "DragBox" );
		dragBox.size = new Vector3(640 , boxHeight , 1);
		// The spring target is half the scaled label height, for example 2000 * 0.75 / 2 = 750,
		// and enabling the SpringPanel moves the view toward it.
		scroll.GetComponent<SpringPanel>().target.y = labelTitle.height * fScreenRate / 2;
		scroll.GetComponent<SpringPanel>().enabled=true;
		dragBox.transform.localPosition = new Vector3(0 , labelTitle.transform.localPosition.y , 0);
	}
	
	void Update ()
	{
	}
	
	void ClickClose()
	{
		EnjoyEscape.eventRemove();
		NGUITools.Destroy (gameObject);
	}

	/// <summary>
	/// Static, so it is shared by all panels and keeps growing across openings; nothing in this
	/// class clears it.
	/// </summary>
	public static string szTalkLogs = string.Empty;
	public static void AddLog( int mode , string talkName , string talk)
	{
		// Modes 1 and 2 log a speaker header and differ only in its colour, and both drop the
		// whole entry when the name is null or empty. Modes 3 and 4 log the text alone, and any
		// other mode logs nothing.
		switch(mode)
		{
		case 1:
			if(talkName != null && talkName.Length > 0)
			{
				// The name placeholders are filled only while a member is loaded; otherwise they
				// stay in the log as literal text.
				if(Member.myMember != null)
				{
					talkName = talkName.Replace("#name#" , Member.myMember.firstname);
					talkName = talkName.Replace("#family#" , Member.myMember.lastname);
					talk = talk.Replace("#name#" , Member.myMember.firstname);
					talk = talk.Replace("#family#" , Member.myMember.lastname);
				}
				szTalkLogs += "[4b4bff]【" + talkName + "】[-]\n";
				szTalkLogs += talk + "\n\n";
			}
			break;
		case 2:
			if(talkName != null && talkName.Length > 0)
			{
				if(Member.myMember != null)
				{
					talkName = talkName.Replace("#name#" , Member.myMember.firstname);
					talkName = talkName.Replace("#family#" , Member.myMember.lastname);
					talk = talk.Replace("#name#" , Member.myMember.firstname);
					talk = talk.Replace("#family#" , Member.myMember.lastname);
				}
				szTalkLogs += "[ff7df1]【" + talkName + "】[-]\n";
				szTalkLogs += talk + "\n\n";
			}
			break;
		case 3:
		case 4:
			if(Member.myMember != null)
			{
				talk = talk.Replace("#name#" , Member.myMember.firstname);
				talk = talk.Replace("#family#" , Member.myMember.lastname);
			}
			szTalkLogs += talk + "\n\n";
			break;
		}

	}
}
