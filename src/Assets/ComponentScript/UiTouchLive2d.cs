/*
 * Runs a timed two-finger massage minigame on a Live2D character and carries the player back to
 * the room or rank scene afterwards. Start resets the shared score, hides the HUD off-screen and,
 * once loading ends, plays an intro story whose completion leads to EntryRoom, while
 * ReadyTouchMode pays the entry cost and, on server success, StartTouchMode slides the HUD in and
 * starts the clock. While the status is GameTouchNormal, Update turns pinch gestures into
 * force-wheel scores and FixedUpdate drains the progress bar, and at time-up a chain of callbacks
 * saves the rank score and hands control back to the story script. Scores and counters live in
 * static fields, so any scene code can read them through the static methods.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/Ui Touch Live2d")]
public class UiTouchLive2d : MonoBehaviour {
  /// <summary>
  /// Layout width: 640, or the screen width if that is smaller (set in Start); HUD elements are
  /// placed relative to its left half, so a 480-wide screen puts the back button at x = -240 + 60 =
  /// -180.
  /// </summary>
  private int bestWith = 640;
  /// <summary>
  /// Singleton set in Awake and Start and cleared before leaving the scene, so other code must
  /// check it for null.
  /// </summary>
  public static UiTouchLive2d uiTouchLive2d;
  public static string touchRoleId;
  public GameObject prefebTeach;
  public GameObject prefebTouchForces;
  public GameObject[] arryBeats;
  public GameObject prefabGameOver;
  public GameObject prefabHeart;
  public GameObject prefabJumpGift;
  private UIPanel PanelMessage;
  private UIButton BtnBack;
  private UILabel LabelBeats;
  private UILabel LabelBeatsNum;
  private UITexture TextureClock;
  private TweenAlpha tweenAlpha;
  private UIPanel ProgressBar;
  private UITexture MistNormal;
  private UITexture Heart;
  private Vector3 posActionItem = Vector3.zero;
  private GameObject objGameOver;
  /// <summary>
  /// Update and FixedUpdate act only in GameTouchNormal; every other value keeps input and the
  /// clock idle.
  /// </summary>
  private UiTouchLive2d.GAME_TOUCH_STATUS gameStatus;
  /// <summary>
  /// Wall-clock end of the round; ClickBack stores the time left in pauseSpanTime and ConfirmBack
  /// rebuilds this value from it on resume.
  /// </summary>
  private DateTime endTime;
  public static int totalSlowTimes;
  public static int totalFullTimes;
  /// <summary>
  /// Stored as score times 3, or -1 after clearTouchScore; read it only through getTouchScore.
  /// </summary>
  private static int totalTouchHearts;
  private TimeSpan pauseSpanTime;
  private BaseGameTouchRole roleSetting;
  private BaseGameTouch phaseSetting;
  private int nowPhase;
  /// <summary>
  /// Force wheel for the current pinch; null between pinches, created by UpdatePinch and destroyed
  /// by EndPinch.
  /// </summary>
  private TouchForce touchForceWheel;
  /// <summary>
  /// Index into the role's expression list; advanced, wrapping to 0, each time a pinch scores 3 or
  /// more.
  /// </summary>
  private int expIndex;
  /// <summary>
  /// Last screen positions at which hearts were spawned for each finger, compared against a
  /// 30-pixel spacing.
  /// </summary>
  private Vector3 prePos1 = Vector3.zero;
  private Vector3 prePos2 = Vector3.zero;
  private bool isPinching;
  /// <summary>
  /// Null until the first AddRewardItems call; CompletedTimesUp sends rewards only when it is
  /// non-null.
  /// </summary>
  private ArrayList arryRewardItems;

  public UiTouchLive2d() {
  }

  private void Awake() {
    UiTouchLive2d.uiTouchLive2d = this;
  }

  private void Start() {
    UiTouchLive2d.uiTouchLive2d = this;
    // The round's score, slow and full counters start at zero here rather than at -1, so
    // getTouchScore reads 0 before any pinch.
    UiTouchLive2d.totalTouchHearts = 0;
    UiTouchLive2d.totalSlowTimes = 0;
    UiTouchLive2d.totalFullTimes = 0;
    UiTown.showNewScore = 0;
    UnityEngine.Debug.Log("UiTown.showNewScore.4========" + UiTown.showNewScore);
    this.bestWith = 640;
    // Clamp the layout width so narrow screens keep the HUD on-screen.
    if (ScreenScale.screenWidth <= this.bestWith)
      this.bestWith = ScreenScale.screenWidth;
    // The phase and role tables are static and are nulled on exit, so they are reloaded here on
    // each fresh entry.
    if (BaseGameTouch.arryTouchPhases == null)
      BaseGameTouch.LoadXml("dao/BaseGameTouch");
    if (BaseGameTouchRole.arryTouchRoles == null)
      BaseGameTouchRole.LoadXml("dao/BaseGameTouchRole");
    this.PanelMessage = EnjoyGameObject.GetComponent<UIPanel>(this.gameObject, "PanelMessage");
    this.BtnBack = EnjoyGameObject.GetComponent<UIButton>(this.gameObject, "BtnBack");
    EventDelegate.Add(this.BtnBack.onClick, new EventDelegate.Callback(this.ClickBack));
    // Back button starts 40 above the top edge; StartTouchMode slides it in and time-up slides it
    // back out to this spot.
    this.BtnBack.transform.localPosition = new Vector3(-this.bestWith / 2 + 60, ScreenScale.screenHeight / 2 + 40, 0.0f);
    this.LabelBeats = EnjoyGameObject.GetComponent<UILabel>(this.gameObject, "LabelBeats");
    // Score label and clock (below) start beneath the bottom edge and are slid into view only when
    // the round starts.
    this.LabelBeats.transform.localPosition = new Vector3(-this.bestWith / 2 + 200, -ScreenScale.screenHeight / 2 - 60, 0.0f);
    this.LabelBeats.color = Color.white;
    this.LabelBeatsNum = EnjoyGameObject.GetComponent<UILabel>(this.LabelBeats.gameObject, "LabelBeatsNum");
    this.TextureClock = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "TextureClock");
    this.TextureClock.transform.localPosition = new Vector3(-this.bestWith / 2 + 60, -ScreenScale.screenHeight / 2 - 130, 0.0f);
    this.ProgressBar = EnjoyGameObject.GetComponent<UIPanel>(this.TextureClock.gameObject, "ProgressBar");
    this.MistNormal = EnjoyGameObject.GetComponent<UITexture>(this.gameObject, "MistNormal");
    this.MistNormal.alpha = 0.0f;
    this.gameStatus = UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchLoading;
    this.LabelBeatsNum.text = string.Empty + UiTouchLive2d.getTouchScore();
    this.nowPhase = 1;
    UiMainRoom.fromWhere = UiRoom.FromWhere.FromGameTouch;
    UiRoom.fromWhere = UiRoom.FromWhere.FromGameTouch;
    this.touchForceWheel = null;
    // Once the loading screen closes, PlayPreceding starts the intro story.
    UiLoading.Ending(new EnjoyParameters.OnCompleted(this.PlayPreceding), null);
    try {
      LAppLive2DManager.Instance.SetTouchMode2D(true);
    } catch (Exception ex) {
      Debug.LogException(ex);
    }
  }

  private void PlayPreceding() {
    // Runs once per scene: the status check stops a second call from replaying the story.
    if (this.gameStatus != UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchLoading)
      return;
    EnjoyAsset assetById = EnjoyAsset.GetAssetById("SP_BGM_Dating_game", "Music");
    if (assetById == null)
      EnjoyAsset.AddAsset("SP_BGM_Dating_game", "Music", true, 1);
    this.gameStatus = UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchIntruduct;
    string id = "Massage" + UiTouchLive2d.touchRoleId;
    BaseTownEvent eventById = BaseTownEvent.GetEventById(id);
    int eventVer = 1;
    if (eventById != null)
      eventVer = eventById.eventVer;
    // The story's event version falls back to 1 when no town event matches; EntryRoom runs when
    // the story completes.
    UiTalk.CallStory(false, "Invite/" + id, new EnjoyParameters.OnCompleted(this.EntryRoom), "Town", id, eventVer);
  }

  private void Update() {
    if (this.gameStatus != UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchNormal)
      return;
    // After endTime, input is ignored and FixedUpdate takes over the time-up handling.
    if (this.endTime > DateTime.Now) {
      if (Input.touchCount >= 2) {
        Touch touch1 = Input.GetTouch(0);
        Touch touch2 = Input.GetTouch(1);
        // A finger landing starts a new pinch and clears the stored action position so it is
        // recomputed below.
        if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began) {
          this.isPinching = true;
          this.posActionItem = Vector3.zero;
        }
        if (this.isPinching && (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)) {
          if (Vector3.Distance(this.posActionItem, Vector3.zero) < 10.0) {
            Vector3 worldPos1 = Camera.main.ScreenToWorldPoint(touch1.position) * 100f;
            Vector3 worldPos2 = Camera.main.ScreenToWorldPoint(touch2.position) * 100f;
            // Takes the negated world x of the higher finger; world points are scaled by 100 to
            // match the UI's local units.
            this.posActionItem = worldPos1.y <= worldPos2.y ? new Vector3(-worldPos2.x, 0.0f, 0.0f) : new Vector3(-worldPos1.x, 0.0f, 0.0f);
          }
          float magnitude1 = (touch1.position - touch2.position).magnitude;
          // Distance between the two fingers one frame earlier; if it was larger than now, the
          // fingers are closing, which is the only motion that adds force.
          float magnitude2 = (touch1.position - touch1.deltaPosition - (touch2.position - touch2.deltaPosition)).magnitude;
          if (magnitude2 > magnitude1) {
            // UpdatePinch always gets the lower finger (smaller screen y) first, which is where
            // the wheel is drawn and the Live2D touch is sent.
            if (touch2.position.y < touch1.position.y)
              this.UpdatePinch(touch2.position, Time.deltaTime, touch1.position);
            else
              this.UpdatePinch(touch1.position, Time.deltaTime, touch2.position);
          }
        }
      }
      else {
        // Fewer than two fingers ends the current pinch, once.
        if (!this.isPinching)
          return;
        this.EndPinch(false);
      }
    }
  }

  private void FixedUpdate() {
    switch (this.gameStatus) {
      case UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchNormal:
        if (this.endTime > DateTime.Now) {
          double totalSeconds = (this.endTime - DateTime.Now).TotalSeconds;
          // Bar width shrinks linearly from 710 to 0 over the round; with gameSeconds 60 and 30
          // seconds left it is 30 * 710 / 60 = 355, never below 1.
          float clipWidth = (float) totalSeconds * 710f / BaseGameTouch.gameSeconds;
          if (clipWidth <= 1.0)
            clipWidth = 1f;
          this.ProgressBar.baseClipRegion = new Vector4(-152.5f, 0.0f, clipWidth, 50f);
          break;
        }
        // Time-up: the status changes before EndPinch so Update and this branch stop running, and
        // EndPinch(true) scores the open pinch without talk lines or a Live2D touch end.
        LAppModel.isTouchMode = false;
        this.gameStatus = UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchResult;
        this.EndPinch(true);
        this.objGameOver = NGUITools.AddChild(this.gameObject, this.prefabGameOver);
        TweenScale timesUp = EnjoyGameObject.GetComponent<TweenScale>(this.objGameOver, "TimesUp");
        // The game-over scale tween finishing starts the score save in CompletedTimesUp.
        EventDelegate.Add(timesUp.onFinished, new EventDelegate.Callback(this.CompletedTimesUp));
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SPMini_SFX_Times_up", 1, null, false, 0.0f);
        EnjoyMusic.FadeVolume(false, 500, 0, null);
        TweenPosition.Begin(this.BtnBack.gameObject, 0.5f, new Vector3(-this.bestWith / 2 + 60, ScreenScale.screenHeight / 2 + 40, 0.0f));
        break;
    }
  }

  private void CompletedTimesUp() {
    if (UiClickParticle.uiClickParticle != null)
      UiClickParticle.uiClickParticle.gameObject.SetActive(true);
    // Adds this round to the rank list and raises the stored best score if it is beaten.
    int touchScore = UiTouchLive2d.getTouchScore();
    RankMassage.addMyScore(touchScore);
    if (touchScore > RankMassage.getBestScore())
      RankMassage.setBestScore(touchScore);
    UiLoading.Beginning("alpha", null);
    RewardObject rewardObject = null;
    // Merges all counted rewards into one RewardObject so they are sent along with the score.
    if (this.arryRewardItems != null) {
      rewardObject = new RewardObject();
      for (int index = 0; index < this.arryRewardItems.Count; ++index) {
        UiTouchLive2d.RewardItemCounter rewardItemCounter = this.arryRewardItems[index] as UiTouchLive2d.RewardItemCounter;
        rewardObject.PushRewardItem(rewardItemCounter.itemType, rewardItemCounter.itemId, rewardItemCounter.itemCount, null, "add", false);
      }
    }
    // Both branches save the same score and best; they differ only in whether a reward item list
    // is passed.
    if (rewardObject != null) {
      UiTown.showNewScore = touchScore;
      Save2DB.SaveMassageRank("score", UiTown.showNewScore, RankMassage.getBestScore(), UiTouchLive2d.touchRoleId, new Save2DB.OnCompleted(this.ComplededSaveScore), null, rewardObject.arryItems);
      Debug.Log("UiTown.showNewScore.5========" + UiTown.showNewScore);
    }
    else {
      UiTown.showNewScore = touchScore;
      Save2DB.SaveMassageRank("score", UiTown.showNewScore, RankMassage.getBestScore(), UiTouchLive2d.touchRoleId, new Save2DB.OnCompleted(this.ComplededSaveScore), null, null);
      Debug.Log("UiTown.showNewScore.6========" + UiTown.showNewScore);
    }
  }

  /// <summary>
  /// The result code is not checked; the continue button is wired once the save reply arrives, as a
  /// one-shot handler, and only if the game-over object exists.
  /// </summary>
  private void ComplededSaveScore(int resoultCode, string descript) {
    if (this.objGameOver == null)
      return;
    UiTown.willOpenUi = "Billboard";
    EventDelegate.Add(EnjoyGameObject.GetComponent<UIButton>(this.objGameOver.gameObject, "BtnContunue").onClick, new EventDelegate.Callback(this.ClickShowResult), true);
  }

  private void ClickShowResult() {
    // Slides the clock and score label back below the screen; when the label's tween ends, the
    // story script resumes.
    TweenPosition.Begin(this.TextureClock.gameObject, 0.5f, new Vector3(-this.bestWith / 2 + 60, -ScreenScale.screenHeight / 2 - 130, 0.0f));
    TweenPosition tweenPosition = TweenPosition.Begin(this.LabelBeats.gameObject, 0.5f, new Vector3(-this.bestWith / 2 + 200, -ScreenScale.screenHeight / 2 - 60, 0.0f));
    EventDelegate.Add(tweenPosition.onFinished, new EventDelegate.Callback(this.GotoResultScript));
    this.objGameOver.SetActive(false);
  }

  private void GotoResultScript() {
    UiTalk.uiTalk.NextCommand();
  }

  public void ShowTouchTeach() {
    this.gameStatus = UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchTeach;
    GameObject gameObject = NGUITools.AddChild(this.gameObject, this.prefebTeach);
    TouchTeach component = gameObject.GetComponent<TouchTeach>();
    // Uses the player's story id for the tutorial, or "Role04" when there is no player.
    string id = "Role04";
    if (Player.myPlayer != null)
      id = Player.myPlayer.storyId;
    component.OpenGui(id);
  }

  public void ReadyTouchMode() {
    // A massage ticket is used first, at a cost of one; otherwise the ticket's store price and
    // currency are charged instead.
    int storageCount = Storage.GetStorageCount("ART", "MassageTicket");
    string currency = (string) null;
    int num = 0;
    if (storageCount >= 1) {
      currency = "MassageTicket";
      num = 1;
    }
    else {
      BaseStoreItem itemByTypeTypeId = BaseStoreItem.getItemByTypeTypeId("ART", "MassageTicket", 1);
      if (itemByTypeTypeId != null) {
        currency = itemByTypeTypeId.currency;
        num = itemByTypeTypeId.price;
      }
    }
    Debug.Log((object) ("確認前往按摩.............useItem=" + currency));
    // The balance is lowered locally before the server call; if neither a ticket nor a store item
    // exists, currency stays null, no case matches and the round never starts.
    switch (currency) {
      case "Coin":
        Player.myPlayer.gameCoin -= num;
        Save2DB.TouchMaster(UiTouchLive2d.touchRoleId, "數值", currency, num, new Save2DB.OnCompleted(this.StartTouchMode));
        break;
      case "Gem":
        Player.myPlayer.enjoyCoin -= num;
        Save2DB.TouchMaster(UiTouchLive2d.touchRoleId, "數值", currency, num, new Save2DB.OnCompleted(this.StartTouchMode));
        break;
      case "MassageTicket":
        Storage.AddStorage("ART", "MassageTicket", -1);
        // Ticket spending reports the "ART" category while coin and gem spending pass the other
        // category string above.
        Save2DB.TouchMaster(UiTouchLive2d.touchRoleId, "ART", currency, num, new Save2DB.OnCompleted(this.StartTouchMode));
        break;
    }
  }

  private void StartTouchMode(int resultCode, string descript) {
    // Only result code 1 starts the round; any other code leaves the status and HUD as they were.
    if (resultCode != 1)
      return;
    TweenPosition.Begin(this.BtnBack.gameObject, 0.5f, new Vector3(-this.bestWith / 2 + 60, ScreenScale.screenHeight / 2 - 40, 0.0f));
    TweenPosition.Begin(this.TextureClock.gameObject, 0.5f, new Vector3(-this.bestWith / 2 + 60, -ScreenScale.screenHeight / 2 + 60, 0.0f));
    TweenPosition.Begin(this.LabelBeats.gameObject, 0.5f, new Vector3(-this.bestWith / 2 + 200, -ScreenScale.screenHeight / 2 + 130, 0.0f));
    EnjoyMusic.SetMusic("story", "SP_BGM_Dating_game", true);
    // The round length is gameSeconds truncated to whole seconds.
    this.endTime = DateTime.Now + new TimeSpan(0, 0, (int) BaseGameTouch.gameSeconds);
    this.isPinching = false;
    // Multi-touch is turned on for pinching and turned off again in OnDestroy.
    Input.multiTouchEnabled = true;
    this.gameStatus = UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchNormal;
    RoleBig.roleBig.ChangeRoleExpression(0, "Normal");
    // Phase 1 resets the role's size, mist and opening line and picks a random starting
    // expression.
    this.ChangeRolePhase(1);
    if (UiClickParticle.uiClickParticle == null)
      return;
    UiClickParticle.uiClickParticle.gameObject.SetActive(false);
  }

  private void ClickBack() {
    // During play, the time left is frozen into pauseSpanTime and the status switched to Pause,
    // which stops both the clock and input until the dialog is answered.
    if (this.gameStatus == UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchNormal) {
      this.pauseSpanTime = this.endTime - DateTime.Now;
      Debug.Log("暫停時的剩餘時間.pauseSpanTime=" + this.pauseSpanTime);
      this.gameStatus = UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchPause;
      UiPopMsg.uiPopMsg.popUiMsg(AllTag.TouchBackSubject, AllTag.TouchBackContent, AllTag.ButtonOK, AllTag.ButtonCancel, new EnjoyParameters.OnCompletedWithIntager(this.ConfirmBack), false, false, null);
    }
    else
      UiPopMsg.uiPopMsg.popUiMsg(AllTag.TouchBackSubject, AllTag.TouchBackContent, AllTag.ButtonOK, AllTag.ButtonCancel, new EnjoyParameters.OnCompletedWithIntager(this.ConfirmBack), false, false, null);
  }

  /// <summary>
  /// sel 1 gives up: the score is set to -1 and the scene fades to black before EntryRoomGiveUp;
  /// any other answer resumes only from Pause, rebuilding endTime so the paused time is not
  /// counted.
  /// </summary>
  private void ConfirmBack(int sel) {
    if (sel == 1) {
      UiTouchLive2d.clearTouchScore();
      LAppModel.isTouchMode = false;
      UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(this.EntryRoomGiveUp));
    }
    else {
      if (this.gameStatus != UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchPause)
        return;
      Input.multiTouchEnabled = true;
      this.gameStatus = UiTouchLive2d.GAME_TOUCH_STATUS.GameTouchNormal;
      this.endTime = DateTime.Now + this.pauseSpanTime;
    }
  }

  /// <summary>
  /// Runs when the intro story completes, and releases the role, mist and message panel before
  /// leaving.
  /// </summary>
  private void EntryRoom() {
    if (UiClickParticle.uiClickParticle != null)
      UiClickParticle.uiClickParticle.gameObject.SetActive(true);
    LAppModel.isTouchMode = false;
    this.MistNormal.gameObject.SetActive(false);
    UiLoading.Beginning("black", null);
    this.PanelMessage.gameObject.SetActive(false);
    if (RoleBig.roleBig != null)
      RoleBig.roleBig.ReleaseRoles();
    // Start sets fromWhere to FromGameTouch, so this branch runs unless other code changed it; a
    // negative score or no player stops here without loading a scene.
    if (UiRoom.fromWhere == UiRoom.FromWhere.FromGameTouch) {
      int touchScore = UiTouchLive2d.getTouchScore();
      if (touchScore < 0 || Player.myPlayer == null)
        return;
      this.ComplededSave(1, "SUCCESS");
    }
    else {
      // Same cleanup as ComplededSave: static tables are cleared so the next entry reloads them,
      // then the rank scene or "Room" is loaded.
      EnjoyMusic.SetMusic("main", Player.myPlayer.storyId, true);
      UiTouchLive2d.uiTouchLive2d = null;
      if (BaseGameTouch.arryTouchPhases != null) {
        BaseGameTouch.arryTouchPhases.Clear();
        BaseGameTouch.arryTouchPhases = null;
      }
      if (BaseGameTouchRole.arryTouchRoles != null) {
        BaseGameTouchRole.arryTouchRoles.Clear();
        BaseGameTouchRole.arryTouchRoles = null;
      }
      if (UiRank.fromWhere2Rank != null)
        Global.EnjoyLoadLevel(UiRank.fromWhere2Rank);
      else
        Global.EnjoyLoadLevel("Room");
    }
  }

  /// <summary>
  /// Tears down the minigame state and loads the scene recorded in fromWhere2Rank, or "Room" when
  /// it is null.
  /// </summary>
  private void ComplededSave(int resultCode, string descript) {
    if (resultCode != 1)
      return;
    EnjoyMusic.SetMusic("main", Player.myPlayer.storyId, true);
    UiTouchLive2d.uiTouchLive2d = null;
    if (BaseGameTouch.arryTouchPhases != null) {
      BaseGameTouch.arryTouchPhases.Clear();
      BaseGameTouch.arryTouchPhases = null;
    }
    if (BaseGameTouchRole.arryTouchRoles != null) {
      BaseGameTouchRole.arryTouchRoles.Clear();
      BaseGameTouchRole.arryTouchRoles = null;
    }
    UiMainRoom.fromWhere = UiRoom.FromWhere.FromGameTouch;
    UiRoom.fromWhere = UiRoom.FromWhere.FromGameTouch;
    if (UiRank.fromWhere2Rank != null)
      Global.EnjoyLoadLevel(UiRank.fromWhere2Rank);
    else
      Global.EnjoyLoadLevel("Room");
  }

  /// <summary>
  /// Give-up exit: ends the current story event and marks the room as entered from inside rather
  /// than from this minigame.
  /// </summary>
  private void EntryRoomGiveUp() {
    LAppModel.isTouchMode = false;
    if (UiClickParticle.uiClickParticle != null)
      UiClickParticle.uiClickParticle.gameObject.SetActive(true);
    UiTalk.uiTalk.Command_EndEvent();
    UiRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
    UiMainRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
    UiRoom.isPauseEventCheck = false;
    if (UiRank.fromWhere2Rank != null)
      Global.EnjoyLoadLevel(UiRank.fromWhere2Rank);
    else
      Global.EnjoyLoadLevel("Room");
  }

  /// <summary>
  /// Applies the table values for a 1-based phase: roleSize 120 gives scale 1.2 at y -2, and 170
  /// gives 1.7 at y -2 - 2.2 * 50 / 50 = -4.2.
  /// </summary>
  public void ChangeRolePhase(int phase) {
    Debug.Log("變更角色階段..." + phase);
    this.nowPhase = phase;
    this.roleSetting = BaseGameTouchRole.GetRoleSetting(UiTouchLive2d.touchRoleId);
    this.phaseSetting = BaseGameTouch.GetGameSetting(this.nowPhase);
    float size = this.phaseSetting.roleSize / 100f;
    float posY = -2f - 2.2f * (this.phaseSetting.roleSize - 120f) / 50f;
    RoleBig.roleBig.ChangeRoleSize(size, posY);
    RoleBig.roleBig.SetTalkingMouth();
    // A random starting expression is chosen only on phase 1 and only when the role has
    // expressions.
    if (phase == 1 && this.roleSetting.arryExpressions.Length > 0) {
      this.expIndex = UnityEngine.Random.Range(0, 100);
      this.expIndex %= this.roleSetting.arryExpressions.Length;
    }
    this.MistNormal.alpha = this.phaseSetting.mistAlpha;
    // Phase n shows the role's talk line at index n - 1.
    TouchTalkFrame.uiTouchTalkFrame.OpenGui(this.roleSetting.arryTalks[this.nowPhase - 1]);
  }

  /// <summary>
  /// Scores the current pinch from the wheel's force; with no wheel it only clears the pinching
  /// flag.
  /// </summary>
  private void EndPinch(bool isTimeUp) {
    try {
      this.isPinching = false;
      if (this.touchForceWheel == null)
        return;
      int nowForce = this.touchForceWheel.GetNowForce();
      int score = nowForce;
      if (nowForce > 0) {
        // Beat prefab index is force / 2, clamped to the last slot when the force exceeds the
        // array length.
        int index = nowForce / 2;
        if (nowForce > this.arryBeats.Length)
          index = this.arryBeats.Length - 1;
        // Score grows with the square of force: force 4 gives 1 + 3 = 4, force 10 gives 21, and
        // force 11 gives 25 and counts as a full pinch.
        score = 1 + (int) ((double) 0.2f * (double) (nowForce * nowForce));
        if (score >= 25) {
          score = 25;
          ++UiTouchLive2d.totalFullTimes;
          Debug.Log("滿花：" + UiTouchLive2d.totalFullTimes);
        }
        else if (index == this.arryBeats.Length - 1)
          --index;
        GameObject child = NGUITools.AddChild(this.gameObject, this.arryBeats[index]);
        child.transform.localPosition = this.touchForceWheel.transform.localPosition;
        // The beat flies to the left of the score label, and the label is refreshed only when the
        // flight ends.
        TweenPosition tweenPosition = TweenPosition.Begin(child, 0.5f, new Vector3(this.LabelBeats.transform.localPosition.x - 125f, this.LabelBeats.transform.localPosition.y, 0.0f));
        EventDelegate.Add(tweenPosition.onFinished, new EventDelegate.Callback(this.CompleteBeats));
        UiTouchLive2d.AddTouchScore(score);
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_Level_Meter", 1, null, false, 0.0f);
        // Feedback lines appear only mid-round and only when no line is showing: under 5 counts as
        // slow, 5 to 12 as just right, 13 and up gets no line.
        if (!isTimeUp && !TouchTalkFrame.uiTouchTalkFrame.gameObject.activeSelf) {
          if (score < 5) {
            TouchTalkFrame.uiTouchTalkFrame.OpenGui(this.roleSetting.slowly);
            ++UiTouchLive2d.totalSlowTimes;
          }
          else if (score >= 5 && score <= 12)
            TouchTalkFrame.uiTouchTalkFrame.OpenGui(this.roleSetting.justOK);
        }
        // The wheel is removed only after a scoring pinch; with zero force it stays and the next
        // pinch keeps using it.
        if (this.touchForceWheel != null) {
          NGUITools.Destroy(this.touchForceWheel.gameObject);
          this.touchForceWheel = null;
        }
      }
      // A score of 3 or more moves the role to its next expression, wrapping to the first.
      if (score >= 3) {
        ++this.expIndex;
        if (this.expIndex >= this.roleSetting.arryExpressions.Length)
          this.expIndex = 0;
        RoleBig.roleBig.ChangeRoleExpression(0, this.roleSetting.arryExpressions[this.expIndex]);
      }
      RoleBig.roleBig.ClearRoleCheekParam();
      if (isTimeUp)
        return;
      LAppLive2DManager.Instance.TouchesEnded(Vector3.zero);
    } catch (Exception ex) {
      Debug.LogException(ex);
    }
  }

  /// <summary>
  /// Updates the score text and advances one phase each time the score reaches the current phase's
  /// flower count, up to phase 5.
  /// </summary>
  private void CompleteBeats() {
    int touchScore = UiTouchLive2d.getTouchScore();
    this.LabelBeatsNum.text = touchScore.ToString();
    if (this.nowPhase >= 5 || touchScore < this.phaseSetting.flowerCount)
      return;
    EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Dating_ToolTap", 1, null, false, 0.0f);
    this.ChangeRolePhase(this.nowPhase + 1);
  }

  private void UpdatePinch(Vector3 posPich1, float d, Vector3 posPich2) {
    // The first closing frame of a pinch creates the force wheel, turns on Live2D touch mode and
    // starts a Live2D touch at the lower finger.
    if (this.touchForceWheel == null) {
      LAppModel.isTouchMode = true;
      GameObject child = NGUITools.AddChild(this.gameObject, this.prefebTouchForces);
      this.touchForceWheel = child.GetComponent<TouchForce>();
      this.prePos1 = posPich1;
      this.prePos2 = posPich2;
      try {
        LAppLive2DManager.Instance.TouchesBegan(posPich1);
      } catch (Exception ex) {
        Debug.LogException(ex);
      }
    }
    if (this.touchForceWheel != null) {
      // AddForce returning true ends the pinch at once, scoring it as if the fingers lifted.
      if (this.touchForceWheel.AddForce(d))
        this.EndPinch(false);
      else {
        Vector3 worldPos1 = Camera.main.ScreenToWorldPoint(posPich1);
        this.touchForceWheel.transform.localPosition = new Vector3(worldPos1.x * 100f, worldPos1.y * 100f, 0.0f);
        // A heart is spawned each time a finger has moved 30 or more screen pixels since its last
        // heart.
        if (Vector3.Distance(this.prePos1, posPich1) >= 30.0) {
          this.prePos1 = posPich1;
          GameObject heart = UnityEngine.Object.Instantiate((UnityEngine.Object) this.prefabHeart) as GameObject;
          heart.transform.parent = this.gameObject.transform;
          heart.transform.localPosition = new Vector3(worldPos1.x * 100f, worldPos1.y * 100f, 0.0f);
        }
        if (Vector3.Distance(this.prePos2, posPich2) >= 30.0) {
          this.prePos2 = posPich2;
          Vector3 worldPos2 = Camera.main.ScreenToWorldPoint(posPich2);
          GameObject heart = UnityEngine.Object.Instantiate((UnityEngine.Object) this.prefabHeart) as GameObject;
          heart.transform.parent = this.gameObject.transform;
          heart.transform.localPosition = new Vector3(worldPos2.x * 100f, worldPos2.y * 100f, 0.0f);
        }
        try {
          LAppLive2DManager.Instance.TouchesMoved(posPich1);
        } catch (Exception ex) {
          Debug.LogException(ex);
        }
      }
    }
  }

  /// <summary>
  /// Adds a count to an existing entry with the same type and id, or appends a new entry.
  /// </summary>
  private void AddRewardItems(string itemType, string itemId, int itemCount) {
    UiTouchLive2d.RewardItemCounter one = null;
    if (this.arryRewardItems == null) {
      this.arryRewardItems = new ArrayList();
    }
    else {
      for (int index = 0; index < this.arryRewardItems.Count; ++index) {
        UiTouchLive2d.RewardItemCounter two = this.arryRewardItems[index] as UiTouchLive2d.RewardItemCounter;
        if (two.itemType == itemType && two.itemId == itemId) {
          one = two;
          one.itemCount += itemCount;
          break;
        }
      }
    }
    if (one != null)
      return;
    one = new UiTouchLive2d.RewardItemCounter();
    one.itemType = itemType;
    one.itemId = itemId;
    one.itemCount = itemCount;
    this.arryRewardItems.Add(one);
  }

  private void OnDestroy() {
    Input.multiTouchEnabled = false;
  }

  /// <summary>
  /// Keeps the stored value as score times 3: with 12 stored (score 4), adding 5 stores (4 + 5) * 3
  /// = 27, read back as 9; from -1, integer division gives 0, so the result is just score * 3.
  /// </summary>
  public static int AddTouchScore(int score) {
    UiTouchLive2d.totalTouchHearts = (int) ((double) (UiTouchLive2d.totalTouchHearts / 3) + (double) score) * 3;
    return UiTouchLive2d.totalTouchHearts;
  }

  /// <summary>
  /// Returns -1 after clearTouchScore, otherwise the stored value divided by 3.
  /// </summary>
  public static int getTouchScore() {
    if (UiTouchLive2d.totalTouchHearts < 0)
      return -1;
    return UiTouchLive2d.totalTouchHearts / 3;
  }

  public static void clearTouchScore() {
    // -1 marks a round given up, which getTouchScore reports and EntryRoom checks.
    UiTouchLive2d.totalTouchHearts = -1;
  }

  /// <summary>
  /// One reward entry, keyed by type and id, with a running count.
  /// </summary>
  private class RewardItemCounter {
    public string itemType;
    public string itemId;
    public int itemCount;
  }

  /// <summary>
  /// Round states in declaration order; Start sets Loading, then Intruduct, Teach, Normal, Pause
  /// and Result are set by the methods above.
  /// </summary>
  public enum GAME_TOUCH_STATUS {
    GameTouchLoading,
    GameTouchIntruduct,
    GameTouchTeach,
    GameTouchNormal,
    GameTouchTalk,
    GameTouchResult,
    GameTouchPause,
  }
}
