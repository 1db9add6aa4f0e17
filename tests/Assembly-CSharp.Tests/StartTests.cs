// The start: the Main scene's UiMain, the offline data and login, the new member
// (WelcomeMember, MemberCreate), the recruit code (MemberRecruit), the login's time fields, EnjoyAES
// through EnjoyAsset, and the bundle progress bar (UiAssetBundle).
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Each step is a 0.1 s frame, so Steps(20) covers two seconds of game time.
	/// </summary>
	static void Steps(int n) { for (int i = 0; i < n; i++) Host.Step(0.1f); }

	// a device without a member (no NewUserName in PlayerPrefs) started offline: the Main scene's UiMain
	// loads the data, the answer says "not a member", and UiMain opens the WelcomeMember that it returns
	internal static GameObject StartNewDevice()
	{
		// Reset without the offline start leaves no member and no NewUserName, which is what makes
		// the device new.
		GameFixture.Reset();
		GameObject welcome = GameFixture.Prefab("WelcomeMember");
		WelcomeMember w = welcome.AddComponent<WelcomeMember>();
		w.prefebCreate = CreatePrefab();
		w.prefabRecruit = RecruitPrefab();
		GameFixture.Child<UIButton>(welcome, "BtnCreate");
		GameFixture.Child<UIButton>(welcome, "BtnRecruit");
		// prefabWelcome has to be set before the frames run, because UiMain opens it once the
		// answer says "not a member".
		GameFixture.BuildMain().GetComponent<UiMain>().prefabWelcome = welcome;
		// Clears both static dialog handles so the later reads of objCreate and objRecruit see
		// only dialogs opened in this test.
		MemberCreate.objCreate = MemberRecruit.objRecruit = null;
		// Two frames cover the data load and the membership answer.
		Steps(2);
		Assert.False(BaseUserName.isMember);
		// Throws if UiMain did not open the welcome dialog under the Main root.
		return GameFixture.mainRoot.transform.Find("WelcomeMember(Clone)").gameObject;
	}

	internal static void Click(GameObject parent, string button)
	{
		UICamera.Click(EnjoyGameObject.getChildGameObject(parent, button));
	}

	static GameObject CreatePrefab()
	{
		GameObject create = GameFixture.Prefab("MemberCreate");
		create.AddComponent<MemberCreate>();
		foreach (string l in new[] { "LabelSubject", "LabelTip", "LabelFamilySubject", "LabelFirstSubject", "LabelEnter", "LabelRandom" })
			GameFixture.Child<UILabel>(create, l);
		foreach (string l in new[] { "LabelFamily", "LabelFirst" })
		{
			// The name fields take both UILabel and UIInput, because the dialog fills them with a
			// random name and also accepts typing.
			GameFixture.Child<UILabel>(create, l);
			GameFixture.Child<UIInput>(create, l);
		}
		foreach (string b in new[] { "BtnEnter", "BtnRandom", "BtnRecruitCode" }) GameFixture.Child<UIButton>(create, b);
		return create;
	}

	static GameObject RecruitPrefab()
	{
		GameObject recruit = GameFixture.Prefab("MemberRecruit");
		recruit.AddComponent<MemberRecruit>();
		GameFixture.Child<UISprite>(recruit, "FrameBack");
		foreach (string l in new[] { "LabelSubject", "LabelPasswordSubject", "LabelRecruitSubject", "LabelTip", "LabelPassword", "LabelRecruit" })
			GameFixture.Child<UILabel>(recruit, "FrameBack/" + l);
		GameFixture.Child<UIInput>(recruit, "FrameBack/LabelPassword");
		GameFixture.Child<UIInput>(recruit, "FrameBack/LabelRecruit");
		foreach (string b in new[] { "BtnClose", "BtnClear", "BtnEnter" }) GameFixture.Child<UIButton>(recruit, "FrameBack/" + b);
		return recruit;
	}

	// the message of the pop-up shown on root, without its colour tags
	static string PopContent(GameObject root)
	{
		UILabel l = EnjoyGameObject.GetComponent<UILabel>(root, "PopMsg(Clone)/Texture_IconType/Label_Content");
		// Returns null when no message pop-up is shown; the colour tags are stripped so the text
		// compares directly with AllTag strings.
		return l == null ? null : l.text.Replace("[5F4725]", "").Replace("[-]", "");
	}

	[Fact]
	public void ReturningMemberLoadsDataLogsInAndEntersPlayerNormal()
	{
		GameFixture.StartOffline();
		// One frame finishes the login; levels records PlayerNormal and then RoleSD.
		Host.Step(0.1f);
		Assert.Equal(new[] { "PlayerNormal", "RoleSD" }, GameFixture.levels.ToArray());
		Assert.Equal("確定", AllTag.ButtonOK);
		Assert.Equal("麵粉", BaseMaterial.getInfoByID("M001").name);
		Assert.Equal(1001, Member.myMember.uid);
		Assert.Equal("林", Member.myMember.lastname);
		Assert.Equal(5000, Player.myPlayer.gameCoin);
		Assert.Equal(100, Player.myPlayer.enjoyCoin);
		Assert.Equal("Role01", Player.myPlayer.storyId);
		Assert.Equal(10, Storage.GetStorageCount("MAT", "M001"));
		// The offline answer's member name is the uid joined with a device id.
		Assert.Equal("1001_device-0001", PlayerPrefs.GetString("NewUserName"));
		// Unity's object-to-bool test is false for a destroyed object, so this asserts the Main
		// root is gone.
		Assert.False(GameFixture.mainRoot);

		// the home screen's level: its Starts all run before the curtain lifts and the news pops
		PlayerInfoTests.BuildPlayerNormal();
		GameObject[] news = AnnounceTests.Screens(GameFixture.Prefab("News"));
		// 30 frames let every Start on the home level run, the curtain lift and the news pop-up
		// appear; the news shown is logged in adLogs with a trailing comma.
		Steps(30);
		Assert.Equal("開幕公告", AnnounceTests.Find(news[1], "LabelSubject").GetComponent<UILabel>().text);
		Assert.Equal("N011,", PlayerPrefs.GetString("adLogs"));
	}

	[Fact]
	public void ConfirmReloginGoesBackToMainAndStartsOver()
	{
		GameFixture.StartOffline();
		// Loading Main must rebuild the Main scene, otherwise the relogin would have nothing to
		// start over from.
		Host.levelBuilder = name => { GameFixture.levels.Add(name); if (name == "Main") GameFixture.BuildMain(); };
		Host.Step(0.1f);
		UiMain.ConfirmRelogin(1);
		Steps(20);
		// The level list shows the whole second login after the return to Main.
		Assert.Equal(new[] { "PlayerNormal", "RoleSD", "Main", "PlayerNormal", "RoleSD" }, GameFixture.levels.ToArray());
		Assert.Equal(1001, Member.myMember.uid);
		// Storage reads the same counts as after the first login, so the reload replaces it rather
		// than adding to it.
		Assert.Equal(10, Storage.GetStorageCount("MAT", "M001"));
		Assert.Equal(1, Storage.GetStorageCount("ART", "StartUp"));
	}

	[Fact]
	public void NewMemberCreatesARandomNameAndEntersTheGame()
	{
		GameObject shown = StartNewDevice();
		Click(shown, "BtnCreate");
		Steps(1);
		// One frame after the click, the welcome dialog is destroyed and the create dialog is
		// open.
		Assert.False(shown);
		UILabel family = EnjoyGameObject.GetComponent<UILabel>(MemberCreate.objCreate, "LabelFamily");
		Assert.NotEqual("", family.text);
		Assert.Equal(AllTag.MainCreateRoleSubject, EnjoyGameObject.GetComponent<UILabel>(MemberCreate.objCreate, "LabelSubject").text);

		Click(MemberCreate.objCreate, "BtnEnter");
		// 20 frames cover the member creation and the first level load.
		Steps(20);
		// the new member carries the name shown, and its device keeps the member name; it begins with the prologue in the café
		Assert.Equal("Room", GameFixture.levels[0]);
		Assert.Equal("StartUp", Player.myPlayer.storyId);
		Assert.Equal(BaseMission.MISSION_STATUS.Progressing, BaseMission.getMissionById("MISSION", "SL01").status);
		Assert.Equal(family.text, Member.myMember.lastname);
		// A created member's NewUserName uses the real SystemInfo device id, not the fixture's.
		Assert.Equal("1001_" + SystemInfo.deviceUniqueIdentifier, PlayerPrefs.GetString("NewUserName"));
	}

	[Fact]
	public void MemberCreateRefusesLongSpecialOrLongChineseNames()
	{
		Click(StartNewDevice(), "BtnCreate");
		GameObject create = MemberCreate.objCreate;
		UILabel family = EnjoyGameObject.GetComponent<UILabel>(create, "LabelFamily");
		UILabel first = EnjoyGameObject.GetComponent<UILabel>(create, "LabelFirst");
		GameObject enter = EnjoyGameObject.getChildGameObject(create, "BtnEnter");
		// Each row gives the family name, the first name and the expected AllTag message; the last
		// row has an empty family name.
		var cases = new[] {
			new[] { "Abcdefghi", "Amy", AllTag.SettingChangeNameMsg2 },	// 9 letters
			new[] { "Li", "A my", AllTag.SettingChangeNameMsg3 },		// a space
			new[] { "林", "小#明", AllTag.SettingChangeNameMsg3 },		// a symbol
			new[] { "歐陽林", "小明明明", AllTag.SettingChangeNameMsg1 },	// 4 Chinese
			new[] { "", "Amy", AllTag.SettingChangeNameMsg4 },
		};
		foreach (string[] c in cases)
		{
			family.text = c[0];
			first.text = c[1];
			UICamera.Click(enter);
			Assert.Equal(c[2], PopContent(GameFixture.mainRoot));
		}
		// None of the refusals may start a level load.
		Assert.Empty(GameFixture.levels);
		family.text = "陳";
		first.text = "Mia";
		UICamera.Click(enter);
		Steps(20);
		Assert.Equal("Room", GameFixture.levels[0]);
		// The accepted mixed name is split into family and first name exactly as typed.
		Assert.Equal("陳Mia", Member.myMember.lastname + Member.myMember.firstname);
	}

	[Fact]
	public void RecruitCodeShownToAMemberBringsANewDeviceToThatMember()
	{
		GameFixture.StartOffline();
		// The recruit dialog is added under a parent named "Setting"; OpenGuiOutput shows the
		// logged-in member's code.
		GameObject shown = NGUITools.AddChild(new GameObject("Setting"), RecruitPrefab());
		shown.GetComponent<MemberRecruit>().OpenGuiOutput();
		string code = EnjoyGameObject.GetComponent<UILabel>(shown, "LabelRecruit").text;
		Assert.Equal(7, code.Length);
		Assert.Equal(1001, RecruitCode.Decode(code));
		Assert.Equal(1001, RecruitCode.Decode(" " + code.ToLower()));
		// Changes only the last character, picking Y when it was Z so the code always differs;
		// Decode then gives 0, as it does for any code that fails its check.
		char last = code[6] == 'Z' ? 'Y' : 'Z';
		Assert.Equal(0, RecruitCode.Decode(code.Substring(0, 6) + last));
		Assert.Equal(0, RecruitCode.Decode(code.Substring(0, 5) + "0" + code[6]));

		Click(StartNewDevice(), "BtnRecruit");
		GameObject input = MemberRecruit.objRecruit;
		EnjoyGameObject.GetComponent<UILabel>(input, "LabelPassword").text = "abcd1234";
		EnjoyGameObject.GetComponent<UILabel>(input, "LabelRecruit").text = code.Substring(0, 6) + last;
		Click(input, "BtnEnter");
		// A code that fails to decode is refused at once, with no frame stepped.
		Assert.Equal(AllTag.MainRecruitFailContent, PopContent(GameFixture.mainRoot));
		// a well-formed code of a member that the offline answer does not hold is refused by the login
		EnjoyGameObject.GetComponent<UILabel>(input, "LabelRecruit").text = RecruitCode.Encode(2001);
		Click(input, "BtnEnter");
		Steps(20);
		Assert.Empty(GameFixture.levels);
		Assert.Null(Member.myMember);

		EnjoyGameObject.GetComponent<UILabel>(input, "LabelRecruit").text = code;
		Click(input, "BtnEnter");
		// 40 frames cover the recruit login and the load of PlayerNormal.
		Steps(40);
		Assert.Equal("PlayerNormal", GameFixture.levels[0]);
		Assert.Equal(1001, Member.myMember.uid);
	}

	[Fact]
	public void LoginTimesAreReadAsServerTimeAndMovedToLocalTime()
	{
		GameFixture.StartOffline();
		// sysTime 2016-08-01 12:00 (Activities): the next change of day is 05:00 of the next server day
		Assert.Equal(new DateTime(2016, 8, 2, 5, 0, 0), Member.myMember.next5oClock);
		// The one-minute window allows for the seconds that pass during the test.
		Assert.InRange(EnjoySystemInfo.ServerTimeNow(), new DateTime(2016, 8, 1, 11, 59, 59), new DateTime(2016, 8, 1, 12, 1, 0));
		// fullActTime 11:00 server time: an hour before now, in local time
		Assert.InRange((DateTime.Now - Player.myPlayer.fullActionTime.Value).TotalMinutes, 59.9, 60.1);
		Assert.Equal(3, Member.myMember.loginChain);
		Assert.False(Player.myPlayer.isLoginReward);
		Assert.Equal(2, Player.myPlayer.shareCookieRest);
	}

	[Fact]
	public void DemoPictureIsDecryptedWhenEnjoyAssetReadsIt()
	{
		GameFixture.Reset();
		// Only header bytes are written, and the texture's width and height are the only image
		// facts checked below.
		byte[] png = new byte[24];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 64, 0, 0, 0, 32 }.CopyTo(png, 0);
		// GetTexture2D("Demo", name) reads from this DemoZip folder under the asset version.
		string dir = Application.persistentDataPath + "/" + EnjoyAsset.assetVerstion + "/DemoZip";
		System.IO.Directory.CreateDirectory(dir);
		string file = dir + "/StartTestsDemo.bytes";
		System.IO.File.WriteAllBytes(file, EnjoyAES.Encryptor(png));
		try
		{
			// The file on disk must differ from the plain bytes, so the read below has to decrypt
			// to succeed.
			Assert.NotEqual(png, System.IO.File.ReadAllBytes(file));
			Texture2D tex = EnjoyAsset.GetTexture2D("Demo", "StartTestsDemo");
			Assert.Equal(64, tex.width);
			Assert.Equal(32, tex.height);
		}
		finally { System.IO.File.Delete(file); }
	}

	[Fact]
	public void BundleProgressBarGrowsWithEachLoadedBundleAndShowsItsPercent()
	{
		GameFixture.Reset();
		GameObject bar = new GameObject("BundleProgress");
		UIPanel clip = GameFixture.Child<UIPanel>(bar, "BarProgress");
		UILabel percent = GameFixture.Child<UILabel>(bar, "BarProgress/LabelFileNum");
		UIWidget size = GameFixture.Child<UIWidget>(bar, "BarProgress/BarSize");
		UiAssetBundle progress = bar.AddComponent<UiAssetBundle>();
		progress.OpenGui();
		// Before any size is given, the label shows 0%.
		Assert.Equal("0%", percent.text);

		// Declares four bundles; after bundle index 0 and eight frames, the bar width and the
		// panel's clip width both read 162 and the label 26%.
		progress.UpdateSize(4);
		progress.LoadBundle(0);
		Steps(8);
		Assert.Equal(162, size.width);
		Assert.Equal("26%", percent.text);
		Assert.Equal(162f, clip.baseClipRegion.z);
		// Index 3, the last of four, brings the label to 100%.
		progress.LoadBundle(3);
		Steps(8);
		Assert.Equal("100%", percent.text);
	}
}
