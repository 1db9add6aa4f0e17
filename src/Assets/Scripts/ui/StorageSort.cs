/*
 * Orders Storage entries by ordinal item type, then by ordinal item id, so every "COOKIE" entry
 * comes before any "MAT" entry.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 倉庫排序: 依類型再依編號
/// </summary>
public class StorageSort : IComparer
{
	public int Compare(object objX, object objY)
	{
		Storage itemX = (Storage)objX;
		Storage itemY = (Storage)objY;
		int result = string.CompareOrdinal(itemX.itemType, itemY.itemType);
		if (result == 0)
		{
			result = string.CompareOrdinal(itemX.itemId, itemY.itemId);
		}
		return result;
	}
}
