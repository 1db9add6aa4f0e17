/*
 * Drives the settings screen, the name-change and title dialogs, invite-code entry and
 * serial-number redemption after an offline game start, then checks labels, PlayerPrefs, player
 * fields and storage after simulated clicks and frame steps. Each test first builds a UI root that
 * holds the loading curtain and the pop-up messages (StartWithUiRoot). It then attaches the
 * settings screen, built from prefabs assembled in code (OpenSetting), plus the dialog prefab it
 * exercises. Host.Step advances frames so tweens, self-closing pop-ups and deferred destroys take
 * effect, and Answered waits until Save2DB's request objects are gone. T6Server is a loopback HTTP
 * listener that takes the place of BaseParameters.pathData while Global.isLocal is false; it
 * records the last posted form and path and replies from a queue of answers.
 */
using System;
using System.Net;
using System.Text;
using UnityEngine;
using Xunit;

// Settings (UiSetting), name change (MemberCreate from the settings), titles (SettingTitle,
// SettingTitleItem), invite code, serial number (UiMemberSerialNum).
public class SettingsTests
{
	/// <summary>
	/// Returns GameFixture.Child's component of type T at the slash-separated path under parent;
	/// the prefab builders mostly discard the result and call it so the screen later finds that
	/// child with that component.
	/// </summary>
	static T C<T>(GameObject parent, string path) where T : Component { return GameFixture.Child<T>(parent, path); }

	/// <summary>
	/// Name lookup under root; the tests compare its result with null to prove a dialog or pop-up
	/// has closed.
	/// </summary>
	static GameObject Find(GameObject root, string name) { return EnjoyGameObject.getChildGameObject(root, name); }

	/// <summary>
	/// A missing child makes this throw rather than return null, so absence checks must use Find.
	/// </summary>
	static string Text(GameObject root, string name) { return Find(root, name).GetComponent<UILabel>().text; }

	// the offline start, then the level's UI root: loading curtain and pop-up messages
	static GameObject StartWithUiRoot()
	{
		// Runs the offline login before any screen exists, so Member.myMember and Player.myPlayer
		// are already filled when the settings read them.
		GameFixture.StartOffline();
		GameObject root = new GameObject("UI Root");
		UiLoading loading = root.AddComponent<UiLoading>();
		// UiLoading needs the curtain prefab with its black texture and message label at these
		// paths.
		loading.LoadingBackground = GameFixture.Prefab("LoadingBackground");
		C<UITexture>(loading.LoadingBackground, "LoadingBlack");
		C<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
		UiPopMsg pop = root.AddComponent<UiPopMsg>();
		// Pop-up clones are looked up under root as "PopMsg(Clone)" and "PopBuyAsk(Clone)", so
		// UiPopMsg has to sit on root itself.
		pop.prefab = GameFixture.PopMsgPrefab();
		pop.prefabBuyAsk = GameFixture.BuyAskPrefab();
		// One frame lets the new components initialise before a test opens a screen.
		Host.Step(0.1f);
		return root;
	}

	static string PopText(GameObject root)
	{
		// Returns the raw text with its [5F4725]…[-] colour tags, so the asserts compare tagged
		// strings.
		return Text(Find(root, "PopMsg(Clone)"), "Texture_IconType/Label_Content");
	}

	// the settings screen as its prefabs hold it, opened and its tween finished
	static UiSetting OpenSetting(GameObject root)
	{
		UiSetting setting = root.AddComponent<UiSetting>();
		setting.prefabAD = GameFixture.Prefab("AdBanner");
		setting.prefabAD.AddComponent<UITexture>();
		setting.prefabAD.AddComponent<AdBanner>();
		// prefabMain is instantiated by OpenGui as "SettingMain(Clone)", so every child it looks
		// up must be added before OpenGui runs.
		GameObject main = setting.prefabMain = GameFixture.Prefab("SettingMain");
		foreach (string n in new[] { "LabelItemName", "LabelItemTitle", "LabelItemHello", "LabelItemTown", "LabelItemTown2", "LabelItemFriend" })
			C<UILabel>(main, n);
		C<EnjoySubject>(main, "SettingTop/EnjoySubject");
		C<UITexture>(main, "SettingTop");
		C<UIButton>(main, "BtnClose");
		C<UIPanel>(main, "Scroll View");
		C<SpringPanel>(main, "Scroll View");
		GameObject contents = C<UIScrollView>(main, "Scroll View").gameObject;
		contents = C<Transform>(contents, "Contents").gameObject;
		// Each entry is "Item/Label": the first segment becomes the clickable item (texture and
		// button) and the full path becomes the editable label (UILabel and UIInput), so one
		// string supplies both.
		foreach (string item in new[] { "ItemName/LabelPlayerName", "ItemTitle/LabelPlayerTitle", "ItemHello/LabelPlayerHello", "ItemTown/LabelPlayerTown", "ItemTown2/LabelPlayerTown2", "ItemFreindCode/LabelFriendCode" })
		{
			C<UITexture>(contents, item.Split('/')[0]);
			C<UIButton>(contents, item.Split('/')[0]);
			C<UILabel>(contents, item);
			C<UIInput>(contents, item);
		}
		C<UITexture>(contents, "SettingButtons");
		foreach (string b in new[] { "SettingButtons/BtnMusic", "SettingButtons/BtnSound" })
		{
			C<UIButton>(contents, b);
			C<UITexture>(contents, b);
		}
		C<UILabel>(contents, "BtnRecruitCode/LabelRecruitCode");
		C<UIButton>(contents, "BtnRecruitCode");
		C<UILabel>(contents, "PlayerInfo/LabelUserCode");
		C<UILabel>(contents, "PlayerInfo/LabelVersion");
		C<UITexture>(contents, "PlayerInfo");
		C<UITexture>(contents, "SettingCopyright");
		setting.OpenGui();
		// Ten steps of 0.1 s give the opening tween a full second before any click.
		for (int i = 0; i < 10; i++) Host.Step(0.1f);
		return setting;
	}

	[Fact]
	public void SettingScreenShowsThePlayerAndItsMuteButtonsKeepTheChoiceInPlayerPrefs()
	{
		GameObject root = StartWithUiRoot();
		GameObject screen = Find(OpenSetting(root).gameObject, "SettingMain(Clone)");
		// Expected values come from the offline login's player data; the user code is the encoded
		// uid 1001.
		Assert.Equal("林小明", Text(screen, "LabelPlayerName"));
		Assert.Equal("見習甜點師", Text(screen, "LabelPlayerTitle"));
		Assert.Equal("歡迎光臨我的甜點店", Text(screen, "LabelPlayerHello"));
		Assert.Equal("玩家編號：" + RecruitCode.Encode(1001), Text(screen, "LabelUserCode"));

		UICamera.Click(Find(screen, "BtnMusic"));
		// The default of 1 makes this fail if the click never wrote the key.
		Assert.Equal(0, PlayerPrefs.GetInt("MusicOn", 1));
		Assert.True(EnjoyMusic.isMute);
		Assert.Equal("MusicOff", Find(screen, "BtnMusic").GetComponent<UITexture>().mainTexture.name);

		UICamera.Click(Find(screen, "BtnSound"));
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
		// The button's texture name shows the state, as it did for music.
		Assert.Equal("SoundOff", Find(screen, "BtnSound").GetComponent<UITexture>().mainTexture.name);
		// the click's own sound starts muted, as every sound after it
		foreach (AudioSource source in GameObject.Find("EnjoySound").GetComponentsInChildren<AudioSource>())
			Assert.True(source.mute);

		UICamera.Click(Find(screen, "BtnMusic"));
		// The default of 0 makes this fail if turning music back on did not write 1.
		Assert.Equal(1, PlayerPrefs.GetInt("MusicOn", 0));
		Assert.False(EnjoyMusic.isMute);

		UICamera.Click(Find(screen, "BtnClose"));
		// Unity destroys objects at the end of the frame, so one step is needed before the screen
		// counts as gone.
		Host.Step(0.1f);
		Assert.Null(Find(root, "SettingMain(Clone)"));
	}

	// the name change dialog (MemberCreate) that the settings open
	static GameObject ChangeNamePrefab()
	{
		GameObject rename = GameFixture.Prefab("ChangeName");
		rename.AddComponent<MemberCreate>();
		C<UIButton>(rename, "BlackGB");
		C<UITexture>(rename, "BlackGB");
		foreach (string n in new[] { "LabelSubject", "LabelTip", "LabelFamilySubject", "LabelFirstSubject", "LabelFamily", "LabelFirst", "LabelEnter", "LabelRandom" })
			C<UILabel>(rename, n);
		C<UIInput>(rename, "LabelFamily");
		C<UIInput>(rename, "LabelFirst");
		foreach (string b in new[] { "BtnEnter", "BtnRandom", "BtnRecruitCode" }) C<UIButton>(rename, b);
		return rename;
	}

	// the title list (SettingTitle) and its item (SettingTitleItem)
	static GameObject TitlesPrefab()
	{
		GameObject titles = GameFixture.Prefab("Titles");
		GameObject item = titles.AddComponent<SettingTitle>().prefabItem = GameFixture.Prefab("TitleItem");
		C<UIButton>(titles, "Background");
		C<UISprite>(titles, "FrameBk");
		C<UIScrollView>(titles, "FrameBk/Scroll View");
		C<Transform>(titles, "FrameBk/Scroll View/Contents");
		item.AddComponent<SettingTitleItem>();
		item.AddComponent<UITexture>();
		item.AddComponent<UIButton>();
		C<UITexture>(item, "Selected");
		C<UILabel>(item, "LabelTitleName");
		return titles;
	}

	[Fact]
	public void NameAndHelloChangedInTheSettingsBecomeThePlayers()
	{
		GameObject root = StartWithUiRoot();
		// The dialog prefab is set after opening, which works because it is only needed when
		// ItemName is clicked.
		OpenSetting(root).prefabChangeName = ChangeNamePrefab();
		GameObject screen = Find(root, "SettingMain(Clone)");
		UICamera.Click(Find(screen, "ItemName"));
		GameObject dialog = Find(root, "ChangeName(Clone)");
		// The dialog is prefilled with the current family name.
		Assert.Equal("林", Text(dialog, "LabelFamily"));
		Find(dialog, "LabelFamily").GetComponent<UILabel>().text = "王";
		Find(dialog, "LabelFirst").GetComponent<UILabel>().text = "小美";
		UICamera.Click(Find(dialog, "BtnEnter"));
		// One frame for the dialog's destroy, after which the screen label shows the joined family
		// and first name.
		Host.Step(0.1f);
		Assert.Equal("王", Member.myMember.lastname);
		Assert.Equal("王小美", Text(screen, "LabelPlayerName"));
		Assert.Null(Find(root, "ChangeName(Clone)"));

		// a hello typed with the input's caret: the bar is dropped
		Find(screen, "LabelPlayerHello").GetComponent<UILabel>().text = "今天也加油|";
		// Submitting runs the settings' hello handler; the trailing bar is stripped from both the
		// player field and the label.
		Find(screen, "LabelPlayerHello").GetComponent<UIInput>().Submit();
		Assert.Equal("今天也加油", Player.myPlayer.hello);
		Assert.Equal("今天也加油", Text(screen, "LabelPlayerHello"));
	}

	[Fact]
	public void TitleListOpensOnlyWithAnOwnedTitleAndItsItemBecomesThePlayersTitle()
	{
		GameObject root = StartWithUiRoot();
		OpenSetting(root).prefabSettingTitle = TitlesPrefab();
		GameObject screen = Find(root, "SettingMain(Clone)");
		// With no TITLE in storage, the click only raises a message and no list opens.
		UICamera.Click(Find(screen, "ItemTitle"));
		Assert.Equal("[5F4725]選的擁有稱號[-]", PopText(root));
		Assert.Null(Find(root, "Titles(Clone)"));

		Storage.AddStorage("TITLE", "Ach1001");
		UICamera.Click(Find(screen, "ItemTitle"));
		Host.Step(0.1f);
		// The list holds the default title first, then each owned one, so items[1] is the Ach1001
		// title added above.
		SettingTitleItem[] items = Find(root, "Titles(Clone)").GetComponentsInChildren<SettingTitleItem>();
		Assert.Equal(new[] { "見習甜點師", "烘焙達人" }, Array.ConvertAll(items, i => Text(i.gameObject, "LabelTitleName")));
		UICamera.Click(items[1].gameObject);
		Host.Step(0.1f);
		// The player stores the title's id, while the screen shows its name.
		Assert.Equal("Ach1001", Player.myPlayer.playerTitle);
		Assert.Equal("烘焙達人", Text(screen, "LabelPlayerTitle"));
		Assert.Null(Find(root, "Titles(Clone)"));
	}

	[Fact]
	public void InviteCodeIsRefusedWhenOwnOrMalformedAndAFriendsCodeGivesTheInviteReward()
	{
		GameObject root = StartWithUiRoot();
		// Zero means no invite code has been entered, which makes the label show its default text.
		Player.myPlayer.inviteCode = 0;
		// Currencies are read before the reward so the checks below compare differences.
		int gems = Player.myPlayer.enjoyCoin, coins = Player.myPlayer.gameCoin;
		GameObject screen = Find(OpenSetting(root).gameObject, "SettingMain(Clone)");
		UILabel code = Find(screen, "LabelFriendCode").GetComponent<UILabel>();
		Assert.Equal("預設目前尚無代碼", code.text);

		// The player's own code, lowercased, is refused with one message; a short code with a
		// caret bar gets another, and the label reverts to the default text.
		code.text = RecruitCode.Encode(1001).ToLower();
		code.GetComponent<UIInput>().Submit();
		Assert.Equal("[5F4725]請非虐待方式輸入英數 8碼[-]", PopText(root));
		code.text = "ZZZ|";
		code.GetComponent<UIInput>().Submit();
		Assert.Equal("[5F4725]邀請碼錯誤[-]", PopText(root));
		Assert.Equal("預設目前尚無代碼", code.text);

		// the offline answer accepts it: the Activities' invite reward (10 gems) is given
		code.text = RecruitCode.Encode(2001) + "|";
		code.GetComponent<UIInput>().Submit();
		Assert.Equal(2001, Player.myPlayer.inviteCode);
		Assert.Equal(RecruitCode.Encode(2001), code.text);
		Assert.False(code.GetComponent<UIInput>().enabled);
		// The reward adds 10 gems and no coins, and it is shown in a buy-ask pop-up rather than a
		// plain message.
		Assert.Equal(gems + 10, Player.myPlayer.enjoyCoin);
		Assert.Equal(coins, Player.myPlayer.gameCoin);
		Assert.Equal("[5F4725]10[-]", Text(Find(root, "PopBuyAsk(Clone)"), "LabelDescript"));
		// A later click on the item only reports that a code was already entered.
		UICamera.Click(Find(screen, "ItemFreindCode"));
		Assert.Equal("[5F4725]您目前已輸入過邀請碼[-]", PopText(root));
	}

	// frames until the game's request object got its answer and left
	static void Answered()
	{
		// The first step lets the click's request start; the loop then polls for up to 500 rounds,
		// each a 0.02 s frame plus a 5 ms sleep, while Save2DB still holds a request child,
		// because the HTTP answer arrives on another thread.
		Host.Step(0.02f);
		for (int i = 0; i < 500 && Save2DB.enjoySave2DB.transform.childCount > 0; i++) { Host.Step(0.02f); System.Threading.Thread.Sleep(5); }
		// A final frame lets the answer's callback update the UI before the asserts.
		Host.Step(0.02f);
	}

	[Fact]
	public void SerialNumberOpensFromItsBannerIsCheckedThenAnsweredOfflineOrByTheServer()
	{
		GameObject root = StartWithUiRoot();
		// Adds a "Black" button to the message prefab before any message is shown.
		C<UIButton>(root.GetComponent<UiPopMsg>().prefab, "Black");
		UiMemberSerialNum serial = root.AddComponent<UiMemberSerialNum>();
		GameObject prefab = serial.prefabSerialNum = GameFixture.Prefab("SerialNum");
		foreach (string n in new[] { "LabelSubject", "LabelSerialSubject", "LabelTip" }) C<UILabel>(prefab, "FrameBack/" + n);
		foreach (string n in new[] { "BtnClose", "BtnClear", "BtnEnter" }) C<UIButton>(prefab, "FrameBack/" + n);
		C<UIInput>(prefab, "FrameBack/LabelSerialNum");
		C<UILabel>(prefab, "FrameBack/LabelSerialNum");
		// The settings' ad banner is what opens the serial-number dialog.
		UICamera.Click(Find(OpenSetting(root).gameObject, "AdBanner(Clone)")); // the settings' serial-number banner
		GameObject dialog = Find(root, "SerialNum(Clone)");
		Assert.Equal("序號兌換", Text(dialog, "LabelSubject"));
		UILabel input = Find(dialog, "LabelSerialNum").GetComponent<UILabel>();

		input.text = "AB-12";
		UICamera.Click(Find(dialog, "BtnClear"));
		Assert.Equal("", input.text);
		// empty: refused by a message without buttons that closes itself
		UICamera.Click(Find(dialog, "BtnEnter"));
		Assert.Equal("[5F4725]序號不正確[-]", PopText(root));
		// 31 steps are 3.1 s, long enough for the buttonless message to close itself.
		for (int i = 0; i < 31; i++) Host.Step(0.1f);
		Assert.Null(Find(root, "PopMsg(Clone)"));

		// The server answers resultCode 1001; the form is read from server fields after Answered
		// returns.
		using (T6Server server = new T6Server("{\"resultCode\":1001,\"resultScript\":\"used\"}"))
		try
		{
			// Turning isLocal off sends the request to pathData, which now points at the local
			// server.
			Global.isLocal = false;
			BaseParameters.pathData = server.Url;
			input.text = "AB12";
			UICamera.Click(Find(dialog, "BtnEnter"));
			Answered();
			Assert.Equal("/ConfirmSerial.php", server.Path);
			Assert.Equal("AB12", server.Form["serialNum"]);
			Assert.Equal("Act01", server.Form["actName"]);
			Assert.Contains("GachaTicket", server.Form["rewards"]);
			Assert.Equal("[5F4725]序號不正確[-]", PopText(root));
			// A refused answer leaves no SN_Act01 mark, so the same serial can be tried again
			// below.
			Assert.Equal(0, Storage.GetStorageCount("ART", "SN_Act01"));
		}
		finally { Global.isLocal = true; }

		// offline: the shipped answer accepts it and its gift waits in the gift box
		UICamera.Click(Find(dialog, "BtnEnter"));
		Assert.Equal(1, Storage.GetStorageCount("ART", "SN_Act01"));
		Assert.Null(Find(root, "SerialNum(Clone)"));
		Assert.Equal("[5F4725]獎勵已送到禮物箱[-]", PopText(root));
		Assert.Contains(MessageGift.arryMessages.ToArray(), m => ((MessageGift)m).itemId == "GachaTicket");
		// Half a second lets the loading curtain finish lifting.
		Host.Step(0.5f);
		Assert.False(UiLoading.isLoading); // the curtain lifted
	}
}

// a game server on 127.0.0.1 (free port) answering its requests in turn; keeps the last posted form
sealed class T6Server : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly string[] answers;
	/// <summary>
	/// Url is fixed in the constructor; Path, Count and Form are written on the listener's callback
	/// thread and read by the test after Answered.
	/// </summary>
	public string Url, Path;
	public int Count;
	public System.Collections.Generic.Dictionary<string, string> Form = new System.Collections.Generic.Dictionary<string, string>();

	public T6Server(params string[] answers)
	{
		this.answers = answers;
		// Binding a TcpListener to port 0 makes the OS choose a free port; the probe is stopped so
		// HttpListener can take the same port as its prefix.
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(Url);
		listener.Start();
		// Arms the callback for the first request; Answer re-arms it after each reply.
		listener.BeginGetContext(Answer, null);
	}

	void Answer(IAsyncResult ar)
	{
		// Once Dispose closes the listener, the pending EndGetContext throws; the catch swallows
		// that so closing the server does not fault the callback thread.
		try
		{
			HttpListenerContext ctx = listener.EndGetContext(ar);
			string body = new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
			// Cleared on every request so Form holds only the last posted form.
			Form.Clear();
			foreach (string pair in body.Split('&'))
			{
				string[] kv = pair.Split('=');
				// The body is URL-form encoded: '+' becomes a space before unescaping, and pieces
				// without exactly one '=' are skipped.
				if (kv.Length == 2) Form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = Uri.UnescapeDataString(kv[1].Replace('+', ' '));
			}
			Path = ctx.Request.Url.AbsolutePath;
			// Answers are used in turn and the last one repeats: with answers a and b, requests 0,
			// 1 and 2 get a, b and b.
			byte[] bytes = Encoding.UTF8.GetBytes(answers[Math.Min(Count, answers.Length - 1)]);
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
			Count++;
			listener.BeginGetContext(Answer, null);
		}
		catch (Exception) { }
	}

	public void Dispose() { try { listener.Close(); } catch (Exception) { } }
}
