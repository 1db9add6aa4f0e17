/*
 * Shows the player's pending gift messages as a scrolling list and applies them when accepted.
 * openGui builds the page once and slides the contents in; when that tween ends, setInfo builds
 * one row per entry in MessageGift.arryMessages and sizes the scroll view. Accepting a row credits
 * coins, gems, storage or a recipe unlock, removes the message, rebuilds the list and sends what
 * was applied to Save2DB; gifts that would overflow storage go through a popup first. Accept-all
 * handles only material gifts, and ClickClose destroys the page and refreshes the room, quick
 * launch, menu and mission icons.
 */
using UnityEngine;
using System.Collections;
using P31RestKit;

public class UiGift : MonoBehaviour {
	public static UiGift uiGift;
	
	public GameObject prefebGiftMain;
	public GameObject prefebGiftInfo;
	public GameObject prefebGiftList;
	
	private GameObject objPage;
	private UIScrollView ScrollView;
	private GameObject Contents;
	/// <summary>
	/// Each row moves nextY down by this much, and EnjoyScrollViewDetect receives the same value.
	/// </summary>
	private int listHeight = 170;
	/// <summary>
	/// Row objects in the same order as MessageGift.arryMessages; clickList relies on this to map a
	/// pressed button to its message.
	/// </summary>
	private ArrayList arrayLists;
	private GameObject objGiftInfo;
	
	private UIButton BtnAcceptAll;
	/// <summary>
	/// Set to "decoFull" or "dressFull" before a storage popup, so entryStore knows which storage
	/// tab to open.
	/// </summary>
	private string storeFullType;
	/// <summary>
	/// Message from the last pressed row, kept so acceptFullGift can apply it after the popup
	/// answers.
	/// </summary>
	private MessageGift clickInfo;
	
	private void Awake()
	{
		uiGift = this;
	}
	
	public void openGui()
	{
		// Guarded by objPage so a second call while the page is open builds nothing; ClickClose
		// clears it.
		if (objPage == null)
		{
			UiRoom.ActiveRoomObject(false);
			
			objPage = NGUITools.AddChild(gameObject, prefebGiftMain);
			
			UIPanel Panel = EnjoyGameObject.GetComponent<UIPanel>(objPage, "pagePanel");
			
			EnjoySubject subject = EnjoyGameObject.GetComponent<EnjoySubject>(Panel.gameObject, "EnjoySubject");
			subject.OpenGui(AllTag.GiftSubject);
			
			UITexture top = EnjoyGameObject.GetComponent<UITexture>(Panel.gameObject, "PageTop");
			top.transform.localPosition = new Vector3(0f, ScreenScale.screenHeight / 2, 0f);
			
			UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(objPage, "BtnClose");
			// Added as a one-shot delegate, so it is removed after its first call.
			EventDelegate.Add(BtnClose.onClick, ClickClose, true);
			
			EnjoyEscape.addEscapeEvent(ClickClose);
			
			ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(Panel.gameObject, "Scroll View");
			Contents = EnjoyGameObject.getChildGameObject(ScrollView.gameObject, "Contents");
			// Contents start one screen below and ease in over 0.5 seconds; rows are built only
			// when the tween finishes.
			Contents.transform.localPosition = new Vector3(0f, -ScreenScale.screenHeight, 0f);
			
			objGiftInfo = NGUITools.AddChild(Contents, prefebGiftInfo);
			
			BtnAcceptAll = EnjoyGameObject.GetComponent<UIButton>(objGiftInfo, "BtnAcceptAll");
			EventDelegate.Add(BtnAcceptAll.onClick, clickAcceptAllMat);
			
			UILabel acceptAllText = EnjoyGameObject.GetComponent<UILabel>(BtnAcceptAll.gameObject, "LabelAcceptAll");
			acceptAllText.text = AllTag.GiftBtnAcceptAllMat;
			
			UILabel disableAcceptAll = EnjoyGameObject.GetComponent<UILabel>(objGiftInfo, "LabelDisableAcceptAll");
			disableAcceptAll.text = AllTag.GiftBtnAcceptAllMat;
			
			//Top
			UITexture TextureTop = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");
			UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(TextureTop.gameObject, "LabelInfo");
			LabelInfo.text = AllTag.GiftListSubject;
			
			UIPanel panel = ScrollView.GetComponent<UIPanel>();
			if (panel != null)
			{
				float titleH = 90; //頂部標題高度
				float newHeight = ScreenScale.screenHeight - titleH;
				
				// The clip is the screen minus the 90-unit title, centred 45 units down so it sits
				// below the title.
				panel.baseClipRegion = new Vector4(0, -(titleH/2f), 640, newHeight);
			}
			
			TweenPosition tp = TweenPosition.Begin(Contents, 0.5f, new Vector3(0f, 0f, 0f));
			tp.method = UITweener.Method.EaseIn;
			EventDelegate.Add(tp.onFinished, twFinishSetInfo);
			
			UiPlayerNormal.EnablePlayerNormal(false);
		}
	}
	
	private void twFinishSetInfo()
	{
		setInfo(true);
	}
	
	/// <summary>
	/// 設定禮物
	/// </summary>
	private void setInfo(bool isRefresh = true)
	{
		// Rebuilds from scratch: release destroys the previous rows and their textures and nulls
		// arrayLists, so a new list is made next.
		release();
		
		arrayLists = new ArrayList();
		float nextY = 0;
		
		nextY -= 10;//頂部往下移動10像素
		objGiftInfo.transform.localPosition = new Vector2(0, nextY);
		
		// Resulting layout: info block at y -10, TextureTop at -140, first row at -315, and each
		// further row 170 lower.
		nextY -= 130;
		
		UILabel info = EnjoyGameObject.GetComponent<UILabel>(objGiftInfo, "LabelInfo");
		if (MessageGift.arryMessages != null) {
			info.text = MessageGift.arryMessages.Count.ToString();
		} else {
			info.text = "0";
		}

		int list = 0;
		UITexture TextureTop = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");
		TextureTop.transform.localPosition = new Vector2(0f, nextY);
		
		nextY -= 5; //頂部往下移動5像素
		
		if (MessageGift.arryMessages != null && MessageGift.arryMessages.Count > 0)
		{
			for (int i = 0; i < MessageGift.arryMessages.Count; i++)
			{
				nextY -= listHeight;
				
				GameObject nextObject = NGUITools.AddChild(Contents, prefebGiftList);
				
				UITexture panel = nextObject.GetComponent<UITexture>();
				string panelName = string.Empty;
				// Rows alternate two frames by index parity, and the last row uses the _End form
				// of its parity; three rows give Frame01, Frame02, Frame01_End.
				if (i == MessageGift.arryMessages.Count - 1) {
					if (i % 2 == 0) {
						panelName = "UI_Base_Frame01_End";
					} else {
						panelName = "UI_Base_Frame02_End";
					}
				} else if (i % 2 == 0) {
					panelName = "UI_Base_Frame01";
				} else {
					panelName = "UI_Base_Frame02";
				}
				panel.mainTexture = Resources.Load<Texture2D>("Ui/Common/" + panelName);
				
				
				nextObject.transform.localPosition = new Vector2(0, nextY);
				
				setList(nextObject, (MessageGift)MessageGift.arryMessages[i]);
				
				arrayLists.Add(nextObject);
				
				list++;
			}
		}
		
		UILabel LabelTip = EnjoyGameObject.GetComponent<UILabel>(Contents, "LabelTip");
		
		if (list == 0)
		{
			BtnAcceptAll.gameObject.SetActive(false);
			LabelTip.text = AllTag.GiftMsgEmpty;
		}
		else 
		{
			// Accept-all shows only when MessageGift.haveMat() reports material gifts among the
			// messages.
			if (MessageGift.haveMat()) {
				BtnAcceptAll.gameObject.SetActive(true);
			} else {
				BtnAcceptAll.gameObject.SetActive(false);
			}
			LabelTip.text = string.Empty;
		}
		
		if (ScrollView != null)
		{
			if (list < 4) //當清單數量小於4時，設定為不可滑動
			{
				// Short lists also take the reset path below, since there is no scroll position
				// worth keeping.
				isRefresh = true;
				ScrollView.enabled = false;
			}
			else
			{
				ScrollView.enabled = true;
			}
		}
		
		float titleH = 90; //頂部標題高度
		float newHeight = ScreenScale.screenHeight - titleH;
		
		float panelY = 0;
		float panelDefaultY = (newHeight - titleH) * 0.5f;
		
		// A refresh springs back to the default top, (newHeight - 90) / 2, which is 478 on an 1136
		// screen; otherwise the current target is kept unless the view is past the end of the now
		// shorter list.
		if (isRefresh)
		{
			panelY = (newHeight-titleH) * 0.5f;
			ScrollView.GetComponent<SpringPanel>().enabled = true;
		}
		else 
		{
			// On an 1136 screen with five rows, maxY = 478 + 280 + 850 - 1046 = 562.
			float maxY = (newHeight-titleH) * 0.5f + 280 + (arrayLists.Count * listHeight) - newHeight;
			panelY = ScrollView.GetComponent<SpringPanel>().target.y;
			if (ScrollView.transform.localPosition.y >= maxY) 
			{
				panelY = maxY;
				ScrollView.GetComponent<SpringPanel>().enabled = true;
			}
		}
		
		ScrollView.GetComponent<SpringPanel>().target.y = panelY;
		
		EnjoyScrollViewDetect scrollViewDetect = objPage.GetComponent<EnjoyScrollViewDetect>();
		
		if (arrayLists.Count > 0) {
			scrollViewDetect.setView(arrayLists, ScrollView, panelDefaultY, listHeight);
		} else {
			// With no rows, EnjoyScrollViewDetect gets a null scroll view.
			scrollViewDetect.setView(arrayLists, null, panelDefaultY, listHeight);
		}
	}
	
	//移除
	private void release()
	{
		if (arrayLists != null) 
		{
			for (int i=0; i<arrayLists.Count; i++) 
			{
				GameObject obj = (GameObject)arrayLists[i];
				
				// Each row's demo texture is destroyed before the row object.
				UITexture picture = EnjoyGameObject.GetComponent<UITexture>(obj, "PictureDemo");
				if (picture != null) {
				  	EnjoyAsset.DestroyTexture(picture.mainTexture);
				}
				
				NGUITools.Destroy(obj);
			}
			arrayLists.Clear();
		}
		
		arrayLists = null;
	}
	
	private void setList(GameObject obj, MessageGift info)
	{
		UIButton accpetBtn = EnjoyGameObject.GetComponent<UIButton>(obj, "BtnAccept");
		UILabel acceptText = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelAccept");
		acceptText.text = AllTag.GiftBtnAccept;
		
		EventDelegate.Add(accpetBtn.onClick, clickList);
		
		UILabel name = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelName");
		
		UILabel descript = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelDescript");
		descript.text = "[8E806F]" + info.message; //因為貼圖的關係，文字顏色要指定。
		
		UILabel note = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelNote");
		
		System.DateTime endDate = (System.DateTime)info.endTime;
		note.text = string.Empty;
		// End dates in year 2030 or later show no expiry note; earlier ones fill #time# as
		// yyyy/MM/dd.
		if (endDate.Year < 2030) {
			note.text = AllTag.GiftMsgExpire.Replace("#time#", endDate.ToString("yyyy/MM/dd"));
		}
		
		UITexture picture = EnjoyGameObject.GetComponent<UITexture>(obj, "PictureDemo");
		
			
			// The texture the row already holds is destroyed before the demo picture replaces it.
			EnjoyAsset.DestroyTexture(picture.mainTexture);
		
		Texture2D demoPicture = EnjoyAsset.GetDemoPictureById(info.itemType, info.itemId);
		
		string nameText = string.Empty;
		
		picture.mainTexture = null;
		BaseParameters.CommonItemData itemData = BaseParameters.GetCommonItemData(info.itemType, info.itemId);
		if (itemData != null) {
			nameText = itemData.name;
		} else {
			nameText = string.Empty;
		}
		
		// Unknown items get an empty name, so the label reads just " x" and the amount, e.g. "
		// x3".
		name.text = nameText + " x" + info.amount;
		
		picture.mainTexture = demoPicture;
	}
	
	private void clickList()
	{
		// The accept button sits two levels below its row, so the grandparent's index in
		// arrayLists is also the message's index.
		int clickItem = arrayLists.IndexOf(UIButton.current.transform.parent.parent.gameObject);
		
		clickInfo = null;
		clickInfo = (MessageGift)MessageGift.arryMessages[clickItem];
		
		if (clickInfo != null) 
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
			JSONObject jsArray = new JSONObject(JSONObject.Type.ARRAY);
			
			int realAmount = clickInfo.amount;
			BaseRecipe recipe = null;
			
			switch (clickInfo.itemType) 
			{
				// VAR gifts go straight to the coin balances; other ids add nothing, but the
				// message is still removed and reported.
				case "VAR":
					switch (clickInfo.itemId) 
					{
						case "Coin": Player.myPlayer.gameCoin += realAmount; break;
						case "Gem": Player.myPlayer.enjoyCoin += realAmount; break;
					}
					break;
				default:
					int storeCount = 0;
					int nowCount = 0;
					switch (clickInfo.itemType) 
					{
						case "MAT":
							int storeLim = BaseParameters.GetMaxStorageMaterial();
							storeCount = Storage.GetStorageCount(clickInfo.itemType, clickInfo.itemId);
							// Over the limit nothing is added here: with limit 99, 95 stored and a
							// gift of 10, the popup offers the 4 that fit and acceptFullGift
							// applies them on OK. Without a popup instance the press does nothing.
							if (storeCount + realAmount > storeLim) {
								realAmount = storeLim - storeCount;
								BaseMaterial mat = BaseMaterial.getInfoByID(clickInfo.itemId);
								if (UiPopMsg.uiPopMsg != null) {
									string message = AllTag.MessageMatFullTip.Replace("#name#", mat.name);
									message = message.Replace("#num#", BaseParameters.maxStorageMaterial.ToString());
									UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, message, AllTag.ButtonOK, AllTag.ButtonCancel, new EnjoyParameters.OnCompletedWithIntager(acceptFullGift), false);
								}
								return;
							}
						break;
						case "DECORATION":
							storeCount = Storage.GetStorageCount(clickInfo.itemType, clickInfo.itemId);
							nowCount = Storage.GetStorageCountByType(clickInfo.itemType);
							
							// An item already owned is accepted with amount 0, so the message is
							// consumed without adding a copy; a new one that would exceed the
							// type's capacity opens a popup instead and the gift stays.
							if (storeCount > 0) {
								realAmount = 0;
							}
							else if (nowCount + realAmount > BaseParameters.GetMaxStorageDecoration()) {
								storeFullType = "decoFull";
								if (UiPopMsg.uiPopMsg != null) {
									UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageDecoFull, AllTag.ButtonOK, AllTag.ButtonExtendStrg + ",Green", new EnjoyParameters.OnCompletedWithIntager(entryStore), false);
								}
								return;
							}
						break;
						
						case "DRESS":
							storeCount = Storage.GetStorageCount(clickInfo.itemType, clickInfo.itemId);
							nowCount = Storage.GetStorageCountByType(clickInfo.itemType);
							
							if (storeCount > 0) {
								realAmount = 0;
							}
							else if (nowCount + realAmount > BaseParameters.GetMaxStorageDress()) {
								storeFullType = "dressFull";
								if (UiPopMsg.uiPopMsg != null) {								
									UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageDressFull, AllTag.ButtonOK, AllTag.ButtonExtendStrg + ",Green",  new EnjoyParameters.OnCompletedWithIntager(entryStore), false);
								}
								return;
							}
						break;
						case "RECIPE":
							// A recipe already in HISTORYRECIPE is accepted with amount 0;
							// otherwise a nonzero amount unlocks the recipe instead of adding
							// storage.
							if (Storage.GetStorageCount("HISTORYRECIPE", clickInfo.itemId) > 0) {
								realAmount = 0;
							}
						break;
					}
					
					if (realAmount != 0) {
						if (clickInfo.itemType == "RECIPE") {
							recipe = BaseRecipe.getRecipeByID(clickInfo.itemId);
							if (recipe != null) {
								recipe.setUnlock();
							} else {
								Debug.LogWarning("UiGift..找不到食譜..." + clickInfo.itemId); 
							}
						} else {
							Storage.AddStorage(clickInfo.itemType, clickInfo.itemId, realAmount);
						}
					}
				break;
			}
			
			// The message is removed before setInfo(false) so rows and messages stay aligned, and
			// the list keeps its scroll position.
			MessageGift.removeMessage(clickInfo);
			setInfo(false);
			
			JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
			if (recipe != null) {
				js.AddField("recipeName", recipe.name);
			}
			// The record carries the amount actually applied, possibly 0, plus the recipe name
			// when one was unlocked.
			js.AddField("id", clickInfo.id);
			js.AddField("type", clickInfo.type);
			js.AddField("itemType", clickInfo.itemType);
			js.AddField("itemId", clickInfo.itemId);
			js.AddField("amount", realAmount);
			
			jsArray.Add(js);
			
			// When isUpdateSuitValue reports a change, the action point maximum is recomputed and
			// an ART/SuitableValue entry with the new count joins the same batch.
			if (BaseParameters.isUpdateSuitValue()) {
				Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
				
				js = new JSONObject(JSONObject.Type.OBJECT);
				js.AddField("itemType", "ART");
				js.AddField("itemId", "SuitableValue");
				js.AddField("amount", BaseDecorationItem.getSuitValueCnt(true));
				jsArray.Add(js);
			}
			
			Save2DB.AcceptGift(jsArray);
			
		}
	}
	
	private void acceptFullGift(int sel)
	{
		// Button 1 is OK; the amount is recomputed against current storage and capped at the free
		// space.
		if (sel == 1)
		{
			int storeLim = BaseParameters.GetMaxStorageMaterial();
			int storeCount = Storage.GetStorageCount(clickInfo.itemType, clickInfo.itemId);
			
			int realAmount = clickInfo.amount;
			if (storeCount + realAmount > storeLim) {
				realAmount = storeLim - storeCount;
			}
			
			Storage.AddStorage(clickInfo.itemType, clickInfo.itemId, realAmount);
			
			MessageGift.removeMessage(clickInfo);
			setInfo(false);
			
			JSONObject jsArray = new JSONObject(JSONObject.Type.ARRAY);
			
			JSONObject js = new JSONObject(JSONObject.Type.OBJECT);
			js.AddField("id", clickInfo.id);
			js.AddField("type", clickInfo.type);
			js.AddField("itemType", clickInfo.itemType);
			js.AddField("itemId", clickInfo.itemId);
			js.AddField("amount", realAmount);
			
			jsArray.Add(js);
			Save2DB.AcceptGift(jsArray);
		}
	}
	
	/// <summary>
	/// 禮物(食材類)進入儲藏室
	/// </summary>
	private void entryStore(int sel)
	{
		// Button 2 is the extend-storage choice and opens the store on the matching storage tab;
		// any other choice only closes the popup.
		switch (storeFullType) 
		{
			case "matFull": 
				if (sel == 2) 
				{
					if (UiStore.uiStore != null) {
						UiStore.uiStore.OpenGui("StoreItem", null, null, "StorageMaterial");
					}
				}
			break;
			
			case "decoFull": 
				if (sel == 2) 
				{
					if (UiStore.uiStore != null) {
						UiStore.uiStore.OpenGui("StoreItem", null, null, "StorageDecoration");
					}
				}
			break;
			
			case "dressFull": 
				if (sel == 2) 
				{
					if (UiStore.uiStore != null) {
						UiStore.uiStore.OpenGui("StoreItem", null, null, "StorageDress");
					}
				}
			break;
		}
	}
	
	/// <summary>
	/// 一鍵接受所有食材類的禮物
	/// </summary>
	private void clickAcceptAllMat()
	{
		// Plays the button sound even when there is nothing to accept.
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
		
		if (MessageGift.arryMessages == null || MessageGift.arryMessages.Count == 0) { return; }
		
		if (MessageGift.arryMessages != null)
		{
			ArrayList showFullTip = new ArrayList();
			string matName = string.Empty;
			bool isShowFullTip = false;	// 預設是不會有庫存爆滿的訊息出現
			
			for (int i = 0; i < MessageGift.arryMessages.Count; i++)
			{
				MessageGift gift = (MessageGift)MessageGift.arryMessages[i];
				
				// This loop only probes: it adds material gifts in order until one would overflow.
				// With limit 99, A stored at 85 receiving 10 is added (95), while B stored at 90
				// receiving 20 stops the loop and is named in the warning.
				if (gift.itemType == "MAT")
				{
					int storeCount = Storage.GetStorageCount(gift.itemType, gift.itemId);
					
					int realAmount = 0;
					
					realAmount = gift.amount;
					
					if (storeCount + realAmount > BaseParameters.GetMaxStorageMaterial()) {
						isShowFullTip = true;
						BaseMaterial mat = BaseMaterial.getInfoByID(gift.itemId);
						matName = matName + mat.name + ".";
						break;
					}else{
						Storage.AddStorage(gift.itemType, gift.itemId, realAmount);
						showFullTip.Add(gift);
					}
				}
			}
			
			// Subtracts every amount the probe added, so storage is unchanged before the popup or
			// acceptAllMat runs.
			giftReturn(showFullTip);

			if(isShowFullTip){
				if(UiPopMsg.uiPopMsg != null){
					string message = AllTag.MessageMatFullTip.Replace("#name#", matName);
					message = message.Replace("#num#", BaseParameters.maxStorageMaterial.ToString());
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, message, AllTag.ButtonOK, AllTag.ButtonCancel, new EnjoyParameters.OnCompletedWithIntager(acceptAllMat), false);
				}
			}else{
				acceptAllMat(1);
			}
		}
	}
	
	/// <summary>
	/// 接受所有食材類的禮物
	/// </summary>
	private void acceptAllMat(int sel)
	{
		// Button 1 applies every material gift capped at its free space, e.g. 95 stored, limit 99,
		// gift 10 gives 4; all material messages are then removed at once and sent in one batch.
		if (sel == 1)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
			
			if (MessageGift.arryMessages == null || MessageGift.arryMessages.Count == 0) {
				return;
			}
			
			if (MessageGift.arryMessages != null)
			{
				int storeMax = BaseParameters.GetMaxStorageMaterial();
				
				JSONObject jsArray = new JSONObject(JSONObject.Type.ARRAY);
				
				JSONObject js = null;

				for (int i = 0; i < MessageGift.arryMessages.Count; i++)
				{
					MessageGift gift = (MessageGift)MessageGift.arryMessages[i];
					
					if (gift.itemType == "MAT")
					{
						int storeCount = Storage.GetStorageCount(gift.itemType, gift.itemId);
						int realAmount = gift.amount;
						
						if (storeCount + realAmount > storeMax) {
							realAmount = storeMax - storeCount;
						}

						Storage.AddStorage(gift.itemType, gift.itemId, realAmount);

						js = new JSONObject(JSONObject.Type.OBJECT);
						js.AddField("id", gift.id);
						js.AddField("type", gift.type);
						js.AddField("itemType", gift.itemType);
						js.AddField("itemId", gift.itemId);
						js.AddField("amount", realAmount);
						
						jsArray.Add(js);
					}
				}
				
				MessageGift.removeAllMat();
				// Called with the default, so the list springs back to its top.
				setInfo();
				
				Save2DB.AcceptGift(jsArray);
			}
		}
	}
	
	/// <summary>
	/// Reverses the probe in clickAcceptAllMat by adding each gift's amount as a negative.
	/// </summary>
	private void giftReturn(ArrayList returnGifts)
	{
		for (int i = 0; i < returnGifts.Count; i++) 
		{
			MessageGift gift = (MessageGift)returnGifts[i];
			Storage.AddStorage(gift.itemType, gift.itemId, -gift.amount);
		}
	}

	private void ClickClose()
	{
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true);
		// Rows and their textures go before the page, and nulling objPage lets openGui build the
		// page again.
		release();
		
		if (objPage != null)
		{
			NGUITools.Destroy(objPage);
		}
		
		objPage = null;
		
		if (UiQuickLaunch.uiQuickLaunch != null) {
			UiQuickLaunch.uiQuickLaunch.UpdateGiftNum();
		}
		
		// Restores the room objects and player view hidden in openGui.
		UiRoom.ActiveRoomObject(true);
		UiPlayerNormal.EnablePlayerNormal(true);
		
		if (UiMainMenu.uiMenu != null) {
			UiMainMenu.uiMenu.UpdatePlayerInfo();
		}
		
		if (UiMissionIcons.uiMissionIcons != null) {
			UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
		}
		
		UiRoom.isPauseEventCheck = false;
	}
}
