/*
 * Loads player titles from XML into a static list in file order and resolves title names by id
 * with a linear search. The first entry acts as the fallback title when the caller asks for one.
 * BaseParameters uses this lookup to name TITLE rewards.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 玩家稱號, 第一筆為預設稱號(Newbe)
 */
public class BasePlayerTitle
{
	public static ArrayList arryPlayerTitles;

	public string id;
	public string name;

	public BasePlayerTitle()
	{
	}

	public static void LoadXml(string filepath)
	{
		// Reset before loading, so a missing asset leaves an empty list and every lookup returns
		// null.
		arryPlayerTitles = new ArrayList();

		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BasePlayerTitles");
		}
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BasePlayerTitles").ChildNodes;

			foreach (XmlElement xe in nodeList)
			{
				BasePlayerTitle title = new BasePlayerTitle();
				title.id = xe.GetAttribute("id");
				title.name = xe.GetAttribute("name");
				arryPlayerTitles.Add(title);
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	//取得稱號名稱, 找不到時 isDefault 則傳回預設稱號, 否則傳回 null
	public static string GetPlayerTitleById(string id, bool isDefault = false)
	{
		if (arryPlayerTitles != null)
		{
			for (int i = 0; i < arryPlayerTitles.Count; i++)
			{
				BasePlayerTitle title = (BasePlayerTitle)arryPlayerTitles[i];
				if (title.id == id)
				{
					return title.name;
				}
			}
			// The fallback applies only when the list was loaded and is not empty; otherwise null
			// is returned even with isDefault set.
			if (isDefault && arryPlayerTitles.Count > 0)
			{
				return ((BasePlayerTitle)arryPlayerTitles[0]).name;
			}
		}
		return null;
	}
}
