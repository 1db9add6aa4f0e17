/*
 * Positions the town screen's top and bottom bars from the screen height. Bottom-bar clicks play a
 * sound and start a black loading transition that then loads another scene. Awake publishes the
 * instance through a static field, and Start loads the dress table first if it is still null.
 */
using UnityEngine;

public class UiTownMenu : MonoBehaviour
{
    public static UiTownMenu uiTownMenu;

    // Use this for initialization
    void Awake()
    {
        uiTownMenu = this;
    }

    void Start()
    {
        if (BaseDress.arryAllDress == null)
        {
            BaseDress.LoadXml("dao/BaseDress");
        }

        //最上層
        UIPanel TopMenu = EnjoyGameObject.GetComponent<UIPanel>(this.gameObject, "UiTopMenu");
        // Anchors the bar 65 units below the top edge; with a screen height of 960 that gives y =
        // 480 - 65 = 415.
        TopMenu.transform.localPosition = new Vector3(0, ScreenScale.screenHeight / 2 - 65, 0);

        //最下層

        UIPanel BottomMenu = EnjoyGameObject.GetComponent<UIPanel>(this.gameObject, "UiBottomMenu");
        BottomMenu.transform.localPosition = new Vector3(0, -ScreenScale.screenHeight / 2 + 65, 0);
        UIButton btnMyHouse = EnjoyGameObject.GetComponent<UIButton>(BottomMenu.gameObject, "BtnMyHouse");
        EventDelegate.Add(btnMyHouse.onClick, ClickButton);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ClickButton()
    {
        // Dispatches on the clicked button's object name, so these case labels must match the
        // object names in the scene.
        switch (UIButton.current.name)
        {
            case "BtnMyHouse":
                //跳mainRoom
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
                UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(GoMainRoom));
                break;
            case "BtnPlayerHome":
                //跳player
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop");
                UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(GoPlayerHome));
                break;
        }
    }

    public void GoMainRoom()
    {
        UiMainRoom.nowUid = Player.myPlayer.uid;
        Global.EnjoyLoadLevel("MainRoom");
    }

    void GoPlayerHome()
    {
        Global.EnjoyLoadLevel("PlayerNormal");
    }
}
