/*
 * Drives the album and theater screens end to end. Each test starts the game offline and builds by
 * hand the UI objects that the level's prefabs would hold, then clicks buttons with UICamera.Click
 * and steps the Host so the screens can react. StartWithUiRoot has to run before OpenAlbum, and
 * OpenAlbum before any album click, because the clicks look up rows under the Contents object that
 * OpenAlbum's prefabs fill. The replay test reaches the Talk level through Host.levelBuilder,
 * which records each loaded level name in GameFixture.levels. It then follows the played event
 * back to the level the talk left.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The album (UiAlbum, Album, AlbumPage and its list items) and the theater (Theather, TheatherPicture).
public class AlbumTests
{
	/// <summary>
	/// Shorthand for GameFixture.Child, which takes a parent object and a slash-separated child
	/// path such as "AlbumPanel/Scroll View".
	/// </summary>
	static T C<T>(GameObject parent, string path) where T : Component { return GameFixture.Child<T>(parent, path); }

	/// <summary>
	/// Searches the descendants by name alone. The asserts below depend on it giving null when
	/// nothing matches, for example to check that a closed screen's clone is gone.
	/// </summary>
	static GameObject Find(GameObject root, string name) { return EnjoyGameObject.getChildGameObject(root, name); }

	/// <summary>
	/// Unlike Find, this does not give null: a missing object or a missing UILabel throws, so a row
	/// that was never built fails the test at this point.
	/// </summary>
	static string Text(GameObject root, string name) { return Find(root, name).GetComponent<UILabel>().text; }

	// the offline start (the album and events come with the login), then the level's UI root with a loading curtain
	static GameObject StartWithUiRoot()
	{
		GameFixture.StartOffline();
		// playEvent is static and outlives each test, so it is cleared here. Otherwise an event
		// chosen by an earlier test would still be set when this test begins.
		UiAlbum.playEvent = null;
		return UiRoot();
	}

	static GameObject UiRoot()
	{
		GameObject root = new GameObject("UI Root");
		// The loading curtain hangs off the root's UiLoading. Its LoadingBackground is given the
		// LoadingBlack texture and the LabelLoadingMessage label at these paths.
		UiLoading loading = root.AddComponent<UiLoading>();
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		C<UITexture>(loading.LoadingBackground, "LoadingBlack");
		C<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
		return root;
	}

	// a list item's prefab: its script, a button, and named labels (Label*), buttons (Btn*), textures (others)
	static GameObject Item(string name, Type script, params string[] children)
	{
		GameObject item = GameFixture.Prefab(name);
		// The row script is passed as a Type because each list's item prefab carries a different
		// one. The UIButton on the item itself is what a click on the whole row, such as
		// UICamera.Click(startUp), goes to.
		item.AddComponent(script);
		item.AddComponent<UIButton>();
		// The prefix of each name picks the component. For "StorySubject" with "LabelSubject",
		// "LabelNoEvent" and "BtnBack", the item gets two UILabels and one UIButton. A name with
		// neither prefix, such as "Selected", gets a UITexture.
		foreach (string child in children)
		{
			if (child.StartsWith("Label")) C<UILabel>(item, child);
			else if (child.StartsWith("Btn")) C<UIButton>(item, child);
			else C<UITexture>(item, child);
		}
		return item;
	}

	static UiAlbum OpenAlbum(GameObject root)
	{
		UiAlbum album = root.AddComponent<UiAlbum>();
		// The main prefab holds the panel, the scroll view with its SpringPanel, the top texture,
		// the close button and the Contents parent that every list row is placed under.
		GameObject main = album.prefebMain = GameFixture.Prefab("AlbumMain");
		C<EnjoySubject>(main, "AlbumPanel/EnjoySubject");
		C<UIPanel>(main, "AlbumPanel");
		C<UIPanel>(main, "AlbumPanel/Scroll View");
		C<SpringPanel>(main, "AlbumPanel/Scroll View");
		C<UIScrollView>(main, "AlbumPanel/Scroll View");
		C<Transform>(main, "AlbumPanel/Scroll View/Contents");
		C<UITexture>(main, "AlbumTop");
		C<UIButton>(main, "BtnClose");
		album.prefebPage = Item("Page", typeof(AlbumPage), "LabelPageName", "Selected");
		album.prefebStoryName = Item("StoryName", typeof(AlbumStoryName), "LabelName", "LabelCount");
		// Chapter rows and event rows share one EventName prefab, so both lists appear as
		// AlbumEventName_n under Contents. The tests tell them apart by their LabelCount and
		// LabelName texts.
		album.prefebChapterName = album.prefebEventName = Item("EventName", typeof(AlbumEventName), "LabelName", "LabelCount");
		album.prefebStorySubject = Item("StorySubject", typeof(AlbumStorySubject), "LabelSubject", "LabelNoEvent", "BtnBack");
		album.prefebChapter = Item("Chapter", typeof(AlbumChapter), "LabelChapter", "BtnPrev", "BtnNext");
		album.prefebNewIcon = GameFixture.Prefab("NewIcon");
		album.OpenGui();
		Host.Step(0.1f);
		return album;
	}

	[Fact]
	public void AlbumOpensAStoryThenAChapterAndTurnsItsChapters()
	{
		GameObject root = StartWithUiRoot();
		OpenAlbum(root);
		// Contents is looked up once and reused for every list that follows: the story, chapter
		// and event lists all fill this same parent as the album moves between them.
		GameObject contents = Find(root, "Contents");

		// the main page lists the masters' stories: events opened/all, a new icon where the login gave a new one
		GameObject startUp = Find(contents, "AlbumStoryName_0");
		Assert.Equal("1/2", Text(startUp, "LabelCount"));
		Assert.NotNull(Find(startUp, "NewNum"));
		Assert.Equal("白石艾咪", Text(Find(contents, "AlbumStoryName_1"), "LabelName"));
		Assert.Null(Find(Find(contents, "AlbumStoryName_1"), "NewNum"));
		Assert.NotNull(Find(Find(root, "AlbumPage_1"), "NewNum"));

		// Clicking a story replaces the story rows with that story's chapters. Chapter 1 has its
		// one event opened ("1/1") and chapter 2 has none ("0/1").
		UICamera.Click(startUp);
		Host.Step(0.1f);
		Assert.Equal("1/1", Text(Find(contents, "AlbumEventName_0"), "LabelCount"));
		Assert.Equal("0/1", Text(Find(contents, "AlbumEventName_1"), "LabelCount"));

		UICamera.Click(Find(contents, "AlbumEventName_0"));
		Host.Step(0.1f);
		// Clicking a chapter lists its events, with LabelChapter giving the chapter number. The
		// opened event still shows its new icon because it has not been played yet.
		Assert.Equal("1", Text(contents, "LabelChapter"));
		Assert.Equal("01 第1話", Text(Find(contents, "AlbumEventName_0"), "LabelName"));
		Assert.NotNull(Find(Find(contents, "AlbumEventName_0"), "NewNum"));

		UICamera.Click(Find(contents, "BtnNext"));
		Host.Step(0.1f);
		Assert.Equal("2", Text(contents, "LabelChapter"));
		// An event that is not opened yet is listed as "???" instead of its name.
		Assert.Equal("???", Text(Find(contents, "AlbumEventName_0"), "LabelName"));
		// With two chapters, Next from the last one wraps back to chapter 1.
		UICamera.Click(Find(contents, "BtnNext"));
		Host.Step(0.1f);
		Assert.Equal("1", Text(contents, "LabelChapter"));

		// close: event list -> chapter list -> story list -> closed
		UICamera.Click(Find(root, "BtnClose"));
		Host.Step(0.1f);
		// The first close goes back from the events to the chapters, where chapter 2's "0/1" shows
		// again.
		Assert.Equal("0/1", Text(Find(contents, "AlbumEventName_1"), "LabelCount"));
		UICamera.Click(Find(root, "BtnClose"));
		Host.Step(0.1f);
		// The second close reaches the story list, which has at least five rows (AlbumStoryName_0
		// to _4). The third close destroys the album's clone.
		Assert.NotNull(Find(contents, "AlbumStoryName_4"));
		UICamera.Click(Find(root, "BtnClose"));
		Host.Step(0.1f);
		Assert.Null(Find(root, "AlbumMain(Clone)"));
	}

	// the theater's prefab that UiTalk holds (prefabTheather), with its picture prefab
	static GameObject TheaterPrefab()
	{
		GameObject prefab = GameFixture.Prefab("Theather");
		prefab.AddComponent<UIPanel>();
		Theather theather = prefab.AddComponent<Theather>();
		// AddPic clones prefabPic once for each role and names the clone "Pic_" plus the role,
		// which is how Pic_Role01 is found below.
		theather.prefabPic = GameFixture.Prefab("Pic");
		theather.prefabPic.AddComponent<UITexture>();
		theather.prefabPic.AddComponent<TheatherPicture>();
		// These are the children the theater looks up. LabelTheatherTalk holds the caption, and
		// BtnContinue is the tap that moves the talk on.
		C<UITexture>(prefab, "TextureContinue");
		C<UITexture>(prefab, "TweenCaption");
		C<UILabel>(prefab, "LabelTheatherTalk");
		C<UIButton>(prefab, "BtnContinue");
		return prefab;
	}

	// the Talk level as the engine loads it: the camera, the UI root with UiTalk and TalkScene
	static void BuildTalkLevel()
	{
		new GameObject("Main Camera");
		GameObject root = UiRoot();
		C<UIButton>(root, "BtnContinue");
		root.AddComponent<UiTalk>().prefabTheather = TheaterPrefab();
		root.AddComponent<TalkScene>();
	}

	[Fact]
	public void AnOpenedEventReplaysInTheTalkSceneAndTheAlbumReopensAtItsList()
	{
		GameObject root = StartWithUiRoot();
		// Called with the name of every level the game loads. It logs the name, so the test can
		// wait first for "Talk" and then for "PlayerNormal", and it builds the Talk level's
		// objects when that level loads.
		Host.levelBuilder = name => { GameFixture.levels.Add(name); if (name == "Talk") BuildTalkLevel(); };
		OpenAlbum(root);
		GameObject contents = Find(root, "Contents");
		// No steps are taken between these clicks, so each list must already be in Contents right
		// after the click that shows it.
		UICamera.Click(Find(contents, "AlbumStoryName_0"));
		UICamera.Click(Find(contents, "AlbumEventName_0"));
		// a locked event opens nothing
		UICamera.Click(Find(contents, "BtnPrev"));
		// BtnPrev from chapter 1 wrapped round to chapter 2, whose only event is not opened yet.
		// Clicking that event therefore leaves playEvent null.
		UICamera.Click(Find(contents, "AlbumEventName_0"));
		Assert.Null(UiAlbum.playEvent);

		// Back at chapter 1, whose event StartUp_E001 is opened. Clicking it starts the load of
		// the Talk level, which the loop waits up to 50 steps for.
		UICamera.Click(Find(contents, "BtnPrev"));
		UICamera.Click(Find(contents, "AlbumEventName_0"));
		for (int i = 0; i < 50 && !GameFixture.levels.Contains("Talk"); i++) Host.Step(0.1f);
		Assert.Contains("Talk", GameFixture.levels);
		// Playing the event marks it READ, and after that no album entry is new any more.
		Assert.Equal("StartUp_E001", UiTalk.eventId);
		Assert.Equal((int)Album.TYPE.READ, Album.GetAlbumById("StartUp", "StartUp_E001").status);
		Assert.False(Album.HasNewAlbum());

		// its story (dao/StartUp/Story/StartUp_E001.xml) plays in the theater: her picture and line, then taps end it
		for (int i = 0; i < 40; i++) Host.Step(0.1f);
		Assert.NotNull(Find(Theather.uiTheather.gameObject, "Pic_Role01"));
		Assert.Equal("[FFFFFF][FCD000]艾咪[-]：歡迎光臨，小明！[-]", Text(Theather.uiTheather.gameObject, "LabelTheatherTalk"));
		UICamera.Click(Find(Theather.uiTheather.gameObject, "BtnContinue"));   // the scroll of the caption
		UICamera.Click(Find(Theather.uiTheather.gameObject, "BtnContinue"));

		// the talk ends: back to the level it left, whose album opens at the played event's chapter
		for (int i = 0; i < 40 && GameFixture.levels.LastIndexOf("PlayerNormal") < GameFixture.levels.IndexOf("Talk"); i++) Host.Step(0.1f);
		// Once the talk has ended, the static theater is null again.
		Assert.Null(Theather.uiTheather);
		Assert.True(GameFixture.levels.LastIndexOf("PlayerNormal") > GameFixture.levels.IndexOf("Talk"));
		// A fresh UI root and album stand in for the UI of the level the talk returned to, since
		// the objects built before the talk belong to the level that was left. Opening this album
		// leaves playEvent null.
		root = UiRoot();
		OpenAlbum(root);
		Assert.Equal("1", Text(Find(root, "Contents"), "LabelChapter"));
		Assert.Null(UiAlbum.playEvent);
	}

	[Fact]
	public void ActivePageListsTheGachaEventsOfAMasterAndShowsOnlyTheOwnedOnes()
	{
		GameObject root = StartWithUiRoot();
		// the member's tenth draw of the shipped gacha: the promised prize not owned yet, a gacha event
		UiPopMsg pop = T3Ui.PopMsg();
		UiGacha gacha = GachaTests.BuildGacha();
		Host.Step(0.1f);
		gacha.OpenGacha("T01");
		UICamera.Click(gacha.gameObject.getChildGameObject("BtnGacha"));
		T3Ui.ClickOk(pop);
		Assert.Equal(1, Storage.GetStorageCount("EPISODE", "Gacha_E002"));
		OpenAlbum(root);
		// Page 1 is the active page. Its Selected texture is enabled and page 0's is disabled,
		// which is how the tabs show which page is chosen.
		UICamera.Click(Find(root, "AlbumPage_1"));
		Assert.True(Find(Find(root, "AlbumPage_1"), "Selected").GetComponent<UITexture>().enabled);
		Assert.False(Find(Find(root, "AlbumPage_0"), "Selected").GetComponent<UITexture>().enabled);
		GameObject contents = Find(root, "Contents");
		// On this page the counts cover the master's gacha events: "1/2" for the first master and
		// "0/0" for a master who has none.
		Assert.Equal("1/2", Text(Find(contents, "AlbumStoryName_0"), "LabelCount"));
		Assert.Equal("0/0", Text(Find(contents, "AlbumStoryName_1"), "LabelCount"));

		// a master without opened events: no chapter, the empty notice stays
		UICamera.Click(Find(contents, "AlbumStoryName_1"));
		// A master with no opened events gets no chapter rows, and the LabelNoEvent notice stays
		// visible.
		Assert.Null(Find(contents, "AlbumEventName_0"));
		Assert.True(Find(contents, "LabelNoEvent").activeSelf);

		// BtnClose from that empty page goes back to the story list.
		UICamera.Click(Find(root, "BtnClose"));
		UICamera.Click(Find(contents, "AlbumStoryName_0"));
		GameObject chapter = Find(contents, "AlbumEventName_0");
		// The first master's gacha chapter holds two events, and only the owned one, Gacha_E002,
		// is counted and listed.
		Assert.Equal("夏日祭", Text(chapter, "LabelName"));
		Assert.Equal("1/2", Text(chapter, "LabelCount"));
		UICamera.Click(chapter);
		Assert.Equal("01 夏日祭・上", Text(Find(contents, "AlbumEventName_0"), "LabelName"));
		Assert.Null(Find(contents, "AlbumEventName_1"));
		// With a single chapter, the BtnNext arrow is hidden.
		Assert.False(Find(contents, "BtnNext").activeSelf);
	}

	[Fact]
	public void TheaterShowsItsPicturesAndTalksAndHandsBackAtEachStep()
	{
		GameObject root = StartWithUiRoot();
		// as UiTalk opens it
		Theather.uiTheather = NGUITools.AddChild(root, TheaterPrefab()).GetComponent<Theather>();
		// The clone made by AddChild is kept in the static Theather.uiTheather, which EndTheater
		// sets back to null. Its panel starts at alpha 0.
		Theather.uiTheather.GetComponent<UIPanel>().alpha = 0;
		Host.Step(0.1f);
		ArrayList done = new ArrayList();

		Theather.uiTheather.PlayTheater(() => done.Add("play"));
		// The callback given to PlayTheater has run once within these 12 steps. The done list
		// records every callback in the order it ran.
		for (int i = 0; i < 12; i++) Host.Step(0.1f);
		Assert.Equal(new ArrayList { "play" }, done);

		// The x and y values are strings in the Hashtable and become the picture's localPosition,
		// here (10, -20, 0). Adding the same role a second time leaves a single picture.
		Hashtable pic = new Hashtable { { "role", "Role01" }, { "bg", "CG01" }, { "x", "10" }, { "y", "-20" } };
		Theather.uiTheather.AddPic(pic);
		Theather.uiTheather.AddPic(pic);
		Transform picture = Theather.uiTheather.transform.Find("Pic_Role01");
		Assert.Equal(new Vector3(10, -20, 0), picture.localPosition);
		Assert.Single(Theather.uiTheather.GetComponentsInChildren<TheatherPicture>());

		// #name# is replaced by a name, the 『』 around it become the [FCD000] colour tags, and the
		// whole line is wrapped in [FFFFFF]…[-]. The speaking role's picture gets its
		// TweenRotation enabled.
		Theather.uiTheather.AddTalk(new Hashtable { { "role", "Role01" } }, "『#name#』你好", () => done.Add("talk"));
		UILabel talk = Find(root, "LabelTheatherTalk").GetComponent<UILabel>();
		Assert.Equal("[FFFFFF][FCD000]小明[-]你好[-]", talk.text);
		Assert.True(picture.GetComponent<TweenRotation>().enabled);
		// the first tap only ends the caption's scroll; the next one goes on
		UICamera.Click(Find(root, "BtnContinue"));
		// The caption text is unchanged by the first tap.
		Assert.Equal("[FFFFFF][FCD000]小明[-]你好[-]", talk.text);
		// The second tap comes after 30 steps. Its callback and the emptied label follow within
		// five more steps.
		for (int i = 0; i < 30; i++) Host.Step(0.1f);
		UICamera.Click(Find(root, "BtnContinue"));
		for (int i = 0; i < 5; i++) Host.Step(0.1f);
		Assert.Equal(new ArrayList { "play", "talk" }, done);
		Assert.Equal(string.Empty, talk.text);

		// EndTheater's callback runs within 12 steps. By then the clone under the root is
		// destroyed and the static is null.
		Theather.uiTheather.EndTheater(() => done.Add("end"));
		for (int i = 0; i < 12; i++) Host.Step(0.1f);
		Assert.Equal(new ArrayList { "play", "talk", "end" }, done);
		Assert.Null(Theather.uiTheather);
		Assert.Null(Find(root, "Theather(Clone)"));
	}
}
