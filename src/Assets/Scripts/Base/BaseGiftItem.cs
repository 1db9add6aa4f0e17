/*
 * Loads gift entries from XML into the static arryItem and records each distinct pageTag, in
 * first-seen order, in arrayMenuTag. Lookups then filter that list by page, role, time window or
 * id. isFavorit checks a favorite list gated by an "INVITE" storage count. LoadXml must run before
 * getInfoByTag or getInfoById, since arryItem is null until then.
 */
using UnityEngine;
using System.Collections;
using System;

public class BaseGiftItem
{
	public static ArrayList arryItem;
	public static ArrayList arrayMenuTag;

	public string id;
	public string pageTag;
	public int serial;
	public string name;
	public string coinType;
	public string picture;
	public string unlockTip;
	public string unlockType;
	public string unlockId;
	public int unlockValue;
	public string roleType;
	public string [] arryfavoriteIds;
	public DateTime stTime;
	public DateTime endTime;

	/// <summary>
	/// Each call replaces both lists. Resources is tried first and EnjoyAsset is the fallback; if
	/// neither yields an asset, the lists stay empty. Every child element of BaseData becomes one
	/// entry.
	/// </summary>
	public static void LoadXml(string filepath)
	{
		arryItem = new ArrayList();
		arrayMenuTag = new ArrayList();
		TextAsset thetextAsset = Resources.Load(filepath) as TextAsset;
		if (thetextAsset == null)
			thetextAsset = EnjoyAsset.GetTextAsset ("Data", "DataGlobal", "BaseGiftItem");
		if (thetextAsset != null)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument ();
			doc.LoadXml(thetextAsset.text);
			System.Xml.XmlNodeList nodeList = doc.SelectSingleNode ("BaseData").ChildNodes;
			foreach (System.Xml.XmlElement xe in nodeList) {
				BaseGiftItem bgItem = new BaseGiftItem ();
				bgItem.loadData (xe);
				arryItem.Add (bgItem);
			}
			Resources.UnloadAsset (thetextAsset);
		}
	}

	/// <summary>
	/// int.Parse throws if "serial" or "unlockValue" is missing or not numeric. An empty "favorite"
	/// splits into one empty string, and an empty stTime or endTime falls back to a fixed default.
	/// </summary>
	private void loadData(System.Xml.XmlElement xe)
	{
		id = xe.GetAttribute("id");
		pageTag = xe.GetAttribute ("pageTag");
		serial = int.Parse(xe.GetAttribute("serial"));
		name = xe.GetAttribute ("name");
		coinType = xe.GetAttribute ("coinType");
		unlockTip = xe.GetAttribute ("unlockTip");
		unlockType = xe.GetAttribute ("unlockType");
		unlockId = xe.GetAttribute ("unlockID");
		unlockValue = int.Parse(xe.GetAttribute("unlockValue"));
		picture = xe.GetAttribute ("picture");
		roleType = xe.GetAttribute ("roleType");
		string tempstring = xe.GetAttribute ("favorite");
		arryfavoriteIds = tempstring.Split(',');
		string temptime = xe.GetAttribute ("stTime");
		if(temptime == string.Empty){
			stTime = DateTime.ParseExact("2016/03/01 09:00:00","yyyy/MM/dd hh:mm:ss",null);
		}else{
			stTime = DateTime.ParseExact(temptime,"yyyy/MM/dd HH:mm:ss",null);
		}
		temptime = xe.GetAttribute ("endTime");
		if(temptime == string.Empty){
			endTime = DateTime.ParseExact("2030/10/30 09:00:00","yyyy/MM/dd hh:mm:ss",null);
		}else{
			endTime = DateTime.ParseExact(temptime,"yyyy/MM/dd HH:mm:ss",null);
		}

		// IndexOf keeps the tags unique.
		if (arrayMenuTag.IndexOf (pageTag) == -1) {
			arrayMenuTag.Add (pageTag);
		}
	}

	/// <summary>
	/// An entry is kept when its pageTag matches and its roleType equals roleId, is empty, or is
	/// "Master" with roleId one of the four listed roles. It must also be within stTime..endTime
	/// inclusive, by server time, or have a positive "MASTERGIFT" count, which keeps it after the
	/// window ends.
	/// </summary>
	public static ArrayList getInfoByTag(string pageTag,string roleId){

		ArrayList mRoleList = new ArrayList();
		mRoleList.Add("Role01");
		mRoleList.Add("Role02");
		mRoleList.Add("Role03");
		mRoleList.Add("Role04");
		ArrayList roleAll = mRoleList;
		DateTime now = EnjoySystemInfo.ServerTimeNow();
		ArrayList arry = new ArrayList();
		for(int i = 0; i < arryItem.Count; i++){
			BaseGiftItem bgItem = (BaseGiftItem)arryItem[i];
			int giftCheck = Storage.GetStorageCount("MASTERGIFT",bgItem.id);
			if(bgItem.pageTag == pageTag){
				if(bgItem.roleType == roleId || bgItem.roleType == string.Empty || (bgItem.roleType == "Master" && roleAll.IndexOf(roleId) != -1)){
					if((now >= bgItem.stTime && now <= bgItem.endTime) || giftCheck > 0 ){
						arry.Add (bgItem);
					}
				}
			}
		}
		return arry;
	}

	public static BaseGiftItem getInfoById(string itId){
		for(int i = 0; i < arryItem.Count; i++){
			BaseGiftItem bgItem = (BaseGiftItem)arryItem[i];
			if(bgItem.id == itId){
				return bgItem;
			}
		}
		return null;
	}

	/// <summary>
	/// Each of the four roles maps to its own "INVITE" key built from the entry id. Any other tarId
	/// leaves the key empty. The result is true only when that count is nonzero and tarId is among
	/// the favorite ids.
	/// </summary>
	public static bool isFavorit(BaseGiftItem itInfo,string tarId){
		bool rt = false;
		if(itInfo.arryfavoriteIds == null){
			return rt;
		}
		string mastName = string.Empty;
		switch(tarId){
		case "Role01":
			mastName = "Master1_"+itInfo.id;
			break;
		case "Role02":
			mastName = "Master2_"+itInfo.id;
			break;
		case "Role03":
			mastName = "Master3_"+itInfo.id;
			break;
		case "Role04":
			mastName = "Master4_"+itInfo.id;
			break;
		}
		int cnt = Storage.GetStorageCount("INVITE",mastName);
		if(cnt == 0){
			return rt;
		}
		for(int i = 0; i < itInfo.arryfavoriteIds.Length; i ++){
			string fId = itInfo.arryfavoriteIds[i];
			if(fId == tarId){
				return true;
			}
		}
		return rt;
	}

}
