/*
 * Drives the on-screen button for one of five room ovens and carries out everything a tap on that
 * oven leads to. The slot index comes from the GameObject name ("Oven_01" to "Oven_05" give 0 to
 * 4). InitalOven must run before anything else: it resolves the child widgets, finds the matching
 * "Room" sprite and its lock child, and loads the Oven data. After that, FixedUpdate polls
 * setInfo, which reads the oven's state string (Normal, ActionEvent, Baking or Reap) and switches
 * icons, the smoke effect and the idle shake to match. A tap passes through ClickOven to
 * ConfirmOven, which branches on that state. It can open the recipe list, offer a turbo ticket,
 * buy or upgrade the oven, or harvest through Complete2Reap. Complete2Reap builds a JSON result
 * list and hands it to Oven.reapOven, then runs a chain of popups that ends in
 * CompletedShowHarvest, which clears UiRoom.isPauseEventCheck.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UiOven : MonoBehaviour
{
    /// <summary>
    /// Local position the main role walks to before baking or harvesting. Its negated x is also
    /// passed to the camera move.
    /// </summary>
    public Vector3 posBake;
    /// <summary>
    /// Local position of the baking smoke, relative to the parent of the lock object. AddHelpEffect
    /// also uses its y.
    /// </summary>
    public Vector3 posSmoke;
    /// <summary>
    /// X position given to this button for every oven level and for the purchasable state. The y
    /// value varies by level.
    /// </summary>
    public float posButtonX;
    public GameObject prefebLevelUp;
    public GameObject prefebSomke1;
    public GameObject prefebHelp;
    UITexture textureArrow;
    UITexture textureHelping;
    UITexture textureClock;
    GameObject RoomOven;
    GameObject textureLock;
    UILabel labelTime;
    UITexture textureHarvest;
    UITexture CompletedStar;
    /// <summary>
    /// Oven slot index taken from the GameObject name. It stays -1 when the name matches none of
    /// the five cases.
    /// </summary>
    int clickIndex = -1;
    /// <summary>
    /// Set when the cookie icon in the clock or harvest widget must be reloaded. Otherwise setInfo
    /// would load the texture on every FixedUpdate. It is cleared once the texture has been loaded.
    /// </summary>
    bool isUpdateCookie = true;
    /// <summary>
    /// Recipe of the harvest in progress. The popup callbacks read it after Complete2Reap returns.
    /// </summary>
    BaseRecipe recipeNow;
    /// <summary>
    /// Oven data for this slot. Null means the slot is not owned, and every method treats that as
    /// the locked or purchasable case.
    /// </summary>
    Oven clickedOven;
    /// <summary>
    /// Set only after a confirmed turbo tap while a ticket is in stock. Complete2Reap reads it to
    /// spend one ticket. ConfirmOven clears it so that an earlier choice cannot carry over into a
    /// normal harvest.
    /// </summary>
    bool isTurboReap = false;
    /// <summary>
    /// Level-up effect currently on screen. At most one is kept: a new purchase destroys the
    /// previous one first.
    /// </summary>
    GameObject objLevelUp;
    /// <summary>
    /// Smoke instance that exists only while the oven bakes. Whether it is null also tells the Reap
    /// case that baking has just ended.
    /// </summary>
    GameObject smoke1;
    /// <summary>
    /// Set by Complete2Reap when the harvest raised the recipe's praise level. showLevelupEffect
    /// uses it to choose its popup.
    /// </summary>
    bool isRecipeLvUp;
    /// <summary>
    /// Set when this harvest granted the one-time reward for reaching level 3. After the level-up
    /// popup it sends the chain to checkRecipeReward.
    /// </summary>
    bool isRecipeReward;
    /// <summary>
    /// Sub-recipe produced by the current harvest, if any. Complete2Reap resets it to null at the
    /// start. Because the loop checks it for null, a harvest yields at most one sub-recipe cookie.
    /// </summary>
    BaseRecipe reapSubRecipeInfo = null;

    /// <summary>
    /// Nothing is set up here. All lookups happen in InitalOven.
    /// </summary>
    void Start()
    {

    }

    /// <summary>
    /// 檢查烤箱的狀態
    /// </summary>
    public void InitalOven()
    {
        // The widgets are found by child name under this button. A missing child leaves its field
        // null, and setInfo would then fail when it touches it.
        textureArrow = EnjoyGameObject.GetComponent<UITexture>(gameObject, "textureArrow");
        textureHelping = EnjoyGameObject.GetComponent<UITexture>(gameObject, "textureHelping");
        textureClock = EnjoyGameObject.GetComponent<UITexture>(gameObject, "textureClock");
        textureHarvest = EnjoyGameObject.GetComponent<UITexture>(gameObject, "textureHarvest");
        CompletedStar = EnjoyGameObject.GetComponent<UITexture>(gameObject, "CompletedStar");
        // labelTime is looked up under the clock widget, so textureClock has to be resolved first.
        labelTime = EnjoyGameObject.GetComponent<UILabel>(textureClock.gameObject, "labelTime");
        // The room sprite is found in the whole scene by name. For example, a button named
        // "Oven_02" looks for "RoomOven_02".
        RoomOven = GameObject.Find("Room"+name);
        if (RoomOven!=null)
        {
            // textureLock is set only when the room object exists. The locked branch of setInfo
            // checks it for null before it touches any widget.
            textureLock = RoomOven.transform.FindChild("OvenLock").gameObject;
        }
        
        // Reset before the switch, so a name outside the five cases gives -1 instead of keeping an
        // earlier index.
        clickIndex = -1;
        switch (name)
        {
            case  "Oven_01":
                clickIndex = 0;
                break;
            case "Oven_02":
                clickIndex = 1;
                break;
            case "Oven_03":
                clickIndex = 2;
                break;
            case "Oven_04":
                clickIndex = 3;
                break;
            case "Oven_05":
                clickIndex = 4;
                break;
        }
        // The slot's oven data must be loaded before RefreshOvenPicture and setInfo run, because
        // both branch on whether clickedOven is null.
        clickedOven = Oven.getBakingOven(clickIndex);
        RefreshOvenPicture();
        setInfo();
    }

    /// <summary>
    /// 幫助烤餅乾後的圖示
    /// </summary>
    public void AddHelpEffect()
    {
        // The help effect is added only when the oven is owned, never on a locked slot.
        if (clickedOven != null)
        {
            GameObject obj = (GameObject)Instantiate(prefebHelp);
            // The effect is parented beside the lock and smoke objects so that it shares their
            // coordinate space. It sits one unit above the smoke height, centred on x.
            obj.transform.parent = textureLock.transform.parent;
            obj.transform.localPosition = new Vector3(0, posSmoke.y+1, 0);
        }
    }

    /// <summary>
    /// Ui重新描繪
    /// </summary>
    public void RefreshOvenPicture()
    {
        //textureLock 烤箱是不是可以解鎖
        //RoomOven 烤箱圖案
        isUpdateCookie = true;
        // The oven data is fetched again because buying or upgrading can change it.
        // CompletedLevelUpEffect calls this method on every oven for that reason.
        clickedOven = Oven.getBakingOven(clickIndex);
        RoomOven.SetActive(true);
        
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        float scaleXY = 1.0f;
        if (clickedOven != null)
        {
            SpriteRenderer textureOven = RoomOven.GetComponent<SpriteRenderer>();
            string ovenState = clickedOven.getOvenState();
            switch (ovenState)
            {
                case "Baking":
                    // The sprite path is built from the level. A level 3 oven that is baking loads
                    // "Room/OvenLv3_1". Any other state loads "Room/OvenLv3".
                    textureOven.sprite = Resources.Load<Sprite>("Room/OvenLv" + clickedOven.level + "_1");
                    break;
                default:
                    textureOven.sprite = Resources.Load<Sprite>("Room/OvenLv" + clickedOven.level);
                    break;
 
            }
            
            // Each level has its own button height and collider size, since the oven sprites
            // differ in size. A level outside 1 to 5 leaves the transform and collider as they
            // are.
            switch (clickedOven.level)
            {
                case 1:
                    transform.localPosition = new Vector3(posButtonX, 125, transform.localPosition.z);
                    // scaleXY is 1, so the division leaves the sizes as written: 150 by 400 here.
                    boxCollider.size = new Vector3(150 / scaleXY, 400 / scaleXY, 5);
                    boxCollider.center = new Vector3(0, -80, 0);
                    break;
                case 2:
                    transform.localPosition = new Vector3(posButtonX, 135, transform.localPosition.z);
                    boxCollider.size = new Vector3(150 / scaleXY, 390 / scaleXY, 5);
                    boxCollider.center = new Vector3(0, -80, 0);
                    break;
                case 3:
                    transform.localPosition = new Vector3(posButtonX, 135, transform.localPosition.z);
                    boxCollider.size = new Vector3(155 / scaleXY, 395 / scaleXY, 5);
                    boxCollider.center = new Vector3(0, -80, 0);
                    break;
                case 4:
                    transform.localPosition = new Vector3(posButtonX, 140, transform.localPosition.z);
                    boxCollider.size = new Vector3(155 / scaleXY, 390 / scaleXY, 5);
                    boxCollider.center = new Vector3(0, -80, 0);
                    break;
                case 5:
                    transform.localPosition = new Vector3(posButtonX, 145, transform.localPosition.z);
                    boxCollider.size = new Vector3(150 / scaleXY, 400 / scaleXY, 5);
                    boxCollider.center = new Vector3(0, -80, 0);
                    break;
            }
        }
        else if(Oven.getOvenOwens() == clickIndex)
        {
            SpriteRenderer textureOven = RoomOven.GetComponent<SpriteRenderer>();
            string ID = (clickIndex + 1).ToString();
            BaseStoreItem priceItem = BaseStoreItem.GetUnlockOven(ID);
            if (priceItem != null)
            {
                // The sprite level is read from the last character of the store item's picture
                // name. A picture ending in "2" loads "Room/OvenLv2". Only one digit is read.
                int textureIndex = int.Parse(priceItem.picture.Substring(priceItem.picture.Length - 1));
                textureOven.sprite = Resources.Load<Sprite>("Room/OvenLv" + textureIndex);
            }
            //Ui按鈕調整位置
            transform.localPosition = new Vector3(posButtonX, 125, transform.localPosition.z);
            boxCollider.size = new Vector3(150 / scaleXY, 300 / scaleXY, 5);
            boxCollider.center = new Vector3(0, -105, 0);

        }
        else
        {
            // Every other unowned slot is hidden completely, both the button and the room sprite.
            gameObject.SetActive(false);
            RoomOven.SetActive(false);
        }
        //=======檢查現在烤箱狀態是否要有不同=======
        isUpdateCookie = true;
        // Passes false so that, in the Reap case, no completion sound plays and the harvest cookie
        // icon is reloaded.
        setInfo(false);
    }

    /// <summary>
    /// 由於烤箱Idle運動會去搖晃，如果要進行其他動畫則要刪除晃動後才能模擬
    /// </summary>
    void ResetOvenShake ()
    {
        // The idle shake tween is stopped and the rotation set back to zero. Otherwise the oven
        // would stay tilted at whatever angle the tween had reached.
        TweenRotation tw1 = RoomOven.GetComponent<TweenRotation>();
        if (tw1 != null)
        {
            tw1.enabled = false;
        }
        RoomOven.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    void FixedUpdate()
    {
        // Polls the oven state every physics step. Passing true lets the Reap case detect the step
        // on which baking ended and play the completion sound once.
        setInfo(true);
    }
    /// <summary>
    /// 更新各狀態
    /// </summary>
    void setInfo(bool isNormalUpdate = false)
    {
        // Nothing can be shown before the player has loaded, because the Normal case reads the
        // player's cooldown.
        if (Player.myPlayer == null)
        {
            return;
        }
        if (clickedOven != null)
        {
            //=======檢查時間=========
            textureLock.SetActive(false);
            //========目前是否正在烘烤中========
            TweenRotation tw1 = null;
            string ovenState = clickedOven.getOvenState();
            // Normal and ActionEvent are settled here, by whether an "actionItem" child sits under
            // this button. The result is written back into the oven data so that other readers see
            // the same state.
            if (ovenState == "Normal" || ovenState == "ActionEvent")
            {
                if (transform.Find("actionItem")!= null)
                {
                    // The arrow is hidden only when an action item appears. The ActionEvent case
                    // below does not touch it.
                    textureArrow.gameObject.SetActive(false);
                    clickedOven.state = "ActionEvent";
                    ovenState = "ActionEvent";
                }
                else
                {
                    clickedOven.state = "Normal";
                    ovenState = "Normal";
                }
            }
            switch (ovenState)
            {
                case "ActionEvent":
                    textureClock.gameObject.SetActive(false);
                    textureHarvest.gameObject.SetActive(false);
                    CompletedStar.gameObject.SetActive(false);
                    if (smoke1!=null)
                    {
                        Destroy(smoke1);
                        smoke1 = null;
                    }
                    // Restarts the idle shake only if Baking or Reap had stopped it. The int
                    // overload of Random.Range excludes the upper bound, so the delay is a whole
                    // number from 8 to 14 seconds.
                    tw1 = RoomOven.GetComponent<TweenRotation>();
                    if (tw1 != null && tw1.enabled == false)
                    {
                        tw1.enabled = true;
                        tw1.Reset();
                        tw1.delay = UnityEngine.Random.Range(8, 15);
                    }
                    break;
                case "Normal":
                    // While the player's helping cooldown check passes, the helping icon replaces
                    // the arrow.
                    if (Player.myPlayer.IsCoolDownTimeIndexOf("_Helping", BaseParameters.coolDownMasterHelping))
                    {
                        textureHelping.gameObject.SetActive(true);
                        textureArrow.gameObject.SetActive(false);
                    }
                    else
                    {
                        textureArrow.gameObject.SetActive(true);
                        // Alpha is set back to 1 because the locked branch leaves the arrow active
                        // but at alpha 0.
                        textureArrow.alpha = 1;
                        textureHelping.gameObject.SetActive(false);
                    }
                    
                    textureClock.gameObject.SetActive(false);
                    textureHarvest.gameObject.SetActive(false);
                    CompletedStar.gameObject.SetActive(false);
                    if (smoke1 != null)
                    {
                        Destroy(smoke1);
                        smoke1 = null;
                    }
                    tw1 = RoomOven.GetComponent<TweenRotation>();
                    if (tw1 != null && tw1.enabled == false )
                    {
                        tw1.enabled = true;
                        tw1.Reset();
                        tw1.delay = UnityEngine.Random.Range(8, 15);
                    }
                    break;
                case "Baking":
                    // The shake is stopped so that the baking sprite and smoke stay upright.
                    ResetOvenShake();
                    textureArrow.gameObject.SetActive(false);
                    textureHelping.gameObject.SetActive(false);
                    textureHarvest.gameObject.SetActive(false);
                    CompletedStar.gameObject.SetActive(false);
                    textureClock.gameObject.SetActive(true);
                    labelTime.gameObject.SetActive(true);

                    // Time left until the oven's end time. Only the Minutes and Seconds parts are
                    // shown. For example, 4 minutes and 7 seconds left shows "04:07".
                    TimeSpan timeDelay = (TimeSpan)(clickedOven.endTime - DateTime.Now);
                    
                    string mStr = (timeDelay.Minutes < 10) ? "0" + timeDelay.Minutes : timeDelay.Minutes.ToString();
                    string sStr = (timeDelay.Seconds < 10) ? "0" + timeDelay.Seconds : timeDelay.Seconds.ToString();
                    labelTime.text = mStr + ":" + sStr;
                    // The cookie icon in the clock is loaded once each time the oven enters
                    // Baking, not on every frame.
                    if (isUpdateCookie)
                    {
                        UITexture texture1 = EnjoyGameObject.GetComponent<UITexture>(textureClock.gameObject, "textureCookie");
                        if (texture1 != null)
                        {
                            texture1.mainTexture = EnjoyAsset.GetTexture("Cookie", clickedOven.recipeId);
                        }
                        isUpdateCookie = false;
                    }
                    
                    // The smoke is created on the first Baking update. The baking sprite is set at
                    // the same moment, so both appear together.
                    if (smoke1 == null)
                    {
                        smoke1 = (GameObject)Instantiate(prefebSomke1);
                        smoke1.transform.parent = textureLock.transform.parent;
                        smoke1.transform.localPosition = posSmoke;
                        SpriteRenderer textureOven = RoomOven.GetComponent<SpriteRenderer>();
                        textureOven.sprite = Resources.Load<Sprite>("Room/OvenLv" + clickedOven.level + "_1");
                        
                        
                    }
                    
                    break;
                case "Reap":
                    ResetOvenShake();
                    // On a polling update, the clock is still active only on the first step after
                    // Baking ends, because this case then hides it. The completion sound therefore
                    // plays once per bake.
                    if(isNormalUpdate)
                    {
                        if (textureClock.gameObject.activeSelf)
                        {
                            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_Done");
                        }
                    }
                    else
                    {
                        // A refresh outside polling, such as after a harvest, forces the harvest
                        // icon to be reloaded for the new recipe.
                        isUpdateCookie = true;
                    }
                    textureArrow.gameObject.SetActive(false);
                    textureHelping.gameObject.SetActive(false);
                    textureClock.gameObject.SetActive(false);
                    textureHarvest.gameObject.SetActive(true);
                    CompletedStar.gameObject.SetActive(true);
                    // Smoke still present means the oven has just come out of Baking. The smoke is
                    // removed, the idle sprite restored and the icon reload forced.
                    if (smoke1 != null)
                    {
                        Destroy(smoke1);
                        smoke1 = null;
                        SpriteRenderer textureOven = RoomOven.GetComponent<SpriteRenderer>();
                        textureOven.sprite = Resources.Load<Sprite>("Room/OvenLv" + clickedOven.level);
                        isUpdateCookie = true;
                    }
                    if (isUpdateCookie)
                    {
                        UITexture texture1 = EnjoyGameObject.GetComponent<UITexture>(textureHarvest.gameObject, "textureCookie");
                        if (texture1 != null)
                        {
                            texture1.mainTexture = EnjoyAsset.GetTexture("Cookie", clickedOven.recipeId);
                        }
                        isUpdateCookie = false;
                    }
                    break;
            }
        }
        else
        {
            // Unowned slot. The lock is shown and every status widget hidden, except the arrow,
            // which stays active at alpha 0.
            if (textureLock != null)
            {
                ResetOvenShake();
                
                textureLock.SetActive(true);
                textureArrow.gameObject.SetActive(true);
                textureArrow.alpha = 0;
                textureHelping.gameObject.SetActive(false);                
                textureClock.gameObject.SetActive(false);
                labelTime.gameObject.SetActive(false);
                textureHarvest.gameObject.SetActive(false);
                CompletedStar.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 回復相關動畫
    /// </summary>
    void reapActionItemBack()
    {
        // Passed to ActionItem.jumpItem. Resetting to Normal lets the next setInfo decide the
        // state again from whether the actionItem child still exists.
        clickedOven.state = "Normal";
    }
    /// <summary>
    /// 點擊烤箱開始進行進行狀態設定
    /// </summary>
    public void ClickOvenNewHand()
    {
        // Forces the oven into its harvest state and then handles it like a tap. This skips the
        // control lock, the role hit test and the button sound that ClickOven applies. clickedOven
        // must not be null.
        clickedOven.ReapRightNow();
        ConfirmOven();
    }
    public void ClickOven()
    {
        // Taps are ignored while the room has control stopped.
        if (UiRoom.isStopControl())
        {
            return;
        }
        if (UiRoom.uiRoom != null)
        {
            UiRoom.uiRoom.StopWalk();
            // Hit-tests the room at the tap position. If the role is under the finger, the role
            // gets the tap and the oven ignores it.
            GameObject obj = UiRoom.uiRoom.HitGameObject(Input.mousePosition);
            //解決觸發兩次的狀況
            if (obj != null)
            {
                switch (obj.tag)
                {
                    case "Role":
                        return;
                    default:
                        break;
                }
            }
        }

        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Home_Start_button");

        ConfirmOven();


    }
    /// <summary>
    /// 進行烤箱相關狀況
    /// </summary> 
    void ConfirmOven()
    {
        //計錄認知用，因為UI會切換
        UiBakeRoom.nowBakeIndex = clickIndex;
        // Cleared on every tap so that only a turbo confirmed after this point can spend a ticket.
        isTurboReap = false;
        if (clickedOven != null)//可以烤餅乾
        {
            if (UiRoom.uiRoom != null)
            {
                UiRoom.uiRoom.StopWalk();
            }
            GameObject objRole;
            switch (clickedOven.getOvenState())
            {
                case "ActionEvent":
                case "Normal":
                    // Both actions need the main role object. Without it the tap does nothing in
                    // these states.
                    objRole = GameObject.Find("Role00SD");
                    if (objRole)
                    {
                        Transform actionItem = transform.Find("actionItem");
                        if (actionItem != null)
                        {
                            // A pending action item is collected first. Baking does not start on
                            // this tap.
                            actionItem.GetComponent<ActionItem>().jumpItem(reapActionItemBack);
                        }
                        else
                        {
                            // The camera move uses the negated x of the bake position. After the
                            // walk, CompleteWalk2Oven opens the recipe list.
                            UiRoom.uiRoom.MoveCamera2(-posBake.x);
                            objRole.GetComponent<RoleSD>().Walk2Pos(posBake, 0.5f, CompleteWalk2Oven);
                        }
                        UiRoom.posMainRole = posBake;
                    }
                    break;
                case "Baking":
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
                    // While baking, the tap offers a turbo ticket. The popup text comes from the
                    // "OvenTurbo" article, and the choice goes to ConfirmTurboOven.
                    BaseArticle inputBakeArticle = BaseArticle.GetBaseArticleById("OvenTurbo");

                    if (inputBakeArticle != null)
                    {
                        string subject = AllTag.ItemMsgUseSubject.Replace("#name#", inputBakeArticle.name);
                        string content = AllTag.ItemMsgUseContent.Replace("#descript#", inputBakeArticle.descript);
                        if (inputBakeArticle.id == "HelpTicket")
                        {
                            content = content.Replace("#helptime#", BaseParameters.coolDownMasterHelping.ToString());
                            content = content.Replace("#cooktime#", BaseParameters.bakeHelpTime.ToString());
                        }
                        UiPopMsg.uiPopMsg.PopBuyAsk(subject, content, inputBakeArticle.picture, AllTag.ButtonOK, AllTag.ButtonCancel, null, ConfirmTurboOven);
                    }
                    else
                    {
                        Debug.LogWarning("BaseArticle缺少OvenTurbo物品資料");
                    }
                    break;
                case "Reap":
                    objRole = GameObject.Find("Role00SD");
                    if (objRole)
                    {
                        // Room events are paused during the harvest walk. The pause is cleared by
                        // CompletedShowHarvest, or by ComfirmGotoStorage when storage is full.
                        UiRoom.isPauseEventCheck = true;
                        objRole.GetComponent<RoleSD>().Walk2Pos(posBake, 0.5f, Complete2Reap);
                        UiRoom.posMainRole = posBake;
                    }
                    break;
            }
        }
        else//未解鎖
        {
            if (Player.myPlayer != null)
            {
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
                //檢查該烤爐是否可以解鎖 
                //取商品資訊，並取得解鎖價格
                string ID = (clickIndex + 1).ToString();
                BaseStoreItem priceItem = BaseStoreItem.GetUnlockOven(ID);
                if (priceItem != null)
                {
                    string buyContent = AllTag.ItemMsgBuyContent.Replace("#name#", priceItem.name);
                    // The confirm button label joins currency and price, for example "Gem_50".
                    // ConfirmBuyAsk handles the choice.
                    UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, buyContent, priceItem.picture, priceItem.currency + "_" + priceItem.price, AllTag.ButtonCancel, null, ConfirmBuyAsk);
                }
                else
                {
                    Debug.LogWarning("烤箱解鎖,沒有商品資訊..."+ ID);
                }
            }
        }
    }
    void ConfirmTurboOven(int sel)
    {
        // A sel of 1 is the confirm choice. Any other value clears the event pause.
        if (sel == 1)
        {
            // A ticket is not spent here. The flag tells Complete2Reap to deduct one after the
            // role reaches the oven.
            if (Storage.GetStorageCount("ART", "OvenTurbo") > 0)
            {
                isTurboReap = true;
                // If baking finished while the popup was open, the flag is cleared and an expiry
                // message is shown. The walk still goes ahead, and the harvest then runs without
                // spending a ticket.
                if (clickedOven.getOvenState() == "Reap")
                {
                    isTurboReap = false;
                    UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MsgReapTimeExpired, AllTag.ButtonOK, null, null, false, false, null);
                }
                GameObject objRole = GameObject.Find("Role00SD");
                if (objRole)
                {
                    objRole.GetComponent<RoleSD>().Walk2Pos(posBake, 0.5f, Complete2Reap);
                }

            }
            else
            {
                // No ticket in stock. The popup offers the store, and GotoStore handles the
                // answer.
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
                BaseArticle addCoin = BaseArticle.GetBaseArticleById("OvenTurbo");
                if (addCoin != null)
                {
                    string subject = AllTag.OvenMsgNoTurboSubject.Replace("#name#", addCoin.name);
                    string content = AllTag.OvenMsgNoTurboContent.Replace("#name#", addCoin.name);
                    UiPopMsg.uiPopMsg.popUiMsg(subject, content, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStore, false, false, null);
                }
                else
                {
                    // Without the article data, the popup is shown with the subject and content
                    // templates left unfilled.
                    Debug.LogWarning("缺乏加速券的資料.....OvenTurbo");
                    UiPopMsg.uiPopMsg.popUiMsg(AllTag.OvenMsgNoTurboSubject, AllTag.OvenMsgNoTurboContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStore, false, false, null);
                }
            }
        }
        else
        {
            UiRoom.isPauseEventCheck = false;
        }
    }
    void GotoStore(int sel)
    {
        if (sel == 1)
        {
            // Opens the store on the "OvenTurbo" entry.
            UiStore.uiStore.OpenGui("OvenTurbo", Player.myPlayer.arryMasters, null, string.Empty);
        }
        else
        {
            UiRoom.isPauseEventCheck = false;
        }
    }
    /// <summary>
    /// 確認购买烤箱
    /// </summary>
    /// <param name="sel"></param>
    void ConfirmBuyAsk(int sel)
    {
        if (sel == 1)
        {
            BaseStoreItem priceItem = null;
            // An owned oven at level 1 to 4 is priced as an upgrade to the next level: level 2
            // looks up GetLeveUpOven(3). Every other case, including an unowned slot, uses the
            // slot's unlock item.
            if (clickedOven != null && clickedOven.level >= 1 && clickedOven.level <= 4 )
            {
                priceItem = BaseStoreItem.GetLeveUpOven(clickedOven.level + 1);
            }else{
                string ID = (clickIndex + 1).ToString();
                priceItem = BaseStoreItem.GetUnlockOven(ID);
            
            }            
            if (priceItem != null)
            {
                bool canBuyIt = false;
                // Coin prices are checked against gameCoin and Gem prices against enjoyCoin. Any
                // other currency leaves canBuyIt false, and nothing happens.
                switch (priceItem.currency)
                {
                    case "Coin":
                        if (Player.myPlayer.gameCoin >= priceItem.price)
                        {
                            canBuyIt = true;
                        }
                        else
                        {
                            if (UiPopMsg.uiPopMsg != null)
                            {
                                // On a shortfall, the popup's OK choice sends the player to the
                                // coin store through GotoStoreBuyCoin.
                                UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStoreBuyCoin, true, false, null);
                            }
                        }
                        break;
                    case "Gem":
                        if (Player.myPlayer.enjoyCoin >= priceItem.price)
                        {
                            canBuyIt = true;
                        }
                        else
                        {
                            if (UiPopMsg.uiPopMsg != null)
                            {
                                UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStoreBuyCoin, true, false, null);
                            }
                        }
                        break;
                }
                if (canBuyIt)
                {
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Oven_Buy");
                    // The purchase is applied through StoreItem.CaculateBuyResult with this slot's
                    // index before the save request goes out. CompletedSaveBuyOven handles the
                    // server reply.
                    StoreItem.CaculateBuyResult(priceItem, clickIndex);
                    Save2DB.SaveStore(UiStore.fromWhere, "tradeOk", clickIndex, CompletedSaveBuyOven, new BaseStoreItem[] { priceItem });
                }
            }
        }
        else
        {
            UiRoom.isPauseEventCheck = false;
        }
    }
    void CompletedSaveBuyOven(int resultCode, string resultScript)
    {
        // Only result code 1 runs the effects. Other codes do nothing here.
        if (resultCode == 1)
        {

            if (UiMainMenu.uiMenu != null)
            {
                UiMainMenu.uiMenu.UpdatePlayerInfo();
            }
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Oven_Upgrade");
            //=============產生升級特效=============
            if (objLevelUp != null)
            {
                Destroy(objLevelUp);
                objLevelUp = null;
            }
            objLevelUp = (GameObject)Instantiate(prefebLevelUp);
            objLevelUp.transform.parent = RoomOven.transform;
            objLevelUp.transform.localPosition = new Vector3(0, 0, 0);
            // The prefab must hold a "Star" child with a TweenAlpha. When it finishes fading,
            // CompletedLevelUpEffect runs.
            TweenAlpha fadeAway = EnjoyGameObject.GetComponent<TweenAlpha>(objLevelUp, "Star");
            EventDelegate.Add(fadeAway.onFinished, CompletedLevelUpEffect);
        }
    }
    void CompletedLevelUpEffect()
    {
        if (objLevelUp != null)
        {
            Destroy(objLevelUp);
            objLevelUp = null;
        }
        if (UiRoom.arrayOvens != null)
        {
            for (int i = 0; i < UiRoom.arrayOvens.Length; i++)
            {
                // Every oven is activated before it refreshes, because RefreshOvenPicture never
                // reactivates the button itself. A purchase can change which slot equals
                // Oven.getOvenOwens(), so all slots recompute their branch.
                UiRoom.arrayOvens[i].SetActive(true);
                UiRoom.arrayOvens[i].GetComponent<UiOven>().RefreshOvenPicture();
            }
        }
        BaseMission.UpdateStatusProgress();
        if (UiMissionIcons.uiMissionIcons!=null)
        {
            UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
        }
        if (UiQuickLaunch.uiQuickLaunch != null)
        {
            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
        }
        // Ends the event pause for the purchase flow.
        UiRoom.isPauseEventCheck = false;
    }
    /// <summary>
    /// 移動到商店購買點卷
    /// </summary>
    /// <param name="sel"></param>
    void GotoStoreBuyCoin(int sel)
    {
        // Both coin and gem shortfalls open the same "AddCoin" store page. Any answer other than 1
        // clears the event pause.
        switch (sel)
        {
            case 1:
                UiStore.uiStore.OpenGui("AddCoin", Player.myPlayer.arryMasters, null, string.Empty);
                break;
            default:
                UiRoom.isPauseEventCheck = false;
                break;
        }
    }
    /// <summary>
    /// 開始採收餅乾
    /// </summary>
    void Complete2Reap()
    {
        // The reap motion starts before the storage check. When storage is full, the oven data is
        // left untouched and the harvest can be tried again.
        if (clickedOven != null)
        {
            isRecipeLvUp = false;
            isRecipeReward = false;
            //********把時間清空,切成採收狀態********
            GameObject objRole = GameObject.Find("Role00SD");
            if (objRole)
            {
                objRole.GetComponent<RoleSD>().ChangeMotion("reap");
            }
            //********檢查是否倉庫是否已爆********
            int currentStorageCookieSize = Storage.GetStorageCountByType("COOKIE");
            // Storage is full once the cookie count reaches the maximum. The pause set here stays
            // on until ComfirmGotoStorage clears it.
            if (currentStorageCookieSize >= BaseParameters.GetMaxStorageCookie())
            {
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
                UiRoom.isPauseEventCheck = true;
                if (UiPopMsg.uiPopMsg != null)
                {
                    UiPopMsg.uiPopMsg.popUiMsg(AllTag.StorageMsgFull, AllTag.StorageMsgGotoStorage, AllTag.ButtonOK, AllTag.ButtonCancel, ComfirmGotoStorage, false, false, null);
                }
            }
            else
            {

                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Cake_Collect");
                recipeNow = BaseRecipe.getRecipeByID(clickedOven.recipeId);
                // reward combines the recipe's praise with the oven's extra skill. oldLv is the
                // level that total reaches, and preLv is the level of praise alone.
                int reward = recipeNow.praise + clickedOven.extraSkill;
                int oldLv = BaseRecipeLV.getPraiseLv(reward);
                int preLv = BaseRecipeLV.getPraiseLv(recipeNow.praise);
                int getSkill = 0;
                // Gained skill depends on how many levels the extra skill crosses. Suppose
                // getPraiseLv gives 1 for the praise and 2 for the total. The difference is 1, so
                // the result is skill plus one skillBonus. At level 3 or higher, one more bonus is
                // added.
                if (oldLv >= 3)
                {
                    getSkill = recipeNow.skill + (recipeNow.skillBonus * (oldLv - preLv + 1));
                }
                else if ((oldLv - preLv) >= 1)
                {
                    getSkill = recipeNow.skill + (recipeNow.skillBonus * (oldLv - preLv));
                }
                else if (clickedOven.extraSkill - recipeNow.praise <= (100))
                {
                    getSkill = recipeNow.skill;
                }
                else
                {
                    getSkill = recipeNow.skill + recipeNow.skillBonus;
                }
                // An oven baked without extra skill gives no skill at all, whatever the branches
                // above computed.
                if (clickedOven.extraSkill == 0)
                {
                    getSkill = 0;
                }
                string getReapCookie = string.Empty;
                float modExp = BaseRecipeLV.getModExp(reward);
                reapSubRecipeInfo = null;

                int star3Count = 0;
                int oldLvUpCount = 0;

                ArrayList arrayItemAnimation = new ArrayList();
                ArrayList tempArray = null;
                JSONObject resultJson = new JSONObject(JSONObject.Type.ARRAY);
                JSONObject resultObj = null;
                // One cookie per oven level, so a level 3 oven yields three cookies.
                for (int i = 0; i < clickedOven.level; i++)
                {
                    string getCookie = string.Empty;
                    int getLv = 0;
                    // The sub-recipe roll runs on every iteration, but its result is used only
                    // until the first hit.
                    string subSpeciesId = checkSubspecies();
                    JSONObject itemObj = null;
                    if (reapSubRecipeInfo == null && subSpeciesId != null)
                    {
                        // A sub-recipe cookie always has level 3. If the sub-recipe id is "C1-2",
                        // the cookie id is "C1-2_3".
                        getLv = 3;
                        reapSubRecipeInfo = BaseRecipe.getRecipeByID(subSpeciesId);                       
                        reapSubRecipeInfo.gainTotal++;
                        reapSubRecipeInfo.setUnlock();
                        getCookie = subSpeciesId + "_" + getLv;

                        itemObj = new JSONObject(JSONObject.Type.OBJECT);
                        int reHarvestSubRecipeCount = Storage.GetStorageCount("HISTORYRECIPE", reapSubRecipeInfo.id);
                        // A harvest count above 1 in the recipe history sends an update type.
                        // Otherwise the entry is sent as a new HISTORYRECIPE item.
                        if (reHarvestSubRecipeCount > 1)//重新收割最大上限不需要更新，
                        {
                            itemObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), EnjoyStatic.EnjoyAppKey.updateSubRecipe.ToString());
                        }
                        else
                        {
                            itemObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "HISTORYRECIPE");
                        }
                       
                        itemObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), reapSubRecipeInfo.id);
                        itemObj.AddField("recipeName", reapSubRecipeInfo.name);
                        itemObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), 1);
                        resultJson.Add(itemObj);
                        // gainTotal was incremented just above, so 1 means this is the first time
                        // this sub-recipe was ever harvested. That adds one more achievement
                        // entry. The Ach1031 entry below is added on every sub-recipe harvest.
                        if (reapSubRecipeInfo.gainTotal == 1)
                        {
                            resultObj = new JSONObject(JSONObject.Type.OBJECT);
                            resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "ACHIEVE");
                            resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), "Ach1021");
                            resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), 1);
                            resultJson.Add(resultObj);//更新 成就系統
                            BaseAchieve.AddAchieveProgress("Ach1021", 1);
                        }
                        resultObj = new JSONObject(JSONObject.Type.OBJECT);
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "ACHIEVE");
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), "Ach1031");
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), 1);
                        resultJson.Add(resultObj);

                        BaseAchieve.AddAchieveProgress("Ach1031", 1);
                        // Extra action items are rolled only while UiNewHand.uiNewHand is null.
                        if (UiNewHand.uiNewHand == null)//HarvestSubspecies
                        {
                            tempArray = BaseActionItem.RandomActionItems("HarvestSubspecies", reapSubRecipeInfo.id);
                            if (tempArray != null)
                            {
                                arrayItemAnimation.AddRange(tempArray);
                            }
                        }
                    }
                    else
                    {
                        // Counts the normal cookies in this harvest. The count is passed to
                        // updatePrase and reapOven.
                        oldLvUpCount += 1;
                        if (clickedOven.extraSkill > 0)
                        {
                            // With extra skill, each cookie has a chance of one level above oldLv,
                            // capped at 3. For example, lvExp[oldLv] of 100 and modExp of 30 give
                            // roughly a 30% chance.
                            if (UnityEngine.Random.Range(0.0f, BaseRecipeLV.lvExp[oldLv]) <= modExp)
                            {
                                getLv = oldLv + 1;
                                if (getLv > 3)
                                {
                                    getLv = 3;
                                }
                            }
                            else
                            {
                                getLv = oldLv;
                            }
                        }
                        else
                        {
                            getLv = oldLv;
                        }
                        // Every level 3 normal cookie counts toward the Ach1011 entry added after
                        // the loop.
                        if (getLv >= 3)
                        {
                            star3Count++;
                        }
                        getCookie = recipeNow.id + "_" + getLv;
 
                    }
  
                    // Builds a comma-joined list with no trailing comma, such as
                    // "C1_1,C1-2_3,C1_1". JumpCookie receives it for the flying cookie animation.
                    if (i == clickedOven.level - 1)
                    {
                        getReapCookie = getReapCookie + getCookie;
                    }
                    else
                    {
                        getReapCookie = getReapCookie + getCookie + ",";
                    }
                    //********餅乾放入倉儲********
                    Storage.AddStorage("COOKIE", getCookie, 1);
                    //********錦奪後,資料要送去更新兩個位置,1.混合DB資料儲存熟練度,2.更新任務********
                    itemObj = new JSONObject(JSONObject.Type.OBJECT);
                    itemObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "COOKIE");
                    itemObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), getCookie);
                    itemObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), 1);
                    resultJson.Add(itemObj);
                }
                
                //獲得餅乾成就累加
                resultObj = new JSONObject(JSONObject.Type.OBJECT);
                resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "ACHIEVE");
                resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), "Ach1001");
                resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), clickedOven.level);
                resultJson.Add(resultObj);//更新 成就系統
                // The cookie achievement advances by the number of cookies, which equals the oven
                // level.
                BaseAchieve.AddAchieveProgress("Ach1001", clickedOven.level);//更新 成就系統
                if (star3Count > 0)
                {
                    resultObj = new JSONObject(JSONObject.Type.OBJECT);
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "ACHIEVE");
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), "Ach1011");
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), star3Count);
                    resultJson.Add(resultObj);
                    BaseAchieve.AddAchieveProgress("Ach1011", star3Count);
                }

                //========加速券消除/並且可以更新任務========
                JSONObject turboObj = null;
                ArrayList arrayMission = null;
                if (isTurboReap)
                {
                    //********如果收割時為加速狀態，消耗一個加速券********

                    //********檢查任務是否有完成相關任務********
                    arrayMission = BaseMission.AddProgressByRule("使用", 1, "ART", "OvenTurbo");
                    if (arrayMission != null)
                    {
                        turboObj = new JSONObject(JSONObject.Type.ARRAY);
                        for (int i = 0; i < arrayMission.Count; i++)
                        {
                            BaseMission thisMissoin = (BaseMission)arrayMission[i];
                            JSONObject missionObj = new JSONObject(JSONObject.Type.OBJECT);
                            if (thisMissoin.isActiveQuest)
                            {
                                missionObj.AddField(EnjoyStatic.EnjoyAppKey.quest.ToString(), EnjoyStatic.EnjoyAppKey.quest.ToString().ToUpper());
                            }
                            missionObj.AddField("updateType", "MissionUpdate");
                            missionObj.AddField(EnjoyStatic.EnjoyAppKey.missonId.ToString(), thisMissoin.id);
                            missionObj.AddField(EnjoyStatic.EnjoyAppKey.missonStatus.ToString(), thisMissoin.status.ToString());
                            // The mission end time is sent converted to server time.
                            if (thisMissoin.countEndTime != null)
                            {
                                missionObj.AddField(EnjoyStatic.EnjoyAppKey.endTime.ToString(), EnjoySystemInfo.Local2ServerTime((DateTime)thisMissoin.countEndTime));
                            }
                            if (thisMissoin.arryRequire != null)
                            {
                                int maxCount = 0;
                                // At least two progress fields are always written. One requirement
                                // gives progress0 with its real value and progress1 as 0. Three
                                // requirements give progress0 to progress2.
                                for (; maxCount < thisMissoin.arryRequire.Length; maxCount++)
                                {
                                    missionObj.AddField("progress" + maxCount, thisMissoin.arryRequire[maxCount].progress);
                                }
                                for (; maxCount < 2; maxCount++)
                                {
                                    missionObj.AddField("progress" + maxCount, 0);
                                }
                            }
                            turboObj.Add(missionObj);
                        }
                    }
                    
                    // The ticket is deducted locally, and the -1 entry below records the same
                    // change in the result list.
                    Storage.AddStorage("ART", "OvenTurbo", -1);

                    //加速券合回傳設定
                    resultObj = new JSONObject(JSONObject.Type.OBJECT);
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "ART");
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), "OvenTurbo");
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), -1);
                    resultJson.Add(resultObj);
                }
                //========執行採收，餅乾UI漂移到收集區/加速券消除並且可以更新任務========
                recipeNow.updatePrase(getSkill, oldLvUpCount);
                int newLV = BaseRecipeLV.getPraiseLv(recipeNow.praise);

               
                int recipeRewardLvCount = Storage.GetStorageCount("ART", "RecipeReward" + recipeNow.id);//檢查是否有獲直過了
                // The level 3 reward is granted once per recipe. A "RecipeReward" plus recipe id
                // marker in storage records that it was given.
                if (newLV == 3 && recipeRewardLvCount == 0) //增加獎項並且檢查是否裝飾品是否有過了
                {

                    bool allowReward = true;
                    if (recipeNow.rewardType == "DECORATION" || recipeNow.rewardType == "DRESS")
                    {
                        // A decoration or dress the player already owns is not granted again. The
                        // marker is still stored and isRecipeReward is still set, so the reward
                        // popup still appears.
                        if (Storage.GetStorageCount(recipeNow.rewardType, recipeNow.rewardId) > 0)
                        {
                            allowReward = false;
                        }
                    }

                    Storage.AddStorage("ART", "RecipeReward" + recipeNow.id, 1);
                    resultObj = new JSONObject(JSONObject.Type.OBJECT);
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "ART");
                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), "RecipeReward" + recipeNow.id);

                    resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), 1);
                    resultJson.Add(resultObj);
                    if (allowReward)
                    {
                        resultObj = new JSONObject(JSONObject.Type.OBJECT);
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), recipeNow.rewardType);
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), recipeNow.rewardId);
                        // The reward entry is sent as a gift with keepDay 100, its count taken
                        // from the recipe.
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.keepDay.ToString(), 100);
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.isGift.ToString(), 1);
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), recipeNow.rewardCount);
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.message.ToString(), AllTag.MsgRecipeReward.Replace("#name#", recipeNow.name));
                        resultJson.Add(resultObj);
                    }
                    isRecipeReward = true;
                    //刪除滿星項目,改變適用度
                    if (BaseParameters.isUpdateSuitValue())
                    {
                        Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
                        resultObj = new JSONObject(JSONObject.Type.OBJECT);
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemType.ToString(), "ART");
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.itemId.ToString(), "SuitableValue");
                        resultObj.AddField(EnjoyStatic.EnjoyAppKey.addCount.ToString(), BaseDecorationItem.getSuitValueCnt(true));
                        resultJson.Add(resultObj);
                    }
                }

                if (UiNewHand.uiNewHand == null)//ClickCookie
                {
                    tempArray = BaseActionItem.RandomActionItems("HarvestCookie", recipeNow.id);
                    if (tempArray != null)
                    {
                        arrayItemAnimation.AddRange(tempArray);
                    }
                }

                // Hands the whole JSON result and the turbo mission data to the oven, together
                // with the skill and normal-cookie counts.
                clickedOven.reapOven(recipeNow.id, getSkill, oldLvUpCount, resultJson, turboObj);
                if (newLV > preLv)
                {
                    isRecipeLvUp = true;
                }

                bool isPlayLvEffect = false;
                // The first-ever sub-recipe takes priority: its popup runs first and then leads
                // into the level-up chain. A recipe level-up alone starts at showLevelupEffect.
                // With neither, the cookie animation has no callback.
                if (reapSubRecipeInfo != null && reapSubRecipeInfo.gainTotal == 1)
                {
                    UiRoom.isPauseEventCheck = true;
                    UiRoom.uiRoom.JumpCookie(this.gameObject, getReapCookie, arrayItemAnimation, showSubRecipeEffect);
                    isPlayLvEffect = true;

                }
                else if (isRecipeLvUp)
                {
                    UiRoom.isPauseEventCheck = true;
                    UiRoom.uiRoom.JumpCookie(this.gameObject, getReapCookie, arrayItemAnimation, showLevelupEffect);
                    isPlayLvEffect = true;
                }
                else
                {
                    UiRoom.uiRoom.JumpCookie(this.gameObject, getReapCookie, arrayItemAnimation, null);
                }
                // When an effect chain runs, that chain reaches CompletedShowHarvest itself.
                // Otherwise the experience animation's callback calls it.
                if (isPlayLvEffect)
                {
                    UiMainMenu.uiMenu.AddPlayerVar(this.transform.localPosition, this.transform.parent.gameObject, EnjoyStatic.EnjoyAppKey.Exp.ToString(), 0);
                }
                else
                {
                    UiMainMenu.uiMenu.AddPlayerVar(this.transform.localPosition, this.transform.parent.gameObject, EnjoyStatic.EnjoyAppKey.Exp.ToString(), 0, CompletedShowHarvest);
                }


                // The button stays hidden until CompletedShowHarvest activates it again.
                // RefreshOvenPicture never does that itself.
                this.gameObject.SetActive(false);
                RefreshOvenPicture();
            }
        }
        
    }
    void showSubRecipeEffect()
    {
        if (UiRecipeLevelUp.uiRecipeLevelUp != null)
        {
            // Shows the new sub-recipe and then continues into showLevelupEffect. If the popup
            // instance is null, the chain stops here.
            UiRecipeLevelUp.uiRecipeLevelUp.OpenSubRecipe(reapSubRecipeInfo.id, showLevelupEffect);
        }
    }
    void showLevelupEffect()
    {
        if (isRecipeLvUp)
        {
            // The level is read again from the praise as updated by the harvest.
            int newCookieLevel = BaseRecipeLV.getPraiseLv(recipeNow.praise);
            if (isRecipeReward)
            {
                // When the level 3 reward was granted, the reward popup comes after the level-up
                // popup. Otherwise the chain ends in CompletedShowHarvest.
                UiRecipeLevelUp.uiRecipeLevelUp.OpenGui(recipeNow.id, newCookieLevel, checkRecipeReward);
            }
            else
            {
                UiRecipeLevelUp.uiRecipeLevelUp.OpenGui(recipeNow.id, newCookieLevel, CompletedShowHarvest);
            }

        }
        else
        {
            CompletedShowHarvest();
        }
    }
    void checkRecipeReward()
    {
        if (UiRecipeLevelUp.uiRecipeLevelUp != null)
        {
            // Shows the recipe's reward type and id, then ends the chain.
            UiRecipeLevelUp.uiRecipeLevelUp.OpenThirdStarReward(recipeNow.rewardType, recipeNow.rewardId, CompletedShowHarvest);
        }
    }
    /// <summary>
    /// 檢查子餅乾
    /// </summary>
    /// <returns></returns>
    string checkSubspecies()
    {
        // Sub-recipes need a BakeSpecial item in storage, a praise level above 0 and an owned
        // oven. Otherwise the method returns null.
        int lvId = BaseRecipeLV.getPraiseLv(recipeNow.praise);
        //********效果內容增加判斷餅乾是否已經超過是否有子熟練度餅乾*******
        int getBakeSpecial = Storage.GetStorageCount("ITEM", "BakeSpecial");
        if (clickedOven != null && getBakeSpecial > 0 && lvId > 0)
        {
            // The "-2" variant is tried first and needs praise level 2 or higher. Random.Range(0,
            // 100) gives 0 to 99, so a rate of 25 hits 25 times in 100.
            if (clickedOven.subspecies2Rate > 0 && lvId >= 2)
            {
                int randCookie2 = UnityEngine.Random.Range(0, 100);
                if (randCookie2 < clickedOven.subspecies2Rate)
                {
                    UiLoading.Beginning("alpha", null);
                    // The sub-recipe id is the oven's recipe id with "-2" appended. A loading
                    // transition starts on every hit.
                    BaseRecipe subRecipe2 = BaseRecipe.getRecipeByID(clickedOven.recipeId + "-2");
                   
                    return subRecipe2.id;
                }
            }
            // Reached when the "-2" roll was skipped or missed. It uses the "-1" variant with its
            // own rate.
            if (clickedOven.subspecies1Rate > 0)
            {
                int randCookie1 = UnityEngine.Random.Range(0, 100);
                if (randCookie1 < clickedOven.subspecies1Rate)
                {
                    UiLoading.Beginning("alpha", null);
                    BaseRecipe subRecipe1 = BaseRecipe.getRecipeByID(clickedOven.recipeId + "-1");
                    return subRecipe1.id;
                }
            }

        }
        return null;
    }
    /// <summary>
    /// 採收結束
    /// </summary>
    void CompletedShowHarvest()
    {
        // Ends the harvest: shows the button again, clears the event pause set for the harvest,
        // and refreshes mission and achievement displays.
        this.gameObject.SetActive(true);
        UiRoom.isPauseEventCheck = false;
        //烤箱更新狀態
        BaseMission.UpdateStatusProgress();
        if (UiMissionIcons.uiMissionIcons!=null)
        {
            UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
        }
        if (UiQuickLaunch.uiQuickLaunch != null)
        {
            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum(true);
        }
    }
    /// <summary>
    /// 走到烤箱前觸發事件----開啟選餅乾選單
    /// </summary>
    void CompleteWalk2Oven()
    {
        // The camera is freed before the loading transition. EntryBake runs when the transition
        // calls back.
        UiRoom.uiRoom.ChangeCameraMode(UiRoom.CameraFollowStatus.CameraFree);
        UiLoading.Beginning("alpha", EntryBake);
    }

    void ComfirmGotoStorage(int sel)
    {
        // The pause is cleared whatever the answer. OK also opens the storage panel when it
        // exists.
        UiRoom.isPauseEventCheck = false;
        if (sel == 1)
        {
            if (UiStorage.uiStorage != null)
            {
                UiStorage.uiStorage.OpenGui();
            }
        }
    }
    /// <summary>
    /// 前往烤餅乾面板
    /// </summary>
    void EntryBake()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
        if (UiRecipeList.uiRecipeList != null)
        {
            // The "OpenOven" event is logged only when the analytics instance exists. The recipe
            // list opens either way, as long as it exists.
            if (EnjoyGAv3.enjoyGAv3 != null)
            {
                EnjoyGAv3.enjoyGAv3.LogEvent("OpenOven", "Room");
            }
            UiRecipeList.uiRecipeList.openGui(string.Empty);
        }
    }
}
