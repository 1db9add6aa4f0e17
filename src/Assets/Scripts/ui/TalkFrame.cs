/*
 * Drives a dialogue box that shows a speaker name and a line of talk typed out character by
 * character, then waits for the player to continue. A caller sets a completion callback with
 * SetCallback, then feeds each line through SetRoleName and SetRoleTalk. Typing ends in
 * CompletedTalkTyped, which shows the continue marker. ClickContinue then either fires the
 * callback or finishes typing early. The auto and turbo flags in Global, toggled by the skip
 * button, decide whether lines advance by themselves and how fast they type.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Enjoy Cookie/ui/talk/Talk Frame")]
public class TalkFrame : MonoBehaviour
{
	/// <summary>
	/// Invoked on every advance and kept afterwards, so one callback serves a whole run of lines
	/// until replaced.
	/// </summary>
	EnjoyParameters.OnCompleted callback;
	public GameObject prefabLogs;
	
	UIPanel planeFrame;
	UILabel labeName;
	UILabel labeTalk;
	UITexture textureContinue;
	/// <summary>
	/// Starts at 0, so a first SetTalkSize(0) changes nothing and the label keeps its own font
	/// size.
	/// </summary>
	int talkSize;
	UIButton btnSkip;
	bool isKeep;
	UITexture FrameBack1;
	UITexture FrameBack2;
	UITexture FrameBack3;
	UITexture RoleHead;
		
	
	/// <summary>
	/// Children are looked up by object name. In the "Live2D" scene the skip and log buttons are
	/// destroyed rather than wired.
	/// </summary>
	void Awake ()
	{
		planeFrame = gameObject.GetComponent<UIPanel> ();
		labeName = gameObject.GetComponent<UILabel> ("LabelName");
		labeTalk = gameObject.GetComponent<UILabel> ("LabelTalk");
		labeTalk.isIgnoreSpace = true;
		textureContinue = gameObject.GetComponent<UITexture> ("FrameContinue");
		textureContinue.gameObject.SetActive (false);
		planeFrame.alpha = 0f;
		btnSkip = gameObject.GetComponent<UIButton> ("BtnSkip");
		var btnLogs = gameObject.GetComponent<UIButton>("BtnLogs");
		if (btnSkip != null) {
			if (Application.loadedLevelName == "Live2D") {
				NGUITools.Destroy (btnSkip.gameObject);
			} else {
				// Registered as non-one-shot (false) so the button keeps working on every press;
				// the label colour is synced to the current auto flag right away.
				EventDelegate.Add (btnSkip.onClick, ClickTypingMode, false);
				UpdateSkipButton ();
			}
		}
		if (btnLogs != null) {
			if (Application.loadedLevelName == "Live2D") {
				NGUITools.Destroy (btnLogs.gameObject);
			} else {
				EventDelegate.Add (btnLogs.onClick, ClickLogs);
			}
		}
	}
	
	
	public void SetCallback (EnjoyParameters.OnCompleted back)
	{
		callback = back;
	}
	
	public void SetRoleName (string roleName)
	{
		if (labeName != null) {
			if (Member.myMember != null) {
				// Replaces the "#name#" and "#family#" placeholders with the member's first and
				// last name, or with fixed fallback text when no member is loaded.
				roleName = roleName.Replace ("#name#", Member.myMember.firstname);
				roleName = roleName.Replace ("#family#", Member.myMember.lastname);
			} else {
				roleName = roleName.Replace ("#name#", "名");
				roleName = roleName.Replace ("#family#", "姓");
			}
			labeName.text = roleName;
		}
	}
	
	TypewriterEffect typeEffect;
	string nowTalk;
	public void SetRoleTalk (string talk, bool isFirstFrame)
	{
		nowTalk = talk;
		if (Member.myMember != null) {
			nowTalk = nowTalk.Replace ("#name#", Member.myMember.firstname);
			nowTalk = nowTalk.Replace ("#family#", Member.myMember.lastname);
		} else {
			nowTalk = nowTalk.Replace ("#name#", "名");
			nowTalk = nowTalk.Replace ("#family#", "姓");
		}
			
		textureContinue.gameObject.SetActive (false);
		// Hands the continue input to UiTalk so a tap anywhere routes to ClickContinue while this
		// line is active.
		UiTalk.uiTalk.SetContinue (true, ClickContinue);
		if (isFirstFrame) {
			planeFrame.alpha = 0f;
			labeTalk.text = string.Empty;
			// The first frame fades the panel in over 0.1 s after a 0.3 s delay; typing only
			// starts when that fade finishes, through a one-shot handler.
			TweenAlpha ta = TweenAlpha.Begin (planeFrame.gameObject, 0.1f, 1f);
			ta.delay = 0.3f;
			ta.method = UITweener.Method.EaseOut;
			EventDelegate.Add (ta.onFinished, AddTypewriterEffect, true);
		} else {
			planeFrame.alpha = 1f;
			AddTypewriterEffect ();
		}
	}
	
	void AddTypewriterEffect ()
	{
		// Removing the previous effect first keeps a single typewriter on the label, so an old one
		// cannot call CompletedTalkTyped late.
		if (typeEffect != null) {
			Destroy (typeEffect);
			typeEffect = null;
		}
		labeTalk.text = nowTalk;
		typeEffect = labeTalk.gameObject.AddComponent ("TypewriterEffect") as TypewriterEffect;
		typeEffect.callback = CompletedTalkTyped;
		if (Global.isTalkTurbo == false) {
			// At 20 characters per second a 40-character line takes 2 s; turbo's 1000 makes it
			// nearly instant.
			typeEffect.charsPerSecond = 20;
		} else {
			typeEffect.charsPerSecond = 1000;
		}
	}
	
	public void SetTalkSize (int size)
	{
		if (talkSize != size) {
			talkSize = size;
			// A size of 0 means the default of 30 points; any other value is used as the font size
			// directly.
			switch (talkSize) {
			case 0:
				labeTalk.fontSize = 30;
				break;
			default:
				labeTalk.fontSize = talkSize;
				break;
			}
		}
	}
	
	
	
	void CompletedTalkTyped ()
	{
		// The null check makes this run once per line even though both the typewriter callback and
		// the skip button can call it.
		if (typeEffect != null) {
			Destroy (typeEffect);
			typeEffect = null;
			// complete talk. Show continue frame
			textureContinue.gameObject.SetActive (true);

			if (Global.isTalkAuto) {
				StartCoroutine (WaitForNext ());
			}

			RoleBig.roleBig.StopTalking();
		}
	}
	
	IEnumerator WaitForNext ()
	{
		if (Global.isTalkTurbo) {
			yield return new WaitForSeconds (0.2f);
		} else {
			yield return new WaitForSeconds (1.0f);
		}
		ClickContinue ();
	}
	
	/// <summary>
	/// Works in two phases: while typing, a click ends typing at once; once the continue marker is
	/// visible, a click advances.
	/// </summary>
	void ClickContinue ()
	{
		if (textureContinue.gameObject.activeSelf) {
			textureContinue.gameObject.SetActive (false);
			if (UiTalk.uiTalk != null) {
				UiTalk.uiTalk.SetContinue (false, ClickContinue);
			}
			if (callback != null) {
				// With keep set (SetKeep(1)), the name and text stay visible after advancing
				// instead of being cleared.
				if (!isKeep) {
					labeName.text = string.Empty;
					labeTalk.text = string.Empty;
				}
				EnjoySound.StopSounds (EnjoySound.SoundType.SoundVoice);
				
				callback ();
			}
		} else if (labeTalk != null) {
			TypewriterEffect _typeEffect = labeTalk.gameObject.GetComponent<TypewriterEffect> ();
			if (_typeEffect != null) {
				_typeEffect.EndTyping ();
			}
		}
	}
	
	public void CloseTalkFrame ()
	{
		planeFrame.alpha = 0f;
	}
	
	void ClickTypingMode ()
	{
		UIButton btn = UIButton.current;
		switch (btn.name) {
		case "BtnSkip":
			// One button flips auto and turbo together, so both normally change in step.
			Global.isTalkAuto = !Global.isTalkAuto;
			Global.isTalkTurbo = !Global.isTalkTurbo;
			UpdateSkipButton ();
			
			// Text is completed at once only when no choice is waiting and no gift panel is
			// showing, so a pending selection is not skipped past.
			if (Global.isTalkTurbo == true && UiTalk.uiTalk != null && !UiTalk.uiTalk.HasSelection ()) {
				if (UiMasterGift.uiMasterGift == null || !UiMasterGift.uiMasterGift.IsShow ()) {
					labeTalk.text = nowTalk;
					CompletedTalkTyped ();
				}
			}
			break;
		}
	}
	
	void UpdateSkipButton ()
	{
		UILabel label = btnSkip.gameObject.GetComponent<UILabel> ("LabelSkip");
		if (label != null) {
			if (Global.isTalkAuto) {
				label.color = Color.yellow;
			} else {
				label.color = Color.white;
			}
		}
		if (UiTalk.uiTalk != null) {
			UiTalk.uiTalk.SetTypeAuto ();
		}
	}
	
	public void SetTypeAuto ()
	{
		if (Global.isTalkAuto && textureContinue.gameObject.activeSelf) {
			ClickContinue ();
		}
	}
	
	public void SetTypeTurbo ()
	{
		if (Global.isTalkTurbo && typeEffect != null) {
			typeEffect.EndTyping ();
		}
	}
	
	public void SetFrameMode (int mode)
	{
		if (FrameBack1 == null) {
			FrameBack1 = gameObject.GetComponent<UITexture> ("FrameBack1");
			FrameBack2 = gameObject.GetComponent<UITexture> ("FrameBack2");
			FrameBack3 = gameObject.GetComponent<UITexture> ("FrameBack3");
			RoleHead = gameObject.GetComponent<UITexture> ("RoleHead");
		}
		
		// Modes 1 to 3 each show exactly one of the three backgrounds; only mode 2 shows the head
		// image and only mode 3 hides the name. Other values change nothing.
		switch (mode) {
		case 1:
			labeName.gameObject.SetActive (true);
			
			labeName.transform.localPosition = new Vector3 (-210, labeName.transform.localPosition.y, labeName.transform.localPosition.x);
			
			FrameBack1.gameObject.SetActive (true);
			FrameBack2.gameObject.SetActive (false);
			FrameBack3.gameObject.SetActive (false);
			RoleHead.gameObject.SetActive (false);
			break;
		case 2:
			labeName.gameObject.SetActive (true);
			
			labeName.transform.localPosition = new Vector3 (-150, labeName.transform.localPosition.y, labeName.transform.localPosition.x);
			
			FrameBack1.gameObject.SetActive (false);
			FrameBack2.gameObject.SetActive (true);
			FrameBack3.gameObject.SetActive (false);
			RoleHead.gameObject.SetActive (true);
		
			break;
//no name and head
		case 3:
			labeName.gameObject.SetActive (false);
			
			FrameBack1.gameObject.SetActive (false);
			FrameBack2.gameObject.SetActive (false);
			FrameBack3.gameObject.SetActive (true);
			RoleHead.gameObject.SetActive (false);
			break;
		default:
			break;
		}
	}
	
	public void SetKeep (int keep)
	{
		// Only 1 turns keep on; every other value turns it off.
		isKeep = keep == 1;
	}
	
	void ClickLogs ()
	{
		NGUITools.AddChild(UiTalk.uiTalk.gameObject, prefabLogs);
	}
}
