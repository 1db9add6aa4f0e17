/*
 * Builds the achievement screen. OpenGui instantiates the page once, hides the room and sets up
 * the header, title and scroll clip, then lists achievements either at once or after a friend
 * refresh finishes. AfterFriendMainRoom sorts the shared achievement list, stacks one item per
 * achievement and slides the contents up; when that tween ends, CompletedOpenGui hands the items
 * to the scroll detector and wires the close button and escape key. ClickClose undoes these steps
 * and clears objMain so the page is rebuilt next time.
 */
#region
using UnityEngine;
using System.Collections;
#endregion

public class UiAchievement : MonoBehaviour {

	// ## Singleton ## //
	public static UiAchievement uiAchievement; 
	// ################ //

	public GameObject prefabMain;
	public GameObject prefabItem;

	private GameObject objMain;
	private UIPanel AchievementPanel;
	private UIScrollView scrollView;
	private GameObject Contents;
	/// <summary>
	/// Height reserved for the title bar; the list starts this far down and the clip region is
	/// shortened by it.
	/// </summary>
	private float titleH = 90;
	/// <summary>
	/// Vertical spacing between achievement items, also passed to the scroll detector.
	/// </summary>
	private int listHeight = 170;
	/// <summary>
	/// Item components kept so UpdateAchieve can refresh them.
	/// </summary>
	private ArrayList arryItems;
	/// <summary>
	/// Item GameObjects handed to the scroll detector.
	/// </summary>
	private ArrayList arryObjs;
	private UILabel LabelStarsNum;

	// Use this for initialization
	void Awake () {
		uiAchievement = this;
	}

	public void OpenGui () {

		// Nothing happens while the page is already open.
		if (objMain == null) {

			UiRoom.ActiveRoomObject(false);

			objMain = NGUITools.AddChild (gameObject, prefabMain);
			AchievementPanel = EnjoyGameObject.GetComponent<UIPanel> (objMain, "pagePanel");

			UITexture textureTop = EnjoyGameObject.GetComponent<UITexture> (AchievementPanel.gameObject, "PageTop");
			textureTop.transform.localPosition = new Vector3 (0, ScreenScale.screenHeight / 2, 0);

			UiTitlePlayerInfo uiTPlayerSelf = EnjoyGameObject.GetComponent<UiTitlePlayerInfo> (textureTop.gameObject, "UiTitlePlayerInfo");
			uiTPlayerSelf.OpenGui ("UiAchievement");

			EnjoySubject enjoySubject = EnjoyGameObject.GetComponent<EnjoySubject> (AchievementPanel.gameObject, "EnjoySubject");
			enjoySubject.OpenGui (AllTag.AchievementSubject);

			scrollView = EnjoyGameObject.GetComponent<UIScrollView> (AchievementPanel.gameObject, "Scroll View");
			Contents = EnjoyGameObject.getChildGameObject (scrollView.gameObject, "Contents");

			// 初始化
			float yetH = 0;
			UITexture textureTopContent = EnjoyGameObject.GetComponent<UITexture> (Contents, "TextureTop");
			textureTopContent.transform.localPosition = new Vector2(0, yetH);
			UILabel yetContentLabelInfo = EnjoyGameObject.GetComponent<UILabel> (textureTopContent.gameObject, "LabelInfo");
			yetContentLabelInfo.text = AllTag.AchievementList;

			UIPanel uipanel = scrollView.GetComponent<UIPanel> ();
			float containerHeight = ScreenScale.screenHeight - titleH;
			if (uipanel != null) {
				// Clip region is 640 wide and one title shorter than the screen, centred half a
				// title down; for a 1136-high screen it is 1046 high, centred at y -45.
				uipanel.baseClipRegion = new Vector4(0f, -titleH * 0.5f, 640f ,containerHeight);
			}

			//主畫面相關資料
			if (Friend.getFriendCntByType("RECOMMEND") == 0) {
				// With no recommended friends loaded, friends are refreshed first and the list is
				// built in the callback; otherwise it is built at once with a success result.
				Save2DB.refreshFriend("InitLoad", AfterFriendMainRoom);
			} else {
				AfterFriendMainRoom(1,"SUCCESS");
			}

			// Starts the contents one screen below so the tween in AfterFriendMainRoom slides them
			// in.
			Contents.transform.localPosition = new Vector3 (0, -ScreenScale.screenHeight, 0);
						
		}

	}

	private void AfterFriendMainRoom(int resultCode, string descript){

		float yetH = 0;
		// The first item sits one title height down and each next one listHeight further: -90,
		// -260, -430 and so on.
		yetH -= titleH;
		
		arryObjs = new ArrayList();
		// 後端資料排序
		if (BaseAchieve.arryAchieve != null) {

			BaseAchieveSort baseTarget = new BaseAchieveSort();
			// Sorts the shared list in place, so other readers of arryAchieve also see this order.
			BaseAchieve.arryAchieve.Sort(0, BaseAchieve.arryAchieve.Count, baseTarget);

			arryItems = new ArrayList();
			for (int i = 0; i < BaseAchieve.arryAchieve.Count; i++) {
				BaseAchieve baseAchieve = BaseAchieve.arryAchieve [i] as BaseAchieve;
				GameObject uiItem = NGUITools.AddChild (Contents, prefabItem);
				uiItem.transform.localPosition = new Vector3 (0, yetH, 0);
				AchievementItem achievementItem = uiItem.GetComponent<AchievementItem> ();
				// The last argument flags the final item in the list.
				achievementItem.OpenGui (baseAchieve, i, (i == BaseAchieve.arryAchieve.Count - 1));
				arryItems.Add (achievementItem);
				
				arryObjs.Add(uiItem);
				yetH -= listHeight;
			}
		}

		float containerHeight = ScreenScale.screenHeight - titleH;
		// Spring target; for a 1136-high screen, (1046 - 90) * 0.5 = 478.
		float scrollViewInitH = (containerHeight - titleH)*0.5f;
		scrollView.GetComponent<SpringPanel>().target.y = scrollViewInitH;
		scrollView.GetComponent<SpringPanel>().enabled = true;

		// Waits 1 second, then eases in over 0.5 seconds; CompletedOpenGui runs on finish, so the
		// close button and escape key only work after the slide.
		TweenPosition tweenM = TweenPosition.Begin (Contents, 0.5f, Vector2.zero);
		tweenM.method = UITweener.Method.EaseIn;
		tweenM.delay = 1;
		EventDelegate.Add (tweenM.onFinished, CompletedOpenGui);

		// 關閉主角動畫
		UiPlayerNormal.EnablePlayerNormal(false);
	}

	private void CompletedOpenGui(){
		
		float containerHeight = ScreenScale.screenHeight - titleH;
		float scrollViewInitH = (containerHeight - titleH)*0.5f;

		EnjoyScrollViewDetect scrollViewDetect = objMain.GetComponent<EnjoyScrollViewDetect>();
		scrollViewDetect.setView(arryObjs ,scrollView, scrollViewInitH, listHeight);

		UIButton btnBack = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnClose");
		// The third argument makes the handler one-shot, so it is removed after its first call.
		EventDelegate.Add(btnBack.onClick, ClickClose,true);

		EnjoyEscape.addEscapeEvent (ClickClose);
		
		scrollView.ResetPosition ();
		
		UiRoom.ActiveRoomObject(false);
		
		UiLoading.Ending();
	}

	private void ClickClose(){

		EnjoyEscape.eventRemove ();
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");

		UiRoom.ActiveRoomObject(true);

		if(objMain!=null){
			NGUITools.Destroy(objMain);
		}

		// Cleared so the next OpenGui builds the page again.
		objMain = null;

		if (UiQuickLaunch.uiQuickLaunch != null) {
			UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(false);
		}

		// Releases the pause on room event checks.
		UiRoom.isPauseEventCheck = false;

		//開啟主角動畫
		UiPlayerNormal.EnablePlayerNormal(true);
	}

	/// <summary>
	/// Refreshes progress on each listed item; does nothing before a list has been built.
	/// </summary>
	public void UpdateAchieve(){
		if (arryItems != null) {
			for (int i = 0; i < arryItems.Count; i++) {
				AchievementItem achievementItem = (AchievementItem)arryItems [i];
				achievementItem.UpdateProgress (false);
			}
		}
	}
}
