/*
 * Describes gift objects by their picture, scale, sound, reward range and a set of start/end
 * position pairs. LoadTownXml reads the global gifts table and collects the gifts in
 * arryTownGifts, passing each house element's houseId down to every gift it contains. BaseAI also
 * creates gifts through loadData for its story table. RandomTownGift then draws one gift from
 * those for a given house plus the shared Common entries.
 */
using UnityEngine;
using System.Xml;
using System.Collections;

public class BaseAIGift {
	public static ArrayList arryTownGifts;
	public static ArrayList arryGifts;
	public string houseId;
	public string id;
	public string pic;
	public int scale;
	public string sound;
	public int floating;
	public string giftType;
	public string giftId;
	public int min;
	public int max;
	public Vector4[] arryPos;
	
	public BaseAIGift()
	{
	}
	
	public void loadData(string houseId, XmlElement xe)
	{
		this.houseId = houseId;
		id = xe.GetAttribute("id");
		pic = xe.GetAttribute("pic");
		// scale, floating, min and max are required, because int.Parse throws on a missing
		// attribute.
		scale = int.Parse(xe.GetAttribute("scale"));
		sound = xe.GetAttribute("sound");
		floating = int.Parse(xe.GetAttribute("floating"));
		
		giftType = xe.GetAttribute("giftType");
		giftId = xe.GetAttribute("giftId");
		
		min = int.Parse(xe.GetAttribute("min"));
		max = int.Parse(xe.GetAttribute("max"));
		XmlNodeList nodeList = xe.ChildNodes;
		
		// Each child becomes a Vector4 of (startX, startY, endX, endY), parsed as whole numbers.
		arryPos = new Vector4[nodeList.Count];
		int index = 0;
		foreach (XmlElement item in nodeList)
		{
			int startX = int.Parse(item.GetAttribute("startX"));
			int startY = int.Parse(item.GetAttribute("startY"));
			int endX = int.Parse(item.GetAttribute("endX"));
			int endY = int.Parse(item.GetAttribute("endY"));
			arryPos[index] = new Vector4(startX, startY, endX, endY);
			index++;
		}
	}
	
	//載入BaseGifts.xml
	public static void LoadTownXml(string filepath)
	{
		arryTownGifts = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		
		if (textAsset == null) //本機找不到則改找Server下載的bundle
		{
			textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal","BaseGifts");
		}		

		if (textAsset != null)
		{			
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xml.SelectSingleNode("BaseGifts").ChildNodes;
			
			foreach (XmlElement xe in xmlNodeList)
			{
				string houseName = xe.GetAttribute("houseId");
				LoadXmlGift(houseName, xe.ChildNodes);
			}
			
			// Unload the resource bundle again:
			Resources.UnloadAsset(textAsset);
		}
	}
	
	static void LoadXmlGift(string houseId, XmlNodeList nodeList)
	{
		foreach (XmlElement xe in nodeList)
		{
			BaseAIGift baseAIGift = new BaseAIGift();
			baseAIGift.loadData(houseId, xe);
			arryTownGifts.Add(baseAIGift);
		}
	}
	
	//隨機出該住宅屋能出現的物件.
	public static BaseAIGift RandomTownGift(string houseId)
	{
		BaseAIGift baseAIGift = null;
		if (arryTownGifts!=null)
		{
			ArrayList arryRandom = new ArrayList();
			for (int i = 0; i < arryTownGifts.Count; i++)
			{
				BaseAIGift item = arryTownGifts[i] as BaseAIGift;
				// Gifts under the house id Common are eligible for every house.
				if (item.houseId == "Common" || item.houseId == houseId)
				{
					arryRandom.Add(item);
				}
			}
			if (arryRandom.Count > 1)
			{
				// The roll is 100 to 499 + n, reduced modulo n to an index; with 3 candidates the
				// roll 100..502 maps to 0..2. A single candidate skips the roll, and no candidate
				// returns null.
				int rnd = UnityEngine.Random.Range(100, 500+arryRandom.Count);
				rnd = rnd % arryRandom.Count;
				baseAIGift = (BaseAIGift)arryRandom[rnd];
			}
			else if (arryRandom.Count == 1)
			{
				baseAIGift = (BaseAIGift)arryRandom[0];
			}
			arryRandom.Clear();
			arryRandom = null;
		}
		return baseAIGift;
	}
}
