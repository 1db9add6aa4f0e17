/*
 * Runs a dressing screen. OpenGui clones the player's dress list into the static working copy
 * arrayDresses, builds the panel from prefabs, slides it in and wires the buttons through
 * CompletedOpenGui. ChangePage rebuilds the item rows for one tag from the dresses the player
 * owns, then ChangeMode pushes modeNow to the mode buttons and to every row. Closing either asks
 * whether to save, saves without asking once isAutoUpdate is set, or just clears. Saving copies
 * the working list back to the player before Save2DB.SaveDressing runs, and CompletedSaveDressing
 * commits and refreshes on success.
 */
using UnityEngine;
using System.Collections;

public class UiDress : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened instance.
	/// </summary>
	public static UiDress uiDress;
	/// <summary>
	/// Working copy edited while the screen is open; ArrayList.Clone is shallow, so its elements
	/// are shared with the player's list. It is null when the player has none or after ClearGui.
	/// </summary>
	public static ArrayList	arrayDresses;

	/// <summary>
	/// When true, ClickClose shows the save-or-exit prompt instead of closing directly.
	/// </summary>
	public static bool isNeedSave = false;

	public GameObject prefabMain;
	public GameObject prefabDemo;
	public GameObject prefabPage;

	/// <summary>
	/// Holds a mode button's GameObject name; ChangeMode and the rows compare against it.
	/// </summary>
	public string modeNow = "BtnModeDress";
	public string pageNow = null;

	/// <summary>
	/// Root of the built panel; non-null means the screen is open, and OpenGui then does nothing.
	/// </summary>
	GameObject	mainObj = null;

	UIButton	BtnClose;
	UILabel		LabelStorage;
	UILabel		LabelEnergy;
	TagPageSprite[]	arryDressPages;
	ArrayList	arryDressItems;
	GameObject	ItemContents;
	UIScrollView	ItemScrollView;
	UITexture	DeleteBlack;

	DressMode[]	arryModes;

	GameObject mainCamera	= null;

	/// <summary>
	/// Becomes true after a successful save in this session; closing then saves without asking, and
	/// choosing exit re-filters and saves again.
	/// </summary>
	bool isAutoUpdate = false;

	void Awake ()
	{
		uiDress = this;
	}

	// Use this for initialization
	void Start () 
	{
	}

	public void OpenGui ()
	{
		if (mainObj == null)
		{
			pageNow = string.Empty;

			isNeedSave = false;
			isAutoUpdate = false;

			modeNow = "BtnModeDress";

			// Cloning keeps edits away from the player's list until ConfirmSave copies them back.
			if (Player.myPlayer.arrayDresses != null)
				arrayDresses = Player.myPlayer.arrayDresses.Clone() as ArrayList;
			else
				arrayDresses = null;

			mainObj = NGUITools.AddChild(gameObject, prefabMain);

			UITexture	Texture	=	EnjoyGameObject.GetComponent<UITexture>(mainObj, "Background");

			DeleteBlack	=	EnjoyGameObject.GetComponent<UITexture>(Texture.gameObject, "DeleteBlack");
			// Shrinks the delete overlay on short screens, e.g. a height of 960 gives 0.68*960-53
			// = 599.8, truncated to 599.
			if (ScreenScale.screenHeight < 1136)
				DeleteBlack.height	=	(int)(0.68f * ScreenScale.screenHeight - 53);
			DeleteBlack.gameObject.SetActive(false);

			UITexture	TopSubject	=	EnjoyGameObject.GetComponent<UITexture>(Texture.gameObject, "TopSubject");
			TopSubject.transform.localPosition	=	new Vector3(0, ScreenScale.screenHeight / 2 - 64, 0);

			BtnClose		=	EnjoyGameObject.GetComponent<UIButton>(TopSubject.gameObject, "BtnClose");

			arryModes	=	TopSubject.GetComponentsInChildren<DressMode>();
	
			UIPanel	DressMenu	=	EnjoyGameObject.GetComponent<UIPanel>(mainObj, "DressMenu");

			LabelStorage	=	EnjoyGameObject.GetComponent<UILabel>(DressMenu.gameObject, "LabelStorage");
			LabelEnergy		=	EnjoyGameObject.GetComponent<UILabel>(DressMenu.gameObject, "LabelEnergy");

			UIButton	BtnAddStorage	=	EnjoyGameObject.GetComponent<UIButton>(DressMenu.gameObject, "BtnAddStorage");
			EventDelegate.Add(BtnAddStorage.onClick, ClickButton);
			
			string[]	arryPages	=	{
				"Tag_Dress", "Tag_Hair", "Tag_Hat", "Tag_Eye", "Tag_Hand"			
			};

			arryDressPages			=	new TagPageSprite[arryPages.Length];

			GameObject	PageContents	=	EnjoyGameObject.getChildGameObject(mainObj, "Background/DressMenu/PageScrollView/PageContents");

			ItemContents	=	EnjoyGameObject.getChildGameObject(mainObj, "Background/DressMenu/ItemScrollView/ItemContents");
			ItemScrollView	=	EnjoyGameObject.GetComponent<UIScrollView>(mainObj, "ItemScrollView");

			for (int i = 0; i < arryPages.Length; i++)
			{
				GameObject	PageObj		=	NGUITools.AddChild(PageContents, prefabPage);
				TagPageSprite	TagPage	=	PageObj.GetComponent<TagPageSprite>();
				TagPage.OpenGui(arryPages[i]);

				arryDressPages[i]		=	TagPage;
			}

			RoleShot.roleShot.UpdateDresses(arrayDresses);

			UpdateStorageComfortable();

			// CompletedOpenGui reads BtnClose, arryDressPages and arryModes, so it must run after
			// they are assigned above.
			CompletedOpenGui();
			
			GameObject	Frame	=	EnjoyGameObject.getChildGameObject(Texture.gameObject, "Frame");
			// Frame starts one screen width to the left and DressMenu one screen height below;
			// their tweens start 0.2s and 0.4s later, so they arrive staggered.
			Frame.transform.localPosition	=	new Vector3(-ScreenScale.screenWidth, 140, 0);

			TweenPosition	tween	=	TweenPosition.Begin(Frame, 0.5f, new Vector3(0, 140, 0));
			tween.method	=	UITweener.Method.EaseIn;
			tween.delay		=	0.2f;

			DressMenu.transform.localPosition		=	new Vector3(0, -ScreenScale.screenHeight, 0);
			
			tween	=	TweenPosition.Begin(DressMenu.gameObject, 0.5f, new Vector3(0, -ScreenScale.screenHeight / 2 + 190, 0));
			tween.method	=	UITweener.Method.EaseIn;
			tween.delay		=	0.4f;
		}
	}

	void CompletedOpenGui ()
	{
		if (RoleShot.roleShot != null)
		{
			RoleShot.roleShot.StartDressingMode();
		}

		// 按下離開按鈕
		EventDelegate.Add(BtnClose.onClick, ClickClose);
		// The escape key takes the same path as the close button; ClickClose unregisters it.
		EnjoyEscape.addEscapeEvent(ClickClose);

		// 開始背景模糊
		if (UiMainRoom.roomMain != null)
		{
			// The main camera is switched off while the screen is open; ClearGui switches it back
			// on.
			mainCamera = GameObject.Find("Main Camera");
			if (mainCamera != null)
				mainCamera.SetActive(false);

			UiMainRoom.uiMainRoom.StopControl(true);
		}

		if (arryDressPages != null)
		{
			for (int i = 0; i < arryDressPages.Length; i++)
			{
				if (arryDressPages[i] != null)
				{
					UIButton	button		=	arryDressPages[i].GetComponent<UIButton>();
					if (button != null)
					{
						// ClickPage passes the clicked button's name to ChangePage, which
						// highlights a tab only when its name equals the page string, so tab names
						// must match entries such as "Tag_Dress".
						EventDelegate.Add(button.onClick, ClickPage);
					}
				}
			}
		}

		if (arryModes != null)
		{
			for (int i = 0; i < arryModes.Length; i++)
			{
				UIButton	button	=	arryModes[i].GetComponent<UIButton>();
				if (button != null)
				{
					EventDelegate.Add(button.onClick, ClickMode);
				}
			}
		}

		// ChangePage also calls ChangeMode(null), which applies the reset modeNow to the new rows.
		ChangePage("Tag_Dress");
	}

	// 按下了哪一個按鈕
	void ClickButton ()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);

		// Only BtnAddStorage is handled; other names just play the sound.
		switch (UIButton.current.name)
		{
			// 增加可配戴服裝的數量
			case "BtnAddStorage":
			{
				BaseStoreItem	item	=	BaseStoreItem.getItemByTypeTypeId("ART", "StorageDress");
				if (item != null)
				{
					string	message		=	AllTag.ItemMsgBuyContent;
					message				=	message.Replace("#name#", item.name);

					// Combines currency and price, e.g. currency "Coin" with price 100 gives
					// "Coin_100".
					string	currency	=	item.currency + "_" + item.price;

					UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, message, item.picture, currency, AllTag.ButtonCancel, null, ConfrimedAddStorage);
				}

				break;
			}
		}
	}

	// 購買增加可配戴服裝的數量
	void ConfrimedAddStorage (int sel)
	{
		switch (sel)
		{
			// 沒有選到任何按鈕
		case 0:
			break;
			// 按下購買按鈕
		case 1:
			{
				BaseStoreItem	item	=	BaseStoreItem.getItemByTypeTypeId("ART", "StorageDress");
				// The balance is checked before CaculateBuyResult and SaveStore run, with
				// CompletedAddStorage as the callback; a short balance offers GotoStore, and a
				// currency other than Coin or Gem does nothing.
				if (item != null)
				{
					// 用戶幣
					if (item.currency == "Coin")
					{
						// 用戶的用戶幣足夠
						if (Player.myPlayer.gameCoin >= item.price)
						{
							// 計算本次交易結果
							StoreItem.CaculateBuyResult(item, 0);
							
							// 交易完成
							Save2DB.SaveStore("Storage", "tradeOk", 0, CompletedAddStorage, new BaseStoreItem[] { item });
						}
						// 不夠用戶幣時，通知用戶增加商品
						else if (UiPopMsg.uiPopMsg != null)
						{
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStore);
						}
					}
					// 寶石
					else if (item.currency == "Gem")
					{
						if (Player.myPlayer.enjoyCoin >= item.price)
						{
							// 計算本次交易結果
							StoreItem.CaculateBuyResult(item, 0);
							
							// 交易完成
							Save2DB.SaveStore("Storage", "tradeOk", 0, CompletedAddStorage, new BaseStoreItem[] { item });
						}
						// 不夠用戶幣時，通知用戶增加商品
						else if (UiPopMsg.uiPopMsg != null)
						{
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStore);
						}
					}
				}
				break;
			}
		}
	}

	// 完成交易成功
	void CompletedAddStorage (int resultCode, string descript)
	{
		// Only result code 1 refreshes the labels and shows the success popup; other codes are
		// ignored.
		if (resultCode == 1)
		{
			UpdateStorageComfortable();

			if (UiPopMsg.uiPopMsg != null)
			{
				// 交易成功
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
				
				BaseStoreItem	item	=	BaseStoreItem.getItemByTypeTypeId("ART", "StorageDress");
				UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.MessagePurchaseSuccessSubject, item.name, item.picture, AllTag.ButtonOK, null);
			}

			if (UiMainMenu.uiMenu != null)
			{
				UiMainMenu.uiMenu.UpdatePlayerInfo();
			}
		}
	}

	// 按下退出
	void ClickClose ()
	{
		EnjoyEscape.eventRemove();

		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);

		// Three exits: prompt when there are unsaved edits, a direct save after an earlier save,
		// otherwise close without saving.
		if (isNeedSave)
		{
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.DressSaveSubject, AllTag.DressSaveContent, AllTag.DressButtonSave, AllTag.DressButtonExit, ConfirmSave, false, true);
		}
		else if (isAutoUpdate)
		{
			ConfirmSave(1);
		}
		else
		{
			ClearGui(false);
		}
	}

	// 確定離開
	void ConfirmSave (int sel)
	{
		// 1 is the save button, 2 the exit button; other values leave the screen open.
		switch (sel)
		{
		case 1:
			// The player receives its own clone, so ClearGui clearing arrayDresses does not empty
			// it.
			if (arrayDresses != null)
				Player.myPlayer.arrayDresses = arrayDresses.Clone() as ArrayList;
			else
				Player.myPlayer.arrayDresses = null;

			UiLoading.Beginning("alpha");

			Save2DB.SaveDressing("DressSave");

			// Passing true makes ClearGui update dress missions, the room role and the achievement
			// icons.
			ClearGui(true);
			break;

		case 2:
			if (isAutoUpdate)
			{
				// Rebuilds the player's list keeping only dresses still in storage, e.g. [A, B]
				// with B's count at 0 is saved as [A].
				arrayDresses = new ArrayList();
				for (int i = 0; i < Player.myPlayer.arrayDresses.Count; i++)
				{
					DressItem	item	=	Player.myPlayer.arrayDresses[i] as DressItem;
					if (Storage.GetStorageCount("DRESS", item.itemId) > 0)
						arrayDresses.Add(item);
				}

				if (arrayDresses != null)
					Player.myPlayer.arrayDresses = arrayDresses.Clone() as ArrayList;
				else
					Player.myPlayer.arrayDresses = null;
				
				UiLoading.Beginning("alpha");
				
				Save2DB.SaveDressing("DressSave");
			}
			
			ClearGui(false);
			break;
		}
	}

	// 清除
	void ClearGui (bool isSave)
	{
		// Row objects are destroyed before the list is dropped, so no rows outlive the panel.
		if (arryDressItems != null)
		{
			for (int i = 0; i < arryDressItems.Count; i++)
			{
				DressDemo	tag	=	arryDressItems[i] as DressDemo;
				NGUITools.Destroy(tag.gameObject);
			}
			arryDressItems.Clear();
		}
		arryDressItems	=	null;

		// Room restoration runs only when a room exists.
		if (UiMainRoom.roomMain != null)
		{
			mainCamera.SetActive(true);

			UiMainRoom.uiMainRoom.StopControl(false);

			if (isSave)
			{
				BaseMission.UpdateDressMissionProgress();

				UiMainRoom.uiMainRoom.UpdateRoleDress();

				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Change_clothes", 1);
				if (UiMissionIcons.uiMissionIcons != null)
				{
					UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
				}
				if (UiQuickLaunch.uiQuickLaunch != null)
				{
					UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
				}
			}

			UiMainRoom.uiMainRoom.BackFromUi();
		}

		if (RoleShot.roleShot != null)
		{
			RoleShot.roleShot.EndDressingMode();
		}

		NGUITools.Destroy(mainObj);
		// Clearing mainObj lets the next OpenGui build the panel again.
		mainObj	=	null;

		if (arrayDresses != null)
		{
			arrayDresses.Clear();
			arrayDresses	=	null;
		}
	}

	// 切換子頁面
	void ChangePage (string pageName)
	{
		// 更改頁面上的標籤顯示
		if (pageNow != pageName)
		{
			// Tabs are re-highlighted only on a real change, but rows are rebuilt on every call,
			// so ChangePage(pageNow) works as a refresh.
			pageNow	=	pageName;

			for (int i = 0; i < arryDressPages.Length; i++)
			{
				if (arryDressPages[i] != null)
					arryDressPages[i].SetSelected(arryDressPages[i].name == pageNow);
			}
		}

		// 清除舊的服裝列表
		if (arryDressItems != null)
		{
			for (int i = 0; i < arryDressItems.Count; i++)
			{
				DressDemo	tag	=	arryDressItems[i] as DressDemo;
				NGUITools.Destroy(tag.gameObject);
			}
			arryDressItems.Clear();
		}
		else
		{
			arryDressItems	=	new ArrayList();
		}

		// 顯示服裝列表
		if (BaseDress.arryAllDress != null)
		{
			int		pos		=	0;
			for (int i = 0; i < BaseDress.arryAllDress.Count; i++)
			{
				BaseDress	dress	=	BaseDress.arryAllDress[i] as BaseDress;
				// A dress is listed when its pageTag plus the "Tag_" prefix equals the page (e.g.
				// "Hair" for "Tag_Hair"), it is not "default", and at least one is in storage.
				if (("Tag_" + dress.pageTag) == pageName &&
				    dress.id != "default" &&
				    Storage.GetStorageCount("DRESS", dress.id) >= 1)
				{
					GameObject	obj		=	NGUITools.AddChild(ItemContents, prefabDemo);
					obj.transform.localPosition	=	new Vector3(pos, 0, 0);

					DressDemo	tag		=	obj.GetComponent<DressDemo>();
					tag.OpenGui(dress);
					tag.UpdateSelected();
					arryDressItems.Add(tag);

					// Rows sit 150 apart, so the third match is placed at x=300.
					pos		+=	150;
				}
			}
		}

		ItemScrollView.ResetPosition();
		// Scrolling is enabled only with more than 4 rows.
		ItemScrollView.enabled		=	(arryDressItems.Count > 4);

		// Null keeps modeNow but pushes it to the freshly built rows.
		ChangeMode(null);
	}

	void completeLoad ()
	{
		// Closes the loading overlay that UiLoading.Beginning opens.
		UiLoading.Ending();
	}

	// 按下了頁面切換按鈕
	public void ClickPage ()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		
		ChangePage(UIButton.current.name);
	}

	// 更新列表中服裝的選取狀態
	public void UpdateListSelected ()
	{
		// Lets other code refresh the selected look of each row without rebuilding the list.
		if (arryDressItems != null)
		{
			for (int i = 0; i < arryDressItems.Count; i++)
			{
				DressDemo	tag	=	arryDressItems[i] as DressDemo;
				tag.UpdateSelected();
			}
		}
	}

	// 切換選項
	void ChangeMode (string mode)
	{
		// Delete mode needs an "ART"/"DailyQuest" storage count above 0; otherwise a notice
		// appears and the mode stays as it was.
		if (mode == "BtnModeDelete")
		{
			if (Storage.GetStorageCount("ART", "DailyQuest") <= 0)
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, AllTag.MessageNotYetContent, AllTag.ButtonOK);
				return;
			}
		}

		if (mode != null)
		{
			modeNow	=	mode;
		}

		// 更改選項
		if (arryModes != null)
		{
			for (int i = 0; i < arryModes.Length; i++)
			{
				arryModes[i].UpdateMode(modeNow);
			}
		}

		// 更改列表
		if (arryDressItems != null)
		{
			for (int i = 0; i < arryDressItems.Count; i++)
			{
				DressDemo	tag	=	arryDressItems[i] as DressDemo;
				tag.UpdateMode(modeNow);
			}
		}

		// The delete overlay is visible only in delete mode.
		DeleteBlack.gameObject.SetActive(modeNow == "BtnModeDelete");
	}

	// 按下了選項設定
	void ClickMode ()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);

		ChangeMode(UIButton.current.name);
	}

	// 更新儲藏櫃和舒適指數的資料
	public void UpdateStorageComfortable ()
	{
		// Shows owned against maximum, e.g. "12/30" substituted for #num#.
		string	strNum			=	Storage.GetStorageCountByType("DRESS") + "/" + BaseParameters.GetMaxStorageDress();
		LabelStorage.text		=	AllTag.DressStorage.Replace("#num#", strNum);

		LabelEnergy.text		=	AllTag.DressComfortable.Replace("#num#", BaseDress.SummaryComfortable().ToString());
	}

	// 去商城買東西
	void GotoStore (int sel)
	{
		// Choosing 1 closes the screen without saving and opens the store on "AddGem".
		if (sel == 1)
		{
			ClearGui(false);

			UiStore.uiStore.OpenGui("AddGem");
		}
	}

	// 完成存檔
	public void CompletedSaveDressing (int resultCode, string resultDescript)
	{
		// On success the edits count as saved, later closes save automatically, and the list,
		// preview, labels and room role are refreshed.
		if (resultCode == 1)
		{
			isNeedSave	=	false;
			isAutoUpdate	=	true;

			if (arrayDresses != null)
				Player.myPlayer.arrayDresses = arrayDresses.Clone() as ArrayList;
			else
				Player.myPlayer.arrayDresses = null;

			RoleShot.roleShot.UpdateDresses(arrayDresses);

			ChangePage(pageNow);
			UpdateStorageComfortable();
			
			UiMainRoom.uiMainRoom.UpdateRoleDress();
		}
	}
}
