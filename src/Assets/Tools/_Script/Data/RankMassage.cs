/*
 * Keeps two ranking lists and the player's current and best scores. A mode string picks the list:
 * "once" selects arryRankingsOnce and any other value selects arryRankings. caculateSerialNum
 * numbers the chosen list in its existing order, and getRankByID finds an entry by uid.
 */
using System;
using System.Collections;
using UnityEngine;
using ProtoBuf;

public class RankMassage
{
	public static ArrayList arryRankings=null;
	public static ArrayList arryRankingsOnce;
	public static DateTime? timeLastRank;

	private static int myScore;
	private static int bestScore;

	public int			uid;
	public string 		masterId;
	public string 		playerTitle;

	public int score;
	public string lastname;
	public string firstname;

	public int serial;

	public ArrayList		arrayDresses;	
	public RankMassage()
    {
	}

	public static void caculateSerialNum(string mode){
		ArrayList arryTemp = null;
		switch (mode) {
		case "once":
			arryTemp = arryRankingsOnce;
			break;
		default:
			arryTemp = arryRankings;
			break;
		}
		
		// Equal neighbouring scores share a serial, and the next distinct score skips past the
		// ties, e.g. scores 90, 90, 80 give 1, 1, 3. Because lastScore starts at 0, leading
		// entries that score 0 get serial 0.
		if (arryTemp != null) {
			int sno = 0;
			int lastScore = 0;
			int num = 1;
			for (int i=0; i<arryTemp.Count; i++) {
				RankMassage rankMessage = (RankMassage)arryTemp [i];
				if (rankMessage.score != lastScore) {
					sno = sno + num;
					rankMessage.serial=sno;
					lastScore = rankMessage.score;
					num = 1;
				} else {
					num = num + 1;
					rankMessage.serial=sno;
				}
			}
		}
	}

	public static RankMassage getRankByID(int uid,string mode)
	{
		ArrayList arryTemp = null;
		switch (mode) {
		case "once":
			arryTemp = arryRankingsOnce;
			break;
		default:
			arryTemp = arryRankings;
			break;
		}

		if (arryTemp != null) {
			for (int i=0; i<arryTemp.Count; i++) {
				RankMassage rankMessage = (RankMassage)arryTemp [i];
				if (uid == rankMessage.uid) {
					return rankMessage;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Scores are stored tripled and read back divided by 3. E.g. setMyScore(5) stores 15, then
	/// addMyScore(2) stores 21 and returns 7. This holds only while the tripled value fits in an
	/// int.
	/// </summary>
	public static int setMyScore(int score){
		RankMassage.myScore=score*3;
		return RankMassage.myScore/3;
	}

	public static int getMyScore(){
		return RankMassage.myScore/3;
	}

	public static int addMyScore(int score){
		RankMassage.myScore=((RankMassage.myScore/3)+score)*3;
		return RankMassage.myScore/3;
	}

	public static int setBestScore(int score){
		RankMassage.bestScore=score*3;
		return RankMassage.bestScore/3;
	}

	public static int getBestScore(){
		return RankMassage.bestScore/3;
	}

	public static int addBestScore(int score){
		RankMassage.bestScore=((RankMassage.bestScore/3)+score)*3;
		return RankMassage.bestScore/3;
	}

}
