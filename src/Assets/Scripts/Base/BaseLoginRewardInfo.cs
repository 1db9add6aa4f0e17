/*
 * Builds the login reward table from a list of JSON objects, with one record per login day. The
 * static id, message and time window fields are shared by the whole table and are not assigned
 * here.
 */
using UnityEngine;
using System.Collections;
using System;

public class BaseLoginRewardInfo
{
	public static ArrayList arryRewardList;
	public static string id;
	public static string message;
	public static DateTime? startTime;
	public static DateTime? endTime;
	public int loginDay;
	public string rewardType;
	public string rewardId;
	public int rewardCount;

	public static void LoadXml(System.Collections.Generic.List<JSONObject> loginRewardInfo){
		arryRewardList = new ArrayList();

		// A null input leaves an empty list rather than null.
		if(loginRewardInfo != null){
			foreach(JSONObject item in loginRewardInfo){
				BaseLoginRewardInfo loginRewardList = new BaseLoginRewardInfo ();
				loginRewardList.loginDay = EnjoyJson.GetFieldInt(item,"loginDay");
				loginRewardList.rewardType = EnjoyJson.GetFieldString(item,"rewardType");
				loginRewardList.rewardId = EnjoyJson.GetFieldString(item,"rewardId");
				loginRewardList.rewardCount = EnjoyJson.GetFieldInt(item,"rewardCount");
				arryRewardList.Add (loginRewardList);
			}
		}
	}

	public static BaseLoginRewardInfo getInfoByLoginDay(int day){
		// LoadXml must have run first, because the list is not null-checked. Returns the first
		// record for the day, or null.
		for(int i = 0; i < arryRewardList.Count; i++){
			BaseLoginRewardInfo LoginRewardInfo = (BaseLoginRewardInfo)arryRewardList[i];
			if(LoginRewardInfo.loginDay == day){
				return LoginRewardInfo;
			}
		}
		return null;
	}
}
