/*
 * Loads game settings from XML. The root element's attributes overwrite the static game-wide
 * values, and each child element becomes one phase record keyed by phaseId. LoadXml must run
 * before GetGameSetting can find anything. It tries Resources first and falls back to EnjoyAsset.
 */
using UnityEngine;
using System.Collections;

public class BaseGameTouch
{
	public static ArrayList arryTouchPhases;
	public int phaseId;
	public float cheekAlpha;
	public int roleSize;
	public float mistAlpha;
	public int flowerKeep;
	public int flowerCount;

	/// <summary>
	/// These defaults are used until LoadXml finds the matching root attribute. Attributes absent
	/// from the file leave the current value untouched, and unknown attribute names are ignored.
	/// </summary>
	public static int gameSeconds = 60;
	public static int likeAdd = 2;
	public static int hateAdd = -2;
	public static int normalAdd = 1;
	public static int emotionCount = 20;
	public static int flowerRate = 40;
	public static int bonusFlower = 5;

	public static void LoadXml(string filePath)
	{
		// The list is reset first, so a reload replaces all phases, and a missing file leaves the
		// list empty rather than null.
		arryTouchPhases = new ArrayList();
		TextAsset thetextAsset = Resources.Load(filePath) as TextAsset;
		if (thetextAsset == null)
			thetextAsset = EnjoyAsset.GetTextAsset ("Data", "DataGlobal", "BaseGameTouch");
		if (thetextAsset != null)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument ();
			doc.LoadXml(thetextAsset.text);
			System.Xml.XmlNode node = doc.SelectSingleNode ("BaseGameTouch");
			foreach(System.Xml.XmlAttribute en in node.Attributes){
				switch(en.Name)
				{
					case "gameSeconds":
						gameSeconds = int.Parse (en.Value);
						break;
					case "likeAdd":
						likeAdd = int.Parse (en.Value);
						break;
					case "hateAdd":
						hateAdd = int.Parse (en.Value);
						break;
					case "normalAdd":
						normalAdd = int.Parse (en.Value);
						break;
					case "emotionCount":
						emotionCount = int.Parse (en.Value);
						break;
					case "flowerRate":
						flowerRate = int.Parse (en.Value);
						break;
					case "bonusFlower":
						bonusFlower = int.Parse (en.Value);
						break;
				}
			}
			System.Xml.XmlNodeList nodeList = node.ChildNodes;
			foreach (System.Xml.XmlElement xe in nodeList) {
				BaseGameTouch bgt = new BaseGameTouch ();
				bgt.loadData (xe);
				arryTouchPhases.Add (bgt);
			}
			Resources.UnloadAsset (thetextAsset);
		}
	}

	private void loadData(System.Xml.XmlElement xe)
	{
		// Every attribute is required. A missing one makes Parse throw out of LoadXml, leaving the
		// phases read so far in the list.
		phaseId = int.Parse(xe.GetAttribute("id"));
		cheekAlpha = float.Parse(xe.GetAttribute("cheekAlpha"));
		roleSize = int.Parse(xe.GetAttribute("roleSize"));
		mistAlpha = float.Parse(xe.GetAttribute("mistAlpha"));
		flowerKeep = int.Parse(xe.GetAttribute("flowerKeep"));
		flowerCount = int.Parse(xe.GetAttribute("flowerCount"));
	}

	public static BaseGameTouch GetGameSetting(int phaseId)
	{
		if(arryTouchPhases != null){
			for(int i = 0; i < arryTouchPhases.Count; i++){
				BaseGameTouch bgRole = (BaseGameTouch)arryTouchPhases[i];
				if(bgRole.phaseId == phaseId){
					return bgRole;
				}
			}
		}
		return null;
	}
}
