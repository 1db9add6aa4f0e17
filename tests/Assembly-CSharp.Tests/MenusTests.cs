// Menus (UiMenu, UiQuickLaunch, UiMainMenu, Ui_Mouse_Detect, TagPage*) and pop-up messages (UiPopMsg,
// TipMsg), through the screens' own handlers on the few GameObjects they look up.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Exercises the menu and pop-up screens by building, for each fact, only the named children a
/// screen looks up, attaching the screen's component after them, stepping the host a few frames,
/// and then clicking through UICamera or calling the screen's methods. The facts check labels,
/// active flags, colors and positions. Helpers build the pop-up screen, the top bar, the bottom
/// menu, the quick-launch column and a stock logged-in player. Much of the touched state is static
/// (Player.myPlayer, the singleton screens, UiRoom.isPauseEventCheck, BaseParameters), so facts
/// reset the fixture first and put back flags they change. Pop-up callbacks append to a list, so
/// the order of answers is checked too.
/// </summary>
public class MenusTests
{
	/// <summary>
	/// Builds a named GameObject with the given component types, parented when a parent is given
	/// and a root otherwise; later lookups go by these exact names.
	/// </summary>
	static GameObject Node(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Each step passes 0.1 to Host.Step, and the timings below count on ten steps making a second:
	/// the three-second closes fall between 25 and 35 steps.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}

	// the UiPopMsg of the scene, with the fixture's two prefabs
	static UiPopMsg PopMsgScreen()
	{
		GameObject root = Node(null, "UiPopMsg");
		UiPopMsg ui = root.AddComponent<UiPopMsg>();
		ui.prefab = GameFixture.PopMsgPrefab();
		ui.prefabBuyAsk = GameFixture.BuyAskPrefab();
		// One step lets the screen run its start-up before a fact shows a message or reads
		// UiPopMsg.uiPopMsg.
		Frames(1);
		return ui;
	}

	static GameObject Shown(UiPopMsg ui, string path)
	{
		// Transform.Find takes a slash path of child names and returns null when any part is
		// missing, which lets facts assert that a clone or button is gone.
		Transform t = ui.transform.Find(path);
		return t == null ? null : t.gameObject;
	}

	[Fact]
	public void PopUpMessageShowsItsTextAndAnswersWithTheChosenButton()
	{
		GameFixture.Reset();
		UiPopMsg ui = PopMsgScreen();
		Assert.Same(ui, UiPopMsg.uiPopMsg);
		List<int> answers = new List<int>();

		// The bracketed name in the content comes back wrapped in red color tags inside the brown
		// body color, as the next assertions show.
		UiPopMsg.uiPopMsg.popUiMsg("Friends", "Remove 『Amy』?", "OK", "Cancel", sel => answers.Add(sel));
		Assert.Equal("Friends", Shown(ui, "PopMsg(Clone)/Label_Title").GetComponent<UILabel>().text);
		Assert.Equal("[5F4725]Remove [FC0000]Amy[-]?[-]", Shown(ui, "PopMsg(Clone)/Texture_IconType/Label_Content").GetComponent<UILabel>().text);
		Assert.Equal("OK", Shown(ui, "PopMsg(Clone)/BtnShort1/LabelActive").GetComponent<UILabel>().text);
		Assert.Equal("Cancel", Shown(ui, "PopMsg(Clone)/BtnShort2/LabelActive").GetComponent<UILabel>().text);
		Assert.True(Shown(ui, "PopMsg(Clone)/BtnShort2").activeSelf);
		// The unused long and close buttons are only checked after a step, once removal of the
		// unused ones has taken effect.
		Frames(1);
		Assert.Null(Shown(ui, "PopMsg(Clone)/BtnLong"));
		Assert.Null(Shown(ui, "PopMsg(Clone)/BtnClose"));

		// The second short button answers 2, and the clone is gone right after the click.
		UICamera.Click(Shown(ui, "PopMsg(Clone)/BtnShort2"));
		Assert.Equal(new[] { 2 }, answers);
		Assert.Null(Shown(ui, "PopMsg(Clone)"));
	}

	[Fact]
	public void PopUpMessageButtonsAndLinesFollowWhatItIsGiven()
	{
		GameFixture.Reset();
		UiPopMsg ui = PopMsgScreen();
		List<int> answers = new List<int>();

		// one button: the long one answers 1; a second message replaces the first
		ui.popUiMsg("A", "first", "OK", null, sel => answers.Add(sel));
		// Content given as comma-separated name_amount pairs fills one icon line per pair with
		// only the amount; here "Gem_100" shows 100 and "Coin_50" shows 50 on a second line placed
		// 10 units lower.
		ui.popUiMsg("B", "Gem_100,Coin_50", "OK", null, sel => answers.Add(sel), false, true);
		Frames(1);
		// The second call replaced the first message instead of adding another clone, and with
		// only one button text the long button is used and answers 1.
		Assert.Equal(1, CountChildren(ui.gameObject, "PopMsg(Clone)"));
		Assert.Null(Shown(ui, "PopMsg(Clone)/BtnShort1"));
		Assert.Equal("[5F4725]100[-]", Shown(ui, "PopMsg(Clone)/Texture_IconType/Label_Content").GetComponent<UILabel>().text);
		Assert.Equal("[5F4725]50[-]", Shown(ui, "PopMsg(Clone)/Texture_IconType1/Label_Content").GetComponent<UILabel>().text);
		Assert.Equal(new Vector3(0f, -10f, 0f), Shown(ui, "PopMsg(Clone)/Texture_IconType1").transform.localPosition);
		UICamera.Click(Shown(ui, "PopMsg(Clone)/BtnLong"));
		Assert.Equal(new[] { 1 }, answers);

		// the close button, when asked for, answers 3
		ui.popUiMsg("C", "close me", "OK", "Cancel", sel => answers.Add(sel), false, true);
		// With the last flag true the close button is shown and answers 3, whatever the other
		// buttons say.
		UICamera.Click(Shown(ui, "PopMsg(Clone)/BtnClose"));
		Assert.Equal(new[] { 1, 3 }, answers);
		Assert.Null(Shown(ui, "PopMsg(Clone)"));

		// no buttons: its own Black, or its three seconds, close it answering 0 (an earlier one's time closes no later one)
		GameFixture.Child<UIButton>(ui.prefab, "Black");
		// With both button texts null there are no buttons; the Black child added to the prefab
		// just above becomes the way to tap it closed.
		ui.popUiMsg("D", "tapped", null, null, sel => answers.Add(sel));
		// Tapping Black answers 0 at once, before any timer runs out.
		UICamera.Click(Shown(ui, "PopMsg(Clone)/Black"));
		Frames(10);
		// E opens one second after D. D's own three seconds run out two seconds into E's wait and
		// must not close E, so after 25 more steps (3.5 s from D) only D's 0 is recorded.
		ui.popUiMsg("E", "waits", null, null, sel => answers.Add(sel));
		Frames(25);
		Assert.Equal(new[] { 1, 3, 0 }, answers);
		// Six more steps put E at 3.1 s, past its three seconds, so it answers 0 and closes.
		Frames(6);
		Assert.Equal(new[] { 1, 3, 0, 0 }, answers);
		Assert.Null(Shown(ui, "PopMsg(Clone)"));
		// Button-less pop-ups set this shared static flag (the buy-notice fact asserts it), so it
		// is cleared to keep it from leaking into other facts.
		UiRoom.isPauseEventCheck = false;
	}

	/// <summary>
	/// Counts direct children with an exact name, used to show that a second message does not stack
	/// a second clone.
	/// </summary>
	static int CountChildren(GameObject go, string name)
	{
		int n = 0;
		for (int i = 0; i < go.transform.childCount; i++) if (go.transform.GetChild(i).name == name) n++;
		return n;
	}

	[Fact]
	public void BuyAskShowsThePriceAndAnswersOrClosesItselfWithoutButtons()
	{
		GameFixture.Reset();
		UiPopMsg ui = PopMsgScreen();
		List<int> answers = new List<int>();

		// The price "Gem_100" puts 100 on the cost label of the first button and hides that
		// button's text label; 0.5 is the delay before the buttons appear.
		ui.PopBuyAsk("Buy", "Storage +10", "Ui/Icon/UI_Gem", "Gem_100", "Cancel", null, sel => answers.Add(sel), 0.5f);
		Assert.True(ui.HasPopMsg());
		GameObject buy = Shown(ui, "PopBuyAsk(Clone)/Background/BtnShort1");
		Assert.Equal("100", Shown(ui, "PopBuyAsk(Clone)/Background/BtnShort1/Icon/LabelCost").GetComponent<UILabel>().text);
		Assert.False(Shown(ui, "PopBuyAsk(Clone)/Background/BtnShort1/LabelActive").activeSelf);
		Assert.Equal("[5F4725]Storage +10[-]", Shown(ui, "PopBuyAsk(Clone)/Background/LabelDescript").GetComponent<UILabel>().text);
		Assert.False(buy.activeSelf); // the buttons come after the delay
		// Six steps are 0.6 s, past the 0.5 s delay, so the buy button is active now.
		Frames(6);
		Assert.True(buy.activeSelf);
		UICamera.Click(buy);
		Assert.Equal(new[] { 1 }, answers);
		Assert.False(ui.HasPopMsg());

		// a notice without buttons closes by itself after three seconds, answering 0
		ui.PopBuyAsk("Note", "Wait", "Ui/Icon/UI_Gem", null, null, null, sel => answers.Add(sel));
		// The notice pauses the room's event checks while it is open.
		Assert.True(UiRoom.isPauseEventCheck);
		// After 2.5 s the notice is still open; ten more steps reach 3.5 s and it has closed
		// itself answering 0.
		Frames(25);
		Assert.True(ui.HasPopMsg());
		Frames(10);
		Assert.False(ui.HasPopMsg());
		Assert.Equal(new[] { 1, 0 }, answers);
		UiRoom.isPauseEventCheck = false;
	}

	[Fact]
	public void TipMsgFitsItsBackgroundToTheText()
	{
		GameFixture.Reset();
		GameObject tip = Node(null, "TipMsg", typeof(UISprite), typeof(TipMsg));
		UILabel label = Node(tip, "LabelInfo", typeof(UILabel)).GetComponent<UILabel>();
		// ResizeFreely lets the label's width follow its text, which the background width is
		// derived from.
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		UISprite bg = tip.GetComponent<UISprite>();

		tip.GetComponent<TipMsg>().openGui("Saved");
		Assert.Equal("Saved", label.text);
		// A short text leaves the background at 210, the smallest width asserted here.
		Assert.Equal(210, bg.width);

		tip.GetComponent<TipMsg>().openGui("背包已滿請先整理再來烘焙餅乾");
		// A longer text makes the background the label's width plus 75, which here is above the
		// 210 floor.
		Assert.Equal(75 + label.width, bg.width);
		Assert.True(bg.width > 210);
	}

	[Fact]
	public void TagPagesShowTheirNameAndOnlyTheChosenOneIsSelected()
	{
		GameFixture.Reset();
		GameObject bar = Node(null, "Tags");
		TagPage[] pages = new TagPage[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject page = Node(bar, "Tag", typeof(TagPage));
			Node(page, "Selected", typeof(UITexture));
			Node(page, "LabelPageName", typeof(UILabel));
			pages[i] = page.GetComponent<TagPage>();
		}
		// OpenGui puts the name on LabelPageName and also renames the tag's GameObject, which is
		// why the bar can be searched for "Material".
		pages[0].OpenGui("Cookie");
		pages[1].OpenGui("Material");
		Assert.NotNull(bar.transform.Find("Material"));
		Assert.Equal("Cookie", pages[0].transform.Find("LabelPageName").GetComponent<UILabel>().text);
		Assert.False(pages[0].transform.Find("Selected").gameObject.activeSelf);

		// Selection is set per tag; the chosen one shows its Selected texture, a 30-point label
		// moved 10 units down, and the other keeps 26 points.
		pages[1].SetSelected(true);
		pages[0].SetSelected(false);
		UILabel chosen = pages[1].transform.Find("LabelPageName").GetComponent<UILabel>();
		Assert.True(pages[1].transform.Find("Selected").gameObject.activeSelf);
		Assert.False(pages[0].transform.Find("Selected").gameObject.activeSelf);
		Assert.Equal(30, chosen.fontSize);
		Assert.Equal(26, pages[0].transform.Find("LabelPageName").GetComponent<UILabel>().fontSize);
		Assert.Equal(new Vector3(0f, -10f, 0f), chosen.transform.localPosition);

		// the picture and sprite tags scale their picture down when not chosen
		GameObject spriteTag = Node(bar, "Tag", typeof(TagPageSprite));
		Node(spriteTag, "Selected", typeof(UITexture));
		Node(spriteTag, "SpriteDemo", typeof(UISprite));
		spriteTag.GetComponent<TagPageSprite>().OpenGui("Icon_Cake");
		spriteTag.GetComponent<TagPageSprite>().SetSelected(false);
		Transform demo = spriteTag.transform.Find("SpriteDemo");
		Assert.Equal("Icon_Cake", demo.GetComponent<UISprite>().spriteName);
		// An unselected sprite tag shrinks its picture to 0.8 scale.
		Assert.Equal(0.8f, demo.localScale.x, 3);
	}

	// a logged-in player as the login leaves it (no server here)
	static Player NewPlayer()
	{
		// Fills the fields the menus read; UiMainRoom.nowUid equal to the player's uid marks the
		// room as the player's own, while another uid stands for a friend's room.
		Player p = new Player();
		p.uid = 7;
		p.storyId = "Role01";
		p.arryMasters = new[] { "Role01" };
		p.gameCoin = 120;
		p.enjoyCoin = 5;
		p.actionPoint = 3;
		p.actionPointMax = 10;
		p.updateActionTime = DateTime.Now;
		p.level = 2;
		p.exp = 40;
		p.expMax = 100;
		Player.myPlayer = p;
		// Empty lists instead of leftovers from other facts, so counts such as pending friends
		// start at none.
		Storage.arryStorages = new System.Collections.ArrayList();
		Friend.arryFriends = new System.Collections.ArrayList();
		UiMainRoom.nowUid = p.uid;
		UiRoom.isPauseEventCheck = false;
		return p;
	}

	static GameObject TopBar()
	{
		GameObject bar = Node(null, "UiMainMenu");
		// The labels are in place before UiMainMenu is added, ready for when the component first
		// looks them up by name.
		foreach (string n in new[] { "LabelCoin", "LabelGem", "LabelAP", "LabelLevel", "LabelExp", "LabelHelpTime" }) Node(bar, n, typeof(UILabel));
		Node(bar, "TextureHelp", typeof(UITexture));
		bar.AddComponent<UiMainMenu>();
		return bar;
	}

	static string Text(GameObject root, string name)
	{
		// Reads the text of the label found by name under root; the facts compare menus through
		// these strings.
		return EnjoyGameObject.GetComponent<UILabel>(root, name).text;
	}

	[Fact]
	public void TopBarShowsThePlayersValuesAndTheirChanges()
	{
		GameFixture.Reset();
		NewPlayer();
		GameObject bar = TopBar();
		Frames(1);
		Assert.Equal("120", Text(bar, "LabelCoin"));
		Assert.Equal("5", Text(bar, "LabelGem"));
		// Action points and exp show as value/max: 3/10 and 40/100.
		Assert.Equal("3/10", Text(bar, "LabelAP"));
		Assert.Equal("2", Text(bar, "LabelLevel"));
		Assert.Equal("40/100", Text(bar, "LabelExp"));
		Assert.False(bar.transform.Find("TextureHelp").gameObject.activeSelf);

		// an oven's reward: coins and exp beyond the level's top show as full
		UiMainMenu.uiMenu.FixPlayerInfo(30, 2, 0, 70);
		// The reward adds 30 coins (120 to 150) and 2 gems (5 to 7), and 40 plus 70 exp is 110,
		// shown capped as 100/100.
		Assert.Equal(150, Player.myPlayer.gameCoin);
		Assert.Equal("150", Text(bar, "LabelCoin"));
		Assert.Equal("7", Text(bar, "LabelGem"));
		Assert.Equal("100/100", Text(bar, "LabelExp"));

		// a flying value without its prefab just updates and calls back
		bool back = false;
		// The label shows 9 and not 5 plus 2, so with no prefab the label is refreshed from the
		// player and the callback runs before the call returns.
		Player.myPlayer.enjoyCoin = 9;
		UiMainMenu.uiMenu.AddPlayerVar(Vector3.zero, bar, "Gem", 2, () => back = true);
		Assert.True(back);
		Assert.Equal("9", Text(bar, "LabelGem"));
	}

	[Fact]
	public void TopBarShowsTheHelpingMasterUntilHelpEnds()
	{
		GameFixture.Reset();
		// The cool-down named after the master plus "_Helping" marks that master as helping; the
		// label counts down from 30:00, and the pattern allows a few seconds of elapsed time.
		NewPlayer().UpdateCoolDownTime("Role01_Helping"); // helping since before the scene
		GameObject bar = TopBar();
		Frames(1);
		Assert.True(bar.transform.Find("TextureHelp").gameObject.activeSelf);
		Assert.Matches("^(29:5\\d|30:00)$", Text(bar, "LabelHelpTime"));

		// Ending help hides the picture, empties the time label and removes the cool-down.
		UiMainMenu.uiMenu.SetMasterHelp("Role01", false);
		Assert.False(bar.transform.Find("TextureHelp").gameObject.activeSelf);
		Assert.Equal("", Text(bar, "LabelHelpTime"));
		Assert.Null(Player.myPlayer.GetCoolDownTime("Role01_Helping"));

		UiMainMenu.uiMenu.SetMasterHelp("Role02", true);
		Assert.True(bar.transform.Find("TextureHelp").gameObject.activeSelf);
		Assert.NotNull(Player.myPlayer.GetCoolDownTime("Role02_Helping"));

		// no player (not logged in): the bar leaves its labels
		Player.myPlayer = null;
		// With no player the update leaves the earlier values in place instead of failing.
		UiMainMenu.uiMenu.UpdatePlayerInfo();
		Assert.Equal("120", Text(bar, "LabelCoin"));
	}

	static void MenuButton(GameObject parent, string name)
	{
		// Each button carries an icon-font child with its own front label, the shape UiMenu fills
		// with icon text.
		GameObject btn = Node(parent, name, typeof(UIButton), typeof(UIButtonScale), typeof(BoxCollider), typeof(UISprite));
		GameObject font = Node(btn, "EnjoyIconFont", typeof(UILabel), typeof(EnjoySubject));
		Node(font, "LabelSubjectFront", typeof(UILabel));
	}

	// the bottom menu of a scene: its buttons, and the moving bar of places
	internal static GameObject BottomMenu(string atWhere)
	{
		// The bottom menu's component is added last, after the buttons and the Moving bar; other
		// test classes call this too.
		GameObject menu = Node(null, "UiMenu");
		foreach (string b in new[] { "BtnMove", "BtnFriend", "BtnStore", "BtnSetup", "BtnStorage", "BtnEvent", "BtnDeco", "BtnMiniGame", "BtnDress" }) MenuButton(menu, b);
		Node(menu.transform.Find("BtnFriend").gameObject, "TextureWarning", typeof(UITexture));
		GameObject moving = Node(menu, "Moving");
		Node(moving, "OverHere", typeof(UISprite));
		string[] places = { "BtnHome", "BtnMyRoom", "BtnBakeRoom", "BtnTown" };
		for (int i = 0; i < places.Length; i++)
		{
			MenuButton(moving, places[i]);
			// Place buttons sit at x 0, 100, 200 and 300, so the "you are here" marker's position
			// shows which place the menu took as current.
			moving.transform.Find(places[i]).localPosition = new Vector3(100f * i, 0f, 0f);
		}
		menu.AddComponent<UiMenu>().atWhere = atWhere;
		return menu;
	}

	static GameObject Find(GameObject root, string name)
	{
		return EnjoyGameObject.getChildGameObject(root, name);
	}

	[Fact]
	public void BottomMenuOfTheCafeOpensThePlacesBarAndTellsWhenTheTownIsLocked()
	{
		// a new member, in the prologue's café: the room's guide leads to the missions
		StartTests.Click(StartTests.StartNewDevice(), "BtnCreate");
		GameObject guide = NewPlayerTests.BuildNewHandPrefab(), menu = null;
		// When a level loads the host calls this builder: every name is recorded, and only "Room"
		// gets the room, guide, menus and mission icons the prologue needs.
		Host.levelBuilder = name =>
		{
			GameFixture.levels.Add(name);
			if (name != "Room") return;
			RoomTests.BuildRoom();
			UiRoom.uiRoom.prefabNewHand = guide;
			menu = BottomMenu("room");
			TopBar();
			Node(null, "UiMissionIcons", typeof(UiMissionIcons));
		};
		StartTests.Click(MemberCreate.objCreate, "BtnEnter");
		Frames(20);
		UiMission window = MissionTests.BuildMissionWindow();
		Assert.Equal("StartUp", Player.myPlayer.storyId);
		Assert.Equal("NewHand_01", UiNewHand.NowScriptName);
		// Two continues step through the guide's talk, and its arrow then points at the mission
		// icon, whose click stores the prologue item.
		for (int i = 0; i < 2; i++)
		{
			Frames(10);
			UICamera.Click(Find(UiNewHand.talkFrame.gameObject, "BtnContinue"));
		}
		UICamera.Click(Find(UiNewHand.arrow.gameObject, "MissionIcon"));
		Assert.Equal(1, Storage.GetStorageCount("ART", "NewHand_01"));
		UICamera.Click(Find(window.gameObject, "BtnClose"));

		Assert.Same(menu.GetComponent<UiMenu>(), UiMenu.uiMenu);
		Assert.Equal(AllTag.MenuIconStore, Text(Find(menu, "BtnStore"), "EnjoyIconFont"));
		Assert.False(Find(menu, "BtnEvent").activeSelf);
		Assert.False(Find(menu, "BtnDress").activeSelf);
		Assert.True(Find(menu, "BtnStorage").activeSelf);
		GameObject moving = Find(menu, "Moving");
		Assert.False(moving.activeSelf);
		// In the room the marker sits over BtnBakeRoom, at x 200.
		Assert.Equal(Find(menu, "BtnBakeRoom").transform.localPosition, Find(menu, "OverHere").transform.localPosition);

		UICamera.Click(Find(menu, "BtnMove"));
		Frames(6);
		Assert.True(moving.activeSelf);
		// Six steps after BtnMove, the places bar is open at (-253, 200, 0).
		Assert.Equal(new Vector3(-253f, 200f, 0f), moving.transform.localPosition);

		// the café itself can't be entered again from the café
		UICamera.Click(Find(menu, "BtnBakeRoom"));
		Assert.True(moving.activeSelf);

		// While the town is locked, its button closes the bar and raises a pop-up whose content is
		// the town's locked notice; its long button dismisses it.
		UICamera.Click(Find(menu, "BtnTown"));
		Assert.False(moving.activeSelf);
		Assert.Equal("[5F4725]" + AllTag.PlayerHomeFunctionTown + "[-]", Text(UiPopMsg.uiPopMsg.gameObject, "PopMsg(Clone)/Texture_IconType/Label_Content"));
		UICamera.Click(Find(UiPopMsg.uiPopMsg.gameObject, "PopMsg(Clone)/BtnLong"));

		// the prologue's mission of materials (the member holds them) rewards the home quest: the town opens
		window.OpenGui(BaseMission.getMissionById("MISSION", "SM02"));
		UICamera.Click(Find(window.gameObject, "normal"));
		Frames(5);
		UICamera.Click(Find(UiPopMsg.uiPopMsg.gameObject, "BtnLong")); // the coins' message
		UICamera.Click(Find(menu, "BtnMove"));
		Frames(6);
		UICamera.Click(Find(menu, "BtnTown"));
		Frames(20);
		// The town now loads, which the level builder recorded.
		Assert.Contains("Town", GameFixture.levels);
	}

	[Fact]
	public void BottomMenuGreysWhatThePlaceAndTheStoryDoNotAllow()
	{
		GameFixture.StartOffline(); // the member holds the home quest
		Player.myPlayer.storyId = "StartUp";
		BaseGacha.arryGachas = null;
		Friend.arryFriends = new System.Collections.ArrayList { new Friend { uid = 8, state = "PENDING" } };
		GameObject home = BottomMenu("home");
		Frames(1);
		Assert.False(Find(home, "BtnMiniGame").activeSelf);
		// In the home, with the StartUp story the café is greyed, and with no gachas the event
		// button is grey and disabled; the current place is disabled but keeps its color.
		Assert.Equal(Color.gray, Find(home, "BtnBakeRoom").GetComponent<UISprite>().color);  // no story yet
		Assert.Equal(Color.gray, Find(home, "BtnEvent").GetComponent<UISprite>().color);     // no gacha
		Assert.False(Find(home, "BtnEvent").GetComponent<UIButton>().enabled);
		Assert.False(Find(home, "BtnHome").GetComponent<UIButton>().enabled);                // here already
		Assert.NotEqual(Color.gray, Find(home, "BtnHome").GetComponent<UISprite>().color);
		// A PENDING friend gives the friend button its warning texture.
		Assert.NotNull(Find(home, "TextureWarning").GetComponent<UITexture>().mainTexture);  // a friend waits

		// a friend's room: nothing there to decorate or dress, no "you are here"
		GameFixture.Reset();
		NewPlayer();
		UiMainRoom.nowUid = 8;
		// The town switch is read while the menu starts, so it is set to 0 for one step and put
		// back to 1 after; the town button stays hidden after that.
		BaseParameters.isGotoTown = 0;
		GameObject friendRoom = BottomMenu("myRoom");
		Frames(1);
		BaseParameters.isGotoTown = 1;
		// In a friend's room (nowUid 8, not the player's 7) the marker is off and decorating and
		// dressing are greyed.
		Assert.False(Find(friendRoom, "OverHere").GetComponent<UISprite>().enabled);
		Assert.Equal(Color.gray, Find(friendRoom, "BtnDeco").GetComponent<UISprite>().color);
		Assert.Equal(Color.gray, Find(friendRoom, "BtnDress").GetComponent<UISprite>().color);
		Assert.False(Find(friendRoom, "BtnTown").activeSelf);
		Assert.Null(Find(friendRoom, "TextureWarning").GetComponent<UITexture>().mainTexture);

		// the town leaves the event button on: with no gacha it opens nothing, and the menu still answers
		BaseGacha.arryGachas = null;
		GameObject town = BottomMenu("town");
		Frames(1);
		// In the town the event button stays on; clicking it with no gacha opens nothing, and
		// BtnMove still opens the bar.
		UICamera.Click(Find(town, "BtnEvent"));
		UICamera.Click(Find(town, "BtnMove"));
		Assert.True(Find(town, "Moving").activeSelf);
	}

	static GameObject QuickLaunch(string showMode)
	{
		GameObject ql = Node(null, "UiQuickLaunch");
		// Each row is a button name and its count badge's name; null means the button has no
		// badge.
		string[,] buttons = { { "BtnChat", null }, { "BtnAlbum", "AlbumCount" }, { "BtnAnnounce", "AnnounceCount" }, { "BtnGift", "GiftCount" }, { "BtnAchieve", "AchieveCount" } };
		for (int i = 0; i < buttons.GetLength(0); i++)
		{
			GameObject btn = Node(ql, buttons[i, 0], typeof(UIButton));
			if (buttons[i, 1] != null) Node(btn, buttons[i, 1], typeof(UITexture));
		}
		ql.AddComponent<UiQuickLaunch>().showMode = showMode;
		return ql;
	}

	[Fact]
	public void QuickLaunchShowsTheButtonsOfThePlaceInAColumn()
	{
		GameFixture.Reset();
		NewPlayer();
		BaseParameters.isChatroomOpen = false;
		MessageGift.arryMessages = new System.Collections.ArrayList { new MessageGift() };
		GameObject town = QuickLaunch("town");
		Frames(1);
		// In the town the gift badge shows because a message waits; the achievement badge stays
		// off, and chat is hidden while the chat room is closed.
		Assert.True(Find(town, "BtnGift").activeSelf);
		Assert.True(Find(town, "GiftCount").activeSelf);       // a gift waits
		Assert.True(Find(town, "BtnAchieve").activeSelf);
		Assert.False(Find(town, "AchieveCount").activeSelf);
		Assert.False(Find(town, "BtnChat").activeSelf);        // the chat room is closed
		Assert.False(Find(town, "BtnAnnounce").activeSelf);
		// Shown buttons stack downward 75 units apart, so Gift and Achieve sit at -75 and -150.
		Assert.Equal(new Vector3(0f, -75f, 0f), Find(town, "BtnGift").transform.localPosition);
		Assert.Equal(new Vector3(0f, -150f, 0f), Find(town, "BtnAchieve").transform.localPosition);

		// the café shows them only while a daily quest waits
		GameFixture.Reset();
		NewPlayer();
		MessageGift.arryMessages = null;
		GameObject room = QuickLaunch("room");
		Frames(1);
		// In the café with no daily quest the buttons are hidden; the offline start holds one, and
		// a new column then shows them.
		Assert.False(Find(room, "BtnGift").activeSelf);
		GameFixture.StartOffline(); // the member holds the daily quest
		room = QuickLaunch("room");
		Frames(1);
		Assert.True(Find(room, "BtnGift").activeSelf);
	}
}
