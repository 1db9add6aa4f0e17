/*
 * Pop-up drop. openGui stores the item list, the action name and the callback, and shows the first
 * article's picture. jumpItem rolls each item's count and saves all items as one reward. It then
 * destroys itself and calls the stored callback before the one passed in.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 動作後掉出來的物品(烤箱收成、吃甜點...), 點了烤箱或客人離開時跳出來領取
/// </summary>
public class ActionItem : MonoBehaviour {
	ArrayList arryItems;		// BaseActionItem
	string action;
	EnjoyParameters.OnCompleted callback;	// 領取後

	public void openGui(ArrayList arryActItems, string act = null, EnjoyParameters.OnCompleted back = null)
	{
		arryItems = arryActItems;
		action = act;
		callback = back;
		if (arryItems != null && arryItems.Count > 0)
		{
			BaseActionItem first = arryItems[0] as BaseActionItem;
			UITexture picture = GetComponent<UITexture>();
			if (picture != null && first.itemType == "ART")
			{
				BaseArticle artItem = BaseArticle.GetBaseArticleById(first.itemId);
				if (artItem != null)
				{
					picture.mainTexture = EnjoyAsset.GetDemoPictureByPath(artItem.picture);
				}
			}
		}
	}

	/// <summary>
	/// 領取物品並消失
	/// </summary>
	public void jumpItem(EnjoyParameters.OnCompleted back)
	{
		if (arryItems != null && arryItems.Count > 0)
		{
			RewardObject reward = new RewardObject();
			for (int i = 0; i < arryItems.Count; i++)
			{
				BaseActionItem item = arryItems[i] as BaseActionItem;
				// Integer Random.Range excludes its maximum, hence the +1: min 2 and max 4 roll 2,
				// 3 or 4.
				item.tempCount = UnityEngine.Random.Range(item.itemCountMin, item.itemCountMax + 1);
				reward.PushRewardItem(item.itemType, item.itemId, item.tempCount);
			}
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Collect_Cake_button", 1);
			Save2DB.SaveRewardObject(action != null ? action : "ActionItem", false, reward.arryItems, null, false);
			// Clearing the list makes a later jumpItem grant nothing. The stored callback is
			// likewise cleared after one call.
			arryItems = null;
		}
		NGUITools.Destroy(gameObject);
		if (callback != null)
		{
			callback();
			callback = null;
		}
		if (back != null)
		{
			back();
		}
	}
}
