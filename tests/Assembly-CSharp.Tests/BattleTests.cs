/*
 * Drives the battle flow end to end in a scene built by the fixture. The helpers build the
 * continue-ask prefab, the battle scene's three screens with its list and row prefabs, and the
 * three-star widget. Each test then advances frames with Host.Step and taps with UICamera.Click.
 * The tests cover picking an opponent and winning by tapping the cookie, listing and closing, the
 * paid continue question with its countdown, how generated opponents are laid out, reward limits,
 * and effects that remove themselves. Game state is static and shared, so each test begins with
 * GameFixture.Reset and reloads the tables it needs.
 */
using System.Collections;
using UnityEngine;
using Xunit;

// Battle (UiBattle, BattleList, BattlePlayer, PlayerBattle, UiBattleContinue, RewardObject, BattleATK, TweenDestroyEvent, RewardEffect)
public class BattleTests
{
	/// <summary>
	/// Shorthand for GameFixture.Child, which every setup here uses to put a T component at a
	/// slash-separated path under parent.
	/// </summary>
	static T Child<T>(GameObject parent, string path) where T : Component
	{
		return GameFixture.Child<T>(parent, path);
	}

	// the continue-ask prefab: TextureInfo/BtnOk, TextureInfo/BtnNo (Label_Info, Icon/LabelCost), LabelMsg, LabelWaitTime
	static GameObject ContinuePrefab()
	{
		// Both buttons get the same parts: a text label, an icon and a cost label under the icon.
		// The tests later read LabelCost from BtnOk and Label_Info from BtnNo.
		GameObject prefab = GameFixture.Prefab("UiBattleContinueAsk");
		foreach (string name in new[] { "TextureInfo/BtnOk", "TextureInfo/BtnNo" })
		{
			Child<UIButton>(prefab, name);
			Child<UILabel>(prefab, name + "/Label_Info");
			Child<UITexture>(prefab, name + "/Icon");
			Child<UILabel>(prefab, name + "/Icon/LabelCost");
		}
		Child<UILabel>(prefab, "LabelMsg");
		Child<UILabel>(prefab, "LabelWaitTime");
		return prefab;
	}

	// the battle scene's objects that UiBattle.Start finds, and its list prefab (BattleList with BattlePlayer rows)
	static GameObject info;
	static UiBattle BattleScene()
	{
		new GameObject("Camera");
		info = new GameObject("UiBattleInfo");
		// The player and opponent halves of the VS screen share one layout: a portrait, a cookie
		// picture, its label and a star widget.
		foreach (string side in new[] { "BattleInfo/BattlePlayerInfo", "BattleInfo/BattleOpponentInfo" })
		{
			Child<UITexture>(info, side + "/PlayerDemo");
			Child<UITexture>(info, side + "/CookieInfo/CookieDemo");
			Child<UILabel>(info, side + "/CookieInfo/LabelInfo");
			Stars(Child<UiStar>(info, side + "/CookieInfo/UiStar").gameObject);
		}
		Child<UILabel>(info, "BattleInfoButtom/LabelInfo");
		Child<UILabel>(info, "BtnIllustrate/LabelInfo");
		Child<UILabel>(info, "BtnBattle/LabelInfo");
		Child<UIButton>(info, "BtnBattle");
		Child<UITexture>(info, "TextureVS");
		Child<UIButton>(info, "BattleInfoTop/BtnClose");
		Child<UITexture>(info, "BattleInfoTop/BattleTitle");
		// BtnIllustrate carries both a button and a texture on the same object.
		Child<UIButton>(info, "BtnIllustrate").gameObject.AddComponent<UITexture>();
		GameObject game = new GameObject("UiBattleGameScene");
		Child<UIButton>(game, "TextureGameTop/BtnClose");
		Child<UILabel>(game, "TextureGameInfo/LabelInfo");
		Child<UITexture>(game, "PlayerBattleDemo");
		Child<UITexture>(game, "PlayerOpponentDemo");
		Child<UILabel>(game, "LabelPlayerName");
		Child<UILabel>(game, "LabelOpponentName");
		// The cookie is a texture that is also clickable; the win test taps it until it
		// deactivates.
		Child<UITexture>(game, "TextureCookie").gameObject.AddComponent<UIButton>();
		Child<UIPanel>(game, "BlueBar");
		GameObject result = new GameObject("UiBattleGameResult");
		Child<UITexture>(result, "ResultIcon");
		Child<UITexture>(result, "TextureResult");
		Child<Transform>(result, "TextureResult/RewardShine");
		Child<UIButton>(result, "BtnContinue");
		Child<UILabel>(result, "BtnContinue/LabelContinue");
		Child<UIButton>(result, "BtnBackRoom");
		Child<UILabel>(result, "BtnBackRoom/LabelInfo");
		new GameObject("TextureLightBG");

		// The row prefab is handed to BattleList as prefebPlayer. The listing test finds rows
		// named BtnBattle_<uid> under Contents, one per opponent.
		GameObject row = GameFixture.Prefab("BattlePlayer");
		row.AddComponent<UIButton>();
		row.AddComponent<UITexture>();
		row.AddComponent<BattlePlayer>();
		foreach (string label in new[] { "LabelBattle", "LabelName", "LabelRecipeName", "MaterialGroup/LabelInfo" })
			Child<UILabel>(row, label);
		Child<UISprite>(row, "PictureMaster");
		Child<UITexture>(row, "PictureRecipe");
		Child<UISprite>(row, "MaterialGroup");
		Stars(Child<UiStar>(row, "UiStar").gameObject);
		GameObject list = GameFixture.Prefab("BattleList");
		Child<Transform>(list, "Scroll View/Contents");
		Child<UILabel>(list, "LabelSeparate");
		Child<UIButton>(list, "BtnClose");
		list.AddComponent<BattleList>().prefebPlayer = row;

		// UiBattle is created after every object it looks up, and its prefabs are assigned before
		// the first Host.Step, when it opens the list.
		UiBattle ui = new GameObject("UiBattle").AddComponent<UiBattle>();
		ui.prefebBattle = list;
		ui.prefebRewardList = GameFixture.Prefab("RewardList");
		Child<UILabel>(ui.prefebRewardList, "LabelInfo");
		Child<UITexture>(ui.prefebRewardList, "TextureDemo");
		ui.prefebATK = GameFixture.Prefab("BattleATK");
		ui.prefebATK.AddComponent<UISprite>();
		ui.prefebATK.AddComponent<BattleATK>();
		ui.prefabRoleAnim = GameFixture.Prefab("RoleAnimation");
		ui.prefabRoleAnim.AddComponent<UITexture>();
		ui.prefabRoleAnim.AddComponent<RoleAnimation>();
		return ui;
	}

	/// <summary>
	/// Gives a UiStar object three stars, TextureStar1 to TextureStar3, each with a sprite and a
	/// panel on the same object. The listing test reads the sprite names to count full stars.
	/// </summary>
	static void Stars(GameObject star)
	{
		for (int i = 1; i <= 3; i++)
		{
			Child<UISprite>(star, "TextureStar" + i);
			Child<UIPanel>(star, "TextureStar" + i);
		}
	}

	[Fact]
	public void ChallengingAnOpponentAndTappingTheCookieWinsItsMaterials()
	{
		// Sets up a logged-in member with one story role, a full stock of battle tickets, and
		// recipe A01 unlocked as the player's own cookie.
		GameFixture.Reset();
		AllTag.LoadXml("dao/AllTag", false);
		Member.myMember = new Member { uid = 7, lastname = "黑川", firstname = "優" };
		Player.myPlayer = new Player { uid = 7, storyId = "Role01", arryMasters = new[] { "Role01" } };
		Storage.AddStorage("ART", "BattleTicket", BaseParameters.battleTicketMax);
		BaseUserName.LoadXml("dao/BaseUserName");
		BaseRoleRecipe.LoadXml();
		BaseMaterial.LoadXml("dao/BaseMaterial");
		BaseRecipe.LoadXml("Role01", "dao/BaseRecipeRole01");
		BaseRecipe mine = BaseRecipe.getRecipeByID("A01");
		mine.setUnlock();
		// Clearing these lists keeps anything left by an earlier test from being reused when the
		// scene starts.
		BaseActionItem.arryActionItems = null;
		PlayerBattle.allBattleList = null;
		UiBattle ui = BattleScene();
		// The reward window hangs off its own UiBattleReward object; the test keeps it to check
		// that it opens after the win and closes on OK.
		GameObject window = new GameObject("UiBattleReward").AddComponent<UiBattleReward>().window = new GameObject("RewardWindow");
		Child<UIButton>(window, "BtnOK");
		// First step: UiBattle opens the list. Second step: the list makes its rows.
		Host.Step(0.1f);
		Host.Step(0.1f);
		Transform contents = ui.gameObject.getChildGameObject("Contents").transform;
		// Rows are named BtnBattle_<uid> in uid order, so uid 3 is the row at index 2.
		PlayerBattle opponent = PlayerBattle.getInfoByuid(3); // group 其他, praise 300: two stars
		UICamera.Click(contents.GetChild(2).gameObject); // a ticket is used: straight to the VS screen
		Host.Step(0.1f);
		Assert.True(info.activeSelf);
		// Once the VS screen shows, the list's rows are gone.
		Assert.Equal(0, contents.childCount);
		Assert.Equal(mine.name, info.GetComponent<UILabel>("BattlePlayerInfo/CookieInfo/LabelInfo").text);
		Assert.Equal(opponent.recipeName, info.GetComponent<UILabel>("BattleOpponentInfo/CookieInfo/LabelInfo").text);
		Assert.Equal("麵粉", info.GetComponent<UILabel>("BattleInfoButtom/RewardList(Clone)/LabelInfo").text);

		UICamera.Click(info.getChildGameObject("BtnBattle")); // offline save of the ticket, then the game
		Assert.False(info.activeSelf);
		// One ticket is spent: starting from battleTicketMax, the stock drops to battleTicketMax -
		// 1.
		Assert.Equal(BaseParameters.battleTicketMax - 1, Storage.GetStorageCount("ART", "BattleTicket"));
		GameObject game = GameObject.Find("UiBattleGameScene");
		Assert.Equal(opponent.firstname, game.GetComponent<UILabel>("LabelOpponentName").text);
		GameObject cookie = game.getChildGameObject("TextureCookie");
		// At most 80 taps, so a cookie that never hides cannot loop forever; the loop stops as
		// soon as it deactivates.
		for (int i = 0; i < 80 && cookie.activeSelf; i++) UICamera.Click(cookie);
		Assert.False(cookie.activeSelf); // the bar is full: a big win
		GameObject result = GameObject.Find("UiBattleGameResult");
		Assert.True(result.activeSelf);
		// 25 steps of 0.1 give 2.5 seconds of frame time.
		for (int i = 0; i < 25; i++) Host.Step(0.1f); // the result shows, then the rewards are saved
		Assert.Equal(1, Storage.GetStorageCount("ART", "BattleWin"));
		Assert.Equal(1, Storage.GetStorageCount("ITEM", "BigWin"));
		// The test accepts either 2 or 3 units of M001.
		Assert.InRange(Storage.GetStorageCount("MAT", "M001"), 2, 3); // the opponent's one-star material

		// the reward window's OK leads back to the list of opponents
		Assert.True(window.activeSelf);
		UICamera.Click(window.getChildGameObject("BtnOK"));
		Host.Step(0.1f);
		Assert.False(window.activeSelf);
		// Back on the list, all 16 opponents are shown again.
		Assert.Equal(16, ui.gameObject.getChildGameObject("Contents").transform.childCount);
	}

	[Fact]
	public void BattleScreenListsTheOpponentsAndClosesBackToTheRoom()
	{
		GameFixture.Reset();
		Member.myMember = new Member { uid = 7, lastname = "黑川", firstname = "優" };
		Player.myPlayer = new Player { uid = 7, storyId = "Role01" };
		AllTag.LoadXml("dao/AllTag", false);
		BaseUserName.LoadXml("dao/BaseUserName");
		BaseRoleRecipe.LoadXml();
		PlayerBattle.allBattleList = null;
		UiBattle ui = BattleScene();
		Host.Step(0.1f); // UiBattle opens the list
		Host.Step(0.1f); // the list makes its rows
		Transform contents = ui.gameObject.getChildGameObject("Contents").transform;
		// 16 rows, one for each opponent that was created.
		Assert.Equal(16, contents.childCount);
		GameObject third = contents.GetChild(2).gameObject;
		PlayerBattle opponent = PlayerBattle.getInfoByuid(3);
		Assert.Equal("BtnBattle_3", third.name);
		Assert.Equal(opponent.lastname + opponent.firstname, third.GetComponent<UILabel>("LabelName").text);
		Assert.Equal(opponent.recipeName, third.GetComponent<UILabel>("LabelRecipeName").text);
		Assert.Equal(AllTag.BattleButtonChallenge, third.GetComponent<UILabel>("LabelBattle").text);
		Assert.Equal("List" + opponent.storyId, third.GetComponent<UISprite>("PictureMaster").spriteName);
		Assert.Equal("GroupOthers1", third.GetComponent<UISprite>("MaterialGroup").spriteName);
		Assert.Equal("其他", third.GetComponent<UILabel>("MaterialGroup/LabelInfo").text);
		// praise 300: two full stars
		Assert.Equal("UI_Score", third.GetComponent<UISprite>("TextureStar2").spriteName);
		Assert.Equal(string.Empty, third.GetComponent<UISprite>("TextureStar3").spriteName);
		Assert.False(info.activeSelf); // the VS screen waits behind the list

		// The list is the UiBattle's first child, and its close button leaves the battle.
		UICamera.Click(ui.transform.GetChild(0).gameObject.getChildGameObject("BtnClose"));
		Host.Step(0.1f);
		Assert.Equal("Room", Application.loadedLevelName);
		// The fixture records level loads in order: Room, then RoleSD.
		Assert.Equal(new[] { "Room", "RoleSD" }, GameFixture.levels.ToArray());
	}

	/// <summary>
	/// Pops a continue question whose message is the descript of the single ART BattleContinue
	/// store item. Each answer passed to the callback is appended to answers, so a test sees both
	/// what was chosen and how many times.
	/// </summary>
	static UiBattleContinue StartContinue(ArrayList answers)
	{
		GameFixture.Reset();
		BaseStoreItem item = new BaseStoreItem { type = "ART", id = "BattleContinue", quantity = 1, descript = "再戰一次?" };
		BaseStoreItem.arryStoreItems = new ArrayList { item };
		UiBattleContinue ui = new GameObject("UiBattleContinue").AddComponent<UiBattleContinue>();
		ui.prefab = ContinuePrefab();
		// One step lets UiBattleContinue start before PopAsk is called.
		Host.Step(0.1f);
		// Gem_30 is the price: the OK test reads 30 from BtnOk's cost label. The second argument
		// becomes the No button's text.
		ui.PopAsk("Gem_30", "放棄", sel => answers.Add(sel));
		return ui;
	}

	[Fact]
	public void ContinueAskShowsPriceAndAnswersTheClickedButton()
	{
		ArrayList answers = new ArrayList();
		UiBattleContinue ui = StartContinue(answers);
		GameObject ask = ui.transform.GetChild(0).gameObject;
		Assert.Equal("再戰一次?", ask.GetComponent<UILabel>("LabelMsg").text);
		GameObject ok = ask.getChildGameObject("BtnOk");
		Assert.Equal("30", ok.GetComponent<UILabel>("LabelCost").text);
		// OK shows its cost, with its text label hidden.
		Assert.False(ok.getChildGameObject("Label_Info").activeSelf);
		Assert.Equal("放棄", ask.getChildGameObject("BtnNo").GetComponent<UILabel>("Label_Info").text);

		// Five steps of 0.1 seconds.
		for (int i = 0; i < 5; i++) Host.Step(0.1f); // the slide-in ends, the buttons are joined
		UICamera.Click(ok);
		Host.Step(0.1f);
		// OK hands 1 to the callback exactly once.
		Assert.Equal(new ArrayList { 1 }, answers);
		// Unity's overloaded == makes a destroyed GameObject compare equal to null.
		Assert.True(ask == null);
		Assert.Equal(0, ui.transform.childCount);
	}

	[Fact]
	public void ContinueAskCountsDownAndAnswersNoWhenTimeRunsOut()
	{
		ArrayList answers = new ArrayList();
		UiBattleContinue ui = StartContinue(answers);
		GameObject ask = ui.transform.GetChild(0).gameObject;
		UILabel wait = ask.GetComponent<UILabel>("LabelWaitTime");
		Host.Step(0.1f);
		// After one step the countdown shows 6.
		Assert.Equal("6", wait.text);
		// Half-second steps until an answer arrives, at most 30 of them (15 seconds).
		for (int i = 0; i < 30 && answers.Count == 0; i++) Host.Step(0.5f);
		Assert.Equal("0", wait.text);
		// Running out of time hands 0 to the callback, where OK handed 1.
		Assert.Equal(new ArrayList { 0 }, answers);
		for (int i = 0; i < 5; i++) Host.Step(0.1f); // slides out, then removed
		Assert.True(ask == null);
	}

	[Fact]
	public void BattlePlayersTakeTheirRecipeGroupAndPraiseFromTheirPlace()
	{
		GameFixture.Reset();
		BaseUserName.LoadXml("dao/BaseUserName");
		BaseRoleRecipe.LoadXml();
		PlayerBattle.CreateBattlePlayer(16);
		Assert.Equal(16, PlayerBattle.allBattleList.Count);
		// Opponents come in blocks of four. Uid 1–4 take the first group, 5–8 the second, and so
		// on, and within a block praise steps through 0, 100, 300, 700. For uid 3, i = 2, so group
		// index 2 / 4 = 0 and praise index 2 % 4 = 2, giving 300.
		string[] groups = { "其他", "水果", "香料", "堅果" };
		int[] praise = { 0, 100, 300, 700 };
		for (int i = 0; i < 16; i++)
		{
			PlayerBattle p = PlayerBattle.getInfoByuid(i + 1);
			BaseRoleRecipe recipe = BaseRoleRecipe.getRecipeByID(p.recipeId);
			Assert.Equal(groups[i / 4], recipe.group);
			// The stored recipe id contains no dash.
			Assert.DoesNotContain("-", p.recipeId);
			Assert.Equal(recipe.roleId, p.storyId);
			Assert.Equal(praise[i % 4], p.recipePraise);
			Assert.False(string.IsNullOrEmpty(p.lastname));
		}
		// Uids stop at the count given; 17 is beyond 16.
		Assert.Null(PlayerBattle.getInfoByuid(17));
		PlayerBattle.CreateBattlePlayer(2); // a new list replaces the old one
		Assert.Equal(2, PlayerBattle.allBattleList.Count);
	}

	[Fact]
	public void BattleRewardsAddToPlayerAndStorageWithinTheLimits()
	{
		GameFixture.Reset();
		Storage.arryStorages = new ArrayList();
		// The VAR pushes show that enjoyCoin holds gems and gameCoin holds coins: 5 + 3 = 8 and 10
		// + 20 = 30.
		Player.myPlayer = new Player { enjoyCoin = 5, gameCoin = 10 };
		RewardObject reward = new RewardObject();
		reward.PushRewardItem("VAR", "Gem", 3);
		reward.PushRewardItem("VAR", "Coin", 20);
		Assert.Equal(8, Player.myPlayer.enjoyCoin);
		Assert.Equal(30, Player.myPlayer.gameCoin);
		// The "update" mode sets the value instead of adding to it: 50, not 8 + 50 = 58.
		reward.PushRewardItem("VAR", "Gem", 50, null, "update");
		Assert.Equal(50, Player.myPlayer.enjoyCoin);

		Storage.SetStorage("MAT", "M001", 95); // material limit 99: only 4 fit, or the rest goes to a gift
		// 95 + 10 would be 105, but the count stops at 99.
		reward.PushRewardItem("MAT", "M001", 10);
		Assert.Equal(99, Storage.GetStorageCount("MAT", "M001"));
		// Once full, one more unit pushed with a source text comes back as Gift. It goes into
		// arryItems with updateType "gift" and does not enter storage.
		Assert.Equal(RewardObject.REWARD_SATAUS.Gift, reward.PushRewardItem("MAT", "M001", 1, "對決獎勵"));
		Assert.Equal(99, Storage.GetStorageCount("MAT", "M001"));
		Assert.Equal("gift", reward.arryItems.list[reward.arryItems.Count - 1].GetField("updateType").str);

		Storage.AddStorage("PUZZLE", "P01", 1);
		// A puzzle piece already owned is reported as Double, and its count stays at 1.
		Assert.Equal(RewardObject.REWARD_SATAUS.Double, reward.PushRewardItem("PUZZLE", "P01", 1));
		Assert.Equal(1, Storage.GetStorageCount("PUZZLE", "P01"));
	}

	[Fact]
	public void BattleEffectsPlayThenRemoveThemselves()
	{
		GameFixture.Reset();
		GameObject atk = new GameObject("BattleATK");
		atk.AddComponent<UISprite>();
		// The attack effect is opened at position (10, 20) with a value of 1.
		atk.AddComponent<BattleATK>().opneGui(new Vector2(10, 20), 1f);
		GameObject grade = new GameObject("BattleGrade(Clone)");
		// TweenDestroyEvent alone on an object named as a grade clone.
		grade.AddComponent<TweenDestroyEvent>();

		// a reward of the result screen: the sparkle covers it, then it is unmasked and pops up
		GameObject reward = new GameObject("RewardItem");
		// The reward's label starts hidden; it is shown once the sparkle ends.
		Child<UILabel>(reward, "LabelInfo").gameObject.SetActive(false);
		Child<UITexture>(reward, "TextureMask");
		// The pop tween starts disabled and hidden at half scale, so reaching full scale proves it
		// ran.
		TweenScale pop = Child<TweenScale>(reward, "TextureDemo");
		pop.from = Vector3.one * 0.5f;
		pop.to = Vector3.one;
		pop.duration = 0.2f;
		pop.enabled = false;
		pop.transform.localScale = pop.from;
		pop.gameObject.SetActive(false);
		RewardEffect effect = reward.AddComponent<RewardEffect>();
		effect.preRewardEffect = GameFixture.Prefab("RewardSparkle");
		effect.preRewardEffect.AddComponent<UITexture>();
		// Opening adds a sparkle clone under the reward at once.
		effect.openGui();
		Assert.NotNull(reward.getChildGameObject("RewardSparkle(Clone)"));
		Host.Step(0.1f);
		// After 0.1 seconds both effects still exist.
		Assert.True(atk != null && grade != null);
		// Fifteen more steps bring the total to 1.6 seconds.
		for (int i = 0; i < 15; i++) Host.Step(0.1f);
		Assert.True(atk == null);
		Assert.True(grade == null);
		Assert.True(reward.getChildGameObject("LabelInfo").activeSelf);
		Assert.Null(reward.getChildGameObject("TextureMask"));
		Assert.Null(reward.getChildGameObject("RewardSparkle(Clone)"));
		Assert.True(pop.gameObject.activeSelf);
		Assert.Equal(Vector3.one, pop.transform.localScale);
	}
}
