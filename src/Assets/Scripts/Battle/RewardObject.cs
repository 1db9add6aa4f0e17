/*
 * Applies rewards to the local player's state (currencies, storage, achievements, recipes) and
 * records each change as a JSON object appended to arryItems, the array that every Push method
 * writes to. PushRewardItem is the dispatcher: it chooses a branch by item type, may turn a reward
 * into a gift entry when storage is full, or skip it as a duplicate, and returns a status telling
 * the caller which happened. Local state is changed during the push, so the array describes
 * changes already applied; callers read arryItems once they have finished pushing.
 */
using System;
using UnityEngine;

public class RewardObject
{
	/// <summary>
	/// Entries accumulate in push order; each private or public Push helper appends exactly one
	/// object, while PushRewardItem may append none.
	/// </summary>
	public JSONObject arryItems;

	public RewardObject()
	{
		this.arryItems = new JSONObject(JSONObject.Type.ARRAY);
	}

	public void PushRewardActionPoint()
	{
		JSONObject jsonItem = new JSONObject(JSONObject.Type.OBJECT);
		jsonItem.AddField("updateType", "actionPoint");
		// Records the player's resulting action point total, not the amount just granted.
		jsonItem.AddField("actionPoint", Player.myPlayer.actionPoint);
		if (Player.myPlayer.updateActionTime.HasValue)
		{
			jsonItem.AddField("updateActionTime", EnjoySystemInfo.Local2ServerTime(Player.myPlayer.updateActionTime.Value));
		}
		else
		{
			jsonItem.AddField("updateActionTime", string.Empty);
		}
		this.arryItems.Add(jsonItem);
	}

	public void PushRewardWithoutStorage(string itemType, string itemId, int itemCount, string updateMode)
	{
		JSONObject jsonItem = new JSONObject(JSONObject.Type.OBJECT);
		// "add" is the default mode and leaves updateType out; any other mode, such as "update",
		// is written out explicitly.
		if (updateMode != "add")
		{
			jsonItem.AddField("updateType", updateMode);
		}
		jsonItem.AddField("itemType", itemType);
		jsonItem.AddField("itemId", itemId);
		jsonItem.AddField("addCount", itemCount);
		this.arryItems.Add(jsonItem);
	}

	public RewardObject.REWARD_SATAUS PushRewardItem(string itemType, string itemId, int itemCount = 1, string giftMsg = null, string updateMode = "add", bool isUnique = false)
	{
		RewardObject.REWARD_SATAUS result = RewardObject.REWARD_SATAUS.Normal;
		// Checked before the type switch, so a "Gift" reward of any type becomes only a gift entry
		// and changes no local state.
		if (updateMode == "Gift")
		{
			this.PushRewardGift(itemType, itemId, itemCount, giftMsg);
			result = RewardObject.REWARD_SATAUS.Gift;
			return result;
		}
		switch (itemType)
		{
		case "VAR":
		case "數值":
			switch (itemId)
			{
			case "Gem":
				// "update" overwrites the balance and any other mode adds to it; for example, with
				// 100 coins and itemCount 20, update gives 20 and add gives 120.
				if (updateMode == "update")
				{
					Player.myPlayer.enjoyCoin = itemCount;
				}
				else
				{
					Player.myPlayer.enjoyCoin += itemCount;
				}
				this.PushRewardWithoutStorage(itemType, itemId, itemCount, updateMode);
				break;
			case "Coin":
				if (updateMode == "update")
				{
					Player.myPlayer.gameCoin = itemCount;
				}
				else
				{
					Player.myPlayer.gameCoin += itemCount;
				}
				this.PushRewardWithoutStorage(itemType, itemId, itemCount, updateMode);
				break;
			case "AP":
				// AP ignores updateMode; the entry carries the resulting total from
				// PushRewardActionPoint rather than itemCount.
				Player.myPlayer.AddActionPoint(itemCount, false);
				this.PushRewardActionPoint();
				break;
			case "AddBillboardScore":
			{
				// The score changes only if the player has a rank entry, but the JSON entry is
				// pushed either way.
				RankPlayer rankByID = RankPlayer.getRankByID(Member.myMember.uid);
				if (rankByID != null)
				{
					rankByID.score += itemCount;
				}
				this.PushRewardWithoutStorage(itemType, itemId, itemCount, updateMode);
				break;
			}
			// Unknown ids are logged and produce no entry, and the result stays Normal.
			default:
				Debug.LogWarning("RewardObject.PushRewardItem." + "位置的物品兌換...(" + itemType + "," + itemId + ")");
				break;
			}
			break;
		case "MAT":
			// An "update" sets the stored amount directly and is not checked against the material
			// cap.
			if (updateMode == "update")
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			else
			{
				int storageCount = Storage.GetStorageCount(itemType, itemId);
				int count = storageCount + itemCount;
				int maxStorageMaterial = BaseParameters.GetMaxStorageMaterial();
				// Example with cap 100, 95 stored and a reward of 10: count is 105, so with
				// giftMsg all 10 go to a gift; without it only 5 are stored, and nothing is pushed
				// if storage is already at or over the cap.
				if (count > maxStorageMaterial)
				{
					if (giftMsg != null)
					{
						result = RewardObject.REWARD_SATAUS.Gift;
						this.PushRewardGift(itemType, itemId, itemCount, giftMsg);
					}
					else
					{
						count = maxStorageMaterial - storageCount;
						if (count > 0)
						{
							this.PushRewardStorage(itemType, itemId, count, updateMode);
						}
					}
				}
				else
				{
					this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
				}
			}
			break;
		case "DECORATION":
			// An item that is already stored, or already waiting as a gift, yields Double with no
			// entry; the itemCount > 0 test lets zero or negative counts skip both checks and go
			// straight to storage.
			if (itemCount > 0 && (Storage.GetStorageCount(itemType, itemId) > 0 || MessageGift.HasTheSameItem(itemType, itemId)))
			{
				result = RewardObject.REWARD_SATAUS.Double;
			}
			else if (itemCount > 0 && Storage.GetStorageCountByType(itemType) >= BaseParameters.GetMaxStorageDecoration())
			{
				result = RewardObject.REWARD_SATAUS.Gift;
				this.PushRewardGift(itemType, itemId, itemCount, giftMsg);
			}
			else
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			break;
		case "DRESS":
			// Same rules as DECORATION but without the itemCount test, so any count can be
			// reported as Double or diverted to a gift.
			if (Storage.GetStorageCount(itemType, itemId) > 0 || MessageGift.HasTheSameItem(itemType, itemId))
			{
				result = RewardObject.REWARD_SATAUS.Double;
			}
			else if (Storage.GetStorageCountByType(itemType) >= BaseParameters.GetMaxStorageDress())
			{
				result = RewardObject.REWARD_SATAUS.Gift;
				this.PushRewardGift(itemType, itemId, itemCount, giftMsg);
			}
			else
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			break;
		case "RECIPE":
			// Only a recipe missing from the HISTORYRECIPE storage is unlocked and pushed;
			// otherwise nothing is recorded and the result stays Normal.
			if (Storage.GetStorageCount("HISTORYRECIPE", itemId) == 0)
			{
				BaseRecipe recipeByID = BaseRecipe.getRecipeByID(itemId);
				recipeByID.setUnlock();
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			break;
		case "PUZZLE":
			if (Storage.GetStorageCount(itemType, itemId) > 0 || MessageGift.HasTheSameItem(itemType, itemId))
			{
				result = RewardObject.REWARD_SATAUS.Double;
			}
			else
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			break;
		case "ACHIEVE":
			BaseAchieve.AddAchieveProgress(itemId, itemCount);
			this.PushRewardAchieve(itemType, itemId, itemCount, updateMode);
			break;
		case "MOOD":
		{
			if (updateMode == "add")
			{
				Debug.Log("心情值.itemType=" + itemType + ",itemId=" + itemId + ",itemCount=" + itemCount);
				// A stored mood of 0 counts as townInitalMood, and the sum is capped at it; with a
				// cap of 100, stored 0 plus -20 gives 80, and stored 90 plus 20 gives 100. The
				// entry is sent as "update" carrying the resulting value.
				int mood = Storage.GetStorageCount(itemType, itemId);
				if (mood == 0)
				{
					mood = BaseParameters.townInitalMood;
				}
				mood += itemCount;
				if (mood > BaseParameters.townInitalMood)
				{
					mood = BaseParameters.townInitalMood;
				}
				Storage.SetStorage(itemType, itemId, mood);
				this.PushRewardStorage(itemType, itemId, mood, "update");
			}
			else
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			break;
		}
		default:
			// isUnique applies the same duplicate test to types with no branch of their own;
			// otherwise the item is always stored.
			if (isUnique)
			{
				if (Storage.GetStorageCount(itemType, itemId) > 0 || MessageGift.HasTheSameItem(itemType, itemId))
				{
					result = RewardObject.REWARD_SATAUS.Double;
				}
				else
				{
					this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
				}
			}
			else
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			break;
		}
		return result;
	}

	private void PushRewardAchieve(string itemType, string itemId, int itemCount, string updateMode)
	{
		JSONObject jsonItem = new JSONObject(JSONObject.Type.OBJECT);
		jsonItem.AddField("updateType", updateMode);
		jsonItem.AddField("itemType", itemType);
		jsonItem.AddField("itemId", itemId);
		jsonItem.AddField("addCount", itemCount);
		this.arryItems.Add(jsonItem);
	}

	private void PushRewardGift(string itemType, string itemId, int itemCount, string giftMsg)
	{
		JSONObject jsonItem = new JSONObject(JSONObject.Type.OBJECT);
		jsonItem.AddField("updateType", "gift");
		jsonItem.AddField("itemType", itemType);
		jsonItem.AddField("itemId", itemId);
		jsonItem.AddField("addCount", itemCount);
		// keepDay is fixed at 14, and message may be null when the caller gave no giftMsg.
		jsonItem.AddField("keepDay", 14);
		jsonItem.AddField("message", giftMsg);
		this.arryItems.Add(jsonItem);
	}

	public void PushRewardAlbum(Album album)
	{
		JSONObject jsonItem = new JSONObject(JSONObject.Type.OBJECT);
		jsonItem.AddField("updateType", "ALBUM");
		jsonItem.AddField("storyId", album.storyId);
		jsonItem.AddField("eventId", album.eventId);
		jsonItem.AddField("selections", album.selections);
		jsonItem.AddField("status", album.status);
		this.arryItems.Add(jsonItem);
	}

	private void PushRewardStorage(string itemType, string itemId, int itemCount, string updateMode)
	{
		JSONObject jsonItem = new JSONObject(JSONObject.Type.OBJECT);
		if (updateMode != "add")
		{
			jsonItem.AddField("updateType", updateMode);
		}
		jsonItem.AddField("itemType", itemType);
		jsonItem.AddField("itemId", itemId);
		// Recipe entries also carry the recipe's name, looked up by id.
		if (itemType == "RECIPE")
		{
			BaseRecipe recipeByID = BaseRecipe.getRecipeByID(itemId);
			jsonItem.AddField("recipeName", recipeByID.name);
		}
		// Battle tickets are always kept under "ART" whatever itemType was passed, and the entry
		// reports an absolute count: itemCount on update, or the value AddStorage returns on add.
		if (itemId == "BattleTicket")
		{
			int ticketCount = 0;
			if (updateMode == "update")
			{
				Storage.SetStorage("ART", "BattleTicket", itemCount);
				ticketCount = itemCount;
			}
			else
			{
				ticketCount = Storage.AddStorage("ART", "BattleTicket", itemCount);
			}
			// Removed first because a non-"add" mode has already written updateType, so the entry
			// ends with a single "update".
			jsonItem.RemoveField("updateType");
			jsonItem.AddField("updateType", "update");
			jsonItem.AddField("addCount", ticketCount);
			if (Player.myPlayer.battleTicketTime.HasValue)
			{
				jsonItem.AddField("BtTime", EnjoySystemInfo.Local2ServerTime(Player.myPlayer.battleTicketTime.Value));
			}
			else
			{
				// "Now" is sent when the player has no battleTicketTime.
				jsonItem.AddField("BtTime", "Now");
			}
		}
		else
		{
			if (updateMode == "update")
			{
				Storage.SetStorage(itemType, itemId, itemCount);
			}
			else
			{
				Debug.Log("增加庫存..." + itemType + "," + itemId + "," + itemCount);
				Storage.AddStorage(itemType, itemId, itemCount);
			}
			// For all other items addCount is the requested itemCount, whether it was set or
			// added.
			jsonItem.AddField("addCount", itemCount);
		}
		this.arryItems.Add(jsonItem);
	}

	public void PushMissionProgress(BaseMission mission)
	{
		JSONObject jsonItem = new JSONObject(JSONObject.Type.OBJECT);
		// The quest field appears only for active quests.
		if (mission.isActiveQuest)
		{
			jsonItem.AddField("quest", "QUEST");
		}
		jsonItem.AddField("updateType", "MissionUpdate");
		jsonItem.AddField("missonId", mission.id);
		jsonItem.AddField("missonStatus", mission.status.ToString());
		if (mission.countEndTime.HasValue)
		{
			jsonItem.AddField("endTime", EnjoySystemInfo.Local2ServerTime(mission.countEndTime.Value));
		}
		if (mission.arryRequire != null)
		{
			int i;
			for (i = 0; i < mission.arryRequire.Length; i++)
			{
				jsonItem.AddField("progress" + i, mission.arryRequire[i].progress);
			}
			// Pads the fields so progress0 and progress1 always exist; one requirement gives
			// progress0 from it and progress1 as 0, while three give progress0 to progress2 with
			// no padding. A null arryRequire writes no progress fields.
			while (i < 2)
			{
				jsonItem.AddField("progress" + i, 0);
				i++;
			}
		}
		this.arryItems.Add(jsonItem);
	}

	/// <summary>
	/// Normal means the reward was applied or recorded, Gift means it went to a gift entry, and
	/// Double means the item was already owned and nothing was pushed.
	/// </summary>
	public enum REWARD_SATAUS
	{
		Normal,
		Gift,
		Double
	}
}
