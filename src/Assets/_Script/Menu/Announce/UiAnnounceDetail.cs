/*
 * Shows the detail of one announcement. openGui ignores calls while a detail is already showing
 * and starts the loading overlay. If the entry's demoPath names an ad banner that exists, openGui
 * queues the banner picture and waits for the asset bundle to load; otherwise it calls
 * CompletedAssetBundle directly. CompletedAssetBundle ends the overlay, fills the subject and body
 * text, sizes the text collider, places the banner if there is one, and resets the scroll view.
 * Closing clears isShow so the detail can be opened again.
 */
using UnityEngine;

public class UiAnnounceDetail : MonoBehaviour {

	public static UiAnnounceDetail uiAnnounceDetail;
	public GameObject prefabMain;
	public GameObject prefabAD;
	private GameObject objMain;
	/// <summary>
	/// Set to true by openGui and back to false only by ClickClose; calls to openGui in between do
	/// nothing.
	/// </summary>
	private bool isShow;
	private BaseAnnounce info;
	private BaseAdBanner adInfo;

	void Start () {
		uiAnnounceDetail = this;
	}
	
	public void openGui(BaseAnnounce info){
		if(!isShow){
			isShow = true;
			UiLoading.Beginning("alpha");
			this.info = info;
			EnjoyAsset.fileNum = 0;
			adInfo = null;
			if(info.demoPath!=null && info.demoPath!=string.Empty){
				adInfo = BaseAdBanner.GetAdBanner(info.demoPath);
				if(adInfo!=null){
					EnjoyAsset.AddAsset(adInfo.picture , "AD" , false);
					UiLoading.loading.LoadAssetBundle(true,CompletedAssetBundle);
				}else{
					Debug.LogWarning("沒有廣告資料");
					CompletedAssetBundle();
				}
			}else{
				CompletedAssetBundle();
			}
		}
	}
	
	private void CompletedAssetBundle(){
		// Ends the overlay that openGui began, on every path including the ones without an ad.
		UiLoading.Ending();
		objMain = NGUITools.AddChild(gameObject, prefabMain);
		//加入標題
		UILabel LabelSubject = EnjoyGameObject.GetComponent<UILabel>(objMain, "LabelSubject");
		LabelSubject.text = info.subject;
		
		UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(objMain , "btnClose");
		EventDelegate.Add(btnClose.onClick, ClickClose);
		EnjoyEscape.addEscapeEvent(ClickClose);
		
		UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(objMain , "LabelInfo");
		LabelInfo.text = info.detailInfo;
		
		BoxCollider LabelInfo_Box = EnjoyGameObject.GetComponent<BoxCollider>(objMain , "LabelInfo");
		// The collider is centred half of (height + 20) below the top; for example, a text height
		// of 300 gives a centre y of -160, with x fixed at 255.
		LabelInfo_Box.center = new Vector3(255,-(LabelInfo.height + 20) * 0.5f,0);
		LabelInfo_Box.size = new Vector3(LabelInfo.width , LabelInfo.height , 1);
		
		if(adInfo!=null){
			GameObject adBanner = NGUITools.AddChild(EnjoyGameObject.getChildGameObject(objMain , "objMain/Scroll View/Contents")
			                                         , prefabAD);
			// Places the banner 20 units below the bottom of the text; for example, a label at y
			// -50 with height 300 puts the banner at -370.
			adBanner.transform.localPosition = new Vector2(0,LabelInfo.transform.localPosition.y - LabelInfo.height - 20);
			AdBanner adBannerScript = adBanner.GetComponent<AdBanner>();
			adBannerScript.OpenGui(adInfo , 540);
			UIButton adBtn = adBanner.GetComponent<UIButton>();
			EventDelegate.Add(adBtn.onClick, ClickAd);
		}
		//重置scroll pannel
		UIScrollView scrollView = EnjoyGameObject.GetComponent<UIScrollView>(objMain , "Scroll View");
		scrollView.ResetPosition();
	}
	private void ClickAd(){
		if(adInfo != null){
			// When the banner's active value is "none", the click does nothing: it plays no sound
			// and closes nothing.
			if(adInfo.active=="none") return;
		}

		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button" , 1);
		// Closes this detail first and then the announcement list behind it.
		ClickClose();
		if(UiAnnounce.uiAnnounce!=null){
			UiAnnounce.uiAnnounce.closeUi();
		}
	}
	
	private void ClickClose(){
		EnjoyEscape.eventRemove();
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Back_button" ,1);
		if(objMain!=null){
			NGUITools.Destroy(objMain);
		}
		isShow = false;
	}
}
