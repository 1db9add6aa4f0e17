// Shared test fixture: the offline start (the Main scene as the engine would load it) and builders of
// the GameObjects that prefabs hold, which are Unity assets and are not in the repo.
using System.Collections.Generic;
using UnityEngine;

public static class GameFixture
{
	// every level the game asked for through Application.LoadLevel(Additive), in order
	public static List<string> levels = new List<string>();
	// the Main scene's root (UiMain, UiLoading, UiPopMsg), until a level load destroys it
	public static GameObject mainRoot;

	// a clean engine; the player's statics cleared as the game's own logout does; the data tables that the
	// start loads only when missing are dropped, so that one a test replaced is loaded again
	public static void Reset()
	{
		Host.Reset();
		levels.Clear();
		// Level loads are only recorded in levels. No scene is loaded, so the fixture's objects
		// stay in place.
		Host.levelBuilder = name => levels.Add(name);
		Global.isLocal = true;
		Global.ReleaseStoryData(true);
		Member.newUserName = null;
		// An empty list rather than null: tests add to storage right after a reset.
		Storage.arryStorages = new System.Collections.ArrayList();
		Album.arryAlbums = null;
		PackItemInfo.arryPackItems = null;
		UiPopMsg.uiPopMsg = null;
		UiMain.uiMain = null;
		UiLoading.isLoading = false;
		UiLoading.preMode = string.Empty;
		UiRoom.isPauseEventCheck = false;
		UiRoom.fromWhere = UiMainRoom.fromWhere = UiRoom.FromWhere.FromOutside;
		UiTown.fromWhere = null;
		UiTown.showNewScore = 0;
		UiStore.fromWhere = "Inital";
		UiRank.fromWhere2Rank = null;
		UiGacha.isFromGacha = false;
		UiAlbum.playEvent = null;
		BaseAnnounce.isPopedAnnounce = false;
		BaseAnnounce.arryAnnounce = null;
		Global.isTalkAuto = Global.isTalkTurbo = false;
		BaseSdMotion.arryMtions = null;
		BaseSdAvatar.arryAvatars = null;
		BaseStory.arryStories = null;
		BaseMaterial.arryMaterial = null;
		BaseArticle.arryArticles = null;
		BaseStoreItem.arryStoreItems = null;
		BaseBlockInfo.arryInfo = null;
		BaseDecorationItem.arryInfo = null;
		BaseDress.arryAllDress = null;
		BasePlayerTitle.arryPlayerTitles = null;
		BaseRole.arryRoles = null;
		BaseGiftItem.arryItem = null;
		BaseRoleAnim.arryAnim = null;
		BaseRoleRecipe.arryRecipe = null;
		BaseRecipe.arryRecipe = null;
		BaseUserName.arryFamilyNames = null;
		BaseTalk.arryTalks = null;
		BaseGacha.arryEvents = null;
		Album.arryAllEvents = null;
	}

	// the Main scene's root as Unity loads it first (with the prefabs its UiLoading and UiPopMsg hold);
	// Start runs on the next Host.Step
	public static GameObject BuildMain()
	{
		mainRoot = new GameObject("UI Root");
		mainRoot.AddComponent<UiMain>();
		UiLoading loading = mainRoot.AddComponent<UiLoading>();
		loading.LoadingBackground = Prefab("LoadingBackground");
		Child<UILabel>(loading.LoadingBackground, "LoadingBlack/LabelLoadingMessage");
		Child<UITexture>(loading.LoadingBackground, "LoadingBlack");
		loading.RoleScale = TexturePrefab("RoleScale", "Role");
		loading.RoleRoate = TexturePrefab("RoleRoate", "Role");
		loading.RoleSquat = TexturePrefab("RoleSquat", "Role");
		loading.RoleHead = TexturePrefab("RoleHead", "AlphaCheck");
		loading.ShutterBar = TexturePrefab("ShutterBar", "Bar");
		UiPopMsg pop = mainRoot.AddComponent<UiPopMsg>();
		pop.prefab = PopMsgPrefab();
		pop.prefabBuyAsk = BuyAskPrefab();
		return mainRoot;
	}

	// a returning player's device (it logged in before), started offline: returns once the player is
	// logged in and the first level was asked for (levels[0], "PlayerNormal" with the offline answers)
	public static void StartOffline()
	{
		Reset();
		// Both names set mark the device as one that logged in before, so the start takes the
		// returning-player path.
		PlayerPrefs.SetString("NewUserName", "1001_device-0001");
		PlayerPrefs.SetString("UserName", "device-0001");
		BuildMain();
		// At most 20 steps of 0.1 s (2 s of game time), stopping as soon as a level is asked for.
		for (int i = 0; i < 20 && levels.Count == 0; i++) Host.Step(0.1f);
		if (Player.myPlayer == null || levels.Count == 0) throw new System.Exception("the offline start did not enter the game");
	}

	// the component T on the child at path "A/B/C" under parent, creating missing children and T
	public static T Child<T>(GameObject parent, string path) where T : Component
	{
		Transform t = parent.transform;
		// One step per path part, each a direct child's name; a part that is missing is created
		// under the current one.
		foreach (string name in path.Split('/'))
		{
			Transform next = t.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.parent = t;
			}
			t = next;
		}
		T c = t.GetComponent<T>();
		// An existing component is reused, so calling this again for the same path adds no second
		// T.
		return c != null ? c : t.gameObject.AddComponent<T>();
	}

	// a tap where the main camera shows the world point at: the button pressed for a frame, then released
	public static void Tap(Vector3 at)
	{
		Camera cam = Camera.main;
		// k is screen pixels per world unit, because orthographicSize is half the view's height in
		// world units. Example: height 640 and size 5 give k = 64, so a point one unit right of
		// the camera is 64 px right of the screen centre.
		float k = Screen.height / 2f / cam.orthographicSize;
		Vector3 p = new Vector3(Screen.width / 2f + (at.x - cam.transform.position.x) * k, Screen.height / 2f + (at.y - cam.transform.position.y) * k);
		// Pressed for one step and released on the next, so the input sees a full press.
		Host.SetMouse(true, p);
		Host.Step(0.1f);
		Host.SetMouse(false, p);
		Host.Step(0.1f);
	}

	// a prefab: kept under an inactive holder (as an asset, its components don't run and Find doesn't see it)
	static GameObject holder;
	public static GameObject Prefab(string name)
	{
		// Made once and kept across level loads. Prefabs made in one test stay valid after the
		// game loads a level.
		if (holder == null)
		{
			holder = new GameObject("TestPrefabs");
			holder.SetActive(false);
			Object.DontDestroyOnLoad(holder);
		}
		GameObject go = new GameObject(name);
		// Under the inactive holder the copy is inactive in the hierarchy: its components don't
		// run and Find skips it.
		go.transform.parent = holder.transform;
		return go;
	}

	static GameObject TexturePrefab(string name, string child)
	{
		GameObject go = Prefab(name);
		Child<UITexture>(go, child);
		return go;
	}

	static void PopButton(GameObject parent, string path)
	{
		Child<UIButton>(parent, path);
		Child<UILabel>(parent, path + "/LabelActive");
		Child<UITexture>(parent, path + "/Icon");
		Child<UILabel>(parent, path + "/Icon/LabelCost");
	}

	// UiPopMsg.prefab: what popUiMsg looks up
	public static GameObject PopMsgPrefab()
	{
		GameObject go = Prefab("PopMsg");
		Child<UILabel>(go, "Label_Title");
		foreach (string icon in new[] { "Texture_IconType", "Texture_IconType1" })
		{
			Child<UITexture>(go, icon + "/Texture_Icon");
			Child<UILabel>(go, icon + "/Label_Content");
		}
		foreach (string b in new[] { "BtnShort1", "BtnShort2", "BtnLong", "BtnClose" }) PopButton(go, b);
		return go;
	}

	// UiPopMsg.prefabBuyAsk: what PopBuyAsk looks up
	public static GameObject BuyAskPrefab()
	{
		GameObject go = Prefab("PopBuyAsk");
		UITexture bg = Child<UITexture>(go, "Background");
		Child<UILabel>(go, "Background/LabelSubject");
		Child<UILabel>(go, "Background/LabelDescript");
		Child<UITexture>(go, "Background/Picture");
		Child<UIButton>(go, "Black");
		foreach (string icon in new[] { "Texture_IconType", "Texture_IconType1" })
		{
			Child<UITexture>(go, "Background/" + icon + "/Texture_Icon");
			Child<UILabel>(go, "Background/" + icon + "/Label_Content");
		}
		// The buy-ask buttons hang under Background, unlike PopMsg's, which sit at the prefab
		// root.
		foreach (string b in new[] { "BtnShort1", "BtnShort2", "BtnShort3", "BtnLong", "BtnClose" }) PopButton(bg.gameObject, b);
		return go;
	}
}
