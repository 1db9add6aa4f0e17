/*
 * Runs one room scene, either the player's own room or a friend's, chosen by comparing the static
 * nowUid with Player.myPlayer.uid. Awake caches the world-space room (roomMain) and its NGUI
 * overlay (RoomFront). Start scales both layers, and then initRoom, completedCheckDeco,
 * setMainRoom and setArrayDeco lay out furniture, the cookie on the table and the host role,
 * ending with a branch on fromWhere. Update drags and eases roomMain, and RoomFront follows it;
 * FixedUpdate re-sorts walking roles, spawns and wanders visitors or the host on the
 * dateTimeUpdateVisitor timer, and checks for the daily reset. Eating and treating flows count two
 * arrivals in eatIndex, play two chained animations through showEatAnim, then grant rewards and
 * save through Save2DB, toggling UiRoom.isPauseEventCheck along the way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UiMainRoom : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake and cleared by DestoryRoom; the static SaveMainRolePos and some
    /// instance callbacks go through it instead of this.
    /// </summary>
    public static UiMainRoom uiMainRoom;
    /// <summary>
    /// Read by setArrayDeco to choose what runs once the room is built; most branches reset it to
    /// InTheRoom, but FromOutside is left unchanged. OnCompletedEnterReward and
    /// OnCompletedMasterEventReward set it to FromTalk before starting a story.
    /// </summary>
    public static UiRoom.FromWhere fromWhere=UiRoom.FromWhere.FromOutside;

    /// <summary>
    /// Prefabs instantiated at runtime, mostly as NGUI children of RoomFront or of this object;
    /// prefabMaster and prefabRole become RoleSD characters in the room.
    /// </summary>
    public UnityEngine.GameObject prefebVisitRewardEffect;
    public UnityEngine.GameObject prefabReplaceDailyCookie;
    public UnityEngine.GameObject prefabRole;
    public UnityEngine.GameObject prefabMaster;
    public UnityEngine.GameObject prefebRoleSign;
    public UnityEngine.GameObject prefabArrowPrompt;
    public UnityEngine.GameObject prefabHungryProgress;
    public UnityEngine.GameObject prefabActionItem;
    public UnityEngine.GameObject prefabEatAnim;
    public UnityEngine.GameObject prefabPlayerName;
    public UnityEngine.GameObject prefabRoleIncrease;

    /// <summary>
    /// Uid of the room being shown; equal to Player.myPlayer.uid means the player's own room,
    /// otherwise the owner is looked up with Friend.getFriendByID.
    /// </summary>
    public static int nowUid=0;
    /// <summary>
    /// MemberDecoration list of the room's owner, taken from the player or from friendInfo in
    /// setMainRoom and applied by setArrayDeco.
    /// </summary>
    public ArrayList arrayDecoItems;

    /// <summary>
    /// Last pointer position while dragging, with y flipped so the origin is top-left; Vector2.zero
    /// marks that no drag is in progress.
    /// </summary>
    private Vector2 currentDrag = new Vector2();
    /// <summary>
    /// World-space room holding sprites and roles; its localPosition.x is the horizontal scroll
    /// that dragging and MoveCamera2 change.
    /// </summary>
    public static UnityEngine.GameObject roomMain;
    /// <summary>
    /// NGUI overlay whose position is derived from roomMain each frame in UpdateRoomFront, so
    /// overlay widgets stay aligned with the room.
    /// </summary>
    public static UnityEngine.GameObject RoomFront;
    private UnityEngine.GameObject objArrow;
    private UnityEngine.GameObject ObjCookieRest;
    private UITexture textureCookie;
    /// <summary>
    /// Room width in pixels; used for minScale in Start and for the scroll limit edgeX.
    /// </summary>
    private int roomWith = 1000;                //房間大小X1000
    private int roomHeight = 960;               //房間大小Y960
    /// <summary>
    /// Overwritten in Start with mainWidth / roomWith; UpdateRoomEdge centers the room when its
    /// scale is at or below this.
    /// </summary>
    private float minScale = 0.5f;                //房間最小比例
    /// <summary>
    /// Half of the horizontal scroll range in world units, computed once in Start; UpdateRoomEdge
    /// clamps roomMain.x to plus or minus this.
    /// </summary>
    private float edgeX;
    private float walkSpeed = 0.35f;            //走路速度
    /// <summary>
    /// These four limits are applied only by MainRoleWalk; direct Walk2Pos calls elsewhere are not
    /// clamped.
    /// </summary>
    private float minPosX = -3;                 //角色走路最小X座標
    private float maxPosX = 3.3f;                 //角色走路最大X座標
    private float minPosY = -0.2f;              //角色走路最小Y座標
    private float maxPosY = 1;                  //角色走路最大Y座標
    /// <summary>
    /// Set in Start to screenHeight / 960; scales RoomFront and converts roomMain offsets into
    /// RoomFront pixels.
    /// </summary>
    public static float fixForntBack;         //矯正2個遊戲房間
    #region 蛋糕後面的元素
    /// <summary>
    /// Names of scene slots; names containing "Back" hold a SpriteRenderer in the world room, names
    /// containing "Front" hold a UITexture in the overlay, and setDefaultRoom and setDecoration
    /// branch on that substring.
    /// </summary>
    public static string[] arrayDecoPos = new string[]{
        "Back_PosA","Back_PosB","Front_PosC","Back_PosD","Back_PosE","Back_PosF","Back_PosG","Back_PosH","Back_PosI","Front_PosJ",
        "Front_PosK","Front_PosL","Back_PosM","Front_PosN","Front_PosO","Front_PosP"};
    #endregion
    /// <summary>
    /// The player's character, found as "Role00SD" under roomMain.
    /// </summary>
    private RoleSD  myRoleSD;
    /// <summary>
    /// Owner character created only in a friend's room by setMainRoom; its presence drives the host
    /// wandering in FixedUpdate.
    /// </summary>
    private RoleSD hostRoleSD;
    /// <summary>
    /// posMainRole stores x, y and, in its z slot, the role's localScale.x; both values are written
    /// by SaveMainRolePos, whose reset restores these same defaults.
    /// </summary>
    public static Vector3 posMainRole = new Vector3(-2.2f, 0.05f, 1.0f);
    public static Vector3 posMainRoom = new Vector3(1.27f, 0, 100.0f);
    /// <summary>
    /// Object pressed on mouse down, kept only for tags Role or Event; onMouseUp acts only when
    /// this is non-null.
    /// </summary>
    private GameObject objMouseDown;    //點了哪一個角色
    private GameObject recipeArrow;

    /// <summary>
    /// In a friend's room this is the host; in the own room setMainRoom clears it and FixedUpdate
    /// later overwrites it with a random visiting friend.
    /// </summary>
    private Friend friendInfo;
    /// <summary>
    /// Enter event found by CompletedWalk2Ground, used later by OnCompletedEnterReward to start its
    /// story.
    /// </summary>
    private BaseTownEvent enterEvent;
    /// <summary>
    /// Cookie-replacement notice created in Walk2Cookie and faded and destroyed by the replace
    /// callbacks.
    /// </summary>
    private GameObject objWording;
    /// <summary>
    /// Set true when an eat or treat finishes; while true, clicking a visitor sends it off,
    /// CompletedAiWalk may say goodbye, and the host bubble switches to AfterEating.
    /// </summary>
    private bool isEating = false;
    /// <summary>
    /// True while a goodbye is running or after GetOutVisitors removed visitors; it blocks
    /// clickCookie, visitor clicks and visitor wandering.
    /// </summary>
    private bool isByebye = false;
    /// <summary>
    /// Next moment FixedUpdate may spawn, move or talk to visitors or the host; most callbacks push
    /// it forward by a few seconds.
    /// </summary>
    private System.DateTime dateTimeUpdateVisitor;
    /// <summary>
    /// RoleSD visitors; most flows only address index 0.
    /// </summary>
    private ArrayList arryVisitors;         //攜帶著甜點走路的對象
    /// <summary>
    /// Target position for roomMain that UpdateRoomFront eases toward; null means no camera move is
    /// pending.
    /// </summary>
    private Vector3? posCameraTarget = null;
    /// <summary>
    /// Counts arrival callbacks of the two walkers in the eat, treat and event flows; the step runs
    /// only on the second arrival.
    /// </summary>
    private int eatIndex=0;
    /// <summary>
    /// 0 for the first eat animation and 1 for the second; also indexes the position table in
    /// showEatAnim.
    /// </summary>
    private int eatAnimIndex=0;
    /// <summary>
    /// Coins rolled in CompletedTreatCookie and reused by jumpRewardBack for the counter animation.
    /// </summary>
    private int treatCoin = 0;
    /// <summary>
    /// rewardEvent and showIndex form a static cursor over rewardEvent.arryReward for
    /// CompletedRewardRoomEvent; showIndex -1 means no walk is active.
    /// </summary>
    public static BaseTownEvent rewardEvent = null;
    public static int showIndex = -1;
    private GameObject objArrowPrompt;
    /// <summary>
    /// Names the flow that started the eat animation; showEatAnim uses it to pick the final
    /// callback and showIdeaReward acts only for "Walk2Eat".
    /// </summary>
    private string eatAnimType=string.Empty;

    /// <summary>
    /// PlayerName labels following roles, added by CreatePlayerName and removed by
    /// DeletePlayerName.
    /// </summary>
    private ArrayList arryPlayerNames;

    void Awake()
    {
        // Scene lookups happen in Awake so Start and other components' Start methods can rely on
        // these references.
        uiMainRoom = this;
        roomMain = GameObject.Find("Room");
        RoomFront = EnjoyGameObject.getChildGameObject(this.gameObject, "RoomFront");
        objArrow = EnjoyGameObject.getChildGameObject(RoomFront, "Front_Arrow");
        textureCookie = EnjoyGameObject.GetComponent<UITexture>(RoomFront, "Front_Cookie");
        ObjCookieRest = EnjoyGameObject.getChildGameObject(RoomFront, "Front_Cookie/CookieRestBg");
        UiLoading.PrepareEnding();
    }
     
    // Use this for initialization
    void Start()
    {
        // Without a logged-in player the room is left unscaled and unpopulated.
        EnjoyEscape.arrayEscapeClear();
        if (Player.myPlayer == null)
        {
            return;
        }
        // The event list is static, so both XML files are loaded once per process and appended
        // into the same list.
        if (BaseTownEvent.arryTownEvents == null)
        {
            BaseTownEvent.arryTownEvents = new ArrayList();
            BaseTownEvent.LoadXml("dao/BaseEventsMyRoom");
            BaseTownEvent.LoadXml("dao/Town/BaseTownEvent");
        }
        //房間初始大小
        minScale = (float)ScreenScale.mainWidth / (float)roomWith;
        // Leaves 100 screen pixels unused vertically; for a 960-pixel screen the scale is 860 /
        // 960, about 0.896.
        float fScale = (float)(ScreenScale.screenHeight - 100) / ScreenScale.screenHeight;
        roomMain.transform.localScale = new Vector3(fScale, fScale, 1.0f);
        // For example a 1920-pixel-high screen gives 2.0, so overlay widgets designed for 960
        // pixels are doubled.
        fixForntBack = ScreenScale.screenHeight / 960.0f;
        RoomFront.transform.localScale = new Vector3(fScale * fixForntBack, fScale * fixForntBack, 1.0f);

        // Visible width is capped at 640 and converted into overlay units by dividing by
        // fixForntBack.
        float fScreenMax = 640.0f;
        if (ScreenScale.screenWidth < fScreenMax)
        {
            fScreenMax = ScreenScale.screenWidth;
        }
        fScreenMax = fScreenMax / fixForntBack;

        // Excess room width in pixels, halved and converted at 100 pixels per world unit; with
        // scale 0.896, fix 1 and a 640 cap, (896 - 640) / 200 = 1.28.
        edgeX = (roomWith * roomMain.transform.localScale.x - fScreenMax) / 200.0f;


        // The role sign is created only the first time, when myRoleSD has not been looked up yet;
        // later Starts only repeat the walk.
        if (myRoleSD == null)
        {
            myRoleSD = EnjoyGameObject.GetComponent<RoleSD>(roomMain, "Role00SD");
            myRoleSD.Walk2Pos(new Vector2(-1.25f, -0.15f),walkSpeed);
            GameObject objRoleSd = NGUITools.AddChild(RoomFront, this.prefebRoleSign);
            myRoleSD.InitalRoleSign(objRoleSd.GetComponent<RoleSign>());
        }
        else
        {
            myRoleSD.Walk2Pos(new Vector2(-1.25f, -0.15f), walkSpeed);
        }

        // A null friendInfo marks the own room for later steps such as setArrayDeco.
        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            friendInfo = null;
        }
        else
        {
            friendInfo = Friend.getFriendByID(UiMainRoom.nowUid);
        }
        this.initRoom();
        // The first visitor check in FixedUpdate happens 10 seconds after the room starts.
        this.dateTimeUpdateVisitor = System.DateTime.Now + new TimeSpan(0, 0, 10);
    }

    /// <summary>
    /// Collects the decoration list of the room's owner and lets EnjoyAsset make their assets
    /// available before completedCheckDeco builds the room.
    /// </summary>
    private void initRoom()
    {
        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            ArrayList arryDecos = BaseDecorationItem.getInfoByGroupType("Default");
            if (Player.myPlayer.arrayDecoItems != null)
            {
                arryDecos.AddRange(Player.myPlayer.arrayDecoItems);
            }
            EnjoyAsset.CheckDecorationAsset(arryDecos, this.completedCheckDeco);

        }
        else
        {
            // Friend data not yet available: the friend is requested and the room is built when
            // loadFriendBack is called.
            if (friendInfo == null || friendInfo.arrayDecoItems == null)
            {
                Save2DB.LoadFriend(UiMainRoom.nowUid);
            }
            else
            {
                this.loadFriendBack();
                
            }

        }
    }
    /// <summary>
    /// Callback for CheckDecorationAsset; builds the room and then places the player's role at the
    /// upper left before any walk.
    /// </summary>
    public void completedCheckDeco()
    {
        this.setMainRoom();
        myRoleSD.transform.localPosition = new Vector3(-2.5f, 0.7f, 5.7f);      //先到左上角一下
        myRoleSD.UpdateDresses(Player.myPlayer.arrayDresses);
        // In the own room event checks stay paused until the walk ends in CompletedWalk2Ground,
        // which may start an Enter event.
        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            UiRoom.isPauseEventCheck = true;
            myRoleSD.Walk2Pos(new Vector2(1.25f, -0.15f), walkSpeed, this.CompletedWalk2Ground);
        }
    }
    /// <summary>
    /// Wires the cookie and arrow clicks, clears the room to defaults, then picks the owner's
    /// decorations and cookie and applies them.
    /// </summary>
    private void setMainRoom()
    {
        string sStoryId = string.Empty;
        string sShareCookie = string.Empty;
        if (recipeArrow == null)
        {
            recipeArrow = objArrow;
        }
        //clickArrow
        UIButton btn = objArrow.GetComponent<UIButton>();
        EventDelegate.Add(btn.onClick, new EventDelegate.Callback(this.clickCookie));
        UIButton btnCookie = textureCookie.GetComponent<UIButton>();
        EventDelegate.Add(btnCookie.onClick, new EventDelegate.Callback(this.clickCookie));

        // Resetting first means furniture from a previous layout is removed before the owner's
        // items are placed.
        this.setDefaultRoom();

        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            // Remaining servings are fetched from the server only when a cookie is set and some
            // remain locally.
            if (Player.myPlayer.shareCookie != string.Empty && Player.myPlayer.shareCookieRest >0)
            {
                Save2DB.getCookieRest();
            }
            this.friendInfo = null;
            arrayDecoItems = Player.myPlayer.arrayDecoItems;
            sStoryId = Player.myPlayer.shareCookie;
            sShareCookie = Player.myPlayer.shareCookieStory;
        }
        else
        {
            // If friendInfo is still null here, no host is created and the owner's cookie stays
            // empty.
            if (this.friendInfo != null)
            {
                if (friendInfo.arrayDecoItems != null)
                {
                    arrayDecoItems = friendInfo.arrayDecoItems;
                }
                // The host name "Player" + uid is also used as the BaseTalk key for its bubbles.
                hostRoleSD = this.CreateRoleSD(friendInfo.arrayDresses,new Vector2(1.5f,0));
                hostRoleSD.name = "Player" + UiMainRoom.nowUid;
                hostRoleSD.roleId = "Player" + UiMainRoom.nowUid;
                this.CreatePlayerName(hostRoleSD, this.friendInfo.firstname);

                sStoryId = friendInfo.shareCookie;
                sShareCookie = friendInfo.shareCookieStory;

            }
        }
        this.setArrayDeco();
        // No cookie: a friend's room hides the arrow and resumes events with visitors 6 seconds
        // later, while the own room shows the arrow prompting to set one.
        if (sStoryId == string.Empty)
        {
            textureCookie.gameObject.SetActive(false);
            if (UiMainRoom.nowUid != Player.myPlayer.uid)
            {
                this.setArrowActive(false);
                this.dateTimeUpdateVisitor = System.DateTime.Now + new TimeSpan(0, 0, 6);
                UiRoom.isPauseEventCheck = false;
            }
            else
            {
                this.setArrowActive(true);
            }

        }
        else
        {
            // sShareCookie holds the story and sStoryId the cookie id, matching setCookie's
            // (storyId, shareCookie) parameter order.
            this.setCookie(sShareCookie,sStoryId,true);
        }
        // Returning from the album reopens it on the page it was showing.
        if (UiAlbum.playEvent != null)
        {
            UiAlbum.uiAlbum.OpenGui(UiAlbum.pageNow);
        }

    }

    /// <summary>
    /// Entry point once friend data is available; refreshes room menu buttons and starts the same
    /// asset check used for the own room.
    /// </summary>
    public void loadFriendBack()
    {
        if (friendInfo != null)
        {
            if (UiRoomMenu.uiRoomMenu != null)
            {
                UiRoomMenu.uiRoomMenu.updateBtnState();
            }
            ArrayList arryDecos = BaseDecorationItem.getInfoByGroupType("Default");
            if (friendInfo.arrayDecoItems != null)
            {
                arryDecos.AddRange(friendInfo.arrayDecoItems);
            }
            EnjoyAsset.CheckDecorationAsset(arryDecos, this.completedCheckDeco);
        }
        else
        {
            // No friend data: the loading screen is closed and an error message naming the uid is
            // shown.
            UiLoading.Ending();
            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, "缺少朋友資料error_" + UiMainRoom.nowUid, AllTag.ButtonOK);
        }
    }

    #region 設置家具
    /// <summary>
    /// Applies each owned decoration whose base info exists (unknown ids are skipped), sets the
    /// friend's cookie and greeting, then finishes loading according to fromWhere.
    /// </summary>
    private void setArrayDeco()
    {
        Debug.Log("設定家具.arrayDecoItems="+ arrayDecoItems);
        if (arrayDecoItems != null)
        {
            for (int i = 0; i < arrayDecoItems.Count; i++)
            {
                MemberDecoration item = (MemberDecoration)arrayDecoItems[i];
                BaseDecorationItem itemInfo = BaseDecorationItem.getInfoById(item.itemId);
                if (itemInfo != null)
                {
                    this.setDecoration(itemInfo);
                }
            }
        }

        // friendInfo is non-null only in a friend's room at this point, because setMainRoom clears
        // it for the own room.
        if (this.friendInfo != null)
        {
            if (friendInfo.shareCookie != string.Empty)
            {
                this.setCookie(friendInfo.shareCookieStory, friendInfo.shareCookie,true);
            }
            else
            {
                this.setArrowActive(false);
            }
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_VO_Female_Hi");
        }

        // Each branch decides how the loading screen ends and what follows it.
        switch (UiMainRoom.fromWhere)
        {
            // Coming from the game: the rank UI opens if present; this branch does not call
            // UiLoading.Ending.
            case UiRoom.FromWhere.FromGameTouch:
                UiMainRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
                if (UiRank.uiRank != null)
                {
                    UiRank.uiRank.OpenGui();
                }
                else
                {
                    UiRoom.isPauseEventCheck = false;
                }
                break;
            // Coming from a mission: its reward display starts with argument 2 before the loading
            // screen ends.
            case UiRoom.FromWhere.FromMission:
                UiMainRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
                UiMission.uiMission.StartShowReward(2);
                UiLoading.Ending();
                break;
            // fromWhere is not reset here, so every rebuild from outside ends with SayWelcome.
            case UiRoom.FromWhere.FromOutside:
                UiLoading.Ending(this.SayWelcome);
                break;
            // After a story the reward popups in CompletedRewardRoomEvent run once loading ends.
            case UiRoom.FromWhere.FromTalk:
                UiLoading.Ending(CompletedRewardRoomEvent);
                UiMainRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
                break;
            // Album case only resets the state; setMainRoom reopens the album afterwards.
            case UiRoom.FromWhere.FromAlbum:
                UiMainRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
                break;
            default:
                UiMainRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
                UiLoading.Ending(this.SayWelcome);
                break;
        }

    }

    /// <summary>
    /// Reward exchange callback for the Enter event; the result code and text are ignored, and the
    /// story key is "MyRoom/" plus the event id.
    /// </summary>
    private void OnCompletedEnterReward(int result, string descript)
    {
        if (this.enterEvent != null)
        {
            UiMainRoom.fromWhere = UiRoom.FromWhere.FromTalk;
            UiTalk.CallStory(true, "MyRoom/" + this.enterEvent.id, null, "MyRoom", this.enterEvent.id, this.enterEvent.eventVer);
        }
    }
    #endregion

    /// <summary>
    /// The arrow doubles as a prompt: in the own room it asks to set or change a cookie, in a
    /// friend's room it invites eating.
    /// </summary>
    public void setArrowActive(bool isActive)
    {
        if (isActive)
        {
            objArrow.SetActive(true);
            UITexture tArr = objArrow.GetComponent<UITexture>();
            UILabel lbTip = EnjoyGameObject.GetComponent<UILabel>(objArrow, "LabelTip");

            if (Player.myPlayer.uid == UiMainRoom.nowUid)
            {
                tArr.mainTexture = Resources.Load("Ui/UiBtn/CookieEmpty") as Texture2D;
                // The tip depends on whether any "DailyQuest" article is in storage: with one,
                // MsgCookieEmpty; without, MsgCookieChange.
                if (Storage.GetStorageCount("ART", "DailyQuest") > 0)
                {
                    lbTip.text = AllTag.MsgCookieEmpty;
                }
                else
                {
                    lbTip.text = AllTag.MsgCookieChange;
                }
            }
            else
            {
                lbTip.text = AllTag.MsgCookieEat;
                tArr.mainTexture = Resources.Load("Ui/UiBtn/CookieSupply") as Texture2D;
            }
        }
        else
        {
            objArrow.SetActive(false);
        }
    }
    /// <summary>
    /// 設定預設的房間
    /// </summary>
    private void setDefaultRoom()
    {
        // Empties every slot: Back sprites are cleared, the Back_PosE animation is released, and
        // Front textures are removed.
        for (int i = 0; i < UiMainRoom.arrayDecoPos.Length; i++)
        {
            GameObject gDeco = GameObject.Find(UiMainRoom.arrayDecoPos[i]);
            if (UiMainRoom.arrayDecoPos[i].IndexOf( "Back") != -1)
            {
                gDeco.GetComponent<SpriteRenderer>().sprite = null;
                if (UiMainRoom.arrayDecoPos[i] == "Back_PosE")
                {
                    GameObject objAnim = EnjoyGameObject.getChildGameObject(gDeco, "Back_PosEAnim");
                    objAnim.GetComponent<AnimController>().releaseDecoAnim(string.Empty, objAnim);
                }

            }
            else if (UiMainRoom.arrayDecoPos[i].ToString().IndexOf("Front") != -1)
            {
                // A Front slot's UITexture sits on a child with the same name as the slot.
                EnjoyGameObject.GetComponent<UITexture>(gDeco, UiMainRoom.arrayDecoPos[i].ToString()).mainTexture = null;
            }
        }

        //設置蛋糕與房間的預設家具
        ArrayList arryDecors = BaseDecorationItem.getInfoByGroupType("Default");
        // Default-group decorations are always placed so the room has furniture even before owned
        // items are applied.
        if (arryDecors != null)
        {
            for (int i = 0; i < arryDecors.Count; i++)
            {
                BaseDecorationItem itemInfo = (BaseDecorationItem)arryDecors[i];
                if (itemInfo != null)
                {
                    this.setDecoration(itemInfo);
                }
            }
        }

        // The table cookie is cleared; setCookie draws it again later when one exists.
        this.textureCookie.mainTexture = null;
    }
    /// <summary>
    /// Places one decoration in the slot named by it.position, using a world sprite for Back slots
    /// and an overlay texture for Front slots.
    /// </summary>
    private void setDecoration(BaseDecorationItem it)
    {
        GameObject objDeco = GameObject.Find(it.position);
        SpriteRenderer spDeco = null;
        Sprite spFrame = null;
        UITexture textureCanvas = null;
        Texture texture = null;
        if (it.position.IndexOf("Back") != -1)
        {
            spDeco = objDeco.GetComponent<SpriteRenderer>();
            // Animated decorations always play in the Back_PosEAnim child found under the target
            // slot, with a centered sprite frame.
            if (it.groupType == "Anim")
            {
                GameObject objAnim = EnjoyGameObject.getChildGameObject(objDeco, "Back_PosEAnim");
                objAnim.GetComponent<AnimController>().setDecoAnim(string.Empty, objAnim, it.id);
                spFrame = EnjoyAsset.GetSprite("Deco", it.id, UIWidget.Pivot.Center, "Tag_Anim");
            }
            else if (it.pageTag == "Tag_Floor")
            {
                // Floor sprites hang from their top edge; other Back sprites stand on their bottom
                // edge.
                spFrame = EnjoyAsset.GetSprite("Deco", it.id, UIWidget.Pivot.Top, it.pageTag);
            }
            else
            {
                spFrame = EnjoyAsset.GetSprite("Deco", it.id, UIWidget.Pivot.Bottom, it.pageTag);
            }
            spDeco.sprite = spFrame;
            // posX and posY are in hundredths of a world unit, e.g. posX 150 gives x 1.5; z stays
            // 110.
            objDeco.transform.localPosition = new Vector3(it.posX / 100.0f, it.posY / 100.0f, 110.0f);
        }
        else if (it.position.IndexOf("Front") != -1)
        {
            UIWidget widget = objDeco.GetComponent<UIWidget>();
            textureCanvas = EnjoyGameObject.GetComponent<UITexture>(objDeco, it.position);
            // A null texture leaves the slot's size and previous texture unchanged.
            texture = EnjoyAsset.GetTexture("Deco", it.id, it.pageTag);
            if (texture != null)
            {
                textureCanvas.width = texture.width;
                textureCanvas.height = texture.height;
                textureCanvas.mainTexture = texture;
            }
            // Only the exact strings "top" and "buttom" are recognized; any other value centers
            // the widget.
            switch (it.pivot)
            {
                case "top":
                    widget.pivot = UIWidget.Pivot.Top;
                    break;
                case "buttom":
                    widget.pivot = UIWidget.Pivot.Bottom;
                    break;
                default:
                    widget.pivot = UIWidget.Pivot.Center;
                    break;
            }
            // Front positions are overlay pixels used as given, unlike the hundredths used for
            // Back slots.
            objDeco.transform.localPosition = new Vector2(it.posX, it.posY);
        }
    }
    #region UNITY_METHOD
    // Update is called once per frame
    void Update()
    {
        // While control is stopped, input is ignored but camera easing and the overlay sync still
        // run.
        if (UiRoom.isStopControl() == true)
        {
            this.UpdateRoomFront();
            return;
        }
        // Only x is used for dragging; y is flipped to keep the stored position top-left based.
        Vector2 currentMove = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        if (Input.GetMouseButtonDown(0))
        {
            onMouseDown(Input.mousePosition);
            currentDrag = currentMove;
        }
        else if (Input.GetMouseButton(0))
        {
            if (currentDrag != Vector2.zero)
            {
                // 100 pixels of drag move the room 1 world unit; UpdateRoomFront clamps the result
                // later in the same frame.
                float dragDistance = (currentMove.x - currentDrag.x) * 0.01f;
                roomMain.transform.localPosition = new Vector3(roomMain.transform.localPosition.x + dragDistance,
                   roomMain.transform.localPosition.y, roomMain.transform.localPosition.z);
                currentDrag = currentMove;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // The return value is not used; onMouseUp performs its actions itself.
            if (onMouseUp(Input.mousePosition) == null)
            {
            }
            currentDrag = Vector2.zero;
        }
        this.UpdateRoomFront();
    }

    /// <summary>
    /// Runs three jobs: draw-order sorting while anyone walks, visitor or host behavior on the
    /// timer, and the daily reset check.
    /// </summary>
    void FixedUpdate()
    {
        if (Player.myPlayer == null)
        {
            return;
        }
        // && binds tighter than ||, so this reads (visitors present) or (host present).
        if ( this.arryVisitors != null && this.arryVisitors.Count > 0 || this.hostRoleSD != null)
        {
            bool isMon = false;
            if (this.myRoleSD.GetRoleStatus() == RoleSD.ROLE_STATUS.Walk)
            {
                isMon = true;
            }
            else if (this.hostRoleSD != null && this.hostRoleSD.GetRoleStatus() == RoleSD.ROLE_STATUS.Walk)
            {
                isMon = true;
            }
            else if (this.arryVisitors != null)
            {
                for (int i = 0; i < this.arryVisitors.Count; i++)
                {
                    RoleSD slave = this.arryVisitors[i] as RoleSD;
                    if (slave.GetRoleStatus() == RoleSD.ROLE_STATUS.Walk)
                    {
                        isMon = true;
                    }
                }
            }

            // All roles are deactivated, sorted with RoleSort, and reactivated in the sorted
            // order.
            if (isMon)      //走動時要處理角色的Z軸座標位置關係問題
            {
                ArrayList arryStatus = new ArrayList();
                arryStatus.Add(myRoleSD);
                myRoleSD.gameObject.SetActive(false);
                if (this.arryVisitors != null)
                {
                    for (int i = 0; i < this.arryVisitors.Count; i++)
                    {
                        RoleSD slave = this.arryVisitors[i] as RoleSD;
                        arryStatus.Add(slave);
                        slave.gameObject.SetActive(false);
                    }
                }
                if (this.hostRoleSD != null)
                {
                    arryStatus.Add(hostRoleSD);
                    hostRoleSD.gameObject.SetActive(false);
                }

                RoleSort roleSort = new RoleSort();
                arryStatus.Sort(0, arryStatus.Count, roleSort);

                for (int i = 0; i < arryStatus.Count; i++)
                {
                    ((RoleSD)arryStatus[i]).gameObject.SetActive(true);
                }
                arryStatus.Clear();
                arryStatus = null;
            }
        }

        // Own room: spawn visitors when none are present, otherwise wander them.
        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            if (!UiRoom.isStopControl())
            {
                if (this.arryVisitors == null || this.arryVisitors.Count == 0)
                {                   
                    // Spawning waits for the timer and for no room mission being active.
                    if (DateTime.Now >= this.dateTimeUpdateVisitor && BaseMission.GetMyRoomMission() == null)
                    {
                        // A cookie with servings left is required; otherwise the check is retried
                        // in 20 seconds.
                        if (Player.myPlayer.shareCookie != null && Player.myPlayer.shareCookie.Length > 0 && Player.myPlayer.shareCookieRest > 0)
                        {
                            // Random.Range with ints excludes the maximum, so icr is 11 to 19
                            // seconds.
                            int icr = 10 + UnityEngine.Random.Range(1, 10);
                            this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, icr);
                            // r is 0 to 99, so about half the checks try a MyRoom town event and
                            // the rest a random friend visitor.
                            int r = UnityEngine.Random.Range(0, 100);
                            if (r < 50)
                            {
                                BaseTownEvent btePlay = BaseTownEvent.CheckTownEvent("MyRoom",false);
                                if (btePlay != null)
                                {
                                    if (btePlay.arryRoles != null)
                                    {
                                        for (int i = 0; i < btePlay.arryRoles.Length; i++)
                                        {
                                            // One master role is created per role in the event,
                                            // each starting at the door (-2.8, 0.8) and given a
                                            // dot sign.
                                            GameObject objRole = (GameObject)UnityEngine.Object.Instantiate(this.prefabMaster);
                                            RoleSD tempRole = objRole.GetComponent<RoleSD>();
                                            tempRole.playMode = "myRoom";
                                            tempRole.name = btePlay.arryRoles[i].roleId;
                                            tempRole.roleId = btePlay.arryRoles[i].roleId;
                                            tempRole.eventTown = btePlay;
                                            this.isByebye = false;

                                            tempRole.CreateRoleByAvatar(btePlay.arryRoles[i].avatar, myRoleSD.transform.parent.gameObject, new Vector2(-2.8f, 0.8f), null, new Vector2(-1.5f, 0));

                                            GameObject objRoleSd = NGUITools.AddChild(RoomFront, this.prefebRoleSign);
                                            tempRole.InitalRoleSign(objRoleSd.GetComponent<RoleSign>());
                                            tempRole.AddRoleSign("dot");

                                            if (this.arryVisitors == null)
                                            {
                                                this.arryVisitors = new ArrayList();
                                            }
                                            this.arryVisitors.Add(tempRole);
                                        }
                                    }
                                }
                                else
                                {
                                    Debug.Log("沒有符合條件的屋內事件。。。。。。");
                                }
                            }
                            else
                            {
                                // friendInfo now points to the visitor, so later treat flows save
                                // against that friend.
                                this.friendInfo = Friend.RandomVisitor();
                                if (this.friendInfo != null)
                                {
                                    this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 8);
                                    // The visitor is built in CompletedFriendAvatar after the
                                    // asset bundle load finishes.
                                    UiLoading.loading.LoadAssetBundle(false,this.CompletedFriendAvatar);
                                }
                                else
                                {
                                    this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 4);
                                }
                            }

                            // Only the town-event branch adds visitors synchronously, so the
                            // greeting sound plays only for it.
                            if (this.arryVisitors != null && this.arryVisitors.Count > 0)
                            {
                                EnjoySound.AddSound(EnjoySound.SoundType.SoundEnvironment, "SP_VO_Female_Hi");
                            }
                        }
                        else
                        {
                            this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 20);
                        }
                    }
                }
                else
                {
                    // Each visitor rolls x in -2.5 to 2.49 and y in -0.2 to 0.69; the timer is
                    // rewritten on each pass of the loop.
                    if (!UiRoom.isStopControl() && !this.isByebye && System.DateTime.Now >= this.dateTimeUpdateVisitor)
                    {
                        if (this.arryVisitors != null && this.arryVisitors.Count > 0)
                        {
                            for (int i = 0; i < this.arryVisitors.Count; i++)
                            {
                                RoleSD slave = this.arryVisitors[i] as RoleSD;
                                float tx = 0.01f * UnityEngine.Random.Range(-250, 250);
                                float ty = 0.01f * UnityEngine.Random.Range(-20, 70);
                                // Targets within 1 unit of the player's x are not walked to; e.g.
                                // player at 0.3 and tx 1.1 differ by 0.8, so the visitor just
                                // talks.
                                if (Math.Abs(tx - myRoleSD.transform.localPosition.x) <= 1.0f)
                                {
                                    this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 5);                                    
                                    this.CompletedAiWalk();
                                }
                                else
                                {
                                    this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 8);
                                    slave.Walk2Pos(new Vector2(tx, ty), walkSpeed, this.CompletedAiWalk);
                                }
                            }
                        }
                        else
                        {
                            this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 5);
                        }
                    }
                }
            }
        }
        else if (!UiRoom.isStopControl() && System.DateTime.Now >= this.dateTimeUpdateVisitor && this.hostRoleSD != null)
        {
            // Host wandering uses the same ranges, but here only targets at least 1 unit away from
            // the player are walked to.
            float tx = 0.01f * UnityEngine.Random.Range(-250, 250);
            float ty = 0.01f * UnityEngine.Random.Range(-20, 70);
            if (Math.Abs(tx - myRoleSD.transform.localPosition.x) >= 1.0f)
            {
                this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 8);
                this.hostRoleSD.Walk2Pos(new Vector2(tx, ty), walkSpeed,this.CompletedAiHost);
            }
            else
            {
                this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 8);
                this.CompletedAiHost();
            }
        }
        if (!UiRoom.isStopControl())
        {
            // Past the server's next five o'clock boundary, events pause and the daily-login
            // message offers UiMain.ConfirmRelogin.
            if (EnjoySystemInfo.ServerTimeNow() > Member.myMember.next5oClock)
            {
                UiRoom.isPauseEventCheck = true;
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.DailyLoginSubject, AllTag.DailyLoginContent, AllTag.ButtonOK, null, UiMain.ConfirmRelogin, false);
            }
        }
    }

    /// <summary>
    /// Builds the random friend's avatar at the door once its bundle loads, walks it in, and says
    /// hello on arrival through SayHelloVisitor.
    /// </summary>
    private void CompletedFriendAvatar()
    {
        RoleSD tempRole = this.CreateRoleSD(this.friendInfo.arrayDresses, new Vector2(-2.8f, 0.8f));
        tempRole.playMode = "myRoom";
        tempRole.name = "Player" + this.friendInfo.uid;
        tempRole.roleId = "Player" + this.friendInfo.uid;
        // The "Player" name prefix is what onMouseUp checks to treat a clicked visitor as a friend
        // rather than an event role.
        tempRole.CreateRole(myRoleSD.transform.parent.gameObject, new Vector3(-2.8f, 0.8f, 0), this.SayHelloVisitor, new Vector2(-1.5f, 0));

        GameObject objRoleSd = NGUITools.AddChild(RoomFront, this.prefebRoleSign);
        tempRole.InitalRoleSign(objRoleSd.GetComponent<RoleSign>());
        tempRole.AddRoleSign("exclamation");
        this.CreatePlayerName(tempRole, this.friendInfo.firstname);

        if (this.arryVisitors == null)
        {
            this.arryVisitors = new ArrayList();
        }
        this.arryVisitors.Add(tempRole);
        this.isEating = false;
        this.isByebye = false;
    }

    /// <summary>
    /// Host bubble on arrival: with a cookie set, EatingTip before eating and AfterEating after;
    /// otherwise the "Hello" talk key.
    /// </summary>
    private void CompletedAiHost()
    {
        string motion_type = "hello";
        if(friendInfo!=null && friendInfo.shareCookie!=null && friendInfo.shareCookie.Length>0)
        {
            if (isEating)
            {
                motion_type = "AfterEating";
            }
            else
            {
                motion_type = "EatingTip";
            }
        }
        switch (motion_type)
        {
            case "AfterEating":
            case "EatingTip":
                UiTalk.uiTalk.OpenBubbleTalk(this.hostRoleSD.name, BaseTalk.TalkContent(this.hostRoleSD.name, motion_type));
                break;
            default:
                UiTalk.uiTalk.OpenBubbleTalk(this.hostRoleSD.name, BaseTalk.TalkContent(this.hostRoleSD.name, "Hello"));
                break;
        }
    }

    /// <summary>
    /// Called after a visitor's wander; when eating is over, Range(301, 400) yields 301 to 399 and
    /// odd results (50 of 99) send the visitor off.
    /// </summary>
    private void CompletedAiWalk()
    {
        string motion_type = "hello";
        if (this.isEating && UnityEngine.Random.Range(301, 400) % 2 == 1)
        {
            motion_type = "bye";
        }
        // The chosen call runs once per visitor, but both targets act on visitor 0.
        for (int i = 0; i < this.arryVisitors.Count; i++)
        {
            switch (motion_type)
            {
                case "bye":
                    this.SayGoodByeVisitor();
                    break;
                default:
                    this.SayHelloVisitor();
                    break;
            }
        }
    }

    #endregion 

    #region 取得物件事件
    /// <summary>
    /// Cookie or arrow click; the click sound plays even when the action is then blocked.
    /// </summary>
    void clickCookie()
    {
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Collect_Cake_button");
        if (UiRoom.isStopControl() || this.isByebye)
        {
            return;
        }
        if (UiMenu.uiMenu != null)
        {
            UiMenu.uiMenu.CloseMoving();
        }
        UiTalk.uiTalk.CloseBubbleTalk();
        // Own room opens the recipe picker, where a new cookie can be chosen.
        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            if (UiMyRecipe.uiMyRecipe != null)
            {
                UiMyRecipe.uiMyRecipe.openGui();
            }
            else
            {
                UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.MessageMyRecipeNull, AllTag.ButtonOK);
            }
        }
        else
        {
            //被吃過了
            bool isEat = Visitor.isVisited(UiMainRoom.nowUid);         
            // A friend's cookie can be eaten once per visit record kept by Visitor.
            if ( isEat && UiTalk.uiTalk != null && this.myRoleSD != null)
            {
                UiTalk.uiTalk.OpenBubbleTalk(myRoleSD.name, BaseTalk.TalkContent("Player", "AlreadyEat"));
                return;
            }

            if (friendInfo.shareCookie == string.Empty)
            {
                return;
            }
            int fullActPoint = Player.myPlayer.UpdateFullActionPoint();
            // Eating must not push fullness past the maximum; e.g. with 90 points, 20 per eat and
            // a maximum of 100, 110 exceeds it and the Full bubble shows.
            if (fullActPoint + BaseParameters.fullPerPoint > BaseParameters.fullMax)
            {
                if (UiTalk.uiTalk != null && this.myRoleSD != null)
                {
                    UiTalk.uiTalk.OpenBubbleTalk(myRoleSD.name, BaseTalk.TalkContent("Player", "Full"));
                }
                return;
            }
            
            // Zero servings left shows FoodNull instead of walking.
            if (friendInfo.shareCookieRest == 0)
            {
                if (UiTalk.uiTalk != null && this.myRoleSD != null)
                {
                    UiTalk.uiTalk.OpenBubbleTalk(myRoleSD.name, BaseTalk.TalkContent("Player", "FoodNull"));
                }
                return;
            }
            this.eatFriendCookie();
        }
    }
    #endregion

    #region 吃甜點
    /// <summary>
    /// 吃別人的甜點
    /// </summary>
    private void eatFriendCookie()
    {
        // Both characters walk to either side of the table at x -0.7 and 0.7, and the camera
        // centers on x 0; Walk2Eat acts on the second arrival.
        UiTalk.uiTalk.CloseBubbleTalk();
        UiRoom.isPauseEventCheck = true;
        this.eatIndex = 0;
        this.MoveCamera2(0);
        myRoleSD.Walk2Pos(new Vector2(-0.7f, -0.2f), walkSpeed, this.Walk2Eat);
        hostRoleSD.Walk2Pos(new Vector2(0.7f, -0.2f), walkSpeed, this.Walk2Eat);
        if (UiMenu.uiMenu != null)
        {
            UiMenu.uiMenu.updateBtnState();
        }
    }
    /// <summary>
    /// 開始治療別人的甜點
    /// </summary>
    private void MasterWalk2Treat()
    {
        // Event-visitor version of Walk2Treat; it differs in the male eating sound and in ending
        // with MasterCompletedTreatCookie.
        UiTalk.uiTalk.CloseBubbleTalk();
        this.eatIndex++;
        // The first walker's arrival only counts; the second starts the animation.
        if (eatIndex >= 2)
        {
            if (this.arryVisitors != null && this.arryVisitors.Count > 0)
            {
                RoleSD slave = this.arryVisitors[0] as RoleSD;
                slave.SetRoleDir(true);
                slave.DeleteRoleSign();
                slave.ChangeMotion("eat");
            }
            this.myRoleSD.SetRoleDir();
            this.myRoleSD.ChangeMotion("eat_me");
            this.setArrowActive(false);
            UiRoom.isPauseEventCheck = true;
            this.eatAnimIndex = 0;
            // eatAnimType tells showEatAnim which completion to call after the second animation.
            this.eatAnimType = "MasterWalk2Treat";
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Eating_together_Male");
            this.showEatAnim();
        }
    }
    /// <summary>
    /// 開始治療別人的甜點
    /// </summary>
    private void Walk2Treat()
    {
        // Friend-visitor treat: both arrivals counted through eatIndex before eating starts.
        UiTalk.uiTalk.CloseBubbleTalk();
        this.eatIndex++;
        if (eatIndex >= 2)
        {
            if (this.arryVisitors != null && this.arryVisitors.Count > 0)
            {
                RoleSD slave = this.arryVisitors[0] as RoleSD;
                slave.SetRoleDir(true);
                slave.DeleteRoleSign();
                slave.ChangeMotion("eat");
            }
            this.myRoleSD.SetRoleDir();
            this.myRoleSD.ChangeMotion("eat_me");
            uiMainRoom.setArrowActive(false);
            UiRoom.isPauseEventCheck = true;
            this.eatAnimIndex = 0;
            this.eatAnimType = "Walk2Treat";
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Eating_together_Female");
            this.showEatAnim();
        }
    }
    /// <summary>
    /// 蛋糕出現特效
    /// </summary>
    private void showEatAnim()
    {
        // Two animations play in sequence, left at (-40, 45) then right at (40, 50).
        Vector2[] arryPos = new Vector2[] { new Vector2(-40, 45), new Vector2(40, 50) };
        GameObject objAnim = NGUITools.AddChild(RoomFront, this.prefabEatAnim);
        objAnim.transform.localPosition = arryPos[this.eatAnimIndex];
        this.setObjAnim(objAnim, Player.myPlayer.shareCookieStory);
        UiRoom.isPauseEventCheck = true;
        // The first call chains the animation back into showEatAnim; the second attaches the
        // completion chosen by eatAnimType, and an unknown type attaches none.
        if (eatAnimIndex == 1)
        {
            switch (this.eatAnimType)
            {
                case "Walk2Treat":
                    EnjoyGameObject.GetComponent<AnimController>(objAnim, "EatCookieAnim").callback = this.CompletedTreatCookie;
                    break;
                case "Walk2Eat":
                    EnjoyGameObject.GetComponent<AnimController>(objAnim, "EatCookieAnim").callback = this.CompletedEatCookie;
                    break;
                case "MasterWalk2Treat":
                    EnjoyGameObject.GetComponent<AnimController>(objAnim, "EatCookieAnim").callback = this.MasterCompletedTreatCookie;
                    break;
            }
        }
        else
        {
            EnjoyGameObject.GetComponent<AnimController>(objAnim, "EatCookieAnim").callback = this.showEatAnim;
            this.eatAnimIndex++;
        }
    }
    /// <summary>
    /// 主人完成治療客人之後
    /// </summary>
    private void CompletedTreatCookie()
    {
        // Completes treating a visiting friend in the own room: coins, fullness and an achievement
        // are recorded and saved with Save2DB.treatShareCookie.
        this.isEating = true;
        // The cookie id is split on '-' and the first part is the recipe id; e.g. "abc-2" gives
        // recipe "abc".
        string[] sArray = Player.myPlayer.shareCookie.Split(new char[] { '-' });
        BaseRoleRecipe itemRecipe = BaseRoleRecipe.getRecipeByID(sArray[0]);
        if (itemRecipe != null)
        {
            if (UiMainRoom.nowUid == Player.myPlayer.uid)
            {
                // Only the own room's local serving count is decremented here.
                Player.myPlayer.shareCookieRest--;      //自己的甜點數
            }
            // Every storage change is also recorded as an entry in this array for the save call.
            JSONObject jTreat = new JSONObject(JSONObject.Type.ARRAY);
            JSONObject jData = null;

            // Coins are 70 to 119 because the integer maximum is excluded.
            this.treatCoin = UnityEngine.Random.Range(70, 120);
            Storage.AddStorage("VAR", "Coin", this.treatCoin);
            jData = new JSONObject(JSONObject.Type.OBJECT);
            jData.AddField("itemType", "VAR");
            jData.AddField("itemId", "Coin");
            jData.AddField("addCount", this.treatCoin);
            jTreat.Add(jData);
            GameObject objEffect = NGUITools.AddChild(this.gameObject, this.prefebVisitRewardEffect);
            UIPanel uiPanel = objEffect.GetComponent<UIPanel>();
            uiPanel.depth = 100;
            RewardJump rewardJump = objEffect.GetComponent<RewardJump>();
            // The coin icon jumps with a 0.1 second delay; jumpRewardBack then animates the
            // counter.
            rewardJump.OpenGui("VAR", "Coin",0.1f,150, this.jumpRewardBack);
            BaseAchieve.AddAchieveProgress("Ach2011", 1);

            // addCount receives the value returned by AddStorage rather than fullPerPoint itself.
            int fullActPoint = Player.myPlayer.UpdateFullActionPoint();
            fullActPoint = Storage.AddStorage("ART", "FullActionPoint", BaseParameters.fullPerPoint);
            jData = new JSONObject(JSONObject.Type.OBJECT);
            jData.AddField("itemType", "ART");
            jData.AddField("itemId", "FullActionPoint");
            jData.AddField("addCount", fullActPoint);
            // fullActionTime is nullable; when unset it starts now and the server is sent the
            // literal "Now".
            if (Player.myPlayer.fullActionTime != null)
            {
                jData.AddField("FullActTime", EnjoySystemInfo.Local2ServerTime((DateTime)Player.myPlayer.fullActionTime));
            }
            else
            {
                Player.myPlayer.fullActionTime = System.DateTime.Now;
                jData.AddField("FullActTime", "Now");
            }
            jTreat.Add(jData);
            
            Save2DB.treatShareCookie(this.friendInfo, jTreat, itemRecipe.group);
            this.ShowHungry(BaseParameters.fullPerPoint);
            this.isEating = true;
            // resetCookie redraws the table from the player's data and resumes event checks.
            this.resetCookie();
            this.SayYummyVisitor();
            UiRoom.isPauseEventCheck = false;
            BaseMission.UpdateStatusProgress();
            if (UiMissionIcons.uiMissionIcons != null)
            {
                UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
            }
            if (UiQuickLaunch.uiQuickLaunch != null)
            {
                UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();
            }
        }
    }

    /// <summary>
    /// Coin counter animation starting at the arrow's position in the overlay.
    /// </summary>
    private void jumpRewardBack()
    {
        Vector3 pos = new Vector3(objArrow.transform.localPosition.x, objArrow.transform.localPosition.y, 0);
        UiMainMenu.uiMenu.AddPlayerVar(pos,RoomFront,"Coin", this.treatCoin);
    }
    /// <summary>
    /// 治療主人的甜點
    /// </summary>
    private void MasterCompletedTreatCookie()
    {
        // Completes treating an event visitor: no coins or fullness, only the serving, an
        // achievement and Save2DB.treatMasterCookie.
        this.isEating = true;
        string[] sArray = Player.myPlayer.shareCookie.Split(new char[] { '-' });
        BaseRoleRecipe itemRecipe = BaseRoleRecipe.getRecipeByID(sArray[0]);
        if (itemRecipe != null)
        {
            if (UiMainRoom.nowUid == Player.myPlayer.uid)
            {
                Player.myPlayer.shareCookieRest--;      //自己的甜點數
            }
            BaseAchieve.AddAchieveProgress("Ach2011", 1);
            Save2DB.treatMasterCookie(itemRecipe.group);
        }

        // The table is reset even when the recipe was not found.
        this.resetCookie();
        this.SayYummyVisitor();
        UiRoom.isPauseEventCheck = false;
        BaseMission.UpdateStatusProgress();
        if (UiMissionIcons.uiMissionIcons != null)
        {
            UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
        }
        if (UiQuickLaunch.uiQuickLaunch != null)
        {
            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();
        }
    }

    /// <summary>
    /// Picks one of four eat sprite names at random; Range(0, 4) returns 0 to 3.
    /// </summary>
    private void setObjAnim(GameObject objAnim, string roleId)
    {
        UISprite spAnim = EnjoyGameObject.GetComponent<UISprite>(objAnim, "EatCookieAnim");

        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                spAnim.spriteName = "role01_eat";
                break;
            case 1:
                spAnim.spriteName = "role02_eat";
                break;
            case 2:
                spAnim.spriteName = "role03_eat";
                break;
            case 3:
                spAnim.spriteName = "role04_eat";
                break;
        }
    }
    /// <summary>
    /// Friend-room eating: after both arrive they face each other and the two-step eat animation
    /// starts, ending in CompletedEatCookie.
    /// </summary>
    private void Walk2Eat()
    {
        UiTalk.uiTalk.CloseBubbleTalk();
        this.eatIndex++;
        if (eatIndex >= 2)
        {
            this.myRoleSD.SetRoleDir(true);
            this.hostRoleSD.SetRoleDir();
            this.myRoleSD.ChangeMotion("eat_me");
            this.hostRoleSD.ChangeMotion("eat");

            this.eatAnimIndex = 0;
            this.eatAnimType = "Walk2Eat";
            this.showEatAnim();
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Eating_together_Female");
            uiMainRoom.setArrowActive(false);
        }
    }
    /// <summary>
    /// Completes eating a friend's cookie: grants idea points, fullness and materials, marks the
    /// friend as visited and saves with Save2DB.eatShareCookie.
    /// </summary>
    public void CompletedEatCookie()
    {
        this.isEating = true;
        // Same id format as the own cookie: the part before '-' is the recipe id.
        string[] sArray = friendInfo.shareCookie.Split(new char[] { '-' });

        BaseRoleRecipe itemRecipe = BaseRoleRecipe.getRecipeByID(sArray[0]);
        this.dateTimeUpdateVisitor = System.DateTime.Now + new TimeSpan(0, 0, 7);
        ArrayList arryMaterial = new ArrayList();
        string groupType = string.Empty;
        if (itemRecipe != null)
        {
            // With isPlayerGift false, getReward returns only the recipe's first material.
            arryMaterial = this.getReward(false, friendInfo.shareCookie);
            groupType = itemRecipe.group;
        }
        
        // The friend's local serving count drops here; the server side is updated by the save
        // call.
        friendInfo.shareCookieRest--;       //別人的甜點要計數
        JSONObject jEat = new JSONObject(JSONObject.Type.ARRAY);
        JSONObject jData = null;

        // Friends get eatIdeaFriend; anyone whose state is not "FRIEND" gets eatIdeaNotFriend.
        int giveIdea = BaseParameters.eatIdeaFriend;
        if (friendInfo.state != "FRIEND")
        {
            giveIdea = BaseParameters.eatIdeaNotFriend;
        }

        Storage.AddStorage("ART", "Special_Idea", giveIdea);
        jData = new JSONObject(JSONObject.Type.OBJECT);
        jData.AddField("itemType", "ART");
        jData.AddField("itemId", "Special_Idea");
        jData.AddField("addCount", giveIdea);
        jEat.Add(jData);

        BaseAchieve.AddAchieveProgress("Ach2001", 1);
        int fullActPoint = Player.myPlayer.UpdateFullActionPoint();
        fullActPoint = Storage.AddStorage("ART", "FullActionPoint", BaseParameters.fullPerPoint);
        jData = new JSONObject(JSONObject.Type.OBJECT);
        jData.AddField("itemType", "ART");
        jData.AddField("itemId", "FullActionPoint");
        jData.AddField("addCount", fullActPoint);
        if (Player.myPlayer.fullActionTime != null)
        {
            jData.AddField("FullActTime", EnjoySystemInfo.Local2ServerTime((DateTime)Player.myPlayer.fullActionTime));
        }
        else
        {
            Player.myPlayer.fullActionTime = System.DateTime.Now;
            jData.AddField("FullActTime", "Now");
        }
        jEat.Add(jData);
        {
            JSONObject jGetMaterial = new JSONObject(JSONObject.Type.ARRAY);
            JSONObject jm = null;
            // The message shown to the owner replaces #name# with the player's first name.
            string sEatShareMsg = AllTag.MsgEatShareCookie.Replace("#name#", Member.myMember.firstname);
            for (int i = 0; i < arryMaterial.Count; i++)
            {
                BaseMaterial item = (BaseMaterial)arryMaterial[i];
                jm = new JSONObject(JSONObject.Type.OBJECT);
                jm.AddField("itemType", item.type);
                jm.AddField("itemId", item.id);
                jm.AddField("eatMessage", sEatShareMsg);
                // Each material entry carries a fixed count of 3.
                jm.AddField("addCount", 3);
                jGetMaterial.Add(jm);
            }
            // Recording the visit is what later makes clickCookie show AlreadyEat and setCookie
            // hide the arrow.
            Visitor.addVisitor(friendInfo.uid);
            Save2DB.eatShareCookie(this.friendInfo, jEat, jGetMaterial,  groupType);
        }

        this.ShowHungry(BaseParameters.fullPerPoint);
        // The host stops where it stands.
        if (this.hostRoleSD != null)
        {
            hostRoleSD.StopWalk();
        }
        BaseMission.UpdateStatusProgress();
        if (UiMissionIcons.uiMissionIcons != null)
        {
            UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
        }
        if (UiQuickLaunch.uiQuickLaunch != null)
        {
            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();
        }

        UiRoom.isPauseEventCheck = false;
    }

    /// <summary>
    /// Only "GetMaterial" returns materials, computed with the gift tier; any other event id gets
    /// an empty list.
    /// </summary>
    public ArrayList getActionEventReward(string eventId)
    {
        ArrayList arryRewardItem = new ArrayList();
        if (eventId == "GetMaterial")
        {
            arryRewardItem = this.getReward(true, this.friendInfo.shareCookie);
        }

        return arryRewardItem;
    }

    /// <summary>
    /// Shows one jumping idea icon per idea point, 0.3 seconds apart, only after the friend-room
    /// eat flow.
    /// </summary>
    public void showIdeaReward()
    {
        if (this.eatAnimType == "Walk2Eat")
        {
            int giveIdea = BaseParameters.eatIdeaFriend;
            if (this.friendInfo.state != "FRIEND")
            {
                giveIdea = BaseParameters.eatIdeaNotFriend;
            }

            for (int i = 0; i < giveIdea; i++)
            {
                GameObject objEffect = NGUITools.AddChild(this.gameObject, this.prefebVisitRewardEffect);
                UIPanel panelEffect = objEffect.GetComponent<UIPanel>();
                panelEffect.depth = 100;

                RewardJump rewardJump = objEffect.GetComponent<RewardJump>();
                // Only the last icon gets a callback; e.g. with 3 points the delays are 0, 0.3 and
                // 0.6 and the third calls showActItem.
                if(i==giveIdea-1)
                {
                    rewardJump.OpenGui("ART","Special_Idea", i * 0.3f, 100, this.showActItem);
                }
                else
                {
                    rewardJump.OpenGui("ART", "Special_Idea", i * 0.3f, 100);
                }
            }
            // Once visited, the arrow in a friend's room is hidden.
            bool isEat = Visitor.isVisited(UiMainRoom.nowUid);
            if (UiMainRoom.nowUid != Player.myPlayer.uid && isEat)
            {
                setArrowActive(false);
            }
        }
    }

    /// <summary>
    /// After eating, offers a friend invite when allowed and shows a random EatCookie action item
    /// above the arrow.
    /// </summary>
    private void showActItem()
    {
        int nowFriend = Friend.getFriendCntByType("FRIEND");
        nowFriend = nowFriend + Friend.getFriendCntByType("INVITE");
        // The invite is offered only to non-friends with no pending invite while friends plus
        // invites are below the maximum.
        if (friendInfo.state != "FRIEND" && friendInfo.state != "INVITE" && nowFriend < BaseParameters.GetMaxFriends())
        {
            UiPopMsg.uiPopMsg.popUiMsg(string.Empty, AllTag.FriendMsgInvite.Replace("#name#", friendInfo.lastname + friendInfo.firstname), AllTag.ButtonOK, AllTag.ButtonCancel, this.msgUpdateFriend);
        }
        ArrayList arryActItems = BaseActionItem.RandomActionItems("EatCookie");
        if (arryActItems != null)
        {
            GameObject objItem = NGUITools.AddChild(RoomFront, this.prefabActionItem);
            // The name "actionItem" is how CompletedSayGoodBye and GetOutVisitors find this object
            // again.
            objItem.name = "actionItem";
            // The item starts at zero scale.
            objItem.transform.localScale = new Vector2(0, 0);
            // Moves over 1 second between 10 and 50 pixels above the arrow in ping-pong style.
            TweenPosition uiTween = TweenPosition.Begin(objItem, 1, this.objArrow.transform.localPosition + new Vector3(0, 50, 0));
            uiTween.from = new Vector2(this.objArrow.transform.localPosition.x, this.objArrow.transform.localPosition.y + 10);
            uiTween.style = UITweener.Style.PingPong;
            objItem.GetComponent<ActionItem>().openGui(arryActItems,"EatCookie", null);

        }
    }

    /// <summary>
    /// Popup callback; only selection 1 sends the friend request and updates local friend data.
    /// </summary>
    private void msgUpdateFriend(int sel)
    {
        if(sel==1)
        {
            Save2DB.updateFriend("friendAdd", this.friendInfo.uid);
            Friend.updateFriend(this.friendInfo.uid);
            if (UiRoomMenu.uiRoomMenu != null)
            {
                UiRoomMenu.uiRoomMenu.updateBtnState();
            }
        }
    }

    /// <summary>
    /// Returns the recipe's first material, and with isPlayerGift adds more by the tier after '-':
    /// "1" adds element2, "2" adds element2 and element3.
    /// </summary>
    private ArrayList getReward(bool isPlayerGift, string recipeId)
    {
        ArrayList arryMaterial = new ArrayList();
        // E.g. "abc-2" with isPlayerGift gives three materials, "abc" alone gives one.
        string[] sArray = recipeId.Split(new char[] { '-' });
        BaseRoleRecipe itemRecipe = BaseRoleRecipe.getRecipeByID(sArray[0]);
        // An unknown recipe triggers loading the recipe XML for friendInfo's story before retrying
        // the lookup.
        if (itemRecipe == null)
        {
            BaseRoleRecipe.LoadXmlByStory(friendInfo.shareCookieStory);
            itemRecipe = BaseRoleRecipe.getRecipeByID(sArray[0]);
        }
        BaseMaterial itemMaterial;
        itemMaterial = BaseMaterial.getInfoByID(itemRecipe.element1);
        arryMaterial.Add(itemMaterial);

        if (isPlayerGift && sArray.Length > 1)
        {
            switch (sArray[1])
            {
                case "1":
                    itemMaterial = BaseMaterial.getInfoByID(itemRecipe.element2);
                    arryMaterial.Add(itemMaterial);
                    break;
                case "2":
                    itemMaterial = BaseMaterial.getInfoByID(itemRecipe.element2);
                    arryMaterial.Add(itemMaterial);
                    itemMaterial = BaseMaterial.getInfoByID(itemRecipe.element3);
                    arryMaterial.Add(itemMaterial);
                    break;
            }
        }

        return arryMaterial;
    }

    #endregion
    
    #region 滑鼠事件
    /// <summary>
    /// 點下時的動作
    /// </summary>
    GameObject onMouseDown(Vector3 downPostion)
    {
        // A press while control is stopped clears any pending press.
        if (UiRoom.isStopControl() == true)
        {
            this.objMouseDown = null;
            return null;
        }
        RaycastHit hit = new RaycastHit();

        //檢查是否UI
        if (UICamera.Raycast(downPostion, out hit))
        {
            // Presses landing on NGUI widgets are left to the UI and do not start a room action.
            if (hit.collider.gameObject != null && hit.collider.gameObject.tag == "NGUI")
            {
                this.objMouseDown = null;
                return null;
            }
        }
        this.objMouseDown = null;
        // World raycast; only Role and Event tagged colliders are remembered.
        GameObject gCollider = HitGameObject(downPostion);
        if (gCollider != null)
        {
            switch (gCollider.tag)
            {
                case "Role":
                    this.objMouseDown = gCollider.gameObject;
                    break;
                case "Event":
                    this.objMouseDown = gCollider.gameObject;
                    break;
                default:
                    break;
            }
        }
        return this.objMouseDown;
    }

    /// <summary>
    /// 由點下的位置取得GameObject3D物件
    /// </summary>
    /// <param name="posHit">點下或放開的位置</param>
    public GameObject HitGameObject(Vector3 posHit)
    {
        // Casts from the main camera up to 100 units and returns the first collider's object, or
        // null.
        if (UiRoom.isStopControl() == true)
        {
            return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(posHit);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 100))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Acts on release only if the press was recorded; Role actions use the release target, while
    /// Event also requires the same object as the press.
    /// </summary>
    GameObject onMouseUp(Vector3 upPostion)
    {
        if (UiRoom.isStopControl() == true)
        {
            this.objMouseDown = null;
            return null;
        }

        RaycastHit hit = new RaycastHit();

        //檢查是否UI
        if (UICamera.Raycast(upPostion, out hit))
        {
            if (hit.collider.gameObject != null && hit.collider.gameObject.tag == "NGUI")
            {
                this.objMouseDown = null;
                return null;
            }
        }
        if (this.objMouseDown != null)
        {
            GameObject gCollider = HitGameObject(upPostion);
            if (gCollider != null)
            {
                if (UiMenu.uiMenu != null)
                {
                    UiMenu.uiMenu.CloseMoving();
                }
                switch (gCollider.tag)
                {
                    case "Role":
                        // Tapping the player's own role shows the fullness bar without adding
                        // points.
                        if (gCollider.name == "Role00SD")
                        {
                            this.ShowHungry(0);
                            break;
                        }
                        else if (hostRoleSD != null)
                        {
                            // In a friend's room the host is checked before visitors, so any other
                            // role there triggers the host's hello.
                            UiTalk.uiTalk.OpenBubbleTalk(hostRoleSD.name, BaseTalk.TalkContent(hostRoleSD.name,"Hello"));

                        }
                        else if (this.arryVisitors != null)
                        {
                            // Visitors are matched by object name against the hit collider.
                            for (int i = 0; i < this.arryVisitors.Count; i++)
                            {
                                RoleSD slave = this.arryVisitors[i] as RoleSD;
                                if (slave.name == gCollider.name)
                                {
                                    // Event visitors: non-SD events walk the player up to the
                                    // visitor first, SD events fade and start straight away; both
                                    // go to PlayMasterEvent.
                                    if (slave.eventTown != null)
                                    {
                                        if (!slave.eventTown.isSD)
                                        {
                                            UiRoom.isPauseEventCheck = true;
                                            Vector3 frontPos = slave.GetFrontPos();
                                            myRoleSD.Walk2Pos(frontPos, walkSpeed, this.PlayMasterEvent);
                                        }
                                        else
                                        {
                                            UiRoom.isPauseEventCheck = true;
                                            UiLoading.Beginning("alpha", this.PlayMasterEvent);
                                        }
                                    }
                                    else if (slave.name.StartsWith("Player"))      //被吃甜點
                                    {
                                        // Friend visitor: nothing while leaving, goodbye after
                                        // eating, otherwise the treat flow.
                                        if (this.isByebye)
                                        {

                                        }
                                        else if (this.isEating)
                                        {
                                            UiRoom.isPauseEventCheck = true;
                                            Vector3 frontPos = slave.GetFrontPos();
                                            myRoleSD.Walk2Pos(frontPos, walkSpeed, this.SayGoodByeVisitor);
                                        }
                                        else
                                        {
                                            UiRoom.isPauseEventCheck = true;
                                            int fullActPoint = Player.myPlayer.UpdateFullActionPoint();
                                            // The same fullness limit as clickCookie applies,
                                            // because treating also adds fullness in
                                            // CompletedTreatCookie.
                                            if (fullActPoint + BaseParameters.fullPerPoint > BaseParameters.fullMax)
                                            {
                                                if (UiTalk.uiTalk != null && this.myRoleSD != null)
                                                {
                                                    UiTalk.uiTalk.OpenBubbleTalk(myRoleSD.name, BaseTalk.TalkContent("Player", "Full"));
                                                }
                                                UiRoom.isPauseEventCheck = false;
                                                return null;
                                            }

                                            this.MoveCamera2(0);
                                            this.eatIndex = 0;
                                            // The visitor takes the left side of the table and the
                                            // player the right, the reverse of eatFriendCookie.
                                            slave.Walk2Pos(new Vector2(-0.7f, -0.2f), walkSpeed, this.Walk2Treat);
                                            myRoleSD.Walk2Pos(new Vector2(0.7f, -0.2f), walkSpeed, this.Walk2Treat);
                                        }
                                    }
                                    else                        //治療甜點
                                    {
                                        // Event visitor treat: same as above but with no fullness
                                        // check.
                                        if (this.isByebye)
                                        {

                                        }
                                        else if (this.isEating)
                                        {
                                            UiRoom.isPauseEventCheck = true;
                                            Vector3 frontPos = slave.GetFrontPos();
                                            myRoleSD.Walk2Pos(frontPos, walkSpeed, this.SayGoodByeVisitor);
                                        }
                                        else
                                        {
                                            UiRoom.isPauseEventCheck = true;
                                            this.MoveCamera2(0);
                                            this.eatIndex = 0;
                                            slave.Walk2Pos(new Vector2(-0.7f, -0.2f), walkSpeed, this.MasterWalk2Treat);
                                            myRoleSD.Walk2Pos(new Vector2(0.7f, -0.2f), walkSpeed, this.MasterWalk2Treat);
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                        break;
                    case "Event":
                        // Floor click: the screen point is converted to world space and then into
                        // room-local coordinates.
                        if (this.objMouseDown == gCollider &&myRoleSD != null)
                        {
                            {
                                Vector3 MousePos = Camera.main.ScreenToWorldPoint(upPostion);
                                // Dividing by the room scale and subtracting roomMain's offset
                                // gives room-local x; the 1.7 shift is added to y before
                                // MainRoleWalk clamps it.
                                MousePos = MousePos / roomMain.transform.localScale.x;
                                this.MainRoleWalk(MousePos.x - roomMain.transform.localPosition.x, MousePos.y - roomMain.transform.localPosition.y + 1.7f, this.CompletedWalk2Ground);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    /// 房間的邊界判定
    /// </summary>
    private void UpdateRoomEdge()
    {
        // Clamps roomMain to its scroll range and nudges the menu's moving bar only when a clamp
        // changed the position.
        if (roomMain != null)
        {
            float tempX = roomMain.transform.localPosition.x;
            float tempY = roomMain.transform.localPosition.y;
            float tempZ = roomMain.transform.localPosition.z;
            // A room that fits the screen stays centered at x 0.
            if (roomMain.transform.localScale.x <= minScale)
            {
                tempX = 0;
            }
            else
            {
                tempX = Mathf.Clamp(tempX, -this.edgeX, this.edgeX);
            }
            // Start sets a scale below 1, so y normally stays at 0; the edgeY clamp applies only
            // to scales above 1.
            if (roomMain.transform.localScale.y <= 1.0f)
            {
                tempY = 0;
            }
            else
            {
                float edgeY = (roomHeight * roomMain.transform.localScale.x - ScreenScale.mainHeight) / 200.0f;
                tempY = Mathf.Clamp(tempY, -edgeY, edgeY);
            }
            if (tempX != roomMain.transform.localPosition.x || tempY != roomMain.transform.localPosition.y)
            {
                if (UiMenu.uiMenu != null)
                {
                    UiMenu.uiMenu.DownMovingBar();
                }
                roomMain.transform.localPosition = new Vector3(tempX, tempY, tempZ);
            }
        }
    }

    /// <summary>
    /// Eases roomMain toward posCameraTarget, clamps it, then places RoomFront from the result.
    /// </summary>
    private void UpdateRoomFront()
    {
        if (this.posCameraTarget != null)
        {
            // Step of 2.5 units per second; at 60 frames about 0.042 per frame, so a 1-unit move
            // takes about 24 frames before the final snap.
            float moveCameraX = 2.5f * UnityEngine.Time.deltaTime;
            float x = this.posCameraTarget.Value.x;
            if (x > roomMain.transform.localPosition.x)
            {
                if (x - roomMain.transform.localPosition.x > moveCameraX)
                {
                    roomMain.transform.localPosition += new Vector3(moveCameraX, 0, 0);
                }
                else
                {
                    // Within one step the target is taken exactly and cleared, so the move never
                    // overshoots.
                    roomMain.transform.localPosition = this.posCameraTarget.Value;
                    this.posCameraTarget = null;
                }
            }
            else if (x < roomMain.transform.localPosition.x)
            {
                if (roomMain.transform.localPosition.x - x > moveCameraX)
                {
                    roomMain.transform.localPosition += new Vector3(-moveCameraX, 0, 0);
                }
                else
                {
                    roomMain.transform.localPosition = this.posCameraTarget.Value;
                    this.posCameraTarget = null;
                }
            }
            else
            {
                roomMain.transform.localPosition = this.posCameraTarget.Value;
                this.posCameraTarget = null;
            }
        }
        this.UpdateRoomEdge();
        // E.g. roomMain.x 0.5 with fixForntBack 1.5 puts RoomFront at x 75.
        RoomFront.transform.localPosition = new Vector3(roomMain.transform.localPosition.x * 100 * fixForntBack, roomMain.transform.localPosition.y * 100 * fixForntBack, 0);
    }
    /// <summary>
    /// 點畫面時做控制
    /// </summary>
    public void StopControl(bool isStop)
    {
        // While stopped the whole world room is hidden.
        if (isStop)
        {
            roomMain.SetActive(false);
        }
        else
        {
            roomMain.SetActive(true);
        }
    }
    /// <summary>
    /// Refreshes the player's role clothes, finding the role first if Start has not run.
    /// </summary>
    public void UpdateRoleDress()
    {
        if (myRoleSD == null)
        {
            myRoleSD = EnjoyGameObject.GetComponent<RoleSD>(roomMain, "Role00SD");
        }
        if (myRoleSD != null)
        {
            myRoleSD.UpdateDresses(Player.myPlayer.arrayDresses);
        }
    }

    private void setCookieActive(bool isActive)
    {
        if (isActive)
        {
            textureCookie.gameObject.SetActive(true);
        }
        else
        {
            textureCookie.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 當客人來吃蛋糕的時候、換蛋糕、初始設定
    /// </summary>
    public void setCookie(string storyId, string shareCookie,bool isFirst = false)
    {
        // Draws the table cookie and updates arrow, cookie and serving counter for the room's
        // owner; with isFirst false it also runs the cookie-change scene.
        textureCookie.mainTexture = EnjoyAsset.GetTexture("Cookie", shareCookie);

        int iCookeRest = 0;
        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            UiRoom.isPauseEventCheck = true;
            // isFirst shows the stored serving count; otherwise a new cookie resets servings to
            // cookieShareSize and saves the choice.
            if (isFirst)                        //開始初始
            {
                iCookeRest = Player.myPlayer.shareCookieRest;
            }
            else                                //換甜點
            {
                iCookeRest = BaseParameters.cookieShareSize;
                Player.myPlayer.shareCookieRest = BaseParameters.cookieShareSize;
                Save2DB.setShareCookie(storyId, shareCookie);
            }
            
            Player.myPlayer.shareCookie = shareCookie;
            BaseMission.UpdateStatusProgress();
            if (UiMissionIcons.uiMissionIcons != null)
            {
                UiMissionIcons.uiMissionIcons.UpdateIconsStatus();
            }
            if (UiQuickLaunch.uiQuickLaunch != null)
            {
                UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();
            }
        }
        else
        {
            // In a friend's room, the servings shown are the friend's.
            UiRoom.isPauseEventCheck = false;
            iCookeRest = friendInfo.shareCookieRest;
        }
        // Negative counts are shown as 0.
        if (iCookeRest < 0)
        {
            iCookeRest = 0;
        }
        // Own room: empty shows the arrow prompt, otherwise the counter label shows the servings.
        if (Player.myPlayer.uid == UiMainRoom.nowUid)
        {
            if (iCookeRest == 0)
            {
                setArrowActive(true);
                setCookieActive(false);
            }
            else
            {
                setArrowActive(false);
                setCookieActive(true);
                UILabel lbRest = EnjoyGameObject.GetComponent<UILabel>(this.ObjCookieRest, "LabelCookieRest");
                lbRest.text = iCookeRest.ToString();
            }
        }
        else
        {
            // Visitors never see the serving counter; the arrow shows only while servings remain
            // and this friend has not been visited.
            this.ObjCookieRest.SetActive(false);
            bool isEat = Visitor.isVisited(UiMainRoom.nowUid);
            if (iCookeRest == 0)
            {
                setArrowActive(false);
                setCookieActive(false);
            }
            else
            {
                if (isEat)
                {
                    setArrowActive(false);
                }
                else
                {
                    setArrowActive(true);
                }
                setCookieActive(true);
            }
        }

        // Cookie change: visitors are removed, everything hidden, and the player walks to the
        // table, continuing in Walk2Cookie.
        if (isFirst != true)      //為換蛋糕                                 
        {
            Debug.Log("新放甜點,加特效");
            UiRoom.isPauseEventCheck = true;
            // GetOutVisitors calls resetCookie, which calls setCookie with isFirst true, so this
            // branch is not re-entered.
            this.GetOutVisitors();
            setArrowActive(false);
            setCookieActive(false);
            this.MoveCamera2(0);
            this.MainRoleWalk(0.1f, -0.2f, this.Walk2Cookie);

        }
    }

    public void RefreshCookie()
    {
        // Redraws the own room's arrow and counter from the player's stored serving count.
        if (Player.myPlayer.uid == UiMainRoom.nowUid)
        {
            UiRoom.isPauseEventCheck = true;
            if (Player.myPlayer.shareCookieRest <= 0)
            {
                setArrowActive(true);
                setCookieActive(false);
            }
            else
            {
                setArrowActive(false);
                setCookieActive(true);
                UILabel lbRest = EnjoyGameObject.GetComponent<UILabel>(this.ObjCookieRest, "LabelCookieRest");
                lbRest.text = Player.myPlayer.shareCookieRest.ToString();
            }
        }
    }

    /// <summary>
    /// 換好甜點走回來之後
    /// </summary>
    private void Walk2Cookie()
    {
        // Plays the cookie-making scene: the player briefly wears Hand_0001, works, and a notice
        // fades in.
        UiRoom.isPauseEventCheck = true;
        //穿上衣服之後才加動作
        ArrayList arry = null;
        if (Player.myPlayer.arrayDresses != null)
        {
            // A clone is changed so the player's saved dress list keeps no hand item.
            arry = Player.myPlayer.arrayDresses.Clone() as ArrayList;
        }
        else
        {
            arry = new ArrayList();
        }
        DressItem dressItem = new DressItem();
        dressItem.itemType = "Hand";
        dressItem.itemId = "Hand_0001";
        if (dressItem != null)
        {
            arry.Add(dressItem);
            myRoleSD.UpdateDresses(arry);
        }

        myRoleSD.SetRoleDir();
        myRoleSD.ChangeMotion("work");
        setCookieActive(false);
        if (objWording != null)
        {
            NGUITools.Destroy(objWording);
        }
        objWording = NGUITools.AddChild(RoomFront, this.prefabReplaceDailyCookie);
        objWording.transform.localPosition = new Vector3(0, -200, 0);
        TweenAlpha tween = EnjoyGameObject.GetComponent<TweenAlpha>(objWording, "TextureReplaceSuccess");
        UITexture texture = EnjoyGameObject.GetComponent<UITexture>(objWording, "TextureReplaceSuccess");
        // Japanese language swaps the notice texture.
        if (Global.Language == SystemLanguage.Japanese)
        {
            texture.mainTexture = Resources.Load<Texture2D>("Ui/Common/ReplaceCookie_JP");
        }
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Appearance_02");
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Mixer", -1);
        // Without a tween the scene finishes immediately.
        if (tween != null)
        {
            EventDelegate.Add(tween.onFinished, this.CompletedReplaceCookie);
        }
        else
        {
            this.CompletedReplaceCookie();
        }
    }

    /// <summary>
    /// 換蛋糕完成之後
    /// </summary>
    private void CompletedReplaceCookie()
    {
        // Puts the cookie on the table, restores clothes, stops the mixer sound, and fades the
        // notice over 0.5 seconds.
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Put_Cake_on_table");
        this.setCookieActive(true);
        myRoleSD.UpdateDresses(Player.myPlayer.arrayDresses);
        myRoleSD.StopWalk();
        EnjoySound.StopSounds(EnjoySound.SoundType.SoundUi, "SP_SFX_Mixer");
        if (objWording != null)
        {
            TweenAlpha tween = TweenAlpha.Begin(objWording, 0.5f, 0);
            tween.method = UITweener.Method.Linear;
            EventDelegate.Add(tween.onFinished, this.CompletedReplaceWording);
        }
    }

    private void CompletedReplaceWording()
    {
        // Last step of the cookie change: removes the notice, resumes events, and lets visitors
        // come back after 5 seconds.
        if (objWording != null)
        {
            NGUITools.Destroy(objWording);
        }
        myRoleSD.UpdateDresses(Player.myPlayer.arrayDresses);
        myRoleSD.StopWalk();
        this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 5);
        UiRoom.isPauseEventCheck = false;
        this.isByebye = false;
    }

    #region MOVE
    /// <summary>
    /// 角色左右移動
    /// </summary>
    public void MainRoleWalk(float posX, float posY,EnjoyParameters.OnCompleted back)
    {
        // Clamps the target into the walkable area and divides y by a factor that shrinks as y
        // grows.
        if (myRoleSD != null)
        {
            if (posX < this.minPosX)
            {
                posX = this.minPosX;
            }
            else if (posX > this.maxPosX)
            {
                posX = this.maxPosX;
            }
            if (posY < this.minPosY)
            {
                posY = this.minPosY;
            }
            else if (posY > this.maxPosY)
            {
                posY = this.maxPosY;
            }
            // E.g. posY 1 gives factor 1.025 and a target y of about 0.976; posY -0.2 gives 1.115
            // and about -0.179.
            float consPosY = -0.075f * posY + 1.1f;
            myRoleSD.Walk2Pos(new Vector2(posX,posY/consPosY),walkSpeed,back);
        }
    }

    /// <summary>
    /// 到被點的地方之後
    /// </summary>
    private void CompletedWalk2Ground()
    {
        // Own room only: an available Enter event fades the screen and exchanges its rewards, then
        // OnCompletedEnterReward starts its story.
        this.enterEvent = null;
        if (UiMainRoom.nowUid == Player.myPlayer.uid)
        {
            this.enterEvent = BaseTownEvent.CheckTownEvent("Enter",false);
            if (this.enterEvent != null)
            {
                UiLoading.Beginning("alpha");
                BaseParameters.ExchangeReward("EPISODE", 0, 0, "EPISODE", enterEvent.id, enterEvent.arryReward, null, this.OnCompletedEnterReward, null, null, null, false);
            }
            else
            {
                UiRoom.isPauseEventCheck = false;
            }
        }
        else
        {
            UiRoom.isPauseEventCheck = false;
        }
    }
    #endregion

    #region 產生角色
    /// <summary>
    /// 產生角色
    /// </summary>
    public RoleSD CreateRoleSD(ArrayList arryDresses, Vector2 posStart, EnjoyParameters.OnCompleted back = null)
    {
        // New role sharing myRoleSD's parent, started at posStart and dressed in arryDresses.
        GameObject objRole = UnityEngine.Object.Instantiate(this.prefabRole) as UnityEngine.GameObject;
        RoleSD tempRole = objRole.GetComponent<RoleSD>();
        tempRole.playMode = "myRoom";
        tempRole.CreateRole(myRoleSD.transform.parent.gameObject, posStart, back);
        tempRole.UpdateDresses(arryDresses);
        return tempRole;
    }
    /// <summary>
    /// 開始時打招呼
    /// </summary>
    private void SayHelloVisitor()
    {
        // Always speaks as visitor 0.
        if (UiTalk.uiTalk != null && this.arryVisitors != null && this.arryVisitors.Count > 0)
        {
            RoleSD slave = this.arryVisitors[0] as RoleSD;
            UiTalk.uiTalk.OpenBubbleTalk(slave.name, BaseTalk.TalkContent(slave.name, "Hello"));
        }
    }

    /// <summary>
    /// 開始品嚐甜點之後
    /// </summary>
    private void SayYummyVisitor()
    {
        // Stops the walkers; visitor wandering may resume after 6 seconds.
        if (this.arryVisitors != null && this.arryVisitors.Count > 0)
        {
            RoleSD slave=this.arryVisitors[0] as RoleSD;
            slave.StopWalk();
        }
        myRoleSD.StopWalk();
        this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 6);
    }

    /// <summary>
    /// 客人離開時間到
    /// </summary>
    private void SayGoodByeVisitor()
    {
        // Marks leaving even with an empty list; with a visitor, its goodbye bubble continues in
        // CompletedSayGoodBye.
        if (UiTalk.uiTalk != null && this.arryVisitors != null)
        {
            this.isByebye = true;
            if (this.arryVisitors.Count > 0)
            {
                UiRoom.isPauseEventCheck = true;
                RoleSD slave = this.arryVisitors[0] as RoleSD;
                slave.StopWalk();
                slave.DeleteRoleSign();
                UiTalk.uiTalk.OpenBubbleTalk(slave.name, BaseTalk.TalkContent(slave.name, "ByeBye"), this.CompletedSayGoodBye);
            }
        }
    }

    private void CompletedSayGoodBye()
    {
        // Visitor 0 walks back to the door (-2.8, 0.8) and CompletedByeVistor runs on arrival; any
        // action item jumps away before the table resets.
        this.isByebye = false;
        this.isEating = false;
        UiRoom.isPauseEventCheck = false;
        if (this.arryVisitors != null && this.arryVisitors.Count > 0)
        {
            RoleSD slave = this.arryVisitors[0] as RoleSD;
            slave.Walk2Pos(new Vector2(-2.8f, 0.8f), walkSpeed, this.CompletedByeVistor, true);
            this.DeletePlayerName(slave);
        }
        this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 7);
        Transform itemTransform = EnjoyGameObject.GetComponent<Transform>(RoomFront, "actionItem");
        if (itemTransform != null)
        {
            itemTransform.GetComponent<ActionItem>().jumpItem(this.resetCookie);
        }
        else
        {
            this.resetCookie();
        }
    }
    /// <summary>
    /// 重置桌面甜點
    /// </summary>
    public void resetCookie()
    {
        // Redraws the own cookie with isFirst true, so nothing is saved and servings are not
        // reset.
        this.setCookie(Player.myPlayer.shareCookieStory, Player.myPlayer.shareCookie,true);
        UiRoom.isPauseEventCheck = false;
    }
    /// <summary>
    /// 客人離開後把arryVisitors設為空讓客人重新產生。
    /// </summary>
    private void CompletedByeVistor()
    {
        // Emptying the list lets FixedUpdate spawn a new visitor 5 seconds later.
        this.arryVisitors.Clear();
        UiRoom.isPauseEventCheck = false;
        this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 5);
    }
    #endregion

    /// <summary>
    /// 清空場景
    /// </summary>
    public static void DestoryRoom()
    {
        // Clears the singleton so static callers stop reaching this room.
        uiMainRoom = null;
    }

    /// <summary>
    /// Stops the player's role if present.
    /// </summary>
    public void StopWalk()
    {
        if (myRoleSD != null)
        {
            myRoleSD.StopWalk();
        }
    }
    /// <summary>
    /// 移動攝影機的方向
    /// </summary>
    public void MoveCamera2(float posX)
    {
        // Only x changes; y and z keep roomMain's current values, and UpdateRoomFront performs the
        // move.
        if (roomMain != null)
        {
            posCameraTarget = new Vector3(posX, roomMain.transform.localPosition.y, roomMain.transform.localPosition.z);
        }
    }

    /// <summary>
    /// 撥放特定客人劇情
    /// </summary>
    public void PlayMasterEvent()
    {
        // Exchanges rewards for visitor 0's event behind a fade; OnCompletedMasterEventReward
        // decides how its story plays.
        if (this.arryVisitors != null && this.arryVisitors.Count > 0)
        {
            RoleSD slave = this.arryVisitors[0] as RoleSD;
            UiLoading.Beginning("alpha");
            BaseParameters.ExchangeReward("EPISODE", 0, 0, "EPISODE", slave.eventTown.id, slave.eventTown.arryReward, null, this.OnCompletedMasterEventReward, null, null, null, true);
        }
    }

    private void OnCompletedMasterEventReward(int resultCode, string resultScript)
    {
        // SD events play as a bubble talk at the table; others run the full story and queue reward
        // popups for the room's reload.
        if (this.arryVisitors != null && this.arryVisitors.Count > 0)
        {
            RoleSD slave = this.arryVisitors[0] as RoleSD;
            if (slave.eventTown.isSD)
            {
                UiRoom.isPauseEventCheck = true;
                this.eatIndex = 0;
                this.MoveCamera2(0);
                myRoleSD.Walk2Pos(new Vector2(0.7f, -0.2f), walkSpeed, this.Walk2Event);
                slave.Walk2Pos(new Vector2(-0.7f, -0.2f), walkSpeed, this.Walk2Event);
            }
            else
            {
                // fromWhere FromTalk with showIndex 0 makes setArrayDeco run
                // CompletedRewardRoomEvent from the first reward.
                UiMainRoom.fromWhere = UiRoom.FromWhere.FromTalk;
                UiMainRoom.showIndex = 0;
                UiMainRoom.rewardEvent = slave.eventTown;
                UiTalk.CallStory(true, "MyRoom/" + slave.eventTown.id, null, "MyRoom", slave.eventTown.id, slave.eventTown.eventVer);
            }
        }
    }

    private void Walk2Event()
    {
        // Second arrival faces both characters and plays the bubble story, then CompleteBubbleTalk
        // sends the visitor off.
        this.eatIndex++;
        if (eatIndex >= 2)
        {
            this.myRoleSD.SetRoleDir();
            if (this.arryVisitors != null && this.arryVisitors.Count > 0)
            {
                RoleSD slave = this.arryVisitors[0] as RoleSD;
                slave.SetRoleDir(true);
                slave.DeleteRoleSign();
                UiTalk.CallStory(false, "MyRoom/" + slave.eventTown.id, this.CompleteBubbleTalk, "MyRoom", slave.eventTown.id, slave.eventTown.eventVer);
            }
        }
    }

    private void CompleteBubbleTalk()
    {
        // Walks visitor 0 back to the door and removes its name label.
        if (this.arryVisitors.Count > 0)
        {
            UiRoom.isPauseEventCheck = true;
            RoleSD slave = this.arryVisitors[0] as RoleSD;
            slave.Walk2Pos(new Vector2(-2.8f, 0.8f), walkSpeed, this.CompletedByeVistor, true);
            this.DeletePlayerName(slave);
        }
    }

    /// <summary>
    /// 說歡迎別人來我家
    /// </summary>
    public void SayWelcome()
    {
        // Only in a friend's room: the player says hello, then SayWelcome2 makes the host answer.
        if (UiMainRoom.nowUid != Player.myPlayer.uid && UiTalk.uiTalk && this.myRoleSD != null)
        {
            myRoleSD.Walk2Pos(new Vector2(-1.25f, 0f), walkSpeed);
            UiTalk.uiTalk.OpenBubbleTalk(myRoleSD.name, BaseTalk.TalkContent("Player", "Hello"), this.SayWelcome2);
        }
    }

    /// <summary>
    /// Host turns toward the player and greets back.
    /// </summary>
    public void SayWelcome2()
    {
        if (UiTalk.uiTalk && this.hostRoleSD != null)
        {
            hostRoleSD.SetRoleDir();
            UiTalk.uiTalk.OpenBubbleTalk(hostRoleSD.name, BaseTalk.TalkContent(hostRoleSD.name, "Hello"));
        }
    }

    /// <summary>
    /// Save callback after a dress change; shows the room again and updates dress missions.
    /// </summary>
    public void CompletedSave2DB(int resultCode, string descript)
    {
        this.StopControl(false);
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Change_clothes", 1);

        BaseMission.UpdateDressMissionProgress();
    }

    /// <summary>
    /// 介紹如何換甜點
    /// </summary>
    public void ShowArrowChangeCookie()
    {
        // Arrow pointing down at the table, rotated 180 degrees, moving 15 pixels up, removed when
        // its tween finishes.
        objArrowPrompt = NGUITools.AddChild(RoomFront, this.prefabArrowPrompt);
        objArrowPrompt.transform.localPosition = new Vector3(0, -50, 0);
        objArrowPrompt.transform.localRotation = Quaternion.Euler(new Vector3(0, 0 , 180));
        TweenPosition uiTween = objArrowPrompt.GetComponent<TweenPosition>();
        uiTween.from = objArrowPrompt.transform.localPosition;
        uiTween.to = objArrowPrompt.transform.localPosition + new Vector3(0, 15, 0);
        EventDelegate.Add(uiTween.onFinished, this.CompletedArrow);
    }

    private void CompletedArrow()
    {
        if (objArrowPrompt != null)
        {
            NGUITools.Destroy(objArrowPrompt);
            objArrowPrompt = null;
        }
    }

    /// <summary>
    /// True only if the room owner, read fresh from Friend, has a cookie and the current eat has
    /// not happened.
    /// </summary>
    public bool HasCookieForEating()
    {
        // Looks up the owner by nowUid rather than using friendInfo.
        Friend getFriend = Friend.getFriendByID(UiMainRoom.nowUid);
        if (getFriend != null && getFriend.shareCookie != null && getFriend.shareCookie.Length > 0 && this.isEating == false)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Places the role and room in a fixed pose, saves it, and syncs the overlay immediately
    /// instead of waiting for Update.
    /// </summary>
    public void GotoLevelUpPos()
    {
        if (this.myRoleSD != null)
        {
            this.myRoleSD.transform.localPosition = new Vector3(0.2f, -0.3f, 5.7f);
            this.myRoleSD.ChangeMotion("reward", true);
            this.myRoleSD.ScaleRoleByPosY(false);
            this.myRoleSD.SetRoleDir();
        }
        roomMain.transform.localPosition = new Vector3(-0.6f, 0, 100.0f);
        UiMainRoom.SaveMainRolePos();
        this.UpdateRoomEdge();
        RoomFront.transform.localPosition = new Vector3(roomMain.transform.localPosition.x * 100 * fixForntBack, roomMain.transform.localPosition.y * 100 * fixForntBack, 0);
        this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 5);
    }

    /// <summary>
    /// With isReset the defaults are restored; otherwise the current role and room positions are
    /// stored when the room exists.
    /// </summary>
    public static void SaveMainRolePos(bool isReset=false)
    {
        if (isReset)
        {
            UiMainRoom.posMainRole = new Vector3(-2.2f, 0.05f, 1.0f);
            UiMainRoom.posMainRoom = new Vector3(1.27f, 0, 100.0f);
        }
        else
        {
            if (uiMainRoom != null)
            {
                if (uiMainRoom.myRoleSD != null)
                {
                    // The z component stores the role's scale, not its depth.
                    UiMainRoom.posMainRole = new Vector3(uiMainRoom.myRoleSD.transform.localPosition.x, uiMainRoom.myRoleSD.transform.localPosition.y, uiMainRoom.myRoleSD.transform.localScale.x);
                    UiMainRoom.posMainRoom = roomMain.transform.localPosition;
                }
            }
        }
    }

    /// <summary>
    /// Creates a name label for a role and keeps it in arryPlayerNames for later removal.
    /// </summary>
    private void CreatePlayerName(RoleSD roleSd, string roleName)
    {
        if (this.arryPlayerNames == null)
        {
            this.arryPlayerNames = new ArrayList();
        }
        GameObject objPlayer = NGUITools.AddChild(RoomFront, this.prefabPlayerName);
        PlayerName compPlayer = objPlayer.GetComponent<PlayerName>();
        if (compPlayer != null)
        {
            compPlayer.OpenGui(roleSd, roleName);
            this.arryPlayerNames.Add(compPlayer);
        }
    }

    /// <summary>
    /// Removes the first label belonging to roleSd; the loop stops right after removing from the
    /// list it iterates.
    /// </summary>
    private void DeletePlayerName(RoleSD roleSd)
    {
        if (this.arryPlayerNames != null)
        {
            for (int i = 0; i < this.arryPlayerNames.Count; i++)
            {
                PlayerName compPlayer = this.arryPlayerNames[i] as PlayerName;
                if (compPlayer.IsRole(roleSd))
                {
                    this.arryPlayerNames.Remove(compPlayer);
                    NGUITools.Destroy(compPlayer.gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sends any action item away, resets the table, releases all visitors and clears eating state.
    /// </summary>
    public void GetOutVisitors()
    {
        Transform itemTransform = EnjoyGameObject.GetComponent<Transform>(RoomFront, "actionItem");
        if (itemTransform != null)
        {
            itemTransform.GetComponent<ActionItem>().jumpItem(this.resetCookie);
        }
        else
        {
            this.resetCookie();
        }
        if (this.arryVisitors != null && this.arryVisitors.Count > 0)
        {
            for (int i = 0; i < this.arryVisitors.Count; i++)
            {
                RoleSD slave = this.arryVisitors[i] as RoleSD;
                slave.ReleaseRole();
                this.DeletePlayerName(slave);
            }
            this.arryVisitors.Clear();
            // isByebye stays true after visitors were removed, blocking clicks and wandering until
            // CompletedReplaceWording clears it.
            this.isByebye = true;
        }
        else
        {
            this.isByebye = false;
        }
        this.isEating = false;
    }

    /// <summary>
    /// Called when another UI closes: events resume and visitors may act 5 seconds later.
    /// </summary>
    public void BackFromUi()
    {
        UiRoom.isPauseEventCheck = false;
        this.dateTimeUpdateVisitor = System.DateTime.Now + new System.TimeSpan(0, 0, 5);
    }

    /// <summary>
    /// Creates the shared fullness bar on first use, positions it at the player's role, and shows
    /// fullPoint added.
    /// </summary>
    public void ShowHungry(int fullPoint)
    {
        if (this.myRoleSD != null)
        {
            if (HungryProgress.uiHungry == null)
            {
                GameObject objUi = NGUITools.AddChild(RoomFront, this.prefabHungryProgress);
                HungryProgress.uiHungry = objUi.GetComponent<HungryProgress>();
            }
            this.UpdateHungryBar();
            HungryProgress.uiHungry.OpenGui(fullPoint);
            myRoleSD.StopWalk();
        }
    }

    public void UpdateHungryBar()
    {
        if (this.myRoleSD != null)
        {
            // Offsets the role position by (-0.5, +0.8) units and converts to overlay pixels using
            // both layer scales.
            float tempX = (myRoleSD.transform.localPosition.x - 0.5f) * 100 * RoomFront.transform.localScale.x * roomMain.transform.localScale.x;
            float tempY = (myRoleSD.transform.localPosition.y + 0.8f) * 100 * RoomFront.transform.localScale.x * roomMain.transform.localScale.x;
            HungryProgress.uiHungry.transform.localPosition = new Vector3(tempX, tempY, 0);
        }
    }

    /// <summary>
    /// Adds a sign to the player's role and an increase effect for num.
    /// </summary>
    public void AddMyRoleEffect(string effect, int num)
    {
        if (this.myRoleSD != null)
        {
            this.myRoleSD.AddRoleSign(effect);
            GameObject objAdd = NGUITools.AddChild(RoomFront, this.prefabRoleIncrease);
            RoleIncreaseEffect compEffect = objAdd.GetComponent<RoleIncreaseEffect>();
            compEffect.OpenGui(effect, num,false);
        }
    }

    /// <summary>
    /// Shows one reward popup per call from showIndex, skipping items whose show is not 1, and the
    /// popup's OK calls back through UpdateShowReward.
    /// </summary>
    public static void CompletedRewardRoomEvent()
    {
        if (UiMainRoom.rewardEvent != null && UiMainRoom.showIndex >= 0 && UiMainRoom.rewardEvent.arryReward != null)
        {
            // For rewards [hidden, shown, shown] starting at 0: the first call shows item 1 and
            // leaves showIndex 2, the next shows item 2, and the third resets.
            if (UiMainRoom.showIndex >= UiMainRoom.rewardEvent.arryReward.Length)
            {
                UiMainRoom.showIndex = -1;
                UiMainRoom.rewardEvent = null;
            }
            else
            {
                while (UiMainRoom.showIndex < UiMainRoom.rewardEvent.arryReward.Length)
                {
                    BaseParameters.ItemReward item = UiMainRoom.rewardEvent.arryReward[UiMainRoom.showIndex];
                    // showIndex advances before the popup, so the next call starts after this
                    // item.
                    if (item != null && item.show == 1)
                    {
                        UiMainRoom.showIndex++;
                        // Without a popup manager the index still advances, but nothing is shown
                        // and no callback continues the walk.
                        if (UiPopMsg.uiPopMsg != null)
                        {
                            string msg = string.Empty, content = string.Empty, spriteData = string.Empty;
                            switch (item.type)
                            {
                                case "DRESS":
                                case "DECORATION":
                                    msg = AllTag.MissionMsgGetOthers;
                                    BaseParameters.CommonItemData commonItem = BaseParameters.GetCommonItemData(item.type, item.id);
                                    if (commonItem != null)
                                    {
                                        content = commonItem.name;
                                    }
                                    else
                                    {
                                        content = string.Empty;
                                    }
                                    spriteData = item.type + "," + item.id;
                                    break;
                                case "TITLE":
                                    msg = AllTag.MissionMsgGetOthers;
                                    string sTitle = BasePlayerTitle.GetPlayerTitleById(item.id);
                                    if (sTitle != null)
                                    {
                                        content = AllTag.AchievementRewardTitle.Replace("#name#", sTitle);
                                        spriteData = "Ui/Icon/UI_Exp";
                                    }
                                    else
                                    {
                                        Debug.LogWarning("沒有稱號資料..." + item.id);
                                    }
                                    break;
                                case "ART":
                                    msg = AllTag.MissionMsgGetOthers;
                                    BaseArticle articleData = BaseArticle.GetBaseArticleById(item.id);
                                    if (articleData != null)
                                    {
                                        content = articleData.name + " x" + item.rewardCount;
                                        spriteData = articleData.picture;
                                    }
                                    else
                                    {
                                        Debug.LogWarning("沒有BaseArticle資料..." + item.id);
                                    }
                                    break;
                                case "ITEM":
                                    break;
                                case "RECIPE":
                                    msg = AllTag.MissionMsgGetRecipe;
                                    BaseRecipe recipeData = BaseRecipe.getRecipeByID(item.id);
                                    if (recipeData != null)
                                    {
                                        content = recipeData.name;
                                        spriteData = "COOKIE," + item.id;
                                    }
                                    else
                                    {
                                        Debug.LogWarning("沒有BaseRecipe資料..." + item.id);
                                    }
                                    break;
                                case "MISSION":
                                case "QUEST":
                                    msg = AllTag.MissionMsgGetMission;
                                    BaseMission mission = BaseMission.getMissionById(item.type, item.id);
                                    if (mission != null)
                                    {
                                        content = mission.missionName;
                                        // Mission picture paths are turned into sprite data, e.g.
                                        // "Cookie/x" into "COOKIE,x" and "Material/x" into
                                        // "MAT,x".
                                        if (mission.pic.IndexOf("Cookie/") == 0)
                                        {
                                            spriteData = "COOKIE," + mission.pic.Substring("Cookie/".Length);
                                        }
                                        else if (mission.pic.IndexOf("Material/") == 0)
                                        {
                                            spriteData = "MAT," + mission.pic.Substring("Material/".Length);
                                        }
                                        else
                                        {
                                            spriteData = mission.pic;
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogWarning("沒有BaseMission資料..." + item.id);
                                    }
                                    break;
                                case "數值":
                                    msg = AllTag.MissionMsgGetOthers;
                                    content = item.rewardCount.ToString();
                                    switch (item.id)
                                    {
                                        case "Coin":
                                            spriteData = "Ui/Icon/UI_Coin";
                                            // Coin rewards of guest missions show the recipe's
                                            // getCoin times the first requirement's value times 3.
                                            if (MissionContent.baseMission.pageName == "客人")
                                            {
                                                BaseRecipe recipe = BaseRecipe.getRecipeByID(BaseMission.GuestMissionRequire.id);
                                                int getValue = recipe.getCoin * MissionContent.baseMission.arryRequire[0].requireValue * 3;
                                                content = getValue.ToString();
                                            }
                                            break;
                                        case "Gem":
                                            spriteData = "Ui/Icon/UI_Gem";
                                            break;
                                        case "AP":
                                            spriteData = "Ui/Icon/UI_AP";
                                            break;
                                        case "飽食度":
                                            spriteData = "Ui/Icon/UI_Hungry";
                                            content = AllTag.MissionFull2Zero;
                                            break;
                                    }
                                    break;
                                case "OVEN":
                                    break;
                                case "MAT":
                                    msg = AllTag.MissionMsgGetMaterial;
                                    BaseMaterial materialData = BaseMaterial.getInfoByID(item.id);
                                    if (materialData != null)
                                    {
                                        content = materialData.name + " x" + item.rewardCount;
                                        spriteData = "MAT," + item.id;
                                    }
                                    else
                                    {
                                        Debug.LogWarning("沒有BaseMaterial資料..." + item.id);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // When another popup is already open, this reward is passed over and
                            // no callback is registered, so the walk stops here.
                            if (UiPopMsg.uiPopMsg.HasPopMsg() == false)
                            {                        

                                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
                                UiPopMsg.uiPopMsg.PopBuyAsk(msg, content, spriteData, AllTag.ButtonOK, null,null, UiMainRoom.UpdateShowReward);
                            }
                        }
                        // Only one shown reward is handled per call.
                        return;
                    }
                    else
                    {
                        // Hidden rewards are skipped without a popup.
                        UiMainRoom.showIndex++;
                    }
                }
                // Past the end, the cursor is cleared so later calls do nothing.
                if (UiMainRoom.showIndex >= UiMainRoom.rewardEvent.arryReward.Length)
                {
                    UiMainRoom.showIndex = -1;
                    UiMainRoom.rewardEvent = null;
                }
            }
        }
    }

    /// <summary>
    /// Popup callback; the selection is ignored and the next reward is shown.
    /// </summary>
    public static void UpdateShowReward(int sel)
    {
        UiMainRoom.CompletedRewardRoomEvent();
    }
}
