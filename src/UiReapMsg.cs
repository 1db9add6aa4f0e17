/*
 * Shows a popup of harvested items parsed from a comma-separated string of id_star entries. popMsg
 * pauses room event checks, creates the popup once, places one row per entry and hooks clickClose
 * to the backdrop button and the escape handler; clickClose destroys the popup and then runs the
 * stored callback.
 */
using UnityEngine;

public class UiReapMsg : MonoBehaviour {
	
	public static UiReapMsg uiReapMsg;
	public GameObject prefab;
	public GameObject prefabReapList;
	private GameObject objReapMsg;
	private EnjoyParameters.OnCompleted backReap;
	
	void Start () {
		// Set in Start, so calls through uiReapMsg work only after Start has run.
		uiReapMsg = this;	
	}

	public void popMsg(string info,EnjoyParameters.OnCompleted callback = null){
		UiRoom.isPauseEventCheck = true;

		backReap = callback;
		if(objReapMsg == null){
			objReapMsg = NGUITools.AddChild(gameObject,prefab);
		}
		
		UIButton TextureBlack   	= EnjoyGameObject.GetComponent<UIButton>(objReapMsg.gameObject,"TextureBlack");
		EventDelegate.Add(TextureBlack.onClick ,clickClose);
		EnjoyEscape.addEscapeEvent(clickClose);
		GameObject TextureInfo = objReapMsg.transform.Find("TextureInfo").gameObject;
		UILabel LabelTitle = EnjoyGameObject.GetComponent<UILabel>(TextureInfo.gameObject,"Label_Title");
		LabelTitle.text = AllTag.MsgGotCookie;
		string[] infoList = info.Split(',');
		int startX = 0;
		// Shifts the first row left so the rows sit centred, with rows 115 apart; three entries
		// give x = -110, 5 and 120, and more than five entries keep startX at 0.
		switch(infoList.Length){
		case 1:
			startX = 0;
			break;
		case 2:
			startX = -60;
			break;
		case 3:
			startX = -110;
			break;
		case 4:
			startX = -180;
			break;
		case 5:
			startX = -230;
			break;
		}
		for(int i=0; i<infoList.Length; i++){
			string it =  infoList[i];
			string[] ii = it.Split('_');
			string itID = ii[0];
			// int.Parse throws when an entry has no underscore or a non-numeric star count.
			int star = int.Parse(ii[1]);
			GameObject objReapList = NGUITools.AddChild(TextureInfo,prefabReapList);
			objReapList.transform.localPosition = new Vector2(startX+i*115,-20);
			UITexture TextureDemo = EnjoyGameObject.GetComponent<UITexture>(objReapList,"TextureDemo");
			TextureDemo.mainTexture = EnjoyAsset.GetTexture("Cookie",itID);
			UiStar uiStar = objReapList.transform.Find("UiStar").GetComponent<UiStar>();
			uiStar.showStar(star,40,true);
		}
	}
	
	private void clickClose(){	
		EnjoyEscape.eventRemove();
		if(objReapMsg != null){
			NGUITools.Destroy(objReapMsg);
		}
		if(backReap != null){
			backReap();
		}
	}
}
