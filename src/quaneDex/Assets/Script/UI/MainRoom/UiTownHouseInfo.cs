/*
 * Fills the town info panel for a house chosen by story id and slides it into place. OpenGui picks
 * one of four layouts: the player's own house; a null or unknown id, which hides the panel; a
 * story the player owns, with master name, love and level; and a story not owned, which shows a
 * note instead. Any visible panel then eases into position. Awake exposes the instance through a
 * static field.
 */
using UnityEngine;

public class UiTownHouseInfo : MonoBehaviour {
    public static UiTownHouseInfo uiHouseInfo;
    UITexture MasterPicture;

    UILabel LabelStoryName;
    UILabel LabelMasterName;
    UILabel LabelLove;

    // Use this for initialization
    void Awake() {
        uiHouseInfo = this;
    }
    void Start() {
        initComponets();
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    void initComponets() {
        // Widgets are looked up only once, guarded by LabelMasterName, so calling this from both
        // Start and OpenGui is harmless, and OpenGui works even before Start has run.
        if (LabelMasterName == null) {
            MasterPicture = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "MasterPicture");

            LabelStoryName = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelStoryName");
            LabelMasterName = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelMasterName");
            LabelLove = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelLove");
        }
    }

    /// <summary>
    /// 開啟面板
    /// </summary>
    public void OpenGui(string storyId) {
        BaseStory story = BaseStory.GetStoryById(storyId);
        PlayerStory ownStory = PlayerStory.GetStory(storyId);

        // The MyHouse id is handled before the story lookup is checked, so it shows the player's
        // name and title whatever that lookup returned.
        if (storyId == "MyHouse") {
            this.gameObject.SetActive(true);
            initComponets();

            LabelMasterName.gameObject.SetActive(false);
            LabelLove.gameObject.SetActive(false);

            string StoryName = AllTag.RankMassagePlayerName.Replace("#last#", Member.myMember.lastname);
            StoryName = StoryName.Replace("#first#", Member.myMember.firstname);
            LabelStoryName.text = StoryName + "\n(" + BasePlayerTitle.GetPlayerTitleById(Player.myPlayer.playerTitle) + ")";
            MasterPicture.mainTexture = Resources.Load<Texture2D>("Mission/Role00");
        }
        else if (storyId == null || story == null) {
            this.gameObject.SetActive(false);
        } else {
            this.gameObject.SetActive(true);
            initComponets();
            if (ownStory != null) {
                //拿自己有的
                BaseRole roleMaster = BaseRole.GetRoleById(story.master);
                LabelMasterName.gameObject.SetActive(true);
                LabelLove.gameObject.SetActive(true);

                LabelLove.text = ownStory.love.ToString();
                if (roleMaster != null) {
                    LabelMasterName.text = roleMaster.familyname + roleMaster.firstname;
                } else {
                    LabelMasterName.text = string.Empty;
                }
                LabelStoryName.text = story.storyName + " Lv." + ownStory.level;
                MasterPicture.mainTexture = Resources.Load<Texture2D>("Mission/" + story.master);
            } else {
                LabelMasterName.gameObject.SetActive(false);
                LabelLove.gameObject.SetActive(false);
                LabelStoryName.text = story.storyName + "\n(" + AllTag.TownHouseNotMaster + ")";
                MasterPicture.mainTexture = Resources.Load<Texture2D>("Mission/" + story.master);
            }
        }
        // The panel starts 80 units above its target and eases down over half a second. On screens
        // wider than 640, x is offset into a centered 640-wide area; e.g. width 800 gives (800 -
        // 640) / 2 + 35 = 115. Otherwise x is 70.
        if (this.gameObject.activeSelf) {
            Vector3 originPosi;
            if (ScreenScale.screenWidth > 640) {
                originPosi = new Vector3((ScreenScale.screenWidth - 640) / 2 + 35, ScreenScale.screenHeight / 2 - 165, 0);
            } else {
                originPosi = new Vector3(70, ScreenScale.screenHeight / 2 - 165, 0);
            }

            Vector3 prevPosi = originPosi + new Vector3(0, 80, 0);
            this.transform.localPosition = prevPosi;
            TweenPosition mt = TweenPosition.Begin(this.gameObject, 0.5f, originPosi);
            mt.method = UITweener.Method.EaseOut;
        }
    }

    /// <summary>
    /// Only hides the panel; the cached widgets stay for the next OpenGui.
    /// </summary>
    public void CloseGui() {
        this.gameObject.SetActive(false);
    }
}
