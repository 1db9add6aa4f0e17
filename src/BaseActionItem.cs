/*
 * Defines possible item drops tied to a player action and picks which of them fire at the current
 * server time.
 */
using UnityEngine;
using System;
using System.Collections;

public class BaseActionItem {
	public static ArrayList arryActionItems;
	public string action;
	public string cookieId;
	public string itemType;
	public string itemId;
	public int itemRate;
	public int itemCountMin;
	public int itemCountMax;
	public int eventTime;
	public int tempCount;
	
	public BaseActionItem() {
	}
	
	/// <summary>
	/// Keeps each entry whose action matches, whose cookieId is empty or equals recipeId, and for
	/// which BaseEventTimes.IsBaseEventTimes accepts its eventTime now; each kept entry is then
	/// rolled on its own. Range(10+i, 110+i) gives 100 consecutive values, so the remainder covers
	/// 0..99 evenly, and itemRate 30 passes on 31 of them (0 through 30). Returns null, not an
	/// empty list, when nothing passes.
	/// </summary>
	public static ArrayList RandomActionItems(string act, string recipeId="") {
		ArrayList rndArry = null;
		if (arryActionItems != null) {
			DateTime now = EnjoySystemInfo.ServerTimeNow();
			for (int i = 0; i < arryActionItems.Count; i++) {
				BaseActionItem baseActionItem = arryActionItems[i] as BaseActionItem;
				if (baseActionItem.action == act) {
					if (baseActionItem.cookieId == string.Empty || recipeId == baseActionItem.cookieId) {
						if (BaseEventTimes.IsBaseEventTimes(baseActionItem.eventTime, now)) {
							int rndValue = UnityEngine.Random.Range(10 + i, 110 + i) % 100;
							if (rndValue <= baseActionItem.itemRate) {
								if (rndArry == null) {
									rndArry = new ArrayList();
								}
								rndArry.Add(baseActionItem);
							}
						}
					}
				}
			}
		}
		return rndArry;
	}
}
