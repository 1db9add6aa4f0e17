/*
 * Loads decoration definitions from XML once into the shared static list arryInfo, builds the
 * ordered list of page tags in arrayMenuTag, and answers lookups over them. LoadXml must run
 * before the query methods, because getInfoByTag, getInfoByGroupType and getSuitValueCnt read
 * arryInfo without a null check. Ownership comes from Storage counts under the "DECORATION" type.
 * Items whose groupType is "Default" are left out of owned-item queries and suit totals.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Xml;

/*	裝飾
	隸屬於 groupType 這個欄位, 如果開啟裝飾模式後, 所有隸屬的 pageTag 都必須在關閉裝飾後 Revert 回原位 (包括 Default) */

public class BaseDecorationItem
{
	public static OnCompleted callback;
	
	/// <summary>
	/// Filled once by LoadXml and never cleared here; being non-null is also what marks the load as
	/// done.
	/// </summary>
	public static ArrayList arryInfo;
	public static ArrayList arrayMenuTag;	//放置裝飾頁面

	public string groupType;	//類型
	public string id;	//id
	public string pageTag;	//所屬頁面
	public string describe;	//敘述

	/*  position 是擺放位置, 糧筒/摺疊桌 都是裝飾, 但都必須放置到 Counter, 擺放後他所屬的 pageTag 就會更改為 Default */
	public string position;
	public string pivot;
	public int posX;	//Orginal position
	public int posY;	//Orginal position
	//6可增加裝飾熟練度，激發套裝效果
	//7套裝連結技能
	public int suitValue;
	
	public DateTime startDate;
	public DateTime endDate;
	
	public BaseDecorationItem()
	{
	}
			
	public delegate void OnCompleted();


	/// <summary>
	/// A non-null arryInfo means an earlier call already loaded, so later calls only invoke
	/// callback and return, and the data cannot be reloaded through this method. The resource at
	/// filepath is tried first, then the packaged "BaseDecorationItem" asset. If neither is found,
	/// both lists stay empty but non-null, so no later call retries. posX, posY and value go
	/// through int.Parse, so each element needs them as integer text.
	/// </summary>
	public static void LoadXml(string filepath, OnCompleted callback = null)
	{ 
		if(arryInfo==null)
		{
			arryInfo = new ArrayList();
			arrayMenuTag = new ArrayList ();
		}
		else
		{
			if(callback!=null)
				callback();
			
			return;
		}
		
		TextAsset textAsset;
		textAsset = Resources.Load(filepath) as TextAsset;
		
		if(textAsset == null)
			textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal", "BaseDecorationItem");
		
		if(textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(textAsset.text); 
			
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseData").ChildNodes;
			ArrayList tempMenuTag = new ArrayList(); 
			foreach( XmlElement xe in nodeList )
			{						
				BaseDecorationItem optionData = new BaseDecorationItem();
				optionData.groupType = xe.GetAttribute("groupType");
				optionData.id = xe.GetAttribute("id");
				optionData.pageTag = xe.GetAttribute("pageTag");
				optionData.describe = xe.GetAttribute("describe");				

				optionData.position = xe.GetAttribute("position");
				optionData.pivot= xe.GetAttribute("pivot");				

				optionData.posX = int.Parse(xe.GetAttribute("posX"));
				optionData.posY = int.Parse(xe.GetAttribute("posY"));
				
				optionData.suitValue = int.Parse(xe.GetAttribute("value"));
				
				optionData.startDate = EnjoySystemInfo.Server2LocalTime(xe.GetAttribute("startDate"));
				optionData.endDate = EnjoySystemInfo.Server2LocalTime(xe.GetAttribute("endDate"));
				
				// Collects each distinct pageTag once, in first-seen order, before orderMenuTag
				// reorders them.
				if(tempMenuTag.IndexOf(optionData.pageTag) == -1)
					tempMenuTag.Add (optionData.pageTag);				
				arryInfo.Add(optionData);
			}
			
			orderMenuTag(tempMenuTag);			
			
			Resources.UnloadAsset(textAsset);
		}
		
		if(callback != null)
			callback();
	}
	
	//排序頁面  
	private static void  orderMenuTag(ArrayList tempMenuTag){ 		
		// The tag order comes from this fixed list, not from the XML, and tags missing from the
		// list are dropped. Example: collected tags {Tag_Light, Tag_Wall, Tag_Custom} give
		// arrayMenuTag {Tag_Wall, Tag_Light}.
		string[] orderMenu = {"Tag_Wall","Tag_Floor","Tag_Desk","Tag_Door","Tag_Window","Tag_UnderWindow","Tag_Cupboard" ,"Tag_Decoration2","Tag_Decoration","Tag_Pack","Tag_Light"};
		
		for (int i=0;i<orderMenu.Length;i++) {
			for(int j=0;j<tempMenuTag.Count;j++){
				if(orderMenu[i] == (string)tempMenuTag[j]){
					arrayMenuTag.Add(orderMenu[i]);
					break;
				}
			}
		}
	}
	
	public static BaseDecorationItem getInfoById(string itId)
	{
		if(arryInfo != null)
		{
			for(int i=0; i<arryInfo.Count; i++)
			{
				BaseDecorationItem itemInfo = (BaseDecorationItem)arryInfo[i]; 
				if(itemInfo.id == itId)
				{
					return itemInfo;
				}
			}
		}
		return null;
	}
	
	public static BaseDecorationItem getInfoByTypeAndId(string group, string itId){
		if(arryInfo != null)
		{
			for(int i=0; i<arryInfo.Count; i++)
			{
				BaseDecorationItem itemInfo = (BaseDecorationItem)arryInfo[i]; 
				if(itemInfo.groupType==group && itemInfo.id == itId)
				{
					return itemInfo;
				}
			}
		}
		return null;
	}
	
	public static BaseDecorationItem getInfoByIdWithoutGroup(string itId)
	{
		if(arryInfo != null)
		{
			for(int i=0; i<arryInfo.Count; i++)
			{
				BaseDecorationItem itemInfo = (BaseDecorationItem)arryInfo[i]; 
				if(itemInfo.id == itId)
				{
					return itemInfo;
				}
			}
		}
		return null;		
	}
	
	/// <summary>
	/// Returns the first item in load order with this groupType and position, or null when none
	/// matches.
	/// </summary>
	public static BaseDecorationItem getDefaultByPos(string group, string pos){
		if(arryInfo != null)
		{
			for(int i=0; i<arryInfo.Count; i++)
			{
				BaseDecorationItem itemInfo = (BaseDecorationItem)arryInfo[i]; 
				if(itemInfo.groupType==group && itemInfo.position==pos)
				{
					return itemInfo;
				}
			}
		}
		return null;
	}
	
	public static ArrayList getInfoByTag(string pageTag)
	{
		ArrayList infoList = new ArrayList();
		for(int i=0; i<arryInfo.Count; i++)
		{
			BaseDecorationItem itemInfo = (BaseDecorationItem)arryInfo[i]; 
			// Only items of this page that are owned (count above zero) and whose groupType is not
			// "Default" are listed.
			int decorationCnt = Storage.GetStorageCount("DECORATION", itemInfo.id);
			if(itemInfo.pageTag==pageTag && decorationCnt > 0 && itemInfo.groupType!="Default")
			{
				infoList.Add(itemInfo);
			}
		}
		
		return infoList;
	}
	
	public static ArrayList getInfoByGroupType(string groupType)
	{
		ArrayList infoList = new ArrayList();
		for(int i=0; i<arryInfo.Count; i++)
		{
			BaseDecorationItem itemInfo = (BaseDecorationItem)arryInfo[i]; 
			if(itemInfo.groupType==groupType)
			{
				infoList.Add(itemInfo);
			}
		}
		
		return infoList;
	}
	
	//		7套裝連結技能				搭配道具增加AP 1%
	public static int getSuitValueCnt(bool isLimit=false){		  
		// Sums suitValue over every owned, non-Default item; with isLimit the total is capped at
		// BaseParameters.extraSuitableAp. Example: owned values 3 and 5 with a cap of 6 give 8, or
		// 6 when isLimit is true.
		int valueCnt = 0;		 
		for(int i=0; i<arryInfo.Count; i++)
		{
			BaseDecorationItem itemInfo = (BaseDecorationItem)arryInfo[i]; 			
			int decorationCnt = Storage.GetStorageCount("DECORATION", itemInfo.id);
			if(decorationCnt > 0 && itemInfo.groupType!="Default")
			{
				valueCnt += itemInfo.suitValue;				
			}
		}
		
		if(isLimit && valueCnt>BaseParameters.extraSuitableAp)		
			valueCnt = BaseParameters.extraSuitableAp;
		
		return valueCnt;
	}
			
	/// <summary>
	/// Counts entries of arryDecorating whose itemId matches an item of groupName; the entries are
	/// read as MemberDecoration, and a repeated itemId is counted each time it appears.
	/// </summary>
	public static int SummaryDecorateByGroup(string groupName, ArrayList arryDecorating)
	{
		int compenetCnt = 0;
		if(arryDecorating != null)
		{
			//	Total Decoration
			for(int i = 0; i < arryDecorating.Count; i ++)
			{
				MemberDecoration memberDecorate = arryDecorating[i] as MemberDecoration;
				BaseDecorationItem itemData = BaseDecorationItem.getInfoByTypeAndId(groupName, memberDecorate.itemId);
				
				if(itemData != null)
					compenetCnt ++;
			}
		}
		
		return compenetCnt;
	}
}
