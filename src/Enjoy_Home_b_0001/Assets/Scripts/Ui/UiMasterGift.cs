/*
 * Builds and runs a gift-picking screen that slides in from the bottom, with one tab per gift
 * category and a scrolling row of gifts for the chosen tab. openGui creates the top bar and menu
 * and draws the tabs, then loads the first menu tag. Changing tabs destroys the old item panels
 * and rebuilds them from that tag's gift list, sorted by serial. Picking an item either slides a
 * detail panel up with a send button, or shows an unlock tip when the gift is locked. Sending
 * hands the chosen gift to the callback given to openGui, after a confirm popup when gems are
 * charged, and a confirmed exit hands it null. nowInfos and arrayItems must stay parallel by
 * index, and Update forwards mouse presses to the Live2D manager while touch mode is on.
 */
using UnityEngine;
using System.Linq;
using System.Collections;

public class UiMasterGift : MonoBehaviour {

	/// <summary>
	/// Set in Start, so it stays null until this component's Start has run.
	/// </summary>
	public static UiMasterGift uiMasterGift;

	public GameObject prefebGiftMenu;
	public GameObject prefebGiftTop;
	public GameObject prefebPageAll;
	public GameObject prefebItems;
	public GameObject prefabBubbleTalk;
	public GameObject prefabRoleIcon;

	ArrayList arrayPages;
	ArrayList arrayItems;

	void  Start () {
		uiMasterGift = this;
	}

	GameObject giftMenu;
	GameObject uiTop;
	GameObject giftDemoSel;
	GameObject bubbleTipObj;
	BaseGiftItem clickInfo;
	ArrayList nowInfos;
	UIButton btnSent;
	UITexture textureGem;
	UILabel labelSent;
	string nowPage;
	string sentType;
	string tarRole;
	int clickIndex;
	/// <summary>
	/// A value of -1 in both coordinates means no press is being tracked. Update sets them back to
	/// -1 on release.
	/// </summary>
	float lastX = -1;
	float lastY = -1;
	/// <summary>
	/// Scale for the top bar, the menu and the popup: 1 above 640 px width, otherwise width/640, so
	/// a width of 480 gives 0.75.
	/// </summary>
	float scaleFrame;
	int FrameY;

	/// <summary>
	/// Receives the chosen gift on send, or null when the user confirms leaving.
	/// </summary>
	EnjoyParameters.OnCompletedWithGiftItem funBack;

	/// <summary>
	/// openGui must run before any other handler, because it creates giftMenu, btnSent, labelSent
	/// and textureGem, which all later methods use. The close button is hooked both to its click
	/// and to the escape key.
	/// </summary>
	public void  openGui (EnjoyParameters.OnCompletedWithGiftItem funBack = null, string tarRole = "Master") {
		this.funBack = funBack;
		this.tarRole = tarRole;

		if (ScreenScale.screenWidth > 640) {
			scaleFrame = 1;
		} else {
			scaleFrame = (float)ScreenScale.screenWidth / 640;
		}
		
		uiTop = NGUITools.AddChild (gameObject, prefebGiftTop);
		uiTop.transform.localScale = new Vector3 (scaleFrame, scaleFrame, 1);
		// Puts the top bar at the top edge: half the screen height above the centre.
		uiTop.transform.localPosition = new Vector2 (0, ScreenScale.screenHeight / 2);
		UiTitlePlayerInfo uiTitlePlayerInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo> (uiTop, "UiTitlePlayerInfo");
		uiTitlePlayerInfo.OpenGui (this.GetType ().Name);

		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton> (uiTop, "BtnClose");
		if (btnClose != null) {
			EventDelegate.Add (btnClose.onClick, clickClose);
			EnjoyEscape.addEscapeEvent (clickClose);
		}

		giftMenu = NGUITools.AddChild (gameObject, prefebGiftMenu);
		giftMenu.transform.localScale = new Vector3 (scaleFrame, scaleFrame, scaleFrame);
		giftDemoSel = giftMenu.transform.FindChild ("TextureDemoSel").gameObject;
		giftDemoSel.transform.localPosition = new Vector3 (150, 0, 0);
		btnSent = EnjoyGameObject.GetComponent<UIButton> (giftDemoSel, "BtnSent");
		textureGem = EnjoyGameObject.GetComponent<UITexture> (btnSent.gameObject, "TextureGem");
		UILabel labelCnt = EnjoyGameObject.GetComponent<UILabel> (textureGem.gameObject, "LabelCnt");
		// Shows the gem price for sending a gift the player does not own. clickSent checks the
		// coin balance against the same value.
		labelCnt.text = BaseParameters.giftUnlockValue.ToString ();
		labelSent = EnjoyGameObject.GetComponent<UILabel> (giftDemoSel, "LabelSent");
		labelSent.text = AllTag.ButtonGiftSent;

		// The menu starts one screen height below the centre. It then tweens, after 0.2 s, to the
		// bottom edge plus 150 scaled units.
		giftMenu.transform.localPosition = new Vector3 (0, -ScreenScale.screenHeight, 0);
		clickInfo = null;
		setMenuPage ();
		TweenPosition tweenPos = TweenPosition.Begin (giftMenu, 0.4f, new Vector3 (0, -ScreenScale.screenHeight / 2 + 150 * scaleFrame, 0));
		tweenPos.delay = 0.2f;
		updatePage (BaseGiftItem.arrayMenuTag [0].ToString ());
	}

	/// <summary>
	/// Tags with no gifts for tarRole are skipped, but x still uses the tag index i. Skipping tag
	/// 1, for example, leaves tag 2 at x 290. The scroll view is removed when the tag list has four
	/// entries or fewer, counting the skipped tags too.
	/// </summary>
	void  setMenuPage () {
		arrayPages = new ArrayList ();

		UIGrid pages = EnjoyGameObject.GetComponent<UIGrid> (giftMenu, "Contents");
		for (int i = 0; i < BaseGiftItem.arrayMenuTag.Count; i++) {
			int dataCnt = BaseGiftItem.getInfoByTag (BaseGiftItem.arrayMenuTag [i].ToString (), tarRole).Count;
			if (dataCnt == 0) {
				continue;
			}
			TagPage itemPage = NGUITools.AddChild (pages.gameObject, prefebPageAll).GetComponent<TagPage> ();
			itemPage.transform.localPosition = new Vector2 (145 * i, 0);
			// ClickPage and updatePageTag identify a tab by its GameObject name and compare that
			// name with the tag string.
			itemPage.OpenGui (BaseGiftItem.arrayMenuTag [i].ToString ());
			arrayPages.Add (itemPage);
			
			UIButton itemButton = itemPage.GetComponent<UIButton> ();
			EventDelegate.Add (itemButton.onClick, ClickPage);
		}
		if (BaseGiftItem.arrayMenuTag.Count <= 4) {
			UIScrollView uIScrollView = EnjoyGameObject.GetComponent<UIScrollView> (giftMenu, "PageScrollView");
			if (uIScrollView != null) {
				NGUITools.Destroy (uIScrollView);
			}
		}
	}

	void  ClickPage () {
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
		// The clicked tab button's name is used as the tag to load.
		updatePage (UIButton.current.name);
	}

	/// <summary>
	/// releaseList must run before arrayItems is replaced, otherwise the old panels and textures
	/// would be lost. An empty tag returns early, leaving no panels and clickInfo unchanged.
	/// </summary>
	void  updatePage (string pageName) {
		releaseList ();
		arrayItems = new ArrayList ();
		updatePageTag (pageName);
		UIGrid pages = EnjoyGameObject.GetComponent<UIGrid> (giftMenu, "ItemContents");
		nowInfos = BaseGiftItem.getInfoByTag (pageName, tarRole);
		if (nowInfos.Count == 0) {
			return;
		}
		SortGift sg = new SortGift ();
		nowInfos.Sort (sg);
		// After the sort by serial, the lowest-serial gift becomes the initial selection.
		clickInfo = (BaseGiftItem)nowInfos [0];
		for (int i = 0; i < nowInfos.Count; i++) {
			BaseGiftItem tarItem = (BaseGiftItem)nowInfos [i];
			GameObject itemPanel = NGUITools.AddChild (pages.gameObject, prefebItems);
			itemPanel.transform.localPosition = new Vector2 (150 * i, -5);
			UITexture demoSel = EnjoyGameObject.GetComponent<UITexture> (itemPanel, "demoSel");
			// A gift is locked while the stored count for its unlockType/unlockId is below
			// unlockValue.
			int strgCnt = Storage.GetStorageCount (tarItem.unlockType, tarItem.unlockId);
			UIButton itemButton = itemPanel.GetComponent<UIButton> ();
			if (strgCnt < tarItem.unlockValue) {
				demoSel.mainTexture = Resources.Load ("Ui/Battle/LoseDither") as Texture;
			} else if (tarItem.id == clickInfo.id) {
				demoSel.mainTexture = Resources.Load ("Ui/Decoration/UI_Deco_Select") as Texture;
			} else {
				demoSel.mainTexture = null;
			}
			EventDelegate.Add (itemButton.onClick, clickItem);

			// Each role that favours the gift gets an icon, placed right to left at x 45, 15, -15
			// and -45.
			string[] roleIconArray = new string[]{ "Role01","Role02","Role03","Role04" };
			int j = 0;
			foreach (string iRoleTag in roleIconArray) {
				bool isFavorit = BaseGiftItem.isFavorit (tarItem, iRoleTag);
				if (isFavorit) {
					GameObject roleIconObj = NGUITools.AddChild (itemPanel, prefabRoleIcon);
					roleIconObj.transform.localPosition = new Vector3 (45 - 30 * j, 40, 0);
					UITexture roleIcon = roleIconObj.GetComponent<UITexture> ();
					roleIcon.mainTexture = Resources.Load ("Ui/Icon/" + iRoleTag) as Texture;
					j++;
				}
			}

			UITexture demoPicture = EnjoyGameObject.GetComponent<UITexture> (itemPanel, "demoPicture");
			Texture2D picTrue = null;
			int storageCnt = Storage.GetStorageCount ("MASTERGIFT", tarItem.id);
			UILabel labelStrg = EnjoyGameObject.GetComponent<UILabel> (itemPanel, "labelStrg");
			// Gift0000 shows no stock. Its picture is the player's shared cookie while shareCookie
			// is set and shareCookieRest > 0; otherwise it shows the empty-friend icon.
			if (tarItem.id == "Gift0000") {
				labelStrg.text = "---";

				if (Player.myPlayer.shareCookie != null && Player.myPlayer.shareCookieRest > 0) {
					Texture tarTexture = EnjoyAsset.GetTexture ("Cookie", Player.myPlayer.shareCookie, null);
					picTrue = tarTexture as Texture2D;
				} else {
					picTrue = Resources.Load ("Ui/Icon/UI_Friend_Empty") as Texture2D;
				}
			} else {
				labelStrg.text = AllTag.StorageMsgLast + " : " + storageCnt.ToString ();
				picTrue = EnjoyAsset.GetDemoPictureById ("MASTERGIFT", tarItem.id);
			}
			demoPicture.mainTexture = picTrue;
			// Panel i matches nowInfos[i]. clickItem and updateItemState depend on this ordering.
			arrayItems.Add (itemPanel);
		}
		UIScrollView itemScrollView = EnjoyGameObject.GetComponent<UIScrollView> (giftMenu, "ItemScrollView");
		// Scrolls the rebuilt item row back to its start.
		itemScrollView.ResetPosition ();
		setDemoInfo (true);
	}

	void  clickItem () {
		// The clicked panel's position in arrayItems is the index into nowInfos.
		clickIndex = arrayItems.IndexOf (UIButton.current.gameObject);
		clickInfo = (BaseGiftItem)nowInfos [clickIndex];
		setDemoInfo ();
	}

	/// <summary>
	/// Searches only the currently loaded tag; an id that isn't there changes nothing.
	/// </summary>
	public void  clickItemById (string tarId) {
		for (int i = 0; i < nowInfos.Count; i++) {
			BaseGiftItem tarItem = (BaseGiftItem)nowInfos [i];
			if (tarItem.id == tarId) {
				clickIndex = i;
				clickInfo = tarItem;
				setDemoInfo ();
				break;
			}
		}
	}

	/// <summary>
	/// isInit suppresses the tip bubble and the button sound, and delays the panel tween. A locked
	/// gift slides the detail panel down; an unlocked one slides it up and fills it in.
	/// </summary>
	void  setDemoInfo (bool isInit = false) {
		// Cleared first, so a locked selection leaves clickSent with neither "gem" nor the
		// cost-free path's meaning set.
		sentType = string.Empty;
		updateItemState ();
		if (bubbleTipObj != null) {
			// Removes any earlier tip, so at most one bubble exists.
			NGUITools.Destroy (bubbleTipObj);
		}
		int storageCnt = Storage.GetStorageCount (clickInfo.unlockType, clickInfo.unlockId);
		if (storageCnt < clickInfo.unlockValue) {
			setDemoTween (false);

			if (!isInit) {
				// clickIndex places the bubble over the selected panel. clickItem and
				// clickItemById set clickIndex before calling here.
				bubbleTipObj = NGUITools.AddChild (arrayItems [clickIndex] as GameObject, prefabBubbleTalk);
				UITexture tc = EnjoyGameObject.GetComponent<UITexture> (bubbleTipObj, "TextureContinue");
				tc.mainTexture = null;
				bubbleTipObj.name = "bubbleTip";
				bubbleTipObj.transform.localPosition = new Vector2 (0, 70);
				// Depth 200 draws the bubble above the item panels.
				bubbleTipObj.GetComponent<UIPanel> ().depth = 200;

				BubbleTalk bt = bubbleTipObj.GetComponent<BubbleTalk> ();
				bt.OpenGui ("", clickInfo.unlockTip, removeBubble);
			}
		} else {
			setDemoTween (true, isInit);
			if (!isInit) {
				EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
			}
			EnjoySubject enjoySubject = EnjoyGameObject.GetComponent<EnjoySubject> (giftDemoSel, "EnjoySubject");
			enjoySubject.OpenGui (clickInfo.name);
			UITexture demoPic = EnjoyGameObject.GetComponent<UITexture> (giftDemoSel, "demoPic");
			int storageCnt1 = Storage.GetStorageCount ("MASTERGIFT", clickInfo.id);
			UILabel strgInfo = EnjoyGameObject.GetComponent<UILabel> (giftDemoSel, "strgInfo");
			Texture2D picTrue = null;
			if (clickInfo.id == "Gift0000") {
				strgInfo.text = "---";

				if (Player.myPlayer.shareCookie != null && Player.myPlayer.shareCookieRest > 0) {
					picTrue = EnjoyAsset.GetTexture ("Cookie", Player.myPlayer.shareCookie, null) as Texture2D;
				} else {
					picTrue = Resources.Load ("Ui/Icon/UI_Friend_Empty") as Texture2D;
				}
			} else {
				strgInfo.text = AllTag.StorageMsgLast + " : " + storageCnt1.ToString ();
				picTrue = EnjoyAsset.GetDemoPictureById ("MASTERGIFT", clickInfo.id);
			}

			UITexture btnBg = btnSent.gameObject.GetComponent<UITexture> ();
			btnBg.mainTexture = Resources.Load ("Ui/UiBtn/Button_Pink_s") as Texture;
			
			// Sending costs nothing when the player owns at least one of this gift, or when it is
			// Gift0000. Otherwise the label is hidden and the gem price is shown.
			if (storageCnt1 > 0 || clickInfo.id == "Gift0000") {
				sentType = "normal";
				labelSent.text = AllTag.ButtonGiftSent;
				textureGem.gameObject.SetActive (false);
			} else {
				sentType = "gem";
				labelSent.text = string.Empty;
				textureGem.gameObject.SetActive (true);
			}
			// clickSent and sentMsgBack unhook this before closing.
			EventDelegate.Add (btnSent.onClick, clickSent);
			demoPic.mainTexture = picTrue;
		}
	}

	/// <summary>
	/// Locked gifts get a 130×130 lock icon and the selected gift a 148×148 frame. Others are
	/// cleared without resizing.
	/// </summary>
	void  updateItemState () {
		for (int i = 0; i < nowInfos.Count; i++) {
			BaseGiftItem tarItem = (BaseGiftItem)nowInfos [i];
			GameObject itemPanel = arrayItems [i] as GameObject;
			UITexture demoSel = EnjoyGameObject.GetComponent<UITexture> (itemPanel, "demoSel");
			int strgCnt = Storage.GetStorageCount (tarItem.unlockType, tarItem.unlockId);
			if (strgCnt < tarItem.unlockValue) {
				demoSel.mainTexture = Resources.Load ("Ui/Icon/UI_Gift_Lock") as Texture;
				demoSel.width = 130;
				demoSel.height = 130;
			} else if (tarItem.id == clickInfo.id) {
				demoSel.mainTexture = Resources.Load ("Ui/Decoration/UI_Deco_Select") as Texture;
				demoSel.width = 148;
				demoSel.height = 148;
			} else {
				demoSel.mainTexture = null;
			}

		}
	}

	void  removeBubble () {
		if (bubbleTipObj != null) {
			NGUITools.Destroy (bubbleTipObj);
		}
	}

	void  updatePageTag (string pageName) {
		// Tab highlights are refreshed only when the tag actually changes.
		if (nowPage != pageName) {
			nowPage = pageName;

			for (int i = 0; i < arrayPages.Count; i++) {
				TagPage itemPage = arrayPages [i] as TagPage;
				itemPage.SetSelected (itemPage.name == nowPage);
			}
		}
	}

	public void  clickSent () {
		// A gem send needs coins of at least giftUnlockValue. The confirm text fills #num# with
		// that price and #name# with the gift's name, and sentMsgBack handles the answer.
		if (sentType == "gem") {

			EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
			UiPopMsg.uiPopMsg.transform.localScale = new Vector3 (scaleFrame, scaleFrame, scaleFrame);

			if (Player.myPlayer.enjoyCoin >= BaseParameters.giftUnlockValue) {
				string tmpStr = AllTag.MessageSentGift.Replace ("#num#", BaseParameters.giftUnlockValue.ToString ());
				tmpStr = tmpStr.Replace ("#name#", clickInfo.name);
				UiPopMsg.uiPopMsg.popUiMsg (AllTag.MessageSubject, tmpStr, AllTag.ButtonOK, AllTag.ButtonCancel, sentMsgBack);
			} else {
				// Too few coins shows a notice with no callback, so the screen stays open.
				UiPopMsg.uiPopMsg.popUiMsg (AllTag.MessageSubject, AllTag.ItemMsgNoGemSubject, AllTag.ButtonOK, null);
			}
		} else {
			if (btnSent != null) {
				EventDelegate.Remove (btnSent.onClick, clickSent);
			}
			if (funBack != null) {
				funBack (clickInfo);
			}
			closeGui ();
		}
	}

	void  sentMsgBack (int sel) {
		// Only selection 1 counts as confirmation; any other value leaves the screen as it was.
		if (sel == 1) {
			if (btnSent != null) {
				EventDelegate.Remove (btnSent.onClick, clickSent);
			}
			if (funBack != null) {
				funBack (clickInfo);
			}
			closeGui ();
		}
	}

	void  clickClose () {
		// Does nothing if no popup instance exists.
		if (UiPopMsg.uiPopMsg != null) {
			EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
			UiPopMsg.uiPopMsg.transform.localScale = new Vector3 (scaleFrame, scaleFrame, scaleFrame);
			UiPopMsg.uiPopMsg.popUiMsg (AllTag.MessageSubject, AllTag.MsgExitMasterGift, AllTag.ButtonOK, AllTag.ButtonCancel, quiteInvite);
		}
	}

	void  quiteInvite (int sel) {
		if (sel == 1) {
			if (funBack != null) {
				// A confirmed exit reports null to the caller.
				funBack (null);
			}
			closeGui ();
		}
	}

	/// <summary>
	/// The item panels live under giftMenu, so they are destroyed with it. Clearing uiTop makes
	/// IsShow return false.
	/// </summary>
	void  closeGui () {
		EnjoyEscape.eventRemove ();
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true);
		if (uiTop != null) {
			NGUITools.Destroy (uiTop);
		}
		if (giftMenu != null) {
			NGUITools.Destroy (giftMenu);
		}
		uiTop = null;
		giftMenu = null;
	}

	/// <summary>
	/// Frees each panel's picture texture through EnjoyAsset before destroying the panel. Does
	/// nothing when no list has been built yet.
	/// </summary>
	void  releaseList () {
		if (arrayItems == null) {
			return;
		}
		for (int i = 0; i < arrayItems.Count; i++) {
			GameObject itemPanel = arrayItems [i] as GameObject;
			UITexture demoPicture = EnjoyGameObject.GetComponent<UITexture> (itemPanel, "demoPicture");
			if (demoPicture != null) {
				EnjoyAsset.DestroyTexture (demoPicture.mainTexture);
			}
			NGUITools.Destroy (arrayItems [i] as GameObject);
		}
		arrayItems = null;
	}

	class  SortGift : System.Collections.IComparer {
		public SortGift () {}
		
		int System.Collections.IComparer.Compare (object a, object b) {
			// Sorts ascending by serial: serials 3 and 7 give -4, so 3 comes first.
			return ((BaseGiftItem)a).serial - ((BaseGiftItem)b).serial;
		}

	}

	private TweenPosition tpDemo;
	/// <summary>
	/// True while tpFinish is attached to tpDemo's finish event. setDemoTween detaches it before
	/// starting a new tween.
	/// </summary>
	private bool isTpDemo;

	/// <summary>
	/// Both states use x 165: the open state tweens to y 240, the closed state to y 0, over 0.2 s
	/// with ease-in-out. On init, the 0.2 s delay matches the menu's slide-in delay.
	/// </summary>
	private void  setDemoTween (bool isOpen, bool isInit = false) {
		if (isTpDemo) {
			EventDelegate.Remove (tpDemo.onFinished, tpFinish);
		}
		if (isOpen) {
			tpDemo = TweenPosition.Begin (giftDemoSel, 0.2f, new Vector3 (165, 240, 0));
		} else {
			tpDemo = TweenPosition.Begin (giftDemoSel, 0.2f, new Vector3 (165, 0, 0));
		}
		if (isInit) {
			tpDemo.delay = 0.2f;
		}
		tpDemo.method = UITweener.Method.EaseInOut;
		isTpDemo = true;
		EventDelegate.Add (tpDemo.onFinished, tpFinish);
	}

	void  tpFinish () {
		isTpDemo = false;
		EventDelegate.Remove (tpDemo.onFinished, tpFinish);
	}

	/// <summary>
	/// A first press records the position and calls TouchesBegan. A later press or held button at a
	/// new position calls TouchesMoved. Release resets the tracking, but only while touch mode is
	/// on.
	/// </summary>
	void Update() {
		if (LAppModel.isTouchMode && LAppLive2DManager.Instance != null) {
			if (Input.GetMouseButtonDown (0)) {
				if (lastX == -1 && lastY == -1) {
					lastX = Input.mousePosition.x;
					lastY = Input.mousePosition.y;
					LAppLive2DManager.Instance.TouchesBegan (Input.mousePosition);
				} else if (lastX != Input.mousePosition.x || lastY != Input.mousePosition.y) {
					lastX = Input.mousePosition.x;
					lastY = Input.mousePosition.y;
					LAppLive2DManager.Instance.TouchesMoved (Input.mousePosition);
				}
			} else if (Input.GetMouseButton (0)) {
				if (lastX != Input.mousePosition.x || lastY != Input.mousePosition.y) {
					lastX = Input.mousePosition.x;
					lastY = Input.mousePosition.y;
					LAppLive2DManager.Instance.TouchesMoved (Input.mousePosition);
				}
			} else if (Input.GetMouseButtonUp (0)) {
				// touch finish
				lastX = -1;
				lastY = -1;
			}
		}
	}

	public bool  IsShow () {
		// True from openGui until closeGui runs.
		return uiTop != null;
	}

}
