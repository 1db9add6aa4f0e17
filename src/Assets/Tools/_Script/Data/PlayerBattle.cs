/*
 * Fills and searches a shared static list of generated battle opponents. CreateBattlePlayer
 * rebuilds the list, giving each entry a random name, a random recipe from a group picked by its
 * index and a fixed praise value; getInfoByuid returns the first entry with a given uid, or null.
 */
using UnityEngine;
using System.Collections;
using ProtoBuf;

public class PlayerBattle {
	public static ArrayList allBattleList;

	public int uid;
	public string firstname;
	public string lastname;
	
	public string storyId;
	public string recipeId;
	public int recipePraise;
	public string recipeName;
	
	public PlayerBattle(){}
	
	public static PlayerBattle getInfoByuid(int uid)
	{
		if(allBattleList == null) return null;
		
		for(int i=0;i<allBattleList.Count;i++)
		{
			PlayerBattle item = (PlayerBattle)allBattleList[i];
			if( item.uid == uid) 
			{
				return item;
			}
		}
		
		return null;
	}
	
	public static void  CreateBattlePlayer( int num)
	{
		if(allBattleList != null)
		{
			// Emptying the list first means a repeat call replaces the earlier opponents rather
			// than appending to them.
			allBattleList.Clear();
		}else{
			allBattleList = new ArrayList();
		}
		
		for (int i=0; i<num; i++)
		{
			PlayerBattle battlePlayer = new PlayerBattle();
			battlePlayer.uid = i +1;
			
			BaseUserName.RandomUserName();
			battlePlayer.firstname = BaseUserName.firstName;
			battlePlayer.lastname = BaseUserName.familyName;
			
			BaseRoleRecipe recipeItem = null;
			// Blocks of four indices share a group: 0–3, 4–7, 8–11 and 12–15. From i = 16 no case
			// matches, recipeItem stays null and the entry is skipped, so at most 16 opponents are
			// made and the uids can have gaps.
			switch (i/4)
			{
			case 0:
				recipeItem = BaseRoleRecipe.RandomRecipeByGroup("其他");break;
			case 1:
				recipeItem = BaseRoleRecipe.RandomRecipeByGroup("水果");break;
			case 2:
				recipeItem = BaseRoleRecipe.RandomRecipeByGroup("香料");break;
			case 3:
				recipeItem = BaseRoleRecipe.RandomRecipeByGroup("堅果");break;
			}
			
			if(recipeItem!=null)
			{
				battlePlayer.storyId = recipeItem.roleId;
				battlePlayer.recipeId = recipeItem.id;
				
				// Within each block, praise steps through 0, 100, 300 and 700; e.g. i = 6 gives 6
				// % 4 = 2, so 300.
				switch(i%4)
				{
				case 0:
					battlePlayer.recipePraise = 0;
					break;
				case 1:
					battlePlayer.recipePraise = 100;
					break;
				case 2:
					battlePlayer.recipePraise =300;
					break;
				default:
					battlePlayer.recipePraise =700;
					break;
				}

				battlePlayer.recipeName = recipeItem.name;

				allBattleList.Add(battlePlayer);
			}
		}
	}
}
