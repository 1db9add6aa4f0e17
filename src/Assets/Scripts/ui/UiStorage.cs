/*
 * Drives the storage screen, where the player browses stored cookies and materials and sells
 * selected cookies. OpenGui instantiates the screen, wires its buttons and builds one tab per
 * category that has content, then ChangePage fills a sliding panel with one tile per stored unit,
 * laid out in pages of 15. Left and right buttons or the mouse-detect callbacks move between pages
 * through ChangeCookiePage, which tweens the panel and finishes in CompletedCookiePage. Tile
 * selection feeds SelecteCookie's running totals, and confirming a sale or a storage-limit
 * purchase saves through Save2DB, whose callback rebuilds the current page. CloseGui tears
 * everything down and refreshes other screens.
 */
using UnityEngine;
using System.Collections;
using Prime31;



[AddComponentMenu("Enjoy Cookie/ui/Ui Storage")]
public class UiStorage : MonoBehaviour
{
	//UI障眼法：是否傳遞到相機的點擊事件

	
	public static UiStorage uiStorage ;
	
	public GameObject prefebStorage;
	public GameObject prefebPageAll;
	public GameObject prefebPageStar;
	public GameObject prefebPageCookie;
	public GameObject prefebCookie;
	public GameObject prefebMaterial;
	
	/// <summary>
	/// Root of the instantiated screen; non-null only between OpenGui and CloseGui, and Update and
	/// CompletedOpenGui check it before touching its UiMouseDetect.
	/// </summary>
	private GameObject storage = null;
	private UITexture StorageBack;
	private UIGrid Contents;
	/// <summary>
	/// Tab components in creation order; each tab's GameObject name is the page key that ChangePage
	/// compares against.
	/// </summary>
	private ArrayList arryPages;
	/// <summary>
	/// Key of the shown page, such as "PageAll", "PageSub", "PageStar2" or "PageMaterial1"; any
	/// other value is matched against a recipe id in CreateCookies.
	/// </summary>
	private string nowPage;
	/// <summary>
	/// Tiles of the current page, holding StorageCookie or StorageMaterial components in layout
	/// order, so index i sits on 15-item page i/15.
	/// </summary>
	private ArrayList arryCookies;
	private UIButton BtnLeft;
	private UIButton BtnRight;
	private UIPanel PanelCookie;
	private UIButton BtnConfirm;
	private UITexture DisableConfirm;
	private UISprite CookieEmpty;
	private UIButton BtnSelectAll;
	private UISprite SelectdAllChecked;
	private UILabel LabelMaterialLimit;
	private UILabel LabelStorageLimit;
	private UiTitlePlayerInfo titleInfo;
	/// <summary>
	/// Running count and coin value of selected cookies, reset to zero on every page change and
	/// adjusted by SelecteCookie.
	/// </summary>
	private int sellCount;
	private int sellCoin;
	private UILabel LabelSellCount;
	private UILabel LabelSellCoin;
	/// <summary>
	/// Zero-based index of the 15-item page the panel is scrolled to.
	/// </summary>
	private int cookiePage;
	/// <summary>
	/// Index of the page holding the last tile placed by CreateCookies or CreateMaterial;
	/// CompletedCookiePage hides the right button when cookiePage reaches it.
	/// </summary>
	private int pageNum;
	private TweenPosition tweenCookie;
	/// <summary>
	/// Store item chosen by ClickUpgradeLimite, kept until the purchase prompt answers through
	/// ConfrimedBuy.
	/// </summary>
	private BaseStoreItem buyItemDate = null;
	/// <summary>
	/// Material group names compared with BaseMaterial.group; the digit after "PageMaterial"
	/// indexes this array, so order must match the tabs built in OpenGui.
	/// </summary>
	private string[] arryGroup = new string[]{"堅果","水果","香料","其他","特殊"};
	
	void Awake()
	{
		uiStorage = this;

	}
	// Use this for initialization
	void Start ()
	{
	
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	
		
	

		// On each left press that hits a UI collider, mark whether it landed on a
		// "MouseDetect"-tagged object, so the screen's UiMouseDetect only reacts to presses that
		// start on that area.
		RaycastHit g_hit ;
		if(StorageBack!=null && Input.GetMouseButtonDown(0) && UICamera.Raycast(Input.mousePosition,out g_hit)) 
		 {
			if(g_hit.collider.gameObject!=null && storage!=null)
			{
				UiMouseDetect ui_mouse_detect = storage.GetComponent<UiMouseDetect>();
				if(g_hit.collider.gameObject.tag != "MouseDetect")
				{

					ui_mouse_detect.isDetect = false;
				}else{

					ui_mouse_detect.isDetect = true;
				}
			}
		 }
	}
	
	
	public void OpenGui()
	{
		// Sorting first makes CreateCookies lay tiles out in StorageSort order.
		if(Storage.arryStorages != null)
		{
			StorageSort comparer=new StorageSort();
			Storage.arryStorages.Sort(0, Storage.arryStorages.Count, comparer);
		}
		storage = NGUITools.AddChild(gameObject,prefebStorage);
		

		
		
		StorageBack = EnjoyGameObject.GetComponent<UITexture>(storage,"StorageBackground");
		

		EnjoySubject uiSubject = EnjoyGameObject.GetComponent<EnjoySubject>(storage,"EnjoySubject");
		uiSubject.OpenGui(AllTag.StorageSubject);
		 
		UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(storage,"BtnClose");
		// The true argument registers the close handler as one-shot, so it is removed after its
		// first call.
		EventDelegate.Add(BtnClose.onClick,CloseGui,true);

		// Escape also closes the screen; CloseGui removes this handler through eventRemove.
		EnjoyEscape.addEscapeEvent(CloseGui);
			
		BtnLeft = EnjoyGameObject.GetComponent<UIButton>(StorageBack.gameObject,"BtnLeft");
		EventDelegate.Add(BtnLeft.onClick,ClickCookieDir);
		BtnRight = EnjoyGameObject.GetComponent<UIButton>(StorageBack.gameObject,"BtnRight");
		EventDelegate.Add(BtnRight.onClick,ClickCookieDir);
		
		PanelCookie = EnjoyGameObject.GetComponent<UIPanel>(StorageBack.gameObject,"PanelCookie");

		titleInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(StorageBack.gameObject,"UiTitlePlayerInfo");
		titleInfo.OpenGui("UiStorage");

		LabelSellCount = EnjoyGameObject.GetComponent<UILabel>(StorageBack.gameObject,"LabelSellCount");
		LabelSellCoin = EnjoyGameObject.GetComponent<UILabel>(StorageBack.gameObject,"LabelSellCoin");
		UILabel LabelCountMsg = EnjoyGameObject.GetComponent<UILabel>(LabelSellCount.gameObject,"LabelSellCountSubject");
		UILabel LabelCoinMsg = EnjoyGameObject.GetComponent<UILabel>(LabelSellCoin.gameObject,"LabelSellCoinSubject");
		LabelCountMsg.text = AllTag.StorageSelectCount;
		LabelCoinMsg.text = AllTag.StorageSelectSummary;
		
		BtnConfirm = EnjoyGameObject.GetComponent<UIButton>(StorageBack.gameObject,"BtnConfirm");
		EventDelegate.Add(BtnConfirm.onClick,ClickConfirm);
		UILabel LabelConfirm = EnjoyGameObject.GetComponent<UILabel>(BtnConfirm.gameObject,"LabelConfirm");
		LabelConfirm.text = AllTag.StorageButtonSell;
		
		CookieEmpty = EnjoyGameObject.GetComponent<UISprite>(PanelCookie.gameObject,"CookieEmpty");
		
		DisableConfirm = EnjoyGameObject.GetComponent<UITexture>(StorageBack.gameObject,"DisableConfirm");
		LabelConfirm = EnjoyGameObject.GetComponent<UILabel>(DisableConfirm.gameObject,"LabelConfirm");
		LabelConfirm.text = AllTag.StorageButtonSell;

		LabelStorageLimit = EnjoyGameObject.GetComponent<UILabel>(StorageBack.gameObject,"LabelStorageLimit");
		// Shows stored cookie count against the cap, e.g. "12/40" replacing the #num# placeholder.
		LabelStorageLimit.text = AllTag.StorageCookieCnt.Replace("#num#",Storage.GetAllCookieCountUpStar(-1)+"/"+BaseParameters.GetMaxStorageCookie());
		// The limit labels double as buttons; ClickUpgradeLimite tells them apart by the clicked
		// object's name.
		UIButton LabelUpLimit = LabelStorageLimit.GetComponent<UIButton>();
		EventDelegate.Add(LabelUpLimit.onClick,ClickUpgradeLimite);
		
		LabelMaterialLimit = EnjoyGameObject.GetComponent<UILabel>(StorageBack.gameObject,"LabelMaterialLimit");
		LabelMaterialLimit.text = AllTag.StorageMaterialMax.Replace("#num#",BaseParameters.GetMaxStorageMaterial()+"");
		LabelUpLimit = LabelMaterialLimit.GetComponent<UIButton>();
		EventDelegate.Add(LabelUpLimit.onClick,ClickUpgradeLimite);
		
		BtnSelectAll = EnjoyGameObject.GetComponent<UIButton>(StorageBack.gameObject,"BtnSelectAll");
		EventDelegate.Add(BtnSelectAll.onClick,ClickSelectAll);
		SelectdAllChecked = EnjoyGameObject.GetComponent<UISprite>(BtnSelectAll.gameObject,"Checked");
		UILabel LabelSelectAll = EnjoyGameObject.GetComponent<UILabel>(BtnSelectAll.gameObject,"LabelSelectAll");
		LabelSelectAll.text = AllTag.StorageSelectAll;

		Contents = EnjoyGameObject.GetComponent<UIGrid>(StorageBack.gameObject,"Contents");
		
		// Tabs are built in a fixed order: all cookies, subspecies if any exist, star levels 3
		// down to 0 that have cookies, then each material group with stock.
		arryPages = new ArrayList();
		GameObject objPage = NGUITools.AddChild(Contents.gameObject,prefebPageAll);
		StoragePage page = objPage.GetComponent<StoragePage>();
		page.OpenGui("PageAll");
		arryPages.Add(page);
		UIButton BtnPage = page.GetComponent<UIButton>();
		EventDelegate.Add(BtnPage.onClick,ClickPage);
		
		if(Storage.HasSubspeciesCookie())
		{
			objPage = NGUITools.AddChild(Contents.gameObject,prefebPageAll);
			page = objPage.GetComponent<StoragePage>();
			page.OpenGui("PageSub");
			arryPages.Add(page);
			BtnPage = page.GetComponent<UIButton>();
			EventDelegate.Add(BtnPage.onClick,ClickPage);
		}
		
		for(int i=3;i>=0;i--)
		{
			if(Storage.HasStarCookie(i))
			{
				objPage = NGUITools.AddChild(Contents.gameObject,prefebPageStar);
				page = objPage.GetComponent<StoragePage>();
				page.OpenGui("PageStar"+i);
				arryPages.Add(page);
				BtnPage = page.GetComponent<UIButton>();
				EventDelegate.Add(BtnPage.onClick,ClickPage);
			}
		}
		
		for(int i=0;i<arryGroup.Length;i++)
		{
			if(Storage.HasGroupMaterial(arryGroup[i]))
			{
				objPage = NGUITools.AddChild(Contents.gameObject,prefebPageAll);
				page = objPage.GetComponent<StoragePage>();
				page.OpenGui("PageMaterial"+i);
				arryPages.Add(page);
				BtnPage = page.GetComponent<UIButton>();
				EventDelegate.Add(BtnPage.onClick,ClickPage);
			}
		}
		
		// With four or fewer tabs the scroll view component is removed so the tab row cannot be
		// dragged.
		if(arryPages.Count <= 4)
		{
			UIScrollView ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(StorageBack.gameObject,"Scroll View");
			if(ScrollView != null)
				NGUITools.Destroy(ScrollView);
		}
		
		// Forced because nowPage may already equal "PageAll" from an earlier opening, which would
		// otherwise skip building tiles.
		ChangePage("PageAll",true);


		// tween
		StorageBack.transform.localPosition = new Vector3(-ScreenScale.screenWidth, 0, 0);
		
		if(StorageBack != null )
		{
			// Slides the panel in from one screen width to the left over 0.3 s after a 0.3 s
			// delay; mouse paging and hiding the room wait for CompletedOpenGui.
			TweenPosition tp = TweenPosition.Begin(StorageBack.gameObject, 0.3f, new Vector3(0, 0, 0));
			tp.method = UITweener.Method.EaseIn;
			tp.delay = 0.3f;
			EventDelegate.Add(tp.onFinished,CompletedOpenGui);
		}
		
	
		
	}
	
	
	/// <summary>
	/// Toggles selection for the tiles of the current 15-item page only; the new state is the
	/// opposite of the checkmark's current visibility.
	/// </summary>
	void ClickSelectAll()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");
		bool selectAll = !SelectdAllChecked.gameObject.activeSelf;
		SelectdAllChecked.gameObject.SetActive(selectAll);
		
		// For cookiePage 1 this covers indices 15 to 29, stopping early at the end of the list.
		for(int i=cookiePage*15;i<(cookiePage+1)*15;i++)
		{
			if(i >= arryCookies.Count)
				break;
		
			StorageCookie cookie = (StorageCookie)arryCookies[i];
			cookie.SetSelected(selectAll);

		}
	}
	
	/// <summary>
	/// Shows the select-all checkmark only when the list is non-empty and every tile on the current
	/// page is selected.
	/// </summary>
	void CheckSelectAll()
	{
		bool selectAll = true;
		
		if(arryCookies == null || arryCookies.Count <= 0)
		{
			selectAll = false;
		}else{
			for(int i=cookiePage*15;i<(cookiePage+1)*15;i++)
			{
				if(i >= arryCookies.Count)
					break;
			
				StorageCookie cookie = (StorageCookie)arryCookies[i];
				if(!cookie.IsSelected())
				{
					selectAll = false;
					break;
				}
			
			}
		}
		
		SelectdAllChecked.gameObject.SetActive(selectAll);
	}
	
	
	/// <summary>
	/// Runs when the slide-in tween ends: hooks the paging callbacks into the screen's mouse
	/// detector and hides the room objects behind the screen.
	/// </summary>
	void CompletedOpenGui()
	{

		if(storage != null)
		{
			UiMouseDetect ui_mouse_detect = storage.GetComponent<UiMouseDetect>();
			ui_mouse_detect.openGui(mouseFunLeft,mouseFunRight,null,null);
		}
		
		UiRoom.ActiveRoomObject(false);
		
		
	}

	/// <summary>
	/// The left callback advances to the next page and the right callback returns to the previous
	/// one, through the same checks as the arrow buttons.
	/// </summary>
	void mouseFunLeft()
	{
		updateInfo("BtnRight");
	}
	void mouseFunRight()
	{
		updateInfo("BtnLeft");
	}
	
	/// <summary>
	/// Destroys every tab and tile and nulls both lists; used by CloseGui before the screen root is
	/// destroyed.
	/// </summary>
	void ClearPage()
	{
		if(arryPages != null)
		{
			for(int i=0; i<arryPages.Count;i++)
			{
				NGUITools.Destroy(((StoragePage)arryPages[i]).gameObject);
			}
			arryPages.Clear();
			arryPages = null;
		}
		
		if(arryCookies != null)
		{
			for(int i=0;i<arryCookies.Count;i++)
			{
				if(arryCookies[i] is StorageCookie)
				{
					StorageCookie cookie = (StorageCookie)arryCookies[i];
					NGUITools.Destroy(cookie.gameObject);
				}else if(arryCookies[i] is StorageMaterial){
					StorageMaterial material = (StorageMaterial)arryCookies[i];
					NGUITools.Destroy(material.gameObject);
				}
			}
			
			arryCookies.Clear();
			arryCookies = null;
		}
		
		
	}
	
	
	void ClickPage()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop");
		// The clicked tab's GameObject name is the page key.
		ChangePage(UIButton.current.name,false);
	}
	
	
	/// <summary>
	/// Switching page discards all tiles, resets the selection totals and scroll position, then
	/// rebuilds; material pages hide the sell controls and show the material cap instead.
	/// </summary>
	public void ChangePage(string pageName,bool isForce=false)
	{
		
		// Re-selecting the shown tab does nothing unless isForce is set, as after a save.
		if(nowPage != pageName || isForce == true)
		{
			nowPage = pageName;
			for(int i=0;i<arryPages.Count;i++)
			{
				StoragePage page = (StoragePage)arryPages[i];
				page.SetSelected((page.name == nowPage));
			}
			
			sellCount = 0;
			sellCoin = 0;
			cookiePage = 0;
			BtnConfirm.gameObject.SetActive(false);
			DisableConfirm.gameObject.SetActive(false);
			BtnSelectAll.gameObject.SetActive(false);
			
			if(arryCookies != null)
			{
				for(int i=0;i<arryCookies.Count;i++)
				{
					if(arryCookies[i] is StorageCookie)
					{
						StorageCookie cookie = (StorageCookie)arryCookies[i];
						NGUITools.Destroy(cookie.gameObject);
					}else if(arryCookies[i] is StorageMaterial){
						StorageMaterial material = (StorageMaterial)arryCookies[i];
						NGUITools.Destroy(material.gameObject);
					}
				}
				
				arryCookies.Clear();
				arryCookies = null;
			}
			
			// Resets the panel to x = 0, matching cookiePage = 0.
			PanelCookie.transform.localPosition = new Vector3(0,PanelCookie.transform.localPosition.y,0);
			
			if(pageName.StartsWith("PageMaterial"))
			{
				LabelSellCount.gameObject.SetActive(false);
				LabelSellCoin.gameObject.SetActive(false);
				LabelStorageLimit.gameObject.SetActive(false);
				LabelMaterialLimit.gameObject.SetActive(true);
				CreateMaterial();
			}else{
				BtnSelectAll.gameObject.SetActive(true);
				DisableConfirm.gameObject.SetActive(true);
				LabelSellCount.gameObject.SetActive(true);
				LabelSellCoin.gameObject.SetActive(true);
				LabelStorageLimit.gameObject.SetActive(true);
				LabelMaterialLimit.gameObject.SetActive(false);
				SelectdAllChecked.gameObject.SetActive(false);
				LabelSellCount.text = sellCount.ToString();
				LabelSellCoin.text = sellCoin.ToString();
				
				CreateCookies();
			}
		}
		
	}
	
	
	/// <summary>
	/// Builds one tile per material type in the tab's group with positive stock, showing its count
	/// on the tile.
	/// </summary>
	void CreateMaterial()
	{
		int materialPage = 0;
		arryCookies = new ArrayList();
		if(nowPage.StartsWith("PageMaterial"))
		{
			materialPage = int.Parse(nowPage.Substring("PageMaterial".Length));
		}
		
		int cookieNum = 0;
		int cookieRemain = 0;
		for(int i=0;i<BaseMaterial.arryMaterial.Count;i++)
		{
			BaseMaterial mat = (BaseMaterial)BaseMaterial.arryMaterial[i];
			if(mat.group == arryGroup[materialPage])
			{
				int materialCount = Storage.GetStorageCount(mat.type,mat.id);
				if(materialCount > 0)
				{
					// Tiles form a 5-column, 3-row grid per page with pages 640 units apart; e.g.
					// the 18th tile (cookieNum 17) gives pageNum 1, remain 2, so x = -240 + 240 +
					// 640 = 640 and y = 110.
					pageNum = cookieNum/15;
					cookieRemain = cookieNum-pageNum*15;
					int posX = -240+120*(cookieRemain%5)+640*pageNum;
					int posY = 110-155*(cookieRemain/5);
					
					GameObject objCookie =  NGUITools.AddChild(PanelCookie.gameObject,prefebMaterial);
					objCookie.name = "Material_"+mat.id;
					objCookie.transform.localPosition = new Vector3(posX,posY,0);
					
					StorageMaterial material = objCookie.GetComponent<StorageMaterial>();
					material.OpenGui(mat,materialCount);
					
					arryCookies.Add(material);
					cookieNum++;
				}
			}
		}
		
		// The empty marker goes to the first slot when nothing was placed, or to the slot after
		// the last tile if that tile sits in the first row; e.g. 3 tiles leave remain 2, so it
		// lands at remain 3, x = 120.
		if(cookieNum == 0)
		{
			int posX = -240;
			int posY = 110;
			CookieEmpty.gameObject.SetActive(true);
			CookieEmpty.transform.localPosition = new Vector3(posX,posY,0);
		}else if(cookieRemain < 4)
		{
			cookieRemain++;
			int posX = -240+120*(cookieRemain%5) +640*pageNum;
			int posY = 110-155*(cookieRemain/5);
			CookieEmpty.gameObject.SetActive(true);
			CookieEmpty.transform.localPosition = new Vector3(posX,posY,0);
		}else{
			CookieEmpty.gameObject.SetActive(false);
		}
		
		ChangeCookiePage(0);
	}
	
	/// <summary>
	/// Builds one tile per stored cookie unit, so an entry with itemCount 3 yields three tiles
	/// named id_star_0 to id_star_2.
	/// </summary>
	void CreateCookies()
	{
		int starPage = -1;
		arryCookies = new ArrayList();
		if(nowPage.StartsWith("PageStar"))
		{
			starPage = int.Parse(nowPage.Substring("PageStar".Length));
		}
		
		int cookieNum = 0;
		int cookieRemain = 0;
		for(int i=0;i<Storage.arryStorages.Count;i++)
		{
			Storage st = (Storage)Storage.arryStorages[i];
			if(st.itemType == "COOKIE")
			{
				// Cookie item ids are expected as "recipeId_star"; int.Parse throws if the part
				// after the underscore is missing or not a number.
				string[] arryItem = st.itemId.Split(new char[]{'_'});
				string id = arryItem[0];
				int star = int.Parse(arryItem[1]);
				
				// Filters: all cookies on "PageAll", only subspecies on "PageSub", non-subspecies
				// of the matching star on star pages, otherwise the recipe id must equal the page
				// key.
				bool isAdded = false;
				if(nowPage == "PageAll")
				{
					isAdded = true;
				}else if(nowPage == "PageSub"){
					if(BaseRecipe.isSubspecies(id))
						isAdded = true;
				}else if(starPage >=0){
					if(starPage == star && !BaseRecipe.isSubspecies(id))
						isAdded = true;
				}else{
					if(id == nowPage)
						isAdded = true;
				}
				
				if(isAdded)
				{
					BaseRecipe recp = BaseRecipe.getRecipeByID(id);
					// Entries whose recipe id is not found are skipped and get no tile.
					if(recp != null)
					{
						for(int j=0;j<st.itemCount;j++)
						{
							pageNum = cookieNum/15;
							cookieRemain = cookieNum-pageNum*15;
							int posX = -240+120*(cookieRemain%5)+640*pageNum;
							int posY = 110-155*(cookieRemain/5);
							
							GameObject objCookie =  NGUITools.AddChild(PanelCookie.gameObject,prefebCookie);
							objCookie.name = id+"_"+star+"_"+j;
							objCookie.transform.localPosition = new Vector3(posX,posY,0);
							
							StorageCookie cookie = objCookie.GetComponent<StorageCookie>();
							cookie.OpenGui(recp,id,star);
							
							arryCookies.Add(cookie);
							cookieNum++;
						}
					}
				}
			}
		}
		
		
		if(cookieNum == 0)
		{
			int posX = -240;
			int posY = 110;
			CookieEmpty.gameObject.SetActive(true);
			CookieEmpty.transform.localPosition = new Vector3(posX,posY,0);
		}else if(cookieRemain < 4)
		{
			cookieRemain++;
			int posX = -240+120*(cookieRemain%5)+640*pageNum;
			int posY = 110-155*(cookieRemain/5);
			CookieEmpty.gameObject.SetActive(true);
			CookieEmpty.transform.localPosition = new Vector3(posX,posY,0);
		}else{
			CookieEmpty.gameObject.SetActive(false);
		}
		
		ChangeCookiePage(0);
	}
	
	void ClickCookieDir()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop");
		updateInfo(UIButton.current.name);

	}

	/// <summary>
	/// Moves one page left or right only when one exists; with 31 tiles (31-1)/15 = 2, so the last
	/// page index is 2.
	/// </summary>
	void updateInfo(string type)
	{
		
		switch(type)
		{
		case "BtnLeft":
			if(cookiePage > 0)
			{
				ChangeCookiePage(-1);
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop");
			}
			break;
		case "BtnRight":
			if(arryCookies != null)
			{
				int pageCount = (arryCookies.Count-1)/15;
				if(cookiePage < pageCount)
				{
					ChangeCookiePage(1);
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop");
				}
			}
			break;
		}
	
	}
	
	public void CloseGui()
	{
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Back_button");
		UiRoom.ActiveRoomObject(true);
		ClearPage();
		if(storage != null)
		{
			NGUITools.Destroy(storage);
			storage = null;
		}
		BaseMission.UpdateStatusProgress(false);
		if(UiMissionIcons.uiMissionIcons != null)
		{
			UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
		}
		if(UiQuickLaunch.uiQuickLaunch!=null)
		{
			UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
		}

		if(UiMainMenu.uiMenu!=null)
		{
			UiMainMenu.uiMenu.UpdatePlayerInfo();
		}

		UiRoom.isPauseEventCheck = false;
	}
	
	/// <summary>
	/// Called with a cookie's id and star when it is selected or deselected; non-subspecies cookies
	/// earn 10% more per star, e.g. base 50 at star 3 gives 50 + (int)15 = 65, while subspecies
	/// earn the flat base.
	/// </summary>
	public void SelecteCookie(bool isAdd,string cookieId,int star)
	{
		BaseRecipe recp = BaseRecipe.getRecipeByID(cookieId);
		if(recp != null)
		{
			int coin = recp.getCoin;
			if(!recp.isSubRecipe())
			{
				coin = recp.getCoin+(int)((float)recp.getCoin*(float)star*0.1f);
			}
			if(isAdd)
			{
				sellCount ++;
				sellCoin += coin;
			}else{
				sellCount --;
				sellCoin -= coin;
			}
		}
		LabelSellCount.text = sellCount.ToString();
		LabelSellCoin.text = sellCoin.ToString();
		
		// Selling is possible only while at least one cookie is selected.
		BtnConfirm.gameObject.SetActive(sellCount>0);
	}
	
	/// <summary>
	/// With add 0 it just applies the current page; otherwise it moves cookiePage and tweens the
	/// panel to x = -640 * cookiePage, finishing in CompletedCookiePage.
	/// </summary>
	void ChangeCookiePage(int add)
	{
		int cookie_start = 0;
		int cookie_end = 0;
		if(add != 0)
		{
			// Both arrows hide during the slide so no second page change can start mid-tween.
			BtnLeft.gameObject.SetActive(false);
			BtnRight.gameObject.SetActive(false);
			
			cookiePage += add;
			if(arryCookies != null && arryCookies.Count > 15)
			{
				cookie_start = cookiePage*15;
				cookie_end = (cookiePage+1)*15;
				
				// While sliding, both the old and new pages stay active; e.g. moving from page 0
				// to 1 keeps indices 0 to 29 visible until CompletedCookiePage narrows them to 15
				// to 29.
				if(add > 0)
				{
					cookie_start = (cookiePage-1)*15;
				}else if(add < 0){
					cookie_end = (cookiePage+2)*15;
				}
				for(int i=0;i<arryCookies.Count;i++)
				{
					Component cookie = (Component)arryCookies[i];
					cookie.gameObject.SetActive((i>=cookie_start && i<cookie_end));
				}
			}
			
			tweenCookie = TweenPosition.Begin(PanelCookie.gameObject,0.3f,new Vector3(-640*cookiePage,0,0));
			EventDelegate.Add(tweenCookie.onFinished,CompletedCookiePage);
		}else{
			cookie_start = cookiePage*15;
			CompletedCookiePage();
		}
	}
	
	/// <summary>
	/// Settles the page: refreshes the select-all checkmark on cookie pages, sets arrow visibility
	/// from cookiePage and pageNum, and leaves only this page's tiles active.
	/// </summary>
	void CompletedCookiePage()
	{
		if(!nowPage.StartsWith("PageMaterial"))
		{
			CheckSelectAll();
		}
		
		if(cookiePage == 0)
		{
			BtnLeft.gameObject.SetActive(false);
		}else if(cookiePage != 0){
			BtnLeft.gameObject.SetActive(true);
		}
		
		if(cookiePage == pageNum)
		{
			BtnRight.gameObject.SetActive(false);
		}else if(pageNum != 0){
			BtnRight.gameObject.SetActive(true);
		}
		
		int cookie_start = cookiePage*15;
		int cookie_end = (cookiePage+1)*15;
		if(arryCookies != null && arryCookies.Count > 15)
		{
			for(int i=0;i<arryCookies.Count;i++)
			{
				Component cookie = (Component)arryCookies[i];
				cookie.gameObject.SetActive((i>=cookie_start && i<cookie_end));
			}
		}
		
		// The empty marker stays visible only while this page holds fewer than five tiles, i.e. it
		// only shows when it lies in the first row.
		if((arryCookies.Count-cookie_start) < 5)
		{
			CookieEmpty.gameObject.SetActive(true);
		}else{
			CookieEmpty.gameObject.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Asks for confirmation showing the total coin value; ConfirmSellCookie receives the answer.
	/// </summary>
	void ClickConfirm()
	{
		if(sellCount > 0)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.StorageMsgSellSubject,"Coin_"+sellCoin,AllTag.ButtonOK,AllTag.ButtonCancel,ConfirmSellCookie);
		}
	}
	
	/// <summary>
	/// On OK (sel 1), groups the selected tiles by recipe id and star into CookieSummary entries
	/// with counts, e.g. two selected A stars 2 and one B star 0 give [A,2,2] and [B,0,1].
	/// </summary>
	void ConfirmSellCookie(int sel)
	{
		if(sel == 1 && arryCookies != null)
		{
			UiLoading.Beginning("alpha");
			int cookieCount = 0;
			ArrayList arryCookie = new ArrayList();
			for(int i=0;i<arryCookies.Count;i++)
			{
				StorageCookie cookie = (StorageCookie)arryCookies[i];
				if(cookie.IsSelected())
				{
					bool isExists = false;
					for(int j=0;j<arryCookie.Count;j++)
					{
						BaseParameters.CookieSummary summary = (BaseParameters.CookieSummary)arryCookie[j];
						if(summary.cookieId == cookie.cookieId && summary.star == cookie.star)
						{
							isExists = true;
							summary.count ++;
							cookieCount ++;
							break;
						}
					}
					
					if(!isExists)
					{
						BaseParameters.CookieSummary summary = new BaseParameters.CookieSummary();
						summary.cookieId = cookie.cookieId;
						summary.star = cookie.star;
						summary.count = 1;
						cookieCount ++;
						arryCookie.Add(summary);
					}
				}
			}
			
			//檢查任務進度			
			ArrayList arryResult = BaseMission.AddProgressByRule("賣甜點",cookieCount);
			
			// Coins are credited locally before the save; CompletedSave rebuilds the page once the
			// save reports success.
			Player.myPlayer.gameCoin = Player.myPlayer.gameCoin+sellCoin;
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_Oven_Buy");
			Save2DB.SellCookies(sellCount,sellCoin,arryCookie,CompletedSave,arryResult);
			LabelStorageLimit.text = AllTag.StorageCookieCnt.Replace("#num#",Storage.GetAllCookieCountUpStar(-1)+"/"+BaseParameters.GetMaxStorageCookie());
		}
	}
	
	/// <summary>
	/// Shared save callback for selling and storage upgrades; on result code 1 it refreshes the
	/// player header and both limit labels and rebuilds the current page, dropping sold tiles and
	/// selections.
	/// </summary>
	void CompletedSave(int resultCode,string descript)
	{		
		if(resultCode == 1)
		{
			titleInfo.updateInfo();
			
			LabelStorageLimit.text = AllTag.StorageCookieCnt.Replace("#num#",Storage.GetAllCookieCountUpStar(-1)+"/"+BaseParameters.GetMaxStorageCookie());
			LabelMaterialLimit.text = AllTag.StorageMaterialMax.Replace("#num#",BaseParameters.GetMaxStorageMaterial()+"");
			ChangePage(nowPage,true);
			BaseMission.UpdateStatusProgress(false);
			if(UiMissionNotify.uiMissionNotify != null)
			{
				UiMissionNotify.uiMissionNotify.CheckMissionNotify();
			}
		}
	}

	/// <summary>
	/// The clicked label's name picks the cookie or material storage upgrade item; the buy prompt
	/// answers through ConfrimedBuy.
	/// </summary>
	void ClickUpgradeLimite()
	{
		
		
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button");
		switch(UIButton.current.name)
		{
		case "LabelStorageLimit":
			buyItemDate = BaseStoreItem.getItemByTypeTypeId("ART","StorageCookie");
			break;
		case "LabelMaterialLimit":
			buyItemDate = BaseStoreItem.getItemByTypeTypeId("ART","StorageMaterial");
			break;
		default:
			buyItemDate = null;
			break;
		}
		
		if(buyItemDate != null)
		{
			string msg = AllTag.ItemMsgBuyContent;
			msg = msg.Replace("#name#",buyItemDate.name);
			
			UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject,msg,buyItemDate.picture, buyItemDate.currency+"_"+buyItemDate.price,AllTag.ButtonCancel,null,ConfrimedBuy,0);

		}
		
	}
	
	/// <summary>
	/// Only OK (sel 1) continues; the balance is checked in the item's currency, coins or gems,
	/// before the purchase is applied and saved.
	/// </summary>
	void ConfrimedBuy(int sel)
	{
		if(sel != 1) return;
		
		if(buyItemDate != null)
		{
			switch(buyItemDate.currency)
			{
			case "Coin":
				
				if(Player.myPlayer.gameCoin >= buyItemDate.price)
				{
					StoreItem.CaculateBuyResult(buyItemDate);
					Save2DB.SaveStore("Storage","tradeOk",0,CompletedSave,new BaseStoreItem[]{buyItemDate});

				}else if(UiPopMsg.uiPopMsg != null){
					// When the balance is short, the prompt's OK leads to GotoStore.
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject,AllTag.ItemMsgNoCoinContent,AllTag.ButtonOK,AllTag.ButtonCancel,GotoStore,true);
				}
				break;
			case "Gem":
				if(Player.myPlayer.enjoyCoin >= buyItemDate.price)
				{
					StoreItem.CaculateBuyResult(buyItemDate);
					Save2DB.SaveStore("Storage","tradeOk",0,CompletedSave,new BaseStoreItem[]{buyItemDate});
				}else if(UiPopMsg.uiPopMsg != null){
					UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject,AllTag.ItemMsgNoGemContent,AllTag.ButtonOK,AllTag.ButtonCancel,GotoStore,true);
				}
				break;
			}
		}
		
	}

	/// <summary>
	/// On OK, closes this screen before opening the store on its gem page.
	/// </summary>
	void GotoStore(int sel)
	{
		if(sel == 1)
		{
			CloseGui();
			UiStore.uiStore.OpenGui("AddGem",Player.myPlayer.arryMasters,null,string.Empty);
		}
	}
}
