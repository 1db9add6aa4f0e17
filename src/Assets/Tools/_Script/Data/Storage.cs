/*
 * Holds the player's inventory as one flat static list of type, id and count entries. Queries scan
 * it linearly, and most skip counts of zero or less. AddStorage is the main writer and drops an
 * entry when its count reaches zero; SetStorage and UpdateStorage build on it. ClearStoryStorage
 * removes the story-only types when the story changes. Cookie ids carry a star suffix that
 * GetCookieId and GetCookieStar split off.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 玩家的庫存 (itemType: COOKIE,MAT,ART,ITEM,DRESS,DECORATION,MASTERGIFT,TITLE,INVITE,MOOD,EVENT,RECIPE,HISTORYRECIPE...)
/// COOKIE 的 itemId 為 "食譜id_星等"
/// </summary>
public class Storage
{
	public	static ArrayList	arryStorages = new ArrayList();

	public string				itemType;
	public string				itemId;
	public int					itemCount;

	// 只屬於目前劇情的庫存, 換劇情時清除
	private static string[]		arryStoryTypes = new string[]{"COOKIE","MAT","RECIPE","EVENT","ITEM"};

	public Storage(){}

	#region 查詢

	public static Storage GetStorage(string itemType, string itemId)
	{
		if (arryStorages != null)
		{
			for (int i = 0; i < arryStorages.Count; i++)
			{
				Storage st = (Storage)arryStorages[i];
				// The first match is returned; AddStorage only creates an entry when none exists
				// for the type and id pair.
				if (st.itemType == itemType && st.itemId == itemId)
					return st;
			}
		}
		return null;
	}

	public static int GetStorageCount(string itemType, string itemId)
	{
		Storage st = GetStorage(itemType, itemId);
		if (st == null)
			return 0;
		return st.itemCount;
	}

	//指定類型的總數量
	public static int GetStorageCountByType(string itemType)
	{
		int count = 0;
		if (arryStorages != null)
		{
			for (int i = 0; i < arryStorages.Count; i++)
			{
				Storage st = (Storage)arryStorages[i];
				// UpdateStorage can store zero or negative counts, so these are skipped.
				if (st.itemType == itemType && st.itemCount > 0)
					count += st.itemCount;
			}
		}
		return count;
	}

	//指定類型的庫存
	public static ArrayList GetStrgByType(string itemType)
	{
		ArrayList arryResult = new ArrayList();
		if (arryStorages != null)
		{
			for (int i = 0; i < arryStorages.Count; i++)
			{
				Storage st = (Storage)arryStorages[i];
				if (st.itemType == itemType && st.itemCount > 0)
					arryResult.Add(st);
			}
		}
		return arryResult;
	}

	//指定種類的道具庫存: 道具id以種類開頭 (AP10, Love5, MOOD..., 如UiUseMsg所用)
	public static ArrayList GetArtByType(string artType)
	{
		ArrayList arryResult = new ArrayList();
		if (arryStorages != null)
		{
			for (int i = 0; i < arryStorages.Count; i++)
			{
				Storage st = (Storage)arryStorages[i];
				// Prefix match: "AP" matches any ART id beginning with AP.
				if (st.itemType == "ART" && st.itemCount > 0 && st.itemId.IndexOf(artType) == 0)
					arryResult.Add(st);
			}
		}
		return arryResult;
	}

	//指定食材群是否有材料
	public static bool HasGroupMaterial(string group)
	{
		ArrayList arryMat = GetStrgByType("MAT");
		for (int i = 0; i < arryMat.Count; i++)
		{
			Storage st = (Storage)arryMat[i];
			BaseMaterial mat = BaseMaterial.getInfoByID(st.itemId);
			if (mat != null && mat.group == group)
				return true;
		}
		return false;
	}

	//是否有指定星等的甜點(不含子餅乾)
	public static bool HasStarCookie(int star)
	{
		ArrayList arryCookie = GetStrgByType("COOKIE");
		for (int i = 0; i < arryCookie.Count; i++)
		{
			Storage st = (Storage)arryCookie[i];
			// Subspecies cookies are excluded by recipe id, the part before the underscore.
			if (!BaseRecipe.isSubspecies(GetCookieId(st.itemId)) && GetCookieStar(st.itemId) == star)
				return true;
		}
		return false;
	}

	//是否有子餅乾
	public static bool HasSubspeciesCookie()
	{
		ArrayList arryCookie = GetStrgByType("COOKIE");
		for (int i = 0; i < arryCookie.Count; i++)
		{
			Storage st = (Storage)arryCookie[i];
			if (BaseRecipe.isSubspecies(GetCookieId(st.itemId)))
				return true;
		}
		return false;
	}

	//高於指定星等的甜點總數, -1為全部
	public static int GetAllCookieCountUpStar(int star)
	{
		int count = 0;
		ArrayList arryCookie = GetStrgByType("COOKIE");
		for (int i = 0; i < arryCookie.Count; i++)
		{
			Storage st = (Storage)arryCookie[i];
			// Strictly greater: star 2 counts 3-star cookies and up, and -1 also includes ids
			// without a star suffix, which parse as 0.
			if (GetCookieStar(st.itemId) > star)
				count += st.itemCount;
		}
		return count;
	}

	//今天還可以邀請的次數
	public static int TodayInviteTimes()
	{
		// With townInviteTimes 3 and one DailyFillInvite, the total is 6; after 4 DailyInvite, 2
		// remain, and the result never goes below 0.
		int total = BaseParameters.townInviteTimes * (1 + GetStorageCount("INVITE", "DailyFillInvite"));
		int times = total - GetStorageCount("INVITE", "DailyInvite");
		if (times < 0)
			times = 0;
		return times;
	}

	#endregion

	#region 更新

	//增加(減少)庫存, 回傳目前數量
	public static int AddStorage(string itemType, string itemId, int itemCount = 1)
	{
		// A new entry starts at 0, so the same addition below applies to it.
		Storage st = GetStorage(itemType, itemId);
		if (st == null)
		{
			st = new Storage();
			st.itemType = itemType;
			st.itemId = itemId;
			st.itemCount = 0;
			if (arryStorages == null)
				arryStorages = new ArrayList();
			arryStorages.Add(st);
		}
		st.itemCount += itemCount;
		// Reaching zero or less removes the entry and returns 0, so removing 5 from a count of 3
		// leaves no entry.
		if (st.itemCount <= 0)
		{
			arryStorages.Remove(st);
			return 0;
		}
		return st.itemCount;
	}

	//設定庫存數量
	public static void SetStorage(string itemType, string itemId, int itemCount)
	{
		// Applied as a delta: setting a count of 5 to 2 adds -3, and setting 0 removes the entry.
		AddStorage(itemType, itemId, itemCount - GetStorageCount(itemType, itemId));
	}

	//設定已有的庫存數量(計時回復的道具), 沒有就新增
	public static void UpdateStorage(string itemType, string itemId, int itemCount)
	{
		Storage st = GetStorage(itemType, itemId);
		// Overwritten directly, which skips AddStorage's removal at zero.
		if (st != null)
			st.itemCount = itemCount;
		else
			SetStorage(itemType, itemId, itemCount);
	}

	//換劇情時清除劇情的庫存
	public static void ClearStoryStorage()
	{
		if (arryStorages == null)
			return;
		// Runs backward so RemoveAt does not skip the following entry.
		for (int i = arryStorages.Count - 1; i >= 0; i--)
		{
			Storage st = (Storage)arryStorages[i];
			if (Array.IndexOf(arryStoryTypes, st.itemType) >= 0)
				arryStorages.RemoveAt(i);
		}
	}

	//做成歷史紀錄的三星: 三星的食譜記到歷史食譜
	public static void ResetRecipe3Stars()
	{
		if (BaseRecipe.arryRecipe == null)
			return;
		for (int i = 0; i < BaseRecipe.arryRecipe.Count; i++)
		{
			BaseRecipe recipe = (BaseRecipe)BaseRecipe.arryRecipe[i];
			// The count check records each qualifying recipe only once, however often this runs.
			if (recipe.isUnlock && BaseRecipeLV.getPraiseLv(recipe.praise) >= 3 && GetStorageCount("HISTORYRECIPE", recipe.id) <= 0)
				AddStorage("HISTORYRECIPE", recipe.id, 1);
		}
	}

	#endregion

	//COOKIE的itemId: 食譜id_星等
	private static string GetCookieId(string itemId)
	{
		// "R01_3" gives "R01".
		return itemId.Split('_')[0];
	}

	private static int GetCookieStar(string itemId)
	{
		// "R01_3" gives 3; a missing or non-numeric suffix gives 0.
		string[] arryItem = itemId.Split('_');
		int star = 0;
		if (arryItem.Length > 1)
			int.TryParse(arryItem[1], out star);
		return star;
	}
}
