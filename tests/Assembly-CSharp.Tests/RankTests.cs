/*
 * Drives the ranking screens and score rules in xUnit by building UI from bare GameObjects,
 * filling the static rank lists by hand, and then checking labels, sprites and shared state. Login
 * resets the fixture and installs the signed-in member and player. Both share uid 7, which the
 * own-row and billboard tests match against. Row and RankScreen build the child names that
 * RankMassagePlayer.OpenGui and UiRank look up, so these names must follow the code under test.
 * Clicks go through UICamera.Click and time moves only through Host.Step, so animated screens need
 * several steps before their asserts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Ranking and the massage score (UiRank, RankMassagePlayer, RankRewardItem, RankMassage, RankPlayer, Save2DB.LoadRank)
public class RankTests
{
	/// <summary>
	/// Creates an empty named GameObject under parent. It serves as an intermediate node, such as
	/// objInfo, that carries no component of its own.
	/// </summary>
	static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Adds one component on a fresh child node. Unlike GameFixture.Child, it takes a single name
	/// and not a path, so every call makes a new node.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	// one row of the ranking list, with the children RankMassagePlayer.OpenGui looks up
	static RankMassagePlayer Row(GameObject row = null)
	{
		// When an object is passed in, as RankScreen does with prefabPlayer, the row parts are
		// added to it instead of a new object. Every row that UiRank clones then has the same
		// children.
		if (row == null) row = new GameObject("RankMassagePlayer");
		row.AddComponent<UISprite>();
		Child<UILabel>(row, "LabelRankNum");
		Child<UILabel>(row, "LabelPlayerTitle");
		Child<UILabel>(row, "LabelPlayerScore");
		// MyName is nested under LabelPlayerName and LabelVisit under BtnVisit. The tests find
		// them by child name on the row, so the nesting must match.
		Child<UISprite>(Child<UILabel>(row, "LabelPlayerName").gameObject, "MyName");
		Child<UISprite>(row, "TextureMe");
		Child<PlayerDemo>(Node(row, "objInfo"), "PlayerDemo");
		Child<UILabel>(Child<UIButton>(row, "BtnVisit").gameObject, "LabelVisit");
		return row.AddComponent<RankMassagePlayer>();
	}

	static void Login()
	{
		// Reset runs first so that static lists and flags left by an earlier test do not carry
		// over into this one.
		GameFixture.Reset();
		Member.myMember = new Member { uid = 7, lastname = "黑川", firstname = "優" };
		Player.myPlayer = new Player { uid = 7, playerTitle = "T01" };
		AllTag.LoadXml("dao/AllTag", false);
		BaseDress.LoadXml("dao/BaseDress");
	}

	[Fact]
	public void RankRowShowsThePlayerAndVisitsAFriendsRoom()
	{
		Login();
		// Only uid 21 is a FRIEND; uid 22 is a recommendation. The row below is for uid 21, and
		// the test expects it to show the visit button.
		Friend.arryFriends = new ArrayList {
			new Friend { uid = 21, state = "FRIEND" }, new Friend { uid = 22, state = "RECOMMEND" } };
		RankMassage rank = new RankMassage { uid = 21, serial = 2, score = 1500, lastname = "白石", firstname = "晴" };
		RankMassagePlayer row = Row();
		// Index 1 with another player's rank gives the Frame02 sprite and a hidden TextureMe. My
		// own row at index 0 gets Frame01 instead.
		row.OpenGui(1, rank, true);
		Assert.Equal("2", row.gameObject.GetComponent<UILabel>("LabelRankNum").text);
		Assert.Equal("1500", row.gameObject.GetComponent<UILabel>("LabelPlayerScore").text);
		Assert.Equal("白石晴", row.gameObject.GetComponent<UILabel>("LabelPlayerName").text);
		Assert.Equal("UI_Rank_Frame02", row.GetComponent<UISprite>().spriteName);
		Assert.False(row.gameObject.getChildGameObject("TextureMe").activeSelf);
		GameObject visit = row.gameObject.getChildGameObject("BtnVisit");
		Assert.Equal("拜訪", visit.GetComponent<UILabel>("LabelVisit").text);

		// The click, after one step, is expected to set UiMainRoom.nowUid to the ranked player's
		// uid and load MainRoom. GameFixture.levels records the level names that were loaded.
		UICamera.Click(visit);
		Host.Step(0.1f);
		Assert.Equal(21, UiMainRoom.nowUid);
		Assert.Equal("MainRoom", Application.loadedLevelName);
		Assert.Equal("MainRoom", GameFixture.levels[0]);
	}

	[Fact]
	public void MyOwnRankRowIsMarkedAndHasNoVisitButton()
	{
		Login();
		RankPlayer me = new RankPlayer { uid = 7, showNum = 1, score = 90, lastname = "黑川", firstname = "優" };
		RankMassagePlayer row = Row();
		// A RankPlayer is passed here where the previous test passed a RankMassage. The rank label
		// then comes from showNum rather than serial.
		row.OpenGui(0, me, true);
		Assert.Equal("1", row.gameObject.GetComponent<UILabel>("LabelRankNum").text);
		Assert.Equal("UI_Rank_Frame01", row.GetComponent<UISprite>().spriteName);
		Assert.True(row.gameObject.getChildGameObject("TextureMe").activeSelf);
		Assert.True(row.gameObject.getChildGameObject("MyName").activeSelf);
		Assert.False(row.gameObject.getChildGameObject("BtnVisit").activeSelf);
	}

	[Fact]
	public void MassageRankSharesTheSerialOnEqualScoresAndSkipsAfterIt()
	{
		GameFixture.Reset();
		// Tied scores share the 1-based position of their first entry, and the next score takes
		// its own position. The two 80s are both 2. The three 70s start at index 4, so all three
		// get 4. The 10 at index 7 gets 7.
		int[] scores = { 90, 80, 80, 70, 70, 70, 10 };
		RankMassage.arryRankingsOnce = new ArrayList();
		for (int i = 0; i < scores.Length; i++)
			RankMassage.arryRankingsOnce.Add(new RankMassage { uid = i + 1, score = scores[i] });
		RankMassage.caculateSerialNum("once");
		int[] serials = { 1, 2, 2, 4, 4, 4, 7 };
		for (int i = 0; i < scores.Length; i++)
			Assert.Equal(serials[i], RankMassage.getRankByID(i + 1, "once").serial);
		// The "total" list was never filled, so a lookup there is expected to return null.
		Assert.Null(RankMassage.getRankByID(1, "total"));

		// setMyScore replaces the score and addMyScore adds to it: 12 + 5 = 17.
		RankMassage.setMyScore(12);
		RankMassage.addMyScore(5);
		Assert.Equal(17, RankMassage.getMyScore()); // a massage adds its beats to the total
	}

	[Fact]
	public void BillboardAddsMeSortsByScoreAndRanksTies()
	{
		Login();
		// My score comes from BaseBillboardReward, not from arryRanks. caculateSerialNum is
		// expected to append a row for uid 7 with this score and Login's last name, which turns 3
		// rows into 4.
		BaseBillboardReward.SetMyScore(50);
		RankPlayer.arryRanks = new ArrayList {
			new RankPlayer { uid = 1, score = 30 }, new RankPlayer { uid = 2, score = 80 }, new RankPlayer { uid = 3, score = 50 } };
		RankPlayer.caculateSerialNum();
		Assert.Equal(4, RankPlayer.arryRanks.Count);
		RankPlayer me = RankPlayer.getRankByID(7);
		Assert.Equal(50, me.score);
		Assert.Equal("黑川", me.lastname);
		// Rows are ranked by score, highest first. uid 2 (80) is 1st, uid 3 and I (both 50) share
		// 2nd, and uid 1 (30) is 4th, skipping 3 as the massage rank does. GetMyTop then returns
		// 2.
		Assert.Equal(1, RankPlayer.getRankByID(2).showNum);
		Assert.Equal(2, RankPlayer.getRankByID(3).showNum);
		Assert.Equal(2, me.showNum);
		Assert.Equal(4, RankPlayer.getRankByID(1).showNum);
		Assert.Equal(2, RankPlayer.GetMyTop());
		Assert.False(RankPlayer.IsFullBillboard());

		BaseBillboardReward.SetMyScore(90); // my row is found again, not added twice
		RankPlayer.caculateSerialNum();
		Assert.Equal(4, RankPlayer.arryRanks.Count);
		// The same object me is updated in place: at 90 it passes uid 2's 80 and becomes 1st.
		// getPreviousByID gives the row ranked just above, so it returns null for the top row and
		// me for uid 2.
		Assert.Equal(1, me.showNum);
		Assert.Null(RankPlayer.getPreviousByID(7));
		Assert.Equal(7, RankPlayer.getPreviousByID(2).uid);
	}

	[Fact]
	public void RankOutsideTheBoardIsEstimatedBetweenItsNeighbours()
	{
		GameFixture.Reset();
		// uid 2 has serialNum -1, so GetNowTop estimates its place by score between the rows above
		// and below it: 10 + (100 - 60) / (100 - 20) × (30 - 10) = 20.
		RankPlayer.arryRanks = new ArrayList {
			new RankPlayer { uid = 1, score = 100, serialNum = 10, showNum = -1 },
			new RankPlayer { uid = 2, score = 60, serialNum = -1, showNum = -1 },
			new RankPlayer { uid = 3, score = 20, serialNum = 30, showNum = -1 } };
		// halfway in score between 10th and 30th: 20th
		Assert.Equal(20, RankPlayer.getRankByID(2).GetNowTop());
		// uid 1 has a real serialNum, so GetNowTop returns it unchanged.
		Assert.Equal(10, RankPlayer.getRankByID(1).GetNowTop());
		// The estimate stays 20, so a showNum of 31 is not used as the rank.
		RankPlayer.getRankByID(2).showNum = 31; // 31 is "off the board": estimated again
		Assert.Equal(20, RankPlayer.getRankByID(2).GetNowTop());
	}

	// UiRank with its scene's loading cover and the prefabs it adds: the main panel, my score, the rows
	static UiRank RankScreen()
	{
		GameObject root = new GameObject("UiRank");
		UiLoading loading = root.AddComponent<UiLoading>();
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		GameFixture.Child<UITexture>(loading.LoadingBackground, "LoadingBlack");
		// The four role fields share one prefab object.
		loading.RoleScale = loading.RoleRoate = loading.RoleSquat = loading.RoleHead = GameFixture.Prefab("LoadingRole");
		UiRank ui = root.AddComponent<UiRank>();
		GameObject main = ui.prefabMain = GameFixture.Prefab("RankMain");
		main.AddComponent<EnjoyScrollViewDetect>();
		GameFixture.Child<UIButton>(main, "BtnClose");
		GameFixture.Child<UIPanel>(main, "pagePanel");
		GameFixture.Child<UiTitlePlayerInfo>(main, "pagePanel/PageTop/UiTitlePlayerInfo");
		GameFixture.Child<UITexture>(main, "pagePanel/PageTop");
		GameFixture.Child<UILabel>(main, "pagePanel/EnjoySubject/LabelSubject");
		GameFixture.Child<EnjoySubject>(main, "pagePanel/EnjoySubject");
		GameObject view = GameFixture.Child<UIScrollView>(main, "pagePanel/Scroll View").gameObject;
		view.AddComponent<UIPanel>();
		view.AddComponent<SpringPanel>();
		GameFixture.Child<UILabel>(view, "Contents/TextureTop/LabelInfo");
		GameFixture.Child<UITexture>(view, "Contents/TextureTop");
		GameObject my = ui.prefabMyScore = GameFixture.Prefab("RankMyScore");
		GameFixture.Child<UISprite>(my, "RankTarget");
		GameFixture.Child<UILabel>(my, "BtnRewarTop/LabelRewardTop");
		GameFixture.Child<UIButton>(my, "BtnRewarTop");
		foreach (string label in new[] { "LabelMyScore", "LabelNextTop", "LabelMyTop", "LabelNextReward" })
			GameFixture.Child<UILabel>(my, label);
		GameFixture.Child<UITexture>(my, "GiftPicture");
		GameFixture.Child<UITexture>(my, "RewardCount");
		GameFixture.Child<UISprite>(my, "RankNextReward/TopStamp");
		GameFixture.Child<UIButton>(my, "RankNextReward");
		ui.prefabNextTime = GameFixture.Prefab("RankNextTime");
		ui.prefabNextTime.AddComponent<UILabel>();
		ui.prefabPlayer = GameFixture.Prefab("RankPlayer");
		// The row prefab gets the same children that Row builds, so each cloned rank row can run
		// OpenGui.
		Row(ui.prefabPlayer);
		return ui;
	}

	[Fact]
	public void BillboardScreenShowsMyScoreRankAndTheTopPlayers()
	{
		Login(); // offline: the ranks come from Boundle/Save2DB/RankBillboard.json (Save2DB.LoadRank)
		BaseBillboardReward.SetMyScore(150);
		BaseBillboardReward.arryRewards = new ArrayList { new BaseBillboardReward { score = 500, serialNum = 1, rewardType = "VAR", rewardId = "Gem", rewardCount = 10 } };
		BaseBillboardReward.isPlaying = BaseBillboardReward.isBlessing = false;
		// arryRanks is cleared so that UiRank has to load the board itself instead of reusing a
		// list.
		RankPlayer.arryRanks = null;
		UiTown.showNewScore = 0; // no new massage score to announce
		UiLoading.preMode = "black"; // the scene was entered through the black cover
		UiRank ui = RankScreen();
		Host.Step(0.1f);
		ui.OpenGui();
		for (int i = 0; i < 12; i++) Host.Step(0.1f); // the cover lifts, the list slides in
		GameObject main = ui.transform.Find("RankMain(Clone)").gameObject;
		// 150 is the score set above and rank 3 comes from the loaded board. 250 is the gap to the
		// score of the player in 2nd place. 500 is the score of the only reward configured.
		Assert.Equal("我的積分150", main.GetComponent<UILabel>("LabelMyScore").text);
		Assert.Equal("\n我的名次：3", main.GetComponent<UILabel>("LabelMyTop").text);
		Assert.Equal("距第2名還差250分", main.GetComponent<UILabel>("LabelNextTop").text);
		Assert.Equal("500", main.GetComponent<UILabel>("LabelNextReward").text);
		RankMassagePlayer[] rows = main.GetComponentsInChildren<RankMassagePlayer>();
		// Four rows appear, and mine is the third (index 2), which matches rank 3.
		Assert.Equal(4, rows.Length);
		Assert.Equal("白石晴", rows[0].gameObject.GetComponent<UILabel>("LabelPlayerName").text);
		Assert.True(rows[2].gameObject.getChildGameObject("TextureMe").activeSelf);
		Assert.Equal("更新時間：2016/08/01 12:00", main.GetComponent<UILabel>("RankNextTime(Clone)").text);
		Assert.Equal(2, RankPlayer.getRankByID(2001).arrayDresses.Count); // the top player's dresses came along

		UICamera.Click(main.getChildGameObject("BtnClose"));
		Host.Step(0.1f);
		// Unity's overloaded == treats a destroyed object as null, so this checks that BtnClose
		// destroyed the cloned main panel.
		Assert.True(main == null);
	}

	// a reward row of the billboard's reward list (UiRank.prefabRewardItem)
	static RankRewardItem RewardRow(string name)
	{
		GameObject row = new GameObject(name);
		// The row root holds a texture and a button; it is the object the test later clicks.
		row.AddComponent<UITexture>();
		row.AddComponent<UIButton>();
		GameFixture.Child<UILabel>(row, "LabelName");
		GameFixture.Child<UILabel>(row, "LabelBeat");
		GameFixture.Child<UITexture>(row, "Picture/Stamp");
		GameFixture.Child<UITexture>(row, "Picture");
		GameFixture.Child<UITexture>(row, "BtnReward/NoReward");
		GameFixture.Child<UITexture>(row, "BtnReward");
		GameFixture.Child<UILabel>(row, "LabelReward");
		return row.AddComponent<RankRewardItem>();
	}

	[Fact]
	public void BillboardRewardIsTakenInOrderOnceTheScoreIsReached()
	{
		Login();
		// enjoyCoin starts at 5, so the 10 gems from the first reward show up as 15.
		Player.myPlayer.enjoyCoin = 5;
		GameObject popRoot = new GameObject("UiPopMsg");
		popRoot.AddComponent<UiPopMsg>().prefab = GameFixture.PopMsgPrefab();
		// 150 passes both rewards' scores (100 and 120). Even so, the second reward shows as not
		// done until the first is taken, so rewards are claimed in serialNum order.
		BaseBillboardReward.SetMyScore(150);
		BaseBillboardReward first = new BaseBillboardReward { score = 100, serialNum = 1, rewardType = "VAR", rewardId = "Gem", rewardCount = 10 };
		BaseBillboardReward second = new BaseBillboardReward { score = 120, serialNum = 2, rewardType = "VAR", rewardId = "Gem", rewardCount = 20 };
		BaseBillboardReward.arryRewards = new ArrayList { first, second };
		RankRewardItem row0 = RewardRow("Reward0"), row1 = RewardRow("Reward1");
		Host.Step(0.1f);
		row0.OpenGui(0, false, first, 0);
		row1.OpenGui(1, true, second, 1);
		Assert.Equal("魔法幣 x10", row0.gameObject.GetComponent<UILabel>("LabelName").text);
		Assert.Equal("100", row0.gameObject.GetComponent<UILabel>("LabelBeat").text);
		Assert.Equal("領取獎勵", row0.gameObject.GetComponent<UILabel>("LabelReward").text);
		Assert.Equal("尚未完成", row1.gameObject.GetComponent<UILabel>("LabelReward").text); // the one before is not taken yet

		UICamera.Click(row1.gameObject); // not ready: nothing asked
		Assert.Null(popRoot.transform.Find("PopMsg(Clone)"));
		// Clicking the ready row opens a confirmation PopMsg under UiPopMsg, and BtnShort1
		// confirms it.
		UICamera.Click(row0.gameObject);
		Assert.Contains("確認領取魔法幣？", popRoot.GetComponent<UILabel>("Label_Content").text);
		UICamera.Click(popRoot.getChildGameObject("BtnShort1")); // offline save: Boundle/Save2DB/normal.json
		for (int i = 0; i < 8; i++) Host.Step(0.1f);
		Assert.Equal(15, Player.myPlayer.enjoyCoin);
		// The claim is recorded in storage under MASSAGE, keyed by the reward's score. The row
		// then enables its stamp and hides its reward label.
		Assert.Equal(1, Storage.GetStorageCount("MASSAGE", "100"));
		Assert.True(row0.gameObject.GetComponent<UITexture>("Stamp").enabled);
		Assert.False(row0.gameObject.getChildGameObject("LabelReward").activeSelf);
		// row1 does not refresh on its own. Once UpdateRewardStatus runs, it sees the recorded
		// claim and becomes claimable.
		row1.UpdateRewardStatus();
		Assert.Equal("領取獎勵", row1.gameObject.GetComponent<UILabel>("LabelReward").text);
	}
}
