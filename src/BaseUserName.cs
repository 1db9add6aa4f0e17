/*
 * Loads the pools of family names and first names from XML and draws a random pair into the static
 * familyName and firstName fields.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 新會員的隨機姓名,以及 Activities 傳回的會員姓名
 */
public class BaseUserName
{
	public static ArrayList arryFamilyNames;
	public static ArrayList arryFirstNames;

	public static bool isMember;
	public static int uid;
	public static string familyName;
	public static string firstName;

	public static void LoadXml(string filepath)
	{
		arryFamilyNames = new ArrayList();
		arryFirstNames = new ArrayList();

		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseUserName");
		}
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseUserName").ChildNodes;

			foreach (XmlElement xe in nodeList)
			{
				// Only FamilyName and FirstName elements are kept and other names are ignored.
				// Every child must still be an element, because the loop casts each node.
				switch (xe.Name)
				{
				case "FamilyName":
					arryFamilyNames.Add(xe.GetAttribute("name"));
					break;
				case "FirstName":
					arryFirstNames.Add(xe.GetAttribute("name"));
					break;
				}
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	//隨機姓與名
	public static void RandomUserName()
	{
		// Both parts are cleared first, so an empty or unloaded pool leaves that part as an empty
		// string. Each part is drawn independently.
		familyName = string.Empty;
		firstName = string.Empty;
		if (arryFamilyNames != null && arryFamilyNames.Count > 0)
		{
			familyName = (string)arryFamilyNames[UnityEngine.Random.Range(0, arryFamilyNames.Count)];
		}
		if (arryFirstNames != null && arryFirstNames.Count > 0)
		{
			firstName = (string)arryFirstNames[UnityEngine.Random.Range(0, arryFirstNames.Count)];
		}
	}
}
