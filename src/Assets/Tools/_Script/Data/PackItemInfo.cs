/*
 * Keeps pack item records in one shared static list and scans it in order; each lookup returns the
 * first match, or null when the list is unset or nothing matches.
 */
using System.Collections;

public class PackItemInfo
{
	public  static ArrayList arryPackItems;

	public string packId;
	public string itemType;
	public string itemId;
	public string picture;
	public string descrip;
	public int quantity;

	public  PackItemInfo()
    {
	}

	public static PackItemInfo getItemById(string itemId)
	{
		if(arryPackItems!=null){
 			for(int i=0;i<arryPackItems.Count;i++)
			{
				PackItemInfo packItem =(PackItemInfo)arryPackItems[i];
				// Compares the argument with packId, not itemId.
				if(packItem.packId==itemId){
					return packItem;
				}
			}
		}

		return null;
	}

    public static PackItemInfo getLoginPackGift()
    {
        if (arryPackItems != null)
        {
            for (int i = 0; i < arryPackItems.Count; i++)
            {
                PackItemInfo packItem = (PackItemInfo)arryPackItems[i];
				string itemID = packItem.packId;
				// The first pack whose packId has a positive "ART" storage count is returned.
				int num = Storage.GetStorageCount("ART",itemID);
				if (num > 0)
                {
					return packItem;
				}
			}
		}

		return null;
	}
}
