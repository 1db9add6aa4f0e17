/*
 * Holds static billboard state and the reward tiers the player can earn by score. The player's
 * score is stored in myScore multiplied by three and read back divided by three.
 * SummaryRewardAble, NextReward and FinalReward read it through GetMyScore to count claimable
 * tiers and to find the next and the last tier with serialNum 1. GetTopRewards selects rank
 * rewards whose inclusive rank range contains a given rank.
 */
using System;
using System.Collections;
using UnityEngine;

public class BaseBillboardReward {
	//目前上榜狀況
	public static ArrayList arrayRankUpdateTime;
	public static ArrayList arrayRankTopReward;
	public static ArrayList arryRewards;
	public static string billboardMode;
	public static string[] arraySubmitRoles;
	public static string roleIcon;
	public static DateTime? playStart;
	public static DateTime? playEnd;
	public static DateTime? blessStart;
	public static DateTime? blessEnd;
	public static bool isPlaying;
	public static bool isBlessing;
	public static string billboardUpdateTime;
	public static string billboardId;
	public static string billboardName;
	public static string picture;
	public static string rewardPic;
	private static int myScore;
	
	public int score;
	public int serialNum;
	public string rewardType;
	public string rewardId;
	public int rewardCount;

    //計算總領獎可以領的數量..
    public static int SummaryRewardAble() {
        int able = 0;
        if (arryRewards != null) {
            int myScore = GetMyScore();
            Debug.Log("計算可以兌換的數量.myScore=" + myScore);
            for (int i = 0; i < arryRewards.Count; i++) {
                BaseBillboardReward brr = arryRewards[i] as BaseBillboardReward;
                if (myScore >= brr.score) {
                    //找不到才算
					int got=Storage.GetStorageCount("MASSAGE", brr.score.ToString());
                    if (got <= 0){
                        able ++;
                    }
                }
                else {
                    break;
                }
            }
        }
        return able;
    }

	//下個獎勵所需
    public static BaseBillboardReward NextReward() {
        if (arryRewards != null) {
            for (int i = 0; i < arryRewards.Count; i++) {
                BaseBillboardReward brr = arryRewards[i] as BaseBillboardReward;
                // Only tiers with serialNum 1 are considered; the first such tier above the
                // current score is returned, or null once all of them are reached.
                if (GetMyScore() < brr.score && brr.serialNum == 1) {
                    return brr;
                }
            }
        }
        return null;
    }
	
	//最後領取的獎勵
	public static BaseBillboardReward FinalReward() {
        if (arryRewards != null && arryRewards.Count > 0) {
            // Scans backwards, so the last serialNum 1 tier in list order is returned.
            for (int i = arryRewards.Count - 1; i >= 0; i--) {
                BaseBillboardReward brr = arryRewards[i] as BaseBillboardReward;
                if (brr.serialNum == 1) {
                    return brr;
                }
            }
        }
        return null;
    }
	
	public static int GetMyScore (){
		// Integer division undoes the factor of three applied by SetMyScore and AddMyScore.
		return myScore / 3;
	}
	
	public static void AddMyScore (int s){
		// SetMyScore(10) stores 30; AddMyScore(5) then stores (30 / 3 + 5) * 3 = 45, and
		// GetMyScore returns 15.
		myScore = (myScore / 3 + s) * 3;
	}
	
	public static void SetMyScore (int s){
		myScore = s * 3;
	}

	public static ArrayList GetTopRewards(int topNum) {
		ArrayList ss = null;
		if (arrayRankTopReward != null) {
			for (int i=0; i<arrayRankTopReward.Count; i++) {
				RankTopReward temp = arrayRankTopReward[i] as RankTopReward;
				// Rank bounds are inclusive; the method returns null, not an empty list, when no
				// tier matches or none are loaded.
				if (topNum >= temp.topStart && topNum <= temp.topEnd) {
					if (ss == null) {
						ss = new ArrayList();
					}
					ss.Add (temp);
				}
			}
		}
		return ss;
	}

	//炫耀榜獎勵等級
	public class RankTopReward {
		public int topStart = 0;				//銀牌開始
		public int topEnd = 0;					//銀牌結束
		public int serialNum = 0;				//總領獎代碼
		public string itemType;					//獎勵類型
		public string itemId;					//獎勵物品
		public int itemCount = 0;				//獎勵數量
		public bool isShow = false;		
	}

	//炫耀榜幾分鐘更新
	public class RankUpdateTime {
		public int rank = 0;			//幾名以內
		public int updateSec = 0;		//幾分鐘
	}
}
