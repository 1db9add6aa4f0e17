/*
 * Holds achievement definitions, each with an ordered list of levels that carry a required value
 * and a reward, plus the player's claimed level count and progress. LoadXml rebuilds arryAchieve
 * and recounts starsMax, the total number of levels across all achievements. GetNowProgress
 * refreshes progress from player, friend, member or storage data, depending on requireType. The
 * summary methods and BaseAchieveSort build on it and on rewardedLevel, which doubles as the index
 * of the next level to claim.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class BaseAchieve {
	public class AchieveLevel {
		public int level;
		public int requireValue;
		public string rewardType;
		public string rewardId;
		public int rewardCount;
	}
	
	public static ArrayList arryAchieve;
	/// <summary>
	/// Incremented by loadData, so it equals the table's level total only when LoadXml has reset it
	/// first.
	/// </summary>
	public static int starsMax = 0;
	public string id;
	public string name;
	public string descript;
	public string requireType;
	public string requireId;
	public int rewardedLevel; //已經領獎的等級數
	public int progress; //目前完成進度
	public int orderIndex;
	public AchieveLevel[] arryLevels;
	
	public BaseAchieve() {
	}
	
	//載入BaseAchieve.xml
	public static void LoadXml(string filepath) {
		starsMax = 0;
		arryAchieve = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		
		if (textAsset == null) //本機找不到則改找Server下載的bundle
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseAchieve");
		}		
		
		if (textAsset != null) {
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xml.SelectSingleNode("BaseAchieve").ChildNodes;
			
			foreach (XmlElement xe in xmlNodeList) {
				BaseAchieve baseAchieve = new BaseAchieve();
				baseAchieve.loadData(xe);
				arryAchieve.Add (baseAchieve);
			}
			
			// Unload the resource bundle again:
			Resources.UnloadAsset(textAsset);
		}
	}
	
	public void loadData(XmlElement xe) {
		id = xe.GetAttribute("id");
		name = xe.GetAttribute("name");
		descript = xe.GetAttribute("descript");
		requireType = xe.GetAttribute("requireType");
		requireId = xe.GetAttribute("requireId");
		rewardedLevel = 0;
		progress = 0;
		orderIndex = int.Parse(xe.GetAttribute("orderIndex"));
		XmlNodeList nodeList = xe.ChildNodes;
		arryLevels = new AchieveLevel[nodeList.Count];
		starsMax += nodeList.Count;
		int index;
		index = 0;
		foreach (XmlElement subItem in nodeList) {
			arryLevels[index] = new AchieveLevel();
			arryLevels[index].level = int.Parse(subItem.GetAttribute("id"));
			arryLevels[index].requireValue = int.Parse(subItem.GetAttribute("requireValue"));
			arryLevels[index].rewardType = subItem.GetAttribute("rewardType");
			arryLevels[index].rewardId = subItem.GetAttribute("rewardId");
			arryLevels[index].rewardCount = int.Parse(subItem.GetAttribute("rewardCount"));
			index ++;
		}
	}
	
	//是不是所有獎勵已經領完
	public bool IsAllRewarded() {
		// An achievement with no levels counts as fully rewarded as well, since 0 >= 0.
		if (rewardedLevel >= arryLevels.Length) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Returns 0 once all levels are claimed, which BaseAchieveSort treats as finished; otherwise
	/// it returns the next level's requireValue.
	/// </summary>
	public int GetNowRequire() {
		if (IsAllRewarded()) {
			return 0;
		}
		return arryLevels[rewardedLevel].requireValue;
	}
	
    //取得進度
    //如果已經全部領獎.進度最高就是[.無法在累計增加]
	public int GetNowProgress(bool isEventCheck = false) {
		//事件跳出計算進度，不跳出成就....
		if (!isEventCheck && IsAllRewarded()) {
			Debug.Log("已達最高級=" + arryLevels[arryLevels.Length - 1].requireValue);
			return arryLevels[arryLevels.Length - 1].requireValue;
		}

		// VAR and 數值 read a live value chosen by requireId and leave progress unchanged for other
		// ids; ACHIEVE keeps the value accumulated by AddAchieveProgress; any other type counts
		// the matching storage items.
		switch (requireType)
		{
		case "VAR":
		case "數值":
			switch (requireId) {
			case "Coin":
				progress = Player.myPlayer.gameCoin;
				break;
			case "Gem":
				progress = Player.myPlayer.enjoyCoin;
				break;
			case "招待碼":
				progress = Player.myPlayer.inviteNum;
				break;
			case "朋友數": {
				ArrayList subArry = Friend.getFriendByType("FRIEND");
	            if (subArry != null) {
	                progress = Friend.getFriendByType("FRIEND").Count;
	            } else {
	                progress = 0;
	            }
				break;
			}
			case "連續登入":
				progress = Member.myMember.loginChain;
				break;
			}
			break;
		case "ACHIEVE":
			break;
		default:				//其他則去身上檢查
			progress = Storage.GetStorageCount(requireType, requireId);
            break;
		}

		//事件跳出計算進度，不跳出成就....
		if (!isEventCheck && progress > arryLevels[rewardedLevel].requireValue) {
			return arryLevels[rewardedLevel].requireValue;
		}
		return progress;
	}
	
	public static BaseAchieve getBaseAchieveById(string achieveId) {
		if (arryAchieve != null) {
			for (int i = 0; i < arryAchieve.Count; i++) {
				BaseAchieve baseAchieve = arryAchieve[i] as BaseAchieve;
				if (baseAchieve.id == achieveId) {
					return baseAchieve;
				}
			}
		}
		return null;
	}
	
	//更新成就完成度
	public static void AddAchieveProgress(string achieveId, int addValue) {
		BaseAchieve baseAchieve = getBaseAchieveById(achieveId);
		if (baseAchieve != null) {
			// Progress added here is kept only for types that GetNowProgress does not overwrite,
			// such as ACHIEVE.
			baseAchieve.progress += addValue;
			Debug.Log ("增加成就完成度..." + baseAchieve.id + "," + baseAchieve.progress);
		}
	}
	
	//統計Stars總數.
	public static int SummaryStarsNum() {
		// Sums the claimed levels, which can be set against starsMax as an earned-out-of-total
		// count.
		int count = 0;
		if (arryAchieve != null) {
			for (int i = 0; i < arryAchieve.Count; i++)
			{
				BaseAchieve item = arryAchieve[i] as BaseAchieve;
				count += item.rewardedLevel;
			}
		}
		return count;
	}
	
	//統計未領獎的數量.
	public static int SummaryRewardfulNum() {
		int count=0;
		if (arryAchieve != null) {
			for (int i = 0; i < arryAchieve.Count; i++) {
				BaseAchieve item = arryAchieve[i] as BaseAchieve;
				//找出第一個還沒領獎的
				if (item.IsAllRewarded()) {
					continue;
				}
				//如果進度大於等於目前的級數才算可領獎
				if (item.GetNowProgress() >= item.arryLevels[item.rewardedLevel].requireValue) {
					count ++;
				}
			}
		}
		return count;
	}
}

/// <summary>
/// Puts unfinished achievements first, ordered by completion percentage from high to low and then
/// by orderIndex; fully claimed ones go last in orderIndex order. For example, 30 of 40 (75%) sorts
/// before 50 of 100 (50%).
/// </summary>
public class BaseAchieveSort : IComparer
{
    public int Compare(object objX, object objY)
    {
        BaseAchieve itemX = (BaseAchieve)objX;
        BaseAchieve itemY = (BaseAchieve)objY;

		int itemXRequire = itemX.GetNowRequire();
		int itemYRequire = itemY.GetNowRequire();
		if (itemXRequire <= 0 && itemYRequire <= 0)
		{
			if (itemX.orderIndex < itemY.orderIndex)
			{
	            return -1;				
			}
			if (itemX.orderIndex > itemY.orderIndex)
			{
	            return 1;				
			}
		}
		else if (itemXRequire <= 0)
        {
            return 1;
        }
        else if (itemYRequire <= 0)
        {
            return -1;
        }
		else
		{
			// Each comparison calls GetNowProgress, which also refreshes the stored progress of
			// both items.
			float itemXPercent = itemX.GetNowProgress() * 100f / itemXRequire;
			float itemYPercent = itemY.GetNowProgress() * 100f / itemYRequire;

	        //從大排到小
	        if (itemXPercent > itemYPercent)
	        {
	            return -1;
	        }
	        if (itemXPercent < itemYPercent)
	        {
	            return 1;
	        }
			if (itemX.orderIndex < itemY.orderIndex)
			{
	            return -1;				
			}
			if (itemX.orderIndex > itemY.orderIndex)
			{
	            return 1;				
			}
		}
        // Equal percentage and orderIndex, or two finished items with equal orderIndex, compare as
        // equal.
        return 0;
    }
}
