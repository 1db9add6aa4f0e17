// Daily login gift: UiLoginGift stamps today's day on the 30-day card and gives its reward
// (the login event comes with the offline login, Boundle/Save2DB/Member.json).
// New-player guide and gift: UiNewHand plays a guide script (dao/StartUp/Story/NewHand_0x.xml)
// with NewHandTalk and NewHandArrow; UiNewhandGift gives the gift of each of the first seven days.
using System;
using UnityEngine;
using Xunit;

public class NewPlayerTests
{
	/// <summary>
	/// Advances the host by count steps of 0.1 seconds each, so Frames(10) is one second of game
	/// time and Frames(20) is two; the timed stamps, delayed buttons and rewards below are reached
	/// this way.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	/// <summary>
	/// Builds a UiLoginGift with its three prefabs: the card (under TextureBg, the close button
	/// with its label, the title and the date), one day cell with a texture and LabelInfo, and the
	/// stamp texture. The child paths are the ones the component and the asserts look up by name.
	/// It is internal because PlayerInfoTests reuses it for the home level.
	/// </summary>
	internal static UiLoginGift BuildLoginGift()
	{
		GameObject main = GameFixture.Prefab("LoginGiftMain");
		GameFixture.Child<UILabel>(main, "TextureBg/BtnClose/Label");
		GameFixture.Child<UIButton>(main, "TextureBg/BtnClose");
		GameFixture.Child<UILabel>(main, "TextureBg/LabelTitle");
		GameFixture.Child<UILabel>(main, "TextureBg/LabelDate");
		GameObject day = GameFixture.Prefab("LoginGiftDay");
		day.AddComponent<UITexture>();
		GameFixture.Child<UILabel>(day, "LabelInfo");
		GameObject stamp = GameFixture.Prefab("Stamp");
		stamp.AddComponent<UITexture>();

		UiLoginGift gift = new GameObject("UiLoginGift").AddComponent<UiLoginGift>();
		gift.prefabMain = main;
		gift.prefabList = day;
		gift.prefabStmp = stamp;
		return gift;
	}

	/// <summary>
	/// Counts only direct children whose names begin with Stamp, so a stamp cloned onto a day cell
	/// counts once; a stamp nested deeper is not seen.
	/// </summary>
	static int Stamps(GameObject day)
	{
		int count = 0;
		for (int i = 0; i < day.transform.childCount; i++)
			if (day.transform.GetChild(i).name.StartsWith("Stamp")) count++;
		return count;
	}

	[Fact]
	public void LoginGiftStampsTodayGivesItsRewardAndCloses()
	{
		GameFixture.StartOffline();
		// the server's login: the first day was stamped, today's login not yet rewarded
		Storage.SetStorage("ART", "LOGINREWARD", 1);
		// The per-card key LOGINREWARD plus the card id counts stamped days; starting it at 1 puts
		// today's stamp on the second cell, which is what the asserts below check.
		Storage.SetStorage("ART", "LOGINREWARD" + BaseLoginRewardInfo.id, 1);
		// Remembers the current M001 stock so the reward can be checked as a difference of three,
		// whatever the offline save starts with.
		int materials = Storage.GetStorageCount("MAT", "M001");
		UiLoginGift gift = BuildLoginGift();
		Frames(1);

		gift.openGui(false);
		GameObject info = gift.gameObject.getChildGameObject("TextureBg");
		Assert.Equal(AllTag.LoginRewardSubject, info.GetComponent<UILabel>("LabelTitle").text);
		// TextureBg holds three fixed children (BtnClose, LabelTitle, LabelDate) ahead of the day
		// cells, so subtracting 3 leaves the 30 cells, and GetChild(3) and GetChild(4) are days
		// one and two.
		Assert.Equal(30, info.transform.childCount - 3);
		GameObject day1 = info.transform.GetChild(3).gameObject, day2 = info.transform.GetChild(4).gameObject;
		// Day two's reward label reads x3, the same three M001 that are checked after the stamp
		// lands.
		Assert.Equal("x3", day2.GetComponent<UILabel>("LabelInfo").text);
		Assert.Equal(1, Stamps(day1));
		Assert.Equal(0, Stamps(day2));
		GameObject close = info.GetComponent<UIButton>("BtnClose").gameObject;
		// Right after opening, the close button is hidden; it is asserted active again only after
		// two seconds, once today's stamp has landed.
		Assert.False(close.activeSelf);

		// After two seconds, day two carries its stamp, the per-card counter has gone from 1 to 2,
		// the pending LOGINREWARD flag is cleared to 0, and M001 has grown by three.
		Frames(20);
		Assert.Equal(1, Stamps(day2));
		Assert.True(close.activeSelf);
		Assert.Equal(2, Storage.GetStorageCount("ART", "LOGINREWARD" + BaseLoginRewardInfo.id));
		Assert.Equal(0, Storage.GetStorageCount("ART", "LOGINREWARD"));
		Assert.Equal(materials + 3, Storage.GetStorageCount("MAT", "M001"));

		// Closing removes the card, so the UiLoginGift object is left with no children one frame
		// later.
		UICamera.Click(close);
		Frames(1);
		Assert.Equal(0, gift.transform.childCount);
	}

	/// <summary>
	/// Builds a UiNewhandGift with the window, one day cell (relogin mask and button, demo texture,
	/// count label), the stamp, the big reward window with its OK button, and the confetti prefab.
	/// </summary>
	static UiNewhandGift BuildNewhandGift()
	{
		GameObject main = GameFixture.Prefab("NewhandGift");
		foreach (string label in new[] { "LabelSubject", "LabelContent", "LabelTitle", "BtnOk/LabelInfo" })
			GameFixture.Child<UILabel>(main, label);
		GameFixture.Child<UIButton>(main, "BtnClose");
		GameFixture.Child<UIButton>(main, "BtnOk");
		GameFixture.Child<UITexture>(main, "TextureGiftDemo");
		GameObject day = GameFixture.Prefab("NewhandGiftDay");
		GameFixture.Child<UITexture>(day, "TextureReloginMask");
		GameFixture.Child<UILabel>(day, "btnRelogin/LabelInfo");
		GameFixture.Child<UIButton>(day, "btnRelogin");
		GameFixture.Child<UITexture>(day, "TextureDemo");
		GameFixture.Child<UILabel>(day, "LabelCount");
		GameObject stamp = GameFixture.Prefab("Stamp");
		stamp.AddComponent<UITexture>();

		GameObject big = GameFixture.Prefab("NewhandBigReward");
		foreach (string name in new[] { "Subject", "ReultDemo" }) GameFixture.Child<UITexture>(big, name);
		foreach (string name in new[] { "btnOK/LabelInfo", "LabelResultInfo" }) GameFixture.Child<UILabel>(big, name);
		GameFixture.Child<UIButton>(big, "btnOK");

		// The static gift table is shared across tests; it is reset before the component is
		// created.
		BaseNewhandGift.arryNewhandGift = null;
		UiNewhandGift gift = new GameObject("UiNewhandGift").AddComponent<UiNewhandGift>();
		gift.prefabUiGift = main;
		gift.prefabUiList = day;
		gift.prefabStamp = stamp;
		gift.prefabReward = big;
		gift.particalConfetti = GameFixture.Prefab("Confetti");
		Frames(1);
		return gift;
	}

	[Fact]
	public void NewhandGiftShowsTheWeekAndGivesTodaysGift()
	{
		GameFixture.StartOffline();
		// Setting createTime two days and one hour back makes the span passed to openGui 2 days 1
		// hour, which is day three of the week (index 2), the day asserted below to show x1000 and
		// receive the stamp.
		Player.myPlayer.createTime = DateTime.Now.AddDays(-2).AddHours(-1);
		// Days one and two are already taken, so day three is today's gift.
		Storage.SetStorage("ART", "NewhandGiftDay1", 1);
		Storage.SetStorage("ART", "NewhandGiftDay2", 1);
		UiNewhandGift gift = BuildNewhandGift();

		gift.openGui(DateTime.Now - Player.myPlayer.createTime.Value);
		GameObject main = gift.transform.GetChild(0).gameObject;
		// The title is MsgNewhandTitle with #name# replaced by the coin's name, followed by
		// today's count, x1000.
		Assert.Equal(AllTag.MsgNewhandTitle.Replace("#name#", AllTag.ParmaterNameCoin) + "x1000", main.GetComponent<UILabel>("LabelTitle").text);
		GameObject[] days = new GameObject[7];
		for (int i = 0; i < 7; i++) days[i] = main.getChildGameObject("NewhandGiftDay" + (i + 1));
		Assert.Equal("x1000", days[2].GetComponent<UILabel>("LabelCount").text);
		Frames(1);
		for (int i = 0; i < 7; i++)
		{
			// After one frame, days one to three (indices 0 to 2) carry a stamp and keep
			// TextureReloginMask, and btnRelogin is gone from every day because none is missed.
			// Day three's stamp shows before its storage flag is written.
			Assert.Equal(i <= 2 ? 1 : 0, Stamps(days[i]));
			Assert.Equal(i <= 2, days[i].getChildGameObject("TextureReloginMask") != null);
			Assert.Null(days[i].getChildGameObject("btnRelogin"));
		}
		// The NewhandGiftDay3 flag is written only after the timed reward: it is 0 now, 1 after a
		// second, and day four stays untouched.
		Assert.Equal(0, Storage.GetStorageCount("ART", "NewhandGiftDay3"));

		Frames(10);
		Assert.Equal(1, Storage.GetStorageCount("ART", "NewhandGiftDay3"));
		Assert.Equal(0, Storage.GetStorageCount("ART", "NewhandGiftDay4"));
	}

	// the first day missed, the other six taken on their days: the week's chain gift is not given
	[Fact]
	public void NewhandChainGiftWantsEveryDayOfTheWeek()
	{
		GameFixture.StartOffline();
		UiNewhandGift gift = BuildNewhandGift();
		// Each pass opens the window with a span of day days and one hour, so the passes cover
		// days two to seven, while day one is never taken. Each pass waits a second, then closes
		// the window with BtnClose.
		for (int day = 1; day < 7; day++)
		{
			gift.openGui(new TimeSpan(day, 1, 0, 0));
			Frames(10);
			UICamera.Click(gift.transform.GetChild(0).gameObject.getChildGameObject("BtnClose"));
			Frames(1);
		}
		// Day seven's own gift is recorded, but NewhandChainGift stays 0 because day one of the
		// week is missing.
		Assert.Equal(1, Storage.GetStorageCount("ART", "NewhandGiftDay7"));
		Assert.Equal(0, Storage.GetStorageCount("ART", "NewhandChainGift"));
	}

	/// <summary>
	/// The pop message gets both its plain prefab and its buy-ask prefab; buying a missed day asks
	/// through it.
	/// </summary>
	static UiPopMsg BuildPopMsg()
	{
		UiPopMsg pop = new GameObject("UiPopMsg").AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		return pop;
	}

	// a missed day can be had afterwards for gems (BaseParameters.reloginPrice), not without them
	[Fact]
	public void NewhandGiftOfAMissedDayCostsGems()
	{
		GameFixture.StartOffline();
		// Day three is today, and day two is missed between the recorded days one and three.
		Player.myPlayer.createTime = DateTime.Now.AddDays(-2).AddHours(-1);
		Storage.SetStorage("ART", "NewhandGiftDay1", 1);
		Storage.SetStorage("ART", "NewhandGiftDay3", 1);
		// The test starts with one gem below the relogin price, so the first attempt must fail.
		Player.myPlayer.enjoyCoin = BaseParameters.reloginPrice - 1;
		UiPopMsg pop = BuildPopMsg();
		UiNewhandGift gift = BuildNewhandGift();
		gift.openGui(DateTime.Now - Player.myPlayer.createTime.Value);
		Frames(1);
		GameObject day2 = gift.gameObject.getChildGameObject("NewhandGiftDay2");
		Assert.Equal(1, Stamps(gift.gameObject.getChildGameObject("NewhandGiftDay3")));
		Assert.Equal(0, Stamps(day2));
		// The missed day shows no stamp and keeps its relogin button, labelled ButtonGiftReLogin.
		Assert.Equal(AllTag.ButtonGiftReLogin, day2.GetComponent<UILabel>("btnRelogin/LabelInfo").text);

		// too few gems: the no-gem message, nothing given
		UICamera.Click(day2.getChildGameObject("btnRelogin"));
		// BtnShort1 under Background answers the question that appears after tapping btnRelogin.
		UICamera.Click(pop.gameObject.getChildGameObject("Background/BtnShort1"));
		Frames(10);
		// With too few gems, the pop's title becomes ItemMsgNoGemSubject, and the day two flag
		// stays 0.
		Assert.Equal(AllTag.ItemMsgNoGemSubject, pop.gameObject.GetComponent<UILabel>("Label_Title").text);
		Assert.Equal(0, Storage.GetStorageCount("ART", "NewhandGiftDay2"));

		// The no-gem message's second button is pressed before the retry.
		UICamera.Click(pop.gameObject.getChildGameObject("PopMsg(Clone)/BtnShort2"));
		// Giving price + 5 gems means exactly 5 must remain after paying, which is the last
		// assert.
		Player.myPlayer.enjoyCoin = BaseParameters.reloginPrice + 5;
		UICamera.Click(day2.getChildGameObject("btnRelogin"));
		UICamera.Click(pop.gameObject.getChildGameObject("Background/BtnShort1"));
		Frames(10);
		Assert.Equal(1, Stamps(day2));
		Assert.Equal(1, Storage.GetStorageCount("ART", "NewhandGiftDay2"));
		Assert.Equal(5, Player.myPlayer.enjoyCoin);
	}

	// the room's UiNewHand prefab with its NewHandTalk and NewHandArrow prefabs, and the mission icons an arrow points at
	internal static GameObject BuildNewHandPrefab()
	{
		GameObject talk = GameFixture.Prefab("NewHandTalk");
		GameFixture.Child<UITexture>(talk, "MasterPicture");
		GameFixture.Child<UILabel>(talk, "LabelTalk");
		GameFixture.Child<UIButton>(talk, "BtnContinue");
		GameFixture.Child<UITexture>(talk, "AlphaContinue");
		talk.AddComponent<NewHandTalk>();
		GameObject arrow = GameFixture.Prefab("NewHandArrow");
		GameFixture.Child<UIButton>(arrow, "TargetIcon");
		GameFixture.Child<BoxCollider>(arrow, "TargetIcon");
		GameFixture.Child<UITexture>(arrow, "TargetIcon");
		GameFixture.Child<UITexture>(arrow, "Direction");
		arrow.AddComponent<NewHandArrow>();
		GameObject prefab = GameFixture.Prefab("UiNewHand");
		UiNewHand newHand = prefab.AddComponent<UiNewHand>();
		newHand.prefabTalk = talk;
		newHand.prefabArrow = arrow;

		GameObject icons = new GameObject("UiMissionIcons");
		icons.AddComponent<UiMissionIcons>();
		UiNewHand.uiNewHand = null;
		UiNewHand.talkFrame = null;
		UiNewHand.arrow = null;
		Frames(1);
		return prefab;
	}

	/// <summary>
	/// Reads the talk frame's current line; it uses the static talkFrame, so it works only while a
	/// talk part is showing.
	/// </summary>
	static string Said()
	{
		return UiNewHand.talkFrame.gameObject.GetComponent<UILabel>("LabelTalk").text;
	}

	// a created member's café: the room guide's parts come one an entry into the café, in order, once each; the last,
	// NewHand_03, only talks, and when it ends the café takes touches again
	[Fact]
	public void RoomGuidePlaysItsPartsInOrderThenTheCafeTakesTouchesAgain()
	{
		StartTests.Click(StartTests.StartNewDevice(), "BtnCreate");
		GameObject prefab = BuildNewHandPrefab(), menu = null;
		// Each level load is recorded by name. Only Room gets a built room, this guide prefab on
		// UiRoom, a bottom menu and mission icons.
		Host.levelBuilder = name =>
		{
			GameFixture.levels.Add(name);
			if (name != "Room") return;
			RoomTests.BuildRoom();
			UiRoom.uiRoom.prefabNewHand = prefab;
			menu = MenusTests.BottomMenu("room");
			new GameObject("UiMissionIcons").AddComponent<UiMissionIcons>();
		};
		StartTests.Click(MemberCreate.objCreate, "BtnEnter");
		// Two seconds let the room load and the first guide part start.
		Frames(20);
		// The mission window is built before the arrow is tapped, because that tap opens it.
		UiMission window = MissionTests.BuildMissionWindow();
		Assert.Equal("NewHand_01", UiNewHand.NowScriptName);
		Assert.Equal("[FFFFFF]歡迎來到甜點屋，" + Member.myMember.firstname + "！\n我是店長紅狐。[-]", Said());
		GameObject next = UiNewHand.talkFrame.gameObject.getChildGameObject("BtnContinue");
		Frames(10);
		UICamera.Click(next);
		Assert.Equal("[FFFFFF]客人想吃的甜點，都寫在[FE769E]任務[-]裡喔。[-]", Said());
		Frames(10);
		UICamera.Click(next);

		// After the second line, the talk frame hides and the arrow's MissionIcon target appears
		// at the mission icons' local position.
		Assert.False(UiNewHand.talkFrame.gameObject.activeSelf);
		GameObject target = UiNewHand.arrow.gameObject.getChildGameObject("MissionIcon");
		Assert.True(target.activeSelf);
		Assert.Equal(UiMissionIcons.uiMissionIcons.transform.localPosition, target.transform.localPosition);

		// tapping it opens the mission window on the first open mission, and this part is over
		UICamera.Click(target);
		Frames(1);
		Assert.Equal("成為見習甜點師", window.gameObject.GetComponent<UILabel>("LabelMissionSubject").text);
		// Tapping the target ends this part, which clears the static uiNewHand.
		Assert.Null(UiNewHand.uiNewHand);
		UICamera.Click(window.gameObject.getChildGameObject("BtnClose"));

		// the next starts of the game (a new process: the café entered from outside): the oven's part (no oven here, its
		// tap only ends the part), then the last part, which talks, waits and ends by itself
		foreach (string part in new[] { "NewHand_02", "NewHand_03" })
		{
			UiRoom.fromWhere = UiRoom.FromWhere.FromOutside;
			Global.GotoPlayHome();
			Frames(20);
			Assert.Equal(part, UiNewHand.NowScriptName);
			// At most ten one-second rounds run while a guide part is alive. When an arrow exists,
			// its Oven target is tapped; otherwise the talk frame's BtnContinue is tapped. A tap
			// happens only if the target is active in the hierarchy, so a part that waits on its
			// own gets no tap. Each finished part leaves its storage flag at 1.
			for (int i = 0; i < 10 && UiNewHand.uiNewHand != null; i++)
			{
				GameObject shown = UiNewHand.arrow != null ? UiNewHand.arrow.gameObject.getChildGameObject("Oven") : UiNewHand.talkFrame.gameObject.getChildGameObject("BtnContinue");
				if (shown.activeInHierarchy) UICamera.Click(shown);
				Frames(10);
			}
			Assert.Null(UiNewHand.uiNewHand);
			Assert.Equal(1, Storage.GetStorageCount("ART", part));
		}
		// Once all three parts are recorded, CheckNewHand reports nothing left to play, and the
		// room no longer blocks control.
		Assert.False(UiNewHand.CheckNewHand(UiRoom.uiRoom.gameObject, prefab));
		Assert.False(UiRoom.isStopControl());

		// Move mode turning on and the master's event playing show that the café takes touches
		// again.
		UICamera.Click(menu.getChildGameObject("BtnMove"));
		Frames(6);
		Assert.True(menu.getChildGameObject("Moving").activeSelf);
		RoomTests.TapStoryMaster(); // the master's signed event
		Frames(20);
		Assert.Equal("StartUp_E001", UiTalk.eventId);
	}

	// the seventh day's gift completes the week: the big gift comes with it
	[Fact]
	public void NewhandGiftOfTheLastDayAddsTheWeeksBigGift()
	{
		GameFixture.StartOffline();
		// Six days and one hour back makes today the seventh day, and days one to six are marked
		// as taken, so today's gift completes the week.
		Player.myPlayer.createTime = DateTime.Now.AddDays(-6).AddHours(-1);
		for (int i = 1; i <= 6; i++) Storage.SetStorage("ART", "NewhandGiftDay" + i, 1);
		UiNewhandGift gift = BuildNewhandGift();
		gift.openGui(DateTime.Now - Player.myPlayer.createTime.Value);
		Frames(10);
		Assert.Equal(1, Storage.GetStorageCount("ART", "NewhandGiftDay7"));
		Assert.Equal(1, Storage.GetStorageCount("ART", "NewhandChainGift"));
		// The big reward window is found by its clone name, and it shows the gem reward as "x 50".
		GameObject big = gift.gameObject.getChildGameObject("NewhandBigReward(Clone)");
		Assert.Equal(AllTag.ParmaterNameGem + " x 50", big.GetComponent<UILabel>("LabelResultInfo").text);
		GameObject ok = big.getChildGameObject("btnOK");
		// Its OK button is hidden after the first second and appears by the time 2.5 seconds have
		// passed.
		Assert.False(ok.activeSelf);

		Frames(15);
		Assert.True(ok.activeSelf);
		UICamera.Click(ok);
		Frames(1);
		Assert.Null(gift.gameObject.getChildGameObject("NewhandBigReward(Clone)"));
	}

	// closing the new player's gift brings up the daily login card when today's login is still to be stamped
	[Fact]
	public void ClosingTheNewhandGiftOpensTheLoginCardOfTheDay()
	{
		GameFixture.StartOffline();
		// An hour-old member is on day one, and LOGINREWARD at 1 leaves today's login stamp
		// pending.
		Player.myPlayer.createTime = DateTime.Now.AddHours(-1);
		Storage.SetStorage("ART", "LOGINREWARD", 1);
		UiLoginGift login = BuildLoginGift();
		UiNewhandGift gift = BuildNewhandGift();
		gift.openGui(DateTime.Now - Player.myPlayer.createTime.Value);
		Frames(10);
		Assert.Equal(1, Storage.GetStorageCount("ART", "NewhandGiftDay1"));
		// While the new player's gift is open, the login card has not been built.
		Assert.Equal(0, login.transform.childCount);

		UICamera.Click(gift.gameObject.getChildGameObject("BtnClose"));
		Frames(1);
		Assert.Equal(0, gift.transform.childCount);
		// One frame after closing, the new player's window is gone and the login card has become
		// the login gift's single child.
		Assert.Equal(1, login.transform.childCount);
	}
}
