/*
 * Fills one prize cell from a BaseGachaItem, showing a rarity frame, the picture, an already-owned
 * stamp and the item count. OpenGui can be called again without data to redraw the stored item.
 */
using UnityEngine;

public class GachaItem : MonoBehaviour {

    private UISprite RareBack;
    private UISprite RareCrown;
    private UITexture RareType;
    private UITexture Picture;
    private UITexture RewardedStamp;
    private UILabel LabelCount;

    private BaseGachaItem gachaItem;

    private Texture2D demoImg;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Opens the gui.
    /// </summary>
    public void OpenGui(BaseGachaItem itemData = null) {
        if (itemData != null) gachaItem = itemData;

        if (RareBack == null) {
            RareBack = EnjoyGameObject.GetComponent<UISprite>(gameObject, "RareBack");
            RareCrown = EnjoyGameObject.GetComponent<UISprite>(gameObject, "RareCrown");
            RareType = EnjoyGameObject.GetComponent<UITexture>(gameObject, "RareType");
            Picture = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Picture");
            RewardedStamp = EnjoyGameObject.GetComponent<UITexture>(gameObject, "RewardedStamp");
            LabelCount = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelCount");
        }

        // 稀有度
        if (gachaItem.isRare <= 0) {
            RareBack.gameObject.SetActive(false);
            RareType.gameObject.SetActive(false);
            RareCrown.gameObject.SetActive(false);
        } else {
            RareBack.gameObject.SetActive(true);
            RareType.gameObject.SetActive(true);
            RareCrown.gameObject.SetActive(gachaItem.isRare == 100);
            RareType.mainTexture = Resources.Load<Texture2D>("Ui/Gacha/Head0" + gachaItem.isRare + "_Dither");
        }
        // 图片
        EnjoyAsset.DestroyTexture(demoImg);
        demoImg = EnjoyAsset.GetDemoPictureById(gachaItem.itemType, gachaItem.itemId);
        Picture.mainTexture = demoImg;

        // 版权sign
        string sItemId = gachaItem.gachaId + "_" + gachaItem.serialNum;
        bool isRewarded = false;
        if (Storage.GetStorageCount("PUZZLE", sItemId) >= 1 || Storage.GetStorageCount("ART", sItemId) >= 1) {
            isRewarded = true;
        } else {
            switch (gachaItem.itemType) {
                case "DECORATION":
                case "DRESS":
                    if (Storage.GetStorageCount(gachaItem.itemType, gachaItem.itemId) > 0) {
                        isRewarded = true;
                    } else if (MessageGift.HasTheSameItem(gachaItem.itemType, gachaItem.itemId)) {
                        isRewarded = true;
                    }
                    break;
                default:
                    if (gachaItem.isUnique >= 1 && Storage.GetStorageCount(gachaItem.itemType, gachaItem.itemId) > 0) {
                        isRewarded = true;
                    }
                    break;
            }
        }

        RewardedStamp.gameObject.SetActive(isRewarded);
        // 若数量大于1，显示数量
        if (gachaItem.itemCount > 1) {
            LabelCount.text = gachaItem.itemCount.ToString();
        } else {
            LabelCount.gameObject.SetActive(false);
        }
    }

    void OnDestroy() {
        EnjoyAsset.DestroyTexture(demoImg);
    }
}
