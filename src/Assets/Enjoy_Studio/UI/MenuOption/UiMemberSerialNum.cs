/*
 * Shows a serial-number redemption popup and submits the typed code along with a reward list.
 * OpenGui stores the parameter array, builds the popup once and routes the close, clear and enter
 * buttons and the escape key to ClickButton. Enter checks the input, turns the parameters into a
 * JSON item array and calls Save2DB.ConfirmSerialNum. Its callback, CompletedSave, either closes
 * the popup and records the redemption or shows an error.
 */
using UnityEngine;

public class UiMemberSerialNum : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static UiMemberSerialNum uiSerialNum;
	
	public GameObject prefabSerialNum;
	private GameObject objMain;
	
	/// <summary>
	/// Index 1 names the serial event; it is used in the log, the request and the storage key. From
	/// index 2 on, each group of three entries is read as item type, item id and count.
	/// </summary>
	private string[] arryParams;
	
	private UILabel LabelSerialNum;
	
	void Start(){
		uiSerialNum = this;
	}
	void Update(){
	}
	/// <summary>
	/// While the popup is already open, a call only replaces arryParams and builds no second popup.
	/// </summary>
	public void OpenGui(string[] arryParams){
		Debug.Log("序號兌換:"+arryParams[1]);
		this.arryParams = arryParams;
		
		if(objMain==null){
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
			objMain = NGUITools.AddChild(gameObject, prefabSerialNum);
			GameObject objBack = EnjoyGameObject.getChildGameObject(objMain,"FrameBack");
			UILabel labelSubject = EnjoyGameObject.GetComponent<UILabel>(objBack,"LabelSubject");
			labelSubject.text = AllTag.SerialNumSubject;
			UILabel LabelSerialSubject = EnjoyGameObject.GetComponent<UILabel>(objBack,"LabelSerialSubject");
			LabelSerialSubject.text = AllTag.SerialNumInput;
			UILabel LabelTip = EnjoyGameObject.GetComponent<UILabel>(objBack,"LabelTip");
			LabelTip.text = AllTag.SerialNumTip;
			UIButton BtnClose = EnjoyGameObject.GetComponent<UIButton>(objBack,"BtnClose");
			UIButton BtnClear = EnjoyGameObject.GetComponent<UIButton>(objBack,"BtnClear");
			UIButton BtnEnter = EnjoyGameObject.GetComponent<UIButton>(objBack,"BtnEnter");
			EventDelegate.Add(BtnClose.onClick, ClickButton);
			EventDelegate.Add(BtnClear.onClick, ClickButton);
			EventDelegate.Add(BtnEnter.onClick, ClickButton);
			// The escape key is registered on each open; ClickButton calls eventRemove first on
			// every click.
			EnjoyEscape.addEscapeEvent(ClickButton);
			
			LabelSerialNum = EnjoyGameObject.GetComponent<UILabel>(objBack,"LabelSerialNum");
			ClearInput();
		}
	}
	
	private void ClearInput(){
		LabelSerialNum.text = string.Empty;
		LabelSerialNum.GetComponent<UIInput>().value = string.Empty;
	}
	
	private void ClickButton(){
		EnjoyEscape.eventRemove();
		string buttonName = string.Empty;
		// With no current button, as on the escape key, the click counts as a close.
		if(UIButton.current == null){
			buttonName = "BtnClose";
		}else{
			buttonName = UIButton.current.name;
		}
		switch(buttonName){
		case "BtnClose": //關閉喔~~~~
			if(objMain != null){
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
				NGUITools.Destroy(objMain);
				objMain = null;
			}
			break;
		case "BtnClear": //格式化
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
			ClearInput();
			break;
		case "BtnEnter": //確認咧~~~~
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
			
			string inputNum = LabelSerialNum.text;
			if(inputNum.Length>0 && EnjoyString.isEnglishAndDigi(inputNum)){
				
				JSONObject arryItem = new JSONObject(JSONObject.Type.ARRAY);
				// For example, a length of 8 gives two items, read from indices 2–4 and 5–7.
				for(int i=2;i<arryParams.Length;i=i+3){
					JSONObject objItem = new JSONObject(JSONObject.Type.OBJECT);
					objItem.AddField("itemType", arryParams[i]);
					objItem.AddField("itemId", arryParams[i+1]);
					objItem.AddField("addCount", arryParams[i+2]);
					arryItem.Add(objItem);
				}
				
				// The loading overlay stays up until CompletedSave calls UiLoading.Ending.
				UiLoading.Beginning("alpha");
				Save2DB.ConfirmSerialNum(inputNum, arryParams[1], arryItem, CompletedSave);
			}else{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.SerialNumErrorSubject, 
			                           AllTag.SerialNumErrorContent);
			}
			break;
		}
	}
	
	/// <summary>
	/// Any code other than 1 or 1001 only hides the loading overlay and leaves the popup open.
	/// </summary>
	public void CompletedSave(int resultCode,string result){
		UiLoading.Ending();
		
		switch(resultCode){
		case 1:
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.SerialNumRewardedSubject, 
			                           AllTag.SerialNumSuccessContent,
			                           AllTag.ButtonGoUiGift, AllTag.ButtonCancel, ConfirmGift);
			if(objMain != null){
				NGUITools.Destroy(objMain);
				objMain = null;
			}
			// Records the redemption under the key "SN_" followed by the serial event id from
			// arryParams[1].
			Storage.AddStorage("ART", "SN_"+arryParams[1]);
			if(UiQuickLaunch.uiQuickLaunch!=null){
				UiQuickLaunch.uiQuickLaunch.UpdateGiftNum();
			}
			break;
		case 1001:
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.SerialNumErrorSubject, 
			                           AllTag.SerialNumErrorContent);
			break;
		}
		
	}
	
	/// <summary>
	/// Only a selection of 1 opens the gift UI, and only if one exists.
	/// </summary>
	private void ConfirmGift(int sel){
		if(sel == 1){
			if(UiGift.uiGift!=null){
				UiGift.uiGift.openGui();
			}
		}
	}
}
