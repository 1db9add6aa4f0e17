/*
 * Drives a decoration menu panel. Opening it builds the panel from a prefab, adds one tab per
 * entry in BaseDecorationItem.arrayMenuTag and fills an item grid for the selected tab. Clicking
 * an item either places or removes it through UiDecoDemo in "deco" mode, or asks to delete it in
 * "del" mode. The lists arrayItems and nowInfos stay index-aligned, and clickInfo carries the
 * clicked item into the later callbacks. A separate flow buys more storage: clickExtendStrg, then
 * ConfrimedAddStorage, then Save2DB, then CompletedAddStorage.
 */
using System;
using System.Collections;
using EnjoyParameters;
using JetBrains.Annotations;
using UnityEngine;

[UsedImplicitly]
public class UiDecoMenu : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null for other scripts until this component's Start has run.
    /// </summary>
    public static UiDecoMenu uiDecoMenu;
    public GameObject prefebDecoMenu;
    public GameObject prefebPageAll;
    public GameObject prefebItems;
    /// <summary>
    /// Root of the open panel; null means the menu is closed, and openGui uses this to avoid
    /// building it twice.
    /// </summary>
    private GameObject decoMenu;
    private ArrayList arrayPages;
    private ArrayList arrayItems;
    /// <summary>
    /// Data for the current page; entry i describes the GameObject at arrayItems[i], and clickItem,
    /// updateItems and updateListMode all depend on that alignment.
    /// </summary>
    private ArrayList nowInfos;
    /// <summary>
    /// An empty value makes the next updatePage treat any page name as a change.
    /// </summary>
    private string nowPage;
    /// <summary>
    /// Kept in a field because completeLoad and delFuniture run later as callbacks and need the
    /// item that was clicked.
    /// </summary>
    private BaseDecorationItem clickInfo;


    // Use this for initialization
    private void Start()
    {
        uiDecoMenu = this;
    }

    public void openGui()
    {
        if (decoMenu == null)
        {
            // Cleared so the first updatePage call from setMenuPage refreshes the tab highlights.
            nowPage = string.Empty;
            decoMenu = NGUITools.AddChild(gameObject, prefebDecoMenu);
            GameObject decoStg = decoMenu.transform.Find("TextureStorage").gameObject;
            var btn = EnjoyGameObject.GetComponent<UIButton>(decoStg, "TextureStorage");
            EventDelegate.Add(btn.onClick, clickExtendStrg);
            var testLabel = EnjoyGameObject.GetComponent<UILabel>(decoMenu, "labelInfo");
            // The "#num#" placeholder is filled with 0 here.
            testLabel.text = AllTag.DecorationSuitable.Replace("#num#", "0");
            var msgLabel = EnjoyGameObject.GetComponent<UILabel>(decoStg, "labelInfo");
            var nowCnt = Storage.GetStorageCountByType("DECORATION");
            // Shows used over maximum; for example 12 stored with a maximum of 20 gives "12/20".
            msgLabel.text = AllTag.DecorationStorage.Replace("#num#", nowCnt + "/" + BaseParameters.GetMaxStorageDecoration());
            setMenuPage();
            // The panel starts one screen height below and tweens up over 0.5s after a 0.4s delay;
            // with screenHeight 640 it moves from -640 to -135.
            decoMenu.transform.localPosition = new Vector3(0, -ScreenScale.screenHeight, 0);
            var tp = TweenPosition.Begin(decoMenu, 0.5f, new Vector3(0f, (-ScreenScale.screenHeight / 2) + 185));
            tp.method = UITweener.Method.EaseIn;
            tp.delay = 0.4f;
        }
    }

    public void closeGui()
    {
        // Item textures are freed before the panel is destroyed; releaseItems tolerates a null
        // list.
        releaseItems();
        if (decoMenu != null)
        {
            NGUITools.Destroy(decoMenu);
        }
        // Reset so the next openGui rebuilds the whole panel.
        decoMenu = null;
    }

    [UsedImplicitly]
    private void clickExtendStrg()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
        var item = BaseStoreItem.getItemByTypeTypeId("ART", "StorageDecoration");
        if (item != null)
        {
            var msg = AllTag.ItemMsgBuyContent;
            msg = msg.Replace("#name#", item.name);
            // The price is passed as currency and price joined by an underscore, such as "Gem_30";
            // only confirming reaches ConfrimedAddStorage.
            UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.ItemMsgBuySubject, msg, item.picture, item.currency + "_" + item.price, AllTag.ButtonCancel, null, ConfrimedAddStorage);
        }
    }

    private void ConfrimedAddStorage(int sel)
    {
        // Only selection 1 continues; any other value returns.
        if (sel != 1)
        {
            return;
        }

        var item = BaseStoreItem.getItemByTypeTypeId("ART", "StorageDecoration");
        if (item != null)
        {
            // The currency decides which balance is checked: "Coin" uses gameCoin and "Gem" uses
            // enjoyCoin. Any other currency does nothing. With price 30 and a balance of 25, the
            // shortage popup is shown.
            switch (item.currency)
            {
                case "Coin":
                    if (Player.myPlayer.gameCoin >= item.price)
                    {
                        // The purchase is applied before saving, and the save result arrives in
                        // CompletedAddStorage.
                        StoreItem.CaculateBuyResult(item);
                        Save2DB.SaveStore("Storage", "tradeOk", 0, CompletedAddStorage, item);
                    }
                    else
                    {
                        if (UiPopMsg.uiPopMsg != null)
                        {
                            // Pressing OK on this popup goes to GotoStore.
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStore, true, false);
                        }
                    }
                    break;
                case "Gem":
                    if (Player.myPlayer.enjoyCoin >= item.price)
                    {
                        StoreItem.CaculateBuyResult(item);
                        Save2DB.SaveStore("Storage", "tradeOk", 0, CompletedAddStorage, item);
                    }
                    else
                    {
                        if (UiPopMsg.uiPopMsg != null)
                        {
                            UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoStore, true, false);
                        }
                    }
                    break;
            }
        }
    }

    private void CompletedAddStorage(int resultCode, string descript)
    {
        // Only result code 1 refreshes anything, and decoMenu must still exist because it is
        // dereferenced here.
        if (resultCode == 1)
        {
            GameObject decoStg = decoMenu.transform.Find("TextureStorage").gameObject;
            var msgLabel = EnjoyGameObject.GetComponent<UILabel>(decoStg, "labelInfo");
            var nowCnt = Storage.GetStorageCountByType("DECORATION");
            msgLabel.text = AllTag.DecorationStorage.Replace("#num#", nowCnt + "/" + BaseParameters.GetMaxStorageDecoration());
            if (UiPopMsg.uiPopMsg != null)
            {
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
                var item = BaseStoreItem.getItemByTypeTypeId("ART", "StorageDecoration");
                // The success popup reuses PopBuyAsk, with the item name as content and only an OK
                // button.
                UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.MessagePurchaseSuccessSubject, item.name, item.picture, AllTag.ButtonOK, null, null, null);
            }
            if (UiMainMenu.uiMenu != null)
            {
                // Refreshes the player info on the main menu, if that menu exists.
                UiMainMenu.uiMenu.UpdatePlayerInfo();
            }
        }
    }

    private void GotoStore(int sel)
    {
        if (sel == 1)
        {
            // This menu closes before the store opens on its "AddGem" page; shortages of both coin
            // and gem lead here.
            closeGui();
            UiStore.uiStore.OpenGui("AddGem");
        }
    }

    /// <summary>
    /// Tabs are spaced 145 units apart, so the third tab sits at x=290, and each tab's click goes
    /// to ClickPage.
    /// </summary>
    private void setMenuPage()
    {
        arrayPages = new ArrayList();
        var decoGrid = EnjoyGameObject.GetComponent<UIGrid>(decoMenu, "Contents");
        for (var i = 0; i < BaseDecorationItem.arrayMenuTag.Count; i++)
        {
            var tsSprite = NGUITools.AddChild(decoGrid.gameObject, prefebPageAll).GetComponent<TagPageSprite>();
            tsSprite.transform.localPosition = new Vector2(145 * i, 0);
            // updatePage matches tabs by GameObject name, so a tab is only highlighted when its
            // name equals the tag string.
            tsSprite.OpenGui(BaseDecorationItem.arrayMenuTag[i].ToString());
            arrayPages.Add(tsSprite);
            var btn = tsSprite.GetComponent<UIButton>();
            EventDelegate.Add(btn.onClick, ClickPage);
        }
        // With four or fewer tabs the scroll view component is destroyed, so the tab row cannot
        // scroll.
        if (BaseDecorationItem.arrayMenuTag.Count <= 4)
        {
            var scroller = EnjoyGameObject.GetComponent<UIScrollView>(decoMenu, "PageScrollView");
            if (scroller != null)
            {
                NGUITools.Destroy(scroller);
            }
        }
        // Opens the first tag, which requires arrayMenuTag to have at least one entry.
        updatePage(BaseDecorationItem.arrayMenuTag[0].ToString());
    }

    private void ClickPage()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
        // The page is identified by the name of the button that raised the click.
        updatePage(UIButton.current.name);
    }

    private void updatePage(string pageName)
    {
        // Highlights change only when the page changes, but the items are rebuilt on every call,
        // including when the same tab is clicked again.
        if (nowPage != pageName)
        {
            nowPage = pageName;
            for (var i = 0; i < arrayPages.Count; i++)
            {
                var tsSprite = (TagPageSprite)arrayPages[i];
                tsSprite.SetSelected(tsSprite.name == nowPage);
            }
        }
        setItemInfo();
        updateListMode();
    }

    private void setItemInfo()
    {
        // Old items and their textures are destroyed before the new page is built.
        if (arrayItems != null)
        {
            releaseItems();
        }
        arrayItems = new ArrayList();
        var itemGrid = EnjoyGameObject.GetComponent<UIGrid>(decoMenu, "ItemContents");
        nowInfos = BaseDecorationItem.getInfoByTag(nowPage);
        for (var i = 0; i < nowInfos.Count; i++)
        {
            var info = (BaseDecorationItem)nowInfos[i];
            var item = NGUITools.AddChild(itemGrid.gameObject, prefebItems);
            var decoSel = EnjoyGameObject.GetComponent<UITexture>(item, "decoSel");
            // Marks items already placed in UiDecoDemo's current set.
            if (isDecoed(info))
            {
                decoSel.mainTexture = Resources.Load("Ui/Decoration/UI_Deco_Select") as Texture;
            }
            else
            {
                decoSel.mainTexture = null;
            }
            var animIcon = EnjoyGameObject.GetComponent<UITexture>(item, "decoAnimIcon");
            // The animation icon is kept only for the "Anim" group.
            if (info.groupType != "Anim")
            {
                NGUITools.Destroy(animIcon);
            }
            EnjoyGameObject.GetComponent<UILabel>(item, "labelSuitable").text = string.Empty;
            EnjoyGameObject.GetComponent<UITexture>(item, "decoDel").mainTexture = null;
            // The name joins group and id; for example "Anim" and "12" give "Anim12".
            item.name = info.groupType + info.id;
            item.transform.localPosition = new Vector2(150 * i, 0);
            var decoPic = EnjoyGameObject.GetComponent<UITexture>(item, "decoPicture");
            // This texture is freed later by releaseItems through the decoPicture component.
            var tex = EnjoyAsset.GetDemoPictureById("DECORATION", info.id);
            decoPic.mainTexture = tex;
            var decoLabel = EnjoyGameObject.GetComponent<UILabel>(item, "labelDecoInfo");
            decoLabel.text = info.describe;
            var btn = item.GetComponent<UIButton>();
            EventDelegate.Add(btn.onClick, clickItem);
            arrayItems.Add(item);
        }
        var infoLabel = EnjoyGameObject.GetComponent<UILabel>(decoMenu.transform.Find("btnSuitable").gameObject, "labelInfo");
        infoLabel.text = AllTag.DecorationSuitable.Replace("#num#", BaseDecorationItem.getSuitValueCnt(false).ToString());
        var stgNum = Storage.GetStorageCountByType("DECORATION");
        var stgLabel = EnjoyGameObject.GetComponent<UILabel>(decoMenu.transform.Find("TextureStorage").gameObject, "labelInfo");
        stgLabel.text = AllTag.DecorationStorage.Replace("#num#", stgNum + "/" + BaseParameters.GetMaxStorageDecoration());
        var scroller = EnjoyGameObject.GetComponent<UIScrollView>(decoMenu, "ItemScrollView");
        // With four or fewer items scrolling is turned off, and ResetPosition snaps the list back
        // to its start.
        if (nowInfos.Count <= 4 && scroller != null)
        {
            scroller.enabled = false;
        }
        else
        {
            scroller.enabled = true;
        }
        scroller.ResetPosition();
    }

    /// <summary>
    /// Does a linear scan of UiDecoDemo.arrayDecoTemp. Both groupType and id must match, so the
    /// same id in another group does not count.
    /// </summary>
    private bool isDecoed(BaseDecorationItem decoInfo)
    {
        for (var i = 0; i < UiDecoDemo.uiDecoDemo.arrayDecoTemp.Count; i++)
        {
            var mInfo = (MemberDecoration)UiDecoDemo.uiDecoDemo.arrayDecoTemp[i];
            if (mInfo.groupType == decoInfo.groupType && mInfo.itemId == decoInfo.id)
            {
                return true;
            }
        }
        return false;
    }

    [UsedImplicitly]
    private void clickItem()
    {
        // The clicked GameObject's position in arrayItems is also its index into nowInfos.
        var num = arrayItems.IndexOf(UIButton.current.gameObject);
        clickInfo = (BaseDecorationItem)nowInfos[num];
        // In "deco" mode the asset is checked first, with completeLoad as the callback; in other
        // modes completeLoad runs at once.
        if (clickInfo != null && UiDecoDemo.uiDecoDemo.nowDecoMode == "deco")
        {
            var strs = new ArrayList();
            strs.Add(clickInfo.id);
            EnjoyAsset.CheckDecorationAsset(strs, completeLoad);
        }
        else
        {
            completeLoad();
        }
    }

    private void completeLoad()
    {
        // Modes other than "del" and "deco" do nothing.
        switch (UiDecoDemo.uiDecoDemo.nowDecoMode)
        {
            case "del":
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
                // The string "DECORATION," plus the id goes into the picture argument of
                // PopBuyAsk.
                var mk = "DECORATION," + clickInfo.id;
                if (UiPopMsg.uiPopMsg != null)
                {
                    UiPopMsg.uiPopMsg.PopBuyAsk(AllTag.MessageDelItem, AllTag.MessageDelItemInfo.Replace("#name#", clickInfo.describe), mk, AllTag.ButtonOK, AllTag.ButtonCancel, null, delFuniture);
                }
                break;
            case "deco":
                // Acts as a toggle: an item that is not placed is added to the demo, and one
                // already placed is removed. After either, only the selection markers are
                // refreshed.
                if (!isDecoed(clickInfo) && UiDecoDemo.uiDecoDemo != null)
                {
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
                    UiDecoDemo.uiDecoDemo.setDemoTar(clickInfo);
                }
                else
                {
                    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
                    UiDecoDemo.uiDecoDemo.removeDemoTar(clickInfo);
                }
                updateItems();
                break;
        }
    }

    private void delFuniture(int sel)
    {
        if (sel == 1)
        {
            // A placed item is taken out of the demo before it is deleted.
            if (isDecoed(clickInfo))
            {
                UiDecoDemo.uiDecoDemo.removeDemoTar(clickInfo);
            }
            var ctPg = nowPage;
            // Keeps the current page, then clears nowPage so that updatePage(ctPg) sees a change
            // and rebuilds the page.
            nowPage = string.Empty;
            if (clickInfo != null)
            {
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button");
                var rewardObj = new RewardObject();
                // Pushes an amount of -1 with the "add" action for this decoration id.
                rewardObj.PushRewardItem("DECORATION", clickInfo.id, -1, null, "add", false);
                // The suitability value is pushed and the player's action point maximum recomputed
                // only when BaseParameters.isUpdateSuitValue is true.
                if (BaseParameters.isUpdateSuitValue())
                {
                    rewardObj.PushRewardItem("ART", "SuitableValue", BaseDecorationItem.getSuitValueCnt(true), null, "update", false);
                    Player.myPlayer.actionPointMax = Player.myPlayer.GetActionPointMax();
                }
                Save2DB.SaveRewardObject("delFuniture", false, rewardObj.arryItems);
            }
            updatePage(ctPg);
        }
    }

    /// <summary>
    /// Resets and reapplies only the selection marker on each existing item; nothing is recreated.
    /// </summary>
    private void updateItems()
    {
        for (var i = 0; i < arrayItems.Count; i++)
        {
            var info = (BaseDecorationItem)nowInfos[i];
            var item = (GameObject)arrayItems[i];
            var decoSel = EnjoyGameObject.GetComponent<UITexture>(item, "decoSel");
            decoSel.mainTexture = null;
            if (isDecoed(info))
            {
                decoSel.mainTexture = Resources.Load("Ui/Decoration/UI_Deco_Select") as Texture;
            }
        }
    }

    /// <summary>
    /// Returns early when no page has been built yet. "del" mode shows each item's suitValue on a
    /// background, and "deco" mode clears both.
    /// </summary>
    public void updateListMode()
    {
        if (arrayItems == null)
        {
            return;
        }
        for (var i = 0; i < arrayItems.Count; i++)
        {
            var info = (BaseDecorationItem)nowInfos[i];
            var item = (GameObject)arrayItems[i];
            var decoDel = EnjoyGameObject.GetComponent<UITexture>(item, "decoDel");
            var labelS = EnjoyGameObject.GetComponent<UILabel>(decoDel.gameObject, "labelSuitable");
            switch (UiDecoDemo.uiDecoDemo.nowDecoMode)
            {
                case "deco":
                    decoDel.mainTexture = null;
                    labelS.text = string.Empty;
                    break;
                case "del":
                    decoDel.mainTexture = Resources.Load("Ui/Decoration/UI_Deco_Valuebg") as Texture;
                    labelS.text = info.suitValue.ToString();
                    break;
            }
        }
    }

    /// <summary>
    /// Frees each item's picture texture before destroying the item, then nulls the list so a
    /// second call is harmless.
    /// </summary>
    private void releaseItems()
    {
        if (arrayItems != null) for (var i = 0; i < arrayItems.Count; i++)
        {
            var item = (GameObject)arrayItems[i];
            var decoPic = EnjoyGameObject.GetComponent<UITexture>(item, "decoPicture");
            if (decoPic != null)
            {
                EnjoyAsset.DestroyTexture(decoPic.mainTexture);
            }
            NGUITools.Destroy((GameObject)arrayItems[i]);
        }
        arrayItems = null;
    }
}
