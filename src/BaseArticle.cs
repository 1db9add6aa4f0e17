/*
 * Loads article definitions (type, id, name, usage time, picture, description) from XML into
 * arryArticles and finds them by id.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class BaseArticle {
	public static ArrayList arryArticles;
	
	public string type;
	public string id;
	public string name;
	public string userTime;
	public string picture;
	public string descript;
	
	public BaseArticle()
	{
	}
	
	//載入BaseArticles.xml
	public static void LoadXml(string filepath) {
		arryArticles = new ArrayList();
		
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		// The language choice applies only to the bundle fallback: the Japanese table is used when
		// Global.Language is Japanese, and the default table otherwise.
		if (textAsset == null){
			if (Global.Language == SystemLanguage.Japanese) {
				textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseArticles_jp");
			}else{
				textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseArticles");
			}
		}		
		
		if (textAsset != null) {
			XmlDocument xml = new XmlDocument();
			xml.LoadXml(textAsset.text);
			XmlNodeList xmlNodeList = xml.SelectSingleNode("BaseArticles").ChildNodes;
			
			foreach (XmlElement xe in xmlNodeList)
			{
				BaseArticle baseData = new BaseArticle();
				baseData.loadData(xe);
				arryArticles.Add(baseData);
			}
			
			// Unload the resource bundle again:
			Resources.UnloadAsset(textAsset);
		}
	}
	
	/// <summary>
	/// Returns the first article with the given id, or null when none matches or the table has not
	/// been loaded.
	/// </summary>
	public static BaseArticle GetBaseArticleById(string itemId) {
		if (arryArticles != null) {
			for (int i = 0; i < arryArticles.Count; i++) {
				BaseArticle item = (BaseArticle)arryArticles[i];
				if (item.id == itemId) {
					return item;
				}
			}
		}
		return null;
	}
	
	private void loadData(XmlElement xe)
	{
		// GetAttribute returns an empty string for a missing attribute, and every field here is
		// kept as a string, so no field can fail to parse.
		type = xe.GetAttribute("type");
		id = xe.GetAttribute("id");
		name = xe.GetAttribute("name");
		userTime = xe.GetAttribute("userTime");
		picture = xe.GetAttribute("picture");
		descript = xe.GetAttribute("descript");
	}
}
