/*
 * Loads the player-info page categories from XML into the static arryInfo, keeping their file
 * order. Each category keeps its describe text and a list of BaseInfoList rows with type, info and
 * describe. The asset is taken from Resources first, then from the downloaded data bundle.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 玩家資訊頁的分類, 每類含多行 BaseInfoList
 */
public class BasePlayerInfo
{
	public static ArrayList arryInfo;

	public string describe;
	public ArrayList arryInfoList;

	public BasePlayerInfo()
	{
	}

	public static void LoadXml(string filepath)
	{
		// The list is reset before loading, so if neither source yields an asset, the result is
		// empty rather than stale.
		arryInfo = new ArrayList();

		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BasePlayerInfo");
		}
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			// Clearing the resolver stops the parser from fetching any external resources
			// referenced by the document.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BasePlayerInfo").ChildNodes;

			// Each child is cast to XmlElement, so the root must contain only element children; a
			// comment node would throw InvalidCastException.
			foreach (XmlElement xe in nodeList)
			{
				BasePlayerInfo info = new BasePlayerInfo();
				info.loadData(xe);
				arryInfo.Add(info);
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	private void loadData(XmlElement xe)
	{
		describe = xe.GetAttribute("describe");
		arryInfoList = new ArrayList();
		foreach (XmlElement child in xe.ChildNodes)
		{
			BaseInfoList infoList = new BaseInfoList();
			infoList.type = child.GetAttribute("type");
			infoList.info = child.GetAttribute("info");
			infoList.describe = child.GetAttribute("describe");
			arryInfoList.Add(infoList);
		}
	}
}
