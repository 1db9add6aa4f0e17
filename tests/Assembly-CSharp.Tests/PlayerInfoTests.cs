// Player info and home: UiPlayerInfo lists the logged-in player's name, title, greeting and
// records (dao/BasePlayerInfo.xml) under a UiTitlePlayerInfo bar; UiPlayerNormal is the home level
// entered after the login (with PlayerNomalStars); UiPlayerHome chooses the main story's master.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerInfoTests
{
	/// <summary>
	/// Each step is 0.1 seconds, so Frames(15) is a second and a half.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	// UiTitlePlayerInfo.prefabInfo: an icon and its count
	static GameObject TitleInfoPrefab()
	{
		GameObject info = GameFixture.Prefab("TitleInfo");
		GameFixture.Child<UITexture>(info, "TextureIcon");
		GameFixture.Child<UILabel>(info, "LabelInfo");
		return info;
	}

	/// <summary>
	/// Builds the info window: the top bar with its UiTitlePlayerInfo, the greeting subject and
	/// close button, then the scroll view and the Name, Title and Hello rows. Hello's value is a
	/// UIInput, and the other two are buttons. It also builds the Info header prefab and the
	/// InfoList record row prefab. The static BasePlayerInfo.arryInfo is reset before the window is
	/// created.
	/// </summary>
	static UiPlayerInfo BuildPlayerInfo()
	{
		GameObject main = GameFixture.Prefab("PlayerInfo");
		GameFixture.Child<UITexture>(main, "InfoTop");
		GameFixture.Child<UiTitlePlayerInfo>(main, "InfoTop/UiTitlePlayerInfo").prefabInfo = TitleInfoPrefab();
		GameFixture.Child<UILabel>(main, "InfoTop/EnjoySubject/Label");
		GameFixture.Child<EnjoySubject>(main, "InfoTop/EnjoySubject");
		GameFixture.Child<UIButton>(main, "InfoTop/BtnClose");
		GameFixture.Child<UIPanel>(main, "Scroll View");
		GameFixture.Child<SpringPanel>(main, "Scroll View");
		GameFixture.Child<UIScrollView>(main, "Scroll View");
		GameFixture.Child<UILabel>(main, "Scroll View/Contents/btnRecipe/LabelInfo");
		GameFixture.Child<UIButton>(main, "Scroll View/Contents/btnRecipe");
		foreach (string row in new[] { "Name", "Title", "Hello" })
		{
			GameFixture.Child<UILabel>(main, "Scroll View/Contents/LabelSubject" + row);
			GameFixture.Child<UILabel>(main, "Scroll View/Contents/LabelSubject" + row + "/LabelMy" + row);
			if (row == "Hello") GameFixture.Child<UIInput>(main, "Scroll View/Contents/LabelSubjectHello/LabelMyHello");
			else GameFixture.Child<UIButton>(main, "Scroll View/Contents/LabelSubject" + row + "/LabelMy" + row);
		}
		GameObject info = GameFixture.Prefab("Info");
		GameFixture.Child<UILabel>(info, "LabelSub");
		GameFixture.Child<UISprite>(info, "SpriteBg");
		GameObject list = GameFixture.Prefab("InfoList");
		GameFixture.Child<UILabel>(list, "LabelSub");
		GameFixture.Child<UILabel>(list, "LabelInfo");
		GameFixture.Child<UITexture>(list, "PicDemo");
		GameFixture.Child<UITexture>(list, "Frame");

		UiPlayerInfo ui = new GameObject("UiPlayerInfo").AddComponent<UiPlayerInfo>();
		ui.prefab = main;
		ui.prefabInfo = info;
		ui.prefabList = list;
		BasePlayerInfo.arryInfo = null;
		Frames(1);
		return ui;
	}

	// the record rows: describe -> shown value
	static Dictionary<string, string> Records(UiPlayerInfo ui)
	{
		Dictionary<string, string> rows = new Dictionary<string, string>();
		foreach (Transform t in ui.GetComponentsInChildren<Transform>())
			if (t.name.StartsWith("InfoList"))
				rows[t.gameObject.GetComponent<UILabel>("LabelSub").text] = t.gameObject.GetComponent<UILabel>("LabelInfo").text;
		return rows;
	}

	[Fact]
	public void PlayerInfoShowsNameTitleGreetingAndRecordsAndKeepsANewGreeting()
	{
		RoomTests.EnterCafe(); // the player's story entered (its data and the player's part of it loaded), in its café
		GameObject room = UiRoom.roomMain;
		// At level 2 with 150 exp, the experience row reads "150/200", the exp shown against the
		// cap for that level; the love row and the bar show the 7 stored under ITEM/Love.
		Player.myPlayer.level = 2;
		Player.myPlayer.exp = 150;
		Player.myPlayer.playerTitle = "Ach1001";
		Player.myPlayer.hello = "一起吃餅乾吧";
		Storage.SetStorage("ITEM", "Love", 7);
		UiPlayerInfo ui = BuildPlayerInfo();

		ui.openGui();
		// Opening the window hides the café's main object, and closing it shows the café again.
		Assert.False(room.activeSelf);
		Assert.Equal("林小明", ui.gameObject.GetComponent<UILabel>("LabelMyName").text);
		Assert.Equal("烘焙達人", ui.gameObject.GetComponent<UILabel>("LabelMyTitle").text);
		Assert.Equal("一起吃餅乾吧", ui.gameObject.GetComponent<UILabel>("LabelMyHello").text);
		Dictionary<string, string> records = Records(ui);
		Assert.Equal("2", records["等級"]);
		Assert.Equal("150/200", records["經驗值"]);
		Assert.Equal("7", records["愛心"]);
		// the title bar of this screen: love and ideas
		UiTitlePlayerInfo title = ui.GetComponentInChildren<UiTitlePlayerInfo>();
		// The bar on this screen has two counters, and the first shows love.
		Assert.Equal(2, title.transform.childCount);
		Assert.Equal("7", title.transform.GetChild(0).gameObject.GetComponent<UILabel>("LabelInfo").text);

		UILabel hello = ui.gameObject.GetComponent<UILabel>("LabelMyHello");
		// The '|' in the submitted text is gone from the kept greeting: "歡迎|來坐坐" becomes "歡迎來坐坐"
		// after two frames.
		hello.text = "歡迎|來坐坐";
		hello.GetComponent<UIInput>().Submit();
		Frames(2);
		Assert.Equal("歡迎來坐坐", Player.myPlayer.hello);

		UICamera.Click(ui.gameObject.getChildGameObject("BtnClose"));
		Frames(1);
		Assert.Equal(0, ui.transform.childCount);
		Assert.True(room.activeSelf);
	}

	// the level's UiLoading (each scene's root carries one) with its curtain prefabs
	internal static void AddLoading(GameObject root)
	{
		UiLoading loading = root.AddComponent<UiLoading>();
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		GameFixture.Child<UITexture>(loading.LoadingBackground, "LoadingBlack");
		GameFixture.Child<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
		loading.ShutterBar = GameFixture.Prefab("ShutterBar");
		loading.RoleScale = GameFixture.Prefab("RoleScale");
		loading.RoleRoate = GameFixture.Prefab("RoleRoate");
		loading.RoleSquat = GameFixture.Prefab("RoleSquat");
		loading.RoleHead = GameFixture.Prefab("RoleHead");
		GameFixture.Child<UITexture>(loading.RoleHead, "AlphaCheck");
	}

	// the PlayerNormal level's root as the engine loads it after the login
	internal static UiPlayerNormal BuildPlayerNormal()
	{
		GameObject root = new GameObject("UiPlayerNormal");
		GameFixture.Child<UIPanel>(root, "scrollPage/Panel");
		GameFixture.Child<UIButton>(root, "BtnStart");
		GameFixture.Child<UITexture>(root, "scrollPage/BtnChangeRole/Texture");
		GameFixture.Child<UIButton>(root, "scrollPage/BtnChangeRole");
		GameFixture.Child<UITexture>(root, "scrollPage/MainStory");
		foreach (string label in new[] { "LabEnergyTime", "LabTitle", "LabEnergy", "LabName" })
		{
			GameFixture.Child<UILabel>(root, "scrollPage/MainStory/" + label + "/Label");
			GameFixture.Child<EnjoySubject>(root, "scrollPage/MainStory/" + label);
		}
		GameFixture.Child<UISprite>(root, "scrollPage/SpriteEventBg");
		GameFixture.Child<UITexture>(root, "scrollPage/bottomBg");
		AddLoading(root);
		return root.AddComponent<UiPlayerNormal>();
	}

	/// <summary>
	/// Reads the Label under one of MainStory's entries, found by the entry's name.
	/// </summary>
	static string Shown(UiPlayerNormal home, string name)
	{
		return home.gameObject.GetComponent<UILabel>(name + "/Label").text;
	}

	[Fact]
	public void HomeShowsThePlayerOpensTheLoginGiftAndStartGoesIntoTheStorysRoom()
	{
		GameFixture.StartOffline();
		Assert.Equal("PlayerNormal", GameFixture.levels[0]);
		// The pending login stamp makes the home open the login card.
		Storage.SetStorage("ART", "LOGINREWARD", 1);
		// come from the login, not back from the gacha, the ranking or the album
		UiGacha.isFromGacha = false;
		UiRank.fromWhere2Rank = null;
		UiAlbum.playEvent = null;
		BaseAnnounce.isPopedAnnounce = true;	// this session's announcement was shown
		// isPopedAnnounce is a static, and the finally block restores it even when an assert
		// fails, so later tests are not affected.
		try
		{
			UiLoginGift gift = NewPlayerTests.BuildLoginGift();
			UiPlayerNormal home = BuildPlayerNormal();
			// the curtain of the level before (UiLoading.preMode) takes its time to lift
			for (int i = 0; i < 30 && gift.transform.childCount == 0; i++) Host.Step(0.1f);
			Assert.Equal("林小明", Shown(home, "LabName"));
			Assert.Equal(BasePlayerTitle.GetPlayerTitleById(Player.myPlayer.playerTitle, true), Shown(home, "LabTitle"));
			// The energy entry reads actionPoint/actionPointMax.
			Assert.Equal(Player.myPlayer.actionPoint + "/" + Player.myPlayer.actionPointMax, Shown(home, "LabEnergy"));
			Assert.Equal(1, gift.transform.childCount);
			Frames(20);
			UICamera.Click(gift.gameObject.getChildGameObject("BtnClose"));

			UICamera.Click(home.gameObject.getChildGameObject("BtnStart")); // into the story's café, home after two days: its homecoming first
			// The loop steps for up to three seconds until the Talk level loads, which is where
			// the homecoming event plays.
			for (int i = 0; i < 30 && !GameFixture.levels.Contains("Talk"); i++) Host.Step(0.1f);
			Assert.Equal("Role01_H001", UiTalk.eventId);
			Assert.NotNull(Player.myPlayer.arryMasters);
		}
		finally
		{
			BaseAnnounce.isPopedAnnounce = false;
		}
	}

	// the PlayerHome level (choose the main story's master) as the engine loads it
	static UiPlayerHome BuildPlayerHome()
	{
		UiPopMsg pop = new GameObject("UiPopMsg").AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		GameObject role = GameFixture.Prefab("ChoiceRole");
		role.AddComponent<UITexture>();
		GameFixture.Child<UITexture>(role, "Silhouette");
		role.AddComponent<ChoiceRole>();

		GameObject root = new GameObject("UiPlayerHome");
		foreach (string name in new[] { "RoleBlackAlpha", "RoleName", "RoleDescript", "Points", "ChoiceRole", "ChoiceRole/Silhouette" })
			GameFixture.Child<UITexture>(root, name);
		GameFixture.Child<ChoiceRole>(root, "ChoiceRole");
		foreach (string name in new[] { "BtnStart", "BtnRestart", "BtnContinue" })
		{
			GameFixture.Child<UITexture>(root, name);
			GameFixture.Child<BoxCollider>(root, name);
		}
		foreach (string name in new[] { "BtnStart", "BtnRestart", "BtnContinue", "BtnLeft", "BtnRight", "BtnClose" })
			GameFixture.Child<UIButton>(root, name);
		root.AddComponent<UiMouseDetect>();
		AddLoading(root);
		UiPlayerHome home = root.AddComponent<UiPlayerHome>();
		home.prefabRole = role;
		return home;
	}

	/// <summary>
	/// Checks the named child's own active flag, not whether its parents are active.
	/// </summary>
	static bool Active(UiPlayerHome home, string name)
	{
		return home.gameObject.getChildGameObject(name).activeSelf;
	}

	[Fact]
	public void ChoosingAnotherMasterStartsItsStoryForTheChangePrice()
	{
		GameFixture.StartOffline();
		Player.myPlayer.enjoyCoin = 50;
		UiPlayerHome home = BuildPlayerHome();
		Frames(15);
		// the player's own master first: continue or restart her story
		Assert.True(Active(home, "BtnContinue"));
		Assert.True(Active(home, "BtnRestart"));
		Assert.False(Active(home, "BtnStart"));

		// BtnLeft hides Continue at once, and after a second and a half the other master shows
		// BtnStart instead.
		UICamera.Click(home.gameObject.getChildGameObject("BtnLeft"));
		Assert.False(Active(home, "BtnContinue"));
		Frames(15);
		Assert.True(Active(home, "BtnStart"));
		Assert.False(Active(home, "BtnContinue"));

		UICamera.Click(home.gameObject.getChildGameObject("BtnStart"));
		// The price is the store item ART/ChangeMaster with id 1, so the expected gems are 50
		// minus that item's price.
		BaseStoreItem price = BaseStoreItem.getItemByTypeTypeId("ART", "ChangeMaster", 1);
		UICamera.Click(UiPopMsg.uiPopMsg.gameObject.getChildGameObject("Background/BtnShort1"));
		// Index 0 is the home loaded by StartOffline; the loop steps for up to four seconds until
		// PlayerNormal has been loaded a second time.
		for (int i = 0; i < 40 && GameFixture.levels.LastIndexOf("PlayerNormal") == 0; i++) Host.Step(0.1f);
		Assert.True(GameFixture.levels.LastIndexOf("PlayerNormal") > 0);
		Assert.Equal("Role02", Player.myPlayer.storyId);
		Assert.Equal(50 - price.price, Player.myPlayer.enjoyCoin);
		// The old master's story is gone once the change is done.
		Assert.Null(PlayerStory.GetStory("Role01"));
	}

	// the prologue's last event ends the story: a new member chooses its first master's story, free, and keeps it
	[Fact]
	public void TheProloguesEndingLetsANewMemberChooseItsFirstStoryFree()
	{
		StartTests.Click(StartTests.StartNewDevice(), "BtnCreate");
		StartTests.Click(MemberCreate.objCreate, "BtnEnter");
		Frames(20);
		Assert.Equal("StartUp", Player.myPlayer.storyId);
		int gems = Player.myPlayer.enjoyCoin;
		UiPlayerHome home = null;
		// During this test, Talk and PlayerHome levels are built as they load, and the Room UI
		// root only provides a loading curtain.
		Host.levelBuilder = name =>
		{
			GameFixture.levels.Add(name);
			if (name == "Talk") TalkTests.BuildTalkLevel();
			if (name == "PlayerHome") home = BuildPlayerHome();
		};
		AddLoading(new GameObject("Room UI"));
		UiTalk.CallStory(true, "StartUp/Story/StartUp_E002", null, "StartUp", "StartUp_E002");
		// At most thirty half-second rounds tap the talk's continue button until the prologue's
		// end has loaded PlayerHome.
		for (int i = 0; i < 30 && home == null; i++)
		{
			Frames(5);
			GameObject next = UiTalk.uiTalk == null ? null : UiTalk.uiTalk.gameObject.getChildGameObject("BtnContinue");
			if (next != null) UICamera.Click(next);
		}
		Frames(15);
		UICamera.Click(home.gameObject.getChildGameObject("BtnLeft"));
		Frames(15);
		UICamera.Click(home.gameObject.getChildGameObject("BtnStart"));
		// This confirmation is found under the PopMsg clone rather than under Background.
		UICamera.Click(UiPopMsg.uiPopMsg.gameObject.getChildGameObject("PopMsg(Clone)/BtnShort1"));
		Frames(30);
		// The second-to-last level loaded is PlayerNormal, and the gems are unchanged, so the
		// first story was free.
		Assert.Equal("PlayerNormal", GameFixture.levels[GameFixture.levels.Count - 2]);
		Assert.Equal("Role02", Player.myPlayer.storyId);
		Assert.Equal(gems, Player.myPlayer.enjoyCoin);

		Global.GotoPlayHome(); // the next start
		Frames(5);
		Assert.Equal("PlayerNormal", GameFixture.levels[GameFixture.levels.Count - 2]);
		Assert.Equal("Role02", Player.myPlayer.storyId);
	}

	/// <summary>
	/// Reads the LabelInfo of each direct child, in child order, which is the bar's left-to-right
	/// order.
	/// </summary>
	static List<string> Bar(UiTitlePlayerInfo bar)
	{
		List<string> shown = new List<string>();
		for (int i = 0; i < bar.transform.childCount; i++)
			shown.Add(bar.transform.GetChild(i).gameObject.GetComponent<UILabel>("LabelInfo").text);
		return shown;
	}

	// each screen's title bar shows its own counters, refreshed on updateInfo; gift experience over the cap shows MAX
	[Fact]
	public void TitleBarShowsTheScreensCountersAndRefreshesThem()
	{
		GameFixture.StartOffline();
		Player.myPlayer.enjoyCoin = 12;
		Player.myPlayer.gameCoin = 3400;
		UiTitlePlayerInfo store = GameFixture.Child<UiTitlePlayerInfo>(new GameObject("Store"), "UiTitlePlayerInfo");
		store.prefabInfo = TitleInfoPrefab();
		// The store's bar shows gems, then coins.
		store.OpenGui("UiStore");
		Assert.Equal(new List<string> { "12", "3400" }, Bar(store));
		Player.myPlayer.gameCoin -= 400;
		// updateInfo rereads the counts: 3400 - 400 shows as 3000.
		store.updateInfo();
		Assert.Equal(new List<string> { "12", "3000" }, Bar(store));

		// Gift exp one above townMaxGiftExp is shown as MsgMAX, next to the 3 gift times.
		Storage.SetStorage("ART", "GiftExp", BaseParameters.townMaxGiftExp + 1);
		Storage.SetStorage("ART", "GiftTimes", 3);
		UiTitlePlayerInfo gift = GameFixture.Child<UiTitlePlayerInfo>(new GameObject("MasterGift"), "UiTitlePlayerInfo");
		gift.prefabInfo = TitleInfoPrefab();
		gift.OpenGui("UiMasterGift");
		Assert.Equal(new List<string> { AllTag.MsgMAX, "3" }, Bar(gift));
	}

	// the home's twinkling star: after its delay it runs along its path, growing then shrinking, and starts over
	[Fact]
	public void HomeStarRunsAlongItsPathThenStartsOver()
	{
		// The host is reset so the star's timing starts from zero, and the star's delay is set to
		// half a second.
		Host.Reset();
		GameObject stars = new GameObject("PlayerNomalStars");
		Transform star = GameFixture.Child<UITexture>(stars, "TextureSt1").transform;
		stars.AddComponent<PlayerNomalStars>().delayTime = 0.5f;
		List<Vector3> path = new List<Vector3>();
		float biggest = 0;
		// 120 steps of 0.06 seconds make 7.2 seconds. A position is recorded only when it differs
		// from the last one recorded, so path holds the distinct stops in order, and biggest keeps
		// the largest x scale seen.
		for (int i = 0; i < 120; i++)
		{
			Host.Step(0.06f);
			if (path.Count == 0 || !path[path.Count - 1].Equals(star.localPosition)) path.Add(star.localPosition);
			biggest = Mathf.Max(biggest, star.localScale.x);
		}
		// not moved before the delay and the first second, then 19 points, then the first one again
		Assert.Equal(Vector3.zero, path[0]);
		Assert.Equal(new Vector3(7, 82, 0), path[1]);
		Assert.Equal(new Vector3(84, -62, 0), path[19]);
		Assert.Equal(new Vector3(7, 82, 0), path[20]);
		Assert.InRange(biggest, 0.9f, 1f);
	}
}
