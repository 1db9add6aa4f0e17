using System;
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Home-room tests. The MainRoom scene is built only when Global asks the host's level builder for
/// it, so UiMainRoom finds its objects the way it does in the game.
/// </summary>
public class MainRoomTests
{
	// the MainRoom scene's objects that UiMainRoom looks up, with its prefabs
	internal static UiMainRoom BuildMainRoom()
	{
		// The MainCamera tag is what lets Camera.main return this camera.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 4.8f; // 960 pixels high, 100 a unit
		GameObject room = new GameObject("Room");
		// The tap in the hunger test finds this object by name and hits this collider. The "Role"
		// tag marks it as the player's own master.
		GameFixture.Child<BoxCollider>(room, "Role00SD").tag = "Role";
		GameFixture.Child<RoleSD>(room, "Role00SD");
		// The component each decoration position gets follows its name: "Back" positions take a
		// SpriteRenderer, all others a UITexture.
		foreach (string pos in UiMainRoom.arrayDecoPos)
		{
			if (pos.StartsWith("Back")) GameFixture.Child<SpriteRenderer>(room, pos);
			else GameFixture.Child<UITexture>(room, pos);
		}
		GameFixture.Child<AnimController>(room, "Back_PosE/Back_PosEAnim");

		GameObject root = new GameObject("MainRoom");
		// The root stays inactive while it is filled. Unity holds back UiMainRoom's Awake until
		// the activation below, so the screen wakes with every child and prefab already in place.
		root.SetActive(false);
		UiMainRoom main = root.AddComponent<UiMainRoom>();
		GameFixture.Child<UITexture>(root, "RoomFront/Front_Arrow");
		GameFixture.Child<UIButton>(root, "RoomFront/Front_Arrow");
		GameFixture.Child<UILabel>(root, "RoomFront/Front_Arrow/LabelTip");
		GameFixture.Child<UITexture>(root, "RoomFront/Front_Cookie");
		GameFixture.Child<UIButton>(root, "RoomFront/Front_Cookie");
		GameFixture.Child<UILabel>(root, "RoomFront/Front_Cookie/CookieRestBg/LabelCookieRest");
		main.prefebRoleSign = GameFixture.Prefab("RoleSign");
		RoleSign sign = main.prefebRoleSign.AddComponent<RoleSign>();
		sign.prefebLovePlus = GameFixture.Prefab("LovePlus");
		// LoveHeart1 to LoveHeart5, one texture each. The item test reads LoveHeart1's texture.
		for (int i = 1; i <= 5; i++) GameFixture.Child<UITexture>(sign.prefebLovePlus, "LoveHeart" + i);
		GameFixture.Child<TweenAlpha>(sign.prefebLovePlus, "LoveHeart5");
		GameObject hungry = main.prefabHungryProgress = GameFixture.Prefab("HungryProgress");
		hungry.AddComponent<HungryProgress>();
		GameFixture.Child<UITexture>(hungry, "ProgressFront");
		GameFixture.Child<UIPanel>(hungry, "ProgressFront");
		GameFixture.Child<UIWidget>(hungry, "ProgressSize");
		GameFixture.Child<UILabel>(hungry, "LabelProgress");
		GameFixture.Child<UILabel>(hungry, "LabelTip");
		main.prefabRole = GameFixture.Prefab("Role");
		main.prefabRole.AddComponent<RoleSD>();
		main.prefabPlayerName = GameFixture.Prefab("PlayerName");
		main.prefabPlayerName.AddComponent<UILabel>();
		main.prefabPlayerName.AddComponent<PlayerName>();
		GameObject increase = main.prefabRoleIncrease = GameFixture.Prefab("RoleIncrease");
		increase.AddComponent<RoleIncreaseEffect>();
		GameFixture.Child<TweenAlpha>(increase, "Background");
		GameFixture.Child<UITexture>(increase, "Background");
		GameFixture.Child<UITexture>(increase, "Background/Picture");
		GameFixture.Child<UILabel>(increase, "Background/LabelMessage");
		GameObject replace = main.prefabReplaceDailyCookie = GameFixture.Prefab("ReplaceDailyCookie");
		GameFixture.Child<TweenAlpha>(replace, "TextureReplaceSuccess");
		GameFixture.Child<UITexture>(replace, "TextureReplaceSuccess");
		// UiMainRoom wakes only here.
		root.SetActive(true);
		return main;
	}

	// the home of uid, entered as the menus enter it: Global loads the MainRoom level, which the engine builds
	internal static UiMainRoom EnterHome(int uid)
	{
		// Which home is entered. It equals the player's own uid for their home, and a friend's uid
		// otherwise.
		UiMainRoom.nowUid = uid;
		UiLoading.isLoading = false;
		// Every requested level is recorded so tests can check side trips such as "Talk". Only
		// MainRoom gets objects.
		Host.levelBuilder = name =>
		{
			GameFixture.levels.Add(name);
			if (name == "MainRoom") BuildMainRoom();
		};
		Global.EnjoyLoadLevel("MainRoom");
		// Thirty steps are 3 simulated seconds, enough for the load and the screen's start.
		Steps(30);
		return UiMainRoom.uiMainRoom;
	}

	internal static void Steps(int count)
	{
		// Each step advances 0.1 s, so 10 steps are one second.
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	[Fact]
	public void AtHomeTheSharedCookieShowsHowManyAreLeftAndTheArrowTellsWhenNoneAre()
	{
		GameFixture.StartOffline();
		Player.myPlayer.shareCookie = "A01_1";
		Player.myPlayer.shareCookieRest = 5;
		// Marking the first-visit episode as seen keeps its reward and story out of this test.
		Storage.AddStorage("EPISODE", "MyRoomEnter01", 1); // the first-visit story was seen
		UiMainRoom main = EnterHome(Player.myPlayer.uid);

		Transform front = main.transform.Find("RoomFront");
		Assert.True(front.Find("Front_Cookie").gameObject.activeSelf);
		Assert.Equal("5", front.Find("Front_Cookie/CookieRestBg/LabelCookieRest").GetComponent<UILabel>().text); // the (offline) server's count is the player's own
		Assert.False(front.Find("Front_Arrow").gameObject.activeSelf);
		Assert.False(UiRoom.isPauseEventCheck); // the master walked in: the room is free to touch

		// With none left, RefreshCookie swaps the cookie for the arrow and its empty message.
		Player.myPlayer.shareCookieRest = 0;
		main.RefreshCookie();
		Assert.False(front.Find("Front_Cookie").gameObject.activeSelf);
		Assert.True(front.Find("Front_Arrow").gameObject.activeSelf);
		Assert.Equal(AllTag.MsgCookieEmpty, front.Find("Front_Arrow/LabelTip").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheFirstVisitHomePaysItsRewardAndPlaysItsStoryOnce()
	{
		GameFixture.StartOffline();
		Player.myPlayer.shareCookie = string.Empty;
		int coin = Player.myPlayer.gameCoin;
		EnterHome(Player.myPlayer.uid);

		// The first visit pays 100 coins, once.
		Assert.Equal(coin + 100, Player.myPlayer.gameCoin);
		Assert.Equal(1, Storage.GetStorageCount("EPISODE", "MyRoomEnter01"));
		Assert.Contains("Talk", GameFixture.levels);
		Assert.Null(BaseTownEvent.CheckTownEvent("Enter", false)); // not again
	}

	[Fact]
	public void AfterEatingTheHungerBarFillsFromWhatWasLeftThenFades()
	{
		GameFixture.StartOffline();
		Player.myPlayer.shareCookie = string.Empty;
		Storage.AddStorage("EPISODE", "MyRoomEnter01", 1);
		UiMainRoom main = EnterHome(Player.myPlayer.uid);
		// 60 points, two of them spent since (one per fullDecreaseTime seconds), then 10 eaten
		Storage.UpdateStorage("ART", "FullActionPoint", 70);
		// Two whole periods have passed, so 70 - 2 = 68 points is expected, both on the label and
		// in storage.
		Player.myPlayer.fullActionTime = DateTime.Now.AddSeconds(-2 * BaseParameters.fullDecreaseTime - 5);

		main.ShowHungry(10);
		HungryProgress bar = HungryProgress.uiHungry;
		Assert.Equal("68%", bar.transform.Find("LabelProgress").GetComponent<UILabel>().text);
		Assert.Equal(68, Storage.GetStorageCount("ART", "FullActionPoint"));
		Assert.True(bar.transform.Find("LabelTip").gameObject.activeSelf); // hungry again in a while
		// After one second the bar has grown to the new value.
		Steps(10);
		// 68% of the 278-pixel bar: 68 * 278 / 100 = 189 in integer maths.
		Assert.Equal(68 * 278 / 100, bar.transform.Find("ProgressSize").GetComponent<UIWidget>().width);
		// After 2.5 s more the bar closes itself and clears the static handle.
		Steps(25);
		Assert.False(bar.gameObject.activeSelf);
		Assert.Null(HungryProgress.uiHungry);

		// unfed longer than the 68 points last, not a whole bar longer: the stomach is empty, not below it
		Player.myPlayer.fullActionTime = DateTime.Now.AddSeconds(-100 * BaseParameters.fullDecreaseTime);
		// 100 periods against 68 points: storage is clamped at 0, not negative.
		main.ShowHungry(0);
		Assert.Equal(0, Storage.GetStorageCount("ART", "FullActionPoint"));
		// Lets this bar close before the tap below opens another.
		Steps(25);

		// long unfed: a tap on oneself shows an empty stomach, no time left to tell; not through a widget over it
		Player.myPlayer.fullActionTime = DateTime.Now.AddSeconds(-200 * BaseParameters.fullDecreaseTime);
		GameObject ui = new GameObject("UI Camera");
		ui.AddComponent<Camera>();
		ui.AddComponent<UICamera>();
		BoxCollider cover = GameFixture.Child<BoxCollider>(ui, "Cover"); // the whole screen (the UI camera's size is 1)
		// A 2 x 2 box covers the whole -1..1 view of a size-1 camera.
		cover.size = new Vector3(2f, 2f, 1f);
		// The "NGUI" tag makes the tap count as landing on a widget, so the master beneath is not
		// reached.
		cover.tag = "NGUI";
		GameFixture.Tap(GameObject.Find("Role00SD").transform.position);
		Assert.Null(HungryProgress.uiHungry);
		cover.gameObject.SetActive(false);
		GameFixture.Tap(GameObject.Find("Role00SD").transform.position);
		// At 0 points there is no time left until hunger, so the tip is hidden.
		Assert.Equal("0%", HungryProgress.uiHungry.transform.Find("LabelProgress").GetComponent<UILabel>().text);
		Assert.Equal(0, Storage.GetStorageCount("ART", "FullActionPoint"));
		Assert.False(HungryProgress.uiHungry.transform.Find("LabelTip").gameObject.activeSelf);
	}

	[Fact]
	public void AMastersMoodShowsItsSongsAndItsIconSaysWhenItIsFullOrEmpty()
	{
		GameFixture.StartOffline();
		GameObject pop = OvenScene.PopMsg();
		RoleSD role = new GameObject("Role02SD").AddComponent<RoleSD>();
		role.roleId = "Role02SD";
		GameObject go = new GameObject("RoleMood"); // UiTown's prefebRoleMood over each master in town
		MasterMood mood = go.AddComponent<MasterMood>();
		UILabel label = GameFixture.Child<UILabel>(go, "LabelMood");
		UIPanel progress = GameFixture.Child<UIPanel>(go, "ProgressFront");
		GameObject icon = GameFixture.Child<UIButton>(go, "MoodIcon").gameObject;
		// One step lets the new components start before the test drives them.
		Host.Step(0.1f);
		// Cleared so the asserts below see the flag set by the mood icon's pop-up, not left over.
		UiRoom.isPauseEventCheck = false;

		mood.OpenGui(role);
		Assert.Equal(BaseParameters.townInitalMood.ToString(), label.text); // no songs yet: the starting mood
		// The mood is stored under "Role02", the role id without its "SD".
		Storage.AddStorage("MOOD", "Role02", 80);
		mood.RefreshMood();
		Assert.Equal("80", label.text);
		// 80% of the 278-pixel clip: 80 * 278 / 100 = 222.4.
		Assert.Equal(80 * 278f / 100f, progress.baseClipRegion.z, 3);

		UICamera.Click(icon);
		Assert.Equal(AllTag.MeetingMsgFullMoodSubject.Replace("#name#", "冷酷的甜點師"), pop.GetComponent<UILabel>("Label_Title").text);
		Assert.True(UiRoom.isPauseEventCheck);

		Storage.UpdateStorage("MOOD", "Role02", 20); // low, and no mood item to use: the pop-up offers the store
		// Cleared again so the second click is checked on its own.
		UiRoom.isPauseEventCheck = false;
		UICamera.Click(icon);
		Assert.Equal(AllTag.MeetingMsgNoMoodSubject, pop.GetComponent<UILabel>("Label_Title").text);
	}

	[Fact]
	public void VisitingAFriendsHomeShowsTheirNameOverTheirMasterAndTheCookieTheyShare()
	{
		GameFixture.StartOffline(); // the login says: 2001's cookie was tasted today
		UiMainRoom main = EnterHome(2001); // Global first loads the friend list (offline answer)

		PlayerName name = UiMainRoom.RoomFront.GetComponentInChildren<PlayerName>();
		Assert.Equal("晴", name.GetComponent<UILabel>().text);
		RoleSD host = GameObject.Find("Player2001").GetComponent<RoleSD>();
		Assert.True(name.IsRole(host));
		// Local units become pixels at 100 each, and the name sits 100 pixels above. For example,
		// a master at (1.5, -0.2) puts the name at (150, 80, 0).
		Assert.Equal(new Vector3(host.transform.localPosition.x * 100, host.transform.localPosition.y * 100 + 100, 0), name.transform.localPosition);
		Transform front = main.transform.Find("RoomFront");
		Assert.True(front.Find("Front_Cookie").gameObject.activeSelf);
		Assert.False(front.Find("Front_Cookie/CookieRestBg").gameObject.activeSelf); // a friend's count is not shown
		Assert.False(front.Find("Front_Arrow").gameObject.activeSelf);

		// Entering a second home in the same test rebuilds the scene for uid 2004.
		front = EnterHome(2004).transform.Find("RoomFront"); // not tasted yet: the arrow invites to
		Assert.Equal("美咲", UiMainRoom.RoomFront.GetComponentInChildren<PlayerName>().GetComponent<UILabel>().text);
		Assert.True(front.Find("Front_Cookie").gameObject.activeSelf);
		Assert.True(front.Find("Front_Arrow").gameObject.activeSelf);
		Assert.Equal(AllTag.MsgCookieEat, front.Find("Front_Arrow/LabelTip").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AnItemUsedAtHomeShowsWhatItRaisedOverTheMasterThenTheMessageGoes()
	{
		GameFixture.StartOffline();
		Storage.AddStorage("EPISODE", "MyRoomEnter01", 1);
		UiMainRoom main = EnterHome(Player.myPlayer.uid);

		main.GotoLevelUpPos(); // as StoreItem does after an AP item is used at home
		main.AddMyRoleEffect("ap", 5);
		RoleIncreaseEffect effect = UiMainRoom.RoomFront.GetComponentInChildren<RoleIncreaseEffect>();
		string expected = AllTag.MessageUpdateValue.Replace("#name#", AllTag.ParmaterNameAP).Replace("#num#", "5");
		Assert.Equal(expected, effect.gameObject.GetComponent<UILabel>("LabelMessage").text);
		Assert.Equal("UI_AP_Effect", UiMainRoom.RoomFront.GetComponent<UITexture>("LoveHeart1").mainTexture.name); // hearts over the master
		// Two seconds: the message and the hearts are both gone by then.
		Steps(20);
		Assert.Null(UiMainRoom.RoomFront.GetComponentInChildren<RoleIncreaseEffect>());
		Assert.Null(UiMainRoom.RoomFront.GetComponent<UITexture>("LoveHeart1"));
	}

	[Fact]
	public void LoveGainedWithAMasterFillsTheBarPastAFullHeartThenItFades()
	{
		GameFixture.StartOffline();
		Player.myPlayer.arryMasters = new string[] { "Role01" }; // the story's master, as the story load sets
		Storage.AddStorage("ITEM", "Love", 130); // 90 before, 40 just gained
		GameObject go = new GameObject("LoveProgress"); // UiRoom's prefabLoveProgress over the clicked master
		LoveProgress love = go.AddComponent<LoveProgress>();
		love.prefabUpEffect = GameFixture.Prefab("LoveUp");
		UIWidget size = GameFixture.Child<UIWidget>(go, "ProgressSize");
		// Registered by hand. Closing must clear it, which the last assert checks.
		LoveProgress.uiLove = love;
		UiRoom.isPauseEventCheck = false;

		love.OpenGui("Role01", 40, false);
		// An open love bar pauses the room's event check.
		Assert.True(UiRoom.isPauseEventCheck);
		// 1.2 s: the bar fills to 100, shows the full-heart effect, then restarts from empty.
		Steps(12); // up to the full heart, then the new heart from empty
		Assert.NotNull(go.transform.Find("LoveUp(Clone)")); // the full heart's effect
		// 130 points is one full heart of 100 plus 30, and 30% of 288 is 30 * 288 / 100 = 86 in
		// integer maths.
		Assert.Equal(30 * 288 / 100, size.width);
		Steps(25);
		Assert.False(go.activeSelf);
		Assert.Null(LoveProgress.uiLove);
	}
}
