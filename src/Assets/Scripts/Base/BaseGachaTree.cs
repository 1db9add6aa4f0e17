/*
 * Describes gacha tiers: each entry ties a gacha id and layer number to a reward and to the ids
 * that must be collected for it. Static lookups search the shared list by gacha, layer or
 * collected id. Instance methods read Storage counts to report progress, eligibility and whether
 * the reward is already owned.
 */
using UnityEngine;
using System.Collections;

public class BaseGachaTree
{
	public static ArrayList arryGachaTree;
	public string gachaId;
	public int layer;
	public string picture;
	public string rewardType;
	public string rewardId;
	public string collectType;
	public string [] collectId;

	public static bool IsGachaed(string gachaId)
	{
		if(arryGachaTree != null)
		{
			for(int i =0;i<arryGachaTree.Count;i++)
			{
				BaseGachaTree item = arryGachaTree[i] as BaseGachaTree;
				if(item.gachaId == gachaId)
				{
					if(item.collectType == "PUZZLE" || item.collectType == "ART")
					{
						for(int j=0;j<item.collectId.Length;j++)
						{
							// Returns true as soon as one required id is owned neither as a puzzle
							// nor as an art piece. It returns false when every id is owned or the
							// gacha has no puzzle or art entries.
							if(Storage.GetStorageCount("PUZZLE",item.collectId[j]) <= 0 && Storage.GetStorageCount("ART",item.collectId[j]) <= 0)//only puzzle and art
							{
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}

	public static BaseGachaTree GetGachaTreeByLayerId(string gachaId,int layer)
	{
		if(arryGachaTree != null)
		{
			for(int i =0;i<arryGachaTree.Count;i++)
			{
				BaseGachaTree item = arryGachaTree[i] as BaseGachaTree;
				if(item.gachaId == gachaId && item.layer == layer)
				{
					return item;
				}				
			}
		}
		return null;
	}

	public static ArrayList GetGachaTreeById(string gachaId,int layer = -1)
	{
		ArrayList arry = new ArrayList();
		if(arryGachaTree != null)
		{
			for(int i =0;i<arryGachaTree.Count;i++)
			{
				BaseGachaTree item = arryGachaTree[i] as BaseGachaTree;
				if(item.gachaId == gachaId)
				{
					// A positive layer selects the band strictly between its tens, so layer 2
					// keeps layers 21 to 29 and excludes 20 and 30. The default -1, or 0, returns
					// every entry of the gacha. A new list is built on each call and is empty when
					// nothing matches.
					if(layer > 0)
					{
						if(item.layer > 10*layer && item.layer < 10*(layer+1))
						{
							arry.Add(item);		
						}
					}else{
						arry.Add(item);	
					}
				}				
			}
		}
		return arry;
	}

	public bool IsRewardAble()
	{
		// A null or empty collection list counts as complete, so such an entry is always
		// rewardable.
		if(collectId != null && collectId.Length > 0)
		{
			for(int i = 0;i<collectId.Length;i++)
			{
				if(Storage.GetStorageCount(collectType,collectId[i]) <= 0)
				{
					return false;
				}
			}
		}
		return true;
	}

	public bool IsRewarded()
	{
		if(Storage.GetStorageCount(rewardType,rewardId) > 0)
		{
			return true;
		}
		return false;
	}

	public string GetPregress()
	{
		int total = 0;
		int have = 0;

		if(collectId != null && collectId.Length > 0)
		{
			for(int i = 0;i<collectId.Length;i++)
			{
				total++;
				if(Storage.GetStorageCount(collectType,collectId[i]) > 0)
				{
					have++;
				}
			}
		}

		// Example: five ids with two owned gives "2/5", and no ids gives "0/0".
		return have+"/"+total;
	}

	public string GetProgressNotify()
	{
		int total = 0;
		int have = 0;
		
		if(collectId != null && collectId.Length > 0)
		{
			for(int i = 0;i<collectId.Length;i++)
			{
				total++;
				if(Storage.GetStorageCount(collectType,collectId[i]) > 0)
				{
					have++;
				}
			}
		}

		// Once everything is owned, including the empty case where 0 >= 0, the notify tag replaces
		// the count.
		if(have >= total)
			return AllTag.GachaProgressNotify;
		return have+"/"+total;
	}

	public static BaseGachaTree GetGachaTreeByPuzzle(string gachaId,string puzzle)
	{
		if(arryGachaTree != null)
		{
			for(int i =0;i<arryGachaTree.Count;i++)
			{
				BaseGachaTree item = arryGachaTree[i] as BaseGachaTree;
				if(item.gachaId == gachaId)
				{
					Debug.Log("it.collectType="+item.collectType);
					if(item.collectType == "PUZZLE" || item.collectType == "ART" || item.collectType == "EPISODE")
					{
						for(int j=0;j<item.collectId.Length;j++)
						{
							Debug.Log ("it.collectId["+j+"]="+item.collectId[j]);
							if(item.collectId[j] == puzzle)
							{
								return item;
							}
						}
					}
				}
			}
		}
		return null;
	}
}
