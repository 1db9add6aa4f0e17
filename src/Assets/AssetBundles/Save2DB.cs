/*
 * Handles every call between the game client and its PHP backend, and fills the game's static data
 * from the JSON that comes back. Each public static request method builds a Save2DB that holds the
 * caller's OnCompleted callback. It then attaches a fresh EnjoyWWW component under enjoySave2DB,
 * usually records it in arryWWW, and sets its url, WWWForm and a private Completed handler. When
 * Global.isLocal is set, the method instead loads a canned JSON file from Resources and calls that
 * handler at once. Handlers read resultCode and resultScript, update static classes such as
 * Player, Member, Storage and BaseParameters on code 1, send failures to ServerError or
 * ShowFailMessage, then mostly call the callback and Rlease.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

public class Save2DB
{
	/// <summary>
	/// Shape of every caller's callback: the resultCode read from the reply, where the handlers
	/// treat 1 as success, and the resultScript text. CompletedBundleList is the exception; it
	/// always passes 1 together with the raw reply text.
	/// </summary>
	public delegate void OnCompleted(int resultCode,string resultScript);
	/// <summary>
	/// Caller's callback, stored by the constructor. Most Completed handlers invoke it near their
	/// end. It may be null, and every call site checks for that before invoking it.
	/// </summary>
	private OnCompleted backFunction;
	/// <summary>
	/// Per-request EnjoyWWW component returned by AddWwwGameObject. It stays null for objects used
	/// in local mode, which is what lets Rlease skip its work for them.
	/// </summary>
	private EnjoyWWW enjoyWWW;
	/// <summary>
	/// Set only by SaveRewardObject, to the same isLoading flag that decides whether that method
	/// starts the loading overlay. CompletedSaveRewardObject then ends the overlay only when this
	/// is true, so the two stay paired.
	/// </summary>
	private bool isShowLoading;
	/// <summary>
	/// Link taken from a failed Activities reply. It is static because GotoLink runs later as a
	/// popup button handler that receives only the button index, so it must read the link from
	/// here.
	/// </summary>
	private static string go2Link;
	public static bool isLogining = false;

	/// <summary>
	/// Parent object for every request component. AddWwwGameObject returns null while this is
	/// unset, and every remote request method then writes to the returned component's url, so this
	/// must be assigned before any request is made outside local mode.
	/// </summary>
	public static GameObject enjoySave2DB = null;
	/// <summary>
	/// Registry of live EnjoyWWW components. Most request methods add to it, and Rlease removes the
	/// entry when its handler finishes. Some request methods do not add their component, so this
	/// list does not hold every request in flight.
	/// </summary>
	public static ArrayList arryWWW = new ArrayList();
	/// <summary>
	/// 建構式
	/// </summary>
	/// <param name="back">當WWW.POST完成時要呼叫的方法</param>
	public Save2DB(OnCompleted back)
	{
		// Only stores the callback. enjoyWWW is left null until a request method assigns one,
		// which keeps Rlease harmless for local-mode instances.
		backFunction = back;
	}

	/// <summary>
	/// Ends one request: takes its component out of arryWWW and destroys the EnjoyWWW component.
	/// Calling it twice, or on a local-mode instance, does nothing because the null check skips
	/// both steps once the reference has been cleared.
	/// </summary>
	public void Rlease()
	{
		if(enjoyWWW!=null)
		{
			arryWWW.Remove(enjoyWWW);
			UnityEngine.Object.Destroy(enjoyWWW);
		}

		enjoyWWW = null;
	}

    /// <summary>
    /// 取得遊戲中需要下載的Data
    /// </summary>
    public static void LoadAssetBundleList(string path, OnCompleted back)
    {
        // Fetches a bundle list text from the given path. The query string is the current local
        // time formatted as yyyyMMddHHmmss; at 14:05:09 the suffix ends in 140509, so the URL
        // differs from one second to the next.
        Save2DB save2DB = new Save2DB(back);
        save2DB.enjoyWWW = AddWwwGameObject();
        arryWWW.Add(save2DB.enjoyWWW);
        save2DB.enjoyWWW.url = path + "?" + DateTime.Now.ToString("yyyyMMddHHmmss");
        // CompletedBundleList does no parsing. It hands the raw reply text to the callback with
        // code 1.
        save2DB.enjoyWWW.callback = save2DB.CompletedBundleList;
        // An empty form is still assigned even though this request sends no fields.
        save2DB.enjoyWWW.form = new WWWForm();
    }

	/// <summary>
	/// 取得遊戲中不會變動的Locad Data
	/// </summary>
	public static void LoadActivities(OnCompleted back)
	{
		// Start time that LoadSuccess later reads to report how many milliseconds the loading
		// took.
		startActiviteTime = DateTime.Now;

		// Each static table is loaded from its XML resource only while its array is still null. A
		// second call to LoadActivities therefore reuses the tables already in memory and reads
		// nothing from disk for them.
		if(BaseSdMotion.arryMtions==null)
			BaseSdMotion.LoadXml("dao/BaseSdMotion");
        if (BaseSdAvatar.arryAvatars == null)
            BaseSdAvatar.LoadXml("dao/BaseSdAvatar");
        if (BaseStory.arryStories==null)
            BaseStory.LoadXml("dao/BaseStories");		
        if (BaseMaterial.arryMaterial==null)
			BaseMaterial.LoadXml("dao/BaseMaterial");
        if(BaseArticle.arryArticles==null)
        {
			// Japanese players get the _jp article file; every other language uses the default
			// file.
			if(Global.Language == SystemLanguage.Japanese) {
				BaseArticle.LoadXml("dao/BaseArticles_jp");
			} else {
				BaseArticle.LoadXml("dao/BaseArticles");
			}
		}
        if (BaseBlockInfo.arryInfo == null)
            BaseBlockInfo.LoadXml("dao/BaseBlockInfo");
        if (BaseDecorationItem.arryInfo==null)
            BaseDecorationItem.LoadXml("dao/BaseDecorationItem", null);
        if (BaseDress.arryAllDress == null)
            BaseDress.LoadXml("dao/BaseDress");
        if (BaseDecorationItem.arryInfo == null)
            BaseDecorationItem.LoadXml("dao/BaseDecorationItem", null);
        if (BasePlayerTitle.arryPlayerTitles == null)
            BasePlayerTitle.LoadXml("dao/BasePlayerTitles");
        if (BaseRole.arryRoles == null)
            BaseRole.LoadXml("dao/BaseRoles");		
         if (BaseGiftItem.arryItem==null)
            BaseGiftItem.LoadXml("dao/BaseGiftItem");
        if (BaseDress.arryAllDress == null)
            BaseDress.LoadXml("dao/BaseDress");
        if (BaseRoleAnim.arryAnim == null)
            BaseRoleAnim.LoadXml("dao/BaseRoleAnim", null);
        if (BaseMission.arryMembersMissions==null) 
        {
			// The mission file is chosen by language in the same way as the articles.
			// CompletedLogin and CompletedSrory later look missions up in this list by type and
			// id.
			if(Global.Language == SystemLanguage.Japanese) {
				BaseMission.LoadMembersXml("dao/BaseMissionsMyRoom_jp");
			} else {
				BaseMission.LoadMembersXml("dao/BaseMissionsMyRoom");
			}
		}
		if(BaseAchieve.arryAchieve==null)
			BaseAchieve.LoadXml("dao/BaseAchieve");
        if (BaseRoleRecipe.arryRecipe == null)
        {
            // Role recipes load both their base XML and their gacha XML together, gated only on
            // arryRecipe. BaseRecipe loads its gacha data separately under its own check.
            BaseRoleRecipe.LoadXml();
            BaseRoleRecipe.LoadGachaXml();
		} 
		if (BaseRecipe.arryRecipe==null)
		{
			BaseRecipe.LoadGachaXml(); 
		}

        if (BaseUserName.arryFamilyNames == null)
            BaseUserName.LoadXml("dao/BaseUserName");
        if (BaseTalk.arryTalks == null)
            BaseTalk.LoadXml("dao/BaseTalk");
		if(BaseGacha.arryEvents==null)
		{
			// The event list is created here before BaseEvent.LoadXml runs, because LoadXml
			// receives the list it should append into.
			BaseGacha.arryEvents = new ArrayList();
			BaseEvent.LoadXml(BaseGacha.arryEvents, "Gacha", "dao/Gacha/BaseGachaEvents", true);
		}
		if(Album.arryAllEvents==null)
		{
			// Album events come from one XML file per story id, all appended into the one shared
			// list. For example Role02 reads dao/Role02/BaseEvents.
			String[] storyArrayId = new String[] {  "StartUp",
													"Role01",
													"Role02",
													"Role03",
													"Role04"
												 };
			Album.arryAllEvents = new ArrayList();
			for(int iS=0; iS < storyArrayId.Length; iS++)
				BaseEvent.LoadXml(Album.arryAllEvents, storyArrayId[iS], "dao/"+storyArrayId[iS]+"/BaseEvents", true);
		} 
		// Local mode reads a canned Activities reply and passes it straight to the handler, so the
		// whole flow runs synchronously. A player with no saved name gets isMember forced to 0, so
		// the handler takes the non-member path.
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			JSONObject result = new JSONObject(Resources.Load<TextAsset>("Boundle/Save2DB/Activities.json").ToString());
			if(Member.newUserName.Length == 0) { result.RemoveField("isMember"); result.AddField("isMember", 0); }
			save2DB.CompletedActivities(result.ToString());
		}
		else
		{
		    Save2DB save2DB = new Save2DB(back);
			WWWForm wwwForm = new WWWForm();
            save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
            // Remote mode always sends the NewUserName field, with an empty value when no name is
            // stored, so the server sees the field in both cases.
            save2DB.enjoyWWW.url = BaseParameters.pathData + "Activities20160714.php";
            if (Member.newUserName!=null && Member.newUserName.Length > 0)
            {
                wwwForm.AddField("NewUserName", Member.newUserName);
            }
            else
            {
                wwwForm.AddField("NewUserName", string.Empty);
            }
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedActivities;
		}
	}

	/// <summary>
	/// Parses the Activities reply and fills global data in one pass: member status, chatroom
	/// settings, server time, active stories, tuning values copied into BaseParameters, ad banners,
	/// event schedules, action drop items, billboard data, gacha data, invite-code rewards and
	/// news. The whole body sits inside a try block. If any step throws, for example a Replace or
	/// Split on a field read that came back null, the callback and Rlease are skipped and the
	/// connect-fail popup that quits the game is shown instead.
	/// </summary>
	private void CompletedActivities(string msg)
    {
		try
		{
			Debug.Log ("CompletedActivities.傳回結果:" + msg);
			
			JSONObject j = new JSONObject (msg);
			int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
			string resultScript = EnjoyJson.GetFieldString (j, "resultScript");

            // Code 20 shows a blocked-service popup. Its link button calls BlockFacebook, which
            // opens the studio page whatever button is pressed.
            if(resultCode == 20)//遊戲封鎖中
            {
                if (UiPopMsg.uiPopMsg != null)
                {
                    // The pattern searched for is a backslash, a backslash and an n. A script sent
                    // as Line1, two backslashes, nLine2 is therefore shown as two lines.
                    resultScript = resultScript.Replace("\\\\n","\n");
                    UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemBlockSubject,resultScript, AllTag.ButtonLink,null,BlockFacebook);
                }
            }
            else if (resultCode == 1)
            {
				//填充紀錄
				int resultMemberUid = EnjoyJson.GetFieldInt (j, "isMember");
				// Any isMember value of 1 or more is treated as the member uid, and the names come
				// with it. A value of 0 or below marks a non-member and resets uid to 0.
				if (resultMemberUid >= 1) 
				{
				    BaseUserName.isMember = true;
                    BaseUserName.uid = resultMemberUid;
					BaseUserName.familyName = EnjoyJson.GetFieldString (j, "lastname");
					BaseUserName.firstName = EnjoyJson.GetFieldString (j, "firstname");
				} 
				else 
				{
					BaseUserName.uid = 0;
				    BaseUserName.isMember = false;
				}

				BaseParameters.pathChatroom = EnjoyJson.GetFieldString (j, "pathChatroom");
				BaseParameters.portChatroom = EnjoyJson.GetFieldInt (j, "portChatroom");
				// Any nonzero isChatroomOpen counts as open; only 0 counts as closed.
				BaseParameters.isChatroomOpen = EnjoyJson.GetFieldInt (j, "isChatroomOpen") == 0 ? false : true;
				// The server time is loaded here, before the billboard times further down are
				// converted with Server2LocalTime.
				EnjoySystemInfo.LoadData (EnjoyJson.GetFieldString (j, "sysTime"));
				
				//故事
				List<JSONObject> jsonStoryArray = EnjoyJson.GetFieldArray (j, "stories");
				// Stories are merged only when both the reply array and the XML story table exist.
				// Ids already in the table are only flagged active. Unknown ids are first added as
				// new entries built from the reply and then flagged.
				if (jsonStoryArray != null && BaseStory.arryStories!=null) 
				{
					foreach (var itemMapping in jsonStoryArray) 
					{
						string bStoryId = EnjoyJson.GetFieldString (itemMapping, "id");
						BaseStory ss = BaseStory.GetStoryById (bStoryId);
						if (ss == null) 
						{
							ss = new BaseStory ();
						    ss.type = "SOTRY";
						    ss.id = bStoryId;
						    ss.storyName = EnjoyJson.GetFieldString (itemMapping, "storyName");
						    ss.storyMode = EnjoyJson.GetFieldString (itemMapping, "storyMode");
						    ss.descript = EnjoyJson.GetFieldString (itemMapping, "descript");
						    ss.master = EnjoyJson.GetFieldString (itemMapping, "master");
						    BaseStory.arryStories.Add (ss);
						}
					    ss.isActive = true;
					}
				}
				else
				{
					Debug.Log("沒有活動劇情資料");
				}
				
				//常數參數
                List<JSONObject> jsonParameterArray = EnjoyJson.GetFieldArray(j, "parameters");
                if (jsonParameterArray != null)
                {
                    // The parameters are parsed into a temporary list so that
                    // GameParameter.GetParameter can look each one up by keyName. The list is
                    // discarded right after the values below have been copied out.
                    if (GameParameter.arryParameters == null)
                        GameParameter.arryParameters = new ArrayList();

                    foreach (var itemMapping in jsonParameterArray)
                    {
                        GameParameter gP = new GameParameter();
                        gP.keyName = EnjoyJson.GetFieldString(itemMapping, "keyName");
                        gP.parameter = EnjoyJson.GetFieldInt(itemMapping, "parameter");
                        GameParameter.arryParameters.Add(gP);
                    }

                    //行動力
                    BaseParameters.initalActionPoint = GameParameter.GetParameter("initalActionPoint");
                    BaseParameters.actionPointTime = GameParameter.GetParameter("actionPointTime");
                    BaseParameters.autoRefreshTime = GameParameter.GetParameter("autoRefreshTime");
                    BaseParameters.maxStorageMaterial = GameParameter.GetParameter("maxStorageMaterial");
                    BaseParameters.maxStorageCookie = GameParameter.GetParameter("maxStorageCookie");
                    BaseParameters.maxFriends = GameParameter.GetParameter("maxFriends");
                    BaseParameters.maxInvite = GameParameter.GetParameter("maxInvite");
                    BaseParameters.maxStorageDress = GameParameter.GetParameter("maxStorageDress");
                    BaseParameters.maxStorageDecoration = GameParameter.GetParameter("maxStorageDecoration");
					//甜點錦囊
                    BaseParameters.maxFriendExtend = GameParameter.GetParameter("maxFriendExtend");
                    BaseParameters.bakeHelpTime = GameParameter.GetParameter("bakeHelpTime");
                    BaseParameters.bakeBubbleSize = GameParameter.GetParameter("bakeBubbleSize");
                    BaseParameters.bakeExtraExp = GameParameter.GetParameter("bakeExtraExp");
                    //battle
                    BaseParameters.battleTime = GameParameter.GetParameter("battleTime");
                    BaseParameters.battleContinueTime = GameParameter.GetParameter("battleContinueTime");
                    BaseParameters.atkVelocity = GameParameter.GetParameter("atkVelocity");
                    BaseParameters.actionPointStory = GameParameter.GetParameter("actionPointStory");
                    BaseParameters.battleTicketMax = GameParameter.GetParameter("battleTicketMax");
                    BaseParameters.battleTicketFill = GameParameter.GetParameter("battleTicketFill");
                    BaseParameters.battleADMaxTimes = GameParameter.GetParameter("battleADMaxTimes");
                    BaseParameters.showAdPossibility = GameParameter.GetParameter("showAdPossibility");
                    BaseParameters.LovesExchangeMassageTicket = GameParameter.GetParameter("LovesExchangeMassageTicket");
                    //飽足感
                    BaseParameters.fullMax = GameParameter.GetParameter("fullMax");
                    BaseParameters.fullDecreaseTime = GameParameter.GetParameter("fullDecreaseTime");
                    BaseParameters.fullPerPoint = GameParameter.GetParameter("fullPerPoint");
                    //cookie
                    BaseParameters.cookieShareSize = GameParameter.GetParameter("cookieShareSize");
                    BaseParameters.eatIdeaFriend = GameParameter.GetParameter("eatIdeaFriend");
                    BaseParameters.eatIdeaNotFriend = GameParameter.GetParameter("eatIdeaNotFriend");
					//apcatch
					BaseParameters.coolDownMasterHelping = GameParameter.GetParameter("coolDownMasterHelping");
					//chatroom
					BaseParameters.chatSubmitCoolDown = GameParameter.GetParameter("chatSubmitCoolDown");
					BaseParameters.chatCoolDown = GameParameter.GetParameter("chatCoolDown");
					BaseParameters.chatHistoryMax = GameParameter.GetParameter("chatHistoryMax");

                    BaseParameters.subSpecies1Rate = GameParameter.GetParameter("subSpecies1Rate");
                    BaseParameters.subSpecies2Rate = GameParameter.GetParameter("subSpecies2Rate");

                    BaseParameters.isGotoTown = GameParameter.GetParameter("isGotoTown");
                    BaseParameters.townInviteAp = GameParameter.GetParameter("townInviteAp");
                    BaseParameters.townInviteTimes = GameParameter.GetParameter("townInviteTimes");
                    BaseParameters.townInviteMood = GameParameter.GetParameter("townInviteMood");
                    BaseParameters.townInitalMood = GameParameter.GetParameter("townInitalMood");
                    BaseParameters.townMaxGiftExp = GameParameter.GetParameter("townMaxGiftExp");
                    BaseParameters.giftUnlockValue = GameParameter.GetParameter("giftUnlockValue");
                    BaseParameters.isShowIosRestore = GameParameter.GetParameter("isShowIosRestore");
					BaseParameters.extraSuitableAp = GameParameter.GetParameter("extraSuitableAp");


                    BaseParameters.dressBakeDiscount = GameParameter.GetParameter("dressBakeDiscount");
                    BaseParameters.reloginPrice = GameParameter.GetParameter("reloginPrice");
                    BaseParameters.loginExpiredDay = GameParameter.GetParameter("loginExpiredDay");
                }

				// Because of this clear, GetParameter lookups only work inside the block above.
				// Later code has to read the copied BaseParameters fields instead.
				if(GameParameter.arryParameters!=null)
				{
					GameParameter.arryParameters.Clear();
					GameParameter.arryParameters = null;
				}
				
				//廣告
                List<JSONObject> jsonAdArray = EnjoyJson.GetFieldArray(j, "ad");
                if (jsonAdArray != null)
                {
                    // The banner list is rebuilt from scratch whenever the reply carries an ad
                    // array. When the array is absent, the previous list is kept unchanged.
                    if (BaseAdBanner.arryBanners != null)
                    {
                        BaseAdBanner.arryBanners.Clear();
                        BaseAdBanner.arryBanners = null;
                    }

                    BaseAdBanner.arryBanners = new ArrayList();

                    foreach (var itemMapping in jsonAdArray)
                    {
                        string bId = EnjoyJson.GetFieldString(itemMapping, "adId");
                        // The lookup by adId comes before the add, so a hit updates the earlier
                        // entry instead of adding a duplicate.
                        BaseAdBanner bBanner = BaseAdBanner.GetAdBanner(bId);
                        if (bBanner == null)
                        {
                            bBanner = new BaseAdBanner();
                            BaseAdBanner.arryBanners.Add(bBanner);
                        }
                        bBanner.adId = bId;
                        bBanner.picture = EnjoyJson.GetFieldString(itemMapping, "picture");
                        bBanner.active = EnjoyJson.GetFieldString(itemMapping, "active");
                        bBanner.serialNum = EnjoyJson.GetFieldInt(itemMapping, "serialNum");
                        bBanner.parameters = EnjoyJson.GetFieldString(itemMapping, "parameters");
						// Escaped slashes become plain ones, so a, a backslash, a slash and b
						// becomes a/b.
						bBanner.parameters = bBanner.parameters.Replace("\\/","/");
                    }

                    BaseAdBannerSort bSortBanner = new BaseAdBannerSort();
                    // Sorts the whole list, from index 0 over Count items, using BaseAdBannerSort.
                    BaseAdBanner.arryBanners.Sort(0,BaseAdBanner.arryBanners.Count,bSortBanner);
                }

				//時間報表
                List<JSONObject> jsonTimesArray = EnjoyJson.GetFieldArray(j, "eventTimes");
                if (jsonTimesArray != null)
                {
                    // The schedule list is replaced whenever the reply includes one; otherwise the
                    // previous schedule stays.
                    if (BaseEventTimes.arryEventTimes != null)
                    {
                        BaseEventTimes.arryEventTimes.Clear();
                        BaseEventTimes.arryEventTimes = null;
                    }

                    BaseEventTimes.arryEventTimes = new ArrayList();

                    foreach (var itemMapping in jsonTimesArray)
                    {
                        int bId = EnjoyJson.GetFieldInt(itemMapping, "id");
                        BaseEventTimes eventTimes = BaseEventTimes.GetBaseEventTimes(bId);
                        if (eventTimes == null)
                        {
                            eventTimes = new BaseEventTimes();
                            BaseEventTimes.arryEventTimes.Add(eventTimes);
                        }
                        eventTimes.id = bId;
                        eventTimes.remark = EnjoyJson.GetFieldString(itemMapping, "remark");
                        string strTimes = EnjoyJson.GetFieldString(itemMapping, "happenTimes");
                        // An empty happenTimes leaves happenHours unset. Otherwise the string is
                        // split on commas, so "9,13,20" gives three hour strings.
                        if (strTimes.Length > 0)
                        {
                            eventTimes.happenHours = strTimes.Split(',');
                        }
                    }
                }
				
				//actItems
                List<JSONObject> jsonActItemArray = EnjoyJson.GetFieldArray(j, "actItems");
                if (jsonActItemArray != null)
                {
                    if (BaseActionItem.arryActionItems != null)
                    {
                        BaseActionItem.arryActionItems.Clear();
                        BaseActionItem.arryActionItems = null;
                    }

                    // The action item list is replaced whenever the reply includes one.
                    BaseActionItem.arryActionItems = new ArrayList();

                    foreach (var itemMapping in jsonActItemArray)
                    {
                        BaseActionItem actItem = new BaseActionItem();
                        actItem.action = EnjoyJson.GetFieldString(itemMapping, "action");
						actItem.cookieId = EnjoyJson.GetFieldString(itemMapping, "cookieId");
						// A missing cookieId is stored as an empty string rather than null.
						if(actItem.cookieId==null)
							actItem.cookieId = string.Empty;
                        actItem.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
                        actItem.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
                        actItem.itemRate = EnjoyJson.GetFieldInt(itemMapping, "itemRate");
                        // The server's itemCount becomes the minimum of the drop range, and
                        // itemCountMax becomes its maximum.
                        actItem.itemCountMin = EnjoyJson.GetFieldInt(itemMapping, "itemCount");
                        actItem.itemCountMax = EnjoyJson.GetFieldInt(itemMapping, "itemCountMax");
                        actItem.eventTime = EnjoyJson.GetFieldInt(itemMapping, "eventTime");
                        BaseActionItem.arryActionItems.Add(actItem);
                    }
                }

				JSONObject jsonObj = EnjoyJson.GetFieldObject (j, "billboard");
				// Billboard data is read only when the reply has a billboard object. Its four
				// phase times are converted from server time to local time.
				if (jsonObj != null)
				{
					//计分板
                    BaseBillboardReward.playStart = EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString(jsonObj, "playStart"));
                    BaseBillboardReward.playEnd = EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString(jsonObj, "playEnd"));
                    BaseBillboardReward.blessStart = EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString(jsonObj, "blessStart"));
                    BaseBillboardReward.blessEnd = EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString(jsonObj, "blessEnd"));
                    // Only a value of exactly 1 marks the play phase or the bless phase as active.
                    BaseBillboardReward.isPlaying = EnjoyJson.GetFieldInt(jsonObj, "isPlaying") == 1;
                    BaseBillboardReward.isBlessing = EnjoyJson.GetFieldInt(jsonObj, "isBlessing") == 1;
					BaseBillboardReward.billboardId = EnjoyJson.GetFieldString(jsonObj, "billboardId");
                    BaseBillboardReward.billboardName = EnjoyJson.GetFieldString(jsonObj, "billboardName");
					BaseBillboardReward.billboardMode = EnjoyJson.GetFieldString(jsonObj, "billboardMode");
					string roleIds = EnjoyJson.GetFieldString(jsonObj, "roleId");
                    Debug.Log("roleId==="+roleIds);
					// Role ids arrive as a comma list. "3,7" gives two entries, and an empty
					// string gives one empty entry.
					BaseBillboardReward.arraySubmitRoles = roleIds.Split(','); 
                    Debug.Log("BaseBillboardReward.arraySubmitRoles==="+BaseBillboardReward.arraySubmitRoles.Length);
					BaseBillboardReward.roleIcon = EnjoyJson.GetFieldString(jsonObj, "roleIcon");
					BaseBillboardReward.picture = EnjoyJson.GetFieldString(jsonObj, "picture");
                    BaseBillboardReward.rewardPic = EnjoyJson.GetFieldString(jsonObj, "rewardPic");


					// The reward, top-rank and rank-time arrays are read from the top level of the
					// reply, not from the billboard object. They are read only when a billboard
					// object is present.
					List<JSONObject> jsonRewardArray = EnjoyJson.GetFieldArray (j, "billboardReward");
					if (jsonRewardArray != null)
					{
						if (BaseBillboardReward.arryRewards != null)
						{
							BaseBillboardReward.arryRewards.Clear();
							BaseBillboardReward.arryRewards = null;
						}

						BaseBillboardReward.arryRewards = new ArrayList();

						foreach (var itemMapping in jsonRewardArray)
						{
							BaseBillboardReward s = new BaseBillboardReward();
							s.score = EnjoyJson.GetFieldInt(itemMapping, "score");
							s.serialNum = EnjoyJson.GetFieldInt(itemMapping, "serialNum");
							s.rewardType = EnjoyJson.GetFieldString(itemMapping, "rewardType");
							s.rewardId = EnjoyJson.GetFieldString(itemMapping, "rewardId");
							s.rewardCount = EnjoyJson.GetFieldInt(itemMapping, "rewardCount");
							BaseBillboardReward.arryRewards.Add (s);
						}
					}

					List<JSONObject> jsonRankTop = EnjoyJson.GetFieldArray (j, "billboardTop");
					if (jsonRankTop != null)
					{
						// The top-rank list is replaced outright rather than cleared first.
						BaseBillboardReward.arrayRankTopReward = new ArrayList ();
						foreach (var itemMapping in jsonRankTop)
						{
							BaseBillboardReward.RankTopReward s = new BaseBillboardReward.RankTopReward ();
							s.topStart = EnjoyJson.GetFieldInt (itemMapping, "topStart");
							s.topEnd = EnjoyJson.GetFieldInt (itemMapping, "topEnd");
							s.serialNum = EnjoyJson.GetFieldInt (itemMapping, "serialNum");
							s.itemType = EnjoyJson.GetFieldString (itemMapping, "itemType");
							s.itemId = EnjoyJson.GetFieldString (itemMapping, "itemId");
							s.itemCount = EnjoyJson.GetFieldInt (itemMapping, "itemCount");
							// Any isShow value above 0 makes the reward shown.
							s.isShow = EnjoyJson.GetFieldInt (itemMapping, "isShow") > 0 ? true : false;

							BaseBillboardReward.arrayRankTopReward.Add (s);
						}
					}

					List<JSONObject> jsonRankUpdateTime = EnjoyJson.GetFieldArray (j, "rankTime");
					if (jsonRankUpdateTime != null)
					{
						BaseBillboardReward.arrayRankUpdateTime = new ArrayList ();
						foreach (var itemMapping in jsonRankUpdateTime)
						{
							BaseBillboardReward.RankUpdateTime s = new BaseBillboardReward.RankUpdateTime ();
							s.rank = EnjoyJson.GetFieldInt (itemMapping, "rank");
							s.updateSec = EnjoyJson.GetFieldInt (itemMapping, "updateSec");

							BaseBillboardReward.arrayRankUpdateTime.Add (s);
						}
					}
				}

				//轉蛋
                List<JSONObject> jsonGachaArray = EnjoyJson.GetFieldArray(j, "gacha");
                if (jsonGachaArray != null)
                {
                    // Gacha definitions are replaced whenever the reply includes them. When they
                    // are absent, the previous list stays and only a warning is logged.
                    BaseGacha.arryGachas = new ArrayList();

                    foreach (var itemMapping in jsonGachaArray)
                    {
                        BaseGacha gacha = new BaseGacha();
                        gacha.gachaId = EnjoyJson.GetFieldString(itemMapping, "gachaId");
                        gacha.gachaName = EnjoyJson.GetFieldString(itemMapping, "gachaName");
                        gacha.doubleBG = EnjoyJson.GetFieldString(itemMapping, "doubleBG");
                        gacha.puzzleBG = EnjoyJson.GetFieldString(itemMapping, "puzzleBG");
                        gacha.replaceMode = EnjoyJson.GetFieldInt(itemMapping, "replaceMode");
                        gacha.ticketId = EnjoyJson.GetFieldString(itemMapping, "ticketId");
                        gacha.descript = EnjoyJson.GetFieldString(itemMapping, "descript");
                        // The descriptions get the same two-backslash-n to newline conversion as
                        // the block message.
                        gacha.descript = gacha.descript.Replace("\\\\n", "\n");
                        gacha.rateDescript = EnjoyJson.GetFieldString(itemMapping, "rateDescript");
                        gacha.rateDescript = gacha.rateDescript.Replace("\\\\n", "\n");
                        gacha.promiseTimes = EnjoyJson.GetFieldInt(itemMapping, "promiseTimes");
                        gacha.doubleItemId = EnjoyJson.GetFieldString(itemMapping, "doubleItemId");
                        gacha.fullItemType = EnjoyJson.GetFieldString(itemMapping, "fullItemType");
                        gacha.fullItemId = EnjoyJson.GetFieldString(itemMapping, "fullItemId");
                        gacha.fullItemCount = EnjoyJson.GetFieldInt(itemMapping, "fullItemCount");

                        BaseGacha.arryGachas.Add(gacha);
                    }
                }
                else
                {
                    Debug.LogWarning("沒有轉蛋資料");
                }

                //轉蛋獎品
                List<JSONObject> jsonGachaItemArray = EnjoyJson.GetFieldArray(j, "gachaItems");
                if (jsonGachaItemArray != null)
                {
                    BaseGachaItem.arryGachaItems = new ArrayList();

                    foreach (var itemMapping in jsonGachaItemArray)
                    {
                        BaseGachaItem info = new BaseGachaItem();
                        info.gachaId = EnjoyJson.GetFieldString(itemMapping, "gachaId");
                        info.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
                        info.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
                        info.itemCount = EnjoyJson.GetFieldInt(itemMapping, "itemCount");
                        info.serialNum = EnjoyJson.GetFieldInt(itemMapping, "serialNum");
                        info.isRare = EnjoyJson.GetFieldInt(itemMapping, "isRare");
                        info.isUnique = EnjoyJson.GetFieldInt(itemMapping, "isUnique");
                        int iSvalue = EnjoyJson.GetFieldInt(itemMapping, "isShow");
                        // Only isShow equal to 1 counts as shown here. The billboard rewards above
                        // accept any positive value.
                        info.isShow = iSvalue == 1 ? true : false;
                        info.gachaRate = EnjoyJson.GetFieldInt(itemMapping, "gachaRate");
                        BaseGachaItem.arryGachaItems.Add(info);
                    }
                }
                else
                {
                    Debug.Log("沒有轉蛋資料");
                }

				// 邀請碼商品
				BaseParameters.InviteCode_ItemType = EnjoyJson.GetFieldString (j, "InviteCode_ItemType");
                BaseParameters.InviteCode_ItemId = EnjoyJson.GetFieldString (j, "InviteCode_ItemId");
				BaseParameters.InviteCode_ItemCount = EnjoyJson.GetFieldInt(j, "InviteCode_ItemCount");

                //遊戲公告
                List<JSONObject> jsonGameNewsArray = EnjoyJson.GetFieldArray(j, "news");
                if (jsonGameNewsArray != null)
                {
                    foreach (var itemMapping in jsonGameNewsArray)
                    {
                        // Each news entry is handed to BaseAnnounce.loadData one by one; this
                        // handler keeps no list of its own.
                        BaseAnnounce.loadData(itemMapping);
                    }
                }
                else
                {
                    Debug.Log("沒有遊戲公告");
                }

                //轉蛋樹
                jsonGachaItemArray = EnjoyJson.GetFieldArray(j, "gachaTree");
                if (jsonGachaItemArray != null)
                {
                    BaseGachaTree.arryGachaTree = new ArrayList();

                    foreach (var itemMapping in jsonGachaItemArray)
                    {
                        BaseGachaTree info = new BaseGachaTree();
                        info.gachaId = EnjoyJson.GetFieldString(itemMapping, "gachaId");
                        info.layer = EnjoyJson.GetFieldInt(itemMapping, "layer");
                        info.picture = EnjoyJson.GetFieldString(itemMapping, "picture");
                        info.rewardType = EnjoyJson.GetFieldString(itemMapping, "rewardType");
                        info.rewardId = EnjoyJson.GetFieldString(itemMapping, "rewardId");
                        info.collectType = EnjoyJson.GetFieldString(itemMapping, "collectType");
                        string strCollectIds = EnjoyJson.GetFieldString(itemMapping, "collectId");
                        info.collectId = strCollectIds.Split(',');
                        BaseGachaTree.arryGachaTree.Add(info);
                    }
                }
                else
                {
                    Debug.Log("沒有轉蛋樹資料");
                }
            }
            else if (resultCode == 0 || j == null)
            {
				// ServerError shows the raw reply text as the message, or a fixed label if the
				// text contains btnld.
				ServerError(msg);
            }
            else//resultCode<0服務器檢查錯誤
			{
                // Any other code, whether negative or a positive value other than 1 and 20, is
                // checked for a link. With a link and a button label, the popup's button goes
                // through GotoLink. With a link but no label, the OK button quits the game.
                // Without a link, ShowFailMessage picks the popup. Nothing at all is shown when no
                // UiPopMsg exists.
                if (UiPopMsg.uiPopMsg != null)
                {
                    go2Link = EnjoyJson.GetFieldString(j, "link");
                    if (go2Link != null && go2Link.Length > 0)
                    {
                        string button = EnjoyJson.GetFieldString(j, "button");
                        if (button != null)
                        {
                            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
                            // A missing script gets a fixed label. A script containing btnld is
                            // replaced by a generic network message instead of being shown.
                            if (resultScript == null)
                            {
                                resultScript = "Error Response 1.";
                            }
                            else if (resultScript.IndexOf("btnld") >= 0)
                            {
                                resultScript = "Network Error 2.";
                            }
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultScript, button, null, GotoLink, true);
                        }
                        else
                        {
                            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
                            if (resultScript == null)
                            {
                                resultScript = "Error Response 2.";
                            }
                            else if (resultScript.IndexOf("btnld") >= 0)
                            {
                                resultScript = "Network Error 1.";
                            }
                            UiPopMsg.uiPopMsg.popUiMsg (AllTag.SystemError, resultScript, AllTag.ButtonOK, null, EnjoyEscape.quitGame, true);
                        }
                    }
                    else
                    {
                        //直接顯示系統
                        ShowFailMessage(resultCode);
                    }
                }
            }
			
			j = null;
			
			//返回你設定的方法
			if (backFunction!=null) 
			{
				// The callback runs for every code reached here, with the same code and script, so
				// callers must check resultCode themselves.
				backFunction(resultCode,resultScript);
			}
			Rlease();
        }
        catch (Exception e)
        {
			// In this path neither the callback nor Rlease runs.
			Debug.Log(e);
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemConnectFailSubject, AllTag.SystemConnectFailConetnt, AllTag.ButtonOK,null,EnjoyEscape.quitGame,false);
        }
	}

	/// <summary>
	/// Nullable so that LoadSuccess can tell whether LoadActivities ever ran. It is not reset after
	/// reporting, so a second LoadSuccess measures from the same start.
	/// </summary>
	static DateTime? startActiviteTime = null;
	/// <summary>
	/// Reports the elapsed loading time in milliseconds to HappyLog_Load.php. A 2.5 second load
	/// posts interval=2500. There is no callback, and the reply goes to CompletedwithoutLoading.
	/// </summary>
	public static void LoadSuccess()
	{
		if(startActiviteTime!=null)
		{
			TimeSpan diff = DateTime.Now-(DateTime)startActiviteTime;

			Save2DB save2DB = new Save2DB(null);
			double dv = diff.TotalMilliseconds;
			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "HappyLog_Load.php";
			save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
			save2DB.enjoyWWW.form = new WWWForm();
			save2DB.enjoyWWW.form.AddField("interval",dv.ToString());
		}
	}

	/// <summary>
	/// Popup button handler. Index 1 opens the stored link, or returns to the main menu when the
	/// link is empty. Other indexes do nothing.
	/// </summary>
	private static void GotoLink(int sel)
	{
		if (sel == 1)
		{
			if (go2Link != null && go2Link.Length > 0)
			{
				Application.OpenURL(go2Link);
			}
			else
			{
				GotoMainMenu(sel);
			}
		}
	}
	
	/// <summary>
	/// Logs a player in or creates a member. In local mode it edits a canned Member.json. For
	/// recruit, an orgUid that differs from the file's uid turns the reply into code -1 with
	/// MEMBERNULL. For create, the given names are used and starter storage is stripped. In remote
	/// mode it posts the identity fields and act, plus pwd and orgUid for recruit only, together
	/// with the daily mission ids.
	/// </summary>
	public static void Login(string act, string newUserName, string pwd, int orgUid, string username, string familyName, string firstName, OnCompleted back)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			JSONObject result = new JSONObject(Resources.Load<TextAsset>("Boundle/Save2DB/Member.json").ToString());
			if(act=="recruit" && orgUid != EnjoyJson.GetFieldInt(result, "uid")) result = new JSONObject("{\"resultCode\": -1, \"resultScript\": \"MEMBERNULL\"}");
			if(act=="create") {
				result.RemoveField("userName"); result.AddField("userName", username);
				result.RemoveField("lastname"); result.AddField("lastname", familyName);
				result.RemoveField("firstname"); result.AddField("firstname", firstName);
				// Entries whose itemId starts with NewHand or StartUp, or ends with Quest, are
				// removed. NewHandBox, DailyQuest and StartUpGift would all go, while Gift01 would
				// stay.
				EnjoyJson.GetFieldArray(result, "storages").RemoveAll(st => EnjoyJson.GetFieldString(st, "itemId").StartsWith("NewHand") || EnjoyJson.GetFieldString(st, "itemId").EndsWith("Quest") || EnjoyJson.GetFieldString(st, "itemId").StartsWith("StartUp"));
			}
			save2DB.CompletedLogin(result.ToString());
		}
		else
		{
			
			Save2DB save2DB = new Save2DB(back);
			WWWForm wwwForm = new WWWForm ();
			// newUserName is sent only when it is non-empty, unlike LoadActivities, which always
			// sends the field.
			if(newUserName!=null && newUserName.Length>0)
			{
				wwwForm.AddField ("newUserName", newUserName);
			}
			
			wwwForm.AddField ("userName", username);
			wwwForm.AddField ("firstname", firstName);
			wwwForm.AddField ("lastname", familyName);
			wwwForm.AddField ("loginType", "game");
			wwwForm.AddField ("act", act);
			if(act=="recruit")
			{
				wwwForm.AddField ("pwd", pwd);
				wwwForm.AddField ("orgUid", orgUid);
			}
			
			//每日任務
			string dailyMissionIds = string.Empty;
			// Collects the ids of missions whose pageName equals the daily page label into a comma
			// list. Missions A1 and A2 give "A1,A2"; with none, the field is sent empty.
			if(BaseMission.arryMembersMissions!=null)
			{
                for (int m = 0; m < BaseMission.arryMembersMissions.Count; m++)
                {
                    BaseMission bm = (BaseMission)BaseMission.arryMembersMissions[m];
					if(bm.pageName=="每日")
					{
					    if(dailyMissionIds.Length>0)
					        dailyMissionIds += ",";
					    dailyMissionIds += bm.id;
					}
				}
			}
			wwwForm.AddField ("mission", dailyMissionIds);
			
			
			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "Member20160714.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedLogin;
		}
	}
	/// <summary>
	/// Turns the Member reply into Member.myMember and Player.myPlayer. It then loads store items,
	/// pack contents, login-event data, stories, album, decoration, dress, visitors, storage,
	/// messages, QUEST missions and achievements. Unlike CompletedActivities it has no try block,
	/// so an exception leaves the handler before the callback runs. Negative codes show nothing
	/// here, and the callback still receives them.
	/// </summary>
	private void CompletedLogin(string msg)
    {
		Debug.Log ("Member.php傳回結果");
		
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
			//填充紀錄
			Member.myMember = new Member ();
			Member.myMember.uid = EnjoyJson.GetFieldInt (j, "uid");
			Member.myMember.userName = EnjoyJson.GetFieldString (j, "userName");
			Member.myMember.firstname = EnjoyJson.GetFieldString (j, "firstname");
			Member.myMember.lastname = EnjoyJson.GetFieldString (j, "lastname");
			Member.myMember.loginType = EnjoyJson.GetFieldString (j, "loginType");
			Member.myMember.loginChain = EnjoyJson.GetFieldInt (j, "loginChain");
			RankMassage.setMyScore(EnjoyJson.GetFieldInt (j, "massageScore"));
			RankMassage.setBestScore(EnjoyJson.GetFieldInt (j, "massageBest"));
            BaseBillboardReward.SetMyScore(EnjoyJson.GetFieldInt(j, "myBillboardScore"));

            

            // The key is the uid, an underscore and the userName, so uid 42 with userName abc
            // gives 42_abc. It is the same value LoadActivities later sends as NewUserName.
            Member.newUserName = Member.myMember.uid + "_" + Member.myMember.userName;
            PlayerPrefs.SetString("NewUserName", Member.newUserName);
            PlayerPrefs.SetString("UserName", Member.deviceId);
            // PlayerPrefs.Save writes the two keys out immediately instead of waiting for the
            // application to quit.
            PlayerPrefs.Save();
            Debug.Log("登入成功...Member.newUserName="+ Member.newUserName);
            Debug.Log("登入成功...Member.UserName=" + Member.deviceId);

            string loginTimeServer = EnjoyJson.GetFieldString(j, "loginTime");

            // The daily reset is at 05:00 server time. At 14:30 on day D the next reset is day D+1
            // at 05:00. At 03:10 on day D it is still day D at 05:00.
            DateTime loginTimeMember = EnjoySystemInfo.ServerTimeNow();
            if (loginTimeMember.Hour >= 5)//如果現在時間>=5點，則設定
            {
                Member.myMember.next5oClock = new DateTime(loginTimeMember.Year, loginTimeMember.Month, loginTimeMember.Day, 5, 0, 0) + new TimeSpan(24, 0, 0);
            }
            else
            {
                Member.myMember.next5oClock = new DateTime(loginTimeMember.Year, loginTimeMember.Month, loginTimeMember.Day, 5, 0, 0);
            }

			Member.myMember.loginSpan = EnjoyJson.GetFieldInt (j, "loginSpan");

			//用戶資料
			Player.myPlayer = new Player ();
			Player.myPlayer.uid = Member.myMember.uid;
			Player.myPlayer.shareCookieStory = EnjoyJson.GetFieldString (j, "shareCookieStory");
			Player.myPlayer.shareCookie = EnjoyJson.GetFieldString (j, "shareCookie");
			Player.myPlayer.shareCookieRest = EnjoyJson.GetFieldInt (j, "shareCookieRest");
			Player.myPlayer.gameCoin = EnjoyJson.GetFieldInt (j, "gameCoin");
			Player.myPlayer.enjoyCoin = EnjoyJson.GetFieldInt (j, "enjoyCoin");
			Player.myPlayer.actionPoint = EnjoyJson.GetFieldInt (j, "actionPoint");
			Player.myPlayer.actionTime = EnjoySystemInfo.Server2LocalTime (EnjoyJson.GetFieldString (j, "actionTime"));
			string timeStr = EnjoyJson.GetFieldString (j, "upActTime");
			// Only strings of at least 14 characters are parsed. A shorter value leaves
			// updateActionTime untouched and clears timeStr, which is reused later for message
			// expiry times.
			if(timeStr.Length>=14)
			{ 
			    Player.myPlayer.updateActionTime = EnjoySystemInfo.Server2LocalTime (timeStr);
			}
			else
			{
				timeStr = null;
			}

            Player.myPlayer.createTime = EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString(j, "createT"));
            // The creation time is snapped to the start of its game day. Created at 02:00 on day
            // D, it becomes day D-1 at 05:00. Created at 09:00 on day D, it becomes day D at
            // 05:00.
            if (Player.myPlayer.createTime.Value.Hour < 5)//如果創建時間<5點，則往前一天
            {
                Player.myPlayer.createTime = new DateTime(Player.myPlayer.createTime.Value.Year, Player.myPlayer.createTime.Value.Month, Player.myPlayer.createTime.Value.Day, 5, 0, 0) +new TimeSpan(-24, 0, 0);
            }
            else
            {
                Player.myPlayer.createTime = new DateTime(Player.myPlayer.createTime.Value.Year, Player.myPlayer.createTime.Value.Month, Player.myPlayer.createTime.Value.Day, 5, 0, 0);
            }

            Player.myPlayer.battleTicketTime = EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString (j, "btTime"));
            // An empty fullActTime falls back to the current local time.
            if (EnjoyJson.GetFieldString(j, "fullActTime") == string.Empty)
            {
                Player.myPlayer.fullActionTime = DateTime.Now;
            }
            else
            {
                Player.myPlayer.fullActionTime = EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString(j, "fullActTime"));
            }
			// Cleared so that the story loop below can detect whether a main story has already
			// been picked.
			Player.myPlayer.storyId = string.Empty;
			Player.myPlayer.playerTitle = EnjoyJson.GetFieldString(j, "playerTitle");
			Player.myPlayer.hello = EnjoyJson.GetFieldString(j, "hello");
			Player.myPlayer.email = EnjoyJson.GetFieldString(j, "townHello");
			Player.myPlayer.townHello =  EnjoyJson.GetFieldString(j, "townHello2");
			Player.myPlayer.inviteCode = EnjoyJson.GetFieldInt(j, "inviteCode");
			Player.myPlayer.inviteNum = EnjoyJson.GetFieldInt(j, "inviteNum");

            // Only the exact string "true" sets the login reward flag; anything else, including
            // "1", leaves it false.
            if (EnjoyJson.GetFieldString(j, "isLoginReward") == "true")
            {
                Player.myPlayer.isLoginReward = true;
            }
            else
            {
                Player.myPlayer.isLoginReward = false;
            }

            // Nearly every later request combines this session id with the device id to build its
            // verify value.
            Global.sessionId = EnjoyJson.GetFieldString(j, "sessionId");

            BaseLoginRewardInfo.id = EnjoyJson.GetFieldString(j, "loginEventId");
            BaseLoginRewardInfo.message = EnjoyJson.GetFieldString(j, "loginEventMessage");

			//商品資訊
			List<JSONObject> jsonStoreArray = EnjoyJson.GetFieldArray(j, "storyItems");
			if (jsonStoreArray != null)
            {
				// Store items are appended to any list already present rather than replacing it.
				if(BaseStoreItem.arryStoreItems==null)
					BaseStoreItem.arryStoreItems = new ArrayList();
				
				foreach(var itemMapping in jsonStoreArray)
				{
					BaseStoreItem bBase = new BaseStoreItem();
					bBase.productId = EnjoyJson.GetFieldString(itemMapping, "productId");
					bBase.plateform = EnjoyJson.GetFieldString(itemMapping, "plateform");
					bBase.type = EnjoyJson.GetFieldString(itemMapping, "type");
					bBase.id = EnjoyJson.GetFieldString(itemMapping, "id");
					bBase.quantity = EnjoyJson.GetFieldInt(itemMapping, "quantity");
					bBase.serial = EnjoyJson.GetFieldInt(itemMapping, "serial");
					bBase.name = EnjoyJson.GetFieldString(itemMapping, "name");
					bBase.pageName = EnjoyJson.GetFieldString(itemMapping, "pageName");
					bBase.master = EnjoyJson.GetFieldString(itemMapping, "master");
					bBase.currency = EnjoyJson.GetFieldString(itemMapping, "currency");
					bBase.currencyId = EnjoyJson.GetFieldString(itemMapping, "currencyId");
					bBase.price = EnjoyJson.GetFieldInt(itemMapping, "price");
					bBase.discount = EnjoyJson.GetFieldInt(itemMapping, "discount");
					bBase.descript = EnjoyJson.GetFieldString(itemMapping, "descript");
					bBase.descript = bBase.descript.Replace("\\\\n","\n");
					bBase.descript = bBase.descript.Replace("\\/","/");
					bBase.picture = EnjoyJson.GetFieldString(itemMapping, "picture");
					bBase.isShow = EnjoyJson.GetFieldInt(itemMapping, "isShow");
					bBase.picture = bBase.picture.Replace("\\/","/");
					bBase.arrayPackList = bBase.loadPackInfo(EnjoyJson.GetFieldArray(itemMapping, "packItems"));

                    // #num# is filled with the quantity, so quantity 5 turns "Buy #num#" into "Buy
                    // 5".
                    bBase.name = bBase.name.Replace("#num#", bBase.quantity.ToString());
                    bBase.descript = bBase.descript.Replace("#num#", bBase.quantity.ToString());
                    if (bBase.type == "ART" && bBase.id == "HelpTicket")
                    {//只是好想打自己的臉
                        // The help-ticket text takes its two times from BaseParameters, which
                        // CompletedActivities fills. Without that earlier run, both placeholders
                        // receive those fields' current values, whatever they are.
                        bBase.descript = bBase.descript.Replace("#helptime#", BaseParameters.coolDownMasterHelping.ToString());
                        bBase.descript = bBase.descript.Replace("#cooktime#", BaseParameters.bakeHelpTime.ToString());
                    }

					string dateStr = EnjoyJson.GetFieldString (itemMapping, "endDate");
					if (dateStr != null && dateStr.Length > 0) {
						bBase.endDate = EnjoySystemInfo.Server2LocalTime (dateStr);
					}

					string plateform = string.Empty;
                    // Only items for ALL or ANDROID are kept. The platform string is fixed here
                    // rather than read from Global.platform.
                    plateform = "ANDROID";
					if(bBase.plateform=="ALL" || bBase.plateform==plateform)
					{
						BaseStoreItem.arryStoreItems.Add(bBase);
					}
				}
			}
			else
			{
				Debug.Log("沒有商品資訊");
			}

            List<JSONObject> jsonPackItemArray = EnjoyJson.GetFieldArray(j, "packItemInfo");
            if (jsonPackItemArray != null)
            {
                if (PackItemInfo.arryPackItems == null)
                    PackItemInfo.arryPackItems = new ArrayList();

                foreach (var itemMapping in jsonPackItemArray)
                {
                    PackItemInfo bPackItem = new PackItemInfo();
                    bPackItem.packId= EnjoyJson.GetFieldString(itemMapping, "packId");
                    bPackItem.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
                    bPackItem.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
                    // Pack pictures and descriptions have their escaped slashes restored to plain
                    // slashes.
                    bPackItem.picture = EnjoyJson.GetFieldString(itemMapping, "picture").Replace("\\/","/");
                    bPackItem.descrip = EnjoyJson.GetFieldString(itemMapping, "descrip").Replace("\\/", "/");
                    bPackItem.quantity = EnjoyJson.GetFieldInt(itemMapping, "quantity");
                    PackItemInfo.arryPackItems.Add(bPackItem);
                }
            }
            //登入活動
            string strLoginEventStartTime = EnjoyJson.GetFieldString(j, "loginEventStartTime");
            if (strLoginEventStartTime != null && strLoginEventStartTime.Length > 0)
            {
                BaseLoginRewardInfo.startTime = EnjoySystemInfo.Server2LocalTime(strLoginEventStartTime);
            }
            string strLoginEventEndTime = EnjoyJson.GetFieldString(j, "loginEventEndTime");
            if (strLoginEventEndTime != null && strLoginEventEndTime.Length > 0)
            {
                BaseLoginRewardInfo.endTime = EnjoySystemInfo.Server2LocalTime(strLoginEventEndTime);
                // The end time is pulled back one second, so an end of 00:00:00 becomes 23:59:59
                // of the previous day.
                BaseLoginRewardInfo.endTime = BaseLoginRewardInfo.endTime - (new TimeSpan(0, 0, 0, 1));
            }
            List<JSONObject> jsonRewardArry = EnjoyJson.GetFieldArray(j, "loginRewardInfo");
            // The array is passed on even when it is null; LoadXml receives whatever GetFieldArray
            // returned.
            BaseLoginRewardInfo.LoadXml(jsonRewardArry);

            //剧集
            List<JSONObject> jsonStoryArray = EnjoyJson.GetFieldArray(j, "stories");
            Debug.Log ("storyList=="+EnjoyJson.GetFieldString(j, "stories"));
			if (jsonStoryArray != null) 
			{
				foreach (var itemMapping in jsonStoryArray) 
				{
					string bStoryId = EnjoyJson.GetFieldString (itemMapping, "storyId");
					// Every story is registered through PlayerStory.AddStory. The first entry, in
					// reply order, whose BaseStory has storyMode main becomes the player's current
					// story, level and exp.
					PlayerStory ps = PlayerStory.AddStory (bStoryId);
					ps.level = EnjoyJson.GetFieldInt (itemMapping, "level");
					ps.exp = EnjoyJson.GetFieldInt (itemMapping, "exp");
					ps.love = EnjoyJson.GetFieldInt (itemMapping, "love");
					Debug.Log ("最後一個進行中的主線:"+bStoryId);
					if(Player.myPlayer.storyId.Length<=0)
					{
						BaseStory bBase = BaseStory.GetStoryById(bStoryId);
						if(bBase.storyMode=="main")
						{
						    Player.myPlayer.storyId = ps.storyId;
						    Player.myPlayer.level = ps.level;
						    Player.myPlayer.exp = ps.exp;
						}
					}
				}
			}

            List<JSONObject> jsonAlbumArray = EnjoyJson.GetFieldArray(j, "album");
            if (jsonAlbumArray != null)
            {
                // The album list is replaced whenever the reply has an album array.
                Album.arryAlbums = new ArrayList();
                foreach (var itemMapping in jsonAlbumArray)
                {
                    Album al = new Album();
                    al.storyId = EnjoyJson.GetFieldString(itemMapping, "storyId");
                    al.eventId = EnjoyJson.GetFieldString(itemMapping, "eventId");
                    al.selections = EnjoyJson.GetFieldInt(itemMapping, "selections");
                    al.status = EnjoyJson.GetFieldInt(itemMapping, "status");
                    Album.arryAlbums.Add(al);
                }
            }

			//布置
			List<JSONObject> jsonDecoArray = EnjoyJson.GetFieldArray (j, "decoration");
			if (jsonDecoArray != null) 
			{
				foreach (var itemMapping in jsonDecoArray) 
				{
					string pos = EnjoyJson.GetFieldString (itemMapping, "position");
					string gT = EnjoyJson.GetFieldString (itemMapping, "groupType");
					string iId = EnjoyJson.GetFieldString (itemMapping, "itemId");

					if(Player.myPlayer!=null)
						Player.myPlayer.loadDeco(pos, gT, iId);
				}
			}

            //服装
            List<JSONObject> jsonDressArray = EnjoyJson.GetFieldArray(j, "dress");
            if (jsonDressArray != null)
            {
                foreach (var itemMapping in jsonDressArray)
                {
                    string iT = EnjoyJson.GetFieldString(itemMapping, "itemType");
                    string iId = EnjoyJson.GetFieldString(itemMapping, "itemId");

                    if (Player.myPlayer != null)
                        Player.myPlayer.loadDress(iT, iId);
                }
            }

			//好友
			List<JSONObject> jsonVisitorArray = EnjoyJson.GetFieldArray (j, "visitors");
			if (jsonVisitorArray != null) 
			{
				foreach (var itemMapping in jsonVisitorArray) 
				{
					Visitor.loadVisitor(itemMapping);
				}
			}

			//物品
			List<JSONObject> jsonStorageArray = EnjoyJson.GetFieldArray (j, "storages");
			if (jsonStorageArray != null) 
			{
				foreach (var itemMapping in jsonStorageArray) 
				{
					string iType = EnjoyJson.GetFieldString (itemMapping, "itemType");
					string iId = EnjoyJson.GetFieldString (itemMapping, "itemId");
					int iCount = EnjoyJson.GetFieldInt (itemMapping, "itemCount");

					// Each storage row is passed to Storage.AddStorage with its type, id and
					// count.
					Storage.AddStorage(iType,iId,iCount);
				}
			}

			//禮物
			List<JSONObject> jsonMessageArray = EnjoyJson.GetFieldArray (j, "messages");
			if (jsonMessageArray != null)
			{
				// The message list is replaced whenever the reply has a messages array.
				MessageGift.arryMessages = new ArrayList();
				foreach(var itemMapping in jsonMessageArray)
				{
					MessageGift mG = new MessageGift();
					mG.id = EnjoyJson.GetFieldInt(itemMapping, "id");
					mG.type = EnjoyJson.GetFieldString(itemMapping, "type");
					mG.message = EnjoyJson.GetFieldString(itemMapping, "message");
					mG.message = mG.message.Replace("\\\\n","\n");
					mG.message = mG.message.Replace("\\/","/");
					mG.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
					mG.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
					mG.amount = EnjoyJson.GetFieldInt(itemMapping, "amount");
					// timeStr is reused from the player section above. Only a non-empty expiry
					// string sets endTime.
					timeStr = EnjoyJson.GetFieldString(itemMapping, "expireTime");
					if(timeStr!=null && timeStr.Length>0)
					{
						mG.endTime = EnjoySystemInfo.Server2LocalTime(timeStr);
					}
					MessageGift.arryMessages.Add(mG);
				}
			}

			//任務
            List<JSONObject> jsonMissionArray = EnjoyJson.GetFieldArray(j, "missions");
            if (jsonMissionArray != null)
            {
                foreach (var itemMapping in jsonMissionArray)
                {
                    string iId = EnjoyJson.GetFieldString(itemMapping, "missionId");
                    string iStatus = EnjoyJson.GetFieldString(itemMapping, "status");
                    int overMission = EnjoyJson.GetFieldInt(itemMapping, "isOver");
                    // Login updates only QUEST-type missions; CompletedSrory handles the
                    // MISSION-type ones.
                    BaseMission bBase = BaseMission.getMissionById("QUEST", iId);
                    if (bBase != null)
                    {
                        // Enum.Parse throws on a status name that is not in MISSION_STATUS. With
                        // no try block, that exception leaves the handler.
                        bBase.status = (BaseMission.MISSION_STATUS)System.Enum.Parse(typeof(BaseMission.MISSION_STATUS), iStatus);
                        if (bBase.arryRequire != null)
                        {
                            for (int i = 0; i < bBase.arryRequire.Length; i++)
                            {
                                // Progress fields are read by index, from progress0 up to one less
                                // than the arryRequire length. UpdateMissionProgress sends them
                                // under the same names.
                                bBase.arryRequire[i].progress = EnjoyJson.GetFieldInt(itemMapping, "progress" + i);
                            }
                        }
                        if (bBase.countMinute > 0)
                        {
                            string endTime = EnjoyJson.GetFieldString(itemMapping, "endTime");
                            if (endTime != null && endTime.Length > 0)
                            {
                                bBase.countEndTime = EnjoySystemInfo.Server2LocalTime(endTime);
                            }

                            // A timed mission that the server marks isOver=1 while it is still
                            // Progressing is switched to Failure locally.
                            if (overMission == 1 && bBase.status == BaseMission.MISSION_STATUS.Progressing)
                            {
                                bBase.status = BaseMission.MISSION_STATUS.Failure;
                            }
                        }
                    }
                }
            }

            // The treat mission rule comes from top-level fields, not from the missions array.
            BaseMission.TreatMissionRequire.type = EnjoyJson.GetFieldString(j, "treatGroup");
            BaseMission.TreatMissionRequire.requireValue = EnjoyJson.GetFieldInt(j, "treatValue");

			//成就
			List<JSONObject> jsonAchieveArray = EnjoyJson.GetFieldArray(j, "achieve");
			if (jsonAchieveArray != null)
			{
				foreach(var itemMapping in jsonAchieveArray)
				{
					string iId = EnjoyJson.GetFieldString (itemMapping, "achieveId");
					int iLevel = EnjoyJson.GetFieldInt(itemMapping, "rewardedLevel");
					int iPgrs = EnjoyJson.GetFieldInt(itemMapping, "progress");
					
					BaseAchieve bBase = BaseAchieve.getBaseAchieveById(iId);
					if(bBase!=null)
					{
						bBase.rewardedLevel = iLevel;
						bBase.progress = iPgrs;
					}
				}
			}

			// These run last, after the storage, decoration and dress data above are in place.
			Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
			Player.myPlayer.UpdateActionPoint(); 
			Player.myPlayer.UpdateBattleTicket();
		}
        else if (resultCode == 0 || j == null)
        {
            ServerError(msg);
        }
        else//resultCode<0服務器檢查錯誤
		{
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// Starts or resumes a story. Local mode loads Story plus storyId plus .json, except that act
	/// new on Role01 loads the New variant. Remote mode first writes storyId into Player.myPlayer,
	/// which CompletedSrory later reads to find the story and record progress.
	/// </summary>
	public static void LoadStory(string act, string storyId, string currency, int price, int level, OnCompleted back)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			if(act=="new" && storyId == "Role01")
			{
				TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/Story"+storyId+"New.json");
				save2DB.CompletedSrory(result.ToString());
			}
			else
			{
				TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/Story"+storyId+".json");
				save2DB.CompletedSrory(result.ToString());
			}

		}
		else
		{
			Save2DB save2DB = new Save2DB(back);	
			Player.myPlayer.storyId = storyId;	
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField ("uid", Player.myPlayer.uid);
			wwwForm.AddField ("storyId", Player.myPlayer.storyId);
			wwwForm.AddField("act",act);
			wwwForm.AddField("currency",currency);
			// The price is sent negated, so a price of 30 is posted as -30.
			wwwForm.AddField("price",-price);
			wwwForm.AddField("level",level);
			
			// verify combines sessionId and deviceId with the story id through GetMD5_32. Most
			// other requests follow the same pattern, each with its own second argument.
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Player.myPlayer.storyId);
			wwwForm.AddField("verify",verify);
			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "Story.php";
			
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedSrory;
		}
	}
	/// <summary>
	/// On success, sets level and exp, the current story's masters, the playing event and
	/// selection, storage, MISSION-type missions, max exp, unlocked recipes, ovens, cooldowns and
	/// mission requirement rules. For code 0 or any other code it returns right after the error
	/// popup, skipping the progress record, the callback and Rlease.
	/// </summary>
	private void CompletedSrory(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
        if (resultCode == 1)
        {
			//會員劇情
			Player.myPlayer.level = EnjoyJson.GetFieldInt(j, "level");
			Player.myPlayer.exp = EnjoyJson.GetFieldInt(j, "exp");
			BaseStory bBase = BaseStory.GetStoryById(Player.myPlayer.storyId);
			if(bBase != null)
			{
				// The story's master field is a comma list; "A,B" gives two masters.
				Player.myPlayer.arryMasters = bBase.master.Split(',');
			}

			BaseEvent.PlayingEventId = EnjoyJson.GetFieldString (j, "playingEvent");
			BaseEvent.PlayingEventSelection = EnjoyJson.GetFieldInt (j, "playingSelection");

			//物品
			List<JSONObject> jsonStorageArray = EnjoyJson.GetFieldArray (j, "storages");
			if(jsonStorageArray!=null)
			{
				foreach(var itemMapping in jsonStorageArray)
				{
					string iType = EnjoyJson.GetFieldString(itemMapping, "itemType");
					string iId = EnjoyJson.GetFieldString(itemMapping, "itemId");
					int iCount = EnjoyJson.GetFieldInt(itemMapping, "itemCount");
					
					Storage.AddStorage(iType,iId,iCount);
				}
			}
			
			//任務
			List<JSONObject> jsonMissionArray = EnjoyJson.GetFieldArray (j, "missions");
			if (jsonMissionArray != null) 
			{
				foreach (var itemMapping in jsonMissionArray) 
				{
					string iId = EnjoyJson.GetFieldString (itemMapping, "missionId");
					string iStatus = EnjoyJson.GetFieldString (itemMapping, "status");
                    int overMission = EnjoyJson.GetFieldInt(itemMapping, "isOver");
					BaseMission bMission = BaseMission.getMissionById("MISSION", iId);
					if (bMission != null) 
					{
						bMission.status = (BaseMission.MISSION_STATUS)System.Enum.Parse (typeof(BaseMission.MISSION_STATUS), iStatus);
						if (bMission.arryRequire != null) 
						{
							for (int ir = 0; ir < bMission.arryRequire.Length; ir++) 
							{
								bMission.arryRequire [ir].progress = EnjoyJson.GetFieldInt (itemMapping, "progress" + ir);
							}
						}
                        if (bMission.countMinute > 0)
                        {
                            string endTime = EnjoyJson.GetFieldString(itemMapping, "endTime");
                            if (endTime != null && endTime.Length > 0)
                            {
                                bMission.countEndTime = EnjoySystemInfo.Server2LocalTime(endTime);
                            }

                            if (overMission == 1 && bMission.status == BaseMission.MISSION_STATUS.Progressing)
                            {
                                bMission.status = BaseMission.MISSION_STATUS.Failure;
                            }
                        } 
					}
				}
			}

			// Computed only after the missions above have been loaded.
			Player.myPlayer.expMax = BaseMission.GetMaxExp();

			//配方
            List<JSONObject> jsonRecipeArray = EnjoyJson.GetFieldArray(j, "recipes");
            if (jsonRecipeArray != null)
            {
                foreach (var itemMapping in jsonRecipeArray)
                {
                    string iRecipeID = EnjoyJson.GetFieldString(itemMapping, "recipeId");
                    BaseRecipe bRecipe = BaseRecipe.getRecipeByID(iRecipeID);
                    if (bRecipe != null)
                    {
                        // Recipes listed in the reply are marked unlocked and take their praise,
                        // total and name from it. Unknown ids are ignored.
                        bRecipe.isUnlock = true;
                        bRecipe.praise = EnjoyJson.GetFieldInt(itemMapping, "praise");
                        bRecipe.gainTotal = EnjoyJson.GetFieldInt(itemMapping, "gainTotal");
						bRecipe.name = EnjoyJson.GetFieldString(itemMapping, "recipeName");
                    }
                }
            }

			//烤箱
			List<JSONObject> jsonOvenArray = EnjoyJson.GetFieldArray (j, "ovens");
			if (jsonOvenArray != null) 
			{
				foreach (var itemMapping in jsonOvenArray) 
				{
					int ovenIndex = EnjoyJson.GetFieldInt (itemMapping, "ovenIndex");
					string ovenId = EnjoyJson.GetFieldString (itemMapping, "ovenId");
					int ovenLevel = EnjoyJson.GetFieldInt (itemMapping, "ovenLevel");
					string recipeId = EnjoyJson.GetFieldString (itemMapping, "recipeId");
					string endBakeTime = EnjoyJson.GetFieldString (itemMapping, "endTime");
					int maxPraise = EnjoyJson.GetFieldInt (itemMapping, "maxPraise");
					int bakeExpCnt = EnjoyJson.GetFieldInt (itemMapping, "bakeExpCnt");

					int subspecies1Rate = EnjoyJson.GetFieldInt(itemMapping, "subspecies1Rate");
					int subspecies2Rate = EnjoyJson.GetFieldInt(itemMapping, "subspecies2Rate");

					// Each oven row is handed to Oven.loadOven with all its fields, including both
					// subspecies rates.
					Oven.loadOven (ovenIndex, ovenId, ovenLevel, recipeId, endBakeTime, maxPraise, bakeExpCnt,subspecies1Rate,subspecies2Rate);
				}
			}

			//冷卻時間
            List<JSONObject> jsonCoolDownArray = EnjoyJson.GetFieldArray(j, "CoolDown");
			if (jsonCoolDownArray != null) 
			{
				foreach (var itemMapping in jsonCoolDownArray) 
				{
					string key = EnjoyJson.GetFieldString (itemMapping, "masterKey");
					string upTime = EnjoyJson.GetFieldString (itemMapping, "upTime");

					// Entries with an empty upTime are skipped.
					if(upTime.Length>0)
					{
						Player.myPlayer.SetCoolDownTime(key,EnjoySystemInfo.Server2LocalTime(upTime));
					}
				}
			}

			//任務參數
            List<JSONObject> jsonModReqArray = EnjoyJson.GetFieldArray(j, "MissionRequire");
			if(jsonModReqArray!=null)
			{
				foreach(var itemMapping in jsonModReqArray)
				{
					string missionType = EnjoyJson.GetFieldString (itemMapping, "missionType");
					// Only the Taste and Guest types are stored; other mission types are ignored.
					// Each case resets its rule to empty before taking the new type, id and value.
					switch(missionType){
					  case "Taste":
						BaseMission.TasteMissionRequire.rule = string.Empty;
						BaseMission.TasteMissionRequire.type = EnjoyJson.GetFieldString (itemMapping, "requireType");
						BaseMission.TasteMissionRequire.id = EnjoyJson.GetFieldString (itemMapping, "requireId");
						BaseMission.TasteMissionRequire.requireValue = EnjoyJson.GetFieldInt (itemMapping, "requireValue");
						break;
					  case "Guest":
						Debug.Log("客人任務需求...." + itemMapping);
						BaseMission.GuestMissionRequire.rule = string.Empty;
						BaseMission.GuestMissionRequire.type = EnjoyJson.GetFieldString (itemMapping, "requireType");
						BaseMission.GuestMissionRequire.id = EnjoyJson.GetFieldString (itemMapping, "requireId");
						BaseMission.GuestMissionRequire.requireValue = EnjoyJson.GetFieldInt (itemMapping, "requireValue");
						break;
					}
				}
			}
		} 
		else if (resultCode == 0 || j == null) 
		{
			ServerError(msg);
			return;
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
			return;
		}
		
		// Reached only on success, because both failure branches return above.
		BaseMission.UpdateStatusProgress(true);
		
		//記錄玩家目前已在進行的故事
        PlayerStory ps = PlayerStory.GetStory(Player.myPlayer.storyId);
        // Makes sure the current story appears in arryPlayingStories, creating the list if needed.
        // Level, exp and the count of the Love item are then copied into it.
        if (ps == null)
        {
            ps = new PlayerStory();
            if (PlayerStory.arryPlayingStories == null)
                PlayerStory.arryPlayingStories = new ArrayList();
            PlayerStory.arryPlayingStories.Add(ps);
        }
        ps.storyId = Player.myPlayer.storyId;
        ps.level = Player.myPlayer.level;
        ps.exp = Player.myPlayer.exp;
        ps.love = Storage.GetStorageCount("ITEM", "Love");

		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// 一般回傳,且不需要Loading畫面的狀況 
	/// </summary>
	private void CompletedwithoutLoading(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) {
		} else if (resultCode == 0 || j == null) {
			ServerError(msg);
			return;
		} else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
			return;
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// Stores the remaining shared-cookie count and refreshes the main room's cookie display.
	/// UiMainRoom.uiMainRoom must exist when the code is 1.
	/// </summary>
	private void CompletedGetRetCookie(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		int retCookie = EnjoyJson.GetFieldInt (j, "shareCookieRest");
		if (resultCode == 1) 
		{
			Player.myPlayer.shareCookieRest = retCookie;
			UiMainRoom.uiMainRoom.resetCookie();
		} 
		else if (resultCode == 0 || j == null) 
		{
			ServerError(msg);
			return;
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
			return;
		}
		j = null;
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// Same as CompletedwithoutLoading, except that success also ends the loading overlay that
	/// callers such as updateFriend, AcceptGift and HelpMaster begin.
	/// </summary>
	private void CompletedNormal(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
			UiLoading.Ending(null,null);
		} 
		else if (resultCode == 0 || j == null) 
		{
			ServerError(msg);
			return;
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
			return;
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}

	/// <summary>
	/// After a purchase, the existing user messages are dropped and the returned list is appended,
	/// creating the list if it is missing.
	/// </summary>
	private void CompletedStoreBuy(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
			UiLoading.Ending(null,null);
			//message
			List<JSONObject> jsonMessageArray = EnjoyJson.GetFieldArray (j, "messages");
			if (jsonMessageArray != null)
			{
				MessageGift.RemoveMessageByType("user");
				foreach(var itemMapping in jsonMessageArray)
				{
					MessageGift mG = new MessageGift();
					mG.id = EnjoyJson.GetFieldInt(itemMapping, "id");
					mG.type = EnjoyJson.GetFieldString(itemMapping, "type");
					mG.message = EnjoyJson.GetFieldString(itemMapping, "message");
					mG.message = mG.message.Replace("\\\\n","\n");
					mG.message = mG.message.Replace("\\/","/");
					mG.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
					mG.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
					mG.amount = EnjoyJson.GetFieldInt(itemMapping, "amount");
					string timeStr = EnjoyJson.GetFieldString(itemMapping, "expireTime");
					if(timeStr!=null && timeStr.Length>0)
					{
					    mG.endTime = EnjoySystemInfo.Server2LocalTime(timeStr);
					}	
					if(MessageGift.arryMessages==null)
					    MessageGift.arryMessages=new ArrayList();
					MessageGift.arryMessages.Add(mG);
				}
			}//message
		} 
		else if (resultCode == 0 || j == null) 
		{
			ServerError(msg);
			return;
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
			return;
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// Settings reply. Success ends the overlay; failures return before the callback.
	/// </summary>
	private void CompletedSetting(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
			UiLoading.Ending(null,null);
		} 
		else if (resultCode == 0 || j == null) 
		{
			ServerError(msg);
			return;
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
			return;
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}

	/// <summary>
	/// Works like CompletedStoreBuy, but only negative codes reach ShowFailMessage. A positive code
	/// other than 1, such as 3, falls through to the callback and Rlease without any popup.
	/// </summary>
	private void CompletedSerialNum(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
			UiLoading.Ending(null,null);
			//message
			List<JSONObject> jsonMessageArray = EnjoyJson.GetFieldArray (j, "messages");
			if (jsonMessageArray != null)
			{
				MessageGift.RemoveMessageByType("user");
				foreach(var itemMapping in jsonMessageArray)
				{
					MessageGift mG = new MessageGift();
					mG.id = EnjoyJson.GetFieldInt(itemMapping, "id");
					mG.type = EnjoyJson.GetFieldString(itemMapping, "type");
					mG.message = EnjoyJson.GetFieldString(itemMapping, "message");
					mG.message = mG.message.Replace("\\\\n","\n");
					mG.message = mG.message.Replace("\\/","/");
					mG.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
					mG.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
					mG.amount = EnjoyJson.GetFieldInt(itemMapping, "amount");
					string timeStr = EnjoyJson.GetFieldString(itemMapping, "expireTime");
					if(timeStr!=null && timeStr.Length>0)
					{
					    mG.endTime = EnjoySystemInfo.Server2LocalTime(timeStr);
					}	
					if(MessageGift.arryMessages==null)
					    MessageGift.arryMessages=new ArrayList();

					MessageGift.arryMessages.Add(mG);
				}
			}//message
		} 
		else if (resultCode == 0 || j == null) 
		{
			ServerError(msg);
			return;
		} 
        else if (resultCode < 0) 
		{
			ShowFailMessage(resultCode);
			return;
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	/// <summary>
	/// receiveType:ITEM,MESSAGE,MISSION,AVATAR,ACCESSORIES
	/// </summary>
	public static void RewardItems(string rewardType, int newLevel, int enjoyCoin, string act, string itemId, JSONObject jsonObjReward, JSONObject jsonObjMission, OnCompleted callback,string cdKey,bool isLoading = true)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedwithoutLoading(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(callback);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField("act",act);
				wwwForm.AddField("rewardType",rewardType);
				wwwForm.AddField("itemId",itemId);
                switch (rewardType)
                {
                    case "Members"://會員獎勵不用判斷
                        {
                            wwwForm.AddField("storyId", rewardType);
                            wwwForm.AddField("nowLevel", 0);
                        }
                        break;
                    default:
                        {
                            wwwForm.AddField("storyId", Player.myPlayer.storyId);
                            wwwForm.AddField("nowLevel", Player.myPlayer.level);
                        }
                        break;
                }

				wwwForm.AddField("rewards", jsonObjReward.ToString());

				if(cdKey!=null)
				{
				    wwwForm.AddField("cdKey", cdKey);
				}

				// verify is built over itemId.
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,itemId);
				wwwForm.AddField("verify",verify);
				
				wwwForm.AddField("level", newLevel);

				wwwForm.AddField("enjoyCoin",enjoyCoin);

				switch(act)
				{
				  // Only the sign act also sends the current action points.
				  case "sign":
						wwwForm.AddField("actionPoint", Player.myPlayer.actionPoint);
				  break;
				}
				
				if(jsonObjMission!=null)
				{
				    wwwForm.AddField("overMission", jsonObjMission.ToString());
				}
				
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "ItemReward.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.errorMode = 2;
				// isLoading picks CompletedNormal, which ends a loading overlay, or
				// CompletedwithoutLoading, which leaves it alone.
				if(isLoading)
				{
					save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
				}
				else
				{
					save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
				}
			}
		}
	}
	
	/// <summary>
	/// Claims an achievement. Remote mode starts the alpha loading overlay, then posts the
	/// achievement id, the storages JSON and hasGift as 1 or 0. The reply goes to
	/// CompletedSaveRewardObject.
	/// </summary>
	public static void RewardAchieve(string act, BaseAchieve info, bool hasGift, JSONObject jsonObj,OnCompleted callback=null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedSaveRewardObject(result.ToString());
		}
		else
		{
			UiLoading.Beginning("alpha",null);

			Save2DB save2DB = new Save2DB(callback);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField("act",act);
			wwwForm.AddField("uid",Member.myMember.uid);
            // Without a player or a story, the request falls back to storyId Members and level 0.
            if (Player.myPlayer != null && Player.myPlayer.storyId != null)
            {
                wwwForm.AddField("storyId", Player.myPlayer.storyId);
                wwwForm.AddField("level", Player.myPlayer.level);
            }
            else
            {
                wwwForm.AddField("storyId", "Members");
                wwwForm.AddField("level", 0);
            }
			wwwForm.AddField("achieveId",info.id);
			
			wwwForm.AddField("storages", jsonObj.ToString());
			
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,info.id);
			wwwForm.AddField("verify",verify);
			
			if(hasGift)
			    wwwForm.AddField("hasGift", 1);
			else
				wwwForm.AddField("hasGift", 0);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "Achieve.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedSaveRewardObject;
		} 
	}
	
	/// <summary>
	/// Sets the shared cookie. The matching mission progress is advanced locally first. Only when
	/// missions actually changed are those missions and the current story added to the form. There
	/// is no callback.
	/// </summary>
	public static void setShareCookie(string storyId, string cookieId)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedwithoutLoading(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(null);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField("act","setShare");
			wwwForm.AddField("uid",Member.myMember.uid);
			wwwForm.AddField("sessionId",Global.sessionId);
			wwwForm.AddField("deviceId",Member.deviceId);
			wwwForm.AddField("storyId",storyId);
			wwwForm.AddField("cookieId",cookieId);

            ArrayList updateList = BaseMission.AddProgressByRule("換甜點", 1,null,null);//換甜點
            if (updateList != null && updateList.Count > 0)
            {
                wwwForm.AddField("nowStory", Player.myPlayer.storyId);
                wwwForm.AddField("mission", BaseMission.Array2JsonMission(updateList));
            }


			
			// verify uses the fixed act name rather than any argument.
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,"setShare");
			wwwForm.AddField("verify",verify);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "ShareCookie.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
		} 
	}

    /// <summary>
    /// Looks up a friend by id. Local mode reads VisitFriend plus the id plus .json. When that
    /// resource does not exist, it substitutes a code-1 MEMBERNULL reply, so the handler shows the
    /// not-found popup.
    /// </summary>
    public static void checkFrinedInfo(string act,int friendId)
    {
        if (Global.isLocal)
        {
            Save2DB save2DB = new Save2DB(null);
            TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/VisitFriend"+friendId+".json");
            save2DB.CompletedCheckFrined(result != null ? result.ToString() : "{\"resultCode\": 1, \"resultScript\": \"MEMBERNULL\"}");
        }
        else
        {
            Save2DB save2DB = new Save2DB(null);
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("act", act);
            wwwForm.AddField("uid", Member.myMember.uid);
            wwwForm.AddField("sessionId", Global.sessionId);
            wwwForm.AddField("deviceId", Member.deviceId);
            wwwForm.AddField("version", BaseParameters.VERSION_DATE);
            wwwForm.AddField("friendId", friendId);
            string verify = StringEncryption.GetMD5_32(Global.sessionId + Member.deviceId, friendId.ToString());
            wwwForm.AddField("verify", verify);

            save2DB.enjoyWWW = AddWwwGameObject();
            save2DB.enjoyWWW.url = BaseParameters.pathData + "VisitCheck.php";
            save2DB.enjoyWWW.form = wwwForm;
            save2DB.enjoyWWW.callback=save2DB.CompletedCheckFrined;
        }
    }

    /// <summary>
    /// For SUCCESS, builds a Friend from the reply, keeps the state of a friend already known or
    /// marks it SEARCH, loads its dress, and appends it to arryFriends. It then either shows the
    /// visit message in an open friend panel or jumps straight to the friend's room. MEMBERNULL
    /// shows a not-found popup, and any other script does nothing.
    /// </summary>
    private void CompletedCheckFrined(string msg)
    {
        JSONObject j = new JSONObject(msg);
        int resultCode = EnjoyJson.GetFieldInt(j, "resultCode");
        string resultScript = EnjoyJson.GetFieldString(j, "resultScript");
        if (resultCode == 1)
        {
            switch (resultScript)
            {
                case "SUCCESS":
                    {
                        if (Friend.arryFriends == null)
                        {
                            // Creating the friend list for the first time also stamps
                            // baseUpdateTime.
                            UiFriend.baseUpdateTime = DateTime.Now;
                            Friend.arryFriends = new ArrayList();
                        }

                        Friend info = new Friend();
                        info.uid = EnjoyJson.GetFieldInt(j, "uid");
                        info.firstname = EnjoyJson.GetFieldString(j, "firstname");
                        info.lastname = EnjoyJson.GetFieldString(j, "lastname");
                        string strLoginTime = EnjoyJson.GetFieldString(j, "loginTime");
                        if (strLoginTime == null || strLoginTime == string.Empty)
                        {
                            // A missing login time is set to 240 hours, that is ten days, before
                            // now.
                            info.loginTime = DateTime.Now - new TimeSpan(240, 0, 0);
                        }
                        else
                        {
                            info.loginTime = EnjoySystemInfo.Server2LocalTime(strLoginTime);
                        }
                        //檢查狀態
                        Friend friend = Friend.getFriendByID(info.uid);
                        if (friend != null)
                        {
                            info.state = friend.state;
                        }
                        else
                        {
                            info.state = "SEARCH";
                        }
                        List<JSONObject> jsonDressArray = EnjoyJson.GetFieldArray(j, "dress");
                        if (jsonDressArray != null)
                        {
                            foreach (var itemMapping in jsonDressArray)
                            {
                                string iT = EnjoyJson.GetFieldString(itemMapping, "itemType");
                                string iId = EnjoyJson.GetFieldString(itemMapping, "itemId");
                                info.loadDress(iT, iId);
                            }
                        }

                        // The new entry is appended even when the uid is already listed;
                        // getFriendByID is used only to copy the state.
                        Friend.arryFriends.Add(info);

                        // A friend panel that has children counts as open.
                        if (UiFriend.uiFriend.transform.childCount > 0)
                        {
                            UiFriend.uiFriend.showVisitMsg(info);
                        }
                        else
                        {
                            UiFriend.visitRoom(info.uid);
                        }
                    }
                    break;
                case "MEMBERNULL":
                    {
                        if (UiPopMsg.uiPopMsg != null)
                        {
                            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
                            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.FriendMsgNotFind, AllTag.ButtonOK);
                        }

                    }
                    break;
            }
        }
        else if (resultCode == 0 || j == null)
        {
            ServerError(msg);
            return;
        }
        else//resultCode<0服務器檢查錯誤
        {
            ShowFailMessage(resultCode);
            return;
        }

        j = null;

        //返回你設定的方法
        if (backFunction != null)
        {
            backFunction(resultCode, resultScript);
        }
        Rlease();
    }

	/// <summary>
	/// 下載要用的Bundle
	/// </summary>
	private void CompletedBundleList(string msg)
	{
		// Returns the raw text with code 1, without checking it.
		if (backFunction != null) 
		{
            backFunction(1, msg);
		}
		Rlease();
	}

	/// <summary>
	/// IAP 完成驗證
	/// </summary>
	public static void checkIABVerify(GooglePurchase purchase,string productId="",string activeProductId="")
	{
		Save2DB save2DB = new Save2DB(null);
		WWWForm wwwForm=new WWWForm();
		wwwForm.AddField ("uid", Member.myMember.uid);
        if (Player.myPlayer != null)
        {
            wwwForm.AddField("storyId", Player.myPlayer.storyId);
            wwwForm.AddField("level", Player.myPlayer.level);
        }
        else
        {
            wwwForm.AddField("storyId", "Members");
            wwwForm.AddField("level", 0);
        }

		wwwForm.AddField ("version", BaseParameters.VERSION_DATE);

		// The current coin balances go along with the purchase data.
		wwwForm.AddField("gameCoin",Player.myPlayer.gameCoin);
		wwwForm.AddField("enjoyCoin",Player.myPlayer.enjoyCoin);
		
		if(purchase!=null)
		{
			productId = purchase.productId;

			if(activeProductId!=string.Empty)
			{
				wwwForm.AddField("productId",activeProductId);
			}
			else
			{
				wwwForm.AddField("productId",productId);
			}

			wwwForm.AddField("originalJson",purchase.originalJson);
			wwwForm.AddField("signature",purchase.signature);
			wwwForm.AddField("purchaseToken",purchase.purchaseToken);
		}
		else
		{
			if(activeProductId!=string.Empty)
			{
				wwwForm.AddField("productId",activeProductId);
			}
			else
			{
				wwwForm.AddField("productId",productId);
			}
		}
		
		string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,productId);
		wwwForm.AddField("verify",verify);
		
		save2DB.enjoyWWW = AddWwwGameObject();
		save2DB.enjoyWWW.url = BaseParameters.pathData + "EnjoyIABVerify20160420.php";
		save2DB.enjoyWWW.form = wwwForm;
		save2DB.enjoyWWW.callback = save2DB.CompletedVerify;
	}
	
	/// <summary>
	/// IAP檢查交易紀錄
	/// </summary>
	public static void checkIABInventory(GooglePurchase purchase)
	{
		Save2DB save2DB = new Save2DB(null);
		WWWForm wwwForm=new WWWForm();
		wwwForm.AddField ("uid", Member.myMember.uid);
        if (Player.myPlayer != null)
        {
            wwwForm.AddField("storyId", Player.myPlayer.storyId);
            wwwForm.AddField("level", Player.myPlayer.level);
        }
        else
        {
            wwwForm.AddField("storyId", "Members");
            wwwForm.AddField("level", 0);
        }
		wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
		if(purchase!=null)
		{
			wwwForm.AddField("isRecharge","1");
			wwwForm.AddField("productId",purchase.productId);
			wwwForm.AddField("originalJson",purchase.originalJson);
			wwwForm.AddField("signature",purchase.signature);
			wwwForm.AddField("purchaseToken",purchase.purchaseToken);
		}
		else
		{
			wwwForm.AddField("isRecharge","1");
			wwwForm.AddField("signature","");
			wwwForm.AddField("productId","app06gem001");
		}
		
		save2DB.enjoyWWW = AddWwwGameObject();
		save2DB.enjoyWWW.url = BaseParameters.pathData + "EnjoyIABVerify20160420.php";
		save2DB.enjoyWWW.form = wwwForm;
		save2DB.enjoyWWW.callback = save2DB.CompletedIABInventory;
	}
	
	/// <summary>
	/// An isReceiptValid of exactly 1 hands the product id to the IAB inventory handler; any other
	/// value reports failure. Both calls are skipped when EnjoyIAB.myIAB is null.
	/// </summary>
	private void CompletedIABInventory(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int pVerify = EnjoyJson.GetFieldInt (j, "isReceiptValid");
		string productId = EnjoyJson.GetFieldString (j, "productId");
		if(pVerify==1)
		{
			if(EnjoyIAB.myIAB!=null)
			{
				EnjoyIAB.myIAB.funInventory(productId);
			} 
		} 
		else 
		{
			if(EnjoyIAB.myIAB!=null)
				EnjoyIAB.myIAB.funInventoryFail();
		}
		Rlease();
	}
	
	/// <summary>
	/// Receipt check for a new purchase: calls funOk with the product id, or funTradeFail. This
	/// handler reads EnjoyIAB.myIAB without a null check, so that object must be set before the
	/// reply arrives.
	/// </summary>
	private void CompletedVerify(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int pVerify = EnjoyJson.GetFieldInt (j, "isReceiptValid");
		string productId = EnjoyJson.GetFieldString (j, "productId");
		int isRecharge = EnjoyJson.GetFieldInt (j, "isRecharge");

		Debug.Log("isReceiptValid....."+pVerify);
		Debug.Log("productId....."+productId);
		Debug.Log("isRecharge....."+isRecharge);

		if(pVerify==1)
		{
			if(EnjoyIAB.myIAB.funOk!=null)
				EnjoyIAB.myIAB.funOk(productId);
		} 
		else 
		{
			if(EnjoyIAB.myIAB.funTradeFail!=null)
				EnjoyIAB.myIAB.funTradeFail();
		}
	    Rlease();
	}
	
	/// <summary>
	/// Restores purchases listed under inventory. Each product's name is added to a summary, Gem
	/// products become VAR Gem rewards sent through updateIAPInventory, and the summary is shown in
	/// a popup. An empty or missing list ends the loading overlay and shows the nothing-to-restore
	/// message.
	/// </summary>
	private void CompletedCheckIapInventory(string msg)
    {
		JSONObject j = new JSONObject(msg);
		List<JSONObject> jsonStorageArray = EnjoyJson.GetFieldArray (j, "inventory");
		if(jsonStorageArray!=null && jsonStorageArray.Count > 0)
		{
			string msgStr = string.Empty;
			RewardObject rewardObj = new RewardObject();

			foreach(var itemMapping in jsonStorageArray)
			{
				BaseStoreItem item = BaseStoreItem.getItemById(EnjoyJson.GetFieldString(itemMapping, "productId"));
				// Each summary line is the return label, the item name and a newline, so two
				// products give two lines.
				msgStr += AllTag.MessageStoreReturn+item.name+"\n";

				if(item.type == "Gem")
				{
					rewardObj.PushRewardItem("VAR", "Gem", item.quantity, null);
				}
			}

			if (rewardObj.arryItems.Count > 0)
			{
				updateIAPInventory(rewardObj.arryItems);
			}
			
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
			if(UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject,msgStr,AllTag.ButtonOK);
			}

		}
		else
		{
			UiLoading.Ending(null,null);
			if(UiPopMsg.uiPopMsg != null)
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject,AllTag.MessageReturnNull,AllTag.ButtonOK);
			}
		}
		
		j = null;
		
		Rlease();
	}
	
	/// <summary>
	/// 更新會員庫存
	/// </summary>
	public static void updateIAPInventory(JSONObject jsonObj)
	{
		Save2DB save2DB = new Save2DB(null);
		WWWForm wwwForm=new WWWForm();
		wwwForm.AddField ("uid", Member.myMember.uid);
		wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
		wwwForm.AddField("checkType","reward");
		wwwForm.AddField("sessionId",Global.sessionId);
		wwwForm.AddField("deviceId",Member.deviceId);
		wwwForm.AddField("storages", jsonObj.ToString());

        if(Player.myPlayer != null)
        {
            wwwForm.AddField("storyId", Player.myPlayer.storyId);
            wwwForm.AddField("level", Player.myPlayer.level);
        }
        else
        {
            wwwForm.AddField("storyId", "Members");
            wwwForm.AddField("level", 0);
        }

		save2DB.enjoyWWW = AddWwwGameObject();
		save2DB.enjoyWWW.url = BaseParameters.pathData + "IAPInventoryCheck.php";
		save2DB.enjoyWWW.form = wwwForm;
		save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
	}
	
	/// <summary>
	/// Ends the loading overlay and shows the raw reply text in a popup. It neither calls back nor
	/// releases the request.
	/// </summary>
	private void CompletedInventoryUpdate(string msg)
    {
		UiLoading.Ending(null,null);
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
		if(UiPopMsg.uiPopMsg != null)
		{
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject,msg,AllTag.ButtonOK);
		}
	}

	/// <summary>
	/// 個人設定
	/// act:setting,setPush
	/// </summary>
	public static void SetPlayerSetting(string act, string option, OnCompleted back=null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedSetting(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(back);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField ("uid", Member.myMember.uid);
			
			wwwForm.AddField("act",act);
			wwwForm.AddField("option", option);
			if(Player.myPlayer!=null)
				wwwForm.AddField("level", Player.myPlayer.level);
			else
				wwwForm.AddField("level", 1);
			
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,act);
			wwwForm.AddField("verify",verify);
			
		    save2DB.enjoyWWW = AddWwwGameObject();
		    save2DB.enjoyWWW.url = BaseParameters.pathData + "UpdateSetting20160418.php";
		    save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedSetting;
		}
	}

	/// <summary>
	/// 增加庫存
	/// </summary>
	public static void AddStorage(string logsType, JSONObject jsonObj, OnCompleted callback=null, bool isShowLoading=true)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(callback);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("logsType", logsType);
				wwwForm.AddField ("storyId", Player.myPlayer.storyId);
				wwwForm.AddField ("level", Player.myPlayer.level);
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField ("storages", jsonObj.ToString());

				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,logsType);
				wwwForm.AddField("verify",verify);

				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "AddStorage.php";
				save2DB.enjoyWWW.form = wwwForm;
				if(isShowLoading)
					save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
				else
					save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
			}
		}
	}

	/// <summary>
	/// 注意,此save只能用在庫存的增加,進行結果為待寫成功而且關閉程式
	/// </summary>
	public static void SaveRewardObject(string saveType, bool hasGift, JSONObject jsonObj, OnCompleted callback = null, bool isLoading = true, JSONObject note=null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			if (isLoading)
				save2DB.CompletedNormal (result.ToString ());
			else
				save2DB.CompletedwithoutLoading (result.ToString ());
		}
		else
		{
			if(Member.myMember!=null)
			{
				if(isLoading)
				{
					UiLoading.Beginning("alpha",null);
				}

				Save2DB save2DB = new Save2DB(callback);
				save2DB.isShowLoading = isLoading;
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("saveType",saveType);

                if (Player.myPlayer != null && Player.myPlayer.storyId!=null)
                {
                    wwwForm.AddField("storyId", Player.myPlayer.storyId);
                    wwwForm.AddField("level", Player.myPlayer.level);
                }
                else
                {
                    wwwForm.AddField("storyId", "Members");
                    wwwForm.AddField("level", 0);
                }
				if(hasGift)
				    wwwForm.AddField("hasGift", 1);
				else
					wwwForm.AddField("hasGift", 0);

				if(saveType=="ConfrimedChange" && note != null)
				{
				    wwwForm.AddField ("note", note.ToString());
				}

				wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField("platform",Global.platform);
				wwwForm.AddField("storages", jsonObj.ToString());
				
				wwwForm.AddField("gameCoin",Player.myPlayer.gameCoin);
				wwwForm.AddField("enjoyCoin",Player.myPlayer.enjoyCoin);
				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,saveType);
				wwwForm.AddField("verify",verify);
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "RewardObject.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedSaveRewardObject;
			}
		}
	}
	
	/// <summary>
	/// Saves an oven change. Optional mission, storage-use and cookie payloads are each sent only
	/// when they are given. The loading overlay starts before the local or remote choice is made.
	/// </summary>
	public static void updateOven(string actionType, JSONObject jsonObj, JSONObject jsonUpMission=null, JSONObject jsonBakeStrg=null, JSONObject jsonCookie=null,OnCompleted back=null)
	{
		UiLoading.Beginning("alpha", null);
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				UiLoading.Beginning("alpha", null);
				Save2DB save2DB = new Save2DB(back);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("actionType",actionType);
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField ("storyId", Player.myPlayer.storyId);
				wwwForm.AddField ("level", Player.myPlayer.level);
				wwwForm.AddField ("oven", jsonObj.ToString());
				//任務
				if(jsonUpMission!=null)
				{
					wwwForm.AddField ("mission", jsonUpMission.ToString());
				}
				//需要扣除的庫存
				if(jsonBakeStrg!=null)
				{
					wwwForm.AddField ("strgUse", jsonBakeStrg.ToString());
				}
				//需要增加的餅乾
				if(jsonCookie!=null)
				{
					wwwForm.AddField ("cookiesGet", jsonCookie.ToString());
				}

				// verify uses the player's level as text.
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Player.myPlayer.level.ToString());
				wwwForm.AddField("verify",verify);

				// confirmTime is the current local time converted to server time.
				wwwForm.AddField ("confirmTime", EnjoySystemInfo.Local2ServerTime(DateTime.Now));
				
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "UpdateOven.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedOven;

			}
		}
	}
	
	/// <summary>
	/// On success, ends the overlay, replaces the user messages and calls back. On failure it shows
	/// the error but neither calls back nor releases the request.
	/// </summary>
	private void CompletedOven(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
        if (resultCode == 1)
        {
			UiLoading.Ending(null,null);

			//message
			List<JSONObject> jsonMessageArray = EnjoyJson.GetFieldArray (j, "messages");
			if (jsonMessageArray != null)
			{
				//原始資料 
				MessageGift.RemoveMessageByType("user");
				ArrayList arrayMats = new ArrayList();
				foreach(var itemMapping in jsonMessageArray)
				{
					MessageGift mG = new MessageGift();
					mG.id = EnjoyJson.GetFieldInt(itemMapping, "id");
					mG.type = EnjoyJson.GetFieldString(itemMapping, "type");
					mG.message = EnjoyJson.GetFieldString(itemMapping, "message");
					mG.message = mG.message.Replace("\\\\n","\n");
					mG.message = mG.message.Replace("\\/","/");
					mG.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
					mG.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
					mG.amount = EnjoyJson.GetFieldInt(itemMapping, "amount");
					string timeStr = EnjoyJson.GetFieldString(itemMapping, "expireTime");
					if(timeStr!=null && timeStr.Length>0)
					{
						mG.endTime = EnjoySystemInfo.Server2LocalTime(timeStr);
					}

					if(MessageGift.arryMessages==null)
						MessageGift.arryMessages=new ArrayList();

                    // MAT messages are held back and appended after the rest, so [MAT a, ITEM b,
                    // MAT c] ends as [b, a, c].
                    if (mG.itemType == "MAT")
                    {//把素材往後放
                        arrayMats.Add(mG);
                    }
                    else
                    {
                        MessageGift.arryMessages.Add(mG);
                    }
				}
                MessageGift.arryMessages.AddRange(arrayMats);//添加到最後
			}//message

			j = null;
			
			//返回你設定的方法
			if (backFunction!=null) 
			{
				backFunction(resultCode,resultScript);
			}

		} 
		else if (resultCode == 0 || j == null) 
		{
			ServerError(msg);
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
	}

	/// <summary>
	/// 儲存任務
	/// </summary>
	public static void UpdateMissionProgress(string act, BaseMission bm, string useType = null, string useItem = null, int itemCount = 0)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				UiLoading.Beginning("alpha",null);
				Save2DB save2DB = new Save2DB(null);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("uid", Member.myMember.uid);
				if(bm.isActiveQuest)
            		wwwForm.AddField ("storyId", "Active");
				else
            		wwwForm.AddField ("storyId", Player.myPlayer.storyId);
				wwwForm.AddField ("level", Player.myPlayer.level);
				wwwForm.AddField("act", act);
				wwwForm.AddField("missionId", bm.id);
				wwwForm.AddField("status", bm.status.ToString());
                if (bm.countEndTime != null)
                {
                    wwwForm.AddField("endTime", EnjoySystemInfo.Local2ServerTime((DateTime)bm.countEndTime));
                }
				if(bm.arryRequire!=null)
				{
					for(int int1=0; int1<bm.arryRequire.Length; int1++)
					wwwForm.AddField("progress"+int1, bm.arryRequire[int1].progress);
				}
				wwwForm.AddField("minute", bm.countMinute);

                if (useType != null && useItem != null && itemCount != 0)
                {
                    wwwForm.AddField("useType", useType);
                    wwwForm.AddField("useItem", useItem);
                    wwwForm.AddField("itemCount", itemCount);
                }

				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,bm.id);
				wwwForm.AddField("verify",verify);

				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "MissionProgress.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
			}
		}
	}

    /// <summary>
    /// Logs a payment trade step to a path under pathPurchase rather than pathData. This method has
    /// no local-mode branch and requires a member.
    /// </summary>
    public static void AddMycardLogs(string tradeStatus, string productId, string FacTradeSeq, string ItemCode)
    {
        if (Member.myMember != null)
        {
            Save2DB save2DB = new Save2DB(null);
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("uid", Member.myMember.uid);
            wwwForm.AddField("Version", BaseParameters.VERSION_DATE);
            wwwForm.AddField("tradeStatus", tradeStatus);
            wwwForm.AddField("productId", productId);
            wwwForm.AddField("FacTradeSeq", FacTradeSeq);
            wwwForm.AddField("productId", productId);
            wwwForm.AddField("ItemCode", ItemCode);

            save2DB.enjoyWWW = AddWwwGameObject();
            arryWWW.Add(save2DB.enjoyWWW);
            save2DB.enjoyWWW.url = BaseParameters.pathPurchase + "MyCard/Logs.php";
            save2DB.enjoyWWW.form = wwwForm;
            save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
        }
    }

	/// <summary>
	/// Sends a free-form log entry for the member. The reply goes to CompletedwithoutLoading with
	/// no callback.
	/// </summary>
	public static void AddLogs(string type, string content)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedwithoutLoading(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(null);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("uid", Member.myMember.uid);

                wwwForm.AddField("type",type);
				wwwForm.AddField("content",content);
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "Logs.php";
				save2DB.enjoyWWW.form = wwwForm;
	            save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
			}
		}
	}
	
	public static void AddMissionLogs(string missionId, int progress1, int progress2)
	{
		return;
	}
    public static void AddApLogs(string missionId, int ap)
	{
	}
	
	/// <summary>
	/// 領取系統回傳過來的罐子
	/// </summary>
	public static void AcceptGift(JSONObject jsonObj)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				UiLoading.Beginning("alpha",null); 
				Save2DB save2DB = new Save2DB(null);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("platform", Global.platform);
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField ("gifts", jsonObj.ToString());

				wwwForm.AddField("gameCoin",Player.myPlayer.gameCoin);
				wwwForm.AddField("enjoyCoin",Player.myPlayer.enjoyCoin);
				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Member.myMember.uid.ToString());
				wwwForm.AddField("verify",verify);
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "AcceptGift.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
			}
		}
	}
	
	/// <summary>
	/// 當有錯誤發生時，回到Title重連
	/// </summary>
	public static void GotoMainMenu(int sel)
	{
        Debug.Log("發生錯誤,回到主選單........."+sel);

        Global.ReleaseStoryData(true);
		if(Application.loadedLevelName != "Main")
		{
			Global.EnjoyLoadLevel("Main");
		}
		else
		{
			if(UiMain.uiMain!=null)
	            UiMain.uiMain.RetryConnection(1);
		}
	}

    /// <summary>
    /// Ends the current story. With no member, or with an empty storyId, it calls back at once with
    /// 1 and SUCCESS and sends nothing, so callers receive the same success signal either way.
    /// </summary>
    public static void StoryEnding( string storyId, OnCompleted back)
    {
        if (Global.isLocal)
        {
            Save2DB save2DB = new Save2DB(back);
            TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
            save2DB.CompletedNormal(result.ToString());
        }
        else
        {
            if (Member.myMember != null)
            {
                if (storyId != null && storyId.Length > 0)
                {
                    UiLoading.Beginning("black", null);

                    Save2DB save2DB = new Save2DB(back);
                    WWWForm wwwForm = new WWWForm();
                    wwwForm.AddField("uid", Member.myMember.uid);
                    wwwForm.AddField("storyId", storyId);

                    string verify = StringEncryption.GetMD5_32(Global.sessionId + Member.deviceId, storyId);
                    wwwForm.AddField("verify", verify);

                    save2DB.enjoyWWW = AddWwwGameObject();
                    arryWWW.Add(save2DB.enjoyWWW);
                    save2DB.enjoyWWW.url = BaseParameters.pathData + "StoryEnding.php";
                    save2DB.enjoyWWW.form = wwwForm;
                    save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
                }
                else//沒有進行任何劇情
                {
                    if (back != null)
                    {
                        back(1, "SUCCESS");
                    }
                }
            }
            else
            {
                if (back != null)
                {
                    back(1, "SUCCESS");
                }
            }
        }
    }

	/// <summary>
	/// Massage action. The massage counter and achievement Ach1201 are advanced locally before the
	/// request is sent, whatever the reply turns out to be.
	/// </summary>
	public static void TouchMaster(string master, string itemType, string itemId, int love, OnCompleted back)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			Debug.Log("幫師傅按摩="+itemType+","+itemId+","+love);

			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(back);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("uid", Member.myMember.uid);
				wwwForm.AddField("storyId", Player.myPlayer.storyId);
				wwwForm.AddField("level", Player.myPlayer.level);
				wwwForm.AddField("master", master);
				wwwForm.AddField("itemType", itemType);
				wwwForm.AddField("itemId", itemId);
				wwwForm.AddField("love", love);
			
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,love.ToString());
				wwwForm.AddField("verify",verify);

				Storage.AddStorage("ITEM", "MassageTimes", 1);
				BaseAchieve.AddAchieveProgress("Ach1201", 1);

				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "MasterTouch.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
			}
		}
	}

	/// <summary>
	/// Posts the masterCookie act. verify is built over that act name.
	/// </summary>
	public static void treatMasterCookie(string cookieGroup)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedwithoutLoading(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(null);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField("act","masterCookie");
			wwwForm.AddField("uid",Member.myMember.uid);

			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,"masterCookie");
			wwwForm.AddField("verify",verify);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "ShareCookie.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
		} 
	}

    /// <summary>
    /// Treats a friend with cookies. The mission update and verify follow the setShareCookie
    /// pattern with the treat rule. The reply goes to CompleteEatCookie, which eatShareCookie
    /// shares.
    /// </summary>
    public static void treatShareCookie(Friend friendInfo, JSONObject friendGift, string cookieGroup)
    {
        if (Global.isLocal)
        {
            Save2DB save2DB = new Save2DB(null);
            TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
            save2DB.CompletedwithoutLoading(result.ToString());
        }
        else
        {
            Save2DB save2DB = new Save2DB(null);
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("sessionId", Global.sessionId);
            wwwForm.AddField("deviceId", Member.deviceId);
            wwwForm.AddField("version", BaseParameters.VERSION_DATE);
            wwwForm.AddField("act", "treatCookie");
            wwwForm.AddField("uid", Member.myMember.uid);
            wwwForm.AddField("friendUid", friendInfo.uid);
            wwwForm.AddField("friendGift",friendGift.ToString());

            ArrayList updateList = BaseMission.AddProgressByRule("招待甜點", 1,null,null);
            if (updateList != null && updateList.Count > 0)
            {
                wwwForm.AddField("nowStory", Player.myPlayer.storyId);
                wwwForm.AddField("mission", BaseMission.Array2JsonMission(updateList));
            }

            string verify = StringEncryption.GetMD5_32(Global.sessionId + Member.deviceId, "treatCookie");
            wwwForm.AddField("verify", verify);

            save2DB.enjoyWWW = AddWwwGameObject();
            save2DB.enjoyWWW.url = BaseParameters.pathData + "ShareCookie.php";
            save2DB.enjoyWWW.form = wwwForm;
            save2DB.enjoyWWW.callback = save2DB.CompleteEatCookie;
        }
    }

    /// <summary>
    /// Eats a friend's cookie. Both gift payloads, the session and device ids and any changed
    /// missions are posted. verify is built over the act name.
    /// </summary>
    public static void eatShareCookie(Friend friendInfo, JSONObject playerGift, JSONObject friendGift, string cookieGroup)
    {
        if (Global.isLocal)
        {
            Save2DB save2DB = new Save2DB(null);
            TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
            save2DB.CompletedwithoutLoading(result.ToString());
        }
        else
        {
            Save2DB save2DB = new Save2DB(null);
            WWWForm wwwForm = new WWWForm();
            wwwForm.AddField("act", "eatCookie");
            wwwForm.AddField("uid", Member.myMember.uid);
            wwwForm.AddField("friendUid", friendInfo.uid);
            wwwForm.AddField("playerGift", playerGift.ToString());
            wwwForm.AddField("friendGift", friendGift.ToString());


            wwwForm.AddField("sessionId", Global.sessionId);
            wwwForm.AddField("deviceId", Member.deviceId);
            wwwForm.AddField("version", BaseParameters.VERSION_DATE);

            ArrayList updateList = BaseMission.AddProgressByRule("吃甜點", 1,null,null);
            if (updateList != null && updateList.Count > 0)
            {
                wwwForm.AddField("nowStory", Player.myPlayer.storyId);
                wwwForm.AddField("mission", BaseMission.Array2JsonMission(updateList));
            }

            string verify = StringEncryption.GetMD5_32(Global.sessionId + Member.deviceId, "eatCookie");
            wwwForm.AddField("verify", verify);

            save2DB.enjoyWWW = AddWwwGameObject();
            save2DB.enjoyWWW.url = BaseParameters.pathData + "ShareCookie.php";
            save2DB.enjoyWWW.form = wwwForm;
            save2DB.enjoyWWW.callback = save2DB.CompleteEatCookie;
        }
    }


	/// <summary>
	/// Success shows the idea reward in the main room. Code 0 shows the network-fail text and quits
	/// on OK. Unlike most handlers, failures still continue to the callback and Rlease.
	/// </summary>
	private void CompleteEatCookie(string msg)
    {
		Debug.Log ("CompletedNormal.傳回結果:" + msg);

		JSONObject j = new JSONObject (msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
        if (resultCode == 1)
        {
            UiMainRoom.uiMainRoom.showIdeaReward();
        }
        else if (resultCode == 0 || j == null)
        {
			if(UiPopMsg.uiPopMsg != null)
			{
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
				// #descript# is replaced by "No Response. No.009" followed directly by the reply
				// text.
				string resultMsg = AllTag.SystemNetworkFail.Replace("#descript#", "No Response. No."+"009"+msg);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultMsg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,true);
			}
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
		j = null;
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}

	/// <summary>
	/// 刷新好友資料
	/// </summary>
	public static void refreshFriend(string act, OnCompleted back=null)
	{
		Save2DB save2DB = new Save2DB(back);
		if(Global.isLocal)
		{
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/FriendInfo.json");
			save2DB.CompletedFriendRefresh(result.ToString());
			return;
		}
		
		WWWForm wwwForm=new WWWForm();
		wwwForm.AddField ("act", act);
		wwwForm.AddField ("uid", Member.myMember.uid);
		wwwForm.AddField ("sessionId", Global.sessionId);
		wwwForm.AddField ("deviceId", Member.deviceId);
		wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
		
		string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Member.myMember.uid.ToString());
		wwwForm.AddField("verify",verify);
		
		save2DB.enjoyWWW = AddWwwGameObject();
		save2DB.enjoyWWW.url = BaseParameters.pathData + "FriendInfo.php";
		save2DB.enjoyWWW.form = wwwForm;
		save2DB.enjoyWWW.callback = save2DB.CompletedFriendRefresh;
	}

	/// <summary>
	/// Reloads the friend, invite, pending and recommend lists; each list except invite is
	/// initialized before its entries load. Dress entries are then attached to known friends, each
	/// master row sets that friend's story, and the panel refreshes for the AutoRefresh and
	/// ClickRefresh acts.
	/// </summary>
	private void CompletedFriendRefresh(string msg)
    {
	    JSONObject j = new JSONObject (msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		string act = EnjoyJson.GetFieldString (j, "act");
		if (resultCode == 1) 
		{
			//Friend
			List<JSONObject> jsonArray = EnjoyJson.GetFieldArray (j, "friend");
		    if (jsonArray != null) 
			{
                Friend.initFriend("FRIEND");
				foreach (var itemMapping in jsonArray) 
				{
					Friend.loadFriend(itemMapping,"FRIEND");
				}
			}

			//Invite
			List<JSONObject> jsonInviteArray = EnjoyJson.GetFieldArray (j, "inviteFriend");
			if (jsonInviteArray != null) 
			{
				foreach (var itemMapping in jsonInviteArray) 
				{
					Friend.loadFriend (itemMapping, "INVITE");
				}
			}
			
			//Pending
			List<JSONObject> jsonPendingArray = EnjoyJson.GetFieldArray (j, "pendingFriend");
			if (jsonPendingArray != null) 
			{
                Friend.initFriend("PENDING");
				foreach (var itemMapping in jsonPendingArray) 
				{
					Friend.loadFriend (itemMapping, "PENDING");
				}
			}

			//Recommend
			List<JSONObject> jsonRecomArray = EnjoyJson.GetFieldArray (j, "recommendFriend");
			if (jsonRecomArray != null) 
			{
                Friend.initFriend("RECOMMEND");
				foreach (var itemMapping in jsonRecomArray) 
				{
					Friend.loadFriend (itemMapping, "RECOMMEND");
				}
			}

			
			List<JSONObject> allDressArray = EnjoyJson.GetFieldArray(j, "allDress");
            if (allDressArray!=null)
            {
				// Caches the last friend looked up, so consecutive rows with the same uid cost one
				// lookup. Uids 5, 5, 7 make two lookups.
				int oldFUid = -1;
				Friend curFriend = null;
                foreach (var itemMapping in allDressArray)
                {
					int tF = EnjoyJson.GetFieldInt(itemMapping, "uid");
					if(oldFUid!=tF)
					{
					    curFriend = Friend.getFriendByID(tF);
						oldFUid = tF;
					}
                    string iT = EnjoyJson.GetFieldString(itemMapping, "itemType");
                    string iId = EnjoyJson.GetFieldString(itemMapping, "itemId");
                    curFriend.loadDress(iT, iId);
                }
            }

            List<JSONObject> jsonMasterArray = EnjoyJson.GetFieldArray(j, "masters");
            if (jsonMasterArray != null)
            {
                foreach (var itemMapping in jsonMasterArray)
                {
                    int friendUid = EnjoyJson.GetFieldInt(itemMapping, "uid");
                    Friend friend = Friend.getFriendByID(friendUid);
                    if (friend != null)
                    {
                        friend.master = EnjoyJson.GetFieldString(itemMapping, "storyId");
                    }
                }
            }

			if(act=="AutoRefresh" || act=="ClickRefresh")
			{
				if(UiFriend.uiFriend!=null)
				    UiFriend.uiFriend.updateInfo();
			}
		} 
		else if (resultCode == 0 || j == null) 
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				string resultMsg = AllTag.SystemNetworkFail.Replace("#descript#", "No Response. No."+"005"+msg);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultMsg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,true);
			}
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
		
		j = null;

		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// Loads a friend's room. Local mode reads VisitFriend plus the id plus .json, with no fallback
	/// when that file is missing.
	/// </summary>
	public static void LoadFriend(int friendID)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/VisitFriend"+friendID+".json");
			save2DB.CompletedFriendLoad(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(null);
			
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField ("uid", Member.myMember.uid);
			wwwForm.AddField ("friendID", friendID);
			wwwForm.AddField ("sessionId", Global.sessionId);
			wwwForm.AddField ("deviceId", Member.deviceId);
			wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,friendID.ToString());
			wwwForm.AddField("verify",verify);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "VisitFriend.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedFriendLoad;
		} 
	}
	/// <summary>
	/// Fills the visited friend's title, shared cookie, login time and decoration, then tells the
	/// main room to show it. The friend must already be in the list from an earlier refresh or
	/// check.
	/// </summary>
	private void CompletedFriendLoad(string msg)
    {
		JSONObject j = new JSONObject (msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
			int friendID = EnjoyJson.GetFieldInt(j,"friendID");
			List<JSONObject> jsonDecoArray = EnjoyJson.GetFieldArray (j, "decoration");
			Friend friend = Friend.getFriendByID(friendID);
			friend.playerTitle = EnjoyJson.GetFieldString(j, "playerTitle");
			friend.shareCookieStory = EnjoyJson.GetFieldString(j, "shareCookieStory");
			friend.shareCookie = EnjoyJson.GetFieldString(j, "shareCookie");
			friend.shareCookieRest = EnjoyJson.GetFieldInt(j, "shareCookieRest");
			friend.loginTime =  EnjoySystemInfo.Server2LocalTime(EnjoyJson.GetFieldString(j, "loginTime"));
			friend.loadDeco(jsonDecoArray);

			if(UiMainRoom.uiMainRoom!=null)
			    UiMainRoom.uiMainRoom.loadFriendBack();
		} 
		else if (resultCode == 0 || j == null) 
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				string resultMsg = AllTag.SystemNetworkFail.Replace("#descript#", "No Response. No."+"005"+msg);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultMsg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,true);
			}
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
		
		j = null;

		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}

    /// <summary>
    /// Pays gems to clear a master's cooldown. verify uses helpTime.
    /// </summary>
    public static void HelpMaster(string master, int costGem, int helpTime, OnCompleted back) 
	{//解CD
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				UiLoading.Beginning("alpha",null); 
				Save2DB save2DB = new Save2DB(back);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("uid", Member.myMember.uid);
				wwwForm.AddField ("storyId", Player.myPlayer.storyId);
				wwwForm.AddField ("level", Player.myPlayer.level);
				wwwForm.AddField("master", master);
				wwwForm.AddField("costGem", costGem);
				wwwForm.AddField("helpTime", helpTime);
				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId, helpTime.ToString());
				wwwForm.AddField("verify",verify);

				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "MasterHelp.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
			}
		}
	}
	
	/// <summary>
	/// Saves a store purchase. Before posting, each DECORATION or DRESS item is applied locally:
	/// held more than once marks it double, reaching its type's storage cap marks it gift to be
	/// sent as a 100-day message, otherwise it is added to Storage. Recipes are unlocked locally.
	/// The final items JSON is also the verify input.
	/// </summary>
	public static void SaveStore(string fromWhere,string status,int ovenIndex, OnCompleted back, params BaseStoreItem[] listItems)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{				
				UiLoading.Beginning("alpha",null);
				Save2DB save2DB = new Save2DB(back);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("uid",Member.myMember.uid);
				wwwForm.AddField("status",status);//success,cancel
				wwwForm.AddField("fromWhere",fromWhere);
				if(Player.myPlayer!=null)
                {
                    if (Player.myPlayer != null && Player.myPlayer.storyId != null)
                    {
                        wwwForm.AddField("storyId", Player.myPlayer.storyId);
                        wwwForm.AddField("level", Player.myPlayer.level);
                    }
                    else
                    {
                        wwwForm.AddField("storyId", "Members");
                        wwwForm.AddField("level", 0);
                    }
					wwwForm.AddField("gameCoin",Player.myPlayer.gameCoin);
					wwwForm.AddField("enjoyCoin",Player.myPlayer.enjoyCoin);
				}
				else
				{
					Debug.LogWarning("沒有Player.myPlayer資料");
				}
				wwwForm.AddField("platform",Global.platform);
				
				if(listItems!=null)
				{
					BaseRecipe bRecipe = null;
					JSONObject jsonArrayItems = new JSONObject(JSONObject.Type.ARRAY);
					for(int i1=0; i1 < listItems.Length; i1++)
					{
						JSONObject jsonObjItem;
						int intGift = 0;
						int intDouble = 0;
						switch(listItems[i1].type)
					    {
						    case "PACK":
						    case "PACK_1":
							  {
								BaseRecipe packRecipe = null;
								JSONObject jsonArrayPack = new JSONObject(JSONObject.Type.ARRAY);
								// Pack contents are expanded item by item with the same double,
								// gift or add rule. A RECIPE already in HISTORYRECIPE is left out
								// of the pack list entirely by continue.
								for(int iPack=0; iPack < listItems[i1].arrayPackList.Count; iPack++)
								{
									int isPackGift = 0;
									int isPackDouble = 0;
									string strGiftMsg = string.Empty;

									BaseStorePack bPack = (BaseStorePack)listItems[i1].arrayPackList[iPack];
                                    switch (bPack.itemType)
                                    {
                                        case "DECORATION":
                                            // Holding more than one copy marks the item double;
                                            // holding exactly one copy does not.
                                            if (Storage.GetStorageCount(bPack.itemType, bPack.itemId) > 1)
                                            {
                                                isPackDouble = 1;
                                            }
                                            else if (Storage.GetStorageCountByType(bPack.itemType) >= BaseParameters.GetMaxStorageDecoration())
                                            {
                                                isPackGift = 1;
                                                strGiftMsg = BaseDecorationItem.getInfoById(bPack.itemId).describe;
                                            }
                                            else
                                            {
                                                Storage.AddStorage(bPack.itemType, bPack.itemId, bPack.quantity);
                                            }
                                            break;
                                        case "DRESS":
                                            if (Storage.GetStorageCount(bPack.itemType, bPack.itemId) > 1)
                                            {
                                                isPackDouble = 1;
                                            }
                                            else if (Storage.GetStorageCountByType(bPack.itemType) >= BaseParameters.GetMaxStorageDress())
                                            {
                                                isPackGift = 1;
                                                strGiftMsg = BaseDress.GetDressById(bPack.itemId).name;
                                            }
                                            else
                                            {
                                                Storage.AddStorage(bPack.itemType, bPack.itemId, bPack.quantity);
                                            }
                                            break;
                                        case "RECIPE":
                                            if (Storage.GetStorageCount("HISTORYRECIPE", bPack.itemId) > 0)
                                            {
                                                continue;
                                            }
                                            packRecipe = BaseRecipe.getRecipeByID(bPack.itemId);
                                            break;
                                    }

									jsonObjItem = new JSONObject(JSONObject.Type.OBJECT);
									if(packRecipe!=null)
                                    {
                                        packRecipe.setUnlock();
                                        jsonObjItem.AddField("recipeName", packRecipe.name);
                                    }
									jsonObjItem.AddField("itemType", bPack.itemType);
									jsonObjItem.AddField("itemId", bPack.itemId);
									jsonObjItem.AddField("quantity", bPack.quantity);
									jsonObjItem.AddField("isPackGift", isPackGift);
									jsonObjItem.AddField("isPackDouble", isPackDouble);
									
									if(isPackGift==1)
									{
										jsonObjItem.AddField("giftCount",1);
										// Gift entries carry a count of 1, a 100-day keep period
										// and the item's description as the message.
										jsonObjItem.AddField("keepDay",100);
										jsonObjItem.AddField("message",strGiftMsg);
									}
									
									jsonArrayPack.Add(jsonObjItem);
								}
								wwwForm.AddField("packItems", jsonArrayPack.ToString());
							  }
						      break;
						    case "DECORATION":
							  {
                                if (Storage.GetStorageCount(listItems[i1].type, listItems[i1].id) > 1)
                                {
                                    intDouble = 1;
                                }
                                else if (Storage.GetStorageCountByType(listItems[i1].type) >= BaseParameters.GetMaxStorageDecoration())
                                {
                                    intGift = 1;
                                }
                                else
                                {
                                    Storage.AddStorage(listItems[i1].type, listItems[i1].id, listItems[i1].quantity);
                                }
							  }
						      break;
						      case "DRESS":
                                if (Storage.GetStorageCount(listItems[i1].type, listItems[i1].id) > 1)
                                {
                                    intDouble = 1;
                                }
                                else if (Storage.GetStorageCountByType(listItems[i1].type) >= BaseParameters.GetMaxStorageDress())
                                {
                                    intGift = 1;
                                }
                                else
                                {
                                    Storage.AddStorage(listItems[i1].type, listItems[i1].id, listItems[i1].quantity);
                                }
						      break;
						      case "RECIPE":
							  {
							    bRecipe = BaseRecipe.getRecipeByID(listItems[i1].id);
							  }
						      break;
					      }
						
						jsonObjItem = new JSONObject(JSONObject.Type.OBJECT);
						jsonObjItem.AddField("productId", listItems[i1].productId);
						jsonObjItem.AddField("itemType", listItems[i1].type);
						jsonObjItem.AddField("itemId", listItems[i1].id);
						if(bRecipe!=null)
                        {
                            bRecipe.setUnlock();
                            jsonObjItem.AddField("recipeName", bRecipe.name);
                        }
						if(listItems[i1].type.IndexOf("PACK")>0)
						{
							if(Player.myPlayer.battleTicketTime != null)
								jsonObjItem.AddField("BtTime", EnjoySystemInfo.Local2ServerTime((DateTime)Player.myPlayer.battleTicketTime));
							else
								jsonObjItem.AddField("BtTime","Now");
						}
						jsonObjItem.AddField("isGift", intGift);
						jsonObjItem.AddField("isDouble", intDouble);
						
						// Top-level gift entries carry the bought quantity, a 100-day keep period
						// and the item name.
						if(intGift==1)
						{
						    jsonObjItem.AddField("addCount", listItems[i1].quantity);
						    jsonObjItem.AddField("keepDay",100);
						    jsonObjItem.AddField("message",listItems[i1].name);
						}
						
						jsonArrayItems.Add(jsonObjItem);
						
						//票券特殊
						if(listItems[i1].type=="ART" && listItems[i1].id=="BattleTicket")
						{
							int ticketCount = Storage.GetStorageCount("ART", "BattleTicket");
							JSONObject jsonObjTick = new JSONObject(JSONObject.Type.OBJECT);
							jsonObjTick.AddField("itemType", listItems[i1].type);
							jsonObjTick.AddField("itemId", listItems[i1].id);
							jsonObjTick.AddField("addCount", ticketCount);
							if(Player.myPlayer.battleTicketTime != null)
								jsonObjTick.AddField("BtTime", EnjoySystemInfo.Local2ServerTime((DateTime)Player.myPlayer.battleTicketTime));
							else
								jsonObjTick.AddField("BtTime","Now");
							jsonArrayItems.Add(jsonObjTick);
						}

						// When isUpdateSuitValue reports true, the action point maximum is
						// recomputed and a SuitableValue entry is appended. This check runs once
						// for each bought item.
						if(BaseParameters.isUpdateSuitValue()) 
						{//更新份量額度
							Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
							JSONObject jsonObjItemUp = new JSONObject(JSONObject.Type.OBJECT);
							jsonObjItemUp.AddField("itemType", "ART");
							jsonObjItemUp.AddField("itemId", "SuitableValue");
							jsonObjItemUp.AddField("addCount", BaseDecorationItem.getSuitValueCnt(true));
							jsonArrayItems.Add(jsonObjItemUp);
						}
					}
					wwwForm.AddField("items", jsonArrayItems.ToString());
					// verify is computed over the complete items JSON, so any change to the list
					// changes the verify value.
					string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,jsonArrayItems.ToString());
			        wwwForm.AddField("verify",verify);
				}

				wwwForm.AddField("ovenIndex",ovenIndex);

				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "StoreSave.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedStoreBuy;
			}
			else
			{
				Debug.LogWarning("沒有Member.myMember資料");
			}
		}
	}
	
	/// <summary>
	/// 出售餅乾
	/// </summary>
	public static void SellCookies(int sellCount, int sellCoin, ArrayList arryCookies, OnCompleted callback=null, ArrayList arryMissions=null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			//暫存餅乾數量
			for(int iCookie=0; iCookie < arryCookies.Count; iCookie++)
			{
				BaseParameters.CookieSummary cookieSummary = (BaseParameters.CookieSummary)arryCookies[iCookie];
				string cokieObject = cookieSummary.cookieId+"_"+cookieSummary.star;
				Storage.AddStorage("COOKIE",cokieObject,-cookieSummary.count);
			}
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
			
				Save2DB save2DB = new Save2DB(callback);
				
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("storyId", Player.myPlayer.storyId);
				wwwForm.AddField ("level", Player.myPlayer.level);
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField("sellCount",sellCount);
				wwwForm.AddField("sellCoin",sellCoin);
				wwwForm.AddField("gameCoin",Player.myPlayer.gameCoin);
				JSONObject jsonArrayCookies = new JSONObject(JSONObject.Type.ARRAY);
				int sellCookCount = 0;
				for(int iCookie=0; iCookie < arryCookies.Count; iCookie++)
				{
					BaseParameters.CookieSummary cookieSummary = (BaseParameters.CookieSummary)arryCookies[iCookie];
					string cookieObject = cookieSummary.cookieId+"_"+cookieSummary.star;

					//暫存餅乾數量
					Storage.AddStorage("COOKIE",cookieObject,-cookieSummary.count);

					JSONObject jsonObj = new JSONObject(JSONObject.Type.OBJECT);
					jsonObj.AddField("itemType", "COOKIE");
					jsonObj.AddField("itemId", cookieObject);
					jsonObj.AddField("addCount", -cookieSummary.count);
					jsonArrayCookies.Add(jsonObj);
					sellCookCount += cookieSummary.count;
				}
				//service time
				JSONObject jsonObjSerTime = new JSONObject(JSONObject.Type.OBJECT);
				jsonObjSerTime.AddField("itemType", "ACHIEVE");
				jsonObjSerTime.AddField("itemId", "Ach1041");
				jsonObjSerTime.AddField("addCount", sellCookCount);
				jsonArrayCookies.Add(jsonObjSerTime);
				BaseAchieve.AddAchieveProgress("Ach1041",sellCookCount);

				wwwForm.AddField("cookies", jsonArrayCookies.ToString());

				// verify covers the cookie array, including the achievement entry.
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,jsonArrayCookies.ToString());
		        wwwForm.AddField("verify",verify);

                if (arryMissions!=null && arryMissions.Count > 0)
                {
                    wwwForm.AddField("missions", BaseMission.Array2JsonMission(arryMissions));
                }

				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "SellCookies.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
			}
		}
	}

	public static void EnjoySystemGC()
	{
	}

	/// <summary>
	/// Records an album event, and acts only when the entry is new or its selections changed.
	/// Common events come from a temporary XML list that is cleared afterwards; others are looked
	/// up normally. A post is sent only for events with a chapter, and then only for a new entry or
	/// a change to a nonzero selection. A change to 0 updates memory without a post.
	/// </summary>
	public static void SaveAlbum(string storyId, string eventId, int selections, int status, OnCompleted callback=null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedwithoutLoading(result.ToString());
		}
		else
		{
			bool isFirstAdd = false;
			Album album = Album.GetAlbumById(storyId, eventId);
			if(album==null || album.selections != selections)
			{
				BaseEvent baseEvent = null;
				ArrayList arrayEvents = null;

                if (storyId == "Common")
                {
                    arrayEvents = new ArrayList();
					BaseEvent.LoadXml (arrayEvents, "Common", "dao/Common/BaseEvents", true);
	                baseEvent = BaseEvent.GetEventById(eventId, arrayEvents);
	            }
	            else
	            {
					baseEvent = BaseEvent.GetEventById(eventId, null);
	            }

				if(baseEvent!=null && baseEvent.chapter!=null && baseEvent.chapter.Length>0)
				{
					//SaveAlbum相簿
					if(album==null)
					{
						if(Album.arryAlbums==null)
							Album.arryAlbums = new ArrayList();
						album = new Album();
						// New entries take their story and id from the event, not from the
						// arguments.
						album.storyId = baseEvent.storyId;
						album.eventId = baseEvent.id;
						album.status = status;
						Album.arryAlbums.Add(album);
						isFirstAdd = true;
					}
					else if(album.selections!=selections && selections!=0)
					{
						isFirstAdd = true;
					}
					album.selections = selections;
					if(isFirstAdd)
					{
						Save2DB save2DB = new Save2DB(callback);
						WWWForm wwwForm=new WWWForm();
						wwwForm.AddField ("storyId", storyId);
						wwwForm.AddField ("uid", Member.myMember.uid);
						wwwForm.AddField ("eventId", eventId);
						wwwForm.AddField ("chapter", baseEvent.chapter);
						wwwForm.AddField ("selections", selections);
						wwwForm.AddField ("status", status);
						string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,eventId);
						wwwForm.AddField("verify",verify);

						save2DB.enjoyWWW = AddWwwGameObject();
						arryWWW.Add(save2DB.enjoyWWW);
						save2DB.enjoyWWW.url = BaseParameters.pathData + "AlbumSave.php";
						save2DB.enjoyWWW.form = wwwForm;
						save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
					}
				}
				if(arrayEvents!=null)
				{
					arrayEvents.Clear();
					arrayEvents = null;
				}
			}
		}
	}

	/// <summary>
	/// Checks the chatroom status without a form, verify or local-mode branch. The reply sets
	/// BaseParameters.isChatroomOpen.
	/// </summary>
	public static void getChatroomIsopen(OnCompleted callback)
	{
		if(Member.myMember!=null)
		{
			Save2DB save2DB = new Save2DB(callback);
			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "ChatroomState.php";
			save2DB.enjoyWWW.callback = save2DB.CompletedChatRoomCheck;
		}
	}

	private void CompletedChatRoomCheck(string msg)
    {
		Debug.Log ("CompletedChatRoomCheck.傳回結果:" + msg);
		
		JSONObject j = new JSONObject (msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		
		if (resultCode == 1) 
		{
				BaseParameters.isChatroomOpen = EnjoyJson.GetFieldInt (j, "isChatroomOpen") == 0 ? false : true;
		} 
		else if (resultCode == 0 || j == null) 
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				string resultMsg = AllTag.SystemNetworkFail.Replace("#descript#", "No Response. No."+"006"+msg);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultMsg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,true);
			}
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}

	/// <summary>
	/// Local mode echoes the current shareCookieRest into the canned reply, so the handler leaves
	/// the count unchanged but still refreshes the display.
	/// </summary>
	public static void getCookieRest()
	{
		if(Member.myMember!=null)
		{
			Save2DB save2DB = new Save2DB(null);
			if(Global.isLocal)
			{
				JSONObject result = new JSONObject(Resources.Load<TextAsset>("Boundle/Save2DB/normal.json").ToString());
				result.AddField("shareCookieRest", Player.myPlayer.shareCookieRest);
				save2DB.CompletedGetRetCookie(result.ToString());
				return;
			}
			
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
			wwwForm.AddField("uid", Member.myMember.uid);
			wwwForm.AddField("act","cookieRest");
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Member.myMember.uid.ToString());
			wwwForm.AddField("verify",verify);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "PlayerInfo.php";
			save2DB.enjoyWWW.form = wwwForm;
	        save2DB.enjoyWWW.callback = save2DB.CompletedGetRetCookie;
		}
	}
	
	/// <summary>
	/// Sends a friend action and the friend's uid. verify uses that uid, and the overlay started
	/// here is ended by CompletedNormal.
	/// </summary>
	public static void updateFriend(string act, int friendUid)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			UiLoading.Beginning("alpha",null);

			Save2DB save2DB = new Save2DB(null);
			
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
			wwwForm.AddField("uid", Member.myMember.uid);
			
			wwwForm.AddField("action",act);
			wwwForm.AddField("friendUid",friendUid);	
			
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,friendUid.ToString());
			wwwForm.AddField("verify",verify);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "UpdateFriend.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
		}
	}
	
	/// <summary>
	/// Sends every placed decoration. itemV is the first decoration's itemId and is also the verify
	/// input; it is empty when there are no decorations.
	/// </summary>
	public static void UpdateMemberDecoration(OnCompleted callback)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(callback);
			
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField ("version", BaseParameters.VERSION_DATE);
			wwwForm.AddField ("uid", Member.myMember.uid);
			JSONObject jsonArrayItems = new JSONObject(JSONObject.Type.ARRAY);
			string itemV = string.Empty;
			for(int i2=0; i2 < Player.myPlayer.arrayDecoItems.Count; i2++)
			{
				MemberDecoration memberDeco = (MemberDecoration)Player.myPlayer.arrayDecoItems[i2];
				JSONObject jsonObjItemVO = new JSONObject(JSONObject.Type.OBJECT);
				jsonObjItemVO.AddField("position", memberDeco.position);
				jsonObjItemVO.AddField("groupType", memberDeco.groupType);
				jsonObjItemVO.AddField("itemId", memberDeco.itemId);
				jsonArrayItems.Add(jsonObjItemVO);
				if(itemV.Length==0)
				{
					itemV = memberDeco.itemId;
				}
			}
			wwwForm.AddField("deco", jsonArrayItems.ToString());
			wwwForm.AddField("itemV",itemV);
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,itemV);
			wwwForm.AddField("verify",verify);

			save2DB.enjoyWWW = AddWwwGameObject();
			save2DB.enjoyWWW.url = BaseParameters.pathData + "UpdateDecoration.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
		}
	}
	
	/// <summary>
	/// Loads the ranking. Local mode reads RankBillboard.json; remote mode needs a member and a
	/// player.
	/// </summary>
	public static void LoadRank(OnCompleted callback=null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/RankBillboard.json");
			save2DB.CompletedRank(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(callback);
				
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("storyId", Player.myPlayer.storyId);
				wwwForm.AddField ("level", Player.myPlayer.level);
				wwwForm.AddField ("uid", Member.myMember.uid);
				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Member.myMember.uid.ToString());
				wwwForm.AddField("verify",verify);
				
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "RankBillboard.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedRank;
			}
		}
	}
	/// <summary>
	/// Rebuilds the rank list, attaches dress items by uid, recomputes serial numbers and stamps
	/// timeLastRank. The update-time text has its escaped slashes undone.
	/// </summary>
	private void CompletedRank(string msg)
    {
		Debug.Log ("CompletedRank.傳回結果:" + msg);
		
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
            UiLoading.Ending(null, null);

            BaseBillboardReward.billboardUpdateTime = EnjoyJson.GetFieldString(j, "BillboardUpdateTime");
            BaseBillboardReward.billboardUpdateTime = BaseBillboardReward.billboardUpdateTime.Replace("\\/", "/");

			if(RankPlayer.arryRanks!=null)
			{
                RankPlayer.arryRanks.Clear();
                RankPlayer.arryRanks = null;
			}
			RankPlayer.arryRanks = new ArrayList();

			List<JSONObject> jsonStoryArray = EnjoyJson.GetFieldArray (j, "rank");
			if (jsonStoryArray != null) 
			{
				foreach (var itemMapping in jsonStoryArray) 
				{
                    RankPlayer info = new RankPlayer();
					info.uid = EnjoyJson.GetFieldInt (itemMapping, "uid");
                    info.playerTitle = EnjoyJson.GetFieldString(itemMapping, "playerTitle");
					info.serialNum = EnjoyJson.GetFieldInt (itemMapping, "serialNum");
					info.score = EnjoyJson.GetFieldInt (itemMapping, "score");
					info.lastname = EnjoyJson.GetFieldString (itemMapping, "lastname");
					info.firstname = EnjoyJson.GetFieldString (itemMapping, "firstname");
					RankPlayer.arryRanks.Add(info);
				}
			}

            List<JSONObject> allDressArray = EnjoyJson.GetFieldArray(j, "allDress");
            if (allDressArray != null)
            {
                RankPlayer curPlayer = null;
                foreach (var itemMapping in allDressArray)
                {
                    int uid = EnjoyJson.GetFieldInt(itemMapping, "uid");
                    string iType = EnjoyJson.GetFieldString(itemMapping, "itemType");
                    string itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");

                    DressItem dress = DressItem.loadDress(iType, itemId);

                    // Dress rows whose uid has no rank entry are dropped.
                    curPlayer = RankPlayer.getRankByID(uid);
                    if (curPlayer!=null)
                    {
                        if (curPlayer.arrayDresses == null)
                        {
                            curPlayer.arrayDresses = new ArrayList();
                        }

                        curPlayer.arrayDresses.Add(dress);
                    }
                }
            }

            RankPlayer.caculateSerialNum();

            RankPlayer.timeLastRank = DateTime.Now;
            Debug.Log("最後更新排行榜的時間.........."+RankPlayer.timeLastRank);
		} 
		else if (resultCode == 0 || j == null) 
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				string resultMsg = AllTag.SystemNetworkFail.Replace("#descript#", "No Response. No."+"006"+msg);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultMsg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,true);
			}
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// Adds the score to the billboard total locally, in both modes, before the server answers. It
	/// then posts the score, best score, master and confirm time, plus rewards and missions when
	/// they are given.
	/// </summary>
	public static void SaveMassageRank(string act, int score, int best, string master, OnCompleted callback=null,
                                       ArrayList arryMissions=null, JSONObject objReward = null)
	{
		if(Global.isLocal)
		{
			BaseBillboardReward.AddMyScore(score);
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/RankMassage.json");
			save2DB.CompletedRankMassage(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				BaseBillboardReward.AddMyScore(score);

				Save2DB save2DB = new Save2DB(callback);
				
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("storyId", Player.myPlayer.storyId);
				wwwForm.AddField ("level", Player.myPlayer.level);
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField ("act", act);
				wwwForm.AddField ("score", score);
				wwwForm.AddField ("bestScore", best);
				wwwForm.AddField ("master", master);

				wwwForm.AddField ("confirmTime", EnjoySystemInfo.Local2ServerTime(DateTime.Now));
				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,score.ToString());
				wwwForm.AddField("verify",verify);

                if (objReward != null)
                {
                    wwwForm.AddField("storages", objReward.ToString());
                }

                if (arryMissions != null && arryMissions.Count > 0)
                {
                    wwwForm.AddField("missions", BaseMission.Array2JsonMission(arryMissions));
                }

				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "RankMassage20160711.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedRankMassage;
			}
		}
	}
	/// <summary>
	/// On success, rebuilds the rank update intervals from BillboardUpdateTime and ends the
	/// overlay. Other codes show an error popup and still call back.
	/// </summary>
	private void CompletedRankMassage(string msg)
    {
		Debug.Log ("CompletedRankMassage.傳回結果:" + msg);
		
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
            UiLoading.Ending(null, null);
            List<JSONObject> jsonArrayRankUpdateTime = EnjoyJson.GetFieldArray(j, "BillboardUpdateTime");
            if (jsonArrayRankUpdateTime != null)
            {
                if (BaseBillboardReward.arrayRankUpdateTime != null)
                {
                    BaseBillboardReward.arrayRankUpdateTime.Clear();
                }

                BaseBillboardReward.arrayRankUpdateTime = new ArrayList();
                foreach (var itemMapping in jsonArrayRankUpdateTime)
                {
                    BaseBillboardReward.RankUpdateTime s = new BaseBillboardReward.RankUpdateTime();
                    s.rank = EnjoyJson.GetFieldInt(itemMapping, "rank");
                    s.updateSec = EnjoyJson.GetFieldInt(itemMapping, "updateSec");
                    BaseBillboardReward.arrayRankUpdateTime.Add(s);
                }
            }
		} 
		else if (resultCode == 0 || j == null) 
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				string resultMsg = AllTag.SystemNetworkFail.Replace("#descript#", "No Response. No."+"006"+msg);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultMsg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,true);
			}
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// 確認序號
	/// </summary>
	public static void ConfirmSerialNum(string serialNum, string actName, JSONObject jsonObj, OnCompleted callback)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/SerialNum.json");
			save2DB.CompletedSerialNum(result.ToString());
		}
		else if(Member.myMember!=null)
		{
			Save2DB save2DB = new Save2DB(callback);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField ("uid", Member.myMember.uid);
            if (Player.myPlayer != null && Player.myPlayer.storyId != null)
            {
                wwwForm.AddField("storyId", Player.myPlayer.storyId);
                wwwForm.AddField("level", Player.myPlayer.level);
            }
            else
            {
                wwwForm.AddField("storyId", "Members");
                wwwForm.AddField("level", 0);
            }
			wwwForm.AddField("serialNum",serialNum);
			wwwForm.AddField("actName",actName);
			wwwForm.AddField("rewards", jsonObj.ToString());

			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,serialNum);
			wwwForm.AddField("verify",verify);
			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "ConfirmSerial.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedSerialNum;
		}
	}
	
	/// <summary>
	/// Fetches town houses and the top 3. verify uses the member uid.
	/// </summary>
	public static void GetTownHouses(OnCompleted callback)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/Town.json");
			save2DB.CompletedTownHouses(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(callback);
				
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("uid", Member.myMember.uid);
				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Member.myMember.uid.ToString());
				wwwForm.AddField("verify",verify);
				
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "Town.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedTownHouses;
			}
		}
	}
	/// <summary>
	/// On success the house list is always reset. Town events are reloaded from the room XML and
	/// the town XML only when the town array is present, clearing any existing list first. Top-3
	/// data and storage follow.
	/// </summary>
	private void CompletedTownHouses(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
        if (resultCode == 1)
        {

			BaseTownHouse.arryHouses = new ArrayList();
			List<JSONObject> jsonArrayHouse = EnjoyJson.GetFieldArray (j, "town");
			if (jsonArrayHouse != null)
			{
				foreach(var itemMapping in jsonArrayHouse)
				{
					BaseTownHouse item = new BaseTownHouse();
					item.houseId = EnjoyJson.GetFieldString(itemMapping, "houseId");
					item.housePath = EnjoyJson.GetFieldString(itemMapping, "housePath");
					item.storyId = EnjoyJson.GetFieldString(itemMapping, "storyId");
					item.morning = EnjoyJson.GetFieldString(itemMapping, "morning");
					item.night = EnjoyJson.GetFieldString(itemMapping, "night");
					BaseTownHouse.arryHouses.Add(item);
				}

				if(BaseTownEvent.arryTownEvents!=null)
				{
					BaseTownEvent.arryTownEvents.Clear();
				}
				else
				{
					BaseTownEvent.arryTownEvents = new ArrayList();
				}
			    BaseTownEvent.LoadXml("dao/BaseEventsMyRoom");
				BaseTownEvent.LoadXml("dao/Town/BaseTownEvent");


			}

			List<JSONObject> jsonArrayTop3 = EnjoyJson.GetFieldArray (j, "top3");
			if (jsonArrayTop3 != null)
			{
				TownTop3.arryTop3 = new ArrayList();
				foreach(var itemMapping in jsonArrayTop3)
				{
					TownTop3 t = new TownTop3();
					t.uid = EnjoyJson.GetFieldInt(itemMapping, "uid");
					t.serialNum = EnjoyJson.GetFieldInt(itemMapping, "serialNum");
					t.houseId = EnjoyJson.GetFieldString(itemMapping, "houseId");
					t.picture = EnjoyJson.GetFieldString(itemMapping, "picture");
					t.picX = EnjoyJson.GetFieldFloat(itemMapping, "picX");
					t.picY = EnjoyJson.GetFieldFloat(itemMapping, "picY");
					t.playerX = EnjoyJson.GetFieldFloat(itemMapping, "playerX");
					t.playerY = EnjoyJson.GetFieldFloat(itemMapping, "playerY");
					t.masterX = EnjoyJson.GetFieldFloat(itemMapping, "masterX");
					t.masterY = EnjoyJson.GetFieldFloat(itemMapping, "masterY");
					t.boardX = EnjoyJson.GetFieldFloat(itemMapping, "boardX");
					t.boardY = EnjoyJson.GetFieldFloat(itemMapping, "boardY");
					t.talkScript = EnjoyJson.GetFieldString(itemMapping, "talkScript");
					t.blessing = EnjoyJson.GetFieldInt(itemMapping, "blessing");
					t.jealousness = EnjoyJson.GetFieldInt(itemMapping, "jealousness");
					t.lastname = EnjoyJson.GetFieldString(itemMapping, "lastname");
					t.firstname = EnjoyJson.GetFieldString(itemMapping, "firstname");
					t.hello = EnjoyJson.GetFieldString(itemMapping, "hello");
					t.townHello = EnjoyJson.GetFieldString(itemMapping, "townHello");
					TownTop3.arryTop3.Add(t);
				}
			}

            List<JSONObject> jsonStorageArray = EnjoyJson.GetFieldArray(j, "storages");
            if (jsonStorageArray != null)
            {
                foreach (var itemMapping in jsonStorageArray)
                {
                    string iType = EnjoyJson.GetFieldString(itemMapping, "itemType");
                    string iId = EnjoyJson.GetFieldString(itemMapping, "itemId");
                    int iCount = EnjoyJson.GetFieldInt(itemMapping, "itemCount");

                    Storage.AddStorage(iType, iId, iCount);
                }
            }


		} 
		else if (resultCode == 0 || j == null) 
		{
			if(UiPopMsg.uiPopMsg != null)
			{
				string resultMsg = AllTag.SystemNetworkFail.Replace("#descript#", "No Response. No."+"006"+msg);
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, resultMsg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,true);
			}
		} 
		else//resultCode<0服務器檢查錯誤
		{
			ShowFailMessage(resultCode);
		}
		
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}
	
	/// <summary>
	/// Posts an event choice only when the event is found. A love value above 0 is added to the
	/// Love item locally at once.
	/// </summary>
	public static void PlayEvent(string eventId, int selection, string status, int love=0, OnCompleted callback=null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedwithoutLoading(result.ToString());
		}
		else
		{
            if (Member.myMember != null)
            {
                BaseEvent baseEvent = BaseEvent.GetEventById(eventId, null);
                if (baseEvent != null)
                {
                    Save2DB save2DB = new Save2DB(callback);

                    WWWForm wwwForm = new WWWForm();
                    wwwForm.AddField("storyId", baseEvent.storyId);
                    wwwForm.AddField("uid", Member.myMember.uid);
                    wwwForm.AddField("eventId", eventId);
                    wwwForm.AddField("chapter", baseEvent.chapter);

                    wwwForm.AddField("selection", selection);
                    wwwForm.AddField("status", status);
                    wwwForm.AddField("love", love);
                    string verify = StringEncryption.GetMD5_32(Global.sessionId + Member.deviceId, eventId);
                    wwwForm.AddField("verify", verify);

                    if (love > 0)
                    {
                        Storage.AddStorage("ITEM", "Love", love);
                    }

                    save2DB.enjoyWWW = AddWwwGameObject();
					arryWWW.Add(save2DB.enjoyWWW);
                    save2DB.enjoyWWW.url = BaseParameters.pathData + "PlayEvent.php";
                    save2DB.enjoyWWW.form = wwwForm;
                    save2DB.enjoyWWW.callback = save2DB.CompletedwithoutLoading;
                }
            }
		}
	}
	
	/// <summary>
	/// 重設用戶名稱
	/// </summary>
	public static void ResetPlayerName(OnCompleted callback)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(callback);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField ("uid", Member.myMember.uid);
				wwwForm.AddField ("family", Member.myMember.lastname);
				wwwForm.AddField ("first", Member.myMember.firstname);
				
				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,Member.myMember.uid.ToString());
				wwwForm.AddField("verify",verify);
				
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "PlayerName.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
			}
		}
	}
	
	/// <summary>
	/// 換裝
	/// </summary>
	public static void SaveDressing(string act, JSONObject jsonObj = null, OnCompleted callback = null)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(callback);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/normal.json");
			save2DB.CompletedNormal(result.ToString());
		}
		else
		{
			if(Member.myMember!=null)
			{
				Save2DB save2DB = new Save2DB(callback);
				WWWForm wwwForm=new WWWForm();
				wwwForm.AddField("uid",Member.myMember.uid);
				wwwForm.AddField("act",act);
	
                if (Player.myPlayer != null && Player.myPlayer.storyId != null)
                {
                    wwwForm.AddField("storyId", Player.myPlayer.storyId);
                    wwwForm.AddField("level", Player.myPlayer.level);
                }
                else
                {
                    wwwForm.AddField("storyId", "Members");
                    wwwForm.AddField("level", 0);
                }

				JSONObject jsonArrayDress = new JSONObject(JSONObject.Type.ARRAY);
                if (Player.myPlayer.arrayDresses != null)
                {
                    for (int iDress = 0; iDress < Player.myPlayer.arrayDresses.Count; iDress++)
                    {
                        DressItem item = (DressItem)Player.myPlayer.arrayDresses[iDress];
                        JSONObject jsonObj2 = new JSONObject(JSONObject.Type.OBJECT);
                        jsonObj2.AddField("itemType", item.itemType);
                        jsonObj2.AddField("itemId", item.itemId);
                        jsonArrayDress.Add(jsonObj2);
                    }
                }

				string dresses = jsonArrayDress.ToString ();
                wwwForm.AddField("dresses", dresses);

				string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,dresses);
				wwwForm.AddField("verify",verify);
			
				if(jsonObj!=null)
				{
	        		wwwForm.AddField("storages",jsonObj.ToString());
				}

                //任務
                JSONObject jsonMissionObj = BaseMission.UpdateDressMissionProgress();
                if (jsonMissionObj != null)
                {
                    wwwForm.AddField("missions", jsonMissionObj.ToString());
                }
	
				save2DB.enjoyWWW = AddWwwGameObject();
				arryWWW.Add(save2DB.enjoyWWW);
				save2DB.enjoyWWW.url = BaseParameters.pathData + "DressSave.php";
				save2DB.enjoyWWW.form = wwwForm;
				save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
			}
		}
	}

	/// <summary>
	/// Forwards the code and script with no checks or popups.
	/// </summary>
	private void CompletedNoCheck(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		j = null;
		
		//返回你設定的方法
		if (backFunction!=null) 
		{
			backFunction(resultCode,resultScript);
		}
		Rlease();
	}

	/// <summary>
	/// 抽獎
	/// </summary>
	public static void LoadGacha(OnCompleted back)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/BaseGacha.json");
			save2DB.CompletedGacha(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(back);
			WWWForm wwwForm=new WWWForm();
			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "BaseGacha.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedGacha;
		}
	}
	
	/// <summary>
	/// Reloads gacha definitions, items and trees on code 1; other codes only reach the callback.
	/// Any exception shows the connect-fail popup instead of calling back. Rlease runs in every
	/// case.
	/// </summary>
	private void CompletedGacha(string msg)
    {
        try
        {
            JSONObject j = new JSONObject(msg);
            int resultCode = EnjoyJson.GetFieldInt(j, "resultCode");
            string resultScript = EnjoyJson.GetFieldString(j, "resultScript");
            if (resultCode == 1)
            {
                List<JSONObject> jsonArrayGacha = EnjoyJson.GetFieldArray(j, "gacha");
                if (jsonArrayGacha != null)
                {
                    BaseGacha.arryGachas = new ArrayList();

                    foreach (var itemMapping in jsonArrayGacha)
                    {
                        BaseGacha g = new BaseGacha();
                        g.gachaId = EnjoyJson.GetFieldString(itemMapping, "gachaId");
                        g.gachaName = EnjoyJson.GetFieldString(itemMapping, "gachaName");
                        g.doubleBG = EnjoyJson.GetFieldString(itemMapping, "doubleBG");
                        g.puzzleBG = EnjoyJson.GetFieldString(itemMapping, "puzzleBG");
                        g.replaceMode = EnjoyJson.GetFieldInt(itemMapping, "replaceMode");
                        g.ticketId = EnjoyJson.GetFieldString(itemMapping, "ticketId");
                        g.descript = EnjoyJson.GetFieldString(itemMapping, "descript");
                        g.descript = g.descript.Replace("\\\\n", "\n");
                        g.rateDescript = EnjoyJson.GetFieldString(itemMapping, "rateDescript");
                        g.rateDescript = g.rateDescript.Replace("\\\\n", "\n");

                        g.doubleItemId = EnjoyJson.GetFieldString(itemMapping, "doubleItemId");
                        g.fullItemType = EnjoyJson.GetFieldString(itemMapping, "fullItemType");
                        g.fullItemId = EnjoyJson.GetFieldString(itemMapping, "fullItemId");
                        g.fullItemCount = EnjoyJson.GetFieldInt(itemMapping, "fullItemCount");

                        BaseGacha.arryGachas.Add(g);
                    }
                }
                else
                {
                    Debug.LogWarning("沒有轉蛋資料");
                }

                //轉蛋獎品
                List<JSONObject> jsonGachaItemArray = EnjoyJson.GetFieldArray(j, "gachaItems");
                if (jsonGachaItemArray != null)
                {
                    BaseGachaItem.arryGachaItems = new ArrayList();

                    foreach (var itemMapping in jsonGachaItemArray)
                    {
                        BaseGachaItem info = new BaseGachaItem();
                        info.gachaId = EnjoyJson.GetFieldString(itemMapping, "gachaId");
                        info.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
                        info.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
                        info.itemCount = EnjoyJson.GetFieldInt(itemMapping, "itemCount");
                        info.serialNum = EnjoyJson.GetFieldInt(itemMapping, "serialNum");
                        info.isRare = EnjoyJson.GetFieldInt(itemMapping, "isRare");
                        info.isUnique = EnjoyJson.GetFieldInt(itemMapping, "isUnique");
                        int iSvalue = EnjoyJson.GetFieldInt(itemMapping, "isShow");
                        info.isShow = iSvalue == 1 ? true : false;
                        info.gachaRate = EnjoyJson.GetFieldInt(itemMapping, "gachaRate");
                        BaseGachaItem.arryGachaItems.Add(info);
                    }
                }
                else
                {
                    Debug.Log("沒有轉蛋資料");
                }

                //轉蛋樹
                jsonGachaItemArray = EnjoyJson.GetFieldArray(j, "gachaTree");
                if (jsonGachaItemArray != null)
                {
                    BaseGachaTree.arryGachaTree = new ArrayList();

                    foreach (var itemMapping in jsonGachaItemArray)
                    {
                        BaseGachaTree info = new BaseGachaTree();
                        info.gachaId = EnjoyJson.GetFieldString(itemMapping, "gachaId");
                        info.layer = EnjoyJson.GetFieldInt(itemMapping, "layer");
                        info.picture = EnjoyJson.GetFieldString(itemMapping, "picture");
                        info.rewardType = EnjoyJson.GetFieldString(itemMapping, "rewardType");
                        info.rewardId = EnjoyJson.GetFieldString(itemMapping, "rewardId");
                        info.collectType = EnjoyJson.GetFieldString(itemMapping, "collectType");
                        string strCollectIds = EnjoyJson.GetFieldString(itemMapping, "collectId");
                        info.collectId = strCollectIds.Split(',');
                        BaseGachaTree.arryGachaTree.Add(info);
                    }
                }
                else
                {
                    Debug.Log("沒有轉蛋樹資料");
                }
            }

            j = null;

            //返回你設定的方法
            if (backFunction != null)
            {
                backFunction(resultCode, resultScript);
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemConnectFailSubject, AllTag.SystemConnectFailConetnt, AllTag.ButtonOK, null, EnjoyEscape.quitGame,false);
        }

		Rlease();
	}

	/// <summary>
	/// Any code other than 1, including 0, goes to ShowFailMessage, which shows the generic
	/// parameter error for 0. Success ends the overlay only when isShowLoading is set, rebuilds the
	/// user messages with MAT ones last, and calls back.
	/// </summary>
	private void CompletedSaveRewardObject(string msg)
    {
		JSONObject j = new JSONObject(msg);
		int resultCode = EnjoyJson.GetFieldInt (j, "resultCode");
		string resultScript = EnjoyJson.GetFieldString (j, "resultScript");
		if (resultCode == 1) 
		{
			if(isShowLoading)
			{
				UiLoading.Ending (null, null);
			}

			//message
			List<JSONObject> jsonMessageArray = EnjoyJson.GetFieldArray (j, "messages");
			if (jsonMessageArray != null)
			{
				//原始資料 
				MessageGift.RemoveMessageByType("user");
				ArrayList arrayMats = new ArrayList();
				foreach(var itemMapping in jsonMessageArray)
				{
					MessageGift mG = new MessageGift();
					mG.id = EnjoyJson.GetFieldInt(itemMapping, "id");
					mG.type = EnjoyJson.GetFieldString(itemMapping, "type");
					mG.message = EnjoyJson.GetFieldString(itemMapping, "message");
					mG.message = mG.message.Replace("\\\\n","\n");
					mG.message = mG.message.Replace("\\/","/");
					mG.itemType = EnjoyJson.GetFieldString(itemMapping, "itemType");
					mG.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
					mG.amount = EnjoyJson.GetFieldInt(itemMapping, "amount");
					string timeStr = EnjoyJson.GetFieldString(itemMapping, "expireTime");
					if(timeStr!=null && timeStr.Length>0)
					{
						mG.endTime = EnjoySystemInfo.Server2LocalTime(timeStr);
					}
					if(MessageGift.arryMessages==null)
					    MessageGift.arryMessages=new ArrayList();

                    if (mG.itemType == "MAT")
                    {//把素材往後放
                        arrayMats.Add(mG);
                    }
                    else
                    {
                        MessageGift.arryMessages.Add(mG);
                    }
				}
				MessageGift.arryMessages.AddRange(arrayMats);//添加到最後
			}//message
			j = null;

			//返回你設定的方法
			if (backFunction!=null) 
			{
				backFunction(resultCode,resultScript);
			}

		} 
		else
		{
			ShowFailMessage(resultCode);
		}
	}
	
	/// <summary>
	/// 儲存招待密碼
	/// </summary>
	public static void SaveRecruitPassword(string pwd, OnCompleted back)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(back);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/BaseGacha.json");
			save2DB.CompletedGacha(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(back);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField("uid",Member.myMember.uid);
			
			wwwForm.AddField ("uid", Member.myMember.uid);
			wwwForm.AddField ("pwd", pwd);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "MemberRecruit.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
		}
	}
	
	/// <summary>
	/// Posts a recruit request with the original device and password. No callback is kept.
	/// </summary>
	public static void RecruitMember(string orgDevice, string pwd)
	{
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/BaseGacha.json");
			save2DB.CompletedGacha(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(null);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField("act","recruit");
			wwwForm.AddField ("pwd", pwd);
			wwwForm.AddField ("orgDevice", orgDevice);
			
			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "MemberRecruit.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
		}
	}

	/// <summary>
	/// Blesses or envies a top-3 player. verify joins the act and the target uid as text, so act x
	/// with uid 12 gives x12. The overlay starts in both modes.
	/// </summary>
	public static void BlessAndJealousy(TownTop3 top3, string act, JSONObject jsonObj)
	{
		UiLoading.Beginning("alpha",null);
		if(Global.isLocal)
		{
			Save2DB save2DB = new Save2DB(null);
			TextAsset result = Resources.Load<TextAsset>("Boundle/Save2DB/BaseGacha.json");
			save2DB.CompletedGacha(result.ToString());
		}
		else
		{
			Save2DB save2DB = new Save2DB(null);
			WWWForm wwwForm=new WWWForm();
			wwwForm.AddField("act",act);
			wwwForm.AddField("uid", Member.myMember.uid);
			wwwForm.AddField ("target", top3.uid);
			wwwForm.AddField ("storyId", Player.myPlayer.storyId);
			if(jsonObj!=null)
			{
				wwwForm.AddField ("storages", jsonObj.ToString());
			}
			string verify = StringEncryption.GetMD5_32(Global.sessionId+Member.deviceId,act+top3.uid);
			wwwForm.AddField("verify",verify);

			save2DB.enjoyWWW = AddWwwGameObject();
			arryWWW.Add(save2DB.enjoyWWW);
			save2DB.enjoyWWW.url = BaseParameters.pathData + "BlessAndJealousy.php";
			save2DB.enjoyWWW.form = wwwForm;
			save2DB.enjoyWWW.callback = save2DB.CompletedNormal;
		} 
	}
	
	/// <summary>
	/// 當Server發生錯誤，顯示錯誤訊息
	/// </summary>
	public static void ShowFailMessage(int resultCode)
	{
        Global.ReleaseStoryData(true);
		switch(resultCode)
		{
			case 10:
			    if(UiPopMsg.uiPopMsg != null)
			    {
                    UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemMaintainSubject, AllTag.SystemMaintainContent, AllTag.ButtonOK, null, EnjoyEscape.quitGame,false);
			    }
				break;
			case -100:
				break;
			case -2000:
			{
					if(UiPopMsg.uiPopMsg != null)
					{
                        UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, AllTag.SystemDoubleLogin, AllTag.ButtonOK, AllTag.ButtonLink, GotoFacebook,false);
					}
				}
				break;
			case -1001:
			{
					if(UiPopMsg.uiPopMsg != null)
					{
						string msg = AllTag.SystemTimeError.Replace ("#num#", resultCode.ToString ());
                        UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, msg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,false);
					}
			    }
				break;
			case 2001:
			{
					if(UiPopMsg.uiPopMsg != null)
					{
                        UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, AllTag.SystemMassageEnding, AllTag.ButtonOK, null, EnjoyEscape.quitGame,false);
					}
				}
				break;
			case 2002:
			{
					if(UiPopMsg.uiPopMsg != null)
					{
                        UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, AllTag.SystemMassageTimeError, AllTag.ButtonOK, null, EnjoyEscape.quitGame,false);
					}
				}
				break;
			default:
			{
					if(UiPopMsg.uiPopMsg != null)
					{
						string msg = AllTag.SystemParameterError.Replace ("#num#", resultCode.ToString ());
                        UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemConnectFailSubject, msg, AllTag.ButtonOK, null, EnjoyEscape.quitGame,false);
					}
				}
				break;
		}
	}
	
	/// <summary>
	/// Shows the connect-fail popup that quits the game. The popup is the same in and out of the
	/// Main scene, and the error argument is not displayed.
	/// </summary>
	public static void BackError(string error)
    {
		if(UiPopMsg.uiPopMsg != null)
		{
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
            if (Application.loadedLevelName != "Main")
            {
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemConnectFailSubject, AllTag.SystemConnectFailConetnt, AllTag.ButtonOK, null, EnjoyEscape.quitGame, false);
            }
            else
            {
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemConnectFailSubject, AllTag.SystemConnectFailConetnt, AllTag.ButtonOK, null, EnjoyEscape.quitGame, false);
            }
		}
	}

	/// <summary>
	/// Shows the reply as the error text. Null becomes a no-response label and any text containing
	/// btnld becomes a generic network message; other text is shown as it is. OK quits the game.
	/// </summary>
	public static void ServerError(string error)
    {
		if(UiPopMsg.uiPopMsg != null)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Screen_pop",1);
			if(error==null)
			{
				error="No Responce";
			}
			else if(error.IndexOf("btnld")>=0)
			{
				error = "Network Error.";
			}
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemError, error, AllTag.ButtonOK, null, EnjoyEscape.quitGame,false);
		}
	}
	
	/// <summary>
	/// 按鈕連結FB
	/// </summary>
	private static void GotoFacebook(int sel)
	{
        if (sel == 2)
        {
            string go2Link = "https://www.facebook.com/sample.studio.page";
            if (Global.os == "ios")
            {
                go2Link = "fb://profile/100000000000000";
            }

            Application.OpenURL(go2Link);
        }
	}

    /// <summary>
    /// Opens the same page as GotoFacebook, but for any button index.
    /// </summary>
    private static void BlockFacebook(int sel)
    {
        string go2Link = "https://www.facebook.com/sample.studio.page";
        if (Global.os == "ios")
        {
            go2Link = "fb://profile/100000000000000";
        }

        Application.OpenURL(go2Link);
    }
	
	/// <summary>
	/// Adds the www game object.
	/// </summary>
	/// <returns>The www game object.</returns>
	public static EnjoyWWW AddWwwGameObject()
	{
		if(enjoySave2DB != null)
		{
			GameObject tG = new GameObject();
			tG.transform.parent = enjoySave2DB.transform;
			return tG.AddComponent<EnjoyWWW>();
		}
		else
		{
			return null;
		}
	}
}
