// Story talk: UiTalk plays a story script (dao/Town/TownRole01.xml) through its TalkFrame and
// TalkSelection prefabs; Switch and Selection choose the label the story goes on with; TalkLogs keeps what was
// said. A room event (dao/Role01/Story/Role01_E001.xml) plays in the Talk scene (TalkScene, TalkBackground,
// TalkPlaceName, TalkLight) and goes back to the room; a story hands out gifts (dao/Invite/InviteRole01.xml);
// BubbleTalk shows a line over a role; UiGotoStory jumps to a story.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own talk objects, and several change static state (Global talk flags,
/// BaseEvent, Host.levelBuilder, PlayerPrefs); the builders clear the talk flags and the playing
/// event id, and the tests that change other statics reset them, some in finally blocks.
/// </summary>
public class TalkTests
{
	/// <summary>
	/// Makes count calls to Host.Step of 0.1 each, so Frames(30) is thirty steps, 3.0 in all; the
	/// skip test shows that six steps are not enough to type out the first line.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	/// <summary>
	/// With a null parent the object stays at the scene root, which is how the camera, RoleBig, the
	/// prefab holder and the UiTalk root are made.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	// the Talk scene's objects UiTalk looks up, and its TalkFrame and TalkSelection prefabs
	static UiTalk BuildTalkScene()
	{
		// Clearing the member is why the first and skip tests see the bare "名" in the greeting,
		// while tests that set a member with firstname 小明 see that name instead.
		Host.Reset();
		Member.myMember = null;
		Player.myPlayer = new Player();
		return BuildTalkObjects();
	}

	/// <summary>
	/// Kept apart from BuildTalkScene so the gift test can keep the player, member and storage set
	/// up by GameFixture.StartOffline; only the talk flags and the playing event id are reset here.
	/// </summary>
	static UiTalk BuildTalkObjects()
	{
		Global.isTalkAuto = false;
		Global.isTalkTurbo = false;
		BaseEvent.PlayingEventId = null;
		// Scene-level objects made at the root: the main camera and RoleBig with its Live2D canvas
		// child carrying LAppModelProxy.
		Child(null, "Main Camera");
		GameObject roleBig = Child(null, "RoleBig");
		Child(roleBig, "Live2D_Canvas").AddComponent<LAppModelProxy>();
		roleBig.AddComponent<RoleBig>();

		// prefabs are assets, not in the scene: kept under an inactive holder
		GameObject prefabs = Child(null, "Prefabs");
		prefabs.SetActive(false);
		GameObject frame = Child(prefabs, "PrefabTalkFrame");
		frame.AddComponent<UIPanel>();
		Child(frame, "LabelName").AddComponent<UILabel>();
		Child(frame, "LabelTalk").AddComponent<UILabel>();
		Child(frame, "FrameContinue").AddComponent<UITexture>();
		// The log window is a separate prefab under the same holder; it is wired to the frame at
		// the end of this block, and pressing the frame's BtnLogs puts a TalkLogs under the talk.
		GameObject logs = Child(prefabs, "PrefabLogs");
		Child(logs, "BtnClose").AddComponent<UIButton>();
		GameObject scroll = Child(logs, "Scroll View");
		scroll.AddComponent<UIScrollView>();
		scroll.AddComponent<SpringPanel>();
		Child(scroll, "LabelTalk").AddComponent<UILabel>();
		Child(scroll, "DragBox").AddComponent<BoxCollider>();
		logs.AddComponent<TalkLogs>();
		Child(frame, "BtnLogs").AddComponent<UIButton>();
		GameObject skip = Child(frame, "BtnSkip");
		skip.AddComponent<UIButton>();
		Child(skip, "LabelSkip").AddComponent<UILabel>();
		// The three frame backs and the role head, each a UITexture child of the frame.
		foreach (string name in new[] { "FrameBack1", "FrameBack2", "FrameBack3", "RoleHead" })
			Child(frame, name).AddComponent<UITexture>();
		// TalkFrame is added only after every child above exists, and receives the log prefab
		// through prefabLogs.
		frame.AddComponent<TalkFrame>().prefabLogs = logs;

		// Each choice is one copy of this prefab: TalkNormal is the tappable part, with a button
		// and a collider; the first test checks that the button stays enabled on the choice not
		// taken.
		GameObject selection = Child(prefabs, "PrefabSelection");
		GameObject normal = Child(selection, "TalkNormal");
		normal.AddComponent<UIButton>();
		normal.AddComponent<UITexture>();
		normal.AddComponent<BoxCollider>();
		Child(selection, "TalkSelect").AddComponent<UITexture>();
		Child(selection, "LabelSelection").AddComponent<UILabel>();
		selection.AddComponent<TalkSelection>();

		// Continue() later finds BtnContinue by name under this root, so the name must match.
		GameObject root = Child(null, "UiTalk");
		Child(root, "BtnContinue").AddComponent<UIButton>();
		UiTalk talk = root.AddComponent<UiTalk>();
		talk.prefabTalkFrame = frame;
		talk.prefabSelection = selection;
		return talk;
	}

	/// <summary>
	/// Only valid while a TalkFrame is shown; once a story ends the frame is gone, as the first
	/// test asserts.
	/// </summary>
	static string Said(UiTalk talk)
	{
		return talk.GetComponentInChildren<TalkFrame>().gameObject.GetComponent<UILabel>("LabelTalk").text;
	}

	static GameObject Continue(UiTalk talk)
	{
		return talk.gameObject.GetComponent<UIButton>("BtnContinue").gameObject;
	}

	/// <summary>
	/// Passing true also counts inactive choices, so an empty list means no TalkSelection exists at
	/// all, hidden or shown.
	/// </summary>
	static List<TalkSelection> Selections(UiTalk talk)
	{
		return new List<TalkSelection>(talk.GetComponentsInChildren<TalkSelection>(true));
	}

	[Fact]
	public void StoryTalksOffersAChoiceAndGoesOnWithTheChosenBranchToItsEnd()
	{
		UiTalk talk = BuildTalkScene();
		Player.myPlayer.gameCoin = 50;
		bool ended = false;
		// Plays dao/Town/TownRole01.xml; the callback only sets ended, which stays false until
		// Continue is pressed after the last line.
		UiTalk.CallStory(false, "Town/TownRole01", () => ended = true, "Town", "TownRole01");
		Frames(30);
		Assert.Equal("歡迎光臨，名！", Said(talk));
		Assert.True(Continue(talk).activeSelf);

		UICamera.Click(Continue(talk));
		Frames(2);
		List<TalkSelection> choices = Selections(talk);
		Assert.Equal(2, choices.Count);
		Assert.Equal("來一盤餅乾", choices[0].gameObject.GetComponent<UILabel>("LabelSelection").text);

		// 50 coins: the Switch after the first choice goes to LabelPoor; the other choice's collider is off, a tap misses it
		UICamera.Click(choices[0].gameObject.GetComponent<UIButton>("TalkNormal").gameObject);
		// The second tap lands after the first choice was taken, so it must not count as a choice.
		UIButton other = choices[1].gameObject.GetComponent<UIButton>("TalkNormal");
		UICamera.Click(other.gameObject);
		Assert.True(other.enabled); // not chosen: a chosen one turns its button off
		Frames(30);
		// Once a choice is made, every TalkSelection is removed.
		Assert.Empty(Selections(talk));
		Assert.Equal("錢不夠呢。", Said(talk));
		Assert.False(ended);

		UICamera.Click(Continue(talk));
		Frames(2);
		Assert.True(ended);
		Assert.Null(talk.GetComponentInChildren<TalkFrame>());
		// Ending the story also clears the static log text.
		Assert.Equal(string.Empty, TalkLogs.szTalkLogs);
	}

	[Fact]
	public void SwitchRangeBoundsAreInclusiveAndTheLogWindowKeepsWhatWasSaid()
	{
		UiTalk talk = BuildTalkScene();
		Member.myMember = new Member();
		Member.myMember.firstname = "小明";
		UiTalk.CallStory(false, "Town/TownRole01", null, "Town", "TownRole01");
		Frames(30);
		Assert.Equal("歡迎光臨，小明！", Said(talk));

		// 99 coins leads to the poor line and 100 to the cookie line, so the Switch under
		// LabelCookie treats 100 as an inclusive bound.
		Player.myPlayer.gameCoin = 99;
		// GotoLabel jumps straight to a label without a choice; ten frames are enough to show
		// these short lines.
		talk.GotoLabel("LabelCookie");
		Frames(10);
		Assert.Equal("錢不夠呢。", Said(talk));

		Player.myPlayer.gameCoin = 100;
		talk.GotoLabel("LabelCookie");
		Frames(10);
		Assert.Equal("請慢用！", Said(talk));

		// the log window (the frame's BtnLogs) shows all that was said; its close button takes it away
		UICamera.Click(talk.gameObject.getChildGameObject("BtnLogs"));
		Frames(1);
		TalkLogs logs = talk.GetComponentInChildren<TalkLogs>();
		// Each logged line is the speaker in NGUI colour tags, a newline, the text, then a blank
		// line, in the order the lines were said, jumps included.
		Assert.Equal("[4b4bff]【Role01】[-]\n歡迎光臨，小明！\n\n[4b4bff]【Role01】[-]\n錢不夠呢。\n\n[4b4bff]【Role01】[-]\n請慢用！\n\n",
			logs.gameObject.GetComponent<UILabel>("LabelTalk").text);
		UICamera.Click(logs.gameObject.getChildGameObject("BtnClose"));
		Frames(1);
		// The close button removes the log window from under the talk.
		Assert.Null(talk.GetComponentInChildren<TalkLogs>());
	}

	// UiTalk's TalkFrame prefab
	internal static GameObject FramePrefab()
	{
		// A smaller frame than BuildTalkObjects' one: name and talk labels, continue mark, three
		// backs and the head, with no log or skip buttons.
		GameObject frame = GameFixture.Prefab("TalkFrame");
		GameFixture.Child<UIPanel>(frame, "Panel");
		frame.AddComponent<UIPanel>();
		foreach (string name in new[] { "LabelName", "LabelTalk" }) GameFixture.Child<UILabel>(frame, name);
		foreach (string name in new[] { "FrameContinue", "FrameBack1", "FrameBack2", "FrameBack3", "RoleHead" })
			GameFixture.Child<UITexture>(frame, name);
		frame.AddComponent<TalkFrame>();
		return frame;
	}

	// the Talk level as the engine loads it: the camera, UiTalk with all its prefabs, TalkScene and UiLoading
	internal static void BuildTalkLevel()
	{
		Child(null, "Main Camera");
		if (RoleBig.roleBig == null)
		{
			GameObject roleBig = Child(null, "RoleBig");
			Child(roleBig, "Live2D_Canvas").AddComponent<LAppModelProxy>();
			roleBig.AddComponent<RoleBig>();
		}
		GameObject background = GameFixture.Prefab("TalkBackground");
		GameFixture.Child<SpriteRenderer>(background, "Background1/BackgroundAdd1");
		GameFixture.Child<SpriteRenderer>(background, "Background1");
		GameFixture.Child<SpriteRenderer>(background, "Background2/BackgroundAdd2");
		GameFixture.Child<SpriteRenderer>(background, "Background2");
		background.AddComponent<TalkBackground>();
		// The fade at the end of the event is built from shutter copies under TalkLight; the
		// room-event test counts them.
		GameObject light = GameFixture.Prefab("TalkLight");
		foreach (string name in new[] { "Background", "TextureContinue" }) GameFixture.Child<UITexture>(light, name);
		GameFixture.Child<UILabel>(light, "LabelCaption");
		TalkLight lighting = light.AddComponent<TalkLight>();
		lighting.PrefebTweenCaption = GameFixture.Prefab("TweenCaption");
		lighting.ShutterBar = GameFixture.Prefab("ShutterBar");
		lighting.ShutterBar.AddComponent<UITexture>();
		GameObject place = GameFixture.Prefab("TalkPlaceName");
		GameFixture.Child<UILabel>(place, "LabelPlaceName");
		place.AddComponent<UIPanel>();
		place.AddComponent<TalkPlaceName>();

		GameObject root = Child(null, "UiTalk");
		Child(root, "BtnContinue").AddComponent<UIButton>();
		PlayerInfoTests.AddLoading(root);
		UiTalk talk = root.AddComponent<UiTalk>();
		talk.prefabTalkFrame = FramePrefab();
		talk.prefabBackground = background;
		talk.prefabLight = light;
		talk.prefabPlaceName = place;
		root.AddComponent<TalkScene>();
	}

	[Fact]
	public void RoomEventStoryPlaysInTheTalkSceneAndGoesBackToTheRoom()
	{
		GameFixture.StartOffline();
		// Records every level name loaded and builds the Talk objects only for "Talk"; the finally
		// block puts back the record-only builder so later tests do not build a Talk level.
		Host.levelBuilder = name => { GameFixture.levels.Add(name); if (name == "Talk") BuildTalkLevel(); };
		try
		{
			PlayerInfoTests.AddLoading(Child(null, "Room UI"));
			UiTalk.CallStory(true, "Role01/Story/Role01_E001", null, "Role01", "Role01_E001");
			// Waits at most thirty steps for the Talk level to be loaded.
			for (int i = 0; i < 30 && !GameFixture.levels.Contains("Talk"); i++) Host.Step(0.1f);
			Assert.Contains("Talk", GameFixture.levels);

			Frames(25);
			UiTalk talk = UiTalk.uiTalk;
			Assert.True(GameObject.Find("TalkBackground(Clone)").getChildGameObject("Background1").activeSelf);
			UILabel place = talk.gameObject.GetComponent<UILabel>("LabelPlaceName");
			Assert.Equal("甜點屋", place.text);
			Frames(30);
			// Unity's == reports a destroyed object as null while the C# reference is still set,
			// so this checks the place-name label was destroyed; Assert.Null would not see that.
			Assert.True(place == null);
			Assert.Equal("[FFFFFF]開幕的第一天早上……[-]", talk.gameObject.GetComponent<UILabel>("LabelCaption").text);

			UICamera.Click(Continue(talk));
			Frames(30);
			Assert.Equal("早安，小明！今天也一起加油吧。", Said(talk));
			Assert.Equal("艾咪", talk.GetComponentInChildren<TalkFrame>().gameObject.GetComponent<UILabel>("LabelName").text);
			Assert.DoesNotContain("Room", GameFixture.levels);

			// the screen fades to black before the way back
			UICamera.Click(Continue(talk));
			Frames(2);
			TalkLight light = talk.GetComponentInChildren<TalkLight>();
			int shutters = 0;
			for (int i = 0; i < light.transform.childCount; i++) if (light.transform.GetChild(i).name == "shutter") shutters++;
			// One shutter per 50 units of screen width plus two, with integer division: a width of
			// 1280 gives 1280 / 50 + 2 = 27.
			Assert.Equal(ScreenScale.screenWidth / 50 + 2, shutters);
			Assert.DoesNotContain("Room", GameFixture.levels);
			for (int i = 0; i < 30 && !GameFixture.levels.Contains("Room"); i++) Host.Step(0.1f);
			// The room is loaded only after the fade, and after the Talk level in the recorded
			// order.
			Assert.True(GameFixture.levels.IndexOf("Room") > GameFixture.levels.IndexOf("Talk"));
		}
		finally
		{
			Host.levelBuilder = name => GameFixture.levels.Add(name);
		}
	}

	// a role's line in a bubble over its SD in the room: it shows, then closes itself and goes on
	[Fact]
	public void BubbleTalkShowsOverTheRoleThenClosesAndGoesOn()
	{
		UiTalk talk = BuildTalkScene();
		Member.myMember = new Member();
		Member.myMember.firstname = "小明";
		GameObject front = Child(null, "03_RoomFront");
		// The bubble is placed from this SD's position: the SD at (1.5, -2) gives the bubble (150,
		// -120) under 03_RoomFront.
		Child(front, "Role01SD").transform.localPosition = new Vector3(1.5f, -2f, 0);
		GameObject bubble = GameFixture.Prefab("BubbleTalk");
		foreach (string name in new[] { "LeftUp", "RightUp", "MiddleUp", "LeftDown", "RightDown", "MiddleDown", "MiddleLeft", "MiddleRight", "Middle" })
			GameFixture.Child<UISprite>(bubble, name);
		GameFixture.Child<UILabel>(bubble, "Middle/LabelTalk");
		GameFixture.Child<UITexture>(bubble, "TextureContinue");
		bubble.AddComponent<BubbleTalk>();
		talk.prefabBubbleTalk = bubble;

		bool done = false;
		// #name# is replaced by the member's first name, and the text is wrapped in the grey
		// colour tag shown below.
		talk.OpenBubbleTalk("Role01SD", "你好，#name#！", () => done = true);
		BubbleTalk shown = front.GetComponentInChildren<BubbleTalk>();
		Assert.Equal("[777777]你好，小明！[-]", shown.gameObject.GetComponent<UILabel>("LabelTalk").text);
		Assert.Equal(new Vector3(150, -120, 0), shown.transform.localPosition);
		// After 10 frames the bubble is still up; by 30 in all it has hidden itself and called the
		// callback.
		Frames(10);
		Assert.True(shown.gameObject.activeSelf);
		Assert.False(done);
		Frames(20);
		Assert.False(shown.gameObject.activeSelf);
		Assert.True(done);
	}

	// an event left in the middle (BaseEvent.PlayingEventId from the server) goes on with the choice made before,
	// and its end is reported
	[Fact]
	public void InterruptedEventGoesOnWithTheChoiceMadeBefore()
	{
		UiTalk talk = BuildTalkScene();
		// A stored event id matching the story plus a stored selection makes the story skip the
		// choice and go on with that branch.
		Global.isLocal = true;
		BaseEvent.PlayingEventId = "TownRole01";
		BaseEvent.PlayingEventSelection = 1;
		bool ended = false;
		UiTalk.CallStory(false, "Town/TownRole01", () => ended = true, "Town", "TownRole01");
		Frames(30);
		UICamera.Click(Continue(talk));
		Frames(2);
		Assert.Empty(Selections(talk));
		Frames(30);
		Assert.Equal("再見！", Said(talk));

		UICamera.Click(Continue(talk));
		Frames(2);
		Assert.True(ended);
		Assert.Null(BaseEvent.PlayingEventId);
		// Finishing the event clears the stored id and sets the selection back to -1.
		Assert.Equal(-1, BaseEvent.PlayingEventSelection);
	}

	// the skip button: the line shows whole at once and the talk goes on by itself until a choice
	[Fact]
	public void SkipShowsTheWholeLineAndGoesOnByItselfUpToAChoice()
	{
		UiTalk talk = BuildTalkScene();
		UiTalk.CallStory(false, "Town/TownRole01", null, "Town", "TownRole01");
		// Six frames type only part of the first line.
		Frames(6);
		Assert.NotEqual("歡迎光臨，名！", Said(talk));

		// Skip completes the line at once, turns on both auto and turbo, and colours its label
		// yellow; within five more frames the talk reaches the choice by itself.
		UICamera.Click(talk.gameObject.getChildGameObject("BtnSkip"));
		try
		{
			Assert.Equal("歡迎光臨，名！", Said(talk));
			Assert.True(Global.isTalkAuto && Global.isTalkTurbo);
			Assert.Equal(Color.yellow, talk.gameObject.GetComponent<UILabel>("LabelSkip").color);
			Assert.Empty(Selections(talk));
			Frames(5);
			Assert.Equal(2, Selections(talk).Count);
		}
		finally
		{
			Global.isTalkAuto = Global.isTalkTurbo = false;	// the player's choice, kept for the session
		}
	}

	// the story jump panel (UiGotoStory): the story typed in plays in place, then the room is loaded; the name is kept
	[Fact]
	public void GotoStoryPanelPlaysTheTypedStoryThenLoadsTheRoom()
	{
		UiTalk talk = BuildTalkScene();
		// Clears the recorded levels, so the room loaded at the end is the first entry.
		GameFixture.levels.Clear();
		Host.levelBuilder = name => GameFixture.levels.Add(name);
		GameObject panel = GameFixture.Prefab("GotoStory");
		foreach (string name in new[] { "BtnExcute", "BtnChat", "BtnFullPath", "BtnClose" }) GameFixture.Child<UIButton>(panel, name);
		GameFixture.Child<UILabel>(panel, "LabelStory");
		// LabelStory carries both a UILabel, whose text the test sets, and a UIInput.
		GameFixture.Child<UIInput>(panel, "LabelStory");
		GameFixture.Child<UILabel>(panel, "LabelDebug");
		Child(null, "UiGotoStory").AddComponent<UiGotoStory>().prefebGotoStory = panel;
		Frames(1);

		UiGotoStory.PopGui();
		UiGotoStory.uiGotoStory.GetComponent<UILabel>("LabelStory").text = "Town/TownRole01";
		UICamera.Click(UiGotoStory.uiGotoStory.getChildGameObject("BtnChat"));
		// BtnChat closes the panel before the story plays.
		Assert.Null(UiGotoStory.uiGotoStory.getChildGameObject("LabelStory"));
		Frames(30);
		Assert.Equal("歡迎光臨，名！", Said(talk));
		// The typed story path is kept in PlayerPrefs under the key LabelStory.
		Assert.Equal("Town/TownRole01", PlayerPrefs.GetString("LabelStory"));

		talk.GotoLabel("LabelBye");
		Frames(10);
		UICamera.Click(Continue(talk));
		Frames(1);
		// Continuing after LabelBye's line loads the Room level.
		Assert.Equal("Room", GameFixture.levels[0]);
	}

	// a story's gifts: an item handed over with a message (up to the storage's cap), an achievement counted
	[Fact]
	public void StoryGiftsAreStoredUpToTheCapAndCountForAchievements()
	{
		GameFixture.StartOffline();
		UiTalk talk = BuildTalkObjects();
		UiPopMsg pop = new GameObject("UiPopMsg").AddComponent<UiPopMsg>();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		// One below the material cap; after the gift the count is exactly the cap, so the stored
		// amount stops there.
		Storage.SetStorage("MAT", "M002", BaseParameters.GetMaxStorageMaterial() - 1);
		UiTalk.CallStory(false, "Invite/InviteRole01", null, "Town", "InviteRole01");
		Frames(30);
		UICamera.Click(Continue(talk));
		Frames(1);
		Assert.Equal(BaseParameters.GetMaxStorageMaterial(), Storage.GetStorageCount("MAT", "M002"));
		Assert.Equal(AllTag.SerialNumSuccessSubject, pop.gameObject.GetComponent<UILabel>("LabelSubject").text);
		// The achievement is counted only after the gift message is closed with BtnLong: 0 before,
		// 1 after.
		Assert.Equal(0, BaseAchieve.getBaseAchieveById("Ach1041").progress);

		UICamera.Click(pop.gameObject.getChildGameObject("Background/BtnLong"));
		Frames(20);
		Assert.Equal(1, BaseAchieve.getBaseAchieveById("Ach1041").progress);
		Assert.Equal("下次見！", Said(talk));
	}
}
