/*
 * Holds store item records in the static list arryStoreItems and offers lookups over it: oven
 * entries by level or id, cash items by platform, and items by product id or by type and id. Each
 * lookup is a linear scan that returns the first match. It returns null when the list is null or
 * nothing matches, except the platform filter, which returns an empty list. loadPackInfo turns
 * JSON pack entries into BaseStorePack objects, which can also be filled from XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseStoreItem
{
    public static ArrayList arryStoreItems;
    public string productId;
    public string plateform;
    public string type;
    public string id;
    public int quantity;
    public int serial;
    public string name;
    public string pageName;
    public int isShow;
    public string master;
    public string currency;
    public string currencyId;
    public int price;
    public string priceString;
    public int discount;
    public string descript;
    public System.Collections.ArrayList arrayPackList;
    public string picture;
    public System.DateTime endDate;

    /// <summary>
    /// Oven entries reuse quantity as the level. For example, level 3 returns the first item on the
    /// page named by the literal below whose quantity is 3.
    /// </summary>
    public static BaseStoreItem GetLeveUpOven(int level)
    {
        if (arryStoreItems != null)
        {
            for (int k = 0; k < arryStoreItems.Count; k++)
            {
                BaseStoreItem xr = (BaseStoreItem)arryStoreItems[k];
                if (xr.pageName == "烤箱" && xr.quantity == level)
                {
                    return xr;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Compares id as a string, so ovenIndex "2" does not match an id of "02".
    /// </summary>
    public static BaseStoreItem GetUnlockOven(string ovenIndex)
    {
        if (arryStoreItems != null)
        {
            for (int k = 0; k < arryStoreItems.Count; k++)
            {
                BaseStoreItem xr = (BaseStoreItem)arryStoreItems[k];
                if ((xr.pageName == "烤箱") && (xr.id == ovenIndex))
                {
                    return xr;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Always returns a new list, empty when nothing is loaded, so callers can iterate without a
    /// null check.
    /// </summary>
    public static System.Collections.ArrayList getCashItemByPlatform(string platType)
    {
        System.Collections.ArrayList retArray = new System.Collections.ArrayList();
        if (arryStoreItems != null)
        {
            for (int k = 0; k < arryStoreItems.Count; k++)
            {
                BaseStoreItem xr = (BaseStoreItem)arryStoreItems[k];
                if (xr.currency == "Cash" && xr.plateform == platType)
                {
                    retArray.Add(xr);
                }
            }
        }

        return retArray;
    }

    /// <summary>
    /// Matches productId, not the id field that the type-based lookups use.
    /// </summary>
    public static BaseStoreItem getItemById(string itemId)
    {
        if (arryStoreItems != null)
        {
            for (int k = 0; k < arryStoreItems.Count; k++)
            {
                BaseStoreItem xr = (BaseStoreItem)arryStoreItems[k];
                if (xr.productId == itemId)
                {
                    return xr;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 通过 物品类型和物品ID查找物品
    /// </summary>
    public static BaseStoreItem getItemByTypeTypeId(string itemType, string itemId, int quantity)
    {
        if (arryStoreItems != null)
        {
            for (int k = 0; k < arryStoreItems.Count; k++)
            {
                BaseStoreItem xr = (BaseStoreItem)arryStoreItems[k];
                // Quantity narrows the match, so one type and id can have several entries that
                // differ only in quantity.
                if ((xr.type == itemType) && (xr.id == itemId) && (xr.quantity == quantity))
                {
                    return xr;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Ignores quantity, so when several quantities share a type and id, the earliest in the list
    /// is returned.
    /// </summary>
    public static BaseStoreItem getItemByTypeTypeId(string itemType, string itemId)
    {
        if (arryStoreItems != null)
        {
            for (int k = 0; k < arryStoreItems.Count; k++)
            {
                BaseStoreItem xr = (BaseStoreItem)arryStoreItems[k];
                if ((xr.type == itemType) && (xr.id == itemId))
                {
                    return xr;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Builds a fresh list of BaseStorePack from JSON pack entries, and a null input yields an
    /// empty list. The result is returned, not stored in arrayPackList.
    /// </summary>
    public System.Collections.ArrayList loadPackInfo(List<JSONObject> packItemsList)
    {
        System.Collections.ArrayList arrayPack = new System.Collections.ArrayList();

        if (packItemsList != null)
        {
            foreach (JSONObject tm in packItemsList)
            {
                BaseStorePack xv = new BaseStorePack();

                xv.packId = EnjoyJson.GetFieldString(tm, "packId");
                xv.itemType = EnjoyJson.GetFieldString(tm, "itemType");
                xv.itemId = EnjoyJson.GetFieldString(tm, "itemId");
                xv.quantity = EnjoyJson.GetFieldInt(tm, "quantity");

                arrayPack.Add(xv);
            }
        }

        return arrayPack;
    }

}

/// <summary>
/// One entry of a pack: an item type and id with a quantity, tied to its pack by packId.
/// </summary>
public class BaseStorePack
{
    public string packId;
    public string itemType;
    public string itemId;
    public int quantity;

    public void loadData(System.Xml.XmlElement xe)
    {
        this.packId = xe.GetAttribute("packId");
        this.itemType = xe.GetAttribute("itemType");
        this.itemId = xe.GetAttribute("itemId");
        // GetAttribute gives an empty string when quantity is missing, so int.Parse throws a
        // FormatException in that case.
        this.quantity = int.Parse(xe.GetAttribute("quantity"));
    }
}
