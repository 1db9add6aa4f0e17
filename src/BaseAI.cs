/*
 * Loads AI behaviour tables from XML text assets into two static lists, one for town roles and one
 * for a story's masters, and looks entries up by role id. LoadTownXml and LoadXml each reset their
 * list and read the asset from Resources or the downloaded bundle. They keep only the top-level
 * children whose id matches ("Town" or the story id) and pass those children to a loader that
 * builds one BaseAI per element. LoadData fills a BaseAI from a master element. It turns a gift
 * element into a BaseAIGift appended to BaseAIGift.arryGifts, which LoadXml resets together with
 * the master list.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class BaseAI
{
	//定義:
	public class MasterAI
	{
		public string id;
		public int rate;
		public string motion;
		public int keepMin;
		public int keepMax;
	}
	
	public static ArrayList arryTownAI;
	public static ArrayList arryMasterAI;
	public string master;
	public MasterAI[] masterAI;
	/// <summary>
	/// Sum of all masterAI rates, recomputed by LoadData; rates 30, 50 and 20 give 100, and a
	/// missing rate adds 0.
	/// </summary>
	public int totalRate;
	public float startX;
	public float startY;
	
	/// <summary>
	/// Linear search that returns the first entry whose master equals roleId, or null when nothing
	/// is loaded or nothing matches.
	/// </summary>
	public static BaseAI GetMasterAI(string roleId)
	{
		if (arryMasterAI != null)
		{
			for (int i = 0; i < arryMasterAI.Count; i++)
			{
				BaseAI ai = (BaseAI)arryMasterAI[i];
				if (ai.master == roleId)
				{
					return ai;
				}
			}
		}
		return null;
	}
	
	public static BaseAI GetTownAI(string roleId)
	{
		if (arryTownAI != null)
		{
			for (int i = 0; i < arryTownAI.Count; i++)
			{
				BaseAI ai = (BaseAI)arryTownAI[i];
				if (ai.master == roleId)
				{
					return ai;
				}
			}
		}
		return null;
	}
	
	public static void LoadTownXml(string filepath)
	{
		// The list is replaced before loading, so a missing asset leaves it empty rather than
		// keeping an older table.
		arryTownAI = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		
		if (textAsset == null) //本機找不到則改找Server下載的bundle
		{
			textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal","BaseTownAI");
		}		
		
		if (textAsset != null)
		{			
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xml.SelectSingleNode("BaseAI").ChildNodes;
			
			foreach (XmlElement xe in xmlNodeList)
			{
				// Only top-level elements with id Town are read; the others are skipped.
				if ("Town" == xe.GetAttribute("id"))
				{					
					LoadXmlTown(xe.ChildNodes);
				}
			}
			// Unload the resource bundle again:
			Resources.UnloadAsset(textAsset);
		}
	}
	
	//載入BaseAI.xml
	public static void LoadXml(string storyId, string filepath)
	{
		arryMasterAI = new ArrayList();
		// Gift elements inside the story section are added to this list by LoadData, so the gift
		// list is reset together with the master list.
		BaseAIGift.arryGifts = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		
		if (textAsset == null) //本機找不到則改找Server下載的bundle
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "Data" + storyId, "BaseAI");
		}		
		
		if (textAsset != null)
		{			
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xml.SelectSingleNode("BaseAI").ChildNodes;
			
			foreach (XmlElement xe in xmlNodeList)
			{
				if (storyId == xe.GetAttribute("id"))
				{					
					LoadXmlMatser(xe.ChildNodes);
				}
			}
			// Unload the resource bundle again:
			Resources.UnloadAsset(textAsset);			
		}
	}
	
	public static void LoadXmlTown(XmlNodeList nodeList)
	{
		foreach (XmlElement xe in nodeList)
		{
			// Every child element becomes an entry, including gift elements whose BaseAI fields
			// stay at their defaults; LoadXmlMatser works the same way.
			BaseAI baseAI = new BaseAI();
			baseAI.LoadData(xe);
			arryTownAI.Add(baseAI);
		}
	}
	
	public static void LoadXmlMatser(XmlNodeList nodeList)
	{
		foreach (XmlElement xe in nodeList)
		{
			BaseAI baseAI = new BaseAI();
			baseAI.LoadData(xe);
			arryMasterAI.Add(baseAI);
		}
	}
	
	private void LoadData(XmlElement xe)
	{
		switch(xe.Name)
		{
		case "master":
			master = xe.GetAttribute("id");
			totalRate = 0;
			// float.Parse throws when x or y is missing, so every master element needs both
			// attributes.
			startX = float.Parse(xe.GetAttribute("x"));
			startY = float.Parse(xe.GetAttribute("y"));
			XmlNodeList nodeList = xe.ChildNodes;
			// Sized from the ChildNodes count; each child must be an element, since the foreach
			// casts every node to XmlElement.
			masterAI = new MasterAI[nodeList.Count];
			int index = 0;
			foreach(XmlElement subXE in nodeList)
			{
				masterAI[index] = new MasterAI();
				masterAI[index].id = subXE.GetAttribute("id");
				string str = subXE.GetAttribute("rate");
				if (str != null && str.Length > 0)
				{
					masterAI[index].rate = int.Parse(str);
				}
				else
				{
					masterAI[index].rate = 0;
				}
				masterAI[index].motion = subXE.GetAttribute("motion");
				str = subXE.GetAttribute("keepMin");
				if (str != null && str.Length > 0)
				{
					masterAI[index].keepMin = int.Parse(str);
				}
				else
				{
					masterAI[index].keepMin = 0;
				}
				str = subXE.GetAttribute("keepMax");
				if (str != null && str.Length > 0)
				{
					masterAI[index].keepMax = int.Parse(str);
				}
				else
				{
					masterAI[index].keepMax = 0;
				}
				totalRate = totalRate + masterAI[index].rate;
				index++;
			}
			break;
		case "gift":
			BaseAIGift gift = new BaseAIGift();
			// Gifts from this table get an empty houseId, unlike town gifts, which carry their
			// house attribute.
			gift.loadData(string.Empty, xe);
			BaseAIGift.arryGifts.Add(gift);
			break;
		}
	}	
}
