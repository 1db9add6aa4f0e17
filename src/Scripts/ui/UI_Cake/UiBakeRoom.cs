/*
 * Runs the bake-preparation screen for one recipe in one oven; both are chosen through the static
 * nowBakeIndex and recipeNow before openGui is called. openGui builds the room from a prefab and
 * wires its buttons, enviromentSet loads the oven and the recipe level, and uiResultExpect draws
 * the starting skill bar, stars, costs and tip. Adding or removing a material goes through
 * updateSkillBar, which recalculates the praise bonus, resizes the bar and spawns or destroys star
 * markers. updateResultExpect refreshes the cost, experience and subspecies-chance labels. Baking
 * charges the player and starts the oven; closing adds the slotted materials to storage and
 * returns to the room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/UiBakeRoom")]
public class UiBakeRoom : MonoBehaviour {

    /// <summary>
    /// Set in Start to the most recent instance, giving other UI code a global handle.
    /// </summary>
    public static UiBakeRoom uiBakeRoom = null;

    //warning: for Inspector use
    public GameObject prefabRoom = null;
    //warning: for Inspector use
    public GameObject prefabBarStar = null;
    //warning: for Inspector use
    public GameObject preSubspeciesEffect;

    //warning: for NOT Inspector use
    private GameObject uiRoom = null;

    //烤箱的編號 進入UI RoomBakeRoom前，必需先設置static
    public static int nowBakeIndex;

    //食譜 進入UI RoomBakeRoom前，必需先設置static
    public static BaseRecipe recipeNow;

    //玩家資訊
    public UiTitlePlayerInfo titleInfo;

    /// <summary>
    /// Coin price of this bake; uiResultExpect zeroes it, and startBake subtracts it from the
    /// player's gameCoin.
    /// </summary>
    public int costCoinCnt = 0;

    /// <summary>
    /// Gem price of this bake; uiResultExpect zeroes it, and startBake subtracts it from the
    /// player's enjoyCoin.
    /// </summary>
    public int costGemCnt = 0;

    //這次的結果 可獲得烘培經驗
    public int bakeExpCnt = 0;

    //技能加成
    private int extraSkill = 0;

    //技能Bar上的星數 for 新食譜時計算獲得新星用
    private int tempStar;

    //額外稱讚
    private int extraPraise = 0;

    //配方等級
    private int recipeLV=0;

    //額外稱讚次數
    private int extraTimes;

    //快樂餅乾圖示
    private GameObject iconHappyCookie;

    /// <summary>
    /// Oven at nowBakeIndex, fetched in enviromentSet; its level is passed to UiMatInfo and selects
    /// the experience entry.
    /// </summary>
    private Oven nowOven;
    //每顆星的陣列
    private System.Collections.ArrayList skillStar; 

    /// <summary>
    /// Skill bar scale: each star adds (512 / 3) * 2 = 170 * 2 = 340 units, because the division is
    /// done on integers.
    /// </summary>
    private int barMax = 512;

	// Use this for initialization
	void Start () {
        uiBakeRoom = this;
        // The bubble table is static, so it is loaded only once across instances.
        if (BaseBakeBubble.arryInfo == null)
        {
            BaseBakeBubble.LoadXml("dao/BaseBakeBubble");
        }
    }

    public void openGui()
    {
        // Room objects are hidden here and shown again in GotoRoom.
        UiRoom.ActiveRoomObject(false);
        uiRoom = NGUITools.AddChild(gameObject, prefabRoom);
        UiRoom.fromWhere = UiRoom.FromWhere.FromBakeRoomNo;

        UIButton btnCancel = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnClose");
        EventDelegate.Add(btnCancel.onClick, ClickClose);
        // Escape and the close button share ClickClose, which removes this escape handler again.
        EnjoyEscape.addEscapeEvent(ClickClose);

        UIButton btnBake = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnStartBake");
        UILabel startBakeLabel = EnjoyGameObject.GetComponent<UILabel>(btnBake.gameObject, "Label_Info");
        startBakeLabel.text = AllTag.BaketMsgStartBake;
        EventDelegate.Add(btnBake.onClick, ClickBake);

        //增加食譜名稱
        UIPanel uiPanelTop = EnjoyGameObject.GetComponent<UIPanel>(gameObject, "UiPanelTop");
        // Places the top panel at half the screen height minus 64.
        uiPanelTop.gameObject.transform.localPosition = new Vector2(0, ScreenScale.screenHeight / 2 - 64);
        EnjoySubject enjoySubject=EnjoyGameObject.GetComponent<EnjoySubject>(uiPanelTop.gameObject, "EnjoySubject");
        enjoySubject.OpenGui(AllTag.RecipeMsgAddToBake);

        titleInfo = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(uiPanelTop.gameObject, "UiTitlePlayerInfo");
        titleInfo.OpenGui("UiBakeRoom");

        //設定快樂餅乾
        iconHappyCookie = EnjoyGameObject.getChildGameObject(uiRoom,"UiPanelMatInfo/TextureHappyCookie");
        iconHappyCookie.SetActive(false);

        //設定技能Bar上的文字
        Transform skillobj = uiRoom.transform.Find("UiPanelMatInfo/SkillBar/LabelSkill");
        UILabel labelSkill = skillobj.GetComponent<UILabel>();
        labelSkill.text = AllTag.BaketMsgSkill;

        //load結束
        UiLoading.Ending(null, null);

        // The order matters: enviromentSet sets nowOven and recipeLV, and uiResultExpect and
        // updateResultExpect both read them.
        enviromentSet();
        uiResultExpect();
        UiRoom.uiRoom.CreateSubspeciesNewHand(gameObject, recipeNow.id);
    }

    /// <summary>
    /// 開始烘培
    /// </summary>
    private void startBake()
    {
        Player.myPlayer.enjoyCoin = Player.myPlayer.enjoyCoin - costGemCnt;
        Player.myPlayer.gameCoin = Player.myPlayer.gameCoin - costCoinCnt;

        int spendSecondNow = 0;

        // When this cooldown check passes, bake time is capped at bakeHelpTime. With a 300 s help
        // time, a 600 s recipe bakes in 300 s and a 200 s recipe keeps its 200 s.
        if (Player.myPlayer.IsCoolDownTimeIndexOf("_Helping", BaseParameters.coolDownMasterHelping, 0))
        {
            if (recipeNow.spendSecond < BaseParameters.bakeHelpTime)
            {
                spendSecondNow = recipeNow.spendSecond;
            }
            else
            {
                spendSecondNow = BaseParameters.bakeHelpTime;
            }
        }
        else
        {
            spendSecondNow = recipeNow.spendSecond;
        }

        //求配方加成後的.是否拿到快樂餅乾
        int rate1=0;
        //求配方加成後的.是否拿到快樂餅乾
        int rate2=0;
        // Subspecies rates apply only from recipe level 1 and level 2 upward, and they are
        // truncated to whole numbers before being passed to the oven.
        if (recipeLV >= 1)
        {
            rate1 = (int)UiMatInfo.uiMatInfo.GetSubspeciesRate(1);
        }
        if (recipeLV >= 2)
        {
            rate2 = (int)UiMatInfo.uiMatInfo.GetSubspeciesRate(2);
        }
        // Material skill and item praise are sent to the oven as one combined bonus.
        Oven.startOven(nowBakeIndex, recipeNow.id, UiMatInfo.arrayStrg, spendSecondNow, (extraSkill + extraPraise), bakeExpCnt, costCoinCnt, costGemCnt, rate1, rate2);
    }

    /// <summary>
    /// 初始化物品欄
    /// </summary>
    private void enviromentSet()
    {
        // Reset so that the first updateSkillBar call treats any extra-praise count as new.
        extraTimes = 0;
        //烤箱模式
        nowOven = Oven.getOvenByIndex(nowBakeIndex);

        UiMatInfo matInfo = uiRoom.transform.Find("UiPanelMatInfo").GetComponent<UiMatInfo>();
        if (matInfo != null)
        {
            matInfo.openGui(nowOven.level);
        }
        //食譜圖片
        UIPanel uiPanelMat = EnjoyGameObject.GetComponent<UIPanel>(gameObject, "UiPanelMatInfo");
        UITexture textOrigin = EnjoyGameObject.GetComponent<UITexture>(uiPanelMat.gameObject.transform.Find("TextureDemo").gameObject, "TextureDemo");
        //歡迎點擊放大
        UIButton btnCookie = textOrigin.gameObject.GetComponent<UIButton>();
        // Tapping the recipe picture opens the recipe detail view.
        EventDelegate.Add(btnCookie.onClick, clickCookie);
        if (recipeNow != null && textOrigin != null)
        {
            textOrigin.mainTexture = EnjoyAsset.GetTexture("Cookie", recipeNow.id, null);
        }
        //頭部的配方
        UiMaterialMenu materialMenu = uiRoom.transform.Find("UiPanelTop/UiMaterialMenu").GetComponent<UiMaterialMenu>();
        if (materialMenu != null)
        {
            materialMenu.PopUi("open", recipeNow.id);
        }
        // recipeLV, derived from the recipe's praise, controls the subspecies rates, the
        // happy-cookie icon, extra praise and the tip text.
        recipeLV = BaseRecipeLV.getPraiseLv(recipeNow.praise);
    }

    //點擊放大
    private void clickCookie()
    {
        if (UiRecipeDetail.uiRecipeDetail != null)
        {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
            UiRecipeDetail.uiRecipeDetail.openGui(recipeNow);
        }
    }

    /// <summary>
    /// 預期結果
    /// </summary>
    private void uiResultExpect()
    {
        costCoinCnt = 0;
        costGemCnt = 0;
        extraSkill = 0;
        // Experience is indexed by oven level, so level 1 reads exp[0]; the string is parsed to an
        // int.
        bakeExpCnt = int.Parse(recipeNow.exp[nowOven.level - 1]);

        // The marker list starts empty here; every marker spawned later is appended, so the newest
        // is always last.
        skillStar = new System.Collections.ArrayList();
        //取得目前是幾星級,取得之數量
        float bubbleStar = BaseRecipeLV.getPraiseStar(recipeNow.praise + extraSkill);

        //求得技能條之bar大小
        float barSize = (barMax / 3) * bubbleStar * 2;
        // extraSkill was just zeroed, so this is the recipe's base star value at 340 units per
        // star with a 1-unit minimum. For example, 1.5 stars gives 170 * 1.5 * 2 = 510.
        if (barSize < 1)
        {
            barSize = 1;
        }
        GameObject skillOBJ = uiRoom.transform.Find("UiPanelMatInfo/SkillBar").gameObject;

        UIPanel barBlue = EnjoyGameObject.GetComponent<UIPanel>(skillOBJ, "BarBlue");
        if (barBlue != null)
        {
            barBlue.baseClipRegion = new Vector4(0, 0, barSize, 64);
        }

        //求出技能星之位置
        int[] posStar = null;

        //取整數 表示有幾顆星
        int intStar=Mathf.FloorToInt(bubbleStar);
        // tempStar records how many stars are currently shown, so updateSkillBar can tell when the
        // count changes.
        tempStar = intStar;
        // Markers here are cumulative: one star shows 1 marker, two stars show 3 (the first plus
        // two for the second level), and three stars show 6.
        switch (intStar)
        {
            case 1:
                posStar = new int[1] { -165};
                break;
            case 2:
                posStar = new int[3] { -165, -20, 25};
                break;
            case 3:
                posStar = new int[6] { -165, -20, 25, 125, 163, 208 };
                break;
        }
        if (intStar > 0)
        {
            for (int i = 0; i < posStar.Length; i++)
            {
                GameObject starOBJ = NGUITools.AddChild(skillOBJ, prefabBarStar);
                starOBJ.transform.localPosition = new Vector2(posStar[i], 2);
                //組合一星之大家集，為新星用
                skillStar.Add(starOBJ);
            }
        }

        updateResultExpect();
        updateTip("tip");
    }

    /// <summary>
    /// 更新技能條(烘培)
    /// </summary>
    public void updateSkillBar(BaseMaterial mat,bool isAdd) 
    {
        //額外加的
        System.Collections.ArrayList tempCompos = recipeNow.arryCompose;
        // Only the first matching composition in each list counts, so a material present in both
        // lists adds its skillAdd twice. Adding and then removing the same material cancel out.
        for (int i = 0; i < tempCompos.Count; i++)
        {
            BaseComposition bc = (BaseComposition)tempCompos[i];
            if (mat.id == bc.id)
            {
                if (isAdd)
                {
                    extraSkill += bc.skillAdd;
                }
                else
                {
                    extraSkill -= bc.skillAdd;
                }
                break;
            }
        }
        System.Collections.ArrayList tempExtraCompos = recipeNow.arryExtraCompose;
        for (int i = 0; i < tempExtraCompos.Count; i++)
        {
            BaseComposition bc = (BaseComposition)tempExtraCompos[i];
            if (mat.id == bc.id)
            {
                if (isAdd)
                {
                    extraSkill += bc.skillAdd;
                }
                else
                {
                    extraSkill -= bc.skillAdd;
                }
                break;
            }
        }

        //求配方上的要素
        BaseComposition element = recipeNow.getComposById(recipeNow.element1);
        
        // Extra praise counts only while the player holds a BakeSpecial item and recipeLV is above
        // 0; otherwise extraTimes drops to 0. Each use adds element1's skillAdd, so 2 uses with a
        // skillAdd of 5 give 10.
        int times = UiMatInfo.uiMatInfo.GetExtraPraiseTimes();
        if (extraTimes != times) 
        {
            //有道具才播
            int cnt = Storage.GetStorageCount("ITEM", "BakeSpecial");
            // The effect plays only when the count rises, not when it falls.
            if (times > extraTimes && cnt > 0 && recipeLV>0)
            {
                //播放DNA動畫
                showExtraPraiseEffect();
            }
            extraTimes = UiMatInfo.uiMatInfo.GetExtraPraiseTimes();
            if (cnt == 0 || recipeLV<1) 
            {
                extraTimes = 0;
            }
        }
        //用道具point去增加稱讚
        extraPraise = extraTimes * element.skillAdd;

        
        //取得目前是幾星級,取得之數量
        float bubbleStar = BaseRecipeLV.getPraiseStar(recipeNow.praise+extraSkill+extraPraise);
        //求得技能條之bar大小
        GameObject skillOBJ = uiRoom.transform.Find("UiPanelMatInfo/SkillBar").gameObject;
        UIPanel barBlue = EnjoyGameObject.GetComponent<UIPanel>(skillOBJ, "BarBlue");
        // Uses the same 340-units-per-star sizing as uiResultExpect, but now includes the material
        // and item bonuses.
        float barSize = (barMax / 3) * bubbleStar * 2;
        if (barSize < 1)
        {
            barSize = 1;
        }
        if (barBlue != null)
        {
            barBlue.baseClipRegion = new Vector4(0, 0, barSize, 64);
        }
        //求出技能星之位置
        int[] posStar = null;
        //大於1時 product星之陣列
        int intStar = Mathf.FloorToInt(bubbleStar);
        // Unlike uiResultExpect, each array holds only the markers that belong to that star level:
        // 1, 2 or 3 of them.
        switch (intStar)
        {
            case 1:
                posStar = new int[1] { -165 };
                break;
            case 2:
                posStar = new int[2] { -20, 25 };
                break;
            case 3:
                posStar = new int[3] { 125, 163, 208 };
                break;
        }
        //湧出新的星星
        if (tempStar != intStar)
        {
            //typical all star
            if (intStar > tempStar)
            {

                // Plays one upgrade sound per star level, with the later sounds delayed in 0.2 s
                // steps.
                switch (intStar)
                {
                    case 1:
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Upgraded_star_01");
                        break;
                    case 2:
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Upgraded_star_02");
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Upgraded_star_03", 1, null, true, 0.2f);
                        break;
                    case 3:
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Upgraded_star_04");
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Upgraded_star_05", 1, null, true, 0.2f);
                        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Upgraded_star_06", 1, null, true, 0.4f);
                        break;
                }

                // Spawns intStar markers at the new level's positions. Each starts at zero width
                // and grows through SkillStarEffect, staggered by 0.2 s.
                for (int i = 0; i < Mathf.Floor(bubbleStar); i++)
                {

                    GameObject starOBJ = NGUITools.AddChild(skillOBJ, prefabBarStar);
                    //組合星之大家集
                    skillStar.Add(starOBJ);
                    starOBJ.transform.localPosition = new Vector2(posStar[i], 2);
                    starOBJ.transform.localScale = new Vector2(0, 1);

                    starOBJ.GetComponent<SkillStarEffect>().openGui(i * 0.2f);
                }
            }
            else
            {
                //當技能消失時 刪除星星
                for (int i = 0; i < tempStar; i++)
                {
                    // Removes the newest tempStar markers, which are the ones added when that
                    // level was reached. For example, rising from 1 star (1 marker) to 2 adds 2
                    // markers for 3 in all; dropping back destroys the last 2, and RemoveRange(1,
                    // 2) leaves only the first.
                    Destroy((GameObject)skillStar[skillStar.Count - 1 - i]);
                }
                skillStar.RemoveRange(skillStar.Count - 1 - (tempStar - 1), tempStar);
            }
            //設置星星的數量
            tempStar = intStar;
        }
        updateTip("tip");
    }

    /// <summary>
    /// 更新預期結果
    /// </summary>
    public void updateResultExpect()
    {
        GameObject uiPanelMat = uiRoom.transform.Find("UiPanelMatInfo").gameObject;
        GameObject uiExpectObj = EnjoyGameObject.getChildGameObject(uiRoom, "UiResultExpect");
        UILabel costCoinLabel = EnjoyGameObject.GetComponent<UILabel>(uiExpectObj, "Label_Coin");
        UILabel costGemLabel = EnjoyGameObject.GetComponent<UILabel>(uiExpectObj, "Label_Gem");
        UILabel ebookNumberLabel = EnjoyGameObject.GetComponent<UILabel>(uiExpectObj, "Label_Exp");
        UILabel subscpeciesRateInfoLabel = EnjoyGameObject.GetComponent<UILabel>(uiPanelMat, "LabelSubRate");
        // Costs above zero are shown as negative amounts.
        if (costCoinCnt > 0)
        {
            costCoinLabel.text = "-" + costCoinCnt.ToString();
        }
        else
        {
            costCoinLabel.text = costCoinCnt.ToString();
        }
        if (costGemCnt > 0)
        {
            costGemLabel.text = "-" + costGemCnt.ToString();
        }
        else
        {
            costGemLabel.text = costGemCnt.ToString();
        }
        ebookNumberLabel.text = AllTag.MessageExp + "+" + bakeExpCnt.ToString();

        subscpeciesRateInfoLabel.text = string.Empty;


        int cnt = Storage.GetStorageCount("ITEM", "BakeSpecial");

        float persents = 0;
        if(UiMatInfo.uiMatInfo != null) {
            float oldP = 0;
            float newP = 0;
            if (recipeLV >= 1)
            {
                oldP = UiMatInfo.uiMatInfo.GetSubspeciesRate(1);
            }
            if (recipeLV >= 2) 
            {
                newP = UiMatInfo.uiMatInfo.GetSubspeciesRate(2);
            }
            // Combines the two chances into the chance that at least one applies. For example,
            // oldP 20 and newP 10 give 10 + 90 * 20 / 100 = 28.
            persents = newP + (100 - newP) * oldP / 100;
        }
        // The chance text and the happy-cookie icon appear only when the player has a BakeSpecial
        // item and recipeLV is above 0.
        if (cnt > 0 && recipeLV>0)
        {
            iconHappyCookie.SetActive(true);
            subscpeciesRateInfoLabel.text = AllTag.SubspeciesRate.Replace("#num#", persents.ToString());
            //設定招牌派配方之產出機會
        }
        else
        {
            iconHappyCookie.SetActive(false);
        }

    }

    /// <summary>
    /// Click the bake.
    /// </summary>
    public void ClickBake()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_Bake");
        // FromBakeRoom marks a bake, as distinct from the FromBakeRoomNo value set when the screen
        // opens.
        UiRoom.fromWhere = UiRoom.FromWhere.FromBakeRoom;
        startBake();
    }

    public void closeGui()
    {
        // Slotted materials are added to storage before leaving without baking.
        restoreStrg();
        UiLoading.Beginning("alpha", GotoRoom);

    }
    private void ClickClose()
    {
        EnjoyEscape.eventRemove();
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
        restoreStrg();
        UiLoading.Beginning("alpha", GotoRoom);

    }

    /// <summary>
    /// 還原
    /// </summary>
    private void restoreStrg()
    {
        // Each non-null slot adds its strgCnt of that material to MAT storage; empty slots are
        // skipped.
        for (int i = 0; i < UiMatInfo.arrayStrg.Length; i++)
        {
            BubbleStrg mat = UiMatInfo.arrayStrg[i];
            if (mat != null)
            {

                BaseMaterial mas = BaseMaterial.getInfoByID(mat.matId);
                Storage.AddStorage("MAT", mas.id, mat.strgCnt);
            }
        }
    }

    //特別之外之誕生表達.(特別之外, Special additional)
    private void showExtraPraiseEffect()
    {
        UIPanel uiPanelMat = EnjoyGameObject.GetComponent<UIPanel>(gameObject, "UiPanelMatInfo");
        GameObject textOrigin = uiPanelMat.gameObject.transform.Find("TextureDemo").gameObject;
        // The effect is parented to the recipe picture.
        GameObject effectObj = NGUITools.AddChild(textOrigin, preSubspeciesEffect);
    }

    public void GotoRoom()
    {
        if (uiRoom != null)
        {
            // Destroys the room built in openGui, then undoes openGui's hiding of the room
            // objects.
            NGUITools.Destroy(uiRoom);
            uiRoom = null;
        }

        UiLoading.Ending(null, null);
        UiRoom.ActiveRoomObject(true);
        UiRoom.isPauseEventCheck = false;
        UiRoom.uiRoom.BackFromRecipe();
    }


    public int GetNowStars() 
    {
        // Unlike updateSkillBar, this leaves out extraPraise, so item praise does not count toward
        // the star count returned here.
        float bubbleStar = BaseRecipeLV.getPraiseStar(recipeNow.praise + extraSkill);
        int intStar = Mathf.FloorToInt(bubbleStar);
        Debug.Log("取得現在的星等.intStar=" + intStar);
        return intStar;
    }


    /// <summary>
    /// 判斷是否跳出提示語
    /// </summary>
    /// <param name="type"></param>
    public void updateTip(string type) 
    {
        UILabel labelTip = EnjoyGameObject.GetComponent<UILabel>(uiRoom, "LabelTip");
 
        TweenScale tween = null;
        switch (type) 
        {
            case "tip":
                // The "tip" message appears only while no recipe material adds skill; once one
                // does, the tip is cleared.
                if (extraSkill == 0)
                {
                    //首先判斷有沒有道具
                    int cnt = Storage.GetStorageCount("ITEM", "BakeSpecial");
                    int subSpeciesCnt = BaseRecipe.getSubspeciesCntByID(recipeNow.id);
                    if (cnt > 0)
                    {
                        // Priority order: the subspecies mission tip first, then tip 2 for a
                        // single subspecies at recipeLV 2 or higher, then tip 1 at level 1 or
                        // higher, and otherwise the locked tip.
                        if (BaseMission.IsSubspeciesMisson(recipeNow.id))
                        {

                            labelTip.text = AllTag.BaketSpecialMsgTip;
                        }
                        else if (subSpeciesCnt == 1 && recipeLV >= 2)
                        {
                            labelTip.text = AllTag.BaketSpecialMsgTip2;
                            //做發展中之克隆蛋糕 type2
                        }
                        else if (recipeLV >= 1) {
                            labelTip.text = AllTag.BaketSpecialMsgTip1;
                            //做發展中之克隆蛋糕 type1
                        }else
                        {
                            labelTip.text = AllTag.BaketSpecialLockTip;
                        }
                    }
                    else
                    {
                        labelTip.text = AllTag.BaketMsgAddTip;
                    }
                }
                else 
                {
                    labelTip.text = string.Empty;
                }
            break;
            case "bubbleFull":
                labelTip.text = AllTag.BaketMsgBubbleFull;
                    // Pops the message from 1.2 down to normal scale over 0.3 s, and
                    // WaitAndInitTip clears it 0.6 s later. Any other type value leaves the tip
                    // unchanged.
                    tween=TweenScale.Begin(labelTip.gameObject, 0.3f, new Vector2(1,1));
                    tween.from=new Vector2(1.2f,1.2f);
                    tween.method=UITweener.Method.EaseInOut;
                    StartCoroutine(WaitAndInitTip(0.6f));
            break;
            case "typeFull":
                labelTip.text = AllTag.BaketMsgTypeFull;
                    tween=TweenScale.Begin(labelTip.gameObject, 0.3f, new Vector2(1,1));
                    tween.from=new Vector2(1.2f,1.2f);
                    tween.method=UITweener.Method.EaseInOut;
                    StartCoroutine(WaitAndInitTip(0.6f));
            break;
        }
    }
    IEnumerator WaitAndInitTip(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // GotoRoom may destroy the room during the wait, so the label is looked up again and
        // checked before clearing.
        if (uiRoom != null)
        {
            UILabel labelTip = EnjoyGameObject.GetComponent<UILabel>(uiRoom, "LabelTip");
            if (labelTip != null)
            {
                labelTip.text = string.Empty;
            }
        }
    }
}
