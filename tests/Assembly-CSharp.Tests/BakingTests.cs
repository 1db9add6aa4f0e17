/*
 * Builds in code the café room's ovens, menu bar and bake room, and tests baking through them. The
 * tests cover reaping a ripe oven, starting a bake, adding materials, the special bake item,
 * buying the next oven, the turbo offer and a full storage. OvenScene.Start must come first in
 * each test: it starts offline, loads the recipes and the story, loads oven 0 with the given
 * level, recipe and end time, clears room statics and builds the room. The tests then click with
 * UICamera.Click, advance with OvenScene.Steps, and read the results back from Oven, Storage and
 * Player.myPlayer.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The café room's ovens as the Room scene holds them (its prefabs are engine assets): built here for the baking and recipe tests.
public static class OvenScene
{
	public static UiOven oven;
	public static UiOven locked; // the next oven, not bought yet
	public static UiMainMenu menu;

	// the offline start, then the story's recipes, its answer (the story's storage) and the player's ovens as entering the Room loads them
	public static void Start(int ovenLevel, string recipeId, string endTime, int extraSkill, int bakeExpCnt)
	{
		GameFixture.StartOffline();
		BaseRecipe.LoadXml("Role01", "dao/BaseRecipeRole01");
		Save2DB.LoadStory("continue", "Role01", null, 0, 0, null);
		// The oven list is static, so setting it to null drops an earlier test's ovens before oven
		// 0 is loaded.
		Oven.arryOvens = null;
		// The end time is a yyyyMMddHHmmss string. Ripe, which lies far in the past, makes the
		// oven reapable at once. "00000000000000" with an empty recipe leaves it in the Normal
		// state, and a time ten minutes ahead keeps it Baking.
		Oven.loadOven(0, "Oven01", ovenLevel, recipeId, endTime, extraSkill, bakeExpCnt, 0, 0);
		UiRoom.isPauseEventCheck = false;
		UiLoading.isLoading = false; // a curtain of an earlier scene, destroyed mid-fade
		// A recipe level-up screen kept from an earlier test is cleared here.
		UiRecipeLevelUp.uiRecipeLevelUp = null;
		BuildRoom();
	}

	// UiRoom, the info bar, the master SD and the first oven with what UiOven looks up
	static void BuildRoom()
	{
		GameObject room = new GameObject("UiRoom");
		room.SetActive(false); // the Room scene's own Start is not under test: only the singleton and its prefab
		UiRoom.uiRoom = room.AddComponent<UiRoom>();
		// Reaped cookies jump under RoomFront, which is where the reap test counts its RewardJump
		// objects.
		UiRoom.RoomFront = new GameObject("03_RoomFront");
		// The jumping cookie's prefab has its tweens, its RewardJump script, and the DelayControl
		// and FX_Particle_RecipeUp children.
		GameObject jump = GameFixture.Prefab("CookieJump");
		jump.AddComponent<UITexture>();
		jump.AddComponent<TweenPosition>();
		jump.AddComponent<TweenColor>();
		jump.AddComponent<TweenScale>();
		jump.AddComponent<RewardJump>();
		GameFixture.Child<UITexture>(jump, "DelayControl");
		GameFixture.Child<ParticleSystem>(jump, "FX_Particle_RecipeUp");
		UiRoom.uiRoom.prefebCookieJump = jump;

		GameObject varJump = GameFixture.Prefab("VarJump");
		varJump.AddComponent<PlayerVarJump>();
		GameFixture.Child<UITexture>(varJump, "Picture");
		GameFixture.Child<TweenAlpha>(varJump, "LabelAdd");
		GameFixture.Child<UILabel>(varJump, "LabelAdd");
		GameObject bar = new GameObject("UiMainMenu");
		// The bar stays inactive while UiMainMenu and its LabelAP and LabelExp labels are added,
		// and is activated only once they are there.
		bar.SetActive(false);
		menu = bar.AddComponent<UiMainMenu>();
		menu.prefabVarJump = varJump;
		GameFixture.Child<UILabel>(bar, "LabelAP");
		GameFixture.Child<UILabel>(bar, "LabelExp");
		bar.SetActive(true);

		GameObject cam = new GameObject("Main Camera");
		// MainCamera is the tag that Unity's Camera.main looks for.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		new GameObject("Role00SD").AddComponent<RoleSD>();
		GameObject ovens = new GameObject("Ovens");
		oven = BuildOven(ovens, "Oven_01");
		locked = BuildOven(ovens, "Oven_02");
		// The array's order matches the oven indexes: Oven_01 is index 0, which Start loads, and
		// Oven_02 is index 1, the oven that is bought in the buy test.
		UiRoom.arrayOvens = new GameObject[] { oven.gameObject, locked.gameObject };
		oven.InitalOven();
		locked.InitalOven();
	}

	static UiOven BuildOven(GameObject ovens, string name)
	{
		// "Room" plus the name gives RoomOven_01 and RoomOven_02, which the buy test finds by
		// name. There, the OvenLock child is active until the oven is bought.
		GameObject roomOven = new GameObject("Room" + name);
		roomOven.AddComponent<SpriteRenderer>();
		GameFixture.Child<Transform>(roomOven, "OvenLock");
		UiOven uiOven = GameFixture.Child<UiOven>(ovens, name);
		uiOven.gameObject.AddComponent<BoxCollider>();
		// Shows reads these textures: textureArrow while the oven can start a bake, textureClock
		// while it is baking, and textureHarvest when it is ripe.
		foreach (string t in new[] { "textureArrow", "textureHelping", "textureClock", "textureHarvest", "CompletedStar", "textureClock/textureCookie", "textureHarvest/textureCookie" })
			GameFixture.Child<UITexture>(uiOven.gameObject, t);
		GameFixture.Child<UILabel>(uiOven.gameObject, "textureClock/labelTime");
		uiOven.prefebSomke1 = GameFixture.Prefab("Smoke");
		uiOven.prefebHelp = GameFixture.Prefab("Help");
		uiOven.prefebLevelUp = GameFixture.Prefab("OvenLevelUp");
		GameFixture.Child<TweenAlpha>(uiOven.prefebLevelUp, "Star");
		return uiOven;
	}

	// the oven's button (its prefab sends the click to ClickOven)
	public static void ClickOven(UiOven target = null)
	{
		if (target == null) target = oven;
		// A new UIButton is added on every call and wired to ClickOven as the oven's own button
		// would be. The oven object is then clicked.
		UIButton btn = target.gameObject.AddComponent<UIButton>();
		EventDelegate.Add(btn.onClick, target.ClickOven);
		UICamera.Click(target.gameObject);
	}

	// the pop-up message of the Main scene's root (kept over every level)
	public static GameObject PopMsg()
	{
		GameObject pop = new GameObject("UiPopMsg");
		UiPopMsg popMsg = pop.AddComponent<UiPopMsg>();
		popMsg.prefab = GameFixture.PopMsgPrefab();
		popMsg.prefabBuyAsk = GameFixture.BuyAskPrefab();
		Host.Step(0.1f);
		return pop;
	}

	public static bool Shows(string child, UiOven target = null)
	{
		// Only the child's own active flag counts, not its parents'. A child path that does not
		// exist throws.
		return (target ?? oven).transform.Find(child).gameObject.activeSelf;
	}

	public static void Steps(int count)
	{
		// Each step is one Host.Step of 0.1, so Steps(40) is 40 of them.
		for (int i = 0; i < count; i++) Host.Step(0.1f);
	}
}

public class BakingTests
{
	const string Ripe = "20000101000000"; // an end time long past

	[Fact]
	public void ReapingARipeOvenPutsOneCookiePerOvenLevelInStorage()
	{
		// Level 2, recipe A01, ripe, with a bakeExpCnt of 12: the reap should give two A01_0
		// cookies, one per oven level, and 12 exp.
		OvenScene.Start(2, "A01", Ripe, 0, 12);
		int exp = Player.myPlayer.exp;
		Assert.True(OvenScene.Shows("textureHarvest"));
		Assert.False(OvenScene.Shows("textureArrow"));

		OvenScene.ClickOven();
		OvenScene.Steps(3);
		// Three steps in, there is one jumping cookie named jumpObjA01 for each cookie reaped.
		// Forty steps later they are gone and the cookies are in storage.
		Assert.Equal(2, System.Array.FindAll(UiRoom.RoomFront.GetComponentsInChildren<RewardJump>(), j => j.name == "jumpObjA01").Length);
		OvenScene.Steps(40);

		Assert.Equal(2, Storage.GetStorageCount("COOKIE", "A01_0"));
		Assert.Equal(exp + 12, Player.myPlayer.exp);
		Assert.Equal("Normal", Oven.getOvenByIndex(0).getOvenState());
		Assert.True(OvenScene.oven.gameObject.activeSelf);
		Assert.True(OvenScene.Shows("textureArrow"));
		Assert.False(OvenScene.Shows("textureHarvest"));
		Assert.Empty(UiRoom.RoomFront.GetComponentsInChildren<RewardJump>()); // the jumping cookies are gone
	}

	[Fact]
	public void BakingTakesTheRecipesTimeAndCostsActionPointsAndAHelpingMasterShortensIt()
	{
		// With no recipe and an all-zero end time, oven 0 is idle at level 2.
		OvenScene.Start(2, string.Empty, "00000000000000", 0, 0);
		Assert.Equal("Normal", Oven.getOvenByIndex(0).getOvenState());
		UiBakeRoom bake = new GameObject("UiBakeRoom").AddComponent<UiBakeRoom>();
		UIButton btn = GameFixture.Child<UIButton>(bake.gameObject, "BtnStartBake");
		// Only BtnStartBake is wired, to ClickBake. recipeNow and nowBakeIndex choose the recipe
		// and the oven that the click bakes.
		EventDelegate.Add(btn.onClick, bake.ClickBake);
		Host.Step(0.1f);
		UiBakeRoom.recipeNow = BaseRecipe.getRecipeByID("A01");
		UiBakeRoom.nowBakeIndex = 0;
		Player.myPlayer.actionPoint = 20;
		Player.myPlayer.updateActionTime = DateTime.Now; // the next AP back (by the clock) is minutes away
		Player.myPlayer.actionPointMax = 30;

		UICamera.Click(btn.gameObject);
		Oven baking = Oven.getOvenByIndex(0);
		Assert.Equal("Baking", baking.getOvenState());
		// A01 bakes for about a minute. The end time is 58 to 60 seconds ahead, which leaves room
		// for the time the click itself took, and the clock label reads "00:5…".
		Assert.InRange((baking.endTime.Value - DateTime.Now).TotalSeconds, 58, 60);
		Assert.Equal(15, Player.myPlayer.actionPoint); // spendEnergy 5 on an oven above level 1
		// The menu bar's AP label shows the new 15 right after the bake.
		Assert.StartsWith("15/", GameFixture.Child<UILabel>(OvenScene.menu.gameObject, "LabelAP").text);
		// The oven picture is refreshed by hand before its textures are read.
		OvenScene.oven.RefreshOvenPicture();
		Assert.True(OvenScene.Shows("textureClock"));
		Assert.StartsWith("00:5", OvenScene.oven.transform.Find("textureClock/labelTime").GetComponent<UILabel>().text);
		Assert.False(OvenScene.Shows("textureArrow"));

		// a master helps: every baking oven is ready at once, and bakes are short while the help lasts
		OvenScene.menu.SetMasterHelp("Role01", true);
		// After these two calls, oven 0, which was baking, is Reap and shows its harvest texture.
		Oven.setOvensStatus2Reap();
		UiRoom.HelpAllOvens();
		Assert.Equal("Reap", baking.getOvenState());
		Assert.True(OvenScene.Shows("textureHarvest"));
		// A level 1 oven is loaded at index 1. While the help lasts, its bake ends bakeHelpTime
		// ahead, less up to two seconds for the time the click took.
		Oven.loadOven(1, "Oven02", 1, string.Empty, string.Empty, 0, 0, 0, 0);
		UiBakeRoom.nowBakeIndex = 1;
		UICamera.Click(btn.gameObject);
		Oven second = Oven.getOvenByIndex(1);
		Assert.InRange((second.endTime.Value - DateTime.Now).TotalSeconds, BaseParameters.bakeHelpTime - 2, BaseParameters.bakeHelpTime);
		Assert.Equal(15, Player.myPlayer.actionPoint); // a level 1 oven bakes for free
	}

	// UiBakeRoom (the bake room of the Room scene) with its prefabs: the room, the material bubbles and menu, the skill bar's star
	static UiBakeRoom BuildBakeRoom()
	{
		UiBakeRoom bake = new GameObject("UiBakeRoom").AddComponent<UiBakeRoom>();
		GameFixture.Child<UIButton>(bake.gameObject, "BtnClose");
		GameFixture.Child<UIButton>(bake.gameObject, "BtnStartBake");
		GameFixture.Child<UILabel>(bake.gameObject, "BtnStartBake/Label_Info");
		// Every path below is one that the bake room or its parts look up. A MaterialList clone is
		// one row of the material menu, and its Label_Money shows how many of that material are in
		// storage.
		GameObject room = bake.prefabRoom = GameFixture.Prefab("BakeRoom");
		GameFixture.Child<UIPanel>(room, "UiPanelMatInfo");
		UiMatInfo mats = GameFixture.Child<UiMatInfo>(room, "UiPanelMatInfo");
		mats.prefabBubble = GameFixture.Prefab("Bubble");
		mats.prefabBubble.AddComponent<UIButton>();
		GameFixture.Child<UITexture>(mats.prefabBubble, "TextureMat");
		GameFixture.Child<UILabel>(mats.prefabBubble, "LabelCnt");
		GameFixture.Child<UITexture>(room, "UiPanelMatInfo/TextureDemo");
		GameFixture.Child<UIButton>(room, "UiPanelMatInfo/TextureDemo");
		GameFixture.Child<UITexture>(room, "UiPanelMatInfo/TextureHappyCookie");
		GameFixture.Child<UILabel>(room, "UiPanelMatInfo/SkillBar/LabelSkill");
		GameFixture.Child<UIPanel>(room, "UiPanelMatInfo/SkillBar/BarBlue");
		GameFixture.Child<UILabel>(room, "UiPanelMatInfo/LabelSubRate");
		GameFixture.Child<UIPanel>(room, "UiPanelTop");
		GameFixture.Child<UILabel>(room, "UiPanelTop/EnjoySubject/Label");
		GameFixture.Child<EnjoySubject>(room, "UiPanelTop/EnjoySubject");
		UiTitlePlayerInfo title = GameFixture.Child<UiTitlePlayerInfo>(room, "UiPanelTop/UiTitlePlayerInfo");
		title.prefabInfo = GameFixture.Prefab("TitleInfo");
		GameFixture.Child<UITexture>(title.prefabInfo, "TextureIcon");
		GameFixture.Child<UILabel>(title.prefabInfo, "LabelInfo");
		UiMaterialMenu menu = GameFixture.Child<UiMaterialMenu>(room, "UiPanelTop/UiMaterialMenu");
		menu.prefab = GameFixture.Prefab("MaterialMenu");
		GameFixture.Child<Transform>(menu.prefab, "ScrollMateriaMenu/PanelMateriaList");
		GameObject item = menu.preMenuList = GameFixture.Prefab("MaterialList");
		item.AddComponent<UITexture>();
		item.AddComponent<UIButton>();
		GameFixture.Child<UITexture>(item, "Texture_CoinType");
		GameFixture.Child<UILabel>(item, "Label_Money");
		GameFixture.Child<UILabel>(item, "Label_Info");
		GameFixture.Child<UITexture>(item, "Texture_Demo");
		foreach (string l in new[] { "UiResultExpect/Label_Coin", "UiResultExpect/Label_Gem", "UiResultExpect/Label_Exp", "LabelTip" })
			GameFixture.Child<UILabel>(room, l);
		// This star prefab is shown on the skill bar when the bake gains a star. Its
		// SkillStarEffect has a shine prefab of its own.
		bake.prefabBarStar = GameFixture.Prefab("BarStar");
		bake.prefabBarStar.AddComponent<UITexture>();
		SkillStarEffect star = bake.prefabBarStar.AddComponent<SkillStarEffect>();
		star.prefabBarStar = GameFixture.Prefab("BarStarShine");
		star.prefabBarStar.AddComponent<UITexture>();
		star.prefabBarStar.AddComponent<SkillStarEffect>();
		bake.preSubspeciesEffect = GameFixture.Prefab("SubspeciesEffect");
		bake.preSubspeciesEffect.AddComponent<SubspeciesEffect>();
		return bake;
	}

	[Fact]
	public void MaterialsPutInTheBakeRoomRaiseThePraiseOfTheBakeAndAreUsedUp()
	{
		OvenScene.Start(2, string.Empty, "00000000000000", 0, 0);
		BaseRecipe a01 = BaseRecipe.getRecipeByID("A01");
		a01.isUnlock = true;
		a01.praise = 90; // 10 short of a star
		Player.myPlayer.actionPoint = 20;
		Player.myPlayer.updateActionTime = DateTime.Now; // the next AP back (by the clock) is minutes away
		// The recipe book comes from RecipeTests.
		UiRecipeList list = RecipeTests.BuildRecipeList();
		UiBakeRoom bake = BuildBakeRoom();
		Host.Step(0.1f);
		UiBakeRoom.nowBakeIndex = 0;
		// With A01 unlocked, opening the book at A01 shows its BtnAddToBake.
		list.openGui("A01");
		OvenScene.Steps(5);
		GameObject addToBake = list.gameObject.getChildGameObject("PanelBakeMenu/BtnAddToBake");
		Assert.True(addToBake.activeSelf);

		UICamera.Click(addToBake); // bake with materials: the bake room opens
		OvenScene.Steps(15);
		// When the bake room opens, the recipe book has no children left.
		Assert.Equal(0, list.transform.childCount);
		// Items are found by their storage count, so both are looked up before any click changes
		// the counts. After two clicks, flour reads "8".
		UIButton flour = MaterialItem(bake, "10"); // M001: 10 in storage
		UIButton sugar = MaterialItem(bake, "8"); // M002
		UICamera.Click(flour.gameObject);
		UICamera.Click(flour.gameObject);
		UICamera.Click(sugar.gameObject);
		OvenScene.Steps(10);

		// The materials come out of storage as soon as they are put in: M001 goes from 10 to 8 and
		// M002 from 8 to 7.
		Assert.Equal(8, Storage.GetStorageCount("MAT", "M001"));
		Assert.Equal(7, Storage.GetStorageCount("MAT", "M002"));
		Assert.Equal("8", flour.gameObject.GetComponent<UILabel>("Label_Money").text);
		// Bubble_0 is the first material put in, and its count reads "x2".
		Assert.Equal("x2", bake.gameObject.GetComponent<UILabel>("Bubble_0/LabelCnt").text);
		Assert.Equal(170 * 1.2f * 2, bake.gameObject.GetComponent<UIPanel>("BarBlue").baseClipRegion.z, 2); // praise 90 + 2x20 + 10: one star and 40 of the next 200
		Assert.Single(bake.gameObject.getChildGameObject("SkillBar").GetComponentsInChildren<SkillStarEffect>()); // the star it gained
		Assert.Equal(string.Empty, bake.gameObject.GetComponent<UILabel>("LabelTip").text);

		UICamera.Click(bake.transform.Find("BtnStartBake").gameObject);
		OvenScene.Steps(10);
		Oven oven = Oven.getOvenByIndex(0);
		Assert.Equal("Baking", oven.getOvenState());
		Assert.Equal(50, oven.extraSkill); // the praise the reap will add on
		Assert.Equal(12, oven.bakeExpCnt);
		Assert.Equal(15, Player.myPlayer.actionPoint);
		// After the bake starts, the bake room's parts are gone and the loading curtain is not
		// running.
		Assert.Null(bake.gameObject.getChildGameObject("UiPanelMatInfo")); // back in the room
		Assert.False(UiLoading.isLoading);
	}

	static UIButton MaterialItem(UiBakeRoom bake, string storageCount)
	{
		// Among the MaterialList clones, this picks the first whose Label_Money equals the count,
		// or null if there is none. If two materials had the same count, it would give the first.
		UIButton[] items = System.Array.FindAll(bake.GetComponentsInChildren<UIButton>(), b => b.name == "MaterialList(Clone)");
		return System.Array.Find(items, b => b.gameObject.GetComponent<UILabel>("Label_Money").text == storageCount);
	}

	[Fact]
	public void WithTheSpecialBakeItemAStarredRecipesElementsAddPraiseAndAChanceOfAHappyCookie()
	{
		OvenScene.Start(2, string.Empty, "00000000000000", 0, 0);
		BaseRecipe a01 = BaseRecipe.getRecipeByID("A01");
		a01.isUnlock = true;
		a01.praise = 150; // one star
		UiBakeRoom bake = BuildBakeRoom();
		Host.Step(0.1f);
		UiBakeRoom.recipeNow = a01;
		UiBakeRoom.nowBakeIndex = 0;
		bake.openGui(); // as the recipe book's "add to bake" opens it
		OvenScene.Steps(5);
		// With a one-star recipe, the tip offers the special bake, and M004, with 3 in storage, is
		// among the items.
		Assert.Equal(AllTag.BaketSpecialMsgTip1, bake.gameObject.GetComponent<UILabel>("LabelTip").text);
		Assert.NotNull(MaterialItem(bake, "3")); // the special material M004 is offered too

		UICamera.Click(MaterialItem(bake, "10").gameObject); // M001, the recipe's element1: extra praise
		GameObject demo = bake.gameObject.getChildGameObject("UiPanelMatInfo/TextureDemo");
		Assert.NotNull(demo.GetComponentInChildren<SubspeciesEffect>());
		UICamera.Click(MaterialItem(bake, "8").gameObject); // M002, element2: the happy cookie's chance
		// M002's count dropped from 8 to 7 with the click above, so this click puts M002 in a
		// second time. This matches the 20 + 2 * 10 checked in extraSkill below.
		UICamera.Click(MaterialItem(bake, "7").gameObject);
		OvenScene.Steps(10);
		Assert.Null(demo.GetComponentInChildren<SubspeciesEffect>()); // the effect is gone
		Assert.True(bake.gameObject.getChildGameObject("TextureHappyCookie").activeSelf);
		// After the two element2 materials, the happy cookie chance reads 20.
		Assert.Equal(AllTag.SubspeciesRate.Replace("#num#", "20"), bake.gameObject.GetComponent<UILabel>("LabelSubRate").text);

		UICamera.Click(bake.transform.Find("BtnStartBake").gameObject);
		OvenScene.Steps(10);
		Oven oven = Oven.getOvenByIndex(0);
		// The two element2 materials give twice BaseParameters.subSpecies1Rate.
		Assert.Equal(2 * BaseParameters.subSpecies1Rate, oven.subspecies1Rate);
		Assert.Equal(0, oven.subspecies2Rate); // two stars needed
		Assert.Equal(20 + 2 * 10 + 20, oven.extraSkill); // the materials' praise and element1's extra
	}

	[Fact]
	public void TheNextOvenIsBoughtWithCoinsAndThenReadyToBake()
	{
		// Oven 0 is at level 1, and Oven_02 is the next oven, not bought yet.
		OvenScene.Start(1, string.Empty, "00000000000000", 0, 0);
		OvenScene.locked.RefreshOvenPicture();
		Assert.Equal(0f, OvenScene.locked.transform.Find("textureArrow").GetComponent<UITexture>().alpha); // locked: no arrow to bake
		Assert.True(GameObject.Find("RoomOven_02").transform.Find("OvenLock").gameObject.activeSelf);
		GameObject pop = OvenScene.PopMsg();
		int coin = Player.myPlayer.gameCoin;

		// Clicking the locked oven asks whether to buy it.
		OvenScene.ClickOven(OvenScene.locked);
		Assert.Equal(AllTag.ItemMsgBuySubject, pop.GetComponent<UILabel>("LabelSubject").text);
		UICamera.Click(pop.getChildGameObject("BtnShort1")); // pay
		OvenScene.Steps(15);

		// The oven costs 300 coins. Afterwards the player owns two ovens, and the new one is level
		// 1 and idle.
		Assert.Equal(coin - 300, Player.myPlayer.gameCoin);
		Assert.Equal(2, Oven.getOvenOwens());
		Assert.Equal(1, Oven.getOvenByIndex(1).level);
		Assert.Equal("Normal", Oven.getOvenByIndex(1).getOvenState());
		Assert.False(GameObject.Find("RoomOven_02").transform.Find("OvenLock").gameObject.activeSelf);
		Assert.True(OvenScene.Shows("textureArrow", OvenScene.locked));
		Assert.Null(GameObject.Find("RoomOven_02").transform.Find("OvenLevelUp(Clone)")); // the effect played and went
		// The room's event check is not left paused after the purchase.
		Assert.False(UiRoom.isPauseEventCheck);
	}

	[Fact]
	public void ClickingABakingOvenOffersTheTurboItemAndTakesNoCookie()
	{
		// The end time is ten minutes ahead, written as yyyyMMddHHmmss, the format loadOven takes.
		OvenScene.Start(1, "A01", DateTime.Now.AddMinutes(10).ToString("yyyyMMddHHmmss"), 0, 10);
		GameObject pop = OvenScene.PopMsg();

		OvenScene.ClickOven();
		OvenScene.Steps(20);

		// The pop-up's subject is ItemMsgUseSubject with #name# replaced by the name of the
		// OvenTurbo article. No cookie is taken, and the oven keeps baking.
		Assert.Equal(AllTag.ItemMsgUseSubject.Replace("#name#", BaseArticle.GetBaseArticleById("OvenTurbo").name), pop.GetComponent<UILabel>("Background/LabelSubject").text);
		Assert.Equal(0, Storage.GetStorageCount("COOKIE", "A01_0"));
		Assert.Equal("Baking", Oven.getOvenByIndex(0).getOvenState());
	}

	[Fact]
	public void AFullCookieStorageKeepsTheCookiesInTheOven()
	{
		OvenScene.Start(1, "A01", Ripe, 0, 10);
		// The cookie storage is filled to its maximum with A02_1, leaving no room for the reap.
		Storage.AddStorage("COOKIE", "A02_1", BaseParameters.GetMaxStorageCookie());
		GameObject pop = OvenScene.PopMsg();

		OvenScene.ClickOven();
		OvenScene.Steps(20);

		// The storage-full message shows, and the oven stays Reap with its harvest texture
		// visible.
		Assert.Equal(AllTag.StorageMsgFull, pop.GetComponent<UILabel>("Label_Title").text);
		Assert.Equal(0, Storage.GetStorageCount("COOKIE", "A01_0"));
		Assert.Equal("Reap", Oven.getOvenByIndex(0).getOvenState());
		Assert.True(OvenScene.Shows("textureHarvest"));
	}
}
