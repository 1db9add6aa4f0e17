/*
 * Keeps the player's in-progress stories in a shared static list keyed by storyId. AddStory checks
 * GetStory first, so adding an id that is already there returns the stored entry instead of a
 * duplicate. DeleteStory removes matching entries, and GetMainStoy looks each entry up as a
 * BaseStory to find one in main mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;


public class PlayerStory  {
	public	static ArrayList			arryPlayingStories;
	public string						storyId;
	public int							level;					// 定义的故事里计算等级用
	public int							exp;					// 定义的故事里计算经验用
	public int							love;					// 好感度
  	public  PlayerStory()
    {
        
	}

	// 增加一个故事
	public static PlayerStory AddStory(string storyId)
	{
		PlayerStory playerStory = GetStory (storyId);
		if (playerStory == null) {
			playerStory = new PlayerStory();
			playerStory.storyId = storyId;

			// The list is only created on the first add, so the other methods treat a null list as
			// empty.
			if(arryPlayingStories==null){
				arryPlayingStories = new ArrayList();
			}
			
			arryPlayingStories.Add( playerStory);
		}

		return playerStory;
	}


	// 获取一个故事
	public static PlayerStory GetStory(string storyId)
	{
		if (arryPlayingStories != null) {
			for (int i = 0; i < arryPlayingStories.Count; i++) {
				PlayerStory playerStory = (PlayerStory)arryPlayingStories[i];
				if(playerStory.storyId == storyId)
				{
					return playerStory;
				}
			}
		}
		
		return null;
	}

	// 删除一个故事
	public static void DeleteStory(string storyId)
	{
		if (arryPlayingStories != null) {
			for (int i = 0; i < arryPlayingStories.Count; i++) {
				PlayerStory playerStory = (PlayerStory)arryPlayingStories[i];
				if(playerStory.storyId == storyId)
				{
					arryPlayingStories.Remove(playerStory);
				}
			}
		}
	}

	/// <summary>
	/// Returns the first story in list order whose storyMode is "main". When isStartUp is false, an
	/// entry with id "StartUp" is passed over and the search goes on; null comes back if no entry
	/// qualifies.
	/// </summary>
	public static BaseStory GetMainStoy(bool isStartUp)
	{
		if (arryPlayingStories != null) {
			for (int i = 0; i < arryPlayingStories.Count; i++) {
				PlayerStory playingStory = (PlayerStory)arryPlayingStories[i];
				BaseStory baseStory = BaseStory.GetStoryById(playingStory.storyId);
				if(baseStory.storyMode=="main"){
					if(isStartUp){
						return baseStory;
					}else{
						if(baseStory.id != "StartUp")
						{
							return baseStory;
						}
					}
				}
			}
		}
		
		return null;
	}
}
