/*
 * Builds announcements from JSON objects into the static arryAnnounce list and finds the first one
 * the player has not yet been logged as seeing.
 */
using UnityEngine;
using System.Collections;
using System;

public class BaseAnnounce {
	public static bool isPopedAnnounce=false;
	
	public static ArrayList arryAnnounce;
	
	public bool isMore = false;	//是否需要概覽顯示,第一次顯示都不用.但每次啟動就是第一次啟動.
	
	public string id;
	public string subject;
	public int version;
	public string message;
	public string stTime;
	public string detailInfo;
	public string demoPath;
	
	public BaseAnnounce() {
	}
	
	/// <summary>
	/// Appends one announcement and creates the list on first use; nothing clears it here, so
	/// repeated loads accumulate entries. Escaped slashes become plain slashes, and the
	/// two-backslash n sequences become newlines.
	/// </summary>
	public static void loadData(JSONObject itemObj) {
		if (arryAnnounce == null) {
			arryAnnounce = new ArrayList();
		} 
		
		BaseAnnounce ba = new BaseAnnounce ();
		ba.id = EnjoyJson.GetFieldString(itemObj, "id");
		ba.version = EnjoyJson.GetFieldInt(itemObj, "version");
		ba.subject = EnjoyJson.GetFieldString(itemObj, "subject");
		ba.subject = ba.subject.Replace("\\/", "/");
		ba.message = EnjoyJson.GetFieldString(itemObj, "message");
		ba.message = ba.message.Replace("\\/", "/");
		// Only the exact string 1 sets isMore.
		if(EnjoyJson.GetFieldString(itemObj, "isMore") == "1"){
			ba.isMore = true;
		}else{
			ba.isMore = false;
		}
		ba.message = ba.message.Replace("\\\\n", "\n");
		string st = EnjoyJson.GetFieldString(itemObj, "stTime");
		// stTime needs at least eight characters, read as year, month and day digits, so YYYYMMDD
		// becomes YYYY/MM/DD; a shorter value throws.
		ba.stTime = st.Substring(0, 4) + "/" + st.Substring(4, 2) + "/" + st.Substring(6, 2);
		
		//詳細內容,有時還有影片...
		ba.detailInfo = EnjoyJson.GetFieldString(itemObj, "detailInfo");
		ba.detailInfo = ba.detailInfo.Replace("\\\\n", "\n");
		ba.detailInfo = ba.detailInfo.Replace("\\/", "/");
		ba.demoPath = EnjoyJson.GetFieldString(itemObj, "detailDemoPath");
		ba.demoPath = ba.demoPath.Replace("\\/", "/");
		
		arryAnnounce.Add(ba);
	}
	
	public static BaseAnnounce getAnnounceById(string announceId) {
		// Expects loadData to have run at least once, because the list is not null-checked.
		for (int i = 0; i < arryAnnounce.Count; i++) {
			BaseAnnounce element = (BaseAnnounce)arryAnnounce[i];
			if (element.id == announceId) {
				return element;
			}
		}
		return null;
	}
	
	public static BaseAnnounce getAnnounceByVersion() {
		// The adLogs preference holds comma-separated keys made of an id followed by a version; id
		// A at version 3 gives the key A3.
		string strLog = PlayerPrefs.GetString("adLogs");
		string[] arrLog = strLog.Split(',');
		
		for (int i = 0; i < arryAnnounce.Count; i++) {
			BaseAnnounce element = (BaseAnnounce)arryAnnounce[i];
			// Announcements with version 0 or below are never returned; the first one whose key is
			// absent from the log is returned.
			if (element.version > 0) {
				bool isSame=false;
				for (int j = 0; j < arrLog.Length; j++) {
					strLog = element.id + element.version;
					if (strLog == arrLog[j]) {
						isSame=true;
						break;
					}
				}
				if (!isSame) {
					return element;
				}
			}	
		}
		return null;
	}
}
