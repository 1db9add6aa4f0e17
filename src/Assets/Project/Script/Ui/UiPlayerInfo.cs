/*
 * Builds and runs a scrollable player profile screen. Start registers the static instance and
 * loads the info definitions once. openGui creates the screen from the prefab, sizes the scroll
 * clip to the screen, fills the name, title and greeting labels, stacks one section per definition
 * downward through posY, slides the contents in and hides the room objects. setInfoList picks each
 * row's value by its info key. ClickClose reverses this and refreshes the main menu and mission
 * icons, while ClickButton, SubmitPlayerHello and CompletedResetName handle editing the name,
 * title and greeting.
 */
using UnityEngine;
using System.Collections;

public class UiPlayerInfo : MonoBehaviour {
	/// <summary>
	/// Set in Start, so it points at the most recently started instance; other scripts reach this
	/// screen through it.
	/// </summary>
	public static UiPlayerInfo uiPlayerInfo;
	public GameObject prefab;
	public GameObject prefabInfo;
	public GameObject prefabList;
	public GameObject prefabChangeName;
	public GameObject prefabSettingTitle;

	/// <summary>
	/// Created in openGui only when null and destroyed in ClickClose, so the next open builds it
	/// again.
	/// </summary>
	private GameObject objPlayerInfo;
	private EnjoySubject subject;
	private ArrayList arrayObj;

	private UIScrollView ScrollView;
	private GameObject Contents;
	/// <summary>
	/// Running vertical offset (negative, growing downward) for the next section; openGui resets it
	/// and each setInfo call lowers it.
	/// </summary>
	private float posY;
	/// <summary>
	/// Height kept above the first section: sections start at y = -300 inside Contents.
	/// </summary>
	private float adInfoHeight = 300;
	
	private UILabel LabelMyName;
	private UILabel LabelMyTitle;
	private UILabel LabelMyHello;

	void Start () {
		uiPlayerInfo = this;
		// 取得玩家資訊XML
		if (BasePlayerInfo.arryInfo == null) {
			BasePlayerInfo.LoadXml("dao/BasePlayerInfo");
		}
	}
	
	public void openGui() {
		//體力加滿
		Player.myPlayer.LevelUp(0);

		if(objPlayerInfo == null) {
			objPlayerInfo = NGUITools.AddChild(this.gameObject, prefab);
		}

		UITexture picTop = EnjoyGameObject.GetComponent<UITexture>(objPlayerInfo, "InfoTop");
		picTop.transform.localPosition = new Vector3(0, ScreenScale.screenHeight/2, 0);

		// Close 按鈕
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(this.gameObject, "BtnClose");
		EventDelegate.Add(btnClose.onClick, ClickClose);
		// 按下返回按鈕
		EnjoyEscape.addEscapeEvent(ClickClose);

		// Title 標題
		UiTitlePlayerInfo title = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(picTop.gameObject, "UiTitlePlayerInfo");
		title.OpenGui("UiPlayerInfo");

		// 題字
		subject = EnjoyGameObject.GetComponent<EnjoySubject>(picTop.gameObject, "EnjoySubject");

		ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(objPlayerInfo, "Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(ScrollView.gameObject, "Contents");
		// Contents starts one screen height below its resting place, and the tween at the end of
		// openGui slides it up to y = 0.
		Contents.transform.localPosition = new Vector2(0, -ScreenScale.screenHeight);
		
		UIPanel sp = ScrollView.GetComponent<UIPanel>();
		if(sp!=null) {
			// The top 90 units are left for the scroll title. With screenHeight 1136, the clip is
			// 640 by 1046 centred 45 below the panel origin, and the spring target y is (1046 -
			// 90) / 2 = 478.
			float scrollTitleHeight = 90;
			float spHeight = ScreenScale.screenHeight - scrollTitleHeight;
			sp.baseClipRegion = new Vector4(0, -scrollTitleHeight * .5f, 640, spHeight);
			ScrollView.GetComponent<SpringPanel>().target.y = (spHeight - scrollTitleHeight) *.5f;
		}
		
		// Reset on each open so the stacking in setInfo starts again below the header area.
		posY = -adInfoHeight;

		//食譜書
		UIButton btnRecipe = EnjoyGameObject.GetComponent<UIButton>(Contents, "btnRecipe");
		EventDelegate.Add(btnRecipe.onClick, clickRecipe);
		UILabel btnLabel = EnjoyGameObject.GetComponent<UILabel>(btnRecipe.gameObject, "LabelInfo");
		btnLabel.text = AllTag.RecipeInfoSubjct;

		// 顯示 Player 跟 Ammy 的題字
		UILabel name = EnjoyGameObject.GetComponent<UILabel>(Contents, "LabelSubjectName");
		UILabel title2 = EnjoyGameObject.GetComponent<UILabel>(Contents, "LabelSubjectTitle");
		UILabel hello = EnjoyGameObject.GetComponent<UILabel>(Contents, "LabelSubjectHello");
		name.text = AllTag.SettingItemName;
		title2.text = AllTag.SettingItemTitle;
		hello.text = AllTag.SettingItemHello;
		
		LabelMyName = EnjoyGameObject.GetComponent<UILabel>(name.gameObject, "LabelMyName");
		LabelMyTitle = EnjoyGameObject.GetComponent<UILabel>(title2.gameObject, "LabelMyTitle");
		LabelMyHello = EnjoyGameObject.GetComponent<UILabel>(hello.gameObject, "LabelMyHello");
		// These need the three label fields above, and UpdateMyName also needs subject, which is
		// set earlier in this method.
		UpdateMyName();
		UpdateMyTitle();
		UpdateMyHello();
		UIButton ob1 = LabelMyName.GetComponent<UIButton>();
		// The name and title labels share one handler; ClickButton tells them apart by the clicked
		// object's name.
		EventDelegate.Add(ob1.onClick, ClickButton);
		ob1 = LabelMyTitle.GetComponent<UIButton>();
		EventDelegate.Add(ob1.onClick, ClickButton);

		UIInput input = LabelMyHello.GetComponent<UIInput>();
		EventDelegate.Add(input.onSubmit, SubmitPlayerHello);

		// One section per definition; each call moves posY down by that section's own height.
		for(int i=0;i<BasePlayerInfo.arryInfo.Count;i++) {
			setInfo((BasePlayerInfo)BasePlayerInfo.arryInfo[i]);
		}

		TweenPosition tp = TweenPosition.Begin(Contents, 0.5f, new Vector3(0, 0,  0));
		tp.method = UITweener.Method.EaseIn;

		// 隱藏主畫面 Obj
		UiRoom.ActiveRoomObject(false);
	}

	// 按下食譜書
	private void clickRecipe() {
		// 按鈕放大音效
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0);
		if(UiRecipeInfo.uiRecipeInfo != null) {
			UiRecipeInfo.uiRecipeInfo.openGui();
		}
	}

	/// <summary>
	/// Rows sit 70 apart starting 180 below the section header, and odd rows get the second line
	/// texture. With 3 rows they are placed at -180, -250 and -320, the background is 180 + 3 * 70
	/// = 390 high, and posY drops by 390.
	/// </summary>
	private void setInfo(BasePlayerInfo info) {
		GameObject objSub = NGUITools.AddChild(Contents, prefabInfo);
		objSub.transform.localPosition = new Vector2(0, posY);

		UILabel subject = EnjoyGameObject.GetComponent<UILabel>(objSub, "LabelSub");
		subject.text = info.describe;
		
		float listY = -180;
		for(int i=0;i<info.arryInfoList.Count;i++) {
			BaseInfoList infoList = (BaseInfoList)info.arryInfoList[i];
			GameObject objList = NGUITools.AddChild(objSub, prefabList);
			setInfoList(objList, infoList);
			
			UITexture texBg = EnjoyGameObject.GetComponent<UITexture>(objList, "Frame");
			if(i%2==1) {
				texBg.mainTexture = Resources.Load("Ui/PlayerInfo/Info_Line2") as Texture;
			}
			objList.transform.localPosition = new Vector2(0, listY - 70 * i);
		}
		
		UISprite texSprite = EnjoyGameObject.GetComponent<UISprite>(objSub, "SpriteBg");
		int spHeight = 180 + info.arryInfoList.Count * 70;
		texSprite.height = spHeight;
		posY -= texSprite.height;
	}

	private void setInfoList(GameObject objList, BaseInfoList infoList) {
		UILabel infoTip = EnjoyGameObject.GetComponent<UILabel>(objList, "LabelSub");
		UILabel infoCont = EnjoyGameObject.GetComponent<UILabel>(objList, "LabelInfo");
		UITexture infoIcon = EnjoyGameObject.GetComponent<UITexture>(objList, "PicDemo");

		// The "text" type shows no icon; any other type value is used as an icon file name under
		// Ui/Icon.
		switch(infoList.type) {
			case "text":
				infoTip.text = infoList.describe;
				infoIcon.mainTexture = null;
				break;
			default:
				infoIcon.mainTexture = Resources.Load("Ui/Icon/" + infoList.type) as Texture;
				infoTip.text = infoList.describe;
				break;
		}

		// Info keys not listed below leave the value column empty.
		string infoData = string.Empty;
		switch(infoList.info) {
			case "lv":
				if(Player.myPlayer != null) {
					// An expMax of 0 shows "-" for both level and experience.
					if(Player.myPlayer.expMax == 0) {
						infoData = "-";
					}
					else {
						infoData = Player.myPlayer.level.ToString();
					}
				}
				break;
			case "exp":
				if(Player.myPlayer != null) {
					if(Player.myPlayer.expMax == 0) {
						infoData = "-";
					}
					else if(Player.myPlayer.exp >= Player.myPlayer.expMax) {
						infoData = Player.myPlayer.expMax.ToString() + "/" + Player.myPlayer.expMax.ToString();
					}
					else {
						infoData = Player.myPlayer.exp.ToString() + "/" + Player.myPlayer.expMax.ToString();
					}
				}
				break;
			case "recipeCnt":
				infoData = BaseRecipe.GetUnluckRecipeCountNoSub(false).ToString() + "/" + BaseRecipe.GetUnlockRecipeCount(false).ToString();
				break;
			case "tasteCnt":
				infoData = BaseMission.SummaryTastFinished().ToString();
				break;
			case "ideaCnt":
				infoData = Storage.GetStorageCount("ART", "Special_Idea").ToString();
				break;
			case "totalStarCnt":
				infoData = BaseRecipe.SummaryStars().ToString();
				break;
			case "subspeciesCnt":
				infoData = BaseRecipe.getSubspeciesCnt().ToString();
				break;
			case "guestCnt":
				infoData = BaseMission.SummaryGuestFinished().ToString();
				break;
			case "masterName":
				// The first master's name is formatted with the same #first#/#last# template used
				// for the player's name.
				BaseRole role = BaseRole.GetRoleById(Player.myPlayer.arryMasters[0]);
				if(role != null) {
					infoData = AllTag.RankMassagePlayerName.Replace("#first#", role.firstname);
					infoData = infoData.Replace("#last#", role.familyname);
				}
				break;
			case "loveCnt":
				infoData = Storage.GetStorageCount("ITEM", "Love").ToString();
				break;
			case "storyProgress":
				infoData = BaseEvent.SummaryMainEventsFinished() + "/" + BaseEvent.SummaryMainEvents();
				break;
			case "loveStory":
				infoData = BaseEvent.SummaryLoveEventsFinished() + "/" + BaseMission.SummaryLoveMissions();
				break;
		}
		infoCont.text = infoData;

		// This second switch checks the info key rather than the type. "img" clears the caption,
		// and "text" forces a caption with no icon, whatever the first switch set.
		switch(infoList.info) {
			case "img":
				infoTip.text = "";
				break;
			case "text":
				infoTip.text = infoList.describe;
				infoIcon.mainTexture = null;
				break;
		}
	}

	public void ClickClose() {
		// Removes the back-button handler that openGui registered.
		EnjoyEscape.eventRemove();
		//按鈕縮小音效
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true, 0);
		UiRoom.isPauseEventCheck = false;
		UiRoom.ActiveRoomObject(true);
		if(objPlayerInfo != null) {
			NGUITools.Destroy(objPlayerInfo);
		}

		if(UiMainMenu.uiMenu != null) {
			UiMainMenu.uiMenu.UpdatePlayerInfo();
		}
		if(UiMissionIcons.uiMissionIcons != null) {
			UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
		}
	}
	
	public void UpdateMyName () {
		// subject is assigned only in openGui, so before the screen opens this method does
		// nothing.
		if(Member.myMember != null  &&  subject != null) {
			if(subject != null) {
				subject.OpenGui(AllTag.PlayerInfoSubjct.Replace("#name#", Member.myMember.firstname));
			}

			if(LabelMyName != null) {
				string playerName = AllTag.RankMassagePlayerName.Replace("#first#", Member.myMember.firstname);
				playerName = playerName.Replace("#last#", Member.myMember.lastname);
				LabelMyName.text = playerName;
			}
		}
	}

	public void UpdateMyTitle () {
		if(Player.myPlayer != null) {
			LabelMyTitle.text = BasePlayerTitle.GetPlayerTitleById(Player.myPlayer.playerTitle, true);
		}
	}

	public void UpdateMyHello() {
		if(Player.myPlayer != null) {
			// A null or empty greeting shows the default talk line in the label, while the input
			// value below still gets the player's own value.
			if(Player.myPlayer.hello != null  &&  Player.myPlayer.hello.Length > 0) {
				LabelMyHello.text = Player.myPlayer.hello;
			}
			else {
				LabelMyHello.text = BaseTalk.TalkContent("Player", "Hello");
			}

			UIInput input = LabelMyHello.GetComponent<UIInput>();
			input.value = Player.myPlayer.hello;
		}
	}

	private void ClickButton () {
		// The names matched here are those of the label objects looked up in openGui.
		string name = UIButton.current.name;
		switch(name) {
			case "LabelMyName":
				// The static objCreate check keeps a second rename dialog from opening while one
				// exists.
				if(MemberCreate.objCreate == null) {
					MemberCreate.objCreate = NGUITools.AddChild(this.gameObject, prefabChangeName);
					MemberCreate script = MemberCreate.objCreate.GetComponent<MemberCreate>();
					script.OpenGuiChangeName();
				}
				break;
			case "LabelMyTitle":
				// With no titles owned, a message pops up instead of the title chooser.
				if(Storage.GetStorageCountByType("TITLE") <= 0) {
					//按下音效
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0);
					UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.SettingNoTitleContent, AllTag.ButtonOK, null, null, false, false, null);
				}
				else if(SettingTitle.uiSettingTitle == null) {
					//按下音效
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0);
					GameObject obj = NGUITools.AddChild(this.gameObject, prefabSettingTitle);
					SettingTitle.uiSettingTitle = obj.GetComponent<SettingTitle>();
				}
				break;
		}
	}
	/// <summary>
	/// Refreshes the chat nickname and the shown name, then closes the loading overlay; both
	/// parameters are unused here.
	/// </summary>
	public void CompletedResetName(int resultCode, string resultScript) {
		// 更新聊天室暱稱
		ChatRoom.updateNickname();
		UpdateMyName();
		// 移除資料庫傳輸即時顯示 Loading UI
		UiLoading.Ending(null, null);
	}

	private void SubmitPlayerHello() {
		// Runs only when the greeting changed, so an unchanged submit neither saves nor shows the
		// loading overlay.
		if(Player.myPlayer.hello != LabelMyHello.text) {
			UiLoading.Beginning("alpha", null);
			
			// Removes every "|" character, and the trimmed text is what gets stored and saved.
			LabelMyHello.text = LabelMyHello.text.Replace("|", string.Empty);
			
			// 寫入 Player
			Player.myPlayer.hello = LabelMyHello.text;
			
			// 寫入 DB
			Save2DB.SetPlayerSetting("Hello", Player.myPlayer.hello, null);
			
			// Mission progress is re-checked after the greeting changes, then the notifier
			// refreshes if it exists.
			BaseMission.UpdateStatusProgress(false);
			if(UiMissionNotify.uiMissionNotify != null) {
				UiMissionNotify.uiMissionNotify.CheckMissionNotify();
			}
		}
	}
}
