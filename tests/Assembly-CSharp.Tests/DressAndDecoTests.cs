/*
 * Runs the dress and decoration screens inside an offline home built by EnterHome. A level builder
 * fakes the MainRoom level's room and front UI, and StartInLevel then adds a UI root with loading
 * and pop-up components. OpenDress and OpenDeco build each screen's prefabs before opening it. The
 * tests click items, tabs and pop-up buttons, then check what is worn or placed, storage counts,
 * comfort totals, and what is saved to Player.myPlayer.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Dress (UiDress, DressDemo, DressMode, BaseDress); decoration (UiDecoMenu, UiDecoDemo).
public class DressAndDecoTests
{
	static T C<T>(GameObject parent, string path) where T : Component { return GameFixture.Child<T>(parent, path); }

	/// <summary>
	/// Looks up a child of root by name or slash path.
	/// </summary>
	static GameObject Find(GameObject root, string name) { return EnjoyGameObject.getChildGameObject(root, name); }

	static string Text(GameObject root, string name) { return Find(root, name).GetComponent<UILabel>().text; }

	/// <summary>
	/// Text of the content label in the first pop-up message under root.
	/// </summary>
	static string PopText(GameObject root)
	{
		return Text(Find(root, "PopMsg(Clone)"), "Texture_IconType/Label_Content");
	}

	/// <summary>
	/// Builds the dress screen's main, page-tab and item prefabs on root, lets UiDress start, opens
	/// it, and steps one second so the opening finishes. A RoleShot object is put in the scene
	/// first.
	/// </summary>
	static UiDress OpenDress(GameObject root)
	{
		new GameObject("RoleShot").AddComponent<RoleShot>();
		UiDress dress = root.AddComponent<UiDress>();
		GameObject main = dress.prefabMain = GameFixture.Prefab("DressMain");
		C<UITexture>(main, "Background");
		C<UITexture>(main, "Background/DeleteBlack");
		C<UITexture>(main, "Background/TopSubject");
		C<UIButton>(main, "Background/TopSubject/BtnClose");
		// Both mode buttons get a DressMode, a button, a collider, a ModeOn marker and a label.
		foreach (string mode in new[] { "BtnModeDress", "BtnModeDelete" })
		{
			C<DressMode>(main, "Background/TopSubject/" + mode);
			C<UIButton>(main, "Background/TopSubject/" + mode);
			C<BoxCollider>(main, "Background/TopSubject/" + mode);
			C<UITexture>(main, "Background/TopSubject/" + mode + "/ModeOn");
			C<UILabel>(main, "Background/TopSubject/" + mode + "/LabelMode");
		}
		C<Transform>(main, "Background/Frame");
		C<UIPanel>(main, "Background/DressMenu");
		C<UILabel>(main, "Background/DressMenu/LabelStorage");
		C<UILabel>(main, "Background/DressMenu/LabelEnergy");
		C<UIButton>(main, "Background/DressMenu/BtnAddStorage");
		C<Transform>(main, "Background/DressMenu/PageScrollView/PageContents");
		C<UIScrollView>(main, "Background/DressMenu/ItemScrollView");
		C<Transform>(main, "Background/DressMenu/ItemScrollView/ItemContents");
		dress.prefabPage = GameFixture.Prefab("Page");
		dress.prefabPage.AddComponent<TagPageSprite>();
		dress.prefabPage.AddComponent<UIButton>();
		C<UITexture>(dress.prefabPage, "Selected");
		C<UISprite>(dress.prefabPage, "SpriteDemo");
		dress.prefabDemo = GameFixture.Prefab("Demo");
		dress.prefabDemo.AddComponent<DressDemo>();
		dress.prefabDemo.AddComponent<UIButton>();
		C<UITexture>(dress.prefabDemo, "Picture");
		C<UILabel>(dress.prefabDemo, "LabelItemName");
		C<UITexture>(dress.prefabDemo, "Selected");
		C<UILabel>(dress.prefabDemo, "ModeDelete/LabelComfortable");
		C<UITexture>(dress.prefabDemo, "ModeDelete");
		// One step before OpenGui so UiDress has started.
		Host.Step(0.1f);
		dress.OpenGui();
		for (int i = 0; i < 10; i++) Host.Step(0.1f);
		return dress;
	}

	/// <summary>
	/// An item counts as worn when its Selected texture is enabled.
	/// </summary>
	static bool Worn(GameObject root, string demo)
	{
		return Find(root, demo).transform.Find("Selected").GetComponent<UITexture>().enabled;
	}

	[Fact]
	public void DressScreenPutsOnOwnedClothesOneASlotAndSavesThemAsThePlayers()
	{
		GameObject root = EnterHome(); // the member's dresses: Dress01, Dress02, Hair01
		OpenDress(root);
		GameObject items = Find(root, "ItemContents");
		// Three owned items out of 50 places.
		Assert.Equal("衣物收納：3/50", Text(root, "LabelStorage"));
		Assert.Equal("穿搭舒適度：35", Text(root, "LabelEnergy"));
		// Only two rows for three owned items: the opening tab lists the two dresses, and the hair
		// shows under Tag_Hair.
		Assert.Equal(2, items.transform.childCount);
		Assert.Equal("女僕裝", Text(Find(items, "Dress_Dress01"), "LabelItemName"));

		UICamera.Click(Find(items, "Dress_Dress01"));
		Assert.True(Worn(items, "Dress_Dress01"));
		// another dress of the same slot takes its place
		UICamera.Click(Find(items, "Dress_Dress02"));
		Assert.False(Worn(items, "Dress_Dress01"));
		Assert.True(Worn(items, "Dress_Dress02"));

		UICamera.Click(Find(root, "Tag_Hair"));
		Host.Step(0.1f);
		Assert.NotNull(Find(items, "Hair_Hair01"));
		// Switching tabs removes the previous tab's rows.
		Assert.Null(Find(items, "Dress_Dress02"));
		UICamera.Click(Find(items, "Hair_Hair01"));

		// leaving asks to keep the new look; keeping it makes it the player's
		UICamera.Click(Find(root, "BtnClose"));
		// Nothing is saved to the player before the question is answered.
		Assert.Null(Player.myPlayer.arrayDresses);
		UICamera.Click(Find(Find(root, "PopMsg(Clone)"), "BtnShort1"));
		Host.Step(0.1f);
		// Saved in slot order, dress before hair; Dress02 replaced Dress01.
		Assert.Equal(new[] { "Dress/Dress02", "Hair/Hair01" }, Dresses(Player.myPlayer.arrayDresses));
		Assert.Null(Find(root, "DressMain(Clone)"));
		Assert.True(GameObject.Find("Room").activeSelf);
	}

	[Fact]
	public void DeleteModeOpensWithTheDailyQuestAndThrowsAWornDressAwayFromStorageAndLook()
	{
		GameObject root = EnterHome();
		// Dress01 is already worn when the screen opens.
		Player.myPlayer.arrayDresses = new ArrayList { DressItem.loadDress("Dress", "Dress01") };
		OpenDress(root);
		GameObject items = Find(root, "ItemContents");
		Assert.True(Worn(items, "Dress_Dress01"));

		// Delete mode shows the dark overlay, the delete marker on each row, and the button's
		// ModeOn marker.
		UICamera.Click(Find(root, "BtnModeDelete"));
		Assert.True(Find(root, "DeleteBlack").activeSelf);
		Assert.True(Find(Find(items, "Dress_Dress01"), "ModeDelete").activeSelf);
		Assert.True(Find(Find(root, "BtnModeDelete"), "ModeOn").activeSelf);
		UICamera.Click(Find(items, "Dress_Dress01"));
		// The throw-away is confirmed with the first button of the buy-ask pop-up.
		UICamera.Click(Find(Find(root, "PopBuyAsk(Clone)"), "BtnShort1"));
		Host.Step(0.1f);
		Assert.Equal(0, Storage.GetStorageCount("DRESS", "Dress01"));
		Assert.Empty(Player.myPlayer.arrayDresses);
		Assert.Null(Find(items, "Dress_Dress01"));
		// Storage goes from 3 to 2 out of 50.
		Assert.Equal("衣物收納：2/50", Text(root, "LabelStorage"));

		// saved already: leaving asks nothing
		UICamera.Click(Find(root, "BtnClose"));
		Host.Step(0.1f);
		Assert.Null(Find(root, "DressMain(Clone)"));
		Assert.Null(Find(root, "PopMsg(Clone)"));
	}

	[Fact]
	public void MoreDressStorageIsBoughtWithGemsOnlyWhenThePlayerHasThem()
	{
		GameObject root = EnterHome();
		Player.myPlayer.enjoyCoin = 10; // the store's 5 more places cost 20 gems
		OpenDress(root);
		UICamera.Click(Find(root, "BtnAddStorage"));
		UICamera.Click(Find(Find(root, "PopBuyAsk(Clone)"), "BtnShort1"));
		// With 10 gems, fewer than the 20 needed, the pop-up reports the shortage and nothing is
		// spent or added.
		Assert.Equal("[5F4725]" + AllTag.ItemMsgNoGemContent + "[-]", PopText(root));
		Assert.Equal(10, Player.myPlayer.enjoyCoin);
		Assert.Equal("衣物收納：3/50", Text(root, "LabelStorage"));

		Player.myPlayer.enjoyCoin = 40;
		UICamera.Click(Find(root, "BtnAddStorage"));
		UICamera.Click(Find(Find(root, "PopBuyAsk(Clone)"), "BtnShort1"));
		// 40 − 20 = 20 gems left. ART StorageDress becomes 5, and the capacity becomes 50 + 5 =
		// 55.
		Assert.Equal(20, Player.myPlayer.enjoyCoin);
		Assert.Equal(5, Storage.GetStorageCount("ART", "StorageDress"));
		Assert.Equal("衣物收納：3/55", Text(root, "LabelStorage"));
		Assert.Equal("儲值成功", Text(Find(root, "PopBuyAsk(Clone)"), "LabelSubject"));
	}

	/// <summary>
	/// Type/id pairs in list order; every entry must be a DressItem.
	/// </summary>
	static string[] Dresses(ArrayList list)
	{
		string[] names = new string[list.Count];
		for (int i = 0; i < list.Count; i++) names[i] = ((DressItem)list[i]).itemType + "/" + ((DressItem)list[i]).itemId;
		return names;
	}

	// the player's home as the menus enter it (Global loads the MainRoom level, built here as the engine
	// would: the Room with its decoration places and master, the room's UI with RoomFront), then the UI root
	static GameObject EnterHome(Action before = null)
	{
		GameFixture.StartOffline();
		Storage.AddStorage("EPISODE", "MyRoomEnter01"); // the first visit's story was seen
		// The callback runs after the offline start and before the level loads, so whatever it
		// changes shows in the built room.
		if (before != null) before();
		UiMainRoom.nowUid = Player.myPlayer.uid;
		// Records every level name and builds scene objects only for MainRoom.
		Host.levelBuilder = name =>
		{
			GameFixture.levels.Add(name);
			if (name != "MainRoom") return;
			new GameObject("Main Camera");
			GameObject room = new GameObject("Room");
			C<RoleSD>(room, "Role00SD");
			foreach (string pos in UiMainRoom.arrayDecoPos)
			{
				// Back positions are sprite renderers and the others are UI textures. The
				// decoration tests read Back_PosA's sprite and Front_PosC's texture.
				if (pos.StartsWith("Back")) C<SpriteRenderer>(room, pos);
				else C<UITexture>(room, pos);
			}
			C<AnimController>(room, "Back_PosE/Back_PosEAnim");
			GameObject front = new GameObject("MainRoom");
			// Built inactive and activated only after prefebRoleSign is set: Unity delays Awake on
			// an inactive object until it is activated.
			front.SetActive(false);
			UiMainRoom main = front.AddComponent<UiMainRoom>();
			foreach (string b in new[] { "RoomFront/Front_Arrow", "RoomFront/Front_Cookie" })
			{
				C<UITexture>(front, b);
				C<UIButton>(front, b);
			}
			C<UILabel>(front, "RoomFront/Front_Arrow/LabelTip");
			C<UILabel>(front, "RoomFront/Front_Cookie/CookieRestBg/LabelCookieRest");
			main.prefebRoleSign = GameFixture.Prefab("RoleSign");
			main.prefebRoleSign.AddComponent<RoleSign>();
			front.SetActive(true);
		};
		Global.EnjoyLoadLevel("MainRoom");
		// Thirty steps, three seconds, for the level load to finish.
		for (int i = 0; i < 30; i++) Host.Step(0.1f);
		return StartInLevel();
	}

	/// <summary>
	/// The UI root gets a loader and the pop-up component whose PopMsg and PopBuyAsk clones the
	/// tests click.
	/// </summary>
	static GameObject StartInLevel()
	{
		GameObject root = new GameObject("UI Root");
		UiLoading loading = root.AddComponent<UiLoading>();
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		C<UITexture>(loading.LoadingBackground, "LoadingBlack");
		C<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
		UiPopMsg pop = root.AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		Host.Step(0.1f);
		return root;
	}

	// the decoration screens: the room's preview (UiDecoDemo) and the menu of owned decorations (UiDecoMenu)
	static void OpenDeco(GameObject root)
	{
		UiDecoDemo demo = root.AddComponent<UiDecoDemo>();
		GameObject preview = demo.prefebDecoDemo = GameFixture.Prefab("DecoDemo");
		C<UITexture>(preview, "DecoDemo/DecoDelBlack");
		foreach (string b in new[] { "BtnDeco", "BtnDelFuniture", "BtnClose" }) C<UIButton>(preview, "DecoDemo/PageTop/" + b);
		foreach (string l in new[] { "BtnDeco", "TextureBtnDeco", "BtnDelFuniture", "TextureBtnDelFuniture" }) C<UILabel>(preview, "DecoDemo/PageTop/" + l + "/LabelInfo");
		C<UITexture>(preview, "DecoDemo/PageTop/TextureBtnDeco");
		C<UITexture>(preview, "DecoDemo/PageTop/TextureBtnDelFuniture");
		// One preview slot, Demo plus the position name, for each decoration position of the room.
		foreach (string pos in UiMainRoom.arrayDecoPos) C<UITexture>(preview, "DecoDemo/TextureDemo/Demo" + pos);
		UiDecoMenu menu = root.AddComponent<UiDecoMenu>();
		GameObject list = menu.prefebDecoMenu = GameFixture.Prefab("DecoMenu");
		C<UIButton>(list, "TextureStorage");
		C<UILabel>(list, "TextureStorage/labelInfo");
		C<UILabel>(list, "btnSuitable/labelInfo");
		C<UIScrollView>(list, "PageScrollView");
		C<UIGrid>(list, "PageScrollView/Contents");
		C<UIScrollView>(list, "ItemScrollView");
		C<UIGrid>(list, "ItemScrollView/ItemContents");
		menu.prefebPageAll = GameFixture.Prefab("DecoPage");
		menu.prefebPageAll.AddComponent<TagPageSprite>();
		menu.prefebPageAll.AddComponent<UIButton>();
		C<UITexture>(menu.prefebPageAll, "Selected");
		C<UISprite>(menu.prefebPageAll, "SpriteDemo");
		GameObject item = menu.prefebItems = GameFixture.Prefab("DecoItem");
		item.AddComponent<UIButton>();
		foreach (string t in new[] { "decoSel", "decoAnimIcon", "decoDel", "decoPicture" }) C<UITexture>(item, t);
		C<UILabel>(item, "decoDel/labelSuitable");
		C<UILabel>(item, "labelDecoInfo");
		Host.Step(0.1f);
		// Opened through the static instance that UiDecoDemo sets during the step above.
		UiDecoDemo.uiDecoDemo.openGui();
		for (int i = 0; i < 10; i++) Host.Step(0.1f);
	}

	[Fact]
	public void DecorationPlacesOwnedItemsInThePreviewAndSavingPutsThemInTheRoom()
	{
		GameObject root = EnterHome(); // the member's decorations: Wall01, Floor01, Desk01
		GameObject room = GameObject.Find("Room");
		OpenDeco(root);
		// The room is hidden while the decoration screen is open.
		Assert.False(room.activeSelf);
		GameObject items = Find(root, "ItemContents");
		Assert.Equal("收納系統：3/" + BaseParameters.GetMaxStorageDecoration(), Text(Find(root, "TextureStorage"), "labelInfo"));
		// The comfort total of the three owned items is 40.
		Assert.Equal("舒適度：40", Text(Find(root, "btnSuitable"), "labelInfo"));
		Assert.Equal("木頭牆壁", Text(Find(items, "DECORATIONWall01"), "labelDecoInfo"));

		UICamera.Click(Find(items, "DECORATIONWall01"));
		Assert.Equal("UI_Deco_Select", Find(items, "DECORATIONWall01/decoSel").GetComponent<UITexture>().mainTexture.name);
		// Selecting the wall marks its row and fills the Back_PosA preview slot.
		Assert.NotNull(Find(root, "DemoBack_PosA").GetComponent<UITexture>().mainTexture);
		UICamera.Click(Find(root, "Tag_Desk"));
		// The Desk tab removes the wall's row.
		Assert.Null(Find(items, "DECORATIONWall01"));
		UICamera.Click(Find(items, "DECORATIONDesk01"));

		// leaving asks to keep it; keeping it saves the player's decoration and the room shows it
		UICamera.Click(Find(root, "DecoDemo/PageTop/BtnClose"));
		UICamera.Click(Find(Find(root, "PopMsg(Clone)"), "BtnShort1"));
		Host.Step(0.1f);
		// Two items are saved, with the wall first.
		Assert.Equal(2, Player.myPlayer.arrayDecoItems.Count);
		Assert.Equal("Wall01", ((MemberDecoration)Player.myPlayer.arrayDecoItems[0]).itemId);
		Assert.Null(Find(root, "DecoDemo(Clone)"));
		Assert.Null(Find(root, "DecoMenu(Clone)"));
		Assert.True(room.activeSelf);
		Assert.NotNull(GameObject.Find("Back_PosA").GetComponent<SpriteRenderer>().sprite);
		Assert.NotNull(GameObject.Find("Front_PosC").GetComponent<UITexture>().mainTexture);
	}

	[Fact]
	public void ThrowingAPlacedDecorationAwayTakesItOutOfStorageAndTheRoomEvenWhenLeavingUnsaved()
	{
		// Wall01 is placed at Back_PosA before the home loads.
		GameObject root = EnterHome(() => Player.myPlayer.loadDeco("Back_PosA", "DECORATION", "Wall01"));
		Assert.NotNull(GameObject.Find("Back_PosA").GetComponent<SpriteRenderer>().sprite);
		OpenDeco(root);
		GameObject items = Find(root, "ItemContents");
		Assert.Equal("UI_Deco_Select", Find(items, "DECORATIONWall01/decoSel").GetComponent<UITexture>().mainTexture.name);

		UICamera.Click(Find(root, "BtnDelFuniture"));
		Assert.True(Find(root, "DecoDelBlack").activeSelf);
		// In delete mode each row shows its comfort value, 10 for the wall.
		Assert.Equal("10", Text(Find(items, "DECORATIONWall01"), "labelSuitable"));
		UICamera.Click(Find(items, "DECORATIONWall01"));
		UICamera.Click(Find(Find(root, "PopBuyAsk(Clone)"), "BtnShort1"));
		Assert.Equal(0, Storage.GetStorageCount("DECORATION", "Wall01"));
		Assert.Null(Find(items, "DECORATIONWall01"));
		// 40 − 10 = 30.
		Assert.Equal("舒適度：30", Text(Find(root, "btnSuitable"), "labelInfo"));

		// leaving without saving still keeps the room to what is left in storage
		UICamera.Click(Find(root, "DecoDemo/PageTop/BtnClose"));
		// The second button leaves without saving.
		UICamera.Click(Find(Find(root, "PopMsg(Clone)"), "BtnShort2"));
		Host.Step(0.1f);
		Assert.Empty(Player.myPlayer.arrayDecoItems);
		// Even unsaved, the thrown-away wall is gone from the player's decorations and from the
		// room.
		Assert.Null(GameObject.Find("Back_PosA").GetComponent<SpriteRenderer>().sprite);
	}
}
