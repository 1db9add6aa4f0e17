using System;
using UnityEngine;
using System.Collections;

public class BaseMassageReward : BaseBillboardReward
{
	/// <summary>
	/// The arry rewards.
	/// </summary>
	public static ArrayList arryRewards;
	
	public static DateTime? 	startTime;
	public static DateTime? 	endTime;
	public int    	beatCount;
	
	/// <summary>
	/// The massage identifier.
	/// </summary>
	public static string  massageId;
	
	/// <summary>
	/// The name of the massage.
	/// </summary>
	public static string  massageName;
	
	/// <summary>
	/// The picture.
	/// </summary>
	public static string  picture;

	/// <summary>
	/// Summaries the rewardable.
	/// </summary>
	/// <returns>
	/// The rewardable.
	/// </returns>
	public static int SummaryRewardAble()
	{
		if(arryRewards != null)
		{
			int rewardable = 0;
			for(int i=0; i < arryRewards.Count; ++i)
			{
				BaseMassageReward reward = arryRewards[i] as BaseMassageReward;
				
				if(RankMassage.getMyScore() >= reward.beatCount)
				{
					//领取过的宝箱数
					int serialBoxCount = Storage.GetStorageCount("MASSAGE" , reward.beatCount.ToString() );
					
					if(serialBoxCount <= 0)
					{
						rewardable = rewardable + 1;
					}
				}else{
					break;
				}
			}
			
			return rewardable;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Nexts the reward.
	/// </summary>
	/// <returns>
	/// The reward.
	/// </returns>
	public static BaseMassageReward NextReward()
	{
		if(arryRewards != null)
		{
			for(int i=0; i < arryRewards.Count; ++i)
			{
				BaseMassageReward reward = arryRewards[i] as BaseMassageReward;
				
				if(RankMassage.getMyScore() < reward.beatCount && reward.serialNum == 1)
				{
					//下一个宝箱
					return reward;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Finals the reward.
	/// </summary>
	/// <returns>
	/// The reward.
	/// </returns>
	public static BaseMassageReward FinalReward()
	{
		if(arryRewards != null && arryRewards.Count > 0)
		{
			for(int i=arryRewards.Count-1; i >= 0; --i)
			{
				BaseMassageReward reward = arryRewards[i] as BaseMassageReward;
				
				if(reward.serialNum == 1)
				{
					return reward;
				}
			}
		}
		
		return null;
	}
}
