/*
 * Builds the detail panel for one gacha and runs single draws from it. OpenGui stores the id and
 * loads gacha data through Save2DB when it is not yet loaded. CompletedLoadGacha then queues the
 * banner, background and tree pictures with EnjoyAsset and has UiLoading load them before
 * UpdateAdBanner stacks the child sections from top to bottom, keeping the running y offset in
 * fHeight. A draw goes from ClickGacha, which picks the payment and keeps it in confirmType and
 * confirmCost, through the confirmation popup and ConfrimGacha to CaculateGachaResult. That method
 * builds a RewardObject, starts the result animation on UiGacha and saves the rewards through
 * Save2DB. UpdateGachaCount refreshes the pity and ticket labels and needs the label fields that
 * UpdateAdBanner looks up first.
 */
using UnityEngine;
using System.Collections;

public class GachaContents : MonoBehaviour {

    public static GachaContents uiContents;
    public GameObject prefabItem; // 抽卡后带显示的prefab

    public GameObject prefabPuzzle; // 随机放在背景里的拼图prefab
    public GameObject prefabReplacement; // 替换弹出框的prefab
    public GameObject prefabTree;   // 拼图树
    public GameObject prefabAD; // banner广告prefab
    public GameObject prefabDouble; // 额外奖励
    
    // 抽卡的数据
    private BaseGacha gachaData;
    /// <summary>
    /// Id passed to OpenGui, kept so that the load callback and the tree lookups work on the same
    /// gacha.
    /// </summary>
    private string gachaId;
    
    private UILabel LabelTicket;
    private UITexture GachaType;
    private UILabel LabelCost;
    // 保底
    private UILabel LabelPromise;
    /// <summary>
    /// Layer-0 tree entry for this gacha, set in UpdateAdBanner; when it is non-null the prequel
    /// button is shown, and ClickPrecede uses its rewardId as the story id.
    /// </summary>
    private BaseGachaTree precede;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// If BaseGacha.arryGachas has not been filled yet, this loads the gachas and continues in
    /// CompletedLoadGacha; otherwise it calls that method at once with the success code 1, so both
    /// paths share one flow.
    /// </summary>
    public void OpenGui(string gachaId) {
        this.gachaId = gachaId;
        if (BaseGacha.arryGachas == null) {
            Save2DB.LoadGacha(new Save2DB.OnCompleted(this.CompletedLoadGacha));
        } else {
            this.CompletedLoadGacha(1, "SUCCESS");
        }
    }

    /// <summary>
    /// Does anything only when resultCode is 1. For a known gacha it queues the pictures
    /// UpdateAdBanner will need and lets UiLoading load them before calling UpdateAdBanner; an
    /// unknown id skips the queueing and builds at once.
    /// </summary>
    private void CompletedLoadGacha(int resultCode, string resultScript) {
        if (resultCode == 1) {
            gachaData = BaseGacha.GetGachaById(gachaId);
            if (gachaData != null) {
                // gacha banner
                BaseAdBanner adbanner = BaseAdBanner.GetAdBanner("UI_GachaTop_" + gachaData.gachaId);
                if (adbanner != null) {
                    EnjoyAsset asset = EnjoyAsset.GetAssetById(adbanner.picture, "AD");
                    if (asset == null) {
                        EnjoyAsset.AddAsset(adbanner.picture, "AD", true, 1);
                    }
                }
                // gacha背景
                if (gachaData.puzzleBG != null && gachaData.puzzleBG.Length > 0) {
                    adbanner = BaseAdBanner.GetAdBanner(gachaData.puzzleBG);
                    if (adbanner != null) {
                        EnjoyAsset.AddAsset(adbanner.picture, "AD", true, 1);
                    }
                }
                if (gachaData.doubleBG != null && gachaData.doubleBG.Length > 0) {
                    adbanner = BaseAdBanner.GetAdBanner(gachaData.doubleBG);
                    if (adbanner != null) {
                        EnjoyAsset.AddAsset(adbanner.picture, "AD", true, 1);
                    }
                }
                // banner
                ArrayList arryBanner = BaseAdBanner.GetAdBannerStartWith("UI_Gacha_");
                if (arryBanner != null) {
                    for (int i = 0; i < arryBanner.Count; i++) {
                        adbanner = (BaseAdBanner)arryBanner[i];
                        EnjoyAsset asset = EnjoyAsset.GetAssetById(adbanner.picture, "AD");
                        if (asset == null) {
                            EnjoyAsset.AddAsset(adbanner.picture, "AD", true, 1);
                        }
                    }
                }
                // gacha tree的plot
                ArrayList items = BaseGachaTree.GetGachaTreeById(gachaId, -1);
                if (items != null) {
                    for (int i = 0; i < items.Count; ++i) {
                        BaseGachaTree temp = (BaseGachaTree)items[i] as BaseGachaTree;
                        EnjoyAsset asset = EnjoyAsset.GetAssetById(temp.picture, "AD");
                        if (asset == null) {
                            EnjoyAsset.AddAsset(temp.picture, "AD", true, 1);
                        }
                    }
                }

                // Building continues in UpdateAdBanner only after the queued assets have been
                // loaded.
                UiLoading.loading.LoadAssetBundle(true, new EnjoyParameters.OnCompleted(this.UpdateAdBanner));
            } else {
                this.UpdateAdBanner();
            }

        }
    }

    /// <summary>
    /// Lays out the panel from top to bottom. fHeight is the y of the next section and starts at
    /// -120; each section is placed at fHeight, then fHeight drops by the height it reports. The
    /// gacha part runs only when gachaData was found, while the UI_Gacha_ banners and the title
    /// collider are handled either way, and CompletedLoadPuzzle then slides the panel in.
    /// </summary>
    private void UpdateAdBanner() {
        UiLoading.Ending();
        GachaPuzzle gachaPuzzle = null;
        GachaReplacement gachaReplacement = null;
        GachaTree gachaTree = null;

        float fHeight = -120.0f;

        // 0为Puzzle，1为替换，2为树
        // gacha schedule的配置
        BoxCollider boxGachaTitle = EnjoyGameObject.GetComponent<BoxCollider>(gameObject, "GachaTitle");
        if (gachaData != null) {
            // Height taken by the top banner, used to push the cost background and the description
            // down by the same amount.
            float adBannerHight = 0.0f;

            UISprite GachaCost = EnjoyGameObject.GetComponent<UISprite>(gameObject, "GachaCost");
            GachaCost.transform.localPosition = new Vector3(0, fHeight, 0);

            // gacha开始
            BaseAdBanner adbanner = BaseAdBanner.GetAdBanner("UI_GachaTop_" + gachaData.gachaId);
            if (adbanner != null) {
                GameObject itemAD = NGUITools.AddChild(gameObject, prefabAD);
                itemAD.transform.localPosition = new Vector3(0, fHeight, 0);
                UITexture banner = itemAD.GetComponent<UITexture>();
                if (banner != null) {
                    banner.depth = 5;
                }
                AdBanner adbannerTrans = itemAD.GetComponent<AdBanner>();

                // AdBanner.OpenGui lays the banner out at width 640 and returns its height; a
                // return of 200 takes fHeight from -120 to -320.
                float fAttach = adbannerTrans.OpenGui(adbanner, 640);
                adBannerHight += fAttach;
                fHeight -= fAttach;
            }
            // Gacha背景
            UITexture GachaCostBg = EnjoyGameObject.GetComponent<UITexture>(GachaCost.gameObject, "GachaCostBg");
            // For Japanese, the cost background is swapped for a JP texture from Resources; other
            // languages keep the prefab's texture.
            if (Global.Language == SystemLanguage.Japanese) {
                GachaCostBg.mainTexture = Resources.Load<Texture2D>("Ui/Gacha/UI_Gacha_bg9_JP");
            }
            GachaCostBg.transform.localPosition = new Vector3(0, -adBannerHight, 0);

            // 355 is the room given to the cost background; in the running example fHeight goes
            // from -320 to -675.
            fHeight -= 355;
            LabelTicket = EnjoyGameObject.GetComponent<UILabel>(GachaCostBg.gameObject, "LabelTicket");
            // LabelPromise is looked up only once, so a later rebuild keeps the label found first.
            if (LabelPromise == null) {
                LabelPromise = EnjoyGameObject.GetComponent<UILabel>(GachaCostBg.gameObject, "LabelPromise");
            }

            // 描述
            UILabel labelDescript = EnjoyGameObject.GetComponent<UILabel>(GachaCost.gameObject, "LabelDescript");
            // This is relative to GachaCost: it sits just under the banner and the 355-high cost
            // background.
            labelDescript.transform.localPosition = new Vector3(0, -adBannerHight - 355, 0);
            // Text inside the corner brackets becomes NGUI colour markup: the opening bracket
            // becomes [FF2F64], the closing bracket becomes [-], and the whole text is wrapped in
            // [4E4E4E] and [-].
            string descript = gachaData.descript;
            descript = descript.Replace("『", "[FF2F64]");
            descript = descript.Replace("』", "[-]");
            labelDescript.text = "[4E4E4E]" + descript + "[-]";
            // The label's height after its text is set moves fHeight down; a 100-high label takes
            // it from -675 to -775.
            fHeight -= labelDescript.height;
            // 前作
            UIButton btnPrecede = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnPrecede");
            // Layer 0 of the tree is used as the prequel. If it exists, the button goes 60 below
            // fHeight and 80 is reserved (button at -835, fHeight -855); if not, the button is
            // hidden and takes no room.
            precede = BaseGachaTree.GetGachaTreeByLayerId(gachaId, 0);
            if (precede != null) {
                UILabel labelPrecede = EnjoyGameObject.GetComponent<UILabel>(btnPrecede.gameObject, "LabelPrecede");
                labelPrecede.text = AllTag.GachaTreePrecede;
                btnPrecede.transform.localPosition = new Vector3(0, fHeight - 60f, 0);
                EventDelegate.Add(btnPrecede.onClick, new EventDelegate.Callback(this.ClickPrecede));
                fHeight -= 80.0f;
            } else {
                btnPrecede.gameObject.SetActive(false);
            }

            // GachaType and LabelCost are kept in fields so that UpdateGachaCount can change the
            // cost icon and price later.
            UIButton btnGacha = EnjoyGameObject.GetComponent<UIButton>(GachaCostBg.gameObject, "BtnGacha");
            EventDelegate.Add(btnGacha.onClick, new EventDelegate.Callback(this.ClickGacha));
            GachaType = EnjoyGameObject.GetComponent<UITexture>(btnGacha.gameObject, "GachaType");
            LabelCost = EnjoyGameObject.GetComponent<UILabel>(btnGacha.gameObject, "LabelCost");
            UILabel LabelRightNow = EnjoyGameObject.GetComponent<UILabel>(btnGacha.gameObject, "LabelRightNow");
            LabelRightNow.text = AllTag.GachaRightNow;
            

            // replaceMode 0 adds the puzzle, an optional bonus panel and the replacement list.
            // Mode 1 adds only the replacement list, 25 lower. Mode 2 adds the tree, a 165 gap,
            // the optional bonus panel and the replacement list. Any other value adds nothing
            // here.
            switch (gachaData.replaceMode) {
                case 0: // 如果是拼图，需要创造拼图对象加入
                    GameObject itemPuzzle = NGUITools.AddChild(gameObject, prefabPuzzle);
                    itemPuzzle.transform.localPosition = new Vector3(0, fHeight, 0);
                    gachaPuzzle = itemPuzzle.GetComponent<GachaPuzzle>();
                    gachaPuzzle.UpdatePuzzleBG(gachaData);
                    fHeight -= gachaPuzzle.OpenGui(gachaData);

                    // 额外奖励
                    if (gachaData.doubleItemId != null && gachaData.doubleItemId.Length > 0) {
                        itemPuzzle = NGUITools.AddChild(gameObject, prefabDouble);
                        itemPuzzle.transform.localPosition = new Vector3(0, fHeight, 0);
                        GachaDouble gachaDouble = itemPuzzle.GetComponent<GachaDouble>();
                        fHeight -= gachaDouble.OpenGui(gachaData.doubleItemId, gachaData.doubleBG);
                    }
                    // 替换
                    itemPuzzle = NGUITools.AddChild(gameObject, prefabReplacement);
                    itemPuzzle.transform.localPosition = new Vector3(0, fHeight, 0);
                    gachaReplacement = itemPuzzle.GetComponent<GachaReplacement>();
                    fHeight -= gachaReplacement.OpenGui(gachaData);
                    break;
                case 1: // 替换，只需要开启替换即可
                    fHeight -= 25;
                    GameObject itemRepace = NGUITools.AddChild(gameObject, prefabReplacement);
                    itemRepace.transform.localPosition = new Vector3(0, fHeight, 0);
                    gachaReplacement = itemRepace.GetComponent<GachaReplacement>();
                    fHeight -= gachaReplacement.OpenGui(gachaData);
                    break;
                case 2: // 拼图树
                    GameObject itemTree = NGUITools.AddChild(gameObject, prefabTree);
                    itemTree.transform.localPosition = new Vector3(0, fHeight, 0);
                    gachaTree = itemTree.GetComponent<GachaTree>();
                    fHeight -= gachaTree.OpenGui(gachaId);

                    fHeight -= 165;
                    // 额外奖励
                    if (gachaData.doubleItemId != null && gachaData.doubleItemId.Length > 0) {
                        itemTree = NGUITools.AddChild(gameObject, prefabDouble);
                        itemTree.transform.localPosition = new Vector3(0, fHeight, 0);
                        GachaDouble gachaDouble = itemTree.GetComponent<GachaDouble>();
                        fHeight -= gachaDouble.OpenGui(gachaData.doubleItemId, gachaData.doubleBG);
                    }

                    // 替换
                    itemTree = NGUITools.AddChild(gameObject, prefabReplacement);
                    itemTree.transform.localPosition = new Vector3(0, fHeight, 0);
                    gachaReplacement = itemTree.GetComponent<GachaReplacement>();
                    fHeight -= gachaReplacement.OpenGui(gachaData);
                    break;
            }

            // gacha schedule的调整
            GachaCost.height = 450 + labelDescript.height + (int)adBannerHight;
            BoxCollider box = GachaCost.GetComponent<BoxCollider>();
            box.size = new Vector3((float)640, (float)GachaCost.height, (float)1);
            box.center = new Vector3((float)0, (float)(-GachaCost.height / 2), (float)0);

            // The description's collider is 10 taller than the label.
            box = labelDescript.GetComponent<BoxCollider>();
            box.size = new Vector3((float)640, (float)labelDescript.height + 10, (float)1);

            // Runs here because LabelPromise, LabelTicket, GachaType and LabelCost have all been
            // found by this point.
            UpdateGachaCount();

            // 概率
            UIButton BtnGachaRate = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnGachaRate");
            EventDelegate.Add(BtnGachaRate.onClick, new EventDelegate.Callback(this.ClickGachaRate));
            // The rates button sits at the current fHeight and reserves 80 below it.
            BtnGachaRate.transform.localPosition = new Vector3(0, fHeight, 0);
            UILabel LabelGachaRate = EnjoyGameObject.GetComponent<UILabel>(BtnGachaRate.gameObject, "LabelGachaRate");
            LabelGachaRate.text = AllTag.GachaRateButton;
            fHeight -= 80;
        }

        // banner
        ArrayList arryAdBanner = BaseAdBanner.GetAdBannerStartWith("UI_Gacha_");
        if (arryAdBanner != null) {
            for (int i = 0; i < arryAdBanner.Count; i++) {
                BaseAdBanner adbanner = (BaseAdBanner)arryAdBanner[i];
                GameObject itemAD = NGUITools.AddChild(gameObject, prefabAD);
                itemAD.transform.localPosition = new Vector3(0, fHeight, 0);
                AdBanner adbannerTrans = itemAD.GetComponent<AdBanner>();
                fHeight -= adbannerTrans.OpenGui(adbanner, 640);
            }
        }

        // The title collider spans the whole laid-out height: with fHeight at -1500 it becomes 720
        // by 1500, centred at (50, -750).
        if (boxGachaTitle != null) {
            boxGachaTitle.size = new Vector3((float)720, (float)Mathf.Abs(fHeight), (float)1);
            boxGachaTitle.center = new Vector3((float)50, (float)-Mathf.Abs(fHeight) / 2, (float)0);
            
        }

        CompletedLoadPuzzle();
    }

    /// <summary>
    /// Refreshes the puzzle background on the active GachaPuzzle, if there is one, and tweens this
    /// panel to local position zero over 0.5 seconds with ease-in.
    /// </summary>
    public void CompletedLoadPuzzle() {
        if (GachaPuzzle.uiGachapuzzle != null) {
            GachaPuzzle.uiGachapuzzle.UpdatePuzzleBG(gachaData);
        }
        TweenPosition twp = TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
        twp.method = UITweener.Method.EaseIn;
    }

    
    // 抽卡
    public void CaculateGachaResult(string costType, int cost, int gachTimes) {
        // A null result shows the "none" popup and grants or charges nothing. Otherwise the
        // RewardObject collects the payment as a negative amount, any puzzle piece, the draw
        // counter, the prize, an optional bonus item and a suit-value update, and is saved after
        // the animation starts.
        gachaResult = gachaData.CaculateGachaResult(costType, cost, gachTimes);
        if (gachaResult != null) {
            RewardObject rewardObj = new RewardObject();
            // Coin and Gem are charged as VAR entries. Anything else is a held article such as the
            // ticket, and it is charged only if storage still holds at least cost.
            switch (costType) {
                case "Coin":
                case "Gem":
                    // 花费物品
                    rewardObj.PushRewardItem("VAR", costType, -cost, null, "add");
                    break;
                default:
                    // 花费物品
                    if (Storage.GetStorageCount("ART", costType) >= cost) {
                        rewardObj.PushRewardItem("ART", costType, -cost, null, "add");
                    }
                    break;
            }
            // 拼图
            if (gachaResult.serialNum >= 0) {
                string puzzleId = gachaResult.gachaId + "_" + gachaResult.serialNum;
                switch (gachaData.replaceMode) {
                    case 0:
                        rewardObj.PushRewardItem("PUZZLE", puzzleId, 1, null, "add");
                        rewardObj.PushRewardItem("ART", puzzleId, 1, null, "add");
                        Storage.AddStorage("PUZZLE", puzzleId, 1);
                        Storage.AddStorage("ART", puzzleId, 1);
                        break;
                    case 2:
                        BaseGachaTree tree = BaseGachaTree.GetGachaTreeByPuzzle(gachaResult.gachaId, gachaResult.itemId);
                        if (tree != null) {
                            rewardObj.PushRewardItem("PUZZLE", puzzleId, 1, null, "add");
                            rewardObj.PushRewardItem("ART", puzzleId, 1, null, "add");
                            Storage.AddStorage("PUZZLE", puzzleId, 1);
                            Storage.AddStorage("ART", puzzleId, 1);
                        }
                        break;
                }
            }
            // Adds one to the ART counter "Times" plus the gacha id, which UpdateGachaCount reads
            // for the pity countdown.
            rewardObj.PushRewardItem("ART", "Times" + gachaData.gachaId, 1, null, "add");

            // Only one prize is pushed, so these counters act as 0-or-1 flags.
            int giftNum = 0;
            int doubleNum = 0;
            // 奖品
            gachaStatus = rewardObj.PushRewardItem(gachaResult.itemType, gachaResult.itemId, gachaResult.itemCount, AllTag.GachaMsgGot, "add", gachaResult.isUnique == 1);
            switch (gachaStatus) {
                case RewardObject.REWARD_SATAUS.Gift:
                    giftNum++;
                    break;
                case RewardObject.REWARD_SATAUS.Double:
                    doubleNum++;
                    break;
            }

            // 若产生了额外奖品
            if (doubleNum > 0 && gachaData.doubleItemId != null && gachaData.doubleItemId.Length > 0) {
                rewardObj.PushRewardItem("ART", gachaData.doubleItemId, 1, null, "add");
            }

            // 调制值
            if (BaseParameters.isUpdateSuitValue()) {
                rewardObj.PushRewardItem("ART", "SuitableValue", BaseDecorationItem.getSuitValueCnt(true), null, "update");
                Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
            }

            // The animation starts before the save; CompletedSaveGacha moves it on later.
            UiGacha.uiGacha.PlayGachaResult(gachaData, gachaResult, gachaStatus);
            // giftNum > 0 tells the save whether a gift was produced.
            Save2DB.SaveRewardObject("Gacha", giftNum > 0, rewardObj.arryItems, new Save2DB.OnCompleted(this.CompletedSaveGacha), true); // 这个是保存动画结束后再重连
        } else {
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.GachaNoneSubject, AllTag.GachaNoneContent, AllTag.ButtonOK);
        }
    }

    // 当保存完之后，由之前的等待点击继续
    private void CompletedSaveGacha(int resultCode, string descript) {
        // On a successful save, moves the open GachaAnimation on; a failed save or a closed
        // animation leaves it waiting.
        if (resultCode == 1 && GachaAnimation.uiGachaAnimation != null) {
            GachaAnimation.uiGachaAnimation.clickBar();
        }
    }

    // 完成抽卡动画后调用，查看是否完成拼图
    public static void CompletedPuzzleEvent() {
        // Being static, it can be called without a panel instance.
        Global.EnjoyLoadLevel("PlayerNormal");
    }

	// 当点击了概率显示
	private void ClickGachaRate() {
        // Plays the pop sound, then shows gachaData.rateDescript in the odds dialog if that dialog
        // exists.
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
        if (UiGachaChances.uiGachaChances != null) {
            UiGachaChances.uiGachaChances.openGui(gachaData.rateDescript);
        }
	}

    // 更新GachaCount
    public void UpdateGachaCount() {
        // 保底次数
        if (gachaData.promiseTimes > 0) {
            if (gachaData.IsGachaed()) {
                int nCount = gachaData.promiseTimes - Storage.GetStorageCount("ART", "Times" + gachaData.gachaId) % gachaData.promiseTimes;
                string sShow = string.Empty;
                if (nCount > 1) {
                    sShow = AllTag.GachaPromiseNum.Replace("#num#", nCount.ToString());
                } else {
                    sShow = AllTag.GachaPromiseNow;
                }
                sShow = sShow.Replace("『", "[FF2F64]");
                sShow = sShow.Replace("』", "[-]");
                sShow = "[4E4E4E]" + sShow + "[-]";
                LabelPromise.text = sShow;
            } else {
                LabelPromise.text = AllTag.GachaNoneContent;
            }
        } else {
            LabelPromise.text = string.Empty;
        }
        // 卷轴数量
        int nNum = 0;
        // The ticket label fills #num# with the held count and #name# with the article name.
        BaseArticle article = BaseArticle.GetBaseArticleById(gachaData.ticketId);
        nNum = Storage.GetStorageCount("ART", gachaData.ticketId);
        string sMsg = AllTag.GachaTicketNum.Replace("#num#", nNum.ToString());
        sMsg = sMsg.Replace("#name#", article.name);
        LabelTicket.text = sMsg;

        // 消耗图标
        if (nNum > 0) {
            EnjoyAsset.DestroyTexture(GachaType.mainTexture);
            GachaType.mainTexture = (Texture)EnjoyAsset.GetDemoPictureById(article.type, article.id);
            LabelCost.text = string.Empty;
            GachaType.transform.localPosition = new Vector3(30, GachaType.transform.localPosition.y, 0);
        } else {
            // With no tickets, the price of one ticket from the store is shown with a Coin or Gem
            // icon; without a store item, the icon and label stay as they were.
            BaseStoreItem sItem = BaseStoreItem.getItemByTypeTypeId("ART", gachaData.ticketId, 1);
            if (sItem != null) {
                switch (sItem.currency) {
                    case "Coin":
                        GachaType.mainTexture = Resources.Load<Texture2D>("Ui/Icon/UI_Coin");
                        break;
                    case "Gem":
                        GachaType.mainTexture = Resources.Load<Texture2D>("Ui/Icon/UI_Gem");
                        break;
                }
                LabelCost.text = sItem.price.ToString();
                GachaType.transform.localPosition = new Vector3(15, GachaType.transform.localPosition.y, 0);
            }
        }
    }

    // 得到现在抽卡的gacha信息
    public BaseGacha GetNowGachaData() {
        return gachaData;
    }

    // 抽卡结果
    private BaseGachaItem gachaResult;
    private RewardObject.REWARD_SATAUS gachaStatus;

    // 点击抽卡
    void ClickGacha() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
        bool isCanGacha = false;
        int nCount = 0;
        nCount = Storage.GetStorageCount("ART", gachaData.ticketId);

        if (nCount > 0) {
            isCanGacha = true;
            confirmType = gachaData.ticketId;
            confirmCost = 1;
        } else {
            BaseStoreItem sItem = BaseStoreItem.getItemByTypeTypeId("ART", gachaData.ticketId, 1);
            if (sItem != null) {
                switch (sItem.currency) {
                    case "Coin":
                        if (Player.myPlayer.gameCoin >= sItem.price) {
                            isCanGacha = true;
                            confirmType = sItem.currency;
                            confirmCost = sItem.price;
                        } else { // 需要跳转界面
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent,
                                                        AllTag.ButtonOK, AllTag.ButtonCancel, new EnjoyParameters.OnCompletedWithIntager(this.ConfrimAddCoin));
                        }
                        break;
                    case "Gem":
                        if (Player.myPlayer.enjoyCoin >= sItem.price) {
                            isCanGacha = true;
                            confirmType = sItem.currency;
                            confirmCost = sItem.price;
                        } else { // 需要跳转界面
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent,
                                                        AllTag.ButtonOK, AllTag.ButtonCancel, new EnjoyParameters.OnCompletedWithIntager(this.ConfrimAddGem));
                        }
                        break;
                }
            }
        }

        if (isCanGacha) {
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.GachaConfirmSubject, AllTag.GachaConfirmContent, AllTag.ButtonOK, AllTag.ButtonCancel, new EnjoyParameters.OnCompletedWithIntager(this.ConfrimGacha));
        }
         
    }

    /// <summary>
    /// Set by ClickGacha and read by ConfrimGacha once the popup closes.
    /// </summary>
    string confirmType = ""; // 购买的类型
    int confirmCost = 0; // 需要的花费
    // 确认抽卡
    void ConfrimGacha(int sel) {
        // Any answer other than 1 cancels without drawing.
        switch (sel) {
            case 1: // 确认
                CaculateGachaResult(confirmType, confirmCost, 1);
                break;
        }
    }

    /// <summary>
    /// OK opens the store page AddCoin (AddGem below), and updateAfterStre refreshes the title bar
    /// when the store calls back.
    /// </summary>
    void ConfrimAddCoin(int sel) {
        switch (sel) {
            case 1: // 确认
                UiStore.uiStore.OpenGui("AddCoin", null, new UiStore.OnCompleted(this.updateAfterStre));
                break;
        }
    }
    void ConfrimAddGem(int sel) {
        switch (sel) {
            case 1: // 确认
                UiStore.uiStore.OpenGui("AddGem", null, new UiStore.OnCompleted(this.updateAfterStre));
                break;
        }
    }

    private void updateAfterStre() {
        if (UiGacha.uiGacha != null) {
            UiGacha.uiGacha.titleInfo.updateInfo();
        }
    }

    // 如果有的话，跳转去前作故事
    private void ClickPrecede() {
        // The story path is Gacha/Story/ plus rewardId. The version comes from the matching event
        // in BaseGacha.arryEvents and defaults to 1. isFromGacha is set before the story starts,
        // and UiGacha.CompletedReadGachaStory runs when it ends.
        if (precede != null) {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
            UiGacha.isFromGacha = true;
            string storyPath = "Gacha/Story/" + precede.rewardId;
            int nVer = 1;
            BaseEvent curEvent = BaseEvent.GetEventById(precede.rewardId, BaseGacha.arryEvents);
            if (curEvent != null) {
                nVer = curEvent.eventVer;
            }
            UiTalk.CallStory(true, storyPath, new EnjoyParameters.OnCompleted(UiGacha.CompletedReadGachaStory), null, precede.rewardId, nVer);
        }
    }

    void OnDestroy() {
        // Frees the icon texture, which may be a ticket picture taken from EnjoyAsset.
        if (GachaType != null) {
            EnjoyAsset.DestroyTexture(GachaType.mainTexture);
        }
    }
}
