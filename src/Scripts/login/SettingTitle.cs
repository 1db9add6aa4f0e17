/*
 * Shows a title-selection panel that slides up from below the screen and lists one
 * SettingTitleItem row per owned title. Start builds the rows, the end of the slide tween resets
 * the scroll view, and clicking the background closes the panel.
 */
using System.Security.Cryptography;

using UnityEngine;

public class SettingTitle : MonoBehaviour {
	public static SettingTitle uiSettingTitle;
	public GameObject prefabItem;
	
	UIScrollView scrollView;
	int titleNum;
	
	void Start () {
		
		UIButton background = EnjoyGameObject.GetComponent<UIButton>(gameObject, "Background");
		EventDelegate.Add(background.onClick, CloseGui);
		
		UISprite board =  EnjoyGameObject.GetComponent<UISprite>(gameObject, "FrameBk");
		board.transform.localPosition = new Vector3(0, -ScreenScale.screenHeight, 0);
		TweenPosition tp = TweenPosition.Begin(board.gameObject, 0.5f, new Vector3(0, 0, 0));
		tp.method = UITweener.Method.EaseIn;
		EventDelegate.Add(tp.onFinished, CompletedPop);

		scrollView = EnjoyGameObject.GetComponent<UIScrollView>(board.gameObject, "Scroll View");
		GameObject objScrollContent = EnjoyGameObject.getChildGameObject(scrollView.gameObject, "Contents");

		// Row 0 is the fixed "Newbe" entry at y 345. Each Storage entry of type "TITLE" follows 80
		// units lower, so titleNum 3 sits at y 105. Entries that are null or not Storage are
		// skipped.
		GameObject objItem = NGUITools.AddChild(objScrollContent, prefabItem);
		SettingTitleItem uiItem = objItem.GetComponent<SettingTitleItem>();
		uiItem.OpenGui(0, "Newbe");
		objItem.transform.localPosition = new Vector3(0, (345), 0);
		titleNum = 1;

		if(Storage.arryStorages != null) {
			for(int i = 0; i < Storage.arryStorages.Count; ++i) {
				Storage data = Storage.arryStorages[i] as Storage;
				if(data != null && data.itemType == "TITLE") {
					objItem = NGUITools.AddChild(objScrollContent, prefabItem);
					uiItem = objItem.GetComponent<SettingTitleItem>();
					uiItem.OpenGui(titleNum, data.itemId);
					objItem.transform.localPosition = new Vector3(0, (345 - 80 * titleNum), 0);
					titleNum ++;
				}
			}
		}
	}

	/// <summary>
	/// Scrolling is enabled only when there are ten or more rows, counting the fixed first row.
	/// </summary>
	void CompletedPop() {
		scrollView.ResetPosition();
		scrollView.enabled = (titleNum >= 10);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void CloseGui() {
		NGUITools.Destroy(gameObject);
		uiSettingTitle = null;	
	}
}
