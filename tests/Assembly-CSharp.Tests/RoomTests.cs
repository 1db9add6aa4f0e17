// The café room (UiRoom, UiRoomMenu, UiRoomRoleEvent, RoleSign, RoleMsgEvent, RoomControl, UiClickParticle,
// FloatingDisappear) and the Live2D touch (UiTouchLive2d, RoleBig, BeatCollect, BeatSpin), on a player logged in
// offline and the few GameObjects of the scenes that the handlers look up.
using System.Collections;
using UnityEngine;
using Xunit;

public class RoomTests
{
	/// <summary>
	/// Creates a GameObject with the given components. A null parent leaves it as a scene root.
	/// </summary>
	static GameObject Node(GameObject parent, string name, params System.Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (System.Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Each step advances 0.1 s, so the count is in tenths of a second: Frames(20) is 2 s.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	static GameObject Find(GameObject root, string path)
	{
		return EnjoyGameObject.getChildGameObject(root, path);
	}

	static string PopText(string line)
	{
		// Returns null, rather than failing, when no pop-up shows that line.
		GameObject label = Find(UiPopMsg.uiPopMsg.gameObject, "PopMsg(Clone)/" + line + "/Label_Content");
		return label == null ? null : label.GetComponent<UILabel>().text;
	}

	// the scene's UI root: the pop-up and, when asked, the loading curtain
	static GameObject UiRoot(bool withLoading)
	{
		GameObject ui = Node(null, "UI Root");
		if (withLoading)
		{
			UiLoading loading = ui.AddComponent<UiLoading>();
			loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
			GameFixture.Child<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
			GameFixture.Child<UITexture>(loading.LoadingBackground, "LoadingBlack");
			loading.RoleHead = GameFixture.Prefab("RoleHead");
			// The three role poses share one prefab, so its Face texture serves all of them.
			loading.RoleScale = loading.RoleRoate = loading.RoleSquat = GameFixture.Prefab("Role");
			GameFixture.Child<UITexture>(loading.RoleScale, "Face");
		}
		UiPopMsg pop = ui.AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		return ui;
	}

	// the Room scene's roots that UiRoom looks up, its talk (for the masters' bubbles) and the prefabs of its masters
	internal static void BuildRoom()
	{
		// Tagged MainCamera so that Camera.main finds it.
		Node(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
		GameObject room = Node(null, "Room");
		Node(room, "01_Background", typeof(SpriteRenderer));
		Node(room, "Role00SD", typeof(RoleSD));
		Node(null, "03_RoomFront");
		Node(null, "02_Moving");
		GameObject ui = UiRoot(true);
		ui.AddComponent<UiRoomRoleEvent>();
		ui.AddComponent<UiMission>(); // shows an event's rewards
		GameObject talk = Node(null, "UiTalk");
		Node(talk, "BtnContinue", typeof(UIButton));
		GameObject bubble = GameFixture.Prefab("BubbleTalk");
		foreach (string n in new[] { "LeftUp", "RightUp", "MiddleUp", "LeftDown", "RightDown", "MiddleDown", "MiddleLeft", "MiddleRight", "Middle" }) GameFixture.Child<UISprite>(bubble, n);
		GameFixture.Child<UILabel>(bubble, "Middle/LabelTalk");
		GameFixture.Child<UITexture>(bubble, "TextureContinue");
		talk.AddComponent<UiTalk>().prefabBubbleTalk = bubble;
		bubble.AddComponent<BubbleTalk>();
		UiRoom uiRoom = ui.AddComponent<UiRoom>();
		uiRoom.prefabRoleAvatar = GameFixture.Prefab("RoleAvatar");
		uiRoom.prefabRoleAvatar.AddComponent<RoleSD>().tag = "Role";
		uiRoom.prefabRoleAvatar.AddComponent<BoxCollider>();
		uiRoom.prefabLoveProgress = GameFixture.Prefab("LoveProgress");
		uiRoom.prefabLoveProgress.AddComponent<LoveProgress>();
		GameFixture.Child<UIWidget>(uiRoom.prefabLoveProgress, "ProgressSize");
		uiRoom.prefebRoleSign = GameFixture.Prefab("RoleSign");
		RoleSign sign = uiRoom.prefebRoleSign.AddComponent<RoleSign>();
		sign.prefebEat = GameFixture.Prefab("Exclamation");
		sign.prefebLovePlus = GameFixture.Prefab("LovePlus");
		for (int i = 1; i <= 5; i++) GameFixture.Child<UITexture>(sign.prefebLovePlus, "LoveHeart" + i);
		// Only the fifth heart gets a fade time. RoleSign keeps the love effect until that heart
		// has faded (see the RoleSign test).
		GameFixture.Child<TweenAlpha>(sign.prefebLovePlus, "LoveHeart5").duration = 0.5f;
	}

	// a player who has played the guide, logged in offline (two days after the last time), walking into the café:
	// the homecoming's story plays first, then the café shows its reward
	internal static void EnterCafe()
	{
		GameFixture.StartOffline();
		// Statics left over by other tests are reset, so every café entry starts from the same
		// state.
		UiNewHand.uiNewHand = null;
		UiNewHand.isWaitingForLoading = false;
		UiRoomRoleEvent.roleEvent = null;
		UiRoom.fromWhere = UiRoom.FromWhere.FromOutside;
		// Builds each scene's GameObjects when Host loads that level, and records the order of the
		// loads.
		Host.levelBuilder = name => { GameFixture.levels.Add(name); if (name == "Room") BuildRoom(); if (name == "Talk") TalkTests.BuildTalkLevel(); };
		Global.LoadStory("continue", Player.myPlayer.storyId, string.Empty, 0, 0, "Room"); // the story's "continue"
		// Up to 40 rounds of 0.5 s each, clicking through the story's talk until Room has loaded.
		for (int i = 0; i < 40 && Application.loadedLevelName != "Room"; i++)
		{
			Frames(5);
			if (UiTalk.uiTalk != null) UICamera.Click(UiTalk.uiTalk.gameObject.getChildGameObject("BtnContinue"));
		}
		Frames(20);
		UICamera.Click(Find(UiPopMsg.uiPopMsg.gameObject, "Background/BtnLong")); // the homecoming's coins
		Frames(2);
	}

	[Fact]
	public void CafeLoadsAndItsDoorLeadsToTownOnceTheHomeQuestIsDone()
	{
		EnterCafe();
		Assert.Equal("Room", Application.loadedLevelName);
		Assert.Equal(UiRoom.FromWhere.InTheRoom, UiRoom.fromWhere);
		Assert.False(UiLoading.isLoading);
		Assert.False(UiRoom.isStopControl());

		// the door: the shipped member holds the home quest
		UiRoom.uiRoom.SendMessage("ClickDoor");
		// The door raises the loading curtain at once; the Town load comes within the next 3 s of
		// frames.
		Assert.True(UiLoading.isLoading);
		Frames(30);
		Assert.Contains("Town", GameFixture.levels);
		Assert.Equal(Player.myPlayer.storyId, UiTown.fromWhere);
	}

	[Fact]
	public void EnteringTheCafeAfterTwoDaysAwayPlaysTheHomecomingOnce()
	{
		EnterCafe(); // the login's loginSpan: two days since the last one
		Assert.Equal("Role01_H001", UiTalk.eventId);
		Assert.True(GameFixture.levels.IndexOf("Talk") < GameFixture.levels.IndexOf("Room"));
		// Once the homecoming has played, loginSpan is zero, and the second entry below relies on
		// that.
		Assert.Equal(0, Member.myMember.loginSpan);

		Global.LoadStory("continue", Player.myPlayer.storyId, string.Empty, 0, 0, "Room"); // the café again
		Frames(20);
		// Talk was loaded only once across both entries.
		Assert.Single(GameFixture.levels, l => l == "Talk");
		Assert.Equal("Room", Application.loadedLevelName);
	}

	[Fact]
	public void CafeStopsControlWhilePausedAndAsksToLogInAgainAfterFiveOClock()
	{
		EnterCafe();
		UiRoom.isPauseEventCheck = true;
		Assert.True(UiRoom.isStopControl());
		UiRoom.isPauseEventCheck = false;
		UiRoom.fromWhere = UiRoom.FromWhere.FromTalk; // still arriving
		Assert.True(UiRoom.isStopControl());
		UiRoom.fromWhere = UiRoom.FromWhere.InTheRoom;

		// a new day begins at five: the café asks to log in again, once
		Member.myMember.next5oClock = EnjoySystemInfo.ServerTimeNow().AddMinutes(-1);
		Frames(3);
		Assert.True(UiRoom.isPauseEventCheck);
		Assert.Equal("[5F4725]" + AllTag.DailyLoginContent + "[-]", PopText("Texture_IconType"));
		// A single pop-up, even though several frames passed the mark.
		Assert.Equal(1, UiPopMsg.uiPopMsg.transform.childCount);
	}

	// the story master as the café made it, kept awake and still (its AI lets it walk and sleep now and then)
	static RoleSD StoryMaster()
	{
		RoleSD master = UiRoom.GetRoleSD("Role01");
		master.SetMasterStatus(RoleSD.ROLE_STATUS.Idle);
		// Stopped so the master stays at the position the tap aims at.
		master.StopWalk();
		return master;
	}

	// a tap on the story master: the player walks to it
	internal static void TapStoryMaster()
	{
		GameFixture.Tap(StoryMaster().transform.position);
		RoleSD player = GameObject.Find("Role00SD").GetComponent<RoleSD>();
		// Waits up to 3 s for the player to stop walking toward the master.
		for (int i = 0; i < 30 && player.GetRoleStatus() == RoleSD.ROLE_STATUS.Walk; i++) Frames(1);
	}

	[Fact]
	public void TheStoryMastersSignedEventCostsActionPointsAndPlaysItsStoryOrAsksForPoints()
	{
		EnterCafe();
		Assert.Equal("Role01_E001", StoryMaster().GetSignEvent().id); // dao/Role01/BaseEvents.xml, time "Role01"
		Assert.NotNull(GameObject.Find("Exclamation(Clone)"));

		// With no AP, the tap asks for points instead of starting the event. The second button
		// declines, and nothing is spent.
		Player.myPlayer.actionPoint = 0;
		TapStoryMaster();
		Assert.Equal("[5F4725]" + AllTag.ItemMsgNoApContent + "[-]", PopText("Texture_IconType"));
		UICamera.Click(Find(UiPopMsg.uiPopMsg.gameObject, "PopMsg(Clone)/BtnShort2"));
		Assert.Equal(0, Player.myPlayer.actionPoint);
		Assert.False(UiRoom.isStopControl());

		// Worked: the story takes BaseParameters.actionPointStory, leaving 2.
		Player.myPlayer.actionPoint = BaseParameters.actionPointStory + 2;
		TapStoryMaster();
		Assert.Equal(2, Player.myPlayer.actionPoint);
		Frames(20);
		Assert.Contains("Talk", GameFixture.levels);
		Assert.Equal("Role01_E001", UiTalk.eventId);
		Assert.NotNull(Resources.Load("dao/Role01/Story/Role01_E001"));
	}

	[Fact]
	public void AfterItsEventTheMasterTalksInTheCafeWhichKeepsTakingTouches()
	{
		EnterCafe();
		TapStoryMaster(); // its event
		Frames(20);
		Global.EnjoyLoadLevel("Room"); // the talk over, back in the café (as UiTalk goes back)
		Frames(20);
		Assert.False(UiRoom.GetRoleSD("Role01").HasSignEvent());

		TapStoryMaster();
		Assert.Equal("[777777]今天的烤箱也很有精神呢！[-]", GameObject.Find("LabelTalk").GetComponent<UILabel>().text); // dao/SD/Role01_C001.xml
		Assert.False(UiRoom.isStopControl());
	}

	[Fact]
	public void AGuestComesIntoTheCafeOfTheStorysOneMaster()
	{
		// The guest timings are statics shared by all tests, so finally restores them even when an
		// assert fails.
		int min = BaseParameters.guestMissionMinSecond, max = BaseParameters.guestMissionMaxSecond;
		BaseParameters.guestMissionMinSecond = BaseParameters.guestMissionMaxSecond = 0; // the next guest is due at once
		try
		{
			EnterCafe();
			Frames(5);
			RoleSD guest = GameObject.Find("Role03SD").GetComponent<RoleSD>(); // Role01_G001, time 客人_Role03, with the member's GuestQuest
			// Up to 60 frames (6 s) for the guest to reach its place and take its event.
			for (int i = 0; i < 60 && guest.GetGuestEvent() == null; i++) Frames(1); // it walks to its place
			Assert.Equal("Role01_G001", guest.GetGuestEvent().id);
		}
		finally
		{
			BaseParameters.guestMissionMinSecond = min;
			BaseParameters.guestMissionMaxSecond = max;
		}
	}

	[Fact]
	public void AfterALoveGainTheLoveBarGoesAndTheCafeTakesTouchesAgain()
	{
		EnterCafe();
		UiPopMsg pop;
		StoreItem love = StoreTests.OpenItem(BaseStoreItem.getItemByTypeTypeId("ART", "Love5"), out pop); // the café's store
		UICamera.Click(love.gameObject);
		T3Ui.ClickOk(pop);
		Frames(1);
		UICamera.Click(T3Ui.Shown(pop).getChildGameObject("BtnShort1")); // use it now
		Assert.NotNull(LoveProgress.uiLove);
		// While the love bar is shown, it stops the room's controls.
		Assert.True(UiRoom.isStopControl());
		Frames(30);
		Assert.Null(LoveProgress.uiLove);
		Assert.False(UiRoom.isStopControl());
		TapStoryMaster(); // its signed event
		Frames(20);
		Assert.Contains("Talk", GameFixture.levels);
	}

	[Fact]
	public void ASleepingMasterWakesAtATapAndGivesAnActionPoint()
	{
		EnterCafe();
		RoleSD master = StoryMaster();
		master.SetMasterStatus(RoleSD.ROLE_STATUS.Sleep); // as its AI does now and then
		// One short of the maximum, so the single point from waking brings it exactly to the
		// maximum.
		Player.myPlayer.actionPoint = Player.myPlayer.GetActionPointMax() - 1;

		GameFixture.Tap(master.transform.position);
		Assert.Equal(RoleSD.ROLE_STATUS.Idle, master.GetMasterStatus());
		Assert.Equal(Player.myPlayer.GetActionPointMax(), Player.myPlayer.actionPoint);
	}

	// the top bar shown in a friend's room, with its friendship button
	static GameObject FriendRoomMenu()
	{
		GameObject menu = Node(null, "UiRoomMenu");
		GameObject top = Node(menu, "UiTopMenu", typeof(UIPanel));
		GameObject info = Node(top, "TexturePlayInfo");
		foreach (string n in new[] { "LabelFullInfo", "LabelName", "LabelNickName" }) Node(info, n, typeof(UILabel));
		foreach (string n in new[] { "BtnFriendAdd", "BtnFriendRemove", "BtnFriendPending" }) Node(top, n, typeof(UIButton));
		menu.AddComponent<UiRoomMenu>();
		return menu;
	}

	[Fact]
	public void FriendsRoomMenuShowsTheFriendshipAndChangesIt()
	{
		GameFixture.StartOffline();
		// the pop-up's second button carries its texture (it turns green to refuse a friend)
		GameFixture.Child<UITexture>(UiRoot(false).GetComponent<UiPopMsg>().prefab, "BtnShort2");
		Friend.arryFriends = new ArrayList { new Friend { uid = 501, firstname = "Amy", lastname = "Lin", state = "FRIEND" } };
		UiMainRoom.nowUid = 501;
		GameObject menu = FriendRoomMenu();
		Frames(1);
		// The label joins the last and first name with a space; the cancel message below joins
		// them without one.
		Assert.Equal("Lin Amy", Find(menu, "LabelName").GetComponent<UILabel>().text);
		Assert.True(Find(menu, "BtnFriendRemove").activeSelf);
		Assert.False(Find(menu, "BtnFriendAdd").activeSelf);

		UICamera.Click(Find(menu, "BtnFriendRemove"));
		Assert.Equal("[5F4725]" + AllTag.FriendMsgCancel.Replace("#name#", "LinAmy") + "[-]", PopText("Texture_IconType"));
		UICamera.Click(Find(UiPopMsg.uiPopMsg.gameObject, "PopMsg(Clone)/BtnShort1"));
		Assert.Equal("REMOVE", Friend.getFriendByID(501).state);
		Assert.True(Find(menu, "BtnFriendAdd").activeSelf);
		Assert.False(Find(menu, "BtnFriendRemove").activeSelf);

		// asked by Amy: refusing leaves her a removed friend, whom one can invite again
		Friend.getFriendByID(501).state = "PENDING";
		UiRoomMenu.uiRoomMenu.updateBtnState();
		Assert.True(Find(menu, "BtnFriendPending").activeSelf);
		UICamera.Click(Find(menu, "BtnFriendPending"));
		UICamera.Click(Find(UiPopMsg.uiPopMsg.gameObject, "PopMsg(Clone)/BtnShort2"));
		// Refusing leaves no pending request behind.
		Assert.Equal(0, Friend.getFriendCntByType("PENDING"));
		Assert.True(Find(menu, "BtnFriendAdd").activeSelf);
		Assert.False(Find(menu, "BtnFriendPending").activeSelf);

		// in one's own room the menu is not shown
		UiMainRoom.nowUid = Player.myPlayer.uid;
		// Built afresh with nowUid set to the player's own uid; within a frame it deactivates
		// itself.
		GameObject own = FriendRoomMenu();
		Frames(1);
		Assert.False(own.activeSelf);
	}

	[Fact]
	public void RoleSignKeepsOneSignAndTheLoveEffectUntilItsLastHeartFades()
	{
		GameFixture.Reset();
		GameObject holder = Node(null, "RoleSign");
		RoleSign sign = holder.AddComponent<RoleSign>();
		sign.prefebDot = GameFixture.Prefab("Dot");
		sign.prefebSleep = GameFixture.Prefab("Sleep");
		sign.prefebLovePlus = GameFixture.Prefab("LovePlus");
		for (int i = 1; i <= 5; i++) GameFixture.Child<UITexture>(sign.prefebLovePlus, "LoveHeart" + i);
		GameFixture.Child<TweenAlpha>(sign.prefebLovePlus, "LoveHeart5").duration = 0.5f;

		sign.AddSign("dot");
		// A sign sits 20 units left of its holder.
		Assert.Equal(new Vector3(-20f, 0f, 0f), holder.transform.Find("Dot(Clone)").localPosition);
		sign.AddSign("sleeping");
		// A new sign replaces the previous one, so only one is shown at a time.
		Assert.Null(holder.transform.Find("Dot(Clone)"));
		Assert.NotNull(holder.transform.Find("Sleep(Clone)"));

		sign.ClearSigns();
		Assert.Equal(0, holder.transform.childCount);

		// the love effect takes the sign's place until its last heart has faded
		sign.AddSign("dot");
		sign.AddSign("love");
		Transform love = holder.transform.Find("LovePlus(Clone)");
		Assert.Equal("UI_Love_Effect", love.Find("LoveHeart3").GetComponent<UITexture>().mainTexture.name);
		Assert.Null(holder.transform.Find("Dot(Clone)"));
		// 0.3 s in, still short of the last heart's 0.5 s fade.
		Frames(3);
		// Unity's == reports a destroyed object as null while the C# reference is still set, so
		// these checks use == and != rather than Assert.Null and NotNull.
		Assert.True(love != null);
		// 0.8 s in total, past the fade, so the effect has been destroyed.
		Frames(5);
		Assert.True(love == null);
		Assert.Equal(0, holder.transform.childCount);
	}

	[Fact]
	public void RoleMessagePlaysTheAnimationOfItsPartAndRemovesTheMessage()
	{
		GameFixture.Reset();
		GameObject msg = Node(null, "RoleMsg");
		GameObject text = Node(msg, "TextureMsg", typeof(Animation));
		GameObject bg2 = Node(msg, "TextureBg2", typeof(Animation));
		RoleMsgEvent ev = Node(msg, "Event").AddComponent<RoleMsgEvent>();

		ev.setAnim("HappyMsg_R0002");
		Assert.Same(text.GetComponent<Animation>(), ev.Anim);
		ev.setAnim("GreatBg2_R0003"); // its message and its second background
		Assert.Same(bg2.GetComponent<Animation>(), ev.Anim);
		ev.setAnim("GreatBg3_R0002"); // a part this message lacks: nothing changes
		Assert.Same(bg2.GetComponent<Animation>(), ev.Anim);

		ev.SendMessage("removeObj"); // the animation's last event
		// Unity applies Destroy at the end of the frame, so one step must pass before the check.
		Frames(1);
		Assert.True(msg == null);
	}

	[Fact]
	public void ClickParticlesAreOnePerSceneAndAppearWhereClicked()
	{
		GameFixture.Reset();
		UiClickParticle.uiClickParticle = null;
		GameObject first = Node(null, "ClickParticle", typeof(UiClickParticle));
		GameObject second = Node(null, "ClickParticle", typeof(UiClickParticle));
		// The second UiClickParticle finds the slot already taken and destroys its own object; one
		// frame lets that Destroy land.
		Frames(1);
		Assert.Same(first.GetComponent<UiClickParticle>(), UiClickParticle.uiClickParticle);
		Assert.True(second == null);

		GameObject spark = GameFixture.Prefab("Spark");
		UiClickParticle.uiClickParticle.PlayClickParticle(spark, 120f, -40f);
		Assert.Equal(new Vector3(120f, -40f, 0f), first.transform.Find("Spark(Clone)").localPosition);

		// a level change leaves the place to the next scene's particles
		Global.EnjoyLoadLevel("Battle");
		Assert.True(UiClickParticle.uiClickParticle == null);
		Assert.Equal(new[] { "Battle" }, GameFixture.levels);
	}

	// ---- Live2D touch (the massage game)

	// the big Live2D stage of the talk scenes (level TalkLive2D, kept across levels)
	internal static void BuildTalkLive2D()
	{
		GameObject stage = Node(null, "TalkLive2D");
		// Live2D_Canvas is the child that ReleaseRoles keeps (checked in the RoleBig test).
		Node(stage, "Live2D_Canvas", typeof(LAppModelProxy));
		stage.AddComponent<RoleBig>();
	}

	// the Live2D scene: the game's screen, its talk frame, and the story runner it hands back to
	internal static void BuildLive2D()
	{
		Node(null, "Main Camera", typeof(Camera)).tag = "MainCamera";
		GameObject ui = UiRoot(true);
		GameObject talk = Node(ui, "UiTalk");
		Node(talk, "BtnContinue", typeof(UIButton));
		talk.AddComponent<UiTalk>();
		Node(Node(ui, "TouchTalkFrame"), "LabelTalk", typeof(UILabel));
		ui.transform.Find("TouchTalkFrame").gameObject.AddComponent<TouchTalkFrame>();

		GameObject screen = Node(ui, "UiTouchLive2d");
		Node(screen, "PanelMessage", typeof(UIPanel));
		Node(screen, "BtnBack", typeof(UIButton));
		Node(Node(screen, "LabelBeats", typeof(UILabel)), "LabelBeatsNum", typeof(UILabel));
		Node(Node(screen, "TextureClock", typeof(UITexture)), "ProgressBar", typeof(UIPanel));
		Node(screen, "MistNormal", typeof(UITexture));
		UiTouchLive2d game = screen.AddComponent<UiTouchLive2d>();
		game.prefebTeach = GameFixture.Prefab("TouchTeach");
		game.prefebTeach.AddComponent<UITexture>();
		game.prefebTeach.AddComponent<TouchTeach>();
		GameFixture.Child<UIButton>(game.prefebTeach, "BtnStart");
		game.prefebTouchForces = GameFixture.Prefab("TouchForces");
		game.prefebTouchForces.AddComponent<TouchForce>();
		game.prefabHeart = GameFixture.Prefab("Heart");
		game.arryBeats = new[] { GameFixture.Prefab("Beat1"), GameFixture.Prefab("Beat2") };
		game.prefabGameOver = GameFixture.Prefab("GameOver");
		// The times-up tween lasts 0.5 s, and the score is saved after it (see the time's-up
		// test).
		GameFixture.Child<TweenScale>(game.prefabGameOver, "TimesUp").duration = 0.5f;
		GameFixture.Child<UIButton>(game.prefabGameOver, "BtnContunue");
	}

	static void Click(string path)
	{
		UICamera.Click(GameObject.Find(path));
	}

	// from the café to the massage of Role01, up to the story's last command: how to play
	static void GoToMassage()
	{
		EnterCafe();
		Storage.AddStorage("ART", "MassageTicket", 2);
		UiTouchLive2d.touchRoleId = "Role01";
		Host.levelBuilder = name =>
		{
			GameFixture.levels.Add(name);
			if (name == "Room") BuildRoom();
			if (name == "Live2D") BuildLive2D();
			if (name == "TalkLive2D") BuildTalkLive2D();
		};
		UiRoom.ReadyTouchMode(); // the massage rank's "go" button, after its loading curtain
		// UiTouchLive2d.Start plays dao/Invite/MassageRole01.xml: she shows, then how to play
		for (int i = 0; i < 20 && GameObject.Find("TouchTeach(Clone)") == null; i++) Frames(1);
	}

	[Fact]
	public void MassageFromTheCafeUsesATicketPlaysAndGivesUpBackToTheCafe()
	{
		GoToMassage();
		Assert.Equal("Live2D", Application.loadedLevelName);
		Assert.NotNull(RoleBig.roleBig); // the Live2D stage, kept since the homecoming's talk

		// the story's last command shows how to play; its button starts the game
		Assert.Equal("Teach_Role01", GameObject.Find("TouchTeach(Clone)").GetComponent<UITexture>().mainTexture.name);
		// Takes back the two tickets added in GoToMassage, so starting the game pays the ticket's
		// gem price.
		Storage.AddStorage("ART", "MassageTicket", -2); // no ticket left: the store's ticket is paid in gems
		int gems = Player.myPlayer.enjoyCoin;
		Click("BtnStart");
		Assert.Equal(gems - BaseStoreItem.getItemByTypeTypeId("ART", "MassageTicket", 1).price, Player.myPlayer.enjoyCoin);
		LAppModel model = GameObject.Find("LiveRole_Role01").GetComponent<LAppModelProxy>().GetModel();
		Assert.Equal("Normal", model.expression);
		Assert.Equal(1.2f, model.faceSize, 3); // phase 1's size
		Assert.Equal(BaseGameTouchRole.GetRoleSetting("Role01").arryTalks[0], GameObject.Find("LabelTalk").GetComponent<UILabel>().text);
		Frames(1);
		Assert.True(GameObject.Find("TouchTeach(Clone)") == null);

		// a pinch: two fingers put down, drawn together for a second (force 6), then lifted: 1 + 0.2 * 6 * 6 flowers
		for (int i = 0; i <= 10; i++)
		{
			Host.SetTouches(new Vector2(300f, 300f + 10 * i), new Vector2(300f, 700f - 10 * i));
			Frames(1);
		}
		Host.SetTouches();
		Frames(2);
		// Worked: 1 + 0.2 × 6 × 6 = 8.2, counted as 8.
		Assert.Equal(8, UiTouchLive2d.getTouchScore());

		// back: the game pauses behind a question; "cancel" plays on, "OK" gives up
		Click("BtnBack");
		Assert.Equal("[5F4725]" + AllTag.TouchBackContent + "[-]", PopText("Texture_IconType"));
		Click("PopMsg(Clone)/BtnShort2");
		// Cancel leaves the score untouched at 8.
		Assert.Equal(8, UiTouchLive2d.getTouchScore());
		Click("BtnBack");
		Click("PopMsg(Clone)/BtnShort1");
		// -1 marks a game that was given up (see the touch score test).
		Assert.Equal(-1, UiTouchLive2d.getTouchScore());
		Frames(20); // after the black curtain
		Assert.Equal("Room", Application.loadedLevelName);
		Assert.Equal(UiRoom.FromWhere.InTheRoom, UiRoom.fromWhere);
	}

	[Fact]
	public void MassageEndsWhenTimeIsUpAndSavesTheScoreKeepingTheBest()
	{
		GoToMassage();
		RankMassage.setMyScore(100);
		RankMassage.setBestScore(10);
		BaseBillboardReward.SetMyScore(150);
		// 0 ends the game on its first frame. Finally resets it to 60 for the other tests.
		BaseGameTouch.gameSeconds = 0; // a game that is over as soon as it starts
		UiTown.willOpenUi = null;
		try
		{
			UICamera.Click(GameObject.Find("BtnStart"));
			UiTouchLive2d.AddTouchScore(12); // the flowers of the pinches
			Frames(1);
			GameObject over = GameObject.Find("GameOver(Clone)");
			Assert.NotNull(over);
			Assert.False(LAppModel.isTouchMode);
			Assert.Null(UiTown.willOpenUi);

			Frames(6); // "time's up" shown, then the score is saved
			// Worked: 100 + 12 = 112. The best becomes 12 because 12 beats the stored 10, and the
			// billboard gets 150 + 12 = 162.
			Assert.Equal(112, RankMassage.getMyScore());
			Assert.Equal(12, RankMassage.getBestScore());
			Assert.Equal(12, UiTown.showNewScore);
			Assert.Equal(162, BaseBillboardReward.GetMyScore()); // the billboard counts the massage's score too
			Assert.Equal("Billboard", UiTown.willOpenUi);
			UICamera.Click(GameObject.Find("BtnContunue"));
			Assert.False(over.activeSelf);
		}
		finally
		{
			BaseGameTouch.gameSeconds = 60;
			UiTown.willOpenUi = null;
		}
	}

	[Fact]
	public void TouchScoreAddsUpAndAGivenUpGameReadsMinusOne()
	{
		GameFixture.Reset();
		UiTouchLive2d.clearTouchScore();
		// A cleared score reads -1, yet the next add counts from 0, giving 5 rather than 4.
		Assert.Equal(-1, UiTouchLive2d.getTouchScore());
		// the next flowers count from zero again
		UiTouchLive2d.AddTouchScore(5);
		Assert.Equal(5, UiTouchLive2d.getTouchScore());
		UiTouchLive2d.AddTouchScore(25);
		Assert.Equal(30, UiTouchLive2d.getTouchScore());
	}

	[Fact]
	public void RoleBigShowsOneRoleAtATimeWhereAndHowTheStorySays()
	{
		GameFixture.Reset();
		RoleBig.roleBig = null;
		BuildTalkLive2D();
		RoleBig big = RoleBig.roleBig;
		Assert.False(big.IsAnyoneOnStage());
		big.CreateRole(new Hashtable { { "role", "Role01" }, { "model", "Role01/model.json" } });
		big.CreateRole(new Hashtable { { "role", "Role02" }, { "model", "Role02/model.json" } });

		// Worked: size "150" gives scale 1.5 and x "50" gives 0.5. It returns false because Role02
		// was not on stage before.
		bool was = big.ShowRole(new Hashtable { { "role", "Role02" }, { "size", "150" }, { "x", "50" }, { "expression", "Smile" }, { "motion", "wave" } }, true);
		Assert.False(was);
		Assert.True(big.IsOnStage("Role02"));
		Assert.False(big.IsOnStage("Role01"));
		Transform canvas = big.transform.Find("LiveRole_Role02");
		LAppModel model = canvas.GetComponent<LAppModelProxy>().GetModel();
		Assert.Equal("live2d/Role02/model.json", model.modelPath);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), canvas.localScale);
		Assert.Equal(0.5f, canvas.localPosition.x, 3);
		Assert.Equal("Smile", model.expression);
		Assert.Equal("wave", model.motion);

		// shown again without a motion: idles; another role takes the stage
		Assert.True(big.ShowRole(new Hashtable { { "role", "Role02" } }, true));
		Assert.True(model.isIdleMotion);
		big.ShowRole(new Hashtable { { "role", "Role01" } }, true);
		Assert.True(big.IsOnStage("Role01"));
		// The model path gets "live2d/" put in front of it.
		Assert.Equal("live2d/Role01/model.json", big.transform.Find("LiveRole_Role01").GetComponent<LAppModelProxy>().path);

		big.HideRoles();
		Assert.False(big.IsAnyoneOnStage());
		big.ReleaseRoles();
		Assert.NotNull(big.transform.Find("Live2D_Canvas"));

		// a second stage (another level's) does not replace the first
		BuildTalkLive2D();
		Assert.Same(big, RoleBig.roleBig);
	}

	[Fact]
	public void BeatsFadeInBecomeTouchableThenShrinkAwayAndCollectedOnesFade()
	{
		GameFixture.Reset();
		GameObject beat = Node(null, "Beat2", typeof(BoxCollider), typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale), typeof(Spin), typeof(BeatSpin));
		beat.GetComponent<TweenAlpha>().duration = 0.5f;
		GameObject odd = Node(null, "Beat3", typeof(BoxCollider), typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale), typeof(Spin), typeof(BeatSpin));
		BoxCollider box = beat.GetComponent<BoxCollider>();

		// Beat2 waits 0.3 + 0.1 × 2 = 0.5 s, then fades in over its 0.5 s tween. So its collider
		// is still off at 0.5 s and on by 1.3 s.
		Frames(5); // waits 0.3 s + 0.1 s a number, then fades in
		Assert.False(box.enabled);
		Frames(8);
		Assert.True(box.enabled);
		Assert.Equal(-0.3f, beat.GetComponent<Spin>().rotationsPerSecond.z, 3); // even beats turn the other way
		Assert.Equal(0.1f, odd.GetComponent<Spin>().rotationsPerSecond.z, 3);

		// 10 s more makes 11.3 s in all, and the beat is still there. The next 4 s outlast the 3 s
		// shrink, so both beats are gone.
		Frames(100); // kept for BeatSpin.keepTime seconds, then shrinks for 3 s
		Assert.True(beat != null);
		Frames(40);
		Assert.True(beat == null);
		Assert.True(odd == null);

		GameObject collected = Node(null, "Collect", typeof(UISprite), typeof(TweenAlpha), typeof(BeatCollect));
		collected.GetComponent<TweenAlpha>().duration = 0.3f;
		// 0.5 s covers the collected beat's 0.3 s fade.
		Frames(5);
		Assert.True(collected == null);
	}
}
