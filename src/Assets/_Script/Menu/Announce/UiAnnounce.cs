/*
 * Builds and runs the announcement list panel. openGui creates the main prefab, connects the close
 * button and Escape handler, places the header texture, then calls setInfo. setInfo adds one row
 * for each entry in BaseAnnounce.arryAnnounce, spacing the rows 220 units apart. Rows whose entry
 * has isMore get a click handler, which finds the row's index in arrayList and opens that entry
 * through the static UiAnnounceDetail instance. Closing destroys the panel and re-enables the
 * normal player UI that openGui turned off.
 */
using UnityEngine;
using System.Collections;

public class UiAnnounce : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake; UiAnnounceDetail.ClickAd uses it to close this list as well.
	/// </summary>
	public static UiAnnounce uiAnnounce;
	public GameObject prefabMain;
	public GameObject prefabList;

	private UIScrollView ScrollView;
	private GameObject Contents;
	private GameObject objMain;
	/// <summary>
	/// Holds the rows in the same order as BaseAnnounce.arryAnnounce, so clickList can turn a row's
	/// position into an entry index.
	/// </summary>
	private ArrayList arrayList;
	/// <summary>
	/// Vertical step between rows; it is also handed to the scroll detector.
	/// </summary>
	private int listHeight = 220;

	void Awake(){
		uiAnnounce = this;
	}

	public void openGui(){
		objMain = NGUITools.AddChild(gameObject, prefabMain);
		UIPanel pagePanel = EnjoyGameObject.GetComponent<UIPanel>(objMain , "pagePanel");
		EnjoySubject titlename = EnjoyGameObject.GetComponent<EnjoySubject>(pagePanel.gameObject , "EnjoySubject");
		titlename.OpenGui("公告");
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(objMain , "BtnClose");

		EventDelegate.Add(btnClose.onClick, ClickClose,true);
		EnjoyEscape.addEscapeEvent(ClickClose);
		
		UITexture TextureInfo = EnjoyGameObject.GetComponent<UITexture>(pagePanel.gameObject , "PageTop");
		TextureInfo.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2,0);

		ScrollView = EnjoyGameObject.GetComponent<UIScrollView>(pagePanel.gameObject , "Scroll View");
		Contents = EnjoyGameObject.getChildGameObject(ScrollView.gameObject , "Contents");
		setInfo();
		UiPlayerNormal.EnablePlayerNormal(false);
	}
	
	private void setInfo(){
		if(BaseAnnounce.arryAnnounce==null)return;
		// The clip region is centred 45 units down so it fits under the 90-unit header; for
		// example, a screen height of 1136 gives a clip 1046 units tall.
		float scrollHeight = ScreenScale.screenHeight - 90;
		UIPanel panel = ScrollView.GetComponent<UIPanel>();
		if(panel != null) {
			panel.baseClipRegion = new Vector4(0,-45,640,scrollHeight);
		}
		arrayList = new ArrayList();
		float posY = 0;
		// The first row sits at y -120 and each later row is placed 220 units lower.
		posY -= 120;
		for(int i=0 ; i<BaseAnnounce.arryAnnounce.Count ; i++){
			BaseAnnounce info = BaseAnnounce.arryAnnounce[i] as BaseAnnounce;
			GameObject itemList = NGUITools.AddChild(Contents, prefabList);
		
			UILabel LabelDate = EnjoyGameObject.GetComponent<UILabel>(itemList , "LabelDate");
			if(info.stTime!=null){
				LabelDate.text = info.stTime;
			}

			UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(itemList , "LabelInfo");
			LabelInfo.text = info.message;

			UITexture TextureMore = EnjoyGameObject.GetComponent<UITexture>(itemList , "TextureMore");

			// Every row is added, clickable or not, so list indexes stay aligned with
			// arryAnnounce.
			arrayList.Add(itemList);
			if(info.isMore){
				UIButton btn = itemList.GetComponent<UIButton>();
				EventDelegate.Add(btn.onClick, clickList);
			}else{
				NGUITools.Destroy(TextureMore.gameObject);
			}

			itemList.transform.localPosition = new Vector2(0,posY);
			posY -= listHeight;
		}
		// With a screen height of 1136, scrollHeight is 1046 and maxTop is (1046 - 90) * 0.5 =
		// 478.
		float maxTop = (scrollHeight - 90) * 0.5f;
		ScrollView.GetComponent<SpringPanel>().target.y = maxTop;

		if(ScrollView!=null){
			// With fewer than four entries, scrolling is switched off.
			if(BaseAnnounce.arryAnnounce.Count<4){
				ScrollView.enabled = false;
			}else{
				ScrollView.enabled = true;
			}
		}
		EnjoyScrollViewDetect detect = objMain.GetComponent<EnjoyScrollViewDetect>();
		if(arrayList.Count>0){
			detect.setView(arrayList , ScrollView , maxTop , listHeight);
		}else{
			detect.setView(arrayList , null , maxTop , listHeight);
		}
	}
	private void clickList(){
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi ,"SP_UI_Screen_pop" ,1);
		// This lookup depends on arrayList and arryAnnounce having the same order.
		int index = arrayList.IndexOf(UIButton.current.gameObject);
		BaseAnnounce info = BaseAnnounce.arryAnnounce[index] as BaseAnnounce;
		if(UiAnnounceDetail.uiAnnounceDetail!=null){
			UiAnnounceDetail.uiAnnounceDetail.openGui(info);
		}
	}
	private void ClickClose(){
		// Removes the Escape handler that openGui registered.
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Back_button" ,1);
		closeUi();
	}
	public void closeUi(){
		if(objMain!=null){
			NGUITools.Destroy(objMain);
		}
		UiPlayerNormal.EnablePlayerNormal(true);
	}
}
