/*
 * Loads billboard questions from XML, each valid for an inclusive range of indexes, and picks one
 * of them at random for a given index.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Xml;

public class BaseBillboardRequire
{
	public static ArrayList arryQuestion;
	
	public string group;
	public string composition;
	public bool happy = false;
	public int minIndex;
	public int maxIndex;
	
	public string descript;
	
	public BaseBillboardRequire()
	{
	}
	
	//LoadXmlBase
	public static void LoadXml(string filepath)
	{
		arryQuestion = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		
		if (textAsset == null) //本機找不到則改找Server下載的bundle
		{
			textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal","BaseBillboardRequire");
		}
		
		if (textAsset != null)
		{
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xml.SelectSingleNode("BaseData").ChildNodes;
			
			foreach (XmlElement xe in xmlNodeList)
			{
				BaseBillboardRequire baseItem= new BaseBillboardRequire();
				baseItem.loadData(xe);
				arryQuestion.Add(baseItem);
			}
			
			// Unload the resource bundle again:
			Resources.UnloadAsset(textAsset);
		}
	}	
	
	//loadXmlData
	private void loadData(XmlElement xe)
	{
		group = xe.GetAttribute("group");
		composition = xe.GetAttribute("composition");
		// happy is true only for the exact value 1.
		if (xe.GetAttribute("happy") == "1") {
			happy = true;
		} else {
			happy = false;
		}
		minIndex = int.Parse(xe.GetAttribute("minIndex"));
		maxIndex = int.Parse(xe.GetAttribute("maxIndex"));
		// The description gets a fixed bracketed prefix, and each backslash followed by n in the
		// attribute becomes a newline.
		descript = "[493311]" + xe.GetAttribute("descript").Replace("\\n", "\n");
	}

	private static ArrayList getInfoByIndex(int index) {
		ArrayList ss = new ArrayList();
		if (arryQuestion != null) {
			foreach (BaseBillboardRequire temp in arryQuestion) {
				// Both bounds are inclusive, so minIndex 3 and maxIndex 5 match indexes 3, 4 and
				// 5. The method returns an empty list, never null.
				if (index >= temp.minIndex &&
					index <= temp.maxIndex) {
					ss.Add(temp);
				}
			}
		}
		
		return ss;
	}
	
	//取得隨機問題...
	public static BaseBillboardRequire getQuestionByIndex(int index) {
		ArrayList ss = getInfoByIndex(index);
		if (ss!=null && ss.Count > 0) {
			// Integer Range excludes its upper bound, so every matching question has an equal
			// chance; when nothing matches, the method returns null.
			int rndIndex = UnityEngine.Random.Range(0, ss.Count);
			return (BaseBillboardRequire)ss[rndIndex];
		}
		return null;
	}
}
