using System.Collections;
using UnityEngine;
using Xunit;

// Gacha (UiGacha, GachaContents, GachaReplacement, GachaItem, GachaAnimation) and its draw rules (BaseGacha, BaseGachaItem)
public class GachaTests
{
	/// <summary>
	/// Every call resets both static tables to this gacha's items. The G2 item's rate of 1000
	/// outweighs G1's 95 + 5, so a draw that did not filter by gachaId would mostly come up
	/// "Other".
	/// </summary>
	static BaseGacha Gacha(int promiseTimes)
	{
		BaseGachaItem.arryGachaItems = new ArrayList {
			new BaseGachaItem { gachaId = "G1", itemType = "ART", itemId = "AP10", itemCount = 1, gachaRate = 95, serialNum = 0 },
			new BaseGachaItem { gachaId = "G1", itemType = "DRESS", itemId = "D01", itemCount = 1, gachaRate = 5, serialNum = 1, isRare = 1 },
			new BaseGachaItem { gachaId = "G2", itemType = "ART", itemId = "Other", itemCount = 1, gachaRate = 1000, serialNum = 0 } };
		BaseGacha gacha = new BaseGacha { gachaId = "G1", replaceMode = 0, promiseTimes = promiseTimes, ticketId = "TicketG1" };
		// This overwrites the shared list, so each caller must save the previous
		// BaseGacha.arryGachas first and restore it afterwards.
		BaseGacha.arryGachas = new ArrayList { gacha };
		return gacha;
	}

	// a draw takes only this gacha's items; every promiseTimes-th draw gives an item not yet owned
	[Fact]
	public void DrawsComeFromTheGachaAndThePromisedDrawGivesWhatIsNotOwned()
	{
		T3Ui.Start();
		// An empty gift box keeps gifts left by earlier code from counting as owned items.
		MessageGift.arryMessages = new ArrayList();
		ArrayList gachas = BaseGacha.arryGachas, items = BaseGachaItem.arryGachaItems;
		BaseGacha gacha = Gacha(3);
		try
		{
			// Each of the 20 draws must come from G1. A roll over G2's 1000 as well would give
			// "Other" about 91% of the time.
			for (int i = 0; i < 20; i++)
				Assert.Equal("G1", gacha.CaculateGachaResult("Gem", 10, 1).gachaId);

			Storage.AddStorage("ART", "G1_0", 1);          // the common piece is owned
			Storage.AddStorage("ART", "TimesG1", 2);       // the next draw is the third
			Assert.True(gacha.IsGachaed());
			// All 20 calls give D01 only if computing a result does not advance TimesG1. A fourth
			// draw would not be promised and would give AP10 95% of the time.
			for (int i = 0; i < 20; i++)
				Assert.Equal("D01", gacha.CaculateGachaResult("Gem", 10, 1).itemId);

			Storage.AddStorage("DRESS", "D01", 1);         // all owned: nothing left to draw new
			// With both G1 items owned, the promised draw has no new item left to give.
			Assert.False(gacha.IsGachaed());
		}
		finally { BaseGacha.arryGachas = gachas; BaseGachaItem.arryGachaItems = items; }
	}

	// the gacha screen: main prefab (title bar, list and gacha scroll views), the gacha contents with the
	// ticket/price button, the prize list (GachaReplacement with GachaItem cells), the puzzle and extra prize, and the draw animation
	internal static UiGacha BuildGacha()
	{
		UiGacha ui = new GameObject("UiGacha").AddComponent<UiGacha>();
		// The prefab sits under an inactive holder, so its components do not run until the screen
		// instantiates it.
		GameObject main = T3Ui.Prefab("GachaMain");
		T3Ui.Go(main, "BtnClose", typeof(UIButton));
		T3Ui.Go(main, "FrameWhite", typeof(UITexture));
		GameObject top = T3Ui.Go(main, "GachaTop", typeof(UITexture));
		T3Ui.TitleInfo(top);
		T3Ui.Add<UILabel>(T3Ui.Go(top, "EnjoySubject", typeof(EnjoySubject)), "LabelSubject");
		GameObject panel = T3Ui.Go(main, "GachaPanel", typeof(UIPanel));
		T3Ui.Go(panel, "ScrollGacha", typeof(UIScrollView), typeof(UIPanel), typeof(SpringPanel));
		T3Ui.Go(T3Ui.Go(panel, "ScrollGachaList", typeof(UIScrollView), typeof(UIPanel), typeof(SpringPanel)), "Contents");
		ui.prefabMain = main;

		GameObject gacha = T3Ui.Prefab("Gacha", typeof(GachaContents));
		GameObject cost = T3Ui.Go(gacha, "GachaCost", typeof(UISprite), typeof(BoxCollider));
		T3Ui.Go(cost, "LabelDescript", typeof(UILabel), typeof(BoxCollider));
		GameObject costBg = T3Ui.Go(cost, "GachaCostBg", typeof(UITexture));
		T3Ui.Add<UILabel>(costBg, "LabelTicket");
		T3Ui.Add<UILabel>(costBg, "LabelPromise");
		GameObject btn = T3Ui.Go(costBg, "BtnGacha", typeof(UIButton));
		T3Ui.Add<UITexture>(btn, "GachaType");
		T3Ui.Add<UILabel>(btn, "LabelCost");
		T3Ui.Add<UILabel>(btn, "LabelRightNow");
		T3Ui.Add<UILabel>(T3Ui.Go(gacha, "BtnPrecede", typeof(UIButton)), "LabelPrecede");
		T3Ui.Add<UILabel>(T3Ui.Go(gacha, "BtnGachaRate", typeof(UIButton)), "LabelGachaRate");
		GachaContents contents = gacha.GetComponent<GachaContents>();
		GameObject replace = T3Ui.Prefab("Replacement", typeof(GachaReplacement), typeof(UISprite), typeof(BoxCollider));
		T3Ui.Add<UISprite>(replace, "BgBottom");
		GameObject cell = T3Ui.Prefab("GachaItem", typeof(GachaItem));
		foreach (string sprite in new[] { "RareBack", "RareCrown" }) T3Ui.Add<UISprite>(cell, sprite);
		foreach (string tex in new[] { "RareType", "Picture", "RewardedStamp" }) T3Ui.Add<UITexture>(cell, tex);
		T3Ui.Add<UILabel>(cell, "LabelCount");
		// Each prize cell is cloned from this prefab inside the replacement list.
		replace.GetComponent<GachaReplacement>().prefabItem = cell;
		contents.prefabReplacement = replace;
		GameObject puzzle = T3Ui.Prefab("Puzzle", typeof(GachaPuzzle), typeof(UISprite));
		T3Ui.Add<UILabel>(puzzle, "LabelPuzzleSubject");
		T3Ui.Add<UILabel>(T3Ui.Go(puzzle, "BtnFullReward", typeof(UITexture), typeof(UIButton)), "LabelFullReward");
		T3Ui.Go(puzzle, "PuzzleContent", typeof(UITexture), typeof(UIPanel));
		// This assignment creates the Piece prefab, stores it as the puzzle's prefabCell and adds
		// LabelCellNum to it in one expression.
		T3Ui.Add<UILabel>(puzzle.GetComponent<GachaPuzzle>().prefabCell = T3Ui.Prefab("Piece"), "LabelCellNum");
		contents.prefabPuzzle = puzzle;
		GameObject extra = contents.prefabDouble = T3Ui.Prefab("Double", typeof(GachaDouble), typeof(UISprite), typeof(BoxCollider));
		T3Ui.Add<UITexture>(extra, "Picture");
		T3Ui.Add<UILabel>(extra, "LabelNormal");
		T3Ui.Go(extra, "BtnReward", typeof(UIButton));
		ui.prefabGacha = gacha;

		GameObject anim = T3Ui.Prefab("GachaAnimation", typeof(GachaAnimation));
		T3Ui.Go(anim, "BtnSkip", typeof(UIButton));
		// Six spinning textures, TextureGacha0 to TextureGacha5.
		for (int i = 0; i < 6; i++) T3Ui.Go(anim, "TextureGacha" + i, typeof(Spin));
		T3Ui.Go(anim, "TextureSpotLight", typeof(UITexture));
		GameObject role = T3Ui.Go(anim, "TextureRole", typeof(UITexture));
		T3Ui.Go(role, "TextureEgg", typeof(UITexture), typeof(UIButton), typeof(TweenScale));
		T3Ui.Go(role, "TextureRoleHead", typeof(UITexture));
		T3Ui.Go(anim, "TextureBar", typeof(UITexture), typeof(TweenRotation));
		GachaAnimation shown = anim.GetComponent<GachaAnimation>();
		GameObject result = shown.prefebGachaResult = T3Ui.Prefab("GachaResult");
		foreach (string tex in new[] { "Subject", "ReultDemo", "CostIcon" }) T3Ui.Go(result, tex, typeof(UITexture));
		foreach (string label in new[] { "LabelResultInfo", "LabelAgain" }) T3Ui.Go(result, label, typeof(UILabel));
		foreach (string button in new[] { "btnAgain", "btnLeave", "btnRead" })
		{
			T3Ui.Add<UILabel>(T3Ui.Go(result, button, typeof(UIButton), typeof(UITexture)), "LabelInfo");
			// This looks up the button created on the line above so that LabelTip lands beside its
			// LabelInfo.
			T3Ui.Add<UILabel>(result.getChildGameObject(button), "LabelTip");
		}
		shown.particalConfetti = T3Ui.Prefab("Confetti");
		shown.prefabNotify = T3Ui.Prefab("GachaNotify", typeof(GachaNotify));
		T3Ui.Add<UILabel>(shown.prefabNotify, "LabelProgress");
		T3Ui.Add<UISprite>(shown.prefabNotify, "GachaTreeCell");
		T3Ui.Add<UITexture>(shown.prefabNotify, "Picture");
		ui.prefabAnimation = anim;
		return ui;
	}

	// the shipped member's tenth draw of the shipped gacha is the promised one: a gacha event, shown by its story's name
	[Fact]
	public void PromisedDrawOfTheShippedGachaShowsItsEpisodesStoryName()
	{
		GameFixture.StartOffline();
		UiPopMsg pop = T3Ui.PopMsg();
		UiGacha ui = BuildGacha();
		// One step lets the components' Start run before the gacha is opened.
		T3Ui.Steps(1);
		ui.OpenGacha("T01");
		UICamera.Click(ui.gameObject.getChildGameObject("BtnGacha"));
		// Accepting the confirmation pop-up is what performs the draw and starts the animation.
		T3Ui.ClickOk(pop);
		// The static uiGachaAnimation is only read after the draw has begun, when the animation
		// exists.
		GameObject anim = GachaAnimation.uiGachaAnimation.gameObject;
		UICamera.Click(anim.getChildGameObject("BtnSkip"));
		// Skipping stops the animation at the egg, and tapping the egg shows the result panel.
		UICamera.Click(anim.getChildGameObject("TextureEgg"));
		Assert.Equal("夏日祭・上", T3Ui.Text(anim, "LabelResultInfo"));
		// a second draw of the owned unique prize names what it gives instead: an article of the table
		Assert.NotNull(BaseArticle.GetBaseArticleById(((BaseGacha)BaseGacha.arryGachas[0]).doubleItemId));
	}

	// opening a gacha shows its prizes, tickets and price; a draw paid with gems spends them, gives the
	// prize, counts the draw and starts the draw animation
	[Fact]
	public void GachaScreenDrawsWithGemsAndGivesThePrize()
	{
		T3Ui.Start(gem: 50);
		UiPopMsg pop = T3Ui.PopMsg();
		ArrayList gachas = BaseGacha.arryGachas, items = BaseGachaItem.arryGachaItems;
		// With replaceMode 1, a single MAT item with rate 100 and serialNum -1, every draw gives
		// three M001.
		BaseGacha.arryGachas = new ArrayList { new BaseGacha { gachaId = "G1", replaceMode = 1, ticketId = "GachaTicket", descript = "Spring gacha" } };
		BaseGachaItem.arryGachaItems = new ArrayList {
			new BaseGachaItem { gachaId = "G1", itemType = "MAT", itemId = "M001", itemCount = 3, gachaRate = 100, serialNum = -1, isShow = true } };
		try
		{
			UiGacha ui = BuildGacha();
			T3Ui.Steps(1);
			ui.OpenGacha("G1");
			// Six steps give the opened gacha time to build its prize list and labels.
			T3Ui.Steps(6);
			// The first child of the screen is the instantiated main prefab.
			GameObject shown = ui.transform.GetChild(0).gameObject;
			Assert.Equal("10", T3Ui.Text(shown, "LabelCost")); // the ticket's price in the store
			Assert.Equal("轉蛋券 持有件數 0", T3Ui.Text(shown, "LabelTicket"));
			Assert.Equal("[4E4E4E]Spring gacha[-]", T3Ui.Text(shown, "LabelDescript"));
			Assert.Equal("3", T3Ui.Text(shown.getChildGameObject("RewardItem_0"), "LabelCount"));

			UICamera.Click(shown.getChildGameObject("BtnGacha"));
			Assert.Equal(AllTag.GachaConfirmSubject, T3Ui.Text(T3Ui.Shown(pop), "Label_Title"));
			T3Ui.ClickOk(pop);
			// The draw costs 10 gems, so 50 − 10 leaves 40 in enjoyCoin.
			Assert.Equal(40, Player.myPlayer.enjoyCoin);
			Assert.Equal(3, Storage.GetStorageCount("MAT", "M001"));
			// TimesG1 is the draw counter the first test also sets, so one draw makes it 1.
			Assert.Equal(1, Storage.GetStorageCount("ART", "TimesG1"));
			Assert.False(shown.getChildGameObject("ScrollGacha").activeSelf);
			// The animation is added as the screen's newest, last child.
			Assert.Same(GachaAnimation.uiGachaAnimation.gameObject, ui.transform.GetChild(ui.transform.childCount - 1).gameObject);
		}
		finally { BaseGacha.arryGachas = gachas; BaseGachaItem.arryGachaItems = items; }
	}
}
