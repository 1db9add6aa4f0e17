/*
 * Reads block entries from an XML text asset into a shared static list and finds them by id.
 * LoadXml loads from Resources first, falling back to EnjoyAsset, and turns each child of the
 * BlockInfo root into an instance via loadData. Each call appends to the existing list.
 * getInfoById needs LoadXml to have run first.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
  *	Block Item 檔案內容資訊
  **/

public class BaseBlockInfo
{
	
	public static ArrayList arryInfo;
	
	public string type;	//种类|italian_pasta|tool|card1
	public string id;	// 食材id|1002000
	public string reason;	//原因
	public bool isSel;//是否被选中
	
	
	public BaseBlockInfo()
	{
	}
	
	public static void LoadXml(string filepath)
	{
		if(arryInfo == null)
			arryInfo = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		
		if(textAsset == null)
			textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal", "BaseBlockInfo");
		
		if(textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BlockInfo").ChildNodes;
			
			foreach( XmlElement xe in nodeList )
			{
				BaseBlockInfo blockInfo = new BaseBlockInfo();
				blockInfo.loadData(xe);
				arryInfo.Add(blockInfo);
				Debug.Log("封鎖資訊:" + blockInfo.type + blockInfo.id);
			}
			
			Resources.UnloadAsset(textAsset);
		}
	}
	
	private void loadData(XmlElement xe)
	{
		// Missing attributes come back as empty strings. isSel is not read from the XML.
		type = xe.GetAttribute("type");
		id = xe.GetAttribute("id");
		reason = xe.GetAttribute("reason");
	}	
	
	public static BaseBlockInfo getInfoById(string infoId)
	{
		// Linear scan that returns the first entry whose id matches, or null if none does.
		for (int i = 0; i < arryInfo.Count; i++) {
			BaseBlockInfo dataItem = (BaseBlockInfo)arryInfo [i];
			if (dataItem.id == infoId) {
				return dataItem;
			}
		}
		
		return null;
	}

}
