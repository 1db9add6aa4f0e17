using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Enjoy Cookie/ui/Ui Store")]
public class UiStore:MonoBehaviour
{
	public delegate void OnCompleted();
	public OnCompleted funBack;
	public static UiStore uiStore;
	public GameObject prefebStoreMain;
	public GameObject prefebStorePage;
	public GameObject prefebStoreItem;
	public GameObject prefabAd;
	public GameObject prefabRestore;
	public UiTitlePlayerInfo titleInfo;
	private GameObject objStore;
	private UIScrollView ScrollView;
	private GameObject Contents;
	private List<string> arryPageType;
	private StorePage[] arryPageButton;
	private ArrayList arryItems;
	private ArrayList arryItemsInfo;
	private string[] arryMasters = null;
	private string nowPage;
	private int listHeight = 170;
	private float adInfoHeight = 0;
	private float textureTopHeight = 93;
	private string tarItemId;
	public static string fromWhere = "Inital";
	void Awake()
	{
		uiStore = this;
	}



	private class ArtSort : IComparer 
	{
		int System.Collections.IComparer.Compare(System.Object objX, System.Object objY) 
		{
			int intX = BaseArticle.arryArticles.IndexOf(objX);
			int intY = BaseArticle.arryArticles.IndexOf(objY);
			
			if( intX.CompareTo(intY) > 0 )
			{
				return 1;
			}
			else if( intX.CompareTo(intY) < 0 )
			{ 
				return -1;  
			}
			
			return 0;
		}
	}
	
	private class GiftSort : IComparer 
	{
		int System.Collections.IComparer.Compare(System.Object objX, System.Object objY) 
		{
			int intX = BaseGiftItem.arryItem.IndexOf(objX);
			int intY = BaseGiftItem.arryItem.IndexOf(objY);
			
			if( intX.CompareTo(intY) > 0 )
			{
				return 1;
			}
			else if( intX.CompareTo(intY) < 0 )
			{ 
				return -1;  
			}
			
			return 0;
		}
	}

	public void OpenGui(string fromWhere, string[] arryMasters = null, OnCompleted fun = null, string tarId = "")
	{       
		if (Storage.arryStorages != null) 
		{
			StorageSort sort= new StorageSort();
			Storage.arryStorages.Sort(0,Storage.arryStorages.Count,sort);
		}

		funBack = fun;
		this.arryMasters = arryMasters;
		tarItemId = tarId;
		UiStore.fromWhere = fromWhere;
	
		if (objStore != null) 
		{
			UpdateAdBanner();
			return;
		}

		UiRoom.isPauseEventCheck = true;
		UiRoom.ActiveRoomObject(false);
		arryPageType = new List <string> ();
		arryPageType.Add("道具");
		arryPageType.Add("貨幣");
		arryPageType.Add("活動禮包");
		arryPageType.Add("庫存");
		
		List <string> arrayTag = new List<string> ();
		arrayTag.Add(AllTag.ItemPageItem);
		arrayTag.Add(AllTag.ItemPageCoin);
		arrayTag.Add(AllTag.ItemPagePack);
		arrayTag.Add(AllTag.ItemPageStorage);
		
		int neatCnt = getPageCnt("兌換");
		if (neatCnt != 0) {
			arryPageType.Add("兌換");
			arrayTag.Add(AllTag.ItemPageChange);
		}

		
		objStore = NGUITools.AddChild(this.gameObject, prefebStoreMain);
		UIPanel panel = EnjoyGameObject.GetComponent<UIPanel>(objStore, "PagePanel");
		EnjoySubject subject = EnjoyGameObject.GetComponent<EnjoySubject>(panel.gameObject, "EnjoySubject");
		subject.OpenGui(AllTag.ItemSubject);
		
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(this.gameObject, "BtnClose");
		EventDelegate.Add(btnClose.onClick,new EventDelegate.Callback(ClickClose));
		EnjoyEscape.addEscapeEvent(new EnjoyParameters.OnCompleted(ClickClose));
		
		UITexture titleTexture = EnjoyGameObject.GetComponent<UITexture>(panel.gameObject, "PageTop");
		titleTexture.transform.localPosition =  new Vector3(0,ScreenScale.screenHeight/2,0);//top
		titleInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(titleTexture.gameObject,"UiTitlePlayerInfo");
		titleInfo.OpenGui("UiStore");
		
		int startx = -ScreenScale.screenWidth/2 + 80;
		int starty = ScreenScale.screenHeight/2 - 146;
		if (ScreenScale.screenWidth > 640) 
			startx = -240;
		
		arryPageButton = new StorePage[arryPageType.Count];
		
		UIScrollView pageScroll = EnjoyGameObject.GetComponent<UIScrollView>(panel.gameObject, "PageScrollView");
		pageScroll.transform.localPosition = new Vector3(startx,starty,0);
		if (arryPageType.Count <= 4 && pageScroll != null) 
			NGUITools.Destroy(pageScroll);
		
		UIGrid pageGrid = EnjoyGameObject.GetComponent<UIGrid>(panel.gameObject, "pageContents");
		for(int i = 0; i < arryPageType.Count; i++)
		{			
			GameObject obj = NGUITools.AddChild(pageGrid.gameObject,prefebStorePage);
			obj.name = "StorePage_" + i;
			
			UILabel pageName = EnjoyGameObject.GetComponent<UILabel>(obj, "LabelPageName");
			pageName.text = arrayTag[i];
			
			arryPageButton[i] = obj.GetComponent<StorePage>();
			UIButton btnPageClick = obj.GetComponent<UIButton>();
			EventDelegate.Add(btnPageClick.onClick,new EventDelegate.Callback(ClickPage));
			startx += 140;
		}
		
		switch(fromWhere)
		{
		case "Use":
			setPageTag("庫存");
			break;
		case "Pack":
			setPageTag("活動禮包");
			break;
		case "Change":
			setPageTag("兌換");
			break;
		case "AddCoin":
		case "AddGem":
			setPageTag("貨幣");
			break;
		default:
			setPageTag("道具");
			break;
		}
		

		ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(panel.gameObject, "Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(ScrollView.gameObject, "Contents");
		Contents.transform.localPosition =  new Vector3(0,-ScreenScale.screenHeight,0);
		
		ArrayList arryAd = BaseAdBanner.GetAdBannerStartWith("UI_Store_");
		if(arryAd != null)
		{
			for(int i=0; i< arryAd.Count; i++)
			{
			
				BaseAdBanner adData = (BaseAdBanner)arryAd[i];
				EnjoyAsset asset = EnjoyAsset.GetAssetById(adData.picture,"AD");
				if (asset == null)
					EnjoyAsset.AddAsset(adData.picture,"AD",true,1);
			}
		}
		
		UiLoading.loading.LoadAssetBundle(true, UpdateAdBanner);
	}

	int getPageCnt(string pageName)
	{
		int cnt = 0;

		for (int i=0; i<BaseStoreItem.arryStoreItems.Count; i++) 
		{	
			BaseStoreItem itData = (BaseStoreItem)BaseStoreItem.arryStoreItems[i];
			if (itData.pageName == pageName) 
			{
				bool b = false;
				if (itData.isShow == 0) 
				{
					continue;
				}

				if (itData.master == "ALL" || arryMasters == null) 
				{
					b = true;
				} 
				else if (System.Array.IndexOf(arryMasters, itData.master) >= 0) 
				{
					b = true;
				}
				
				if (b) 
				{
					if (itData.type == "PACK_1") 
					{
						if (Storage.GetStorageCount("ART", itData.id) > 0)
							continue;
					}
					else if (itData.currency == "Cash" && itData.id.Split('_').Length == 2) 
					{
						if (Storage.GetStorageCount("ART", itData.id) > 0)
							continue;
					}
					else if ((itData.type == "DRESS" || itData.type == "DECORATION" || itData.type == "RECIPE")) 
					{
						bool inGift = checkInGift(itData);
						int storageCnt = 0;
						if (itData.type == "RECIPE")
						{
							storageCnt = Storage.GetStorageCount("HISTORYRECIPE", itData.id);
						}
						else
						{
							storageCnt = Storage.GetStorageCount(itData.type, itData.id);
						}
						
						if (storageCnt > 0 || inGift)
							continue;
					}
					cnt++;
				}
			}
		}

		return cnt;
	}

	bool checkInGift(BaseStoreItem itData)
	{
		if (MessageGift.arryMessages != null)
		{
			for (int i = 0; i < MessageGift.arryMessages.Count; i++)
			{
				MessageGift gData = (MessageGift)MessageGift.arryMessages[i];
				if (gData.itemId == itData.id)
					return true;
			}
		}
		return false;
	}
	
	void UpdateAdBanner()
	{		
		TweenPosition tpos = TweenPosition.Begin(Contents,0.5f,new Vector3(0,0,0));
		tpos.method = UITweener.Method.EaseIn;
		switch(fromWhere)
		{
		case "Use":
			ChangePage("庫存", true);
			break;
		case "Pack":
			ChangePage("活動禮包", true);
			break;
		case "AddCoin":
		case "AddGem":
			ChangePage("貨幣", true);
			break;
		case "Change":
			ChangePage("兌換", true);
			break;
		default:
			ChangePage("道具", true);
			break;
		}


		UIPanel panel = ScrollView.GetComponent<UIPanel>();
		if (panel != null) 
		{
			float fadHeight =  186;
			float fHeight = ScreenScale.screenHeight - fadHeight;
			panel.baseClipRegion = new Vector4(0,-fadHeight * 0.5f ,640, fHeight);
		}
		
		UiPlayerNormal.EnablePlayerNormal(false);
	}
	
	void setPageTag(string pageName)
	{
		if(arryPageButton != null)
		{
			for(int i=0; i< arryPageType.Count; i++)
			{
				if(arryPageButton[i] != null)
				{
					arryPageButton[i].SetSelected(arryPageType[i] == pageName);
				}
			}
		}
	}

	GameObject objRestore;
	public void ChangePage(string pageName, bool isRefresh = true)
	{
		if (objRestore != null) {
			NGUITools.Destroy(objRestore);
		}

		setPageTag(pageName);
		setStoreTip(pageName);
		nowPage = pageName;
		
		if(arryItems != null)
		{
			for(int i=0; i< arryItems.Count; i++ )
				NGUITools.Destroy(arryItems[i] as GameObject);
			
			arryItems = null;
		}
		
		arryItems = new ArrayList();
		arryItemsInfo = new ArrayList();
		
		float ytmp = 0;
		ytmp -= adInfoHeight;
		ytmp -= listHeight * 0.5f;


		
		if(BaseStoreItem.arryStoreItems != null)
		{
			int cnt = 0;
			
			if (pageName == "庫存" )
			{
				if(Storage.arryStorages != null)
				{
					ArrayList arryTmp = new ArrayList();
					ArrayList arryGifts = new ArrayList();
					
					for (int i=0; i<Storage.arryStorages.Count; i++) 
					{
						Storage itData = (Storage)Storage.arryStorages[i];
						if(itData.itemType == "ART")
						{
							BaseArticle article = BaseArticle.GetBaseArticleById(itData.itemId);
							if(article != null && article.userTime != "none" )
								arryTmp.Add(article);
						}
						else if(itData.itemType == "MASTERGIFT")
						{
							BaseGiftItem gift = BaseGiftItem.getInfoById(itData.itemId);
							if(gift != null)
								arryGifts.Add(gift);
						}
					}
					
					ArtSort artSort = new ArtSort();
					arryTmp.Sort(artSort);
					for(int i=0; i<arryTmp.Count;i++)
					{
						BaseArticle itData = (BaseArticle)arryTmp[i];
						Storage storageData = Storage.GetStorage(itData.type,itData.id);
						
						GameObject obj = NGUITools.AddChild(Contents,prefebStoreItem);
						obj.transform.localPosition = new Vector2(0,ytmp);
						ytmp -= listHeight;
						arryItems.Add(obj);
						obj.GetComponent<StoreItem>().OpenGui(cnt,null,storageData,itData,null,false, true);
						cnt++;
					}
					
					GiftSort giftSort = new GiftSort();
					arryGifts.Sort(giftSort);
					for(int i=0; i<arryGifts.Count; i++)
					{
						BaseGiftItem itData = (BaseGiftItem)arryGifts[i];
						Storage storageData = Storage.GetStorage("MASTERGIFT",itData.id);
						
						GameObject obj = NGUITools.AddChild(Contents,prefebStoreItem);
						obj.transform.localPosition = new Vector2(0,ytmp);
						ytmp -= listHeight;
						arryItems.Add(obj);
						obj.GetComponent<StoreItem>().OpenGui(cnt,null,storageData,null,itData,false, true);	
						cnt++;
					}
				}			
			}
			else
			{
				for (int i=0; i<BaseStoreItem.arryStoreItems.Count; i++) 
				{	
					BaseStoreItem itData = (BaseStoreItem)BaseStoreItem.arryStoreItems[i];
					if (itData.pageName == pageName) 
					{
						bool b = false;
						if (itData.isShow == 0) 
						{
							continue;
						}
						
						if (itData.master == "ALL" || arryMasters == null) 
						{
							b = true;
						} 
						else if (System.Array.IndexOf(arryMasters, itData.master) >= 0) 
						{
							b = true;
						}
						
						if (b) 
						{
							#region -- check storage -------------------
							#region -- check storage -------------------
							if (itData.type == "PACK" || itData.type == "PACK_1") {
								bool isPackFriendFull = false;
								for(int i2=0; i2< itData.arrayPackList.Count; i2++)
								{
									BaseStorePack packData = (BaseStorePack) itData.arrayPackList[i2];
									if(packData.itemId == "StorageFriends" && BaseParameters.isFriendFull())
									{
										isPackFriendFull = true;
										break;
									}
								}
								
								if( isPackFriendFull == true )
									continue;
							}
							if(itData.id == "StorageFriends" && BaseParameters.isFriendFull())
								continue;
							#endregion
							if (itData.type == "PACK_1") 
							{
								if (Storage.GetStorageCount("ART", itData.id) > 0)
									continue;				
							}
							else if (itData.currency == "Cash" && itData.id.Split('_').Length == 2) 
							{
								if (Storage.GetStorageCount("ART", itData.id) > 0)
									continue;							
							}
							else if ((itData.type == "DRESS" || itData.type == "DECORATION" || itData.type == "RECIPE")) 
							{

								bool inGift = checkInGift(itData);
								int storageCnt = 0;
								if (itData.type == "RECIPE")
								{
									storageCnt = Storage.GetStorageCount("HISTORYRECIPE", itData.id);
								}
								else
								{
									storageCnt = Storage.GetStorageCount(itData.type, itData.id);
								}

								if (storageCnt > 0 || inGift)
									continue;
							}
							#endregion
							
							GameObject obj = NGUITools.AddChild(Contents,prefebStoreItem);
							obj.transform.localPosition = new Vector2(0,ytmp);
							ytmp -= listHeight;
							arryItems.Add(obj);
							arryItemsInfo.Add(itData);
							
							obj.GetComponent<StoreItem>().OpenGui(cnt,itData,null,null,null,false, true);	
							cnt++;
						}
					}	
				}
			}

			for (; cnt < 6; cnt++) 
			{
				GameObject obj = NGUITools.AddChild(Contents,prefebStoreItem);
				obj.transform.localPosition = new Vector2(0,ytmp);
				ytmp -= listHeight;
				arryItems.Add(obj);
				
				obj.GetComponent<StoreItem>().OpenGui(cnt,null,null,null,null,false, true);	
			}

			GameObject objLast = (GameObject)arryItems[arryItems.Count - 1];
			UITexture texBg = objLast.GetComponent<UITexture>();
			string texName = string.Empty;
			if (arryItems.Count % 2 == 1)
				texName = "UI_Base_Frame01_End";
			else
				texName = "UI_Base_Frame02_End";

			texBg.mainTexture = Resources.Load ("Ui/Common/" + texName) as Texture2D;

			if (pageName == "貨幣") 
			{
				bool b = false;
#if UNITY_ANDROID || UNITY_IPHONE
				b = true;
#endif
				if (b) {
					objRestore = NGUITools.AddChild (Contents, prefabRestore);
					objRestore.transform.localPosition = new Vector2 (0, ytmp);
					
					UIButton btn = objRestore.GetComponent<UIButton> ();
					
					UILabel label = EnjoyGameObject.GetComponent<UILabel> (objRestore, "LabelReturn");
					label.text = AllTag.ButtonItemReturn;
					EventDelegate.Add (btn.onClick, new EventDelegate.Callback (ClickRestroe));
				}
			}
		}
		

		float fadHeight =  186;
		float fHeight = ScreenScale.screenHeight - fadHeight;

		if (Mathf.Abs(ytmp) < fHeight) 
		{
			ScrollView.enabled = false;
		}
		else
		{
			ScrollView.enabled = true;
		}

		if (isRefresh == true) 
		{
			setPageTarget(pageName);
		} 
		else 
		{
			float tarY = ScrollView.GetComponent<SpringPanel>().target.y;
			ScrollView.GetComponent<SpringPanel>().target.y = tarY;
			
			float starty =(fHeight - fadHeight) * 0.5f;
			
			EnjoyScrollViewDetect scrollDetect = objStore.GetComponent<EnjoyScrollViewDetect>();
			scrollDetect.setView(arryItems, ScrollView,starty,listHeight);
		}
	}

	void ClickRestroe()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button",1);
		if(EnjoyIAB.myIAB != null)
		{
			UiLoading.Beginning();
			EnjoyIAB.myIAB.queryInventory();
		}
	}

	void setPageTarget(string pageName)
	{
		float fadHeight =  186;
		float fHeight = ScreenScale.screenHeight - fadHeight;
		float starty =(fHeight - fadHeight) * 0.5f;
		
		int nTarIndex = 0;

		switch(fromWhere)
		{
		case "AP":
			nTarIndex = getItmeIndex("AP");
			starty += adInfoHeight;
			break;
		case "AddPKTicket":
			nTarIndex = getItmeIndex("BattleTicket");
			starty += adInfoHeight;
			break;
		case "AddLove":
			nTarIndex = getItmeIndex("Love");
			starty += adInfoHeight;
			break;
		case "AddCoin":
			nTarIndex = getItmeIndex("Coin");
			starty += adInfoHeight;
			break;
		case "AddGem":
			nTarIndex = getItmeIndex("Gem");
			starty += adInfoHeight;
			break;
		case "StoreItem":
		case "Pack":
		case "Change":
			if(tarItemId != string.Empty)
			{
				nTarIndex = getItmeIndex(tarItemId);
				starty += adInfoHeight;
			}
			break;
		}
		
		float maxY =(fHeight - fadHeight) * 0.5f + adInfoHeight + (arryItems.Count * listHeight) - fHeight;
		starty += nTarIndex * listHeight;
		
		if(starty > maxY)
			starty = maxY;
		
		ScrollView.GetComponent<SpringPanel>().target.y = starty;
		ScrollView.GetComponent<SpringPanel>().enabled = true;	
		
		starty =(fHeight - fadHeight) * 0.5f;
		
		EnjoyScrollViewDetect scrollDetect = objStore.GetComponent<EnjoyScrollViewDetect>();
		scrollDetect.setView(arryItems, ScrollView,starty,listHeight);
	}

	int getItmeIndex(string type)
	{
		for(int i=0; i< arryItemsInfo.Count; i++ )
		{
			BaseStoreItem itData = (BaseStoreItem)arryItemsInfo[i];

			switch(itData.type)
			{
			case "Coin":
			case "Gem":
				if(itData.type.IndexOf(type) == 0)
				{
					return i;
				}
				break;
			default:
				if(itData.id.IndexOf(type) != -1)
				{
					return i;
				}
				break;
			}
		}
		return 0;
	}
	
	void setStoreTip(string pageName)
	{
		string str = string.Empty;
		adInfoHeight = 0;
		Transform tran = Contents.transform.Find("AdBanner");
		if (tran != null)
			NGUITools.Destroy(tran.gameObject);
		
		switch(pageName)
		{
		case "道具":
			BaseAdBanner adData = BaseAdBanner.GetAdBanner("UI_Store_AD1");
			if(adData != null)
			{
				GameObject objAd = NGUITools.AddChild(Contents, prefabAd);
				objAd.name = "AdBanner";
				objAd.transform.localPosition = new Vector3(0,0,0);
				AdBanner adView = objAd.GetComponent<AdBanner>();
				adInfoHeight = adView.OpenGui(adData);
			}
			str = AllTag.ItemPageItem;
			break;
		case "貨幣":
			adData = BaseAdBanner.GetAdBanner("UI_Store_AD2");
			if(adData != null)
			{
				GameObject objAd = NGUITools.AddChild(Contents, prefabAd);
				objAd.name = "AdBanner";
				objAd.transform.localPosition = new Vector3(0,0,0);
				AdBanner adView = objAd.GetComponent<AdBanner>();
				adInfoHeight = adView.OpenGui(adData);
			}
			str = AllTag.ItemPageCoin;
			break;
		case "活動禮包":
			adData = BaseAdBanner.GetAdBanner("UI_Store_AD3");
			if(adData != null)
			{
				GameObject objAd = NGUITools.AddChild(Contents, prefabAd);
				objAd.name = "AdBanner";
				objAd.transform.localPosition = new Vector3(0,0,0);
				AdBanner adView = objAd.GetComponent<AdBanner>();
				adInfoHeight = adView.OpenGui(adData);
			}
			str = AllTag.ItemPagePack;
			break;
		case "庫存":
			adData = BaseAdBanner.GetAdBanner("UI_Store_AD4");
			if(adData != null)
			{
				GameObject objAd = NGUITools.AddChild(Contents, prefabAd);
				objAd.name = "AdBanner";
				objAd.transform.localPosition = new Vector3(0,0,0);
				AdBanner adView = objAd.GetComponent<AdBanner>();
				adInfoHeight = adView.OpenGui(adData);
			}
			str = AllTag.ItemPageStorage;
			break;
		case "兌換":
			adData = BaseAdBanner.GetAdBanner("UI_Store_AD5");
			if(adData != null)
			{
				GameObject objAd = NGUITools.AddChild(Contents, prefabAd);
				objAd.name = "AdBanner";
				objAd.transform.localPosition = new Vector3(0,0,0);
				AdBanner adView = objAd.GetComponent<AdBanner>();
				adInfoHeight = adView.OpenGui(adData);
			}
			str = AllTag.ItemPageChange;
			break;
		}
		
		UITexture texTop = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");
		texTop.transform.localPosition = new Vector2(0,-adInfoHeight);
		adInfoHeight += textureTopHeight;
		
		UILabel info = EnjoyGameObject.GetComponent<UILabel>(texTop.gameObject, "LabelInfo");
		info.text =str;
	}
	
	void ClickPage()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
		fromWhere = "Inital";
		int num = int.Parse((UIButton.current.name).Substring("StorePage_".Length));
		ChangePage(arryPageType[num], true);
	}
	
	public void ClickClose()
	{
		EnjoyEscape.eventRemove();
		UiPlayerNormal.EnablePlayerNormal(true);
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Back_button",1);
		
		if(fromWhere != "HomeMenu")
		{
			UiRoom.isPauseEventCheck = false;
			UiRoom.ActiveRoomObject(true);
			if(UiMainMenu.uiMenu != null)
				UiMainMenu.uiMenu.UpdatePlayerInfo();
		}
		
		arryItems = null;
		arryItemsInfo = null;
		arryPageButton = null;
		
		if(objStore != null)
			NGUITools.Destroy(objStore);

		BaseMission.UpdateStatusProgress(false);
		if (UiMissionIcons.uiMissionIcons != null)
			UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
		if (UiQuickLaunch.uiQuickLaunch != null)
			UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();

		if(UiPlayerNormal.uiPlayerNormal != null)
			UiPlayerNormal.uiPlayerNormal.UpdatePlayerTitle();

		if(UiTown.uiTown != null)
			UiTown.uiTown.CompletedAfterStore();
	}
	
	public void updatListInfo()
	{
		for(int i=0; i< arryItems.Count && i < arryItemsInfo.Count; i++ )
		{
			
			GameObject obj = (GameObject)arryItems[i];
			BaseStoreItem itData = (BaseStoreItem)arryItemsInfo[i];
			obj.GetComponent<StoreItem>().updateInfo(i,itData);
		}
	}
	
	public void RefreshPage()
	{
		if(funBack != null)
			funBack();
		
		switch(nowPage)
		{
		case "活動禮包":
		case "貨幣":
		case "兌換":
			ChangePage(nowPage, false);
			break;
		}
	}
}
