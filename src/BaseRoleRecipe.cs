/*
 * Builds one static list of recipes from several XML tables and tags each recipe with the story it
 * came from, or with "Active" for the gacha table. It then serves lookups by id and random picks
 * by group. LoadXml resets the list and loads the four main stories, while LoadXmlByStory and
 * LoadGachaXml only add to it, so they belong after LoadXml. Ids already in the list are skipped,
 * so the table loaded first keeps a shared id.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 各劇情(角色)的食譜,用於歷史食譜,好友分享的甜點與對決
 * 與 BaseRecipe 讀同樣的食譜表 dao/BaseRecipe + storyId
 */
public class BaseRoleRecipe
{
	public static ArrayList arryRecipe;

	public string id;
	public string name;
	public string group;
	public string roleId;
	public string element1;
	public string element2;
	public string element3;
	public ArrayList arryCompose;

	public BaseRoleRecipe()
	{
	}

	//載入主線劇情的食譜
	public static void LoadXml()
	{
		arryRecipe = new ArrayList();
		string[] mainStories = new string[] { "Role01", "Role02", "Role03", "Role04" };
		for (int i = 0; i < mainStories.Length; i++)
		{
			LoadXmlByStory(mainStories[i]);
		}
	}

	//載入指定劇情的食譜
	public static void LoadXmlByStory(string storyId)
	{
		if (arryRecipe == null)
		{
			arryRecipe = new ArrayList();
		}

		// The asset path is the table name plus the story id: Role02 reads dao/BaseRecipeRole02
		// and falls back to the bundled asset BaseRecipeRole02.
		TextAsset textAsset = Resources.Load("dao/BaseRecipe" + storyId) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseRecipe" + storyId);
		}
		LoadText(storyId, textAsset);
	}

	//載入活動食譜
	public static void LoadGachaXml()
	{
		if (arryRecipe == null)
		{
			arryRecipe = new ArrayList();
		}

		TextAsset textAsset = Resources.Load("dao/Gacha/BaseGachaRecipe") as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseGachaRecipe");
		}
		LoadText("Active", textAsset);
	}

	private static void LoadText(string roleId, TextAsset textAsset)
	{
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseRecipe").ChildNodes;

			foreach (XmlElement xe in nodeList)
			{
				// If Role01 and Role02 both list an id, the recipe keeps roleId Role01, because
				// Role01 loads first and the later entry is dropped.
				if (getRecipeByID(xe.GetAttribute("id")) == null)
				{
					BaseRoleRecipe recipe = new BaseRoleRecipe();
					recipe.loadData(roleId, xe);
					arryRecipe.Add(recipe);
				}
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	private void loadData(string roleId, XmlElement xe)
	{
		this.roleId = roleId;
		id = xe.GetAttribute("id");
		name = xe.GetAttribute("name");
		group = xe.GetAttribute("group");
		element1 = xe.GetAttribute("element1");
		element2 = xe.GetAttribute("element2");
		element3 = xe.GetAttribute("element3");

		arryCompose = new ArrayList();
		foreach (XmlElement child in xe.ChildNodes)
		{
			if (child.Name == "Compose")
			{
				BaseComposition compose = new BaseComposition();
				compose.id = child.GetAttribute("id");
				// int.Parse throws when skillAdd is missing or is not a whole number. The
				// exception leaves out the rest of that table, and the recipes added before it
				// stay in the list.
				compose.skillAdd = int.Parse(child.GetAttribute("skillAdd"));
				arryCompose.Add(compose);
			}
		}
	}

	public static BaseRoleRecipe getRecipeByID(string id)
	{
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRoleRecipe recipe = (BaseRoleRecipe)arryRecipe[i];
				if (recipe.id == id)
				{
					return recipe;
				}
			}
		}
		return null;
	}

	//依食材群隨機取一個食譜(不含子餅乾)
	public static BaseRoleRecipe RandomRecipeByGroup(string group)
	{
		ArrayList list = new ArrayList();
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRoleRecipe recipe = (BaseRoleRecipe)arryRecipe[i];
				// Ids that contain a hyphen are left out. The pick is uniform among the remaining
				// recipes of the group, and the result is null when the group has none.
				if (recipe.group == group && recipe.id.IndexOf("-") < 0)
				{
					list.Add(recipe);
				}
			}
		}
		if (list.Count == 0)
		{
			return null;
		}
		return (BaseRoleRecipe)list[UnityEngine.Random.Range(0, list.Count)];
	}
}
