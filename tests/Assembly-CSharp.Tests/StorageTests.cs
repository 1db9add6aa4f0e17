using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

// Builders shared by the storage, store, gacha and gift tests: a logged-in player without a server
// (offline mode), the few prefab GameObjects the screens look up, and the game's pop-up.
static class T3Ui
{
	/// <summary>
	/// The parent may be null, which leaves the object at the scene root, as MainMenu does. The
	/// components are added in the order given.
	/// </summary>
	public static GameObject Go(GameObject parent, string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// a prefab (GameFixture: kept inactive, as an asset)
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = GameFixture.Prefab(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		// Returns the new child's component, not the child, and T is the only component the child
		// carries.
		return Go(parent, name).AddComponent<T>();
	}

	// the offline start (GameFixture: the game's own login from the offline answers), then the player's
	// coins and gems and an empty storage; the active recipes (T01 sells for 20, its subspecies T01-1 for 40)
	public static void Start(int coin = 100, int gem = 50)
	{
		GameFixture.StartOffline();
		// The recipe tables are static and outlive a test, so they are only loaded when T01 is
		// missing.
		if (BaseRecipe.getRecipeByID("T01") == null) BaseRecipe.LoadGachaXml();
		Player.myPlayer.gameCoin = coin;
		Player.myPlayer.enjoyCoin = gem;
		// The storage list is static, so it gets a fresh empty list here. Without this, items from
		// an earlier test would change the counts and the "2/max" labels.
		Storage.arryStorages = new ArrayList();
	}

	// the game's pop-up (UiPopMsg) with its message prefab: title, icon lines, two short buttons, close
	public static UiPopMsg PopMsg()
	{
		UiPopMsg pop = new GameObject("UiPopMsg").AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		// Game code finds the pop-up through this static field. Each call replaces the one set
		// before.
		UiPopMsg.uiPopMsg = pop;
		return pop;
	}

	// answers the open pop-up with its first button (OK)
	public static void ClickOk(UiPopMsg pop)
	{
		GameObject msg = Shown(pop);
		// Falls back to BtnLong when the pop-up has no BtnShort1.
		GameObject ok = msg.getChildGameObject("BtnShort1") ?? msg.getChildGameObject("BtnLong");
		UICamera.Click(ok);
	}

	// the pop-up (message or buy-ask) shown last
	public static GameObject Shown(UiPopMsg pop)
	{
		// Walks from the last child back, so the newest pop-up wins. Unity's bool test on a
		// destroyed GameObject is false, so a child that is gone is passed over. With no live
		// child the result is null.
		for (int i = pop.transform.childCount - 1; i >= 0; i--)
		{
			GameObject go = pop.transform.GetChild(i).gameObject;
			if (go) return go;
		}
		return null;
	}

	public static string Text(GameObject root, string name)
	{
		return root.GetComponent<UILabel>(name).text;
	}

	// the title bar of the screens (UiTitlePlayerInfo) with its info prefab
	public static UiTitlePlayerInfo TitleInfo(GameObject parent)
	{
		UiTitlePlayerInfo title = Add<UiTitlePlayerInfo>(parent, "UiTitlePlayerInfo");
		// The title bar clones this prefab, and the clone is named "Info(Clone)". The store test
		// reads that path.
		GameObject info = Prefab("Info");
		Add<UITexture>(info, "TextureIcon");
		Add<UILabel>(info, "LabelInfo");
		title.prefabInfo = info;
		return title;
	}

	// the main menu bar (UiMainMenu) with the coin and gem labels
	public static UiMainMenu MainMenu()
	{
		// The labels come first: AddComponent runs the component's Awake at once, and they are in
		// place by then.
		GameObject bar = Go(null, "UiMainMenu");
		Add<UILabel>(bar, "LabelCoin");
		Add<UILabel>(bar, "LabelGem");
		return bar.AddComponent<UiMainMenu>();
	}

	public static void Steps(int n)
	{
		// Each step is 0.1 s of game time, so Steps(5) is half a second.
		for (int i = 0; i < n; i++) Host.Step(0.1f);
	}
}

// Storage (UiStorage, StoragePage, StorageCookie; UiStorageSubmit, StorageSubmit, ScoreSubmitEffect), Storage and StorageSort rules
public class StorageTests
{
	static UiStorage BuildStorage()
	{
		UiStorage ui = new GameObject("UiStorage").AddComponent<UiStorage>();
		GameObject root = T3Ui.Prefab("Storage", typeof(UiMouseDetect));
		T3Ui.Add<UILabel>(T3Ui.Go(root, "EnjoySubject", typeof(EnjoySubject)), "LabelSubject");
		T3Ui.Go(root, "BtnClose", typeof(UIButton));
		GameObject back = T3Ui.Go(root, "StorageBackground", typeof(UITexture));
		T3Ui.Go(back, "BtnLeft", typeof(UIButton));
		T3Ui.Go(back, "BtnRight", typeof(UIButton));
		T3Ui.Add<UISprite>(T3Ui.Go(back, "PanelCookie", typeof(UIPanel)), "CookieEmpty");
		T3Ui.TitleInfo(back);
		T3Ui.Add<UILabel>(T3Ui.Go(back, "LabelSellCount", typeof(UILabel)), "LabelSellCountSubject");
		T3Ui.Add<UILabel>(T3Ui.Go(back, "LabelSellCoin", typeof(UILabel)), "LabelSellCoinSubject");
		T3Ui.Add<UILabel>(T3Ui.Go(back, "BtnConfirm", typeof(UIButton)), "LabelConfirm");
		// BtnConfirm and DisableConfirm each carry their own LabelConfirm.
		T3Ui.Add<UILabel>(T3Ui.Go(back, "DisableConfirm", typeof(UITexture)), "LabelConfirm");
		T3Ui.Go(back, "LabelStorageLimit", typeof(UILabel), typeof(UIButton));
		T3Ui.Go(back, "LabelMaterialLimit", typeof(UILabel), typeof(UIButton));
		GameObject all = T3Ui.Go(back, "BtnSelectAll", typeof(UIButton));
		T3Ui.Add<UISprite>(all, "Checked");
		T3Ui.Add<UILabel>(all, "LabelSelectAll");
		T3Ui.Go(back, "Contents", typeof(UIGrid));
		ui.prefebStorage = root;

		GameObject page = T3Ui.Prefab("Page", typeof(StoragePage), typeof(UIButton), typeof(BoxCollider));
		T3Ui.Add<UITexture>(page, "Selected");
		T3Ui.Add<UILabel>(page, "LabelAll");
		for (int i = 1; i <= 3; i++) T3Ui.Add<UITexture>(page, "Star" + i);
		// One prefab serves both the All page and the star pages, so it carries LabelAll and Star1
		// to Star3.
		ui.prefebPageAll = page;
		ui.prefebPageStar = page;

		GameObject cookie = T3Ui.Prefab("Cookie", typeof(StorageCookie), typeof(UIButton));
		foreach (string tex in new[] { "Picture", "HappyCookie" }) T3Ui.Add<UITexture>(cookie, tex);
		T3Ui.Add<UILabel>(cookie, "LabelSellCoin");
		T3Ui.Add<UISprite>(cookie, "Selected");
		ui.prefebCookie = cookie;
		GameObject mat = T3Ui.Prefab("Material", typeof(StorageMaterial));
		T3Ui.Add<UITexture>(mat, "Picture");
		T3Ui.Add<UILabel>(mat, "LabelStorageCount");
		ui.prefebMaterial = mat;
		return ui;
	}

	static GameObject Shown(UiStorage ui, string name)
	{
		// The opened screen is the first child of ui. Lookups by name search inside it.
		return ui.transform.GetChild(0).gameObject.getChildGameObject(name);
	}

	// the storage shows the cookies and how full it is; selling a chosen cookie pays its price (more for
	// more stars), takes it out, and the main menu bar shows the new coins once the storage is closed
	[Fact]
	public void StorageSellsTheChosenCookieAndTheMenuBarShowsTheNewCoins()
	{
		T3Ui.Start(coin: 100);
		Storage.AddStorage("COOKIE", "T01_1", 2);
		UiMainMenu bar = T3Ui.MainMenu();
		UiPopMsg pop = T3Ui.PopMsg();
		UiStorage ui = BuildStorage();
		T3Ui.Steps(1);
		ui.OpenGui();
		T3Ui.Steps(2);
		// The label ends in " count/max". Here count is the two T01_1 cookies.
		Assert.EndsWith(" 2/" + BaseParameters.GetMaxStorageCookie(), Shown(ui, "LabelStorageLimit").GetComponent<UILabel>().text);

		// Cookie cells are named itemId + "_" + index, so T01_1_0 is the first of the two T01_1
		// cookies.
		UICamera.Click(Shown(ui, "T01_1_0"));                      // one cookie of 1 star: 20 + 10%
		Assert.Equal("22", Shown(ui, "LabelSellCoin").GetComponent<UILabel>().text);
		Assert.Equal("1", Shown(ui, "LabelSellCount").GetComponent<UILabel>().text);
		UICamera.Click(Shown(ui, "BtnConfirm"));
		T3Ui.ClickOk(pop);
		T3Ui.Steps(2);

		// 100 + 22 = 122.
		Assert.Equal(122, Player.myPlayer.gameCoin);
		Assert.Equal(1, Storage.GetStorageCount("COOKIE", "T01_1"));
		Assert.EndsWith(" 1/" + BaseParameters.GetMaxStorageCookie(), Shown(ui, "LabelStorageLimit").GetComponent<UILabel>().text);
		// One T01_1 is left, so only index 0 is still shown.
		Assert.NotNull(Shown(ui, "T01_1_0"));
		Assert.Null(Shown(ui, "T01_1_1"));
		UICamera.Click(Shown(ui, "BtnClose"));
		T3Ui.Steps(1);
		Assert.Equal("122", bar.gameObject.GetComponent<UILabel>("LabelCoin").text);
		// Closing removes the screen's clone from ui.
		Assert.Equal(0, ui.transform.childCount);
	}

	// StorageSort orders what the screen shows; the pages filter by subspecies, by star and by material group
	[Fact]
	public void StorageShowsCookiesInSortedOrderAndPagesFilterThem()
	{
		T3Ui.Start();
		Storage.AddStorage("COOKIE", "T01_2", 1);
		Storage.AddStorage("COOKIE", "T01-1_0", 1);
		Storage.AddStorage("COOKIE", "T01_1", 1);
		Storage.AddStorage("ART", "AP10", 1);
		Storage.AddStorage("MAT", "M001", 4);
		UiStorage ui = BuildStorage();
		ui.OpenGui();
		T3Ui.Steps(2);
		// Items sort by type, then id. T01-1_0 comes before T01_1 because '-' sorts before '_'
		// here.
		Assert.Equal(new[] { "ART AP10", "COOKIE T01-1_0", "COOKIE T01_1", "COOKIE T01_2", "MAT M001" },
			Storage.arryStorages.Cast<Storage>().Select(st => st.itemType + " " + st.itemId).ToArray());
		// The ART and MAT entries are not cookie cells on the All page.
		Assert.Equal(new[] { "T01-1_0_0", "T01_1_0", "T01_2_0" }, CookiesShown(ui));
		// Pages only exist for what is stored: a subspecies page, stars 2 and 1 (higher first, no
		// star 3), and the material group.
		Assert.Equal(new[] { "PageAll", "PageSub", "PageStar2", "PageStar1", "PageMaterial3" }, Children(Shown(ui, "Contents")));

		UICamera.Click(Shown(ui, "PageStar1"));
		T3Ui.Steps(1);
		Assert.Equal(new[] { "T01_1_0" }, CookiesShown(ui));
		UICamera.Click(Shown(ui, "PageSub"));
		T3Ui.Steps(1);
		Assert.Equal(new[] { "T01-1_0_0" }, CookiesShown(ui));
		UICamera.Click(Shown(ui, "PageMaterial3"));             // 其他
		T3Ui.Steps(1);
		// One material cell, "Material_" + id, holds all four M001.
		Assert.Equal(new[] { "Material_M001" }, CookiesShown(ui));
	}

	static string[] Children(GameObject go)
	{
		string[] names = new string[go.transform.childCount];
		for (int i = 0; i < names.Length; i++) names[i] = go.transform.GetChild(i).name;
		return names;
	}

	static string[] CookiesShown(UiStorage ui)
	{
		// CookieEmpty is a fixed child from the prefab, so it is left out.
		return Children(Shown(ui, "PanelCookie")).Where(n => n != "CookieEmpty").ToArray();
	}

	// the submit screen (UiStorageSubmit): background with labels and buttons, cookie (StorageSubmit) and score effect prefabs
	static UiStorageSubmit BuildSubmit()
	{
		UiStorageSubmit ui = new GameObject("UiStorageSubmit").AddComponent<UiStorageSubmit>();
		GameObject root = T3Ui.Prefab("StorageSubmit", typeof(UiMouseDetect));
		T3Ui.Add<UILabel>(T3Ui.Go(root, "EnjoySubject", typeof(EnjoySubject)), "LabelSubject");
		T3Ui.Go(root, "BtnClose", typeof(UIButton));
		GameObject back = T3Ui.Go(root, "StorageBackground", typeof(UITexture));
		T3Ui.Go(back, "BtnLeft", typeof(UIButton));
		T3Ui.Go(back, "BtnRight", typeof(UIButton));
		T3Ui.Add<UISprite>(T3Ui.Go(back, "PanelCookie", typeof(UIPanel)), "CookieEmpty");
		T3Ui.TitleInfo(back);
		foreach (string label in new[] { "LabelTip", "LabelEventContent", "LabelScoreSubject", "LabelScore", "LabelComboCnt" }) T3Ui.Add<UILabel>(back, label);
		T3Ui.Add<UILabel>(T3Ui.Go(back, "LabelBaseScoreCount", typeof(UILabel)), "LabelBaseScoreSubject");
		T3Ui.Add<UILabel>(T3Ui.Go(back, "LabelSubmitBonus", typeof(UILabel)), "LabelSubmitBonusSubject");
		T3Ui.Add<UILabel>(T3Ui.Go(back, "BtnNext", typeof(UIButton), typeof(UITexture)), "LabelNext");
		T3Ui.Go(back, "TextureComboBg", typeof(UITexture));
		ui.prefebStorage = root;
		GameObject cookie = T3Ui.Prefab("Cookie", typeof(StorageSubmit), typeof(UIButton));
		foreach (string tex in new[] { "Picture", "HappyCookie" }) T3Ui.Add<UITexture>(cookie, tex);
		T3Ui.Add<UILabel>(cookie, "LabelSellCoin");
		T3Ui.Add<UISprite>(cookie, "Selected");
		ui.prefebCookie = cookie;
		GameObject effect = T3Ui.Prefab("ScoreEffect", typeof(UILabel), typeof(ScoreSubmitEffect));
		T3Ui.Add<UILabel>(effect, "ScoreInfo");
		ui.prefabScoreEffect = effect;
		ui.prefabCombo = T3Ui.Prefab("Combo");
		return ui;
	}

	// submitting cookies for the ranking: each round scores the chosen cookies (score + the bonus of the
	// shipped question: 1 asks for the group 活動, 2 for the element M001), the score runs up, and the last round hands the cookies in and reports the total
	[Fact]
	public void SubmitCookiesScoresEachRoundAndHandsThemIn()
	{
		T3Ui.Start();
		if (BaseRecipeSubmit.getRecipeByID("T01") == null) BaseRecipeSubmit.LoadGachaXml();    // T01: 100, T01-1: 150, group bonus 20, M001 +10
		BaseBillboardRequire.LoadXml("dao/BaseBillboardRequire");                                // as the story's data load does
		Storage.AddStorage("COOKIE", "T01_1", 2);
		Storage.AddStorage("COOKIE", "T01-1_0", 1);
		UiPopMsg pop = T3Ui.PopMsg();
		ArrayList answers = new ArrayList();
		UiStorageSubmit ui = BuildSubmit();
		T3Ui.Steps(1);
		// The callback gets the total score once the cookies are handed in.
		ui.OpenGui(score => answers.Add(score));
		T3Ui.Steps(2);
		GameObject shown = ui.transform.GetChild(0).gameObject;
		Assert.Equal("[493311]想吃活動的甜點", T3Ui.Text(shown, "LabelEventContent"));

		UICamera.Click(shown.getChildGameObject("T01_1_0"));
		UICamera.Click(shown.getChildGameObject("T01-1_0_0"));
		// Base scores: 100 (T01) + 150 (T01-1) = 250.
		Assert.Equal("250", T3Ui.Text(shown, "LabelBaseScoreCount"));
		// The group bonus of 20 for each of the two cookies gives 40.
		Assert.Equal("40", T3Ui.Text(shown, "LabelSubmitBonus"));
		UICamera.Click(shown.getChildGameObject("BtnNext"));
		T3Ui.Steps(5);
		// 250 + 40 = 290.
		Assert.Equal("290", T3Ui.Text(shown, "LabelScore"));
		Assert.Null(shown.getChildGameObject("T01_1_0"));

		UICamera.Click(shown.getChildGameObject("T01_1_1"));            // the last cookie: the round submits
		Assert.Equal("100", T3Ui.Text(shown, "LabelBaseScoreCount"));
		// No cookies are left, so the next button now submits.
		Assert.Equal(AllTag.StorageSubmitBtnSubmit, T3Ui.Text(shown, "LabelNext"));
		UICamera.Click(shown.getChildGameObject("BtnNext"));
		T3Ui.ClickOk(pop);
		T3Ui.Steps(5);
		// 290 + 100 + 10 (the M001 bonus of the second question) = 400.
		Assert.Equal("400", T3Ui.Text(shown, "LabelScore"));
		// These steps let the score run finish and the screen close before the callback and the
		// storage are checked.
		T3Ui.Steps(10);

		Assert.Equal(new ArrayList { 400 }, answers);
		Assert.Equal(0, Storage.GetStorageCountByType("COOKIE"));
		Assert.Equal(0, ui.transform.childCount);
	}

	// counts by type, removal at zero, stars, story clearing and the daily invite times
	[Fact]
	public void StorageCountsByTypeAndDropsEmptyItems()
	{
		T3Ui.Start();
		Storage.AddStorage("COOKIE", "T01_1", 2);
		Storage.AddStorage("COOKIE", "T01-1_0", 1);
		Storage.AddStorage("DRESS", "D01", 1);
		Assert.Equal(3, Storage.GetStorageCountByType("COOKIE"));
		// The result is 2, not 3: the subspecies cookie is not counted.
		Assert.Equal(2, Storage.GetAllCookieCountUpStar(0));
		Assert.True(Storage.HasStarCookie(1));
		Assert.False(Storage.HasStarCookie(0));           // the star-0 cookie is a subspecies
		Assert.True(Storage.HasSubspeciesCookie());

		// Adding −2 to 2 returns the new count, 0, and the entry is removed.
		Assert.Equal(0, Storage.AddStorage("COOKIE", "T01_1", -2));
		Assert.Null(Storage.GetStorage("COOKIE", "T01_1"));
		Storage.SetStorage("ART", "StorageCookie", 5);
		// ART/StorageCookie raises the cookie limit by its count above maxStorageCookie.
		Assert.Equal(BaseParameters.maxStorageCookie + 5, BaseParameters.GetMaxStorageCookie());

		Storage.ClearStoryStorage();
		Assert.Equal(0, Storage.GetStorageCountByType("COOKIE"));
		// Clearing the story storage drops the cookies but keeps DRESS items.
		Assert.Equal(1, Storage.GetStorageCount("DRESS", "D01"));

		Storage.AddStorage("INVITE", "DailyInvite", BaseParameters.townInviteTimes + 1);
		// More uses than allowed gives 0, not a negative count.
		Assert.Equal(0, Storage.TodayInviteTimes());
		Storage.AddStorage("INVITE", "DailyFillInvite", 1);
		Assert.Equal(BaseParameters.townInviteTimes - 1, Storage.TodayInviteTimes());
	}

	// a mission that asks for materials and cookies succeeds as the storage fills; its reward
	// (ExchangeReward) takes the materials handed in and adds coins and items
	[Fact]
	public void MissionSucceedsAsStorageFillsAndItsRewardIsAdded()
	{
		T3Ui.Start(coin: 100);
		BaseMission bm = new BaseMission { type = "MISSION", id = "M_T3", pageName = "升級", status = BaseMission.MISSION_STATUS.Normal };
		bm.arryRequire = new[] {
			new BaseMission.MissionRequire { rule = "MAT", id = "M001", requireValue = 3 },
			new BaseMission.MissionRequire { rule = "RECIPE", type = "T01", id = "1", requireValue = 2 } };
		// The mission list is static. It is put back in finally so that later tests see the story
		// missions.
		ArrayList storyMissions = BaseMission.arryMissions;
		BaseMission.arryMissions = new ArrayList { bm };
		try
		{
			Storage.AddStorage("MAT", "M001", 3);
			Storage.AddStorage("COOKIE", "T01_2", 1);
			Storage.AddStorage("COOKIE", "T01_0", 5);                  // too few stars
			BaseMission.UpdateStatusProgress(false);
			Assert.Equal(BaseMission.MISSION_STATUS.Normal, bm.status);
			// 4 = 3 M001 + 1 T01_2. The five star-0 T01 cookies add nothing.
			Assert.Equal(4, bm.progressShow);
			Storage.AddStorage("COOKIE", "T01-1_2", 1);                // a subspecies is not the recipe
			Storage.AddStorage("COOKIE", "T01_1", 1);
			BaseMission.UpdateStatusProgress(false);
			// T01_2 and T01_1 make the 2 recipe cookies. T01-1_2 does not count.
			Assert.Equal(BaseMission.MISSION_STATUS.Success, bm.status);

			ArrayList answers = new ArrayList();
			BaseParameters.ItemReward[] rewards = {
				new BaseParameters.ItemReward { type = "VAR", id = "Coin", rewardCount = 30 },
				new BaseParameters.ItemReward { type = "MAT", id = "M002", rewardCount = 2 },
				new BaseParameters.ItemReward { type = "ITEM", id = "Love", rewardCount = 5 } };
			BaseParameters.ExchangeReward("MISSION", 0, 0, "MISSION", "M_T3", rewards, null, (code, msg) => answers.Add(code), null, bm.arryRequire);
			Assert.Equal(130, Player.myPlayer.gameCoin);
			Assert.Equal(2, Storage.GetStorageCount("MAT", "M002"));
			// The requirements passed in take the three M001 out of storage.
			Assert.Equal(0, Storage.GetStorageCount("MAT", "M001"));
			Assert.Equal(5, Storage.GetStorageCount("ITEM", "Love"));
			Assert.Equal(new ArrayList { 1 }, answers);
		}
		finally { BaseMission.arryMissions = storyMissions; }
	}

	// online mode: the sale is posted to the game server (BaseParameters.pathData) and its answer completes it
	[Fact]
	public void SellCookiesOnlinePostsTheSaleAndHandsOnTheServerAnswer()
	{
		T3Ui.Start(coin: 100);
		Storage.AddStorage("COOKIE", "T01_1", 2);
		string pathData = BaseParameters.pathData;
		using (T3Server server = new T3Server("{\"resultCode\":1,\"resultScript\":\"sold\"}"))
		try
		{
			// The globals are restored in finally, which runs before the server is disposed, so
			// later tests stay offline.
			Global.isLocal = false;
			BaseParameters.pathData = server.Url;
			ArrayList answers = new ArrayList();
			ArrayList cookies = new ArrayList { new BaseParameters.CookieSummary { cookieId = "T01", star = 1, count = 2 } };
			Save2DB.SellCookies(2, 44, cookies, (code, msg) => answers.Add(code + " " + msg));
			// Host.Step drives the request and the sleep gives the listener thread time. The loop
			// stops at the first answer, or after 300 rounds.
			for (int i = 0; i < 300 && answers.Count == 0; i++) { Host.Step(0.02f); System.Threading.Thread.Sleep(10); }

			Assert.Equal(new ArrayList { "1 sold" }, answers);
			Assert.Equal("/SellCookies.php", server.Path);
			// 44 is two cookies at 22.
			Assert.Equal("44", server.Form["sellCoin"]);
			Assert.Equal(Member.myMember.uid.ToString(), server.Form["uid"]);
			// The posted id is built from cookieId and star: T01 with star 1 gives T01_1.
			Assert.Contains("\"T01_1\"", server.Form["cookies"]);
			Assert.Equal(0, Storage.GetStorageCount("COOKIE", "T01_1"));
			// The request object under Save2DB is gone once the answer is handled.
			Assert.Equal(0, Save2DB.enjoySave2DB.transform.childCount);
		}
		finally
		{
			Global.isLocal = true;
			BaseParameters.pathData = pathData;
		}
	}
}

// a one-request game server on 127.0.0.1 (free port): keeps the posted form, answers with a fixed text
sealed class T3Server : IDisposable
{
	readonly System.Net.HttpListener listener = new System.Net.HttpListener();
	public string Url, Path;
	public System.Collections.Generic.Dictionary<string, string> Form = new System.Collections.Generic.Dictionary<string, string>();

	public T3Server(string answer)
	{
		// Port 0 makes the system pick a free port. The probe is stopped so HttpListener can bind
		// it.
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		// Only one BeginGetContext is made, so only the first request is answered.
		listener.BeginGetContext(ar =>
		{
			// Closing the listener with no request pending ends the callback with an exception,
			// which is dropped.
			try
			{
				System.Net.HttpListenerContext ctx = listener.EndGetContext(ar);
				string body = new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
				foreach (string pair in body.Split('&'))
				{
					string[] kv = pair.Split('=');
					// Form encoding: '+' becomes a space before unescaping.
					if (kv.Length == 2) Form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = Uri.UnescapeDataString(kv[1].Replace('+', ' '));
				}
				Path = ctx.Request.Url.AbsolutePath;
				// Form and Path are filled before the answer is written, so they are set by the
				// time the client has its answer.
				byte[] bytes = System.Text.Encoding.UTF8.GetBytes(answer);
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}, null);
	}

	public void Dispose() { try { listener.Close(); } catch (Exception) { } }
}
