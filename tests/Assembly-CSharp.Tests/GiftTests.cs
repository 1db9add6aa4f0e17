using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Gifts and messages — the gift box (UiGift, MessageGift), push messages (PushInfo, UiPushMsg), gifts in the room (GiftAppear)
public class GiftTests
{
	static UiPushMsg PushBar()
	{
		UiPushMsg bar = new GameObject("UiPushMsg").AddComponent<UiPushMsg>();
		GameObject prefab = T3Ui.Prefab("PushMsg");
		T3Ui.Add<UILabel>(prefab, "LabelMsg");
		bar.prefebPushMsg = prefab;
		// One step lets the bar's Start run before messages are added.
		T3Ui.Steps(1);
		return bar;
	}

	// the push times are the server's (the start set its clock offset)
	static ChatMsg Push(int id, string msg, double startHours, double endHours)
	{
		// Both times are taken from the server clock and written in the string format the push
		// data uses.
		DateTime start = EnjoySystemInfo.ServerTimeNow().AddHours(startHours), end = EnjoySystemInfo.ServerTimeNow().AddHours(endHours);
		return new ChatMsg { uid = id, type = "push", msg = msg, frequency = 1,
			startTime = start.ToString("yyyy-MM-dd HH:mm:ss"), endTime = end.ToString("yyyy-MM-dd HH:mm:ss") };
	}

	// a pushed message runs across the bar after the check, then leaves; an expired one is dropped
	[Fact]
	public void PushedMessageRunsAcrossTheBarAndExpiredOnesAreDropped()
	{
		T3Ui.Start();
		PushInfo.arryInfos = null;
		UiPushMsg bar = PushBar();
		// Started an hour ago and ending in an hour: due now.
		PushInfo.addData(Push(5, "Sale today", -1, 1));
		// Adding a message starts the repeating checkPushMsg.
		Assert.True(bar.IsInvoking("checkPushMsg"));
		// Up to 11 s of game time for the check to put the message on the bar.
		for (int i = 0; i < 110 && bar.transform.childCount == 0; i++) Host.Step(0.1f);
		Assert.Equal(1, bar.transform.childCount);
		Assert.Equal("Sale today", T3Ui.Text(bar.transform.GetChild(0).gameObject, "LabelMsg"));
		// Up to 10 s for the message to finish its run and be removed.
		for (int i = 0; i < 100 && bar.transform.childCount > 0; i++) Host.Step(0.1f);
		Assert.Equal(0, bar.transform.childCount);

		PushInfo.arryInfos = null;
		// Ended two hours ago: expired before it is ever checked.
		PushInfo.addData(Push(6, "Old news", -3, -2));
		for (int i = 0; i < 200 && PushInfo.getInfoByID(6) != null; i++) Host.Step(0.5f);
		Assert.Null(PushInfo.getInfoByID(6));
		Assert.Equal(0, bar.transform.childCount);
		// Once no message is left, the repeating check stops.
		Assert.False(bar.IsInvoking("checkPushMsg"));

		// Starts in an hour, so it is neither shown nor dropped.
		PushInfo.addData(Push(7, "Sale tomorrow", 1, 2)); // not begun yet: kept for later, not shown
		for (int i = 0; i < 30; i++) Host.Step(0.5f);
		Assert.NotNull(PushInfo.getInfoByID(7));
		Assert.Equal(0, bar.transform.childCount);
	}

	// the gift box: same-item check (used by the store and gacha), made gifts, removal by type
	[Fact]
	public void GiftBoxFindsSameItemsAndRemovesByType()
	{
		T3Ui.Start();
		MessageGift.arryMessages = new ArrayList();
		MessageGift.CreateGift("DRESS", "D01", 1, "from the store");
		MessageGift.arryMessages.Add(new MessageGift { id = 9, type = "system", itemType = "MAT", itemId = "M001", amount = 3 });
		Assert.True(MessageGift.HasTheSameItem("DRESS", "D01"));
		Assert.False(MessageGift.HasTheSameItem("DECORATION", "D01"));
		Assert.True(MessageGift.haveMat());
		// The dress is already in the box, so pushing the same reward reports Double.
		Assert.Equal(RewardObject.REWARD_SATAUS.Double, new RewardObject().PushRewardItem("DRESS", "D01", 1));

		// CreateGift's gift is of type "user" and goes; the "system" MAT gift stays until
		// removeAllMat.
		MessageGift.RemoveMessageByType("user");
		Assert.False(MessageGift.HasTheSameItem("DRESS", "D01"));
		MessageGift.removeAllMat();
		Assert.False(MessageGift.haveMat());
		Assert.Empty(MessageGift.arryMessages);
	}

	static UiGift BuildGiftBox()
	{
		UiGift ui = new GameObject("UiGift").AddComponent<UiGift>();
		GameObject main = T3Ui.Prefab("GiftMain", typeof(EnjoyScrollViewDetect));
		T3Ui.Go(main, "BtnClose", typeof(UIButton));
		GameObject panel = T3Ui.Go(main, "pagePanel", typeof(UIPanel));
		T3Ui.Add<UILabel>(T3Ui.Go(panel, "EnjoySubject", typeof(EnjoySubject)), "LabelSubject");
		T3Ui.Go(panel, "PageTop", typeof(UITexture));
		GameObject contents = T3Ui.Go(T3Ui.Go(panel, "Scroll View", typeof(UIScrollView), typeof(UIPanel), typeof(SpringPanel)), "Contents");
		T3Ui.Add<UILabel>(T3Ui.Go(contents, "TextureTop", typeof(UITexture)), "LabelInfo");
		T3Ui.Add<UILabel>(contents, "LabelTip");
		ui.prefebGiftMain = main;

		GameObject info = T3Ui.Prefab("GiftInfo");
		T3Ui.Add<UILabel>(T3Ui.Go(info, "BtnAcceptAll", typeof(UIButton)), "LabelAcceptAll");
		T3Ui.Add<UILabel>(info, "LabelDisableAcceptAll");
		T3Ui.Add<UILabel>(info, "LabelInfo");
		ui.prefebGiftInfo = info;

		GameObject list = T3Ui.Prefab("GiftList", typeof(UITexture));
		T3Ui.Add<UILabel>(T3Ui.Go(T3Ui.Go(list, "Frame"), "BtnAccept", typeof(UIButton)), "LabelAccept");
		foreach (string label in new[] { "LabelName", "LabelDescript", "LabelNote" }) T3Ui.Add<UILabel>(list, label);
		T3Ui.Add<UITexture>(list, "PictureDemo");
		ui.prefebGiftList = list;
		return ui;
	}

	// the gift box lists the gifts; accepting one adds it to the player and the box shows what is left
	[Fact]
	public void AcceptingAGiftAddsItAndTheBoxShowsWhatIsLeft()
	{
		// 50 gems plus the 10-gem welcome gift make the 60 checked after accepting.
		T3Ui.Start(gem: 50); // the offline member's gift box holds the welcome gift: 10 gems
		UiGift ui = BuildGiftBox();
		ui.openGui();
		T3Ui.Steps(8);
		GameObject page = ui.transform.GetChild(0).gameObject;
		// LabelInfo shows the number of gifts in the box.
		Assert.Equal("1", T3Ui.Text(page, "GiftInfo(Clone)/LabelInfo"));
		GameObject first = page.getChildGameObject("GiftList(Clone)");
		Assert.Equal("[8E806F]歡迎禮物", T3Ui.Text(first, "LabelDescript"));

		UICamera.Click(first.getChildGameObject("BtnAccept"));
		T3Ui.Steps(1);
		Assert.Equal(60, Player.myPlayer.enjoyCoin);
		Assert.Empty(MessageGift.arryMessages);
		Assert.Equal(AllTag.GiftMsgEmpty, T3Ui.Text(page, "LabelTip"));
		Assert.Null(page.getChildGameObject("GiftList(Clone)"));
	}

	// a gift lying in the café room (the master's, dao/Role01/BaseAI.xml): picking it up gives its coins, counts
	// for the pick-up mission, and it goes
	[Fact]
	public void GiftInTheRoomGivesItsCoinsAndCountsForThePickUpMission()
	{
		T3Ui.Start(coin: 100);
		// The room's gift behaviour reads Role01's AI table, which the tests do not otherwise
		// load.
		BaseAI.LoadXml("Role01", "dao/Role01/BaseAI");                 // as the story's data load does
		// Saved so the finally block can restore the story's missions after this one is swapped
		// in.
		ArrayList storyMissions = BaseMission.arryMissions;
		// A single pick-up fulfils the mission's one requirement.
		BaseMission pickUp = new BaseMission { type = "MISSION", id = "M_Pick", pageName = "升級", status = BaseMission.MISSION_STATUS.Normal,
			arryRequire = new[] { new BaseMission.MissionRequire { rule = "撿東西", requireValue = 1 } } };
		BaseMission.arryMissions = new ArrayList { pickUp };
		try
		{
			Application.LoadLevel("Room");
			T3Ui.MainMenu();
			GameObject room = new GameObject("Room");
			GameObject gift = T3Ui.Go(room, "Gift", typeof(UITexture), typeof(BoxCollider), typeof(UIButton), typeof(GiftAppear));
			T3Ui.Steps(1);
			// Unity's == is used rather than Assert.NotNull/Null. A destroyed object compares
			// equal to null even though the C# reference is not null.
			Assert.True(gift != null);

			UICamera.Click(gift);
			T3Ui.Steps(1);
			// 100 + 5: the gift's coins.
			Assert.Equal(105, Player.myPlayer.gameCoin);
			Assert.Equal(BaseMission.MISSION_STATUS.Success, pickUp.status);
			// Destroyed on pick-up, which only Unity's == shows.
			Assert.True(gift == null);
		}
		finally { BaseMission.arryMissions = storyMissions; }
	}

	// the master gift picker (UiMasterGift, as the invite story's ListGifts opens it) on the shipped gifts: their
	// pictures come from the device's downloaded folder; sending the chosen gift hands it to the story
	[Fact]
	public void MasterGiftPickerShowsTheGiftsAndSendsTheChosenOne()
	{
		GameFixture.StartOffline(); // the member holds two G002
		UiMasterGift ui = T3Ui.Go(null, "UiMasterGift").AddComponent<UiMasterGift>();
		ui.prefebGiftTop = T3Ui.Prefab("GiftTop");
		T3Ui.TitleInfo(ui.prefebGiftTop);
		GameObject menu = ui.prefebGiftMenu = T3Ui.Prefab("GiftMenu");
		GameObject sel = T3Ui.Go(menu, "TextureDemoSel");
		T3Ui.Add<UILabel>(T3Ui.Go(T3Ui.Go(sel, "BtnSent", typeof(UIButton), typeof(UITexture)), "TextureGem", typeof(UITexture)), "LabelCnt");
		foreach (string label in new[] { "LabelSent", "strgInfo" }) T3Ui.Add<UILabel>(sel, label);
		T3Ui.Add<UITexture>(sel, "demoPic");
		T3Ui.Add<UILabel>(T3Ui.Go(sel, "EnjoySubject", typeof(EnjoySubject)), "LabelSubject");
		foreach (string grid in new[] { "Contents", "ItemContents" }) T3Ui.Go(menu, grid, typeof(UIGrid));
		T3Ui.Go(menu, "ItemScrollView", typeof(UIScrollView));
		ui.prefebPageAll = T3Ui.Prefab("Page", typeof(TagPage), typeof(UIButton));
		T3Ui.Add<UITexture>(ui.prefebPageAll, "Selected");
		T3Ui.Add<UILabel>(ui.prefebPageAll, "LabelPageName");
		ui.prefebItems = T3Ui.Prefab("Item", typeof(UIButton));
		foreach (string tex in new[] { "demoSel", "demoPicture" }) T3Ui.Add<UITexture>(ui.prefebItems, tex);
		T3Ui.Add<UILabel>(ui.prefebItems, "labelStrg");
		ui.prefabRoleIcon = T3Ui.Prefab("RoleIcon", typeof(UITexture));
		// One step lets the picker's Start run before openGui.
		T3Ui.Steps(1);
		BaseGiftItem sent = null;
		// The callback records what the story would receive; "Role02" is the role the gifts are
		// for.
		ui.openGui(gift => sent = gift, "Role02");
		T3Ui.Steps(8);

		GameObject shown = ui.gameObject.getChildGameObject("ItemContents");
		Assert.Equal(4, shown.transform.childCount);                        // Tag_Food: the shared cookie (Gift0000), G001 and the guide's Gift0008 for all, G002 for the masters
		// G001's picture: the device's blank placeholder (a demo picture is 100 x 100)
		Assert.Equal(100, shown.transform.GetChild(1).gameObject.GetComponent<UITexture>("demoPicture").mainTexture.width);
		// The third cell is G002, as the name and id checked below show.
		UICamera.Click(shown.transform.GetChild(2).gameObject);
		GameObject demo = ui.gameObject.getChildGameObject("TextureDemoSel");
		Assert.Equal("紅茶", T3Ui.Text(demo, "LabelSubject"));
		UICamera.Click(demo.getChildGameObject("BtnSent"));
		Assert.Equal("G002", sent.id);
		T3Ui.Steps(1);
		// Sending closes the picker, leaving it no children after a step.
		Assert.Equal(0, ui.transform.childCount);
	}
}
