using System;
using System.Xml;
using UnityEngine;
using System.Collections;

/// <summary>
/// 配置文件
/// </summary>
public class BaseMaterial
{
	/// <summary>
	/// The arry material.
	/// </summary>
	public static ArrayList arryMaterial;
	
	/// <summary>
	/// The type.
	/// </summary>
	public string type;
	
	/// <summary>
	/// The identifier.
	/// </summary>
	public string id;
	
	/// <summary>
	/// The name.
	/// </summary>
	public string name;
	
	/// <summary>
	/// The type of the coin.
	/// </summary>
	public string coinType;
	
	/// <summary>
	/// The price.
	/// </summary>
	public int price;
	
	/// <summary>
	/// The star.
	/// </summary>
	public int star;
	
	/// <summary>
	/// The group.
	/// </summary>
	public string group;	
	
	/// <summary>
	/// The is extra mat.
	/// </summary>
	public bool isExtraMat = false;
	
	/// <summary>
	/// Loads the xml.
	/// </summary>
	/// <param name='filepath'>
	/// Filepath.
	/// </param>
	public static void LoadXml(string filepath)
	{
		arryMaterial = new ArrayList();
		 
		TextAsset text = Resources.Load(filepath) as TextAsset;
		
		if( text == null)
		{
			text = EnjoyAsset.GetTextAsset("Data" , "DataGlobal" , "BaseMaterial");				
		}
		
		if(text != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(text.text);
			
			XmlNodeList nodes = xmlDoc.SelectSingleNode( "BaseData" ).ChildNodes;
			foreach( XmlElement xe in nodes)
			{
				BaseMaterial baseInfo = new BaseMaterial();
				
				baseInfo.loadData(xe);
				
				arryMaterial.Add(baseInfo);
			}
			
			Resources.UnloadAsset(text);
		}		
	}
	
	/// <summary>
	/// Loads the data.
	/// </summary>
	/// <param name='xe'>
	/// Xe.
	/// </param>
	void loadData(XmlElement xe)
	{
		type 		= xe.GetAttribute("type");
		id 			= xe.GetAttribute("id");
		name 		= xe.GetAttribute("name");
		coinType	= xe.GetAttribute("coinType");
		price		= int.Parse(xe.GetAttribute("price"));
		star 		= int.Parse(xe.GetAttribute("star"));
		group       = xe.GetAttribute("group");
	}
	
	void Start () {
		
	}
	
	/// <summary>
	/// Gets the info by identifier.
	/// </summary>
	/// <returns>
	/// The info by identifier.
	/// </returns>
	/// <param name='id'>
	/// Identifier.
	/// </param>
	public static BaseMaterial getInfoByID(string id)
	{
		foreach(BaseMaterial baseInfo in arryMaterial)
		{
			if(baseInfo.id == id)
			{
				return baseInfo;
			}
		}
		
		return null;												
	}
	
	/// <summary>
	/// Randoms the material by star.
	/// </summary>
	/// <returns>
	/// The material by star.
	/// </returns>
	/// <param name='star'>
	/// Star.
	/// </param>
	public static BaseMaterial RandomMaterialByStar(int star)
	{
		ArrayList temp = new ArrayList();
		
		for(int i=0; i < arryMaterial.Count; ++i)
		{
			BaseMaterial baseInfo = arryMaterial[i] as BaseMaterial;
			
			if(baseInfo.star == star)
			{
				temp.Add(baseInfo);
			}
		}
		
		if(temp.Count == 1)
		{
			return temp[0] as BaseMaterial;
		}
		else if(temp.Count > 1)
		{
			int Random = UnityEngine.Random.Range(1,999);
			
			Random = Random % temp.Count;
			
			return temp[Random] as BaseMaterial;
		}
		
		return null;
	}
}
