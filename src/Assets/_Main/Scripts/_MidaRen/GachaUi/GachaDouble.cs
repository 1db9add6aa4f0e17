/*
 * Bonus-reward panel that GachaContents stacks under the puzzle or tree. OpenGui lays out an
 * optional banner, the bonus item's picture and a store button, and returns the height it used so
 * the caller can place the next section. RefreashCollection shows how many of the item are held.
 */
using UnityEngine;

public class GachaDouble : MonoBehaviour {

    public static GachaDouble uiGachaDouble;
    public GameObject prefabAd; // 额外广告图片的prefab
    private UILabel LabelNormal;
    private string itemId;
    private Texture2D demoImg;

    void Awake() {
        // The static reference points to the instance that woke most recently.
        uiGachaDouble = this;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    /// <summary>
    /// The height is the banner height plus 120 when doubleBG names a banner, and 0 otherwise. The
    /// button sits at that depth, then 85 is added: a 300 banner gives 420, the button at -420, a
    /// result of 505, and a background and collider 510 high.
    /// </summary>
    public float OpenGui(string itemId, string doubleBG) {
        this.itemId = itemId;
        UISprite background = GetComponent<UISprite>();
        UITexture picture = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Picture");
        LabelNormal = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelNormal");

        BaseAdBanner adbanner = BaseAdBanner.GetAdBanner(doubleBG);
        float fResult1 = 0.0f;
        if (adbanner  != null) {
            GameObject itemAD = NGUITools.AddChild(gameObject, prefabAd);
            itemAD.transform.localPosition = new Vector3(0, -75, 0);
            AdBanner adbannerTrans = itemAD.GetComponent<AdBanner>();
            fResult1 = adbannerTrans.OpenGui(adbanner, 640) + 120f;
        }

        // The previous picture is freed before a new one is taken; OnDestroy frees the last one.
        EnjoyAsset.DestroyTexture(demoImg);
        demoImg = EnjoyAsset.GetDemoPictureById("ART", itemId);
        picture.mainTexture = demoImg;

        UIButton reward = EnjoyGameObject.GetComponent<UIButton>(gameObject, "BtnReward");
        EventDelegate.Add(reward.onClick, new EventDelegate.Callback(this.ClickReward));
        reward.transform.localPosition = new Vector3(0, -fResult1, 0);
        fResult1 += 85f;

        background.height = (int)fResult1 + 5;
        BoxCollider box = GetComponent<BoxCollider>();
        box.size = new Vector3((float)760, (float)fResult1 + 5f, (float)0);

        // 更新数量
        RefreashCollection();

        return fResult1;
    }

    // 整卡
    void ClickReward() {
        if (UiStore.uiStore != null) {
            UiStore.uiStore.OpenGui("Change");
        }
    }

    public void RefreashCollection() {
        // Does nothing until OpenGui has found the label; the text is the count tag, a colon and
        // the held ART count.
        if (LabelNormal != null) {
            LabelNormal.text = AllTag.StorageSelectCount + ":" + Storage.GetStorageCount("ART", itemId);
        }
    }

    void OnDestroy() {
        EnjoyAsset.DestroyTexture(demoImg);
    }
}
