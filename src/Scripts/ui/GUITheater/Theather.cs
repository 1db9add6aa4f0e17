/*
 * Runs a scripted dialogue scene with NGUI. Character pictures are created or reused as children
 * named "Pic_" plus a role. Each line of talk is colored, scrolled upward by a position tween, and
 * then waits for a continue click. AddTalk, PlayTheater and EndTheater all store their callback in
 * one shared field, so each call replaces the previous callback, which runs when that step
 * finishes. Start must run before AddTalk, because it looks up the widgets AddTalk uses.
 */
using UnityEngine;
using System;
using System.Collections;

public class Theather : MonoBehaviour
{
	/// <summary>
	/// Cleared in CompleteEnd after this object is destroyed.
	/// </summary>
	public static Theather uiTheather;
	public GameObject prefabPic;

	private UITexture TextureContinue;
	private UITexture TweenCaption;
	private UILabel LabelTheatherTalk;
	private UIButton BtnContinue;

	private TweenPosition tweenContinue;

	/// <summary>
	/// Picture of the current speaker, shaking until its line is dismissed.
	/// </summary>
	private TheatherPicture shakeRole;
	
	private EnjoyParameters.OnCompleted callback;
	
	void Start ()
	{
		TextureContinue = EnjoyGameObject.GetComponent<UITexture>( gameObject , "TextureContinue" );
		TextureContinue.enabled = false;

		TweenCaption = EnjoyGameObject.GetComponent<UITexture>( gameObject , "TweenCaption" );
		TweenCaption.enabled = false;

		LabelTheatherTalk = EnjoyGameObject.GetComponent<UILabel>( gameObject , "LabelTheatherTalk" );
		LabelTheatherTalk.enabled = false;

		BtnContinue = EnjoyGameObject.GetComponent<UIButton>( gameObject , "BtnContinue" );
		// The button stays disabled until AddTalk enables it.
		EventDelegate.Add(BtnContinue.onClick , ClickContinue , false);
		BtnContinue.enabled = false;
	}
	
	void Update ()
	{
	}
	
	public void AddPic(Hashtable commandTable)
	{
		string keyRole = "Pic_";
		if(commandTable["role"] != null)
		{
			keyRole = "Pic_" + (commandTable["role"] as string);
		}
			
		// Pictures are found by child name. Commands without a role all share the plain "Pic_"
		// key.
		TheatherPicture pic = EnjoyGameObject.GetComponent< TheatherPicture >( gameObject , keyRole );
		if(pic == null)
		{
			GameObject obj = NGUITools.AddChild(gameObject , prefabPic);
			obj.name = keyRole;
			// Looked up again by its new name so the freshly added child is found.
			pic = EnjoyGameObject.GetComponent< TheatherPicture >( gameObject , keyRole );
		}
		
		pic.SetPicture( commandTable );

	}
	
	public void AddTalk(Hashtable commandTable , string talk , EnjoyParameters.OnCompleted back )
	{
		callback = back;
		
		TextureContinue.enabled = false;

		TweenCaption.enabled = true;
		LabelTheatherTalk.enabled = true;
		BtnContinue.enabled = true;

		TweenCaption.transform.localPosition = new Vector3(0 , -50 , 0);

		// Placeholders become the member's names, and 『 』 become NGUI color tags that highlight
		// the enclosed text over the white default.
		talk = talk.Replace ("#name#" , Member.myMember.firstname);
		talk = talk.Replace ("#family#" , Member.myMember.lastname);
		
		talk = talk.Replace ("『" , "[FCD000]");
		talk = talk.Replace ("』" , "[-]");
		
		talk = "[FFFFFF]" + talk + "[-]";
		
		LabelTheatherTalk.text = talk;

		shakeRole = null;
		if(commandTable["role"] != null)
		{
			string keyRole = "Pic_" + (commandTable["role"] as string);
			shakeRole = EnjoyGameObject.GetComponent< TheatherPicture >( gameObject , keyRole );
			if(shakeRole != null)
			{
				shakeRole.StartShake();
			}
		}

		if (commandTable ["size"] != null) {
			LabelTheatherTalk.fontSize = int.Parse (commandTable ["size"]as string);
		} else {
			LabelTheatherTalk.fontSize = 30;
		}
		
		// A taller label scrolls further and longer. For example, a height of 370 gives 370/37+0.2
		// = 10.2 seconds to y = -650, while turbo fixes the time at 0.3 seconds.
		float timeTween = (float)LabelTheatherTalk.height / 37 + 0.2f;
		float pos = -280 - LabelTheatherTalk.height;
		if(Global.isTalkTurbo == true)
		{
			timeTween = 0.3f;
		}
		TweenPosition tween = TweenPosition.Begin(TweenCaption.gameObject , timeTween , new Vector3(0 , pos , 0));
		
		tween.from = new Vector3(0 , -50 , 0);
		// CompleteTalk shows the continue marker once the scroll ends.
		EventDelegate.Add(tween.onFinished , CompleteTalk , false);
		
	}
	
	public void CompleteTalk()
	{
		TextureContinue.enabled = true;
		TextureContinue.alpha = 1;
		// The marker sits at x 250 just under the label's bottom edge and bobs 10 units in
		// ping-pong.
		TextureContinue.transform.localPosition = new Vector3(250 , LabelTheatherTalk.transform.localPosition.y - LabelTheatherTalk.height , 0);
		tweenContinue = TweenPosition.Begin(TextureContinue.gameObject , 0.5f , TextureContinue.transform.localPosition - new Vector3(0 , 10 , 0));
		tweenContinue.from = TextureContinue.transform.localPosition;
		tweenContinue.style = UITweener.Style.PingPong;

		// TweenCaption.enabled serves as the "still scrolling" flag read by ClickContinue.
		TweenCaption.enabled = false;

		if(Global.isTalkTurbo == true)
		{
			ClickContinue();
		}
	}
	
	void ClickContinue()
	{
		bool next = false;

		// Outside turbo, a click while that flag is set only clears it, so a second click is
		// needed to advance. In turbo every call advances.
		if(Global.isTalkTurbo == false)
		{
			if(TweenCaption != null && TweenCaption.enabled == true)
			{
				TweenCaption.enabled = false;
			}
			else
			{
				next = true;
			}
		}
		else
		{
			next = true;
		}

		if(next == true)
		{
			if(shakeRole != null)
			{
				shakeRole.StopShake();
			}
			shakeRole = null;

			TweenCaption.enabled = true;
			TweenCaption.transform.localPosition = new Vector3(0 , -50 , 0);
			BtnContinue.enabled = false;
			LabelTheatherTalk.text = string.Empty;
			
			// The bobbing tween is removed and the marker fades out over 0.2 seconds. The stored
			// callback then runs in CompleteContinue.
			NGUITools.Destroy(tweenContinue);
			tweenContinue = null;
			TweenAlpha fade = TweenAlpha.Begin(TextureContinue.gameObject , 0.2f , 0f);
			EventDelegate.Add(fade.onFinished , CompleteContinue , false);
		}
	}
	
	private void CompleteContinue()
	{
		TextureContinue.enabled = false;
		if(callback != null)
		{
			callback();
		}
	}
	
	public void PlayTheater(EnjoyParameters.OnCompleted back)
	{
		callback = back;
		TweenAlpha play = TweenAlpha.Begin(gameObject , 1f , 1f);
		EventDelegate.Add(play.onFinished , CompletePlay , false);
	}
	
	private void CompletePlay()
	{
		if(callback != null)
		{
			callback();
		}
	}
	
	public void EndTheater(EnjoyParameters.OnCompleted back)
	{
		callback = back;
		TweenAlpha end = TweenAlpha.Begin(gameObject , 1f , 0f);
		// TweenAlpha.Begin on the same object can return the tweener used by PlayTheater, so its
		// CompletePlay handler is detached before CompleteEnd is added.
		EventDelegate.Remove(end.onFinished , CompletePlay);
		EventDelegate.Add(end.onFinished , CompleteEnd , false);
	}
	
	private void CompleteEnd()
	{
		// The callback runs before the object is destroyed.
		if(callback != null)
		{
			callback();
		}
		NGUITools.Destroy(gameObject);
		uiTheather = null;
	}
}
