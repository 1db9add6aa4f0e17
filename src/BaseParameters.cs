/*
 * Holds game-wide settings as mutable static fields, plus shared reward and item-use logic. The
 * storage and friend ceiling getters add extension counts read from Storage "ART" entries to the
 * base fields. ExchangeReward gathers everything into one RewardObject: granted items, deducted
 * materials and cookies, mission progress and completion markers. It then applies any level-up
 * locally and passes the result to Save2DB.RewardItems. ConfrimedUse builds a similar object for
 * consuming an item and parks the caller's callback in a static field. CompletedUse clears that
 * field and invokes the callback only on result code 1, so a second use started before the first
 * completes replaces the pending callback.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/// <summary>
/// 遊戲參數 (大部分由 Save2DB.CompletedActivities 的 parameters 設定) 與共用的兌換規則
/// </summary>
public class BaseParameters
{
	public const string VERSION_ID = "1.0.0";
	public const string VERSION_DATE = "20160714";

	public delegate void OnCompleted();

	//伺服器路徑(設定, 預設為空)
	public static string pathData = string.Empty;			// 遊戲伺服器
	public static string pathAsset = string.Empty;			// 資源下載
	public static string pathPurchase = string.Empty;		// 儲值
	public static string pathChatroom = string.Empty;		// 聊天室
	/// <summary>
	/// Chatroom port; stays 0 until a server setting assigns it, alongside the other connection
	/// fields above.
	/// </summary>
	public static int portChatroom = 0;
	public static bool isChatroomOpen = false;

	//行動力
	public static int initalActionPoint = 20;				// 初始行動力上限
	public static int actionPointTime = 300;				// 回復1點的秒數
	public static int actionPointStory = 1;				// 看劇情要的行動力
	public static int autoRefreshTime = 5;					// 好友自動更新(分)
	//庫存
	public static int maxStorageMaterial = 99;				// 每種材料上限
	public static int maxStorageCookie = 50;				// 甜點上限
	public static int maxStorageDress = 50;
	public static int maxStorageDecoration = 50;
	//好友
	public static int maxFriends = 20;
	public static int maxFriendExtend = 30;				// 好友可擴充上限
	public static int maxInvite = 20;
	//甜點錦囊
	public static int bakeHelpTime = 30;
	public static int bakeBubbleSize = 3;
	public static int bakeExtraExp = 10;
	//battle
	public static int battleTime = 30;
	public static int battleContinueTime = 10;
	public static int atkVelocity = 1;
	public static int battleTicketMax = 5;
	public static int battleTicketFill = 1800;				// 回復1張的秒數
	public static int battleADMaxTimes = 3;
	public static int showAdPossibility = 0;
	//愛心換按摩券
	public static int LovesExchangeMassageTicket = 100;
	//飽足感
	public static int fullMax = 100;
	public static int fullDecreaseTime = 60;
	public static int fullPerPoint = 10;
	//cookie
	public static int cookieShareSize = 3;
	public static int eatIdeaFriend = 2;
	public static int eatIdeaNotFriend = 1;
	//apcatch
	public static int coolDownMasterHelping = 30;
	//chatroom
	public static int chatSubmitCoolDown = 5;
	public static int chatCoolDown = 5;
	public static int chatHistoryMax = 50;
	//子餅乾
	public static int subSpecies1Rate = 10;
	public static int subSpecies2Rate = 5;
	//小鎮
	public static int isGotoTown = 1;
	public static int townInviteAp = 1;
	public static int townInviteTimes = 3;
	public static int townInviteMood = 10;
	public static int townInitalMood = 50;
	public static int townMaxGiftExp = 100;
	public static int giftUnlockValue = 10;
	public static int isShowIosRestore = 0;
	public static int extraSuitableAp = 30;
	public static int dressBakeDiscount = 30;
	public static int reloginPrice = 10;
	public static int loginExpiredDay = 7;
	//客人出現時間(秒)
	public static int guestMissionMinSecond = 60;
	public static int guestMissionMaxSecond = 180;
	//邀請碼的獎勵
	public static string InviteCode_ItemType = string.Empty;
	public static string InviteCode_ItemId = string.Empty;
	public static int InviteCode_ItemCount = 0;

	#region 類別

	//獎勵物品
	public class ItemReward
	{
		public string type;
		public string id;
		public int rewardCount;
		public int show;
	}

	//物品名稱
	public class CommonItemData
	{
		public string name;
	}

	//甜點(食譜id, 星等, 數量)
	public class CookieSummary
	{
		public string cookieId;
		public int star;
		public int count;
	}

	#endregion

	#region 上限

	/// <summary>
	/// The effective cap is the base value plus the number of purchased extensions stored under ART
	/// StorageMaterial; with 5 stored, it is 99 + 5 = 104 per material.
	/// </summary>
	public static int GetMaxStorageMaterial()
	{
		return maxStorageMaterial + Storage.GetStorageCount("ART", "StorageMaterial");
	}

	public static int GetMaxStorageCookie()
	{
		return maxStorageCookie + Storage.GetStorageCount("ART", "StorageCookie");
	}

	public static int GetMaxStorageDress()
	{
		return maxStorageDress + Storage.GetStorageCount("ART", "StorageDress");
	}

	public static int GetMaxStorageDecoration()
	{
		return maxStorageDecoration + Storage.GetStorageCount("ART", "StorageDecoration");
	}

	/// <summary>
	/// Friend capacity grows the same way; with the defaults and 10 stored StorageFriends
	/// extensions, the result is 20 + 10 = 30.
	/// </summary>
	public static int GetMaxFriends()
	{
		return maxFriends + Storage.GetStorageCount("ART", "StorageFriends");
	}

	//好友擴充已到上限
	public static bool isFriendFull()
	{
		// Compares only the extension count, not the current number of friends, against
		// maxFriendExtend; with the default of 30, further extensions stop at 30, which is a
		// capacity of 20 + 30 = 50.
		return Storage.GetStorageCount("ART", "StorageFriends") >= maxFriendExtend;
	}

	//裝飾的適用度改變了, 要更新 ART SuitableValue
	public static bool isUpdateSuitValue()
	{
		// Returns true on any difference between the live suitability count and the stored ART
		// SuitableValue, whether it went up or down.
		return BaseDecorationItem.getSuitValueCnt(true) != Storage.GetStorageCount("ART", "SuitableValue");
	}

	#endregion

	#region 資料

	//載入 <Reward> 下的獎勵: <Item type="" id="" rewardCount="" show=""/>
	public static void LoadRewardItems(ItemReward[] arryItems, XmlNodeList nodeItems)
	{
		// Slots are filled in order only for element nodes; comments or text nodes are skipped
		// without using a slot. The array must therefore have at least as many entries as element
		// children, and leftover slots stay null. ExchangeReward skips null entries.
		int index = 0;
		foreach (XmlNode node in nodeItems)
		{
			XmlElement xe = node as XmlElement;
			if (xe == null)
				continue;
			ItemReward item = new ItemReward();
			item.type = xe.GetAttribute("type");
			item.id = xe.GetAttribute("id");
			// A missing or non-numeric attribute becomes 0 through ParseInt rather than throwing.
			item.rewardCount = ParseInt(xe.GetAttribute("rewardCount"));
			item.show = ParseInt(xe.GetAttribute("show"));
			arryItems[index] = item;
			index++;
		}
	}

	//物品名稱
	public static CommonItemData GetCommonItemData(string itemType, string itemId)
	{
		// Stays null for an unknown type, an unmatched VAR id, or a failed lookup, and in each of
		// those cases the method returns null instead of an object with an empty name.
		string name = null;
		switch (itemType)
		{
			case "ART":
				BaseArticle art = BaseArticle.GetBaseArticleById(itemId);
				if (art != null) name = art.name;
				break;
			case "MAT":
				BaseMaterial mat = BaseMaterial.getInfoByID(itemId);
				if (mat != null) name = mat.name;
				break;
			case "RECIPE":
			case "COOKIE":
			case "HISTORYRECIPE":
				// Cookie and recipe ids may carry a star suffix after an underscore, as
				// ExchangeReward builds cookieId + "_" + star. Only the part before the first
				// underscore is looked up, so "A_2" resolves recipe "A".
				BaseRecipe recipe = BaseRecipe.getRecipeByID(itemId.Split('_')[0]);
				if (recipe != null) name = recipe.name;
				break;
			case "DRESS":
				BaseDress dress = BaseDress.GetDressById(itemId);
				if (dress != null) name = dress.name;
				break;
			case "DECORATION":
				BaseDecorationItem deco = BaseDecorationItem.getInfoById(itemId);
				// Decorations are named by their describe text rather than a name field.
				if (deco != null) name = deco.describe;
				break;
			case "MASTERGIFT":
				BaseGiftItem gift = BaseGiftItem.getInfoById(itemId);
				if (gift != null) name = gift.name;
				break;
			case "ITEM":
				BaseItems item = BaseItems.GetItemById(itemId);
				if (item != null) name = item.name;
				break;
			case "TITLE":
				name = BasePlayerTitle.GetPlayerTitleById(itemId);
				break;
			case "EPISODE":
			case "EVENT":
				// Events are resolved against the gacha event list.
				BaseEvent ev = BaseEvent.GetEventById(itemId, BaseGacha.arryEvents);
				if (ev != null) name = ev.storyName;
				break;
			case "VAR":
			// The Chinese type label is accepted as an alias of VAR. Only Gem, Coin and AP map to
			// display names.
			case "數值":
				switch (itemId)
				{
					case "Gem": name = AllTag.ParmaterNameGem; break;
					case "Coin": name = AllTag.ParmaterNameCoin; break;
					case "AP": name = AllTag.ParmaterNameAP; break;
				}
				break;
		}
		if (name == null)
			return null;
		CommonItemData data = new CommonItemData();
		data.name = name;
		return data;
	}

	#endregion

	#region 兌換

	/// <summary>
	/// 兌換獎勵: 先在本地發給獎勵(任務還要扣除繳交的材料與甜點), 再存到伺服器 (Save2DB.RewardItems)
	/// rewardType: EVENT,EPISODE,normal,special... ; act,itemId: 來源的類型與id
	/// </summary>
	public static void ExchangeReward(string rewardType, int newLevel, int enjoyCoin, string act, string itemId, ItemReward[] arryReward, ArrayList arryOverMission, Save2DB.OnCompleted callback, string cdKey = null, BaseMission.MissionRequire[] arryRequire = null, ArrayList arryCookies = null, bool isLoading = true)
	{
		// Collects every inventory change and mission update so that they reach the server in one
		// save call.
		RewardObject reward = new RewardObject();
		BaseMission theMission = null;
		// A mission is resolved only when the source is MISSION or QUEST. It drives the guest coin
		// formula, the material deductions and the completion marker below, and all three are
		// skipped when it is null.
		if (act == "MISSION" || act == "QUEST")
			theMission = BaseMission.getMissionById(act, itemId);

		if (arryReward != null)
		{
			for (int i = 0; i < arryReward.Length; i++)
			{
				ItemReward item = arryReward[i];
				if (item == null)
					continue;
				switch (item.type)
				{
					case "VAR":
					case "數值":
						// This id resets FullActionPoint to 0 locally and pushes an update with
						// count 0, ignoring the configured rewardCount.
						if (item.id == "飽食度")
						{
							Storage.UpdateStorage("ART", "FullActionPoint", 0);
							reward.PushRewardItem("ART", "FullActionPoint", 0, null, "update");
						}
						else if (item.id == "Coin" && theMission != null && theMission.pageName == "客人")
						{
							//委託的金幣: 甜點賣價x數量x3
							BaseRecipe recipe = BaseRecipe.getRecipeByID(BaseMission.GuestMissionRequire.id);
							// The configured rewardCount is ignored here. With a sale price of 20
							// and progressTotal 4, the coin reward is 20 × 4 × 3 = 240. The recipe
							// comes from the static GuestMissionRequire, and if it is not found no
							// coin is pushed at all.
							if (recipe != null)
								reward.PushRewardItem("VAR", "Coin", recipe.getCoin * theMission.progressTotal * 3);
						}
						else
						{
							reward.PushRewardItem("VAR", item.id, item.rewardCount);
						}
						break;
					case "EVENT":
					case "EPISODE":
						// Granted only if not already owned, and always as a count of 1, so
						// repeated rewards cannot duplicate a story or event.
						if (Storage.GetStorageCount(item.type, item.id) <= 0)
							reward.PushRewardItem(item.type, item.id, 1, null, "update");
						break;
					case "MISSION":
					case "QUEST":
						BaseMission mission = BaseMission.getMissionById(item.type, item.id);
						if (mission != null)
						{
							// Missions that are locked, hidden, already rewarded or failed are
							// restarted and flagged to show as new. A mission in any other state
							// is pushed with its current progress unchanged.
							if (mission.status == BaseMission.MISSION_STATUS.Lock || mission.status == BaseMission.MISSION_STATUS.Hiden || mission.status == BaseMission.MISSION_STATUS.Rewarded || mission.status == BaseMission.MISSION_STATUS.Failure)
							{
								mission.StartProgress();
								mission.isNew = true;
								mission.isPlayAppear = true;
							}
							reward.PushMissionProgress(mission);
						}
						break;
					default:
						// Every other type passes through with its configured id and count.
						reward.PushRewardItem(item.type, item.id, item.rewardCount);
						break;
				}
			}
		}

		//任務: 扣除繳交的材料與甜點, 記錄完成的考驗與委託
		if (arryRequire != null)
		{
			for (int i = 0; i < arryRequire.Length; i++)
			{
				BaseMission.MissionRequire require = arryRequire[i];
				// Only MAT requirements are deducted here, and only when a source mission exists;
				// the material id is resolved by the mission from the requirement.
				if (require.rule == "MAT" && theMission != null)
				{
					string matId = theMission.GetRequireId(require);
					// Deducts no more than is held: a requirement of 5 with 3 in stock pushes -3,
					// and with 0 in stock nothing is pushed.
					int count = Math.Min(require.requireValue, Storage.GetStorageCount("MAT", matId));
					if (count > 0)
						reward.PushRewardItem("MAT", matId, -count);
				}
			}
		}
		if (arryCookies != null)
		{
			for (int i = 0; i < arryCookies.Count; i++)
			{
				CookieSummary cookie = (CookieSummary)arryCookies[i];
				// Submitted cookies are removed using the same recipeId_star key that
				// GetCommonItemData splits apart.
				reward.PushRewardItem("COOKIE", cookie.cookieId + "_" + cookie.star, -cookie.count);
			}
		}
		if (theMission != null)
		{
			// Adds a completion counter item for master or guest missions; other page names add
			// nothing.
			switch (theMission.pageName)
			{
				case "師傅":
					reward.PushRewardItem("ITEM", "MasterQuestComplete", 1);
					break;
				case "客人":
					reward.PushRewardItem("ITEM", "GuestQuestComplete", 1);
					break;
			}
		}

		//升級時略過的任務
		JSONObject jsonOverMission = null;
		// Skipped missions are set to Rewarded in memory and serialized into their own JSON, which
		// is sent as a separate argument rather than merged into the main reward list.
		if (arryOverMission != null && arryOverMission.Count > 0)
		{
			RewardObject over = new RewardObject();
			for (int i = 0; i < arryOverMission.Count; i++)
			{
				BaseMission bm = (BaseMission)arryOverMission[i];
				bm.status = BaseMission.MISSION_STATUS.Rewarded;
				over.PushMissionProgress(bm);
			}
			jsonOverMission = over.arryItems;
		}

		// A newLevel of 0 or less means no level change. The level-up is applied locally before
		// the save call.
		if (newLevel > 0 && Player.myPlayer != null)
		{
			Player.myPlayer.LevelUp(newLevel);
		}

		// The server save receives all collected changes and reports back through the caller's
		// callback.
		Save2DB.RewardItems(rewardType, newLevel, enjoyCoin, act, itemId, reward.arryItems, jsonOverMission, callback, cdKey, isLoading);
	}

	//使用道具
	private static OnCompleted useCallback;
	/// <summary>
	/// useCount is pushed as the item's own delta as given, while the AP, Love and mission effects
	/// use its negation. For example, itemId "AP5" with useCount -1 calls AddActionPoint with 5 × 1
	/// = 5.
	/// </summary>
	public static void ConfrimedUse(string itemType, string itemId, int useCount, OnCompleted callback)
	{
		useCallback = callback;
		RewardObject reward = new RewardObject();
		reward.PushRewardItem(itemType, itemId, useCount);

		if (itemType == "ART")
		{
			int value = 0;
			// The text after the prefix must parse as an integer; "AP10" yields 10. A non-numeric
			// suffix skips the effect, leaving only the item delta and mission progress.
			if (itemId.StartsWith("AP") && int.TryParse(itemId.Substring("AP".Length), out value))
			{
				Player.myPlayer.AddActionPoint(value * -useCount, false);
				reward.PushRewardActionPoint();
			}
			else if (itemId.StartsWith("Love") && int.TryParse(itemId.Substring("Love".Length), out value))
			{
				reward.PushRewardItem("ITEM", "Love", value * -useCount);
			}
		}

		// Missions with the use rule advance by the negated count; a null result means none
		// matched.
		ArrayList arryMissions = BaseMission.AddProgressByRule("使用", -useCount, itemType, itemId);
		if (arryMissions != null)
		{
			for (int i = 0; i < arryMissions.Count; i++)
			{
				reward.PushMissionProgress((BaseMission)arryMissions[i]);
			}
		}

		// CompletedUse, not the caller's callback, is registered, so the callback runs only after
		// the result code is checked.
		Save2DB.SaveRewardObject("UseItem", false, reward.arryItems, CompletedUse, true);
	}

	/// <summary>
	/// The field is copied and cleared before invoking, so a callback that starts another use keeps
	/// its own new callback. On any code other than 1 the callback is dropped without being called.
	/// </summary>
	private static void CompletedUse(int resultCode, string resultScript)
	{
		OnCompleted back = useCallback;
		useCallback = null;
		if (resultCode == 1 && back != null)
		{
			back();
		}
	}

	#endregion

	/// <summary>
	/// Null, empty or unparsable text yields 0, because TryParse leaves result at 0 when it fails.
	/// </summary>
	private static int ParseInt(string value)
	{
		int result = 0;
		if (value != null && value.Length > 0)
			int.TryParse(value, out result);
		return result;
	}
}
