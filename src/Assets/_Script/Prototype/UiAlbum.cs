/*
 * Runs the album screen. OpenGui loads event XML into Album.arryAllEvents once, using the Japanese
 * file when the language is Japanese, then builds the panel with two tabs, "main" and "active". It
 * queues any missing ad pictures and, when loading finishes, PopGui opens the requested page. All
 * content lives in one scroll view. Each level (roleList, chapterList, eventList) destroys the
 * previous rows, stacks new rows downward by subtracting fixed heights from startPosY, decides
 * isScrolled from the overflow, then calls ResetScrollPostion. layerNow records the current level,
 * and ClickClose steps back one level, tearing down the whole album from roleList.
 */
using System.Collections;
using UnityEngine;

public class UiAlbum : MonoBehaviour {
	/// <summary>
	/// If this is set when a page is entered, ChangePage jumps straight to that event's list
	/// instead of the page root, then clears it.
	/// </summary>
	public static BaseEvent playEvent = null;
	/// <summary>
	/// Holds the current tab, "main" or "active"; CreateChapterName, CreateEventList and ClickClose
	/// all branch on it.
	/// </summary>
	public static string pageNow = null;
	public static string preLeveName = null;
	/// <summary>
	/// Distinct chapter keys, in first-seen order, for the story opened by CreateChapterName.
	/// CreateEventList uses it to step to the previous or next chapter. It is cleared when the
	/// album closes.
	/// </summary>
	static ArrayList arryChaptersName = null;

	public GameObject prefebMain;
	public GameObject prefebPage;
	public GameObject prefebStoryName;
	public GameObject prefebStorySubject;
	public GameObject prefebChapter;
	public GameObject prefebChapterName;
	public GameObject prefebEventName;
	public GameObject prefebAD;
	public GameObject prefebNewIcon;
	private GameObject albumMain;
	private AlbumPage[] arryPageButton;
	/// <summary>
	/// Every row object at the current level; ClearList destroys all of them.
	/// </summary>
	private ArrayList arryObjects = null;
	private UITexture TextureInfo;
	private GameObject Contents;
	private UIPanel AlbumPanel;
	private UIScrollView scrollView;
	/// <summary>
	/// The page asked for in OpenGui; PopGui applies it after loading and then clears it.
	/// </summary>
	private string preparePage = null;
	
	/// <summary>
	/// Tab order; index i matches the button name "AlbumPage_i" that ClickPage parses.
	/// </summary>
	private string[] arryPageType = new string[]{"main","active"};
	/// <summary>
	/// Holds "roleList", "chapterList" or "eventList" and decides what ClickClose does.
	/// </summary>
	private string layerNow = null;
	private AlbumStorySubject albumStorySubject = null;
	private string[] arryMainItems = new string[]{"StartUp" , "Role01" , "Role02" , "Role03" , "Role04"};
	private string roleid;
	/// <summary>
	/// Height of the top header; it is subtracted from the screen height for the clip region and
	/// for every overflow test.
	/// </summary>
	private float titleH = 186;
	/// <summary>
	/// Each Create method sets this before calling ResetScrollPostion, which enables the scroll
	/// view only when it is true.
	/// </summary>
	private bool isScrolled = true;
	public static UiAlbum uiAlbum = null;
	void Awake(){
		uiAlbum = this;
	}
	void Start () {
	}
	void Update () {
	}
	public void OpenGui(string page=null,string roleid=null){
		// Opening the album while it is already open does nothing.
		if(albumMain==null){
			UiMainRoom.fromWhere = UiRoom.FromWhere.FromAlbum;
			this.roleid = roleid;
			preparePage = page;
			//------初始化資料-------//
			if(Album.arryAllEvents==null){
				Album.arryAllEvents = new ArrayList();
				for(int i=0;i<arryMainItems.Length;i++){
					if(Global.Language==SystemLanguage.Japanese){
						BaseEvent.LoadXml(Album.arryAllEvents , arryMainItems[i] , "dao/"+arryMainItems[i]+"/BaseEvents_jp" , true);
					}else{
						BaseEvent.LoadXml(Album.arryAllEvents , arryMainItems[i] , "dao/"+arryMainItems[i]+"/BaseEvents" , true);
					}
				}
			}
			//------加入主畫面-------//
			albumMain = NGUITools.AddChild(gameObject, prefebMain);
			AlbumPanel = EnjoyGameObject.GetComponent<UIPanel>(albumMain , "AlbumPanel");
			UITexture albumTop = EnjoyGameObject.GetComponent<UITexture>(albumMain , "AlbumTop");
			albumTop.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2,0);
			scrollView = EnjoyGameObject.GetComponent<UIScrollView>(AlbumPanel.gameObject , "Scroll View");
			Contents = EnjoyGameObject.getChildGameObject(scrollView.gameObject , "Contents");
			Contents.transform.localPosition = new Vector3(0,-400,0);
			EnjoySubject titlename = EnjoyGameObject.GetComponent<EnjoySubject>(AlbumPanel.gameObject , "EnjoySubject");
			titlename.OpenGui(AllTag.AlbumSubject);
			//------加入頁面-------//
			string[] labelText = new string[]{AllTag.AlbumPage1,AllTag.AlbumPage2};
			// The tabs are placed at x -240 and x -100 (140 apart), both at y -145.
			int posX = -240;
			int posY = -145;
			arryPageButton = new AlbumPage[arryPageType.Length];
			for(int i=0 ; i<arryPageType.Length ; i++){
				GameObject page1 = NGUITools.AddChild(albumTop.gameObject, prefebPage);
				page1.transform.localPosition = new Vector3(posX,posY,0);
				page1.name = "AlbumPage_" + i;
				UILabel labelPageName = EnjoyGameObject.GetComponent<UILabel>(page1 , "LabelPageName");
				labelPageName.text = labelText[i];
				arryPageButton[i] = page1.GetComponent<AlbumPage>();
				UIButton btnPage = page1.GetComponent<UIButton>();
				
				EventDelegate.Add(btnPage.onClick, ClickPage);
				posX += 140;
				// Only the first tab starts selected.
				arryPageButton[i].SetSelected(i==0);
				//加入New Icon EVENT頁
				if(arryPageType[i]=="active"){
					if(Album.HasNewAlbum()){
						GameObject itemIcon = NGUITools.AddChild(page1 , prefebNewIcon);
						itemIcon.name = "NewNum";
						itemIcon.transform.localPosition = new Vector3(60,25,0);
					}
				}
			}
			UIPanel panel = scrollView.GetComponent<UIPanel>();
			float scrollHeight = ScreenScale.screenHeight - titleH;
			// For example, a screen height of 1136 gives a clip 950 units tall, centred at y -93.
			panel.baseClipRegion = new Vector4(0,-titleH*0.5f,640,scrollHeight);
			//------加入廣告-------//
			ArrayList arryBanner = BaseAdBanner.GetAdBannerStartWith("UI_Album_");
			if(arryBanner!=null){
				for(int i=0 ; i<arryBanner.Count ; i++){
					BaseAdBanner banner = arryBanner[i] as BaseAdBanner;
					// Only pictures not already stored under "AD" are queued for loading.
					EnjoyAsset item = EnjoyAsset.GetAssetById(banner.picture,"AD");
					if(item==null){
						EnjoyAsset.AddAsset(banner.picture , "AD" , true);
					}
				}
			}
			// UpdateAdBanner runs once loading finishes; it builds the page before ending the
			// overlay.
			UiLoading.loading.LoadAssetBundle(true,UpdateAdBanner);
			UiPlayerNormal.EnablePlayerNormal(false);
		}
	}
	private void UpdateAdBanner(){
		PopGui();
		UiLoading.Ending();
	}
	private void PopGui(){
		if(preparePage!=null){
			ChangePage(preparePage , true);
			preparePage = null;
		}else{
			ChangePage(arryPageType[0] , true);
		}
		// BtnClose is looked up under this component's own object, not under albumMain.
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(gameObject , "BtnClose");
		EventDelegate.Add(btnClose.onClick, ClickClose);
		EnjoyEscape.addEscapeEvent(ClickClose);
		//主選單進入，處理主選單
		if(UiMainRoom.roomMain!=null){
			UiMainRoom.uiMainRoom.StopControl(true);
		}
	}
	void ClickClose(){
		// The Escape handler is removed on every call; the inner levels register it again so
		// Escape keeps stepping back.
		EnjoyEscape.eventRemove();
		switch(layerNow){
		case "roleList":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Back_button" ,1);
			ClearList();
			//主選單進入
			if(UiMainRoom.roomMain!=null){
				UiMainRoom.uiMainRoom.StopControl(false);
			}
			if(arryChaptersName!=null){
				arryChaptersName.Clear();
				arryChaptersName = null;
			}
			UiRoom.isPauseEventCheck = false;
			playEvent = null;
			NGUITools.Destroy(albumMain);
			albumMain = null;
			UiPlayerNormal.EnablePlayerNormal(true);
			break;
		case "chapterList":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Back_button" ,1);
			EnjoyEscape.addEscapeEvent(ClickClose);
			ChangePage(pageNow , false);
			break;
		case "eventList":
			EnjoyEscape.addEscapeEvent(ClickClose);
			if(albumStorySubject!=null){
				// At the event level, going back is handed to the story subject header.
				albumStorySubject.ClicBack();
			}
			break;
		}
	}
	void ClickPage(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Screen_pop" ,1);
		// For example, a button named "AlbumPage_1" gives the substring "1", which is index 1, the
		// "active" page.
		int index = int.Parse(UIButton.current.name.Substring("AlbumPage_".Length));
		ChangePage(arryPageType[index] , false);
	}
	private void ClearList(){
		if(arryObjects!=null){
			for (int i=0; i<arryObjects.Count; i++) {
				NGUITools.Destroy(arryObjects[i] as GameObject);
			}
			arryObjects.Clear();
			arryObjects = null;
		}
	}
	/// <summary>
	/// isEntry is true only when called from PopGui, so playEvent is used only on entry, while a
	/// pending roleid is used once whenever the "active" page is built.
	/// </summary>
	private void ChangePage(string pageName , bool isEntry){
		pageNow = pageName;
		for(int i=0  ; i<arryPageType.Length ; i++){
			if(arryPageButton[i]!=null){
				arryPageButton[i].SetSelected(arryPageType[i]==pageName);
			}
		}
		ClearList();
		arryObjects = new ArrayList();
		switch(pageName){
		case "main":
			if(isEntry && playEvent!=null){
				// The "main" page keys events by storyId and chapter, while "active" passes
				// chapter and chapterName, the same keys CreateChapterName uses for gacha events.
				CreateEventList(playEvent.storyId , playEvent.chapter , 0 , false);
				playEvent = null;
			}else{
				CreateStoryName(arryMainItems);
			}
			break;
		case "active":
			if(isEntry && playEvent!=null){
				CreateEventList(playEvent.chapter , playEvent.chapterName , 0 , false);
				playEvent = null;
			}else if(roleid!=null){
				uiAlbum.CreateChapterName(roleid);
				roleid = null;
			}else{
				CreateActivePage();
			}
			break;
		default:
			// An unknown page name shows no rows and drops playEvent.
			playEvent = null;
			break;
		}
	}
	
	/// <summary>
	/// Without fade, the content snaps to the origin. With fade, the content starts one screen
	/// lower and tweens up over 0.5 seconds; the spring target is (scrollHeight - titleH) * 0.5, so
	/// a screen height of 1136 gives 382.
	/// </summary>
	private void ResetScrollPostion(bool isFade){
		if(!isFade){
			Contents.transform.localPosition = Vector3.zero;
			scrollView.ResetPosition();
		}else{
			scrollView.ResetPosition();
			Contents.transform.localPosition = new Vector3(0,-ScreenScale.screenHeight,0);
			float scrollHeight = ScreenScale.screenHeight - titleH;
			float posY = (scrollHeight - titleH) * 0.5f;
			scrollView.GetComponent<SpringPanel>().target.y = posY;
			scrollView.GetComponent<SpringPanel>().enabled = true;
			TweenPosition tween = TweenPosition.Begin(Contents, 0.5f, Vector3.zero);
			tween.method = UITweener.Method.EaseIn;
		}
		// Scrolling is enabled only when the rows overflow the visible area.
		scrollView.enabled = isScrolled;
	}
	void CreateActivePage(){
		layerNow = "roleList";
		float startPosY = 0;
		//加入廣告
		BaseAdBanner adBanner1 = BaseAdBanner.GetAdBanner("UI_Album_AD2");
		if(adBanner1!=null){
			GameObject adBanner = NGUITools.AddChild(Contents, prefebAD);
			adBanner.transform.localPosition = new Vector3(0,startPosY,0);
			AdBanner adBannerScript = adBanner.GetComponent<AdBanner>();
			// AdBanner.OpenGui returns a value that pushes the following rows down.
			startPosY -= adBannerScript.OpenGui(adBanner1 , 640);
			arryObjects.Add(adBanner);
		}
		// Five fixed categories, each row 156 units apart.
		string[] arryStorNames = new string[]{"Role01" , "Role02" , "Role03" , "Role04" , "Other"};
		for (int i=0;i<arryStorNames.Length;i++) {
			GameObject item = NGUITools.AddChild(Contents, prefebStoryName);
			AlbumStoryName ins = item.GetComponent<AlbumStoryName>();
			ins.OpenGui(i , arryStorNames[i] , "active" , prefebNewIcon);
			item.transform.localPosition = new Vector3(0,startPosY,0);
			startPosY -= 156;
			arryObjects.Add(item);
		}
		// For example, with a screen height of 1136 and no banner, five rows leave startPosY at
		// -780; 1136 - 186 - 780 = 170, which is not below zero, so scrolling is off.
		isScrolled = ((ScreenScale.screenHeight - titleH + startPosY) < 0);
		ResetScrollPostion(true);
	}
	void CreateStoryName(string[] arryStorNames){
		layerNow = "roleList";
		float startPosY = 0;
		//加入廣告
		BaseAdBanner adBanner1 = BaseAdBanner.GetAdBanner("UI_Album_AD1");
		if(adBanner1!=null){
			GameObject adBanner = NGUITools.AddChild(Contents, prefebAD);
			adBanner.transform.localPosition = new Vector3(0,startPosY,0);
			AdBanner adBannerScript = adBanner.GetComponent<AdBanner>();
			startPosY -= adBannerScript.OpenGui(adBanner1 , 640);
			arryObjects.Add(adBanner);
		}
		if(arryStorNames!=null){
			for (int i=0;i<arryStorNames.Length;i++) {
				GameObject item = NGUITools.AddChild(Contents, prefebStoryName);
				AlbumStoryName ins = item.GetComponent<AlbumStoryName>();
				ins.OpenGui(i , arryStorNames[i] , "main" , prefebNewIcon);
				item.transform.localPosition = new Vector3(0,startPosY,0);
				startPosY -= 156;
				arryObjects.Add(item);
			}
		}
		// Uses the same overflow test as CreateActivePage.
		isScrolled = ((ScreenScale.screenHeight - titleH + startPosY) < 0);
		ResetScrollPostion(true);
	}
	
	/// <summary>
	/// Rebuilds arryChaptersName from scratch each time this is called.
	/// </summary>
	public void CreateChapterName(string storyId){
		layerNow = "chapterList";
		ClearList();
		if(arryChaptersName!=null){
			arryChaptersName.Clear();
			arryChaptersName = null;
		}
		arryObjects = new ArrayList();
		int startPosY = 0;
		//加入故事標題
		GameObject itemStorySubject = NGUITools.AddChild(Contents, prefebStorySubject);
		AlbumStorySubject itemAlbumStorySubject = itemStorySubject.GetComponent<AlbumStorySubject>();
		itemStorySubject.transform.localPosition = new Vector3(0,startPosY,0);
		startPosY -= 170;
		arryObjects.Add(itemStorySubject);
		itemAlbumStorySubject.OpenGui(false , storyId , pageNow);
		//分析chapterName
		switch(pageNow){
		case "main":
			if(Album.arryAllEvents!=null){
				arryChaptersName = new ArrayList();
				for(int i=0 ; i<Album.arryAllEvents.Count ; i++){
					BaseEvent singleEvent = Album.arryAllEvents[i] as BaseEvent;
					// On the "main" page, chapters come from events whose storyId matches; a null
					// chapter is skipped.
					if(singleEvent.storyId == storyId){
						if(singleEvent.chapter!=null && arryChaptersName.IndexOf(singleEvent.chapter)<0){
							arryChaptersName.Add(singleEvent.chapter);
						}
					}
				}
			}
			break;
		case "active":
			if(BaseGacha.arryEvents!=null){
				arryChaptersName = new ArrayList();
				for(int i=0 ; i<BaseGacha.arryEvents.Count ; i++){
					BaseEvent singleEvent = BaseGacha.arryEvents[i] as BaseEvent;
					// On the "active" page, storyId is compared with the event's chapter, and
					// names are taken from chapterName.
					if(storyId == singleEvent.chapter){
						if(arryChaptersName.IndexOf(singleEvent.chapterName)<0){
							arryChaptersName.Add(singleEvent.chapterName);
						}
					}
				}
			}
			break;
		}
		//加入目錄
		if(arryChaptersName!=null){
			for (int i=0;i<arryChaptersName.Count;i++) {
				switch(pageNow){
				case "main":
					GameObject item = NGUITools.AddChild(Contents, prefebChapterName);
					AlbumEventName itemEvent = item.GetComponent<AlbumEventName>();
					itemEvent.OpenGui(i , storyId , (string)arryChaptersName[i] , null);
					item.transform.localPosition = new Vector3(0,startPosY,0);
					startPosY -= 135;
					arryObjects.Add(item);
					break;
				case "active":
					// Only chapters with an opened count above zero get a row, but
					// arryChaptersName keeps all of them, so stepping in CreateEventList can reach
					// a chapter that has no row.
					int countNum = BaseGacha.GetEventOpened(storyId , (string)arryChaptersName[i]);
					if(countNum>0){
						item = NGUITools.AddChild(Contents, prefebChapterName);
						itemEvent = item.GetComponent<AlbumEventName>();
						itemEvent.OpenGuiEvent(i , storyId , (string)arryChaptersName[i] , null , prefebNewIcon , countNum);
						item.transform.localPosition = new Vector3(0,startPosY,0);
						startPosY -= 135;
						arryObjects.Add(item);
					}
					break;
				}
			}
		}
		//處理無章節
		UILabel labelNoEvent = EnjoyGameObject.GetComponent<UILabel>(itemStorySubject , "LabelNoEvent");
		// The no-event label stays visible only when no chapter names were collected.
		if(arryChaptersName==null || arryChaptersName.Count<=0){
		}else{
			labelNoEvent.gameObject.SetActive(false);
		}
		isScrolled = ((ScreenScale.screenHeight - titleH + startPosY) < 0);
		ResetScrollPostion(true);
	}
	/// <summary>
	/// A dir of -1 or +1 moves to the neighbouring chapter in arryChaptersName, wrapping around at
	/// either end.
	/// </summary>
	public void CreateEventList(string storyId , string chapter , int dir=0 , bool isFade=true){
		layerNow = "eventList";
		ClearList();
		if(dir!=0){
			//寻找上一话或下一话的索引
			int index = arryChaptersName.IndexOf(chapter) + dir;
			if(index<0){
				//如果是上一话，转为最后一话
				index = (arryChaptersName.Count - 1);
			}else if(index>=arryChaptersName.Count){
				//如果是下一话，转为第一话
				index = 0;
			}
			chapter = (string)arryChaptersName[index];
		}
		arryObjects = new ArrayList();
		int startPosY = 0;
		//加入故事標題
		GameObject itemStorySubject = NGUITools.AddChild(Contents, prefebStorySubject);
		albumStorySubject = itemStorySubject.GetComponent<AlbumStorySubject>();
		albumStorySubject.OpenGui(true , storyId , pageNow);
		// The subject header is drawn 15 units above its slot, which takes 205 units in total.
		itemStorySubject.transform.localPosition = new Vector3(0,startPosY - 15,0);
		startPosY -= 205;
		arryObjects.Add(itemStorySubject);
		//加目录
		GameObject itemChapter = NGUITools.AddChild(Contents, prefebChapter);
		AlbumChapter itemAlbumChapter = itemChapter.GetComponent<AlbumChapter>();
		// Tells the chapter header whether more than one chapter exists.
		itemAlbumChapter.OpenGui(storyId , chapter , arryChaptersName.Count>1 , pageNow);
		itemChapter.transform.localPosition = new Vector3(0,startPosY,0);
		startPosY -= 60;
		arryObjects.Add(itemChapter);
		//----這樓重點不同-------//
		switch(pageNow){
		case "main":
			//加入劇情
			if(Album.arryAllEvents!=null){
				int index = 0;
				for(int i=0 ; i<Album.arryAllEvents.Count ; i++){
					BaseEvent singleEvent = Album.arryAllEvents[i] as BaseEvent;
					if(singleEvent.storyId == storyId){
						if(singleEvent.chapter == chapter){
							GameObject itemEvent = NGUITools.AddChild(Contents, prefebEventName);
							AlbumEventName itemEventName = itemEvent.GetComponent<AlbumEventName>();
							itemEventName.OpenGui(index , singleEvent.id , singleEvent.chapter , singleEvent);
							itemEvent.transform.localPosition = new Vector3(0,startPosY,0);
							startPosY -= 115;
							arryObjects.Add(itemEvent);
							index++;
						}
					}
				}
			}
			break;
		case "active":
			//加入劇情
			if(BaseGacha.arryEvents!=null){
				int index = 0;
				for(int i=0 ; i<BaseGacha.arryEvents.Count ; i++){
					BaseEvent singleEvent = BaseGacha.arryEvents[i] as BaseEvent;
					if(singleEvent.chapter == storyId){
						if(singleEvent.chapterName == chapter){
							// On the "active" page, an event is listed only if its EPISODE storage
							// count is above zero.
							if(Storage.GetStorageCount("EPISODE", singleEvent.id) > 0){
								GameObject itemEvent = NGUITools.AddChild(Contents, prefebEventName);
								AlbumEventName itemEventName = itemEvent.GetComponent<AlbumEventName>();
								itemEventName.OpenGuiEvent(index , singleEvent.id , singleEvent.chapter , singleEvent , prefebNewIcon , 1);
								itemEvent.transform.localPosition = new Vector3(0,startPosY,0);
								startPosY -= 120;
								arryObjects.Add(itemEvent);
								index++;
							}
						}
					}
				}
			}
			break;
		}
		//處理無劇情
		UILabel labelNoEvent = EnjoyGameObject.GetComponent<UILabel>(itemStorySubject , "LabelNoEvent");
		// The no-event label is always hidden at the event level.
		labelNoEvent.gameObject.SetActive(false);
		isScrolled = ((ScreenScale.screenHeight - titleH + startPosY) < 0);
		ResetScrollPostion(isFade);
	}
	/// <summary>
	/// Loads the level named in the static preLeveName, so it can be called without an album
	/// instance.
	/// </summary>
	public static void CompletedTalk(){
		Global.EnjoyLoadLevel(preLeveName);
	}
}
