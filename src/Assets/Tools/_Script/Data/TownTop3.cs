/*
 * Holds the top-three players for each town house in the shared static list arryTop3, which is
 * filled elsewhere. The lookups here scan that list in order and return the first match, or null
 * when the list is unset or nothing matches. Each entry also carries layout positions and greeting
 * texts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 城鎮各房子的江湖前三名 (祝福與嫉妒)
/// </summary>
public class TownTop3
{
	public static ArrayList arryTop3;

	public int uid;
	public int serialNum;			// 名次
	public string houseId;			// 所在的房子
	public string picture;
	public float picX;
	public float picY;
	public float playerX;			// 玩家對話框位置
	public float playerY;
	public float masterX;			// 秘書對話框位置
	public float masterY;
	public float boardX;			// 祝福/嫉妒看板位置
	public float boardY;
	public string talkScript;		// dao/Town/ 的對話劇本
	public int blessing;			// 祝福數
	public int jealousness;			// 嫉妒數
	public string lastname;
	public string firstname;
	public string hello;
	public string townHello;

	public TownTop3()
	{
	}

	public static TownTop3 GetTop3ByHouse(string houseId)
	{
		if (arryTop3 != null) {
			for (int i = 0; i < arryTop3.Count; i++) {
				TownTop3 top3 = (TownTop3)arryTop3[i];
				if (top3.houseId == houseId) {
					return top3;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 依uid找, 也接受地圖上物件的名字 "Top3Player_" + uid
	/// </summary>
	public static TownTop3 GetTop3ByUid(string uid)
	{
		if (uid == null) {
			return null;
		}
		// A map object name such as "Top3Player_42" is cut down to "42" before it is compared with
		// each uid as text.
		if (uid.StartsWith("Top3Player_")) {
			uid = uid.Substring("Top3Player_".Length);
		}
		if (arryTop3 != null) {
			for (int i = 0; i < arryTop3.Count; i++) {
				TownTop3 top3 = (TownTop3)arryTop3[i];
				if (top3.uid.ToString() == uid) {
					return top3;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 有祝福券才能祝福或嫉妒
	/// </summary>
	public static bool IsFeelTops()
	{
		return Storage.GetStorageCount("ART", "BlessTicket") > 0;
	}

	/// <summary>
	/// 對秘書說的話; 自己是前三名時用自己最新的設定
	/// </summary>
	public string GetTownHello()
	{
		// When this entry is the local player, their current townHello is used instead of the
		// stored copy.
		if (Player.myPlayer != null && Player.myPlayer.uid == this.uid) {
			return Player.myPlayer.townHello;
		}
		return this.townHello;
	}
}
