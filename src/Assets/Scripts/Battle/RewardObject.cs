using System;
using UnityEngine;

public class RewardObject
{
	public JSONObject arryItems;

	public RewardObject()
	{
		this.arryItems = new JSONObject(JSONObject.Type.ARRAY);
	}

	public void PushRewardActionPoint()
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		jSONObject.AddField("updateType", "actionPoint");
		jSONObject.AddField("actionPoint", Player.myPlayer.actionPoint);
		if (Player.myPlayer.updateActionTime.HasValue)
		{
			jSONObject.AddField("updateActionTime", EnjoySystemInfo.Local2ServerTime(Player.myPlayer.updateActionTime.Value));
		}
		else
		{
			jSONObject.AddField("updateActionTime", string.Empty);
		}
		this.arryItems.Add(jSONObject);
	}

	public void PushRewardWithoutStorage(string itemType, string itemId, int itemCount, string updateMode)
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		if (updateMode != "add")
		{
			jSONObject.AddField("updateType", updateMode);
		}
		jSONObject.AddField("itemType", itemType);
		jSONObject.AddField("itemId", itemId);
		jSONObject.AddField("addCount", itemCount);
		this.arryItems.Add(jSONObject);
	}

	public RewardObject.REWARD_SATAUS PushRewardItem(string itemType, string itemId, int itemCount = 1, string giftMsg = null, string updateMode = "add", bool isUnique = false)
	{
		RewardObject.REWARD_SATAUS result = RewardObject.REWARD_SATAUS.Normal;
		if (updateMode == "Gift")
		{
			this.PushRewardGift(itemType, itemId, itemCount, giftMsg);
			result = RewardObject.REWARD_SATAUS.Gift;
			return result;
		}
		string text = itemType;
		switch (text)
		{
		case "VAR":
		case "數值":
			switch (itemId)
			{
			case "Gem":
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
				Player.myPlayer.AddActionPoint(itemCount, false);
				this.PushRewardActionPoint();
				break;
			case "AddBillboardScore":
			{
				RankPlayer rankByID = RankPlayer.getRankByID(Member.myMember.uid);
				if (rankByID != null)
				{
					rankByID.score += itemCount;
				}
				this.PushRewardWithoutStorage(itemType, itemId, itemCount, updateMode);
				break;
			}
			default:
				Debug.LogWarning(string.Concat(new string[]
				{
					"RewardObject.PushRewardItem.",
					"位置的物品兌換...(",
					itemType,
					",",
					itemId,
					")"
				}));
				break;
			}
			break;
		case "MAT":
			if (updateMode == "update")
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			else
			{
				int storageCount = Storage.GetStorageCount(itemType, itemId);
				int num = storageCount + itemCount;
				int maxStorageMaterial = BaseParameters.GetMaxStorageMaterial();
				if (num > maxStorageMaterial)
				{
					if (giftMsg != null)
					{
						result = RewardObject.REWARD_SATAUS.Gift;
						this.PushRewardGift(itemType, itemId, itemCount, giftMsg);
					}
					else
					{
						num = maxStorageMaterial - storageCount;
						if (num > 0)
						{
							this.PushRewardStorage(itemType, itemId, num, updateMode);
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
				Debug.Log(string.Concat(new object[]
				{
					"心情值.itemType=",
					itemType,
					",itemId=",
					itemId,
					",itemCount=",
					itemCount
				}));
				int num2 = Storage.GetStorageCount(itemType, itemId);
				if (num2 == 0)
				{
					num2 = BaseParameters.townInitalMood;
				}
				num2 += itemCount;
				if (num2 > BaseParameters.townInitalMood)
				{
					num2 = BaseParameters.townInitalMood;
				}
				Storage.SetStorage(itemType, itemId, num2);
				this.PushRewardStorage(itemType, itemId, num2, "update");
			}
			else
			{
				this.PushRewardStorage(itemType, itemId, itemCount, updateMode);
			}
			break;
		}
		default:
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
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		jSONObject.AddField("updateType", updateMode);
		jSONObject.AddField("itemType", itemType);
		jSONObject.AddField("itemId", itemId);
		jSONObject.AddField("addCount", itemCount);
		this.arryItems.Add(jSONObject);
	}

	private void PushRewardGift(string itemType, string itemId, int itemCount, string giftMsg)
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		jSONObject.AddField("updateType", "gift");
		jSONObject.AddField("itemType", itemType);
		jSONObject.AddField("itemId", itemId);
		jSONObject.AddField("addCount", itemCount);
		jSONObject.AddField("keepDay", 14);
		jSONObject.AddField("message", giftMsg);
		this.arryItems.Add(jSONObject);
	}

	public void PushRewardAlbum(Album album)
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		jSONObject.AddField("updateType", "ALBUM");
		jSONObject.AddField("storyId", album.storyId);
		jSONObject.AddField("eventId", album.eventId);
		jSONObject.AddField("selections", album.selections);
		jSONObject.AddField("status", album.status);
		this.arryItems.Add(jSONObject);
	}

	private void PushRewardStorage(string itemType, string itemId, int itemCount, string updateMode)
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		if (updateMode != "add")
		{
			jSONObject.AddField("updateType", updateMode);
		}
		jSONObject.AddField("itemType", itemType);
		jSONObject.AddField("itemId", itemId);
		if (itemType == "RECIPE")
		{
			BaseRecipe recipeByID = BaseRecipe.getRecipeByID(itemId);
			jSONObject.AddField("recipeName", recipeByID.name);
		}
		if (itemId == "BattleTicket")
		{
			int num = 0;
			if (updateMode == "update")
			{
				Storage.SetStorage("ART", "BattleTicket", itemCount);
				num = itemCount;
			}
			else
			{
				num = Storage.AddStorage("ART", "BattleTicket", itemCount);
			}
			jSONObject.RemoveField("updateType");
			jSONObject.AddField("updateType", "update");
			jSONObject.AddField("addCount", num);
			if (Player.myPlayer.battleTicketTime.HasValue)
			{
				jSONObject.AddField("BtTime", EnjoySystemInfo.Local2ServerTime(Player.myPlayer.battleTicketTime.Value));
			}
			else
			{
				jSONObject.AddField("BtTime", "Now");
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
			jSONObject.AddField("addCount", itemCount);
		}
		this.arryItems.Add(jSONObject);
	}

	public void PushMissionProgress(BaseMission mission)
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.OBJECT);
		if (mission.isActiveQuest)
		{
			jSONObject.AddField("quest", "QUEST");
		}
		jSONObject.AddField("updateType", "MissionUpdate");
		jSONObject.AddField("missonId", mission.id);
		jSONObject.AddField("missonStatus", mission.status.ToString());
		if (mission.countEndTime.HasValue)
		{
			jSONObject.AddField("endTime", EnjoySystemInfo.Local2ServerTime(mission.countEndTime.Value));
		}
		if (mission.arryRequire != null)
		{
			int i;
			for (i = 0; i < mission.arryRequire.Length; i++)
			{
				jSONObject.AddField("progress" + i, mission.arryRequire[i].progress);
			}
			while (i < 2)
			{
				jSONObject.AddField("progress" + i, 0);
				i++;
			}
		}
		this.arryItems.Add(jSONObject);
	}

	public enum REWARD_SATAUS
	{
		Normal,
		Gift,
		Double
	}
}
