/*
 * Shows another player's figure in a list by passing that player's dress list to the child RoleSD,
 * which redraws the outfit.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 朋友、排行清單裡的人物展示: 穿上該玩家的衣服
/// </summary>
public class PlayerDemo : MonoBehaviour {
	int uid;
	string[] arryTextures;		// 穿衣貼圖

	public void OpenGui(int playerUid, ArrayList arrayDresses)
	{
		uid = playerUid;
		arryTextures = BaseDress.GetTextures(arrayDresses);
		RoleSD role = GetComponentInChildren<RoleSD>();
		if (role != null)
		{
			role.UpdateDresses(arrayDresses);
		}
	}
}
