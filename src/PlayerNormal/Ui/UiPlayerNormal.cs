/*
 * Drives the player's home screen. Start picks the main story, wires the start and change-role
 * buttons, and queues the music and home banner assets, then asks UiLoading to load asset bundles
 * with setInfo as the callback. setInfo sets the picture and music, then stacks banners, event
 * background, change-role button and bottom background downward from a running bottomPosY. It then
 * either reopens a pending screen or ends loading with loadingFinish, which picks a newhand, login
 * or pack gift and may show an announcement. FixedUpdate keeps the energy label and countdown
 * current, and the Entry methods reuse loaded story events or reload bsMain's story.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

[AddComponentMenu("MelneVel/ui/Ui Player Normal")]
public class UiPlayerNormal : MonoBehaviour {
	/// <summary>
	/// Set in Awake so EnablePlayerNormal can reach the live instance statically.
	/// </summary>
	public  static UiPlayerNormal uiPlayerNormal;   
	public	GameObject prefabAD;
	public	GameObject preEvent;
	public 	GameObject preStartStars;
	private EnjoySubject LabEnergy;
	private EnjoySubject LabEnergyTime;
	private BaseStory	bsMain = null;
	private UITexture MainStory;
	private UIButton BtnStart;
	private GameObject objStars = null;
	private GameObject scrollPage = null;
	private EnjoySubject LabTitle;
	private EnjoySubject LabName;
	/// <summary>
	/// Scroll y that last triggered DownMovingBar; starting at -1 means a page resting at y 0
	/// triggers nothing until it moves more than 5 units.
	/// </summary>
	private float lastPosY = -1;
	
	void Awake () {
		UiPlayerNormal.uiPlayerNormal = this;
	}

	void Start(){
		EnjoyEscape.arrayEscapeClear();
		UnityEngine.Input.multiTouchEnabled = false;
		// The stored story is kept only when it is a main-mode story other than StartUp; otherwise
		// GetMainStoy is used, and a null result switches the start button to master selection
		// below.
		if(Player.myPlayer != null && Player.myPlayer.storyId != null){
			bsMain = BaseStory.GetStoryById(Player.myPlayer.storyId);
			if(bsMain != null){
				if(bsMain.storyMode != "main" || bsMain.id == "StartUp"){
					bsMain = null;
				}				
			}			
		}
		if(bsMain == null){
			bsMain = PlayerStory.GetMainStoy(false);
		}
		
		//背景 scroll
		scrollPage = EnjoyGameObject.getChildGameObject(gameObject, "scrollPage");
		UIPanel panel = scrollPage.GetComponentInChildren<UIPanel>();
		if(panel != null){
			// Clip width is fixed at 720 while the height follows the screen height.
			panel.baseClipRegion = new Vector4(0f, 0f, 720f, ScreenScale.screenHeight );	
		}
		
		//主圖
		MainStory = EnjoyGameObject.GetComponent<UITexture>(gameObject,"MainStory");
		//開始按鈕
		BtnStart = EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnStart");
		//換手按鈕
		UIButton btnChange = EnjoyGameObject.GetComponent<UIButton>(scrollPage,"BtnChangeRole");
		
		
		if(bsMain != null){
			// The track asset is added only when it is not registered yet, so repeated visits do
			// not queue it twice.
			string trackId = EnjoyMusic.GetTrackByStoryId(bsMain.id);
			EnjoyAsset ea = EnjoyAsset.GetAssetById(trackId,"Music");
			if(ea == null){
				EnjoyAsset.AddAsset(trackId,"Music",false);
			}
			
			EventDelegate.Add(btnChange.onClick,this.ClickChangeRole);
			// In NGUI the trailing true makes the delegate one-shot, so a second tap does not
			// start a second load.
			EventDelegate.Add(BtnStart.onClick,this.ClickContinue,true);
			
			
			UITexture txtChange = EnjoyGameObject.GetComponent<UITexture>(btnChange.gameObject, "Texture");
			if(Global.Language == SystemLanguage.Japanese){
				txtChange.mainTexture = UnityEngine.Resources.Load("Ui/UiBtn/ChangeMaster_JPDither") as Texture2D;
			}else{
				txtChange.mainTexture = UnityEngine.Resources.Load("Ui/UiBtn/ChangeMasterDither") as Texture2D;
			}			
		}else{
			btnChange.gameObject.SetActive(false);
			EventDelegate.Add(BtnStart.onClick,this.ClickSelectMaster,true);
		}

		// LabEnergy is found later in setInfo, and UpdateActionPoint does nothing until then
		// because it checks LabEnergy.
		LabEnergyTime = EnjoyGameObject.GetComponent<EnjoySubject>(MainStory.gameObject, "LabEnergyTime");


		UiLoading.PrepareEnding(null);
		
		
		// Banner pictures are registered before LoadAssetBundle so setInfo can fetch their
		// textures afterwards.
		ArrayList adBanners = BaseAdBanner.GetAdBannerStartWith("UI_Home");
		if(adBanners != null){
			for(int ii = 0; ii < adBanners.Count; ii++){
				BaseAdBanner ba = (BaseAdBanner)adBanners[ii];
				EnjoyAsset ea = EnjoyAsset.GetAssetById(ba.picture,"AD");
				if(ea == null){
					EnjoyAsset.AddAsset(ba.picture,"AD",true);
				}
			}
		}
		
		
		
		UiLoading.loading.LoadAssetBundle(true,setInfo);

		UiRoom.fromWhere = UiRoom.FromWhere.FromOutside;
		UiRoom.SaveMainRolePos(true);
	}
	
	void FixedUpdate () {
		
		// Only moves larger than 5 units notify the menu bar, which skips small jitter each fixed
		// step.
		if(scrollPage != null && System.Math.Abs(scrollPage.transform.localPosition.y - lastPosY) > 5){
			lastPosY = scrollPage.transform.localPosition.y;
			if(UiMenu.uiMenu != null){
				UiMenu.uiMenu.DownMovingBar();	
			}			
		}
		
		// The shared UiRoom flag is set first, so the relogin popup opens once after next5oClock
		// passes instead of every fixed step.
		if(!UiRoom.isPauseEventCheck && EnjoySystemInfo.ServerTimeNow() > Member.myMember.next5oClock){
			UiRoom.isPauseEventCheck = true;
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.DailyLoginSubject,AllTag.DailyLoginContent,AllTag.ButtonOK,null,UiMain.ConfirmRelogin);
		}
		
		UpdateActionPoint();
	}
	
	private void loadingFinish(){
		//會員建立時間
		DateTime dtNow = System.DateTime.Now;
		// Days counts whole days since creation; a player created 3 days ago reads the key
		// NewhandGiftDay4.
		TimeSpan subTime = dtNow - (DateTime)Player.myPlayer.createTime;
		int newhandType = Storage.GetStorageCount("ART", "NewhandGiftDay"+(subTime.Days+1));
		
		// Newhand gifts cover the first 7 days while today's key is still 0; otherwise the login
		// reward path runs.
		if(UiNewhandGift.uiNewhandGift != null && subTime.Days < 7 && newhandType == 0){
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
			UiNewhandGift.uiNewhandGift.openGui(subTime);
		}else{
			
			int loginCount = Storage.GetStorageCount("ART","LOGINREWARD");
			int loginDay = Storage.GetStorageCount("ART","LOGINREWARD"+BaseLoginRewardInfo.id);
			
			Debug.Log("strgCnt....."+loginCount);
			Debug.Log("loginDay....."+loginDay);
			// Below 30 login days the daily gift opens; at exactly 30 the pack gift is granted,
			// and counts above 30 show nothing.
			if(UiLoginGift.uiLoginGift != null && loginCount > 0 && loginDay < 30){
				UiLoginGift.uiLoginGift.openGui(false);
			}else if(loginCount > 0 && loginDay == 30)
			{
				PackItemInfo loginPackGift = PackItemInfo.getLoginPackGift();
				if(UiPopMsg.uiPopMsg != null && loginPackGift != null){	
					// The reward adds 1 to the id-specific day counter, writes 0 to LOGINREWARD
					// with update, adds the pack item, and saves all three together.
					RewardObject rewardObject = new RewardObject();
					rewardObject.PushRewardItem("ART", ("LOGINREWARD" + BaseLoginRewardInfo.id), 1, null, "add", false);
					rewardObject.PushRewardItem("ART", "LOGINREWARD", 0, null, "update", false);
					rewardObject.PushRewardItem(loginPackGift.itemType, loginPackGift.itemId, loginPackGift.quantity, null, "add", false);
					Save2DB.SaveRewardObject("LoginPackGift",false,rewardObject.arryItems);
					
					
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
					UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.BattleRewardMsg,loginPackGift.descrip,loginPackGift.picture,AllTag.ButtonOK);
				}
			}
		}
		
		// The announcement is skipped when one already popped or the newhand guide is present.
		if(!BaseAnnounce.isPopedAnnounce && UiNewHand.uiNewHand == null){
			checkADShow();
		}
	}

	private void checkADShow(){
		BaseAnnounce bannounce = BaseAnnounce.getAnnounceByVersion();
		if(bannounce != null){
			BaseAnnounce.isPopedAnnounce = true;
			UiAnnounce.uiAnnounce.openGui();
			UiAnnounceDetail.uiAnnounceDetail.openGui(bannounce);
			// Each shown announcement appends its id and version plus a comma to the adLogs string
			// in PlayerPrefs.
			string sAds = PlayerPrefs.GetString("adLogs");
			sAds += bannounce.id+bannounce.version+",";
            PlayerPrefs.SetString("adLogs", sAds);
        }
	}
	
	private void setInfo(){
		BaseAdBanner	bab = null;
		if(bsMain != null){
			if(MainStory != null){
				// The picture banner is looked up by story id, falling back to Role00 when there
				// is no main story.
				bab = BaseAdBanner.GetAdBanner("UI_HomeMain_"+bsMain.id);
			}
			EnjoyMusic.SetMusic("main",bsMain.id);
		}else{
			if(MainStory != null){
				bab = BaseAdBanner.GetAdBanner("UI_HomeMain_Role00");
			}
			EnjoyMusic.SetMusic("main", "SP_BGM_MainMenu");
		}
		if(bab != null){
			MainStory.mainTexture = EnjoyAsset.GetTexture2D("AD",bab.picture);
		}
		
		UITexture scrollBg = EnjoyGameObject.GetComponent<UITexture>(scrollPage, "MainStory");
		scrollBg.transform.localPosition = new Vector2(0f, ScreenScale.screenHeight/2 );
		
		//主角圖 = 560 + 測試廣告 
		//出現迅速 要向上推  
		float bottomPosY = scrollBg.transform.localPosition.y - scrollBg.height - 60;
		
		float AdHeight = 0; 	//測試所有廣告的高度
		ArrayList arrAD = BaseAdBanner.GetAdBannerStartWith("UI_Home_");
		if(arrAD != null){
			for(int ii = 0 ; ii < arrAD.Count; ii++){
				BaseAdBanner item = (BaseAdBanner)arrAD[ii];
                // The 7Days banner is skipped from day 7 on or once NewhandChainGift has a count.
                if (item.adId == "UI_Home_7Days")
                {
                    DateTime dtNow = System.DateTime.Now;
                    TimeSpan subTime = dtNow - (DateTime)Player.myPlayer.createTime;
                    int newhandCount = Storage.GetStorageCount("ART", "NewhandChainGift");

                    if (subTime.Days >= 7 || newhandCount > 0)
                    {
                        continue;
                    }
                }
				
				GameObject gadBanner = NGUITools.AddChild(scrollPage,prefabAD);
				gadBanner.transform.localPosition = new Vector3(0, bottomPosY, 0); 
				AdBanner ad = gadBanner.GetComponent<AdBanner>();
				// The height OpenGui returns at width 600 steps the position down; banners of 200
				// and 150 move bottomPosY from 20 to -180 to -330.
				bottomPosY -= ad.OpenGui(item,600); //顯示新高度之後 訂出新的位置
				
				// OpenGui is called again here, and its returned height is summed into AdHeight to
				// size the event background.
				AdHeight += ad.OpenGui(item,600); //目前只有高度 這是全部
				
			}
			
			
		}
		
		LabTitle = EnjoyGameObject.GetComponent<EnjoySubject>(scrollBg.gameObject, "LabTitle");
		LabEnergy = EnjoyGameObject.GetComponent<EnjoySubject>(scrollBg.gameObject, "LabEnergy");
		LabName = EnjoyGameObject.GetComponent<EnjoySubject>(scrollBg.gameObject, "LabName");
		
		UpdatePlayerTitle();
		UpdateActionPoint();
		
		
		//事件背景
		UISprite spriteEventBg = (((GameObject)scrollPage.transform.Find("SpriteEventBg").gameObject)).GetComponent<UISprite>();
		// The background sits 40 below the picture, is 620 wide to frame the 600-wide banners, and
		// is 40 taller than their total; it is hidden when no banner was added.
		spriteEventBg.transform.localPosition = new Vector2(0, scrollBg.transform.localPosition.y-scrollBg.height-40);
		
		if(AdHeight > 0){
			spriteEventBg.width = 620;
			spriteEventBg.height = (int)AdHeight + 40;
		}else{
			spriteEventBg.enabled = false; 
		}
		
		GameObject objBtn = (((GameObject)scrollPage.transform.Find("BtnChangeRole").gameObject));
		// The button goes 110 below the last banner and the bottom background 260 below it.
		objBtn.transform.localPosition = new Vector2(0, bottomPosY-110);
		bottomPosY = bottomPosY-260;
		
		UITexture scrollbottomBg = EnjoyGameObject.GetComponent<UITexture>(scrollPage, "bottomBg");
		scrollbottomBg.transform.localPosition = new Vector2(0, bottomPosY );
		
		// Only one pending screen reopens, in the order gacha, rank, album; loadingFinish runs
		// only when none applies.
		if(UiGacha.isFromGacha){
			UiGacha.isFromGacha = false;
			UiGacha.uiGacha.OpenGui(true);
			
		}else if(UiRank.fromWhere2Rank != null){
			UiRank.fromWhere2Rank = null;
			if(UiRank.uiRank != null){
				UiRank.uiRank.OpenGui();
			}			
		}else if(UiAlbum.playEvent != null){
			UiAlbum.uiAlbum.OpenGui(UiAlbum.pageNow); 
		}else{
			UiLoading.Ending(loadingFinish);
		}
	}
	
	private void ClickChangeRole(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		// SelectedGiveup receives the choice, where 1 is the OK button.
		UiPopMsg.uiPopMsg.popUiMsg(AllTag.PlayerNormalMsgResetSubject,AllTag.PlayerNormalMsgResetContent,AllTag.ButtonOK,AllTag.ButtonCancel,SelectedGiveup,true,false);
	}
	
	/// <summary>
	/// Opens the AddGem store page only when the first button (1) is chosen.
	/// </summary>
	private void ConfirmAddGem(int sel){
		if(sel == 1){
			UiStore.uiStore.OpenGui("AddGem");
		}
	}
	
	private void SelectedGiveup(int sel){
		if(sel == 1){
			EnjoyMusic.SetMusic("main", "SP_BGM_MainMenu");
			// Menu music is set before the black fade, and the scene change waits for the fade
			// callback.
			UiLoading.Beginning("black",SelectNewMaster);
		}
	}
	
	private void SelectNewMaster(){
		UiPlayerHome.IsAllowBack = true;
		Global.EnjoyLoadLevel("PlayerHome");
	}
	
	public  void ClickContinue(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Home_Start_button", 1);
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Door_chime", 1);
		UiLoading.Beginning("black",EntryGame);
	}
	
	/// <summary>
	/// The old story is deleted by the stored storyId before that id is overwritten with bsMain.id;
	/// swapping the order would delete the new story instead.
	/// </summary>
	private void EntryGame() {
		if(bsMain == null) return;
		if(BaseEvent.isLoadedStoryEevents(bsMain.id)){
			Player.myPlayer.storyId = bsMain.id;
			Global.EntryContinue("Room");
		}else{
			if(Player.myPlayer != null){
				PlayerStory.DeleteStory(Player.myPlayer.storyId);
			}			
			Global.ReleaseStoryData(false);						
			Player.myPlayer.storyId = bsMain.id;
			Global.LoadStory("continue",Player.myPlayer.storyId,"",0,0,"Room");
		}
	}
	
	/// <summary>
	/// Follows the same reuse-or-reload steps as EntryGame but targets the main room.
	/// </summary>
	public void EntryMainRoom()
	{
		if(bsMain == null) return;
		if(BaseEvent.isLoadedStoryEevents(bsMain.id)){
			Player.myPlayer.storyId = bsMain.id;
			Global.GotoMainRoom();
		}else{
			if(Player.myPlayer != null){
				PlayerStory.DeleteStory(Player.myPlayer.storyId);
			}
			Global.ReleaseStoryData(false);
			Player.myPlayer.storyId = bsMain.id;
			Global.LoadStory("continue",Player.myPlayer.storyId,"",0,0,"MainRoom");
		}
	}
	
	/// <summary>
	/// Follows the same reuse-or-reload steps as EntryGame but targets the town.
	/// </summary>
	public void EntryTown()
	{
		if(bsMain == null) return;
		if(BaseEvent.isLoadedStoryEevents(bsMain.id)){
			Player.myPlayer.storyId = bsMain.id;
			Global.GotoTown();
		}else{
			if(Player.myPlayer != null){
				PlayerStory.DeleteStory(Player.myPlayer.storyId);
			}
			Global.ReleaseStoryData(false);
			Player.myPlayer.storyId = bsMain.id;
			Global.LoadStory("continue",Player.myPlayer.storyId,"",0,0,"Town");
		}
	}
	
	/// <summary>
	/// Uses the bar loading style, unlike the black fade used for continuing a story.
	/// </summary>
	private void ClickSelectMaster() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		UiLoading.Beginning("bar",GotoPlayerHome);
	}
	
	private void GotoPlayerHome(){
		UiPlayerHome.IsAllowBack = true;
		Global.EnjoyLoadLevel("PlayerHome");
	}
	
	/// <summary>
	/// Without a player the title falls back to Newbe, and the name is set only when both member
	/// and player exist.
	/// </summary>
	public void UpdatePlayerTitle(){
		
		if(Player.myPlayer != null){
			LabTitle.OpenGui(BasePlayerTitle.GetPlayerTitleById(Player.myPlayer.playerTitle,true));
		}else{
			LabTitle.OpenGui(BasePlayerTitle.GetPlayerTitleById("Newbe",true));
		}
		
		if(Member.myMember != null && Player.myPlayer != null){		
			LabName.OpenGui(Member.myMember.lastname + Member.myMember.firstname);
		}
	}
	
	public static void EnablePlayerNormal(bool turnOn){
		if(uiPlayerNormal != null){
			uiPlayerNormal.gameObject.SetActive(turnOn);
		}
	}
	
	/// <summary>
	/// Refreshes the stored points first, then shows them as actionPoint/actionPointMax.
	/// </summary>
	private void UpdateActionPoint(){
		if(Player.myPlayer != null && LabEnergy != null){
			Player.myPlayer.UpdateActionPoint();
			LabEnergy.OpenGui(Player.myPlayer.actionPoint+"/"+Player.myPlayer.actionPointMax);
			
			if(Player.myPlayer.updateActionTime == null){
				LabEnergyTime.OpenGui("");
			}else{
				System.TimeSpan subTime = System.DateTime.Now - (System.DateTime)Player.myPlayer.updateActionTime;
				// Remaining seconds are actionPointTime minus elapsed time; with 300 and 120
				// elapsed, 180 is shown in ms format.
				int showSecond = (int)(BaseParameters.actionPointTime - subTime.TotalSeconds);
				LabEnergyTime.OpenGui(EnjoySystemInfo.formatValue2TimeString(showSecond,"ms"));
				
			}
		}
	}
}
