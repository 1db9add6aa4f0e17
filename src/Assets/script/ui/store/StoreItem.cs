/*
 * Fills one store row from one of several data sources and runs the buy, exchange and use flows
 * for that row. OpenGui stores the passed item references in fields, then picks a branch in this
 * order: store item (price, currency icon, buy or change button), storage gift, storage article
 * (use button), or neither, which destroys the row's child widgets. A click runs checkBuyType,
 * then a UiPopMsg confirmation whose callback either applies changes locally and saves through
 * Save2DB, or starts an in-app purchase through EnjoyIAB. The result callbacks show a popup and
 * refresh UiStore. Every handler reads the fields set by OpenGui, so OpenGui must run before any
 * click.
 */
using UnityEngine;
using System;

/// <summary>
/// 用於商店商品的選單使用
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/store/Store Item")]
public class StoreItem : MonoBehaviour
{
	/*** 冰箱的Index ***/
	int ovenIndex;

	/*** 參考玩家選擇的item商品 ***/
	private BaseStoreItem itemDate;

	/*** 參考玩家選擇的strg道具包商品 ***/
	private Storage strgData;
	
	/*** 參考玩家選擇的Article商品 ***/
	private BaseArticle artData;
	
	/*** 參考玩家選擇的Gift商品 ***/
	private BaseGiftItem giftData;

	/*** 商品的圖案 ***/
	private UITexture Picture;
	
	/*** 商品的demo圖案 ***/
	private Texture2D demoImg;

	/*** String Only Storage ***/
	private string storePage;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	/// <summary>
	/// Parameter i sets the frame parity and is kept as ovenIndex for oven purchases. A non-null it
	/// wins over the storage branches, and a storage row needs strg plus either gift or art.
	/// </summary>
	public void OpenGui(int i, BaseStoreItem it,  Storage strg, BaseArticle art, BaseGiftItem gift, bool isTopOven = false, bool canBuy = true)
	{
		// The click handlers, confirmation callbacks and CheckPopBuyAsk read these fields later,
		// long after this call returns.
		ovenIndex = i;
		itemDate = it;
		strgData = strg;
		artData = art;
		giftData = gift;

		GameObject a = gameObject;

		UILabel labName = EnjoyGameObject.GetComponent<UILabel>(a, "LabelName");
		UILabel labDescript = EnjoyGameObject.GetComponent<UILabel>(a, "LabelDescript"); 

		// The picture widget is looked up only on the first call, and the cached reference is
		// reused on later calls.
		if (Picture == null)
		{
			Picture = EnjoyGameObject.GetComponent<UITexture>(a, "Picture");
		}

		//商品按鈕
		UIButton btn = GetComponent<UIButton>();

		//幣別
		UITexture PriceType = EnjoyGameObject.GetComponent<UITexture>(a, "PriceType");

		UITexture BtnBuy = EnjoyGameObject.GetComponent<UITexture>(a, "BtnBuy");

		//Storage文字
		UILabel LabelStorage = EnjoyGameObject.GetComponent<UILabel>(a, "LabelStorage");

		// The buy label is a child of the buy button, not of the row root.
		UILabel LabelBuy = EnjoyGameObject.GetComponent<UILabel>(BtnBuy.gameObject, "LabelBuy");

		LabelStorage.text = AllTag.StorageMsgLast;

		UITexture tex = a.GetComponent<UITexture>();
		
		string iframe = string.Empty;
		
		// Rows alternate frames by index parity. For example, 0 gives Frame01, 1 gives Frame02 and
		// 2 gives Frame01 again. A negative odd index gives -1 here and also takes the Frame02
		// branch.
		if (i%2 == 0)
		{
			iframe = "UI_Base_Frame01";
		}
		else
		{
			iframe = "UI_Base_Frame02";
		}
		
		tex.mainTexture = Resources.Load("Ui/Common/"+iframe) as Texture2D;

		// The texture currently on the picture goes to EnjoyAsset.DestroyTexture before any branch
		// assigns a new one.
		EnjoyAsset.DestroyTexture(Picture.mainTexture);

		if (it != null)
		{
			labName.text = it.name;

			// These three types load their demo image by type and id. Every other type loads by
			// the item's picture path.
			if (it.type == "DRESS" || it.type == "DECORATION" || it.type == "RECIPE") {
				Picture.mainTexture = EnjoyAsset.GetDemoPictureById(it.type, it.id);
			} else {
				Picture.mainTexture = EnjoyAsset.GetDemoPictureByPath(it.picture);
			}

			string des = it.descript;

			// Only HelpTicket has its help and cook placeholders filled from BaseParameters.
			if (it.id == "HelpTicket") {
				des = des.Replace("#helptime#", BaseParameters.coolDownMasterHelping.ToString());
				des = des.Replace("#cooktime#", BaseParameters.bakeHelpTime.ToString());
			}

			// The corner brackets become NGUI color markup: the text between them turns red, and
			// [-] restores the previous color.
			des = des.Replace("『", "[FF0000]");
			des = des.Replace("』", "[-]");

			string time = null;
			
			// A #time# placeholder is replaced with the remaining time until endDate, in the
			// largest unit that is at least 1. For example, 30 hours left gives TotalDays 1.25, so
			// the day message is used. 45 minutes left uses the minute message. Under one minute,
			// or a date already past, uses the fixed one-minute message.
			if (des.IndexOf("#time#") >= 0)
			{
				System.TimeSpan ts = it.endDate - DateTime.Now;
				
				if (ts.TotalDays >= 1)
				{
					time = AllTag.MessageRemainDay.Replace("#time#", ts.TotalDays.ToString());
				}
				else if(ts.TotalHours >= 1)
				{
					time = AllTag.MessageRemainHour.Replace("#time#", ts.TotalHours.ToString());
				}
				else if(ts.TotalMinutes >= 1)
				{
					time = AllTag.MessageRemainMinute.Replace("#time#", ts.TotalMinutes.ToString());
				}
				else
				{
					time = AllTag.MessageRemainOneMinute;
				}
				
				// Only the time part is wrapped in red. The whole description is prefixed with the
				// base color below.
				time = "[FF0000]" + time + "[-]";
			}

			if (time == null) {
				labDescript.text = "[8E806F]"+des;
			} else {
				labDescript.text = "[8E806F]"+des.Replace("#time#", time);
			}

			UILabel LabelPrice = EnjoyGameObject.GetComponent<UILabel>(PriceType.gameObject, "LabelPrice");
			LabelPrice.text = it.price.ToString();
			
			// demoImg holds an ART currency icon from a previous call. It is released before the
			// switch may load a new one.
			EnjoyAsset.DestroyTexture(demoImg);

			// The currency picks the price icon. An ART icon is kept in demoImg so it can be
			// released later. Cash shows no icon, prefixes the label with NT. and shifts it left
			// to fill the gap. Any other currency leaves the icon unchanged.
			switch (it.currency)
			{
			case "Coin":
				PriceType.mainTexture = Resources.Load("Ui/Icon/UI_Coin") as Texture2D;
				break;

			case "Gem":
				PriceType.mainTexture = Resources.Load("Ui/Icon/UI_Gem") as Texture2D;
				break;

			case "ART":					
				demoImg = EnjoyAsset.GetDemoPictureById(it.currency, it.currencyId);
				PriceType.mainTexture = demoImg;
				break;

			case "MAT":
				PriceType.mainTexture = EnjoyAsset.GetTexture("Material",it.currencyId);
				break;

			case "Cash":
				LabelPrice.text = "NT."+it.price.ToString();
				PriceType.mainTexture = null;
				LabelPrice.transform.localPosition = new Vector2(-18.0f, 0.0f);
				break;
			}

            // Currencies other than Gem, Coin and Cash mean an exchange for a stored item, so they
            // go to ClickChange. The three real currencies go to ClickBuy.
            if (canBuy)
            {
                if (it.currency != "Gem" && it.currency != "Coin" && it.currency != "Cash")
                {
                    LabelBuy.text = AllTag.ItemPageChange;
                    EventDelegate.Add(btn.onClick, ClickChange);
                }
                else
                {
                    LabelBuy.text = AllTag.ItemButtonBuy;
                    EventDelegate.Add(btn.onClick, ClickBuy);
                }
            }
            else
            {
                BtnBuy.gameObject.SetActive(false);
            }
			
			// Store rows never show the storage count.
			LabelStorage.gameObject.SetActive(false);

		}	
		else if(strgData != null && giftData != null)
		{
			labName.text = giftData.name;

			// The description comes from the article with the gift's id, or falls back to the
			// generic gift message when no article matches.
			BaseArticle ba = BaseArticle.GetBaseArticleById(giftData.id);

			string message = AllTag.MessageGiftDescrip;

			if (ba != null)
			{
				message = ba.descript;
			}

			labDescript.text = "[8E806F]"+message;

			Picture.mainTexture = EnjoyAsset.GetDemoPictureById("MASTERGIFT", giftData.id);

			UILabel LabelCount = EnjoyGameObject.GetComponent<UILabel>(LabelStorage.gameObject, "LabelCount");
			// The count label is placed 15 units right of the storage label's width, so it follows
			// that label's text length.
			LabelCount.transform.localPosition = new Vector2(LabelStorage.width+15, 0);
			
			LabelCount.text = strgData.itemCount.ToString();

			// Gift rows show neither a price nor a button.
			PriceType.gameObject.SetActive(false);

			BtnBuy.gameObject.SetActive(false);

		}		
		else if(strgData != null && artData != null)
		{
			labName.text = artData.name;

			string des = artData.descript;

			if (artData.id == "HelpTicket")
			{
				des = des.Replace("#helptime#", BaseParameters.coolDownMasterHelping.ToString());
				des = des.Replace("#cooktime#", BaseParameters.bakeHelpTime.ToString());
			}

			des = des.Replace("『", "[FF0000]");
			des = des.Replace("』", "[-]");

			labDescript.text = "[8E806F]"+des;

			EnjoyAsset.DestroyTexture(Picture.mainTexture);

			Picture.mainTexture = EnjoyAsset.GetDemoPictureByPath(artData.picture);

			UILabel LabelCount = EnjoyGameObject.GetComponent<UILabel>(LabelStorage.gameObject, "LabelCount");
			LabelCount.transform.localPosition = new Vector2(LabelStorage.width+15, 0);
			
			LabelCount.text = strgData.itemCount.ToString();

			// A use button appears when userTime is all, or when it is room and the loaded scene
			// is Room. In every other case the button is hidden.
			PriceType.gameObject.SetActive(false);
		
			//選擇商品

			if (artData.userTime == "all")
			{
				LabelBuy.text = AllTag.ItemButtonUse;
				EventDelegate.Add(btn.onClick, ClickUse);
			}
			else if(artData.userTime == "room" && Application.loadedLevelName == "Room")
			{
				LabelBuy.text = AllTag.ItemButtonUse;
				EventDelegate.Add(btn.onClick, ClickUse);
			}
			else
			{
				BtnBuy.gameObject.SetActive(false);
			}
		} else {
			// With no usable data, the row's widgets are destroyed and only the frame texture set
			// above remains.
			NGUITools.Destroy(labName.gameObject);
			NGUITools.Destroy(labDescript.gameObject);
			NGUITools.Destroy(Picture.gameObject);
			NGUITools.Destroy(PriceType.gameObject);
			NGUITools.Destroy(BtnBuy.gameObject);
			NGUITools.Destroy(LabelStorage.gameObject);
		}
		
	}

	/// <summary>
	/// A non-empty priceString takes priority over the numeric price.
	/// </summary>
	public void updateInfo(int i,  BaseStoreItem it)
	{
		UILabel labPrice = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelPrice"); 
		
		if (it.priceString != string.Empty)
		{
			labPrice.text = it.priceString;
		}
		else
		{
			labPrice.text = it.price.ToString();
		}
	}

	/// <summary>
	/// Returns InGift when a pending gift message already carries this item, decoFull or dressFull
	/// when storage would overflow, and ok otherwise. Only DRESS and DECORATION are checked. For
	/// example, 48 stored dresses plus quantity 3 against a cap of 50 gives 51 &gt; 50, so the
	/// result is dressFull. Exactly 50 is still allowed.
	/// </summary>
	private string checkBuyType()
	{
		switch(itemDate.type)
		{

		case "DRESS":
		case "DECORATION":
			// A null message list skips the gift check and goes straight to the capacity check.
			if (MessageGift.arryMessages != null)
			{
				for (int i = 0; i < MessageGift.arryMessages.Count; i++)
				{	
					MessageGift msg = (MessageGift)MessageGift.arryMessages[i];
					
					if (msg.itemId == itemDate.id)
					{
						return "InGift";
					}
				}

			}

			int storeCount = 0;

			int quality = 0;

			quality = itemDate.quantity; //購買時以道具為準

			switch(itemDate.type) 
			{
				case "DECORATION":
					storeCount = Storage.GetStorageCountByType(itemDate.type);
					
					if (storeCount + quality > BaseParameters.GetMaxStorageDecoration())
					{
						return "decoFull";
					}
					break;
				case "DRESS":
					storeCount = Storage.GetStorageCountByType(itemDate.type);
					
					if (storeCount + quality > BaseParameters.GetMaxStorageDress())
					{
						return "dressFull";
					}

					break;
			}

			break;
		}

		return "ok";
	}

	/// <summary>
	/// Opens the gift UI only when the second popup button is pressed.
	/// </summary>
	private void entryGift(int sel)
	{
		if(sel == 2 && UiGift.uiGift != null)
		{
			UiGift.uiGift.openGui();
		}
	}
	
	/// <summary>
	/// Handles exchange items, which are paid with a stored item rather than Coin, Gem or Cash. It
	/// gives the same InGift and storage-full popups as ClickBuy before checking the balance.
	/// </summary>
	private void ClickChange()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		
		string buyFlag = checkBuyType();

		if (buyFlag == "InGift")
		{
			if (UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessagePurchaseIngift, AllTag.ButtonOK, AllTag.ButtonCancel, entryGift, false);
			}


			return;
		}
		else if (buyFlag == "dressFull")
		{
			if (UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageDressFull, AllTag.ButtonOK, AllTag.ButtonExtendStrg + ",Green", StoreExtendDress, false);
			}
			return;
		}
		else if (buyFlag == "decoFull")
		{
			if (UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageDecoFull, AllTag.ButtonOK, AllTag.ButtonExtendStrg + ",Green", StoreExtendDeco, false);
			}
			return;
		}

		// The balance is the stored count of the item named by currency and currencyId. A
		// shortfall shows that item's name and the count owned.
		int goldCount = Storage.GetStorageCount(itemDate.currency, itemDate.currencyId);
		if (goldCount < itemDate.price)
		{

			string itemName = BaseParameters.GetCommonItemData(itemDate.currency, itemDate.currencyId).name;

			itemName = AllTag.ItemMsgCannotChange.Replace("#name#", itemName);
			itemName = itemName.Replace("#num#", goldCount.ToString());
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, itemName, AllTag.ButtonOK, null, null, false);
		}
		else
		{
			// The price is passed as currency_currencyId_price so the confirmation popup can show
			// the cost.
			UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.MassageRewardConfirmSubject, AllTag.ItemMsgChangeContent.Replace("#name#", itemDate.name), itemDate.picture, itemDate.currency+"_"+itemDate.currencyId+"_"+itemDate.price, AllTag.ButtonCancel, null, ConfrimedChange);
		}
	}

	/// <summary>
	/// Button 1 confirms. The reward list starts with the negative cost, then adds what is granted,
	/// and the whole list is saved in one Save2DB call.
	/// </summary>
	private void ConfrimedChange(int sel)
	{
		if (sel == 1)
		{
			if(Player.myPlayer == null)
			{
				return;
			}

			bool isGift = false;

			RewardObject rewardObject = new RewardObject();

			// The cost is pushed as a negative add. For example, price 5 gives -5 of the currency
			// item.
			rewardObject.PushRewardItem(itemDate.currency, itemDate.currencyId, 0-itemDate.price, null, "add", false);


			switch(itemDate.type)
			{
			case "PACK":
			// PACK_1 also grants the pack itself as an ART item with the row's quantity. Both PACK
			// and PACK_1 then grant every entry in the pack list.
			case "PACK_1":

				if (itemDate.type == "PACK_1")
				{
					rewardObject.PushRewardItem("ART", itemDate.id, itemDate.quantity, null, "add", false);
				}

				for (int i=0; i<itemDate.arrayPackList.Count; i++)
				{
					BaseStorePack data = (BaseStorePack)itemDate.arrayPackList[i];

					switch (data.itemType)
					{
						//金幣、鑽石不放冰箱
					case "Coin":
					case "Gem":
						// Coin and Gem are pushed as ART rewards whose id is the type name. Other
						// entries keep their own type and id.
						rewardObject.PushRewardItem("ART", data.itemType, data.quantity, null, "add", false);
						break;
						
					default:
						RewardObject.REWARD_SATAUS status = rewardObject.PushRewardItem(data.itemType, data.itemId, data.quantity, null, "add", false);

						// If any pushed reward reports Gift status, the save is flagged as a gift.
						if (status == RewardObject.REWARD_SATAUS.Gift)
						{
							isGift = true;
						}

						break;
					}
				}
				break;

			default:
				switch (itemDate.type)
				{
					//金幣、鑽石不放冰箱
				case "Coin":
				case "Gem":
					rewardObject.PushRewardItem("ART", itemDate.type, itemDate.quantity, null, "add", false);
					break;
					
				default:
					RewardObject.REWARD_SATAUS status = rewardObject.PushRewardItem(itemDate.type, itemDate.id, itemDate.quantity, null, "add", false);

					if (status == RewardObject.REWARD_SATAUS.Gift)
					{
						isGift = true;
					}

					break;
				}
				
				break;
			}

			// The extra fields send productId, the currency id and the price along with the reward
			// list.
			if (rewardObject.arryItems.Count > 0)
			{
				JSONObject para = new JSONObject(JSONObject.Type.OBJECT);
				
				para.AddField("productId", itemDate.productId);
				para.AddField("currency", itemDate.currencyId);
				para.AddField("price", itemDate.price);

				Save2DB.SaveRewardObject("ConfrimedChange", isGift, rewardObject.arryItems, CompletedChange, true, para);
			}
		}
	}

	/// <summary>
	/// Result code 1 means the save succeeded. Any other code does nothing.
	/// </summary>
	private void CompletedChange(int resultCode, string resultScript)
	{
		if(resultCode == 1)
		{
			if (UiPopMsg.uiPopMsg != null)
			{
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);

				UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.SerialNumSuccessSubject, itemDate.name, itemDate.picture, AllTag.ButtonOK, null, null, changeMsgBack);
			}

			UiStore.uiStore.RefreshPage();
			UiStore.uiStore.titleInfo.updateInfo();
		}
	}

	/// <summary>
	/// After the success popup, the gacha view is refreshed only if it exists and has children.
	/// </summary>
	private void changeMsgBack(int sel)
	{
		if (sel == 1)
		{

			//增加無按鈕的Effect
			if (UiGacha.uiGacha != null)
			{
				if (UiGacha.uiGacha.transform.childCount > 0)
				{
					UiGacha.uiGacha.RefrashAfterGacha();
				}
			}
		}
	}

	/// <summary>
	/// Runs the pre-checks, then branches on currency. Coin is compared with gameCoin and Gem with
	/// enjoyCoin. Cash goes straight to the in-app purchase confirmation. Other currencies get no
	/// popup here.
	/// </summary>
	public void ClickBuy()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);

		string buyFlag = checkBuyType();
		
		switch (buyFlag)
		{
		case "InGift":
			if (UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessagePurchaseIngift, AllTag.ButtonOK, AllTag.ButtonCancel, entryGift, false);
			}
			return;
		case "dressFull":
			if (UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageDressFull, AllTag.ButtonOK, AllTag.ButtonExtendStrg + ",Green", StoreExtendDress, false);
			}
			return;
		case "decoFull":
			if (UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageDecoFull, AllTag.ButtonOK, AllTag.ButtonExtendStrg + ",Green", StoreExtendDeco, false);
			}
			return;
		}

		if (itemDate != null && buyFlag == "ok")
		{

			string message = string.Empty;

			switch(itemDate.currency)
			{
			case "Coin":
				
				if (Player.myPlayer.gameCoin >= itemDate.price)
				{
					message = AllTag.ItemMsgBuyContent;
				
					message = message.Replace("#name#", itemDate.name);
					UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, message, itemDate.picture, itemDate.currency+"_"+itemDate.price, AllTag.ButtonCancel, null, ConfrimedBuy);
				}
				else
				{
					if (UiPopMsg.uiPopMsg != null)
					{
						// entryStore reads storePage when the player accepts the prompt to top up.
						storePage = "AddCoin";
						
						EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
						
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStore, true);
					}
				}

				break;

			case "Gem":
				
				if (Player.myPlayer.enjoyCoin >= itemDate.price)
				{
					message = AllTag.ItemMsgBuyContent;
					message = message.Replace("#name#", itemDate.name);
					UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, message, itemDate.picture, itemDate.currency+"_"+itemDate.price, AllTag.ButtonCancel, null, ConfrimedBuy);
				}
				else
				{
					if (UiPopMsg.uiPopMsg != null)
					{
						storePage = "AddGem";
						
						EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
						
						UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStore, true);
					}
				}

				break;

			case "Cash":
				message = AllTag.ItemMsgBuyContent;
				message = message.Replace("#name#", itemDate.name);
				UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, message, itemDate.picture, AllTag.ButtonOK, AllTag.ButtonCancel, null, ConfrimedCashBuy);
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Called by EnjoyIAB when a purchase completes. A non-empty productId replaces itemDate with
	/// the store item of that id before anything else is read.
	/// </summary>
	private void tradeOk(string productId="")
	{
		Debug.Log("productId...."+productId);

		if (productId != string.Empty)
		{
			itemDate = BaseStoreItem.getItemById(productId);
		}

		// Cash purchases credit Gem items straight to enjoyCoin. PACK_1 items spread their pack
		// entries over Gem, Coin and storage.
		if (itemDate.currency == "Cash")
		{
			switch (itemDate.type)
			{
			case "Gem":
				Player.myPlayer.enjoyCoin += itemDate.quantity;
				break;
			case "PACK_1":
				for (int i=0; i<itemDate.arrayPackList.Count; i++)
				{
					BaseStorePack data = (BaseStorePack)itemDate.arrayPackList[i];
					switch (data.itemType)
					{
					case "Gem":
						Player.myPlayer.enjoyCoin += data.quantity;
						break;

					case "Coin":
						Player.myPlayer.gameCoin += data.quantity;
						break;

					default:
						Storage.AddStorage(data.itemType, data.itemId, data.quantity);
						break;
					} 
				}
				break;
			}
		}

		UiLoading.Ending(null, null);


		if (UiPopMsg.uiPopMsg != null)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);

			string tmpMsg = string.Empty;

			// On the mycard platform with a productId, the item's pack entries are credited here,
			// and its description becomes the success message.
			if (productId != string.Empty && Global.platform == "mycard")
			{
				BaseStoreItem it =  BaseStoreItem.getItemById(productId);

				if (it != null)
				{
					for (int i=0; i<it.arrayPackList.Count; i++)
					{
						BaseStorePack data = (BaseStorePack)it.arrayPackList[i];
						switch (data.itemType)
						{
						//金幣、鑽石不放冰箱
						case "Coin":
							Player.myPlayer.gameCoin += data.quantity;
							break;

						case "Gem":
							Player.myPlayer.enjoyCoin += data.quantity;
							break;

						default:
							if (data.itemType == "ART" && data.itemId == "BattleTicket")
							{
								Player.myPlayer.UpdateBattleTicket();
							}

							Storage.AddStorage(data.itemType, data.itemId, data.quantity);
							break;
						} 
					}

					tmpMsg = it.descript;
				}
				else
				{
					tmpMsg = AllTag.MessagePurchaseSuccessContent.Replace("#name#", itemDate.name);
					tmpMsg = tmpMsg.Replace("#num#", itemDate.quantity.ToString());
				}
			}
			else
			{
				tmpMsg = AllTag.MessagePurchaseSuccessContent.Replace("#name#", itemDate.name);
				tmpMsg = tmpMsg.Replace("#num#", itemDate.quantity.ToString());
			}

			if (itemDate.currency == "Cash")
			{
				// A productId with exactly one underscore, such as X_Y, splits into two parts.
				// That product is then stored as one ART item and the page is refreshed.
				string[] arry = itemDate.productId.Split('_');

				if (arry.Length == 2)	//會員月卡
				{
					Storage.AddStorage("ART", itemDate.productId, 1);

					UiStore.uiStore.RefreshPage();
				}
			}

			if(UiMainMenu.uiMenu != null)
			{
				UiMainMenu.uiMenu.UpdatePlayerInfo();
			}

			if (UiStore.uiStore != null)
			{
				UiStore.uiStore.titleInfo.updateInfo();
			}

			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);

			UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.MessagePurchaseSuccessSubject, tmpMsg, itemDate.picture, AllTag.ButtonOK, null, null, null);
		}
	}

	/// <summary>
	/// Button 1 opens the store on the page saved in storePage by ClickBuy.
	/// </summary>
	private void entryStore(int sel)
	{
		if(sel == 1 && UiStore.uiStore != null)
		{
			UiStore.uiStore.OpenGui(storePage);
		}
	}
	
	/// <summary>
	/// Button 2 is the extend-storage button built with the Green style in the full-storage popup.
	/// It opens the store on the dress storage page.
	/// </summary>
	private void StoreExtendDress(int sel)
	{
		if (UiStore.uiStore != null)
		{
			if(sel == 2)
			{
				UiStore.uiStore.OpenGui("StoreItem", null, null, "StorageDress");
			}
		}
	}
	
	/// <summary>
	/// Same as StoreExtendDress, but opens the decoration storage page.
	/// </summary>
	private void StoreExtendDeco(int sel)
	{
		if (UiStore.uiStore != null)
		{
			if(sel == 2)
			{
				UiStore.uiStore.OpenGui("StoreItem", null, null, "StorageDecoration");
			}
		}
	}

	/// <summary>
	/// Runs when the player cancels the in-app purchase, and only closes the loading overlay.
	/// </summary>
	private void tradeCancel()
	{
		//取消購買
		
		UiLoading.Ending();
	}

	/// <summary>
	/// Closes the loading overlay, then reports the failed purchase.
	/// </summary>
	private void tradeFail()
	{
		UiLoading.Ending(null, null);
		
		if (UiPopMsg.uiPopMsg != null)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
			
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, AllTag.MessagePurchaseFail, AllTag.ButtonOK, null, null, false);
			
		}
	}
	
	/// <summary>
	/// Button 1 shows the loading overlay and queries the inventory. The purchase continues in
	/// restoreBackBuy once the query calls back.
	/// </summary>
	private void ConfrimedCashBuy(int sel)
	{
		if (sel == 1)
		{
			//進入預付費購買流程

			UiLoading.Beginning("alpha", null);
			UiLoading.Beginning("alpha", null);

			if (EnjoyIAB.myIAB != null)
			{
				EnjoyIAB.myIAB.queryInventory(restoreBackBuy);
			}
		}
	}

	/// <summary>
	/// Works out which ids to send to the store. An id with an underscore, such as P_EVT, sends P
	/// as payId and the full id as productId. An id without one sends the item's productId and an
	/// empty productId.
	/// </summary>
	private void restoreBackBuy()
	{
		//切割產品代號

		string[] arry = itemDate.id.Split('_');

		string payId = string.Empty;
		string productId = string.Empty;

		if (arry.Length > 1)	//活動商品
		{
			payId = arry[0];
			productId = itemDate.id;
		}
		else
		{
			payId = itemDate.productId;
		}

		if (EnjoyIAB.myIAB != null)
		{
			// The result callbacks are attached before purchaseProduct, so the outcome returns to
			// this row's handlers.
			EnjoyIAB.myIAB.funOk = this.tradeOk;
			EnjoyIAB.myIAB.funCancel = this.tradeCancel;
			EnjoyIAB.myIAB.funTradeFail = this.tradeFail;

			EnjoyIAB.myIAB.purchaseProduct(payId, productId);
		}
	}
	
	/// <summary>
	/// The purchase is applied to the local player first through CaculateBuyResult, then saved
	/// together with the oven slot index.
	/// </summary>
	private void ConfrimedBuy(int sel)
	{
		if (sel == 1)
		{
			CaculateBuyResult(itemDate, ovenIndex);

			Save2DB.SaveStore(UiStore.fromWhere, "tradeOk", ovenIndex, CompletedBuy, itemDate);
		}
	}
	
	/// <summary>
	/// On success there are three outcomes. A usable article (AP or Love prefix, or HelpTicket
	/// while the room UI exists) offers to use it right away. Special_Idea in the Room, MainRoom or
	/// Town scene plays a point effect and closes the store. Anything else shows a plain success
	/// popup and refreshes the store.
	/// </summary>
	private void CompletedBuy(int resultCode, string resultScript)
	{
		if (resultCode == 1)
		{
			BaseArticle getEpisode = null;	//獲得的小節(單獨做)
			
			string cookTmp = string.Empty;

			// IndexOf returning 0 means the id starts with that prefix.
			if (itemDate.id.IndexOf("AP") == 0 
				|| itemDate.id.IndexOf("Love") == 0 
				|| itemDate.id == "HelpTicket")
			{
				getEpisode = BaseArticle.GetBaseArticleById(itemDate.id);
				
				if (UiRoom.uiRoom == null && itemDate.id == "HelpTicket")
				{
					getEpisode = null;
				}
			}

			int nowVal = 0;
			string getPointStr = null;

			if (itemDate.id == "Special_Idea")
			{
				getPointStr = "idea";
				
				// CaculateBuyResult has already run, so this count already includes the items just
				// bought.
				nowVal = Storage.GetStorageCount(itemDate.type, itemDate.id);
			}
			
			if (getPointStr != null)
			{
				// Outside these three scenes, the point effect is dropped and the plain success
				// path is used instead.
				if (Application.loadedLevelName != "Room" 
				    && Application.loadedLevelName != "MainRoom"
				    && Application.loadedLevelName != "Town")
				{
					getPointStr = null;
				}
			}


			if (getEpisode != null)
			{
				if (UiStore.uiStore != null)
				{
					UiStore.uiStore.titleInfo.updateInfo();
				}
				
				string subject = AllTag.ItemMsgUseSubject.Replace("#name#", getEpisode.name);
				cookTmp = AllTag.ItemMsgUseContent.Replace("#descript#", getEpisode.descript);				

				if (getEpisode.id == "HelpTicket")
				{
					cookTmp = cookTmp.Replace("#helptime#", BaseParameters.coolDownMasterHelping.ToString());
					cookTmp = cookTmp.Replace("#cooktime#", BaseParameters.bakeHelpTime.ToString());
				}
				
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
				
				UiPopMsg.uiPopMsg.PopBuyAsk(subject, cookTmp, getEpisode.picture, AllTag.ButtonOK, AllTag.ButtonCancel, null, msgConfrimedUse);
			}
			else if (getPointStr != null)
			{
				if (UiRoom.uiRoom != null)
				{
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_Level_Meter", 1);

					UiRoom.uiRoom.GotoLevelUpPos("reward");
					UiRoom.uiRoom.AddMyRoleEffect(getPointStr, nowVal);



					UiStore.uiStore.ClickClose();
				}
				else if (UiMainRoom.uiMainRoom != null)
				{
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_Level_Meter", 1);

					UiMainRoom.uiMainRoom.GotoLevelUpPos();
					UiMainRoom.uiMainRoom.AddMyRoleEffect(getPointStr, nowVal);

					UiStore.uiStore.ClickClose();
				}
				else if (UiTown.uiTown != null)
				{
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_Level_Meter", 1);

					UiTown.uiTown.GotoLevelUpPos();
					UiTown.uiTown.AddMyRoleEffect(getPointStr, nowVal, false);

					UiStore.uiStore.ClickClose();
				}

			}
			else
			{
				if (UiPopMsg.uiPopMsg != null)
				{
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
					
					UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.MessagePurchaseSuccessSubject, itemDate.name, itemDate.picture, AllTag.ButtonOK, null, null, null);
				}

				UiStore.uiStore.RefreshPage();
				UiStore.uiStore.titleInfo.updateInfo();
			}
			
		}
	}
	
	/// <summary>
	/// Button 1 uses one item (count -1). A row opened from storage uses its storage entry,
	/// otherwise the store item, and useBake runs afterwards.
	/// </summary>
	private void msgConfrimedUse(int sel)
	{
		if (sel == 1)
		{
			if (strgData != null)
			{
				BaseParameters.ConfrimedUse(strgData.itemType, strgData.itemId, -1, useBake);
			}
			else
			{
				BaseParameters.ConfrimedUse(itemDate.type, itemDate.id, -1, useBake);
			}
		}
	}

	/// <summary>
	/// Closes the store first, then applies the item's effect. A Love id carries its amount in the
	/// suffix, so Love5 adds 5.
	/// </summary>
	private void useBake()
	{
		ExitStore();

		if (strgData != null)
		{
			if (strgData.itemId == "HelpTicket")
			{
				if (UiRoom.uiRoom != null)
				{
					UiRoom.uiRoom.StartMasterHelp();
				}
			}
			else if (strgData.itemId.StartsWith("Love"))
			{
				if (UiRoom.uiRoom != null)
				{
					int addVal = int.Parse(strgData.itemId.Substring("Love".Length));

					UiRoom.isPauseEventCheck = true;
					UiRoom.uiRoom.AddRoleEffect("Love", addVal);
					UiRoom.uiRoom.UpdateRoleEffectAffterReward();
				}
			}
		}
		else
		{
			if (itemDate.id.IndexOf("AP") == 0)
			{
				if (UiRecipeList.uiRecipeList != null)
				{
					UiRecipeList.uiRecipeList.updateAfterUse(1);
				}
			}
			else if ( itemDate.id == "HelpTicket")
			{
				if (UiRoom.uiRoom != null)
				{
					UiRoom.uiRoom.StartMasterHelp();
				}
			}
			else if (itemDate.id.StartsWith("Love"))
			{
				if (UiRoom.uiRoom != null)
				{
				int addVal = int.Parse(itemDate.id.Substring("Love".Length));
				
				UiRoom.isPauseEventCheck = true;
				UiRoom.uiRoom.AddRoleEffect("Love", addVal);
				UiRoom.uiRoom.UpdateRoleEffectAffterReward();
				}
			}
		}
	}
	
	/// <summary>
	/// Collects coin and gem changes into two deltas and applies them once at the end. For example,
	/// currency Coin with price 100 and type Gem with quantity 10 gives goldVal -100 and gemVal
	/// +10. Cash deducts nothing here.
	/// </summary>
	public static void CaculateBuyResult(BaseStoreItem itemDate, int ovenIndex = 0)
	{

		//如果是結帳需要扣除相對的資料
		
		int goldVal = 0;
		int gemVal = 0;

		switch (itemDate.currency)
		{
		case "Coin":
			goldVal = goldVal - itemDate.price;
			break;
			
		case "Gem":
			gemVal = gemVal - itemDate.price;
			break;
		case "Cash":
			break;
		}

		switch (itemDate.type)
		{

		case "Coin":
			goldVal = goldVal + itemDate.quantity;
			break;
		case "Gem":
			gemVal = gemVal + itemDate.quantity;
			break;
		// An oven with an empty id is added at level 1 in slot ovenIndex. Otherwise the level is
		// the last character of picture, so a picture ending in 3 gives level 3.
		case "OVEN":
			if (itemDate != null)
			{
				if (itemDate.id == string.Empty)
				{
					Oven.addOven(ovenIndex, 1);
				}
				else
				{
					int ovenLevel = int.Parse(itemDate.picture.Substring(itemDate.picture.Length-1));

					Oven.addOven(ovenIndex, ovenLevel);
				}
			}
			
			break;
		case "PACK":
		case "PACK_1":
			if (itemDate.type == "PACK_1")
			{
				Storage.AddStorage("ART", itemDate.id, 1);
			}

			for (int i=0; i<itemDate.arrayPackList.Count; i++)
			{
				BaseStorePack data = (BaseStorePack)itemDate.arrayPackList[i];
				
				// In a pack, only Coin goes into the gold delta. Every other entry type goes
				// through the inner switch.
				switch (data.itemType)
				{
					//金幣、鑽石不放冰箱
				case "Coin":
					goldVal = goldVal + data.quantity;
					break;
					
				default:
					switch (data.itemType)
					{
					case "DECORATION"://Gift Only InGift
					case "DRESS":
						break;
					// An episode is stored, then its album entry is created, or marked obtained if
					// it already exists.
					case "EPISODE":
						Storage.AddStorage(data.itemType, data.itemId, data.quantity);

						//update Album
						Album albumDate = Album.GetAlbumByEventId(data.itemId);

						// A new album entry is created only when the event exists in
						// BaseGacha.arryEvents. It starts with selections 0 and status 1.
						if (albumDate == null)
						{
							BaseEvent baseEvent = BaseEvent.GetEventById(data.itemId, BaseGacha.arryEvents);
							
							if (baseEvent != null)
							{
								albumDate = new Album();
								
								albumDate.storyId = baseEvent.storyId;
								albumDate.eventId = data.itemId;
								albumDate.selections = 0;
								albumDate.status = 1;

								Album.arryAlbums.Add(albumDate);
							}
						}
						else
						{
							//已取得了
							if (albumDate.status <= 0)
							{
								albumDate.status = 1;
							}
						}
						break;
					default:

						if (data.itemType == "ART" && data.itemId == "BattleTicket")
						{
							Player.myPlayer.UpdateBattleTicket();
						}

						Storage.AddStorage(data.itemType, data.itemId, data.quantity);
						
						break;
					}
					break;
				} 
			}
			break;
			
		// Dress and decoration purchases add nothing to storage here.
		case "DECORATION": //Gift Only InGift
		case "DRESS":
			break;
		default:

			if (itemDate.type == "ART" && itemDate.id == "BattleTicket")
			{
				Player.myPlayer.UpdateBattleTicket();
			}
			
			Storage.AddStorage(itemDate.type, itemDate.id, itemDate.quantity);
			
			break;
		}
		
		// Both deltas are applied after all branches, so a single purchase changes each balance
		// once.
		Player.myPlayer.gameCoin = Player.myPlayer.gameCoin + goldVal;
		Player.myPlayer.enjoyCoin = Player.myPlayer.enjoyCoin + gemVal;

	}

	/// <summary>
	/// Closes the store, then refreshes the player info, mission progress, mission icons and the
	/// achievement count, each where its UI exists.
	/// </summary>
	private void ExitStore()
	{
		if (UiMainMenu.uiMenu != null)
		{
			UiMainMenu.uiMenu.UpdatePlayerInfo();
		}
		
		if (UiStore.uiStore != null)
		{
			UiStore.uiStore.ClickClose();
		}

		// 刷新成就列表
		BaseMission.UpdateStatusProgress(false);
		
		if (UiMissionIcons.uiMissionIcons != null)
		{
			UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
		}
		
		if (UiQuickLaunch.uiQuickLaunch != null)
		{
			UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
		}
	}

	/// <summary>
	/// Only rows built from an article respond. The confirmation leads to msgConfrimedUse.
	/// </summary>
	private void ClickUse()
	{
		if (artData != null)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);

			string subject = AllTag.ItemMsgUseSubject.Replace("#name#", artData.name);
			string cookTmp = AllTag.ItemMsgUseContent.Replace("#descript#", artData.descript);

			if (artData.id == "HelpTicket")
			{
				cookTmp = cookTmp.Replace("#helptime#", BaseParameters.coolDownMasterHelping.ToString());
				cookTmp = cookTmp.Replace("#cooktime#", BaseParameters.bakeHelpTime.ToString());
			}
			UiPopMsg.uiPopMsg.PopBuyAsk(subject, cookTmp, artData.picture, AllTag.ButtonOK, AllTag.ButtonCancel, null, msgConfrimedUse);
		}
	}

	/// <summary>
	/// Reacts only on an oven row whose slot matches ovenNum. At level 0, the next slot number as
	/// text must equal the item id, so ovenNum 2 matches id 3. At higher levels, an item with an
	/// empty id matches when level equals its quantity.
	/// </summary>
	public void CheckPopBuyAsk(int ovenNum, int level)
	{
		//檢查是否是打開第一格的冰箱
		
		if (itemDate != null && itemDate.type == "OVEN")
		{
			if (ovenNum == ovenIndex)
			{
				if (level == 0)
				{
					ovenNum = ovenNum + 1;
					
					if (ovenNum.ToString() == itemDate.id)
					{
						//check	有的話 彈跳
						
						ClickBuy();
					}
				}
				else
				{
					if (itemDate.id == string.Empty)
					{
						//check	有的話 彈跳
						
						if (level == itemDate.quantity)
						{
							ClickBuy();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Releases the picture texture and any ART currency icon when the row is destroyed.
	/// </summary>
	private void OnDestroy()
	{

		if (Picture != null)
		{
			EnjoyAsset.DestroyTexture(Picture.mainTexture);
		}


		EnjoyAsset.DestroyTexture(demoImg);
	}
}
