/*
 * Looks up ad banners in the static arryBanners list by exact id or id prefix, draws a random one
 * from a prefix group, and orders banners by serialNum.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BaseAdBanner {
	public static ArrayList arryBanners;
	public string adId;
	public string picture;
	public string active;
	public int serialNum;
	public string parameters;
	
	public BaseAdBanner() {
	}
	
	public static BaseAdBanner GetAdBanner(string adId) {
		if (arryBanners != null) {
			for (int i = 0; i < arryBanners.Count; i++) {
				BaseAdBanner gin = (BaseAdBanner)arryBanners[i];
				if (adId == gin.adId){
					return gin;
				}
			}
		}
		return null;
	}
	
	//"ENJOY001","ENJOY002","ENJOY003"...
	public static ArrayList GetAdBannerStartWith(string adId) {
		// Stays null when no banner matches or none are loaded, so callers must check for null
		// rather than for an empty list.
		ArrayList subArry=null;
		if (arryBanners != null) {
			for (int i=0;i<arryBanners.Count;i++) {
				BaseAdBanner item=(BaseAdBanner)arryBanners[i];
				if (item.adId.StartsWith(adId)) {
					if (subArry==null) {
						subArry=new ArrayList();
					}
					subArry.Add(item);
				}
			}
		}
		return subArry;
	}
	
	public static BaseAdBanner RandomAdBannerStartWith(string adId)
	{
		ArrayList subArry=GetAdBannerStartWith(adId);
		if (subArry != null) {
			if (subArry.Count==1) {
				return (BaseAdBanner)subArry[0];
			}
			else if (subArry.Count>1) {
				//亂數出廠告
				int randomIndex = UnityEngine.Random.Range(501,1001+subArry.Count);
				randomIndex %= subArry.Count;
				return (BaseAdBanner)subArry[randomIndex];
			}
		}
		return null;
	}
}

/// <summary>
/// Sorts by ascending serialNum, with equal numbers comparing as 0.
/// </summary>
public class BaseAdBannerSort : IComparer
{
    public int Compare(object objX, object objY)
    {
        BaseAdBanner itemX = (BaseAdBanner)objX;
        BaseAdBanner itemY = (BaseAdBanner)objY;

        if (itemX.serialNum > itemY.serialNum)
        {
            return 1;
        }
        if (itemX.serialNum < itemY.serialNum)
        {
            return -1;
        }
        return 0;
    }
}
