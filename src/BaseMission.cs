/*
 * Holds mission definitions loaded from XML into static lists and computes each mission's progress
 * and status. Story missions, with event quests appended after them, live in arryMissions, and
 * room member quests live in arryMembersMissions. After loading, callers run UpdateStatusProgress
 * or the rule-specific progress methods. UpdateProgress unlocks a mission by level, sums
 * requirement progress through CheckRequestProgress, and moves status between Normal, Progressing,
 * Success and Failure. A requirement whose type or id is x, x1 or x2 takes its real id and
 * required value from the shared TasteMissionRequire or GuestMissionRequire, chosen by pageName.
 * The queries scan both lists together through AllMissions.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;

/*
 * 任務
 * arryMissions: 劇情任務(MISSION)與活動任務(QUEST, isActiveQuest), arryMembersMissions: 小屋的會員任務(QUEST)
 * 頁面 pageName: 升級,師傅,客人,支線,活動,每日,食譜,小屋
 * 需求 MissionRequire.rule: 會隨狀態計算的(MAT,ITEM,ART,RECIPE,評價食譜...) 或累積在 progress 的
 *   (AddProgressByRule: 招待甜點,換甜點,吃甜點,賣甜點,招待,叫醒,撿東西,使用; UpdateBattleProgress: 勝利,完勝,BattleTimes)
 * type/id 為 x,x1,x2 時, 師傅任務用 TasteMissionRequire, 客人任務用 GuestMissionRequire
 */
public class BaseMission
{
	public enum MISSION_STATUS
	{
		Lock,			// 尚未開放
		Normal,			// 開放
		Progressing,	// 計時進行中
		Success,		// 完成, 可領獎
		Failure,		// 超過時間
		Rewarded,		// 已領獎
		Hiden			// 放棄/刪除
	}

	/// <summary>
	/// One requirement of a mission. For accumulating rules, progress is a stored counter. For
	/// rules that read game state, CheckRequestProgress recomputes progress.
	/// </summary>
	public class MissionRequire
	{
		public string rule;
		public string type;
		public string id;
		public int requireValue;
		public string descript;
		public string pic;
		public int progress;

		public MissionRequire()
		{
			rule = string.Empty;
			type = string.Empty;
			id = string.Empty;
			descript = string.Empty;
			pic = string.Empty;
		}

		public void loadData(XmlElement xe)
		{
			rule = xe.GetAttribute("rule");
			type = xe.GetAttribute("type");
			id = xe.GetAttribute("id");
			// A missing or non-numeric requireValue becomes 0.
			requireValue = ParseInt(xe.GetAttribute("requireValue"));
			descript = xe.GetAttribute("descript");
			pic = xe.GetAttribute("pic");
		}
	}

	public static ArrayList arryMissions;
	public static ArrayList arryMembersMissions;

	// 伺服器給的 師傅(考驗)/客人(委託)/招待 任務的需求
	public static MissionRequire TasteMissionRequire = new MissionRequire();
	public static MissionRequire GuestMissionRequire = new MissionRequire();
	public static MissionRequire TreatMissionRequire = new MissionRequire();

	public string type;				// MISSION, QUEST
	public string id;
	public string pageName;
	public string missionName;
	public string descript;
	public string pic;
	public int levelEnd;			// 升級前要完成的等級
	/// <summary>
	/// Read only by UpdateProgress. A value of 0 means the mission is never unlocked by level.
	/// </summary>
	private int levelStart;			// 到達此等級時開放, 0為由獎勵開放
	public int countMinute;			// 限時任務的分鐘數
	/// <summary>
	/// Null for untimed missions. It is set by StartProgress when countMinute &gt; 0.
	/// </summary>
	public DateTime? countEndTime;
	public MISSION_STATUS status;
	public bool isActiveQuest;
	public bool isNew;
	public bool isNotify;
	public bool isPlayAppear;
	public int progressShow;
	public int progressTotal;

	public MissionRequire[] arryRequire;
	public MissionRewardItem[] arryReward;
	public MissionRewardItem[] arrySpecial;

	public BaseMission()
	{
	}

	#region 載入

	//劇情任務
	public static void LoadXml(string storyId, string filepath)
	{
		// LoadXml replaces the list, so it must run before LoadActiveXml, or the appended event
		// quests are lost.
		arryMissions = new ArrayList();
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			// When no Resources file exists, the data for storyId is read from the asset source
			// instead.
			textAsset = EnjoyAsset.GetTextAsset("Data", storyId, "BaseMissions");
		}
		LoadTextAsset(arryMissions, textAsset, "MISSION", false);
	}

	//活動任務, 加在劇情任務後面
	public static void LoadActiveXml(string filepath)
	{
		// The list is created here if event quests are loaded before story missions.
		if (arryMissions == null)
			arryMissions = new ArrayList();
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		LoadTextAsset(arryMissions, textAsset, "QUEST", true);
	}

	//小屋的會員任務
	public static void LoadMembersXml(string filepath)
	{
		arryMembersMissions = new ArrayList();
		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		LoadTextAsset(arryMembersMissions, textAsset, "QUEST", false);
	}

	private static void LoadTextAsset(ArrayList arrySave, TextAsset textAsset, string missionType, bool isActive)
	{
		// A missing asset leaves the list as it is, which is empty for LoadXml and LoadMembersXml.
		if (textAsset == null)
			return;
		XmlDocument xmlDoc = new XmlDocument();
		// With no resolver, external entities and DTDs referenced by the text are not fetched.
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(textAsset.text);
		// The text needs a BaseMissions root. Each element child becomes one mission, and comment
		// or text nodes are skipped.
		XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("BaseMissions").ChildNodes;
		foreach (XmlNode node in xmlNodeList)
		{
			XmlElement xe = node as XmlElement;
			if (xe == null)
				continue;
			BaseMission bm = new BaseMission();
			bm.type = missionType;
			bm.isActiveQuest = isActive;
			bm.LoadData(xe);
			arrySave.Add(bm);
		}
		// The asset is unloaded after parsing in every case that reaches this point, including the
		// fallback asset.
		Resources.UnloadAsset(textAsset);
	}

	private void LoadData(XmlElement xe)
	{
		id = xe.GetAttribute("id");
		pageName = xe.GetAttribute("pageName");
		missionName = xe.GetAttribute("missionName");
		// A literal backslash-n in the attribute becomes a real line break.
		descript = xe.GetAttribute("descript").Replace("\\n", "\n");
		pic = xe.GetAttribute("pic");
		levelStart = ParseInt(xe.GetAttribute("levelStart"));
		levelEnd = ParseInt(xe.GetAttribute("levelEnd"));
		countMinute = ParseInt(xe.GetAttribute("countMinute"));
		string strStatus = xe.GetAttribute("status");
		// The attribute must be an exact enum name, because Enum.Parse throws on anything else. An
		// empty value means Lock.
		status = strStatus.Length > 0 ? (MISSION_STATUS)Enum.Parse(typeof(MISSION_STATUS), strStatus) : MISSION_STATUS.Lock;

		foreach (XmlNode node in xe.ChildNodes)
		{
			XmlElement childXE = node as XmlElement;
			if (childXE == null)
				continue;
			XmlNodeList childNode = childXE.ChildNodes;
			switch (childXE.Name)
			{
				case "Require":
					// Every child of Require must be an element, because each is cast directly. A
					// repeated Require element replaces the earlier array.
					arryRequire = new MissionRequire[childNode.Count];
					for (int i = 0; i < childNode.Count; i++)
					{
						arryRequire[i] = new MissionRequire();
						arryRequire[i].loadData((XmlElement)childNode[i]);
					}
					break;
				case "Reward":
					arryReward = LoadRewards(childNode);
					break;
				case "Special":
					arrySpecial = LoadRewards(childNode);
					break;
			}
		}
	}

	private static MissionRewardItem[] LoadRewards(XmlNodeList nodeList)
	{
		MissionRewardItem[] arryItems = new MissionRewardItem[nodeList.Count];
		for (int i = 0; i < nodeList.Count; i++)
		{
			arryItems[i] = new MissionRewardItem();
			arryItems[i].LoadData((XmlElement)nodeList[i]);
		}
		return arryItems;
	}

	#endregion

	#region 查詢

	// type: MISSION 劇情任務, QUEST 會員與活動任務
	public static BaseMission getMissionById(string type, string id)
	{
		// QUEST looks in member quests first, then only at event quests in arryMissions. Any other
		// type matches any entry of arryMissions by id.
		if (type == "QUEST" && arryMembersMissions != null)
		{
			for (int i = 0; i < arryMembersMissions.Count; i++)
			{
				BaseMission bm = (BaseMission)arryMembersMissions[i];
				if (bm.id == id)
					return bm;
			}
		}
		if (arryMissions != null)
		{
			for (int i = 0; i < arryMissions.Count; i++)
			{
				BaseMission bm = (BaseMission)arryMissions[i];
				if (bm.id == id && (type != "QUEST" || bm.isActiveQuest))
					return bm;
			}
		}
		return null;
	}

	/// <summary>
	/// A new list each call, holding story missions first and then member quests.
	/// </summary>
	private static ArrayList AllMissions()
	{
		ArrayList arryAll = new ArrayList();
		if (arryMissions != null)
			arryAll.AddRange(arryMissions);
		if (arryMembersMissions != null)
			arryAll.AddRange(arryMembersMissions);
		return arryAll;
	}

	//升級需要的熟練度: 目前等級的升級任務
	public static int GetMaxExp()
	{
		if (arryMissions == null || Player.myPlayer == null)
			return 0;
		for (int i = 0; i < arryMissions.Count; i++)
		{
			BaseMission bm = (BaseMission)arryMissions[i];
			// The result is the 熟練度 requirement of the 升級 mission whose levelEnd equals the
			// current level, or 0 when there is none.
			if (bm.pageName == "升級" && bm.levelEnd == Player.myPlayer.level && bm.arryRequire != null)
			{
				for (int r = 0; r < bm.arryRequire.Length; r++)
				{
					MissionRequire require = bm.arryRequire[r];
					if ((require.rule == "數值" || require.rule == "VAR") && require.type == "熟練度")
						return require.requireValue;
				}
			}
		}
		return 0;
	}

	//進行中的指定頁面任務
	public static BaseMission GetMissionPageName(string pageName)
	{
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			BaseMission bm = (BaseMission)arryAll[i];
			// ShowStatus 2 covers Normal, Progressing, Success and Failure, so the first such
			// mission on the page is returned.
			if (bm.pageName == pageName && bm.ShowStatus() == 2)
				return bm;
		}
		return null;
	}

	//進行中的小屋任務
	public static BaseMission GetMyRoomMission()
	{
		if (arryMembersMissions != null)
		{
			for (int i = 0; i < arryMembersMissions.Count; i++)
			{
				BaseMission bm = (BaseMission)arryMembersMissions[i];
				if (bm.pageName == "小屋" && bm.ShowStatus() == 2)
					return bm;
			}
		}
		return null;
	}

	//獎勵有指定食譜(沒指定為任何食譜)的進行中任務
	public static BaseMission GetUulockRecipeMission(string recipeId = null)
	{
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			BaseMission bm = (BaseMission)arryAll[i];
			if (bm.ShowStatus() != 2 || bm.arryReward == null)
				continue;
			for (int r = 0; r < bm.arryReward.Length; r++)
			{
				// A null recipeId matches any RECIPE reward.
				if (bm.arryReward[r].type == "RECIPE" && (recipeId == null || bm.arryReward[r].id == recipeId))
					return bm;
			}
		}
		return null;
	}

	//升級前還沒完成的任務, 沒有為null
	public static ArrayList GetLevelUpMissingMission()
	{
		if (arryMissions == null || Player.myPlayer == null)
			return null;
		ArrayList arryResult = new ArrayList();
		for (int i = 0; i < arryMissions.Count; i++)
		{
			BaseMission bm = (BaseMission)arryMissions[i];
			// This collects non-升級, non-event missions whose levelEnd the player has reached but
			// which are not yet rewarded or hidden. For example, levelEnd 3 at player level 5 with
			// status Success is included.
			if (bm.pageName != "升級" && !bm.isActiveQuest && bm.levelEnd > 0 && bm.levelEnd <= Player.myPlayer.level &&
				bm.status != MISSION_STATUS.Rewarded && bm.status != MISSION_STATUS.Hiden)
			{
				arryResult.Add(bm);
			}
		}
		// Returns null and not an empty list, so callers test for null.
		if (arryResult.Count == 0)
			return null;
		return arryResult;
	}

	//是否有要這個食譜的子餅乾的進行中任務
	public static bool IsSubspeciesMisson(string recipeId)
	{
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			BaseMission bm = (BaseMission)arryAll[i];
			if (bm.ShowStatus() != 2 || bm.arryRequire == null)
				continue;
			for (int r = 0; r < bm.arryRequire.Length; r++)
			{
				MissionRequire require = bm.arryRequire[r];
				if (require.rule == "SUBSPECIES" || require.rule == "烘焙亞種")
				{
					string reqType = bm.GetRequireType(require);
					// Matches the recipe itself or an id with the "recipeId-" prefix. For example,
					// "C01" matches "C01" and "C01-2" but not "C010".
					if (reqType == recipeId || reqType.StartsWith(recipeId + "-"))
						return true;
				}
			}
		}
		return false;
	}

	//進行中任務還缺的材料id
	public static ArrayList RequireMissionMaterials()
	{
		ArrayList arryResult = new ArrayList();
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			BaseMission bm = (BaseMission)arryAll[i];
			// Only Normal and Progressing missions count. A mission already at Success asks for
			// nothing more.
			if ((bm.status != MISSION_STATUS.Normal && bm.status != MISSION_STATUS.Progressing) || bm.arryRequire == null)
				continue;
			for (int r = 0; r < bm.arryRequire.Length; r++)
			{
				MissionRequire require = bm.arryRequire[r];
				if (require.rule == "MAT")
				{
					string matId = bm.GetRequireId(require);
					// An id is added once, even if several missions still need it.
					if (matId.Length > 0 && Storage.GetStorageCount("MAT", matId) < require.requireValue && !arryResult.Contains(matId))
						arryResult.Add(matId);
				}
			}
		}
		return arryResult;
	}

	//完成的考驗數
	public static int SummaryTastFinished()
	{
		return Storage.GetStorageCount("ITEM", "MasterQuestComplete");
	}

	//完成的委託數
	public static int SummaryGuestFinished()
	{
		return Storage.GetStorageCount("ITEM", "GuestQuestComplete");
	}

	//要愛心的劇情任務數
	public static int SummaryLoveMissions()
	{
		int count = 0;
		if (arryMissions != null)
		{
			for (int i = 0; i < arryMissions.Count; i++)
			{
				// GetLoveRequire returns an index, so any value of 0 or more means there is a Love
				// requirement.
				if (((BaseMission)arryMissions[i]).GetLoveRequire() >= 0)
					count++;
			}
		}
		return count;
	}

	#endregion

	#region 進度

	//累積規則的進度, 回傳進度有改變的任務
	public static ArrayList AddProgressByRule(string rule, int count = 1, string type = null, string id = null)
	{
		ArrayList arryResult = new ArrayList();
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			BaseMission bm = (BaseMission)arryAll[i];
			if ((bm.status != MISSION_STATUS.Normal && bm.status != MISSION_STATUS.Progressing) || bm.arryRequire == null)
				continue;
			bool isUpdate = false;
			for (int r = 0; r < bm.arryRequire.Length; r++)
			{
				MissionRequire require = bm.arryRequire[r];
				// Requirements with another rule, or already full, are left alone.
				if (require.rule != rule || require.progress >= require.requireValue)
					continue;
				// The type filter applies only when both the caller and the requirement give a
				// type. An empty requirement type accepts any type.
				if (type != null && require.type.Length > 0 && bm.GetRequireType(require) != type)
					continue;
				if (id != null && require.id.Length > 0 && bm.GetRequireId(require) != id)
					continue;
				// Progress is clamped to the target. For example, progress 4, count 3 and
				// requireValue 5 gives 5.
				require.progress = Math.Min(require.progress + count, require.requireValue);
				isUpdate = true;
			}
			if (isUpdate)
			{
				// Recomputing can move the mission to Success, and the mission is returned so
				// callers can report it.
				bm.UpdateProgress(false);
				arryResult.Add(bm);
			}
		}
		return arryResult;
	}

	//比賽結果: BattleWin, BigWin, BattleFail
	public static ArrayList UpdateBattleProgress(string result)
	{
		ArrayList arryResult = new ArrayList();
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			BaseMission bm = (BaseMission)arryAll[i];
			if ((bm.status != MISSION_STATUS.Normal && bm.status != MISSION_STATUS.Progressing) || bm.arryRequire == null)
				continue;
			bool isUpdate = false;
			for (int r = 0; r < bm.arryRequire.Length; r++)
			{
				MissionRequire require = bm.arryRequire[r];
				bool isMatch = false;
				switch (require.rule)
				{
					case "勝利":
						// BigWin also counts as a win for 勝利.
						isMatch = (result == "BattleWin" || result == "BigWin");
						break;
					case "完勝":
						isMatch = (result == "BigWin");
						break;
					case "ITEM":
					case "ART":
						// ITEM or ART with id BattleTimes counts every result, including
						// BattleFail. CheckRequestProgress leaves that counter untouched.
						isMatch = (require.id == "BattleTimes");
						break;
				}
				if (isMatch && require.progress < require.requireValue)
				{
					require.progress++;
					isUpdate = true;
				}
			}
			if (isUpdate)
			{
				bm.UpdateProgress(false);
				arryResult.Add(bm);
			}
		}
		return arryResult;
	}

	//換裝後更新服裝任務, 回傳任務進度(沒有為null)
	public static JSONObject UpdateDressMissionProgress()
	{
		RewardObject reward = null;
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			BaseMission bm = (BaseMission)arryAll[i];
			if ((bm.status != MISSION_STATUS.Normal && bm.status != MISSION_STATUS.Progressing) || bm.arryRequire == null)
				continue;
			bool isUpdate = false;
			for (int r = 0; r < bm.arryRequire.Length; r++)
			{
				MissionRequire require = bm.arryRequire[r];
				if (require.rule == "DRESS")
				{
					// DRESS is recomputed from the worn items, and only missions whose value
					// changed are reported.
					int progress = bm.CheckRequestProgress(require);
					if (progress != require.progress)
					{
						require.progress = progress;
						isUpdate = true;
					}
				}
			}
			if (isUpdate)
			{
				bm.UpdateProgress(false);
				if (reward == null)
					reward = new RewardObject();
				reward.PushMissionProgress(bm);
			}
		}
		if (reward == null)
			return null;
		return reward.arryItems;
	}

	//更新全部任務的狀態, isInit: 載入時(新開放的任務不播出現動畫)
	public static void UpdateStatusProgress(bool isInit = false)
	{
		// Each mission in both lists is recomputed. Hidden and rewarded ones return at once.
		ArrayList arryAll = AllMissions();
		for (int i = 0; i < arryAll.Count; i++)
		{
			((BaseMission)arryAll[i]).UpdateProgress(isInit);
		}
	}

	//任務進度的JSON
	public static string Array2JsonMission(ArrayList arryUpdates)
	{
		RewardObject reward = new RewardObject();
		if (arryUpdates != null)
		{
			for (int i = 0; i < arryUpdates.Count; i++)
			{
				reward.PushMissionProgress((BaseMission)arryUpdates[i]);
			}
		}
		return reward.arryItems.ToString();
	}

	//計算進度與狀態
	public void UpdateProgress(bool isInit = false)
	{
		// Rewarded and Hiden are final, and their progress fields keep their last values.
		if (status == MISSION_STATUS.Hiden || status == MISSION_STATUS.Rewarded)
			return;

		if (status == MISSION_STATUS.Lock)
		{
			if (levelStart > 0 && Player.myPlayer != null && Player.myPlayer.level >= levelStart)
			{
				status = MISSION_STATUS.Normal;
				// When loading, a newly unlocked mission is not flagged as new and plays no appear
				// animation.
				if (!isInit)
				{
					isNew = true;
					isPlayAppear = true;
				}
			}
		}

		progressShow = 0;
		progressTotal = 0;
		if (arryRequire != null)
		{
			for (int r = 0; r < arryRequire.Length; r++)
			{
				MissionRequire require = arryRequire[r];
				MissionRequire pageRequire = GetPageRequire();
				// For 師傅 and 客人 pages, an x requirement takes the shared value when it is above 0,
				// and this overwrites its own requireValue for good.
				if (pageRequire != null && pageRequire.requireValue > 0 && (IsX(require.type) || IsX(require.id)))
					require.requireValue = pageRequire.requireValue;
				int progress = CheckRequestProgress(require);
				progressTotal += require.requireValue;
				// Each requirement is capped at its target, so surplus cannot cover another. For
				// example, targets 3 and 2 with progress 5 and 0 give show 3 and total 5, so the
				// mission is not done.
				progressShow += Math.Min(progress, require.requireValue);
			}
		}

		switch (status)
		{
			case MISSION_STATUS.Normal:
				// A timed mission left in Normal never completes by itself, because StartProgress
				// must move it to Progressing first. With no requirements, 0 >= 0 gives Success.
				if (countMinute <= 0 && progressShow >= progressTotal)
					status = MISSION_STATUS.Success;
				break;
			case MISSION_STATUS.Progressing:
				// Expiry is checked before completion, so a finished mission past its end time
				// fails.
				if (countEndTime != null && countEndTime < DateTime.Now)
					FailProgress();
				else if (progressShow >= progressTotal)
					status = MISSION_STATUS.Success;
				break;
			case MISSION_STATUS.Success:
				// Success falls back when progress drops, for example when required materials are
				// spent.
				if (progressShow < progressTotal)
					status = countMinute > 0 ? MISSION_STATUS.Progressing : MISSION_STATUS.Normal;
				break;
		}
	}

	//接受任務
	public void StartProgress()
	{
		// Accepting resets every stored counter. State-based requirements that are already met can
		// still make UpdateProgress mark Success at once.
		status = countMinute > 0 ? MISSION_STATUS.Progressing : MISSION_STATUS.Normal;
		if (countMinute > 0)
			countEndTime = DateTime.Now + new TimeSpan(0, countMinute, 0);
		else
			countEndTime = null;
		isNotify = false;
		if (arryRequire != null)
		{
			for (int r = 0; r < arryRequire.Length; r++)
				arryRequire[r].progress = 0;
		}
		UpdateProgress(true);
	}

	//失敗(超過時間或放棄)
	public void FailProgress()
	{
		status = MISSION_STATUS.Failure;
	}

	//需求目前的進度
	public int CheckRequestProgress(MissionRequire require)
	{
		// The stored counter is the default, and it is kept for accumulating rules such as 勝利 or
		// 招待.
		int progress = require.progress;
		string reqType = GetRequireType(require);
		string reqId = GetRequireId(require);
		BaseRecipe recipe = null;
		switch (require.rule)
		{
			case "MAT":
				progress = Storage.GetStorageCount("MAT", reqId);
				break;
			case "ITEM":
			case "ART":
				if (require.id != "BattleTimes")
					progress = Storage.GetStorageCount(require.rule, reqId);
				break;
			case "RECIPE":
				progress = CountCookies(reqType, ParseInt(reqId), false);
				break;
			case "SUBSPECIES":
				// For a base recipe, cookies of its subspecies count too. For a subspecies id,
				// only exact matches count.
				progress = CountCookies(reqType, ParseInt(reqId), !BaseRecipe.isSubspecies(reqType));
				break;
			case "學會食譜":
				recipe = BaseRecipe.getRecipeByID(reqType);
				progress = (recipe != null && recipe.isUnlock) ? 1 : 0;
				break;
			case "評價食譜":
				recipe = BaseRecipe.getRecipeByID(reqType);
				// The progress value is the praise level of the recipe, not a count.
				progress = recipe != null ? BaseRecipeLV.getPraiseLv(recipe.praise) : 0;
				break;
			case "評價全部":
				progress = BaseRecipe.GetRecipeCountByStar(ParseInt(reqId));
				break;
			case "烘焙全部":
				progress = CountBakedRecipes(reqType);
				break;
			case "烘焙亞種":
				progress = reqType.Length > 0 ? BaseRecipe.getSubspeciesCntByID(reqType) : BaseRecipe.getSubspeciesCnt();
				break;
			case "數值":
			case "VAR":
				progress = GetPlayerValue(require.type);
				break;
			case "DRESS":
				progress = CountDresses(require);
				break;
			case "DECORATION":
				progress = CountDecorations(require);
				break;
			case "烤箱":
				progress = CountOvens(require.type);
				break;
			case "按摩":
				progress = Storage.GetStorageCount("ITEM", "MassageTimes");
				break;
			case "考驗":
				progress = SummaryTastFinished();
				break;
			case "委託":
				progress = SummaryGuestFinished();
				break;
			case "招呼語":
			case "換稱號":
			case "選師傅":
			case "烘焙屋":
			case "小屋":
				// Once reached, progress is latched at requireValue, or at 1 when requireValue is
				// 0. It stays there after the condition stops holding, for example after leaving
				// the Room scene.
				if (IsReached(require))
					require.progress = Math.Max(require.progress, require.requireValue > 0 ? require.requireValue : 1);
				progress = require.progress;
				break;
		}
		return progress;
	}

	#endregion

	#region 狀態

	// 2:顯示中 1:未開放 0:不顯示
	public int ShowStatus()
	{
		// Lock gives 1, and Rewarded and Hiden give 0.
		switch (status)
		{
			case MISSION_STATUS.Normal:
			case MISSION_STATUS.Progressing:
			case MISSION_STATUS.Success:
			case MISSION_STATUS.Failure:
				return 2;
			case MISSION_STATUS.Lock:
				return 1;
		}
		return 0;
	}

	//任務圖示
	public Texture GetPicture()
	{
		if (pic == null || pic.Length == 0)
			return null;
		// "x" takes its picture from the page requirement: a Material texture when its type is
		// MAT, otherwise a Cookie texture.
		if (pic == "x")
		{
			MissionRequire pageRequire = GetPageRequire();
			if (pageRequire == null)
				return null;
			if (pageRequire.type == "MAT")
				return EnjoyAsset.GetTexture("Material", pageRequire.id, null);
			return EnjoyAsset.GetTexture("Cookie", pageRequire.id, null);
		}
		if (pic.IndexOf("Cookie/") == 0)
			return EnjoyAsset.GetTexture("Cookie", pic.Substring("Cookie/".Length), null);
		if (pic.IndexOf("Material/") == 0)
			return EnjoyAsset.GetTexture("Material", pic.Substring("Material/".Length), null);
		string picPath = pic;
		if (Player.myPlayer != null && Player.myPlayer.storyId != null)
			picPath = picPath.Replace("#role#", Player.myPlayer.storyId);
		return EnjoyAsset.GetDemoPictureByPath(picPath);
	}

	//愛心需求的位置, 沒有為-1
	public int GetLoveRequire()
	{
		if (arryRequire != null)
		{
			for (int r = 0; r < arryRequire.Length; r++)
			{
				// Returns the first ITEM requirement with id Love.
				if (arryRequire[r].rule == "ITEM" && arryRequire[r].id == "Love")
					return r;
			}
		}
		return -1;
	}

	//獎勵的行動力
	public int IsActionPointeReward()
	{
		int ap = 0;
		if (arryReward != null)
		{
			for (int i = 0; i < arryReward.Length; i++)
			{
				// Sums every AP reward listed under 數值 or VAR.
				if ((arryReward[i].type == "數值" || arryReward[i].type == "VAR") && arryReward[i].id == "AP")
					ap += arryReward[i].rewardCount;
			}
		}
		return ap;
	}

	//最後一個升級任務
	public bool IsFinalMission()
	{
		if (pageName != "升級" || arryMissions == null)
			return false;
		for (int i = 0; i < arryMissions.Count; i++)
		{
			BaseMission bm = (BaseMission)arryMissions[i];
			// True only when no other 升級 mission has a larger levelEnd. Ties at the top level all
			// count as final.
			if (bm.pageName == "升級" && bm.levelEnd > levelEnd)
				return false;
		}
		return true;
	}

	//要繳交甜點的任務
	public bool IsSummitCookies()
	{
		if (arryRequire != null)
		{
			for (int r = 0; r < arryRequire.Length; r++)
			{
				if (arryRequire[r].rule == "RECIPE" || arryRequire[r].rule == "SUBSPECIES")
					return true;
			}
		}
		return false;
	}

	#endregion

	#region 需求

	private static bool IsX(string value)
	{
		// x, x1 and x2 all mean that the value comes from the page's shared requirement.
		return value == "x" || value == "x1" || value == "x2";
	}

	//師傅/客人任務的伺服器需求
	private MissionRequire GetPageRequire()
	{
		switch (pageName)
		{
			case "師傅":
				return TasteMissionRequire;
			case "客人":
				return GuestMissionRequire;
		}
		return null;
	}

	//需求的type, x 換成伺服器需求的id
	public string GetRequireType(MissionRequire require)
	{
		if (IsX(require.type))
		{
			MissionRequire pageRequire = GetPageRequire();
			// An x value on a page without a shared requirement, such as 支線, becomes an empty
			// string.
			return (pageRequire != null && pageRequire.id != null) ? pageRequire.id : string.Empty;
		}
		return require.type != null ? require.type : string.Empty;
	}

	//需求的id, x 換成伺服器需求的id
	public string GetRequireId(MissionRequire require)
	{
		if (IsX(require.id))
		{
			MissionRequire pageRequire = GetPageRequire();
			return (pageRequire != null && pageRequire.id != null) ? pageRequire.id : string.Empty;
		}
		return require.id != null ? require.id : string.Empty;
	}

	//庫存中指定食譜且達到星等的甜點數, isSubOfRecipe: 也算這個食譜的子餅乾
	private static int CountCookies(string recipeId, int star, bool isSubOfRecipe)
	{
		int count = 0;
		ArrayList arryCookie = Storage.GetStrgByType("COOKIE");
		for (int i = 0; i < arryCookie.Count; i++)
		{
			Storage st = (Storage)arryCookie[i];
			// Cookie ids look like "recipe_star". For example, "C01_3" is recipe C01 with 3 stars,
			// and an id with no underscore counts as star 0.
			string[] arryItem = st.itemId.Split('_');
			int cookieStar = arryItem.Length > 1 ? ParseInt(arryItem[1]) : 0;
			bool isRecipe = arryItem[0] == recipeId || (isSubOfRecipe && arryItem[0].StartsWith(recipeId + "-"));
			if (isRecipe && cookieStar >= star)
				count += st.itemCount;
		}
		return count;
	}

	//烘焙過的食譜數(指定食譜為收成次數)
	private static int CountBakedRecipes(string recipeId)
	{
		// A given id returns that recipe's gainTotal. An empty id counts the non-sub recipes that
		// have been gained at least once.
		if (recipeId.Length > 0)
		{
			BaseRecipe recipe = BaseRecipe.getRecipeByID(recipeId);
			return recipe != null ? recipe.gainTotal : 0;
		}
		int count = 0;
		if (BaseRecipe.arryRecipe != null)
		{
			for (int i = 0; i < BaseRecipe.arryRecipe.Count; i++)
			{
				BaseRecipe recipe = (BaseRecipe)BaseRecipe.arryRecipe[i];
				if (recipe.gainTotal > 0 && !recipe.isSubRecipe())
					count++;
			}
		}
		return count;
	}

	private static int GetPlayerValue(string valueType)
	{
		if (Player.myPlayer == null)
			return 0;
		switch (valueType)
		{
			case "熟練度":
				return Player.myPlayer.exp;
			case "等級":
				return Player.myPlayer.level;
			case "Coin":
				return Player.myPlayer.gameCoin;
			case "Gem":
				return Player.myPlayer.enjoyCoin;
			case "朋友數":
				return Friend.getFriendCntByType("FRIEND");
			case "評價":
				return BaseRecipe.SummaryStars();
			case "親密度":
				return Storage.GetStorageCount("ITEM", "Love");
		}
		return 0;
	}

	//穿著中的服裝數
	private static int CountDresses(MissionRequire require)
	{
		int count = 0;
		if (Player.myPlayer != null && Player.myPlayer.arrayDresses != null)
		{
			for (int i = 0; i < Player.myPlayer.arrayDresses.Count; i++)
			{
				DressItem item = (DressItem)Player.myPlayer.arrayDresses[i];
				// An empty id or type acts as a wildcard. For example, both empty counts every
				// worn item.
				if ((require.id.Length == 0 || item.itemId == require.id) && (require.type.Length == 0 || item.itemType == require.type))
					count++;
			}
		}
		return count;
	}

	//擺放中的裝飾數
	private static int CountDecorations(MissionRequire require)
	{
		int count = 0;
		if (Player.myPlayer != null && Player.myPlayer.arrayDecoItems != null)
		{
			for (int i = 0; i < Player.myPlayer.arrayDecoItems.Count; i++)
			{
				MemberDecoration item = (MemberDecoration)Player.myPlayer.arrayDecoItems[i];
				if ((require.id.Length == 0 || item.itemId == require.id) && (require.type.Length == 0 || item.groupType == require.type))
					count++;
			}
		}
		return count;
	}

	//烤箱: type 1為擁有的烤箱數, 其他為達到該等級的烤箱數
	private static int CountOvens(string level)
	{
		if (Oven.arryOvens == null)
			return 0;
		// Type "1" counts every oven. Any other value is a minimum level, and a non-numeric value
		// becomes 0, which also counts every oven.
		if (level == "1")
			return Oven.arryOvens.Count;
		int ovenLevel = ParseInt(level);
		int count = 0;
		for (int i = 0; i < Oven.arryOvens.Count; i++)
		{
			if (((Oven)Oven.arryOvens[i]).level >= ovenLevel)
				count++;
		}
		return count;
	}

	//前往/設定的需求是否已達成
	private static bool IsReached(MissionRequire require)
	{
		if (Player.myPlayer == null)
			return false;
		switch (require.rule)
		{
			case "招呼語":
				return Player.myPlayer.hello != null && Player.myPlayer.hello.Length > 0;
			case "換稱號":
				if (require.id.Length > 0)
					return Player.myPlayer.playerTitle == require.id;
				// With no id given, any title other than empty or the default "Newbe" counts.
				return Player.myPlayer.playerTitle != null && Player.myPlayer.playerTitle.Length > 0 && Player.myPlayer.playerTitle != "Newbe";
			case "選師傅":
				return Player.myPlayer.storyId != null && Player.myPlayer.storyId.Length > 0 && Player.myPlayer.storyId != "StartUp";
			case "烘焙屋":
				return Application.loadedLevelName == "Room";
			case "小屋":
				// Counts only while viewing the player's own room.
				return Application.loadedLevelName == "MainRoom" && UiMainRoom.nowUid == Player.myPlayer.uid;
		}
		return false;
	}

	private static int ParseInt(string value)
	{
		int result = 0;
		// A failed parse leaves 0, as TryParse sets it on failure.
		if (value != null && value.Length > 0)
			int.TryParse(value, out result);
		return result;
	}

	#endregion
}
