/*
 * Keeps the loaded gacha definitions and event records in static lists and answers queries about
 * them using Storage counts. CaculateGachaResult first asks IsGachaed whether a guaranteed draw is
 * due. It then builds a weighted pool from this gacha's entries in BaseGachaItem.arryGachaItems
 * and passes it to RandomItem. The event helpers scan arryEvents by chapter and chapter name,
 * testing "EPISODE" counts or the Album status. Both static lists must be filled from elsewhere
 * before these methods are used, and IsGachaed and GetProgressNotify also need
 * BaseGachaItem.arryGachaItems to be non-null.
 */
using UnityEngine;
using System.Collections;

public class BaseGacha
{
	public static ArrayList arryGachas;
	public static ArrayList arryEvents;
	public string gachaId;
	public string gachaName;
	public int replaceMode;
	public string doubleBG;
	public string puzzleBG;
	public string ticketId;
	public string descript;
	public string rateDescript;
	public int promiseTimes;
	public string doubleItemId;
	public string fullItemType;
	public string fullItemId;
	public int fullItemCount;

	/// <summary>
	/// 获得转蛋的内容
	/// </summary>
	public static BaseGacha GetGachaById(string id)
	{
		// A null list gives null; if ids repeat, the first match in list order is returned.
		if(arryGachas != null)
		{
			for(int i=0;i<arryGachas.Count;i++)
			{
				BaseGacha mGacha = arryGachas[i] as BaseGacha;
				if(mGacha.gachaId == id)
				{
					return mGacha;
				}
			}
		}
		return null;
	}

	/// <summary>自行计算转蛋
	/// </summary>
	public BaseGachaItem CaculateGachaResult(string costType,int cost,int gachTimes)
	{
		BaseGachaItem gItem = null;
		bool getRare = false;

		if (IsGachaed())
        {
			if(promiseTimes > 0)
			{
				// The stored count is only read here, not written, so the next draw number is
				// count+1. Example: promiseTimes 10 and a stored 9 give tempT 10, and 10 % 10 == 0
				// sets getRare.
				int tempT = Storage.GetStorageCount("ART","Times"+gachaId);
				tempT = tempT+1;
				if(tempT > 0 && tempT % promiseTimes == 0)//first + 1,and must +1
				{
					getRare = true;
				}
			}else{
			}
		}else
        {

		}

		if(BaseGachaItem.arryGachaItems != null)
		{
			int weight = 0;
			ArrayList arry = new ArrayList();
			for(int i=0;i<BaseGachaItem.arryGachaItems.Count;i++)
			{
				BaseGachaItem item = BaseGachaItem.arryGachaItems[i] as BaseGachaItem;
				if(item.gachaId == gachaId)
				{
					// On a guaranteed draw, any entry already held is dropped from the pool. That
					// means a PUZZLE or ART count under "gachaId_serialNum", or a DRESS or
					// DECORATION that is owned or pending in MessageGift. If every entry is
					// dropped, the pool is empty, weight is 0, and RandomItem returns null.
					if(getRare)
					{
						if(Storage.GetStorageCount("PUZZLE",gachaId+"_"+item.serialNum) >= 1 || 
							Storage.GetStorageCount("ART",gachaId+"_"+item.serialNum) >= 1 || 
							(item != null && (item.itemType=="DRESS" || item.itemType=="DECORATION") && (Storage.GetStorageCount(item.itemType,item.itemId) >= 1 || MessageGift.HasTheSameItem(item.itemType,item.itemId))))
						{
							//not rare
						}else{
							arry.Add(item);
							weight += item.gachaRate;
						}
					}else{
						arry.Add(item);
						weight += item.gachaRate;
					}
				}
			}

			// gItem stays null when arryGachaItems is null.
			gItem = RandomItem(arry,weight);
		}
		return gItem;
	}

	/// <summary>
	/// Mode 0 is true as soon as one of this gacha's entries passes the not-held test. Mode 1 is
	/// always true. Mode 2 defers to BaseGachaTree, and otherwise needs an entry that is not held,
	/// has isRare &gt; 0 and has no item count or pending gift. Any other mode returns false.
	/// </summary>
	public bool IsGachaed()
	{
		switch(replaceMode)
		{
		case 0://未选部分的转蛋
			for(int i=0;i<BaseGachaItem.arryGachaItems.Count;i++)
			{
				BaseGachaItem item = BaseGachaItem.arryGachaItems[i] as BaseGachaItem;
				if(item.gachaId == gachaId)
				{
					if(Storage.GetStorageCount("PUZZLE",gachaId+"_"+item.serialNum) >= 1 || 
					   Storage.GetStorageCount("ART",gachaId+"_"+item.serialNum) >= 1 || 
					   (item != null && (item.itemType=="DRESS" || item.itemType=="DECORATION") && (Storage.GetStorageCount(item.itemType,item.itemId) >= 1 || MessageGift.HasTheSameItem(item.itemType,item.itemId))))
					{

					}else{
						return true;
					}
				}
			}
			break;
		case 1://固定重复
			return true;
		case 2://树状重复
			if(BaseGachaTree.IsGachaed(gachaId))
			{
				return true;
			}else{
				for(int i=0;i<BaseGachaItem.arryGachaItems.Count;i++)
				{
					BaseGachaItem item = BaseGachaItem.arryGachaItems[i] as BaseGachaItem;
					if(item.gachaId == gachaId)
					{
						if(Storage.GetStorageCount("PUZZLE",gachaId+"_"+item.serialNum) >= 1 || 
						   Storage.GetStorageCount("ART",gachaId+"_"+item.serialNum) >= 1 || 
						   (item != null && (item.itemType=="DRESS" || item.itemType=="DECORATION") && (Storage.GetStorageCount(item.itemType,item.itemId) >= 1 || MessageGift.HasTheSameItem(item.itemType,item.itemId))))
						{
							continue;
						}
						if(item.isRare > 0 && Storage.GetStorageCount(item.itemType,item.itemId) <= 0 && !MessageGift.HasTheSameItem(item.itemType,item.itemId))
						{
							return true;
						}
					}
				}
			}
			break;
		}
		return false;
	}

	public static BaseGachaItem RandomItem(ArrayList arryItems,int weight)
	{
		// Zero or negative total weight skips the draw and returns the first entry, or null for an
		// empty or null list.
		if(weight <= 0)
			return (arryItems != null && arryItems.Count > 0) ? arryItems[0] as BaseGachaItem : null;
		// Range(int, int) excludes its upper bound, so the roll is 101..1100+weight, and the
		// modulo folds it into 0..weight-1. Example: rates 30 and 70 give weight 100. A roll of
		// 1145 becomes 45, which is not below 30, so the cumulative total moves to 30; 45 is below
		// 100, so the second entry is chosen.
		int rdRandom = UnityEngine.Random.Range (101, 1101 + weight);
		rdRandom %= weight;

		if(arryItems != null)
		{
			int tempWeight = 0;

			for(int i=0;i<arryItems.Count;i++)
			{
				BaseGachaItem mItem = arryItems[i] as BaseGachaItem;
				if(rdRandom < tempWeight+(int)mItem.gachaRate)
				{
					return mItem;
				}else{
					tempWeight +=(int) mItem.gachaRate;
				}
			}
			// This is reached only if the rates in the list add up to no more than the roll, for
			// example when the weight passed in exceeds their sum.
			return arryItems[0] as BaseGachaItem;
		}
		return null;
	}

	/// <summary>
	/// Returns true at the first matching event whose "EPISODE" count is positive.
	/// </summary>
	public static bool HasEventOpened(string chapter,string chapterName)
	{
		if(arryEvents != null)
		{
			for(int i=0;i<arryEvents.Count;i++)
			{
				BaseEvent item = arryEvents[i] as BaseEvent;
				if(item.chapter == chapter && item.chapterName == chapterName)
				{
					if(Storage.GetStorageCount("EPISODE",item.id) > 0){
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Counts the same matches that HasEventOpened stops at.
	/// </summary>
	public static int GetEventOpened(string chapter,string chapterName)
	{
		int number = 0;
		if(arryEvents != null)
		{
			for(int i=0;i<arryEvents.Count;i++)
			{
				BaseEvent item = arryEvents[i] as BaseEvent;
				if(item.chapter == chapter && item.chapterName == chapterName)
				{
					if(Storage.GetStorageCount("EPISODE",item.id) > 0){
						number++;
					}
				}
			}
		}
		return number;
	}

	/// <summary>
	/// Counts every event in the chapter and chapter name, whether opened or not.
	/// </summary>
	public static int SummaryChapterEvents(string chapter,string chapterName)
	{
		int number = 0;
		if(arryEvents != null)
		{
			for(int i=0;i<arryEvents.Count;i++)
			{
				BaseEvent item = arryEvents[i] as BaseEvent;
				if(item.chapter == chapter && item.chapterName == chapterName)
				{
					number ++;
				}
			}
		}
		return number;
	}

	public static int GetEventStatus(string eventId)//0:have finished; 1:will finish but not be finished; -1:never open;
	{
		// An event with no Album is reported as 0.
		Album temp = Album.GetAlbumByEventId(eventId);
		if(temp != null)
		{
			return temp.status;
		}
		return 0;
	}

	/// <summary>
	/// Matches on chapter alone; true if any of its events has Album status 1.
	/// </summary>
	public static bool HasNeverReadChapter(string chapter)
	{
		if(arryEvents != null)
		{
			for(int i=0;i<arryEvents.Count;i++)
			{
				BaseEvent item = arryEvents[i] as BaseEvent;
				if(item.chapter == chapter)
				{
					int result = GetEventStatus(item.id);
					if(result == 1){
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool HasNeverReadChapterName(string chapter,string chapterName)
	{
		if(arryEvents != null)
		{
			for(int i=0;i<arryEvents.Count;i++)
			{
				BaseEvent item = arryEvents[i] as BaseEvent;
				if(item.chapter == chapter && item.chapterName == chapterName)
				{
					int result = GetEventStatus(item.id);
					if(result == 1){
						return true;
					}
				}
			}
		}
		return false;
	}

	public static BaseEvent GetGachaEventById(string eventId)
	{
		if(arryEvents != null)
		{
			for(int i=0;i<arryEvents.Count;i++)
			{
				BaseEvent item = arryEvents[i] as BaseEvent;
				if(item.id == eventId)
				{
					return item;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Only mode 0 counts entries, and only PUZZLE or ART holdings count toward full. In other
	/// modes both counters stay 0, so full &gt;= total and the AllTag text is returned; the same
	/// happens when everything is held. Example: 3 of 5 held gives "3/5".
	/// </summary>
	public string GetProgressNotify()
	{
		int full = 0;
		int total = 0;
		switch(replaceMode)
		{
		case 0://未选部分的转蛋
			for(int i=0;i<BaseGachaItem.arryGachaItems.Count;i++)
			{
				BaseGachaItem item = BaseGachaItem.arryGachaItems[i] as BaseGachaItem;
				if(item.gachaId == gachaId)
				{
					total++;
					if(Storage.GetStorageCount("PUZZLE",gachaId+"_"+item.serialNum) >= 1 || Storage.GetStorageCount("ART",gachaId+"_"+item.serialNum) >= 1)
					{
						full++;
					}
				}
			}
			break;
		}

		if(full >= total)
			return AllTag.GachaProgressNotify;
		return full+"/"+total;
	}
}
