/*
 * Reads per-role settings from XML into a static list: comma-separated expression and motion
 * names, up to five talk lines, and the JustOK and slowly texts. GetRoleSetting returns the first
 * role whose id matches, or null.
 */
using UnityEngine;
using System.Collections;

public class BaseGameTouchRole
{
	public static ArrayList arryTouchRoles;
	public string roleId;
	public string [] arryExpressions;
	public string [] arryMotions;
	public string[] arryTalks;
	public string justOK;
	public string slowly;

	public static void LoadXml(string filePath)
	{
		arryTouchRoles = new ArrayList();
		TextAsset thetextAsset = Resources.Load(filePath) as TextAsset;
		if (thetextAsset == null)
			thetextAsset = EnjoyAsset.GetTextAsset ("Data", "DataGlobal", "BaseGameTouchRole");
		if (thetextAsset != null)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument ();
			doc.LoadXml(thetextAsset.text);
			System.Xml.XmlNodeList nodeList = doc.SelectSingleNode ("BaseGameTouchRole").ChildNodes;
			foreach (System.Xml.XmlElement xe in nodeList) {
				BaseGameTouchRole bgRole = new BaseGameTouchRole ();
				bgRole.roleId = xe.GetAttribute ("id");
				string expressions = xe.GetAttribute ("expression");
				// An absent attribute reads as an empty string, which splits into a one-element
				// array holding "" rather than a null array.
				bgRole.arryExpressions = expressions.Split (',');
				string motions = xe.GetAttribute ("motion");
				bgRole.arryMotions = motions.Split (',');

				bgRole.arryTalks = new string[5];
				int talkId = 0;
				System.Xml.XmlNodeList nodeList1 = xe.ChildNodes;
				foreach (System.Xml.XmlElement xe1 in nodeList1) {
					switch(xe1.Name){
					case "talk":
						// Only the first five talk elements are kept, and slots with no talk stay
						// null. Repeated JustOK or slowly elements overwrite earlier ones.
						if(talkId < 5)
						{
							bgRole.arryTalks[talkId] = xe1.InnerText;
							talkId ++;
						}
						break;
					case "JustOK":
						bgRole.justOK = xe1.InnerText;
						break;
					case "slowly":
						bgRole.slowly = xe1.InnerText;
						break;
					}
				}
				arryTouchRoles.Add (bgRole);
			}
			Resources.UnloadAsset (thetextAsset);
		}
	}

	public static BaseGameTouchRole GetRoleSetting(string roleId)
	{
		if(arryTouchRoles != null){
			for(int i = 0; i < arryTouchRoles.Count; i++){
				BaseGameTouchRole bgRole = (BaseGameTouchRole)arryTouchRoles[i];
				if(bgRole.roleId == roleId){
					return bgRole;
				}
			}
		}
		return null;
	}
}
