/*
 * Tests the announcement list and detail screens, and the rule that picks which news item pops up
 * at start. News rows are fed in as JSON through BaseAnnounce.loadData. Each test calls Clean
 * first, then News once per row, then Screens to build both screens before openGui. Clicks go
 * through UICamera.Click, and a closed screen is checked by its clone, such as DetailMain(Clone),
 * no longer being found.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

// Announcements (UiAnnounce, UiAnnounceDetail) and the news rows they show (BaseAnnounce).
public class AnnounceTests
{
	/// <summary>
	/// Builds an object under the given parent, or at the top when the parent is null, with one
	/// component of each given type. Every screen and prefab object in these tests is made this
	/// way.
	/// </summary>
	static GameObject Node(GameObject parent, string name, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in comps) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Searches the descendants by name and gives null when nothing matches, which the asserts on
	/// closed screens and on rows without an arrow rely on.
	/// </summary>
	internal static GameObject Find(GameObject root, string name)
	{
		return EnjoyGameObject.getChildGameObject(root, name);
	}

	static GameObject Clean()
	{
		GameFixture.Reset();
		// The prefab objects are put under this inactive holder, so the prefabs themselves stay
		// inactive. The tests look up the clones that the screens make from them.
		GameObject holder = Node(null, "Prefabs");
		holder.SetActive(false);
		UiLoading loading = Node(null, "UiLoading", typeof(UiLoading)).GetComponent<UiLoading>();
		loading.LoadingBackground = Node(holder, "LoadingBackground");
		Node(loading.LoadingBackground, "LoadingBlack", typeof(UITexture));
		// These statics hold the loaded news and the banners, and they outlive each test. They are
		// cleared so that rows loaded by one test do not pile up in the next.
		BaseAnnounce.arryAnnounce = null;
		BaseAnnounce.isPopedAnnounce = false;
		BaseAdBanner.arryBanners = null;
		return holder;
	}

	// a news row as the server sends it in the Activities answer
	static void News(string id, int version, string isMore, string demoPath)
	{
		// A stTime of "20160801000000" is shown on the row as "2016/08/01". isMore "1" gives the
		// row a TextureMore arrow and a detail screen, while "0" gives neither. detailDemoPath is
		// matched against a banner's adId, as with "News_N01".
		BaseAnnounce.loadData(new JSONObject("{\"id\":\"" + id + "\",\"version\":" + version + ",\"subject\":\"Subject " + id
			+ "\",\"message\":\"Message " + id + "\",\"isMore\":\"" + isMore + "\",\"stTime\":\"20160801000000\",\"detailInfo\":\"Detail "
			+ id + "\",\"detailDemoPath\":\"" + demoPath + "\"}"));
	}

	// the list screen and the detail screen, each with the objects their handlers look up
	internal static GameObject[] Screens(GameObject holder)
	{
		Type L = typeof(UILabel), T = typeof(UITexture), B = typeof(UIButton);
		UiAnnounce list = Node(null, "UiAnnounce", typeof(UiAnnounce)).GetComponent<UiAnnounce>();
		list.prefabMain = Node(holder, "AnnounceMain", typeof(EnjoyScrollViewDetect));
		GameObject panel = Node(list.prefabMain, "pagePanel", typeof(UIPanel));
		Node(panel, "EnjoySubject", typeof(EnjoySubject), L);
		Node(panel, "PageTop", T);
		// The scroll view carries UIScrollView, UIPanel and SpringPanel, and its Contents child
		// receives one row per news item.
		Node(Node(panel, "Scroll View", typeof(UIScrollView), typeof(UIPanel), typeof(SpringPanel)), "Contents");
		Node(list.prefabMain, "BtnClose", B);
		list.prefabList = Node(holder, "AnnounceItem", B);
		Node(list.prefabList, "LabelDate", L);
		Node(list.prefabList, "LabelInfo", L);
		Node(list.prefabList, "TextureMore", T);

		UiAnnounceDetail detail = Node(null, "UiAnnounceDetail", typeof(UiAnnounceDetail)).GetComponent<UiAnnounceDetail>();
		detail.prefabMain = Node(holder, "DetailMain");
		GameObject inner = Node(detail.prefabMain, "objMain");
		Node(inner, "LabelSubject", L);
		Node(inner, "btnClose", B);
		Node(Node(inner, "Scroll View", typeof(UIScrollView)), "Contents");
		Node(inner, "LabelInfo", L, typeof(BoxCollider));
		// prefabAD is cloned into the detail's Contents when the row's detailDemoPath matches the
		// adId of a banner.
		detail.prefabAD = Node(holder, "AD", typeof(AdBanner), T, B);
		Host.Step(0.1f);
		return new[] { list.gameObject, detail.gameObject };
	}

	[Fact]
	public void AnnounceListShowsTheNewsAndARowWithMoreOpensItsDetail()
	{
		GameObject holder = Clean();
		News("N01", 1, "1", "");
		News("N02", 1, "0", "");
		GameObject[] screens = Screens(holder);
		UiAnnounce.uiAnnounce.openGui();
		Host.Step(0.1f);

		GameObject contents = Find(screens[0], "Contents");
		// There is one row under Contents for each news item loaded, N01 first.
		Assert.Equal(2, contents.transform.childCount);
		GameObject first = contents.transform.GetChild(0).gameObject;
		Assert.Equal("2016/08/01", Find(first, "LabelDate").GetComponent<UILabel>().text);
		Assert.Equal("Message N01", Find(first, "LabelInfo").GetComponent<UILabel>().text);
		// a row without more has no arrow and opens nothing
		GameObject second = contents.transform.GetChild(1).gameObject;
		Assert.Null(Find(second, "TextureMore"));
		// Clicking a row without more does not open the detail.
		UICamera.Click(second);
		Assert.Null(Find(screens[1], "DetailMain(Clone)"));

		UICamera.Click(first);
		GameObject detail = Find(screens[1], "DetailMain(Clone)");
		Assert.Equal("Subject N01", Find(detail, "LabelSubject").GetComponent<UILabel>().text);
		Assert.Equal("Detail N01", Find(detail, "LabelInfo").GetComponent<UILabel>().text);

		// Closing the detail and then the list removes both clones by the time one step has run.
		UICamera.Click(Find(detail, "btnClose"));
		UICamera.Click(Find(screens[0], "BtnClose"));
		Host.Step(0.1f);
		Assert.Null(Find(screens[1], "DetailMain(Clone)"));
		Assert.Null(Find(screens[0], "AnnounceMain(Clone)"));
	}

	[Fact]
	public void NewsPopsOnceAVersionAsTheStartLogsItInPlayerPrefs()
	{
		Clean();
		News("N01", 0, "1", "");
		News("N02", 1, "1", "");
		News("N03", 2, "1", "");
		// version 0 never pops; the first version not in adLogs does
		Assert.Equal("N02", BaseAnnounce.getAnnounceByVersion().id);
		// A row counts as logged when its id followed by its version, plus a comma, is in adLogs.
		// N02 at version 1 is logged as "N021,", so N03 comes next. Once "N032," is logged too, no
		// row is left to pop.
		PlayerPrefs.SetString("adLogs", "N021,");
		Assert.Equal("N03", BaseAnnounce.getAnnounceByVersion().id);
		PlayerPrefs.SetString("adLogs", "N021,N032,");
		Assert.Null(BaseAnnounce.getAnnounceByVersion());
		// a new version of a logged row pops again
		((BaseAnnounce)BaseAnnounce.arryAnnounce[2]).version = 3;
		// arryAnnounce[2] is N03, the third row loaded. At version 3 its log key becomes "N033",
		// which is not in adLogs.
		Assert.Equal("N03", BaseAnnounce.getAnnounceByVersion().id);
	}

	[Fact]
	public void DetailShowsItsAdBannerWhoseClickClosesBothScreensUnlessTheAdIsInactive()
	{
		GameObject holder = Clean();
		// The banner's adId equals N01's detailDemoPath, which is what puts this banner on that
		// row's detail.
		BaseAdBanner ad = new BaseAdBanner();
		ad.adId = "News_N01";
		ad.picture = "AD_N01";
		ad.active = "none";
		BaseAdBanner.arryBanners = new ArrayList { ad };
		News("N01", 1, "1", "News_N01");
		GameObject[] screens = Screens(holder);
		UiAnnounce.uiAnnounce.openGui();
		UICamera.Click(Find(screens[0], "Contents").transform.GetChild(0).gameObject);

		GameObject detail = Find(screens[1], "DetailMain(Clone)");
		GameObject banner = Find(detail, "AD(Clone)");
		// The banner clone is placed in the detail's Contents.
		Assert.Same(Find(detail, "Contents"), banner.transform.parent.gameObject);
		// While the ad's active value is "none", clicking the banner leaves the detail open.
		UICamera.Click(banner);
		Host.Step(0.1f);
		Assert.NotNull(Find(screens[1], "DetailMain(Clone)"));

		// With "store", the same banner click closes both the detail and the list.
		ad.active = "store";
		UICamera.Click(banner);
		Host.Step(0.1f);
		Assert.Null(Find(screens[1], "DetailMain(Clone)"));
		Assert.Null(Find(screens[0], "AnnounceMain(Clone)"));
	}
}
