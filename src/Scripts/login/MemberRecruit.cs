/*
 * Runs the recruit-code dialog in two modes. In "input" a new player types a recruit code and
 * password and logs in through Save2DB.Login. In "output" an existing player sees a code built
 * from their uid and saves a password for it. OpenGuiInput or OpenGuiOutput must run first, since
 * they set mode and call Inital, which fills the label fields that every later handler reads.
 */
using System.Security.Cryptography;

using UnityEngine;

public class MemberRecruit : MonoBehaviour
{
	/// <summary>
	/// Static handle to the open dialog. WelcomeMember creates a new one only while this is null,
	/// and ClickClose resets it.
	/// </summary>
	public static GameObject objRecruit = null;
	
	string mode;
	UILabel LabelPassword;
	UILabel LabelRecruit;
	UILabel LabelTip;
	UILabel LabelSubject;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Finds the labels under FrameBack and wires the three buttons. The escape key is also bound
	/// to ClickClose, which removes that binding again. The panel then fades from alpha 0 to 1 over
	/// 0.4 seconds. The device label is optional and is filled only if the prefab contains it.
	/// </summary>
	void Inital() {
		UISprite background =  EnjoyGameObject.GetComponent<UISprite>(gameObject, "FrameBack");
		LabelSubject = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelSubject");
		
		UILabel passwordSubject = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelPasswordSubject");
		passwordSubject.text = AllTag.MainRecruitPassword;
		LabelPassword = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelPassword");
		
		UILabel recruitSubject = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelRecruitSubject");
		recruitSubject.text = AllTag.MainRecruitCode;
		
		LabelRecruit = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelRecruit");
		
		LabelTip = EnjoyGameObject.GetComponent<UILabel>(background.gameObject, "LabelTip");
		
		UIButton buttonClose = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnClose");
		UIButton buttonClear = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnClear");
		UIButton buttonEnter = EnjoyGameObject.GetComponent<UIButton>(background.gameObject, "BtnEnter");
		EventDelegate.Add(buttonClose.onClick, ClickClose);
		EnjoyEscape.addEscapeEvent(ClickClose);
		EventDelegate.Add(buttonClear.onClick, ClickClear);
		EventDelegate.Add(buttonEnter.onClick, ClickEnter);
		
		background.alpha = 0;
		TweenAlpha.Begin(background.gameObject, 0.4f, 1);
		
		UILabel LabelDeviceId = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelDeviceId");
		if(LabelDeviceId != null) {
			LabelDeviceId.text = "Device: " + Member.deviceId;
		}
	}
	
	public void OpenGuiInput() {
		mode = "input";
		Inital();
		LabelTip.text = AllTag.MainRecruitInTip;
		LabelPassword.text = string.Empty;
		LabelRecruit.text = string.Empty;
		LabelSubject.text = AllTag.MainRecruitSubjectIn;
	}
	
	public void OpenGuiOutput() {
		mode = "output";
		Inital();
		LabelSubject.text = AllTag.MainRecruitSubjectOut;
		LabelTip.text = AllTag.MainRecruitOutTip;
		LabelPassword.text = string.Empty;
		// The recruit field shows the code encoded from this player's uid, and disabling its
		// UIInput makes it display-only.
		LabelRecruit.text = RecruitCode.Encode(Player.myPlayer.uid);
		UIInput inputRecruit = LabelRecruit.GetComponent<UIInput>();
		inputRecruit.enabled = false;
	}
	
	void ClickClose() {
		EnjoyEscape.eventRemove();
		// Only the input flow reports completion to UiMain on close; in output mode the dialog is
		// just destroyed.
		switch (mode) {
			case "input":
				UiMain.uiMain.CompletedActivities(1, "SUCCESS");
				break;
		}
		NGUITools.Destroy(gameObject);
		objRecruit = null;	
	}

	/// <summary>
	/// Callback for Save2DB.Login. Code 1 runs a black loading transition and then LoginMember. Any
	/// other code shows a failure popup whose OK ends the alpha loading overlay started in
	/// ClickEnter.
	/// </summary>
	void RecruitSuccess(int resultCode, string decript) {
		if(resultCode == 1) { //success
			UiLoading.Beginning("black", LoginMember);
		}
		else { //fail
			if(UiPopMsg.uiPopMsg != null) {
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MainRecruitFailSubject
				, AllTag.MainRecruitFailContent
				, AllTag.ButtonOK, null, ConfirmFailInput);
			}
		}
	}
	
	void ConfirmFailInput(int sel) {
		UiLoading.Ending();	
	}
	
	void LoginMember() {
		UiMain.CompletedMember(1, "SUCCESS");
	}
	
	/// <summary>
	/// Clears both the label text and the UIInput value of each field. Output mode keeps the
	/// recruit code because it is generated, not typed.
	/// </summary>
	void ClickClear() {
		switch (mode) {
			case "input":
				LabelPassword.text = string.Empty;
				UIInput inputPassword = LabelPassword.GetComponent<UIInput>();
				inputPassword.value = string.Empty;
				LabelRecruit.text = string.Empty;
				UIInput inputRecruit = LabelRecruit.GetComponent<UIInput>();
				inputRecruit.value = string.Empty;
				break;
			case "output":
				LabelPassword.text = string.Empty;
				inputPassword = LabelPassword.GetComponent<UIInput>();
				inputPassword.value = string.Empty;
				break;
		}
	}

	void ClickEnter() {
		string pwd = LabelPassword.text;
		switch (mode) {
			case "input":
				// Login is tried only when the decoded code is positive and the password has at
				// least 8 characters, so a 7-character password fails whatever the code.
				int code = RecruitCode.Decode(LabelRecruit.text);
				if(code > 0 && pwd.Length >= 8) {
					UiLoading.Beginning("alpha");
					Save2DB.Login("recruit", Member.newUserName, pwd, code, Member.deviceId
					              , BaseUserName.familyName, BaseUserName.firstName, RecruitSuccess);
				}
				else { //fail
					if(UiPopMsg.uiPopMsg != null) {
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.MainRecruitFailSubject
						, AllTag.MainRecruitFailContent
						, AllTag.ButtonOK, null, null, true, false);
					}
				}
				break;
			case "output":
				// The password needs at least 8 characters and must pass
				// EnjoyString.isEnglishAndDigi before it is sent. Each failed check shows its own
				// error text.
				if(pwd.Length < 8) {
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.MainRecruitInputError, AllTag.MainRecruitLength
					, AllTag.ButtonOK, null);
				}
				else if(EnjoyString.isEnglishAndDigi(pwd)) {
					UiLoading.Beginning("alpha");
					Save2DB.SaveRecruitPassword(pwd, CompletedSavePwd);
				}
				else {
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.MainRecruitInputError, AllTag.MainRecruitContent
					, AllTag.ButtonOK, null);
				}
				break;
		}
	}
	
	/// <summary>
	/// Code 1 empties the password field and shows a saved message; other codes give no feedback
	/// here.
	/// </summary>
	void CompletedSavePwd(int resultCode, string resultScript) {
		if(resultCode == 1) { //success
			LabelPassword.text = string.Empty;
			UIInput inputPassword = LabelPassword.GetComponent<UIInput>();
			inputPassword.value = string.Empty;
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.MainRecruitSaveSubject, AllTag.MainRecruitSaveConetnt
			, AllTag.ButtonOK, null);
		}
	}
}
