/*
 * Drives the friend and chat screens through their own components. It builds GameObject trees
 * whose child names match the names the UI code looks up, clicks them with UICamera.Click and
 * advances frames with Host.Step. It then checks labels, friend states, loaded levels and socket
 * traffic. Friend.arryFriends, ChatLog.arryChats and BaseParameters are static and shared between
 * tests, so each test first calls Login or GameFixture.Reset and then sets the statics it relies
 * on. The chat test plays the server on a loopback TcpListener that exchanges newline-ended JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// Friends and chat (UiFriend, FriendList, Friend, Save2DB.refreshFriend, ChatRoom, UiChatBlock, UiChatroom, ChatLog)
public class FriendTests
{
	/// <summary>
	/// Plain container node: it carries no component, but its name is part of the path that later
	/// lookups walk, such as objInfo or Contents.
	/// </summary>
	static GameObject Node(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Returns the added component rather than the object, so calls can nest, as on the BtnVisit
	/// line where the label is placed under the button.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return Node(parent, name).AddComponent<T>();
	}

	/// <summary>
	/// Signs in as uid 7 in both Member.myMember and Player.myPlayer, after the fixture reset, and
	/// loads the AllTag and BaseDress tables from dao.
	/// </summary>
	static void Login()
	{
		GameFixture.Reset();
		Member.myMember = new Member { uid = 7, lastname = "黑川", firstname = "優" };
		Player.myPlayer = new Player { uid = 7, playerTitle = "T01" };
		AllTag.LoadXml("dao/AllTag", false);
		BaseDress.LoadXml("dao/BaseDress");
	}

	// one row of the friend list, with the children FriendList.OpenGui looks up
	static FriendList Row(GameObject row = null)
	{
		// When an object is passed in, the row parts are added to it instead; FriendScreen uses
		// this to give its item prefab every child a row needs.
		if (row == null) row = new GameObject("FriendList");
		row.AddComponent<UIButton>();
		Child<UILabel>(row, "LabelName");
		Child<UILabel>(row, "LabelDescript");
		Child<UILabel>(row, "LabelPlayerTitle");
		// LabelVisit sits under BtnVisit, yet the asserts find it by name from the row root, so
		// the name lookup searches deeper than direct children.
		Child<UILabel>(Child<UIButton>(row, "BtnVisit").gameObject, "LabelVisit");
		Child<UITexture>(row, "TextureVisitType");
		Child<UITexture>(row, "CookieDemo");
		Child<UISprite>(row, "TextureCookieType");
		Child<PlayerDemo>(Node(row, "objInfo"), "PlayerDemo");
		return row.AddComponent<FriendList>();
	}

	[Fact]
	public void FriendRowShowsTheFriendAndClickingItVisitsTheirRoom()
	{
		Login();
		BaseRoleRecipe.LoadXml();
		// The login time is 2 days and 1 hour ago (49 hours), and the expected description reports
		// 2 days, so the text rounds down to the largest whole unit.
		Friend friend = new Friend { uid = 21, state = "FRIEND", lastname = "白石", firstname = "晴",
			shareCookie = "A01", shareCookieRest = 1, loginTime = DateTime.Now.AddDays(-2).AddHours(-1) };
		// A second entry with another state keeps the list from holding only the friend under
		// test.
		Friend.arryFriends = new ArrayList { friend, new Friend { uid = 22, state = "RECOMMEND" } };
		FriendList row = Row();
		row.OpenGui(friend);
		Assert.Equal("白石 晴", row.gameObject.GetComponent<UILabel>("LabelName").text);
		Assert.Equal("離上次登入過了2天", row.gameObject.GetComponent<UILabel>("LabelDescript").text);
		Assert.Equal("拜訪/取消邀請", row.gameObject.GetComponent<UILabel>("LabelVisit").text);
		// The shared cookie A01 is expected to pick the GroupNut sprite for the cookie-type icon.
		Assert.Equal("GroupNut", row.gameObject.GetComponent<UISprite>("TextureCookieType").spriteName);

		// Clicking the row itself, not BtnVisit, sets UiMainRoom.nowUid to the friend's uid and
		// loads MainRoom; the fixture records that load in GameFixture.levels.
		UICamera.Click(row.gameObject);
		Host.Step(0.1f);
		Assert.Equal(21, UiMainRoom.nowUid);
		Assert.Equal("MainRoom", Application.loadedLevelName);
		Assert.Equal("MainRoom", GameFixture.levels[0]);
	}

	// all that a pop-up message shows
	static string Said(GameObject pops)
	{
		// Joins the text of every label under the pop-up with "|", so a test can look for a phrase
		// without knowing which label holds it.
		string text = string.Empty;
		foreach (UILabel label in pops.GetComponentsInChildren<UILabel>()) text += label.text + "|";
		return text;
	}

	[Fact]
	public void FriendRowButtonInvitesARecommendationAcceptsAnInvitationAndStopsWhenInvitesAreFull()
	{
		Login(); // offline: the updates are saved to Boundle/Save2DB/normal.json
		GameObject pops = new GameObject("UiPopMsg");
		// A chained assignment: the same prefab object becomes both UiPopMsg.prefab and the local
		// pop.
		GameObject pop = pops.AddComponent<UiPopMsg>().prefab = GameFixture.PopMsgPrefab();
		GameFixture.Child<UITexture>(pop, "BtnShort2"); // its board turns green for the second choice
		Friend recommended = new Friend { uid = 31, state = "RECOMMEND", lastname = "森田", firstname = "美咲" };
		Friend pending = new Friend { uid = 32, state = "PENDING", lastname = "高橋", firstname = "翔" };
		Friend.arryFriends = new ArrayList { recommended, pending };
		FriendList first = Row(), second = Row();
		first.OpenGui(recommended);
		second.OpenGui(pending);
		Assert.Equal("發送邀請", first.gameObject.GetComponent<UILabel>("LabelVisit").text);
		Host.Step(0.1f);

		// For a recommendation the visit button asks a question with two choices; the second
		// choice (BtnShort2) sends the invite, and the state becomes INVITE.
		UICamera.Click(first.gameObject.getChildGameObject("BtnVisit"));
		Assert.Contains("要拜訪森田美咲，還是送出好友邀請？", Said(pops));
		UICamera.Click(pops.getChildGameObject("BtnShort2"));
		Assert.Equal("INVITE", recommended.state);
		// For a PENDING friend the first choice (BtnShort1) accepts, and the state becomes FRIEND.
		UICamera.Click(second.gameObject.getChildGameObject("BtnVisit"));
		UICamera.Click(pops.getChildGameObject("BtnShort1"));
		Assert.Equal("FRIEND", pending.state);

		// Adds maxInvite - 1 INVITE entries, which together with the recommendation invited above
		// gives exactly maxInvite invites. With maxInvite 5, four are added and one already
		// exists, so the fifth slot is taken and the next invite is refused.
		for (int i = 1; i < BaseParameters.maxInvite; i++) Friend.arryFriends.Add(new Friend { uid = 100 + i, state = "INVITE" });
		Friend late = new Friend { uid = 33, state = "RECOMMEND", lastname = "川口", firstname = "陽菜" };
		Friend.arryFriends.Add(late);
		FriendList third = Row();
		third.OpenGui(late);
		UICamera.Click(third.gameObject.getChildGameObject("BtnVisit"));
		UICamera.Click(pops.getChildGameObject("BtnShort2"));
		Assert.Equal("RECOMMEND", late.state); // no more invites today
		Assert.Contains("已送出" + BaseParameters.maxInvite + "個邀請", Said(pops));
	}

	[Fact]
	public void FriendStatesFollowTheServersUpdateAndLoginTimeIsToldInTheLargestUnit()
	{
		Login();
		Friend.arryFriends = new ArrayList();
		// The two arrays pair up by index: PENDING becomes FRIEND, RECOMMEND and SEARCH become
		// INVITE, and FRIEND and INVITE become REMOVE.
		string[] states = { "PENDING", "RECOMMEND", "SEARCH", "FRIEND", "INVITE" };
		string[] after = { "FRIEND", "INVITE", "INVITE", "REMOVE", "REMOVE" };
		for (int i = 0; i < states.Length; i++)
			Friend.arryFriends.Add(new Friend { uid = i + 1, state = states[i] });
		for (int i = 0; i < states.Length; i++) Friend.updateFriend(i + 1);
		for (int i = 0; i < states.Length; i++) Assert.Equal(after[i], Friend.getFriendByID(i + 1).state);
		Friend.updateFriend(99); // unknown uid: nothing happens
		// Of the five entries two are REMOVE, so removing that type leaves three: uids 1, 2 and 3.
		Friend.removeFriendByType("REMOVE");
		Assert.Equal(3, Friend.arryFriends.Count);

		// 3 hours 5 minutes reports 3 hours and 12 minutes reports 12 minutes. 10 seconds falls
		// below a minute and gets the just-online text, and an unknown uid gives an empty string.
		Friend.getFriendByID(1).loginTime = DateTime.Now.AddHours(-3).AddMinutes(-5);
		Friend.getFriendByID(2).loginTime = DateTime.Now.AddMinutes(-12);
		Friend.getFriendByID(3).loginTime = DateTime.Now.AddSeconds(-10);
		Assert.Equal("離上次登入過了3小時", Friend.getFriendLoginTimeByID(1));
		Assert.Equal("離上次登入過了12分鐘", Friend.getFriendLoginTimeByID(2));
		Assert.Equal("剛才還在線上!?", Friend.getFriendLoginTimeByID(3));
		Assert.Equal(string.Empty, Friend.getFriendLoginTimeByID(99));
	}

	[Fact]
	public void OfflineFriendRefreshFillsEveryKindOfFriend()
	{
		Login(); // offline (Global.isLocal): the answer is Boundle/Save2DB/FriendInfo.json
		// This preset recommendation lets the test show that the refresh replaces the old
		// recommendations rather than adding to them.
		Friend.arryFriends = new ArrayList { new Friend { uid = 3000, state = "RECOMMEND" } };
		ArrayList results = new ArrayList();
		// The callback records each result code; exactly one call with code 1 is expected.
		Save2DB.refreshFriend("InitLoad", (code, script) => results.Add(code));
		Assert.Equal(new ArrayList { 1 }, results);
		Assert.Equal(1, Friend.getFriendCntByType("FRIEND"));
		Assert.Equal(1, Friend.getFriendCntByType("INVITE"));
		Assert.Equal(1, Friend.getFriendCntByType("PENDING"));
		Assert.Equal(2, Friend.getFriendCntByType("RECOMMEND"));
		Assert.Null(Friend.getFriendByID(3000)); // the old recommendations are replaced
		Friend friend = Friend.getFriendByID(2001);
		Assert.Equal("白石", friend.lastname);
		Assert.Equal("A01", friend.shareCookie);
		Assert.Equal("Role01", friend.master);
	}

	// the chat list item's prefab (UiChatBlock.prefabList) and the block menu (prefabMenu)
	static UiChatBlock ChatBlock()
	{
		// The menu is built from prefabMenu, and each reason row from prefabList goes under the
		// scroll view's Contents. A row's free text lives in the UIInput under InputText.
		UiChatBlock block = new GameObject("UiChatBlock").AddComponent<UiChatBlock>();
		block.prefabList = GameFixture.Prefab("BlockList");
		block.prefabList.AddComponent<UIButton>();
		block.prefabList.AddComponent<UITexture>();
		Child<UIInput>(Node(block.prefabList, "InputText"), "LabelInput");
		Child<UILabel>(block.prefabList, "LabelInfo");
		block.prefabMenu = GameFixture.Prefab("BlockMenu");
		Child<UILabel>(block.prefabMenu, "LabelSubject");
		Child<UILabel>(block.prefabMenu, "LabelTip");
		Node(Child<UIScrollView>(block.prefabMenu, "Scroll View").gameObject, "Contents");
		Child<UIButton>(block.prefabMenu, "btnClose");
		Child<UIButton>(block.prefabMenu, "btnSubmit");
		return block;
	}

	/// <summary>
	/// Reads at most five lines and returns the first one whose JSON holds the quoted act name,
	/// skipping other messages the client sends first. It returns null when the stream ends or when
	/// no such line arrives within five.
	/// </summary>
	static string ReadLine(StreamReader reader, string act)
	{
		for (int i = 0; i < 5; i++)
		{
			string line = reader.ReadLine();
			if (line == null || line.Contains("\"" + act + "\"")) return line;
		}
		return null;
	}

	[Fact]
	public void ChatRoomLogsTheServersChatAndSendsABlockReport()
	{
		Login();
		BaseBlockInfo.arryInfo = null;
		BaseBlockInfo.LoadXml("dao/BaseBlockInfo");
		ChatLog.arryChats = null;
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint so
		// ChatRoom connects to this listener.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		try
		{
			BaseParameters.isChatroomOpen = true;
			BaseParameters.pathChatroom = "127.0.0.1";
			BaseParameters.portChatroom = ((IPEndPoint)server.LocalEndpoint).Port;
			// The accept is started before ChatRoom exists, so the connection the client makes
			// during the next frame is caught; Wait(5000) bounds how long the test can hang.
			var accept = server.AcceptTcpClientAsync();
			new GameObject("ChatRoom").AddComponent<ChatRoom>();
			Host.Step(0.1f);
			Assert.True(accept.Wait(5000));
			using TcpClient conn = accept.Result;
			// Without the timeout, a missing login or block line would block ReadLine forever
			// instead of failing the test.
			conn.ReceiveTimeout = 5000;
			NetworkStream stream = conn.GetStream();
			StreamReader reader = new StreamReader(stream, Encoding.UTF8);
			Assert.Equal(7, EnjoyJson.GetFieldInt(new JSONObject(ReadLine(reader, "login")), "uid"));
			// Each server message is one JSON object ended by a newline.
			stream.Write(Encoding.UTF8.GetBytes("{\"type\":\"chat\",\"uid\":21,\"msg\":\"嗨\",\"nickName\":\"白石晴\"}\n"));
			// The message arrives on the socket asynchronously, so the test polls up to 100 times
			// with 20 ms sleeps (about 2 s) and steps the host each time until the chat log
			// exists.
			for (int i = 0; i < 100 && ChatLog.arryChats == null; i++) { Thread.Sleep(20); Host.Step(0.02f); }
			ChatLog log = (ChatLog)ChatLog.arryChats[0];
			Assert.Equal("嗨", log.msg);
			Assert.Equal(21, log.uid);

			// the block menu opens from a click on the chat line; pick the free-text reason and submit
			UiChatBlock block = ChatBlock();
			// A plain button whose onClick opens the block menu for this log line, as a chat line
			// would.
			UIButton line = new GameObject("ChatLine").AddComponent<UIButton>();
			EventDelegate.Add(line.onClick, () => block.openGui(log));
			UICamera.Click(line.gameObject);
			GameObject menu = block.transform.GetChild(0).gameObject;
			Transform contents = menu.getChildGameObject("Contents").transform;
			// Three reasons are listed; the one at index 2 takes free text and is reported with
			// blockId B99.
			Assert.Equal(3, contents.childCount);
			Assert.Equal("洗版", contents.GetChild(1).gameObject.GetComponent<UILabel>("LabelInfo").text);
			GameObject other = contents.GetChild(2).gameObject;
			UICamera.Click(other);
			other.GetComponent<UIInput>("LabelInput").value = "太吵了";
			UICamera.Click(menu.getChildGameObject("btnSubmit"));
			JSONObject report = new JSONObject(ReadLine(reader, "block"));
			Assert.Equal(21, EnjoyJson.GetFieldInt(report, "blockUid"));
			Assert.Equal("B99", EnjoyJson.GetFieldString(report, "blockId"));
			Assert.Equal("太吵了", EnjoyJson.GetFieldString(report, "reason"));
			// The menu is expected to be gone one frame after the report is sent.
			Host.Step(0.1f);
			Assert.True(menu == null);
		}
		finally
		{
			// Resetting the host before stopping the server and restoring the chatroom parameters
			// keeps later tests from starting a chat connection.
			Host.Reset();
			server.Stop();
			BaseParameters.isChatroomOpen = false;
			BaseParameters.portChatroom = 0;
		}
	}

	[Fact]
	public void ChatLogKeepsOnlyTheLatestMessages()
	{
		GameFixture.Reset();
		ChatLog.arryChats = null;
		// Adds five more messages than the cap. With chatHistoryMax 50, 55 are added, msg0 to msg4
		// are dropped, the first kept is msg5 and the last has uid 54 (max + 4).
		for (int i = 0; i < BaseParameters.chatHistoryMax + 5; i++)
			ChatLog.addChatLog(new ChatMsg { uid = i, msg = "msg" + i });
		Assert.Equal(BaseParameters.chatHistoryMax, ChatLog.arryChats.Count);
		Assert.Equal("msg5", ((ChatLog)ChatLog.arryChats[0]).msg);
		Assert.Equal(BaseParameters.chatHistoryMax + 4, ((ChatLog)ChatLog.arryChats[ChatLog.arryChats.Count - 1]).uid);
	}

	// a scene's loading cover (UiLoading) with the prefabs its black and alpha covers add
	static void Loading(GameObject root)
	{
		// All four role animation prefabs share one object; the black cover needs the LoadingBlack
		// texture and the message label under it.
		UiLoading loading = root.AddComponent<UiLoading>();
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		GameFixture.Child<UITexture>(loading.LoadingBackground, "LoadingBlack");
		GameFixture.Child<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
		loading.RoleScale = loading.RoleRoate = loading.RoleSquat = loading.RoleHead = GameFixture.Prefab("LoadingRole");
	}

	// UiFriend and its prefabs: the main panel, page tags, page infos and the friend rows
	static UiFriend FriendScreen()
	{
		// Each slash path names the nesting the friend screen looks up, from the main panel down
		// to the scroll view contents and the page prefabs.
		GameObject root = new GameObject("UiFriend");
		Loading(root);
		UiFriend ui = root.AddComponent<UiFriend>();
		GameObject main = ui.prefebFriendMain = GameFixture.Prefab("FriendMain");
		main.AddComponent<EnjoyScrollViewDetect>();
		GameFixture.Child<UIButton>(main, "BtnClose");
		GameFixture.Child<UIPanel>(main, "PagePanel");
		GameFixture.Child<UILabel>(main, "PagePanel/EnjoySubject/LabelSubject");
		GameFixture.Child<EnjoySubject>(main, "PagePanel/EnjoySubject");
		GameFixture.Child<UITexture>(main, "PagePanel/PageTop");
		GameObject view = GameFixture.Child<UIScrollView>(main, "PagePanel/Scroll View").gameObject;
		view.AddComponent<UIPanel>();
		view.AddComponent<SpringPanel>();
		GameFixture.Child<UILabel>(view, "Contents/TextureTop/LabelInfo");
		GameFixture.Child<UITexture>(view, "Contents/TextureTop");
		GameFixture.Child<UILabel>(view, "Contents/LabelTip");
		ui.prefebBtnRefresh = GameFixture.Prefab("BtnRefresh");
		ui.prefebBtnRefresh.AddComponent<UIButton>();
		ui.prefebFriendPage = GameFixture.Prefab("TagPage");
		ui.prefebFriendPage.AddComponent<UIButton>();
		GameFixture.Child<UITexture>(ui.prefebFriendPage, "Selected");
		GameFixture.Child<UILabel>(ui.prefebFriendPage, "LabelPageName");
		ui.prefebFriendPage.AddComponent<TagPage>();
		ui.prefebFriendPageInfo = GameFixture.Prefab("FriendPageInfo");
		GameFixture.Child<UILabel>(ui.prefebFriendPageInfo, "LabelInfo");
		GameFixture.Child<UITexture>(ui.prefebFriendPageInfo, "BtnFriendIcon");
		GameFixture.Child<UIButton>(ui.prefebFriendPageInfo, "BtnFriendIcon");
		ui.prefebPageRecommend = GameFixture.Prefab("PageRecommend");
		GameFixture.Child<UILabel>(ui.prefebPageRecommend, "LabelMyID");
		GameFixture.Child<UILabel>(ui.prefebPageRecommend, "LabelSearchInfo");
		GameFixture.Child<UIButton>(ui.prefebPageRecommend, "BtnFriendVisit");
		ui.prefebFriendItem = GameFixture.Prefab("FriendItem");
		ui.prefebFriendItem.AddComponent<UITexture>();
		// Turns the item prefab into a full friend row with the same children that Row gives a new
		// object.
		Row(ui.prefebFriendItem);
		return ui;
	}

	/// <summary>
	/// Returns the LabelName text of every FriendList under the screen, in hierarchy order.
	/// </summary>
	static string[] Names(UiFriend ui)
	{
		FriendList[] rows = ui.GetComponentsInChildren<FriendList>();
		string[] names = new string[rows.Length];
		for (int i = 0; i < rows.Length; i++) names[i] = rows[i].gameObject.GetComponent<UILabel>("LabelName").text;
		return names;
	}

	[Fact]
	public void FriendScreenLoadsFriendsOfflineAndSwitchesToRecommendations()
	{
		Login(); // offline: no recommendation yet, so the screen refreshes from Boundle/Save2DB/FriendInfo.json
		UiLoading.preMode = "black"; // the scene was entered through the black cover
		UiFriend ui = FriendScreen();
		Host.Step(0.1f);
		ui.openGui();
		for (int i = 0; i < 12; i++) Host.Step(0.1f); // the cover lifts, the list slides in and shows its rows
		GameObject main = ui.transform.Find("FriendMain(Clone)").gameObject;
		// The subject shows the current friend count, 1 from the offline data, over
		// BaseParameters.GetMaxFriends().
		Assert.Equal("愛的小屋 (1/" + BaseParameters.GetMaxFriends() + ")", main.GetComponent<UILabel>("LabelSubject").text);
		Assert.Equal("好友", main.GetComponent<UILabel>("Contents/TextureTop/LabelInfo").text);
		Assert.Equal(new[] { "白石 晴" }, Names(ui));

		// Page tags are found by their page name, so the click selects the recommendation page.
		UICamera.Click(main.getChildGameObject("推薦"));
		Host.Step(0.1f);
		Assert.Equal("推薦", main.GetComponent<UILabel>("Contents/TextureTop/LabelInfo").text);
		Assert.Equal(2, Names(ui).Length);
		Assert.Contains("森田 美咲", Names(ui));
		Assert.StartsWith("我的ID : ", main.GetComponent<UILabel>("LabelMyID").text);
		// searching the code of a member that the offline data doesn't hold finds nobody
		UiPopMsg pop = new GameObject("UiPopMsg").AddComponent<UiPopMsg>();
		pop.prefab = GameFixture.PopMsgPrefab();
		Host.Step(0.1f);
		// The search field gets the recruit code of uid 2009, which the offline data lacks, so the
		// pop-up shows AllTag.FriendMsgNotFind inside its colour markup.
		main.GetComponent<UILabel>("LabelSearchInfo").text = RecruitCode.Encode(2009);
		UICamera.Click(main.getChildGameObject("BtnFriendVisit"));
		Assert.Equal("[5F4725]" + AllTag.FriendMsgNotFind + "[-]", pop.gameObject.GetComponent<UILabel>("Label_Content").text);
		// A failed search adds no entry under uid 0.
		Assert.Null(Friend.getFriendByID(0));

		UICamera.Click(main.getChildGameObject("BtnClose"));
		Host.Step(0.1f);
		// Closing removes every friend row and destroys the main panel one frame later.
		Assert.Empty(ui.GetComponentsInChildren<FriendList>());
		Assert.True(main == null);
	}

	[Fact]
	public void ChatroomPanelOpensOnceClosesWithItsButtonAndForgetsTheLog()
	{
		Login();
		// Creating the component sets the static UiChatroom.uiChatroom, which the next lines use
		// to open the panel.
		UiChatroom room = new GameObject("UiChatroom").AddComponent<UiChatroom>();
		room.prefabChat = GameFixture.Prefab("Chatroom");
		GameFixture.Child<UIButton>(room.prefabChat, "btnClose");
		ChatLog.addChatLog(new ChatMsg { uid = 21, msg = "嗨" });
		UiChatroom.uiChatroom.openGui();
		GameObject chat = room.transform.GetChild(0).gameObject;
		Assert.True(UiRoom.isPauseEventCheck); // the café waits while chatting
		UICamera.Click(chat.getChildGameObject("btnClose"));
		// The close button hides the panel instead of destroying it, which is why reopening finds
		// the same single child.
		Assert.False(chat.activeSelf);
		Assert.False(UiRoom.isPauseEventCheck);
		room.openGui(); // the same panel comes back
		Assert.Equal(1, room.transform.childCount);
		Assert.True(chat.activeSelf);
		// destroyGui destroys the panel by the next frame and clears ChatLog.arryChats.
		room.destroyGui();
		Host.Step(0.1f);
		Assert.True(chat == null);
		Assert.Null(ChatLog.arryChats);
	}
}
