/*
 * Shows a seven-day login gift panel and grants the current day's reward. openGui builds one tile
 * per day and picks each tile's state from the "ART" storage counters "NewhandGiftDay1" to
 * "NewhandGiftDay7". Today's unclaimed tile plays a stamp animation, and the end of its fade calls
 * completeReward, which saves the rewards in one batch. When all seven counters are set,
 * completeReward also shows the chain reward panel. A missed day can be bought back through
 * clickReLogin, then reloginAsk, which reuses the same animation and save path. rewardIndex,
 * isRelogin and clickReloginObj carry state between these callbacks.
 */
using UnityEngine;
using System.Collections;

public class UiNewhandGift : MonoBehaviour {

	/// <summary>
	/// Static handle to the latest instance, set in Start.
	/// </summary>
	public static UiNewhandGift uiNewhandGift;
	public GameObject prefabUiGift;
	public GameObject prefabUiList;
	public GameObject prefabStamp;
	public GameObject prefabReward;
	public GameObject particalConfetti;	
	private GameObject objGift,objReward;
	/// <summary>
	/// Set by reloginAsk and read by completeReward to decide whether the relogin gem price is
	/// deducted.
	/// </summary>
	private bool isRelogin;			//是否有扣費再次登入
	private UIButton btnOK;		//獎勵頁面按確定
	/// <summary>
	/// Zero-based day whose reward completeReward grants. openGui sets it from the login span, and
	/// clickReLogin replaces it with the day that was bought back.
	/// </summary>
	private int rewardIndex;		//再次登入使用
	
	private ArrayList arryGiftItems;
	private GameObject clickReloginObj;		//再次登入物件紀錄
	private string[] daySubject = new string[]{"第1天","第2天","第3天","第4天","第5天","第6天","第7天"};

//--	unity 內建 event ------------------------------------------------
	private void Start () {
		// The gift table is loaded from XML only once, the first time any instance starts while
		// the static list is still null.
		uiNewhandGift = this;

		if (BaseNewhandGift.arryNewhandGift == null) {
			BaseNewhandGift.LoadXml("dao/BaseNewhandGift");		// <<
		}
	}

	//--	public	----------------------------------
	public void openGui(System.TimeSpan timeSpan){
		// Returns without doing anything while a panel is already open. clickClose clears objGift
		// so the panel can be built again.
		if (objGift == null) {
			isRelogin = false;
			rewardIndex = timeSpan.Days;		//取得今日的獎勵面板, 也就是之前已登入N日的獎勵

			// This checks whether today's day counter (Days + 1) has already been stored, meaning
			// today's reward was claimed before.
			int count = Storage.GetStorageCount("ART","NewhandGiftDay"+(timeSpan.Days+1));
			bool isCurrentGet = false;			//- openGui - 是否有領取今日的道具
			if (count>0) {		//--今日已領取過, 則顯示昨日獎勵(7日無限循環獎勵)
				isCurrentGet = true;
			}
			
			objGift = NGUITools.AddChild(gameObject,prefabUiGift);
			UILabel labelGiftSubject = EnjoyGameObject.GetComponent <UILabel>(objGift,"LabelSubject");
			labelGiftSubject.text = AllTag.MsgLoginReward;
			UILabel labelGiftContent = EnjoyGameObject.GetComponent <UILabel>(objGift,"LabelContent");
			
			UIButton btnClose = EnjoyGameObject.GetComponent <UIButton>(objGift,"BtnClose");
			EventDelegate.Add(btnClose.onClick, clickClose);
			EnjoyEscape.addEscapeEvent(clickClose);
			UIButton btnBack = EnjoyGameObject.GetComponent <UIButton>(objGift,"BtnOk");
			// In the home scene the back button is hidden and no handler is added, so only
			// BtnClose and the escape event close the panel there.
			if(Application.loadedLevelName == "PlayerHome" ){			//家的新手紅利沒有返回
				btnBack.gameObject.SetActive(false);
			}else{
				EnjoyGameObject.GetComponent<UILabel>(btnBack.gameObject,"LabelInfo").text = AllTag.ButtonGoUiGift;
				EventDelegate.Add(btnBack.onClick, clickClose);
			}
			
			BaseNewhandGift baseNewhandGift = BaseNewhandGift.getInfoByID("NewhandChainGift");
			UITexture demoTexture= EnjoyGameObject.GetComponent <UITexture>(objGift,"TextureGiftDemo");
			demoTexture.mainTexture = EnjoyAsset.GetDemoPictureById(baseNewhandGift.rewardType,baseNewhandGift.rewardId);
			UILabel labelTitle = EnjoyGameObject.GetComponent <UILabel>(objGift,"LabelTitle");
			
			// The deadline shown in the message is the player's creation time plus seven days,
			// formatted as month and day.
			System.DateTime creatdate = (System.DateTime)Player.myPlayer.createTime+new System.TimeSpan(7, 0, 0, 0);
			string strMsgInfo = AllTag.GiftLoginChainMsg.Replace("#date#",creatdate.ToString("MM月dd日"));
			strMsgInfo = strMsgInfo.Replace("#name#",getGiftName(baseNewhandGift.rewardType,baseNewhandGift.rewardId));
			
			int completedDays = 0;
			arryGiftItems = new ArrayList();
			for(int i=0;i<7;i++){
				string tid = "NewhandGiftDay"+(i+1);
				baseNewhandGift = BaseNewhandGift.getInfoByID(tid);
				
				GameObject obj = NGUITools.AddChild(objGift, prefabUiList);
				obj.name = tid;
				arryGiftItems.Add(obj);

				// Example: with Days = 2 and today unclaimed, tile 2 becomes "effect", tiles 0 and
				// 1 become "rewarded" or "absent" from storage, and tiles 3 to 6 become "future".
				// If today was already claimed, tile 2 takes the else branch and is shown from
				// storage instead.
				if(rewardIndex == i && !isCurrentGet){		//現在的獎勵, 如果現在的獎勵已領取則跳至else
					if(baseNewhandGift.rewardCount>1){
						labelTitle.text = AllTag.MsgNewhandTitle.Replace("#name#",getGiftName(baseNewhandGift.rewardType,baseNewhandGift.rewardId))
										+"x"+baseNewhandGift.rewardCount;
					}else{
						labelTitle.text = AllTag.MsgNewhandTitle.Replace("#name#",getGiftName(baseNewhandGift.rewardType,baseNewhandGift.rewardId));
					}
					setListState("effect",obj);
					completedDays ++;
				}else{
					// Both branches still write the title for today's tile, so the title names
					// today's gift whether or not it was claimed.
					if(i <= rewardIndex){
						if(rewardIndex == i){
							if(baseNewhandGift.rewardCount>1){
								labelTitle.text = AllTag.MsgNewhandTitle.Replace("#name#",getGiftName(baseNewhandGift.rewardType,baseNewhandGift.rewardId))
												+"x"+baseNewhandGift.rewardCount;
							}else{
								labelTitle.text = AllTag.MsgNewhandTitle.Replace("#name#",getGiftName(baseNewhandGift.rewardType,baseNewhandGift.rewardId));
							}
						}
						
						count = Storage.GetStorageCount("ART",tid);
						if(count > 0){
							completedDays ++;
							setListState("rewarded",obj);
						}else{
							setListState("absent",obj);
						}
					}else{
						setListState("future",obj);
					}
				}
				
				// The tile's picture and count label are filled in for every state. A count label
				// appears only when the reward count is above 1.
				UITexture demoTexture2 = EnjoyGameObject.GetComponent <UITexture>(obj,"TextureDemo");
				demoTexture2.mainTexture = EnjoyAsset.GetDemoPictureById(baseNewhandGift.rewardType,baseNewhandGift.rewardId);
				UILabel labelCount = EnjoyGameObject.GetComponent <UILabel>(obj,"LabelCount");
				labelCount.text = string.Empty;
				if(baseNewhandGift.rewardCount>1){
					labelCount.text = "x"+baseNewhandGift.rewardCount;
				}
				
				// The tiles are laid out in two rows. For i 0 to 3 the x values are -205, -65, 75
				// and 215 at y 200. For i 4 to 6 the x values are -130, 10 and 150 at y 42.
				int wRepeat = -205+(140*i);
				int sRepeat = 200;
				if(i>3){
					wRepeat = -130+(140*(i-4));
					sRepeat = 42;
				}
				
				obj.transform.localPosition = new Vector2(wRepeat,sRepeat);
				
				EnjoySubject subject = EnjoyGameObject.GetComponent <EnjoySubject>(obj,"EnjoySubject");
				if(subject != null){
					subject.OpenGui(daySubject[i]);
				}
			}
			
			// completedDays counts the animated tile plus the stored days up to today. Example:
			// today is day 3 and unclaimed, day 1 is stored and day 2 is not, so 2 days count and
			// "#num#" becomes 5.
			strMsgInfo = strMsgInfo.Replace("#num#",(7-completedDays).ToString());
			labelGiftContent.text = strMsgInfo;
		}
	}
	
	/// <summary>
	/// Sets a tile's look from a state string. Any string other than the four listed leaves the
	/// tile unchanged.
	/// </summary>
	private void setListState(string type,GameObject obj){
		//TextureReloginMask 此遮罩直接接收按扭的事件, 所以先將條件為按扭事件的物件顯示色澤, 再依條件覆蓋按扭事件
		UITexture reloginMask = EnjoyGameObject.GetComponent <UITexture>(obj,"TextureReloginMask");
		UIButton btnRelogin = EnjoyGameObject.GetComponent <UIButton>(obj,"btnRelogin");
		
		GameObject objStamp = null;
		switch(type){
		// The fade's onFinished calls completeReward, so the reward is saved only when this
		// animation ends. reloginAsk also uses this case.
		case "effect":
			NGUITools.Destroy(btnRelogin.gameObject);
			
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Cake_appear",1,null,true,0f);
			
			reloginMask.depth = 3;
			reloginMask.color = new Color(1f,0.65f,0.72f,1f);
			objStamp = NGUITools.AddChild(obj, prefabStamp);
			objStamp.transform.localScale = new Vector2(0,0);
			// The stamp bounces from scale 3 down to 1.5 over 0.8 s after a 0.3 s delay. It ends
			// at the same scale the "rewarded" stamp starts with.
			TweenScale twScale = TweenScale.Begin(objStamp,0.8f, new Vector2(1.5f, 1.5f));
			twScale.method = UITweener.Method.BounceIn;
			twScale.from = new Vector2(3f,3f);
			twScale.delay = 0.3f;
			
			TweenAlpha twAlpha = TweenAlpha.Begin(reloginMask.gameObject,0.3f,1f);
			twAlpha.delay = 0.5f;
			twAlpha.from = 0.3f;
			EventDelegate.Add(twAlpha.onFinished, completeReward);
			break;
		case "absent":
			reloginMask.depth = 4;
			reloginMask.color = new Color(0.2f,0.2f,0.2f,0.2f);
			reloginMask.alpha = 0.4f;
			// A missed day keeps its button, now labelled for relogin and wired to clickReLogin.
			EnjoyGameObject.GetComponent <UILabel>(btnRelogin.gameObject,"LabelInfo").text = AllTag.ButtonGiftReLogin;
			EventDelegate.Add(btnRelogin.onClick, clickReLogin);
			break;
		case "rewarded":
			NGUITools.Destroy(btnRelogin.gameObject);
			
			reloginMask.depth = 3;
			reloginMask.color = new Color(1f,0.65f,0.72f,1f);
			objStamp = NGUITools.AddChild(obj, prefabStamp);
			objStamp.transform.localScale = new Vector2(1.5f, 1.5f);
			break;
		case "future":
			// Future days lose both the mask and the button, so they show the item and cannot be
			// clicked.
			NGUITools.Destroy(reloginMask.gameObject);
			NGUITools.Destroy(btnRelogin.gameObject);
			break;
		}
	}
	
	/// <summary>
	/// Builds one RewardObject with these items: the day's ART counter, the day's item, the gem
	/// charge when isRelogin is set, and the chain counter and item when all days are done. It then
	/// saves them in a single Save2DB call.
	/// </summary>
	private void completeReward(){
		string tid = "NewhandGiftDay"+ (rewardIndex+1);
		BaseNewhandGift baseNewhandGift = BaseNewhandGift.getInfoByID(tid);
		
		RewardObject rewardObject = new RewardObject();
		rewardObject.PushRewardItem("ART",tid,1,null,"add",false);
		rewardObject.PushRewardItem(baseNewhandGift.rewardType,baseNewhandGift.rewardId,baseNewhandGift.rewardCount
                                    ,AllTag.MsgLoginDayReward.Replace("#num#",daySubject[rewardIndex]),"Gift",false);
		
		string msg = AllTag.RecipeThirdStarMessage.Replace("#name#",getGiftName(baseNewhandGift.rewardType,baseNewhandGift.rewardId));
		if(baseNewhandGift.rewardCount>1){
			msg = msg+"x"+baseNewhandGift.rewardCount;
		}
		
		if(UiPopMsg.uiPopMsg != null){
			UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.MsgLoginReward,msg,baseNewhandGift.rewardType+","+baseNewhandGift.rewardId
                                        ,AllTag.ButtonOK,null,null,null,0f);
		}
			
		if(isRelogin){		//再次登入者 ~ 扣費
			rewardObject.PushRewardItem("VAR","Gem",-BaseParameters.reloginPrice,null,"add",false);
		}
		
		//--新手連續登入獎勵
		if(checkRewardState()){
			baseNewhandGift = BaseNewhandGift.getInfoByID("NewhandChainGift");
			
			showBigReward();
			
			rewardObject.PushRewardItem("ART","NewhandChainGift",1,null,"add",false);
			rewardObject.PushRewardItem(baseNewhandGift.rewardType,baseNewhandGift.rewardId,baseNewhandGift.rewardCount
                                        ,AllTag.MsgLoginReward,"Gift",false);
		}
		
		Save2DB.SaveRewardObject("NewhandLoginGift", true, rewardObject.arryItems, null, false, null);

	}	
	
	/// <summary>
	/// Opens the chain reward panel over the gift panel. Its OK button stays hidden until
	/// addCloseEven runs.
	/// </summary>
	private void showBigReward(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Save_button_changed_clothes",1,null,true,0f);
		
		objReward = NGUITools.AddChild(objGift,prefabReward);
		UITexture demoTexture= EnjoyGameObject.GetComponent <UITexture>(objReward,"Subject");//點擊認領獎勵UI
		if (Global.Language==SystemLanguage.Japanese){
			demoTexture.mainTexture = Resources.Load("Ui/Gacha/UI_Gacha_rebon_JP") as Texture2D;
		}else{
			demoTexture.mainTexture = Resources.Load("Ui/Gacha/UI_Gacha_rebon") as Texture2D;
		}
		
		btnOK = EnjoyGameObject.GetComponent <UIButton>(objReward,"btnOK");		//獎勵頁面按確定
		UILabel labelBtnOK = EnjoyGameObject.GetComponent <UILabel>(btnOK.gameObject,"LabelInfo");
		UILabel labelInfo = EnjoyGameObject.GetComponent <UILabel>(objReward,"LabelResultInfo");
		labelBtnOK.text = AllTag.ButtonOK;
		btnOK.gameObject.SetActive(false);
		
		BaseNewhandGift baseNewhandGift = BaseNewhandGift.getInfoByID("NewhandChainGift");
		if(baseNewhandGift != null){
			string info = getGiftName(baseNewhandGift.rewardType,baseNewhandGift.rewardId);
			if(baseNewhandGift.rewardCount>1){
				info += " x "+baseNewhandGift.rewardCount;
			}
			labelInfo.text = info;
		}
		
		
		GameObject obj = NGUITools.AddChild(gameObject,particalConfetti);
		obj.transform.localPosition = new Vector2(-120,450);
		
		UITexture demoTexture2= EnjoyGameObject.GetComponent <UITexture>(objReward,"ReultDemo");
		demoTexture2.mainTexture = EnjoyAsset.GetDemoPictureById(baseNewhandGift.rewardType,baseNewhandGift.rewardId);
		
		// addCloseEven cancels itself on its first call, so the repeating invoke runs only once,
		// 1.2 s after the panel opens.
		InvokeRepeating("addCloseEven",1.2f, 1.2f);
	}
	
	private void addCloseEven(){
		CancelInvoke("addCloseEven");			//- addCloseEven -
		
		btnOK.gameObject.SetActive(true);
		TweenAlpha.Begin(btnOK.gameObject, 0.5f,1f);
		EventDelegate.Add(btnOK.onClick, clickRemoveRewardUI);
	}
	
	private void clickRemoveRewardUI(){		//移除獎勵頁面
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button",1,null,true,0f);
		
		if(objReward != null){
			UITexture demoTexture= EnjoyGameObject.GetComponent <UITexture>(objReward,"ReultDemo");
			if(demoTexture != null){
				EnjoyAsset.DestroyTexture(demoTexture.mainTexture);
			}
			NGUITools.Destroy(objReward);
		}
	}

	
	/// <summary>
	/// The loop returns false at the first day whose counter is zero, so true means all seven
	/// counters are above zero.
	/// </summary>
	private bool checkRewardState(){//-- 檢查是否完成所有一次性獎勵, 傳回true則顯示連續獎勵
		for(int i=0;i<7;i++){
			int count = Storage.GetStorageCount("ART","NewhandGiftDay"+(i+1));
			if(count == 0){
				return false;
			}
		}
		
		return true;
	}
	
	private void clickReLogin(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button",1,null,true,0f);
		// The button's parent is the tile, whose name was set to the day id in openGui, so that
		// name finds the day's table row.
		GameObject obj = UIButton.current.transform.parent.gameObject;
		clickReloginObj = obj;
		
		if(UiPopMsg.uiPopMsg != null){
			BaseNewhandGift baseObj = BaseNewhandGift.getInfoByID(obj.name);
			// Redirects completeReward to the missed day instead of today.
			rewardIndex = baseObj.loginDay -1;
			string args = baseObj.rewardType+","+baseObj.rewardId;
			string msgInfo = AllTag.MsgReLoginCheck.Replace("#num#",daySubject[baseObj.loginDay -1]);
			msgInfo = msgInfo.Replace("#name#",getGiftName(baseObj.rewardType,baseObj.rewardId)+"x"+baseObj.rewardCount);
			UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ButtonGiftReLogin,msgInfo,args,"Gem_"+BaseParameters.reloginPrice ,
			                                   AllTag.ButtonCancel,null,reloginAsk,0f);
		}
	}
	
	private void reloginAsk(int sel){
		// Cleared first so a cancel (sel other than 1) never leaves an earlier relogin flag set.
		isRelogin = false;
		
		if(sel == 1){
			isRelogin = true;
			// Only the exact result "Success" starts the stamp animation. Any other result opens
			// the "not enough gems" message, and its confirm goes to entryStoreGem.
			string msg = Player.checkPurchaseState(0,BaseParameters.reloginPrice,0);
			if(msg == "Success"){
				setListState("effect",clickReloginObj);
			}else{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject,AllTag.ItemMsgNoGemContent,AllTag.ButtonOK,AllTag.ButtonCancel,entryStoreGem,true,false,null);
			}
		}
	}
	private void entryStoreGem(int sel){
		// Opens the store's gem page only when the player confirms and a store instance exists.
		if (sel ==1 && UiStore.uiStore != null) {
			UiStore.uiStore.OpenGui ("AddGem",Player.myPlayer.arryMasters,null,string.Empty);
		}
	}
	
	
	
	private void clickClose(){	//-- 關閉新手紅利介面
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Back_button",1,null,true,0f);
		
		// Each tile's demo texture is freed before the tile is destroyed, and then the list is
		// dropped.
		if (arryGiftItems != null) {
			for (int i=0; i<arryGiftItems.Count; i++) {
				GameObject obj = arryGiftItems [i] as GameObject;
				//--
				UITexture demoTexture2 = EnjoyGameObject.GetComponent <UITexture> (obj, "TextureDemo");
				if (demoTexture2 != null) {
					EnjoyAsset.DestroyTexture (demoTexture2.mainTexture);
				}
				NGUITools.Destroy (obj);
			}
			arryGiftItems.Clear ();
			arryGiftItems = null;
		}
		if (objGift != null) {
			NGUITools.Destroy (objGift);
		}
		
		// Only a click on the back button, BtnOk, opens the gift panel. The close button and the
		// escape key do not.
		if (UIButton.current != null && UIButton.current.name == "BtnOk" && UiGift.uiGift != null) {
			UiGift.uiGift.openGui();
		}
		int count = Storage.GetStorageCount ("ART", "LOGINREWARD");
		int count2 = Storage.GetStorageCount ("ART", "LOGINREWARD" + BaseLoginRewardInfo.id);
		// The daily login gift panel opens only when the general login counter is set and the
		// counter for the current login reward id is below 30.
		if (UiLoginGift.uiLoginGift != null && count > 0 && count2 < 30) {
			UiLoginGift.uiLoginGift.openGui (false);
		}


		objGift = null;
		
	}

	//-- 傳回道具名字 --
	private string getGiftName(string type,string id){
		// DRESS and DECORATION look up names in their tables. Other types are named only for the
		// ids "Coin" and "Gem". Any other case returns an empty string.
		switch(type){
		case "DRESS":
			return BaseDress.GetDressById(id).name;
		case "DECORATION":
			return BaseDecorationItem.getInfoById(id).describe;
		default:
			switch(id){
			case "Coin":
				return AllTag.ParmaterNameCoin;
			case "Gem":
				return AllTag.ParmaterNameGem;
			default:
				break;
			}
			break;
		}
		
		return string.Empty;
	}
}
