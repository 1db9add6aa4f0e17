/*
 * Builds and tears down the gacha screen. OpenGui instantiates the main prefab, wires the title
 * bar, close button and escape key, queues the ad-banner pictures for loading, and hides the
 * player and town views. When that load completes, UpdateAdBanner stacks the banners in the list
 * scroll view, sizes both scroll panels, and either opens a pending gacha or ends the loading
 * screen. OpenGacha swaps the list for one gacha's contents, PlayGachaResult hides those contents
 * behind a result animation, and RefrashAfterGacha restores them and refreshes whichever gacha
 * sub-views exist. The static instance, flag and gacha id let other screens call in.
 */
using UnityEngine;
using System.Collections;

public class UiGacha : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other scripts can reach the live instance; UpdateAdBanner also calls
	/// OpenGacha through it.
	/// </summary>
	public static UiGacha uiGacha;
	public static bool isFromGacha;
	/// <summary>
	/// Written by OpenGacha and read back by UpdateAdBanner when the screen was built on the way to
	/// a specific gacha.
	/// </summary>
	public static string gachaId;

	public GameObject prefabMain;
	public GameObject prefabAD;
	public GameObject prefabGacha;
	public GameObject prefabAnimation;
	public UiTitlePlayerInfo titleInfo;
	
	private GameObject objMain;
	private UIPanel GachaPanel;
	private UIScrollView ScrollGacha;
	private UIScrollView ScrollGachaList;
	private GameObject GachaList;
	private UITexture FrameWhite;
	
	private ArrayList arryAdObjects;
	/// <summary>
	/// True from OpenGui(true) until the first UpdateAdBanner, which then opens the gacha in
	/// gachaId instead of ending the loading screen.
	/// </summary>
	private bool isOpenGacha;
	
	/// <summary>
	/// Title bar height in UI units, taken off the screen height when sizing both scroll panels.
	/// </summary>
	private float titleH = 90;
	
	private void Awake()
	{
		uiGacha = this;
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// OpenGacha treats a null ScrollGachaList as "screen not built yet", so this must run before
	/// OpenGacha can show contents directly.
	/// </summary>
	public void OpenGui(bool isOpenGacha = false)
	{
		this.isOpenGacha = isOpenGacha;
		
		objMain = NGUITools.AddChild(gameObject, prefabMain);
		GachaPanel = EnjoyGameObject.GetComponent<UIPanel>(objMain, "GachaPanel");
		
		UITexture title = EnjoyGameObject.GetComponent<UITexture>(objMain, "GachaTop");
		// Anchors the title at the top edge: local y is half the screen height.
		title.transform.localPosition = new Vector3(0, ScreenScale.screenHeight / 2, 0);
		
		FrameWhite = EnjoyGameObject.GetComponent<UITexture>(objMain, "FrameWhite");
		
		// Going straight into a gacha uses the BaseBg background; the banner list uses Ui_BG.
		if (isOpenGacha) {
			FrameWhite.mainTexture = Resources.Load<Texture2D>("Ui/Common/BaseBg");
		} else {
			FrameWhite.mainTexture = Resources.Load<Texture2D>("Ui/Common/Ui_BG");
		}
		
		titleInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(title.gameObject, "UiTitlePlayerInfo");
		titleInfo.OpenGui("UiGacha");
		
		EnjoySubject subject = EnjoyGameObject.GetComponent<EnjoySubject>(title.gameObject, "EnjoySubject");
		subject.OpenGui(AllTag.GachaSubject);
		
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnClose");
		EventDelegate.Add(btnClose.onClick, ClickClose);
		
		EnjoyEscape.addEscapeEvent(ClickClose);
		
		ScrollGacha = EnjoyGameObject.GetComponent<UIScrollView>(GachaPanel.gameObject, "ScrollGacha");
		ScrollGachaList = EnjoyGameObject.GetComponent<UIScrollView>(GachaPanel.gameObject, "ScrollGachaList");
		GachaList = EnjoyGameObject.getChildGameObject(ScrollGachaList.gameObject, "Contents");
		
		//預先載入AD的素材
		ArrayList adData = BaseAdBanner.GetAdBannerStartWith("UI_EventList_");
		if (adData != null) {
			for (int i = 0; i < adData.Count; i++) {
				BaseAdBanner banner = (BaseAdBanner)adData[i];

				EnjoyAsset asset = EnjoyAsset.GetAssetById(banner.picture, "AD");
				// Pictures already registered under "AD" are skipped so they are not queued a
				// second time.
				if (asset == null) {
					EnjoyAsset.AddAsset(banner.picture, "AD", true, 1);
				}
			}
		}
		
		// The load is asynchronous; UpdateAdBanner runs only as its completion callback, so
		// banners are laid out after their pictures are available.
		UiLoading.loading.LoadAssetBundle(true, new EnjoyParameters.OnCompleted(UpdateAdBanner));
		
		UiPlayerNormal.EnablePlayerNormal(false);
		if (UiTown.uiTown != null) {
			UiTown.EnableTown(false);
		}
	}
	
	private void UpdateAdBanner()
	{
		float startY = 0;
		float buttonSize = 0;
		
		ArrayList adData = BaseAdBanner.GetAdBannerStartWith("UI_EventList_");
		
		arryAdObjects = new ArrayList();
		if (adData != null)
		{
			for (int i = 0; i<adData.Count; i++)
			{
				BaseAdBanner banner = (BaseAdBanner)adData[i];
				GameObject objectAd = NGUITools.AddChild(GachaList, prefabAD);
				
				// Banners stack downward from y 0, and startY drops by the height OpenGui returns;
				// heights 200 and 180 place banners at 0 and -200 and leave startY at -380.
				objectAd.transform.localPosition = new Vector3(0, startY, 0);
				arryAdObjects.Add(objectAd);
				
				AdBanner ad = objectAd.GetComponent<AdBanner>();
				startY -= ad.OpenGui(banner, 640);
				buttonSize += ad.OpenGui(banner, 640);
			}
		}
		
		// With a screen height of 1136, newHeight is 1046, the clip region is 640 by 1046 centred
		// 45 below the origin, and the spring target is (1046 - 90) / 2 = 478.
		float newHeight = ScreenScale.screenHeight - titleH;
		
		UIPanel panel = ScrollGachaList.GetComponent<UIPanel>();
		panel.baseClipRegion = new Vector4(0, -titleH * 0.5f, 640, newHeight);
		
		float panelTargetY = (newHeight - titleH) * 0.5f;
		ScrollGachaList.GetComponent<SpringPanel>().target.y = panelTargetY;
		ScrollGachaList.GetComponent<SpringPanel>().enabled = true;
		
		panel = ScrollGacha.GetComponent<UIPanel>();
		panel.baseClipRegion = new Vector4(0, -titleH * 0.5f, 640, newHeight);
		
		// The single-gacha scroll stays hidden until OpenGacha shows it.
		ScrollGacha.gameObject.SetActive(false);
		ScrollGachaList.ResetPosition();
		// Slides the list up from one screen height below into place over 0.5 seconds.
		GachaList.transform.localPosition = new Vector3(0, -ScreenScale.screenHeight, 0);
		TweenPosition.Begin(GachaList, 0.5f, Vector3.zero);
		
		// ScrollGachaList is set by this point, so OpenGacha shows the gacha contents instead of
		// rebuilding the screen.
		if (isOpenGacha) {
			isOpenGacha = false;
			uiGacha.OpenGacha(gachaId);
		} else {
			UiLoading.Ending();
		}
		
		// Scrolling is turned off when the banners' total height fits; on a 1136 screen, banners
		// totalling 380 leave the list fixed.
		if (ScreenScale.screenHeight - 100 > Mathf.Abs(startY)) {
			ScrollGachaList.enabled = false;
		}
	}
	
	/// <summary>
	/// Shared by the close button and the escape key; removes the escape handler added in OpenGui
	/// before tearing down, and re-enables the town only on this path.
	/// </summary>
	private void ClickClose()
	{
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true);
		CloseGui();
		
		if (UiTown.uiTown != null) {
			UiTown.EnableTown(true);
		}
	}
	
	/// <summary>
	/// Destroying objMain also removes the banners and gacha contents parented under it, so the
	/// banner list is only dropped.
	/// </summary>
	public void CloseGui(bool isForce = false)
	{
		if (arryAdObjects != null) {
			arryAdObjects.Clear();
		}
		arryAdObjects = null;
		
		NGUITools.Destroy(objMain);
		
		UiRoom.isPauseEventCheck = false;
		UiPlayerNormal.EnablePlayerNormal(true);
	}
	
	public void OpenGacha(string gachaId)
	{
		UiGacha.gachaId = gachaId;
		
		// Not built yet: OpenGui(true) starts the load, and UpdateAdBanner calls back here with
		// the stored id once it finishes.
		if (ScrollGachaList == null)
		{
			isOpenGacha = false;
			OpenGui(true);
		}
		else 
		{
			ScrollGachaList.gameObject.SetActive(false);
			ScrollGacha.gameObject.SetActive(true);
			
			GameObject gacha = NGUITools.AddChild(ScrollGacha.gameObject, prefabGacha);
			
			ScrollGacha.ResetPosition();
			gacha.transform.localPosition = new Vector3(0, -ScreenScale.screenHeight, 0);
			
			// Kept statically so RefrashAfterGacha can update its draw count.
			GachaContents.uiContents = gacha.GetComponent<GachaContents>();
			GachaContents.uiContents.OpenGui(gachaId);
			
			FrameWhite.mainTexture = Resources.Load<Texture2D>("Ui/Common/BaseBg");
		}
	}
	
	/// <summary>
	/// Hides the contents while the animation plays; GachaAnimation gets RefrashAfterGacha as its
	/// completion callback.
	/// </summary>
	public void PlayGachaResult(BaseGacha gachaData, BaseGachaItem result, RewardObject.REWARD_SATAUS status)
	{
		ScrollGacha.gameObject.SetActive(false);
		GameObject animation = NGUITools.AddChild(gameObject, prefabAnimation);
		
		GachaAnimation ga = animation.GetComponent<GachaAnimation>();
		ga.openGui(gachaData, result, status, new EnjoyParameters.OnCompleted(RefrashAfterGacha));
	}
	
	public void RefrashAfterGacha()
	{
		ScrollGacha.gameObject.SetActive(true);
		ScrollGacha.GetComponent<SpringPanel>().target.y = 934;
		ScrollGacha.GetComponent<SpringPanel>().enabled = true;
		
		titleInfo.updateInfo();
		
		// Each sub-view is refreshed only when its static instance exists, so gachas without that
		// view are unaffected.
		if (GachaPuzzle.uiGachapuzzle != null)
		{
			GachaPuzzle.uiGachapuzzle.RefrashGui();
		}
		
		if (GachaReplacement.uiGachaReplacement != null)
		{
			GachaReplacement.uiGachaReplacement.RefrashGui();
		}
		
		if (GachaContents.uiContents != null) {
			GachaContents.uiContents.UpdateGachaCount();
		}
		
		if (GachaTree.uiGachaTree != null) {
			GachaTree.uiGachaTree.UpdatTreeProgress();
		}
		
		if (GachaDouble.uiGachaDouble != null) {
			GachaDouble.uiGachaDouble.RefreashCollection();
		}
	}
	
	public static void CompletedReadGachaStory()
	{
		Global.EnjoyLoadLevel("PlayerNormal");
	}
}
