/*
 * Loads the dress catalog from XML into arryAllDress and records the textures of the entry whose
 * id is "default" as the base texture for each slot. Each dress carries DressTexture records whose
 * id is a slot index from 0 to MaxTexturesCount - 1. GetTextures starts from those defaults and
 * overwrites slots with the textures of the worn DressItem list. AddDress and RemoveDress edit
 * that worn list, and AddDress takes off any worn dress that shares a slot with the new one.
 * SummaryComfortable adds up value over owned dresses, and discountAP turns that sum into a capped
 * discount; LoadXml must run before any of these lookups.
 */
using System;
using System.Xml;
using System.Collections;
using UnityEngine;

/*
 * 穿衣編號紀錄
 * 
 * 	由於穿衣的編號是從1開始,如果你存一個0進去,就會代表錯誤
 *  所以要往前移1位
    Page          id Name     編號1   編號2     挑選的Group
 	Tag_Hair	= 1 頭髮     = 1006  =      1001 
	Tag_forehead1= 1 前髮    = 1003  =      1003 
	Tag_Eye1	= 1 瞳色	= 1001 
	Tag_Waistband1 = 腰帶    = 1          2            Waistband1
	Tag_Bow1	=	= 1012     -	0
	Tag_Earring1 	=	= 1009     -	0
	Tag_Body1 	= 1 上半身   = 1006  -	0
	Tag_Arms1 	= 3 手     = 1001  =  1008  =  1007          2
	Tag_Pants1 	= 4 褲     = 1         2         3
	Tag_Bloomers1 	= 內褲   = 1  - 0
	Tag_Shoe1 	= 5 鞋子及配件 = 1003  =  1001          2             Shoe1
	Tag_Fire1 	=	= 1012  - 0           
	Tag_Cloak1 	= 斗篷	= 1009  - 0             
	Tag_Ornaments1 	= 綁繩	= 1006  - 0           
 */


public class BaseDress{
		
	public class DressTexture{
		public int id;
		public string path;
	}
	
	public const int MaxTexturesCount = 5;
	public static ArrayList arryAllDress;

	/// <summary>
	/// Default texture path per slot, indexed by DressTexture.id and filled while the "default"
	/// entry loads.
	/// </summary>
	private static string[] arryDefault;
	
	public string id;
	public string groupType;
	public string pageTag;			// 會是對話用的路逕 	天津飯-6
	public int value;				//套裝價值 
	public string name;			//有些相片跟套裝, 可以命名
	
	public DressTexture[] arryTextures;		//穿衣用的貼圖資料
	
	public BaseDress()
	{
	}
		
	/// <summary>
	/// Resets arryDefault and arryAllDress on every call, so a reload replaces earlier data. The
	/// filepath resource is tried first, then the packaged "BaseDress" asset.
	/// </summary>
	public static void LoadXml(string filepath)
	{ 
		Debug.Log("BaseDress.LoadXml:" +  filepath);
		
		arryDefault = new string[MaxTexturesCount];
		arryAllDress = new ArrayList ();
		
		TextAsset textAsset;
		textAsset = Resources.Load(filepath) as TextAsset;
		
		if(textAsset == null)
			textAsset = EnjoyAsset.GetTextAsset("Data","DataGlobal", "BaseDress");	
				
		if(textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(textAsset.text); 
			
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseDress").ChildNodes;

			foreach( XmlElement xe in nodeList )
			{ 
				BaseDress dress = new BaseDress();
				dress.loadData(xe);
				
				arryAllDress.Add(dress);
			}

			Resources.UnloadAsset(textAsset);
		}
	}
	
	private void loadData(XmlElement xe)
	{
		id = xe.GetAttribute("id");
		groupType = xe.GetAttribute("groupType");
		pageTag = xe.GetAttribute("PageTag");
		value =  int.Parse(xe.GetAttribute("value"));
		name = xe.GetAttribute("name");
		
		XmlNodeList nodeList = xe.ChildNodes;
		// One DressTexture per child element, each read by LoadTexture.
		arryTextures = new DressTexture[nodeList.Count];
		int index = 0;
		
		//load textures for...
		foreach( XmlElement xeItem in nodeList)
		{ 
			arryTextures[index] = LoadTexture(xeItem);
			index ++;
		}
		
		//set default
		if(id == "default")
		{
			// The default entry's texture ids index arryDefault directly, so they must lie in 0 to
			// MaxTexturesCount - 1. If several entries have the id "default", later ones overwrite
			// the same slots.
			for(int i = 0; i < arryTextures.Length; i ++)
					arryDefault[arryTextures[i].id] = arryTextures[i].path;
		}
		
	}//end loadData
	
	public DressTexture LoadTexture(XmlElement nodeItems)
	{
		DressTexture texture = new DressTexture();
		texture.id = int.Parse(nodeItems.GetAttribute("id"));
		texture.path = nodeItems.GetAttribute("path");
		
		return texture;
	}
	
	public static string[] GetTextures(ArrayList arryDressing)
	{
		// Starts as a copy of the defaults. Worn items then overwrite slots in list order, so a
		// later item wins a slot it shares with an earlier one. Example: if default slot 2 holds
		// path A and a worn dress has a texture with id 2 and path B, slot 2 ends as B.
		string[] texturesPath = new string[MaxTexturesCount];
		
		//set default
		for(int i = 0; i < MaxTexturesCount; i ++)
			texturesPath[i] = arryDefault[i];
		
		if(arryDressing != null)
		{
			for(int i = 0; i < arryDressing.Count; i ++)
			{
				DressItem dressItem = arryDressing[i] as DressItem;
				BaseDress dressData = BaseDress.GetDressById(dressItem.itemType, dressItem.itemId);
				if(dressData != null && dressData.arryTextures != null && dressData.arryTextures.Length > 0)
				{
					for(int j = 0; j < dressData.arryTextures.Length; j ++) 
					{
						DressTexture texture = dressData.arryTextures[j];
						texturesPath[texture.id] = texture.path;
					} 
				}
				else
				{
					// A worn item with no catalog match, or with no textures, only logs a warning
					// and leaves its slots unchanged.
					Debug.LogWarning("沒有貼圖........" + dressItem.itemType + "," + dressItem.itemId);
				}
			}
		}
		
		return texturesPath;
	}
	
	public static ArrayList RandomDressing()
	{
		//隨機選擇三件服裝  
		ArrayList arrayResult = new ArrayList();
		for(int i = 0; i < 3; i ++)
		{			
			//	RandomInt
			int nRan = UnityEngine.Random.Range(100, 1001);
			nRan = nRan % arryAllDress.Count;
			
			BaseDress dress = arryAllDress[nRan] as BaseDress;
			arrayResult.Add(dress); 
		}				
		
		return arrayResult;
	}
	
	/// <summary>
	/// Two dresses clash when any texture slot id appears in both; a dress compared with itself
	/// never clashes.
	/// </summary>
	public static bool HasTheSameTexture(BaseDress dress1, BaseDress dress2)
	{
		if(dress1 != dress2)
		{
			for(int i = 0; i < dress1.arryTextures.Length; i ++)
			{
				DressTexture aTexture = dress1.arryTextures[i];
				for(int j = 0; j < dress2.arryTextures.Length; j ++)
				{
					DressTexture bTexture = dress2.arryTextures[j];
					if(aTexture.id == bTexture.id) 
						return true;
				}
			}
		}
		
		return false;
	}
	
	public static BaseDress GetDressById(string pageTag, string itemId)
	{
		if(arryAllDress != null)
		{
			//	Total Draggable
			for(int i = 0; i < arryAllDress.Count; i ++)
			{ 
				BaseDress dress = arryAllDress[i] as BaseDress;
				if(dress.pageTag == pageTag && dress.id == itemId)
				{
					return dress;
				}
			}
		}
		
		return null;
	}
		
	/// <summary>
	/// Matches on id alone and returns the first dress in load order, whatever its pageTag.
	/// </summary>
	public static BaseDress GetDressById(string itemId)
	{
		if(arryAllDress != null)
		{
			//	Total Draggable
			for(int i = 0; i < arryAllDress.Count; i ++)
			{ 
				BaseDress dress = arryAllDress[i] as BaseDress;
				if(dress.id == itemId)
				{
					return dress;
				}
			}
		}
		return null;
	}
	
	//	Check is dressing
	public static bool IsDressing(ArrayList arrayDresses, string itemType, string itemId)
	{
		if(arrayDresses != null)
		{
			//	Total Draggable
			for(int i = 0; i < arrayDresses.Count; i ++)
			{ 
				DressItem dressItem = arrayDresses[i] as DressItem;
				if(dressItem.itemType == itemType && dressItem.itemId == itemId)
				{ 
					return true;
				}
			}
		}
		
		return false;
	}
	
	//	Dressing
	public static ArrayList AddDress(ArrayList arrayDresses, BaseDress dressData)
	{
		//	如果技術已經有衣服
		if(arrayDresses != null && arrayDresses.Count > 0)
		{
			//	知到我已經名單了，所以我可以不用再檢查一次
			for(int i = arrayDresses.Count - 1; i >= 0; i --)
			{ 
				DressItem dressItem = arrayDresses[i] as DressItem;
				if(dressItem.itemType != dressData.pageTag || dressItem.itemId != dressData.id)
				{
					//	判斷基準
					BaseDress currentDress = GetDressById(dressItem.itemType,dressItem.itemId);
					if(currentDress != null && HasTheSameTexture(dressData,currentDress))
					{
						RemoveDress(arrayDresses,currentDress);
					}
				} 
			}
		}
		
		//  Removed?
		if(arrayDresses == null)
			arrayDresses = new ArrayList ();
		
		  
		DressItem newDress = new DressItem();
		newDress.itemType = dressData.pageTag;
		newDress.itemId = dressData.id;
		arrayDresses.Add(newDress);
 
		return arrayDresses;
	}
	
	//	Dressing
	public static ArrayList RemoveDress(ArrayList arrayDresses, BaseDress dressData)
	{
		Debug.Log("脫掉...." + dressData.pageTag +"," + dressData.id);
		
		if(arrayDresses != null)
		{
			//	Total Draggable
			for(int i = 0; i < arrayDresses.Count; i ++)
			{ 
				DressItem dressItem = arrayDresses[i] as DressItem;
				if(dressItem.itemType == dressData.pageTag && dressItem.itemId == dressData.id)
				{
					// Removes only the first matching entry.
					arrayDresses.Remove(dressItem);
					break;
				}
			}
		}
		
		return arrayDresses;
	}
	
	public static int discountAP()
	{
		// Takes ten percent of the comfort total, rounds it, then caps it at
		// BaseParameters.dressBakeDiscount. Example: a total of 47 gives 4.7, which rounds to 5;
		// with a cap of 3 the result is 3.
		int value = Mathf.RoundToInt(SummaryComfortable() *0.1f);
		if(value > BaseParameters.dressBakeDiscount)
			value = BaseParameters.dressBakeDiscount;
		return value;
	}

	/// <summary>
	/// Adds value once for each owned dress entry (itemType "DRESS" with a count above zero), not
	/// once per copy.
	/// </summary>
	public static int SummaryComfortable()
	{
		int valueCnt = 0;
		if(Storage.arryStorages != null)
		{
			for(int i = 0; i < Storage.arryStorages.Count; i ++)
			{ 
				Storage itemStorage = Storage.arryStorages[i] as Storage;
				if(itemStorage.itemType == "DRESS" && itemStorage.itemCount > 0)
				{
					BaseDress dressData = GetDressById(itemStorage.itemId);
					if(dressData != null)
						valueCnt += dressData.value;
				}
			}
		}
		
		return valueCnt;
	}
	
	// 日常照片
	//	計算套裝數量
	public static int SummaryDressByGroup(string groupName, ArrayList arryDressing)
	{
		int compenetCnt = 0;
		if(arryDressing != null)
		{
			//	Total Draggable
			for(int i = 0; i < arryDressing.Count; i ++)
			{
				DressItem dressItem = arryDressing[i] as DressItem;
				BaseDress dressData = GetDressById(dressItem.itemId);
				if(dressData != null &&  dressData.groupType == groupName)
				{
					compenetCnt ++;
				}
			}
		}
		
		return compenetCnt;
	}
}//class
