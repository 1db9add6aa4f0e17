/*
 * Drives a cookie-submission screen where the player answers a fixed run of questions by picking
 * up to five stored cookies per round, for a score. OpenGui builds the screen and SetPage lays out
 * one button object per stored cookie unit, 15 to a page. SelecteCookie keeps running totals as
 * cookies are toggled, and updateBtnState decides whether the main button moves to the next
 * question or submits. Each round flows ClickNext → summaryCookie → checkSubmitInfo →
 * caculateScore → showScoreEffect → funBackAfterEffect, which removes the used cookies and
 * advances. The final submit saves consumed cookies and the score through Save2DB, then SaveBack
 * reports the score to funBack and closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("Enjoy Cookie/ui/Ui Storage")]
public class UiStorageSubmit : MonoBehaviour
{
	/// <summary>
	/// Static handle to the live component, set in Start so that other objects can reach this
	/// screen.
	/// </summary>
	public static UiStorageSubmit uiStorageSubmit;
	public GameObject prefebStorage;
	public GameObject prefebCookie;
	public GameObject prefabCombo;
	public GameObject prefabScoreEffect;

    private GameObject storage;
    private UITexture StorageBack;
    private RewardObject objSubmit;
    private ArrayList arryCookies;
    private ArrayList arrySummary;
    private UIButton BtnLeft;
    private UIButton BtnRight;
    private UIPanel PanelCookie;
    private UIButton BtnNext;
    private UISprite CookieEmpty;

    /// <summary>
    /// Number of cookies selected in the current round; checkIsFull caps it at 5, and exactly 5
    /// earns a combo.
    /// </summary>
    private int submitCount = 0;
    private int bonusCount = 0;
    private int scoreNow = 0;
    /// <summary>
    /// Running total kept at three times its real value; it is only read through getScoreCount and
    /// only written through AddScoreCount, which divide and multiply by 3.
    /// </summary>
    private int scoreCount = 0;
    /// <summary>
    /// Score multiplier; it starts at 1 and is raised by one for each round in which exactly 5
    /// cookies are submitted.
    /// </summary>
    private int comboCount = 1;

    private int questionIndex = 1;
    /// <summary>
    /// Number of questions in a run; reaching it forces the button into submit mode.
    /// </summary>
    private static int questionNum = 4;
    private BaseBillboardRequire nowQuestion;

    private UILabel LabelEventContent;
    private UILabel LabelScore;
    private UILabel LabelTip;
    private UILabel LabelBaseScoreCount;
    private UILabel LabelSubmitBonus;
    private UILabel LabelComboCnt;

    /// <summary>
    /// Either "next" or "submit", as set by updateBtnState; ClickNext and funBackAfterEffect branch
    /// on it.
    /// </summary>
    private string clickType;
    /// <summary>
    /// Index of the page now shown; the cookie panel sits at x = -640 * cookiePage.
    /// </summary>
    private int cookiePage = 0;
    /// <summary>
    /// Index of the last page holding a cookie, set while the cookies are laid out.
    /// </summary>
    private int pageNum = 0;
    /// <summary>
    /// Uniform UI scale: 1 on screens wider than 640, otherwise width / 640 (480 gives 0.75).
    /// </summary>
    private float scaleFrame = 0;

    private TweenScale twCombo;

    /// <summary>
    /// Caller's callback, given the final score after a saved submit or 0 when the player quits.
    /// </summary>
    private EnjoyParameters.OnCompletedWithIntager funBack;
    private GameObject objCombo;

    private TweenPosition tweenCookie;

    void Start()
    {
        uiStorageSubmit = this;
    }

    /// <summary>
    /// Each mouse press while the screen is open raycasts the UI and switches the drag detector on
    /// only when the hit collider is tagged "MouseDetect", so drags that start on other widgets do
    /// not turn the page.
    /// </summary>
    void Update()
    {
        if (StorageBack != null && Input.GetMouseButtonDown(0))
        {
            RaycastHit hitInfo;

            if (UICamera.Raycast(Input.mousePosition, out hitInfo ) && hitInfo.collider.gameObject != null && storage != null) 
            {
                UiMouseDetect mouseDetect = storage.GetComponent<UiMouseDetect>();

                if (hitInfo.collider.gameObject.tag != "MouseDetect")
                {
                    mouseDetect.isDetect = false;
                }
                else
                {
                    mouseDetect.isDetect = true;
                }
            }
        }
    }

    #region 公開用的開啟方法
    /// <summary>
    /// Must run before anything else here, since it creates the storage prefab and caches every
    /// label, button and panel the other methods use. Close is bound both to the close button and
    /// to the escape handler.
    /// </summary>
    public void OpenGui(EnjoyParameters.OnCompletedWithIntager funBack)
    {
        this.funBack = funBack;

        if (ScreenScale.screenWidth > 640)
        {
            scaleFrame = 1;
        }
        else
        {
            scaleFrame = (float)ScreenScale.screenWidth / 640;
        }

        // Sorting
        if (Storage.arryStorages != null)
        {
            StorageSort bySubmit = new StorageSort();
            Storage.arryStorages.Sort(0, Storage.arryStorages.Count, bySubmit);
        }

        storage = NGUITools.AddChild(this.gameObject, this.prefebStorage);
        storage.transform.localScale = new Vector3(scaleFrame, scaleFrame, scaleFrame);

        StorageBack = EnjoyGameObject.GetComponent<UITexture>(storage, "StorageBackground");

        EnjoySubject subject = EnjoyGameObject.GetComponent<EnjoySubject>(storage, "EnjoySubject");
        subject.OpenGui(BaseBillboardReward.billboardName);

        UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(storage, "BtnClose");
        EventDelegate.Add(btnClose.onClick, clickClose);
        EnjoyEscape.addEscapeEvent(clickClose);

        this.BtnLeft = EnjoyGameObject.GetComponent<UIButton>(this.StorageBack.gameObject, "BtnLeft");
        EventDelegate.Add(this.BtnLeft.onClick, ClickCookieDir);

        this.BtnRight = EnjoyGameObject.GetComponent<UIButton>(this.StorageBack.gameObject, "BtnRight");
        EventDelegate.Add(this.BtnRight.onClick, ClickCookieDir);

        this.PanelCookie = EnjoyGameObject.GetComponent<UIPanel>(this.StorageBack.gameObject, "PanelCookie");

        this.LabelTip = EnjoyGameObject.GetComponent<UILabel>(this.StorageBack.gameObject, "LabelTip");
        this.LabelTip.text = string.Empty;

        UiTitlePlayerInfo titlePlayerInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(this.StorageBack.gameObject, "UiTitlePlayerInfo");
        titlePlayerInfo.OpenGui("UiStorage");

        this.LabelEventContent = EnjoyGameObject.GetComponent<UILabel>(this.StorageBack.gameObject, "LabelEventContent");
        this.LabelEventContent.text = AllTag.StorageSubmitContent;

        UILabel labelScoreSubject = EnjoyGameObject.GetComponent<UILabel>(this.StorageBack.gameObject, "LabelScoreSubject");
        labelScoreSubject.text = AllTag.StorageSubmitNowscore;

        this.LabelScore = EnjoyGameObject.GetComponent<UILabel>(this.StorageBack.gameObject, "LabelScore");
        this.LabelScore.text = this.getScoreCount().ToString();

        this.LabelComboCnt = EnjoyGameObject.GetComponent<UILabel>(this.StorageBack.gameObject, "LabelComboCnt");

        this.LabelBaseScoreCount = EnjoyGameObject.GetComponent<UILabel>(this.StorageBack.gameObject, "LabelBaseScoreCount");
        this.LabelSubmitBonus = EnjoyGameObject.GetComponent<UILabel>(this.StorageBack.gameObject, "LabelSubmitBonus");

        UILabel labelBaseScoreSubject = EnjoyGameObject.GetComponent<UILabel>(this.LabelBaseScoreCount.gameObject, "LabelBaseScoreSubject");
        UILabel labelSubmitBonusSubject = EnjoyGameObject.GetComponent<UILabel>(this.LabelSubmitBonus.gameObject, "LabelSubmitBonusSubject");

        labelBaseScoreSubject.text = AllTag.StorageSubmitBasescore;
        labelSubmitBonusSubject.text = AllTag.StorageSubmitBonus;

        this.BtnNext = EnjoyGameObject.GetComponent<UIButton>(this.StorageBack.gameObject, "BtnNext");
        this.CookieEmpty = EnjoyGameObject.GetComponent<UISprite>(this.PanelCookie.gameObject, "CookieEmpty");

        // The background starts one screen-width to the left; the tween below slides it to the
        // centre after a 0.3 s delay.
        this.StorageBack.transform.localPosition = new Vector3( -ScreenScale.screenWidth, 0, 0);

        // Create cookie
        this.SetPage();

        // Decoration

        if (this.StorageBack != null)
        {
            TweenPosition tween = TweenPosition.Begin(this.StorageBack.gameObject, 0.3f, new Vector3(0, 0, 0));
            tween.method = UITweener.Method.EaseIn;
            tween.delay = 0.3f;
            EventDelegate.Add(tween.onFinished, CompletedOpenGui);
        }
    }

    /// <summary>
    /// Runs when the slide-in tween ends. Mouse paging is switched on only then, and the room's
    /// objects are hidden behind the screen.
    /// </summary>
    void CompletedOpenGui() {

        if (storage != null)
        {
            UiMouseDetect mouse = storage.GetComponent<UiMouseDetect>();
            mouse.openGui(mouseFunLeft, mouseFunRight, null, null);
        }

        UiRoom.ActiveRoomObject(false);
    }

    /// <summary>
    /// The left-drag callback advances a page, the same as the right arrow; mouseFunRight goes back
    /// a page.
    /// </summary>
    void mouseFunLeft()
    {
        this.updateInfo("BtnRight");
    }

    void mouseFunRight()
    {
        this.updateInfo("BtnLeft");
    }
    #endregion

    #region 執行繪製動作
    /// <summary>
    /// Resets a run to question 1 with a multiplier of 1 and no score, and rebuilds the cookie grid
    /// from storage. updateBtnState has to come last because it reads the new cookie list and
    /// questionIndex.
    /// </summary>
    private void SetPage()
    {
        this.release();
        this.arrySummary = new ArrayList();
        this.objSubmit = new RewardObject();
        this.submitCount = 0;
        this.bonusCount = 0;
        this.scoreCount = 0;
        this.scoreNow = 0;
        this.cookiePage = 0;
        this.comboCount = 1;
        this.questionIndex = 1;

        this.PanelCookie.transform.localPosition = new Vector3(0, PanelCookie.transform.localPosition.y, 0);
        this.LabelBaseScoreCount.text = scoreNow.ToString();
        this.LabelSubmitBonus.text = bonusCount.ToString();
        this.LabelComboCnt.text = "COMBO\n x" + comboCount.ToString();

        this.LabelScore.text = this.getScoreCount().ToString();

        this.CreateCookies();
        this.updateQuestion();
        this.updateBtnState();
    }

    /// <summary>
    /// Shows the title as "name index/4" and loads the question that SelecteCookie checks for
    /// bonuses.
    /// </summary>
    private void updateQuestion()
    {
        EnjoySubject subject = EnjoyGameObject.GetComponent<EnjoySubject>(storage, "EnjoySubject");
        subject.OpenGui(BaseBillboardReward.billboardName + " " + questionIndex + "/" + questionNum);

        nowQuestion = BaseBillboardRequire.getQuestionByIndex(questionIndex);
        this.LabelEventContent.text = nowQuestion.descript;
    }

    /// <summary>
    /// Builds one StorageSubmit object per unit of each stored cookie. The itemId is split on '_'
    /// into cookie id and star, and entries with no matching recipe are skipped. The name id_star_k
    /// keeps copies of the same item distinct.
    /// </summary>
    private void CreateCookies()
    {
        this.arryCookies = new ArrayList();

        int cookieIndex = 0;
        int tmpIndex = 0;

        ArrayList arryStorage = Storage.GetStrgByType("COOKIE");

        for (int i = 0; i < arryStorage.Count; i++ )
        {
            Storage storage = (Storage)arryStorage[i];
            string[] arryItemId = storage.itemId.Split('_');
            string cookieId = arryItemId[0];
            int star = int.Parse(arryItemId[1]);

            BaseRecipeSubmit recipeSubmit = BaseRecipeSubmit.getRecipeByID(cookieId);

            if (recipeSubmit != null)
            {
                for (int k = 0; k < storage.itemCount; k++)
                {
                    // Grid of 5 columns by 3 rows per page, with pages 640 apart. Cookie 17 goes
                    // to page 1, slot 2: x = -240 + 240 + 640 = 640, y = 110. Cookie 7 goes to
                    // page 0, slot 7 (column 2, row 1): x = 0, y = -45.
                    pageNum = cookieIndex / 15;
                    tmpIndex = cookieIndex - pageNum * 15;
                    int x = -240 + 120 * (tmpIndex % 5) + 640 * pageNum;
                    int y = 110 - 155 * (tmpIndex / 5);

                    // Create cookies
                    GameObject objCookie = NGUITools.AddChild(this.PanelCookie.gameObject, this.prefebCookie);
                    objCookie.name = cookieId + "_" + star + "_" + k;
                    objCookie.transform.localPosition = new Vector3(x, y, 0);

                    StorageSubmit submit = objCookie.GetComponent<StorageSubmit>();
                    submit.OpenGui(recipeSubmit, cookieId, star);

                    this.arryCookies.Add(submit);
                    cookieIndex++;
                }
            }
        }

        // CookieEmpty fills the slot after the last cookie only when that cookie sits in the first
        // row of its page. With 3 cookies the last slot is 2, so the marker goes to slot 3 at x =
        // 120. With no cookies it takes slot 0.
        if (cookieIndex == 0)
        {
            int x = -240;
            int y = 110;

            this.CookieEmpty.gameObject.SetActive(true);
            this.CookieEmpty.transform.localPosition = new Vector3(x, y, 0);
        }
        else
        {
            if (tmpIndex < 4)
            {
                tmpIndex = tmpIndex + 1;
                int x = -240 + 120 * (tmpIndex % 5) + 640 * pageNum;
                int y = 110 - 155 * (tmpIndex / 5);

                this.CookieEmpty.gameObject.SetActive(true);
                this.CookieEmpty.transform.localPosition = new Vector3(x, y, 0);
            }
            else
            {
                this.CookieEmpty.gameObject.SetActive(false);
            }
        }

        this.ChangeCookiePage(0);

    }

    /// <summary>
    /// The "next" path unbinds itself from the button first; updateBtnState binds it again after
    /// the round ends. The "submit" path asks for confirmation, and ConfirmSubmit then runs the
    /// same scoring.
    /// </summary>
    private void ClickNext()
    {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
        switch (this.clickType)
        {
            case "next":
                EventDelegate.Remove(this.BtnNext.onClick, ClickNext);
                this.summaryCookie();
                this.checkSubmitInfo();
                break;
            case "submit":

                UiPopMsg.uiPopMsg.transform.localScale = new Vector3(scaleFrame, scaleFrame, scaleFrame);
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.StorageSubmitSubject, AllTag.StorageSubmitMsgSubmit, AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmSubmit,false,false,null);
                break;
        }
    }

    /// <summary>
    /// The multiplier is raised before scoring, so a full round of 5 is already multiplied by the
    /// new value. With combo 1, five cookies score ×2.
    /// </summary>
    private void checkSubmitInfo()
    {
        if (this.arryCookies != null)
        {
            if (submitCount == 5)
            {
                comboCount++;
                this.caculateScore(true);
            }
            else
            {
                this.caculateScore(false);
            }
        }
    }

    /// <summary>
    /// A combo shows the combo prefab and delays the score effect by 0.8 s. The repeating invoke is
    /// cancelled as soon as showScoreEffect runs. A round worth 0 or less skips the effect and goes
    /// straight to the round cleanup.
    /// </summary>
    private void caculateScore(bool isCombo)
    {
        if (isCombo)
        {
            // combo
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_upgrade", 1, null, true);
            this.objCombo = NGUITools.AddChild(this.gameObject, this.prefabCombo);
            this.InvokeRepeating("updateAfterScoreEffect", 1, 0.8f);
            this.Invoke("showScoreEffect", 0.8f);
        }
        else
        {
            int effectScore = scoreNow + bonusCount;

            if (effectScore > 0)
            {
                this.showScoreEffect();
            }
            else
            {
                this.funBackAfterEffect();
            }
        }
    }

    /// <summary>
    /// Round score = (scoreNow + bonusCount) * comboCount; for example (50 + 10) * 2 = 120. It is
    /// added to the total at once, and the effect object calls funBackAfterEffect when it finishes.
    /// </summary>
    private void showScoreEffect()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_Level_Meter", 1, null, true);
        this.CancelInvoke("updateAfterScoreEffect");
        GameObject objScoreEffect = NGUITools.AddChild(this.LabelScore.gameObject, this.prefabScoreEffect);
        int scoreEffect =(scoreNow + bonusCount)*comboCount ;
        objScoreEffect.GetComponent<ScoreSubmitEffect>().openGui(scoreEffect, 0.3f, this.funBackAfterEffect);
        this.AddScoreCount(scoreEffect);
    }

	void updateAfterScoreEffect(){
	}


    private void removeCombo()
    {
        if (this.objCombo != null)
        {
            NGUITools.Destroy(this.objCombo);
        }
    }

    /// <summary>
    /// Collects the selected cookies into arrySummary, keyed by cookie id and star. A new entry
    /// with count 1 is added only when no entry matches. arrySummary is reset only in SetPage, so
    /// it gathers the cookies from every round until the final submit.
    /// </summary>
    private void summaryCookie()
    {
        // Stack cookies
        for (int i = 0; i < this.arryCookies.Count; i++)
        {
            StorageSubmit cookie = (StorageSubmit)this.arryCookies[i];
            if (cookie.IsSelected())
            {
                bool isDupli = false;
                for (int k = 0; k < this.arrySummary.Count; k++)
                {
                    BaseParameters.CookieSummary summaryNow = (BaseParameters.CookieSummary)this.arrySummary[k];
                    if (summaryNow.cookieId == cookie.cookieId && summaryNow.star == cookie.star)
                    {
                        isDupli = true;
                        summaryNow.count++;
                        break;
                    }
                }

                if (!isDupli)
                {
                    BaseParameters.CookieSummary summaryNow = new BaseParameters.CookieSummary();
                    summaryNow.cookieId = cookie.cookieId;
                    summaryNow.star = cookie.star;
                    summaryNow.count = 1;

                    this.arrySummary.Add(summaryNow);
                }
            }
        }
    }

    /// <summary>
    /// Ends a round. It pulses the combo background from 1.4 to 1.0 scale, clears the per-round
    /// counters and removes the submitted cookies. It then either moves to the next question or
    /// sends the save, and refreshes the button for the new state.
    /// </summary>
    void funBackAfterEffect()
    {
        this.LabelComboCnt.text = "COMBO\n x" + comboCount.ToString();

        GameObject objComboBg = this.StorageBack.transform.Find("TextureComboBg").gameObject;
        this.twCombo = TweenScale.Begin(objComboBg, 0.5f, new Vector3(1.0f, 1.0f, 1));
        this.twCombo.from = new Vector3(1.4f, 1.4f, 1);
        this.twCombo.method = UITweener.Method.EaseInOut;

        this.CancelInvoke("funBackAfterEffect");

        this.removeCombo();
        this.scoreNow = 0;
        this.submitCount = 0;
        this.bonusCount = 0;
        this.updateCookiesList();
        this.LabelScore.text = this.getScoreCount().ToString();
        this.LabelBaseScoreCount.text = scoreNow.ToString();
        this.LabelSubmitBonus.text = bonusCount.ToString();

        switch (this.clickType){
            case "next":
                this.questionIndex++;
                this.updateQuestion();
                break;
            case "submit":
                this.submitServer();
                break;
        }

        this.updateBtnState();
    }

    /// <summary>
    /// A return of true also flashes the "full" tip; at 5 selections no further cookie should be
    /// added this round.
    /// </summary>
    public bool checkIsFull()
    {
        bool isfull = false;
        if (submitCount >= 5)
        {
            this.updateTip("submitFull");
            return true;
        }

        return isfull;
    }

    /// <summary>
    /// Destroys the selected (now consumed) cookies and places the rest in the same 15-per-page
    /// grid as CreateCookies, with the same CookieEmpty rule. Remaining cookies are reactivated,
    /// because paging may have hidden them.
    /// </summary>
    private void updateCookiesList()
    {
        ArrayList arryCookies = new ArrayList();
        int cookieIndex = 0 ;
        int tmpIndex = 0;
        for (int i = 0; i < this.arryCookies.Count; i++)
        {
            StorageSubmit cookie = (StorageSubmit)this.arryCookies[i];
            if (cookie.IsSelected())
            {
                NGUITools.Destroy(cookie.gameObject);
            }
            else
            {
                pageNum = cookieIndex / 15;
                tmpIndex = cookieIndex - pageNum * 15;
                arryCookies.Add(cookie);

                int x = -240 + 120 * (tmpIndex % 5) + 640 * pageNum;
                int y = 110 - 155 * (tmpIndex / 5);

                cookie.gameObject.SetActive(true);
                cookie.transform.localPosition = new Vector3(x, y, 0);

                cookieIndex++;
            }
        }

        this.arryCookies = arryCookies;

        if (cookieIndex == 0)
        {
            int x = -240;
            int y = 110;

            this.CookieEmpty.gameObject.SetActive(true);
            this.CookieEmpty.transform.localPosition = new Vector3(x, y, 0);
        }
        else
        {
            if (tmpIndex < 4)
            {
                tmpIndex = tmpIndex + 1;
                int x = -240 + 120 * (tmpIndex % 5) + 640 * pageNum;
                int y = 110 - 155 * (tmpIndex / 5);

                this.CookieEmpty.gameObject.SetActive(true);
                this.CookieEmpty.transform.localPosition = new Vector3(x, y, 0);
            }
            else
            {
                this.CookieEmpty.gameObject.SetActive(false);
            }
        }

        // If removals leave the current page past the new last page, the negative step scrolls
        // back to it. For example, on page 2 with pageNum now 1, the step is -1.
        if (this.cookiePage > this.pageNum)
        {
            this.ChangeCookiePage(this.pageNum - this.cookiePage);
        }
        else
        {
            this.ChangeCookiePage(0);
        }
    }
    #endregion

    #region 調整位置
    /// <summary>
    /// The pressed button's name picks the direction, so the two arrows must stay named BtnLeft and
    /// BtnRight.
    /// </summary>
    private void ClickCookieDir()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true );
        updateInfo(UIButton.current.name);
    }

    private void updateInfo(string type)
    {
        switch (type)
        {
            case "BtnLeft":
                if (this.cookiePage > 0)
                {
                    this.ChangeCookiePage(-1);
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true );
                }
                break;
            case "BtnRight":
                if (this.arryCookies != null)
                {
                    // For 16 cookies the last page is (16 - 1) / 15 = 1. With no cookies, -1 / 15
                    // truncates to 0, so no move is made.
                    int endPage = (this.arryCookies.Count - 1) / 15;

                    if (this.cookiePage < endPage)
                    {
                        this.ChangeCookiePage(1);
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true );
                    }
                }
                break;
        }
    }

    #endregion

    #region 關閉

    /// <summary>
    /// Closing only opens a confirmation; quiteSubmit closes when the first choice (1) is picked.
    /// </summary>
    private void clickClose()
    {
        if (UiPopMsg.uiPopMsg != null)
        {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true );
            UiPopMsg.uiPopMsg.transform.localScale = new Vector3(scaleFrame, scaleFrame, scaleFrame);
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, AllTag.MsgExitStorageSubmit, AllTag.ButtonOK, AllTag.ButtonCancel, quiteSubmit,false,false,null);
        }
    }

    /// <summary>
    /// Quitting reports a score of 0 and saves nothing, so a partial run is dropped.
    /// </summary>
    private void quiteSubmit(int sel)
    {
        if (sel == 1)
        {
            if (this.funBack != null)
            {
                funBack(0);
            }

            this.CloseGui();
        }
    }

    /// <summary>
    /// Tears down the screen and then refreshes the room, mission, quick-launch and main-menu views
    /// that the run may have changed.
    /// </summary>
    private void CloseGui()
    {
        // 刪除物件
        this.release();
        EnjoyEscape.eventRemove();
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1, null, true );
        UiRoom.ActiveRoomObject(true);

        if (this.storage != null)
        {
            NGUITools.Destroy(this.storage);
            this.storage = null;
        }

        BaseMission.UpdateStatusProgress(false);

        if (UiMissionIcons.uiMissionIcons != null)
        {
            UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
        }

        if (UiQuickLaunch.uiQuickLaunch != null)
        {
            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
        }

        if (UiMainMenu.uiMenu != null)
        {
            UiMainMenu.uiMenu.UpdatePlayerInfo();
        }

        UiRoom.isPauseEventCheck = false;
    }
    #endregion

    #region 選擇與切換

    /// <summary>
    /// Called with isAdd true when a cookie is picked and false when it is dropped. Bonus adds up:
    /// the recipe's group bonus when the question's group matches, the skillAdd of the first
    /// composition whose id matches the question, and the happy value for a sub-recipe on a happy
    /// question. Dropping subtracts the same sums, so a pick then a drop nets to zero. For example,
    /// score 30 with group bonus 5 raises the base by 30 and the bonus by 5.
    /// </summary>
    public void SelecteCookie(bool isAdd, string cookieId, int star)
    {

        BaseRecipeSubmit recipe = BaseRecipeSubmit.getRecipeByID(cookieId);
        int bonus = 0;
        if (this.nowQuestion.group != string.Empty && this.nowQuestion.group == recipe.group)
        {
            bonus = bonus + recipe.groupBonus;
        }

        if (this.nowQuestion.composition != string.Empty)
        {
            for (int i = 0; i < recipe.arryCompose.Count; i++)
            {
                BaseComposition composeNow = (BaseComposition)recipe.arryCompose[i];
                if (composeNow.id == this.nowQuestion.composition)
                {
                    bonus = bonus + composeNow.skillAdd;
                    break;
                }
            }
        }

        if (this.nowQuestion.happy && recipe.isSubRecipe())
        {
            bonus = bonus + recipe.happy;
        }

        if (isAdd)
        {
            scoreNow = scoreNow + recipe.score;
            bonusCount = bonusCount + bonus;
            submitCount++;
        }
        else
        {
            scoreNow = scoreNow - recipe.score;
            bonusCount = bonusCount - bonus;
            submitCount--;
        }

        this.LabelBaseScoreCount.text = scoreNow.ToString();
        this.LabelSubmitBonus.text = bonusCount.ToString();

        this.updateBtnState();
    }

    /// <summary>
    /// A non-zero step hides both arrows while the panel slides 640 per page. With more than 15
    /// cookies it also shows both the old and new pages during the slide: going from page 0 to 1
    /// shows cookies 0–29, and going from 2 to 1 shows cookies 15–44. A step of 0 only refreshes
    /// the current page.
    /// </summary>
    private void ChangeCookiePage(int add)
    {
        int startCookies = 0;
        int endCookies = 0;

        if (add != 0)
        {
            this.BtnLeft.gameObject.SetActive(false);
            this.BtnRight.gameObject.SetActive(false);

            this.cookiePage = this.cookiePage + add;

            if (this.arryCookies != null && this.arryCookies.Count > 15)
            {
                startCookies = this.cookiePage * 15;
                endCookies = (this.cookiePage + 1) * 15;

                if (add > 0)
                {
                    startCookies = (this.cookiePage - 1) * 15;
                }
                else if (add < 0)
                {
                    endCookies = (this.cookiePage + 2) * 15;
                }

                for (int i = 0; i < this.arryCookies.Count; i++)
                {
                    StorageSubmit submit = (StorageSubmit)this.arryCookies[i];
                    submit.gameObject.SetActive(i >= startCookies && i < endCookies);
                }
            }

            tweenCookie = TweenPosition.Begin(PanelCookie.gameObject, 0.3f, new Vector3(640 * -cookiePage, 0, 0));
            EventDelegate.Add(tweenCookie.onFinished, CompletedCookiePage);
        }
        else
        {
            startCookies = this.cookiePage * 15;
            CompletedCookiePage();
        }
    }


    /// <summary>
    /// Restores the arrows for the current page: left unless on page 0, right unless on the last
    /// page. It then shows only the current page's 15 cookies. CookieEmpty stays visible when fewer
    /// than 5 cookies are left from this page's first slot; for example, 17 cookies on page 1 leave
    /// 2.
    /// </summary>
    void CompletedCookiePage()
    {
        if (cookiePage == 0)
        {
            BtnLeft.gameObject.SetActive(false);
        }
        else if (cookiePage != 0)
        {
            BtnLeft.gameObject.SetActive(true);
        }

        if (cookiePage == this.pageNum)
        {
            this.BtnRight.gameObject.SetActive(false);
        }
        else if (pageNum != 0)
        {
            BtnRight.gameObject.SetActive(true);
        }

        int startCookies = this.cookiePage * 15;
        int endCookies = (this.cookiePage + 1) * 15;
        if (this.arryCookies != null && this.arryCookies.Count > 15)
        {
            for (int i = 0; i < this.arryCookies.Count; i++)
            {
                StorageSubmit submit = (StorageSubmit)this.arryCookies[i];
                submit.gameObject.SetActive(i >= startCookies && i < endCookies);
            }
        }

        if (this.arryCookies.Count - startCookies < 5)
        {
            this.CookieEmpty.gameObject.SetActive(true);
        }
        else
        {
            this.CookieEmpty.gameObject.SetActive(false);
        }
    }

    #endregion

    #region 送出相關
    /// <summary>
    /// Choice 1 confirms and scores the last round. Because clickType is still "submit",
    /// funBackAfterEffect then calls submitServer.
    /// </summary>
    private void ConfirmSubmit(int sel)
    {
        if (sel == 1)
        {
            this.summaryCookie();
            this.checkSubmitInfo();
        }
    }

    /// <summary>
    /// Builds one reward batch: a negative count for every summarised cookie (as id_star) to remove
    /// it from storage, plus the total score as AddBillboardScore. A loading screen covers the wait
    /// for CompletedSave.
    /// </summary>
    private void submitServer()
    {
        UiLoading.Beginning( "alpha" , null);

        for (int i = 0; i < this.arrySummary.Count; i++)
        {
            BaseParameters.CookieSummary summaryNow = (BaseParameters.CookieSummary)this.arrySummary[i];
            string cookieId = summaryNow.cookieId + "_" + summaryNow.star;
            this.objSubmit.PushRewardItem("COOKIE", cookieId, -summaryNow.count, null, "add", false );
        }

        int score= this.getScoreCount();

        this.objSubmit.PushRewardItem("VAR", "AddBillboardScore", score, null, "add", false );

        Save2DB.SaveRewardObject("CookieSubmit", false, this.objSubmit.arryItems, this.CompletedSave, true, null);
    }

    /// <summary>
    /// cookieCnt is the number of cookies left unselected. Submit mode is chosen on the last
    /// question, or after question 1 once every cookie is selected. For example, on question 2 with
    /// 3 cookies all picked, cookieCnt is 0 and the button submits. Otherwise the button is enabled
    /// only with at least one pick, so an empty round cannot advance.
    /// </summary>
    private void updateBtnState()
    {
        int cookieCnt = this.arryCookies.Count - this.submitCount;
        UITexture icoBtnNext = EnjoyGameObject.GetComponent<UITexture>(this.storage, "BtnNext");
        UILabel LabelNext = EnjoyGameObject.GetComponent<UILabel>(this.BtnNext.gameObject, "LabelNext");

        if ((cookieCnt == 0 && this.questionIndex > 1) || this.questionIndex == UiStorageSubmit.questionNum)
        {
            this.clickType = "submit";
            LabelNext.text = AllTag.StorageSubmitBtnSubmit;
        }
        else
        {
            this.clickType = "next";
            LabelNext.text = AllTag.StorageSubmitBtnNext;
        }

        if ((this.submitCount > 0 && this.questionIndex != UiStorageSubmit.questionNum) || this.clickType == "submit")
        {
            icoBtnNext.mainTexture = Resources.Load("Ui/UiBtn/UI_Mission_btn1") as Texture2D;
            this.BtnNext.isEnabled = true;
            EventDelegate.Add(this.BtnNext.onClick, ClickNext);
        }
        else
        {
            icoBtnNext.mainTexture = Resources.Load("Ui/UiBtn/UI_Mission_btn") as Texture2D;
            this.BtnNext.isEnabled = false;
        }


    }

    /// <summary>
    /// Only result code 1 moves on, to SaveBack after 0.8 s; any other code leaves the screen as it
    /// is.
    /// </summary>
    private void CompletedSave(int resultCode, string descript)
    {
        if (resultCode == 1)
        {
            this.Invoke("SaveBack", 0.8f);
        }
    }

    /// <summary>
    /// Adds the final score to the billboard, hands it to the caller, then closes.
    /// </summary>
    void SaveBack()
    {

        this.CancelInvoke("SaveBack");

        int retScore = this.getScoreCount();
        BaseBillboardReward.AddMyScore(retScore);

        if (funBack != null)
        {
            funBack(retScore);
        }

        this.CloseGui();
    }
    #endregion

    #region 其他公共方法
    /// <summary>
    /// Destroys every cookie object and drops the list, so SetPage and CloseGui start from no
    /// cookies.
    /// </summary>
    private void release()
    {
        if (this.arryCookies != null)
        {
            for (int i = 0; i < this.arryCookies.Count; i++)
            {
                StorageSubmit cookie = (StorageSubmit)this.arryCookies[i];
                NGUITools.Destroy(cookie.gameObject);
            }

            this.arryCookies.Clear();
            this.arryCookies = null;
        }
    }

    /// <summary>
    /// The "submitFull" tip pops from 1.2 to 1.0 scale and is cleared after 0.6 s by
    /// WaitAndInitTip.
    /// </summary>
    private void updateTip(string type)
    {
        TweenScale twScale = null;
        switch(type){
            case "submitFull":
                LabelTip.text = AllTag.BaketMsgBubbleFull;
                twScale = TweenScale.Begin(this.LabelTip.gameObject, 0.3f, new Vector2(1, 1));
                twScale.from = new Vector2(1.2f, 1.2f);
                twScale.method = UITweener.Method.EaseInOut;
                StartCoroutine(WaitAndInitTip(0.6f));
                break;
        }
    }

    IEnumerator WaitAndInitTip(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The label may be gone if the screen closed during the wait.
        if (LabelTip != null)
        {
            LabelTip.text = string.Empty;
        }
    }

    /// <summary>
    /// Stores the real total times 3. Starting from 0, adding 20 stores 60; adding 10 more stores
    /// (20 + 10) * 3 = 90, which reads back as 30.
    /// </summary>
    public int AddScoreCount(int score)
    {
        this.scoreCount = (this.scoreCount / 3 + score) * 3;
        return this.scoreCount;
    }

    public int getScoreCount()
    {
        return this.scoreCount / 3;
    }

    #endregion
}
