/*
 * Loads role animation records from an XML text asset into one shared static list, then finds
 * records by their id and type. LoadXml parses only on its first call but runs the callback on
 * every call, and GetAnim returns null until LoadXml has run.
 */
using System.Xml;
using System.Collections;
using UnityEngine;

public class BaseRoleAnim
{
	public delegate void OnCompleted();
	public static OnCompleted callback;
	public static ArrayList arryAnim;

	public string id;
	public string type;
	public string picMain;
	public string picMsg;
	public string picBg1;
	public string picBg2;
	public string picBg3;

	public static void LoadXml(string filepath, OnCompleted callback)
	{
		// The list is created before parsing, so later calls skip loading even when no asset was
		// found.
		if (arryAnim == null)
		{
			arryAnim = new ArrayList();
			TextAsset textAsset = Resources.Load(filepath) as TextAsset;
			if (textAsset == null)
			{
				// Falls back to a bundled asset when Resources has nothing at filepath.
				textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseRoleAnim");
			}
			if (textAsset != null)
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.LoadXml(textAsset.text);
				XmlNodeList childNodes = xmlDocument.SelectSingleNode("BaseRoleAnim").ChildNodes;
				foreach (XmlElement xe in childNodes)
				{
					BaseRoleAnim baseRoleAnim = new BaseRoleAnim();
					baseRoleAnim.loadData(xe);
					arryAnim.Add(baseRoleAnim);
				}
				Resources.UnloadAsset(textAsset);
			}
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void loadData(XmlElement xe)
	{
		// GetAttribute yields an empty string for a missing attribute.
		this.id = xe.GetAttribute("id");
		this.type = xe.GetAttribute("type");
		this.picMain = xe.GetAttribute("picMain");
		this.picMsg = xe.GetAttribute("picMsg");
		this.picBg1 = xe.GetAttribute("picBg1");
		this.picBg2 = xe.GetAttribute("picBg2");
		this.picBg3 = xe.GetAttribute("picBg3");
	}

	public static BaseRoleAnim GetAnim(string id, string type)
	{
		if (arryAnim != null)
		{
			foreach (BaseRoleAnim baseRoleAnim in arryAnim)
			{
				// When records share an id and type, the first in file order wins.
				if (baseRoleAnim.id == id && baseRoleAnim.type == type)
				{
					return baseRoleAnim;
				}
			}
		}
		return null;
	}
}
