/*
 * Keeps every friend-list entry in the static arryFriends, one Friend per uid, with the list type
 * stored as state. Server data comes in through initFriend, which drops all entries of one type,
 * and loadFriend, which adds or overwrites an entry. loadDress and loadDeco then fill that
 * friend's dress and decoration lists. Button actions change state in place through updateFriend
 * and removeFriend, and lookups filter the list by uid or by state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 好友資料: 狀態(state) FRIEND 好友, INVITE 已邀請, PENDING 等待回覆, RECOMMEND 推薦, SEARCH 搜尋到的, REMOVE 已移除
/// </summary>
public class Friend
{
	/// <summary>
	/// Null until the first initFriend or loadFriend call.
	/// </summary>
	public static ArrayList arryFriends;

	public int uid;
	public string firstname;
	public string lastname;
	public string state;
	public DateTime loginTime;
	public string playerTitle;
	public string hello;
	public string townHello;
	public string master;
	public string shareCookie;
	public string shareCookieStory;
	public int shareCookieRest;
	public ArrayList arrayDecoItems;		// 房間的装修物品
	public ArrayList arrayDresses;			// 穿的装备

	public Friend()
	{
	}

	/// <summary>
	/// 重新載入某種好友前, 先清掉這種好友
	/// </summary>
	public static void initFriend(string type)
	{
		// A newly created list has nothing to clear, so the method returns early.
		if (arryFriends == null) {
			arryFriends = new ArrayList();
			return;
		}
		removeFriendByType(type);
	}

	/// <summary>
	/// 讀取伺服器傳回的一筆好友資料
	/// </summary>
	public static void loadFriend(JSONObject itemMapping, string type)
	{
		if (arryFriends == null) {
			arryFriends = new ArrayList();
		}
		int fUid = EnjoyJson.GetFieldInt(itemMapping, "uid");
		// Looking up by uid first means a uid already loaded under another type is moved to this
		// type rather than duplicated.
		Friend info = getFriendByID(fUid);
		if (info == null) {
			info = new Friend();
			info.uid = fUid;
			arryFriends.Add(info);
		}
		info.state = type;
		info.firstname = EnjoyJson.GetFieldString(itemMapping, "firstname");
		info.lastname = EnjoyJson.GetFieldString(itemMapping, "lastname");
		info.playerTitle = EnjoyJson.GetFieldString(itemMapping, "playerTitle");
		info.hello = EnjoyJson.GetFieldString(itemMapping, "hello");
		info.townHello = EnjoyJson.GetFieldString(itemMapping, "townHello");
		info.shareCookie = EnjoyJson.GetFieldString(itemMapping, "shareCookie");
		info.shareCookieStory = EnjoyJson.GetFieldString(itemMapping, "shareCookieStory");
		info.shareCookieRest = EnjoyJson.GetFieldInt(itemMapping, "shareCookieRest");
		string strLoginTime = EnjoyJson.GetFieldString(itemMapping, "loginTime");
		// An empty loginTime is treated as 240 hours (ten days) ago, so it shows a day count.
		if (strLoginTime == string.Empty) {
			info.loginTime = DateTime.Now - new TimeSpan(240, 0, 0);
		} else {
			info.loginTime = EnjoySystemInfo.Server2LocalTime(strLoginTime);
		}
		// 穿著由 allDress 重新載入
		info.arrayDresses = null;
	}

	/// <summary>
	/// 穿装备
	/// </summary>
	public void loadDress(string itemType, string itemId)
	{
		// Appends; loadFriend nulls this list, so each reload starts empty instead of stacking
		// dresses.
		if (this.arrayDresses == null) {
			this.arrayDresses = new ArrayList();
		}
		this.arrayDresses.Add(DressItem.loadDress(itemType, itemId));
	}

	/// <summary>
	/// 房間的装修物品
	/// </summary>
	public void loadDeco(List<JSONObject> jsonDecoArray)
	{
		// Replaced on every call; a null array leaves an empty list.
		this.arrayDecoItems = new ArrayList();
		if (jsonDecoArray != null) {
			foreach (var itemMapping in jsonDecoArray) {
				MemberDecoration item = new MemberDecoration();
				item.position = EnjoyJson.GetFieldString(itemMapping, "position");
				item.groupType = EnjoyJson.GetFieldString(itemMapping, "groupType");
				item.itemId = EnjoyJson.GetFieldString(itemMapping, "itemId");
				this.arrayDecoItems.Add(item);
			}
		}
	}

	public static Friend getFriendByID(int fUid)
	{
		if (arryFriends != null) {
			for (int i = 0; i < arryFriends.Count; i++) {
				Friend item = (Friend)arryFriends[i];
				if (item.uid == fUid) {
					return item;
				}
			}
		}
		return null;
	}

	public static ArrayList getFriendByType(string type)
	{
		// Always returns a new list, empty when nothing matches.
		ArrayList arryResult = new ArrayList();
		if (arryFriends != null) {
			for (int i = 0; i < arryFriends.Count; i++) {
				Friend item = (Friend)arryFriends[i];
				if (item.state == type) {
					arryResult.Add(item);
				}
			}
		}
		return arryResult;
	}

	public static int getFriendCntByType(string type)
	{
		return getFriendByType(type).Count;
	}

	/// <summary>
	/// 離上次登入的時間
	/// </summary>
	public static string getFriendLoginTimeByID(int fUid)
	{
		Friend item = getFriendByID(fUid);
		if (item == null) {
			return string.Empty;
		}
		TimeSpan span = DateTime.Now - item.loginTime;
		// The largest whole unit wins: 1.5 days gives 1 in the day message, 90 minutes gives 1
		// hour, and under a minute gives the online message.
		if (span.TotalDays >= 1) {
			return AllTag.MsgLoginTimeDay.Replace("%d", ((int)span.TotalDays).ToString());
		}
		if (span.TotalHours >= 1) {
			return AllTag.MsgLoginTimeHour.Replace("%d", ((int)span.TotalHours).ToString());
		}
		if (span.TotalMinutes >= 1) {
			return AllTag.MsgLoginTimeMinute.Replace("%d", ((int)span.TotalMinutes).ToString());
		}
		return AllTag.MsgLoginTimeOnline;
	}

	/// <summary>
	/// 與伺服器的 updateFriend 同步改變狀態: 接受邀請, 邀請, 刪除好友, 取消邀請
	/// </summary>
	public static void updateFriend(int fUid)
	{
		Friend item = getFriendByID(fUid);
		if (item == null) {
			return;
		}
		// States toggle: PENDING becomes FRIEND; RECOMMEND, SEARCH or REMOVE become INVITE; FRIEND
		// or INVITE become REMOVE. Any other state is left alone.
		switch (item.state) {
		case "PENDING":
			item.state = "FRIEND";
			break;
		case "RECOMMEND":
		case "SEARCH":
		case "REMOVE":
			item.state = "INVITE";
			break;
		case "FRIEND":
		case "INVITE":
			item.state = "REMOVE";
			break;
		}
	}

	/// <summary>
	/// 拒絕邀請: 留在名單裡成為已移除 (REMOVE), 呼叫者之後還會用 getFriendByID 更新按鈕
	/// </summary>
	public static void removeFriend(int fUid)
	{
		Friend item = getFriendByID(fUid);
		if (item != null) {
			item.state = "REMOVE";
		}
	}

	public static void removeFriendByType(string type)
	{
		if (arryFriends != null) {
			// Runs backward so RemoveAt does not shift entries not yet visited.
			for (int i = arryFriends.Count - 1; i >= 0; i--) {
				if (((Friend)arryFriends[i]).state == type) {
					arryFriends.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// 隨機抽一位好友來訪
	/// </summary>
	public static Friend RandomVisitor()
	{
		ArrayList arryFriend = getFriendByType("FRIEND");
		if (arryFriend.Count == 0) {
			return null;
		}
		// Random.Range with ints excludes the maximum, so every index can be chosen and none falls
		// out of range.
		return (Friend)arryFriend[UnityEngine.Random.Range(0, arryFriend.Count)];
	}
}
