/*
 * Builds and runs the friend panel. openGui pauses the room and creates the main prefab. It loads
 * friend data from Save2DB when nothing is cached, then continues in loadComplete, which picks the
 * page and queues advert assets. After the asset bundle loads, setPageTag builds the four tabs and
 * calls showPage. showPage always runs updatePageTag, which clears the old rows and selects a tab,
 * and then updatePage, which builds the header, the sorted friend rows and the scroll spring.
 * State is shared through the static pageIndex and through nowPage, arrayLists, objFriendInfo and
 * friendAD, and ClickClose undoes everything openGui set up.
 */
using UnityEngine;
using System.Collections;

public class UiFriend : MonoBehaviour
{
    /// <summary>
    /// checkAutoUpdate compares the minutes elapsed since this stamp with
    /// BaseParameters.autoRefreshTime. If nothing else assigns it first, its default value makes
    /// the first check after start-up refresh.
    /// </summary>
    public static System.DateTime baseUpdateTime;

    /// <summary>
    /// Set in Start; the static visitRoom uses it to close the panel when the player visits their
    /// own room.
    /// </summary>
    public static UiFriend uiFriend;
    public GameObject prefebFriendMain;									//自動產生的的UIMain
    public GameObject prefebFriendPage;
    public GameObject prefebFriendPageInfo;
    public GameObject prefebPageRecommend;
    public GameObject prefebBtnRefresh;
    public GameObject prefebFriendItem;                                  //產生的列表內容
    public GameObject prefabAd;

    /// <summary>
    /// Holds the tab label of the shown page. updatePageTag only changes tab selection when this
    /// differs, so clearing it to empty forces a reselect.
    /// </summary>
    public string nowPage;

    private GameObject objFriend;											//自動產生的UIMain	
    private GameObject objFriendInfo;                                      //產生的介紹
    private UIScrollView ScrollView;
    private GameObject Contents;
    /// <summary>
    /// Tab labels in a fixed order: 0 friends, 1 recommend, 2 invite, 3 pending. pageIndex indexes
    /// this array, and the labels also become the tab object names that ClickPage matches.
    /// </summary>
    private string[] arryPageName;
    /// <summary>
    /// TagPage components created by setPageTag, in the same order as arryPageName.
    /// </summary>
    private ArrayList arrayPages;

    /// <summary>
    /// Row objects of the current page, in the same order as nowFriend after sorting; releaseList
    /// destroys them and nulls the list.
    /// </summary>
    private ArrayList arrayLists;
    private string pageType;
    private ArrayList nowFriend;
    private Friend clickFriendInfo;
    /// <summary>
    /// Static, so the last chosen tab survives closing and reopening the panel.
    /// </summary>
    private static int pageIndex;

    /// <summary>
    /// Vertical spacing between rows, used both for placing rows and for the scroll limits.
    /// </summary>
    private int listHeight = 170;

    private EnjoySubject subject;
    private GameObject friendAD;

    /// <summary>
    /// The friend shown in the visit popup, kept so visitMsgBack can act on the choice.
    /// </summary>
    private Friend tempVisitInfo;

    void Start()
    {
        uiFriend = this;
    }

    public void openGui(string pageType = "FRIEND")
    {
        // Hides room objects and stops room control while the panel is open; ClickClose restores
        // both.
        UiRoom.ActiveRoomObject(false);
        this.pageType = pageType;
        // The order here fixes the meaning of pageIndex and the left-to-right order of the tabs.
        arryPageName = new string[] { AllTag.FriendTagFriend, AllTag.FriendTagRecommend, AllTag.FriendTagInvite, AllTag.FriendTagPending };

        if (UiMainRoom.uiMainRoom != null)
        {
            UiMainRoom.uiMainRoom.StopControl(true);
        }		
        // Every panel element is created under this root, so destroying it in ClickClose removes
        // the whole panel.
        objFriend = NGUITools.AddChild(this.gameObject, prefebFriendMain);
		
		UIPanel uiPanel= EnjoyGameObject.GetComponent<UIPanel>(objFriend, "PagePanel");
        subject = EnjoyGameObject.GetComponent<EnjoySubject>(uiPanel.gameObject, "EnjoySubject");

		UITexture uiTexture =  EnjoyGameObject.GetComponent<UITexture>(uiPanel.gameObject, "PageTop");
		// Puts the top bar at the upper screen edge, half the screen height above centre.
		uiTexture.transform.localPosition = new Vector3(0, ScreenScale.screenHeight/2,0);
        GameObject objBtnRefresh = NGUITools.AddChild(uiTexture.gameObject, prefebBtnRefresh);
        objBtnRefresh.transform.localPosition = new Vector2(250, -50);
        UIButton btnRefresh = objBtnRefresh.GetComponent<UIButton>();
        EventDelegate.Add(btnRefresh.onClick, new EventDelegate.Callback(clickRefreshFriend));
		
		UIButton uiButton= EnjoyGameObject.GetComponent<UIButton>(objFriend, "BtnClose");
        EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(ClickClose));
        // Lets the escape key close the panel; ClickClose removes the event again.
        EnjoyEscape.addEscapeEvent(ClickClose);

        ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(uiPanel.gameObject, "Scroll View");
        Contents = EnjoyGameObject.getChildGameObject(ScrollView.gameObject, "Contents");
        // The list starts one screen below its final place and is tweened up to zero in
        // setPageTag.
        Contents.transform.localPosition = new Vector3(0, -ScreenScale.screenHeight, 0); 			
		
        // An empty recommend list is taken to mean friend data has not been loaded, so it is
        // fetched with loadComplete as the callback; otherwise loadComplete runs at once.
        if (Friend.getFriendCntByType("RECOMMEND") == 0)
        {
            loadFriendData();
        }
        else
        {
            loadComplete(1, string.Empty);
        }
    }

    private void loadFriendData()
    {
        Save2DB.refreshFriend("InitLoad", loadComplete);
    }

    /// <summary>
    /// The result arguments are not read. pageType maps to a tab index; for example, "FRIEND" with
    /// zero friends falls back to index 1 and "RECOMMEND". An unmatched pageType keeps the previous
    /// static index.
    /// </summary>
    private void loadComplete(int resultCode, string resultScript)
    {
        updateSubjectInfo();
        switch (pageType)
        {
            case "FRIEND":
                pageIndex = 0;
                int friendCnt = Friend.getFriendCntByType("FRIEND");
                if (friendCnt == 0)
                {
                    pageIndex = 1;
                    pageType = "RECOMMEND";
                }
                break;
            case "RECOMMEND":
                pageIndex = 1;
                break;
            case "INVITE":
                pageIndex = 2;
                break;
            case "PENDING":
                pageIndex = 3;
                break;
        }

        // Registers each "UI_FriendList_" banner picture as an "AD" asset if it is not already
        // known, so it loads with the bundle below.
        ArrayList arrayAd = BaseAdBanner.GetAdBannerStartWith("UI_FriendList_");
        if (arrayAd != null)
        {
            for (var i = 0; i < arrayAd.Count; i++)
            {
                BaseAdBanner baseAdBanner = (BaseAdBanner)arrayAd[i];
                EnjoyAsset asset = EnjoyAsset.GetAssetById(baseAdBanner.picture, "AD");
                if (asset == null)
                {
                    EnjoyAsset.AddAsset(baseAdBanner.picture, "AD", true, 1);
                }
            }
        }

        // setPageTag runs as the callback once loading finishes, because it needs the loaded
        // assets.
        UiLoading.loading.LoadAssetBundle(true, setPageTag);
    }

    private void checkAutoUpdate()
    {
        // For example, with autoRefreshTime 10 and a stamp 12 minutes old, the stamp is reset and
        // an alpha-faded refresh starts.
        if ((System.DateTime.Now - UiFriend.baseUpdateTime).TotalMinutes > BaseParameters.autoRefreshTime)
        {
            UiFriend.baseUpdateTime = System.DateTime.Now;
            refreshFriend();
        }
    }

    private void setPageTag()
    {
        UIPanel uiPanel = ScrollView.GetComponent<UIPanel>();
        if (uiPanel != null)
        {
            // Leaves 186 units at the bottom uncovered. With screenHeight 1136, the clip is 640
            // wide and 950 high, centred 93 below the middle.
            float bottomWidth = 186f;
            float clipHeight = ScreenScale.screenHeight-bottomWidth;
            uiPanel.baseClipRegion = new Vector4(0, -bottomWidth*0.5f, 640, clipHeight);
        }

        UiPlayerNormal.EnablePlayerNormal(false);

        // Tabs are laid out 145 apart from x = -240, giving -240, -95, 50 and 195, and 146 below
        // the top edge.
        int fPosX = -240;
        int fPosY = ScreenScale.screenHeight / 2 - 146;
        UIPanel uiPanel2 = EnjoyGameObject.GetComponent<UIPanel>(objFriend, "PagePanel");
        arrayPages = new ArrayList();
        for (int i = 0; i < arryPageName.Length; i++)
        {
            TagPage objPage = NGUITools.AddChild(uiPanel2.gameObject, prefebFriendPage).GetComponent<TagPage>();
            objPage.transform.localPosition = new Vector3(fPosX, fPosY, 0);
            // The object name equals the label, which is how ClickPage finds the index of the
            // pressed tab.
            objPage.name = arryPageName[i].ToString();
            objPage.OpenGui(arryPageName[i].ToString());
            arrayPages.Add(objPage);
            UIButton uiButton = objPage.GetComponent<UIButton>();
            EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(ClickPage));
            fPosX += 145;
        }

        showPage();

        //list 動畫
        TweenPosition twObj = TweenPosition.Begin(Contents, 0.5f, new Vector3(0, 0, 0));
        twObj.method = UITweener.Method.EaseIn;

        // Runs last so an automatic refresh redraws a panel that is already built.
        checkAutoUpdate();
    }

    //清除變數
    private void releaseList()
    {
        if (friendAD != null)
        {
            NGUITools.Destroy(friendAD);
            friendAD = null;
        }

        if (objFriendInfo != null)
        {
            NGUITools.Destroy(objFriendInfo);
            objFriendInfo = null;
        }

        if (arrayLists != null)
        {
            for (int i = 0; i < arrayLists.Count; i++)
            {
                NGUITools.Destroy((GameObject)arrayLists[i]);
            }
            arrayLists = null;
        }
    }

    /// <summary>
    /// Called after friend data changes. It refreshes the title count and falls back to the
    /// recommend tab when the friend list is empty. It clears nowPage so the tab is reselected,
    /// then redraws and closes the loading screen.
    /// </summary>
    public void updateInfo()
    {
        updateSubjectInfo();
        if (pageType == "FRIEND")
        {
            int friendCnt = Friend.getFriendCntByType("FRIEND");
            if (friendCnt == 0)
            {
                pageIndex = 1;
                pageType = "RECOMMEND";
            }
        }
        nowPage = string.Empty;
        showPage(true);
        UiLoading.Ending();
    }

    /// <summary>
    /// updatePageTag must run before updatePage, because it releases the old rows and allocates the
    /// arrayLists that updatePage fills.
    /// </summary>
    public void showPage(bool isRefresh = true)
    {
        if (UiMenu.uiMenu != null)
        {
            UiMenu.uiMenu.updateBtnState();
        }
        updatePageTag(arryPageName[pageIndex].ToString());
        updatePage(isRefresh);
    }

    //頁面變更的效果
    private void updatePageTag(string pageName)
    {

        releaseList();

        arrayLists = new ArrayList();

        // Tab selection is only updated on a change, but the header label below is always
        // rewritten.
        if (nowPage != pageName)
        {
            nowPage = pageName;
            for (int i = 0; i < arrayPages.Count; i++)
            {
                TagPage objPage = (TagPage)arrayPages[i];
                objPage.SetSelected(objPage.name == nowPage);
            }
        }

        UITexture uiTexture = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");
        UILabel uiLabel = EnjoyGameObject.GetComponent<UILabel>(uiTexture.gameObject, "LabelInfo");
        uiLabel.text = nowPage;
    }

    //更新頁面
    private void updatePage(bool isRefresh)
    {
        UITexture uiTexture = EnjoyGameObject.GetComponent<UITexture>(Contents, "TextureTop");
        float posY = 0;

        nowFriend = new ArrayList();
        // Pages are matched by label text, and pageIndex is reset to match so the two cannot drift
        // apart.
        if (nowPage == arryPageName[1].ToString())
        {
            pageIndex = 1;
            nowFriend = Friend.getFriendByType("RECOMMEND");
            objFriendInfo = NGUITools.AddChild(Contents, prefebPageRecommend);
            objFriendInfo.transform.localPosition = new Vector2(0, posY);

            UILabel labelMyID = EnjoyGameObject.GetComponent<UILabel>(objFriendInfo, "LabelMyID");
            labelMyID.text = AllTag.FriendMyID + " : " + RecruitCode.Encode(Player.myPlayer.uid);
            UILabel labelSearchInfo = EnjoyGameObject.GetComponent<UILabel>(objFriendInfo, "LabelSearchInfo");
            labelSearchInfo.text = string.Empty;
            UIButton uiButtonVisit = EnjoyGameObject.GetComponent<UIButton>(objFriendInfo, "BtnFriendVisit");
            EventDelegate.Add(uiButtonVisit.onClick, new EventDelegate.Callback(clickVisit));
            posY -= 160;
        }
        else
        {
            objFriendInfo = NGUITools.AddChild(Contents, prefebFriendPageInfo);
            objFriendInfo.transform.localPosition = new Vector2(0, posY);

            UILabel uiLabelPageInfo = EnjoyGameObject.GetComponent<UILabel>(objFriendInfo, "LabelInfo");
            UITexture UITextureFriendIcon = EnjoyGameObject.GetComponent<UITexture>(objFriendInfo, "BtnFriendIcon");
            UIButton uiButtonFriendIcon = EnjoyGameObject.GetComponent<UIButton>(objFriendInfo, "BtnFriendIcon");
            EventDelegate.Add(uiButtonFriendIcon.onClick, new EventDelegate.Callback(clickFriendIcon));

            if (nowPage == arryPageName[0].ToString())
            {
                pageIndex = 0;
                nowFriend = Friend.getFriendByType("FRIEND");
                uiLabelPageInfo.text = AllTag.FriendExtend;
                UITextureFriendIcon.mainTexture = Resources.Load("Ui/Icon/UI_Friend_Add") as Texture2D;
            }
            else if (nowPage == arryPageName[2].ToString())
            {
                pageIndex = 2;
                nowFriend = Friend.getFriendByType("INVITE");
                // For example, 3 invites with maxInvite 20 give "3/20" in place of "#num#".
                string strInfo = nowFriend.Count + "/" + BaseParameters.maxInvite;
                uiLabelPageInfo.text = (AllTag.FriendInfoInvite).Replace("#num#", strInfo);
                if (nowFriend.Count == 0)
                {
                    // With no entries the delete-all icon is removed, so there is nothing to
                    // press.
                    NGUITools.Destroy(UITextureFriendIcon);
                }
                else
                {
                    UITextureFriendIcon.mainTexture = Resources.Load("Ui/Icon/UI_Friend_Delete") as Texture2D;
                }
            }
            else if (nowPage == arryPageName[3].ToString())
            {
                pageIndex = 3;
                nowFriend = Friend.getFriendByType("PENDING");
                uiLabelPageInfo.text = (AllTag.FriendInfoPending).Replace("#num#", nowFriend.Count.ToString());
                if (nowFriend.Count == 0)
                {
                    NGUITools.Destroy(UITextureFriendIcon);
                }
                else
                {
                    UITextureFriendIcon.mainTexture = Resources.Load("Ui/Icon/UI_Friend_Delete") as Texture2D;
                }
            }

            posY -= 120;
        }

        // Moves the "TextureTop" element to just below the header.
        uiTexture.transform.localPosition = new Vector2(0, posY);

        float bottomWidth = 186f;
        // Despite its name, this is the visible list height: the screen height minus the bottom
        // bar.
        float listWidth = ScreenScale.screenHeight - bottomWidth;

		int addCount = 0;		
        if (nowFriend != null)
        {
            // Puts friends that can still be visited first, so they appear at the top.
            nowFriend=sortFriend();
            for (int i = 0; i < nowFriend.Count; i++)
            {
                // On the friends page only, one random banner is inserted before the fourth row.
                // Trace with a 120 header and a 100-high banner: after three rows posY is -630;
                // -135 centres the banner at -765; +35 returns to -730; the next row then sits at
                // -900, so banner and rows touch without overlap.
                if (i == 3 && nowPage == arryPageName[0].ToString())
                {
                    BaseAdBanner randomAdBanner=BaseAdBanner.RandomAdBannerStartWith("UI_FriendList_");
                    if (randomAdBanner != null)
                    {
                        friendAD = NGUITools.AddChild(this.Contents, this.prefabAd);
                        UITexture uiTexture2 = friendAD.GetComponent<UITexture>();
                        UIWidget uiWidget = uiTexture2.gameObject.GetComponent<UIWidget>();
                        if (uiTexture2 != null)
                        {
                            uiTexture2.depth = 5;
                        }
                        uiWidget.pivot = UIWidget.Pivot.Center;

                        AdBanner adBanner = friendAD.GetComponent<AdBanner>();
                        UIButton uiButton = friendAD.GetComponent<UIButton>();

                        EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(ClickClose));
                        int height = (int)adBanner.OpenGui(randomAdBanner, 640);
                        posY -= ((listHeight + height) * 0.5f);
                        friendAD.transform.localPosition = new Vector3(0, posY, 0);
                        posY += ((listHeight - height) * 0.5f);
					} 
				}
                posY -= listHeight;
				GameObject objFriendItem = NGUITools.AddChild(Contents, prefebFriendItem);

				UITexture uiTexture3 = objFriendItem.GetComponent<UITexture>();				
				string strTextureName = string.Empty;
                // Row frames alternate by index, and the last row uses the "_End" variant; three
                // rows give Frame01, Frame02 and Frame01_End.
                if (i == nowFriend.Count - 1)
                { //最後一個
                    if (i % 2 == 0)
                    {
                        strTextureName = "UI_Base_Frame01_End";
                    }
                    else
                    {
                        strTextureName = "UI_Base_Frame02_End";
                    }
                }
                else if (i % 2 == 0)
                {
                    strTextureName = "UI_Base_Frame01";
                }
                else
                {
                    strTextureName = "UI_Base_Frame02";
                }

				uiTexture3.mainTexture = Resources.Load("Ui/Common/" + strTextureName) as Texture2D;

                objFriendItem.transform.localPosition = new Vector2(0, posY);
                objFriendItem.GetComponent<FriendList>().OpenGui((Friend)nowFriend[i]);
                arrayLists.Add(objFriendItem);
				// Counts the rows placed; zero shows the empty-page message instead.
				addCount = addCount + 1;
            }
        }

        UILabel uiLabelTag = EnjoyGameObject.GetComponent<UILabel>(Contents, "LabelTip");
        if (addCount == 0)
        {
            uiLabelTag.text = AllTag.FriendMsgEmpty;
        }
        else
        {
            uiLabelTag.text = string.Empty;
        }

        if (ScrollView != null)
        {
            // With fewer than four rows the list fits on screen, so scrolling is turned off and
            // the spring is forced back to the top.
            if (addCount < 4)
            {
                isRefresh = true;
                ScrollView.enabled = false;
            }
            else
            {
                ScrollView.enabled = true;
            }
        }

        float spY = 0;
        float limitY = (listWidth - bottomWidth) * 0.5f;
        // On refresh the spring target is the top position. With screenHeight 1136, listWidth is
        // 950 and the target is (950 - 186) / 2 = 382.
        if (isRefresh)
        {
            spY = (listWidth - bottomWidth) * 0.5f;
            ScrollView.GetComponent<SpringPanel>().enabled = true;
        }
        else
        {
            // Lowest allowed scroll position: the top position plus 280 plus all row heights,
            // minus the visible height. For example, 10 rows give 382 + 280 + 1700 - 950 = 1412; a
            // view beyond this is pulled back.
            float limitY2 = (listWidth - bottomWidth) * 0.5f + 280 + arrayLists.Count * listHeight - listWidth;
            spY = ScrollView.GetComponent<SpringPanel>().target.y;
            if (ScrollView.transform.localPosition.y >= limitY2)
            {
                spY = limitY2;
                ScrollView.GetComponent<SpringPanel>().enabled = true;
            }
        }
        ScrollView.GetComponent<SpringPanel>().target.y = spY;

        EnjoyScrollViewDetect enjoyScrollViewDetect = objFriend.GetComponent<EnjoyScrollViewDetect>();
        // Hands the rows, the scroll view, the top limit and the row height to the scroll
        // detector.
        enjoyScrollViewDetect.setView(arrayLists, ScrollView, limitY, listHeight);
        UiLoading.Ending();
    }

    /// <summary>
    /// Stable two-way partition: friends with cookies left to share and not yet visited come first,
    /// and the others follow, each group keeping its order.
    /// </summary>
    private ArrayList sortFriend()
    {
        ArrayList arrStr = new ArrayList();
        ArrayList arrStr2 = new ArrayList();
        for (int i = 0; i < nowFriend.Count; i++)
        {
            Friend tempFriend = (Friend)nowFriend[i];
            if (tempFriend.shareCookieRest > 0 && !Visitor.isVisited(tempFriend.uid))
            {
                arrStr.Add(tempFriend);
            }
            else
            {
                arrStr2.Add(tempFriend);
            }
        }
        ArrayList retArrayList = new ArrayList();
        retArrayList.AddRange(arrStr);
        retArrayList.AddRange(arrStr2);
        return retArrayList;
    }

    /// <summary>
    /// Manual refresh under a black loading screen; no callback is passed here.
    /// </summary>
    private void clickRefreshFriend()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
        UiLoading.Beginning("black");
        Save2DB.refreshFriend("ClickRefresh");
    }

    /// <summary>
    /// Same as the manual refresh but tagged "AutoRefresh" and under an alpha loading screen.
    /// </summary>
    private void refreshFriend()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
        UiLoading.Beginning("alpha");
        Save2DB.refreshFriend("AutoRefresh");
    }

    /// <summary>
    /// Decodes the typed recruit code, and a result of 0 counts as invalid. A friend already known
    /// locally gets the visit popup at once; otherwise the server is asked with the "searchFriend"
    /// tag.
    /// </summary>
    private void clickVisit()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
        UILabel uiLabel = EnjoyGameObject.GetComponent<UILabel>(objFriendInfo, "LabelSearchInfo");
        int vFriendId = RecruitCode.Decode(uiLabel.text);
        if (vFriendId != 0)
        {
            Friend searchFriend = Friend.getFriendByID(vFriendId);
            if (searchFriend != null)
            {
                showVisitMsg(searchFriend);
            }
            else
            {
                Save2DB.checkFrinedInfo("searchFriend", vFriendId);
            }
        }
        else if (UiPopMsg.uiPopMsg != null)
        {
            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.FriendSearchError, AllTag.ButtonOK);
        }
    }

    /// <summary>
    /// The name is shown as lastname followed by firstname. Button 1 visits and button 2 invites,
    /// and visitMsgBack handles the choice.
    /// </summary>
    public void showVisitMsg(Friend tempVisitInfo)
    {
        this.tempVisitInfo = tempVisitInfo;
        if (UiPopMsg.uiPopMsg != null)
        {
            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, (AllTag.FriendVisitMsg).Replace("#name#", tempVisitInfo.lastname + tempVisitInfo.firstname), AllTag.ButtonVisit, AllTag.ButtonInviteFriend + ",Green", visitMsgBack,false,true);
        }
    }

    /// <summary>
    /// Choice 1 visits the room. Choice 2 acts on the stored state: an existing friend only gets a
    /// message, a pending request is accepted with a message, and search, removed or recommended
    /// entries are sent a friend request silently. Other states do nothing.
    /// </summary>
    private void visitMsgBack(int sel)
    {
        if (tempVisitInfo != null && sel == 1)
        {
            visitRoom(tempVisitInfo.uid);
        }
        else if (sel == 2)
        {
            Friend tempFriendInfo = Friend.getFriendByID(tempVisitInfo.uid);
            if (tempFriendInfo != null)
            {
                nowPage = string.Empty;
                switch (tempFriendInfo.state)
                {
                    case "FRIEND":
                        if (UiPopMsg.uiPopMsg != null)
                        {
                            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.FriendMsgFriended, AllTag.ButtonOK);
                        }
                        break;
                    case "PENDING":
                        UiLoading.Beginning("black");
                        Save2DB.updateFriend("friendAdd",tempFriendInfo.uid);
                        // The local list is updated right after the server request, without
                        // waiting for a reply.
                        Friend.updateFriend(tempFriendInfo.uid);
                        if (UiPopMsg.uiPopMsg != null)
                        {
                            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.FriendMsgFriended, AllTag.ButtonOK);
                        }

                        if (EnjoyAsset.isAvatarDistrubute)
                            UiLoading.loading.LoadAssetBundle(true);
                        break;
                    case "SEARCH":
                    case "REMOVE":
                    case "RECOMMEND":
                        Save2DB.updateFriend("friendAdd",tempFriendInfo.uid);
                        Friend.updateFriend(tempFriendInfo.uid);
                        if (EnjoyAsset.isAvatarDistrubute)
                            UiLoading.loading.LoadAssetBundle(true);
                        break;
                }
            }
        }
    }

    private void clickList()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
        if (arrayLists != null)
        {
            int i = arrayLists.IndexOf(UIButton.current.gameObject);
            clickFriendInfo = (Friend)nowFriend[i];
            visitRoom(clickFriendInfo.uid);
        }
    }

    /// <summary>
    /// Visiting your own room while already in "MainRoom" only closes the panel. Otherwise the
    /// target uid is stored and the room is loaded behind a black loading screen.
    /// </summary>
    public static void visitRoom(int uid)
    {
        if (uid == UiMainRoom.nowUid && Application.loadedLevelName == "MainRoom")
        { //如果是造訪自己
            if (uiFriend != null)
            {
                uiFriend.ClickClose();
            }
            return;
        }

        UiMainRoom.nowUid = uid;

        if (Application.loadedLevelName == "PlayerNormal")
        {
            // An empty story ID or one equal to "StartUp" goes straight to the main room; any
            // other story enters through the player-normal screen.
            if (Player.myPlayer.storyId == null || Player.myPlayer.storyId.Length <= 0 || Player.myPlayer.storyId == "StartUp")
            {
                UiLoading.Beginning("black", Global.GotoMainRoom);
            }
            else
            {
                UiLoading.Beginning("black", UiPlayerNormal.uiPlayerNormal.EntryMainRoom);
            }
        }
        else
        {
            UiLoading.Beginning("black", Global.GotoMainRoom);
        }
    }

    /// <summary>
    /// The header icon does something different on each page: on friends it offers to buy more
    /// slots, and on invite or pending it asks to delete all entries.
    /// </summary>
    private void clickFriendIcon()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
        if (nowPage == arryPageName[0].ToString())
        {
            msgFriendExtend("unlock");
        }
        else if (nowPage == arryPageName[2].ToString())
        {
            UiPopMsg.uiPopMsg.popUiMsg(string.Empty,AllTag.FriendMsgDeleteInvite,
                AllTag.ButtonOK,AllTag.ButtonCancel,btnFriendBack);
        }
        else if (nowPage == arryPageName[3].ToString())
        {
            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.FriendMsgDeletePending,
                AllTag.ButtonOK, AllTag.ButtonCancel, btnFriendBack);
        }
    }

    /// <summary>
    /// Choice 1 confirms. It sends a remove-all request with uid 0, clears the matching local list
    /// and redraws the page.
    /// </summary>
    private void btnFriendBack(int sel)
    {
        if (sel == 1)
        {
            if (nowPage == arryPageName[2].ToString())
            {
                Save2DB.updateFriend("inviteRemoveAll", 0);
                Friend.removeFriendByType("INVITE");
            }
            else if (nowPage == arryPageName[3].ToString())
            {
                Save2DB.updateFriend("pendingRemoveAll", 0);
                Friend.removeFriendByType("PENDING");
            }
            showPage();
        }
    }

    /// <summary>
    /// Does nothing if the "ART"/"StorageFriends" store item is missing. A full friend list gets a
    /// notice; otherwise a purchase popup shows the price as currency_price, for example "Gem_50".
    /// </summary>
    private void msgFriendExtend(string type)
    {
        BaseStoreItem baseItem = BaseStoreItem.getItemByTypeTypeId("ART", "StorageFriends");
        if (baseItem != null)
        {
            string strMsg = AllTag.ItemMsgBuySubject;
            if (BaseParameters.isFriendFull())
            {
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, AllTag.ItemExtendFriendFull, AllTag.ButtonOK);
            }
            else
            {
                string str = AllTag.ItemMsgBuyContent;
                str = str.Replace("#name#", baseItem.name);
                UiPopMsg.uiPopMsg.PopBuyAsk(strMsg, str, baseItem.picture, baseItem.currency + "_" + baseItem.price, AllTag.ButtonCancel, null, ConfrimedAddStorage);
            }
        }
    }

    /// <summary>
    /// Looks up the store item again and checks the balance for its currency: coins against
    /// gameCoin, gems against enjoyCoin. With enough funds the purchase is saved with
    /// CompletedAddStorage as the callback; otherwise a popup offers the store. Other currencies do
    /// nothing.
    /// </summary>
    public void ConfrimedAddStorage(int sel)
    {
        if (sel == 1)
        {
            BaseStoreItem baseItem = BaseStoreItem.getItemByTypeTypeId("ART", "StorageFriends");
            if (baseItem != null)
            {
                switch (baseItem.currency)
                {
                    case "Coin":
                        if (Player.myPlayer.gameCoin >= baseItem.price)
                        {
                            StoreItem.CaculateBuyResult(baseItem);
                            Save2DB.SaveStore("Storage","tradeOk",0, CompletedAddStorage, new BaseStoreItem[] { baseItem });
                        }
                        else if (UiPopMsg.uiPopMsg != null)
                        {
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStore, true);
                        }
                        break;
                    case "Gem":
                        if (Player.myPlayer.enjoyCoin >= baseItem.price)
                        {
                            StoreItem.CaculateBuyResult(baseItem);
                            Save2DB.SaveStore("Storage","tradeOk",0, CompletedAddStorage, new BaseStoreItem[] { baseItem });
                        }
                        else if (UiPopMsg.uiPopMsg != null)
                        {
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStore, true);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the title count only on result code 1 and only while a header object exists.
    /// </summary>
    private void CompletedAddStorage(int resultCode, string descript)
    {
        if ((resultCode == 1) && (objFriendInfo != null))
        {
            updateSubjectInfo();
        }
    }

    /// <summary>
    /// Title shows the current and maximum friend counts, for example "(12/50)".
    /// </summary>
    public void updateSubjectInfo()
    {
        int friendCnt = Friend.getFriendCntByType("FRIEND");
		subject.OpenGui(AllTag.FriendSubject + " (" + friendCnt + "/" + BaseParameters.GetMaxFriends() + ")");
    }

    /// <summary>
    /// Choice 1 closes this panel before opening the gem store.
    /// </summary>
    private void entryStore(int sel)
    {
        if (sel == 1)
        {
			ClickClose();
            UiStore.uiStore.OpenGui("AddGem");			
        }
    }

    /// <summary>
    /// Finds the pressed tab by object name. Pressing the active tab does nothing; a change shows
    /// an alpha loading screen, which updatePage ends.
    /// </summary>
    private void ClickPage()
    {

        int newIndex = -1;
        for (int i = 0; i < arryPageName.Length; i++)
        {
            if (arryPageName[i] == UIButton.current.name)
            {
                newIndex = i;
                break;
            }
        }

        if (pageIndex != newIndex)
        {
            pageIndex = newIndex;
            UiLoading.Beginning("alpha");
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
            showPage();
        }
    }

    private void loadedShowPage()
    {
        showPage(true);
    }

    /// <summary>
    /// Undoes openGui. It removes the escape event, clears nowPage so the next opening reselects a
    /// tab, destroys the panel and resumes room control and events. It then updates the
    /// quick-launch achievement count and the menu's player info.
    /// </summary>
    public void ClickClose()
    {
        EnjoyEscape.eventRemove();
        UiPlayerNormal.EnablePlayerNormal(true);
        nowPage = string.Empty;
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
        if (objFriend != null)
        {
            NGUITools.Destroy(objFriend);
        }

        if (UiMainRoom.uiMainRoom != null)
        {
            UiMainRoom.uiMainRoom.StopControl(false);
        }
        UiRoom.isPauseEventCheck = false;
        UiRoom.ActiveRoomObject(true);

        if (UiQuickLaunch.uiQuickLaunch)
        {
            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);

        }

        if (UiMainMenu.uiMenu != null)
        {
            UiMainMenu.uiMenu.UpdatePlayerInfo();
        }
    }
}
