/*
 * Holds one player's currencies, stamina, timers, story progress and owned items, with a static
 * myPlayer instance that other code reads. Stamina, battle tickets and fullness are stored as a
 * count plus a timestamp and are settled lazily: each update method turns elapsed whole periods
 * into count changes, then moves the timestamp forward by exactly those periods so partial
 * progress carries over. Battle tickets and fullness counts live in Storage, while stamina lives
 * in fields. Cooldowns are an ArrayList of CoolDownTime entries keyed by masterKey, searched
 * linearly by exact or substring match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProtoBuf;

public class Player
{
	/// <summary>
	/// Shared current player; checkPurchaseState, LevelUp and getHungryTime read this rather than
	/// the instance they are called on.
	/// </summary>
	public	static Player		myPlayer;
	public int					uid;					// 自己的ID
	public int					gameCoin;				// 玩家自己的游戏币
	public int					enjoyCoin;				// 玩家自己的宝石
	public int					actionPoint;			// 当前的体力值
	public int					actionPointMax;			// 体力值上限
	/// <summary>
	/// Null means stamina is at or above max and no regeneration period is running.
	/// </summary>
	public DateTime?			updateActionTime;		// 体力更新的时间
	public DateTime?			actionTime;				// 体力更新的时间(为领取时间奖励用)
	public DateTime?			battleTicketTime;		// 比赛门票更新时间
	public DateTime?			fullActionTime;			// 饱腹度更新时间
	public DateTime?			createTime;				// 游戏创建的时间
	public ArrayList			arrayDecoItems;			// 所有的装修物品信息	
	public ArrayList			arrayDresses;			// 所有的装备物品信息
	public string				shareCookieStory;		// 玩家开始人物的饼干分享
	public string				shareCookie;			// 当日分享饼干
	public int					shareCookieRest;		// 剩余分享次数
	public string				playerTitle;			// 玩家等级称号
	public string				hello;					// 最近的留言
	public string				email;					// 玩家自己的Email
	public string				townHello;				// 最近Town留言
	public int					inviteCode;				// 玩家邀请朋友的推荐码
	public int					inviteNum;				// 玩家邀请朋友的数量
	public bool					isLoginReward;			// 玩家是否领取登陆奖励

	public string				storyId;				// 玩家定义的故事
	public int					level;					// 定义的故事里计算等级用
	public int					exp;					// 定义的故事里计算经验用
	/// <summary>
	/// Starts at 100 until LevelUp replaces it with BaseMission.GetMaxExp().
	/// </summary>
	public int					expMax= 100;			// 等级上升需要的经验值
	public string[]				arryMasters;			// 支线剧情故事攻略人物

	public ArrayList			arryCoolDown ;			// 剧情冷却时间

	public Player(){}
	
	/// <summary>
	/// 增加体力
	/// </summary>
	public void AddActionPoint(int addAp,bool isMore = true)
	{
		// Settles pending regeneration first, so the change applies to the up-to-date value.
		UpdateActionPoint ();

		// 999 refills to max without lowering a value already above max, and stops the
		// regeneration timer.
		if(addAp ==999){
			if (actionPoint < actionPointMax) {
				actionPoint=actionPointMax;
			}
			updateActionTime=null;
		}else if(isMore){
			actionPoint+=addAp;
			if(actionPoint >= actionPointMax){
				updateActionTime=null;
			}
		}else if(actionPoint < actionPointMax){
			actionPoint+=addAp;
			if (actionPoint >= actionPointMax) {
				actionPoint=actionPointMax;
				updateActionTime=null;
			}else if(updateActionTime==null){
				updateActionTime=DateTime.Now;
			}
		}

		// A negative addAp can drive the value down; it is clamped at 0 and regeneration starts if
		// it was stopped.
		if (actionPoint <= 0)
		{
			actionPoint = 0;
			if(updateActionTime==null){
				updateActionTime=DateTime.Now;
			}
		}

	}

	/// <summary>
	/// Checks run in order and each failing one overwrites the state, so lacking both coins and
	/// energy reports "actionLack". With no myPlayer the result is "GemLack".
	/// </summary>
	public static string checkPurchaseState(int Coin=0, int Gem=0, int energy=0)
	{
		string state="Success";
		if(myPlayer!=null){
			if(myPlayer.gameCoin-Coin<0){
				state="CoinLack";
			}
			if(myPlayer.enjoyCoin-Gem<0){
				state="GemLack";
			}
			if(myPlayer.actionPoint-energy<0){
				state="actionLack";
			}
		}else{
			state="GemLack";
		}
		
		return state;
	}

	public void LevelUp(int newLevel)
	{
		// Passing 0 keeps level and exp and only refreshes expMax and the story copy.
		if(newLevel!=0)
		{
			level= newLevel;
			exp=0;
		}
		myPlayer.expMax =  BaseMission.GetMaxExp();
		PlayerStory playerStory=PlayerStory.GetStory(storyId);
		if(playerStory!=null){
			playerStory.level =level;
			playerStory.exp =exp;
		}
	}

	/// <summary>
	/// Returns 0 only when the key exists with a null timestamp; every other case, including a set
	/// timestamp, gives -1.
	/// </summary>
	public double SpanCoolDownTime(string key)
	{
		if (arryCoolDown != null) {
			for (int i = 0; i < arryCoolDown.Count; i++) {
				CoolDownTime upDateTime = (CoolDownTime)arryCoolDown [i];
				if (upDateTime.masterKey == key) {
					DateTime? coolDown = upDateTime.updateTime;
					if (coolDown == null) {
						return 0;
					}
				}
			}
		}

		return -1;
	}
	
	public string NextCoolDownTime(string key)
	{
		if (arryCoolDown != null) {
			for (int i = 0; i < arryCoolDown.Count; i++) {
				CoolDownTime upDateTime = (CoolDownTime)arryCoolDown [i];
				if (upDateTime.masterKey == key) {
					DateTime? coolDown = upDateTime.updateTime;
					if (coolDown == null) {
						return string.Empty;
					}

					bool isTaste = false;
					int span = 0;
					// Only keys containing "_Taste" past the first character produce a time; other
					// matching keys fall through to null.
					if(key.IndexOf("_Taste")>0){
						isTaste= true;
					}

					if (isTaste) {
						// span is 0 here, so the returned time is the stored timestamp itself, or
						// empty once it has passed.
						DateTime newCoolDown = (DateTime)upDateTime.updateTime + new TimeSpan (0, 0, span);
						if (DateTime.Now > newCoolDown) {
							return string.Empty;
						}

						return newCoolDown.ToShortTimeString();
					}
				}
			}
		}

		return null;
	}

	// 冷却时间
	public void UpdateCoolDownTime(string key)
	{
		if (arryCoolDown == null)
		{
			arryCoolDown = new ArrayList ();
		}

		bool isFind = false;
		// No break, so every entry with this exact key is reset to now; a new entry is added only
		// if none matched.
		for (int i = 0; i < arryCoolDown.Count; i++) {
			CoolDownTime timeItem = (CoolDownTime)arryCoolDown [i];
			if (timeItem.masterKey == key) 
			{
				timeItem.updateTime = DateTime.Now;
				isFind = true;
			}
		}

		if (!isFind) {
			CoolDownTime timeItem = new CoolDownTime ();
			timeItem.masterKey = key;
			timeItem.updateTime = DateTime.Now;

			arryCoolDown.Add (timeItem);
		}
	}

	public bool IsCoolDownTimeIndexOf(string key,int mins,int secs = 0)
	{
		CoolDownTime coolDownTime = GetCoolDownTimeIndexOf (key);
		if (coolDownTime != null)
		{
			// Cooldown is active while updateTime plus mins:secs lies in the future; a missing
			// entry counts as not cooling down.
			DateTime upTime = (DateTime)coolDownTime.updateTime;
			upTime+=new TimeSpan(0,mins,secs);
			if(upTime>DateTime.Now){
				return true;
			}
		}
		
		return false;
	}
	
	public CoolDownTime GetCoolDownTimeIndexOf(string key)
	{
		if (arryCoolDown != null) {
			for (int i = 0; i < arryCoolDown.Count; i++) {
				CoolDownTime upDateTime = (CoolDownTime)arryCoolDown [i];
				// Substring match, so the first entry whose masterKey contains key wins, unlike
				// GetCoolDownTime's exact match.
				if (upDateTime.masterKey.IndexOf (key) >= 0) {
					return upDateTime;
				}
			}
		}
		
		return null;
	}
	
	public CoolDownTime GetCoolDownTime(string key)
	{
		if (arryCoolDown != null) {
			for (int i = 0; i < arryCoolDown.Count; i++) {
				CoolDownTime upDateTime = (CoolDownTime)arryCoolDown [i];
				if (upDateTime.masterKey == key) {
					return upDateTime;
				}
			}
		}
		
		return null;
	}
	
	public void DeleteCoolDownTime(string key)
	{
		if (arryCoolDown != null) {
			for (int i = 0; i < arryCoolDown.Count; i++) {
				CoolDownTime upDateTime = (CoolDownTime)arryCoolDown [i];
				if (upDateTime.masterKey == key) {
					// Removes only the first exact match, then stops.
					arryCoolDown.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void SetCoolDownTime(string key,DateTime upTime)
	{
		// Replaces any existing entry, so the key ends up last in the list.
		DeleteCoolDownTime (key);
		if (arryCoolDown == null)
		{
			arryCoolDown = new ArrayList ();
		}
		CoolDownTime timeItem = new CoolDownTime ();
		timeItem.masterKey = key;
		timeItem.updateTime = upTime;

		arryCoolDown.Add (timeItem);
	}

	public class CoolDownTime
	{
		public string masterKey;
		public DateTime? updateTime;

		public CoolDownTime(){}
	}

	public bool isStoryMaster(string roleId ){
		if (arryMasters != null) {
			for (int i=0; i<arryMasters.Length; i++)
			{
				if (roleId == arryMasters[i])
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// 发球门票相关
	/// </summary>
	public int UpdateBattleTicket()
	{
		// Adds tickets over time up to battleTicketMax. E.g. with battleTicketFill 300 and 1000 s
		// elapsed, 3 tickets are added and the time advances 900 s, keeping 100 s toward the next.
		int battleTicket = Storage.GetStorageCount ("ART", "BattleTicket");
		if(battleTicket >= BaseParameters.battleTicketMax)
		{
			battleTicketTime = null;
		}else{
			if( battleTicketTime == null)
			{
				battleTicketTime = DateTime.Now;
			}
						
			TimeSpan ts = DateTime.Now - (DateTime)this.battleTicketTime;
			double fseconds = ts.TotalSeconds / BaseParameters.battleTicketFill;
			int second = (int)fseconds;

			if( second > 0 )
			{
				if(battleTicket + second >= BaseParameters.battleTicketMax)
				{
					battleTicket = BaseParameters.battleTicketMax;
					this.battleTicketTime = null;
					Storage.UpdateStorage("ART","BattleTicket" ,battleTicket);	
				}else{
					battleTicket += second;
					this.battleTicketTime = this.battleTicketTime + new TimeSpan(0,0, second * BaseParameters.battleTicketFill);
					Storage.UpdateStorage("ART","BattleTicket" ,battleTicket);	
				}
			}
		}
	
		return battleTicket;
	}
	
	/// <summary>
	/// 饱腹度
	/// </summary>
	public int UpdateFullActionPoint()
	{
		// Fullness counts down one point per fullDecreaseTime seconds, mirroring the ticket refill
		// in reverse.
		int fullActionPoint = Storage.GetStorageCount ("ART", "FullActionPoint");

		if (this.fullActionTime == null) {
			this.fullActionTime = DateTime.Now;
		}
		
		TimeSpan ts = DateTime.Now - (DateTime)this.fullActionTime;
		double fseconds = ts.TotalSeconds / BaseParameters.fullDecreaseTime;
		int second = (int)fseconds;
		
		// At zero the timer is pinned to now, so time spent empty is never counted later.
		if(fullActionPoint == 0)
		{
			this.fullActionTime = DateTime.Now;
		}else if( second >= fullActionPoint){
			fullActionPoint =0;
			this.fullActionTime = DateTime.Now;
			Storage.UpdateStorage("ART","FullActionPoint" ,fullActionPoint);	
		}else{
			fullActionPoint -= second;
			this.fullActionTime = this.fullActionTime + new TimeSpan(0,0, second * BaseParameters.fullDecreaseTime);
			Storage.UpdateStorage("ART","FullActionPoint" ,fullActionPoint);	
		}
		
		return fullActionPoint;
	}

	public int getHungryTime()
	{
		int fullActionPoint = UpdateFullActionPoint ();
		int lastTime = 0;

		if (fullActionPoint > 0) {
			// Seconds remaining = points times period plus seconds until the next step. E.g. 3
			// points, period 60, next step in 20 s gives 3*60+20 = 200.
			DateTime nextTime = myPlayer.fullActionTime.Value + new TimeSpan(0,0,BaseParameters.fullDecreaseTime); 
			TimeSpan ts = nextTime - DateTime.Now;
			lastTime = fullActionPoint * BaseParameters.fullDecreaseTime + (int)ts.TotalSeconds; 
			return lastTime;
		}else{
			return lastTime;
		}
	}
	
	/// <summary>
	/// Currencies other than "Gem" or "Coin" always report false.
	/// </summary>
	public bool IsEnoughPrice(string currency,int price)
	{
		switch(currency)
		{
		case "Gem":
			return this.enjoyCoin>=price;
		case "Coin":
			return this.gameCoin>=price;
		}
		
		return false;
	}
	
	/// <summary>
	/// Adds price as given, so spending needs a negative value; unknown currencies are ignored.
	/// </summary>
	public void UpdatePlayerCoin(string currency,int price)
	{
		switch(currency)
		{
		case "Gem":
			this.enjoyCoin+=price;break;
		case "Coin":
			this.gameCoin+=price;break;
		}
	}

	/// <summary>
	/// 降落物品
    /// </summary>
	/// <param name="position"></param>
	/// <param name="groupType"></param>
	/// <param name="itemId"></param>
	public void loadDeco(string position,string groupType,string itemId){
		// Entries are appended without checking duplicates or position conflicts.
		if (this.arrayDecoItems == null) {
			this.arrayDecoItems = new ArrayList ();
		}
		
		MemberDecoration item = new MemberDecoration ();
		item.position = position;
		item.groupType = groupType;
		item.itemId = itemId;
		
		this.arrayDecoItems.Add (item);
	}

	/// <summary>
	/// 穿装备
    /// </summary>
	/// <param name="itemType"></param>
	/// <param name="itemId"></param>
	public void loadDress(string itemType,string itemId){
		if (this.arrayDresses == null) {
			this.arrayDresses = new ArrayList ();
		}
		
		DressItem dressItem = DressItem.loadDress (itemType, itemId);
		this.arrayDresses.Add (dressItem);
	}

	public ArrayList getRecipesByStory(string roleId)
	{
		ArrayList arryRecipes = new ArrayList();
		ArrayList arryRecipeID=Storage.GetStrgByType("HISTORYRECIPE");

		// Recipe ids are grouped by their first letter; an unlisted roleId leaves sign empty,
		// which no one-character prefix equals, giving an empty list.
		string sign = string.Empty;
		switch(roleId){
		case "Role01":
			sign="A";break;
		case "Role02":
			sign="B";break;
		case "Role03":
			sign="C";break;
		case "Role04":
			sign="D";break;
		case "Active":
			sign="T";break;
		}

		for(int i=0;i<arryRecipeID.Count;i++)
		{
			Storage storage= (Storage)arryRecipeID[i];
			if(storage.itemId.Substring(0,1)==sign){
				BaseRoleRecipe recipeItem= BaseRoleRecipe.getRecipeByID( storage.itemId );
				arryRecipes.Add(recipeItem);
			}
		}

		// Sorted by id ignoring case, so order follows id text, not storage order.
		SortRecipe sortRecipe = new SortRecipe ();
		arryRecipes.Sort (sortRecipe);

		return arryRecipes;
	}

	public class SortRecipe : IComparer
	{
		// Calls CaseInsensitiveComparer.Compare(object, object)
		int IComparer.Compare( System.Object objX, System.Object objY )
		{
			// Casts both sides to BaseRoleRecipe, so the list must hold only that type.
			return ( (new CaseInsensitiveComparer()).Compare( ((BaseRoleRecipe)objX).id, ((BaseRoleRecipe)objY).id ) );
		}
	}

	/// <summary>
	/// 体力相关
	/// </summary>
	public int GetActionPointMax()
	{
		// Base stamina plus the stored "SuitableValue" count; GetActionPointNow computes the same
		// sum.
		return BaseParameters.initalActionPoint + Storage.GetStorageCount("ART","SuitableValue");
	}
	
	public int GetActionPointNow()
	{
		return BaseParameters.initalActionPoint + Storage.GetStorageCount("ART","SuitableValue");
	}
	
	public void UpdateActionPoint(){
		if(this.actionPoint >= this.actionPointMax)
		{
			this.updateActionTime = null;
		}else{
			if( this.updateActionTime == null)
			{
				this.updateActionTime = DateTime.Now;
			}

			// Same lazy scheme as battle tickets. E.g. actionPointTime 360 and 800 s elapsed adds
			// 2 points and moves the timestamp 720 s ahead.
			TimeSpan ts = DateTime.Now - (DateTime)this.updateActionTime;
			double fseconds = ts.TotalSeconds / BaseParameters.actionPointTime;
			int second = (int)fseconds;

			if( second > 0 )
			{
				if(this.actionPoint + second >= this.actionPointMax)
				{
					this.actionPoint = this.actionPointMax;
					this.updateActionTime = null;
				}else{
					this.actionPoint += second;
					this.updateActionTime = this.updateActionTime + new TimeSpan(0,0,second * BaseParameters.actionPointTime);
				}
			}
		}
	}
}
