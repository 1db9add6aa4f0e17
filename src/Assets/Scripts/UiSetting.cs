/*
 * Builds and runs the player settings screen as a child of this object. OpenGui creates the main
 * prefab once, fills the fixed labels, queues ad pictures for download, and hides the player and
 * town UI. When the asset load finishes, UpdateAdBanner stacks every row top to bottom in
 * Contents, wires the input and button handlers, sets up the scroll clip and slides the list into
 * view. CompletedOpenGui then makes the name, title and close controls live, and ClickClose tears
 * everything down. Edits go to Player.myPlayer and are sent through Save2DB; the invite-code
 * result comes back through CompletedInviteCode.
 */
using UnityEngine;
using System.Collections;

public class UiSetting : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the latest instance to wake, so other scripts can reach the screen without a
	/// reference.
	/// </summary>
	public static UiSetting uiSetting;
	public GameObject prefabMain;
	public GameObject prefabAD;
	public GameObject prefabChangeName;
	public GameObject prefabSettingTitle;
	public GameObject prefabRecruit;

	/// <summary>
	/// Null means the screen is closed. OpenGui checks it to avoid building a second copy, and
	/// ClickClose resets it to null.
	/// </summary>
	private GameObject settingMain = null;
	private GameObject Contents = null;

	private UIScrollView scrollView;
	private UILabel LabelPlayerName;
	private UILabel LabelPlayerTitle;
	private UILabel LabelPlayerHello;
	private UILabel LabelPlayerTown;
	private UILabel LabelPlayerTown2;
	private UIButton ItemFreindCode;
	private UILabel LabelFriendCode;
	private UIInput InputFriendCode;
	private UITexture ItemName;
	private UITexture ItemTitle;
	/// <summary>
	/// Height of the title bar, taken off the screen height when sizing the scroll clip region.
	/// </summary>
	float titleH = 90f;

	void Awake() {
		uiSetting = this;
	}

	
	public void OpenGui() {
		if( settingMain == null ) {
			settingMain = NGUITools.AddChild(this.gameObject,prefabMain);
			
			UILabel LabelItemName = EnjoyGameObject.GetComponent<UILabel>(settingMain,"LabelItemName");
			UILabel LabelItemTitle = EnjoyGameObject.GetComponent<UILabel>(settingMain,"LabelItemTitle");
			UILabel LabelItemHello = EnjoyGameObject.GetComponent<UILabel>(settingMain,"LabelItemHello");
			UILabel LabelItemTown = EnjoyGameObject.GetComponent<UILabel>(settingMain,"LabelItemTown");
			UILabel LabelItemTown2 = EnjoyGameObject.GetComponent<UILabel>(settingMain,"LabelItemTown2");
			UILabel LabelItemFriend = EnjoyGameObject.GetComponent<UILabel>(settingMain,"LabelItemFriend");
			
			LabelItemName.text = AllTag.SettingItemName;
			LabelItemTitle.text = AllTag.SettingItemTitle;
			LabelItemHello.text = AllTag.SettingItemHello;
			LabelItemTown.text = AllTag.SettingItemTown;
			LabelItemTown2.text = AllTag.SettingItemTown2;
			LabelItemFriend.text = AllTag.SettingItemFriendCode;
			
			UITexture TextureTop = EnjoyGameObject.GetComponent<UITexture>(settingMain,"SettingTop");
			// Puts the top bar half a screen height above this object's origin.
			TextureTop.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2,0);
			EnjoySubject subject = EnjoyGameObject.GetComponent<EnjoySubject>(TextureTop.gameObject,"EnjoySubject");
			subject.OpenGui(AllTag.SettingSubject);
			
			scrollView = EnjoyGameObject.GetComponent<UIScrollView>(settingMain.gameObject, "Scroll View");
			Contents = EnjoyGameObject.getChildGameObject(scrollView.gameObject, "Contents");
			// Starts the list one full screen height lower so the tween at the end of
			// UpdateAdBanner can slide it up to y 0.
			Contents.transform.localPosition = new Vector3(0f, -ScreenScale.screenHeight, 0); // offset for animation

			// Registers in the "AD" group each banner picture not already known, so the bundle
			// load below fetches it before any banner is built.
			ArrayList list = BaseAdBanner.GetAdBannerStartWith("UI_Setting_");
			if( list != null ) {
				for(int i=0; i<list.Count; i++) {
					BaseAdBanner baseAd = (BaseAdBanner)list[i];
					EnjoyAsset asset = EnjoyAsset.GetAssetById(baseAd.picture,"AD");
					if( asset == null ) {
						EnjoyAsset.AddAsset(baseAd.picture,"AD");
					}
				}
			}
			// The layout runs only in this completion callback, because the banners need their
			// pictures before they can report their heights.
			UiLoading.loading.LoadAssetBundle(true,new EnjoyParameters.OnCompleted(UpdateAdBanner));
			
			// Hides the normal player UI and the town, if present, while settings are open;
			// ClickClose shows them again.
			UiPlayerNormal.EnablePlayerNormal(false);
			if(UiTown.uiTown != null) {
				UiTown.EnableTown(false);
			}
			
		}
	}

	void UpdateAdBanner() {
	

		float topPosition = 0;
		ArrayList list = BaseAdBanner.GetAdBannerStartWith("UI_Setting_Top");
		if( list != null ) {
			for(int i=0; i<list.Count; i++) {
				BaseAdBanner baseAd = (BaseAdBanner)list[i];
				GameObject objBanner = NGUITools.AddChild(Contents,prefabAD);
				objBanner.transform.localPosition = new Vector3(0f,topPosition,0f);
				AdBanner adBanner = objBanner.GetComponent<AdBanner>();
				// The code treats OpenGui's return value as the banner's height at width 640 and
				// moves the next row down by that much.
				topPosition -= adBanner.OpenGui(baseAd,640);
			}
		}
		topPosition -= 40f;


		ItemName = EnjoyGameObject.GetComponent<UITexture>(Contents,"ItemName");
		ItemName.transform.localPosition = new Vector3(0f, topPosition, 0f);
		topPosition -= 120;
		LabelPlayerName = EnjoyGameObject.GetComponent<UILabel>(ItemName.gameObject,"LabelPlayerName");
		
		ItemTitle = EnjoyGameObject.GetComponent<UITexture>(Contents,"ItemTitle");
		ItemTitle.transform.localPosition = new Vector3(0f , topPosition, 0f);
		topPosition -= 120;
		LabelPlayerTitle = EnjoyGameObject.GetComponent<UILabel>(ItemTitle.gameObject,"LabelPlayerTitle");
		// Must follow the LabelPlayerTitle assignment, since UpdatePlayerTitle skips the label
		// while it is null.
		UpdatePlayerTitle();
		
		UITexture ItemHello = EnjoyGameObject.GetComponent<UITexture>(Contents,"ItemHello");
		ItemHello.transform.localPosition = new Vector3(0f , topPosition, 0f);
		topPosition -= 120;
		LabelPlayerHello = EnjoyGameObject.GetComponent<UILabel>(ItemHello.gameObject,"LabelPlayerHello");
		
		UIInput labelInput = LabelPlayerHello.GetComponent<UIInput>();
		// Each editable row gets its submit handler; the Update call after it fills the label and
		// the input value.
		EventDelegate.Add(labelInput.onSubmit,SubmitPlayerHello);
		UpdatePlayerHello();
		
		UITexture ItemTown = EnjoyGameObject.GetComponent<UITexture>(Contents,"ItemTown");
		ItemTown.transform.localPosition = new Vector3(0f , topPosition, 0f);
		topPosition -= 120;
		LabelPlayerTown = EnjoyGameObject.GetComponent<UILabel>(ItemTown.gameObject,"LabelPlayerTown");
		
		UIInput labelInput1 = LabelPlayerTown.GetComponent<UIInput>();
		EventDelegate.Add(labelInput1.onSubmit,SubmitPlayerTown);
		UpdatePlayerTown();
		
		UITexture ItemTown2 = EnjoyGameObject.GetComponent<UITexture>(Contents, "ItemTown2");
		ItemTown2.transform.localPosition = new Vector3(0f , topPosition, 0f);
		topPosition -= 120;
		LabelPlayerTown2 = EnjoyGameObject.GetComponent<UILabel>(ItemTown2.gameObject,"LabelPlayerTown2");
		
		UIInput labelInput2 = LabelPlayerTown2.GetComponent<UIInput>();
		EventDelegate.Add(labelInput2.onSubmit,SubmitPlayerTown2);
		UpdatePlayerTown2();
		
		ItemFreindCode = EnjoyGameObject.GetComponent<UIButton>(Contents,"ItemFreindCode");
		ItemFreindCode.transform.localPosition = new Vector3(0f , topPosition, 0f);
		// UpdateFriendCode turns this button on once a code is stored.
		EventDelegate.Add(ItemFreindCode.onClick,ClickButton);
		topPosition -= 160;
		LabelFriendCode = EnjoyGameObject.GetComponent<UILabel>(ItemFreindCode.gameObject,"LabelFriendCode");
		InputFriendCode = LabelFriendCode.GetComponent<UIInput>();
		EventDelegate.Add(InputFriendCode.onSubmit,SubmitInviteCode);
		// Must run after LabelFriendCode and InputFriendCode are assigned, because
		// UpdateFriendCode uses both.
		UpdateFriendCode();

		UITexture SettingButtons = EnjoyGameObject.GetComponent<UITexture>(Contents,"SettingButtons");
		SettingButtons.transform.localPosition = new Vector3(0f, topPosition, 0f);
		topPosition -= 100;
		UIButton btnMusic = EnjoyGameObject.GetComponent<UIButton>(SettingButtons.gameObject,"BtnMusic");
		EventDelegate.Add(btnMusic.onClick,ClickButton);
		UIButton btnSound = EnjoyGameObject.GetComponent<UIButton>(SettingButtons.gameObject,"BtnSound");
		EventDelegate.Add(btnSound.onClick,ClickButton);
		// With no argument this refreshes the name, music and sound parts together.
		UpdatePlayerInfo();


		// ad banner section 1

		list = BaseAdBanner.GetAdBannerStartWith("UI_Setting_Bottom");
		if( list != null ) {
			for(int i=0; i<list.Count; i++) {
				BaseAdBanner baseAd = (BaseAdBanner)list[i];
				GameObject objBanner = NGUITools.AddChild(Contents,prefabAD);
				objBanner.transform.localPosition = new Vector3(0f,topPosition,0f);
				AdBanner adBanner = objBanner.GetComponent<AdBanner>();
				topPosition -= adBanner.OpenGui(baseAd,640);
			}
		}
		topPosition -= 50;

		UIButton btnRecruit = EnjoyGameObject.GetComponent<UIButton>(Contents,"BtnRecruitCode");
		btnRecruit.transform.localPosition = new Vector3(0f,topPosition,0f);
		EventDelegate.Add(btnRecruit.onClick,ClickButton);
		topPosition -= 90;
		UILabel LabelRecruit = EnjoyGameObject.GetComponent<UILabel>(btnRecruit.gameObject,"LabelRecruitCode");
		LabelRecruit.text = AllTag.SettingMemberRecruit;

		UITexture PlayerInfo = EnjoyGameObject.GetComponent<UITexture>(Contents,"PlayerInfo");
		PlayerInfo.transform.localPosition = new Vector3(0f , topPosition, 0f);
		topPosition -= 90;
		UILabel LabelUserCode = EnjoyGameObject.GetComponent<UILabel>(PlayerInfo.gameObject,"LabelUserCode");
		// "#num#" in the tag text is replaced with the player's uid passed through
		// RecruitCode.Encode.
		LabelUserCode.text = AllTag.SettingUserCode.Replace("#num#",RecruitCode.Encode(Player.myPlayer.uid));
		topPosition -= 40;
		UILabel LabelVersion = EnjoyGameObject.GetComponent<UILabel>(PlayerInfo.gameObject,"LabelVersion");
		string version = BaseParameters.VERSION_ID + " (" + BaseParameters.VERSION_DATE + ")";
		LabelVersion.text = AllTag.SettingVersion.Replace("#num#",version);

		UITexture TextureSettingCopyright = EnjoyGameObject.GetComponent<UITexture>(Contents,"SettingCopyright");
		TextureSettingCopyright.transform.localPosition = new Vector3(0,topPosition,0);
		topPosition -= 100;



		// The clip is 640 wide and one title bar shorter than the screen, centred half a bar down.
		// With screenHeight 1136: screenH 1046, centre y -45, spring target y (1046-90)/2 = 478.
		UIPanel panel = scrollView.GetComponent<UIPanel>();
		float screenH = ScreenScale.screenHeight - titleH;
		panel.baseClipRegion = new Vector4(0f, -titleH*0.5f, 640f, screenH);
		float mTargetY = (screenH - titleH) * 0.5f;
		scrollView.GetComponent<SpringPanel>().target.y = mTargetY;
		scrollView.GetComponent<SpringPanel>().enabled = true;

		
		// Slides Contents from -screenHeight to 0 over 0.5 s; CompletedOpenGui runs when the tween
		// finishes.
		TweenPosition tween = TweenPosition.Begin(Contents, 0.5f, new Vector3(0f, 0f, 0f));
		tween.method = UITweener.Method.EaseIn;
		EventDelegate.Add(tween.onFinished, CompletedOpenGui);
	}

	/// <summary>
	/// A null updateId refreshes every part; "PlayerName", "Music" or "Sound" refreshes just that
	/// part. The name part is skipped until both Member.myMember and LabelPlayerName exist.
	/// </summary>
	void UpdatePlayerInfo(string updateId = null) {

		if( updateId == null || updateId == "PlayerName" ) {
			if( Member.myMember != null && LabelPlayerName != null ) {
				string text = AllTag.RankMassagePlayerName.Replace("#first#",Member.myMember.firstname);
				text = text.Replace("#last#",Member.myMember.lastname);

				LabelPlayerName.text = text;
			}
		}

		
		if( updateId == null || updateId == "Music" ) {
			// The button is found by name under settingMain, and its texture is loaded from
			// Resources to match the current mute state.
			UITexture img = EnjoyGameObject.GetComponent<UITexture>(settingMain,"BtnMusic");
			if( img != null ) {
				if( EnjoyMusic.isMute ) {
					img.mainTexture = Resources.Load("Ui/Setting/MusicOff") as Texture2D;
				} else {
					img.mainTexture = Resources.Load("Ui/Setting/MusicOn") as Texture2D;
				}
			}
		}

		if( updateId == null || updateId == "Sound" ) {
			UITexture img = EnjoyGameObject.GetComponent<UITexture>(settingMain,"BtnSound");
			if( img != null ) {
				if( EnjoySound.isMute ) {
					img.mainTexture = Resources.Load("Ui/Setting/SoundOff") as Texture2D;
				} else {
					img.mainTexture = Resources.Load("Ui/Setting/SoundOn") as Texture2D;
				}
			}
		}
	}

	/// <summary>
	/// The name and title rows get their click handlers only here, after the slide-in tween
	/// finishes.
	/// </summary>
	void CompletedOpenGui() {

		UIButton btnItem;
		
		btnItem = ItemName.GetComponent<UIButton>();
		EventDelegate.Add(btnItem.onClick,ClickButton);
		btnItem = ItemTitle.GetComponent<UIButton>();
		EventDelegate.Add(btnItem.onClick,ClickButton);

		UIButton btnBack = EnjoyGameObject.GetComponent<UIButton>(settingMain,"BtnClose");
		EventDelegate.Add(btnBack.onClick,ClickClose);
		
		// Escape now calls ClickClose, which removes this handler again.
		EnjoyEscape.addEscapeEvent(ClickClose);

	}
	
	/// <summary>
	/// Reached from both the close button and escape.
	/// </summary>
	void ClickClose() {
		EnjoyEscape.eventRemove();
		
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Back_button",1);
		// Writes PlayerPrefs to disk, including the MusicOn and SoundOn flags set in ClickButton.
		PlayerPrefs.Save();
		
		if( settingMain != null ) {
			NGUITools.Destroy(settingMain);
			settingMain = null;
			
			UiPlayerNormal.EnablePlayerNormal(true);
			if(UiTown.uiTown != null) {
				UiTown.EnableTown(true);
			}
		}
		
		// Clears the room pause flag even when the screen was already closed.
		UiRoom.isPauseEventCheck = false;
	}

	void ClickButton() {
		// Picks the action from the name of the GameObject whose UIButton raised the click.
		switch(UIButton.current.name) {
		case "ItemName":
			// The static objCreate keeps a second change-name dialog from opening while one
			// exists.
			if(MemberCreate.objCreate == null) {
				MemberCreate.objCreate = NGUITools.AddChild(this.gameObject,prefabChangeName);
				MemberCreate memberCreate = MemberCreate.objCreate.GetComponent<MemberCreate>();	
				memberCreate.OpenGuiChangeName();
			}
			break;
		
		case "ItemTitle":
			// With no "TITLE" items in storage a message is shown; otherwise the title picker
			// opens if it is not already open.
			if( Storage.GetStorageCountByType("TITLE") <= 0 ) {
				
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
				
				UiPopMsg.uiPopMsg.popUiMsg("",AllTag.SettingNoTitleContent,AllTag.ButtonOK);
				
			} else {
				if(SettingTitle.uiSettingTitle == null) {
					
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
					
					GameObject objTitle = NGUITools.AddChild(this.gameObject,prefabSettingTitle);
					SettingTitle.uiSettingTitle = objTitle.GetComponent<SettingTitle>();
				}
			}
			break;
		
		case "ItemHello":
		case "ItemTown":
			break;
			
		// Tells the player that an invite code has already been entered.
		case "ItemFreindCode":
			
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
			UiPopMsg.uiPopMsg.popUiMsg("",AllTag.SettingInviteCodeInputed,AllTag.ButtonOK);
			
			break;

		case "BtnMusic":
			// Flips the mute state, refreshes the icon and stores the new state as 0 or 1 under
			// "MusicOn".
			EnjoyMusic.SetMute( ! EnjoyMusic.isMute );
			UpdatePlayerInfo("Music");
			
			if( EnjoyMusic.isMute) {
				PlayerPrefs.SetInt("MusicOn",0);
			} else {
				PlayerPrefs.SetInt("MusicOn",1);
			}
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button",1);
			break;
		case "BtnSound":
			EnjoySound.SetMute( ! EnjoySound.isMute );
			UpdatePlayerInfo("Sound");

			if( EnjoySound.isMute) {
				PlayerPrefs.SetInt("SoundOn",0);
			} else {
				PlayerPrefs.SetInt("SoundOn",1);
			}
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button",1);
			break;
		case "BtnRecruitCode":
			ClickMemberRecruit();
			break;

		}
	}

	/// <summary>
	/// Completion callback for a name change. It refreshes the chat nickname, the name label and
	/// the title, then ends the loading overlay.
	/// </summary>
	public void CompletedResetName(int resultCode, string resultScript ) {
		
		ChatRoom.updateNickname();
   		
		UpdatePlayerInfo("PlayerName");
		UpdatePlayerTitle();
		
		UiLoading.Ending();
	}

	/// <summary>
	/// Also refreshes the title on the normal player UI when it exists.
	/// </summary>
	public void UpdatePlayerTitle() {

		if( LabelPlayerTitle != null ) {
			LabelPlayerTitle.text = BasePlayerTitle.GetPlayerTitleById(Player.myPlayer.playerTitle,true);
		}
		
		if( UiPlayerNormal.uiPlayerNormal != null ) {
			UiPlayerNormal.uiPlayerNormal.UpdatePlayerTitle();
		}
		
	}
	
	/// <summary>
	/// The label shows the greeting, or default talk text when the greeting is null or empty. The
	/// input value is always set to the raw greeting, so it can be empty.
	/// </summary>
	public void UpdatePlayerHello() {

		if (Player.myPlayer.hello != null && Player.myPlayer.hello.Length > 0) {
			LabelPlayerHello.text = Player.myPlayer.hello;
		} else {
			LabelPlayerHello.text = BaseTalk.TalkContent("Player","Hello");
		}

		UIInput labelInput = LabelPlayerHello.GetComponent<UIInput>();
		labelInput.value = Player.myPlayer.hello;
	}

	/// <summary>
	/// This row shows and edits the player's email field.
	/// </summary>
	public void UpdatePlayerTown() {
		
		if (Player.myPlayer.email != null && Player.myPlayer.email.Length > 0) {
			LabelPlayerTown.text = Player.myPlayer.email;
		} else {
			LabelPlayerTown.text = BaseTalk.TalkContentById("TownPlayer_01");
		}

		UIInput labelInput = LabelPlayerTown.GetComponent<UIInput>();
		labelInput.value = Player.myPlayer.email;
	}
	
	public void UpdatePlayerTown2() {
		
		if (Player.myPlayer.townHello != null && Player.myPlayer.townHello.Length > 0) {
			LabelPlayerTown2.text = Player.myPlayer.townHello;
		} else {
			LabelPlayerTown2.text = BaseTalk.TalkContentById("TownPlayerTalk");
		}
		
		UIInput labelInput = LabelPlayerTown2.GetComponent<UIInput>();
		labelInput.value = Player.myPlayer.townHello;
	}

	/// <summary>
	/// Acts only when the text changed. It shows the loading overlay, removes '|' characters,
	/// stores the text on the player and sends it under key "Hello".
	/// </summary>
	void SubmitPlayerHello() {
		if(Player.myPlayer.hello != LabelPlayerHello.text ) {
			UiLoading.Beginning("alpha");
			LabelPlayerHello.text = LabelPlayerHello.text.Replace("|","");
			Player.myPlayer.hello = LabelPlayerHello.text;
			Save2DB.SetPlayerSetting("Hello", Player.myPlayer.hello );
		}
	}
	void SubmitPlayerTown(){
		if(Player.myPlayer.email != LabelPlayerTown.text) {
			UiLoading.Beginning("alpha");
			LabelPlayerTown.text = LabelPlayerTown.text.Replace("|","");
			Player.myPlayer.email = LabelPlayerTown.text;
			Save2DB.SetPlayerSetting("Town", Player.myPlayer.email );
		}
	}
	void SubmitPlayerTown2() {
		if(Player.myPlayer.townHello != LabelPlayerTown2.text) {
			UiLoading.Beginning("alpha");
			LabelPlayerTown2.text = LabelPlayerTown2.text.Replace("|","");
			Player.myPlayer.townHello = LabelPlayerTown2.text;
			Save2DB.SetPlayerSetting("Town2", Player.myPlayer.townHello );
		}
	}

	/// <summary>
	/// When inviteCode is above 0, shows the encoded code and turns off the input and the label's
	/// collider so it cannot be edited. Otherwise it re-enables the input with default text and an
	/// empty value.
	/// </summary>
	public void UpdateFriendCode() {
		
		if (Player.myPlayer.inviteCode > 0) {
			ItemFreindCode.enabled = true;
			InputFriendCode.enabled = false;
			LabelFriendCode.text = RecruitCode.Encode(Player.myPlayer.inviteCode);
			BoxCollider boxCollider = LabelFriendCode.GetComponent<BoxCollider>();
			if( boxCollider != null ) {
				boxCollider.enabled = false;
			}

		} else {
			InputFriendCode.enabled = true;
			LabelFriendCode.text = AllTag.SettingDefaultFriendCode;
			InputFriendCode.value = "";
		}
	}

	
	/// <summary>
	/// Empty text is ignored. Text is stripped of '|' and uppercased. The player's own code shows a
	/// message; a code that decodes to 0 or less goes straight to failure; any other code is saved
	/// with CompletedInviteCode as the callback.
	/// </summary>
	void SubmitInviteCode(){
		
		if (LabelFriendCode.text.Length > 0) {
			string text = LabelFriendCode.text.Replace("|","").ToUpper();
			LabelFriendCode.text = text;
			
			string digit = text;
			
			if (RecruitCode.Encode(Player.myPlayer.uid) == digit) {
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
				UiPopMsg.uiPopMsg.popUiMsg("",AllTag.SettingInviteCodeMy,AllTag.ButtonOK);
			} else {
				int thisCode = RecruitCode.Decode(digit);
				
				if (thisCode <=0 ) {
					UiLoading.Beginning("alpha");
					CompletedInviteCode(2,"decode error");
				} else {
					UiLoading.Beginning("alpha");
					Save2DB.SetPlayerSetting("InviteCode", thisCode.ToString(), CompletedInviteCode);
				}
			}
		}
	}
	/// <summary>
	/// Result 1 stores the code and grants the configured reward when a type and a positive count
	/// are set. Result 2 resets the code to 0 and shows an error. Other codes only end the loading
	/// overlay.
	/// </summary>
	void CompletedInviteCode(int resultCode, string descript) {
		
		switch (resultCode) {
		case 1:
			// The label still holds the uppercased text written in SubmitInviteCode, so decoding
			// it again gives the saved code.
			Player.myPlayer.inviteCode = RecruitCode.Decode(LabelFriendCode.text);
			UpdateFriendCode();
			
			if (BaseParameters.InviteCode_ItemType != null && BaseParameters.InviteCode_ItemType.Length > 0 && BaseParameters.InviteCode_ItemCount > 0 ) {

				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
				
				switch (BaseParameters.InviteCode_ItemType ) {
				// Coin adds to gameCoin and Gem to enjoyCoin; any other id adds nothing and shows
				// no popup.
				case "VAR":
					switch( BaseParameters.InviteCode_ItemId ) {
					case "Coin":
						UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.SettingInviteCodeSuccess,BaseParameters.InviteCode_ItemCount.ToString(),"Ui/Icon/UI_Coin",AllTag.ButtonOK);
						Player.myPlayer.gameCoin += BaseParameters.InviteCode_ItemCount;
						break;

					case "Gem":
						UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.SettingInviteCodeSuccess,BaseParameters.InviteCode_ItemCount.ToString(),"Ui/Icon/UI_Gem",AllTag.ButtonOK);
						Player.myPlayer.enjoyCoin += BaseParameters.InviteCode_ItemCount;
						break;
					}
					break;
				// An unknown article id grants nothing and shows no popup.
				case "ART":
					BaseArticle baseArticle = BaseArticle.GetBaseArticleById(BaseParameters.InviteCode_ItemId);
					if( baseArticle != null ) {
						UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.SettingInviteCodeSuccess,BaseParameters.InviteCode_ItemCount.ToString(),baseArticle.picture,AllTag.ButtonOK);
						Storage.AddStorage(BaseParameters.InviteCode_ItemType,BaseParameters.InviteCode_ItemId,BaseParameters.InviteCode_ItemCount);
					}
					break;
				default:
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
					
					UiPopMsg.uiPopMsg.popUiMsg("",AllTag.SettingInviteCodeSuccess,AllTag.ButtonOK);
					break;
				}
			} else {
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
				
				UiPopMsg.uiPopMsg.popUiMsg("",AllTag.SettingInviteCodeSuccess,AllTag.ButtonOK);
			}
			
			break;
			
		case 2:
			Player.myPlayer.inviteCode = 0;
			UpdateFriendCode();
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
			UiPopMsg.uiPopMsg.popUiMsg("",AllTag.SettingInviteCodeError,AllTag.ButtonOK);

			break;
		}
		UiLoading.Ending();
	}

	/// <summary>
	/// The static objRecruit keeps a second recruit dialog from opening.
	/// </summary>
	public void ClickMemberRecruit() {
		if( MemberRecruit.objRecruit == null ) {
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);

			MemberRecruit.objRecruit = NGUITools.AddChild(this.gameObject,prefabRecruit);
			MemberRecruit mr = MemberRecruit.objRecruit.GetComponent<MemberRecruit>();
			mr.OpenGuiOutput();

		}
	}
}
