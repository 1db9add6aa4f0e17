/*
 * Drives a name-entry panel used in two modes. OpenGuiCreateMember fills the family and first name
 * fields from BaseUserName's random generator and wires the buttons to reroll and enter.
 * OpenGuiChangeName fills them with the current member's names and wires the buttons to resume and
 * rename. One of the two Open methods must run before any click handler, because it caches the two
 * labels the handlers read. Both confirm paths run CheckNameVaild, which shows a popup for the
 * first rule broken.
 */
using System.Security.Cryptography;

using UnityEngine;

[AddComponentMenu("MelneVel/ui/main/Member Create")]
public class MemberCreate : MonoBehaviour
{
	/// <summary>
	/// Shared reference to the open panel. It is cleared to null by the close, unchanged-rename and
	/// recruit paths below, but it is not assigned in this class.
	/// </summary>
	public static GameObject objCreate = null;

    /// <summary>
    /// Cached by whichever Open method ran. Each label also carries a UIInput whose value is kept
    /// in step with the label's text.
    /// </summary>
    UILabel LabelFamily;
	UILabel LabelFirst;
	/// <summary>
	/// Counts rerolls since OpenGuiCreateMember reset it to zero, and is reported as the event
	/// value when creation is confirmed.
	/// </summary>
	long randomTimes;
	/// <summary>
	/// Set to "create" or "update" by the Open methods; only ClickEnter reads it, and it logs the
	/// analytics event only in create mode.
	/// </summary>
	string mode;
	
    void Start() {
		UILabel label = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelSubject");
		label.text = AllTag.MainCreateRoleSubject;
		
		UILabel labelTip = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelTip");
		labelTip.text = AllTag.MainCreateRoleTip;

		UILabel labelFamily = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelFamilySubject");
		labelFamily.text = AllTag.MainCreateRoleFamily;

		UILabel labelFirst = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelFirstSubject");
		labelFirst.text = AllTag.MainCreateRoleName;
    }
	
	public void OpenGuiCreateMember() {
		mode = "create";
		if(EnjoyGAv3.enjoyGAv3 != null) EnjoyGAv3.enjoyGAv3.LogEvent("CreateMember", "Begin", string.Empty, 1);
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);

		randomTimes = 0;
		// The name lists are loaded from the resource only the first time, while the family array
		// is still null.
		if(BaseUserName.arryFamilyNames == null) {
			BaseUserName.LoadXml("dao/BaseUserName");
		}

		LabelFamily = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelFamily");
		LabelFirst = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelFirst");
		BaseUserName.RandomUserName();
		LabelFamily.text = BaseUserName.familyName;
		LabelFirst.text = BaseUserName.firstName;
		UIInput inputFamily = LabelFamily.GetComponent<UIInput>();
		UIInput inputFirst = LabelFirst.GetComponent<UIInput>();
		// The generated names are copied into the UIInput values too, so the edit fields show the
		// same text as the labels.
		inputFamily.value = LabelFamily.text;
		inputFirst.value = LabelFirst.text;

		UIButton buttonEnter = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnEnter");
		EventDelegate.Add(buttonEnter.onClick, ClickEnter);
		UILabel labelEnter = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelEnter");
		labelEnter.text = AllTag.ButtonOK;

		UIButton buttonRandom = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnRandom");
		EventDelegate.Add(buttonRandom.onClick, ClickRandom);
		UILabel labelRandom = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelRandom");
		labelRandom.text = AllTag.MainCreateRoleRandom;

		UIButton btnShift = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnRecruitCode");
		// Places the recruit button near a corner by offsetting half the screen size minus a small
		// margin; for a 1280x720 screen this gives (630, -340, 0).
		btnShift.transform.localPosition = new Vector3(ScreenScale.screenWidth / 2 - 10, -ScreenScale.screenHeight / 2 + 20, 0);
		EventDelegate.Add(btnShift.onClick, ClickMemberRecruit);
	}
	
	public void OpenGuiChangeName() {
		mode = "update";
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
		UITexture texBlack = EnjoyGameObject.GetComponent<UITexture>(gameObject, "BlackGB");
		texBlack.alpha = 0.39f;
		UIButton buttonBlack = texBlack.GetComponent<UIButton>();
		EventDelegate.Add(buttonBlack.onClick, ClickClose);
		// Escape closes the panel just as tapping the dark backdrop does; the closing paths later
		// call eventRemove to drop this handler.
		EnjoyEscape.addEscapeEvent(ClickClose);
		
		LabelFamily = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelFamily");
		LabelFirst = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelFirst");
		LabelFamily.text = Member.myMember.lastname;
		LabelFirst.text = Member.myMember.firstname;
		UIInput inputFamily = LabelFamily.GetComponent<UIInput>();
		UIInput inputFirst = LabelFirst.GetComponent<UIInput>();
		inputFamily.value = LabelFamily.text;
		inputFirst.value = LabelFirst.text;
		
		UIButton buttonEnter = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnEnter");
		EventDelegate.Add(buttonEnter.onClick, ClickRename);
		UILabel labelEnter = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelEnter");
		labelEnter.text = AllTag.ButtonOK;
		
		UIButton buttonResume = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnRandom");
		EventDelegate.Add(buttonResume.onClick, ClickResume);
		UILabel labelResume = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelRandom");
		labelResume.text =  AllTag.MainCreateRoleResume;
		
		UIButton btnShift = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnRecruitCode");
		// The recruit shortcut is offered only when creating a member, not when renaming.
		btnShift.gameObject.SetActive(false);
	}
	
    // Update is called once per frame
    void Update() {
		
    }
	
	/// <summary>
	/// Undoes the player's edits by restoring the member's stored names into both the labels and
	/// the inputs.
	/// </summary>
	void ClickResume() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
		LabelFamily.text = Member.myMember.lastname;
		LabelFirst.text = Member.myMember.firstname;
		UIInput inputFamily = LabelFamily.GetComponent<UIInput>();
		UIInput inputFirst = LabelFirst.GetComponent<UIInput>();
		inputFamily.value = LabelFamily.text;
		inputFirst.value = LabelFirst.text;
	}
	
	void ClickRename() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
		// Comparing against the stored names lets an untouched form simply close without saving
		// anything.
		if(Member.myMember.lastname != LabelFamily.text
		|| Member.myMember.firstname != LabelFirst.text) {
			if(CheckNameVaild()) {
				// The names are written to the member before the panel is destroyed. The save
				// callback goes to whichever of the settings or player info screens is open, and
				// the save is requested twice if both are open.
				Member.myMember.lastname = LabelFamily.text;
				Member.myMember.firstname = LabelFirst.text;
				EnjoyEscape.eventRemove();
				NGUITools.Destroy(gameObject);
				UiLoading.Beginning("alpha");
				if(UiSetting.uiSetting != null) {
					Save2DB.ResetPlayerName(UiSetting.uiSetting.CompletedResetName);
				}
				if(UiPlayerInfo.uiPlayerInfo != null) {
					Save2DB.ResetPlayerName(UiPlayerInfo.uiPlayerInfo.CompletedResetName);
				}
			}
		}
		else { //no change
			EnjoyEscape.eventRemove();
			NGUITools.Destroy(gameObject);
			objCreate = null;
		}
	}

	void ClickRandom() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
		BaseUserName.RandomUserName();
		LabelFamily.text = BaseUserName.familyName;
		LabelFirst.text = BaseUserName.firstName;
		UIInput inputFamily = LabelFamily.GetComponent<UIInput>();
		UIInput inputFirst = LabelFirst.GetComponent<UIInput>();
		inputFamily.value = LabelFamily.text;
		inputFirst.value = LabelFirst.text;
		randomTimes++;
	}

	void ClickEnter() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
		// On a validation failure the panel stays open, and CheckNameVaild has already shown the
		// message.
		if(CheckNameVaild()) { //true pass
			BaseUserName.familyName = LabelFamily.text; //renew
			BaseUserName.firstName = LabelFirst.text;
			
			if(BaseUserName.familyName.Length > 0 && BaseUserName.firstName.Length > 0) {
				// Sends randomTimes as the event value; for example, it is 3 after three rerolls.
				if(mode == "create" && EnjoyGAv3.enjoyGAv3 != null) EnjoyGAv3.enjoyGAv3.LogEvent("CreateMember", "Enter", string.Empty, randomTimes);
				if(UiMain.uiMain != null) UiMain.uiMain.GotoLogin();
			}
			else {
				if(UiPopMsg.uiPopMsg != null) UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MainCreateRoleMsgSpace, AllTag.ButtonOK, null, null, true, false);
			}
		}
	}
	
	/// <summary>
	/// Returns false at the first broken rule and shows one popup for it. The order is: either
	/// field empty, then special characters in either field, then the length of the family field,
	/// then the first field. A field containing any Chinese character may have at most 3
	/// characters, otherwise at most 8. So "ABCDEFGHI" (9 characters) fails, while a 3-character
	/// Chinese name passes.
	/// </summary>
	bool CheckNameVaild() {
		bool res = true;
		string firstName = LabelFamily.text;
		string lastName = LabelFirst.text;
		if(firstName.Length == 0 || lastName.Length == 0) {
			res = false;
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.SettingChangeNameMsgSubject
			, AllTag.SettingChangeNameMsg4
			, AllTag.ButtonOK, null);
		}
		if(res) {
			if(EnjoyString.isSepcialDigi(firstName) || EnjoyString.isSepcialDigi(lastName)) {
				res = false;
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SettingChangeNameMsgSubject
				, AllTag.SettingChangeNameMsg3
				, AllTag.ButtonOK, null);
			}
		}
		if(res) {
			if(EnjoyString.isAnyChinese(firstName)) {
				if(firstName.Length > 3) {
					res = false;
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.SettingChangeNameMsgSubject
					, AllTag.SettingChangeNameMsg1
					, AllTag.ButtonOK, null);
				}
			}
			else {
				if(firstName.Length > 8) {
					res = false;
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.SettingChangeNameMsgSubject
					, AllTag.SettingChangeNameMsg2
					, AllTag.ButtonOK, null);
				}
			}
		}
		if(res) {
			if(EnjoyString.isAnyChinese(lastName)) {
				if(lastName.Length > 3) {
					res = false;
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.SettingChangeNameMsgSubject
					, AllTag.SettingChangeNameMsg1
					, AllTag.ButtonOK, null);
				}
			}
			else {
				if(lastName.Length > 8) {
					res = false;
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.SettingChangeNameMsgSubject
					, AllTag.SettingChangeNameMsg2
					, AllTag.ButtonOK, null);
				}
			}
		}
		return res;
	}

	void ClickClose() {
		EnjoyEscape.eventRemove();
		NGUITools.Destroy(gameObject);
		objCreate = null;
	}
	
	/// <summary>
	/// Destroys the panel and hands over to the main UI's recruit screen, or to the settings screen
	/// when the main UI is not present.
	/// </summary>
	void ClickMemberRecruit () {
		NGUITools.Destroy(gameObject);
		objCreate = null;
		if(UiMain.uiMain != null) {
			UiMain.uiMain.ClickRecruit();
		}
		else if(UiSetting.uiSetting != null) {
			UiSetting.uiSetting.ClickMemberRecruit();
		}
	}
}
