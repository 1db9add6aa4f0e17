/*
 * Each instance is one row in the title list, showing a title name, a selected marker on the
 * player's current title and an alternating background. Clicking a row makes its title the
 * player's title, saves it and refreshes the screens that show it. Only the first row to start
 * registers an escape handler, tracked through the static escapeOwner, so a single escape press
 * closes the list once.
 */
using System.Security.Cryptography;

using UnityEngine;

public class SettingTitleItem : MonoBehaviour {
	string titleId;
	static SettingTitleItem escapeOwner;
	
	void Start () {
		if(escapeOwner == null) {
			escapeOwner = this;
			EnjoyEscape.addEscapeEvent(CloseByEscape);
		}
	}
	
	void CloseByEscape() {
		EnjoyEscape.eventRemove();
		if(SettingTitle.uiSettingTitle != null) {
			SettingTitle.uiSettingTitle.CloseGui();
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OpenGui(int i, string id) {
		if(Player.myPlayer != null) {
			titleId = id;

			UITexture texSel =  EnjoyGameObject.GetComponent<UITexture>(gameObject, "Selected");
			UILabel titleName = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelTitleName");
			UITexture background = GetComponent<UITexture>();
			// Odd indices get the second background texture, so consecutive rows alternate.
			if(i % 2 == 1) {
				background.mainTexture = (Texture2D)Resources.Load("Ui/Setting/Ui_Setting_List02");
			}
			texSel.gameObject.SetActive(id == Player.myPlayer.playerTitle);
			titleName.text = BasePlayerTitle.GetPlayerTitleById(id);
			
			UIButton button = GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, ClickItem);
		}
	}
	
	void ClickItem() {
		// The escape handler is removed before closing on both branches; picking the title already
		// in use just closes the list.
		EnjoyEscape.eventRemove();
		if(titleId != Player.myPlayer.playerTitle) {
			if(SettingTitle.uiSettingTitle != null) {
				UiLoading.Beginning("alpha");
				Player.myPlayer.playerTitle = titleId;
				Save2DB.SetPlayerSetting("Title", titleId);
				SettingTitle.uiSettingTitle.CloseGui();
				if(UiSetting.uiSetting != null) UiSetting.uiSetting.UpdatePlayerTitle();
				if(UiPlayerInfo.uiPlayerInfo != null) {
					UiPlayerInfo.uiPlayerInfo.UpdateMyTitle();
					BaseMission.UpdateStatusProgress(false);
					if(UiMissionNotify.uiMissionNotify != null) UiMissionNotify.uiMissionNotify.CheckMissionNotify();
				}
			}
		}
		else {
			if(SettingTitle.uiSettingTitle != null) {
				SettingTitle.uiSettingTitle.CloseGui();
			}
		}
	}
}
