/*
 * Builds two kinds of modal popup from prefabs as children of this object: a purchase-style dialog
 * with a picture (PopBuyAsk) and a simpler message dialog (popUiMsg). Each call destroys any
 * earlier popup of the same kind. It fills labels and icons from compact strings split on '|', ','
 * and '_', and keeps one to three of the prefab's buttons while destroying the rest. CreateButton
 * records kept buttons in arrayBtn as hidden, and showBtn reveals them. A click, the escape
 * handler or a three-second timer closes the popup and passes a button index to the stored
 * callback; a popup without buttons sets UiRoom.isPauseEventCheck, which the continue path clears
 * only when no callback was given.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EnjoyParameters;
 
public class UiPopMsg : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Start so the static closeGui can reach the instance; it stays null
	/// until Start has run.
	/// </summary>
	public static UiPopMsg uiPopMsg;
	public GameObject prefab;
	private GameObject objPopMsg;
	/// <summary>
	/// Callback for the message popup; clickMsgBtn passes the pressed button's index,
	/// ClickMsgContinue passes 0.
	/// </summary>
	private OnCompletedWithIntager backMsgAsk;
 
	//按鈕&圖形界面
	public GameObject prefabBuyAsk;
	private GameObject objBuyAsk;
	/// <summary>
	/// Callback for the buy dialog; ClicBuyAsk passes 0 for close, 1 for BtnShort1 or BtnLong, 2
	/// for BtnShort2 and 3 for BtnShort3, and ClickContinue passes 0.
	/// </summary>
	private OnCompletedWithIntager backBuyAsk;
	/// <summary>
	/// Buttons kept by CreateButton for the latest popup of either kind, so opening one kind
	/// replaces the list that showBtn and clickMsgBtn read.
	/// </summary>
	private ArrayList arrayBtn;
	/// <summary>
	/// Picture of the buy dialog, kept so clickMsgBtn can release its texture.
	/// </summary>
	private UITexture Picture;
	void Start() {
		uiPopMsg = gameObject.GetComponent<UiPopMsg>();
	}
	/// <summary>
	/// The text of descript before the first '|' becomes the body, and up to two comma-separated
	/// entries after it fill the icon rows through setMsgInfo. The buttons depend on which labels
	/// are given: none gives a timed notice, btn1 and btn2 give two short buttons, btn1 and btn3
	/// give short buttons 1 and 3 plus close, and btn1 alone gives the long button.
	/// </summary>
	public void PopBuyAsk(string subject, string descript, string pic, string btn1, string btn2 = null, string btn3 = null, OnCompletedWithIntager callback = null, float btnDelayTime = 0) { // btn=char,'Gem_100'
		backBuyAsk = callback;
		// Only one buy dialog exists at a time; the replaced one is destroyed without calling its
		// callback.
		if (objBuyAsk != null) {
			NGUITools.Destroy(objBuyAsk);
			objBuyAsk = null;
		}
		objBuyAsk = NGUITools.AddChild(gameObject, prefabBuyAsk);
 
		UITexture background = EnjoyGameObject.GetComponent<UITexture>(objBuyAsk, "Background");
		// Fades the background over half a second; from is set after Begin so the tween starts
		// fully transparent.
		TweenAlpha ta = TweenAlpha.Begin(background.gameObject, 0.5f, 1.0f);
		ta.method = UITweener.Method.EaseIn;
		ta.from = 0.0f;
 
		UILabel subjectLabel = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelSubject");
		subjectLabel.text = subject;
		UILabel descriptLabel = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelDescript");
 
		// Example: "Buy 『10』 gems|Gem_10,Coin_5" gives the body "[5F4725]Buy [FC0000]10[-]
		// gems[-]" and two icon rows.
		string[] descriptInfo = descript.Split('|');
 
		descriptInfo[0] = descriptInfo[0].Replace("『", "[FC0000]");
		descriptInfo[0] = descriptInfo[0].Replace("』", "[-]");
		descriptInfo[0] = "[5F4725]" + descriptInfo[0] + "[-]";
 
		descriptLabel.text = descriptInfo[0];
 
		string[] iconType = new string[2] { "Texture_IconType", "Texture_IconType1" };
		// Each icon row is found by path. Rows beyond the entry count are destroyed, so a single
		// entry keeps Texture_IconType at (-5, -30) and removes Texture_IconType1.
		if (descriptInfo.Length > 1) {
			string[] iconContain = descriptInfo[1].Split(',');
			GameObject iconObj = null;
			for (int i = 0; i < iconType.Length; i++) {
				iconObj = objBuyAsk.transform.Find("Background/" + iconType[i]).gameObject; // 載入介面
				if (i < iconContain.Length) {
					switch (i) {
						case 0:
							iconObj.transform.localPosition = new Vector2(-5, -30);
							break;
						case 1:
							iconObj.transform.localPosition = new Vector2(-5, -70);
							break;
					}
					setMsgInfo(iconObj, iconContain[i], false); // 文案
				} else {
					UnityEngine.Object.Destroy(iconObj);
				}
			}
		} // 釋放icon介面
		else {
			for (int i = 0; i < iconType.Length; i++) {
				UnityEngine.Object.Destroy(objBuyAsk.transform.Find("Background/" + iconType[i]).gameObject);
			}
		}
 
		Picture = EnjoyGameObject.GetComponent<UITexture>(background.gameObject, "Picture");
		// The prefix of pic selects a loader. "DemoGift/x" loads "x_Dither" from "Demo",
		// "DemoItem/x" loads "x", and "a,b" passes both parts to GetDemoPictureById. Anything
		// else, including a string that starts with a comma, is loaded as a Resources path.
		if (pic.IndexOf("DemoGift/") == 0) {
			Picture.mainTexture = EnjoyAsset.GetTexture2D("Demo", pic.Substring("DemoGift/".Length) + "_Dither");
		} else if (pic.IndexOf("DemoItem/") == 0) {
			Picture.mainTexture = EnjoyAsset.GetTexture2D("Demo", pic.Substring("DemoItem/".Length));
		} else if (pic.IndexOf(",") > 0) {
			string[] picInfo = pic.Split(',');
			if (picInfo.Length > 1) {
				Picture.mainTexture = EnjoyAsset.GetDemoPictureById(picInfo[0], picInfo[1]);
			} else {
				Debug.LogWarning("PopBuyAsk找不到圖形...." + pic);
			}
		} else {
			Picture.mainTexture = Resources.Load(pic) as Texture;
		}
 
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnClose");
		if (btnClose != null) {
			// The handler is attached before the branches below, and every branch except btn1 with
			// btn3 destroys the close button afterwards.
			EventDelegate.Add(btnClose.onClick, ClicBuyAsk, true);
		}
		UIButton btnShort1 = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnShort1");
		UIButton btnShort2 = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnShort2");
		UIButton btnShort3 = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnShort3");
		UIButton btnLong = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnLong");
		arrayBtn = new ArrayList();
		// With no button labels the dialog is a notice: the full-screen "Black" object continues
		// on click, and CloseGui closes it after three seconds.
		if ((btn1 == null) && (btn2 == null)) {
			UiRoom.isPauseEventCheck = true; // 新手警語專用
			if (btnLong != null) {
				NGUITools.Destroy(btnLong.gameObject);
			}
			if (btnShort1 != null) {
				NGUITools.Destroy(btnShort1.gameObject);
			}
			if (btnShort2 != null) {
				NGUITools.Destroy(btnShort2.gameObject);
			}
			if (btnShort3 != null) {
				NGUITools.Destroy(btnShort3.gameObject);
			}
			if (btnClose != null) {
				NGUITools.Destroy(btnClose.gameObject);
			}
 
			UIButton btnContinue = EnjoyGameObject.GetComponent<UIButton>(objBuyAsk, "Black");
			EventDelegate.Add(btnContinue.onClick, ClickContinue, true);
 
			StartCoroutine(CloseGui(3.0f));
		} else if ((btn1 != null) && (btn2 != null)) {
			if (btnLong != null) {
				NGUITools.Destroy(btnLong.gameObject);
			}
			if (btnShort3 != null) {
				NGUITools.Destroy(btnShort3.gameObject);
			}
			if (btnClose != null) {
				NGUITools.Destroy(btnClose.gameObject);
			}
			CreateButton(btnShort1, btn1, ClicBuyAsk);
			CreateButton(btnShort2, btn2, ClicBuyAsk);
		} else if ((btn1 != null) && (btn3 != null)) {
			if (btnLong != null) {
				NGUITools.Destroy(btnLong.gameObject);
			}
			if (btnShort2 != null) {
				NGUITools.Destroy(btnShort2.gameObject);
			}
			CreateButton(btnShort1, btn1, ClicBuyAsk);
			CreateButton(btnShort3, btn3, ClicBuyAsk);
		} else if (btn1 != null) {
			if (btnShort1 != null) {
				NGUITools.Destroy(btnShort1.gameObject);
			}
			if (btnShort2 != null) {
				NGUITools.Destroy(btnShort2.gameObject);
			}
			if (btnShort3 != null) {
				NGUITools.Destroy(btnShort3.gameObject);
			}
			if (btnClose != null) {
				NGUITools.Destroy(btnClose.gameObject);
			}
			CreateButton(btnLong, btn1, ClicBuyAsk);
		}
		// Escape runs ClicBuyAsk, where UIButton.current is null and the press counts as close;
		// the close paths call EnjoyEscape.eventRemove to drop this registration.
		EnjoyEscape.addEscapeEvent(new EnjoyParameters.OnCompleted(ClicBuyAsk));
		// CreateButton left every kept button inactive, so they appear only here or after the
		// delay.
		if (btnDelayTime > 0) {
			StartCoroutine(WaitAndShowBtn(btnDelayTime));
		} else {
			showBtn();
		}
	}
	/// <summary>
	/// Reads arrayBtn when the wait ends, so a popup opened in the meantime has its own buttons
	/// shown instead.
	/// </summary>
	IEnumerator WaitAndShowBtn(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		showBtn();
	}
	void showBtn() {
		for (int i = 0; i < arrayBtn.Count; i++) {
			UIButton btn = (UIButton)arrayBtn[i];
			btn.gameObject.SetActive(true);
		}
	}
	private static Dictionary<string, int> iw;
	private static Dictionary<string, int> ix;
	private static Dictionary<string, int> iy;
	private static Dictionary<string, int> iz;
	/// <summary>
	/// A content string of the form "Key_Amount" shows an icon with an amount and hides the text
	/// label. For "Gem_100", Icon gets the Gem picture and LabelCost gets "100". Content without
	/// '_' hides the icon and shows the whole string. A ",Green" suffix swaps the board texture and
	/// is stripped before parsing.
	/// </summary>
	private void CreateButton(UIButton btn, string content, EventDelegate.Callback clickBack) {
		string[] btnContentInfo = content.Split(',');
		if ((btnContentInfo.Length > 1) && (btnContentInfo[1] == "Green")) {
			UITexture btnTexture = EnjoyGameObject.GetComponent<UITexture>(btn.gameObject, "BtnShort2");
			btnTexture.mainTexture = Resources.Load("Ui/UiBtn/Button_Board_003") as Texture2D;
			content = btnContentInfo[0];
		}
		UILabel btnlabel = EnjoyGameObject.GetComponent<UILabel>(btn.gameObject, "LabelActive");
		UITexture icon = EnjoyGameObject.GetComponent<UITexture>(btn.gameObject, "Icon");
		string[] descript = content.Split('_');
		if (descript.Length > 1) {
			string key = descript[0];
			string cost = descript[1];
			btnlabel.gameObject.SetActive(false);
			switch (key) {
				case "AP":
				case "Gem":
				case "Coin":
				case "Love":
					if (icon != null) {
						icon.mainTexture = EnjoyAsset.GetDemoPictureById("數值", key);
					}
					break;
				case "Praise":
					if (icon != null) {
						icon.mainTexture = Resources.Load("Ui/Icon/UI_Score") as Texture2D;
					}
					break;
				case "Beat":
					if (icon != null) {
						icon.mainTexture = Resources.Load("Ui/Icon/Beat") as Texture2D;
					}
					break;
				case "InviteTicket":
				case "MassageTicket":
					if (icon != null) {
						icon.mainTexture = EnjoyAsset.GetDemoPictureById("ART", key);
					}
					break;
				case "ART":
					Texture2D artObj = null;
					// For "ART_Special_Idea_5" the picture is Special_Idea and the cost is "5";
					// for "ART_A01_3" the picture is A01 and the cost is "3".
					if ((descript[1] + "_" + descript[2]) == "Special_Idea") {
						artObj = EnjoyAsset.GetDemoPictureById(key, "Special_Idea");
						cost = descript[3];
					}
					else {
						cost = descript[1];
						artObj = EnjoyAsset.GetDemoPictureById(key, cost);
						cost = descript[2];
					}
					if (artObj != null) {
						icon.mainTexture = artObj;
					}
 
					break;
				case "MAT":
					string gnematlevel = descript[1];
					icon.mainTexture = EnjoyAsset.GetTexture("Material", gnematlevel);
					cost = descript[2];
					break;
			}
			UILabel iconCost = EnjoyGameObject.GetComponent<UILabel>(icon.gameObject, "LabelCost");
			iconCost.text = cost;
			// Keeps the icon left of its cost label; with a label width of 41, integer division
			// gives x = -20 - 10 = -30.
			icon.transform.localPosition = new Vector3(-iconCost.width / 2 - 10, 3, 0);
		} else {
			if (icon != null) {
				icon.gameObject.SetActive(false);
			}
			if (btnlabel != null) {
				btnlabel.text = content;
			}
		}
		if (clickBack != null) {
			EventDelegate.Add(btn.onClick, clickBack, true);
		}
		// The button is registered and hidden so that showBtn controls when it appears.
		arrayBtn.Add(btn);
		btn.gameObject.SetActive(false);
	}
	/// <summary>
	/// Captures the dialog current at the start, so an old timer cannot close a newer dialog opened
	/// during the wait.
	/// </summary>
	IEnumerator CloseGui(float sec) {
		GameObject popup = objBuyAsk;
		yield return new WaitForSeconds(sec);
		if (popup == objBuyAsk) {
			ClickContinue();
		}
	}
	/// <summary>
	/// 繼續返回
	/// </summary>
	private void ClickContinue() {
		if (objBuyAsk != null) {
			EnjoyEscape.eventRemove();
			if (backBuyAsk != null) {
				backBuyAsk.Invoke(0);
			} else {
				UiRoom.isPauseEventCheck = false;
			}
			NGUITools.Destroy(objBuyAsk);
			objBuyAsk = null;
		}
	}
	/// <summary>
	/// Closes only if msg is still the current message popup, which keeps an earlier timer from
	/// closing a replacement.
	/// </summary>
	IEnumerator CloseMsg(float sec, GameObject msg) {
		yield return new WaitForSeconds(sec);
		if (msg == objPopMsg) {
			ClickMsgContinue();
		}
	}
	/// <summary>
	/// Destroys the popup before invoking the callback, so a callback that opens a new message
	/// popup keeps it.
	/// </summary>
	private void ClickMsgContinue() {
		if (objPopMsg != null) {
			EnjoyEscape.eventRemove();
			NGUITools.Destroy(objPopMsg);
			objPopMsg = null;
			if (backMsgAsk != null) {
				backMsgAsk.Invoke(0);
			} else {
				UiRoom.isPauseEventCheck = false;
			}
		}
	}
	/// <summary>
	/// 付費與返回按鈕
	/// </summary>
	private void ClicBuyAsk() {
		EnjoyEscape.eventRemove();
		string btnName = string.Empty;
		if (UIButton.current == null) {
			btnName = "BtnClose";
		} else {
			btnName = UIButton.current.name;
		}
		if (btnName == "BtnClose") {
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		} else {
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
		}
		int buttonType = 0;
		switch (btnName) {
			case "BtnClose":
				buttonType = 0;
				break;
			case "BtnShort1":
			case "BtnLong":
				buttonType = 1;
				break;
			case "BtnShort2":
				buttonType = 2;
				break;
			case "BtnShort3":
				buttonType = 3;
				break;
		}
		// The callback is copied and objBuyAsk cleared before the call, so a callback that opens
		// another buy dialog does not have it destroyed here.
		OnCompletedWithIntager back = backBuyAsk;
		NGUITools.Destroy(objBuyAsk);
		objBuyAsk = null;
		if (back != null) {
			back.Invoke(buttonType);
		}
	}
 
	/// <summary>
	/// content is split on ','. A single entry is centred at y = 10 and the second icon row is
	/// removed, while two entries sit at y = 40 and y = -10. Entries past the second are ignored.
	/// Only btn1 and btn2 are supported, so a btn2 without btn1 matches no button branch.
	/// </summary>
	public void popUiMsg(string subject, string content, string btn1 = null, string btn2 = null, OnCompletedWithIntager callback = null, bool isWarnign = false, bool isBtnClose = false, string remark = null) { // btn=char,'Gem_100'
		if (objPopMsg != null) {
			NGUITools.Destroy(objPopMsg);
			objPopMsg = null;
		}
		objPopMsg = NGUITools.AddChild(gameObject, prefab);
		backMsgAsk = callback;
		EnjoyGameObject.GetComponent<UILabel>(objPopMsg, "Label_Title").text = subject;
		if (btn2 != null) {
			string[] btnContentInfo = btn2.Split(',');
			if (btnContentInfo.Length > 1) {
				if (btnContentInfo[1] == "Green") {
					UITexture btnTexture = EnjoyGameObject.GetComponent<UITexture>(gameObject, "BtnShort2");
					btnTexture.mainTexture = Resources.Load("Ui/UiBtn/Button_Board_003") as Texture2D;
				}
				btn2 = btnContentInfo[0];
			}
		}
		UILabel remarkLabel = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelRemark");
		if (remarkLabel != null) {
			if (remark != null) {
				remarkLabel.text = remark;
			} else {
				remarkLabel.text = string.Empty;
			}
		}
 
		string[] descriptInfo = content.Split(',');
		string[] iconType = new string[2] { "Texture_IconType", "Texture_IconType1" };
		GameObject iconObj = null;
		if (descriptInfo.Length > 1) {
			for (int i = 0; i < iconType.Length; i++) {
				iconObj = objPopMsg.transform.Find(iconType[i]).gameObject;
				if (i < descriptInfo.Length) {
					switch (i) {
						case 0:
							iconObj.transform.localPosition = new Vector2(0, 40);
							break;
						case 1:
							iconObj.transform.localPosition = new Vector2(0, -10);
							break;
					}
					setMsgInfo(iconObj, descriptInfo[i], isWarnign);
				} else {
					NGUITools.Destroy(iconObj);
				}
			}
		} else {
			iconObj = objPopMsg.transform.Find(iconType[0]).gameObject;
			iconObj.transform.localPosition = new Vector2(0, 10);
			setMsgInfo(iconObj, content, isWarnign);
			NGUITools.Destroy(objPopMsg.transform.Find(iconType[1]).gameObject);
		}
		UIButton btnShort1 = EnjoyGameObject.GetComponent<UIButton>(objPopMsg, "BtnShort1");
		UIButton btnShort2 = EnjoyGameObject.GetComponent<UIButton>(objPopMsg, "BtnShort2");
		UIButton btnLong = EnjoyGameObject.GetComponent<UIButton>(objPopMsg, "BtnLong");
		arrayBtn = new ArrayList();
		// Button-less message: a click on "Black" or CloseMsg after three seconds continues, and
		// the popup passed in lets the timer check it is still current.
		if ((btn1 == null) && (btn2 == null)) {
			UiRoom.isPauseEventCheck = true; // 新手警語專用
			if (btnLong != null) {
				NGUITools.Destroy(btnLong.gameObject);
			}
			if (btnShort1 != null) {
				NGUITools.Destroy(btnShort1.gameObject);
			}
			if (btnShort2 != null) {
				NGUITools.Destroy(btnShort2.gameObject);
			}
 
			UIButton btnContinue = EnjoyGameObject.GetComponent<UIButton>(objPopMsg, "Black");
			EventDelegate.Add(btnContinue.onClick, ClickMsgContinue, true);
			StartCoroutine(CloseMsg(3.0f, objPopMsg));
		} else if ((btn1 != null) && (btn2 != null)) {
			if (btnLong != null) {
				NGUITools.Destroy(btnLong.gameObject);
			}
			CreateButton(btnShort1, btn1, clickMsgBtn);
			CreateButton(btnShort2, btn2, clickMsgBtn);
		} else if (btn1 != null) {
			if (btnShort1 != null) {
				NGUITools.Destroy(btnShort1.gameObject);
			}
			if (btnShort2 != null) {
				NGUITools.Destroy(btnShort2.gameObject);
			}
			CreateButton(btnLong, btn1, clickMsgBtn);
		}
 
		// The close button survives only with isBtnClose, and its click reports 3 through
		// clickMsgBtn.
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(objPopMsg, "BtnClose");
		if (isBtnClose) {
			if (btnClose != null) {
				EventDelegate.Add(btnClose.onClick, clickMsgBtn, true);
			}
		} else {
			NGUITools.Destroy(btnClose.gameObject);
		}
		// Escape routes to clickMsgBtn, where a null UIButton.current counts as BtnClose and
		// reports 3.
		EnjoyEscape.addEscapeEvent(new OnCompleted(clickMsgBtn));
		// Message buttons are revealed at once; only the buy dialog supports a delay.
		showBtn();
		TweenAlpha ta = TweenAlpha.Begin(objPopMsg, 0.5f, 1.0f);
		ta.method = UITweener.Method.EaseIn;
		ta.from = 0.0f;
	}
	/// <summary>
	/// "Key_Value" sets the icon for Key and shows Value in colour markup. "ART_id_text" loads the
	/// article picture for id and shows text without markup. A string without '_' is shown in
	/// colour and leaves the icon empty.
	/// </summary>
	private void setMsgInfo(GameObject obj, string info, bool isWarnign) {
		string[] infoContain = info.Split('_');
		UITexture icon = EnjoyGameObject.GetComponent<UITexture>(obj, "Texture_Icon");
		UILabel label = EnjoyGameObject.GetComponent<UILabel>(obj, "Label_Content");
		icon.mainTexture = null;
		if (infoContain.Length > 1) {
			string key = infoContain[0];
			string value = infoContain[1];
			value = value.Replace("『", "[FC0000]");
			value = value.Replace("』", "[-]");
			value = "[5F4725]" + value + "[-]";
			switch (key) {
				case "Praise":
					if (icon != null) {
						icon.mainTexture = Resources.Load("Ui/Icon/UI_Score") as Texture2D;
					}
					break;
				case "Gem":
					if (icon != null) {
						icon.mainTexture = Resources.Load("Ui/Icon/UI_Gem") as Texture2D;
					}
					break;
				case "Coin":
					if (icon != null) {
						icon.mainTexture = Resources.Load("Ui/Icon/UI_Coin") as Texture2D;
					}
					break;
				case "Beat":
					if (icon != null) {
						icon.mainTexture = Resources.Load("Ui/Icon/Beat") as Texture2D;
					}
					break;
				case "ART":
					BaseArticle artObj = BaseArticle.GetBaseArticleById(infoContain[1]);
					if (artObj != null) {
						icon.mainTexture = Resources.Load(artObj.picture) as Texture2D;
					}
					value = infoContain[2];
					break;
			}
			label.text = value;
			// this.name is this component's object, not obj. When it matches, the icon sits left
			// of the label: a width of 100 gives x = -50 - 40 = -90.
			if (this.name == "PopMsg(Clone)") {
				icon.transform.localPosition = new Vector2(-(label.width * 0.5f) - 40, 0);
			}
		} else {
			string key = infoContain[0];
			key = key.Replace("『", "[FC0000]");
			key = key.Replace("』", "[-]");
			key = "[5F4725]" + key + "[-]";
			label.text = key;
		}
	}
	/// <summary>
	/// Unlike ClicBuyAsk, close reports 3 here and an unlisted name reports 0. The Picture texture
	/// and the button icon textures are released before the popup is destroyed and the callback
	/// runs.
	/// </summary>
	private void clickMsgBtn() {
		EnjoyEscape.eventRemove();
		string btnName = string.Empty;
		if (UIButton.current == null) {
			btnName = "BtnClose";
		} else {
			btnName = UIButton.current.name;
		}
		if (btnName == "BtnClose") {
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		} else {
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
		}
		int buttonType = 0;
		switch (btnName) {
			case "BtnShort1":
			case "BtnLong":
				buttonType = 1;
				break;
			case "BtnShort2":
				buttonType = 2;
				break;
			case "BtnClose":
				buttonType = 3;
				break;
		}
		if (Picture != null) {
			EnjoyAsset.DestroyTexture(Picture.mainTexture);
			Picture = null;
		}
		if (arrayBtn != null) {
			for (int i = 0; i < arrayBtn.Count; i++) {
				UIButton btn = (UIButton)arrayBtn[i];
				UITexture icon = EnjoyGameObject.GetComponent<UITexture>(btn.gameObject, "Icon");
				if (icon != null) {
					EnjoyAsset.DestroyTexture(icon.mainTexture);
				}
			}
		}
		NGUITools.Destroy(objPopMsg);
		objPopMsg = null;
		if (backMsgAsk != null) {
			backMsgAsk.Invoke(buttonType);
		}
	}
	/// <summary>
	/// Reaches the instance through SendMessage; it does nothing until Start has set uiPopMsg.
	/// </summary>
	public static void closeGui() {
		if (uiPopMsg != null) {
			uiPopMsg.SendMessage("closeUi");
		}
	}
	/// <summary>
	/// Destroys the message popup with a button sound and invokes no callback.
	/// </summary>
	void closeUi() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
		NGUITools.Destroy(objPopMsg);
	}
 
	/// <summary>
	/// Counts only the buy dialog; an open message popup still returns false.
	/// </summary>
	public bool HasPopMsg() {
		if (objBuyAsk != null) {
			return true;
		} else { return false; }
	}
}
