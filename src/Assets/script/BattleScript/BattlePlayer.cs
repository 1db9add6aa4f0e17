/*
 * Fills one row of the battle opponent list from a PlayerBattle record and starts a battle against
 * that opponent when the row is clicked. OpenGui renames the row with the opponent's uid, wires
 * the click, and fills in the name, stars, pictures and ingredient group. ClickBattle spends a
 * ticket if one is available, or offers to buy one. Both paths end in ConfrimedBattle, which reads
 * the uid back from the object's name, hands the record to UiBattle and clears the list.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Enjoy Cookie/ui/battle/Battle Player")]
public class BattlePlayer : MonoBehaviour {

    public void OpenGui(PlayerBattle it, int i) {
        name = "PlayerBack_" + it.uid;
        UIButton btnChallenge = GetComponent<UIButton>();
        // The UIButton sits on this same object, so this renames the object a second time and it
        // ends up as BtnBattle_<uid>. ConfrimedBattle depends on that exact prefix to recover the
        // uid.
        btnChallenge.name = "BtnBattle_" + it.uid;
        EventDelegate.Add(btnChallenge.onClick, ClickBattle);
        UILabel labelChallenge = EnjoyGameObject.GetComponent<UILabel>(btnChallenge.gameObject, "LabelBattle");
        labelChallenge.text = AllTag.BattleButtonChallenge;

        UILabel labelName = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelName");
        UISprite picMaster = EnjoyGameObject.GetComponent<UISprite>(this.gameObject, "PictureMaster");
        UITexture picRecipe = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "PictureRecipe");
        UILabel labelRecipe = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelRecipeName");

        // Odd row indexes (1, 3, 5…) get the alternate frame texture, so the list is striped. Even
        // rows keep the prefab's frame.
        if (i % 2 == 1) {
            UITexture uiplayer = GetComponent<UITexture>();
            uiplayer.mainTexture = (Texture)Resources.Load("Ui/Battle/UI_Battle_Frame02", typeof(Texture2D));
        }

        // The template holds #last# and #first# placeholders, which are replaced in turn with the
        // opponent's names.
        string nickname = AllTag.RankMassagePlayerName.Replace("#last#", it.lastname);
        nickname = nickname.Replace("#first#", it.firstname);
        labelName.text = nickname;
        float praise = BaseRecipeLV.getPraiseStar(it.recipePraise);
        UiStar tarwg = EnjoyGameObject.GetComponent<UiStar>(this.gameObject, "UiStar");
        tarwg.showPraise(praise, 36, true);
        // With an empty storyId the master sprite keeps whatever the prefab set.
        if (it.storyId.Length > 0) {
            picMaster.spriteName = "List" + it.storyId;
        }
        picRecipe.mainTexture = EnjoyAsset.GetTexture("Cookie", it.recipeId);
        labelRecipe.text = it.recipeName;
        // The recipe may not be loaded yet. In that case the story's XML is loaded and the lookup
        // is tried once more. If it is still null, the group badge is left untouched.
        BaseRoleRecipe baseReceipe = BaseRoleRecipe.getRecipeByID(it.recipeId);
        if (baseReceipe == null) {
            BaseRoleRecipe.LoadXmlByStory(it.storyId);
            baseReceipe = BaseRoleRecipe.getRecipeByID(it.recipeId);
        }
        if (baseReceipe != null) {
            UISprite msprite = EnjoyGameObject.GetComponent<UISprite>(this.gameObject, "MaterialGroup");
            UILabel lblname = EnjoyGameObject.GetComponent<UILabel>(msprite.gameObject, "LabelInfo");
            lblname.text = AllTag.GetGroupName(baseReceipe.group);
            // The group value is matched against the stored group strings to pick a sprite. An
            // unknown group only logs a warning, and the sprite keeps its previous value.
            switch (baseReceipe.group) {
                case "堅果":
                    msprite.spriteName = "GroupNut1";
                    break;
                case "水果":
                    msprite.spriteName = "GroupFruit1";
                    break;
                case "香料":
                    msprite.spriteName = "GroupSpice1";
                    break;
                case "其他":
                    msprite.spriteName = "GroupOthers1";
                    break;
                default:
                    Debug.LogWarning("找不到..." + baseReceipe.name + "...的類型....." + baseReceipe.group);
                    break;
            }
        }
    }

    public void ClickBattle() {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
        // UpdateBattleTicket returns the ticket count. Any positive count goes straight to
        // ConfrimedBattle with selection 4, the ticket path, without asking.
        int ticket = Player.myPlayer.UpdateBattleTicket();
        if (ticket > 0) {
            ConfrimedBattle(4);//使用ticket
        } else {
            BaseStoreItem bsi = BaseStoreItem.getItemByTypeTypeId("ART", "BattleTicket", 1);
            BaseArticle ba = BaseArticle.GetBaseArticleById("BattleTicket");
            string subjectNoTicket = AllTag.ItemMsgNoPkTicketSubject.Replace("#name#", ba.name);
            string contentNoTicket = AllTag.ItemMsgNoPkTicketContent.Replace("#name#", bsi.name);
            // With no ticket, a buy prompt shows the store item's picture and a price string such
            // as "Gem_10" (currency_price). The selection the prompt reports is passed on to
            // ConfrimedBattle.
            UiPopMsg.uiPopMsg.PopBuyAsk(subjectNoTicket, contentNoTicket, bsi.picture, bsi.currency + "_" + bsi.price, AllTag.ButtonCancel, null, ConfrimedBattle);
        }
    }

    /// <summary>
    /// Selection 1 pays with currency, 3 watches an ad and 4 uses a ticket. The chosen kind is
    /// passed as a string to startBattle. Any other value does nothing.
    /// </summary>
    private void ConfrimedBattle(int sel) {
        string gotyype = string.Empty;
        switch (sel) {
            case 1:
                BaseStoreItem bsi = BaseStoreItem.getItemByTypeTypeId("ART", "BattleTicket", 1);
                if (!Player.myPlayer.IsEnoughPrice(bsi.currency, bsi.price)) {
                    // If the player cannot afford the price, a store offer is shown and the method
                    // returns, so no battle starts.
                    UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoCoinSubject, AllTag.ItemMsgNoCoinContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStoreCoin, true);
                    return;
                }
                gotyype = "Coin";
                break;
            case 3:
                gotyype = "WatchAD";
                break;
            case 4:
                gotyype = "BattleTicket";
                break;
        }
        if (sel == 1 || sel == 3 || sel == 4) {
            GameObject go = this.gameObject;
            // This parses the uid out of the name set in OpenGui; for example "BtnBattle_42" gives
            // 42. int.Parse throws if the name no longer has this form.
            int uid = int.Parse(go.name.Substring("BtnBattle_".Length));
            PlayerBattle pb = PlayerBattle.getInfoByuid(uid);

            if (UiBattle.uiBattle != null) {
                if (EnjoyGAv3.enjoyGAv3 != null) {
                    EnjoyGAv3.enjoyGAv3.LogEvent("BattlePlayer", "Praise_" + pb.recipePraise);
                }
                UiBattle.uiBattle.startBattle(pb, gotyype);
            }
            // The list is cleared even when UiBattle is missing and no battle was started.
            BattleList.uiBattleList.ClearBattleList();
        }
    }

    /// <summary>
    /// A selection of 1 opens the store on the ticket page. updateAfterStore is passed as the
    /// store's completion callback.
    /// </summary>
    private void entryStore(int sel) {
        if (sel == 1) {
            if (UiStore.uiStore != null) {
                UiStore.uiStore.OpenGui("AddPKTicket", Player.myPlayer.arryMasters, BattleList.uiBattleList.updateAfterStore);
            }
        }
    }
    /// <summary>
    /// Used as the callback of the not-enough-currency prompt; a selection of 1 opens the store on
    /// the coin page.
    /// </summary>
    private void entryStoreCoin(int sel) {
        if (sel == 1) {
            if (UiStore.uiStore != null) {
                UiStore.uiStore.OpenGui("AddCoin", Player.myPlayer.arryMasters, BattleList.uiBattleList.updateAfterStore);
            }
        }
    }
}
