/*
 * Keeps one static list of recipe definitions: those of the current story plus gacha recipes
 * tagged roleId "Active". Each entry also carries runtime state: unlock flag, praise and harvest
 * total. LoadXml replaces the list, while LoadGachaXml appends and skips ids already present.
 * Calling LoadXml after LoadGachaXml therefore discards the gacha recipes, and the first loaded
 * definition of an id wins. Queries scan the list linearly, treat an id containing "-" after its
 * first character as a sub recipe, and convert praise to stars through BaseRecipeLV.getPraiseLv.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 目前劇情的食譜(烤箱可烘焙的餅乾)
 * 子餅乾(下位餅乾)的 id 為 原食譜id + "-1" / "-2"
 * 活動(轉蛋)食譜的 roleId 為 "Active"
 */
public class BaseRecipe
{
	/// <summary>
	/// Shared by both loaders and by every static query; it is null until the first load, and the
	/// queries treat null as an empty list.
	/// </summary>
	public static ArrayList arryRecipe;

	public string type;			// RECIPE 食譜, SUBRECIPE 子餅乾
	public string id;
	public string name;
	public string describe;
	public string group;			// 食材群 堅果,水果,香料,其他,活動
	public string roleId;			// 劇情id, 活動為 Active
	public int ovenLevel;			// 需要的烤箱等級
	public int spendEnergy;		// 消耗體力
	public int spendSecond;		// 烘焙時間(秒)
	public string[] exp;			// 依烤箱等級得到的經驗
	public int getCoin;			// 賣出價格
	public int skill;				// 收成增加的稱讚值
	public int skillBonus;		// 升級時額外的稱讚值
	public string element1;		// 要素材料
	public string element2;		// 子餅乾1 要素材料
	public string element3;		// 子餅乾2 要素材料
	public string rewardType;		// 三星獎勵
	public string rewardId;
	public int rewardCount;
	public ArrayList arryCompose;		// 配方材料 BaseComposition
	public ArrayList arryExtraCompose;	// 特殊材料 BaseComposition

	/// <summary>
	/// Runtime progress fields, reset to false or 0 whenever a definition is parsed.
	/// </summary>
	public bool isUnlock;
	public int praise;
	public int gainTotal;

	public BaseRecipe()
	{
	}

	#region 載入

	//載入劇情食譜
	public static void LoadXml(string storyId, string filepath)
	{
		// Replaces the whole list, dropping any previously loaded story or gacha recipes along
		// with their unlock and praise state.
		arryRecipe = new ArrayList();

		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseRecipe" + storyId);
		}
		LoadText(storyId, textAsset);
	}

	//載入活動食譜
	public static void LoadGachaXml()
	{
		// Created only when absent, so gacha recipes are appended after the story recipes already
		// loaded.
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
				// Duplicate ids are skipped, so a gacha entry sharing an id with a story recipe
				// keeps the story definition.
				if (getRecipeByID(xe.GetAttribute("id")) == null)
				{
					BaseRecipe recipe = new BaseRecipe();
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
		type = xe.GetAttribute("type");
		id = xe.GetAttribute("id");
		name = xe.GetAttribute("name");
		describe = xe.GetAttribute("describe");
		group = xe.GetAttribute("group");
		ovenLevel = getInt(xe, "ovenLevel");
		spendEnergy = getInt(xe, "spendEnergy");
		spendSecond = getInt(xe, "spendSecond");
		// A missing attribute gives an empty string, which splits into a one-element array holding
		// "", not an empty array.
		exp = xe.GetAttribute("exp").Split(',');
		getCoin = getInt(xe, "getCoin");
		skill = getInt(xe, "skill");
		skillBonus = getInt(xe, "skillBonus");
		element1 = xe.GetAttribute("element1");
		element2 = xe.GetAttribute("element2");
		element3 = xe.GetAttribute("element3");
		rewardType = xe.GetAttribute("rewardType");
		rewardId = xe.GetAttribute("rewardId");
		rewardCount = getInt(xe, "rewardCount");
		isUnlock = false;
		praise = 0;
		gainTotal = 0;

		arryCompose = new ArrayList();
		arryExtraCompose = new ArrayList();
		foreach (XmlElement child in xe.ChildNodes)
		{
			BaseComposition compose = new BaseComposition();
			compose.id = child.GetAttribute("id");
			compose.skillAdd = getInt(child, "skillAdd");
			// Only elements named ExtraCompose go to the extra list; a child with any other name
			// becomes a regular composition.
			if (child.Name == "ExtraCompose")
			{
				arryExtraCompose.Add(compose);
			}
			else
			{
				arryCompose.Add(compose);
			}
		}
	}

	/// <summary>
	/// Missing attributes become 0, but non-numeric text makes int.Parse throw FormatException.
	/// </summary>
	private static int getInt(XmlElement xe, string attr)
	{
		string value = xe.GetAttribute(attr);
		if (value == null || value.Length <= 0)
		{
			return 0;
		}
		return int.Parse(value);
	}

	#endregion

	#region 查詢

	public static BaseRecipe getRecipeByID(string id)
	{
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRecipe recipe = (BaseRecipe)arryRecipe[i];
				if (recipe.id == id)
				{
					return recipe;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Always returns a new list, never null; it is empty when nothing is loaded or nothing
	/// matches.
	/// </summary>
	public static ArrayList GetRecipeByType(string type)
	{
		ArrayList result = new ArrayList();
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRecipe recipe = (BaseRecipe)arryRecipe[i];
				if (recipe.type == type)
				{
					result.Add(recipe);
				}
			}
		}
		return result;
	}

	public static int GetRecipeCnt(string type)
	{
		return GetRecipeByType(type).Count;
	}

	//可烘焙的食譜(已解鎖的原食譜)
	public static ArrayList getRecipeValuable()
	{
		ArrayList result = new ArrayList();
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRecipe recipe = (BaseRecipe)arryRecipe[i];
				// Includes unlocked gacha recipes and excludes sub recipes by id, not by the type
				// field.
				if (recipe.isUnlock && !recipe.isSubRecipe())
				{
					result.Add(recipe);
				}
			}
		}
		return result;
	}

	//對決用的食譜:稱讚值最高的已解鎖食譜
	public static BaseRecipe getBattleRecipe()
	{
		// The comparison is strict, so ties keep the earlier recipe. The result is null when no
		// base recipe is unlocked.
		BaseRecipe best = null;
		ArrayList list = getRecipeValuable();
		for (int i = 0; i < list.Count; i++)
		{
			BaseRecipe recipe = (BaseRecipe)list[i];
			if (best == null || recipe.praise > best.praise)
			{
				best = recipe;
			}
		}
		return best;
	}

	//達到指定星等的食譜數
	public static int GetRecipeCountByStar(int star)
	{
		int count = 0;
		ArrayList list = getRecipeValuable();
		for (int i = 0; i < list.Count; i++)
		{
			BaseRecipe recipe = (BaseRecipe)list[i];
			// A recipe counts when its star level is at least the requested one; with star 2,
			// praise 300 counts and praise 299 does not.
			if (BaseRecipeLV.getPraiseLv(recipe.praise) >= star)
			{
				count++;
			}
		}
		return count;
	}

	//已解鎖食譜數(含子餅乾), isActive:是否包含活動食譜
	public static int GetUnlockRecipeCount(bool isActive)
	{
		int count = 0;
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRecipe recipe = (BaseRecipe)arryRecipe[i];
				// Sub recipes are counted too; isActive false excludes only recipes whose roleId
				// is "Active".
				if (recipe.isUnlock && (isActive || recipe.roleId != "Active"))
				{
					count++;
				}
			}
		}
		return count;
	}

	//已解鎖食譜數(不含子餅乾), isActive:是否包含活動食譜
	public static int GetUnluckRecipeCountNoSub(bool isActive)
	{
		int count = 0;
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRecipe recipe = (BaseRecipe)arryRecipe[i];
				if (recipe.isUnlock && !recipe.isSubRecipe() && (isActive || recipe.roleId != "Active"))
				{
					count++;
				}
			}
		}
		return count;
	}

	//食譜星數總和
	public static int SummaryStars()
	{
		int stars = 0;
		// Filters by the type field rather than the id, and includes gacha recipes of type RECIPE.
		// For example, unlocked praise values 150, 350 and 800 give 1 + 2 + 3 = 6 stars.
		ArrayList list = GetRecipeByType("RECIPE");
		for (int i = 0; i < list.Count; i++)
		{
			BaseRecipe recipe = (BaseRecipe)list[i];
			if (recipe.isUnlock)
			{
				stars += BaseRecipeLV.getPraiseLv(recipe.praise);
			}
		}
		return stars;
	}

	//已取得子餅乾總數
	public static int getSubspeciesCnt()
	{
		int count = 0;
		if (arryRecipe != null)
		{
			for (int i = 0; i < arryRecipe.Count; i++)
			{
				BaseRecipe recipe = (BaseRecipe)arryRecipe[i];
				if (recipe.isUnlock && recipe.isSubRecipe())
				{
					count++;
				}
			}
		}
		return count;
	}

	//指定食譜已取得的子餅乾數 0~2
	public static int getSubspeciesCntByID(string id)
	{
		int count = 0;
		// Only the suffixes -1 and -2 are checked, so the result is at most 2.
		for (int i = 1; i <= 2; i++)
		{
			BaseRecipe recipe = getRecipeByID(id + "-" + i);
			if (recipe != null && recipe.isUnlock)
			{
				count++;
			}
		}
		return count;
	}

	public static bool isSubspecies(string id)
	{
		// The hyphen must come after the first character; an id starting with "-" is not treated
		// as a sub recipe.
		return id.IndexOf("-") > 0;
	}

	#endregion

	#region 功能

	public bool isSubRecipe()
	{
		return isSubspecies(id);
	}

	//子餅乾的原食譜id
	public string getOriginalRecipeId()
	{
		// Returns the text before the first hyphen; for an id without one, the id itself is
		// returned.
		return id.Split('-')[0];
	}

	public BaseComposition getComposById(string composId)
	{
		// Regular compositions are searched before extra ones, so an id present in both resolves
		// to the regular entry.
		for (int i = 0; i < arryCompose.Count; i++)
		{
			BaseComposition compose = (BaseComposition)arryCompose[i];
			if (compose.id == composId)
			{
				return compose;
			}
		}
		for (int i = 0; i < arryExtraCompose.Count; i++)
		{
			BaseComposition compose = (BaseComposition)arryExtraCompose[i];
			if (compose.id == composId)
			{
				return compose;
			}
		}
		return null;
	}

	//解鎖食譜,並記錄到歷史食譜
	public void setUnlock()
	{
		isUnlock = true;
		// Each call adds 1 to the recipe's history storage, including calls on an already unlocked
		// recipe.
		Storage.AddStorage("HISTORYRECIPE", id, 1);
	}

	//收成後更新稱讚值與收成數
	public void updatePrase(int addPraise, int reapCnt)
	{
		// Both values simply accumulate with no cap; stars stop at 3 only through BaseRecipeLV.
		praise += addPraise;
		gainTotal += reapCnt;
	}

	#endregion
}
