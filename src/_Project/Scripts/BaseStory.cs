/*
 * Loads story definitions from XML into the static list arryStories and provides lookups over it:
 * by id, by activity mode, and a fixed check for main-story ids. LoadXml creates the list and
 * fills each BaseStory through loadData, so lookups find nothing until it has run.
 */
using UnityEngine;
using System.Collections;

public class BaseStory
{
    public static ArrayList arryStories;
    public string type;
    public string id;
    public string storyName;
    public string storyMode;
    public string descript;
    public string master;
    public string roomBack;
    public string roomTable;
    public int tableX;
    public int tableY;
    public bool isActive;

    public static void LoadXml(string filepath)
    {
		// The list is recreated on each call, and an asset that cannot be found leaves it empty.
		arryStories = new ArrayList();

		TextAsset textAssets = UnityEngine.Resources.Load(filepath) as TextAsset;
		if (textAssets == null)
		{
			textAssets = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseStories");
		}
		if (textAssets != null)
		{
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAssets.text);
			// Expects a root element named BaseStories with only element children, since the loop
			// casts each child to XmlElement.
			System.Xml.XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("BaseStories").ChildNodes;

			foreach (System.Xml.XmlElement xe in xmlNodeList)
			{
				BaseStory bst = new BaseStory();
				bst.loadData(xe);

				arryStories.Add(bst);
			}

			Resources.UnloadAsset(textAssets);
		}


    }

    private void loadData(System.Xml.XmlElement xe)
    {
        this.type = xe.GetAttribute("type");
        this.id = xe.GetAttribute("id");
        this.storyName = xe.GetAttribute("storyName");
        // Every loaded story starts in "main" mode and inactive, and storyMode is not read from
        // the XML.
        this.storyMode = "main";
        this.descript = xe.GetAttribute("descript");
        this.master = xe.GetAttribute("master");
        this.roomBack = xe.GetAttribute("roomBack");
        this.roomTable = xe.GetAttribute("roomTable");
        // tableX and tableY must be numbers. A missing attribute gives an empty string, so
        // int.Parse throws and LoadXml stops with the list only partly filled.
        this.tableX = int.Parse(xe.GetAttribute("tableX"));
        this.tableY = int.Parse(xe.GetAttribute("tableY"));
        this.isActive = false;
    }
    public static BaseStory GetStoryById(string id)
    {
        if (BaseStory.arryStories != null)
        {
            for (int k = 0; k < BaseStory.arryStories.Count; k++)
            {
                BaseStory bst = (BaseStory)BaseStory.arryStories[k];
                if (bst.id == id)
                {
                    return bst;
                }
            }
        }
        return null;
    }

    public static ArrayList GetActivityStory()
    {
        ArrayList activityStory = new ArrayList();
        if (BaseStory.arryStories != null)
        {
            for (int k = 0; k < BaseStory.arryStories.Count; k++)
            {
                BaseStory bst = (BaseStory)BaseStory.arryStories[k];
                // Because loadData sets "main", only stories whose storyMode was changed after
                // loading are returned.
                if (bst.storyMode == "activity")
                {
                    activityStory.Add(bst);
                }
            }
        }
        return activityStory;
    }

    #region 功能

    // 是否主线剧情
    public static bool IsMainStory(string storyId)
    {
        // Decided by the literal ids alone, not by the loaded list, so any story id outside these
        // four returns false even if it is loaded.
        switch (storyId)
        {
            case "Role01":
            case "Role02":
            case "Role03":
            case "Role04":
                return true;
            default:
                return false;
        }
    }

    #endregion

}
