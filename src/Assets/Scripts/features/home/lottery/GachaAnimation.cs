/*
 * Runs a slot-machine style gacha reveal and then shows the drawn item with options to draw again
 * or leave. openGui stores the draw and sets the reels idling, and clickBar pulls the lever. The
 * tween finish callbacks then chain startAnim, headTween, finishZoom, showEgg and, on the egg
 * click, showResult; addCloseEven fires 1.2 s later to add the Again and Leave buttons. clickSkip
 * clears the running tweens and jumps straight to the egg, and the isSkip flag makes every
 * callback still pending return early. Textures loaded for the result and the cost icon are held
 * in fields and released when replaced or when the object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GachaAnimation : MonoBehaviour
{
    /// <summary>
    /// Set in openGui and set back to null in clickCloseGacha.
    /// </summary>
    public static GachaAnimation uiGachaAnimation = null;
    public GameObject prefebGachaResult = null;
    public GameObject particalConfetti = null;
    public GameObject prefabNotify = null;

    private BaseGachaItem gachaItem;
    /// <summary>
    /// Only clickCloseGacha invokes it, after this object is destroyed.
    /// </summary>
    private EnjoyParameters.OnCompleted funBack = null;
    private GameObject gachaResult = null;
    private BaseGacha gachaData = null;
    /// <summary>
    /// Chooses the extra result line: Gift adds the storage-full note, Double adds the
    /// double-reward item name.
    /// </summary>
    private RewardObject.REWARD_SATAUS gachaStatus;
    private UIButton btnSkip;
    /// <summary>
    /// Set by clickSkip and read by clickBar, startAnim, headTween and finishZoom so late tween
    /// callbacks stop; showEgg clears it.
    /// </summary>
    private bool isSkip;

    /// <summary>
    /// Both textures come from EnjoyAsset, are destroyed before being replaced, and are destroyed
    /// again in OnDestroy.
    /// </summary>
    private Texture2D demoImg = null;
    private Texture2D costImg = null;

    /// <summary>
    /// Child object names, each carrying a Spin component; openGui and startAnim look all six up by
    /// these names.
    /// </summary>
    private string[] btnName = new string[] { "TextureGacha0", "TextureGacha1", "TextureGacha2", "TextureGacha3", "TextureGacha4", "TextureGacha5" };
    private UIButton btnAgain;
    private UIButton btnLeave;
    private UIButton btnRead;

    public void openGui(BaseGacha gachaData, BaseGachaItem item, RewardObject.REWARD_SATAUS status, EnjoyParameters.OnCompleted back)
    {
        GachaAnimation.uiGachaAnimation = this;

        if (btnSkip == null)
        {
            btnSkip = transform.Find("BtnSkip").GetComponent<UIButton>();
        }

        btnSkip.gameObject.SetActive(true);
        EventDelegate.Add(btnSkip.onClick, clickSkip);

        // Hides the spotlight and the egg by zero scale; finishZoom and showEgg later restore them
        // to scale 1.
        init();

        this.gachaItem = item;
        this.funBack = back;
        this.gachaData = gachaData;
        this.gachaStatus = status;

        for (int i = 0; i < btnName.Length; i++)
        {
            Spin spin = EnjoyGameObject.GetComponent<Spin>(this.gameObject, btnName[i]);

            // The integer Random.Range(0, 7) gives 0 to 6, so the idle reel speed is 0.00 to 0.06
            // rotations per second about Z.
            spin.rotationsPerSecond = new Vector3(0, 0, UnityEngine.Random.Range(0, 7) / 100.0f);
        }
    }

    /// <summary>
    /// isSkip is set first so that the startAnim call below only changes music, sound and reel
    /// speed before returning.
    /// </summary>
    private void clickSkip()
    {
        isSkip = true;

        UITexture bar = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "TextureBar");
        TweenRotation barTween = bar.GetComponent<TweenRotation>();

        if (barTween != null)
        {
            // Resetting before destroying leaves the lever in its starting pose.
            barTween.Reset();
            NGUITools.Destroy(barTween);
        }

        GameObject head = transform.Find("TextureRole/TextureRoleHead").gameObject;
        // Forces the head and role into the poses the skipped tweens would have ended in: head
        // upright, role at the 1.3 zoom.
        head.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        TweenRotation headTween = head.GetComponent<TweenRotation>();

        if (headTween != null)
        {
            NGUITools.Destroy(headTween);
        }

        GameObject role = transform.Find("TextureRole").gameObject;
        role.transform.localScale = new Vector2(1.3f, 1.3f);
        TweenScale roleTween = role.GetComponent<TweenScale>();
        NGUITools.Destroy(roleTween);

        GameObject spot = transform.Find("TextureSpotLight").gameObject;
        // Scale 1 makes the spotlight visible, as finishZoom would.
        spot.transform.localScale = new Vector2(1, 1);
        TweenAlpha spotTween = TweenAlpha.Begin(spot, 0.1f, 1.0f);
        NGUITools.Destroy(spotTween);

        // startAnim starts the music, mixer sound and fast reels; showEgg then shows the egg at
        // once.
        startAnim();
        showEgg();

        // Stops the mixer loop that startAnim started just above, since the zoom that would end it
        // in finishZoom never runs.
        EnjoySound.StopSounds(EnjoySound.SoundType.SoundUi, "SP_SFX_Mixer");
    }

    public void clickBar()
    {
        // Once the egg is shown isSkip is false again, so this guard only blocks pulls while a
        // skip is being processed.
        if (isSkip)
        {
            return;
        }


        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Slot_lever", 1, null, true);

        UITexture bar = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "TextureBar");
        TweenRotation barTween = bar.GetComponent<TweenRotation>();

        // Reset returns the lever tween to its start so every pull plays the full swing; startAnim
        // runs when it finishes.
        barTween.Reset();

        barTween.PlayForward();
        EventDelegate.Add(barTween.onFinished, startAnim);
    }

    private void startAnim()
    {
        // Game music and a looping mixer sound run until finishZoom or clickSkip stops the mixer
        // and showResult switches the music.
        EnjoyMusic.SetMusic("main", "SP_BGM_Battle_game", true);

        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Mixer", 2, null, true);

        Transform roleTransform = this.transform.Find("TextureRole");
        GameObject role = roleTransform.gameObject;
        GameObject head = this.transform.Find("TextureRole/TextureRoleHead").gameObject;

        for (int i = 0; i < btnName.Length; i++)
        {
            Spin spin = EnjoyGameObject.GetComponent<Spin>(this.gameObject, btnName[i]);

            // Fast reels: integer 50 to 69 divided by 100 gives 0.50 to 0.69 rotations per second.
            spin.rotationsPerSecond = new Vector3(0, 0, UnityEngine.Random.Range(50, 70) / 100.0f);
        }

        if (isSkip)
        {
            return;
        }

        // The head tilts to -12 degrees in 0.3 s and then headTween turns this same component into
        // a wobble.
        TweenRotation roleRotationTween = TweenRotation.Begin(head, 0.3f, Quaternion.Euler(new Vector3(0, 0, -12)));
        EventDelegate.Add(roleRotationTween.onFinished, headTween);

        // With the 1.5 s delay and 2 s duration, finishZoom is called about 3.5 s after the lever
        // finishes.
        TweenScale roleTween = TweenScale.Begin(role, 2.0f, new Vector2(1.3f, 1.3f));
        roleTween.method = UITweener.Method.EaseInOut;
        roleTween.delay = 1.5f;
        EventDelegate.Add(roleTween.onFinished, finishZoom);
    }

    /// <summary>
    /// Reuses the TweenRotation that TweenRotation.Begin put on the head instead of adding another.
    /// </summary>
    private void headTween()
    {
        if (isSkip)
        {
            return;
        }

        GameObject head = this.transform.Find("TextureRole/TextureRoleHead").gameObject;
        TweenRotation roleRotationTween = head.GetComponent<TweenRotation>();

        // Removed first because finishZoom later plays this same component as a one-shot tween;
        // without removal its finish would call this method again and restart the wobble.
        EventDelegate.Remove(roleRotationTween.onFinished, headTween);
        roleRotationTween.Reset();
        roleRotationTween.from = new Vector3(0, 0, -12);
        roleRotationTween.to = new Vector3(0, 0, 12);
        roleRotationTween.duration = 0.4f;
        // PingPong swings between -12 and 12 degrees, 0.4 s each way, until finishZoom changes the
        // style.
        roleRotationTween.style = UITweener.Style.PingPong;

        roleRotationTween.PlayForward();
    }

    private void finishZoom()
    {
        if (isSkip)
        {
            return;
        }

        EnjoySound.StopSounds(EnjoySound.SoundType.SoundUi, "SP_SFX_Mixer");

        GameObject head = transform.Find("TextureRole/TextureRoleHead").gameObject;
        TweenRotation roleRotationTween = head.GetComponent<TweenRotation>();

        // Switching to Once lets the head settle and finish instead of swinging forever; the start
        // angle stays at the -12 set by headTween.
        roleRotationTween.style = UITweener.Style.Once;

        roleRotationTween.to = new Vector3(0, 0, 0);
        roleRotationTween.method = UITweener.Method.BounceIn;
        roleRotationTween.duration = 1.0f;

        roleRotationTween.PlayForward();

        GameObject spot = transform.Find("TextureSpotLight").gameObject;
        spot.transform.localScale = new Vector2(1, 1);
        // The spotlight fades from 0 to full alpha over 0.8 s, and showEgg runs when the fade
        // ends.
        TweenAlpha spotTween = TweenAlpha.Begin(spot, 0.8f, 1.0f);
        spotTween.from = 0.0f;
        spotTween.method = UITweener.Method.EaseInOut;
        EventDelegate.Add(spotTween.onFinished, showEgg);
    }

    private void showEgg()
    {
        // Skipping no longer applies once the egg is on screen.
        btnSkip.gameObject.SetActive(false);
        isSkip = false;

        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Appearance_05", 1, null, true);

        Transform eggTransform = this.transform.Find("TextureRole/TextureEgg");
        GameObject egg = eggTransform.gameObject;

        egg.transform.localScale = new Vector2(1, 1);

        // Rare items always use one egg texture; other items pick one of four at random, since the
        // integer Range(0, 4) yields 0 to 3.
        if (gachaItem.isRare > 0)
        {
            egg.GetComponent<UITexture>().mainTexture = Resources.Load("Ui/Gacha/GachaBarEgg_Dither") as Texture2D;
        }
        else
        {
            string[] imgArry = new string[] { "GachaBaseEgg01_Dither", "GachaBaseEgg02_Dither", "GachaBaseEgg03_Dither", "GachaBaseEgg04_Dither" };
            egg.GetComponent<UITexture>().mainTexture = Resources.Load("Ui/Gacha/" + imgArry[UnityEngine.Random.Range(0, 4)]) as Texture2D;
        }
        UIButton btnEgg = egg.GetComponent<UIButton>();
        // The final true adds the handler as one-shot, so one egg click runs showResult once.
        EventDelegate.Add(btnEgg.onClick, showResult, true);

        TweenScale playTween = egg.GetComponent<TweenScale>();
        playTween.PlayForward();
    }

    private void showResult()
    {
        // Switches the music back to the player's current story track.
        EnjoyMusic.SetMusic("main", Player.myPlayer.storyId, true);
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Gatcha_Congrates_gift", 1, null, true);
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Save_button_changed_clothes", 1, null, true, 0.5f);


        Transform eggTransform = this.transform.Find("TextureRole/TextureEgg");
        GameObject egg = eggTransform.gameObject;

        // The scale tween is destroyed before zeroing the scale so the egg cannot grow back.
        NGUITools.Destroy(egg.GetComponent<TweenScale>());
        egg.transform.localScale = new Vector2(0, 0);


        // The result panel is a new child built from the prefab each time this method runs.
        gachaResult = NGUITools.AddChild(this.gameObject, prefebGachaResult);

        UITexture backTexture = EnjoyGameObject.GetComponent<UITexture>(gachaResult, "Subject");

        if (Global.Language == SystemLanguage.Japanese)
        {
            backTexture.mainTexture = Resources.Load("Ui/Gacha/UI_Gacha_rebon_JP") as Texture2D;
        }
        else
        {
            backTexture.mainTexture = Resources.Load("Ui/Gacha/UI_Gacha_rebon") as Texture2D;
        }

        btnAgain = EnjoyGameObject.GetComponent<UIButton>(gachaResult, "btnAgain");
        btnLeave = EnjoyGameObject.GetComponent<UIButton>(gachaResult, "btnLeave");
        btnRead = EnjoyGameObject.GetComponent<UIButton>(gachaResult, "btnRead");

        UILabel labelTips = EnjoyGameObject.GetComponent<UILabel>(gachaResult, "LabelResultInfo");

        UILabel finishLabel = EnjoyGameObject.GetComponent<UILabel>(btnLeave.gameObject, "LabelInfo");
        UILabel readLabel = EnjoyGameObject.GetComponent<UILabel>(btnRead.gameObject, "LabelInfo");

        finishLabel.text = AllTag.ButtonOK;
        readLabel.text = AllTag.GachaMsgReadStory;

        // All three buttons stay hidden until addCloseEven shows them after 1.2 s.
        btnAgain.gameObject.SetActive(false);
        btnLeave.gameObject.SetActive(false);
        btnRead.gameObject.SetActive(false);

        BaseParameters.CommonItemData itemData = BaseParameters.GetCommonItemData(gachaItem.itemType, gachaItem.itemId);

        bool isShowDoubleNotify = false;

        // When no item data is found only debug lines are written and the result label keeps its
        // prefab text.
        if (itemData != null)
        {
            string tips = itemData.name;

            // For example an item with count 3 reads "Name x 3".
            if (gachaItem.itemCount > 1)
            {
                tips = tips + " x " + gachaItem.itemCount;
            }

            if (gachaStatus == RewardObject.REWARD_SATAUS.Gift)
            {
                tips = tips + "\n" + AllTag.GachaMsgStorageFull;
            }
            else if (gachaStatus == RewardObject.REWARD_SATAUS.Double)
            {
                isShowDoubleNotify = true;
                BaseArticle doubleItem = BaseArticle.GetBaseArticleById(gachaData.doubleItemId);
                tips = tips + "\n" + AllTag.GachaMsgDoubleReward.Replace("#name#", doubleItem.name);

            }
            else if (gachaData.doubleItemId == gachaItem.itemId)
            {
                isShowDoubleNotify = true;
            }

            if (isShowDoubleNotify)
            {
                GameObject notifyObj = NGUITools.AddChild(this.gameObject, prefabNotify);
                GachaNotify notify = notifyObj.GetComponent<GachaNotify>();
                notify.OpenGuiDoubleItem(gachaData.doubleItemId);
            }

            labelTips.text = tips;
        }
        else
        {
            Debug.Log("type...." + gachaItem.itemType);
            Debug.Log("itemId...." + gachaItem.itemId);
        }

        if (gachaItem.itemType == "MAT")
        {
            int maxStorage = BaseParameters.GetMaxStorageMaterial();
            int materialNum = Storage.GetStorageCount(gachaItem.itemType, gachaItem.itemId);

            // Warns when the stock will reach the cap, not only exceed it: with a cap of 99,
            // holding 97 and drawing 2 gives 99 and shows the popup.
            if (materialNum + gachaItem.itemCount >= maxStorage)
            {
                BaseMaterial material = BaseMaterial.getInfoByID(gachaItem.itemId);

                if (UiPopMsg.uiPopMsg != null)
                {
                    UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageMatFull.Replace("#name#", material.name), AllTag.ButtonOK);
                }
            }
        }



        GameObject confettiEffect = NGUITools.AddChild(this.gameObject, particalConfetti);
        confettiEffect.transform.localPosition = new Vector2(-120, 450);

        UITexture medal = EnjoyGameObject.GetComponent<UITexture>(gachaResult, "ReultDemo");
        EnjoyAsset.DestroyTexture(demoImg);

        demoImg = EnjoyAsset.GetDemoPictureById(gachaItem.itemType, gachaItem.itemId);
        medal.mainTexture = demoImg;

        // addCloseEven cancels itself on its first run, so this repeating invoke fires only once,
        // 1.2 s from now.
        InvokeRepeating("addCloseEven", 1.2f, 1.2f);

        // Serial numbers are announced only for replace modes 0 and 2 with a non-negative
        // serialNum; when the double notice is open the serial notice follows 2 s later.
        switch (gachaData.replaceMode)
        {
            case 0:
            case 2:
                if (gachaItem.serialNum >= 0)
                {
                    if (isShowDoubleNotify)
                    {
                        Invoke("showSerialNotify", 2.0f);
                    }
                    else
                    {
                        showSerialNotify();
                    }
                }
                break;
            default:
                break;
        }
    }

    private void showSerialNotify()
    {
        // Clears the delayed invoke whether this ran from it or directly.
        CancelInvoke("showSerialNotify");

        GameObject notifyObj = NGUITools.AddChild(this.gameObject, prefabNotify);
        GachaNotify notify = notifyObj.GetComponent<GachaNotify>();

        notify.OpenGui(gachaData, gachaItem);
    }

    private void addCloseEven()
    {
        CancelInvoke("addCloseEven");

        btnAgain.gameObject.SetActive(true);
        UILabel againTips = EnjoyGameObject.GetComponent<UILabel>(btnAgain.gameObject, "LabelTip");
        againTips.text = string.Empty;

        // Fills the cost icon and price label before the button fades in.
        CaculateGachaAgainCost();

        TweenAlpha againTween = TweenAlpha.Begin(btnAgain.gameObject, 0.5f, 1.0f);
        EventDelegate.Add(btnAgain.onClick, clickAgain);

        btnLeave.gameObject.SetActive(true);
        TweenAlpha leaveTween = TweenAlpha.Begin(btnLeave.gameObject, 0.5f, 1.0f);
        EventDelegate.Add(btnLeave.onClick, clickCloseGacha);

        UpdateGachaStatus();

        // When the gacha can no longer be drawn the tip shows the full message instead of the
        // promise countdown.
        if (!gachaData.IsGachaed())
        {
            againTips.text = AllTag.GachaMsgFullTips;
        }
        else if (gachaData.promiseTimes > 0)
        {
            // Remaining draws to the promised reward. With promiseTimes 10: count 23 gives 23 % 10
            // = 3, so 7; count 30 gives 0, so 10; count 29 gives 9, so 1. The result is always 1
            // to promiseTimes.
            int printTimes = gachaData.promiseTimes - (Storage.GetStorageCount("ART", "Times" + gachaData.gachaId) % gachaData.promiseTimes);

            string textPrint = string.Empty;

            // A full cycle (remainder 0) uses the "got" text, 2 or more the count text, and
            // exactly 1 the "now" text.
            if (gachaData.promiseTimes == printTimes)
            {
                textPrint = AllTag.GachaPromiseGet;
            }
            else if (printTimes > 1)
            {
                textPrint = AllTag.GachaPromiseNum.Replace("#num#", printTimes.ToString());
            }
            else
            {
                textPrint = AllTag.GachaPromiseNow;
            }

            // The 『』 brackets become NGUI colour tags, so the bracketed part is drawn in FF2F64
            // within grey text; each [-] closes one colour.
            textPrint = textPrint.Replace("『", "[FF2F64]");
            textPrint = textPrint.Replace("』", "[-]");

            textPrint = "[4E4E4E]" + textPrint + "[-]";

            againTips.text = textPrint;
        }
    }

    private void clickRead()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0);
        UiPopMsg.uiPopMsg.popUiMsg(AllTag.GachaMsgGot, AllTag.GachaAnimMsgGotStory, AllTag.ButtonOK, AllTag.ButtonCancel, ConfirmReadStory);
    }

    private void UpdateGachaStatus()
    {
        UITexture tex = btnLeave.GetComponent<UITexture>();
        // Story items make the Leave button narrower and move it right so the Read button fits
        // beside it; other items centre a wider Leave button and drop the Read handler.
        if (gachaItem.itemType == "EPISODE" || gachaItem.itemType == "EVENT")
        {
            tex.width = 150;
            tex.height = 70;
            btnLeave.transform.localPosition = new Vector2(90, -350);
            btnRead.gameObject.SetActive(true);
            TweenAlpha.Begin(btnRead.gameObject, 0.5f, 1.0f);
            btnRead.GetComponent<UITexture>().mainTexture = Resources.Load("Ui/UiBtn/Button_Board_003") as Texture2D;
            EventDelegate.Add(btnRead.onClick, clickRead);
        }
        else
        {
            tex.width = 200;
            tex.height = 75;
            btnLeave.transform.localPosition = new Vector2(0, -350);
            EventDelegate.Remove(btnRead.onClick, clickRead);
        }
    }

    private void ConfirmReadStory(int sel)
    {
        // Only choice 1 from the popup opens the story; any other choice does nothing.
        if (sel == 1)
        {
            UiGacha.isFromGacha = true;
            string storyId = "Gacha/Story/" + gachaItem.itemId;
            // Version 1 is used unless the item is found in BaseGacha.arryEvents.
            int ver = 1;
            BaseEvent ev = BaseEvent.GetEventById(gachaItem.itemId, BaseGacha.arryEvents);
            if (ev != null)
            {
                ver = ev.eventVer;
            }
            UiTalk.CallStory(true, storyId, UiGacha.CompletedReadGachaStory, null, gachaItem.itemId, ver);
        }
    }

    private void CaculateGachaAgainCost()
    {
        UITexture costIcon = EnjoyGameObject.GetComponent<UITexture>(gachaResult, "CostIcon");
        UILabel labelCost = EnjoyGameObject.GetComponent<UILabel>(gachaResult, "LabelAgain");


        // Holding at least one ticket shows the ticket icon with no price, since a draw then costs
        // one ticket.
        if (Storage.GetStorageCount("ART", gachaData.ticketId) > 0)
        {
            EnjoyAsset.DestroyTexture(costImg);
            costImg = EnjoyAsset.GetDemoPictureById("ART", gachaData.ticketId);
            costIcon.mainTexture = costImg;

            labelCost.text = "    " + AllTag.GachaAgain;
        }
        else
        {
            BaseStoreItem costItem = BaseStoreItem.getItemByTypeTypeId("ART", gachaData.ticketId, 1);

            if (costItem != null)
            {

                // A 10% discount rounded up: price 25 gives 22.5, shown as 23. If that is 0 or
                // less the undiscounted price is used. clickAgain and ConfrimGacha repeat this
                // rule, so all three must change together.
                int realPrice = Mathf.CeilToInt(costItem.price * 90.0f / 100.0f);

                if (realPrice <= 0)
                {
                    realPrice = costItem.price;
                }

                EnjoyAsset.DestroyTexture(costImg);
                // Coin and Gem icons are loaded as VAR pictures; any other currency is an article
                // id loaded as an ART picture.
                switch (costItem.currency)
                {
                    case "Coin":
                    case "Gem":
                        costImg = EnjoyAsset.GetDemoPictureById("VAR", costItem.currency);
                        break;
                    default:
                        costImg = EnjoyAsset.GetDemoPictureById("ART", costItem.currency);
                        break;
                }

                costIcon.mainTexture = costImg;
                labelCost.text = realPrice + "    " + AllTag.GachaAgain;
            }
        }

        // Centres icon and label as one 30-pixel icon plus the label width. A label 120 wide gives
        // -(150)/2 = -75, so the icon sits at -75 and the label at -45.
        int posX = -(30 + labelCost.width) / 2;
        costIcon.transform.localPosition = new Vector2(posX, 2);
        labelCost.transform.localPosition = new Vector2(posX + 30, 3);
    }

    private void clickAgain()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);

        // Affordability follows the cost order used for display: a held ticket first, then the
        // discounted store price in its currency.
        bool isEnough = false;
        if (Storage.GetStorageCount("ART", gachaData.ticketId) > 0)
        {
            isEnough = true;
        }
        else
        {
            BaseStoreItem costItem = BaseStoreItem.getItemByTypeTypeId("ART", gachaData.ticketId, 1);

            if (costItem != null)
            {
                int realPrice = Mathf.CeilToInt(costItem.price * 90.0f / 100.0f);
                if (realPrice <= 0)
                {
                    realPrice = costItem.price;
                }

                switch (costItem.currency)
                {
                    case "Coin":
                        if (Player.myPlayer.gameCoin >= realPrice)
                        {
                            isEnough = true;
                        }
                        else
                        {
                            // Too few coins or gems opens a popup whose OK choice leads to the
                            // matching store page.
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, ConfrimAddCoin);
                        }
                        break;
                    case "Gem":
                        if (Player.myPlayer.enjoyCoin >= realPrice)
                        {
                            isEnough = true;
                        }
                        else
                        {
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, ConfrimAddGem);
                        }
                        break;
                    default:
                        // For an article currency one held unit is enough; if none is held and the
                        // article is known, a message names it.
                        if (Storage.GetStorageCount("ART", costItem.currency) > 0)
                        {
                            isEnough = true;
                        }
                        else
                        {
                            BaseArticle needItem = BaseArticle.GetBaseArticleById(costItem.currency);

                            if (needItem != null)
                            {
                                string msgTips = AllTag.ItemMsgNoPkTicketSubject.Replace("#name#", needItem.name);
                                UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject, msgTips, AllTag.ButtonOK);
                            }
                        }
                        break;
                }
            }
        }


        // The draw is still confirmed by a popup; ConfrimGacha does the paying.
        if (isEnough)
        {
            UiPopMsg.uiPopMsg.popUiMsg(AllTag.GachaConfirmSubject, AllTag.GachaConfirmContent, AllTag.ButtonOK, AllTag.ButtonCancel, ConfrimGacha);
        }
    }

    private void ConfrimGacha(int sel)
    {
        switch (sel)
        {
            case 1:
                if (this.gameObject != null)
                {
                    // NGUITools.Destroy removes the object at the end of the frame through Unity's
                    // deferred destroy, so the code below still runs with gachaData and gachaItem
                    // intact.
                    NGUITools.Destroy(this.gameObject);
                }

                UiGacha.uiGacha.RefrashAfterGacha();

                // Pays with one ticket when one is held, otherwise with the store currency at the
                // same discounted price shown on the button.
                if (Storage.GetStorageCount("ART", gachaData.ticketId) > 0)
                {
                    GachaContents.uiContents.CaculateGachaResult(gachaData.ticketId, 1, 1);
                }
                else
                {
                    BaseStoreItem costItem = BaseStoreItem.getItemByTypeTypeId("ART", gachaData.ticketId, 1);
                    if (costItem != null)
                    {
                        int realPrice = Mathf.CeilToInt(costItem.price * 90.0f / 100.0f);
                        if (realPrice <= 0)
                        {
                            realPrice = costItem.price;
                        }

                        GachaContents.uiContents.CaculateGachaResult(costItem.currency, realPrice, 1);
                    }
                }
                break;
        }
    }

    private void ConfrimAddCoin(int sel)
    {
        switch (sel)
        {
            case 1:
                UiStore.uiStore.OpenGui("AddCoin");
                break;
        }
    }

    private void ConfrimAddGem(int sel)
    {
        switch (sel)
        {
            case 1:
                UiStore.uiStore.OpenGui("AddGem");
                break;
        }
    }

    /// <summary>
    /// Leaving clears the static reference, destroys this screen and then runs the callback given
    /// to openGui.
    /// </summary>
    private void clickCloseGacha()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);

        GachaAnimation.uiGachaAnimation = null;

        if (this.gameObject != null)
        {
            NGUITools.Destroy(this.gameObject);
        }

        if (funBack != null)
        {
            funBack();
        }
    }

    private void init()
    {
        // Both objects start at zero scale and are revealed later by finishZoom or clickSkip and
        // by showEgg.
        GameObject spot = transform.Find("TextureSpotLight").gameObject;
        spot.transform.localScale = new Vector2(0, 0);

        GameObject egg = transform.Find("TextureRole/TextureEgg").gameObject;
        egg.transform.localScale = new Vector2(0, 0);

    }

    private void OnDestroy()
    {
        // Releases the textures this component loaded, whichever path destroyed it.
        EnjoyAsset.DestroyTexture(demoImg);
        EnjoyAsset.DestroyTexture(costImg);
    }
}
