/*
 * Loads bubble animation sets keyed by level. Each level element of the BaseData table becomes a
 * BaseBakeBubble whose arryBubble holds one BubbleInfo per child, with its timing, scale range and
 * position. getInfoByLV returns the set for a given level.
 */
using System.Collections;
using UnityEngine;
using System.Xml;

public class BaseBakeBubble
{
	public static ArrayList arryInfo;
	
	public ArrayList arryBubble;
	public int level;
	
	public BaseBakeBubble()
	{
	}
	
	//LoadXmlBase
	public static void LoadXml(string filepath)
	{
		arryInfo = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		
		if (textAsset == null) //本機找不到則改找Server下載的bundle
		{
			textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal","BaseBakeBubble");
		}
		
		if (textAsset != null)
		{
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xml.SelectSingleNode("BaseData").ChildNodes;
			
			foreach (XmlElement xe in xmlNodeList)
			{
				BaseBakeBubble baseBubble = new BaseBakeBubble();
				baseBubble.loadData(xe);
				arryInfo.Add(baseBubble);
			}
			
			// Unload the resource bundle again:
			Resources.UnloadAsset(textAsset);
		}
	}	
	
	
	//loadXmlData
	private void loadData(XmlElement xe)
	{
		// level is required, because int.Parse throws when it is missing.
		level = int.Parse(xe.GetAttribute("level"));
		loadXmlBubble (xe.ChildNodes);
	}
	
	private void loadXmlBubble(XmlNodeList nodeList)
	{
		// A fresh list per level, so the bubbles of one level never mix with another's.
		arryBubble = new ArrayList ();
		foreach (XmlElement item in nodeList)
		{
			BubbleInfo actor = new BubbleInfo();
			actor.loadData(item);
			arryBubble.Add(actor);                
		}
	}

	public static BaseBakeBubble getInfoByLV(int lv) {
		// Requires LoadXml to have run, since arryInfo is not null-checked; returns the first set
		// with that level, or null.
		for (int i = 0; i < arryInfo.Count; i++) {
			BaseBakeBubble lui = (BaseBakeBubble)arryInfo[i];
			if (lui.level == lv){
				return lui;
			}
		}
		return null;
	}
}

/// <summary>
/// One bubble's duration, delay, scale bounds and integer position; every attribute is required,
/// because each is parsed without a fallback.
/// </summary>
public class BubbleInfo
{
	public float duration;
	public float delay;
	public float minScal;
	public float maxScal;
	public int posX;
	public int posY;
	
	public BubbleInfo(){}
	
	//loadXmlData
	public void loadData(XmlElement xe)
	{
		duration = float.Parse(xe.GetAttribute("duration"));
		delay = float.Parse(xe.GetAttribute("delay"));
		minScal = float.Parse(xe.GetAttribute("minScal"));
		maxScal = float.Parse(xe.GetAttribute("maxScal"));
		posX = int.Parse(xe.GetAttribute("posX"));
		posY = int.Parse(xe.GetAttribute("posY"));
	}
}
