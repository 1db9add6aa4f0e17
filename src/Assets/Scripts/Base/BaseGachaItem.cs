/*
 * Maps a puzzle id back to its gacha item by reading the number after the last underscore as the
 * item's serial number within that gacha.
 */
using UnityEngine;
using System.Collections;

public class BaseGachaItem
{
	public static ArrayList arryGachaItems;
	public string gachaId;
	public string itemType;
	public string itemId;
	public int itemCount;
	public int isRare;
	public int isUnique;
	public bool isShow;
	public int gachaRate;
	public int serialNum;

	public static BaseGachaItem GetGachaItemByPuzzle(string gachaId,string puzzleId)
	{
		try{
			if(arryGachaItems != null)
			{
				int serial = -1;
				if(puzzleId != null && puzzleId.Length > 0)
				{
					string [] tarr = puzzleId.Split('_');
					if(tarr.Length > 0)
					{
						// Example: "pz_2_7" gives 7, and an id with no '_' is parsed whole. A
						// non-numeric suffix throws, which the catch logs before returning null.
						serial = int.Parse(tarr[tarr.Length - 1]);
					}
				}

				if(serial >= 0)
				{
					for(int i=0;i<arryGachaItems.Count;i++)
					{
						BaseGachaItem item = arryGachaItems[i] as BaseGachaItem;
						if(item.gachaId == gachaId && item.serialNum == serial)
						{
							return item;
						}
					}
				}
			}
		}catch(System.Exception e)
		{
			UnityEngine.Debug.Log("從拼圖編號找到轉蛋內容發生錯誤...."+e);
		}
		return null;
	}
}
