using System.Collections;
using UnityEngine;
using Xunit;

// Store (UiStore, StorePage, StoreItem, BaseStoreItem, UiUseMsg): buy with gems or coins, real-money purchase that billing leaves unpaid, use items
public class StoreTests
{
	// the StoreItem prefab: name, text, picture, price, buy button, storage count
	static GameObject StoreItemPrefab()
	{
		GameObject go = T3Ui.Prefab("StoreItem", typeof(StoreItem), typeof(UIButton), typeof(UITexture));
		T3Ui.Add<UILabel>(go, "LabelName");
		T3Ui.Add<UILabel>(go, "LabelDescript");
		T3Ui.Add<UITexture>(go, "Picture");
		T3Ui.Add<UILabel>(T3Ui.Go(go, "PriceType", typeof(UITexture)), "LabelPrice");
		T3Ui.Add<UILabel>(T3Ui.Go(go, "BtnBuy", typeof(UITexture)), "LabelBuy");
		T3Ui.Add<UILabel>(T3Ui.Go(go, "LabelStorage", typeof(UILabel)), "LabelCount");
		return go;
	}

	// the store screen: main prefab (pages, title bar, scroll view with its contents), page and item prefabs
	static UiStore BuildStore()
	{
		UiStore store = new GameObject("UiStore").AddComponent<UiStore>();
		GameObject main = T3Ui.Prefab("StoreMain", typeof(EnjoyScrollViewDetect));
		T3Ui.Go(main, "BtnClose", typeof(UIButton));
		GameObject panel = T3Ui.Go(main, "PagePanel", typeof(UIPanel));
		T3Ui.Add<UILabel>(T3Ui.Go(panel, "EnjoySubject", typeof(EnjoySubject)), "LabelSubject");
		T3Ui.TitleInfo(T3Ui.Go(panel, "PageTop", typeof(UITexture)));
		T3Ui.Go(panel, "PageScrollView", typeof(UIScrollView));
		T3Ui.Go(panel, "pageContents", typeof(UIGrid));
		// The screen reads "TextureTop/LabelInfo" under the contents of this scroll view.
		GameObject contents = T3Ui.Go(T3Ui.Go(panel, "Scroll View", typeof(UIScrollView), typeof(UIPanel), typeof(SpringPanel)), "Contents");
		T3Ui.Add<UILabel>(T3Ui.Go(contents, "TextureTop", typeof(UITexture)), "LabelInfo");
		store.prefebStoreMain = main;
		GameObject page = T3Ui.Prefab("StorePage", typeof(StorePage), typeof(UIButton), typeof(BoxCollider));
		T3Ui.Add<UILabel>(page, "LabelPageName");
		T3Ui.Add<UITexture>(page, "Selected");
		store.prefebStorePage = page;
		store.prefebStoreItem = StoreItemPrefab();
		return store;
	}

	// the store as the oven opens it for its turbo item (the story's masters): the shipped rows for all masters,
	// the turbo, action-point and love items; buying one with gems spends them, adds it, and the
	// title bar and, once the store is closed, the menu bar show the gems left
	[Fact]
	public void StoreBuysAnItemWithGemsAndTheBarsShowTheGemsLeft()
	{
		T3Ui.Start(coin: 100, gem: 50);
		// The loaded story supplies the masters that the store is opened with.
		Save2DB.LoadStory("continue", "Role01", null, 0, 0, null);
		UiMainMenu bar = T3Ui.MainMenu();
		UiPopMsg pop = T3Ui.PopMsg();
		UiStore store = BuildStore();
		T3Ui.Steps(1);
		store.OpenGui("OvenTurbo", Player.myPlayer.arryMasters);
		T3Ui.Steps(6);
		GameObject shown = store.transform.GetChild(0).gameObject;
		Assert.Equal(AllTag.ItemPageItem, T3Ui.Text(shown, "TextureTop/LabelInfo"));
		StoreItem[] rows = shown.GetComponentsInChildren<StoreItem>();
		string[] names = { "烤箱加速券", "體力餅乾", "愛心糖" };
		for (int i = 0; i < 3; i++) Assert.Equal(names[i], T3Ui.Text(rows[i].gameObject, "LabelName"));
		GameObject item = rows[0].gameObject;
		// The turbo item costs 5 gems, so 50 − 5 = 45.
		Assert.Equal("5", T3Ui.Text(item, "LabelPrice"));

		UICamera.Click(item);
		T3Ui.ClickOk(pop);
		T3Ui.Steps(1);
		Assert.Equal(45, Player.myPlayer.enjoyCoin);
		Assert.Equal(1, Storage.GetStorageCount("ART", "OvenTurbo"));
		Assert.Equal(AllTag.MessagePurchaseSuccessSubject, T3Ui.Text(T3Ui.Shown(pop), "LabelSubject"));
		Assert.Equal("45", T3Ui.Text(shown, "UiTitlePlayerInfo/Info(Clone)/LabelInfo"));

		UICamera.Click(shown.getChildGameObject("BtnClose"));
		T3Ui.Steps(1);
		Assert.Equal("45", T3Ui.Text(bar.gameObject, "LabelGem"));
		Assert.Equal(0, store.transform.childCount);
	}

	// the store with its title bar, and one StoreItem prefab (name, text, picture, price, buy button) opened on the item
	internal static StoreItem OpenItem(BaseStoreItem item, out UiPopMsg pop)
	{
		// The static item list holds only this item, so it is row 0.
		BaseStoreItem.arryStoreItems = new ArrayList { item };
		pop = T3Ui.PopMsg();
		UiStore store = new GameObject("UiStore").AddComponent<UiStore>();
		store.titleInfo = T3Ui.TitleInfo(store.gameObject);
		store.titleInfo.OpenGui("UiStore");

		// NGUITools.AddChild clones the prefab under the store.
		GameObject go = NGUITools.AddChild(store.gameObject, StoreItemPrefab());
		StoreItem storeItem = go.GetComponent<StoreItem>();
		T3Ui.Steps(1);
		storeItem.OpenGui(0, item, null, null, null);
		return storeItem;
	}

	static BaseStoreItem Item(string currency, int price)
	{
		// ART/StorageCookie is the same key that raises the cookie limit in the storage tests.
		return new BaseStoreItem { type = "ART", id = "StorageCookie", quantity = 5, name = "Bigger box", descript = "5 more cookies",
			currency = currency, price = price, picture = "Ui/Icon/Box", productId = "box5", plateform = Global.platform, isShow = 1, master = "ALL", pageName = "道具" };
	}

	// too few coins: the store says so and nothing is spent; the prices of the other currencies and packs
	[Fact]
	public void TooFewCoinsBuyNothingAndBuyResultsFollowCurrencyAndType()
	{
		T3Ui.Start(coin: 10, gem: 50);
		UiPopMsg pop;
		StoreItem item = OpenItem(Item("Coin", 30), out pop);
		UICamera.Click(item.gameObject);
		Assert.Equal(AllTag.ItemMsgNoCoinSubject, T3Ui.Text(T3Ui.Shown(pop), "Label_Title"));
		// BtnShort2 closes the message without buying.
		UICamera.Click(T3Ui.Shown(pop).getChildGameObject("BtnShort2"));
		T3Ui.Steps(1);
		Assert.Equal(10, Player.myPlayer.gameCoin);
		Assert.Equal(0, Storage.GetStorageCount("ART", "StorageCookie"));

		// Cash costs no gems, so the gems go 50 + 100 = 150.
		StoreItem.CaculateBuyResult(new BaseStoreItem { type = "Gem", id = "Gem100", quantity = 100, currency = "Cash", price = 90 });
		Assert.Equal(150, Player.myPlayer.enjoyCoin);
		StoreItem.CaculateBuyResult(new BaseStoreItem { type = "Coin", id = "Coin500", quantity = 500, currency = "Gem", price = 20 });
		// 10 + 500 coins; gems 150 − 20 = 130.
		Assert.Equal(510, Player.myPlayer.gameCoin);
		Assert.Equal(130, Player.myPlayer.enjoyCoin);
		BaseStoreItem pack = new BaseStoreItem { type = "PACK_1", id = "Starter", currency = "Gem", price = 30, arrayPackList = new ArrayList {
			new BaseStorePack { itemType = "Coin", quantity = 200 }, new BaseStorePack { itemType = "ART", itemId = "HelpTicket", quantity = 2 } } };
		StoreItem.CaculateBuyResult(pack);
		// The pack's coins: 510 + 200 = 710. Gems 130 − 30 = 100.
		Assert.Equal(710, Player.myPlayer.gameCoin);
		Assert.Equal(100, Player.myPlayer.enjoyCoin);
		Assert.Equal(2, Storage.GetStorageCount("ART", "HelpTicket"));
		Assert.Equal(1, Storage.GetStorageCount("ART", "Starter"));     // a one-time pack is marked as bought
	}

	// real money: the billing answers unpaid, the store shows the failure, nothing is given
	[Fact]
	public void RealMoneyPurchaseThatBillingLeavesUnpaidEndsInTheFailMessage()
	{
		T3Ui.Start(coin: 100, gem: 50);
		UiPopMsg pop;
		BaseStoreItem cash = Item("Cash", 90);
		StoreItem item = OpenItem(cash, out pop);
		// Cash prices are shown as "NT." + price.
		Assert.Equal("NT.90", T3Ui.Text(item.gameObject, "LabelPrice"));
		UICamera.Click(item.gameObject);
		T3Ui.ClickOk(pop);
		T3Ui.Steps(1);

		Assert.Equal("[5F4725]" + AllTag.MessagePurchaseFail + "[-]", T3Ui.Text(T3Ui.Shown(pop), "Label_Content"));
		Assert.Equal(AllTag.MessageSubject, T3Ui.Text(T3Ui.Shown(pop), "Label_Title"));
		// The gems stay at the 50 the test started with.
		Assert.Equal(50, Player.myPlayer.enjoyCoin);
		Assert.Equal(0, Storage.GetStorageCount("ART", "StorageCookie"));
	}

	// a love item bought on the home screen and used at once: the love is given, and the menu still answers
	[Fact]
	public void LoveItemUsedOnTheHomeScreenLeavesTheMenuAnswering()
	{
		GameFixture.StartOffline();
		GameObject menu = MenusTests.BottomMenu("home");
		UiPopMsg pop;
		StoreItem love = OpenItem(BaseStoreItem.getItemByTypeTypeId("ART", "Love5"), out pop);
		UICamera.Click(love.gameObject);
		T3Ui.ClickOk(pop);
		T3Ui.Steps(1);
		UICamera.Click(T3Ui.Shown(pop).getChildGameObject("BtnShort1")); // use it now
		T3Ui.Steps(1);
		// Love5 gives 5 ITEM/Love.
		Assert.Equal(5, Storage.GetStorageCount("ITEM", "Love"));
		UICamera.Click(menu.getChildGameObject("BtnMove"));
		T3Ui.Steps(6);
		Assert.True(menu.getChildGameObject("Moving").activeSelf);
	}

	// the use-item ask: its prefab (title, item row, OK and cancel) and the item cell prefab
	static UiUseMsg BuildUseMsg()
	{
		UiUseMsg ui = new GameObject("UiUseMsg").AddComponent<UiUseMsg>();
		GameObject ask = T3Ui.Prefab("UseMsg");
		T3Ui.Add<UILabel>(ask, "Label_Title");
		T3Ui.Add<UISprite>(ask, "Texture_Info");
		T3Ui.Add<UILabel>(T3Ui.Go(ask, "BtnShort1", typeof(UIButton)), "Label_Info");
		T3Ui.Add<UILabel>(T3Ui.Go(ask, "BtnShort2", typeof(UIButton)), "Label_Info");
		ui.prefab = ask;
		GameObject cell = T3Ui.Prefab("UseItem", typeof(UIButton));
		T3Ui.Add<UITexture>(cell, "TextureDemo");
		T3Ui.Add<UILabel>(cell, "LabelInfo");
		T3Ui.Add<UITexture>(cell, "Selected");
		ui.prefabList = cell;
		return ui;
	}

	// an action-point item bought from the store and kept for later; the use-item ask lists it: cancel uses
	// nothing, the chosen one is used up and gives its points
	[Fact]
	public void UseAskUsesTheChosenItemForActionPoints()
	{
		T3Ui.Start();
		Player.myPlayer.actionPointMax = 100;
		Player.myPlayer.actionPoint = 20;
		UiPopMsg pop;
		StoreItem bought = OpenItem(BaseStoreItem.getItemByTypeTypeId("ART", "AP10"), out pop);
		UICamera.Click(bought.gameObject);
		T3Ui.ClickOk(pop);
		T3Ui.Steps(1);
		// Keeps the item in storage instead of using it.
		UICamera.Click(T3Ui.Shown(pop).getChildGameObject("BtnShort2")); // not now
		T3Ui.Steps(1);
		Assert.Equal(1, Storage.GetStorageCount("ART", "AP10"));
		UiUseMsg ui = BuildUseMsg();
		T3Ui.Steps(1);
		ArrayList answers = new ArrayList();
		ArrayList items = Storage.GetArtByType("AP"); // the action-point items, as the café and the town list them
		ui.PopUseAsk(AllTag.ItemMsgUse, items, AllTag.ItemButtonUse, AllTag.ButtonCancel, sel => answers.Add(sel));
		// Cancel answers 2 and uses nothing.
		UICamera.Click(ui.transform.GetChild(0).gameObject.getChildGameObject("BtnShort2"));
		T3Ui.Steps(1);
		Assert.Equal(1, Storage.GetStorageCount("ART", "AP10"));

		ui.PopUseAsk(AllTag.ItemMsgUse, items, AllTag.ItemButtonUse, AllTag.ButtonCancel, sel => answers.Add(sel));
		GameObject ask = ui.transform.GetChild(0).gameObject;
		GameObject row = ask.getChildGameObject("Texture_Info").transform.GetChild(0).gameObject;
		Assert.Equal("AP10", T3Ui.Text(row, "LabelInfo"));
		UICamera.Click(row);
		// Clicking a row marks it as chosen.
		Assert.True(row.GetComponent<UITexture>("Selected").enabled);
		UICamera.Click(ask.getChildGameObject("BtnShort1"));
		T3Ui.Steps(1);
		// Cancel gave 2, then use gave 1.
		Assert.Equal(new ArrayList { 2, 1 }, answers);
		Assert.Equal(0, Storage.GetStorageCount("ART", "AP10"));
		// 20 + 10 = 30.
		Assert.Equal(30, Player.myPlayer.actionPoint);
		Assert.Equal(0, ui.transform.childCount);
	}
}
