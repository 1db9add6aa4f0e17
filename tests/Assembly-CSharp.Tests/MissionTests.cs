// Missions, achievements, level up: a mission's status follows the player's level and storage
// (dao/StartUp/BaseMissions.xml); UiMissionNotify tells of a finished one, UiMissionIcons/MissionIcon list the
// open ones, UiMission/MissionContent hand out a reward (LevelUp for the level mission); UiAchievement and
// AchievementItem (with UiStar) show achievement levels and give their rewards (dao/BaseAchieve.xml).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Xunit;

public class MissionTests
{
	static void Frames(int count)
	{
		// Each frame advances the host by 0.1 seconds, so Frames(50) is five seconds of game time.
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	static GameObject Child(GameObject parent, string name)
	{
		// A bare GameObject with no components, parented only when a parent is given.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// prefabs are assets, not in the scene: kept under an inactive holder
	static GameObject Prefabs()
	{
		GameObject prefabs = Child(null, "Prefabs");
		// The holder is inactive, so the templates under it do nothing in the scene. The templates
		// themselves stay active-self, so Unity clones of them come out active.
		prefabs.SetActive(false);
		return prefabs;
	}

	static void StartStory(int level)
	{
		Host.Reset();
		AllTag.LoadXml("dao/AllTag", false);
		Storage.arryStorages = new ArrayList();
		Player.myPlayer = new Player();
		Player.myPlayer.level = level;
		// The member's mission list is cleared before LoadXml, so the story's missions are read
		// again from the XML for each test.
		BaseMission.arryMembersMissions = null;
		BaseMission.LoadXml("StartUp", "dao/StartUp/BaseMissions");
	}

	static BaseMission Mission(string id)
	{
		return BaseMission.getMissionById("MISSION", id);
	}

	[Fact]
	public void CollectedMaterialsFinishTheMissionAndItsNoticeSlidesInOnceThenLeaves()
	{
		StartStory(1);
		GameObject prefab = Child(Prefabs(), "MissionNotify");
		Child(prefab, "LabelMissionName").AddComponent<UILabel>();
		Child(prefab, "Picture").AddComponent<UITexture>();
		prefab.AddComponent<UIButton>();
		prefab.AddComponent<MissionNotify>();
		UiMissionNotify notify = Child(null, "UiMissionNotify").AddComponent<UiMissionNotify>();
		notify.prefabMission = prefab;

		// The first update, with true, sets up statuses at level 1 with no materials. SM02 is
		// Normal and no notice appears.
		BaseMission.UpdateStatusProgress(true);
		notify.CheckMissionNotify();
		Assert.Equal(BaseMission.MISSION_STATUS.Normal, Mission("SM02").status);
		Assert.Equal(0, notify.transform.childCount);

		Storage.AddStorage("MAT", "M001", 3);
		BaseMission.UpdateStatusProgress(false);
		// CheckMissionNotify is called twice after SM02 succeeds, yet only one notice child
		// exists, so a finished mission is announced once.
		notify.CheckMissionNotify();
		notify.CheckMissionNotify();
		Assert.Equal(BaseMission.MISSION_STATUS.Success, Mission("SM02").status);
		Assert.Equal(1, notify.transform.childCount);
		Assert.Equal("收集材料", notify.gameObject.GetComponent<UILabel>("LabelMissionName").text);

		// Fifty frames are five seconds, after which the notice has left and been removed.
		Frames(50);
		Assert.Equal(0, notify.transform.childCount);
	}

	[Fact]
	public void MissionStatusFollowsLevelProgressAndTime()
	{
		StartStory(1);
		BaseMission.UpdateStatusProgress(true);
		Assert.Equal(BaseMission.MISSION_STATUS.Lock, Mission("SL02").status);
		Assert.Equal(BaseMission.MISSION_STATUS.Lock, Mission("ST01").status);

		// reaching the level opens it as new
		Player.myPlayer.level = 2;
		BaseMission.UpdateStatusProgress(false);
		Assert.Equal(BaseMission.MISSION_STATUS.Normal, Mission("SL02").status);
		Assert.True(Mission("SL02").isNew);

		// progress lost again (materials spent) takes a success back
		Storage.AddStorage("MAT", "M001", 3);
		BaseMission.UpdateStatusProgress(false);
		Assert.Equal(BaseMission.MISSION_STATUS.Success, Mission("SM02").status);
		// Dropping M001 from 3 to 2 turns SM02 from Success back to Normal, with progressShow 2.
		Storage.SetStorage("MAT", "M001", 2);
		BaseMission.UpdateStatusProgress(false);
		Assert.Equal(BaseMission.MISSION_STATUS.Normal, Mission("SM02").status);
		Assert.Equal(2, Mission("SM02").progressShow);

		// a timed mission runs out; a rewarded one stays rewarded
		BaseMission timed = Mission("ST01");
		timed.StartProgress();
		Assert.Equal(BaseMission.MISSION_STATUS.Progressing, timed.status);
		// StartProgress puts the timed mission into Progressing with an end time more than 59
		// minutes ahead.
		Assert.True(timed.countEndTime > DateTime.Now.AddMinutes(59));
		timed.countEndTime = DateTime.Now.AddMinutes(-1);
		// A Rewarded mission stays Rewarded even when its materials drop to 0. Only the timed
		// mission, whose end time is now a minute in the past, turns into Failure.
		Mission("SM02").status = BaseMission.MISSION_STATUS.Rewarded;
		Storage.SetStorage("MAT", "M001", 0);
		BaseMission.UpdateStatusProgress(false);
		Assert.Equal(BaseMission.MISSION_STATUS.Failure, timed.status);
		Assert.Equal(BaseMission.MISSION_STATUS.Rewarded, Mission("SM02").status);
	}

	[Fact]
	public void ProgressByRuleCountsUpToTheRequirementOnlyForOpenMissions()
	{
		StartStory(1);
		BaseMission open = Counted("賣甜點", 5, BaseMission.MISSION_STATUS.Normal);
		BaseMission locked = Counted("賣甜點", 5, BaseMission.MISSION_STATUS.Lock);
		BaseMission other = Counted("按摩券", 5, BaseMission.MISSION_STATUS.Normal);
		BaseMission.arryMissions = new ArrayList { open, locked, other };

		// Only the open mission with a matching rule is returned and advanced. The locked one and
		// the one with the other rule keep progress 0.
		ArrayList changed = BaseMission.AddProgressByRule("賣甜點", 3);
		Assert.Equal(new ArrayList { open }, changed);
		Assert.Equal(BaseMission.MISSION_STATUS.Normal, open.status);
		Assert.Equal(0, locked.arryRequire[0].progress);
		Assert.Equal(0, other.arryRequire[0].progress);

		// The second +3 would make 3+3 = 6, but progress stops at the requirement 5, and the
		// mission becomes Success. A later call returns an empty list, so a successful mission no
		// longer counts.
		BaseMission.AddProgressByRule("賣甜點", 3);
		Assert.Equal(5, open.arryRequire[0].progress);
		Assert.Equal(BaseMission.MISSION_STATUS.Success, open.status);
		Assert.Empty(BaseMission.AddProgressByRule("賣甜點", 1));
	}

	static BaseMission Counted(string rule, int require, BaseMission.MISSION_STATUS status)
	{
		BaseMission bm = new BaseMission();
		bm.type = "MISSION";
		bm.status = status;
		// One requirement, whose progress starts at 0 as the assertions above expect.
		bm.arryRequire = new BaseMission.MissionRequire[] { new BaseMission.MissionRequire() };
		bm.arryRequire[0].rule = rule;
		bm.arryRequire[0].requireValue = require;
		return bm;
	}

	// an achievement row as BaseAchieve.xml holds it: coins reached, three levels
	static BaseAchieve CoinAchieve()
	{
		XmlDocument doc = new XmlDocument();
		// The row's three levels need 100, 500 and 1000 coins. The #require# placeholder in
		// descript is replaced by the current level's requirement in a red tag, as the
		// "[FF0000]100[-]" check shows.
		doc.LoadXml("<Achieve id=\"A_Coin\" name=\"小富翁\" descript=\"金幣達到『#require#』\" requireType=\"VAR\" requireId=\"Coin\" orderIndex=\"1\">" +
			"<Level id=\"1\" requireValue=\"100\" rewardType=\"ART\" rewardId=\"GiftExp\" rewardCount=\"1\"/>" +
			"<Level id=\"2\" requireValue=\"500\" rewardType=\"ART\" rewardId=\"GiftExp\" rewardCount=\"2\"/>" +
			"<Level id=\"3\" requireValue=\"1000\" rewardType=\"ART\" rewardId=\"GiftExp\" rewardCount=\"3\"/></Achieve>");
		BaseAchieve achieve = new BaseAchieve();
		achieve.loadData(doc.DocumentElement);
		// The achievement is made the only entry in arryAchieve, so SummaryRewardfulNum and
		// SummaryStarsNum count just this row.
		BaseAchieve.arryAchieve = new ArrayList { achieve };
		return achieve;
	}

	static AchievementItem BuildAchievementItem()
	{
		return FillAchievementItem(Child(null, "AchievementItem"));
	}

	// UiAchievement.prefabItem: what AchievementItem looks up
	static AchievementItem FillAchievementItem(GameObject item)
	{
		item.AddComponent<UISprite>();
		foreach (string name in new[] { "LabelTitle", "LabelDescript", "LabelRewardInfo", "LabelReward" })
			Child(item, name).AddComponent<UILabel>();
		GameObject picture = Child(item, "RewardPicture");
		picture.AddComponent<UITexture>();
		Child(picture, "LabelRewardCount").AddComponent<UILabel>();
		GameObject stars = Child(item, "UiStar");
		for (int i = 1; i <= 3; i++)
		{
			Child(stars, "TextureStarBg" + i).AddComponent<UISprite>();
			GameObject star = Child(stars, "TextureStar" + i);
			star.AddComponent<UISprite>();
			star.AddComponent<UIPanel>();
		}
		// UiStar is added only after its three background and three front star sprites exist.
		// AchievementItem is likewise added last, after every child it looks up.
		stars.AddComponent<UiStar>();
		Child(item, "BtnReward").AddComponent<UIButton>();
		Child(item, "BtnNoReward").AddComponent<UITexture>();
		GameObject progress = Child(item, "Progress");
		progress.AddComponent<UIPanel>();
		Child(progress, "LabelProgress").AddComponent<UILabel>();
		Child(progress, "ProgressFront").AddComponent<UIPanel>();
		Child(item, "RewardedStamp").AddComponent<UITexture>();
		return item.AddComponent<AchievementItem>();
	}

	static string Text(AchievementItem item, string name)
	{
		return item.gameObject.GetComponent<UILabel>(name).text;
	}

	static bool Shown(AchievementItem item, string name)
	{
		// Reports the named descendant's own activeSelf flag, not whether it is visible through
		// its parents.
		return item.gameObject.getChildGameObject(name).activeSelf;
	}

	[Fact]
	public void AchievementItemShowsTheLevelReachedItsProgressAndTheRewardButton()
	{
		StartStory(1);
		BaseAchieve achieve = CoinAchieve();
		AchievementItem item = BuildAchievementItem();
		Player.myPlayer.gameCoin = 150;

		// With 150 coins against level 1's 100, progress shows "100/100", capped at the
		// requirement. The reward button shows, and one row is rewardable.
		item.OpenGui(achieve, 0, false);
		Assert.Equal("小富翁", Text(item, "LabelTitle"));
		Assert.Equal("[8E806F]金幣達到[FF0000]100[-]", Text(item, "LabelDescript"));
		Assert.Equal("100/100", Text(item, "LabelProgress"));
		Assert.True(Shown(item, "BtnReward"));
		Assert.False(Shown(item, "BtnNoReward"));
		Assert.Equal(1, BaseAchieve.SummaryRewardfulNum());

		// first level rewarded: one star, the next level's need
		achieve.rewardedLevel = 1;
		// With level 1 rewarded, the next need is 500, so 150 gives "150/500" and no reward. Only
		// the first star gets the "UI_Score" sprite.
		item.UpdateLeveUp();
		item.UpdateProgress();
		Assert.Equal("150/500", Text(item, "LabelProgress"));
		Assert.False(Shown(item, "BtnReward"));
		Assert.True(Shown(item, "BtnNoReward"));
		Assert.Equal("UI_Score", item.gameObject.GetComponent<UISprite>("TextureStar1").spriteName);
		Assert.Equal(string.Empty, item.gameObject.GetComponent<UISprite>("TextureStar2").spriteName);
		Assert.Equal(0, BaseAchieve.SummaryRewardfulNum());

		// all levels rewarded: the stamp, no progress bar
		achieve.rewardedLevel = 3;
		item.UpdateLeveUp();
		item.UpdateProgress();
		Assert.True(Shown(item, "RewardedStamp"));
		Assert.False(Shown(item, "Progress"));
		Assert.Equal(AllTag.ButtonRewarded, Text(item, "LabelReward"));
		Assert.Equal(3, BaseAchieve.SummaryStarsNum());
		Assert.Equal(1000, achieve.GetNowProgress());
	}

	// the room's mission column (UiMissionIcons) with its MissionIcon prefab
	static UiMissionIcons BuildMissionIcons()
	{
		GameObject prefabs = Prefabs();
		GameObject icon = Child(prefabs, "MissionIcon");
		Child(icon, "LabelTime").AddComponent<UILabel>();
		Child(icon, "LabelPregress").AddComponent<UILabel>();
		Child(icon, "Picture").AddComponent<UITexture>();
		icon.AddComponent<UIButton>();
		MissionIcon missionIcon = icon.AddComponent<MissionIcon>();
		// The completed and new tips are template objects kept under the same inactive holder as
		// the icon.
		missionIcon.prefebTipCompleted = Child(prefabs, "TipCompleted");
		missionIcon.prefebTipNew = Child(prefabs, "TipNew");

		GameObject root = Child(null, "UiMissionIcons");
		Child(root, "IconBackground").AddComponent<UISprite>();
		GameObject bottom = Child(root, "IconBottom");
		bottom.AddComponent<UISprite>();
		Child(bottom, "IconDown").AddComponent<UITexture>();
		GameObject view = Child(root, "IconView");
		view.AddComponent<UIPanel>();
		view.AddComponent<UIScrollView>();
		Child(view, "IconContents");
		UiMissionIcons icons = root.AddComponent<UiMissionIcons>();
		icons.prefebMissionIcon = icon;
		// MissionEvent is the template for the contest entry, and the contest test looks for its
		// clone.
		icons.prefebMissionEvent = Child(prefabs, "MissionEvent");
		icons.prefebMissionEvent.AddComponent<UIButton>();
		return icons;
	}

	static List<string> Progresses(UiMissionIcons icons)
	{
		List<string> shown = new List<string>();
		// The progress texts are read in hierarchy order, one per MissionIcon under the column.
		foreach (MissionIcon icon in icons.GetComponentsInChildren<MissionIcon>())
			shown.Add(icon.gameObject.GetComponent<UILabel>("LabelPregress").text);
		return shown;
	}

	[Fact]
	public void MissionIconsShowOpenMissionsProgressCompletionAndATimedMissionRunningOut()
	{
		StartStory(1);
		Storage.AddStorage("MAT", "M001", 1);
		UiMissionIcons icons = BuildMissionIcons();
		Frames(2);
		// SL01 (skill 0/100), SM01 (cookies 0/2), SM02 (materials 1/3); the locked ones not shown
		Assert.Equal(new List<string> { "0/100", "0/2", "1/3" }, Progresses(icons));
		Assert.Null(icons.gameObject.getChildGameObject("TipCompleted(Clone)"));

		// Two more materials make 3/3. After the status update and UpdateIconsStatus, the column
		// shows a TipCompleted clone.
		Storage.AddStorage("MAT", "M001", 2);
		BaseMission.UpdateStatusProgress(false);
		icons.UpdateIconsStatus();
		Frames(2);
		Assert.Contains("3/3", Progresses(icons));
		Assert.NotNull(icons.gameObject.getChildGameObject("TipCompleted(Clone)"));

		// a timed mission counts down on its icon and fails when the time is up
		BaseMission timed = Mission("ST01");
		timed.StartProgress();
		icons.UpdateIconsStatus();
		Frames(2);
		// Starting ST01 adds a fourth icon to the three open missions.
		Assert.Equal(4, Progresses(icons).Count);
		timed.countEndTime = DateTime.Now.AddSeconds(-1);
		// Two frames pass after the end time is set into the past. The column turns the mission
		// into Failure and its time label shows the fail text, with no explicit status update
		// call.
		Frames(2);
		Assert.Equal(BaseMission.MISSION_STATUS.Failure, timed.status);
		Assert.Contains(icons.GetComponentsInChildren<UILabel>(), l => l.name == "LabelTime" && l.text == AllTag.MissionStatusFail);
	}

	// the massage contest (Activities' billboard): the story's answer gives the member its key, the icon is offered
	[Fact]
	public void ContestIconIsOfferedToTheShippedMemberDuringTheMassageContest()
	{
		GameFixture.StartOffline();
		// Loading the story to continue sets the billboard mode to "massage". The column built
		// afterwards offers a MissionEvent clone.
		Save2DB.LoadStory("continue", Player.myPlayer.storyId, null, 0, 0, null);
		Assert.Equal("massage", BaseBillboardReward.billboardMode);
		UiMissionIcons icons = BuildMissionIcons();
		Frames(2);
		Assert.NotNull(icons.gameObject.getChildGameObject("MissionEvent(Clone)"));
	}

	static UiAchievement BuildAchievementScreen()
	{
		GameObject main = GameFixture.Prefab("Achievement");
		main.AddComponent<EnjoyScrollViewDetect>();
		GameFixture.Child<UITexture>(main, "pagePanel/PageTop");
		UiTitlePlayerInfo title = GameFixture.Child<UiTitlePlayerInfo>(main, "pagePanel/PageTop/UiTitlePlayerInfo");
		title.prefabInfo = GameFixture.Prefab("TitleInfo");
		GameFixture.Child<UITexture>(title.prefabInfo, "TextureIcon");
		GameFixture.Child<UILabel>(title.prefabInfo, "LabelInfo");
		GameFixture.Child<UIPanel>(main, "pagePanel");
		GameFixture.Child<UILabel>(main, "pagePanel/EnjoySubject/Label");
		GameFixture.Child<EnjoySubject>(main, "pagePanel/EnjoySubject");
		GameFixture.Child<UIPanel>(main, "pagePanel/Scroll View");
		GameFixture.Child<SpringPanel>(main, "pagePanel/Scroll View");
		GameFixture.Child<UIScrollView>(main, "pagePanel/Scroll View");
		GameFixture.Child<UITexture>(main, "pagePanel/Scroll View/Contents/TextureTop");
		GameFixture.Child<UILabel>(main, "pagePanel/Scroll View/Contents/TextureTop/LabelInfo");
		GameFixture.Child<UIButton>(main, "pagePanel/PageTop/BtnClose");

		UiPopMsg pop = new GameObject("UiPopMsg").AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		// A UiPopMsg exists because the reward click asks for confirmation through a pop-up, whose
		// BtnShort1 the test clicks.
		UiAchievement ui = new GameObject("UiAchievement").AddComponent<UiAchievement>();
		ui.prefabMain = main;
		ui.prefabItem = GameFixture.Prefab("AchievementItem");
		FillAchievementItem(ui.prefabItem);
		Frames(1);
		return ui;
	}

	[Fact]
	public void AchievementScreenListsAchievementsAndAReachedLevelIsRewardedWithItsTitle()
	{
		GameFixture.StartOffline();
		// Ach1021 gets its one step of progress before the screen opens, so its row is rewardable.
		BaseAchieve.AddAchieveProgress("Ach1021", 1);
		int coins = Player.myPlayer.gameCoin;
		UiAchievement ui = BuildAchievementScreen();

		ui.OpenGui();
		Frames(20);
		// the nearest to its next level first
		AchievementItem[] rows = ui.GetComponentsInChildren<AchievementItem>(true);
		Assert.Equal("烘焙新手", Text(rows[0], "LabelTitle"));
		Assert.Equal(BaseAchieve.arryAchieve.Count, rows.Length);
		// every achievement that the code advances is in the shipped table
		foreach (string file in Directory.GetFiles(Path.Combine(Resources.rootPath, "..", ".."), "*.cs", SearchOption.AllDirectories))
			foreach (Match m in Regex.Matches(File.ReadAllText(file), @"""(Ach\d+)"""))
				Assert.True(BaseAchieve.getBaseAchieveById(m.Groups[1].Value) != null, m.Value + " " + Path.GetFileName(file));
		AchievementItem baker = Array.Find(rows, r => Text(r, "LabelTitle") == "烘焙新手");
		Assert.Equal("1/1", Text(baker, "LabelProgress"));
		Assert.True(Shown(baker, "BtnReward"));
		// The title counter reads "0/14" before any reward.
		Assert.Equal("0/14", ui.gameObject.GetComponent<UILabel>("UiTitlePlayerInfo/TitleInfo(Clone)/LabelInfo").text);

		UICamera.Click(baker.gameObject.getChildGameObject("BtnReward"));
		UiPopMsg pop = UiPopMsg.uiPopMsg;
		// Confirming the reward raises rewardedLevel to 1, adds 100 coins and stores Ach1021 as a
		// TITLE item. The row then shows its stamp.
		UICamera.Click(pop.gameObject.getChildGameObject("PopMsg(Clone)/BtnShort1"));
		Frames(2);
		Assert.Equal(1, BaseAchieve.getBaseAchieveById("Ach1021").rewardedLevel);
		Assert.Equal(coins + 100, Player.myPlayer.gameCoin);
		Assert.Equal(1, Storage.GetStorageCount("TITLE", "Ach1021"));
		Assert.True(Shown(baker, "RewardedStamp"));
		Assert.Equal(AllTag.ButtonRewarded, Text(baker, "LabelReward"));

		UICamera.Click(ui.gameObject.getChildGameObject("BtnClose"));
		Frames(1);
		// BtnClose removes the whole screen, leaving UiAchievement with no children after a frame.
		Assert.Equal(0, ui.transform.childCount);
	}

	// the mission window: UiMission with its MissionContent page and their prefabs (LevelUp among them)
	internal static UiMission BuildMissionWindow()
	{
		GameObject require = GameFixture.Prefab("MissionRequire");
		require.AddComponent<UITexture>();
		foreach (string name in new[] { "LabelDescript", "LabelProgressRequire", "BtnGo/LabelGo" }) GameFixture.Child<UILabel>(require, name);
		GameFixture.Child<UITexture>(require, "MissionOK");
		GameFixture.Child<UIButton>(require, "BtnGo");
		GameObject reward = GameFixture.Prefab("MissionReward");
		reward.AddComponent<UITexture>();
		GameFixture.Child<UILabel>(reward, "LabelRewardCount");
		GameObject button = GameFixture.Prefab("BtnReward");
		button.AddComponent<UIButton>();
		GameFixture.Child<UILabel>(button, "LabelShow");
		GameObject levelUp = GameFixture.Prefab("LevelUp");
		GameFixture.Child<UITexture>(levelUp, "LevelUpText");
		// The LevelUp text grows from zero to full scale over 0.5 s. The level-up test waits ten
		// frames (one second) before clicking Background.
		TweenScale grow = GameFixture.Child<TweenScale>(levelUp, "LevelUpText");
		grow.from = Vector3.zero;
		grow.to = Vector3.one;
		grow.duration = 0.5f;
		GameFixture.Child<UIButton>(levelUp, "Background");
		levelUp.AddComponent<LevelUp>().arryShines = new[] { GameFixture.Prefab("Shine1"), GameFixture.Prefab("Shine2"), GameFixture.Prefab("Shine3") };

		GameObject root = new GameObject("UiMission");
		PlayerInfoTests.AddLoading(root);
		GameObject page = Child(root, "MissionContent");
		foreach (string name in new[] { "LabelMissionSubject", "LabelReward", "LabelDescript", "BtnDisable/LabelDisable" })
			GameFixture.Child<UILabel>(page, name);
		GameFixture.Child<UITexture>(page, "BtnDisable");
		GameFixture.Child<UIButton>(page, "BtnClose");
		MissionContent content = page.AddComponent<MissionContent>();
		content.prefebRequire = require;
		content.prefebReward = reward;
		// One button prefab serves all four reward kinds. The tests then find the clones by the
		// names "normal" and "delete".
		content.BtnRewardNormal = content.BtnRewardGiveup = content.BtnRewardEnjoyCoin = content.BtnRewardLove = button;
		content.prefebLevelUp = levelUp;
		UiMission mission = root.AddComponent<UiMission>();
		mission.prefebLevelUp = levelUp;
		UiPopMsg pop = new GameObject("UiPopMsg").AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		Frames(1);
		return mission;
	}

	// reaching the skill target: the level-up mission's reward raises the level, plays LevelUp, then shows each reward
	[Fact]
	public void LevelUpMissionRewardRaisesTheLevelPlaysLevelUpThenShowsTheRewards()
	{
		GameFixture.StartOffline();
		BaseMission.arryMembersMissions = null;
		BaseMission.LoadXml("StartUp", "dao/StartUp/BaseMissions");
		BaseItems.LoadXml("StartUp", "dao/StartUp/BaseItems"); // as Global loads the story's data
		Player.myPlayer.level = 1;
		Player.myPlayer.exp = 100;
		// SM01 is marked Rewarded, and exp 100 at level 1 fills SL01's 100/100 skill need. The
		// update then leaves SL01 ready to hand in.
		Mission("SM01").status = BaseMission.MISSION_STATUS.Rewarded;
		BaseMission.UpdateStatusProgress(true);
		int coins = Player.myPlayer.gameCoin;
		UiMission window = BuildMissionWindow();
		// an ITEM reward is named by the story's BaseItems
		window.OpenGui(Mission("SM01"));
		Assert.Contains("好感度 x5", Array.ConvertAll(window.GetComponentsInChildren<UILabel>(true), l => l.text));

		window.OpenGui(Mission("SL01"));
		GameObject page = window.missionContent.gameObject;
		Assert.Equal("成為見習甜點師", page.GetComponent<UILabel>("LabelMissionSubject").text);
		Assert.Equal("100/100", page.GetComponent<UILabel>("LabelProgressRequire").text);
		Assert.False(page.getChildGameObject("BtnDisable").activeSelf);

		// The reward raises the level to 2, adds 100 coins, marks SL01 Rewarded, hides the page
		// and opens a LevelUp.
		UICamera.Click(page.getChildGameObject("normal"));
		Frames(5);
		Assert.Equal(2, Player.myPlayer.level);
		Assert.Equal(coins + 100, Player.myPlayer.gameCoin);
		Assert.Equal(BaseMission.MISSION_STATUS.Rewarded, Mission("SL01").status);
		Assert.False(page.activeSelf);
		LevelUp levelUp = window.GetComponentInChildren<LevelUp>();
		Assert.NotNull(levelUp);

		Frames(10);
		UICamera.Click(levelUp.gameObject.getChildGameObject("Background"));
		Frames(1);
		// Unity's overloaded == reports a destroyed object as null, so this catches LevelUp being
		// destroyed where Assert.Null would not.
		Assert.True(levelUp == null);
		// the coins, then the action points, one message each
		UILabel said = UiPopMsg.uiPopMsg.gameObject.GetComponent<UILabel>("LabelDescript");
		Assert.Equal("[5F4725]100[-]", said.text);
		UICamera.Click(UiPopMsg.uiPopMsg.gameObject.getChildGameObject("Background/BtnLong"));
		Frames(1);
		Assert.Equal("[5F4725]5[-]", UiPopMsg.uiPopMsg.gameObject.GetComponent<UILabel>("LabelDescript").text);
	}

	// a cookie handed in for a mission: a plain one shows its stars, a subspecies the happy mark instead
	[Fact]
	public void MissionCookieShowsAPlainCookiesStarsOrASubspeciesMark()
	{
		Host.Reset();
		GameObject cookie = Child(null, "MissionCookie");
		Child(cookie, "Picture").AddComponent<UITexture>();
		GameObject stars = Child(cookie, "MissionStar");
		for (int i = 1; i <= 3; i++) Child(stars, "Star" + i).AddComponent<UITexture>();
		stars.AddComponent<MissionStar>();
		Child(cookie, "HappyCookie").AddComponent<UITexture>();
		MissionCookie shown = cookie.AddComponent<MissionCookie>();

		// A plain cookie with 2 stars shows Star2, hides Star3 and keeps HappyCookie hidden.
		shown.OpenGui("A01", 2);
		Assert.True(cookie.getChildGameObject("Star2").activeSelf);
		Assert.False(cookie.getChildGameObject("Star3").activeSelf);
		Assert.False(cookie.getChildGameObject("HappyCookie").activeSelf);

		// For "A01-1" the whole star group is hidden and HappyCookie is shown instead.
		shown.OpenGui("A01-1", 0);
		Assert.False(stars.activeSelf);
		Assert.True(cookie.getChildGameObject("HappyCookie").activeSelf);
	}

	// a timed mission whose time ran out can only be cleared away: OK hides it and closes the window
	[Fact]
	public void RunOutTimedMissionIsClearedAwayFromItsWindow()
	{
		GameFixture.StartOffline();
		BaseMission.arryMembersMissions = null;
		BaseMission.LoadXml("StartUp", "dao/StartUp/BaseMissions");
		BaseMission timed = Mission("ST01");
		timed.StartProgress();
		timed.countEndTime = DateTime.Now.AddMinutes(-1);
		BaseMission.UpdateStatusProgress(false);
		UiMission window = BuildMissionWindow();

		window.OpenGui(timed);
		GameObject page = window.missionContent.gameObject;
		// A failed timed mission offers only the "delete" button, labelled OK. There is no
		// "normal" reward button.
		GameObject clear = page.getChildGameObject("delete");
		Assert.Equal(AllTag.ButtonOK, clear.GetComponent<UILabel>("LabelShow").text);
		Assert.Null(page.getChildGameObject("normal"));

		// Clicking it sets the mission to Hiden and hides the page.
		UICamera.Click(clear);
		Assert.Equal(BaseMission.MISSION_STATUS.Hiden, timed.status);
		Assert.False(page.activeSelf);
	}
}
