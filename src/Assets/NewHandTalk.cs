/*
 * Shows a tutorial speech bubble. OpenGui swaps the player's names into the text, places the panel
 * vertically, loads the portrait, resets the continue button and fades in a texture. When the fade
 * ends, CompletedAlpha either shows the continue button (wait equals 1) or calls ClickContinue at
 * once. ClickContinue hides the button and runs the callback stored by OpenGui.
 */
using UnityEngine;
using System.Collections;

public class NewHandTalk : MonoBehaviour
{
	private EnjoyParameters.OnCompleted callback = null;
	private UIButton BtnContinue = null;
	private int wait = 0;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void OpenGui(Hashtable commandTable,string talk, EnjoyParameters.OnCompleted back)
	{
		callback = back;
		
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_GongTaiShi_Chat" ,1);
		
		// int.Parse throws if "y" or "wait" is missing or not numeric, so both keys must be in the
		// table.
		int yPos = int.Parse(commandTable["y"] as string);
		// A value of 1 pauses for a click, and any other value continues on its own after the
		// fade.
		wait = int.Parse(commandTable["wait"] as string);
		
		if(talk != null){
			//=====把文字裡面的姓名替換成玩家輸入的姓名
			if(Member.myMember != null){
				talk = talk.Replace("#name#", Member.myMember.firstname);
				talk = talk.Replace("#family#", Member.myMember.lastname);
			}else{
				talk = talk.Replace("#name#", "名");
				talk = talk.Replace("#family#", "姓");
			}
		}
		
		string vlign = "center";
		if(commandTable["vlign"] != null){
			vlign = commandTable["vlign"] as string;
		}
		// For example, "top" with screenHeight 640 and yPos 100 gives y = 320 - 100 + 44 = 264.
		// Every case adds the same 44 offset.
		switch(vlign)
		{
			case "top":
				transform.localPosition = new Vector3(0, ScreenScale.screenHeight / 2 - yPos+44,0);
				break;
			case "bottom":
				transform.localPosition = new Vector3(0, - ScreenScale.screenHeight / 2 + yPos+44,0);
				break;
			default:
				transform.localPosition = new Vector3(0, yPos+44, 0);
				break;
		}
		
		//=======設置紅狐的圖片
		string masterPic = "Ui/Tutorial/UI_New_Role03";
		if(UiNewHand.uiNewHand != null){
			masterPic = UiNewHand.uiNewHand.GetMasterPic();
		}
		UITexture texMaster =  EnjoyGameObject.GetComponent<UITexture>(gameObject, "MasterPicture");
		texMaster.mainTexture = Resources.Load<Texture2D>(masterPic);
		
		//======設置說話紅狐說話的內容
		UILabel talkLabel = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelTalk");
		talkLabel.isIgnoreSpace = true;
		talk = (talk ?? "").Replace(char.ConvertFromUtf32(12302),"[FE769E]");
		talk = talk.Replace(char.ConvertFromUtf32(12303),"[-]");
		talkLabel.text = "[FFFFFF]"+talk+"[-]";
		//=======設置“繼續”按鈕
		if(BtnContinue == null){
			// The button is looked up once and cached for later calls.
			BtnContinue = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnContinue");
		}
		BtnContinue.gameObject.SetActive(false);
		
		//======設置顯示動畫
		UITexture texAlpha = EnjoyGameObject.GetComponent<UITexture>(gameObject, "AlphaContinue");
		texAlpha.alpha = 0;
		TweenAlpha ta = TweenAlpha.Begin(texAlpha.gameObject, 0.3f,1.0f);
		ta.from = 0;
		ta.delay = 0.5f;
		// CompletedAlpha runs once the 0.5 s delay and the 0.3 s fade are over.
		EventDelegate.Add(ta.onFinished, CompletedAlpha);
		
	}
	
	
	void CompletedAlpha()
	{
		if(wait == 1){
			BtnContinue.gameObject.SetActive(true);
			// The true argument registers ClickContinue as one-shot, so it is removed after the
			// first click.
			EventDelegate.Add(BtnContinue.onClick, ClickContinue, true);
		}else{
			ClickContinue();
		}
	}
	
	void ClickContinue()
	{
		BtnContinue.gameObject.SetActive(false);
		if(callback != null)
			callback();
		
	}
	
	
	
	
	
	
	
	
}
