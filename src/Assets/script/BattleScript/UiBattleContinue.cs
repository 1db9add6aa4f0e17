/*
 * Shows a timed continue prompt. PopAsk builds a fresh prompt, fills both buttons, slides the
 * panel in and starts a countdown from 7. A click reports 1 for BtnOk or 0 for BtnNo and removes
 * the prompt at once. Reaching 0 slides the panel out and reports 0. battleRewardInfo is a plain
 * holder for a reward's type, id and count.
 */
using UnityEngine;

public class UiBattleContinue : MonoBehaviour {

    public GameObject prefab;
    /// <summary>
    /// Set in Start, so calls through this reference need Start to have run.
    /// </summary>
    public static UiBattleContinue uiBattleContinue;
    private GameObject objContinueAsk;
    private EnjoyParameters.OnCompletedWithIntager backMsg;
    /// <summary>
    /// Seconds left, shown in LabelWaitTime.
    /// </summary>
    private int countTime = 0;
    // Use this for initialization
    void Start () {
        uiBattleContinue = this;
    }
    //========================================================
    //
    // Start
    //
    // btn1..跟著可能有資訊.   1_100   透過 _切割.    0:是類型. 1:是數量
    // btn2..也是.
    public void PopAsk(string btn1, string btn2, EnjoyParameters.OnCompletedWithIntager callback) {
        backMsg = callback;
        countTime = 7;
        // Any prompt already open is destroyed first, so only one exists at a time.
        if (objContinueAsk != null) {
            NGUITools.Destroy(objContinueAsk);
            objContinueAsk = null;
        }
        objContinueAsk = NGUITools.AddChild(this.gameObject, prefab);

        // btn1 fills BtnOk and btn2 fills BtnNo.
        CreateButton(objContinueAsk.transform.Find("TextureInfo/BtnOk").gameObject, btn1);
        CreateButton(objContinueAsk.transform.Find("TextureInfo/BtnNo").gameObject, btn2);

        //
        //訊息
        //

        BaseStoreItem bs = BaseStoreItem.getItemByTypeTypeId("ART", "BattleContinue", 1);
        // The message text is the description of the BattleContinue store item.
        UILabel labelMsg = EnjoyGameObject.GetComponent<UILabel>(objContinueAsk, "LabelMsg");
        labelMsg.text = bs.descript;
        //
        // 動畫
        //
        GameObject goTextureInfo = objContinueAsk.transform.Find("TextureInfo").gameObject;
        // The panel slides up from 300 below the bottom edge to 110 above it. With screenHeight
        // 1280 it moves from y -940 to y -530.
        TweenPosition tp = TweenPosition.Begin(goTextureInfo, 0.3f, new Vector2(0f, -ScreenScale.screenHeight / 2 + 110));
        tp.from = new Vector2(0f, -ScreenScale.screenHeight / 2 - 300);
        // Click handlers are attached only once the slide-in ends, so the buttons do nothing while
        // the panel moves.
        EventDelegate.Add(tp.onFinished, startEvent);

        // The first tick runs at once, so the label shows 6 straight away and the prompt times out
        // about 6 seconds later.
        InvokeRepeating("checkCountTime", 0f, 1f);
    }

    private void CreateButton(GameObject btn, string content) {
        UILabel label = EnjoyGameObject.GetComponent<UILabel>(btn, "Label_Info");
        UITexture texture = EnjoyGameObject.GetComponent<UITexture>(btn, "Icon");
        // A value with an underscore, such as "Gem_100", shows the Gem icon with 100 as its cost
        // and hides the text label. A plain value such as "Retry" hides the icon and shows the
        // text instead. An unknown type before the underscore keeps the icon's current texture.
        string[] cost = content.Split('_');
        if (cost.Length > 1) {
            string tk = cost[0];
            string price = cost[1];
            label.gameObject.SetActive(false);
            switch (tk) {
                case "Praise":
                    if (texture != null) {
                        texture.mainTexture = Resources.Load("Ui/Icon/UI_Score") as Texture2D;
                    }
                    break;
                case "Gem":
                    if (texture != null) {
                        texture.mainTexture = Resources.Load("Ui/Icon/UI_Gem") as Texture2D;
                    }
                    break;
                case "Coin":
                    if (texture != null) {
                        texture.mainTexture = Resources.Load("Ui/Icon/UI_Coin") as Texture2D;
                    }
                    break;
            }
            UILabel icoPrice = EnjoyGameObject.GetComponent<UILabel>(texture.gameObject, "LabelCost");
            icoPrice.text = price;
            // The icon sits left of the price by half the price label's width plus 10. A label 40
            // wide puts it at x -30.
            texture.transform.localPosition = new Vector3(-icoPrice.width / 2 - 10, 3, 0);

        } else {
            if (texture != null) {
                texture.gameObject.SetActive(false);
            }
            if (label != null) {
                label.text = content;
            }
        }
    }

    private void startEvent(){
        UIButton btnok = EnjoyGameObject.GetComponent<UIButton>(objContinueAsk, "BtnOk");
        EventDelegate.Add(btnok.onClick, clickEvent);

        UIButton btnno = EnjoyGameObject.GetComponent<UIButton>(objContinueAsk, "BtnNo");
        EventDelegate.Add(btnno.onClick, clickEvent);
    }

    private void checkCountTime() {
        countTime--;
        UILabel lblWaitTime = EnjoyGameObject.GetComponent<UILabel>(objContinueAsk, "LabelWaitTime");
        lblWaitTime.text = countTime.ToString();

        // On timeout the countdown stops and the panel slides out, then 0 is reported, the same as
        // choosing BtnNo.
        if (countTime == 0) {
            CancelInvoke("checkCountTime");
            closeGui();
            if (backMsg != null) {
                backMsg.Invoke(0);
            }
            return;
        }
    }
    
    //========================================================
    //
    // 點下  ok   or no
    //
    private void clickEvent(){
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
        int selected = 0;
        // The choice comes from the clicked button's name; any name other than BtnOk gives 0.
        switch (UIButton.current.name) {
            case "BtnOk":
                selected = 1;
                break;
            case "BtnNo":
                selected = 0;
                break;
        }
        if (backMsg != null) {
            backMsg.Invoke(selected);
        }
        // removeObj also cancels the countdown, so the timeout cannot report a second result after
        // a click.
        removeObj();
    }

    //========================================================
    //
    // 關閉
    //
    private void closeGui() {
        UIButton btnok = EnjoyGameObject.GetComponent<UIButton>(objContinueAsk, "BtnOk");
        UIButton btnno = EnjoyGameObject.GetComponent<UIButton>(objContinueAsk, "BtnNo");
        // The buttons are disabled so nothing can be clicked while the panel slides out; removal
        // waits for the slide to finish.
        btnok.enabled = false;
        btnno.enabled = false;

        GameObject goTextureInfo = objContinueAsk.transform.Find("TextureInfo").gameObject;
        TweenPosition tp = TweenPosition.Begin(goTextureInfo, 0.3f, new Vector2(0f, -ScreenScale.screenHeight / 2 - 300));
        EventDelegate.Add(tp.onFinished, removeObj);
    }

    private void removeObj()
    {
        CancelInvoke("checkCountTime");
        if (objContinueAsk != null)
        {
            NGUITools.Destroy(objContinueAsk);
        }
        objContinueAsk = null;
    }
}

public class battleRewardInfo {
    public string rewardType;
    public string rewardId;
    public int rewardCnt;
}
