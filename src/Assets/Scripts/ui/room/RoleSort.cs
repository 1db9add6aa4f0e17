/*
 * Sorts RoleSD objects by descending local y, so y 0.3 comes before y -1.9; equal heights compare
 * as equal.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// SD角色前後排序: Y越大越後面, 先顯示
/// </summary>
public class RoleSort : IComparer
{
	public int Compare(object objX, object objY)
	{
		RoleSD roleX = (RoleSD)objX;
		RoleSD roleY = (RoleSD)objY;
		float posX = roleX.transform.localPosition.y;
		float posY = roleY.transform.localPosition.y;
		if (posX > posY)
		{
			return -1;
		}
		if (posX < posY)
		{
			return 1;
		}
		return 0;
	}
}
