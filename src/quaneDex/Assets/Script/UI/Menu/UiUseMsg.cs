/*
 * Shows a popup that lets the player pick one stored item and confirm its use. PopUseAsk builds or
 * reuses the popup, lays out one selectable cell per Storage entry and resets the selection to the
 * first cell; clickList and setItemList move the highlight. Confirming builds a reward batch that
 * spends the chosen item and applies its effect, then saves it. The popup closes and the callback
 * receives 1 only after a successful save; cancelling closes it and calls back with 2 at once.
 */
using UnityEngine;
using System.Collections;

public class UiUseMsg : MonoBehaviour {

    public static UiUseMsg uiUseMsg;

    public GameObject prefab;
    public GameObject prefabList;

    GameObject objUseMsg;
    GameObject objMsgInfo;

    ArrayList arrayItemList;

    ArrayList arrayInfo;
    int clickIndex;
    /// <summary>
    /// Role that receives the mood change when a MOOD item is used.
    /// </summary>
    string moodRoleId;

    public delegate void OnCompleted(int i);
    public OnCompleted backUseAsk;

    void Start () {
        uiUseMsg = this;
	}

    public void PopUseAsk(string subject, ArrayList arrayInfo, string btn1, string btn2, OnCompleted callback, string roleId = "") {
        arrayItemList = new ArrayList();
        clickIndex = 0;
        this.arrayInfo = arrayInfo;
        moodRoleId = roleId;
        backUseAsk = callback;
        // The popup object is created only when absent; removeUi clears it so the next call builds
        // a fresh one.
        if (objUseMsg == null)
        {
            objUseMsg = NGUITools.AddChild(gameObject, prefab);
        }

        objMsgInfo = objUseMsg.transform.Find("Texture_Info").gameObject;

        UISprite Texture_Info = EnjoyGameObject.GetComponent<UISprite>(objMsgInfo, "Texture_Info");
        Texture_Info.alpha = 0;
        // Fades the info panel in from transparent over 0.3 seconds.
        TweenAlpha ta = TweenAlpha.Begin(Texture_Info.gameObject, 0.3f, 1f);
        ta.from = 0;

        UILabel Label_Title = EnjoyGameObject.GetComponent<UILabel>(objUseMsg, "Label_Title");
        Label_Title.text = subject;

        //確定
        UIButton btnShort1 = EnjoyGameObject.GetComponent<UIButton>(objUseMsg, "BtnShort1");
        UILabel Label_Info1 = EnjoyGameObject.GetComponent<UILabel>(btnShort1.gameObject, "Label_Info");
        Label_Info1.text = btn1;
        EventDelegate.Add(btnShort1.onClick, ClickBtn);

        //取消
        UIButton btnShort2 = EnjoyGameObject.GetComponent<UIButton>(objUseMsg, "BtnShort2");
        UILabel Label_Info2 = EnjoyGameObject.GetComponent<UILabel>(btnShort2.gameObject, "Label_Info");
        Label_Info2.text = btn2;
        EventDelegate.Add(btnShort2.onClick, ClickBtn);

        int xxx = 0;
        // Centers rows of up to four cells spaced 140 apart; e.g. 3 entries start at -140, giving
        // x = -140, 0 and 140. Any other count starts at 0.
        switch (arrayInfo.Count)
        {
            case 1:
                xxx = 0;
                break;
            case 2:
                xxx = -70;
                break;
            case 3:
                xxx = -140;
                break;
            case 4:
                xxx = -210;
                break;
        }
       
        for (int i=0;i< arrayInfo.Count; i++) { 
            Storage data = (Storage)arrayInfo[i];

            GameObject objList = NGUITools.AddChild(objMsgInfo, prefabList);
            objList.transform.localPosition = new Vector2(xxx + i * 140, 15);

            //資料
            createItemList(objList, data);
        }

        //選中樣式
        setItemList();

       
    }

    //建立單格
    void createItemList(GameObject objList, Storage itInfo) {
        // Each cell's button is the child that shares the cell's name, and its position in
        // arrayItemList is the index clickList reads later.
        UIButton btn = EnjoyGameObject.GetComponent<UIButton>(objList, objList.name);      
        arrayItemList.Add(btn);
        EventDelegate.Add(btn.onClick, clickList);

        //圖片
        BaseArticle bArt = BaseArticle.GetBaseArticleById(itInfo.itemId);
        UITexture TextureDemo = EnjoyGameObject.GetComponent<UITexture>(btn.gameObject, "TextureDemo");
        TextureDemo.mainTexture = EnjoyAsset.GetDemoPictureByPath(bArt.picture);

        //名稱
        UILabel LabelInfo = EnjoyGameObject.GetComponent<UILabel>(btn.gameObject, "LabelInfo");
        // Ids starting with MOOD show that prefix replaced by the localized mood text.
        if (itInfo.itemId.IndexOf("MOOD") == 0) {
            LabelInfo.text = itInfo.itemId.Replace("MOOD", AllTag.MessageMoodAdd);
        }
        else {
            LabelInfo.text = itInfo.itemId;
        }
        


        //選中框
        UITexture Selected = EnjoyGameObject.GetComponent<UITexture>(btn.gameObject, "Selected");
        Selected.enabled = false;
    }

    //點到那個
    void clickList() {
        // The clicked button's index in the list becomes the selection.
        clickIndex = arrayItemList.IndexOf(UIButton.current);
        setItemList();
    }

    //更新顯示效果
    void setItemList() {
        UIButton tmpBtn = null;
        UITexture Selected = null;
        // Clears every highlight, then enables only the selected one; at least one cell must
        // exist, because the lookup by clickIndex follows.
        for (int i=0;i< arrayItemList.Count; i++) {
            tmpBtn = (UIButton)arrayItemList[i];
            Selected = EnjoyGameObject.GetComponent<UITexture>(tmpBtn.gameObject, "Selected");
            Selected.enabled = false;
        }

        tmpBtn = (UIButton)arrayItemList[clickIndex];
        Selected = EnjoyGameObject.GetComponent<UITexture>(tmpBtn.gameObject, "Selected");
        Selected.enabled = true;

    }

    //確定取消
    void ClickBtn() {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");

        int result = 0;
        switch (UIButton.current.name) {
            case "BtnShort1":
                result = 1;
                Storage sData = (Storage)arrayInfo[clickIndex];
                
                RewardObject rewardObject = new RewardObject();

                //數量加道具
                rewardObject.PushRewardItem(sData.itemType, sData.itemId, -1, null, "add", false);
                //數量變化
                BaseArticle bArt = BaseArticle.GetBaseArticleById(sData.itemId);
                // For ART items, the number after the id prefix is the effect amount; e.g. AP20
                // adds 20 AP and Love5 adds 5 Love, while MOOD entries go to moodRoleId.
                if (bArt.type == "ART") {
                    //是加體力
                    if (bArt.id.IndexOf("AP") == 0) {
                        int holdValue = int.Parse(bArt.id.Substring(2));
                        if (holdValue > 0) {
                            rewardObject.PushRewardItem("數值", "AP", holdValue, null, "add", false);
                        }
                        
                    }
                    else if (bArt.id.IndexOf("Love") == 0) {
                        int holdValue = int.Parse(bArt.id.Substring(4));
                        if (holdValue > 0){
                            rewardObject.PushRewardItem("ITEM", "Love", holdValue, null, "add", false);
                        }
                        
                    }
                    else if (bArt.id.IndexOf("MOOD") == 0) {
                        int holdValue = int.Parse(bArt.id.Substring(4));
                        rewardObject.PushRewardItem("MOOD", moodRoleId, holdValue, null, "add", false);
                    }
                }
                // The popup stays open until CompletedSave sees success.
                Save2DB.SaveRewardObject("UseMsg", false, rewardObject.arryItems, CompletedSave);
                
                break;
            case "BtnShort2":
                result = 2;
                removeUi();
                if (backUseAsk != null) {
                    backUseAsk(result);
                }
                break;
        }

        
    }

    void CompletedSave(int resultCode, string resultScript) {
        if (resultCode == 1)
        {
		 	// On a failed save the popup stays open and no callback runs.
		 	removeUi();
            if (backUseAsk != null) {
                backUseAsk(1);
            }
        }
    }

    void removeUi() {
        NGUITools.Destroy(objUseMsg);
        objUseMsg = null;
    }
}
