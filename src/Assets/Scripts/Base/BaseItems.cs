/*
 * Loads item definitions for one story. Only the children of root entries whose id equals storyId
 * become items in the static list. GetItemById searches that list by id alone and ignores type.
 */
using UnityEngine;
using System.Collections;

public class BaseItems
{
	public static ArrayList arryItems;
	public string type;
	public string id;
	public string name;

	public static void LoadXml(string storyId,string filepath){
		arryItems = new ArrayList ();
		TextAsset thetextAsset = Resources.Load(filepath) as TextAsset;
		if (thetextAsset == null)
			thetextAsset = EnjoyAsset.GetTextAsset ("Data", "Data" + storyId, "BaseItems");
		if (thetextAsset != null) {
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument ();
			doc.LoadXml (thetextAsset.text);
			System.Xml.XmlNodeList nodeList = doc.SelectSingleNode ("BaseItems").ChildNodes;
			foreach (System.Xml.XmlElement xe in nodeList) {
				if (storyId == xe.GetAttribute ("id")) {
					loadXmlItem (xe.ChildNodes);
				}
			}
			Resources.UnloadAsset (thetextAsset);
		}
	}

	/// <summary>
	/// Appends to arryItems without creating it, so LoadXml must have run first. When several story
	/// entries match, all of their items are added.
	/// </summary>
	public static void loadXmlItem(System.Xml.XmlNodeList nodeList){
		foreach (System.Xml.XmlElement itemXE in nodeList) {
			BaseItems item = new BaseItems ();
			item.loadData (itemXE);
			arryItems.Add (item);
		}
	}

	private void loadData(System.Xml.XmlElement xe)
	{
		type = xe.GetAttribute ("type");
		id = xe.GetAttribute("id");
		name = xe.GetAttribute ("name");
	}

	public static BaseItems GetItemById(string itemId)
	{
		if(arryItems != null)
		{
			for(int i=0;i<arryItems.Count;i++)
			{
				BaseItems item = (BaseItems)arryItems[i];
				if(item.id == itemId)
				{
					return item;
				}
			}
		}

		return null;
	}
}
