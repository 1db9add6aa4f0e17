/*
 * Runs the quick-launch column of shortcut buttons (announce, gift, achievement, album, chat) and
 * their badge textures. Start publishes the instance in a static field, slides or places the
 * panel, and looks up the child buttons by name. It hides every button, then shows and stacks a
 * subset chosen by showMode and refreshes the badges. The Update*Num methods switch badges from
 * static game state and can be called again later through uiQuickLaunch. A single click handler
 * halts the avatar for the current scene, plays a sound and dispatches on the clicked button's
 * name.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using tk2dRuntime.TileMap;
using EnjoyCommonEnum;

public class UiQuickLaunch : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it holds the last instance that started and is null before any has.
	/// </summary>
	public static UiQuickLaunch uiQuickLaunch;
	/// <summary>
	/// Start tests "room", "town" and "mainRoom"; any other value takes the default layout with
	/// every button except chat.
	/// </summary>
	public string showMode;		// town 、room、all、others
	private UIButton BtnAnnounce;
	private UITexture AnnounceCount;
	private UIButton BtnGift;
	private UITexture GiftCount;
	private UIButton BtnAchieve;
	private UITexture AchieveCount;
	private UIButton BtnAlbum;
	private UITexture AlbumCount;
	private UIButton BtnChat;
	private static Dictionary<string, int> ja;
	private static Dictionary<string, int> jb;
	private static Dictionary<string, int> jc;
	private static Dictionary<string, int> jd;
	
	private void Start()
	{
		uiQuickLaunch = this;

		switch (showMode)
		{
		case "room":
		case "town":
			// For example, on a 640-high screen room and town sit at once at (280, 220).
			transform.localPosition = new Vector3(280, ScreenScale.screenHeight/2-100, 0f);
			break;

		default:
			// Other modes start 120 units further right at x=400 and ease in to x=280 over 0.8 s
			// after a 0.2 s delay.
			transform.localPosition = new Vector3(400, ScreenScale.screenHeight/2-100, 0f);
			TweenPosition tp = TweenPosition.Begin(gameObject, 0.8f, new Vector3(280, ScreenScale.screenHeight/2-100, 0f));
			tp.delay = 0.2f;
			tp.method = UITweener.Method.EaseIn;
			break;
		}

		BtnChat = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnChat");
		EventDelegate.Add(BtnChat.onClick, 	ClickButton);

		// The album button is optional: when it is absent AlbumCount stays null, which
		// UpdateAlbumNum checks for.
		BtnAlbum = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnAlbum");
		if (BtnAlbum != null) {
			AlbumCount = EnjoyGameObject.GetComponent<UITexture>(BtnAlbum.gameObject, "AlbumCount");
			EventDelegate.Add(BtnAlbum.onClick, 	ClickButton);
			BtnAlbum.gameObject.SetActive(false);
		}

		BtnAnnounce = EnjoyGameObject.GetComponent<UIButton>(
			gameObject, "BtnAnnounce");
		AnnounceCount = EnjoyGameObject.GetComponent<UITexture>(
			BtnAnnounce.gameObject, "AnnounceCount");
		BtnGift = EnjoyGameObject.GetComponent<UIButton>(
			gameObject, "BtnGift");
		GiftCount = EnjoyGameObject.GetComponent<UITexture>(
			BtnGift.gameObject, "GiftCount");
		BtnAchieve = EnjoyGameObject.GetComponent<UIButton>(
			gameObject, "BtnAchieve");
		AchieveCount = EnjoyGameObject.GetComponent<UITexture>(
			BtnAchieve.gameObject, "AchieveCount");
		EventDelegate.Add(BtnAnnounce.onClick, 	ClickButton);
		EventDelegate.Add(BtnAchieve.onClick, 	ClickButton);
		EventDelegate.Add(BtnGift.onClick, 	ClickButton);

		// All buttons are hidden first so that the early returns below leave none visible; only
		// the buttons in the chosen list are turned back on.
		BtnAnnounce.gameObject.SetActive(false);
		BtnAchieve.gameObject.SetActive(false);
		BtnGift.gameObject.SetActive(false);
		BtnChat.gameObject.SetActive(false);

		if (Player.myPlayer == null) {
			return;
		}
		
		// 按显示模式設置各按鈕位置
		UIButton[] btnObject = null;
		// Y of the first button; each next one sits 75 lower. In town that puts Gift at -75,
		// Achieve at -150 and Chat at -225; in the default layout Announce starts at 0.
		int arrList = 0;

		Debug.Log ("showMode....." + showMode);

		switch (showMode)
		{
		case "room":
			// 当家中有新的日常任务时才显示
			if (Storage.GetStorageCount("ART", "DailyQuest") > 0) {
				arrList = -75;
				btnObject = new UIButton[]{
					BtnGift,
					BtnAchieve, BtnChat };
			} else {
				// In a room with no daily quest stored, the badges are never refreshed and the
				// column stays empty.
				return;
			}
			break;
			
		case "mainRoom":
			if (UiMainRoom.nowUid == Player.myPlayer.uid) {
				arrList = -75;
				btnObject = new UIButton[]{
					BtnGift,
					BtnAchieve, BtnAlbum, BtnChat};
			} else {
				arrList = -150;
				btnObject = new UIButton[]{ BtnChat};
			}
			break;
		case "town":
			arrList = -75;
			btnObject = new UIButton[]{
				BtnGift,
				BtnAchieve, BtnChat};
			break;
		default:
			btnObject = new UIButton[]{
				BtnAnnounce, BtnGift, 
				BtnAchieve, BtnAlbum};
			break;
		}
		for (int i=0; i<btnObject.Length; i++) {
			// Null entries such as a missing album are skipped, but they still take their slot, so
			// the buttons after them keep their positions.
			if (btnObject[i] != null) {
				// 小聊天室需要后台關掉
				if (btnObject[i].gameObject.name == "BtnChat" 
				    && ! BaseParameters.isChatroomOpen) 
				{ // 只有在開啟的情況下才顯示
					continue;
				}
				btnObject[i].gameObject.SetActive(true);
				btnObject[i].transform.localPosition = new Vector3(0f, arrList - 75 * i, 0f);
			}
		}
		
		UpdateAnnounce();
		UpdateGiftNum();
		UpdateAchieveNum();
		UpdateAlbumNum();
		
	}
	
	private void Update()
	{
		
	}
	
	public void UpdateAchieveNum(bool isRealTime=false)
	{	// 計算 成就數量
		// A count above zero shows the achievement badge.
		int achieveNum = BaseAchieve.SummaryRewardfulNum();
		if (isRealTime) { // 即時的顯示， 成就達成時使用
			if (achieveNum > 0) {
				// A badge that is already showing is left as it is; only one that turns on gets
				// the pop, from scale (-2,2) down to (-1,1) over 0.3 s.
				if (! AchieveCount.gameObject.activeSelf) {
					AchieveCount.gameObject.SetActive(true);
					AchieveCount.transform.localScale = new Vector3(-2f, 2f, 1f);
					TweenScale ts = TweenScale.Begin(
						AchieveCount.gameObject, 0.30f,
						new Vector3(-1f, 1f, 1f));
				}
			} else {
				AchieveCount.gameObject.SetActive(false);
			}
		} else {
			AchieveCount.gameObject.SetActive(achieveNum > 0);
		}
	}
	
	public void UpdateGiftNum()
	{	// 計算 禮物數量
		// Shown only when the gift list exists and has at least one entry.
		GiftCount.gameObject.SetActive(
			MessageGift.arryMessages != null && MessageGift.arryMessages.Count > 0);
	}
	
	public void UpdateAnnounce()
	{
		// The announce badge is always hidden here.
		AnnounceCount.gameObject.SetActive(false);
	}
	
	public void UpdateAlbumNum()
	{
		if (AlbumCount != null) {
			AlbumCount.gameObject.SetActive(Album.HasNewAlbum());
		}
	}
	
	void ClickButton()
	{
		// In Room a click while control is stopped is dropped before the sound plays; Town does
		// not stop walking and only sets the pause flag.
		switch (Application.loadedLevelName)
		{
		case "Room":
			if (UiRoom.isStopControl()) {
				return;
			}
			if (UiRoom.uiRoom != null) {
				UiRoom.uiRoom.StopWalk();
			}
			break;
			
		case "MainRoom":
			if (UiMainRoom.uiMainRoom != null) {
				UiMainRoom.uiMainRoom.StopWalk();
			}
			break;
			
		case "Town":
			UiRoom.isPauseEventCheck = true;
			break;
		}
		
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
		// Dispatch goes by GameObject name, so the names must match those looked up in Start.
		switch (UIButton.current.name)
		{
		case "BtnChat":
			// The chatroom state is requested first; gotoChatroom then opens the chatroom or
			// closes the button.
			Save2DB.getChatroomIsopen(gotoChatroom);
			break;
		case "BtnAnnounce":
			// UiAnnounce
			UiLoading.Beginning("alpha", GotoAnnounce); 
			
			break;
		case "BtnAchieve":
			// UiAchievement
			if (UiAchievement.uiAchievement != null) {
				UiLoading.Beginning("alpha");
				UiAchievement.uiAchievement.OpenGui();
			}
			break;
		case "BtnAlbum":
			UiLoading.Beginning("alpha");
			UiAlbum.uiAlbum.OpenGui();
			break;
		case "BtnGift":
			// 禮物
			if (UiGift.uiGift != null) {
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
				UiGift.uiGift.openGui();
			}
			break;
		}
	}
	
	/// <summary>
	/// Decides only from BaseParameters.isChatroomOpen, not from resultCode; when the room is
	/// closed it hides the chat button and shows a notice.
	/// </summary>
	private void gotoChatroom(int resultCode, string descript)
	{
		if (BaseParameters.isChatroomOpen) {
			UiChatroom.uiChatroom.openGui();
		} else {
			BtnChat.gameObject.SetActive(false);
			UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MsgChatroomClose, AllTag.ButtonOK);
		}
	}
	
	/// <summary>
	/// 按下評價的確認件響應
	/// </summary>
	/// <param name="sel">1 為確認.</param>
	private void ConfrimRateUs(int sel)
	{
		if (sel == 1) {
			Global.RateUs ();
		}
	}
	
	/// <summary>
	/// 进入游戏初始化几件，补齐装扮
	/// </summary>
	/// <param name="set">Set.</param>
	private void ConfrimFillAvatar(int set)
	{
		// The XML tables are loaded only when not loaded yet. Each decoration outside the
		// "Default" group and each dress other than "default" that the player does not own is
		// added once to local storage. Every grant is recorded as {itemType, itemId, addCount: 1},
		// and the whole array goes to the server in one call.
		if (set == 1) {
			if (BaseDecorationItem.arryInfo == null) {
				BaseDecorationItem.LoadXml("dao/BaseDecorationItem");
			}

			if (BaseDress.arryAllDress == null) {
				BaseDress.LoadXml("dao/BaseDress");
			}

			JSONObject jo = new JSONObject(JSONObject.Type.ARRAY);
			if (BaseDecorationItem.arryInfo != null) {
				for (int i=0; i < BaseDecorationItem.arryInfo.Count; i++) {
					BaseDecorationItem item = BaseDecorationItem.arryInfo[i] as BaseDecorationItem;

					if (item.groupType != "Default" 
						&& Storage.GetStorageCount("DECORATION", item.id) <= 0) {
						Storage.AddStorage("DECORATION", item.id, 1);
						JSONObject deco = new JSONObject(JSONObject.Type.OBJECT);
						deco.AddField("itemType", "DECORATION");
						deco.AddField("itemId", item.id);
						deco.AddField("addCount", 1);
						jo.Add(deco);
					}
				}
			}
			if (BaseDress.arryAllDress != null) {
				for (int i=0; i < BaseDress.arryAllDress.Count; i++) {
					BaseDress item = BaseDress.arryAllDress[i] as BaseDress;

					if (item.id != "default" 
						&& Storage.GetStorageCount("DRESS", item.id) <= 0) {
						Storage.AddStorage("DRESS", item.id, 1);
						JSONObject deco = new JSONObject(JSONObject.Type.OBJECT);
						deco.AddField("itemType", "DRESS");
						deco.AddField("itemId", item.id);
						deco.AddField("addCount", 1);
						jo.Add(deco);
					}
				}
			}
			
			Save2DB.AddStorage("addTestItem", jo);
		}
	}
	
	
	private void GotoAnnounce()
	{
		// Ends the fade that BtnAnnounce started before opening the announcements.
		UiLoading.Ending();
		if (UiAnnounce.uiAnnounce != null) {
			UiAnnounce.uiAnnounce.openGui();
		}
	}
}
