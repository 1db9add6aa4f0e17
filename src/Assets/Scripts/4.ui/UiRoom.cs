/*
 * Runs the room scene: it sizes the room and its NGUI front layer, spawns the main role, masters
 * and guests, and turns taps and drags into camera pans, walks and role interactions. Awake and
 * Start place the main role from the static posMainRole and posMainRoom. Asset loading then calls
 * UpdateAvatar, whose isLoadAvatar flag unlocks the first-frame entry handling in Update,
 * FixedUpdate and the guest timer. Input is ignored while isStopControl is true; in the Room scene
 * that lasts until CompletedEntryRoomLoading sets fromWhere to InTheRoom and isPauseEventCheck is
 * cleared. Walks finish through callbacks that share roleClickMaster as the current target, and
 * RoomFront is re-derived from roomMain after every camera change so both layers pan together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Enjoy Cookie/ui/Ui Room")]
public class UiRoom : MonoBehaviour
{
    /// <summary>
    /// Scene the player came from. CompletedEntryRoomLoading and BackFromRecipe branch on it.
    /// InTheRoom marks that entry handling is done, which isStopControl requires in the Room scene.
    /// </summary>
    public enum FromWhere
    {
        FromOutside=0,
        FromBakeRoom,
        FromBakeRoomNo,
        FromGameTouch,
        FromBattle,
        FromMission,
        FromTalk,
        FromAlbum,
        InTheRoom,
    }

    /// <summary>
    /// Camera mode kept in cameraFollowStatus. Only CameraFlowMain changes behaviour: in
    /// FixedUpdate, roomMain then tracks the walking main role. The other values are stored but no
    /// branch here reads them.
    /// </summary>
    public enum CameraFollowStatus
    {
        CameraFree = 0,
        CameraFlowMain,
        CameraMove2Fix,
        CameraFix,
        CameraMove2Main,
    }

    /// <summary>
    /// Main role spot restored by SetupMainRoleCamera. x and y are the local position, and z holds
    /// the role's localScale.x as saved by SaveMainRolePos, so its sign gives the facing (positive
    /// means SetRoleDir(true)). It is static so it survives scene loads.
    /// </summary>
    public static Vector3 posMainRole = new Vector3(-2.2f, 0.05f, 1f);
    /// <summary>
    /// Room position restored by SetupMainRoleCamera and overwritten by SaveMainRolePos.
    /// SaveMainRolePos(true) resets both statics to these same start values.
    /// </summary>
    public static Vector3 posMainRoom = new Vector3(1.27f,0f, 100f);
    #region object resource
    public GameObject prefebTableLearn;
    public GameObject prefebHelpingEffect;
    public GameObject prefebRoleSign;
    public GameObject prefebRoomGift;
    public GameObject prefebRewardJump;
    public GameObject prefebCookieJump;
    public GameObject prefebMasterWakeup;
    public GameObject prefabNewHand;
    public GameObject prefabArrowPrompt;
    public GameObject prefabLoveProgress;
    public GameObject prefabRoleAvatar;
    public GameObject prefabActionItem;
    public GameObject prefabRoleIncrease;
    #endregion

    /// <summary>
    /// Singleton set in Awake. Static helpers such as UpdateMasterEvent and SaveMainRolePos reach
    /// the instance through it, and ReadyTouchMode clears it.
    /// </summary>
    public static UiRoom uiRoom = null;
    /// <summary>
    /// Live role GameObjects, with the main role first. Each is named roleId plus "SD", which
    /// GetRoleSD, DeleteRoleSD and CreateRoleSD use as the lookup key.
    /// </summary>
    public static ArrayList rolesLiveSD;
    /// <summary>
    /// Every object tagged Oven, found once in Start and reused by HelpAllOvens.
    /// </summary>
    public static GameObject[] arrayOvens;

    /// <summary>
    /// Room art size in pixels. Start and UpdateRoomEdge divide by 200 (100 pixels per room unit,
    /// halved) to turn the overflow past the screen into a half pan range.
    /// </summary>
    int roomWith = 1000, roomHeight = 960;
    /// <summary>
    /// Recomputed in Start as mainWidth/1000. When roomMain's x scale is at or below it, 1000
    /// scaled pixels fit within mainWidth, and UpdateRoomEdge pins the room to x 0.
    /// </summary>
    float minScale = 0.5f;
    /// <summary>
    /// Role or Event object hit on press. A release only acts when it hits this same object, and a
    /// drag of more than 20 pixels clears it to cancel the tap.
    /// </summary>
    GameObject objMouseDown;
    /// <summary>
    /// Role the current interaction targets. It is set on a tap and by PromptAcceptGuest,
    /// PromptAcceptTest, StartMasterHelp and the love effects. The walk and reward callbacks read
    /// it later, so it must stay set until they fire.
    /// </summary>
    RoleSD roleClickMaster;
    /// <summary>
    /// Taste event picked in ClickHeadButton and read again by AfterRewardTastEvent when the
    /// exchange returns.
    /// </summary>
    BaseEvent eventTaste;
    
	/// <summary>
	/// 走路學習用的計數器.
	/// </summary>
	int walk2Learn = 0;
	/// <summary>
	/// Speed handed to Walk2Pos for the main role and guests; the master's help walk uses 0.5
	/// instead.
	/// </summary>
	float walkSpeed = 0.35f;
    Vector2 currentDrag = new Vector2();
    /// <summary>
    /// Bounds that MainRoleWalk clamps its target into, in room local units.
    /// </summary>
    float minPosX=-3,maxPosX=4,minPosY=-1.9f,maxPosY=0.3f;
    RoleSD roleMain;
    /// <summary>
    /// Starts free; only ChangeCameraMode changes it afterwards.
    /// </summary>
    CameraFollowStatus cameraFollowStatus = CameraFollowStatus.CameraFree;
    /// <summary>
    /// Half the room's pan range in room units, set in Start. UpdateRoomEdge and MoveCamera2 clamp
    /// roomMain's x into [-edgeX, edgeX].
    /// </summary>
    float edgeX;
    /// <summary>
    /// Together with isLoadAvatar, this lets Update run the entry handling exactly once.
    /// </summary>
    bool isFirstUpdate = true;
    GameObject LearningEffect;
    GameObject roomGift;
    /// <summary>
    /// roomMain is the scaled world-space room, RoomFront is the NGUI layer that must mirror its
    /// position, and RoomMoving is the parent handed to CreateRoleByAvatar.
    /// </summary>
    public static GameObject roomMain,RoomFront,RoomMoving;
    /// <summary>
    /// Screen height divided by 960. It scales RoomFront and converts roomMain's position into
    /// RoomFront pixels as x * 100 * fixForntBack.
    /// </summary>
    public static float fixForntBack;
    /// <summary>
    /// Local time after which UpdateGuestMission may try to spawn a guest; ResetGuestCheckTime sets
    /// it.
    /// </summary>
    System.DateTime guestMissionTime;
    /// <summary>
    /// Screen position of the last press, compared with the pointer while dragging.
    /// </summary>
    Vector3 posMouseDown;
    /// <summary>
    /// Love amount from the most recent AddRoleEffect call. ShowLovePregress passes it on and
    /// zeroes it, so a second call before the display overwrites the first amount.
    /// </summary>
    int loveAdd;
    /// <summary>
    /// Pending pan target for UpdateRoomFront. It is null once the target is reached or when a mode
    /// change is applied immediately.
    /// </summary>
    Vector3? posCameraTarget;
    /// <summary>
    /// Effect names queued by AddRoleEffect and consumed by UpdateRoleEffectAffterReward.
    /// </summary>
    private ArrayList arryRoleEffects;
    /// <summary>
    /// willGotoTalk stops CompletedWalk2Guest from starting a second guest exchange and is reset
    /// only in Awake. isLoadAvatar turns true once UpdateAvatar has run.
    /// </summary>
    bool willGotoTalk,isLoadAvatar;
    /// <summary>
    /// Last spawned guest and its event, kept for the delayed walk coroutines.
    /// </summary>
    RoleSD guestSd;
    BaseEvent guestEvent;
    /// <summary>
    /// Current prompt arrow. Each Prompt flow overwrites it, and CompletedArrow destroys it when
    /// the arrow's tween finishes.
    /// </summary>
    GameObject objArrow;

    #region fromWhere parameters
    /// <summary>
    /// Runs before Start. It registers the singleton, clears the pause flag, finds the three room
    /// layers by name and, when a player exists, dresses the room from the player's story.
    /// </summary>
    void Awake()
    {
        uiRoom = this;
        isFirstUpdate = true;
        willGotoTalk = false;
        UiRoom.isPauseEventCheck = false;
        roomMain = GameObject.Find("Room");
        RoomFront = GameObject.Find("03_RoomFront");
        RoomMoving = GameObject.Find("02_Moving");
        if (Player.myPlayer != null)
        {
            BaseStory sp = BaseStory.GetStoryById(Player.myPlayer.storyId);
            if (sp != null)
            {
                // The background sprite is swapped only when the story names one; otherwise the
                // scene's own sprite stays.
                if (sp.roomBack != null)
                {
                    GameObject goRoomBack = GameObject.Find("01_Background");
                    SpriteRenderer render = goRoomBack.GetComponent<SpriteRenderer>();
                    render.sprite = EnjoyAsset.GetSprite("Room",sp.roomBack);
                }
                UITexture texturetable = EnjoyGameObject.GetComponent<UITexture>(RoomFront, "Table");
                if (texturetable != null)
                {
                    // The table image replaces the UITexture's texture, so width and height are
                    // copied to keep its pixel size and it is placed at tableX/tableY. With no
                    // table name, the table object is hidden.
                    if (sp.roomTable != null && sp.roomTable.Length > 0)
                    {
                        Texture2D textTable = EnjoyAsset.GetTexture2D("Room", sp.roomTable);
                        texturetable.mainTexture = textTable;
                        texturetable.width = textTable.width;
                        texturetable.height = textTable.height;
                        texturetable.transform.localPosition = new Vector3(sp.tableX, sp.tableY, 0f);
                    }
                    else
                    {
                        texturetable.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    // Use this for initialization
    void Start()
    {
        // These two calls run before the player check, so they happen even when setup is skipped
        // for lack of a player.
        UiLoading.PrepareEnding();
        EnjoyEscape.arrayEscapeClear();

        if (Player.myPlayer == null)
        {
            return;
        }
        #region room
        // Worked example for a 960-pixel-high screen: pScale = 860/960 ≈ 0.896 and fixForntBack =
        // 1. On a screen 640 or wider, edgeX = (1000*0.896 - 640)/200 ≈ 1.28 room units of pan
        // each side. The room shrinks to leave 100 pixels of height, and RoomFront gets the same
        // factor times fixForntBack.
        minScale = (float)(ScreenScale.mainWidth) / (float)roomWith;
        float pScale = (float)(ScreenScale.screenHeight - 100) / (float)ScreenScale.screenHeight;
        roomMain.transform.localScale = new Vector3(pScale, pScale, 1f);
        fixForntBack = ScreenScale.screenHeight / 960f;
        RoomFront.transform.localScale = new Vector3(pScale * fixForntBack, pScale * fixForntBack, 1f);
        // Visible width is capped at 640, then converted into RoomFront's 960-high design space by
        // dividing by fixForntBack.
        float screenWidth = 640f;
        if (ScreenScale.screenWidth < screenWidth)
        {
            screenWidth = ScreenScale.screenWidth;
        }
        screenWidth = screenWidth / fixForntBack;
        edgeX = (roomWith * roomMain.transform.localScale.x - screenWidth) / 200;
        #endregion
        ResetGuestCheckTime();
       
        // Each oven must carry a UiOven component; it is initialised here.
        arrayOvens = GameObject.FindGameObjectsWithTag("Oven");
        if (arrayOvens != null)
        {
            for (int i = 0; i < arrayOvens.Length; i++)
            {
                arrayOvens[i].GetComponent<UiOven>().InitalOven();
            }
        }

        #region 角色
        // The list is rebuilt on each scene start. Only the main role is added now; the masters
        // come later in UpdateAvatar.
        rolesLiveSD = new ArrayList();
        GameObject mainRole = GameObject.Find("Role00SD");
        if (mainRole != null)
        {		
			rolesLiveSD.Add(mainRole);
            roleMain = mainRole.GetComponent<RoleSD>();
            roleMain.UpdateDresses(Player.myPlayer.arrayDresses);
        }
        // Places the saved view while asset bundles load. UpdateAvatar calls it again once every
        // role exists.
        SetupMainRoleCamera();
        #endregion

        // UpdateAvatar runs when loading finishes. It sets isLoadAvatar, which unlocks Update's
        // entry handling, FixedUpdate and the guest checks.
        UiLoading.loading.LoadAssetBundle(true, UpdateAvatar);
        
    }
    /// <summary>
    /// Updates the avatar.
    /// </summary>
    void UpdateAvatar()
    {
        EnjoyEscape.arrayEscapeClear();
        if (roleMain != null)
        {
            if (Player.myPlayer != null)
            {
                roleMain.UpdateDresses(Player.myPlayer.arrayDresses);
            }
            // With the DailyQuest art owned, the avatar follows level and story. Level 11 or
            // higher gives Role00_LevelMax. Story Role01 gives Role00_Role01_1 from level 8 and
            // Role00_Role01 below. Other stories give Role00_ plus the story id. For example,
            // level 9 on story Role01 yields Role00_Role01_1. Without that art, the StartUp avatar
            // is used.
            if (Storage.GetStorageCount("ART", "DailyQuest")>0)
            {
                #region 等級要做更換

                if (Player.myPlayer.level>=11)
                {
                    roleMain.UpdateDressByAvatar("Role00_LevelMax");
                }
                else if (Player.myPlayer.storyId == "Role01")
                {
                    if (Player.myPlayer.level>=8)
                    {
                        roleMain.UpdateDressByAvatar("Role00_" + Player.myPlayer.storyId + "_1");
                    }
                    else
                    {
                        roleMain.UpdateDressByAvatar("Role00_" + Player.myPlayer.storyId);
                    }
                }
                else
                {
                    roleMain.UpdateDressByAvatar("Role00_" + Player.myPlayer.storyId);
                }
                #endregion
            }                
            else
            {
                roleMain.UpdateDressByAvatar("Role00_StartUp");
            }

            // Each role gets its own sign under RoomFront, so the sign is drawn on the NGUI layer.
            GameObject mainRoleSign = NGUITools.AddChild(RoomFront, prefebRoleSign);
            roleMain.InitalRoleSign(mainRoleSign.GetComponent<RoleSign>());

        }
        #region 師傅
        // Masters spawn with id plus "Chef" as their roleType. CreateRoleSD returns the existing
        // object for any id already live.
        if (Player.myPlayer!=null && Player.myPlayer.arryMasters!=null)
        {					
			for (int i = 0; i < Player.myPlayer.arryMasters.Length; i++)
            {
                CreateRoleSD(Player.myPlayer.arryMasters[i], null, Player.myPlayer.arryMasters[i] + "Chef");
            }
        }
        #endregion
        // Re-places the main role and room once all roles exist. isLoadAvatar is set last, so no
        // frame sees the loaded state before this placement.
        SetupMainRoleCamera();
        isLoadAvatar = true;
    }
    /// <summary>
    /// 題升技藝時跳到升級位置.
    /// </summary>
    public void GotoLevelUpPos(string actType)
    {
        // tRole ends as the component of the last master whose SD object was found. Every found
        // master wakes, plays levelup and gets SetRoleDir(false); a missing master is only logged.
        RoleSD tRole = null;
        for (int i = 0; i < Player.myPlayer.arryMasters.Length; i++)
        {
            GameObject objRole = GameObject.Find(Player.myPlayer.arryMasters[i] + "SD");
            if (objRole != null)
            {
                tRole = objRole.GetComponent<RoleSD>();
                if (tRole != null)
                {
                    tRole.WakeUpUpdateSign();
                    tRole.ChangeMotion("levelup", true,null,false);
                    tRole.SetRoleDir(false);
                }
            }
            else
            {
                Debug.Log("找不到師傅SD====" + Player.myPlayer.arryMasters[i]);
            }
        }
        EnjoySound.StopSounds(EnjoySound.SoundType.SoundUi, "SP_SFX_GongTaiShi_Sleep");
        roleMain.StopWalk();
        // Only levelup and love pass true as the last ChangeMotion argument. An actType outside
        // these three plays no new motion after StopWalk.
        switch (actType)
        {
            case "levelup":
                roleMain.ChangeMotion("levelup", true, null,true);                
                break;
            case "love":
                roleMain.ChangeMotion("love", true, null,true);
                break;
            case "reward":
                roleMain.ChangeMotion("reward", true, null,false);
                break;
        }

        // The StartUp story, or no master found, uses a fixed spot. Otherwise the main role stands
        // at the master's front position.
        if (Player.myPlayer.storyId == "StartUp" || tRole==null)
        {
            roleMain.transform.localPosition = new Vector3(-0.17f, -1.3f, 3.2f);
        }
        else
        {
            roleMain.transform.localPosition = tRole.GetFrontPos();
        }
        roleMain.SetRoleDir(true);
        // SaveMainRolePos runs before UpdateRoomEdge clamps the room. posMainRoom therefore keeps
        // x -0.6 even if the clamp moves the room, while RoomFront is resynced to the clamped
        // value.
        roomMain.transform.localPosition = new Vector3(-0.6f, 0f, 100f);
        roleMain.ScaleRoleByPosY(false);
        UiRoom.SaveMainRolePos();
        UpdateRoomEdge();
        RoomFront.transform.localPosition = new Vector3(roomMain.transform.localPosition.x * 100f * fixForntBack, roomMain.transform.localPosition.y * 100f * fixForntBack, 0f);

    }
    public void SetupMainRoleCamera()
    {
        // The role's z is derived from its y (y + 5), and its facing comes from the sign of
        // posMainRole.z. The camera returns to free mode, and RoomFront is resynced after the edge
        // clamp.
        if (roleMain != null)
        {
            roleMain.transform.localPosition = new Vector3(posMainRole.x, posMainRole.y, posMainRole.y + 5f);
            roleMain.SetRoleDir(posMainRole.z > 0);
            roleMain.ScaleRoleByPosY(false);
        }
        cameraFollowStatus = CameraFollowStatus.CameraFree;
        roomMain.transform.localPosition = new Vector3(posMainRoom.x, posMainRoom.y, posMainRoom.z);
        UpdateRoomEdge();
        RoomFront.transform.localPosition = new Vector3(roomMain.transform.localPosition.x * 100f * fixForntBack, roomMain.transform.localPosition.y * 100f * fixForntBack, 0f);
    }
    private void CompletedEntryRoomLoading()
    {
        // Entry handling, run once when loading ends. Setting fromWhere to InTheRoom at the end is
        // what lets isStopControl release input in the Room scene.
        switch (UiRoom.fromWhere)
        { 
            case FromWhere.FromOutside:
                if (Player.myPlayer != null)
                {
                    // A pending role event reward takes priority. Only without one are master
                    // events refreshed and the tutorial check run.
                    if (UiRoomRoleEvent.roleEvent!= null)
                    {
                        UiRoomRoleEvent.StartShowEventReward();
                    }
                    else
                    {                    
                        UpdateMasterEvent();
                        CheckNewHand();
                    }
                }
                break;
            case FromWhere.FromTalk:
                if (Player.myPlayer != null)
                {
                    if (UiRoomRoleEvent.roleEvent != null)
                    {
                        UiRoomRoleEvent.StartShowEventReward();
                    }
                    else
                    {
                        UpdateMasterEvent();
                        BaseMission.UpdateStatusProgress(false);
                        if (UiMissionIcons.uiMissionIcons != null)
                        {
                            UiMissionIcons.uiMissionIcons.UpdateIconsStatus(true);
                        }
                        if (UiQuickLaunch.uiQuickLaunch != null)
                        {
                            UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();
                        }
                        CheckNewHand();
                    }
                }
                break;

            // Both bake room returns refresh masters and missions and lift the event pause. Only
            // FromBakeRoom also puts the main role back into its work motion.
            case FromWhere.FromBakeRoomNo:
                UpdateMasterEvent();
                BaseMission.UpdateStatusProgress(false);
                if (UiMissionIcons.uiMissionIcons != null)
                {
                    UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
                }
                UiRoom.isPauseEventCheck = false;
                break;

            case FromWhere.FromBakeRoom:
                UpdateMasterEvent();
                BaseMission.UpdateStatusProgress(false);
                if (UiMissionIcons.uiMissionIcons != null)
                {
                    UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
                }
                UiRoom.isPauseEventCheck = false;
                if (roleMain != null)
                {
                    roleMain.ChangeMotion("work");
                }
                break;
            // Both score branches play the same pop sound and open the rank screen.
            case FromWhere.FromGameTouch:
                if (UiTouchLive2d.getTouchScore() >= 0)
                {
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
                    if (UiRank.uiRank != null)
                    {
                        UiRank.uiRank.OpenGui();
                    }
                }
                else
                {
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true);
                    if (UiRank.uiRank != null)
                    {
                        UiRank.uiRank.OpenGui();
                    }
                }
                UiRoom.isPauseEventCheck = false;
                break;
            case FromWhere.FromBattle:
                // When a tutorial step is waiting for this load, the tutorial is rebuilt instead
                // of refreshing master events.
                if (UiNewHand.isWaitingForLoading)
                {
					BaseMission.UpdateStatusProgress(false);
					UiNewHand.isWaitingForLoading = false;
                    UiNewHand.RebuildNewHand(gameObject, prefabNewHand);
                }
                else
                {
                    UpdateMasterEvent();
                    BaseMission.UpdateStatusProgress(false);
                    if (UiMissionIcons.uiMissionIcons != null)
                    {
						UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
                        
                    }
                }
                break;
            case FromWhere.FromMission:
                // 任務完成
                UiRoom.isPauseEventCheck = false;
                // Shows mission rewards with argument 2, as BackFromRecipe does for the same
                // entry.
                UiMission.uiMission.StartShowReward(2);
                break;
            default:
                UpdateMasterEvent();
                BaseMission.UpdateStatusProgress(false);
                if (UiMissionIcons.uiMissionIcons != null)
                {
                    UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
                }
                if (UiQuickLaunch.uiQuickLaunch != null)
                {
                    UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();
                }
                break;
        }        
        UiRoom.fromWhere = FromWhere.InTheRoom;
    }
    // Update is called once per frame
    void Update()
    {
        // The first frame after avatars load runs the entry handling: directly for a game-touch
        // return, otherwise as the callback of UiLoading.Ending. Later frames read input unless
        // isStopControl blocks it, then always advance the pan and the RoomFront sync.
        if (isFirstUpdate && isLoadAvatar)
        {
            isFirstUpdate = false;
            switch (UiRoom.fromWhere)
            {
                case
                    UiRoom.FromWhere.FromGameTouch:
                    CompletedEntryRoomLoading();
                    break;
                case UiRoom.FromWhere.FromBakeRoom:
                    UiLoading.Ending(CompletedEntryRoomLoading);
                    break;
                default:
                    UiLoading.Ending(CompletedEntryRoomLoading);
                    break;
            }
        }
        else
        {
            if (!UiRoom.isStopControl())
            {
                // Screen y is flipped to a top-left origin; only x feeds the drag.
                Vector2 tempMouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
                if (Input.GetMouseButtonDown(0))
                {
                    onMouseDown(Input.mousePosition);
                    currentDrag = tempMouse;
                }
                else if (Input.GetMouseButton(0))
                {
                    if (currentDrag != Vector2.zero)
                    {
                        // One screen pixel drags the room 0.01 units, so a 100-pixel swipe moves
                        // it 1 unit. UpdateRoomFront clamps it to the edges in the same frame.
                        float dragging = (tempMouse.x - currentDrag.x) * 0.01f;
                        roomMain.transform.localPosition = new Vector3(roomMain.transform.localPosition.x + dragging, roomMain.transform.localPosition.y, roomMain.transform.localPosition.z);

                        currentDrag = tempMouse;
                        // Moving more than 20 pixels from the press turns the tap into a drag, so
                        // the release will not act on the pressed object.
                        if (Vector3.Distance(posMouseDown, Input.mousePosition) > 20f)
                        {
                            objMouseDown = null;
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    onMouseUp(Input.mousePosition);
                    // Zero means no drag is in progress, so holding the button after a blocked
                    // press does not pan.
                    currentDrag = Vector2.zero;
                }
            }
            UpdateRoomFront();
        }
    }
    void FixedUpdate()
    {
        // Runs only after UpdateAvatar. Depth sorting and main-role following both need more than
        // one live role, so with the main role alone neither runs. The guest and daily relogin
        // checks run regardless.
        if (isLoadAvatar)
        {
            bool isWalking = false;
            if (rolesLiveSD != null && rolesLiveSD.Count>1)
            {
                #region 深度
                // 有角色就該跑深度先
                if (rolesLiveSD!=null && rolesLiveSD.Count > 1)
                {
                    // Every role is deactivated, sorted with RoleSort, then reactivated in sorted
                    // order, so each fixed step the activation order follows the comparer.
                    ArrayList arrayRoles = new ArrayList();
                    RoleSort tSortRole = new RoleSort();
                    for (int i = 0; i < rolesLiveSD.Count; i++)
                    {
                        ((GameObject)rolesLiveSD[i]).SetActive(false);
                        RoleSD tSd = ((GameObject)rolesLiveSD[i]).GetComponent<RoleSD>();
                        arrayRoles.Add(tSd);
                    }
                    arrayRoles.Sort(0, arrayRoles.Count, tSortRole);
                    for (int i = 0; i < arrayRoles.Count; i++)
                    {
                        ((RoleSD)arrayRoles[i]).gameObject.SetActive(true);
                    }
                    arrayRoles.Clear();
                    arrayRoles = null;
                }
                #endregion
                if (roleMain.GetRoleStatus() == RoleSD.ROLE_STATUS.Walk)
                {
                    isWalking = true;
                }
                // Following sets the room x to the negative of the role's x, which keeps the
                // walking role centred. UpdateRoomFront then clamps it to the edges.
                switch (cameraFollowStatus)
                {
                    case CameraFollowStatus.CameraFlowMain:
                        if (isWalking && roleMain != null)
                        {
                            roomMain.transform.localPosition = new Vector3(-roleMain.transform.localPosition.x, roomMain.transform.localPosition.y, roomMain.transform.localPosition.z);
                        }
                        break;
                }
            }
            UpdateGuestMission();
            // Once server time passes the member's next5oClock, the pause flag is set. That makes
            // isStopControl true, so later steps do not raise this popup again. Confirming calls
            // UiMain.ConfirmRelogin.
            if (!UiRoom.isStopControl() && EnjoySystemInfo.ServerTimeNow() > Member.myMember.next5oClock)
            {
                UiRoom.isPauseEventCheck = true;
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.DailyLoginSubject, AllTag.DailyLoginContent, AllTag.ButtonOK, null, UiMain.ConfirmRelogin, false, false);
            }
        }
    }
    #endregion

    /// <summary>
    /// 更新房間調整並更新鏡頭移動跟隨.
    /// </summary>
    void UpdateRoomFront()
    {
        // Moves roomMain toward posCameraTarget along x at 2.5 units per second. The last step
        // snaps to the whole target vector, y and z included, and clears it. At 60 fps a step is
        // about 0.042, so a 1.28 pan takes about half a second. An equal x snaps at once.
        Vector3? tPosCameraTarget = posCameraTarget;
        if (tPosCameraTarget != null)
        {
            float moveStep = 2.5f * Time.deltaTime;
            float targetPosX = posCameraTarget.Value.x;
            if (targetPosX > roomMain.transform.localPosition.x)
            {
                if (targetPosX - roomMain.transform.localPosition.x > moveStep)
                {
                    roomMain.transform.localPosition += new Vector3(moveStep, 0f, 0f);
                }
                else
                {
                    roomMain.transform.localPosition = (Vector3)posCameraTarget;
                    posCameraTarget = null;
                }
            }
            else
            {
                if (targetPosX < roomMain.transform.localPosition.x)
                {
                    if (roomMain.transform.localPosition.x - targetPosX > moveStep)
                    {
                        roomMain.transform.localPosition += new Vector3(-moveStep, 0f, 0f);
                    }
                    else
                    {
                        roomMain.transform.localPosition = (Vector3)posCameraTarget;
                        posCameraTarget = null;
                    }
                }
                else
                {
                    roomMain.transform.localPosition = (Vector3)posCameraTarget;
                    posCameraTarget = null;
                }
            }
        }

        // Clamping and the RoomFront sync run every frame, with or without a target, so drags and
        // follows stay in bounds.
        UpdateRoomEdge();
        if (RoomFront != null && roomMain != null)
        {
            RoomFront.transform.localPosition = new Vector3(roomMain.transform.localPosition.x * 100f * fixForntBack, roomMain.transform.localPosition.y * 100f * fixForntBack, 0f);
        }
    }

    public void UpdateGuestMission(bool isFource = false)
    {
        // Tries to bring in a guest. An unforced call needs a player, free control, at most two
        // live roles, an expired guestMissionTime and the GuestQuest item; isFource skips all of
        // these. Either way, a live "客人" mission page blocks it.
        if (isLoadAvatar)
        {
            if (!isFource)
            {
                if (Player.myPlayer==null)
                {
                    return;
                }
                if (isStopControl())
                {
                    return;
                }
                if (rolesLiveSD.Count > 2)
                {
                    return;
                }
            }
            if (BaseMission.GetMissionPageName("客人") != null)
            {
                return;
            }
            if (isFource || guestMissionTime <= System.DateTime.Now)
            {                
                // The timer is re-rolled whenever the time check passes, even if no guest event is
                // found afterwards.
                ResetGuestCheckTime();

                if (isFource || Storage.GetStorageCount("ITEM", "GuestQuest") > 0)
                {
                    BaseEvent tGuest = BaseEvent.CheckEventByPreTime("客人");
                    if (tGuest != null)
                    {
                        guestEvent = tGuest;
                        // The event's time string holds the tag, one separator character and the
                        // role text. A six-character rest such as Role02 gives role Role02 with
                        // avatar type Role02Normal. A longer rest such as Role02Happy keeps its
                        // full text as the type and its first six characters as the role.
                        string eventId = tGuest.time.Substring("客人".Length + 1);
                        string roleId = eventId;
                        if (roleId.Length == "Role01".Length)
                        {
                            eventId += "Normal";
                        }
                        else
                        {
                            roleId=eventId.Substring(0,"Role01".Length);
                        }
						EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Door_chime", 1, null, true);
                        // Guests spawn at (-3.3, 0.95). If a role with that id is already live,
                        // CreateRoleSD returns that role instead.
                        GameObject objRoleGuest = CreateRoleSD(roleId, new Vector2(-3.3f, 0.95f),eventId);
                        if (objRoleGuest != null)
                        {
                            guestSd = objRoleGuest.GetComponent<RoleSD>();
                            guestSd.AddRoleSign("mission");
                        }
                        // A forced guest walks in sooner and calls PromptAcceptGuest on arrival; a
                        // timed guest just walks in.
                        if (isFource)
                        {
                            StartCoroutine(WaitForAcceptGuestPos());
                        }
                        else
                        {
                            StartCoroutine(WaitForGuestPos());
                        }
                    }                        
                }

            }
        }
    }
    public void MainRoleWalk(float posX, float posY, EnjoyParameters.OnCompleted back)
    {
        // Clamps the target into the walk bounds, then divides y by a depth factor before walking.
        // For posY -1.9 the factor is -0.075*-1.9 + 1.1 = 1.2425, giving y ≈ -1.53. For posY 0.3
        // the factor is 1.0775, giving y ≈ 0.28.
        if (posX < minPosX)
        {
            posX = minPosX;
        }
        else if (posX > maxPosX)
        {
            posX = maxPosX;
        }
        if (posY < minPosY)
        {
            posY = minPosY;
        }
        else if (posY > maxPosY)
        {
            posY = maxPosY;
        }
        float scaleY = -0.075f * posY + 1.1f;
        roleMain.Walk2Pos(new Vector2(posX, posY / scaleY), walkSpeed, back);
    }
    IEnumerator WaitForGuestPos()
    {
        // Waits a second after the spawn, then attaches the event and walks the guest to (-2.6,
        // 0.1).
        yield return new WaitForSeconds(1f);
        if (guestSd != null)
        {
            guestSd.SetGuestEvent(guestEvent);
            guestSd.Walk2Pos(new Vector2(-2.6f, 0.1f), walkSpeed);
        }
    }
    IEnumerator WaitForAcceptGuestPos()
    {
        // Forced variant: half the wait, and arrival hands off to PromptAcceptGuest, which finds
        // this guest by its event.
        yield return new WaitForSeconds(0.5f);
        if (guestSd != null)
        {
            guestSd.SetGuestEvent(guestEvent);
            guestSd.Walk2Pos(new Vector2(-2.6f, 0.1f), walkSpeed, CompletedGuestWalk);
        }
    }
    private void CompletedGuestWalk()
    {
        PromptAcceptGuest();
    }
    /// <summary>
    /// 移動鏡頭，主要爲了點擊不同師傅時鏡頭移動.
    /// </summary>
    /// <param name="posX">Position.</param>
    public void MoveCamera2(float posX)
    {
        // The target is clamped to ±edgeX before the pan starts. For example, posX 3 with edgeX
        // 1.28 pans to 1.28. y and z stay as they are, and UpdateRoomFront moves the room
        // smoothly.
        if (roomMain != null)
        {
            if (posX < -edgeX)
            {
                posX = -edgeX;
            }
            else if (posX > edgeX)
            {
                posX = edgeX;
            }
            ChangeCameraMode(CameraFollowStatus.CameraFix, new Vector3(posX, roomMain.transform.localPosition.y, roomMain.transform.localPosition.z));
        }
    }
    public void ChangeCameraMode(CameraFollowStatus status, Vector3? posTarget = null,bool isRightNow=false)
    {
        // isRightNow applies the mode and jumps the room to the target at once, dropping any
        // pending pan. Otherwise the target is queued for UpdateRoomFront, and a null target
        // cancels any pending pan.
        if (isRightNow)
        {
            cameraFollowStatus = status;
            posCameraTarget = null;
            if (posTarget != null)
            {
                roomMain.transform.localPosition = (Vector3)posTarget;
            }
        }
        else
        {
            cameraFollowStatus = status;
            posCameraTarget = posTarget;
        }
    }
    /// <summary>
    /// 快收到前台點下.
    /// </summary>
    /// <returns>The mouse down.</returns>
    /// <param name="downPostion">Down postion.</param>
    GameObject onMouseDown(Vector3 downPostion)
    {
        // Only objects tagged Role or Event count as press targets. Anything else, or a miss,
        // leaves objMouseDown null, so the release does nothing.
        if (isStopControl())
        {
            return null;
        }
        objMouseDown = null;
        posMouseDown = downPostion;
        GameObject objSource = HitGameObject(downPostion);
        if (objSource != null)
        {
            switch (objSource.tag)
            {
                case "Role":
                    objMouseDown = objSource.gameObject;
                    break;
                case "Event":
                    objMouseDown = objSource.gameObject;
                    break;
                default:
                    break;
            }
        }
        return objMouseDown;
    }

    /// <summary>
    /// Casts a physics ray from the main camera through the screen point, up to 100 units, and
    /// returns the first collider's object. It returns null while control is stopped.
    /// </summary>
    public GameObject HitGameObject(Vector3 posHit)
    {
        if (isStopControl())
        {
            return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(posHit);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 100f))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    GameObject onMouseUp(Vector3 upPostion)
    {
        // Handles a release and always returns null. objMouseDown is cleared on every path past
        // the stop check, and the release must hit the same Role or Event object that was pressed.
        if (isStopControl())
        {
            return null;
        }
        GameObject objUpSource = null; ;

        RaycastHit hit2D;
        if (UICamera.Raycast(upPostion, out hit2D))
        {
            // An NGUI hit tagged NGUI cancels the tap. An Oven hit cancels it unless a role
            // collider lies under the same point.
            if (hit2D.collider.gameObject != null && hit2D.collider.gameObject.tag == "NGUI")
            {
                objMouseDown = null;
                return null;
            }
            if (hit2D.collider.gameObject.tag == "Oven")
            {
                objUpSource = HitGameObject(upPostion);
                if (objUpSource == null || objUpSource.tag != "Role")
                {
                    objMouseDown = null;
                    return null;
                }
            }
		} 
		
		if (objMouseDown != null)
        {
            if (objUpSource == null)
            {
                objUpSource = HitGameObject(upPostion);
            }
            if (objUpSource != null)
            {
                if (UiMenu.uiMenu != null)
                {
                    UiMenu.uiMenu.CloseMoving();
                }
                switch (objUpSource.tag)
                {
                    case "Role":
						if (objMouseDown == objUpSource)
                        {
							// The main role, Role00SD, is never a tap target.
							if (objUpSource.name != "Role00SD")
							{
								roleClickMaster = objUpSource.GetComponent<RoleSD>();
								if (roleMain != null)
								{
									EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Customer_Attend", 1, null, true);
									// The tapped role turns toward the main role, stops walking
									// and gets DelayNextAiTime(10). An equal x leaves its facing
									// unchanged.
									if (roleMain.transform.localPosition.x > roleClickMaster.transform.localPosition.x)
									{
										roleClickMaster.DelayNextAiTime(10);
										roleClickMaster.SetRoleDir(true);
										roleClickMaster.StopWalk();
									}
									else if (roleMain.transform.localPosition.x < roleClickMaster.transform.localPosition.x)
									{
										roleClickMaster.DelayNextAiTime(10);
										roleClickMaster.SetRoleDir(false);
										roleClickMaster.StopWalk();
									}
									// A role with a guest event is served: the camera pans to
									// centre it, and the main role walks to its front position,
									// continuing in CompletedWalk2Guest.
									if (roleClickMaster.GetGuestEvent() != null)
									{
										roleClickMaster.DelayNextAiTime(10);
										roleClickMaster.SetRoleDir(true);
										Vector3 tarPostion = roleClickMaster.GetFrontPos();
										ChangeCameraMode(CameraFollowStatus.CameraFix, new Vector3(-roleClickMaster.transform.localPosition.x, roomMain.transform.localPosition.y, roomMain.transform.localPosition.z));
										MainRoleWalk(tarPostion.x, tarPostion.y, CompletedWalk2Guest);
									}
									else
									{
										roleClickMaster.DelayNextAiTime(10);
										ShowLovePregress(false);
										switch (roleClickMaster.GetMasterStatus())
										{
											// Waking a sleeping master grants one action point,
											// the Ach1402 achievement item and progress on
											// missions ruled by "叫醒", then saves the reward as
											// RoleSleep.
											case RoleSD.ROLE_STATUS.Sleep:
												EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "RecipeUpStar", 1, null, true);
												roleClickMaster.WakeUpUpdateSign();
												EnjoySound.StopSounds(EnjoySound.SoundType.SoundUi, "SP_SFX_GongTaiShi_Sleep");

												// 叫醒師傅
												ArrayList arryRule = BaseMission.AddProgressByRule("叫醒");
												RewardObject mywakeup = new RewardObject();
                                                Player.myPlayer.AddActionPoint(1, false);
                                                mywakeup.PushRewardActionPoint();
                                                mywakeup.PushRewardItem("ACHIEVE", "Ach1402");
												if (arryRule != null && arryRule.Count > 0)
												{
													for (int i = 0; i < arryRule.Count; i++)
													{
														BaseMission mStack = arryRule[i] as BaseMission;
														mywakeup.PushMissionProgress(mStack);
													}
													if (UiMissionIcons.uiMissionIcons != null)
													{
                                                        BaseMission.UpdateStatusProgress(false);
                                                        UiMissionIcons.uiMissionIcons.UpdateIconsStatus(false);
                                                    }
													if (UiQuickLaunch.uiQuickLaunch != null)
													{
														UiQuickLaunch.uiQuickLaunch.UpdateAchieveNum();
													}
												}
												// The point is added before this check, so the
												// flying AP icon shows only while the total is still
												// below the maximum. Its position is the role's
												// local position times 100 in RoomFront units.
												if (Player.myPlayer.actionPoint < Player.myPlayer.GetActionPointMax())
												{
													Vector3 posAp = new Vector3(roleClickMaster.transform.localPosition.x * 100f, roleClickMaster.transform.localPosition.y * 100f, 0f);
													UiMainMenu.uiMenu.AddPlayerVar(posAp, RoomFront, "AP", 1, CompletedApTween);
												}
												Save2DB.SaveRewardObject("RoleSleep", false, mywakeup.arryItems, null, false, null);
												break;

											case RoleSD.ROLE_STATUS.Massage:
												// The pause keeps input blocked while the popup is
												// open; GotoMassageRank lifts it on cancel.
												UiRoom.isPauseEventCheck = true;
												if (UiPopMsg.uiPopMsg != null)
                                                    UiPopMsg.uiPopMsg.popUiMsg(AllTag.PopMessageSubject, AllTag.PopMessageContent, AllTag.ButtonOK, AllTag.ButtonCancel, GotoMassageRank, false, false);
												break;

											default:
												// The camera pans to the master's x offset by 0.8,
												// and the main role walks to 1.5 units left of the
												// master. The master ends 0.8 right of centre and
												// the main role 0.7 left of it. CompletedWalk2Master
												// then decides the interaction.
												roleClickMaster.DelayNextAiTime(10);
												MoveCamera2(-roleClickMaster.transform.localPosition.x + 0.8f);
												roleMain.Walk2Pos(new Vector2(roleClickMaster.transform.localPosition.x - 1.5f, roleClickMaster.transform.localPosition.y), walkSpeed, CompletedWalk2Master);

												break;
										}
									}
								}
							}
                        }
                        break;
                    case "Event":
                        if (objMouseDown == objUpSource)
                        {
                            if (roleMain != null)
                            {
                                // The screen point goes to world space, is divided by the room
                                // scale and offset by the room position to get room-local
                                // coordinates. 1.7 is added to y before MainRoleWalk clamps it,
                                // and arrival frees the camera.
                                Vector3 midPoint = Camera.main.ScreenToWorldPoint(upPostion);
                                midPoint = midPoint / roomMain.transform.localScale.x;
                                MainRoleWalk(midPoint.x - roomMain.transform.localPosition.x, midPoint.y - roomMain.transform.localPosition.y + 1.7f, CompletedWalk2Ground);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        objMouseDown = null;
        return objMouseDown;
    }
    # region 角色移動

    void CompletedWalk2Ground()
    {
        ChangeCameraMode(CameraFollowStatus.CameraFree);
    }
    void CompletedWalk2Guest()
    {
		// Starts the guest reward exchange once: willGotoTalk blocks repeats, the event is stored
		// and the screen fades. AfterRewardGuestEvent opens the story on success, and the pause
		// flag stays set through the handoff.
		if (roleClickMaster != null && !willGotoTalk)
        {
            BaseEvent tGuest = roleClickMaster.GetGuestEvent();
            if (tGuest != null)
            {
                willGotoTalk = true;
                UiRoom.isPauseEventCheck = true;
                Storage.AddStorage(tGuest.type, tGuest.id);
                UiLoading.Beginning("alpha");
                BaseParameters.ExchangeReward("EVENT", 0, 0, "Guest", tGuest.id, tGuest.arryReward, null, AfterRewardGuestEvent);
            }
            else
            {
                Debug.LogWarning("沒有客人事件");
            }
        }
    }

    void CompletedWalk2Master()
    {
        // Ends a walk to a master: both turn to face each other, and nothing more happens unless
        // UiRoomRoleEvent.roomRoleEvent exists.
        if (UiRoom.isStopControl())
        {
            return;
        }
        roleMain.SetRoleDir(true);
        roleClickMaster.SetRoleDir(false);
        if (UiRoomRoleEvent.roomRoleEvent != null)
        {
            if (roleClickMaster.HasSignEvent()) // 驚嘆號事件
            {
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
				roleClickMaster.DelayNextAiTime(10);
                UiRoom.isPauseEventCheck = true;
					// A sign event costs actionPointStory AP. When short, AP items are offered if
					// owned, otherwise the AP store popup is shown; with enough AP, BtnStory runs.
					if (Player.myPlayer.actionPoint < BaseParameters.actionPointStory)
					{
						ArrayList arryPoint = Storage.GetArtByType("AP");
						if (arryPoint != null && arryPoint.Count>0)
						{
                            if (UiUseMsg.uiUseMsg != null)
							{
								UiUseMsg.uiUseMsg.PopUseAsk(AllTag.ItemMsgUse, arryPoint, AllTag.ItemButtonUse, AllTag.ButtonCancel, updatAfterUse);
							}
						}
						else
						{
							if (UiPopMsg.uiPopMsg != null)
							{
								UiPopMsg.uiPopMsg.popUiMsg(AllTag.MasterMsgNoApSubject, AllTag.ItemMsgNoApContent, AllTag.ButtonOK, AllTag.ButtonCancel, entryStoreAp, false, false);
							}
						}
					}
					else
					{
						uiRoom.ClickHeadButton("BtnStory");
					}
            }
            else
            {
                bool isEvent = false;
                roleClickMaster.DelayNextAiTime(10);
                // Tasting needs the MasterQuest item, no live "師傅" mission page and an expired
                // taste cooldown for this master. Otherwise the master's chat story plays, or the
                // master returns to work.
                if (Storage.GetStorageCount("ITEM", "MasterQuest") > 0)
                {
                    BaseMission tAffairs = BaseMission.GetMissionPageName("師傅");
                    if (tAffairs == null)
                    {
                        if (Player.myPlayer.SpanCoolDownTime(roleClickMaster.roleId + "_Taste") <= 0)
                        {
                            isEvent = true;
                            uiRoom.ClickHeadButton("BtnTaste");
                        }
                    }
                }
                if (!isEvent)
                {

					BaseEvent eventChat = roleClickMaster.GetChatEvent();
					if (eventChat != null)
					{
						roleClickMaster.ChangeMotion("talk",false,null,true);
						UiRoom.isPauseEventCheck = true;
						UiTalk.CallStory(false, "SD/" + eventChat.id, null, Player.myPlayer.storyId, eventChat.id,eventChat.eventVer);
						roleClickMaster.DelayNextAiTime(6);
					}
					else
					{
						Debug.LogWarning("師傅沒有對話");
						roleClickMaster.ChangeMotion("work",false,null,true);
					}
					// The pause flag is cleared here whether or not a chat story was started.
					ResumeControl(0);
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// 各種itemsTalk by task type.
    /// </summary>
    /// <param name="clickName">Click name.</param>
    public void ClickHeadButton(string clickName, string useItem = null, int price = 0)
    {
        // Dispatches by button name against roleClickMaster, which must already be set. An unknown
        // name does nothing.
        switch (clickName)
        {
            #region 幫忙做料理
            case "BtnHelp":
                UiRoom.isPauseEventCheck = true;
				// Help starts two walks at once. Each arrival callback bumps walk2Learn, and the
				// learn sequence starts only when the second one lands, in either order. The
				// camera pans to room x 0.
				walk2Learn = 0;			
                ChangeCameraMode(CameraFollowStatus.CameraFix, new Vector3(0f, roomMain.transform.localPosition.y, roomMain.transform.localPosition.z));
				roleClickMaster.Walk2Pos(new Vector2(1f, -1f), 0.5f, CompleteLearnWalkMaster);
                MainRoleWalk(-1f, -1.3f, CompleteHelpWalkMainRole);                
				break;
            #endregion
            #region 率聽故事，取得Exchange
            case "BtnTaste":
				eventTaste = roleClickMaster.GetTastEvent();
				if (eventTaste != null)
				{
                    // fromWhere is set to FromTalk in both scene classes before the exchange, so
                    // the return from the story is handled as a talk entry.
                    fromWhere = FromWhere.FromTalk;
                    UiMainRoom.fromWhere = FromWhere.FromTalk;
                    Storage.AddStorage(eventTaste.type, eventTaste.id);
                    UiLoading.Beginning("alpha");
                    BaseParameters.ExchangeReward("EVENT", 0, 0, "Taste", eventTaste.id, eventTaste.arryReward, null, AfterRewardTastEvent);
				}
				else
				{
					Debug.LogWarning("沒有肚子餓事件");
					// Without a taste event, this falls back to the same chat-or-work handling as
					// CompletedWalk2Master and lifts the pause.
					BaseEvent eventChat = roleClickMaster.GetChatEvent();
					if (eventChat != null)
					{
						roleClickMaster.ChangeMotion("talk",false,null,true);
						UiRoom.isPauseEventCheck = true;
						UiTalk.CallStory(false, "SD/" + eventChat.id, null, Player.myPlayer.storyId, eventChat.id,eventChat.eventVer);
					}
					else
					{
						Debug.LogWarning("師傅沒有對話");
						roleClickMaster.ChangeMotion("work",false,null,true);
					}

					ResumeControl(0);
				}
				break;
            #endregion
            #region 驚嘆號事件，只有主角或客人，可能要
            case "BtnStory":
                BaseEvent eventSign = roleClickMaster.GetSignEvent();
                if (eventSign != null)
                {
                    // Charges actionPointStory AP and marks the event as 2 in storage before the
                    // exchange. The story itself starts in AfterRewardSignEvent.
                    Player.myPlayer.AddActionPoint(-BaseParameters.actionPointStory, true);
                    Storage.SetStorage("EVENT", eventSign.id, 2);
                    BaseParameters.ExchangeReward("EVENT", 0, 0, "sign", eventSign.id, eventSign.arryReward, null, AfterRewardSignEvent);
                }
                else
                {
                    Debug.LogWarning("沒有驚嘆號事件");
                }
                break;
            #endregion
            default:
                break;
        }

    }

    /// <summary>
    /// 使用故事元件 跳至遊戲觸控.
    /// </summary>
    public static void ReadyTouchMode()
    {
        // Stores the current scene as the rank screen's return target and saves the room view
        // before loading Live2D. The static UI singletons are then cleared, so callers see no
        // instance from the scene being left.
        UiRank.fromWhere2Rank = UnityEngine.Application.loadedLevelName;
        SaveMainRolePos();
        Global.EnjoyLoadLevel("Live2D");
        UiRoom.uiRoom = null;
        UiStorage.uiStorage = null;
        UiStore.uiStore = null;
        UiMission.uiMission = null;
        UiMissionIcons.uiMissionIcons = null;
        UiRecipeInfo.uiRecipeInfo = null;
    }
    # region 點故事

    void AfterRewardSignEvent(int resultCode, string descript)
    {
        // Result code 1 means success. The event id is stored as playing, its selection is reset
        // to -1, pending talk love is zeroed, a start record is sent, and the story loads from
        // storyId/StoryPath/eventId.
        if (resultCode == 1)
        {
            fromWhere = FromWhere.FromTalk;
            BaseEvent eventSign = roleClickMaster.GetSignEvent();
            SaveMainRolePos();
            UiRoom.isPauseEventCheck = true;
            BaseEvent.PlayingEventId = eventSign.id;
			BaseEvent.PlayingEventSelection = -1;
			UiTalk.AffetrTalkLove = 0;
			Save2DB.PlayEvent(BaseEvent.PlayingEventId, BaseEvent.PlayingEventSelection, "start");
            UiTalk.CallStory(true, Player.myPlayer.storyId + "/" + Global.StoryPath + "/" + eventSign.id, null, Player.myPlayer.storyId,eventSign.id, eventSign.eventVer);            
        }
    }

    void AfterRewardTastEvent(int resultCode, string descript)
    {
		// Same success handling for a taste event, also guarded against eventTaste being null.
		if (resultCode == 1 && eventTaste != null)
        {
            fromWhere = FromWhere.FromTalk;
            UiMainRoom.fromWhere = FromWhere.FromTalk;
            SaveMainRolePos();
            UiRoom.isPauseEventCheck = true;
			UiTalk.CallStory(true, Player.myPlayer.storyId + "/" + Global.StoryPath + "/" + eventTaste.id, null, Player.myPlayer.storyId, eventTaste.id, eventTaste.eventVer);            
        }
    }
    void AfterRewardGuestEvent(int resultCode, string descript)
    {
        if (resultCode == 1)
        {
            fromWhere = FromWhere.FromTalk;
            UiMainRoom.fromWhere = FromWhere.FromTalk;
            // The guest event is read again from roleClickMaster, so that field must still point
            // at the guest when the exchange returns.
            BaseEvent eventGuest = roleClickMaster.GetGuestEvent();
            SaveMainRolePos();
            UiTalk.CallStory(true, Player.myPlayer.storyId + "/" + Global.StoryPath + "/" + eventGuest.id, null, Player.myPlayer.storyId,eventGuest.id,eventGuest.eventVer);
            
        }
    }
    #endregion
    # region 愛心、故事結束、重點跳出
    public void UpdateRoleEffectAffterReward()
    {
        // Applies queued effects after a reward. Love and LoveNoTalk both target the first master
        // in arryMasters, add a love sign and open the love progress, with and without the talk
        // check.
        bool isMasterEvent = false;
        if (arryRoleEffects != null)
        {
            for (int i = 0; i < arryRoleEffects.Count; i++)
            {
                string effect = (string)arryRoleEffects[i];
                switch (effect)
                {
                    case "Love":
                        string myRole = Player.myPlayer.arryMasters[0];
                        RoleSD tRole = GetRoleSD(myRole);
                        if (tRole != null)
                        {
                            tRole.AddRoleSign("love");
                            roleClickMaster = tRole;
                            ShowLovePregress(true);
                            tRole.DelayNextAiTime(8);
                        }
                        isMasterEvent = true;
                        break;
					case "LoveNoTalk":
						string myRole1 = Player.myPlayer.arryMasters[0];
						RoleSD tRole1 = GetRoleSD(myRole1);
						if (tRole1 != null)
						{
							tRole1.AddRoleSign("love");
							roleClickMaster = tRole1;
							ShowLovePregress(false);
							tRole1.DelayNextAiTime(8);
						}
						isMasterEvent = true;
						break;
                }
            }
            // The queue is dropped after one pass. The pause flag ends set if any love effect ran
            // and cleared otherwise, so the love display keeps input blocked.
            arryRoleEffects.Clear();
            arryRoleEffects = null;
        }
        if (isMasterEvent)
        {
            UiRoom.isPauseEventCheck = true;
        }
        else
        {
            UiRoom.isPauseEventCheck = false;
        }
    }

    public void AddRoleEffect(string effect, int love = 0)
    {
        // Each call overwrites loveAdd rather than adding to it.
        loveAdd = love;
        if (arryRoleEffects == null)
        {
            arryRoleEffects = new ArrayList();
        }
        arryRoleEffects.Add(effect);
    }

    #endregion
    void UpdateRoomEdge()
    {
        // Clamps roomMain into the pannable area. A room no wider than the screen (x scale ≤
        // minScale) sits at x 0. A y scale of 1 or less pins y to 0; otherwise y is clamped by
        // (960 * scale - mainHeight)/200.
        if (roomMain != null)
        {
            float tempX = roomMain.transform.localPosition.x;
            float tempY = roomMain.transform.localPosition.y;
            float tempZ = roomMain.transform.localPosition.z;
            if (roomMain.transform.localScale.x <= minScale)
            {
                tempX = 0f;
            }
            else
            {
                tempX = Mathf.Clamp(tempX, -edgeX, edgeX);
            }

            if (roomMain.transform.localScale.y <= 1f)
            {
                tempY = 0f;
            }
            else
            {
                float edgeY = (roomHeight * roomMain.transform.localScale.x - ScreenScale.mainHeight) / 200;
                tempY = Mathf.Clamp(tempY, -edgeY, edgeY);
            }
            // The menu's moving bar is lowered only when a clamp actually changed the position.
            if (tempX != roomMain.transform.localPosition.x || tempY != roomMain.transform.localPosition.y)
            {
                if (UiMenu.uiMenu != null)
                {
                    UiMenu.uiMenu.DownMovingBar();
                }
                roomMain.transform.localPosition = new Vector3(tempX, tempY, tempZ); ;
            }

        }
    }

    /// <summary>
    /// 更新師傅事件.
    /// </summary>
    public static void UpdateMasterEvent()
    {
        // Walks the four fixed master ids. A live master is updated when it has a timed event or
        // is the story master. An absent master is spawned, with type id plus "Normal", only when
        // a timed event exists. Spawning goes through the uiRoom singleton, so this needs a live
        // room.
        if (Player.myPlayer != null)
        {
            string[] arryMaster = new string[] { "Role01", "Role02", "Role03", "Role04" };
            for (int i = 0; i < arryMaster.Length; i++)
            {
                GameObject goMaster = GameObject.Find(arryMaster[i] + "SD");
                if (goMaster != null)
                {
                    BaseEvent eventMaster = BaseEvent.CheckEventByTime(arryMaster[i]);                    
                    if (eventMaster != null) // 有事件才會叫師傅回來，且要先處理技藝的完成分
                    {
                        RoleSD tSd = goMaster.GetComponent<RoleSD>();
                        if (tSd != null)
                        {
                            tSd.UpdateMasterEvent();
                        }
                    }
                    else
                    {
                        if (Player.myPlayer.isStoryMaster(arryMaster[i]))
                        {
                            RoleSD tSd = goMaster.GetComponent<RoleSD>();
                            if (tSd != null)
                            {
                                tSd.UpdateMasterEvent();
                            }
                        }
                    }
                }
                else
                {
                    BaseEvent eventMaster = BaseEvent.CheckEventByTime(arryMaster[i]);
                    if (eventMaster != null) // 有事件才會叫師傅回來，且要先處理技藝的完成分
                    {
                        goMaster = uiRoom.CreateRoleSD(arryMaster[i], null, arryMaster[i] + "Normal");
						RoleSD tSd = goMaster.GetComponent<RoleSD>();
						if (tSd != null)
						{
                            tSd.UpdateMasterEvent();                            
						}
                    }
                }                
            }
        }
        // Love left over from a talk is queued as LoveNoTalk and applied at once.
        if (UiTalk.AffetrTalkLove > 0)
        {
            uiRoom.AddRoleEffect("LoveNoTalk",UiTalk.AffetrTalkLove);
            UiTalk.AffetrTalkLove = 0;
            uiRoom.UpdateRoleEffectAffterReward();
        }
    }

    # region 送事件獎勵Event
    void OnCompletedEventReward(int resultCode, string resultScript)
    {
    }
    #endregion
    # region 學會幫忙功能

	void CompleteLearnWalkMaster()
	{
		// Master arrival. The main role's arrival counts into the same walk2Learn, and whichever
		// arrives second starts both help motions and the learn wait.
		roleClickMaster.SetRoleDir(false);

		walk2Learn += 1;
		if (walk2Learn >= 2)
		{
			roleClickMaster.ChangeMotion("help", true, null, false);
			roleMain.ChangeMotion("help", true, null, false);
			StartCoroutine(WaitForCompleteLearn());
		}
	}

	void CompleteHelpWalkMainRole()
	{
		// Main role arrival plays the heart sound and spawns the helping effect under this object.
		// The effect is kept in LearningEffect until CompleteLearn destroys it.
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_GongTaiShi_Heart", 1, null, true);
		LearningEffect = NGUITools.AddChild(gameObject, prefebHelpingEffect);
		roleMain.SetRoleDir(true);
		walk2Learn += 1;
		if (walk2Learn >= 2)
		{
			roleClickMaster.ChangeMotion("help", true, null, false);
			roleMain.ChangeMotion("help", true, null, false);
			StartCoroutine(WaitForCompleteLearn());
		}
	}

    IEnumerator WaitForCompleteLearn()
    {
        // After a one-second pause, spawns the table learn effect with CompleteLearn as its
        // callback. For stories starting with Role, its HelpItem shows Resources
        // Mission/<storyId>. With no RoomFront, the learn completes at once.
        yield return new WaitForSeconds(1f);
		if (RoomFront != null)
		{
			GameObject tableLearn = NGUITools.AddChild(RoomFront, prefebTableLearn);
			tableLearn.GetComponent<HelpEffect>().SetCallback(CompleteLearn);

			if (Player.myPlayer.storyId.StartsWith("Role"))
			{
				UITexture HelpItem = EnjoyGameObject.GetComponent<UITexture>(tableLearn, "HelpItem");
				if (HelpItem != null)
				{
					HelpItem.mainTexture = Resources.Load<Texture2D>("Mission/" + Player.myPlayer.storyId);
				}
			}
		}
		else
		{
			CompleteLearn();
		}
    }
    void CompleteLearn()
    {
        // Finishes helping: lifts the pause, marks the master as helping in the main menu, removes
        // the effect, frees the camera and resets the counter. It then refreshes masters, walks
        // the master to (1.6, -1.6) and sets every oven to reap with a help effect.
        UiRoom.isPauseEventCheck = false;
        UiMainMenu.uiMenu.SetMasterHelp(roleClickMaster.roleId, true);
        if (LearningEffect != null)
        {
            NGUITools.Destroy(LearningEffect);
            LearningEffect = null;
        }
        ChangeCameraMode(CameraFollowStatus.CameraFree);
        walk2Learn = 0;
        UpdateMasterEvent();
        roleClickMaster.Walk2Pos(new Vector2(1.6f, -1.6f), 0.5f);
        Oven.setOvensStatus2Reap();
        HelpAllOvens();
    }

    # endregion
    #region Check Period Of Time
    /// <summary>
    /// Set while a popup, story, exchange or help flow is in progress. isStopControl reads it, so
    /// it blocks input, guests and the relogin check.
    /// </summary>
    public static bool isPauseEventCheck = false;
    /// <summary>
    /// Static so the entry context survives scene loads; it starts as FromOutside.
    /// </summary>
    public static FromWhere fromWhere = FromWhere.FromOutside;

    public static bool isStopControl()
    {
        // True when input must be ignored. In the Room scene that means paused, loading, entry not
        // yet handled, a tutorial shown or a love event pending. Other scenes skip the fromWhere
        // check but also stop when UiMainRoom.roomMain is inactive.
        switch (UnityEngine.Application.loadedLevelName)
        {
            case "Room":
                if (isPauseEventCheck||UiLoading.isLoading||fromWhere!=FromWhere.InTheRoom||UiNewHand.uiNewHand!=null||LoveProgress.IsWaitingEvent())
                {
                    return true;
                }
                break;
            default:
                if (isPauseEventCheck || UiLoading.isLoading||UiNewHand.uiNewHand!=null || (UiMainRoom.roomMain != null && UiMainRoom.roomMain.activeSelf == false))
                {
                    return true;
                }
                break;
            
        }
        return false;
    }

    /// <summary>
    /// 動畫播完後，刪除角色.
    /// </summary>
    /// <param name="roleId">Role identifier.</param>
    public static void DeleteRoleSD(string roleId)
    {
        // Removes the first role named roleId plus "SD": its sign is deleted first, then the
        // object is destroyed and dropped from the list. An unknown id does nothing.
        if (rolesLiveSD != null)
        {
            for (int i = 0; i < rolesLiveSD.Count; i++)
            {
                if (((GameObject)rolesLiveSD[i]).name == roleId + "SD")
                {
                    RoleSD tRoleSD = ((GameObject)rolesLiveSD[i]).GetComponent<RoleSD>();
                    tRoleSD.DeleteRoleSign();
                    UnityEngine.Object.Destroy((GameObject)rolesLiveSD[i]);
                    rolesLiveSD.RemoveAt(i);
                    break;
                }
            }
        }
    }
    public static RoleSD GetRoleSD(string roleId)
    {
        // Linear search by name; returns null when the list is missing or nothing matches.
        if (rolesLiveSD != null)
        {
            for (int i = 0; i < rolesLiveSD.Count; i++)
            {
                if (((GameObject)rolesLiveSD[i]).name == roleId + "SD")
                {
                    RoleSD tRoleSD = ((GameObject)rolesLiveSD[i]).GetComponent<RoleSD>();                    
                    return tRoleSD;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 產生l角色.
    /// </summary>
    /// <returns>The role SD.</returns>
    /// <param name="roleId">Role identifier.</param>
    /// <param name="target">Target.</param>
    public GameObject CreateRoleSD(string roleId, Vector2? target = null,string roleType="SD")
    {
        // Returns the live role if one exists, so a second call never duplicates it. A new role is
        // instantiated from prefabRoleAvatar, parented beside the main role (roleMain must exist)
        // and listed. It is placed at target, at its BaseAI start point, or at the origin when no
        // AI is defined.
        Debug.Log("產生角色......roleId="+roleId+",roleType="+roleType);
        GameObject outRole = null;
        RoleSD roleSD = GetRoleSD(roleId);
        if (roleSD != null)
        {
           return roleSD.gameObject;
        }
        else
        {
            outRole = (GameObject)(Object.Instantiate(prefabRoleAvatar));
            if (outRole != null)
            {
                outRole.name = roleId + "SD";
                outRole.transform.parent = roleMain.transform.parent;

                rolesLiveSD.Add(outRole);
                if (target == null)
                {
					BaseAI tAI = BaseAI.GetMasterAI(roleId);
					if (tAI != null)
					{
						outRole.transform.localPosition = new Vector3(tAI.startX, tAI.startY, 0f);
					}
					else
					{
						Debug.LogWarning(roleId +"沒有AI");
						outRole.transform.localPosition = new Vector3(0.0f, 0.0f, 0f);
					}                   
                }
                else
                {
                    Vector2 pTarget = (Vector2)target;
                    outRole.transform.localPosition = new Vector3(pTarget.x, pTarget.y, 0);
                }
                GameObject roleSign = NGUITools.AddChild(RoomFront, prefebRoleSign);
            
                // roleId is set before the sign is attached and the avatar of type roleType is
                // built at the role's x and y.
                roleSD = outRole.GetComponent<RoleSD>();
                if (roleSD != null)
                {
                    roleSD.roleId = roleId;
                    roleSD.InitalRoleSign(roleSign.GetComponent<RoleSign>());
                    roleSD.CreateRoleByAvatar(roleType, RoomMoving, new Vector3(outRole.transform.localPosition.x,outRole.transform.localPosition.y,0), null, null);
                }
                
            }
        }
        return outRole;
    }

    public void ShowGift()
    {
        // Spawns the gift under RoomFront and keeps it so DissapearCat can remove it.
        roomGift = NGUITools.AddChild(RoomFront, prefebRoomGift);
    }
    public void DissapearCat()
    {
        if (roomGift != null)
        {
            NGUITools.Destroy(roomGift);
            roomGift = null;
        }
    }
    #endregion
    #region Event of chatting
    public static void SaveMainRolePos(bool isReset = false)
    {
        // isReset restores the start view. Otherwise it captures the main role's x, y and x scale
        // (its facing) and roomMain's position, which needs the uiRoom singleton and its main
        // role.
        if (isReset)
        {
            posMainRole = new Vector3(-2.2f, 0.05f, 1f);
            posMainRoom = new Vector3(1.27f,0f, 100f);
        }
        else
        {
            if (uiRoom != null && uiRoom.roleMain != null)
            {
                posMainRole = new Vector3(uiRoom.roleMain.transform.localPosition.x, uiRoom.roleMain.transform.localPosition.y, uiRoom.roleMain.transform.localScale.x);
                posMainRoom = roomMain.transform.localPosition;
            }
        }
    }
    public void ResumeControl(int sel)
    {
        // Popup-style callback that lifts the pause whatever sel is.
        UiRoom.isPauseEventCheck = false;
    }

    public static void HelpAllOvens()
    {
        // 幫所有烤箱
        if (arrayOvens != null)
        {
            // Reactivates every oven found in Start and gives each a help effect and a refreshed
            // picture; each must have a UiOven.
            for (int i = 0; i < arrayOvens.Length; i++)
            {
                arrayOvens[i].SetActive(true);
                UiOven tOven = arrayOvens[i].GetComponent<UiOven>();
                tOven.AddHelpEffect();
                tOven.RefreshOvenPicture();
            }
        }
    }

    #endregion

    #region Effect


    #region JumpReward
    /// <summary>
    /// 跳躍刪活動，支援刪酥組件，所以如果跳自動產生新的物件來起動動畫
    /// </summary>
    public void JumpReward(Vector3 pos,string itemType,string itemId,float delay)
    {
        // Spawns one reward effect at pos, in RoomFront units, and starts it with the item and
        // delay.
        GameObject effect = NGUITools.AddChild(RoomFront, prefebRewardJump);
        effect.transform.localPosition = pos;
        RewardJump tEffect = effect.GetComponent<RewardJump>();
        tEffect.OpenGui(itemType,itemId, delay);
    }

    /// <summary>
    /// 跳出餅乾的初始位置
    /// </summary>
    public void JumpCookie(GameObject objOven, string cookieInfo,ArrayList arryActItems, EnjoyParameters.OnCompleted back)
    {
        // cookieInfo is a comma list of id_count pairs. For "A_3,B_2", two effects appear around
        // the oven with random integer offsets from -20 to 19, delayed 0 and 0.4 seconds. A count
        // that is not an integer makes int.Parse throw.
        string[] arrayItems = cookieInfo.Split(',');
        for (int i = 0; i < arrayItems.Length; i++)
        {
            float offSetX = UnityEngine.Random.Range(-20,20);
            float offSetY = UnityEngine.Random.Range(-20,20);
            string[] arryItemInfo = arrayItems[i].Split('_');
            GameObject effect = NGUITools.AddChild(RoomFront, prefebCookieJump);
            effect.transform.localPosition = objOven.transform.localPosition + new Vector3(offSetX, offSetY, 0);
            RewardJump tEffect = effect.GetComponent<RewardJump>();
            // Only the last effect gets the callback and the action items.
            if (i == arrayItems.Length - 1)
            {
                tEffect.OpenGuiCookie(arryItemInfo[0], int.Parse(arryItemInfo[1]), i * 0.4f, back);
                if (arryActItems != null && arryActItems.Count > 0)
                {
                    // Action items start at zero scale on the oven and bounce 30 units up and back
                    // through a ping-pong tween.
                    GameObject objItems = NGUITools.AddChild(objOven, prefabActionItem);
                    objItems.name = "actionItem";
                    objItems.transform.localScale = new Vector2(0f, 0f);
                    TweenPosition tweenP = TweenPosition.Begin(objItems, 1f, new Vector3(0f, 30f, 0f));
                    tweenP.style = UITweener.Style.PingPong;
                    objItems.GetComponent<ActionItem>().openGui(arryActItems);
                }
            }
            else
            {
                tEffect.OpenGuiCookie(arryItemInfo[0], int.Parse(arryItemInfo[1]), i * 0.4f, null);
            }            
        }
    }
    #endregion
    #endregion
    #region UI interaction

    public static void ActiveRoomObject(bool isActive)
    {
        // Room toggles roomMain and removes the gift when hiding; Town toggles its own room;
        // MainRoom stops control instead. Other scenes do nothing.
        switch (UnityEngine.Application.loadedLevelName)
        {
            case "Room":
                if (roomMain != null)
                {
                    roomMain.SetActive(isActive);
                }
                if (!isActive)
                {                  
                    uiRoom.DissapearCat();
                }
                break;
            case "Town":
                if (UiTown.roomMain != null)
                {
                    UiTown.roomMain.SetActive(isActive);
                }
                break;
            case "MainRoom":
                UiMainRoom.uiMainRoom.StopControl(!isActive);
                break;
        }
    }

    public void BackFromRecipe()
    {
        // A bake room return restores the work motion, resumes a waiting tutorial step and
        // refreshes player info. A mission return shows rewards. Every case ends in InTheRoom.
        switch (fromWhere)
        {
            case FromWhere.FromBakeRoom:
                if (roleMain != null)
                {
                    roleMain.ChangeMotion("work");
                }
                if (UiNewHand.isWaitingForLoading)
                {
                    UiNewHand.isWaitingForLoading = false;
                    if (UiNewHand.uiNewHand != null)
                    {
                        UiNewHand.uiNewHand.gameObject.SetActive(true);
                        UiNewHand.uiNewHand.NextCommand();
                    }
                }
                if (UiMainMenu.uiMenu != null)
                {
                    UiMainMenu.uiMenu.UpdatePlayerInfo();
                }
                break;
            case FromWhere.FromBakeRoomNo:
                break;
            case FromWhere.FromMission:
                UiMission.uiMission.StartShowReward(2);
                break;
        }
        UiRoom.fromWhere = FromWhere.InTheRoom;
    }
    void updatAfterUse(int sel)
    {
        UiRoom.isPauseEventCheck = false;
    }
    /// <summary>
    /// sel 1 opens the AP store with updateAfterStore as its callback; sel 2 lifts the pause.
    /// </summary>
    void entryStoreAp(int sel)
    {
        switch (sel)
        {
            case 1:
                if (UiStore.uiStore != null)
                {
                    UiStore.uiStore.OpenGui("AP", Player.myPlayer.arryMasters, updateAfterStore);
                }
                break;
            case 2:
                UiRoom.isPauseEventCheck = false;
                break;
        }
    }
    void updateAfterStore()
    {
        if (UiStore.uiStore != null)
        {
            UiStore.uiStore.ClickClose();
        }
    }
    /// <summary>
    /// sel 1 opens the coin store; sel 2 lifts the pause.
    /// </summary>
    void ConfirmAddCoin(int sel)
    {
        switch (sel)
        {
            case 1:
                UiStore.uiStore.OpenGui("AddCoin", Player.myPlayer.arryMasters);
                break;
            case 2:
                UiRoom.isPauseEventCheck = false;
                break;

        }

    }
	# region Ap動畫
	void CompletedApTween()
	{
	}
	#endregion 
	/// <summary>
	/// sel 1 fades to black and opens the rank screen; sel 2 lifts the pause set when the popup was
	/// raised.
	/// </summary>
	void GotoMassageRank(int sel)
    {
        switch (sel)
        {
            case 1:
                UiLoading.Beginning("black");
                if (UiRank.uiRank != null)
                {
                    UiRank.uiRank.OpenGui();
                }
                break;
            case 2:
                UiRoom.isPauseEventCheck = false;
                break;

        }

    }
    private void CompletedGameTouch(int sel)
    {
        UiRoom.isPauseEventCheck = false;
        UpdateMasterEvent();
    }

    public void StartMasterHelp()
    {
        // Pauses input, targets the first master and sets its _Helping cooldown five seconds
        // ahead. It then runs BtnHelp and records the help through Save2DB.HelpMaster with
        // coolDownMasterHelping.
        UiRoom.isPauseEventCheck = true;
        GameObject goMaster = GameObject.Find(Player.myPlayer.arryMasters[0] + "SD");
        if (goMaster != null)
        {
            roleClickMaster = goMaster.GetComponent<RoleSD>();
            // 師傅幫忙不TIMER
            Player.myPlayer.SetCoolDownTime(Player.myPlayer.arryMasters[0] + "_Helping", System.DateTime.Now + new System.TimeSpan(0, 0, 5));
            uiRoom.ClickHeadButton("BtnHelp");
            Save2DB.HelpMaster(Player.myPlayer.arryMasters[0], 0, BaseParameters.coolDownMasterHelping, null);
        }
    }

    public void CheckNewHand()
    {
        // A tutorial waiting for this load is rebuilt; otherwise UiNewHand checks whether one
        // should start.
        if (UiNewHand.isWaitingForLoading)
        {
            UiNewHand.isWaitingForLoading = false;
            UiNewHand.RebuildNewHand(gameObject, prefabNewHand);
        }
        else
        {
            UiNewHand.CheckNewHand(gameObject, prefabNewHand);
        }
    }
    #endregion
    
    public void ResetGuestCheckTime(int time = 0)
    {
        // time 0 picks a random number of seconds from guestMissionMinSecond up to, but excluding,
        // guestMissionMaxSecond. Any other value is used as is; for example, 30 gives now plus 30
        // seconds.
        int tempTime = time;
        if (tempTime == 0)
        {
            tempTime = Random.Range(BaseParameters.guestMissionMinSecond, BaseParameters.guestMissionMaxSecond);
        }
        guestMissionTime = System.DateTime.Now + new System.TimeSpan(0, 0, tempTime);
    }
    public void PromptAcceptTest()
    {
        // Walks the main role to 1.5 units left of the first master, as a normal master tap does,
        // but arrival points the arrow at the master instead of starting an interaction.
        string roleId = Player.myPlayer.arryMasters[0];
        roleClickMaster = GetRoleSD(roleId);
        if (roleClickMaster != null)
        {
            roleClickMaster.DelayNextAiTime(10);
            roleClickMaster.SetRoleDir(false);
            roleClickMaster.StopWalk();
            MoveCamera2(-roleClickMaster.transform.localPosition.x + 0.8f);
            roleMain.Walk2Pos(new Vector2(roleClickMaster.transform.localPosition.x - 1.5f, roleClickMaster.transform.localPosition.y), walkSpeed, CompletedWalk2MasterAcceptTest);
        }
    }
	public void PromptUnlockOven()
	{
		// Targets the next oven to unlock: owning 2 ovens targets Oven_03 under RoomFront. The
		// arrow is rotated 180° and tweens 15 units up, then CompletedArrow removes it.
		int ovenNum = Oven.getOvenOwens() + 1;
		UiOven tOven= EnjoyGameObject.GetComponent<UiOven>(RoomFront, "Oven_0" + ovenNum);
		if (tOven != null)
		{
			objArrow = NGUITools.AddChild(RoomFront, prefabArrowPrompt);
			float tx=tOven.transform.localPosition.x;
			float ty=tOven.transform.localPosition.y;
			objArrow.transform.localPosition = new Vector3(tx, ty, 0f);
			objArrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
            TweenPosition tTween = objArrow.GetComponent<TweenPosition>();
            tTween.from = objArrow.transform.localPosition;
            tTween.to = objArrow.transform.localPosition + new Vector3(0f, 15f, 0f);
			EventDelegate.Add(tTween.onFinished, CompletedArrow);
		}
	}
	public void PromptLevelUpOven(int level)
	{
		// 找到等級不夠的那批烤箱的最低等級的第一個，所以已經是需要升級的了
		Oven tOven=Oven.getNearLevelOven(level-1);
		if (tOven != null)
		{
			// ovenIndex + 1 forms the object name, so index 0 maps to Oven_01.
			UiOven nextNew= EnjoyGameObject.GetComponent<UiOven>(RoomFront, "Oven_0" + (tOven.ovenIndex + 1));
			if (nextNew != null)
			{
				objArrow = NGUITools.AddChild(RoomFront, prefabArrowPrompt);
			float tx=nextNew.transform.localPosition.x;
			float ty=nextNew.transform.localPosition.y;
			objArrow.transform.localPosition = new Vector3(tx, ty, 0f);
				objArrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
				TweenPosition tTween = objArrow.GetComponent<TweenPosition>();
				tTween.from = objArrow.transform.localPosition;
				tTween.to = objArrow.transform.localPosition + new Vector3(0f, 15f, 0f);
				EventDelegate.Add(tTween.onFinished, CompletedArrow);
			}
		}
	}

    public void PromptAcceptGuest()
    {
        // Finds the first live role with a guest event and walks the main role to its front,
        // pointing at it on arrival. With no guest, one is forced in; its arrival calls back here,
        // where it is then found.
        if (rolesLiveSD != null)
        {
            bool hasGuest = false;
            for (int i = 0; i < rolesLiveSD.Count; i++)
            {
                GameObject tTarget = (GameObject)rolesLiveSD[i];
                RoleSD tRoleSd= tTarget.GetComponent<RoleSD>();
                if (tRoleSd.GetGuestEvent() != null)
                {
                    hasGuest = true;
                    roleClickMaster = tRoleSd;
                    Vector2 tarPostion = (Vector2)roleClickMaster.GetFrontPos();
                    ChangeCameraMode(CameraFollowStatus.CameraFix, new Vector3(-roleClickMaster.transform.localPosition.x, roomMain.transform.localPosition.y, roomMain.transform.localPosition.z));
                    roleClickMaster.SetRoleDir(true);
                    roleClickMaster.StopWalk();
                    roleMain.Walk2Pos(tarPostion, walkSpeed, CompletedWalk2MasterAcceptGuest);
                    break;
                }
            }
            if (!hasGuest)
            {
                UpdateGuestMission(true);
            }
        }
    }
    void CompletedWalk2MasterAcceptTest()
    {
        roleMain.SetRoleDir(true);
        objArrow=NGUITools.AddChild(RoomFront, prefabArrowPrompt);
        // Arrow over the master: the role position times 100 gives RoomFront units, raised 0.5
        // room units above the role.
        float tx=roleClickMaster.transform.localPosition.x*100f;
        float ty = (roleClickMaster.transform.localPosition.y+0.5f) * 100f;
		objArrow.transform.localPosition = new Vector3(tx, ty, 0f);
		objArrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
		TweenPosition tTween = objArrow.GetComponent<TweenPosition>();
        tTween.from = objArrow.transform.localPosition;
        tTween.to = objArrow.transform.localPosition + new Vector3(0f, 15f, 0f);
        EventDelegate.Add(tTween.onFinished, CompletedArrow);
    }
    void CompletedWalk2MasterAcceptGuest()
    {
        // Same arrow as the accept test, but the main role gets SetRoleDir(false) instead of true.
        roleMain.SetRoleDir(false);
        objArrow = NGUITools.AddChild(RoomFront, prefabArrowPrompt);
        float tx = roleClickMaster.transform.localPosition.x * 100f;
        float ty = (roleClickMaster.transform.localPosition.y + 0.5f) * 100f;
        objArrow.transform.localPosition = new Vector3(tx, ty, 0f);
        objArrow.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
        TweenPosition tTween = objArrow.GetComponent<TweenPosition>();
        tTween.from = objArrow.transform.localPosition;
        tTween.to = objArrow.transform.localPosition + new Vector3(0f, 15f, 0f);
        EventDelegate.Add(tTween.onFinished, CompletedArrow);
    }
    void CompletedArrow()
    {
        if (objArrow != null)
        {
            NGUITools.Destroy(objArrow);
            objArrow = null;
        }
    }
    void ShowLovePregress(bool isCheckTalk)
    {
        // Opens the love bar above and left of roleClickMaster, converting room units to RoomFront
        // pixels through both layers' scales. A master at (1.5, 0) with both scales 0.9 gives (81,
        // 64.8). loveAdd is consumed and reset.
        GameObject loveProgess = NGUITools.AddChild(RoomFront, prefabLoveProgress);
        LoveProgress.uiLove = loveProgess.GetComponent<LoveProgress>();
        float tx = ((roleClickMaster.transform.localPosition.x-0.5f) * 100f*RoomFront.transform.localScale.x* roomMain.transform.localScale.x);
        float ty = ((roleClickMaster.transform.localPosition.y + 0.8f) * 100f * RoomFront.transform.localScale.x * roomMain.transform.localScale.x);
        LoveProgress.uiLove.transform.localPosition = new Vector3(tx, ty, 0f);
        LoveProgress.uiLove.OpenGui(roleClickMaster.roleId, loveAdd, isCheckTalk);
        loveAdd = 0;
    }

    void ClickDoor()
    {
        // A click over a role is ignored. Without the NewHomeQuest art a notice is shown;
        // otherwise the town records the story, and the scene fades to black and goes to town.
        GameObject objSource = HitGameObject(Input.mousePosition);
        if (objSource != null && objSource.tag == "Role")
        {
            return;
        }
        else
        {
            if (Storage.GetStorageCount("ART", "NewHomeQuest") <= 0)
            {
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.PlayerHomeFunctionSubject, AllTag.PlayerHomeFunctionTown, AllTag.ButtonOK, null,null,false);
            }
            else
            {
                UiTown.fromWhere = Player.myPlayer.storyId;
                UiLoading.Beginning("black", Global.GotoTown);
            }
        }
    }

    public void ReleaseRoom()
    {
        // Drops the live role list; the objects themselves are not destroyed here.
        if (rolesLiveSD != null)
        {
            rolesLiveSD.Clear();
            rolesLiveSD = null;
        }
    }

    public void StopWalk()
    {
        if (roleMain != null)
        {
            roleMain.StopWalk();
        }
    }

    #region 人物升等，把效果加給角色
    public void AddMyRoleEffect(string effect, int num)
    {
        // Adds the sign to the main role and spawns the increase effect with the amount. Nothing
        // happens before roleMain exists.
        if(roleMain!=null)
        {
            roleMain.AddRoleSign(effect);
            GameObject effectObj = NGUITools.AddChild(RoomFront, prefabRoleIncrease);
            RoleIncreaseEffect tEffect = effectObj.GetComponent<RoleIncreaseEffect>();
            tEffect.OpenGui(effect,num);
        }
    }
    #endregion
    #region NewHand Subspecies
    public void CreateSubspeciesNewHand(GameObject obj, string recipeId)
    {
        // Starts the subspecies tutorial only for subspecies missions whose recipe recipeId + "-1"
        // has a gainTotal of 0 or less, and only while the NewHand_04 art is not owned.
        if (BaseMission.IsSubspeciesMisson(recipeId))
        {
            BaseRecipe tBaseRecipe = BaseRecipe.getRecipeByID(recipeId + "-1");

            if (tBaseRecipe!=null && tBaseRecipe.gainTotal<=0)
            {
                int hasFrogSeriesNewHand = Storage.GetStorageCount("ART", "NewHand_04");
                if (hasFrogSeriesNewHand <= 0)
                {
                    UiNewHand.CheckSubspeciesNewHand(obj, prefabNewHand);
                }
            }
        }
    }
    #endregion
}
