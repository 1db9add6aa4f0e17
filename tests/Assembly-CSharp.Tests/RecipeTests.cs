/*
 * Exercises the recipe screens and praise rules: level-ups and sub-recipe unlocks when reaping an
 * oven, the recipe detail, the shared-cookie picker, the recipe book, the oven's recipe list, and
 * the praise-to-star thresholds. Each Build helper creates a component plus the prefab hierarchy
 * its open method finds by child path, so these paths must follow the names the screens look up.
 * Oven tests start through OvenScene, while the screen tests start with GameFixture.StartOffline
 * and, where needed, load the role's recipe table. Time advances only through OvenScene.Steps,
 * MainRoomTests.Steps or Host.Step. Praise values are chosen around the 100, 300 and 700
 * thresholds that PraiseTurnsIntoStars fixes.
 */
using UnityEngine;
using Xunit;

public class RecipeTests
{
	/// <summary>
	/// The time value that both reaping tests pass to OvenScene.Start.
	/// </summary>
	const string Ripe = "20000101000000";

	// UiRecipeLevelUp on the Room scene, with its prefabs (what OpenGui / OpenSubRecipe look up)
	static UiRecipeLevelUp BuildLevelUp()
	{
		GameObject go = new GameObject("UiRecipeLevelUp");
		// The object is inactive while UiRecipeLevelUp is added, so Unity holds back its Awake and
		// OnEnable until SetActive(true) below, after every prefab field is filled.
		go.SetActive(false);
		UiRecipeLevelUp up = go.AddComponent<UiRecipeLevelUp>();
		up.prefabClose = GameFixture.Prefab("Close");
		up.prefabClose.AddComponent<UIButton>();
		foreach (string main in new[] { "Main", "SubRecipe" })
		{
			GameObject m = GameFixture.Prefab(main);
			m.AddComponent<TweenScale>();
			GameFixture.Child<UITexture>(m, "Cookie");
			// Main and SubRecipe share one shape, a TweenScale plus a Cookie texture. The first
			// one goes to prefabMain and the second to prefabSubRecipt.
			if (main == "Main") up.prefabMain = m; else up.prefabSubRecipt = m;
		}
		up.prefabStar = GameFixture.Prefab("Star");
		GameFixture.Child<UITexture>(up.prefabStar, "StarFull");
		up.prefabEffect = GameFixture.Prefab("Effect");
		up.prefabEffect.AddComponent<ParticleSystem>();
		up.prefabShine = GameFixture.Prefab("Shine");
		up.prefabMessage = GameFixture.Prefab("Message");
		up.prefabMessage.AddComponent<TweenScale>();
		GameFixture.Child<UILabel>(up.prefabMessage, "LabelMessage");
		go.SetActive(true);
		return up;
	}

	static void CloseLevelUp(UiRecipeLevelUp up)
	{
		// The first UIButton found under the level-up is clicked. The tests expect this to close
		// the popup and, after five steps, show the oven again.
		UICamera.Click(up.GetComponentInChildren<UIButton>().gameObject);
		OvenScene.Steps(5);
	}

	[Fact]
	public void ReapingWithExtraPraiseLevelsTheRecipeAndShowsItsNewStars()
	{
		OvenScene.Start(2, "A01", Ripe, 10, 12);
		BaseRecipe recipe = BaseRecipe.getRecipeByID("A01");
		recipe.isUnlock = true;
		recipe.praise = 290; // one star, 10 short of two
		UiRecipeLevelUp up = BuildLevelUp();

		OvenScene.ClickOven();
		OvenScene.Steps(60);

		// Skill and bonus add up as 290 + 30 = 320, which crosses the 300 threshold and so also
		// earns the star bonus. Two StarFull textures are then expected to be enabled.
		Assert.Equal(330, recipe.praise); // skill 30 + skillBonus 10 for the star gained
		Assert.Equal(2, BaseRecipeLV.getPraiseLv(recipe.praise));
		Assert.Equal(2, recipe.gainTotal);
		Assert.Equal(2, Storage.GetStorageCount("COOKIE", "A01_2"));
		Assert.Equal(AllTag.RecipeUpMessage.Replace("#name#", recipe.name), up.GetComponentInChildren<UILabel>().text);
		UITexture[] stars = up.GetComponentsInChildren<UITexture>();
		Assert.Equal(2, System.Array.FindAll(stars, s => s.name == "StarFull" && s.enabled).Length);
		// While the popup is up, the oven is hidden. Closing it shows the oven again and clears
		// UiRoom.isPauseEventCheck.
		Assert.False(OvenScene.oven.gameObject.activeSelf);

		CloseLevelUp(up);
		Assert.True(OvenScene.oven.gameObject.activeSelf);
		Assert.False(UiRoom.isPauseEventCheck);
	}

	[Fact]
	public void AHappyCookieFromTheOvenUnlocksTheSubRecipe()
	{
		OvenScene.Start(2, "A01", Ripe, 0, 12);
		BaseRecipe recipe = BaseRecipe.getRecipeByID("A01");
		recipe.isUnlock = true;
		recipe.praise = 120;
		// With subspecies1Rate at 100, the test expects a single reap to unlock the first
		// sub-recipe, A01-1.
		Oven.getOvenByIndex(0).subspecies1Rate = 100;
		UiRecipeLevelUp up = BuildLevelUp();
		Assert.Equal(0, BaseRecipe.getSubspeciesCntByID("A01"));

		OvenScene.ClickOven();
		OvenScene.Steps(60);

		BaseRecipe happy = BaseRecipe.getRecipeByID("A01-1");
		Assert.True(happy.isUnlock);
		Assert.Equal(1, happy.gainTotal);
		Assert.Equal(1, Storage.GetStorageCount("HISTORYRECIPE", "A01-1"));
		// One reap stores one A01-1 cookie and one plain A01 cookie. A01-1 also gets a
		// HISTORYRECIPE entry, and the popup shows the sub-recipe message instead of the level-up
		// one.
		Assert.Equal(1, Storage.GetStorageCount("COOKIE", "A01-1_3"));
		Assert.Equal(1, Storage.GetStorageCount("COOKIE", "A01_1"));
		Assert.Equal(1, BaseRecipe.getSubspeciesCntByID("A01"));
		Assert.Equal(AllTag.RecipeSubRecipeMessage.Replace("#name#", happy.name), up.GetComponentInChildren<UILabel>().text);
		CloseLevelUp(up);
		Assert.True(OvenScene.oven.gameObject.activeSelf);
	}

	// UiRecipeDetail.prefab: what openGui and the recipe buttons look up
	static UiRecipeDetail BuildDetail()
	{
		UiRecipeDetail detail = new GameObject("UiRecipeDetail").AddComponent<UiRecipeDetail>();
		GameObject p = detail.prefab = GameFixture.Prefab("RecipeDetail");
		GameFixture.Child<UIButton>(p, "RecipeBlack");
		GameObject info = GameFixture.Child<Transform>(p, "UiDetail").gameObject;
		// Each recipe button gets a button, a texture and a TextureDemo child. The test below
		// expects BtnRecipe1 to open A01-1.
		foreach (string b in new[] { "BtnRecipe", "BtnRecipe1", "BtnRecipe2" })
		{
			GameFixture.Child<UIButton>(info, b);
			GameFixture.Child<UITexture>(info, b);
			GameFixture.Child<UITexture>(info, b + "/TextureDemo");
		}
		foreach (string l in new[] { "LabelName", "LabelInfo", "LabelGetCnt", "TextureAp/LabelInfo", "TextureExp/LabelInfo", "TextureOvenLv/LabelInfo", "TextureTime/LabelInfo" })
			GameFixture.Child<UILabel>(info, l);
		GameFixture.Child<UITexture>(info, "TextureCookieDemo");
		GameFixture.Child<UITexture>(info, "TextureReward");
		GameFixture.Child<UISprite>(info, "TextureType");
		GameFixture.Child<UiStar>(info, "UiStar");
		// Each star has a background sprite and a fill sprite, and the fill sprite also carries a
		// UIPanel.
		for (int i = 1; i <= 3; i++)
		{
			GameFixture.Child<UISprite>(info, "UiStar/TextureStarBg" + i);
			GameFixture.Child<UISprite>(info, "UiStar/TextureStar" + i);
			GameFixture.Child<UIPanel>(info, "UiStar/TextureStar" + i);
		}
		return detail;
	}

	static string Text(UiRecipeDetail detail, string path)
	{
		// openGui instantiates the prefab as the detail's first child, so labels are read from
		// child 0's UiDetail subtree.
		return detail.transform.GetChild(0).Find("UiDetail/" + path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void TheRecipeDetailShowsWhatALearntRecipeNeedsAndHidesItForALockedOne()
	{
		GameFixture.StartOffline();
		BaseRecipe.LoadXml("Role01", "dao/BaseRecipeRole01");
		BaseRecipe a01 = BaseRecipe.getRecipeByID("A01");
		a01.isUnlock = true;
		// At praise 150 the first star is full (UI_Score) and the second is growing
		// (UI_ScoreGrowup). gainTotal 4 is shown after the RecipeLearnTotal tag.
		a01.praise = 150;
		a01.gainTotal = 4;
		BaseRecipe happy = BaseRecipe.getRecipeByID("A01-1");
		happy.gainTotal = 1;
		UiRecipeDetail detail = BuildDetail();

		detail.openGui(a01);
		Assert.Equal(a01.name, Text(detail, "LabelName"));
		Assert.Equal("5", Text(detail, "TextureAp/LabelInfo"));
		Assert.Equal("10", Text(detail, "TextureExp/LabelInfo"));
		Assert.Equal("LV1", Text(detail, "TextureOvenLv/LabelInfo"));
		Assert.Equal(EnjoySystemInfo.formatValue2Time(60), Text(detail, "TextureTime/LabelInfo"));
		Assert.Equal(AllTag.RecipeLearnTotal + "4", Text(detail, "LabelGetCnt"));
		GameObject info = detail.transform.GetChild(0).Find("UiDetail").gameObject;
		Assert.Equal("GroupNut", info.transform.Find("TextureType").GetComponent<UISprite>().spriteName);
		Assert.Equal("UI_Score", info.transform.Find("UiStar/TextureStar1").GetComponent<UISprite>().spriteName);
		Assert.Equal("UI_ScoreGrowup", info.transform.Find("UiStar/TextureStar2").GetComponent<UISprite>().spriteName);

		UICamera.Click(info.transform.Find("BtnRecipe1").gameObject); // the happy cookie, already baked once
		Assert.Equal(happy.name, Text(detail, "LabelName"));
		Assert.Equal(AllTag.RecipeLearnTotal + "1", Text(detail, "LabelGetCnt"));
		// A sub-recipe's detail hides the star row.
		Assert.False(info.transform.Find("UiStar").gameObject.activeSelf);
		UICamera.Click(info.transform.Find("BtnRecipe2").gameObject); // never baked: the button does nothing
		Assert.Equal(happy.name, Text(detail, "LabelName"));

		detail.openGui(BaseRecipe.getRecipeByID("A02")); // not learnt yet
		// A locked recipe shows "?" for AP and time and leaves the count empty.
		Assert.Equal("?", Text(detail, "TextureAp/LabelInfo"));
		Assert.Equal("?", Text(detail, "TextureTime/LabelInfo"));
		Assert.Equal(string.Empty, Text(detail, "LabelGetCnt"));
	}

	// UiMyRecipe's prefabs: the page, a tag per story, a line of three recipes, the mark on the shared one
	static UiMyRecipe BuildMyRecipe()
	{
		UiMyRecipe my = new GameObject("UiMyRecipe").AddComponent<UiMyRecipe>();
		GameObject main = my.prefebMyRecipeMain = GameFixture.Prefab("MyRecipeMain");
		GameFixture.Child<UIPanel>(main, "PagePanel");
		GameFixture.Child<UILabel>(main, "PagePanel/EnjoySubject/Label");
		GameFixture.Child<EnjoySubject>(main, "PagePanel/EnjoySubject");
		GameFixture.Child<UITexture>(main, "PagePanel/PageTop");
		GameFixture.Child<UIButton>(main, "PagePanel/BtnClose");
		GameFixture.Child<UIScrollView>(main, "PagePanel/Scroll View");
		GameFixture.Child<UIPanel>(main, "PagePanel/Scroll View");
		GameFixture.Child<SpringPanel>(main, "PagePanel/Scroll View");
		GameFixture.Child<UILabel>(main, "PagePanel/Scroll View/Contents/TextureTop/LabelInfo");
		GameFixture.Child<UITexture>(main, "PagePanel/Scroll View/Contents/TextureTop");
		GameFixture.Child<UIScrollView>(main, "PagePanel/PageScrollView");
		GameFixture.Child<UIGrid>(main, "PagePanel/pageContents");
		GameObject page = my.prefebRecipePage = GameFixture.Prefab("RecipePage");
		page.AddComponent<TagPagePic>();
		page.AddComponent<UIButton>();
		GameFixture.Child<UITexture>(page, "Selected");
		GameFixture.Child<UITexture>(page, "TextureDemo");
		GameObject line = my.prefebRecipeList = GameFixture.Prefab("RecipeList");
		for (int i = 1; i <= 3; i++)
		{
			GameFixture.Child<UITexture>(line, "itemList" + i);
			GameFixture.Child<UISprite>(line, "itemList" + i);
			GameFixture.Child<UIButton>(line, "itemList" + i);
			GameFixture.Child<UILabel>(line, "itemList" + i + "/LabelName");
			GameFixture.Child<UITexture>(line, "itemList" + i + "/PictureDemo");
		}
		my.prefebRecipeSel = GameFixture.Prefab("RecipeSel");
		return my;
	}

	[Fact]
	public void ALearntRecipeChosenInMyRecipesBecomesTheCookieSharedAtHome()
	{
		GameFixture.StartOffline();
		// With shareCookie cleared, home starts with the arrow shown instead of a cookie.
		Player.myPlayer.shareCookie = string.Empty;
		Storage.AddStorage("EPISODE", "MyRoomEnter01", 1);
		UiMainRoom home = MainRoomTests.EnterHome(Player.myPlayer.uid);
		UiMyRecipe my = BuildMyRecipe();
		Host.Step(0.1f);
		Assert.True(home.transform.Find("RoomFront/Front_Arrow").gameObject.activeSelf); // nothing shared yet

		my.openGui(); // what the cookie plate's click opens at home
		Transform item = my.gameObject.getChildGameObject("Contents").GetComponentInChildren<UIButton>().transform; // the first recipe learnt
		BaseRoleRecipe a01 = BaseRoleRecipe.getRecipeByID("A01");
		Assert.Equal(a01.name, item.Find("LabelName").GetComponent<UILabel>().text);
		UICamera.Click(item.gameObject);
		MainRoomTests.Steps(60);

		Assert.Equal("A01", Player.myPlayer.shareCookie);
		// Sharing sets the rest counter to BaseParameters.cookieShareSize. Home shows that number
		// in LabelCookieRest, and the cookie replaces the arrow.
		Assert.Equal(BaseParameters.cookieShareSize, Player.myPlayer.shareCookieRest);
		Transform front = home.transform.Find("RoomFront");
		Assert.True(front.Find("Front_Cookie").gameObject.activeSelf);
		Assert.False(front.Find("Front_Arrow").gameObject.activeSelf);
		Assert.Equal(BaseParameters.cookieShareSize.ToString(), front.Find("Front_Cookie/CookieRestBg/LabelCookieRest").GetComponent<UILabel>().text);
		// The picker destroys its children when a recipe is chosen.
		Assert.Equal(0, my.transform.childCount); // the list closed
		Assert.False(UiRoom.isPauseEventCheck);
	}

	// UiRecipeInfo's prefabs (the book of learnt recipes) and the info bar's item
	static UiRecipeInfo BuildRecipeInfo()
	{
		UiRecipeInfo book = new GameObject("UiRecipeInfo").AddComponent<UiRecipeInfo>();
		GameObject p = book.prefab = GameFixture.Prefab("RecipeInfo");
		GameFixture.Child<UIPanel>(p, "pagePanel");
		GameFixture.Child<UILabel>(p, "pagePanel/EnjoySubject/Label");
		GameFixture.Child<EnjoySubject>(p, "pagePanel/EnjoySubject");
		GameFixture.Child<UITexture>(p, "pagePanel/PageTop");
		// The title bar gets its own info prefab, which holds the star and happy-cookie counters
		// checked below.
		UiTitlePlayerInfo title = GameFixture.Child<UiTitlePlayerInfo>(p, "pagePanel/PageTop/UiTitlePlayerInfo");
		title.prefabInfo = GameFixture.Prefab("TitleInfo");
		GameFixture.Child<UITexture>(title.prefabInfo, "TextureIcon");
		GameFixture.Child<UILabel>(title.prefabInfo, "LabelInfo");
		GameFixture.Child<UIButton>(p, "BtnClose");
		GameFixture.Child<UIScrollView>(p, "pagePanel/Scroll View");
		GameFixture.Child<UIPanel>(p, "pagePanel/Scroll View");
		GameFixture.Child<SpringPanel>(p, "pagePanel/Scroll View");
		GameFixture.Child<UILabel>(p, "pagePanel/Scroll View/Contents/TextureTop/LabelInfo");
		GameFixture.Child<UITexture>(p, "pagePanel/Scroll View/Contents/TextureTop");
		// prefabList is one line of the book and prefabIcon is one recipe. Clicking an icon's
		// TextureDemo button opens the detail.
		book.prefabList = GameFixture.Prefab("RecipeLine");
		book.prefabIcon = GameFixture.Prefab("RecipeIcon");
		book.prefabIcon.AddComponent<UISprite>();
		GameFixture.Child<UILabel>(book.prefabIcon, "LabelGroup");
		GameFixture.Child<UITexture>(book.prefabIcon, "TextureDemo");
		GameFixture.Child<UIButton>(book.prefabIcon, "TextureDemo");
		return book;
	}

	[Fact]
	public void TheRecipeBookListsLearntRecipesWithTheirHappyCookiesAndOpensTheirDetail()
	{
		GameFixture.StartOffline();
		BaseRecipe.LoadXml("Role01", "dao/BaseRecipeRole01");
		BaseRecipe a01 = BaseRecipe.getRecipeByID("A01");
		a01.isUnlock = true;
		// A01 has 2 stars and gets the GroupNut1 sprite, while sub-recipe A01-2 gets GroupNut.
		a01.praise = 320; // two stars
		BaseRecipe.getRecipeByID("A01-2").isUnlock = true;
		UiRecipeInfo book = BuildRecipeInfo();
		UiRecipeDetail detail = BuildDetail();
		Host.Step(0.1f);

		book.openGui(); // from the player's info screen
		MainRoomTests.Steps(10);
		UILabel[] bar = book.gameObject.getChildGameObject("UiTitlePlayerInfo").GetComponentsInChildren<UILabel>();
		Assert.Contains(bar, l => l.text == " 2"); // stars of the learnt recipes
		Assert.Contains(bar, l => l.text == "1"); // happy cookies
		GameObject contents = book.gameObject.getChildGameObject("Contents");
		Assert.NotNull(contents.getChildGameObject("A01"));
		Assert.NotNull(contents.getChildGameObject("A01-2"));
		// Icons are named by recipe id. A01-1 is not unlocked here, so it has no icon.
		Assert.Null(contents.getChildGameObject("A01-1"));
		Assert.Null(contents.getChildGameObject("A02")); // not learnt
		Assert.Equal("GroupNut1", contents.GetComponent<UISprite>("A01").spriteName);
		Assert.Equal("GroupNut", contents.GetComponent<UISprite>("A01-2").spriteName);

		// UiRecipeDetail is built next to the book, and the click opens A01-2 in it; Text reads
		// the result back.
		UICamera.Click(contents.getChildGameObject("A01-2/TextureDemo"));
		Assert.Equal(BaseRecipe.getRecipeByID("A01-2").name, Text(detail, "LabelName"));
	}

	/// <summary>
	/// Adds a UiStar at path with three TextureStar sprites, each also carrying a UIPanel.
	/// </summary>
	internal static void Stars(GameObject parent, string path)
	{
		GameFixture.Child<UiStar>(parent, path);
		for (int i = 1; i <= 3; i++)
		{
			GameFixture.Child<UISprite>(parent, path + "/TextureStar" + i);
			GameFixture.Child<UIPanel>(parent, path + "/TextureStar" + i);
		}
	}

	// UiRecipeList's prefabs (the oven's recipe book), and the loading curtain it closes when the list is ready
	internal static UiRecipeList BuildRecipeList()
	{
		UiLoading loading = new GameObject("UiLoading").AddComponent<UiLoading>();
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		GameFixture.Child<UITexture>(loading.LoadingBackground, "LoadingBlack");
		loading.RoleHead = GameFixture.Prefab("RoleHead");
		GameFixture.Child<UITexture>(loading.RoleHead, "AlphaCheck"); // the curtain fades in 0.5 s
		UiRecipeList list = new GameObject("UiRecipeList").AddComponent<UiRecipeList>();
		GameObject p = list.prefabMain = GameFixture.Prefab("RecipeBook");
		p.AddComponent<EnjoyScrollViewDetect>();
		GameFixture.Child<UIPanel>(p, "pagePanel");
		GameFixture.Child<UILabel>(p, "pagePanel/EnjoySubject/Label");
		GameFixture.Child<EnjoySubject>(p, "pagePanel/EnjoySubject");
		GameFixture.Child<UITexture>(p, "pagePanel/PageTop");
		UiTitlePlayerInfo title = GameFixture.Child<UiTitlePlayerInfo>(p, "pagePanel/PageTop/UiTitlePlayerInfo");
		title.prefabInfo = GameFixture.Prefab("TitleInfo");
		GameFixture.Child<UITexture>(title.prefabInfo, "TextureIcon");
		GameFixture.Child<UILabel>(title.prefabInfo, "LabelInfo");
		GameFixture.Child<UIButton>(p, "BtnClose");
		GameFixture.Child<UIScrollView>(p, "pagePanel/Scroll View");
		GameFixture.Child<UIPanel>(p, "pagePanel/Scroll View");
		GameFixture.Child<SpringPanel>(p, "pagePanel/Scroll View");
		GameFixture.Child<UILabel>(p, "pagePanel/Scroll View/Contents/TextureTop/LabelInfo");
		GameFixture.Child<UITexture>(p, "pagePanel/Scroll View/Contents/TextureTop");
		GameObject info = list.preRecipeInfo = GameFixture.Prefab("RecipeInfo");
		GameFixture.Child<UIButton>(info, "BtnUpgradeOven");
		GameFixture.Child<UITexture>(info, "BtnUpgradeOven");
		GameFixture.Child<UILabel>(info, "BtnUpgradeOven/LabelInfo");
		GameFixture.Child<UITexture>(info, "TextureOven");
		foreach (string l in new[] { "LabelMyOven", "LabelMyOvenLV", "LabelApSub", "LabEnergy", "LabEnergyTime" }) GameFixture.Child<UILabel>(info, l);
		// One row per recipe. The row root takes the click that opens the row's bake menu, and
		// PanelBakeMenu holds the add and bake buttons.
		GameObject row = list.preList = GameFixture.Prefab("RecipeList");
		row.AddComponent<UITexture>();
		row.AddComponent<UIButton>();
		foreach (string t in new[] { "TextureHappyCookieIcon", "TextureTimeTurble", "Texture_OvenLuck", "TextureDemo" }) GameFixture.Child<UITexture>(row, t);
		foreach (string b in new[] { "BtnAddToBake", "BtnBake" }) GameFixture.Child<UIButton>(row, "PanelBakeMenu/" + b);
		foreach (string l in new[] { "PanelBakeMenu/BtnAddToBake/LabelInfo", "PanelBakeMenu/TextrueAddToBake/LabelInfo", "PanelBakeMenu/BtnBake/LabelInfo", "LabelBakeInfo", "Label_Name", "Label_LuckLV", "TextureDemo/MaterialGroup/LabelInfo" })
			GameFixture.Child<UILabel>(row, l);
		GameFixture.Child<UISprite>(row, "TextureDemo/MaterialGroup");
		Stars(row, "TextureDemo/UiStar");
		list.preBtnBg = GameFixture.Prefab("BtnBg");
		list.preBtnBg.AddComponent<UIButton>();
		return list;
	}

	[Fact]
	public void AMissionOpensTheRecipeBookAtItsCookieAndBakingItStartsTheOven()
	{
		OvenScene.Start(1, string.Empty, "00000000000000", 0, 0);
		BaseRecipe.getRecipeByID("A01").isUnlock = true;
		BaseRecipe.getRecipeByID("A02").isUnlock = true;
		// AP 20 and 600 coins: the oven upgrade is expected to cost 500 (600 → 100), and baking
		// A02 5 AP (20 → 15).
		Player.myPlayer.actionPoint = 20;
		Player.myPlayer.gameCoin = 600;
		Player.myPlayer.updateActionTime = System.DateTime.Now; // the next AP back (by the clock) is minutes away
		GameObject ask = OvenScene.PopMsg();
		UiRecipeList list = BuildRecipeList();
		Host.Step(0.1f);
		UiBakeRoom.nowBakeIndex = 0;

		list.openGui("A01"); // a mission's "go and bake" button
		MainRoomTests.Steps(5);
		// Rows are found among the list's buttons by clone name and recipe name, not by their
		// order.
		GameObject[] rows = System.Array.ConvertAll(list.GetComponentsInChildren<UIButton>(), b => b.gameObject);
		GameObject a01 = System.Array.Find(rows, r => r.name == "RecipeList(Clone)" && r.GetComponent<UILabel>("Label_Name").text == "香草奶油餅乾");
		GameObject a02 = System.Array.Find(rows, r => r.name == "RecipeList(Clone)" && r.GetComponent<UILabel>("Label_Name").text == "草莓果醬餅乾");
		Assert.Equal("010        -00          " + EnjoySystemInfo.formatValue2TimeString(60, "ms"), a01.GetComponent<UILabel>("LabelBakeInfo").text); // free on a level 1 oven
		// Opening with "A01" shows A01's bake menu, while A02's stays hidden.
		Assert.True(a01.transform.Find("PanelBakeMenu").gameObject.activeSelf);
		Assert.False(a02.transform.Find("PanelBakeMenu").gameObject.activeSelf);
		Assert.Equal("20/" + Player.myPlayer.actionPointMax, list.gameObject.GetComponent<UILabel>("LabEnergy").text);

		// A02 needs a level 2 oven: the store's next oven level is offered and bought, then A02 bakes
		Assert.True(a02.transform.Find("Texture_OvenLuck").gameObject.activeSelf);
		// Clicking A02 on a level 1 oven asks for the oven upgrade, and BtnShort1 accepts it.
		UICamera.Click(a02);
		Assert.Equal(AllTag.OvenMsgLeveUpSubject, ask.GetComponent<UILabel>("LabelSubject").text);
		UICamera.Click(ask.getChildGameObject("BtnShort1"));
		MainRoomTests.Steps(5);
		Assert.Equal(100, Player.myPlayer.gameCoin);
		Assert.Equal(2, Oven.getOvenByIndex(0).level);
		// After the upgrade, the first click opens A02's bake menu. BtnBake then starts oven 0
		// with A02, closes the book and sets fromWhere to InTheRoom.
		UICamera.Click(a02);
		UICamera.Click(a02.transform.Find("PanelBakeMenu/BtnBake").gameObject);
		MainRoomTests.Steps(10);
		Oven oven = Oven.getOvenByIndex(0);
		Assert.Equal("Baking", oven.getOvenState());
		Assert.Equal("A02", oven.recipeId);
		Assert.Equal(15, Player.myPlayer.actionPoint);
		Assert.Equal(0, list.transform.childCount); // the book closed
		Assert.Equal(UiRoom.FromWhere.InTheRoom, UiRoom.fromWhere);
	}

	[Fact]
	public void PraiseTurnsIntoStars()
	{
		// The thresholds 100, 300 and 700 give 1, 2 and 3 stars. A value one below a threshold
		// stays at the lower level, and 5000 is capped at 3.
		int[] praise = { 0, 99, 100, 299, 300, 699, 700, 5000 };
		int[] stars = { 0, 0, 1, 1, 2, 2, 3, 3 };
		for (int i = 0; i < praise.Length; i++) Assert.Equal(stars[i], BaseRecipeLV.getPraiseLv(praise[i]));
		// getModExp returns the praise above the current threshold: 150 - 100 = 50. getPraiseStar
		// adds the fraction of the way to the next level: 200 is halfway from 100 to 300, so 1 +
		// 100 / 200 = 1.5. 900 is capped at 3.
		Assert.Equal(50f, BaseRecipeLV.getModExp(150));
		Assert.Equal(1.5f, BaseRecipeLV.getPraiseStar(200));
		Assert.Equal(3f, BaseRecipeLV.getPraiseStar(900));

		BaseRecipe.LoadXml("Role01", "dao/BaseRecipeRole01");
		BaseRecipe a01 = BaseRecipe.getRecipeByID("A01");
		a01.isUnlock = true;
		a01.praise = 350;
		BaseRecipe.getRecipeByID("A02").isUnlock = true;
		BaseRecipe.getRecipeByID("A01-2").isUnlock = true;
		// The total is 2, which is exactly A01's two stars at praise 350.
		Assert.Equal(2, BaseRecipe.SummaryStars());
		Assert.Equal(1, BaseRecipe.GetRecipeCountByStar(2));
		Assert.Equal(2, BaseRecipe.getRecipeValuable().Count); // sub-recipes are not baked on their own
		// getBattleRecipe is expected to return the A01 object itself.
		Assert.Same(a01, BaseRecipe.getBattleRecipe());
	}
}
