/*
 * Runs full-screen colour transitions and narration captions between dialogue lines.
 * SetScreenColor reads a command table and builds either a row of vertical bars or a pair of
 * panels (mode 2). It then tweens their colour, scale or position, or sets the colour at once.
 * SetCaption shows narrated text, waiting for any running transition to finish first. The caption
 * scrolls behind a moving object until CompletedCaptionTyped shows the continue marker. The single
 * stored callback is cleared before each call, so one SetCallback produces at most one
 * notification.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Enjoy Cookie/ui/talk/Talk Light")]
public class TalkLight : MonoBehaviour
{
	EnjoyParameters.OnCompleted callback;
	public GameObject ShutterBar;
	public GameObject PrefebTweenCaption;
	
	UILabel labelCaption;
	TweenColor tweenColor;
	TweenScale tweenScale;
	TweenPosition tweenPosition;
	UITexture textureContinue;
	GameObject[] arryShutters;
	TweenPosition TweenCaption;
	public GameObject PrefebWink;
	/// <summary>
	/// label caption callback wait
	/// </summary>
	string caption;
	
	/// <summary>
	/// Starts at the default 30, so SetTalkSize(0) is a no-op until another size has been set.
	/// </summary>
	int talkSize = 30;
	
	void Awake ()
	{
		UITexture background = gameObject.GetComponent<UITexture> ("Background");
		background.gameObject.SetActive (false);
		labelCaption = gameObject.GetComponent<UILabel> ("LabelCaption");
		labelCaption.isIgnoreSpace = true;
		if (labelCaption != null) {
			labelCaption.gameObject.SetActive (false);
		}
		textureContinue = gameObject.GetComponent<UITexture> ("TextureContinue");
		if (textureContinue != null) {
			textureContinue.enabled = false;
		}
	}
	
	public void SetCallback (EnjoyParameters.OnCompleted back)
	{
		callback = back;
	}
	
	/// <summary>
	/// If a transition tween is still running, its no-wait cleanup handler is swapped for
	/// CompletedFadeShowCaption, so the caption appears only after the screen finishes changing.
	/// Otherwise the caption is parsed at once.
	/// </summary>
	public void SetCaption (string caption)
	{
		this.caption = caption;
		// wait the shutter barrier animation to completeFlg 
		if (tweenScale != null && tweenScale.enabled == true) {
			EventDelegate.Remove (tweenScale.onFinished, CompleteFadeWitgoutWait);
			EventDelegate.Add (tweenScale.onFinished, CompletedFadeShowCaption, false);
		} else if (tweenPosition != null && tweenPosition.enabled == true) {
			EventDelegate.Remove (tweenPosition.onFinished, CompleteFadeWitgoutWait);
			EventDelegate.Add (tweenPosition.onFinished, CompletedFadeShowCaption, false);
		} else if (tweenColor != null && tweenColor.enabled == true) {
			EventDelegate.Remove (tweenColor.onFinished, CompleteFadeWitgoutWait);
			EventDelegate.Add (tweenColor.onFinished, CompletedFadeShowCaption, false);
		} else {
			ParseCaption ();
		}
	}
	
	void ParseCaption ()
	{
		textureContinue.enabled = false;

		if (Member.myMember != null) {
			caption = caption.Replace ("#name#", Member.myMember.firstname);
			caption = caption.Replace ("#family#", Member.myMember.lastname);
		} else {
			caption = caption.Replace ("#name#", "名");
			caption = caption.Replace ("#family#", "姓");
		}
		if (labelCaption != null) {
			labelCaption.gameObject.SetActive (true);
			// The corner brackets become colour tags: text inside them is tinted, and the whole
			// caption is wrapped in white.
			caption = caption.Replace("『", "[FCD000]");
			caption = caption.Replace("』", "[-]");        
			caption = "[FFFFFF]"+caption+"[-]";
			// The label is raised 37 units per line, counting newlines plus one; for example, two
			// newlines give 3 lines and a y of 111.
			int lines = GetLabelLines (caption) + 1;
			labelCaption.gameObject.transform.localPosition = new Vector2 (0, lines * 37);
			
			labelCaption.text = caption;
			UiTalk.uiTalk.SetContinue (true, ClickContinue);
			if (Global.isTalkTurbo == false) {
				// With a font size of 30, labelH is 35. Three lines start the moving object 175
				// above the label and move it to 105 below over 1.5 s. A one-line caption is
				// treated as two lines for this scroll only, after the label is already placed.
				int labelH = labelCaption.fontSize + 5;
				if (lines == 1)
					lines = lines + 1;
				GameObject tweenObj = NGUITools.AddChild (this.gameObject, PrefebTweenCaption);
				tweenObj.transform.localPosition = labelCaption.gameObject.transform.localPosition 
					+ new Vector3 (0, (lines + 2) * labelH, 0);
				TweenCaption = TweenPosition.Begin (tweenObj, lines * 0.5f
					, labelCaption.gameObject.transform.localPosition - new Vector3 (0, lines * labelH, 0));
				
				EventDelegate.Add (TweenCaption.onFinished, CompletedCaptionTyped, false);
			} else {
				CompletedCaptionTyped ();
			}
		}
	}
	
	/// <summary>
	/// Counts only '\n' characters, so automatic word wrap and colour tags do not add lines.
	/// </summary>
	int GetLabelLines (string mText)
	{
		int lines = 0;
		foreach (var c in mText) {
			switch (c) {
			case '\n':
				lines++;
				break;  
			}
		}
		return lines;
	}
	
	void CompletedCaptionTyped ()
	{
		if (TweenCaption != null) {
			NGUITools.Destroy (TweenCaption.gameObject);
		}
		TweenCaption = null;
		// complete talk. Show continue frame
		textureContinue.enabled = true;
		// Places the continue marker by the newline count plus 2; two newlines give 4 and a y of
		// -74.
		int line = GetLabelLines (labelCaption.text) + 2;
		textureContinue.transform.localPosition = new Vector2 (250, -(37 * line) / 2f);
		
		if (Global.isTalkAuto) {
			StartCoroutine (WaitForNext ());
		}
	}
	
	IEnumerator WaitForNext ()
	{
		yield return new WaitForSeconds (1.0f);
		ClickContinue ();
	}
	
	/// <summary>
	/// A click while the caption is still scrolling ends the scroll through CompletedCaptionTyped
	/// instead of advancing. The callback is moved to a local and cleared before the call, so a new
	/// callback set during the call survives.
	/// </summary>
	void ClickContinue ()
	{
		if (textureContinue.enabled == true) {
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, 
						"SP_SFX_GongTaiShi_Chat",
			           1, null, true);
			UiTalk.uiTalk.SetContinue (false, ClickContinue);
			
			labelCaption.gameObject.SetActive (false);
			textureContinue.enabled = false;
			
			EnjoyParameters.OnCompleted temcallback = callback;
			callback = null;
			
			if (temcallback != null) {
				temcallback ();
			}

		} else {
			CompletedCaptionTyped ();
		}
	}
	
	/// <summary>
	/// Keys "r", "g", "b" and "a" must be present as numeric strings; "mode", "time" and "wait" are
	/// optional.
	/// </summary>
	public void SetScreenColor (Hashtable commandTable)
	{
		GameObject shutterObj = null;

		if (labelCaption != null)
		{
			labelCaption.gameObject.SetActive (false);
		}
		if (textureContinue != null) {
			textureContinue.enabled = false;
		}
			
		int type = 0;
		if (commandTable["mode"] != null) {
			type = int.Parse(commandTable["mode"] as string);
		}
		switch (type) {
		// Mode 2 reuses two panels from PrefebWink. A leftover bar row (more than two objects) is
		// destroyed first; the default branch does the reverse for a leftover panel pair.
		case 2:
			if (arryShutters != null && arryShutters.Length > 2) {
				ReleaseShutters ();
			}
			if (arryShutters == null) {
				arryShutters = new GameObject[2];
				for (int i = 0; i < 2; i++) {
					shutterObj = NGUITools.AddChild (this.gameObject, PrefebWink);
					arryShutters [i] = shutterObj;
					shutterObj.name = "shutter";
				}
			}
			break;
		default:
			if (arryShutters != null && arryShutters.Length <= 2) {
				ReleaseShutters ();
			}
			if (arryShutters == null) {
				// Bars are 50 units apart, plus two extra. A screen 1000 wide gives 22 bars from x
				// = -500 to 550.
				int shutterWidth = ScreenScale.screenWidth / 50;
				shutterWidth = shutterWidth + 2;
				int left_base = -ScreenScale.screenWidth / 2;
				arryShutters = new GameObject[shutterWidth];
				for (int i = 0; i < shutterWidth; i++) {
					shutterObj = NGUITools.AddChild (this.gameObject, ShutterBar);
					arryShutters [i] = shutterObj;
					shutterObj.transform.localPosition = new Vector3 (left_base, 0, 0);
					shutterObj.name = "shutter";
					left_base += 50;
				}
			}
			break;
		}
		
		bool isCompleteFlg = false;
		float animationTime = 0f;
		int r = int.Parse (commandTable ["r"] as string);
		int g = int.Parse (commandTable ["g"] as string);
		int b = int.Parse (commandTable ["b"] as string);
		int a = int.Parse (commandTable ["a"] as string);
		Color tagetColor = new Color (r, g, b, a / 255f);
		if (commandTable ["time"] != null) {
			// The time is given in milliseconds and halved in turbo mode; for example, "800"
			// becomes 0.8 s, or 0.4 s in turbo.
			animationTime = int.Parse (commandTable ["time"] as string) / 1000f;
			if(Global.isTalkTurbo){
				animationTime /= 2;
			}
		}
		if (commandTable ["wait"] != null) {
			if (int.Parse (commandTable ["wait"] as string) >= 1) {
				isCompleteFlg = true;
			}
		}
		if (animationTime > 0) {
			// An alpha of 0 means clear the screen: bars shrink to zero width, panels slide apart
			// from ±250 to ±740, or bars fade to transparent. Any other alpha runs the reverse to
			// cover the screen.
			if (a == 0) {
				switch (type) {
				case 1:
					for (int i = 0; i < arryShutters.Length; i++) {
						shutterObj = arryShutters [i];
						
						UITexture bar = shutterObj.GetComponent<UITexture> ();
						bar.depth = 2;
						bar.color = new Color (r, g, b, 1);
						shutterObj.transform.localScale = new Vector3 (1, 1, 1);
						tweenScale = TweenScale.Begin (shutterObj, animationTime
							, new Vector3 (0, 1, 1));
						tweenScale.from = new Vector3 (1, 1, 1);
						// Each bar starts 0.05 s after the previous one, so the last bar, whose
						// tween is the one kept in the field, finishes last.
						tweenScale.delay = 0.05f * i;
					}
					break;
				case 2:	
					arryShutters [0].transform.localPosition = new Vector3 (0, 250, 0);
					tweenPosition = TweenPosition.Begin (arryShutters [0], animationTime
						, new Vector3 (0, 740, 0));
					arryShutters [1].transform.localPosition = new Vector3 (0, -250, 0);
					tweenPosition = TweenPosition.Begin (arryShutters [1], animationTime
						, new Vector3 (0, -740, 0));

					break;
				default:
					for (int i = 0; i < arryShutters.Length; i++) {
						shutterObj = arryShutters [i];
						
						// A scale tween left from an earlier mode-1 run is removed and the scale
						// reset, so it cannot fight the colour tween.
						tweenScale = shutterObj.GetComponent<TweenScale> ();
						if (tweenScale != null)
							Destroy (tweenScale);
						shutterObj.transform.localScale = new Vector3 (1, 1, 1);
						
						UITexture bar = shutterObj.GetComponent<UITexture> ();
						bar.depth = 2;
						bar.color = new Color (r, g, b, 1);
						tweenColor = TweenColor.Begin (shutterObj, animationTime
							, new Color (r, g, b, a / 255f));
					}
					break;
				}
			} else {
				switch (type) {
				case 1:
					for (int i = 0; i < arryShutters.Length; i++) {
						shutterObj = arryShutters [i];
						
						UITexture bar = shutterObj.GetComponent<UITexture> ();
						bar.depth = 2;
						bar.color = new Color (r, g, b, 1);
						shutterObj.transform.localScale = new Vector3 (0, 1, 1);
						tweenScale = TweenScale.Begin (shutterObj, animationTime
							, new Vector3 (1, 1, 1));
						tweenScale.from = new Vector3 (0, 1, 1);
						tweenScale.delay = 0.05f * i;
					}
					break;
				case 2:
					arryShutters [0].transform.localPosition = new Vector3 (0, 700, 0);
					tweenPosition = TweenPosition.Begin (arryShutters [0], animationTime
						, new Vector3 (0, 250, 0));
					arryShutters [1].transform.localPosition = new Vector3 (0, -700, 0);
					tweenPosition = TweenPosition.Begin (arryShutters [1], animationTime
						, new Vector3 (0, -250, 0));
					break;
				default:
					for (int i = 0; i < arryShutters.Length; i++) {
						shutterObj = arryShutters [i];
						
						tweenScale = shutterObj.GetComponent<TweenScale> ();
						if (tweenScale != null)
							Destroy (tweenScale);
						shutterObj.transform.localScale = new Vector3 (1, 1, 1);
						
						UITexture bar = shutterObj.GetComponent<UITexture> ();
						bar.depth = 2;
						bar.color = new Color (r, g, b, 0);
						tweenColor = TweenColor.Begin (shutterObj, animationTime
							, new Color (r, g, b, a / 255f));
					}
					break;
				}
			}
			// Only the last tween stored in each field gets a handler. With wait set, the callback
			// fires when that tween ends; without it, the callback fires now and the tween only
			// cleans up later.
			if (isCompleteFlg) {
				switch (type) {
				case 1:
					EventDelegate.Add (tweenScale.onFinished, CompletedFade, false);
					break;
				case 2:
					EventDelegate.Add (tweenPosition.onFinished, CompletedFade, false);
					break;
				default:
					EventDelegate.Add (tweenColor.onFinished, CompletedFade, false);
					break;
				}
			} else {
				switch (type) {
				case 1:
					EventDelegate.Add (tweenScale.onFinished, CompleteFadeWitgoutWait, false);
					break;
				case 2:
					EventDelegate.Add (tweenPosition.onFinished, CompleteFadeWitgoutWait, false);
					break;
				default:
					EventDelegate.Add (tweenColor.onFinished, CompleteFadeWitgoutWait, false);
					break;
				}
				
				EnjoyParameters.OnCompleted temcallback = callback;
				callback = null;
				
				if (temcallback != null) {
					temcallback ();
				}
				
			}
		} else {
			// With no duration, every bar takes the target colour at once and the callback fires
			// immediately.
			for (int i = 0; i < arryShutters.Length; i++) {
				shutterObj = arryShutters [i];
				
				UITexture bar = shutterObj.GetComponent<UITexture> ();
				bar.depth = 2;
				bar.color = tagetColor;
			}

			EnjoyParameters.OnCompleted temcallback = callback;
			callback = null;
			
			if (temcallback != null) {
				temcallback ();
			}
		}
	}
	
	void CompletedFade ()
	{
		if (tweenColor != null) {
			EventDelegate.Remove (tweenColor.onFinished, CompletedFade);
			tweenColor = null;
		}
		if (tweenScale != null) {
			EventDelegate.Remove (tweenScale.onFinished, CompletedFade);
			tweenScale = null;
		}
		if (tweenPosition != null) {
			EventDelegate.Remove (tweenPosition.onFinished, CompletedFade);
			tweenPosition = null;
		}
		// The first object stands for the whole set: if it ended fully transparent or at zero
		// width, the screen was cleared and all objects are destroyed.
		if (arryShutters != null && arryShutters.Length > 0) {
			UITexture bar = arryShutters [0].GetComponent<UITexture> ();
			if (bar != null) {
				if (bar.alpha <= 0 || bar.transform.localScale.x <= 0) {
					ReleaseShutters ();
				}
			}
		}

		EnjoyParameters.OnCompleted temcallback = callback;
		callback = null;
		
		if (temcallback != null) {
			temcallback ();
		}
		
	}
	
	void CompletedFadeShowCaption ()
	{
		Debug.Log("CompletedFadeShowCaption");

		if (tweenColor != null) {
			EventDelegate.Remove (tweenColor.onFinished, CompletedFadeShowCaption);
			tweenColor = null;
		}
		if (tweenScale != null) {
			EventDelegate.Remove (tweenScale.onFinished, CompletedFadeShowCaption);
			tweenScale = null;
		}
		if (tweenPosition != null) {
			EventDelegate.Remove (tweenPosition.onFinished, CompletedFadeShowCaption);
			tweenPosition = null;
		}
		if (arryShutters != null && arryShutters.Length > 0) {

			UITexture bar = arryShutters [0].GetComponent<UITexture> ();
			if (bar != null) {
				if (bar.alpha <= 0 || bar.transform.localScale.x <= 0) {
					ReleaseShutters ();
				}
			}
		}
		ParseCaption();
	}
	
	void CompleteFadeWitgoutWait ()
	{
		Debug.Log("CompleteFadeWitgoutWait");

		if (tweenColor != null) {
			EventDelegate.Remove (tweenColor.onFinished, CompleteFadeWitgoutWait);
			tweenColor = null;
		}
		if (tweenScale != null) {
			EventDelegate.Remove (tweenScale.onFinished, CompleteFadeWitgoutWait);
			tweenScale = null;
		}
		if (tweenPosition != null) {
			EventDelegate.Remove (tweenPosition.onFinished, CompleteFadeWitgoutWait);
			tweenPosition = null;
		}
		if (arryShutters != null && arryShutters.Length > 0) {
			UITexture bar = arryShutters [0].GetComponent<UITexture> ();
			if (bar != null) {
				if (bar.alpha <= 0 || bar.transform.localScale.x <= 0) {
					ReleaseShutters ();
				}
			}
		}
	}
	
	/// <summary>
	/// The first check fires only when the continue marker is showing; the second runs whenever
	/// auto is on.
	/// </summary>
	public void SetTypeAuto ()
	{
		if (Global.isTalkAuto && textureContinue.enabled) {
			ClickContinue ();
		}
		if (Global.isTalkAuto) {
			ClickContinue ();
		}
	}
	
	public void SetTypeTurbo ()
	{
	}
	
	public void SetTalkSize (int size)
	{
		if (talkSize != size) {
			talkSize = size;
			switch (talkSize) {
			case 0:
				labelCaption.fontSize = 30;
				break;
			default:
				labelCaption.fontSize = talkSize;
				break;
			}
		}
	}
	
	/// <summary>
	/// Also nulls the array, which is how SetScreenColor knows to build new objects next time.
	/// </summary>
	void ReleaseShutters ()
	{
		if (arryShutters != null) {
			for (int i = 0; i < arryShutters.Length; i++) {
				NGUITools.Destroy (arryShutters [i]);
			}
		}
		arryShutters = null;
	}
}
