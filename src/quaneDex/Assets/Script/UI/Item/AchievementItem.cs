/*
 * Drives one row of an achievement list. OpenGui caches the row's child widgets by name, then
 * draws the row through UpdateLeveUp and UpdateProgress, which both read the shared achieve object
 * and its rewardedLevel count. A claim runs clickReward, a confirmation popup, updateAfterSel to
 * build and save the reward, and then CompletedReward, which advances rewardedLevel and redraws
 * only after a successful save. The demo texture for the current level is held in demoImg and
 * released before each reload and when the row is destroyed.
 */
using UnityEngine;

public class AchievementItem : MonoBehaviour
{

    UIPanel Progress;//進度條文字從物件
    UILabel LabelProgress;//進度文字內容  123/1000   

    UIPanel PanelProgress;//進度條前景
    UIButton BtnReward;//成就進度達成後出現的按鈕
    UITexture BtnNoReward;//尚未達成 XX/XX
    UILabel LabelReward;//領獎按鈕或是尚未達成文字

    UITexture RewardPicture;//Demo
    UILabel LabelRewardCount;//Demo下的數量

    UiStar uiStar;

    UILabel LabelDescript;

    UILabel LabelRewardInfo;

    UITexture RewardedStamp;//已領獎章

    /// <summary>
    /// rewardedLevel counts claimed levels and is also the index of the next level to claim.
    /// </summary>
    BaseAchieve achieve;
    Texture2D demoImg;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before the update methods or any click, since it fills every widget field they use;
    /// i picks the alternating background and isLast its closing variant.
    /// </summary>
    public void OpenGui(BaseAchieve achieve, int i, bool isLast)
    {
        this.achieve = achieve;

        this.name = "AchievementItem";

        UISprite UITexture = GetComponent<UISprite>();
        // Odd rows use bg02 and even rows bg01, each with an _End sprite for the final row; e.g. i
        // = 3 with isLast false gives UI_Achievement_bg02.
        if (i % 2 != 0)
        {
            if (isLast)
            {
                UITexture.spriteName = "UI_Achievement_bg02_End";
            }
            else
            {
                UITexture.spriteName = "UI_Achievement_bg02";
            }
        }
        else
        {
            if (!isLast)
            {
                UITexture.spriteName = "UI_Achievement_bg01";
            }
            else
            {
                UITexture.spriteName = "UI_Achievement_bg01_End";
            }
        }

        UILabel LabelTitle = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelTitle");
        LabelTitle.text = achieve.name;

        LabelDescript = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelDescript");
        LabelRewardInfo = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelRewardInfo");

        RewardPicture = EnjoyGameObject.GetComponent<UITexture>(gameObject, "RewardPicture");
        LabelRewardCount = EnjoyGameObject.GetComponent<UILabel>(RewardPicture.gameObject, "LabelRewardCount");

        uiStar = EnjoyGameObject.GetComponent<UiStar>(gameObject, "UiStar");

        //讓玩家領獎的按鈕._多級別按鈕
        BtnReward = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnReward");
        EventDelegate.Add(BtnReward.onClick, clickReward);
        //尚未達成成就的顯示文字
        BtnNoReward = EnjoyGameObject.GetComponent<UITexture>(gameObject, "BtnNoReward");
        LabelReward = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelReward");
        LabelReward.text = AllTag.ButtonFinished;

        //進度條
        Progress = EnjoyGameObject.GetComponent<UIPanel>(gameObject, "Progress");
        LabelProgress = EnjoyGameObject.GetComponent<UILabel>(Progress.gameObject, "LabelProgress");

        PanelProgress = EnjoyGameObject.GetComponent<UIPanel>(Progress.gameObject, "ProgressFront");

        //已領獎的郵票
        RewardedStamp = EnjoyGameObject.GetComponent<UITexture>(gameObject, "RewardedStamp");

        UpdateLeveUp();
        UpdateProgress();
    }

    public void UpdateLeveUp()
    {
        BaseAchieve.AchieveLevel nowAl = null;
        // Once every level is claimed, rewardedLevel equals the level count, so the last level is
        // shown instead of reading past the end; e.g. 3 levels all claimed shows index 2.
        if (achieve.IsAllRewarded())
        {
            nowAl = achieve.arryLevels[achieve.rewardedLevel - 1];
        }
        else {
            nowAl = achieve.arryLevels[achieve.rewardedLevel];
        }
        

        //說明
        string DescriptInfo = achieve.descript.Replace("#require#", nowAl.requireValue.ToString());
        // The 『 and 』 brackets become NGUI color tags so the quoted part renders red, and the
        // whole text gets a base color prefix.
        DescriptInfo = DescriptInfo.Replace("『", "[FF0000]");
        DescriptInfo = DescriptInfo.Replace("』", "[-]");
        LabelDescript.text = "[8E806F]" + DescriptInfo;

        // An item with no definition leaves the reward line empty.
        BaseParameters.CommonItemData cid = BaseParameters.GetCommonItemData(nowAl.rewardType, nowAl.rewardId);
        if (cid != null)
        {
            LabelRewardInfo.text = AllTag.AchievementRewardSubject + ":" + BaseParameters.GetCommonItemData(nowAl.rewardType, nowAl.rewardId).name;
        }
        else
        {
            LabelRewardInfo.text = string.Empty;
        }

        //星星
        uiStar.showPraise(achieve.rewardedLevel, 40, true);

        //Demo
        if (achieve.rewardedLevel >= achieve.arryLevels.Length)
        {
            //已領取成就最後獎勵
            RewardPicture.gameObject.SetActive(false);
            RewardedStamp.gameObject.SetActive(true);
        }
        else
        {
            RewardedStamp.gameObject.SetActive(false);

            // Releases the texture from the previous draw before loading the new one, because this
            // method runs again after every claim.
            EnjoyAsset.DestroyTexture(demoImg);
            demoImg = EnjoyAsset.GetDemoPictureById(nowAl.rewardType, nowAl.rewardId);

            if (demoImg != null)
            {
                RewardPicture.mainTexture = demoImg;
            }
            else
            {
                RewardPicture.gameObject.SetActive(false);
                Debug.LogWarning("缺少DemoItem資料............." + nowAl.rewardType + "," + nowAl.rewardId);
            }


            //Demo數量
            LabelRewardCount.text = nowAl.rewardCount.ToString();
            // Only counts above one are shown, as x3 for example; a single reward shows no count.
            if (nowAl.rewardCount > 1)
            {
                LabelRewardCount.text = "x" + nowAl.rewardCount;
            }
            else
            {
                LabelRewardCount.text = string.Empty;
            }
        }
    }

    void clickReward()
    {
        // Does nothing when no popup instance exists; the player's answer arrives in
        // updateAfterSel.
        if (UiPopMsg.uiPopMsg != null)
        {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.MassageRewardConfirmSubject, AllTag.AchievementMsgReward.Replace("#name#", achieve.name), AllTag.ButtonOK, AllTag.ButtonCancel, updateAfterSel);
        }
    }

    void updateAfterSel(int sel)
    {
        // 1 is the popup's confirm button; any other value leaves the achievement untouched.
        if (sel == 1)
        {
            //拿獎品

            int currRewardIndex = 0;
            // Clamps the index to the last level so a fully claimed achievement cannot index past
            // the array.
            if (achieve.rewardedLevel < achieve.arryLevels.Length)
            {
                currRewardIndex = achieve.rewardedLevel;
            }
            else
            {
                currRewardIndex = achieve.arryLevels.Length - 1;
            }

            BaseAchieve.AchieveLevel nextAl = achieve.arryLevels[currRewardIndex];

            RewardObject ro = new RewardObject();
            ro.PushRewardItem(nextAl.rewardType, nextAl.rewardId, nextAl.rewardCount);
            //最後一次給稱號 加新稱號
            if (currRewardIndex + 1 >= achieve.arryLevels.Length)
            {
                ro.PushRewardItem("TITLE", achieve.id, 1);
            }

            //還有乘數
            if (BaseParameters.isUpdateSuitValue()) {
                ro.PushRewardItem("ART", "SuitableValue", BaseDecorationItem.getSuitValueCnt(true), null, "update");
                Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
            }

            // rewardedLevel is not changed here; CompletedReward advances it only after the save
            // reports success.
            Save2DB.RewardAchieve("achiveChange", achieve, false, ro.arryItems, CompletedReward);
        }
    }

    void CompletedReward(int resultCode, string descript)
    {
        // Any result code other than 1 leaves the row and rewardedLevel unchanged.
        if (resultCode == 1)
        {
            UiLoading.Ending();
            // Reads the just-claimed level before the increment so the popup names that reward
            // rather than the next one.
            BaseAchieve.AchieveLevel nextAl = achieve.arryLevels[achieve.rewardedLevel];
            achieve.rewardedLevel++;

            //做畫面與資源更新
            UpdateLeveUp();
            UpdateProgress(true);

            if (UiMainMenu.uiMenu != null)
            {
                UiMainMenu.uiMenu.UpdatePlayerInfo();
            }

            string strPath = nextAl.rewardType + "," + nextAl.rewardId;
            string strName = string.Empty;

            BaseParameters.CommonItemData bParameter = BaseParameters.GetCommonItemData(nextAl.rewardType, nextAl.rewardId);
            if (bParameter != null)
            {
                strName = bParameter.name;
            }

            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
            // After the final claim, closing this popup chains into ShowRewardTitle to announce
            // the granted title.
            if (achieve.IsAllRewarded())
            {
                UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.AchievementRewardSubject, strName + " x " + nextAl.rewardCount, strPath,
                AllTag.ButtonOK, null, null, ShowRewardTitle);
            }
            else
            {
                UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.AchievementRewardSubject, strName + " x " + nextAl.rewardCount, strPath,
                AllTag.ButtonOK);

            }
            // Lets the achievement screen refresh its list after the claim.
            if (UiAchievement.uiAchievement != null)
            {
                UiAchievement.uiAchievement.UpdateAchieve();
            }
        }
    }

    void ShowRewardTitle(int sel)
    {
        // Looks up the title granted under the achievement id; nothing is shown if it has no
        // definition.
        BaseParameters.CommonItemData bStitle = BaseParameters.GetCommonItemData("TITLE", achieve.id);
        if (bStitle != null)
        {
            string strResult = AllTag.AchievementRewardTitle.Replace("#name#", bStitle.name);
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.AchievementRewardSubject, strResult, AllTag.ButtonOK);
        }
    }

    /// <summary>
    /// isReward is true only right after a claim, which animates the stamp instead of simply
    /// showing it.
    /// </summary>
    public void UpdateProgress(bool isReward = false)
    {
        // With all levels claimed, the claim button, the not-reached marker and the progress bar
        // are hidden, and the rewarded text is shown in red.
        if (achieve.rewardedLevel >= achieve.arryLevels.Length)
        {
            BtnReward.gameObject.SetActive(false);
            BtnNoReward.gameObject.SetActive(false);
            Progress.gameObject.SetActive(false);

            LabelReward.text = AllTag.ButtonRewarded;
            LabelReward.color = Color.red;
            LabelReward.effectStyle = UILabel.Effect.None;

            // The stamp shrinks from three times its size to normal over half a second, but only
            // if it was hidden before the claim.
            if (isReward && !RewardedStamp.gameObject.activeSelf)
            {
                RewardedStamp.gameObject.SetActive(true);
                RewardedStamp.transform.localScale = new Vector3(3, 3, 1);
                TweenScale.Begin(RewardedStamp.gameObject, 0.5f, new Vector3(1, 1, 1));
            }
            else
            {
                RewardedStamp.gameObject.SetActive(true);
            }

        }
        else
        {
            BaseAchieve.AchieveLevel nowAl = achieve.arryLevels[achieve.rewardedLevel];

            int nowProgress = achieve.GetNowProgress();
            LabelProgress.text = nowProgress + "/" + nowAl.requireValue;

            // The bar's clip width is progress divided by requirement, times 288; e.g. 50 of 200
            // gives 50 * 288 / 200 = 72. Zero progress or a zero requirement keeps a width of 1.
            float scaleCount = 1;
            float widthCount = 288;
            if (nowProgress > 0 && nowAl.requireValue > 0)
            {
                scaleCount = (nowProgress * widthCount) / nowAl.requireValue;
            }
            else
            {
                scaleCount = 1;
            }
            PanelProgress.baseClipRegion = new Vector4(0, 0, scaleCount, 50);
            RewardedStamp.gameObject.SetActive(false);
            // The claim button appears once progress reaches the requirement; otherwise the
            // not-reached marker shows.
            if (nowProgress >= nowAl.requireValue)
            {
                BtnReward.gameObject.SetActive(true);
                BtnNoReward.gameObject.SetActive(false);
            }
            else
            {
                BtnReward.gameObject.SetActive(false);
                BtnNoReward.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Frees the last demo texture loaded by UpdateLeveUp.
    /// </summary>
    void OnDestroy()
    {
        EnjoyAsset.DestroyTexture(demoImg);
    }
}
