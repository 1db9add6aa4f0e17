/*
 * Builds the leaderboard in the shared arryRanks list and estimates positions for entries without
 * a rank. caculateSerialNum puts the current player into the list with a fresh score, sorts it and
 * assigns shown ranks. GetNowTop prefers that shown rank, then serialNum, and otherwise
 * interpolates between the neighbouring entries, which needs arryRanks to be non-empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

public class RankPlayer
{
	public int		uid;
	public int		score;	
	public string playerTitle;		
	public string lastname;
	public string firstname;

	public int serialNum;
	public int showNum;

	public ArrayList		arrayDresses;

	public static DateTime? timeLastRank;
	public static 	ArrayList arryRanks=null;

	public  RankPlayer()
	{
	}

	public static void caculateSerialNum()
	{
		if (arryRanks != null) {
			bool isFind = false;
			for(int i=0;i<arryRanks.Count;i++)
			{
				RankPlayer  rankPlayer = (RankPlayer)arryRanks[i];
				if( rankPlayer.uid == Player.myPlayer.uid)
				{
					rankPlayer.score = BaseBillboardReward.GetMyScore();
					isFind =true;
					break;
				}
			}

			if(isFind==false){
				RankPlayer  rankPlayer = new RankPlayer();
				rankPlayer.uid = Player.myPlayer.uid;
				rankPlayer.score = BaseBillboardReward.GetMyScore();
				rankPlayer.playerTitle = Player.myPlayer.playerTitle;
				rankPlayer.lastname =  Member.myMember.lastname;
				rankPlayer.firstname =  Member.myMember.firstname;
				rankPlayer.serialNum = -1;
				rankPlayer.showNum = -1;
				arryRanks.Add( rankPlayer );
			}

			RankPlayerSort playerSort = new RankPlayerSort ();
			// The list is sorted highest score first. ArrayList.Sort is not stable, so tied
			// entries may change order.
			arryRanks.Sort(0, arryRanks.Count,playerSort);

			int sNum =0;
			int lastScore = 0;
			int num = 1;
			for(int i=0;i<arryRanks.Count;i++)
			{
				RankPlayer rankPlayer = (RankPlayer)arryRanks[i];
				// Ties share a showNum and the next distinct score skips past them (90, 90, 80
				// give 1, 1, 3). The check runs before the increment, so one entry can reach 31 or
				// more and every later entry gets -1. Leading zero scores get 0 because lastScore
				// starts at 0.
				if (sNum > 30) {
					rankPlayer.showNum = -1;
				}else if (rankPlayer.score != lastScore) {
					sNum = sNum + num;
					rankPlayer.showNum=sNum;
					lastScore = rankPlayer.score;
					num = 1;
				} else {
					num = num + 1;
					rankPlayer.showNum= sNum;
				}

				Debug.Log ("排行榜="+rankPlayer.serialNum+","+rankPlayer.uid+","+rankPlayer.showNum+","+rankPlayer.score);
			}
		}
	}

	/// <summary>
	/// Returns the entry just before the given uid in list order, or null if that uid is first or
	/// absent.
	/// </summary>
	public static RankPlayer getPreviousByID(int uid){
		RankPlayer lastPlayer=null;
		if(arryRanks!=null){
			for(int i=0;i<arryRanks.Count;i++)
			{
				RankPlayer  rankPlayer = (RankPlayer)arryRanks[i];
				if (uid == rankPlayer.uid) {
					return lastPlayer;
				}else{
					lastPlayer=rankPlayer;
				} 
			}
		}
		return null;
	}

	public static RankPlayer getRankByID(int uid)
	{
		if(arryRanks!=null){
			for(int i=0;i<arryRanks.Count;i++)
			{
				RankPlayer  rankPlayer = (RankPlayer)arryRanks[i];
				if (uid == rankPlayer.uid) {
					return rankPlayer;
				} 
			}
		}
		return null;
	}

	public int GetNowTop(){
		if (showNum > 0 && showNum != 31) {
			return showNum;
		} else if (serialNum > 0) {
			return serialNum;
		}

		int index = arryRanks.IndexOf (this);

		int nextScore = 0;
		int nextNum = 10000;

		RankPlayer memberIndex = arryRanks [0] as RankPlayer;
		int lastScore = memberIndex.score;
		int lastNum = memberIndex.serialNum;
		
		if (index > 0) 
		{
			memberIndex = arryRanks [index - 1] as RankPlayer;
			lastScore = memberIndex.score;
			lastNum = memberIndex.serialNum;
		}

		if (index < (arryRanks.Count - 1)) 
		{
			memberIndex = arryRanks [index + 1] as RankPlayer;
			nextScore = memberIndex.score;
			nextNum = memberIndex.serialNum;
		} else if(arryRanks.Count > 1)
		{
			memberIndex = arryRanks [index-1] as RankPlayer;
			if(arryRanks.Count<30)
			{
				if(memberIndex.serialNum>0)
				{
					if(memberIndex.serialNum<500)
					{
						nextNum = 500;
					}else if(memberIndex.serialNum<1000){
						nextNum = 1000;
					}
				}
			}
		}

		// Interpolates linearly by score between the previous entry and the next one. E.g. lastNum
		// 10 at score 200, own score 150 and nextNum 20 at score 100 give (20·50 + 10·50)/100 =
		// 15. Equal scores on both sides give 0/0, which is NaN, fails the range check and yields
		// 10000.
		float yStart = lastNum;
		float yEnd = nextNum;
		float xStart = Math.Abs(score-nextScore);
		float xEnd = Math.Abs(lastScore-score);
		
		float yVal = (yEnd * xEnd + yStart * xStart) / ( xStart + xEnd );

		if (yVal > 0 && yVal < 10000) {
			return (int)Math.Ceiling (yVal);
		}else {
			return 10000;
		}
	}

	public static int GetMyTop(){
		RankPlayer rankPlayer=RankPlayer.getRankByID (Member.myMember.uid);
		if (rankPlayer != null) {
			return rankPlayer.GetNowTop();	
		}
		return 10000;
	}

	public static bool IsFullBillboard(){
		if(RankPlayer.arryRanks!=null){
			if(RankPlayer.arryRanks.Count>=31){
				return true;
			}
		}
		return false;
	}
	
}

/// <summary>
/// Orders RankPlayer entries by descending score, and equal scores compare as 0.
/// </summary>
public class RankPlayerSort : IComparer
{
	public int Compare(object objX, object objY)
	{
		RankPlayer x = (RankPlayer)objX;
		RankPlayer y = (RankPlayer)objY;

		if (x.score < y.score) {
			return 1;
		} else if (x.score > y.score) {
			return -1;
		} else {
			return 0;
		}
	}
}
