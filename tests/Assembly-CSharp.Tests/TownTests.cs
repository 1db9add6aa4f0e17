using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Town (UiTown with MapLoop and HallLoop, its guide and invitations, UiTownMenu, Global.EnjoyLoadLevel("Town"), BaseTownEvent,
// UiTop3BlessAndJealousy, TownTop3Talk, UiTownHouseInfo, UiTownInvite, CloudLoop, CloudAppear, TownStar, TownSky,
// SkyControl, TownButterfly, and a guest RoleSD walking)
public class TownTests
{
	static T Child<T>(GameObject parent, string path) where T : Component
	{
		return GameFixture.Child<T>(parent, path);
	}

	static void Login()
	{
		// Level 3 matters below: it fails the Level5 requirement and picks the top-three script's
		// newcomer branch.
		GameFixture.Reset();
		AllTag.LoadXml("dao/AllTag", false);
		Member.myMember = new Member { uid = 7, lastname = "黑川", firstname = "優" };
		Player.myPlayer = new Player { uid = 7, playerTitle = "T01", level = 3 };
	}

	[Fact]
	public void TownMenuMyHouseButtonGoesBackToMyRoom()
	{
		Login();
		// The town is entered from friend 22's house. BtnMyHouse has to bring back the member's
		// own uid, 7.
		Friend.arryFriends = new ArrayList { new Friend { uid = 22, state = "RECOMMEND" } };
		UiMainRoom.nowUid = 22;
		GameObject menu = new GameObject("UiTownMenu");
		Child<UIPanel>(menu, "UiTopMenu");
		Child<UIPanel>(menu, "UiBottomMenu");
		UIButton home = Child<UIButton>(menu, "UiBottomMenu/BtnMyHouse");
		menu.AddComponent<UiTownMenu>();
		Host.Step(0.1f);
		UICamera.Click(home.gameObject);
		Host.Step(0.1f);
		Assert.Equal(7, UiMainRoom.nowUid);
		Assert.Equal("MainRoom", Application.loadedLevelName);
		Assert.Equal("MainRoom", GameFixture.levels[0]);
	}

	[Fact]
	public void EnteringTheTownRefreshesFriendsOnlyWhenThereIsNoRecommendation()
	{
		Login();
		// A RECOMMEND entry already there means no refresh, so the list keeps its single friend.
		Friend.arryFriends = new ArrayList { new Friend { uid = 22, state = "RECOMMEND" } };
		Global.EnjoyLoadLevel("Town");
		Host.Step(0.1f);
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal(1, Friend.arryFriends.Count); // no refresh

		Login();
		// Only friends and no recommendation: the list is fetched again, offline, before the town
		// loads. It comes back with two recommendations and without 21.
		Friend.arryFriends = new ArrayList { new Friend { uid = 21, state = "FRIEND" } };
		Global.EnjoyLoadLevel("Town"); // offline refresh first, then the town
		Host.Step(0.1f);
		Assert.Equal("Town", Application.loadedLevelName);
		Assert.Equal("Town", GameFixture.levels[0]);
		Assert.Equal(2, Friend.getFriendCntByType("RECOMMEND"));
		Assert.Null(Friend.getFriendByID(21)); // the friend list is the server's now
	}

	[Fact]
	public void TownEventIsTheFirstPriorityOneWhoseRequirementsHold()
	{
		Login();
		// Null first, then two loads. Events from both files are found, so the second load does
		// not drop the first.
		BaseTownEvent.arryTownEvents = null;
		BaseTownEvent.LoadXml("dao/BaseEventsMyRoom");
		BaseTownEvent.LoadXml("dao/Town/BaseTownEvent");
		Assert.Equal("MyRoomVisit01", BaseTownEvent.CheckTownEvent("MyRoom", false).id);
		// An EPISODE entry marks the event as seen, and it is not offered again.
		Storage.AddStorage("EPISODE", "MyRoomVisit01"); // seen already
		Assert.Null(BaseTownEvent.CheckTownEvent("MyRoom", false));
		Assert.Equal("TownRole02", BaseTownEvent.CheckTownEvent("House01", false).id); // the town's guide brings the contest master
		// The guide's NewHand_05 done: House01 now gives TownRole01 in place of the contest
		// master.
		Storage.AddStorage("ART", "NewHand_05");
		int hour = DateTime.Now.Hour; // TownRole01 only between 6 and 18 o'clock
		// Both ends are counted by hour: 18:30 still gets TownRole01, 19:00 does not.
		Assert.Equal(hour >= 6 && hour <= 18 ? "TownRole01" : null, BaseTownEvent.CheckTownEvent("House01", false)?.id);

		BaseEvent.EventRequire level5 = new BaseEvent.EventRequire { rule = "等級", requireMin = "5", requireMax = "99" };
		BaseEvent.EventRequire[] none = new BaseEvent.EventRequire[0];
		BaseTownEvent.arryTownEvents.Add(new BaseTownEvent { id = "Never", place = "House09", priority = 0, rate = 0, arryRequire = none });
		BaseTownEvent.arryTownEvents.Add(new BaseTownEvent { id = "Level5", place = "House09", priority = 1, rate = 100, arryRequire = new[] { level5 } });
		BaseTownEvent.arryTownEvents.Add(new BaseTownEvent { id = "Always", place = "House09", priority = 2, rate = 100, arryRequire = none });
		// Without the chance roll (false), Never, first by list and by priority, is returned even
		// at rate 0.
		Assert.Equal("Never", BaseTownEvent.CheckTownEvent("House09", false).id);
		Assert.Equal("Always", BaseTownEvent.CheckTownEvent("House09", true).id); // rate 0 never happens by chance; level 3 < 5
		Player.myPlayer.level = 5;
		// requireMin counts itself: level 5 meets "5".
		Assert.Equal("Level5", BaseTownEvent.CheckTownEvent("House09", true).id);

		BaseTownEvent.arryInviteEvents = null;
		BaseTownEvent.LoadInviteXml("dao/Invite/BaseEventsInvite");
		// A gift with its own event (G002) gets that one. Any other gift gets the role's general
		// invite, and an unknown role gets none.
		Assert.Equal("InviteRole02Gift0001", BaseTownEvent.CheckInviteEvent("Role02", "G002").id);
		Assert.Equal("InviteRole02", BaseTownEvent.CheckInviteEvent("Role02", "Gift0002").id);
		Assert.Null(BaseTownEvent.CheckInviteEvent("Role09", "G002"));
		BaseTownEvent.arryTownEvents = null; // the next room or town loads the tables again
	}

	// the top-three board (UiTop3BlessAndJealousy) of the town's front
	static UiTop3BlessAndJealousy Top3Board()
	{
		GameObject board = new GameObject("UiTop3BlessAndJealousy");
		Child<UITexture>(board, "Top3BlessAndJealousyBg");
		foreach (string label in new[] { "LabelBlessedNum", "LabelJealousNum", "LabelPlayerName" })
			Child<UILabel>(board, "Top3BlessAndJealousyBg/" + label);
		Child<UITexture>(board, "Top3BlessAndJealousyBg/TopNum");
		return board.AddComponent<UiTop3BlessAndJealousy>();
	}

	[Fact]
	public void Top3BoardShowsTheHousesBestPlayerThenFadesOut()
	{
		Login();
		UiTop3BlessAndJealousy ui = Top3Board();
		GameObject board = ui.gameObject;
		UITexture bg = board.GetComponent<UITexture>("Top3BlessAndJealousyBg");
		UILabel blessed = board.GetComponent<UILabel>("LabelBlessedNum");
		UILabel jealous = board.GetComponent<UILabel>("LabelJealousNum");
		UILabel name = board.GetComponent<UILabel>("LabelPlayerName");
		Host.Step(0.1f);
		// The board is hidden until OpenGui.
		Assert.False(bg.gameObject.activeSelf);

		TownTop3.arryTop3 = new ArrayList { new TownTop3 { uid = 9, serialNum = 1, houseId = "House01",
			lastname = "白石", firstname = "晴", blessing = 12, jealousness = 3, boardX = 40, boardY = 80 } };
		ui.OpenGui(TownTop3.GetTop3ByHouse("House01"));
		Assert.True(bg.gameObject.activeSelf);
		Assert.Equal("白石晴", name.text);
		Assert.Equal("12", blessed.text);
		Assert.Equal("3", jealous.text);
		// The board is placed at the entry's boardX, boardY.
		Assert.Equal(new Vector3(40, 80, 0), bg.transform.localPosition);
		for (int i = 0; i < 9; i++) Host.Step(0.1f);
		// Fully shown by 0.9 s, faded to nothing by 3.9 s.
		Assert.Equal(1f, bg.alpha, 2);
		for (int i = 0; i < 30; i++) Host.Step(0.1f);
		Assert.Equal(0f, bg.alpha, 2);
		// The entry is kept after the fade and dropped only by CloseGui.
		Assert.Equal(9, ui.GetNowTop().uid);
		ui.CloseGui();
		Assert.False(bg.gameObject.activeSelf);
		Assert.Null(ui.GetNowTop());
	}

	[Fact]
	public void CloudsCrossTheSkyAndNightBringsStars()
	{
		Login();
		CloudLoop loop = new GameObject("CloudLoop").AddComponent<CloudLoop>();
		loop.prefabCloud = GameFixture.Prefab("Cloud");
		loop.prefabCloud.AddComponent<SpriteRenderer>();
		loop.prefabCloud.AddComponent<CloudAppear>();
		loop.prefabSky = GameFixture.Prefab("Sky");
		loop.prefabSky.AddComponent<SpriteRenderer>();
		loop.prefabStar = GameFixture.Prefab("Star");
		Child<TweenColor>(loop.prefabStar, "TownStarLarge");
		loop.prefabStar.AddComponent<TownStar>();
		loop.ChangeWeather("Night");
		Transform sky = loop.transform.Find("TownSky");
		Assert.Equal(10, sky.childCount);
		Assert.Equal(3, loop.transform.childCount); // the sky and two clouds
		Host.Step(0.1f);
		// Each star's scale is between 0.5 and 0.9.
		Assert.InRange(sky.GetChild(0).localScale.x, 0.5f, 0.9f);

		// the middle cloud reaches the right edge after 30 s: it goes, a new one starts on the left
		GameObject middle = loop.transform.GetChild(1).gameObject;
		for (int i = 0; i < 32; i++) Host.Step(1f);
		// Unity's == is true for the destroyed cloud.
		Assert.True(middle == null);
		Assert.Equal(3, loop.transform.childCount);
		// The new cloud is added last and starts off the left edge, left of -6.
		Assert.True(loop.transform.GetChild(2).localPosition.x < -6f);

		loop.ChangeWeather("Sunny");
		// Destroy takes effect at the frame's end, so one step before counting.
		Host.Step(0.1f);
		Assert.Equal(0, sky.childCount);
	}

	[Fact]
	public void HallChangesWeatherByFadingTheOldHallsAndTurnsWithTheMap()
	{
		Login();
		GameObject hallPrefab = GameFixture.Prefab("Hall");
		hallPrefab.AddComponent<SpriteRenderer>();
		hallPrefab.AddComponent<TownSky>();
		HallLoop hall = new GameObject("HallLoop").AddComponent<HallLoop>();
		hall.prefabHall = hallPrefab;
		Host.Step(0.1f);
		// Two halls at start. A weather change adds two new ones at once and keeps the old two
		// until they fade.
		Assert.Equal(2, hall.transform.childCount);
		GameObject oldHall = hall.transform.GetChild(0).gameObject;
		hall.ChangeWeather("Night");
		Assert.Equal(4, hall.transform.childCount);
		for (int i = 0; i < 25; i++) Host.Step(0.1f); // the old halls fade out in 2 s
		Assert.True(oldHall == null);
		Assert.Equal(2, hall.transform.childCount);

		hall.TurnDirection("BtnRight", 1.2f);
		for (int i = 0; i < 15; i++) Host.Step(0.1f);
		// 1.5 s after the right arrow, the hall rests one unit to the left.
		Assert.Equal(-1f, hall.transform.localPosition.x, 3);
	}

	[Fact]
	public void HouseInfoShowsTheHousesMasterAndMyLoveOrAnEmptyHouse()
	{
		Login();
		BaseRole.LoadXml("dao/BaseRoles");
		BasePlayerTitle.arryPlayerTitles = new ArrayList { new BasePlayerTitle { id = "T01", name = "見習生" } };
		BaseStory.arryStories = new ArrayList {
			new BaseStory { id = "Role01", storyName = "看板娘", master = "Role01" }, new BaseStory { id = "Role02", storyName = "甜點師", master = "Role02" } };
		PlayerStory.arryPlayingStories = new ArrayList { new PlayerStory { storyId = "Role01", level = 4, love = 35 } };
		GameObject panel = new GameObject("UiTownHouseInfo");
		Child<UITexture>(panel, "MasterPicture");
		UILabel story = Child<UILabel>(panel, "LabelStoryName");
		UILabel master = Child<UILabel>(panel, "LabelMasterName");
		UILabel love = Child<UILabel>(panel, "LabelLove");
		UiTownHouseInfo info = panel.AddComponent<UiTownHouseInfo>();
		info.OpenGui("Role01");
		// The playing story shows "name Lv.level". The master's full name comes from BaseRoles.
		Assert.Equal("看板娘 Lv.4", story.text);
		Assert.Equal("白石艾咪", master.text);
		Assert.Equal("35", love.text);
		info.OpenGui("Role02");
		// A story not being played gets the empty-house hint, and the love label is hidden.
		Assert.Equal("甜點師\n(方格中為空，與其他人一同交流放置吧)", story.text);
		Assert.False(love.gameObject.activeSelf);
		info.OpenGui("MyHouse");
		// MyHouse shows the member's full name and player title.
		Assert.Equal("黑川優\n(見習生)", story.text);
		info.OpenGui("NoSuchHouse");
		// An unknown house closes the panel.
		Assert.False(panel.activeSelf);
	}

	[Fact]
	public void TownInviteCountsTodaysInvitesLeft()
	{
		Login();
		Storage.AddStorage("INVITE", "DailyInvite", 1);
		GameObject invite = new GameObject("UiTownInvite");
		UILabel label = Child<UILabel>(invite, "LabelDailyInvite");
		Child<UITexture>(invite, "BtnFillInvite/Picture");
		invite.AddComponent<UiTownInvite>().OpenGui();
		Assert.Equal("今日邀請次數：" + (BaseParameters.townInviteTimes - 1), label.text);
		// The count is now townInviteTimes + 2 used, above the allowance, and the shown number
		// stops at 0.
		Storage.AddStorage("INVITE", "DailyInvite", BaseParameters.townInviteTimes + 1); // more than allowed: none left
		invite.GetComponent<UiTownInvite>().OpenGui();
		Assert.Equal("今日邀請次數：0", label.text);
		// One bought round adds townInviteTimes more. 2T − (T + 2) leaves T − 2: with T = 3, one
		// left.
		Storage.AddStorage("INVITE", "DailyFillInvite", 1); // one extra round bought today
		invite.GetComponent<UiTownInvite>().OpenGui();
		Assert.Equal("今日邀請次數：" + (BaseParameters.townInviteTimes - 2), label.text);
	}

	[Fact]
	public void GuestWalksToItsPlaceAsFramesPassThenLeaves()
	{
		Login();
		BaseSdAvatar.arryAvatars = null;
		BaseSdAvatar.LoadXml("dao/BaseSdAvatar");
		GameObject moving = new GameObject("03_Moving");
		RoleSD guest = new GameObject("Role01SD").AddComponent<RoleSD>();
		bool arrived = false;
		// The start is at x 4.2 and the target at x 1.5, so the guest walks left. z 5 is kept.
		guest.CreateRoleByAvatar("Role01", moving, new Vector3(4.2f, -7f, 5f), () => arrived = true, new Vector2(1.5f, -6.5f));
		Host.Step(0.1f);
		Assert.Equal(RoleSD.ROLE_STATUS.Walk, guest.GetRoleStatus());
		Assert.False(guest.isDirRight); // walks left
		float x = guest.transform.localPosition.x;
		Host.Step(0.1f);
		Assert.True(guest.transform.localPosition.x < x);
		for (int i = 0; i < 60 && !arrived; i++) Host.Step(0.1f);
		Assert.True(arrived);
		// It ends exactly on the target, with z unchanged.
		Assert.Equal(new Vector3(1.5f, -6.5f, 5f), guest.transform.localPosition);
		Assert.Equal(RoleSD.ROLE_STATUS.Idle, guest.GetRoleStatus());

		// The true makes the role remove itself on arrival. The loop ends once Unity's == sees it
		// destroyed.
		guest.Walk2Pos(new Vector2(4.5f, -7f), 0.15f, null, true); // the bye walk: gone on arrival
		for (int i = 0; i < 80 && guest != null; i++) Host.Step(0.1f);
		Assert.True(guest == null);
	}

	// the Town scene's objects that UiTown, MapLoop and HallLoop find, with the prefabs they set up, its pop-up and talk
	static UiTown TownScene()
	{
		new GameObject("Town");
		new GameObject("03_Moving");
		new GameObject("03_RoomFront");
		new GameObject("02_House");
		// The MainCamera tag is what Camera.main finds.
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("Role00SD").AddComponent<RoleSD>();
		Child<LAppModelProxy>(new GameObject("RoleBig"), "Live2D_Canvas").transform.parent.gameObject.AddComponent<RoleBig>(); // who talks in a town event's story
		MapLoop map = new GameObject("MapLoop").AddComponent<MapLoop>();
		map.prefabRoad = GameFixture.Prefab("Road");
		Child<SpriteRenderer>(map.prefabRoad, "Road");
		Child<SpriteRenderer>(map.prefabRoad, "House");
		map.prefabHouse00_Windmill = GameFixture.Prefab("Windmill");
		map.prefabLandLeft_Balloon = GameFixture.Prefab("Balloon");
		map.prefabTop3Player = GameFixture.Prefab("Top3Player");
		map.prefabTop3Player.AddComponent<SpriteRenderer>().tag = "Player";
		map.prefabTop3Player.AddComponent<BoxCollider>();
		HallLoop hall = new GameObject("HallLoop").AddComponent<HallLoop>();
		hall.prefabHall = GameFixture.Prefab("Hall");
		GameObject ui = new GameObject("UiTown");
		UiLoading loading = ui.AddComponent<UiLoading>(); // the scene's own loading cover
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		Child<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
		Child<UITexture>(loading.LoadingBackground, "LoadingBlack");
		// One prefab serves all three loading roles.
		loading.RoleScale = loading.RoleRoate = loading.RoleSquat = GameFixture.Prefab("LoadingRole");
		Child<UIButton>(ui, "BtnLeft");
		Child<UIButton>(ui, "BtnRight");
		ui.AddComponent<UiMouseDetect>();
		UiPopMsg pop = ui.AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		Child<UITexture>(pop.prefab, "BtnShort2"); // turns green to envy
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		GameObject talk = new GameObject("UiTalk"); // the story's screen, which a tap on someone ends
		Child<UIButton>(talk, "BtnContinue");
		talk.AddComponent<UiTalk>().prefabTalkFrame = TalkTests.FramePrefab();
		UiTown town = ui.AddComponent<UiTown>();
		town.prefabNewHand = GuidePrefab();
		town.prefebRoleSign = GameFixture.Prefab("RoleSign");
		town.prefebRoleSign.AddComponent<RoleSign>();
		town.prefabBirds = GameFixture.Prefab("Birds");
		town.prefabRole01 = GameFixture.Prefab("Role"); // a master a town event brings
		town.prefabRole01.AddComponent<BoxCollider>().tag = "Role";
		town.prefabRole01.AddComponent<RoleSD>();
		town.prefebRoleMood = GameFixture.Prefab("RoleMood");
		Child<UILabel>(town.prefebRoleMood, "LabelMood");
		town.prefebRoleMood.AddComponent<MasterMood>();
		town.prefebRewardJump = GameFixture.Prefab("RewardJump"); // what an invitation gave, over the player
		foreach (Type t in new[] { typeof(UITexture), typeof(TweenPosition), typeof(TweenColor), typeof(RewardJump) }) town.prefebRewardJump.AddComponent(t);
		Child<UILabel>(town.prefebRewardJump, "LabelCnt");
		town.prefabRoleIncrease = GameFixture.Prefab("RoleIncrease");
		Child<TweenAlpha>(town.prefabRoleIncrease, "Background");
		Child<UITexture>(town.prefabRoleIncrease, "Background");
		Child<UITexture>(town.prefabRoleIncrease, "Background/Picture");
		Child<UILabel>(town.prefabRoleIncrease, "Background/LabelMessage");
		town.prefabRoleIncrease.AddComponent<RoleIncreaseEffect>();
		return town;
	}

	[Fact]
	public void Top3PlayerTalksWithTheMasterByTheScriptThenTheBoardComesBack()
	{
		Login();
		UiTop3BlessAndJealousy ui = Top3Board();
		TownTop3Talk talk = new GameObject("TownTop3Talk").AddComponent<TownTop3Talk>();
		talk.prefabBubbleTalk = GameFixture.Prefab("BubbleTalk");
		foreach (string part in new[] { "LeftUp", "RightUp", "MiddleUp", "LeftDown", "RightDown", "MiddleDown", "MiddleLeft", "MiddleRight", "Middle" })
			Child<UISprite>(talk.prefabBubbleTalk, part);
		Child<UILabel>(talk.prefabBubbleTalk, "Middle/LabelTalk");
		Child<UITexture>(talk.prefabBubbleTalk, "TextureContinue");
		talk.prefabBubbleTalk.AddComponent<BubbleTalk>();
		Host.Step(0.1f);
		TownTop3 top3 = new TownTop3 { uid = 9, serialNum = 1, houseId = "House01", talkScript = "Top3Talk01", lastname = "白石", firstname = "晴",
			hello = "你好呀", townHello = "師傅辛苦了", playerX = 100, playerY = 200, masterX = -100, masterY = 250 };
		ui.OpenGui(top3);
		UITexture bg = ui.gameObject.GetComponent<UITexture>("Top3BlessAndJealousyBg");
		for (int i = 0; i < 35; i++) Host.Step(0.1f); // the board showed and faded out
		Assert.Equal(0f, bg.alpha, 2);
		ui.CallTop3Talk(); // level 3: the script's newcomer branch
		UILabel said = ui.gameObject.GetComponent<UILabel>("LabelTalk");
		Assert.Equal("[777777]你好呀[-]", said.text);
		// LabelTalk sits under Middle under the bubble, so parent.parent is the bubble itself.
		Assert.Equal(new Vector3(100, 200, 0), said.transform.parent.parent.localPosition);
		for (int i = 0; i < 25; i++) Host.Step(0.1f); // the bubble closes after 2.3 s, the master answers
		Assert.Equal("[777777]師傅辛苦了[-]", said.text);
		Assert.Equal(new Vector3(-100, 250, 0), said.transform.parent.parent.localPosition);
		// The board stays hidden while the two talk.
		Assert.Equal(0f, bg.alpha, 2);
		for (int i = 0; i < 35; i++) Host.Step(0.1f); // the script ends: the board shows again
		Assert.False(said.transform.parent.parent.gameObject.activeSelf);
		Assert.Equal(1f, bg.alpha, 2);
	}

	[Fact]
	public void SkyStartsWithTheFirstSkyAndButterfliesKeepToTheirBand()
	{
		Login();
		SkyControl sky = new GameObject("SkyControl").AddComponent<SkyControl>();
		sky.prefabSky = GameFixture.Prefab("Sky");
		sky.prefabSky.AddComponent<SpriteRenderer>();
		sky.prefabSky.AddComponent<TownSky>();
		TownButterfly low = new GameObject("TownButterfly").AddComponent<TownButterfly>();
		TownButterfly high = new GameObject("TownButterfly").AddComponent<TownButterfly>();
		high.isUp = true;
		Host.Step(0.1f);
		// Only one sky is made at start, and it is a TownSky.
		Assert.Equal(1, sky.transform.childCount);
		Assert.NotNull(sky.transform.GetChild(0).GetComponent<TownSky>());
		Vector3 start = low.transform.localPosition;
		for (int i = 0; i < 200; i++) // several flights of 3.5-5.5 s
		{
			Host.Step(0.1f);
			// The low butterfly keeps to y −11…−8.5, and the isUp one to −6.5…−5.
			Assert.InRange(low.transform.localPosition.y, -11f, -8.5f);
			Assert.InRange(high.transform.localPosition.y, -6.5f, -5f);
			Assert.InRange(low.transform.localPosition.x, -3f, 3f);
		}
		Assert.NotEqual(start, low.transform.localPosition);
	}

	// the Talk level of an invitation: the story's screen and the gift picker (UiMasterGift) that its ListGifts opens
	static void InviteTalkLevel()
	{
		TalkTests.BuildTalkLevel();
		// The guide and pop-ups are needed in the Talk level too, since the guide carries on
		// through the invite story.
		GameObject.Find("UiTalk").GetComponent<UiTalk>().prefabNewHand = GuidePrefab();
		UiPopMsg pop = GameObject.Find("UiTalk").AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		UiMasterGift ui = new GameObject("UiMasterGift").AddComponent<UiMasterGift>();
		ui.prefebGiftTop = GameFixture.Prefab("GiftTop");
		Child<UIButton>(ui.prefebGiftTop, "BtnClose");
		T3Ui.TitleInfo(ui.prefebGiftTop);
		GameObject menu = ui.prefebGiftMenu = GameFixture.Prefab("GiftMenu");
		Child<UILabel>(menu, "TextureDemoSel/BtnSent/TextureGem/LabelCnt");
		Child<UITexture>(menu, "TextureDemoSel/BtnSent/TextureGem");
		Child<UITexture>(menu, "TextureDemoSel/BtnSent");
		Child<UIButton>(menu, "TextureDemoSel/BtnSent");
		foreach (string label in new[] { "LabelSent", "strgInfo", "EnjoySubject/LabelSubject" }) Child<UILabel>(menu, "TextureDemoSel/" + label);
		Child<EnjoySubject>(menu, "TextureDemoSel/EnjoySubject");
		Child<UITexture>(menu, "TextureDemoSel/demoPic");
		Child<UIGrid>(menu, "Contents");
		Child<UIGrid>(menu, "ItemContents");
		Child<UIScrollView>(menu, "ItemScrollView");
		ui.prefebPageAll = GameFixture.Prefab("Page");
		Child<UITexture>(ui.prefebPageAll, "Selected");
		Child<UILabel>(ui.prefebPageAll, "LabelPageName");
		ui.prefebPageAll.AddComponent<UIButton>();
		ui.prefebPageAll.AddComponent<TagPage>();
		ui.prefebItems = GameFixture.Prefab("Item");
		foreach (string tex in new[] { "demoSel", "demoPicture" }) Child<UITexture>(ui.prefebItems, tex);
		Child<UILabel>(ui.prefebItems, "labelStrg");
		ui.prefebItems.AddComponent<UIButton>();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	// to the next house by an arrow: the walk, then a second more
	static void Walk(UiTown town, string arrow)
	{
		// The arrow is hidden while walking. Wait at most 4 s for it to come back, then 1 s more.
		GameObject button = town.gameObject.getChildGameObject(arrow);
		UICamera.Click(button);
		for (int i = 0; i < 40 && !button.activeSelf; i++) Host.Step(0.1f);
		Frames(10);
	}

	// away from House01 and back until TownRole01 (one time in two) brings the master
	static void Meet(UiTown town, string master)
	{
		// At most 30 round trips, as each visit to House01 only may bring the master.
		for (int i = 0; i < 30 && GameObject.Find(master) == null; i++)
		{
			Walk(town, "BtnRight");
			Walk(town, "BtnLeft");
		}
	}

	// a tap on a master the town's event brought; a sad one (its town AI, now and then) is cheered up by a first tap
	static void Tap(string master)
	{
		RoleSD role = GameObject.Find(master).GetComponent<RoleSD>();
		if (role.GetMasterStatus() == RoleSD.ROLE_STATUS.Sorrow) GameFixture.Tap(role.transform.position);
		GameFixture.Tap(role.transform.position);
	}

	static string Said()
	{
		// This throws if no TalkFrame is shown.
		return UiTalk.uiTalk.GetComponentInChildren<TalkFrame>().gameObject.GetComponent<UILabel>("LabelTalk").text;
	}

	static void Continue(int frames)
	{
		UICamera.Click(UiTalk.uiTalk.gameObject.getChildGameObject("BtnContinue"));
		Frames(frames);
	}

	// the guide's prefab (UiNewHand) with its talk and arrow, in the town and in the Talk level of its invitation
	static GameObject GuidePrefab()
	{
		GameObject talk = GameFixture.Prefab("NewHandTalk");
		Child<UITexture>(talk, "MasterPicture");
		Child<UILabel>(talk, "LabelTalk");
		Child<UIButton>(talk, "BtnContinue");
		Child<UITexture>(talk, "AlphaContinue");
		talk.AddComponent<NewHandTalk>();
		GameObject arrow = GameFixture.Prefab("NewHandArrow");
		Child<UIButton>(arrow, "TargetIcon");
		Child<BoxCollider>(arrow, "TargetIcon");
		Child<UITexture>(arrow, "TargetIcon");
		Child<UITexture>(arrow, "Direction");
		arrow.AddComponent<NewHandArrow>().prefabTownSwip = GameFixture.Prefab("TownSwip");
		UiNewHand guide = GameFixture.Prefab("UiNewHand").AddComponent<UiNewHand>();
		guide.prefabTalk = talk;
		guide.prefabArrow = arrow;
		return guide.gameObject;
	}

	// the guide's line, once it can be gone on from
	static string Guide()
	{
		// 1 s for the guide's line to be ready to go on from.
		Frames(10);
		return UiNewHand.talkFrame.gameObject.GetComponent<UILabel>("LabelTalk").text;
	}

	static void GuideOn()
	{
		UICamera.Click(UiNewHand.talkFrame.gameObject.getChildGameObject("BtnContinue"));
	}

	[Fact]
	public void TownGuideLeadsThroughAnInvitationThenTheArrowsLeadToMastersToInviteUntilNoneAreLeftToday()
	{
		// TownRole01 brings Role01 from 6 to 18 o'clock by the device's clock (DateTime.Now, in the device's time zone): the device
		// is in a zone where it is noon now
		string zone = Environment.GetEnvironmentVariable("TZ");
		// Etc zone names have the sign turned round. At 03:00 UTC, east is 9, giving Etc/GMT-9,
		// which is UTC+9, so it is 12:00 there. At 20:00 UTC, it gives Etc/GMT+8, also 12:00.
		int east = 12 - DateTime.UtcNow.Hour;
		Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (east > 0 ? "-" : "+") + Math.Abs(east));
		// This makes DateTime.Now read the new TZ instead of a cached local zone.
		TimeZoneInfo.ClearCachedData();
		try
		{
			GameFixture.StartOffline(); // the shipped member: Role01 is the player's story, the town's guide not seen yet
			// The guide starts without waiting for a loading cover.
			UiNewHand.isWaitingForLoading = false;
			// Null, so entering the town fetches the houses, which gives the five counted below.
			BaseTownHouse.arryHouses = null; // offline answer: Boundle/Save2DB/Town.json
			BaseTownEvent.arryTownEvents = null;
			UiTown town = null;
			Host.levelBuilder = name =>
			{
				GameFixture.levels.Add(name);
				if (name == "Town") town = TownScene();
				else if (name == "Talk") InviteTalkLevel();
				else if (name == "Live2D") RoomTests.BuildLive2D();
				else if (name == "TalkLive2D") RoomTests.BuildTalkLive2D();
			};
			// the home screen's town button: the town from the member's own house
			PlayerInfoTests.BuildPlayerNormal();
			GameObject menu = MenusTests.BottomMenu("home");
			Frames(30);
			UICamera.Click(menu.getChildGameObject("BtnMove"));
			Frames(6);
			UICamera.Click(menu.getChildGameObject("BtnTown"));
			for (int i = 0; i < 40 && town == null; i++) Host.Step(0.1f);
			Frames(14); // the town loads, its loading cover lifts after 0.8 s
			Assert.Equal("Town", Application.loadedLevelName);
			Assert.Equal(5, BaseTownHouse.arryHouses.Count);
			// The town opens at House00, the member's own house. House01 is next door, to the
			// left.
			Assert.Equal("House00", MapLoop.mapLoop.GetStoryIdByHouse().houseId);
			Assert.Equal(12, TownTop3.GetTop3ByHouse("House01").blessing);
			Assert.NotNull(GameObject.Find("Top3Player_2001")); // House01's best player, next door

			// the guide: its lines, a walk to the next house, where the contest master stands
			Assert.Equal("[FFFFFF]這裡是小鎮，小明！\n師傅們都住在這條街上喔。[-]", Guide());
			GuideOn();
			Guide();
			GuideOn();
			Walk(town, "BtnLeft");
			Assert.Equal("House01", MapLoop.mapLoop.GetStoryIdByHouse().houseId);
			Assert.NotNull(GameObject.Find("Role02SD"));
			Guide();
			GuideOn();
			UICamera.Click(UiNewHand.arrow.gameObject.getChildGameObject("TownClickRole")); // the question, paid with the guide's InviteTicket
			Assert.Equal(AllTag.MeetingMasterSubject, T3Ui.Text(UiPopMsg.uiPopMsg.gameObject, "LabelSubject"));
			// The guide's ticket is there before the question and is spent by the invite, so no
			// action points go.
			Assert.Equal(1, Storage.GetStorageCount("ART", "InviteTicket"));
			Guide();
			GuideOn();
			int ap = Player.myPlayer.actionPoint;
			UICamera.Click(UiNewHand.arrow.gameObject.getChildGameObject("InviteRole"));
			Frames(40); // the Talk level: Role02's invite story, its gift picker and the guide again
			Assert.Equal(0, Storage.GetStorageCount("ART", "InviteTicket"));
			Assert.Equal(ap, Player.myPlayer.actionPoint);
			Assert.Equal("……找我有事？", Said());
			Continue(1);
			Assert.True(UiMasterGift.uiMasterGift.IsShow());
			Guide();
			GuideOn();
			UICamera.Click(UiNewHand.arrow.gameObject.getChildGameObject("TownTreatGift"));
			Assert.Equal("親手做的餅乾", T3Ui.Text(UiMasterGift.uiMasterGift.gameObject, "LabelSubject")); // the guide's Gift0008
			Guide();
			GuideOn();
			UICamera.Click(UiNewHand.arrow.gameObject.getChildGameObject("TownConfirmGiift"));
			// The guide's gift was Gift0008, so the two 紅茶 (G002) are still there for the loop
			// below.
			Assert.Equal(1, Storage.GetStorageCount("ART", "NewHand_05"));
			Assert.Equal(1, Storage.GetStorageCount("INVITE", "DailyInvite"));
			Assert.Equal(60, Storage.GetStorageCount("MOOD", "Role02"));
			Assert.Equal(2, Storage.GetStorageCount("MASTERGIFT", "G002"));
			Frames(30);
			Assert.Equal("……謝謝你的邀請。", Said());
			Continue(40);

			// back in the town: the guide's last part
			Assert.Equal("Town", Application.loadedLevelName);
			Assert.Equal("NewHand_06", UiNewHand.NowScriptName);
			Guide();
			GuideOn();
			Guide();
			GuideOn();
			Guide();
			GuideOn();
			Frames(20);
			Assert.Equal(1, Storage.GetStorageCount("ART", "NewHand_06"));
			Assert.Null(UiNewHand.uiNewHand);

			// at her own house, the contest master: a tap asks to play the massage contest
			Walk(town, "BtnLeft");
			Frames(40);
			Tap("Role02SD");
			Assert.Equal(AllTag.PopMessageSubject, T3Ui.Text(UiPopMsg.uiPopMsg.gameObject, "Label_Title"));
			UICamera.Click(UiPopMsg.uiPopMsg.gameObject.getChildGameObject("BtnShort2")); // not now
			Walk(town, "BtnRight");
			Assert.Equal("House01", MapLoop.mapLoop.GetStoryIdByHouse().houseId);

			// Role01, whom TownRole01 brings to House01, is invited with the member's two 紅茶 (G002), paid with action points
			for (int n = 2; n <= BaseParameters.townInviteTimes; n++)
			{
				Meet(town, "Role01SD");
				ap = Player.myPlayer.actionPoint;
				Tap("Role01SD");
				Assert.Equal(AllTag.MeetingMasterSubject, T3Ui.Text(UiPopMsg.uiPopMsg.gameObject, "LabelSubject"));
				T3Ui.ClickOk(UiPopMsg.uiPopMsg);
				// Without a ticket, each invite costs townInviteAp action points.
				Assert.Equal(ap - BaseParameters.townInviteAp, Player.myPlayer.actionPoint);
				Frames(40); // the Talk level: the invite story's start
				Assert.Equal("咦，要招待我嗎？小明，謝謝你！", Said());
				Continue(10); // its ListGifts: the gift picker on the first page's gifts
				GameObject gifts = UiMasterGift.uiMasterGift.gameObject.getChildGameObject("ItemContents");
				UICamera.Click(gifts.transform.GetChild(2).gameObject); // 紅茶 (G002), after the shared cookie and G001
				UICamera.Click(UiMasterGift.uiMasterGift.gameObject.getChildGameObject("BtnSent"));
				// The guide's invite was the first of the day, so the loop starts at n = 2. With n
				// = 2, one G002 is left and GiftExp is 10.
				Assert.Equal(n, Storage.GetStorageCount("INVITE", "DailyInvite"));
				Assert.Equal(3 - n, Storage.GetStorageCount("MASTERGIFT", "G002"));
				Assert.Equal(60, Storage.GetStorageCount("MOOD", "Role01")); // InviteRole01's rewards
				Assert.Equal(5 * n, Storage.GetStorageCount("ART", "GiftExp"));
				Frames(30); // its story
				Assert.Equal("謝謝你的招待，小明！", Said());
				Continue(10);
				T3Ui.ClickOk(UiPopMsg.uiPopMsg); // its gift
				Frames(30);
				Continue(40);
				Assert.Equal("Town", Application.loadedLevelName);
			}

			// none left today: a tap on her says so and spends nothing
			Meet(town, "Role01SD");
			ap = Player.myPlayer.actionPoint;
			Tap("Role01SD");
			Assert.Equal(AllTag.MeetingInviteFullSubject, T3Ui.Text(UiPopMsg.uiPopMsg.gameObject, "Label_Title"));
			// When no invites are left, nothing is spent.
			Assert.Equal(ap, Player.myPlayer.actionPoint);
			T3Ui.ClickOk(UiPopMsg.uiPopMsg);

			// House01's best player, when House01 comes in on the left: a tap on them, with the member's blessing ticket, asks bless or envy
			Walk(town, "BtnRight");
			Walk(town, "BtnRight");
			Walk(town, "BtnLeft");
			GameFixture.Tap(GameObject.Find("Top3Player_2001").transform.position);
			Assert.Equal(AllTag.TownTop3Subject, T3Ui.Text(UiPopMsg.uiPopMsg.gameObject, "Label_Title"));
			UICamera.Click(UiPopMsg.uiPopMsg.gameObject.getChildGameObject("BtnClose"));

			// the contest: OK to her question begins the massage of Role02, with its story and touch settings
			Walk(town, "BtnLeft");
			Walk(town, "BtnLeft");
			Frames(40);
			Tap("Role02SD");
			T3Ui.ClickOk(UiPopMsg.uiPopMsg);
			// Wait at most 2 s for the how-to-play screen.
			for (int i = 0; i < 20 && GameObject.Find("TouchTeach(Clone)") == null; i++) Host.Step(0.1f);
			Assert.Equal("Role02", UiTouchLive2d.touchRoleId);
			Assert.NotNull(GameObject.Find("LiveRole_Role02")); // on stage, then how to play
			Assert.NotNull(BaseGameTouchRole.GetRoleSetting(UiTouchLive2d.touchRoleId));
		}
		finally
		{
			// A null zone unsets TZ again. The cache is cleared so later tests see the real zone.
			Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
		}
	}
}
