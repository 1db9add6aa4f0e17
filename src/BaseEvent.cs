/*
 * Loads story events for one story id from XML into a list the caller supplies, usually the shared
 * arryEvents, and picks which event should play. Each event has a time label, a priority where the
 * lower number wins, optional chapter data and a list of EventRequire entries. IsRequired checks
 * every requirement against recipes, oven, login span, local clock, level, experience, storage and
 * achievements. The selection methods filter a list by time and IsRequired, then take the lowest
 * priority, choose at random among ties, or return all matches. The Summary methods count chapter
 * and love events and how many have a Storage count of at least one under the event's type and id.
 * When no list is passed, the static queries that take one fall back to arryEvents.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/*
 * 单一剧情
 * 假如说 storyId 是 C02, 則 arryEvents 只會有 C02 的 Events, 會以此比較來不斷 Cache 不同的的 Event 檔 
 */
public class BaseEvent
{ 
	public const string EVENT_TIME_HOME = "回家";
	public const string EVENT_TIME_CHAT = "閒聊";
	public const string EVENT_TIME_MISSION = "任務";
	public const string EVENT_TIME_GUEST = "客人";
	
	/// <summary>
	/// Default list for the static queries; isLoadedStoryEevents relies on it holding the events of
	/// one story.
	/// </summary>
	public static ArrayList arryEvents;
	
	public string storyId;
	public string type;
	public string id;
	public string chapter;
	public string chapterName;
	public string sn;
	public int cg;
	public string storyName;
	
	public string time;				// event occure time 回家, 閒聊, 任務, 客人
	public int priority;			// 優先級
	public string stage;			// 場景
	public int eventVer;			// 版本
	
	//end transfer	
	public EventRequire[] arryRequire;
	public BaseParameters.ItemReward[] arryReward;
	
	public static string PlayingEventId;
	public static int PlayingEventSelection = -1;
	
	/// <summary>
	/// One unlock condition. requireMin and requireMax are kept as text and parsed by IsRequired,
	/// which treats both bounds as inclusive.
	/// </summary>
	public class EventRequire
	{
		public string rule;
		public string id;
		public string requireMin;
		public string requireMax;
		
		public EventRequire()
		{ 
		}
		
		public void loadData(XmlElement xe)
		{
			rule = xe.GetAttribute("rule");
			id = xe.GetAttribute("id");
			requireMin = xe.GetAttribute("requireMin");
			requireMax = xe.GetAttribute("requireMax");
		}
	}
	
	public BaseEvent()
	{
	}
	
	/// <summary>
	/// Appends to arrySaveEvents without clearing it. The filepath resource is tried first;
	/// otherwise the packaged asset is "BaseGachaEvents" for story "Gacha" and "BaseEvents" plus
	/// storyId for any other story. Only child elements of BaseEvents whose id equals storyId are
	/// read, and each of their children becomes one event.
	/// </summary>
	public static void LoadXml(ArrayList arrySaveEvents, string storyId, string filepath,bool isChapter=false)
	{
		TextAsset textAsset;
		textAsset = Resources.Load(filepath) as TextAsset;
		if(textAsset == null)
		{
			if(storyId=="Gacha")
				textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal", "BaseGachaEvents");	
			else
				textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal", "BaseEvents" +storyId);
		}
		
		if(textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseEvents").ChildNodes;
 
			foreach( XmlElement xe in nodeList )
			{
				if(storyId == xe.GetAttribute("id"))
				{
					LoadXmlEvent(storyId, arrySaveEvents, xe.ChildNodes,isChapter);
				}
			}
			
			Resources.UnloadAsset(textAsset);
		}
	}	
	
	public static void LoadXmlEvent(string storyId, ArrayList arrySaveEvents, XmlNodeList nodeList ,bool isChapter)
	{
		foreach( XmlElement xe in nodeList )
		{
			BaseEvent eventData = new BaseEvent ();
			eventData.LoadData (storyId, xe);
			// With isChapter set, events without a chapter attribute are dropped, so the list
			// holds only chapter events.
			if(isChapter){
				if(eventData.chapter!=null && eventData.chapter.Length>0)//取得剧情里的单元
					arrySaveEvents.Add (eventData);
			}else{
				arrySaveEvents.Add (eventData);
			}
		}
	}
	
	private void LoadData(string storyId, XmlElement xe)
	{
		this.storyId = storyId;
		type = xe.GetAttribute("type");
		id = xe.GetAttribute("id");
		storyName = xe.GetAttribute("storyName");
		time = xe.GetAttribute("time");
		string pri = xe.GetAttribute("priority");
		// A missing priority becomes 999, so such an event loses to any event with a smaller
		// explicit priority.
		priority = 999;
		if(pri!=null && pri.Length>0)
			priority = int.Parse(pri);
		pri = xe.GetAttribute("eventVer");
		if(pri!=null && pri.Length>0)
			eventVer = int.Parse(pri);
		// A missing, zero or negative eventVer becomes 1.
		if(eventVer<=0)
			eventVer = 1;
		
		chapter = xe.GetAttribute("chapter");
		// Chapter name, SN and CG are read only for chapter events, and CG stays 0 when absent.
		if(chapter!=null && chapter.Length>0)
		{
			chapterName = xe.GetAttribute ("chapterName");
			sn = xe.GetAttribute ("SN");
			cg = 0;
			string chapterCg = xe.GetAttribute("CG");
			if(chapterCg!=null && chapterCg.Length>0)
			{
				cg = int.Parse(chapterCg);
			}
		}
		
		stage = xe.GetAttribute("stage");
		// Events without a stage play in "Room".
		if(stage==null || stage.Length<=0)
			stage = "Room";
		
		XmlNodeList nodeList = xe.ChildNodes;
		foreach(XmlElement childXE in nodeList)
		{
			XmlNodeList childNode = childXE.ChildNodes;
			
			switch(childXE.Name)
			{
			case "Require":
				// The arrays are sized from the child counts of Require and Reward. Without those
				// elements the arrays stay null, which IsRequired treats as having no conditions.
				arryRequire = new EventRequire[childNode.Count];
				LoadRequireItems(arryRequire, childNode);
				break;
				
			case "Reward":
				arryReward = new BaseParameters.ItemReward[childNode.Count];
				BaseParameters.LoadRewardItems(arryReward, childNode);
				break;
			}
		}
	}
	
	private void LoadRequireItems(EventRequire[] arryItems, XmlNodeList nodeItems)
	{
		int index = 0;
		foreach( XmlElement xe in nodeItems )
		{ 
			EventRequire require = new EventRequire();
			require.loadData(xe);
			arryItems[index] = require;
			index ++;
		}
	}
	
	/// <summary>
	/// An event counts as a love story when any of its requirements has rule "ITEM" and id "Love".
	/// </summary>
	public bool IsLoveStory()
	{
		if(arryRequire != null)
		{
			for(int i = 0; i < arryRequire.Length; i ++)
			{
				EventRequire itemRequire = arryRequire[i];
				if(itemRequire.rule == "ITEM" && itemRequire.id == "Love")
				{
					return true;
				}
			}			
		}
		return false;
	}	
	
	public static BaseEvent GetEventById(string id,  ArrayList arrySaveEvents=null)
	{
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents;
		if(arrySaveEvents != null)
		{
			//	類型調整
			for (int i = 0; i < arrySaveEvents.Count; i ++) { 
				BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
				if(eventData.id == id)
				{
					return eventData;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Among events with exactly this time that pass IsRequired, the lowest priority wins, and on a
	/// tie the first in list order is kept. Example: passing priorities 5, 3, 3 return the first
	/// event with 3. Returns null when none pass, and loveFix is not read here.
	/// </summary>
	public static BaseEvent CheckEventByTime(string time, ArrayList arrySaveEvents=null, int loveFix=0)
	{
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents; 
		int priorityLevel = -1;
		BaseEvent priorityEvent = null;
		
		if(arrySaveEvents != null)
		{
			//	類型調整
			for (int i = 0; i < arrySaveEvents.Count; i ++) { 
				BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
				if(eventData.time == time && eventData.IsRequired())
				{
					if(priorityLevel<0 || priorityLevel>eventData.priority)
					{
						priorityLevel = eventData.priority;
						priorityEvent = eventData;
					}
				}
			}//end for
		}//end if - events
		 
		return priorityEvent;
	}
	
	/// <summary>
	/// Uses the same filter as CheckEventByTime but returns only the winning priority, or -1 when
	/// nothing qualifies; RandomEventByPriority can then pick among the events at that priority.
	/// </summary>
	public static int GetPriorityByTime(string time, ArrayList arrySaveEvents=null){
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents;		
		int result = -1;
		
		  //	類型調整
		for (int i = 0; i < arrySaveEvents.Count; i ++) { 
				BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
				if(eventData.time == time && eventData.IsRequired())
				{
					if(result<0 || result>eventData.priority)					
						result = eventData.priority;					
				}
		}
		return result;
	}
	
	public static BaseEvent RandomEventByPriority(int priority, string time, ArrayList arrySaveEvents=null)
	{
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents;
		
		BaseEvent resultEvent = null;		
		ArrayList arraySelectEvents = new ArrayList();
		  //	類型調整
		for (int i = 0; i < arrySaveEvents.Count; i ++) { 
			BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
			if(priority == eventData.priority && eventData.time == time && eventData.IsRequired())
			{
				arraySelectEvents.Add(eventData);
			}
		}
		
		//	Event Root By Relation
		if(arraySelectEvents.Count == 1)
		{
			resultEvent = (BaseEvent)arraySelectEvents[0];
		} 
		//	只發生一個
		else if(arraySelectEvents.Count > 0) 
		{
			// Range(0, 1000) gives 0 to 999, and the modulo picks among the tied events. Example:
			// with 3 candidates, a roll of 500 selects index 2.
			int rndNum = UnityEngine.Random.Range(0, 1000);
			rndNum = rndNum % arraySelectEvents.Count;
			resultEvent = (BaseEvent)arraySelectEvents[rndNum];
		}

		arraySelectEvents.Clear();
		arraySelectEvents = null;
		return resultEvent;
	}
	
	//事件相依,解鎖要求達成! 例如:事件1解鎖 就會添加顯示事件2,可以讓他去觸發
	public static ArrayList GetRequiredEvents(string time, ArrayList arrySaveEvents=null, int loveFix=0)
	{
		// Returns every passing event for this time, in list order, without filtering by priority.
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents;
		
		ArrayList arraySelectEvents = new ArrayList();		
	 
		for (int i = 0; i < arrySaveEvents.Count; i ++){ 
			BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
			if(eventData.time == time && eventData.IsRequired())
			{
				arraySelectEvents.Add(eventData); 
			}
		}
		return arraySelectEvents;
	}

	/// <summary>
	/// Works like CheckEventByTime but matches any event whose time begins with the given text, and
	/// among events tied at the lowest priority it picks one at random instead of the first.
	/// Finding a lower priority clears the ties collected so far.
	/// </summary>
	public static BaseEvent CheckEventByPreTime(string time, ArrayList arrySaveEvents=null, int loveFix=0)
	{
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents;
		int priorityLevel = -1;
		BaseEvent priorityEvent = null;
		ArrayList arraySelectEvents = new ArrayList();
		
		  //	類型調整
		for (int i = 0; i < arrySaveEvents.Count; i ++) { 
			BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
			if(eventData.time.IndexOf(time) == 0 && eventData.IsRequired())
			{
				//	In Priority 挑高的來優先
				if(priorityLevel <0 || priorityLevel > eventData.priority)
				{
					arraySelectEvents.Clear();
					arraySelectEvents.Add(eventData);
					priorityLevel = eventData.priority;
					priorityEvent = eventData;
				}
				else if(priorityLevel == eventData.priority)
				{
					arraySelectEvents.Add(eventData);
				}
			}
		}
		
		//	Event Root By Relation
		if(arraySelectEvents.Count == 1)
		{
			priorityEvent = (BaseEvent)arraySelectEvents[0];
		} 
		else if(arraySelectEvents.Count > 0) 
		{
			//	RandomInt--挑任意優先度的事件
			int rndNum = UnityEngine.Random.Range(1, 9999) % arraySelectEvents.Count;//	Circle
			
			// The roll from Range(1, 9999) is 1 to 9998, reduced modulo the tie count to an index.
			priorityEvent = (BaseEvent)arraySelectEvents[rndNum];
		}
		else
		{
			priorityEvent = null;
		}		
		return priorityEvent;
	}
	
	/// <summary>
	/// Every requirement must pass. Each measured value is compared with requireMin and requireMax
	/// inclusively, and the loop stops at the first failure, while an event with no requirements
	/// counts as unlocked. The bounds, and the id for the 星等 rule, go through int.Parse, so they
	/// must be integer text for the rules that read them.
	/// </summary>
	public bool IsRequired()
	{
		bool isUnLock = true;
		if(arryRequire == null)
			return isUnLock;
		
		for(int i = 0; i < arryRequire.Length; i ++)
		{
			EventRequire itemRequire = arryRequire[i];				
				
			switch(itemRequire.rule)
			{
				case "星等":
					int starCnt = BaseRecipe.GetRecipeCountByStar(int.Parse(itemRequire.id));	
					if(starCnt < int.Parse(itemRequire.requireMin) || starCnt > int.Parse(itemRequire.requireMax))
					{ 
						isUnLock = false;  
					}
					break;
					
				case "評價食譜":
					BaseRecipe itemRecipe = BaseRecipe.getRecipeByID(itemRequire.id);
					// This rule fails when the recipe is missing or still locked; otherwise its
					// praise is turned into a level by BaseRecipeLV.getPraiseLv and compared with
					// the bounds.
					if(itemRecipe != null && itemRecipe.isUnlock){	
						int praiseLv = BaseRecipeLV.getPraiseLv(itemRecipe.praise);
						if(praiseLv < int.Parse(itemRequire.requireMin) || praiseLv > int.Parse(itemRequire.requireMax))
							isUnLock = false;  
					}
					else
						isUnLock = false; 
					break;
					
				case "烘焙完成":
					int bakeCnt = Oven.getOvenStatusCount(OvenType.Reap.ToString());
					if(bakeCnt < int.Parse(itemRequire.requireMin) || bakeCnt > int.Parse(itemRequire.requireMax))
					{ 
						isUnLock = false;  
					}
					break;
					
				case "登入時間":
					//API從TIMER得到的時間
					if(Member.myMember.loginSpan < int.Parse(itemRequire.requireMin)  || Member.myMember.loginSpan > int.Parse(itemRequire.requireMax))
						isUnLock = false;  
					break;
					
				case "本機時間":
					// Uses the device clock hour, 0 to 23. Example: min 18 and max 23 pass from
					// 18:00 through 23:59.
					int nowHour = DateTime.Now.Hour; 
					if(nowHour < int.Parse(itemRequire.requireMin)  || nowHour > int.Parse(itemRequire.requireMax))
						isUnLock = false;  
					break;
					
				case "等級":
					if(Player.myPlayer.level < int.Parse(itemRequire.requireMin)  || Player.myPlayer.level > int.Parse(itemRequire.requireMax))
						isUnLock = false;  
					break;
					 
				//熟練（料理經驗）0%-100%      
				case "熟練度":
					if(Player.myPlayer.exp < int.Parse(itemRequire.requireMin)  || Player.myPlayer.exp > int.Parse(itemRequire.requireMax))
						isUnLock = false;  
					break;
				
				case "ITEM":
				case "ART":
					// The rule name itself is the storage type, so "ITEM" and "ART" each check
					// their own storage entries.
					int itemCount = Storage.GetStorageCount(itemRequire.rule, itemRequire.id);
					if(itemCount < int.Parse(itemRequire.requireMin) || itemCount > int.Parse(itemRequire.requireMax))
					{ 
						isUnLock = false;  
					}
					break;
					
				case "ACHIEVE":
					BaseAchieve achieveData = BaseAchieve.getBaseAchieveById(itemRequire.id);
					itemCount = 0;
					// A missing achievement counts as 0, which passes only when the range includes
					// 0.
					if(achieveData != null) itemCount = achieveData.rewardedLevel; 
					if(itemCount < int.Parse(itemRequire.requireMin) || itemCount > int.Parse(itemRequire.requireMax))
					{ 
						isUnLock = false;  
					}
					break;
					
				
				case "ACHIEVE_REQUIRE":
					BaseAchieve itemAchieve = BaseAchieve.getBaseAchieveById(itemRequire.id);
					itemCount = 0;
					if(itemAchieve != null)
						itemCount = itemAchieve.GetNowProgress(true);
					if(itemCount < int.Parse(itemRequire.requireMin) || itemCount > int.Parse(itemRequire.requireMax))
					{ 
						isUnLock = false;  
					}
					break;
					
				default:
					// Any other rule name is used as an id under storage type "EVENT"; for
					// example, a min of 1 needs at least one stored count under that id.
					itemCount = Storage.GetStorageCount("EVENT", itemRequire.rule);
					if(itemCount < int.Parse(itemRequire.requireMin) || itemCount > int.Parse(itemRequire.requireMax))
					{ 
						isUnLock = false;  
					}
					break;
				}
			
			if(!isUnLock)
				break;
		}
		
		return isUnLock;
	}
	
	/// <summary>
	/// Counts events of the given story and chapter, comparing chapter as exact text.
	/// </summary>
	public static int SummaryChapterEvents(string storyId, string chapter, ArrayList arrySaveEvents=null)
	{
		int chapterTotal = 0; 
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents;
		
		//計算當前章節裡，有幾個事件
		for(int i = 0; i < arrySaveEvents.Count; i ++)
		{ 
			BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
			if(eventData.storyId == storyId && eventData.chapter == chapter)
			{ 
				chapterTotal ++;
			}
		}
		
		return chapterTotal;
	}
	
	//Main story
	public static int SummaryMainEvents()
	{
		int storyTotal = 0; 
		for (int i = 0; i < arryEvents.Count; i ++) { 
			BaseEvent eventData = (BaseEvent)arryEvents [i];
			if(eventData.chapter != null && eventData.chapter.Length > 0)
			{
				storyTotal ++;
			}
		}
		
		return storyTotal;
	}

	/// <summary>
	/// Counts chapter events in arryEvents whose Storage count under their own type and id is at
	/// least one.
	/// </summary>
	public static int SummaryMainEventsFinished()
	{
		int storyTotal = 0; 
		for (int i = 0; i < arryEvents.Count; i ++) { 
			BaseEvent eventData = (BaseEvent)arryEvents [i];
			if(eventData.chapter != null && eventData.chapter.Length > 0)
			{
				if(Storage.GetStorageCount(eventData.type, eventData.id)>=1)
					storyTotal ++;
			}
		}
		
		return storyTotal;
	}
	
	public static string GetChapterName(string storyId, string chapter,ArrayList arrySaveEvents=null)
	{ 
		if(arrySaveEvents==null)
			arrySaveEvents = arryEvents;
		
		for(int i = 0; i < arrySaveEvents.Count; i ++)
		{ 
			BaseEvent eventData = (BaseEvent)arrySaveEvents [i];
			if(eventData.storyId == storyId && eventData.chapter == chapter)
			{ 
				return eventData.chapterName;
			}
		}
		
		// Returns the chapterName of the first matching event, or an empty string when none
		// matches.
		return string.Empty;
	}	
	
	public static int SummaryLoveEvents()
	{
		int loveTotal = 0; 
		for (int i = 0; i < arryEvents.Count; i ++) { 
			BaseEvent eventData = (BaseEvent)arryEvents [i];
			if(eventData.IsLoveStory())
			{
				loveTotal ++;
			}
		}
		
		return loveTotal;
	}
	
	public static int SummaryLoveEventsFinished()
	{
		int loveTotal = 0; 
		for (int i = 0; i < arryEvents.Count; i ++) { 
			BaseEvent eventData = (BaseEvent)arryEvents [i];
			if(eventData.IsLoveStory())
			{
				if(Storage.GetStorageCount(eventData.type, eventData.id)>=1)
					loveTotal ++;
			}
		}
		return loveTotal;
	}
	
	/// <summary>
	/// Checks only the first entry's storyId, relying on arryEvents holding one story at a time; a
	/// null or empty list reports false.
	/// </summary>
	public static bool isLoadedStoryEevents(string storyId)
	{
		if(arryEvents!=null && arryEvents.Count>0)
		{
			BaseEvent item = (BaseEvent)arryEvents[0];
			return item.storyId == storyId;
		}
		
		return false;
	}
}
