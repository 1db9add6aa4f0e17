/*
 * Loads the scoring data for cookie submission into a static list that is separate from
 * BaseRecipe's. It uses the same load pattern: LoadXml replaces the list, LoadGachaXml appends
 * gacha entries, and an id already present is skipped. Each entry holds a base score, a bonus for
 * matching food group, a sub-cookie bonus and per-material score additions.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 餅乾繳交(評分)用的食譜資料
 * score 基本分, groupBonus 符合題目食材群的加分, happy 子餅乾的加分,
 * arryCompose 內符合題目材料時加 skillAdd 分
 */
public class BaseRecipeSubmit
{
	public static ArrayList arryRecipe;

	public string id;
	public string group;
	public int score;
	public int groupBonus;
	public int happy;
	public ArrayList arryCompose;

	public BaseRecipeSubmit()
	{
	}

	public static void LoadXml(string storyId, string filepath)
	{
		// Resets the list, discarding any gacha entries loaded earlier.
		arryRecipe = new ArrayList();

		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseRecipe" + storyId);
		}
		LoadText(textAsset);
	}

	public static void LoadGachaXml()
	{
		if (arryRecipe == null)
		{
			arryRecipe = new ArrayList();
		}

		// Appends to the existing list, so it is meant to run after LoadXml.
		TextAsset textAsset = Resources.Load("dao/Gacha/BaseGachaRecipe_01") as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseGachaRecipe_01");
		}
		LoadText(textAsset);
	}

	private static void LoadText(TextAsset textAsset)
	{
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseRecipeSubmit").ChildNodes;

			foreach (XmlElement xe in nodeList)
			{
				// The first entry loaded for an id wins.
				if (getRecipeByID(xe.GetAttribute("id")) == null)
				{
					BaseRecipeSubmit recipe = new BaseRecipeSubmit();
					recipe.loadData(xe);
					arryRecipe.Add(recipe);
				}
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	private void loadData(XmlElement xe)
	{
		id = xe.GetAttribute("id");
		group = xe.GetAttribute("group");
		// Unlike BaseRecipe.getInt, these use int.Parse directly, so score, groupBonus, happy and
		// each child's skillAdd must be present and numeric. A missing attribute yields an empty
		// string and throws FormatException.
		score = int.Parse(xe.GetAttribute("score"));
		groupBonus = int.Parse(xe.GetAttribute("groupBonus"));
		happy = int.Parse(xe.GetAttribute("happy"));

		arryCompose = new ArrayList();
		foreach (XmlElement child in xe.ChildNodes)
		{
			BaseComposition compose = new BaseComposition();
			compose.id = child.GetAttribute("id");
			compose.skillAdd = int.Parse(child.GetAttribute("skillAdd"));
			arryCompose.Add(compose);
		}
	}

	public static BaseRecipeSubmit getRecipeByID(string id)
	{
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRecipeSubmit recipe = (BaseRecipeSubmit)arryRecipe[i];
				if (recipe.id == id)
				{
					return recipe;
				}
			}
		}
		return null;
	}

	public bool isSubRecipe()
	{
		// Same hyphen rule as BaseRecipe.isSubspecies: a "-" after the first character marks a sub
		// cookie.
		return id.IndexOf("-") > 0;
	}
}
