/*
 * Holds pushed messages in a shared static list keyed by id and spaces out their update times.
 * addData creates or overwrites an entry from a ChatMsg, switches push detection on and recomputes
 * every entry's updateTime. removeData drops entries by id and switches detection off once the
 * list is empty.
 */
using UnityEngine;
using System.Collections;
using System;

public class PushInfo
{
	public static ArrayList arryInfos;

	public int id;
	public string content;
	public int frequency;
	public System.DateTime startTime;
	public System.DateTime endTime;
	public DateTime? updateTime;

	public PushInfo()
    {
	}

	void Start () {
	}

	public static void addData(ChatMsg chatMsg)
	{
		UiPushMsg.uiPushMsg.setDetect(true);

		if (arryInfos == null) {
			arryInfos = new ArrayList();
		}

		PushInfo info = getInfoByID (chatMsg.uid);
		bool isNew = false;
		if (info == null) {
			isNew = true;
			info = new PushInfo();
			info.id = chatMsg.uid;
		}

		info.content = chatMsg.msg;
		info.frequency = chatMsg.frequency;
		info.startTime = EnjoySystemInfo.Data2LocalTime (chatMsg.startTime,"yyyy-MM-dd HH:mm:ss");
		info.endTime = EnjoySystemInfo.Data2LocalTime (chatMsg.endTime,"yyyy-MM-dd HH:mm:ss");

        if (isNew)
        {
			arryInfos.Add (info);
		}	
		resetInfoIndex ();
	}


	public static void removeData(PushInfo pushInfo)
	{
		if (arryInfos != null)
		{
			for (int i = 0; i < arryInfos.Count; i++) 
			{
				PushInfo item = (PushInfo)arryInfos[i];
				if(item.id == pushInfo.id)
				{
					arryInfos.RemoveAt(i);
				}
			}
		}

		if(arryInfos == null || arryInfos.Count == 0)
		{
			UiPushMsg.uiPushMsg.setDetect(false);
		}
	}

	/// <summary>
	/// Walks the list backwards. The last entry's offset is its own frequency, and each earlier
	/// entry's offset is the previous offset minus its own frequency. E.g. frequencies 10, 20, 30
	/// give offsets 0, 10, 30, so the update times are now, now−10 and now−30 minutes.
	/// </summary>
	static void resetInfoIndex()
	{
		if(arryInfos == null) 
		{
			return ;
		}

		int alldeTime=0;
		for (int i = (arryInfos.Count - 1); i >= 0; i--) 
		{
			PushInfo item = (PushInfo)arryInfos[i];
			
			if( i == (arryInfos.Count -1)){
				alldeTime = item.frequency;
			}else{
				alldeTime -= item.frequency;
			}
			
			// TimeSpan(days, hours, minutes, seconds) makes the offset minutes; a negative offset
			// puts updateTime in the future.
			item.updateTime = DateTime.Now - new TimeSpan(0,0, alldeTime,0); 
			
		}
	}

	public static PushInfo getInfoByID(int id) 
	{
		if(arryInfos == null) return null;

		for (int i = 0; i < arryInfos.Count; i++) 
		{
			PushInfo item = (PushInfo)arryInfos[i];
			if(item.id == id)
			{
				return item;
			}
		}
		
		return null;
	}
}
