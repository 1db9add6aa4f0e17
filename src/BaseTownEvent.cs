/*
 * Loads two static lists of events from XML files that share one layout: town and room events, and
 * invite events. IsRequired checks each event's requirements against player level, the local hour
 * or storage counts. CheckTownEvent keeps the events at a place whose requirements pass and can
 * roll each one against its rate. It then picks at random among those with the smallest priority
 * number. CheckInviteEvent matches by role and gift. Both load methods add to their list, so
 * loading a file twice duplicates its events.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 小鎮與我的房間發生的事件,以及邀請主人會面的事件
 * place: 發生地點, 小鎮的 houseId, 我的房間的 MyRoom(客人來訪), Enter(進入房間)
 * 邀請事件以 roleId 與 gift(招待的禮物, 空白為不限) 對應
 */
public class BaseTownEvent
{
	public static ArrayList arryTownEvents;
	public static ArrayList arryInviteEvents;

	public string id;
	public string place;
	public string roleId;
	public string gift;
	public int priority;			// 優先級, 越小越優先
	public int rate;				// 隨機發生的機率 0~100
	public int eventVer;			// 版本
	public bool isSD;				// 以 SD 角色在房間內演出
	public BaseEvent.EventRequire[] arryRequire;
	public BaseParameters.ItemReward[] arryReward;
	public EventRole[] arryRoles;	// 出場的角色

	public class EventRole
	{
		public string roleId;
		public string avatar;		// SD 外觀, player 為好友
	}

	public BaseTownEvent()
	{
	}

	#region 載入

	public static void LoadXml(string filepath)
	{
		if (arryTownEvents == null)
		{
			arryTownEvents = new ArrayList();
		}
		LoadEvents(arryTownEvents, filepath);
	}

	public static void LoadInviteXml(string filepath)
	{
		if (arryInviteEvents == null)
		{
			arryInviteEvents = new ArrayList();
		}
		LoadEvents(arryInviteEvents, filepath);
	}

	private static void LoadEvents(ArrayList arrySaveEvents, string filepath)
	{
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			// The fallback asset name is the part after the last '/', so dao/BaseTownEvent gives
			// BaseTownEvent. A path without '/' is used whole, because LastIndexOf returns -1 and
			// -1 + 1 is 0.
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", filepath.Substring(filepath.LastIndexOf('/') + 1));
		}
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseTownEvents").ChildNodes;

			foreach (XmlElement xe in nodeList)
			{
				BaseTownEvent townEvent = new BaseTownEvent();
				townEvent.loadData(xe);
				arrySaveEvents.Add(townEvent);
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	private void loadData(XmlElement xe)
	{
		id = xe.GetAttribute("id");
		place = xe.GetAttribute("place");
		roleId = xe.GetAttribute("roleId");
		gift = xe.GetAttribute("gift");
		string value = xe.GetAttribute("priority");
		// Missing attributes default to priority 999, rate 100 (the event always happens) and
		// eventVer 1. A value that is present but not numeric makes int.Parse throw.
		priority = value.Length > 0 ? int.Parse(value) : 999;
		value = xe.GetAttribute("rate");
		rate = value.Length > 0 ? int.Parse(value) : 100;
		value = xe.GetAttribute("eventVer");
		eventVer = value.Length > 0 ? int.Parse(value) : 1;
		isSD = xe.GetAttribute("isSD") == "1";
		// This empty array makes IsRequired pass for an event with no Require element. arryReward
		// and arryRoles stay null when their element is absent.
		arryRequire = new BaseEvent.EventRequire[0];

		foreach (XmlElement childXE in xe.ChildNodes)
		{
			XmlNodeList childNode = childXE.ChildNodes;
			int index = 0;
			switch (childXE.Name)
			{
			case "Require":
				// Every node under Require and Roles must be an element, or the foreach cast
				// throws.
				arryRequire = new BaseEvent.EventRequire[childNode.Count];
				foreach (XmlElement item in childNode)
				{
					arryRequire[index] = new BaseEvent.EventRequire();
					arryRequire[index].loadData(item);
					index++;
				}
				break;
			case "Reward":
				arryReward = new BaseParameters.ItemReward[childNode.Count];
				BaseParameters.LoadRewardItems(arryReward, childNode);
				break;
			case "Roles":
				arryRoles = new EventRole[childNode.Count];
				foreach (XmlElement item in childNode)
				{
					arryRoles[index] = new EventRole();
					arryRoles[index].roleId = item.GetAttribute("roleId");
					arryRoles[index].avatar = item.GetAttribute("avatar");
					index++;
				}
				break;
			}
		}
	}

	#endregion

	#region 功能

	//是否達成發生條件: 等級, 本機時間, 其他為倉儲(rule=類型, id=物品)的數量
	public bool IsRequired()
	{
		for (int i = 0; i < arryRequire.Length; i++)
		{
			BaseEvent.EventRequire require = arryRequire[i];
			int value;
			switch (require.rule)
			{
			case "等級":
				value = Player.myPlayer.level;
				break;
			case "本機時間":
				value = DateTime.Now.Hour;
				break;
			default:
				value = Storage.GetStorageCount(require.rule, require.id);
				break;
			}
			// Both bounds are inclusive and are parsed on each call. A 本機時間 rule with min 18 and
			// max 21 passes from 18:00 to 21:59.
			if (value < int.Parse(require.requireMin) || value > int.Parse(require.requireMax))
			{
				return false;
			}
		}
		return true;
	}

	//找出地點將發生的事件(優先級最高者,同級隨機), isRandom 時依 rate 機率發生
	public static BaseTownEvent CheckTownEvent(string place, bool isRandom)
	{
		ArrayList arraySelectEvents = new ArrayList();
		int priorityLevel = -1;
		if (arryTownEvents != null)
		{
			for (int i = 0; i < arryTownEvents.Count; i++)
			{
				BaseTownEvent townEvent = (BaseTownEvent)arryTownEvents[i];
				if (townEvent.place != place || !townEvent.IsRequired())
					continue;
				// Range(0, 100) gives 0 to 99, so rate 30 passes 30 rolls in 100, rate 100 always
				// passes and rate 0 never does. The roll happens only after place and requirements
				// pass.
				if (isRandom && UnityEngine.Random.Range(0, 100) >= townEvent.rate)
					continue;
				// A smaller priority empties the candidate list and becomes the new level.
				// Priorities 5, 3, 3 in that order leave the two events with priority 3.
				if (priorityLevel < 0 || priorityLevel > townEvent.priority)
				{
					arraySelectEvents.Clear();
					priorityLevel = townEvent.priority;
				}
				if (priorityLevel == townEvent.priority)
				{
					arraySelectEvents.Add(townEvent);
				}
			}
		}
		if (arraySelectEvents.Count == 0)
		{
			return null;
		}
		return (BaseTownEvent)arraySelectEvents[UnityEngine.Random.Range(0, arraySelectEvents.Count)];
	}

	//招待主人禮物後的事件, 先找指定禮物的, 沒有則用不限禮物的
	public static BaseTownEvent CheckInviteEvent(string roleId, string giftId)
	{
		BaseTownEvent result = null;
		if (arryInviteEvents != null)
		{
			for (int i = 0; i < arryInviteEvents.Count; i++)
			{
				BaseTownEvent townEvent = (BaseTownEvent)arryInviteEvents[i];
				if (townEvent.roleId == roleId && townEvent.IsRequired())
				{
					if (townEvent.gift == giftId)
					{
						return townEvent;
					}
					// Without an exact gift match, the result is the first event in list order
					// with an empty gift, or null if there is none.
					if (result == null && townEvent.gift.Length == 0)
					{
						result = townEvent;
					}
				}
			}
		}
		return result;
	}

	public static BaseTownEvent GetEventById(string id)
	{
		// Town events are searched before invite events, so an id present in both returns the town
		// event.
		ArrayList[] arryLists = new ArrayList[] { arryTownEvents, arryInviteEvents };
		for (int k = 0; k < arryLists.Length; k++)
		{
			if (arryLists[k] == null)
				continue;
			for (int i = 0; i < arryLists[k].Count; i++)
			{
				BaseTownEvent townEvent = (BaseTownEvent)arryLists[k][i];
				if (townEvent.id == id)
				{
					return townEvent;
				}
			}
		}
		return null;
	}

	#endregion
}
