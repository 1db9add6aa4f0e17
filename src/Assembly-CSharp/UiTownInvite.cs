/*
 * Shows today's invite count in the town and lets the player buy one refill of it per day. OpenGui
 * positions the panel by screen size, finds the label and the refill button, and draws the current
 * state. A tap goes through checks in this order: invites still left today, refill already used
 * today, a FillInvite item in storage, then a store offer. Each path shows a popup and sets
 * UiRoom.isPauseEventCheck. ConfirmFillInvite spends the item or the currency and saves the
 * refill, and CompleteFillInvite plays an effect and redraws the button.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoBuf;



public class UiTownInvite : MonoBehaviour {
    public static UiTownInvite uiTownInvite;

	public GameObject prefabAddEffect;

	UILabel LabelDailyInvite;

	UIButton BtnFillInvite;
	/// <summary>
	/// Picture texture under the refill button, found on first need in UpdateFillTimes.
	/// </summary>
	UITexture textFillInvite;

	static Dictionary<string, int> rs;
	static Dictionary<string, int> rt;
    void Awake()
    {
        uiTownInvite = this;
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 打開界面
    /// </summary>
	public void OpenGui(){
        Debug.Log("UiTownInviteUiTownInvite=ScreenScale.screenWidth="+ScreenScale.screenWidth);
        // At a width of exactly 640, the second branch also gives -320 + 65 = -255. y sits 353
        // below the top edge, e.g. 215 for a height of 1136.
        if (ScreenScale.screenWidth > 640)
        {
            this.transform.localPosition = new Vector3(-255f, ScreenScale.screenHeight / 2 - 353, 0f);
        }
        else
        {
            this.transform.localPosition = new Vector3(-ScreenScale.screenWidth / 2 + 65, ScreenScale.screenHeight / 2 - 353, 0f);
        }
		LabelDailyInvite = EnjoyGameObject.GetComponent<UILabel> (gameObject, "LabelDailyInvite");
		BtnFillInvite = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnFillInvite");
		if (BtnFillInvite != null) {
			EventDelegate.Add(BtnFillInvite.onClick,ClickFill);
		}
		// Must run after the lookups, because it writes to LabelDailyInvite and looks up the
		// picture under BtnFillInvite.
		UpdateFillTimes();
	}

    /// <summary>
    /// 點五花生增加好友活動人次
    /// </summary>
	void ClickFill(){
		string topMsg = AllTag.ItemMsgUseSubject;
		string cMsg = string.Empty;


		//增加好友時間還沒有過
        int fillTiems = Storage.TodayInviteTimes();
		if( fillTiems > 0) {
			UiRoom.isPauseEventCheck = true;
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.TownNoFillSubject, AllTag.TownNoFillContent, AllTag.ButtonOK, null, ConfirmNoFill, false, false, null);
			return;
		}
		// A positive INVITE/DailyFillInvite count marks today's refill as used and blocks another
		// one.
		int songCount = Storage.GetStorageCount ("INVITE", "DailyFillInvite");
		//如果今天的五花生有使用過
		if (songCount > 0) {
			UiRoom.isPauseEventCheck = true;
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.TownFillSubject, AllTag.TownFillContent, AllTag.ButtonOK, null, ConfirmNoFill, false, false, null);
			return ;
		}

		int storageCount = Storage.GetStorageCount ("ART", "FillInvite");
		// An owned FillInvite item is offered first; the store price matters only when none is
		// held.
		if (storageCount  > 0) {
			UiRoom.isPauseEventCheck = true;
			BaseArticle artobj = BaseArticle.GetBaseArticleById("FillInvite");
			if(artobj != null){
				topMsg = topMsg.Replace("#name#", artobj.name);
			}else{
				// When the article record is missing, an error popup is raised and the title keeps
				// its #name# placeholder.
				UiPopMsg.uiPopMsg.popUiMsg("缺少資料", "BaseArticle要有物品資料FillInvite", AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmFillInvite, false, false, null);
			}
			cMsg = AllTag.TownFillTimesContent.Replace("#num#",BaseParameters.townInviteTimes.ToString());
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
            UiPopMsg.uiPopMsg.popUiMsg(topMsg, cMsg, AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmFillInvite, false, false, null);
		}else{
			// Looks up the store entry for one FillInvite. PopBuyAsk gets "type,id" and
			// "currency_price" strings, e.g. "ART,FillInvite" and "Coin_50".
			BaseStoreItem bsit = BaseStoreItem.getItemByTypeTypeId("ART","FillInvite",1);
			if(bsit != null){
				switch(bsit.currency){
				case "Gem":
					topMsg = topMsg.Replace("#name#", AllTag.ParmaterNameGem);
					break;
				case "Coin":
					topMsg = topMsg.Replace("#name#", AllTag.ParmaterNameCoin);
					break;
				}
				UiRoom.isPauseEventCheck = true;
				cMsg = AllTag.ItemMsgBuyContent.Replace("#name#", bsit.name);
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
				UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, cMsg,bsit.type+","+bsit.id,bsit.currency+"_"+bsit.price,AllTag.ButtonCancel,null,ConfirmFillInvite,0f);
				
			}else{
				UiPopMsg.uiPopMsg.popUiMsg("缺少商品資料", "要有購買FillInvite x 1 的商品", AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmFillInvite, false, false, null);
			}

		}
	}
	
	void ConfirmNoFill(int sel){
		UiRoom.isPauseEventCheck = false;
	}

	void ConfirmFillInvite(int sel){
		// Only sel 1 proceeds; any other value hands control back to the town through
		// CompletedAfterStore.
		if (sel == 1) {
			int storageCount = Storage.GetStorageCount ("ART", "FillInvite");
			// Stock is checked again at confirm time. With an item in hand, one FillInvite is
			// removed and the daily refill count is raised by one in the same save.
			if(storageCount > 0){
				RewardObject arryItems = new RewardObject ();
				arryItems.PushRewardItem ("ART", "FillInvite", -1, null, "add", false);
				arryItems.PushRewardItem ("INVITE", "DailyFillInvite", 1 ,null , "add", false);
				Save2DB.SaveRewardObject ("FillInvite", false,arryItems.arryItems, CompleteFillInvite,true);
			}else{
				BaseStoreItem bsit = BaseStoreItem.getItemByTypeTypeId("ART","FillInvite",1);
				if(bsit != null){
					bool isOkey = false;
					switch(bsit.currency){
					case "Gem":
						// Gem prices are checked against enjoyCoin and Coin prices against
						// gameCoin; a shortfall offers the coin store instead of saving.
						if(Player.myPlayer.enjoyCoin >= bsit.price){
							isOkey = true;
						}else{
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, EntryStoreCoin,true,false,null);
						}
						break;
					case "Coin":
						if(Player.myPlayer.gameCoin >= bsit.price){
							isOkey = true;
						}else{
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, EntryStoreCoin,true,false,null);
						}
						break;
					}
					if(isOkey){
						RewardObject arryItems = new RewardObject ();
						// The price is pushed as a negative VAR amount, e.g. a price of 50 Coin
						// pushes -50 to Coin, together with the refill mark.
						arryItems.PushRewardItem ("VAR", bsit.currency, -bsit.price, null, "add", false);
						arryItems.PushRewardItem ("INVITE", "DailyFillInvite", 1 ,null , "add", false);
						Save2DB.SaveRewardObject ("FillInvite", false, arryItems.arryItems, CompleteFillInvite,true);
					}
				}
				
				
			}
		}else{
            if (UiTown.uiTown != null)
            {
                UiTown.uiTown.CompletedAfterStore();
            }
		}
	}

    /// <summary>
    /// 完成購買五花生
    /// </summary>
    /// <param name="resultCode"></param>
    /// <param name="descript"></param>
	void CompleteFillInvite(int resultCode, string descript){
		// Only result code 1 plays the effect and refreshes; any other code leaves the screen
		// unchanged.
		if (resultCode == 1) {
			NGUITools.AddChild(BtnFillInvite.gameObject,prefabAddEffect);
			// The add effect plays as a child of the button while the picture is hidden and then
			// bounces back to full alpha over 0.3 s after a 0.4 s delay.
			textFillInvite.alpha = 0f;
			TweenAlpha	ta = TweenAlpha.Begin(textFillInvite.gameObject,0.3f,1f);
			ta.method = UITweener.Method.BounceOut;
			ta.delay = 0.4f;
			ta.from = 0f;
			EventDelegate.Add(ta.onFinished,CompletedAddEffect);
			
			if(UiMainMenu.uiMenu != null){
				UiMainMenu.uiMenu.UpdatePlayerInfo();
			}
            if (UiTown.uiTown != null)
            {
                UiTown.uiTown.CompletedAfterStore();
            }
		}

	}
	
	void CompletedAddEffect(){
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_Add_03", 1, null, true, 0f);
		// The picture is redrawn only when its fade-in ends, so the new state appears together
		// with the sound.
		UpdateFillTimes();
	}

	void UpdateFillTimes(){
        int fillTiems = Storage.TodayInviteTimes();
		LabelDailyInvite.text = AllTag.TownDailyInviteTimes.Replace ("#num#",fillTiems.ToString());
		if (BtnFillInvite != null) {
			if(textFillInvite == null){
				textFillInvite = EnjoyGameObject.GetComponent<UITexture>(BtnFillInvite.gameObject,"Picture");
			}
			if(textFillInvite != null){
				// Invite01 is shown while invites remain or after the refill is used; Invite02 is
				// shown only when a refill is available.
				if(fillTiems > 0){
					textFillInvite.mainTexture = Resources.Load<Texture2D>("Item/Invite01");
				}else{
					int songCount = Storage.GetStorageCount ("INVITE", "DailyFillInvite");
					//如果今天的五花生有使用過
					if (songCount > 0) {
						textFillInvite.mainTexture = Resources.Load<Texture2D>("Item/Invite01");
					}else{
						textFillInvite.mainTexture = Resources.Load<Texture2D>("Item/Invite02");
					}
				}
			}
			
		}
	}

	void EntryStoreCoin (int sel){
		if (sel == 1) {
			if(UiStore.uiStore != null){
				UiStore.uiStore.OpenGui("AddCoin", Player.myPlayer.arryMasters,updateAfterStore,string.Empty);
			}
		}else{
            if (UiTown.uiTown != null)
            {
                UiTown.uiTown.CompletedAfterStore();
            }
		}
	}
	/// <summary>
	/// Callback from the coin store: closes the store and refreshes the main menu's player info.
	/// </summary>
	public void updateAfterStore(){
		if(UiStore.uiStore != null){
			UiStore.uiStore.ClickClose();
		}
		if(UiMainMenu.uiMenu != null){
			UiMainMenu.uiMenu.UpdatePlayerInfo();
		}
	}


}
