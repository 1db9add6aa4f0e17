/*
 * Runs the cookie battle screen: a battle list, a versus intro, a timed tapping contest, and a
 * result and reward step. startBattle loads both sides and plays the versus intro. The battle or
 * auto button goes through checkBattle, which saves the entry cost; StartGame starts the contest
 * only when that save's callback reports success. During play clickCookie raises the shared
 * battleBlood value, opponentAtk (run by InvokeRepeating) lowers it, and Update watches a
 * wall-clock deadline in countEndTime. When the bar fills or the deadline passes, showResult
 * grades battleBlood against battleBloodMax, and getReward saves the rewards through Save2DB
 * before the reward popup or the result buttons appear.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using EnjoyParameters;

[AddComponentMenu("Enjoy Cookie/ui/Ui Battle")]
public class UiBattle : MonoBehaviour {
	/// <summary>
	/// Set to this component in Start only when Player.myPlayer exists, and cleared in gotoRoom
	/// before the scene changes.
	/// </summary>
	public static UiBattle uiBattle;

	/// <summary>
	/// Upper bound of battleBlood, which starts at half (315) and reaches this value only on a big
	/// win. updateBar draws twice this many units, so a full bar is 1260 wide.
	/// </summary>
	private int battleBloodMax = 630;
	/// <summary>
	/// Base gain per tap before the star multiplier. For example, at star level 1 a tap adds 1.2 *
	/// 6 = 7.2.
	/// </summary>
	private int battleBarUnit = 6;
	/// <summary>
	/// Indexed by star level from BaseRecipeLV.getPraiseLv, so every index built from
	/// playerStarCnt, oppponentStarCnt and extraStar must stay within these five entries (0..4).
	/// </summary>
	private float[] baseStarMultiple = { 1f, 1.2f, 1.4f ,1.6f, 2f}; //1.2~2倍
	/// <summary>
	/// Base opponent attack interval in seconds, divided by the opponent's multiplier. Star level 2
	/// gives 2 / 1.4, about 1.43 s between attacks.
	/// </summary>
	private float atkRate = 2f; //base時間;
	/// <summary>
	/// True whenever no countdown is running: before RealStartBattle, after the result and after
	/// quitting. Update, opponentAtk and the effect methods all stop working while it is set.
	/// </summary>
	private bool isTimeUp = true;

	//full screen 
	public bool isStopEscape;
	/// <summary>
	/// Instantiated under this object by OpenBattleList, and destroyed and rebuilt on each open so
	/// that only one list exists at a time.
	/// </summary>
	public GameObject prefebBattle;
	public GameObject prefebRewardList;
	public GameObject prefebATK;
	public GameObject prefabJumpGift; //battleJump.prefab;
	public GameObject prefabRoleAnim; //roleAnimation.prefab;

	private GameObject objBattleInfo;
	private GameObject objGameScene;
	private GameObject objResultScene;
	private GameObject objIllustrate;

	private GameObject textureLightBG;

	private GameObject battle;
	private PlayerBattle battleInfo;
	private string pkType=string.Empty;
	private BaseRecipe myBattleInfo;

	private TweenScale twVsScal;

	private ArrayList rewardList;
	private ArrayList rewardDemoList;
	private ArrayList arryCompose;
	private ArrayList arryRewardItems;

	/// <summary>
	/// Only the sign of its x decides which branch places jump gifts in clickCookie.
	/// </summary>
	private Vector3 posActionItem = Vector3.zero; //jump獎勵的位置紀錄

	/// <summary>
	/// Star levels of both recipes, set in startBattle. They choose attack rate, damage and tap
	/// gain. getReward and getComposition recompute the opponent's level locally instead of reading
	/// this field.
	/// </summary>
	private int playerStarCnt=0;
	private int oppponentStarCnt=0;

	/// <summary>
	/// Tap counter reset in StartGame; every tenth tap rolls extra action-item rewards.
	/// </summary>
	private int clickCnt = 0;
	/// <summary>
	/// 0 for a fresh battle, 1 after a paid continue. It shifts the player's multiplier index up by
	/// one and, when the opponent outranks the player, the opponent's index down by one.
	/// </summary>
	private int extraStar=0;
	/// <summary>
	/// Tug-of-war value: taps add to it and opponent attacks subtract from it. opponentAtk keeps it
	/// at 1 or more, and clickCookie caps it at battleBloodMax.
	/// </summary>
	private float battleBlood=0;
	private bool isAnimShow = false;
	private bool isCanContinue = true;
	private bool isShowContinueUi = false;
	/// <summary>
	/// Running total of action-item drops from tapping, merged per itemType and itemId by
	/// AddRewardItems and added to the win reward in getReward.
	/// </summary>
	private class RewardItemCounter
	{
		public string itemType;
		public string itemId;
		public int itemCount;
	}

	private UIButton btnContinue;
	private UIButton btnBackRoom;
	private UIButton btnPause;
	private UILabel labelTimeInfo;
	private UITexture playerBattleDemo;
	private UITexture opponentBattleDemo;
	/// <summary>
	/// Wall-clock end of the contest. Because it follows DateTime.Now and not Time.timeScale, every
	/// pause or continue has to move it forward by the time spent waiting.
	/// </summary>
	private DateTime? countEndTime;

	//屏幕info
	private GameObject battlePlayerInfo;
	private GameObject battleOpponentInfo;

	private UITexture textureVS;

	/// <summary>
	/// Either "normal" (player taps, full duration) or "auto" (simulated taps, one fifth of the
	/// duration). Many branches compare against these exact strings.
	/// </summary>
	private string pkState = string.Empty;
	/// <summary>
	/// Flat bonus added to each tap in auto mode, (playerStarCnt - oppponentStarCnt) * 2. It is
	/// negative when the opponent has more stars and 0 in normal mode.
	/// </summary>
	private int extraAutoBlood = 0;


	/// <summary>
	/// Moment a pause or continue prompt began. The time elapsed since then is added to
	/// countEndTime on resume.
	/// </summary>
	private DateTime tempTime;
	private bool isPause=false;
	private bool isOpponentAtk=false;
	private bool isPlayerAtk=false;

	/// <summary>
	/// Tween placed on the camera while a shake plays; removeShake destroys it and sets this to
	/// null.
	/// </summary>
	private TweenPosition guiCamTwPos;
	private GameObject guiCam;

	/// <summary>
	/// Clears old escape handlers, finds the three battle panels by name, anchors their top and
	/// bottom bars to the screen height, and wires the buttons once. It opens the battle list only
	/// when a player is already loaded.
	/// </summary>
	void Start () {
        EnjoyEscape.arrayEscapeClear();

		guiCam = GameObject.Find ("Camera");

		objBattleInfo = GameObject.Find ("UiBattleInfo"); //戰鬥資訊
		objGameScene = GameObject.Find ("UiBattleGameScene");//遊戲畫面
		objResultScene = GameObject.Find ("UiBattleGameResult");//結算畫面

		textureLightBG = GameObject.Find ("TextureLightBG");

		battlePlayerInfo = EnjoyGameObject.getChildGameObject (objBattleInfo, "BattleInfo/BattlePlayerInfo");
		battleOpponentInfo = EnjoyGameObject.getChildGameObject (objBattleInfo, "BattleInfo/BattleOpponentInfo");
		textureVS = EnjoyGameObject.GetComponent<UITexture> (objBattleInfo, "TextureVS");



		//==========objBattleInfo==============
		//上方
		GameObject topBtn = EnjoyGameObject.getChildGameObject (objBattleInfo, "BattleInfoTop");
		// Keeps the bar 120 units below the top edge whatever the screen height; the other anchors
		// in this method work the same way.
		topBtn.transform.localPosition = new Vector2(0 , ScreenScale.screenHeight / 2 - 120);
		UIButton closeBtn = EnjoyGameObject.GetComponent<UIButton>(topBtn,"BtnClose");
		EventDelegate.Add (closeBtn.onClick, clickOpenBattleList);

		//下方
		GameObject buttomBtn = EnjoyGameObject.getChildGameObject (objBattleInfo, "BattleInfoButtom");
		buttomBtn.transform.localPosition = new Vector2(0 , -ScreenScale.screenHeight / 2 + 100);

		//==========objGameScene===============
		//上方
		GameObject topGameBtn = EnjoyGameObject.getChildGameObject (objGameScene, "TextureGameTop");
		btnPause = EnjoyGameObject.GetComponent<UIButton>(topGameBtn, "BtnClose");
		EventDelegate.Add (btnPause.onClick, clickPause);
		topGameBtn.transform.localPosition = new Vector2(0 , ScreenScale.screenHeight / 2 - 220);

		//下方提示
		GameObject buttomGameBtn = EnjoyGameObject.getChildGameObject (objGameScene, "TextureGameInfo");
		buttomGameBtn.transform.localPosition = new Vector2(0 , -ScreenScale.screenHeight / 2 + 100);
		labelTimeInfo = EnjoyGameObject.GetComponent<UILabel>(buttomGameBtn, "LabelInfo");

		UIButton iBtn = EnjoyGameObject.GetComponent<UIButton> (objBattleInfo, "BtnIllustrate");
		// The auto button is wired only when the stored ART/DailyQuest count is above zero.
		// Otherwise it gets a different texture and loses its scale effect, and no click handler
		// is attached.
		if (Storage.GetStorageCount ("ART", "DailyQuest") > 0) {
			EventDelegate.Add (iBtn.onClick, clickAutoPk);
		} else {
			UITexture iTexture = iBtn.gameObject.GetComponent<UITexture>();
			iTexture.mainTexture = Resources.Load("Ui/UiBtn/Button_Board_005") as Texture2D; 
			NGUITools.Destroy (iBtn.gameObject.GetComponent<UIButtonScale>());
		}

		playerBattleDemo = EnjoyGameObject.GetComponent<UITexture>(objGameScene, "PlayerBattleDemo");
		opponentBattleDemo = EnjoyGameObject.GetComponent<UITexture>(objGameScene, "PlayerOpponentDemo");

		//鐵齒繼續
			btnContinue = EnjoyGameObject.GetComponent<UIButton>(objResultScene, "BtnContinue");
			UILabel buttonContinue = EnjoyGameObject.GetComponent<UILabel>(btnContinue.gameObject, "LabelContinue");
			buttonContinue.text = AllTag.ButtonContinueBattle;
			EventDelegate.Add (btnContinue.onClick, clickContinue);

			btnBackRoom = EnjoyGameObject.GetComponent<UIButton>(objResultScene, "BtnBackRoom");
			UILabel buttonBackRoom = EnjoyGameObject.GetComponent<UILabel>(btnBackRoom.gameObject, "LabelInfo");
			buttonBackRoom.text = AllTag.ButtonBattleBackRoom;
			EventDelegate.Add (btnBackRoom.onClick, clickCloseGui);


		UITexture textureTitle = EnjoyGameObject.GetComponent<UITexture> (topBtn, "BattleTitle");
		if (Global.Language == SystemLanguage.Japanese) {
			textureTitle.mainTexture = Resources.Load("Ui/Battle/BattleTitle_JPDither")as Texture2D;
		} else {
			textureTitle.mainTexture = Resources.Load("Ui/Battle/BattleTitleDither")as Texture2D;
		}


		// Assigning the static instance here, and not in Awake, means other code sees
		// UiBattle.uiBattle as null until a player exists.
		if (Player.myPlayer != null) {
			uiBattle = this;
			OpenBattleList ();
		}

		//====
		UiRoom.fromWhere = UiRoom.FromWhere.FromBattle;
	}

	/// <summary>
	/// Freezes the contest. Setting Time.timeScale to 0 halts the InvokeRepeating attacks and the
	/// tweens, while tempTime records when the pause began so quitGmae can extend the wall-clock
	/// deadline afterwards.
	/// </summary>
	private void clickPause(){
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);

		isPause = true;
		tempTime = DateTime.Now;
		// The running shake is cut short and the camera reset, so it does not stay offset while
		// the game is frozen.
		StopCoroutine ("WaitAndRemoveShake");
		removeShake ();

		//暫時停止場景
		Time.timeScale = 0f;

		if(UiPopMsg.uiPopMsg!=null){
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.BattleQuitGame , AllTag.BattleQuitGameTip , AllTag.ButtonOK , AllTag.ButtonCancel , quitGmae);
		}

	}

	/// <summary>
	/// Popup callback for the pause dialog; sel is 1 for the confirm button. Time scale is restored
	/// on both branches before anything else runs.
	/// </summary>
	private void quitGmae(int sel){
		isPause = false;
		Time.timeScale = 1f;
		// Quitting marks time up and cancels every invoke and coroutine so no attack or timer
		// fires later. Resuming instead moves the deadline by the pause length; a 4 s pause pushes
		// countEndTime 4 s later.
		if (sel == 1) {
            EnjoyMusic.SetMusic("main", Player.myPlayer.storyId, true);

			btnPause.gameObject.SetActive(false);
			isTimeUp = true;
			StopAllCoroutines();
			//直接移掉的coroutine
			CancelInvoke();
			removeShake();

			//back to roomPack
			textureLightBG.SetActive (false);
			objResultScene.SetActive (true);

			continuToBattleList();

		} else {
			//deal resume time
			countEndTime = countEndTime+=(DateTime.Now - tempTime);
		}
	}



	private void warnState()
	{
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SPMini_SFX_Count_down", 1);
	}

	/// <summary>
	/// Runs the countdown only while a contest is live and not paused. Setting isPause before
	/// showContinue, or isTimeUp in showResult, is what keeps the expiry branch from running again
	/// on the next frame.
	/// </summary>
	void Update () {


		if (!isTimeUp && !isPause) {

			TimeSpan timeContinueSpan;
			BaseStoreItem battleContinueInfo;

			// The cast from the nullable difference assumes countEndTime was set, which
			// RealStartBattle does before clearing isTimeUp.
			timeContinueSpan = (TimeSpan)(countEndTime - DateTime.Now);

			// Starts the countdown beep once when fewer than 5 s remain; the IsInvoking check
			// keeps a second repeating invoke from being added on each later frame. The beep plays
			// 0.2 s later and then every 2.5 s.
			if (timeContinueSpan.TotalSeconds < 5 && !IsInvoking ("warnState")) {
				InvokeRepeating ("warnState",0.2f,2.5f);
			}

			if (timeContinueSpan.TotalSeconds < 0) {
				labelTimeInfo.text = "00:00";
			} else {
				// "{0:00.00}" with '.' swapped for ':' turns 12.345 s into "12:35". Auto mode
				// shows five times the real remaining time because its contest is one fifth as
				// long, so both modes count down from the same figure.
				if (pkState == "normal") {
					labelTimeInfo.text = string.Format ("{0:00.00}", timeContinueSpan.TotalSeconds).Replace (".", ":");
				} else {
					labelTimeInfo.text = string.Format ("{0:00.00}", timeContinueSpan.TotalSeconds * 5).Replace (".", ":");
				}
			}

			// When the deadline passes, every scheduled attack, beep and auto tap is stopped
			// before the outcome is decided.
			if (countEndTime < DateTime.Now) {
				StopCoroutine ("WaitAndRemoveShake");
				CancelInvoke ("opponentAtk");
				CancelInvoke ("playerAtkBack");
				CancelInvoke ("warnState");
				CancelInvoke ("autoPK");

				removeShake ();

				// A continue is offered only when the player can pay the store price, continues
				// are still allowed (one per battle, never during the tutorial), the mode is
				// normal and the bar is not full. Otherwise the result shows at once.
				battleContinueInfo = BaseStoreItem.getItemByTypeTypeId ("ART", "BattleContinue", 1);
				if (!Player.myPlayer.IsEnoughPrice (battleContinueInfo.currency, battleContinueInfo.price)) {
					isCanContinue = false;
				}
				//新手不能continue
				if (isCanContinue && pkState == "normal" && battleBlood < battleBloodMax) {
					//make time up
					isPause = true;
					tempTime = DateTime.Now;
					Time.timeScale = 1f;
					showContinue ();
				} else {
					showResult ();
				}
			}
		}
	}

	/// <summary>
	/// Shows the continue prompt. isShowContinueUi keeps a full bar in clickCookie from jumping to
	/// the result while the prompt is open.
	/// </summary>
	private void showContinue()
	{
		isStopEscape = true;
		isShowContinueUi = true;

		BaseStoreItem battleContinueInfo = BaseStoreItem.getItemByTypeTypeId ("ART", "BattleContinue", 1);

		int battleContinueTicketCnt = Storage.GetStorageCount (battleContinueInfo.type,battleContinueInfo.id);

		// With a continue ticket stored, the confirm button reads OK. Without one it shows the
		// currency and price joined by an underscore, which signals a paid continue.
		if (battleContinueTicketCnt > 0) {
			if(UiBattleContinue.uiBattleContinue!=null){
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
                UiBattleContinue.uiBattleContinue.PopAsk (AllTag.ButtonOK, AllTag.ButtonNo, clickContinuGame);
			}
		} else {
			if(UiBattleContinue.uiBattleContinue!=null){
                EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
                UiBattleContinue.uiBattleContinue.PopAsk (battleContinueInfo.currency+"_"+battleContinueInfo.price, AllTag.ButtonNo, clickContinuGame);
			}
		}
	}

	/// <summary>
	/// Continue prompt callback; sel 1 means accept. Accepting saves the cost, and continuGame runs
	/// only after the save succeeds. Declining ends the battle through showResult.
	/// </summary>
	private void clickContinuGame(int sel)
	{
		//替代原生選單
		isShowContinueUi = false;

		if (sel == 1) {

			BaseStoreItem battleContinueInfo = BaseStoreItem.getItemByTypeTypeId ("ART", "BattleContinue", 1);
			if (battleContinueInfo != null) {

				// Cleared before the save, so a second expiry in the same battle goes straight to
				// the result.
				isCanContinue = false;

				int battleContinueTicketCnt = Storage.GetStorageCount (battleContinueInfo.type,battleContinueInfo.id);
				string saveSubject = string.Empty;
			
				RewardObject rewardObject = new RewardObject();
				// With a ticket, the ticket is spent; otherwise coins equal to the store price are
				// deducted. Both branches grant the ITEM/BattleContinue entry.
				if (battleContinueTicketCnt > 0) {
					saveSubject = "BattleContinuTicket";
					//continue
					rewardObject.PushRewardItem ("ITEM", "BattleContinue", 1);
					//扣ticket
					rewardObject.PushRewardItem ("ART", "BattleTicket", -1);
				
				} else {
					saveSubject = "BattleContinuCoin";
					//continue
					rewardObject.PushRewardItem ("ITEM", "BattleContinue", 1);
					//扣coin
					rewardObject.PushRewardItem ("VAR", "Coin", -(battleContinueInfo.price));
				}
			
				// Attacks are cancelled again here, so the save round trip can't let the opponent
				// act before continuGame reschedules them.
				if (rewardObject != null) {
					Time.timeScale = 1f;
					CancelInvoke ("opponentAtk");
					CancelInvoke ("playerAtkBack");
					Save2DB.SaveRewardObject (saveSubject, false, rewardObject.arryItems , continuGame, true);
				}
			}
		}else{
			// Declining clears the pause and sets time up before showResult, so Update will not
			// re-enter the expiry branch.
			isTimeUp = true;
			isPause = false;
			CancelInvoke ("opponentAtk");
			CancelInvoke ("playerAtkBack");
			showResult ();
			Time.timeScale = 1f;
		}
	}

	/// <summary>
	/// Save callback for a paid continue; any resultCode other than 1 leaves the game paused on the
	/// prompt.
	/// </summary>
	private void continuGame(int resultCode , string descript)
	{
		if (resultCode != 1) {
			return;
		}

		// From now on the player taps with the next multiplier up, and an opponent who outranks
		// the player attacks with the next one down.
		extraStar = 1;
		// Same interval formula as StartGame's normal mode.
		InvokeRepeating("opponentAtk",atkRate / baseStarMultiple [oppponentStarCnt], atkRate / baseStarMultiple [oppponentStarCnt]);
		Invoke ("playerAtkBack", 0.7f);
		// Adds both the time the prompt was open and BaseParameters.battleContinueTime seconds to
		// the deadline. For example, 6 s on the prompt plus a 10 s continue moves the end 16 s
		// later.
		countEndTime = countEndTime+=((DateTime.Now - tempTime)+new TimeSpan(0,0,0,BaseParameters.battleContinueTime));
		isPause = false;
	}

	/// <summary>
	/// Entry point for a chosen opponent. The order matters: setBattleInfo reads myBattleInfo and
	/// battleInfo, and initSet resets positions before firstView tweens them in.
	/// </summary>
	public void startBattle(PlayerBattle battleInfo,string pkType)
	{
		this.pkType = pkType;
		myBattleInfo = BaseRecipe.getBattleRecipe ();
		this.battleInfo = battleInfo;
		setBattleInfo ();

		initSet ();

		if (battle != null) {
			NGUITools.Destroy (battle);
		}

		objBattleInfo.SetActive (true);
        EnjoyEscape.addEscapeEvent(clickOpenBattleList);
		// Star levels are read after initSet, so the damage and reward code in this battle use
		// these two values.
		playerStarCnt = BaseRecipeLV.getPraiseLv (myBattleInfo.praise);
		oppponentStarCnt = BaseRecipeLV.getPraiseLv (battleInfo.recipePraise);

		firstView ();
	}

	/// <summary>
	/// Close button on the versus screen: drops the top escape handler before rebuilding the list.
	/// </summary>
	private void clickOpenBattleList(){
        EnjoyEscape.eventRemove();
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);
		OpenBattleList ();
	}


	/// <summary>
	/// Showing activates all four panels. Hiding only deactivates the ones that are currently
	/// active in the hierarchy.
	/// </summary>
	private void setBgObjState(bool isShow)
	{
		if (isShow) {
			objBattleInfo.SetActive (true);
			objGameScene.SetActive (true);
			objResultScene.SetActive (true);
			textureLightBG.SetActive (true);
		} else {
			if (objBattleInfo.activeInHierarchy) {
				objBattleInfo.SetActive (false);
			}
			if (objGameScene.activeInHierarchy) {
				objGameScene.SetActive (false);
			}
			if (objResultScene.activeInHierarchy) {
				objResultScene.SetActive (false);
			}
			if (textureLightBG.activeInHierarchy) {
				textureLightBG.SetActive (false);
			}
		}

	}

	/// <summary>
	/// Rebuilds the battle list prefab and hides every battle panel. Escape on the list closes the
	/// whole screen through CloseGui.
	/// </summary>
	private void OpenBattleList(){

		isStopEscape = false;
		setBgObjState (false);

		if (battle != null) {
			NGUITools.Destroy (battle);
		}
		battle = NGUITools.AddChild (this.gameObject, prefebBattle);
		
		GameObject battleContent = EnjoyGameObject.getChildGameObject(battle,"Scroll View/Contents");
		// The scroll contents start one screen height below view.
		battleContent.transform.localPosition = new Vector2(0, -ScreenScale.screenHeight);
		
		UILabel label = EnjoyGameObject.GetComponent<UILabel>(battle,"LabelSeparate");
		label.text = AllTag.BattleSubPlayerList;
		
		float labelY = 0f;
		
		//==================關閉 btn==========================
		UIButton closeButton = EnjoyGameObject.GetComponent<UIButton>(battle,"BtnClose");
		EventDelegate.Add (closeButton.onClick, new EventDelegate.Callback (CloseGui));
		
		//==============================================//
		
        EnjoyEscape.addEscapeEvent(CloseGui);

		UITexture background = EnjoyGameObject.GetComponent<UITexture>(battle,"BattleBackground");
		if (background != null) {
			background.transform.localPosition = new Vector3 (0, labelY, 0);
			
			// The list background slides up from one screen height below to y 0 over 0.5 s.
			TweenPosition tween = TweenPosition.Begin(background.gameObject,0.5f,new Vector3(0,labelY,0));
			tween.from = new Vector3(0,-ScreenScale.screenHeight,0);
			tween.animationCurve = AnimationCurve.EaseInOut(0f,0.1f,0.8f,1f);
		} 
		

	}



	//battle init
	private void initSet(){

		// Resets the screen to the state before the intro: sprites and cookie info sit 600 units
		// off each side for uiPlayerInfoEffect to slide in, and buttons sit at x ±500 for
		// firstView.
		setBgObjState (true);

		//==============
		//TextureVS
		textureVS.enabled = false;

		//targetPlayer
		UITexture playerDemo = EnjoyGameObject.GetComponent<UITexture>(battlePlayerInfo, "PlayerDemo");
		playerDemo.transform.localPosition = new Vector2 (-600f, 190f);
		//BattleInfo
		GameObject battlePlayerCookieInfo = EnjoyGameObject.getChildGameObject(battlePlayerInfo, "CookieInfo");
		battlePlayerCookieInfo.transform.localPosition = new Vector2(-600f, 0f);

		//targetOpponent
		UITexture playerOpponentDemo = EnjoyGameObject.GetComponent<UITexture>(battleOpponentInfo, "PlayerDemo");
		playerOpponentDemo.transform.localPosition = new Vector2 (600f, 190f);
		//BattleInfo
		GameObject battleOpponentCookieInfo = EnjoyGameObject.getChildGameObject(battleOpponentInfo, "CookieInfo");
		battleOpponentCookieInfo.transform.localPosition = new Vector2(600f, 0f);

		//iBBtn
		UIButton iBattlebtn = EnjoyGameObject.GetComponent<UIButton> (objBattleInfo, "BtnIllustrate");
		// Parked off to the side; firstView tweens it to -130.
		iBattlebtn.transform.localPosition = new Vector2 (-500f, -250f);
		UILabel iBtnLabel = EnjoyGameObject.GetComponent<UILabel> (iBattlebtn.gameObject, "LabelInfo");
		iBtnLabel.text = AllTag.BattleAuto;

		//OKBtn
		UIButton btnBattle = EnjoyGameObject.GetComponent<UIButton> (objBattleInfo, "BtnBattle");
		btnBattle.transform.localPosition = new Vector2 (500f, -250f);
		// Re-added for each battle because checkBattle removes it to block a second entry payment.
		EventDelegate.Add (btnBattle.onClick, clickBattle);
		UILabel btnOkLabel = EnjoyGameObject.GetComponent<UILabel> (btnBattle.gameObject, "LabelInfo");
		btnOkLabel.text = AllTag.BattleBtn;

		//獲獎label
		GameObject labelRewardListLabel = EnjoyGameObject.getChildGameObject(objBattleInfo,"BattleInfoButtom");
		UILabel labelRewardList = EnjoyGameObject.GetComponent<UILabel>(labelRewardListLabel,"LabelInfo");
		labelRewardList.text = AllTag.BattleRewardListTitle;

		//鐵齒繼續
		btnContinue.gameObject.SetActive (false);
		//回主餐廳
		btnBackRoom.gameObject.SetActive (false);

		// Integer division gives 315, the neutral midpoint: finishing above it wins, at or below
		// it loses.
		battleBlood = battleBloodMax / 2;

		textureLightBG.SetActive (true);

		objBattleInfo.SetActive (false);
		objGameScene.SetActive (false);
		objResultScene.SetActive (false);

		// Clears the per-battle flags, the continue bonus and the tap rewards left over from the
		// previous battle.
		isTimeUp = true;
		isCanContinue = true;
		isAnimShow = false;
		isShowContinueUi = false;

		extraStar = 0;
		arryRewardItems = null;
	}


	//建立戰鬥資料
	private void setBattleInfo(){
		// Fills the versus panel with both portraits, cookie textures, names and star ratings,
		// then rebuilds the reward preview.
		objBattleInfo.SetActive (true);
        EnjoyEscape.addEscapeEvent(clickOpenBattleList);

		//Vs畫面label值資訊
		UITexture playerDemo = EnjoyGameObject.GetComponent<UITexture>(battlePlayerInfo, "PlayerDemo");
		// The player's portrait is chosen by the first entry of Player.myPlayer.arryMasters; the
		// opponent's by battleInfo.storyId.
		playerDemo.mainTexture = Resources.Load("Ui/Battle/"+Player.myPlayer.arryMasters[0]+"Dither")as Texture2D;

		GameObject battlePlayerCookieInfo = EnjoyGameObject.getChildGameObject(battlePlayerInfo, "CookieInfo");
		UITexture battlePlayerCookieInfoDemo = EnjoyGameObject.GetComponent<UITexture>(battlePlayerCookieInfo, "CookieDemo");
		battlePlayerCookieInfoDemo.mainTexture = EnjoyAsset.GetTexture ("Cookie", myBattleInfo.id);
		UILabel  battlePlayerRecipeInfo = EnjoyGameObject.GetComponent<UILabel> (battlePlayerCookieInfo, "LabelInfo");
		battlePlayerRecipeInfo.text = myBattleInfo.name;

		//target 星星計數
		float myPraiseStar = BaseRecipeLV.getPraiseStar (myBattleInfo.praise);
		// The 80 passed to both showPraise calls is the same for each side.
		UiStar targetStar = EnjoyGameObject.GetComponent<UiStar> (battlePlayerCookieInfo, "UiStar");
		targetStar.showPraise (myPraiseStar , 80 , false);

		//==================================
		//=========
		UITexture playerOpponentDemo = EnjoyGameObject.GetComponent<UITexture>(battleOpponentInfo, "PlayerDemo");
		playerOpponentDemo.mainTexture = Resources.Load("Ui/Battle/Op"+battleInfo.storyId+"Dither")as Texture2D;
		
		GameObject battleOpponentCookieInfo = EnjoyGameObject.getChildGameObject (battleOpponentInfo, "CookieInfo");
		UITexture battleOpponentCookieInfoDemo = EnjoyGameObject.GetComponent<UITexture> (battleOpponentCookieInfo, "CookieDemo");
		battleOpponentCookieInfoDemo.mainTexture = EnjoyAsset.GetTexture ("Cookie", battleInfo.recipeId);
		UILabel  battleOpponentCookieInfoName = EnjoyGameObject.GetComponent<UILabel> (battleOpponentCookieInfo, "LabelInfo");
		battleOpponentCookieInfoName.text = battleInfo.recipeName;
		
		//opponent target 星星計數
		float oppPraiseStar = BaseRecipeLV.getPraiseStar (battleInfo.recipePraise);
		UiStar oppTargetStar = EnjoyGameObject.GetComponent<UiStar> (battleOpponentCookieInfo, "UiStar");
		oppTargetStar.showPraise (oppPraiseStar , 80 , false);
		
		//獎勵清單
		if (rewardDemoList != null) {
			// The preview icons from the previous battle are destroyed before setRewardList
			// creates new ones.
			for (int i = 0; i < rewardDemoList.Count; i++) {
				Destroy ((GameObject)rewardDemoList [i]);
			}
		}
		setRewardList();
		
	}

	/// <summary>
	/// Invoked once, 1.4 s into firstView, to reveal the VS texture that initSet hid; the same
	/// delay starts its fade and scale tweens.
	/// </summary>
	void ShowVS(){
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Words", 1);
		CancelInvoke ("ShowVS");
		textureVS.enabled = true;
	}
	//first view
	private void firstView(){
        // Runs the intro: both sides slide in, VS appears at 1.4 s and bounces once its scale
        // tween ends, then at 2.1 s the two buttons bounce in toward x ±130.
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Animation", 1);
		//錢幣效果
		uiPlayerInfoEffect(battlePlayerInfo);
		uiPlayerInfoEffect(battleOpponentInfo);

		// Uses the same 1.4 s delay as the alpha and scale tweens below, so the texture becomes
		// visible as they start.
		Invoke ("ShowVS", 1.4f);
		TweenAlpha tweenAlpha = TweenAlpha.Begin(this.textureVS.gameObject,0.3f ,1);
		tweenAlpha.from = 0.2f;
		tweenAlpha.delay = 1.4f;
		twVsScal = TweenScale.Begin (this.textureVS.gameObject, 0.3f, new Vector2(1, 1));
		twVsScal.from = new Vector2 (4, 4);
		twVsScal.delay = 1.4f;
		EventDelegate.Add (twVsScal.onFinished, VSBounce);

		//OK
		UIButton iBattlebtn = EnjoyGameObject.GetComponent<UIButton> (objBattleInfo, "BtnIllustrate");
		TweenPosition iBattlebtnTween = TweenPosition.Begin(iBattlebtn.gameObject,0.2f,new Vector2(-130f , -250f));
		iBattlebtnTween.method = UITweener.Method.BounceIn;
		iBattlebtnTween.from = new Vector2(-400f, -250f);
		iBattlebtnTween.delay = 2.1f;

		UIButton iBattleBtn = EnjoyGameObject.GetComponent<UIButton> (objBattleInfo, "BtnBattle");
		TweenPosition iBattleBtnTween = TweenPosition.Begin(iBattleBtn.gameObject,0.2f,new Vector2(130f , -250f));
		iBattleBtnTween.method = UITweener.Method.BounceIn;
		iBattleBtnTween.from = new Vector2(400f, -250f);
		iBattleBtnTween.delay = 2.1f;
	}


	//VS動畫
	private void VSBounce(){
		// Detached first so the follow-up bounce on the same texture doesn't call back into this
		// method when it ends.
		EventDelegate.Remove (twVsScal.onFinished, VSBounce);
		twVsScal = TweenScale.Begin (textureVS.gameObject, 0.2f, new Vector2(1, 1));
		twVsScal.delay = 0f;
		twVsScal.from = new Vector2 (1.3f, 1.3f);
		twVsScal.method = UITweener.Method.BounceIn;
	}

	/// <summary>
	/// The first time, the auto-battle explanation is shown and autoPK runs only if confirmed.
	/// Later taps start auto mode directly.
	/// </summary>
	private void clickAutoPk(){
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		
		// PlayerPrefs.GetInt returns 0 when the key was never stored, so a new install takes the
		// popup branch.
		int showedPkMsg = PlayerPrefs.GetInt ("IsShowedPkMsg");


		if (showedPkMsg == 1) {
			autoPK(1);
		} else {
			// The flag is stored before the answer is known, so the message appears only once even
			// when it is cancelled.
			PlayerPrefs.SetInt("IsShowedPkMsg",1);
			if(UiPopMsg.uiPopMsg!=null){
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.MessageSubject , AllTag.BattleAutoPKMsg , AllTag.ButtonOK , AllTag.ButtonCancel , autoPK);
			}
		}
	}


	/// <summary>
	/// Popup callback; only sel 1 starts the auto battle.
	/// </summary>
	private void autoPK(int sel){
		if (sel == 1) {
			pkState = "auto";
			checkBattle ();
		}
	}

	private void clickCloseIll(){
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);
		if (objIllustrate != null) {
			Destroy (objIllustrate);
		}
	}
	/// <summary>
	/// Starts a normal battle where the player taps. checkBattle then handles payment.
	/// </summary>
	public void clickBattle(){
		pkState = "normal";
		checkBattle ();
	}

	//檢查次數是否夠扣
	private void checkBattle(){
		//移除btn操作
		UIButton iBattlebtn = EnjoyGameObject.GetComponent<UIButton> (objBattleInfo, "BtnBattle");
		// Removing the handler stops repeated taps from paying the entry cost twice; initSet
		// re-adds it for the next battle.
		EventDelegate.Remove (iBattlebtn.onClick, clickBattle);

        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Start", 1);

		UiLoading.Beginning("alpha",null);

		//info setting
		string subject = string.Empty;
		
		// A stored battle ticket is spent first. Only when none remain does pkType, passed to
		// startBattle, decide between watching an ad and paying coins.
		int battleTicketCnt = Player.myPlayer.UpdateBattleTicket();
		
		RewardObject rewardObject = new RewardObject();
		if (battleTicketCnt > 0) {
			subject = "BattleTicket";
			rewardObject.PushRewardItem("ART", "BattleTicket", -1);
			rewardObject.PushRewardItem ("ART","BattleTimes",1);
			rewardObject.PushRewardItem ("ACHIEVE","Ach1301",1);
		} else {
			
			// A Coin entry pushes its three items only when the store entry exists. Any other
			// pkType leaves subject empty and the item list empty.
			switch (pkType) {
			case "WatchAD":
				subject = "BattleWatchAD";
				rewardObject.PushRewardItem ("ART","BattleTimes",1);
				rewardObject.PushRewardItem ("ART","WatchAD",1);
				rewardObject.PushRewardItem ("ACHIEVE","Ach1301",1);
				break;
			case "Coin":
				subject = "BattleCoin";
				BaseStoreItem item = BaseStoreItem.getItemByTypeTypeId("ART","BattleTicket",1);
				if(item!=null){
					rewardObject.PushRewardItem ("ART","BattleTimes",1);
					rewardObject.PushRewardItem ("ACHIEVE","Ach1301",1);
					rewardObject.PushRewardItem ("VAR",item.currency , -item.price);
				}
				break;
			}
		}
		
		// StartGame is the save callback, so the contest begins only after the payment is
		// recorded.
		if (rewardObject != null) {
			Save2DB.SaveRewardObject (subject, false, rewardObject.arryItems, StartGame , true);
		}
		

	}
	//開始遊戲
	private void StartGame(int resultCode , string descript){
		// Continues only on resultCode 1; on any other code the screen stays on the versus panel.
		if (resultCode != 1) {
			return;
		}
        EnjoyMusic.SetMusic("main", "SP_BGM_Battle_game", true);


		objBattleInfo.SetActive (false);
		objGameScene.SetActive (true);

		//新手不能暫停 
		if (UiNewHand.uiNewHand != null) {
			// During the tutorial the pause button is hidden and continues are disabled.
			btnPause.gameObject.SetActive(false);
			isCanContinue = false;
		} else {
			btnPause.gameObject.SetActive(true);
			isCanContinue = true;
		}

		clickCnt = 0;
		
		//targetPlayer setting
		playerBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+Player.myPlayer.arryMasters[0]+"_BattleDither")as Texture2D;
		//opponentPlayer setting
		opponentBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+battleInfo.storyId+"_OpBattleDither")as Texture2D;
		
		
		//playerName
		UILabel playerName = EnjoyGameObject.GetComponent<UILabel> (objGameScene, "LabelPlayerName");
		UILabel oppponentName = EnjoyGameObject.GetComponent<UILabel> (objGameScene, "LabelOpponentName");
		playerName.text = Member.myMember.firstname;
		oppponentName.text = battleInfo.firstname;
		
		//init setting 
		setGameSceneVisible(string.Empty);

		// In the tutorial the label shows the full duration and this method doesn't start the
		// timer. isTimeUp stays true, so Update and opponentAtk stay idle until RealStartBattle
		// runs.
		if (UiNewHand.uiNewHand != null) {
			UILabel newHandTime = EnjoyGameObject.GetComponent<UILabel>(objGameScene , "LabelInfo");
			newHandTime.text = string.Format ("{0:00.00}", BaseParameters.battleTime).Replace (".", ":");
		} else {
			RealStartBattle();
		}

		//ready to battle
		float atkFast = UnityEngine.Random.Range (3.0f, 5.0f);

		// Normal mode attacks every atkRate / multiplier seconds. Auto mode divides that by a
		// random 3–5, so with star level 0 and atkFast 4 the opponent hits every 0.5 s.
		if (pkState == "normal") {
			InvokeRepeating ("opponentAtk",atkRate / baseStarMultiple [oppponentStarCnt], atkRate / baseStarMultiple [oppponentStarCnt]);
		} else if(pkState == "auto"){
			InvokeRepeating ("opponentAtk",atkRate / baseStarMultiple [oppponentStarCnt]/atkFast, atkRate / baseStarMultiple [oppponentStarCnt]/atkFast);
		}
		updateBar ();
		
		UITexture cookieBtnTexture = EnjoyGameObject.GetComponent<UITexture>(objGameScene, "TextureCookie");
		cookieBtnTexture.mainTexture = EnjoyAsset.GetTexture ("Cookie", myBattleInfo.id);
		//clickCookie
		if (pkState == "normal") {
			extraAutoBlood = 0;
			UIButton cookieBtn = EnjoyGameObject.GetComponent<UIButton> (objGameScene, "TextureCookie");
			if (cookieBtn != null) {
				EventDelegate.Add (cookieBtn.onClick, clickCookie);
			}
		} else {
			// In auto mode taps are simulated every 0.07–0.09 s instead of waiting for cookie
			// clicks. Star level 3 against 1 adds 4 to every tap.
			extraAutoBlood = (playerStarCnt - oppponentStarCnt) * 2;
			

			float autoPkTime = UnityEngine.Random.Range (0.07f,0.09f);
			InvokeRepeating ("autoPK",autoPkTime , autoPkTime);
		}
		
		
	}

	/// <summary>
	/// Called repeatedly by InvokeRepeating in auto mode; each call is one simulated tap.
	/// </summary>
	private void autoPK(){
		clickCookie();
	}

	/// <summary>
	/// Starts the wall-clock countdown and makes escape act as pause. Auto mode gets
	/// BaseParameters.battleTime / 5 seconds (integer division), so 30 would give 6.
	/// </summary>
	public void RealStartBattle(){
        EnjoyEscape.addEscapeEvent(clickPause);

		isTimeUp = false;

		if (pkState == "normal") {
			countEndTime = (DateTime?)(System.DateTime.Now + new System.TimeSpan (0, 0, 0, BaseParameters.battleTime));
		} else if (pkState == "auto") {
			countEndTime = (DateTime?)(System.DateTime.Now + new System.TimeSpan (0, 0, 0, BaseParameters.battleTime/5));
		}

	}


	//battle
	private void opponentAtk(){
		// Hits only while a live deadline exists, so invokes still queued after time up do
		// nothing.
		if (countEndTime != null && !isTimeUp ) {
			
			//扣血
			
			if (oppponentStarCnt >= playerStarCnt) {
				// Gap between the two multipliers. An opponent who outranks the player hits harder
				// by that gap on top of the 0.5 factor.
				float battleGap = baseStarMultiple [oppponentStarCnt] - baseStarMultiple [playerStarCnt];
				
				//extraStar=1 is continue for twice
				if(oppponentStarCnt > playerStarCnt ){
					// Example with atkVelocity v, opponent level 2 and player level 0: the gap is
					// 0.4, so each hit removes 1.4 * v * 6 * 0.9 = 7.56v. After a continue,
					// extraStar gives 1.2 * v * 6 * 0.9 = 6.48v.
					battleBlood -= baseStarMultiple [oppponentStarCnt-extraStar] * BaseParameters.atkVelocity*battleBarUnit*(0.5f+battleGap);
				}else{
					battleBlood -= baseStarMultiple [oppponentStarCnt] * BaseParameters.atkVelocity*battleBarUnit*(0.5f+battleGap);
				}
				
			} else {
				// When the player outranks the opponent there is no gap term: only the opponent's
				// multiplier times the 0.5 factor.
				battleBlood -= baseStarMultiple [oppponentStarCnt] * BaseParameters.atkVelocity*battleBarUnit*0.5f;
			}
			
			
			// The floor of 1 means opponent attacks can never end the battle; only the deadline or
			// a full bar does.
			if (battleBlood < 1) {
				battleBlood = 1;
			}
			
			isOpponentAtk = true;
			opponentEffect ();
		}
	}


	/// <summary>
	/// Plays the player's hit effect on each tap: a short lunge, one of two random bang sounds, the
	/// opponent's hurt sprite and a 0.6 s shake.
	/// </summary>
	private void playerEffect(){
		if (isTimeUp) {
			return;
		}
		if (isPlayerAtk) {
			TweenPosition tween = TweenPosition.Begin(playerBattleDemo.gameObject,0.3f,new Vector3(-150,100,0));
			tween.from = new Vector3(-130,110,0);
			tween.method = UITweener.Method.EaseOut;

			string[] sounds = new string[2] { "SP_SFX_Wall_bang_01", "SP_SFX_Wall_bang_03" };
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, sounds[UnityEngine.Random.Range(0, sounds.Length)] , 1);

			playerBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+Player.myPlayer.arryMasters[0]+"_BattleDither")as Texture2D;
			opponentBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+battleInfo.storyId+"_OpBattleLoseDither")as Texture2D;
			SceneShake (0.6f);
		}
	}

	/// <summary>
	/// Scheduled 0.7 s after an opponent attack lands, so both sprites return to their normal art
	/// once the hit has shown. It cancels its own pending calls because oppAtkBack and continuGame
	/// can each schedule it.
	/// </summary>
	private void playerAtkBack(){
		if (isTimeUp) {
			return;
		}
		CancelInvoke ("playerAtkBack");

		if (isOpponentAtk) {
			isOpponentAtk = false;
			opponentBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+battleInfo.storyId+"_OpBattleDither")as Texture2D;
			playerBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+Player.myPlayer.arryMasters[0]+"_BattleDither")as Texture2D;
		}
	}
	//battle eff
	private void opponentEffect(){
		// Starts the opponent's lunge. oppAtkBack runs only when the 0.25 s delayed bounce
		// finishes, so impact sound, shake and bar update all wait for the animation.
		if (isOpponentAtk) {
			opponentBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+battleInfo.storyId+"_OpBattleDither")as Texture2D;
			opponentBattleDemo.transform.localEulerAngles = new Vector3(0,0,0); 
			TweenPosition tween = TweenPosition.Begin(opponentBattleDemo.gameObject,0.3f,new Vector3(50,100,0));
			tween.method = UITweener.Method.EaseOut;
			
			TweenScale scaleTween = TweenScale.Begin(opponentBattleDemo.gameObject,0.2f,new Vector2(1 , 1));
			scaleTween.from = new Vector2(1.2f , 1.1f);
			scaleTween.delay = 0.25f;
			scaleTween.method = UITweener.Method.BounceIn;
			EventDelegate.Add(scaleTween.onFinished , oppAtkBack);
 		}
	}
	
	/// <summary>
	/// Mirrors the opponent on Y for the recoil. initOppAngles resets it when the retreat tween
	/// ends.
	/// </summary>
	private void oppAtkBack(){
		opponentBattleDemo.transform.localEulerAngles = new Vector3(0,180,0); 
		if (isOpponentAtk) {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Wall_bang_01", 1);

			//battle 
			SceneShake (0.6f);
			// Resets the sprites 0.7 s after the impact.
			Invoke ("playerAtkBack", 0.7f);
			TweenPosition tween = TweenPosition.Begin(opponentBattleDemo.gameObject,0.3f,new Vector3(150,100,0));
			EventDelegate.Add(tween.onFinished , initOppAngles);
			tween.delay = 0.2f;
		}



		updateBar ();
	}
	
	//adjust angle
	private void initOppAngles(){
		// Clears the 180° flip set in oppAtkBack.
		opponentBattleDemo.transform.localEulerAngles = new Vector3(0,0,0); 
	}
	
	
	//打
	private void clickCookie(){
		// One tap, real or simulated. It spawns a hit marker, may trigger a cheer and item drops,
		// then raises battleBlood and ends the battle if the bar is full.
		GameObject atk = NGUITools.AddChild (objGameScene, prefebATK);
		
		// The hit marker's speed scales with the bar's fill: at 315 of 630 it is 0.35.
		float barSpeed = (battleBlood / battleBloodMax) * 0.7f;
		
		
		// Auto taps use the screen centre, so their offset is zero. Normal taps use the pointer,
		// measured from the centre and scaled by ScreenScale.scaleNum.
		float mouseX = ScreenScale.currentWidth * 0.5f;
		float mouseY = ScreenScale.currentHeight * 0.5f;
		
		if(pkState =="normal"){
			mouseX = Input.mousePosition.x;
			mouseY = Input.mousePosition.y;
		}
		atk.GetComponent<BattleATK> ().opneGui (new Vector2(mouseX - ScreenScale.currentWidth * 0.5f , mouseY - ScreenScale.currentHeight * 0.5f) * ScreenScale.scaleNum  , barSpeed);
		
		clickCnt++;
		
		// Shows the cheer animation at most once per battle, when the bar passes 75% (472.5)
		// outside the tutorial.
		if (battleBlood > battleBloodMax * 0.75f && !isAnimShow && UiNewHand.uiNewHand == null) {
			
			TimeSpan span = (TimeSpan)(countEndTime - DateTime.Now);
			
			// TimeSpan.Seconds is the seconds component (0–59) of the remaining time, not
			// TotalSeconds.
			if(isCanContinue && span.Seconds > 7){
				GameObject roleAnim = NGUITools.AddChild(objGameScene , prefabRoleAnim);
				roleAnim.GetComponent<RoleAnimation>().showRoleMsg("Good" , Player.myPlayer.storyId);
				isAnimShow = true;
			}
		}

		// On every tenth tap outside the tutorial, random "Battling" action items are rolled,
		// added to arryRewardItems, and shown as jump gifts staggered by 0.2 s each.
		if (clickCnt % 10 == 0 && UiNewHand.uiNewHand == null) {
			int index = 0;

			ArrayList actionItem = BaseActionItem.RandomActionItems ("Battling", string.Empty);
			if (actionItem != null) {
				for (int i = 0; i < actionItem.Count; i++) {
					BaseActionItem one = actionItem[i] as BaseActionItem;
	                 one.tempCount = UnityEngine.Random.Range(one.itemCountMin , one.itemCountMax);
						AddRewardItems (one.itemType, one.itemId, one.tempCount);
					GameObject gift = NGUITools.AddChild (this.gameObject, prefabJumpGift);
					gift.transform.localScale = new Vector3 (1.5f, 1.5f, 0);
					// Each further gift shifts 5 units and adds a random horizontal jitter from
					// -80 to 79.
					if(posActionItem.x > 0){
						gift.transform.localPosition = new Vector3 (posActionItem.x + 5*i + 40 +UnityEngine.Random.Range(-80,80), 50, 0);
					}else{
						gift.transform.localPosition = new Vector3 (-posActionItem.x - 5*i - 40 +UnityEngine.Random.Range(-80,80), 50, 0);
					}

					RewardJump rewardJump = gift.GetComponent<RewardJump> ();
					rewardJump.OpenGui (one.itemType,one.itemId,index*0.2f,130);

					index ++;
				}
			}
		}
		
		// Example: player level 1 after a continue uses index 2, so a normal tap adds 1.4 * 6 =
		// 8.4.
		battleBlood += baseStarMultiple [playerStarCnt+extraStar] * battleBarUnit + extraAutoBlood;
		isPlayerAtk = true;
		playerEffect ();
		
		// While the continue prompt is open a full bar doesn't end the battle, since the prompt
		// path decides the outcome.
		if (battleBlood >= battleBloodMax && !isShowContinueUi) {
			battleBlood = battleBloodMax;
			CancelInvoke ("opponentAtk");
			CancelInvoke ("playerAtkBack");
			CancelInvoke ("warnState");
			CancelInvoke ("autoPK");
			showResult ();
		}
		
		updateBar ();
	}

	/// <summary>
	/// Adds a drop to arryRewardItems, merging counts when the same type and id were already
	/// collected. For example, two drops of 3 and 2 of one item become a single entry of 5.
	/// </summary>
	private void AddRewardItems(string itemType , string itemId , int itemCount)
	{

		RewardItemCounter one = null;

		// The list is created lazily; initSet sets it to null for each battle.
		if (arryRewardItems == null) {
			arryRewardItems = new ArrayList ();
		} else {
			for(int i = 0; i < arryRewardItems.Count; i++){
				RewardItemCounter two = arryRewardItems[i] as RewardItemCounter;
				if(two.itemType == itemType && two.itemId == itemId){
					one = two;
					one.itemCount += itemCount;
					break;
				}
			}
		}

		// No matching entry was found, so a new counter is appended.
		if (one == null) {
			one = new RewardItemCounter();
			one.itemType = itemType;
			one.itemId = itemId;
			one.itemCount = itemCount;
			arryRewardItems.Add(one);
		}
		
	}

	//更新bar
	private void updateBar(){
		// The bar is drawn by clipping the BlueBar panel to a width of battleBlood * 2 and a
		// height of 70.
		UIPanel scene = EnjoyGameObject.GetComponent<UIPanel> (objGameScene, "BlueBar");
		if (scene != null) {
			scene.baseClipRegion = new Vector4(0 , 0 , battleBlood*2 , 70);
		}
	}
	
	
	
	/// <summary>
	/// "result" hides the cookie button and the timer hint; any other mode, including the empty
	/// default, shows them.
	/// </summary>
	private void setGameSceneVisible(string mode=""){
		
		GameObject cookieBtnTexture = EnjoyGameObject.getChildGameObject(objGameScene, "TextureCookie");
		GameObject optionLabelTexture = EnjoyGameObject.getChildGameObject(objGameScene, "TextureGameInfo");
		
		
		switch (mode) {
		case "result":
			cookieBtnTexture.SetActive(false);
			optionLabelTexture.SetActive(false);
			
			break;
		default:
			cookieBtnTexture.SetActive(true);
			optionLabelTexture.SetActive(true);
			
			break;
		}
		
	}
	
	
	/// <summary>
	/// Ends the contest: marks time up, switches the music, hides play controls, and grades the
	/// outcome on the result screen. showIcon runs 1 s later and getReward 2 s later.
	/// </summary>
	private void showResult(){
        EnjoyEscape.eventRemove();

		isStopEscape = true;
		isTimeUp = true;

        EnjoyMusic.SetMusic("main", Player.myPlayer.storyId, true);

		btnPause.gameObject.SetActive(false);
		removeShake ();

		textureLightBG.SetActive (false);


		setGameSceneVisible("result");	
		objResultScene.SetActive (true);

		UITexture resultIcon = EnjoyGameObject.GetComponent<UITexture>(objResultScene , "ResultIcon");
		resultIcon.gameObject.transform.localScale = new Vector2 (0,0);

		UITexture textureRewardResult = EnjoyGameObject.GetComponent<UITexture>(objResultScene, "TextureResult");


		string resultIconName = string.Empty;
		string resultTextureName = string.Empty;

		objResultScene.transform.localPosition = new Vector3 (0, -65);

		// Grades: a full bar is a big win, above half (315) is a win, and exactly half or below is
		// a loss. getReward repeats these thresholds.
		GameObject shine = EnjoyGameObject.getChildGameObject (objResultScene,"TextureResult/RewardShine");
		//win
		if (battleBlood >= battleBloodMax) {
            // Only a win shows the shine texture.
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Win_Big", 1);
			resultIconName = "BigWin";
			resultTextureName = "ResultBigWin";
			shine.SetActive(true);
		} else if (battleBlood > battleBloodMax * 0.5f) {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Win", 1);
			resultIconName = "Win";
			resultTextureName = "ResultWin";
			shine.SetActive(true);
		} else {
            EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Lose", 1);
			resultIconName = "Lose";
			resultTextureName = "ResultLose";
			shine.SetActive(false);
		}

		//================angle==============
		opponentBattleDemo.transform.localEulerAngles = new Vector3 (0, 0, 0);
		if (resultIconName == "Lose") {
			playerBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+Player.myPlayer.arryMasters[0]+"_BattleLoseDither")as Texture2D;
			opponentBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+battleInfo.storyId+"_OpBattleDither")as Texture2D;
		} else {
			playerBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+Player.myPlayer.arryMasters[0]+"_BattleDither")as Texture2D;
			opponentBattleDemo.mainTexture = Resources.Load("Ui/Battle/"+battleInfo.storyId+"_OpBattleLoseDither")as Texture2D;
			
		}
		
		//icon
		resultIcon.mainTexture = Resources.Load("Ui/Battle/"+resultIconName+"Dither")as Texture2D;
		//框
		textureRewardResult.mainTexture = Resources.Load("Ui/Battle/"+resultTextureName+"Dither")as Texture2D;
		TweenScale tween = TweenScale.Begin(textureRewardResult.gameObject, 0.8f, new Vector2(1, 1));
		tween.method = UITweener.Method.BounceIn;
		//從無到小最後角度設定
		tween.from = new Vector2(0.7f, 0.7f);
		resultIcon.enabled = false;
		// The icon stays hidden until showIcon runs, matching the scale tween's 1 s delay.
		Invoke ("showIcon",1f);
		TweenScale scaleTween = TweenScale.Begin (resultIcon.gameObject, 0.5f, new Vector2(1, 1));
		scaleTween.from = new Vector2(3, 3);
		scaleTween.method = UITweener.Method.BounceIn;
		scaleTween.delay = 1f;
		
		// Runs only after the result animation has had 2 s.
		Invoke ("getReward",2f);
	}
	
	//after animation-> getReward
	private void getReward(){
		// Saves the outcome. A loss records only mission progress and then shows the continue and
		// back buttons. A win rolls materials, adds win counters, mission progress and tap drops,
		// then shows the reward popup.
		CancelInvoke ("getReward");
		string resultType = string.Empty;
		
		RewardObject rewardObject = new RewardObject (); 
		
		// Same thresholds as showResult, so the grade shown and the grade rewarded match.
		if (battleBlood >= battleBloodMax) {
			resultType = "BigWin";
		}else if (battleBlood > battleBloodMax * 0.5f) {
			resultType = "BattleWin";
		}else{
			ArrayList arryMissionProgress = BaseMission.UpdateBattleProgress("BattleFail");
			if(arryMissionProgress!=null){
				for(int i=0; i<arryMissionProgress.Count; i++){
					BaseMission mission = (BaseMission)arryMissionProgress[i];
					rewardObject.PushMissionProgress(mission);
				}
			}
            if (rewardObject != null)
            {
                // On a loss the showBtnContinue callback is what makes the result buttons appear.
                Save2DB.SaveRewardObject("BattleReward", false, rewardObject.arryItems, showBtnContinue ,true);
            } 
			return;
		}
		
		rewardList = getReward (resultType);
		
		//新手狀態時給予的材料未滿兩個
		int maxStorageMaterial = BaseParameters.GetMaxStorageMaterial();
		
		// Each entry has the form "MAT,<id>,<count>", as built in getRewardInfo.
		foreach(string one in rewardList){
			string[] info = one.Split(new char[]{','});
			string type = info[0];
			string id = info[1];
			int reward = int.Parse(info[2]);
			
            //==== material 獎勵
			switch (type) {
			case "MAT":
                //材料庫存
                int materialCnt = Storage.GetStorageCount(type, id);

                // A material already at or above the storage cap is skipped. Otherwise the new
                // total is capped and sent with "update". For example, stock 8, reward 2 and cap 9
                // send 9.
                if (materialCnt < maxStorageMaterial)
                {
                    materialCnt += reward;
                    //==限制材料最大獲取
                    if (materialCnt > maxStorageMaterial)
                    {
                        materialCnt = maxStorageMaterial;
                    }
				    rewardObject.PushRewardItem(type,id,materialCnt,null,"update");
                }
				break;
            }
        }
		//===============================
		
		if (resultType == "BattleWin" || resultType == "BigWin") {

			// Every win counts toward both win counters; mission progress differs by grade.
			rewardObject.PushRewardItem ("ART","BattleWin",1);
			rewardObject.PushRewardItem ("ART","BattleWinCombo",1);
			if (resultType == "BattleWin"){
				ArrayList arryMissionProgress = BaseMission.UpdateBattleProgress("BattleWin");
				if(arryMissionProgress!=null){
					for(int i=0; i<arryMissionProgress.Count; i++){
						BaseMission mission = (BaseMission)arryMissionProgress[i];
						rewardObject.PushMissionProgress(mission);
					}
				}
			}
			if (resultType == "BigWin"){
				rewardObject.PushRewardItem ("ITEM","BigWin",1);
				rewardObject.PushRewardItem ("ART","BigWinCombo",1);
				// Both counts are read from storage before this save is applied.
				int bigWinCombo = Storage.GetStorageCount ("ART", "BigWinCombo");
				int highestBWC = Storage.GetStorageCount ("ART", "HighestBigWinCombo");
				if(bigWinCombo > highestBWC){
					rewardObject.PushRewardItem ("ART", "HighestBigWinCombo", bigWinCombo, null, "update");
				}

				ArrayList arryMissionProgress = BaseMission.UpdateBattleProgress("BigWin");
				if(arryMissionProgress!=null){
					for(int i=0; i<arryMissionProgress.Count; i++){
						BaseMission mission = (BaseMission)arryMissionProgress[i];
						rewardObject.PushMissionProgress(mission);
					}
				}
			}
		}

		//加入自己挖取的材料數量
		if (arryRewardItems != null) {
			// Materials dug up by tapping are granted only on a win.
			for(int i = 0; i < arryRewardItems.Count; i++){
				RewardItemCounter two = arryRewardItems[i] as RewardItemCounter;
				rewardObject.PushRewardItem(two.itemType , two.itemId , two.itemCount);
			}
		}
		
		if (rewardObject != null) {
			// showReward shows rewardList, the rolled list, even when the storage cap lowered what
			// was actually saved.
			Save2DB.SaveRewardObject ("BattleReward", false, rewardObject.arryItems, showReward , true);
		} 
	}

	/// <summary>
	/// Reveals the result icon 1 s into the result screen, in step with its delayed scale tween.
	/// </summary>
	private void showIcon(){
		CancelInvoke("showIcon");
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Wall_bang_03", 1);

		UITexture resultIcon = EnjoyGameObject.GetComponent<UITexture>(objResultScene , "ResultIcon");
		if (resultIcon != null) {
			resultIcon.enabled = true;
		}
	}
	//get reward
	private ArrayList getReward(string type){
		// Sorts the previewed materials into 1-, 2- and 3-star pools, then draws from them by the
		// opponent's star level and the grade.
		ArrayList arry = new ArrayList ();
		ArrayList oneMaterials = new ArrayList ();
		ArrayList twoMaterials = new ArrayList ();
		ArrayList threeMaterials = new ArrayList ();
		for(int i=0; i<arryCompose.Count; i++){
			BaseMaterial composition = (BaseMaterial)arryCompose[i];
			switch(composition.star){
				case 1:
				oneMaterials.Add(composition);
				break;
			case 2:
				twoMaterials.Add(composition);
				break;
			case 3:
				threeMaterials.Add(composition);
				break;
			}
		}
		int oppponentStarCnt = BaseRecipeLV.getPraiseLv (battleInfo.recipePraise);
		
		ArrayList rewardArr = new ArrayList ();
		
		// Arguments are (pool, picks, min, max). Unity's integer Random.Range excludes max, so (1,
		// 3) gives 1 or 2 of each material and (2, 3) always gives 2.
		switch (oppponentStarCnt) {
		case 0:
			if(type=="BattleWin"){
				rewardArr.AddRange(getRewardInfo(oneMaterials , 2 ,1 ,3));
				return rewardArr;
			}else if(type=="BigWin"){
				rewardArr.AddRange(getRewardInfo(oneMaterials , 3 ,1 ,4));
				return rewardArr;
			}
			break;
		case 1:
			if(type=="BattleWin"){
				rewardArr.AddRange(getRewardInfo(oneMaterials , 2 ,2 ,3));
				return rewardArr;
			}else if(type=="BigWin"){
				rewardArr.AddRange(getRewardInfo(oneMaterials , 3 ,2 ,4));
				return rewardArr;
			}
			break;
		case 2:
			if(type=="BattleWin"){
				rewardArr.AddRange(getRewardInfo(oneMaterials , 1 ,2 ,3));
				rewardArr.AddRange(getRewardInfo(twoMaterials , 1 ,2 ,3));
				return rewardArr;
			}else if(type=="BigWin"){
				rewardArr.AddRange(getRewardInfo(oneMaterials , 2 ,2 ,4));
				rewardArr.AddRange(getRewardInfo(twoMaterials , 1 ,2 ,4));
				return rewardArr;
			}
			break;
		// At level 3 the 2- and 3-star pools are merged into one pool. Levels outside 0..3 and a
		// loss type match no branch and return an empty list.
		case 3:
			if(type=="BattleWin"){
				rewardArr.AddRange(getRewardInfo(oneMaterials , 1 ,2 ,3));
				ArrayList twoAndThreeMaterials = new ArrayList();
				twoAndThreeMaterials.AddRange(twoMaterials);
				twoAndThreeMaterials.AddRange(threeMaterials);
				rewardArr.AddRange(getRewardInfo(twoAndThreeMaterials , 1 ,2 ,3));
			}else if(type=="BigWin"){
				ArrayList twoAndThreeMaterials = new ArrayList();
				twoAndThreeMaterials.AddRange(twoMaterials);
				twoAndThreeMaterials.AddRange(threeMaterials);
				rewardArr.AddRange(getRewardInfo(oneMaterials , 1 ,2 ,4));
				rewardArr.AddRange(getRewardInfo(twoAndThreeMaterials , 2 ,2 ,4));
				
			}
			break;
		}

		return rewardArr;
	}

	/// <summary>
	/// Picks up to getCnt distinct materials from info. Materials needed by missions are picked
	/// first, then random ones. Each pick is removed from info, so the caller's list shrinks and
	/// the same material is never picked twice.
	/// </summary>
	private ArrayList getRewardInfo(ArrayList info , int getCnt , int minCnt , int maxCnt){
		ArrayList reward = new ArrayList ();

		//先從任務所需材料中選
		ArrayList arryAllRameterials = BaseMission.RequireMissionMaterials ();
		// For each required material id, at most one entry from info is picked, and the loop stops
		// once getCnt picks are reached.
		if (arryAllRameterials != null) {
			for (int i=0; i < arryAllRameterials.Count; i++) {
				string materialId = (string)arryAllRameterials[i];
				for (int j=0; j < info.Count; j++) {
					BaseMaterial oneInfo = (BaseMaterial)info[j];
					if (oneInfo.id == materialId) {
						string reString = "MAT,"+oneInfo.id+","+UnityEngine.Random.Range(minCnt,maxCnt);
						reward.Add(reString);
						// Breaking right after RemoveAt keeps the index loop from skipping an
						// entry.
						info.RemoveAt(j);

						getCnt--;

						break;
					}
				}

				//題目數量
				if(getCnt <= 0){
					// Stops early once all picks have been taken by required materials.
					break;
				}
			}

		}
		//對決剩下的再選
		for(int i=0; i<getCnt; i++){
			// With an empty pool Random.Range(0, 0) returns 0, so the guard below fails and a
			// warning is logged instead of a pick.
			int randomIndex = UnityEngine.Random.Range(0,info.Count);
			if(randomIndex<info.Count){
				BaseMaterial oneInfo = (BaseMaterial)info[randomIndex];
				string reString = "MAT,"+oneInfo.id+","+UnityEngine.Random.Range(minCnt , maxCnt);
				reward.Add(reString);
				info.RemoveAt(randomIndex);
			}else{
				Debug.LogWarning("根據資料取得RewardString....");
			}
		}
		return reward;
	}


	//設定獎勵節目資訊
	private void setRewardList(){
		// Rebuilds the preview row in the bottom bar from getComposition. Its list, arryCompose,
		// is also the pool getReward draws from later.
		GameObject rewardList = EnjoyGameObject.getChildGameObject(objBattleInfo, "BattleInfoButtom");
		
		arryCompose = null;
		arryCompose = getComposition ();
		
		rewardDemoList = new ArrayList ();

		float posPointX = 0;
		float setSpace = 0;

		// Spacing is tightened for larger sets so the row stays near centre. With 7 items icons
		// run from -260 to 250; with the default step, 5 items run from -210 to 210.
		if (arryCompose.Count == 7) {
			posPointX = 85;
			setSpace = -260;
		} else if (arryCompose.Count == 6) {
			posPointX = 95;
			setSpace = -240;
		} else {
			posPointX = 105;
			setSpace = -210;
		}
		for(int i=0; i<arryCompose.Count; i++){
			GameObject newPrefebRewardList = NGUITools.AddChild(rewardList,prefebRewardList);
			rewardDemoList.Add(newPrefebRewardList);
			BaseMaterial oneComposition = (BaseMaterial)arryCompose[i];

			// Position is setSpace + posPointX * i.
			newPrefebRewardList.transform.localPosition = new Vector2(setSpace + posPointX*i , 0);
			
			UILabel  BattleRewardListInfo = EnjoyGameObject.GetComponent<UILabel>(newPrefebRewardList,"LabelInfo");
			BattleRewardListInfo.text = oneComposition.name;
			
			UITexture BattleRewardListTexture = EnjoyGameObject.GetComponent<UITexture>(newPrefebRewardList,"TextureDemo");
			BattleRewardListTexture.mainTexture = EnjoyAsset.GetTexture("Material" , oneComposition.id);
		}
	}

	//依對手星等取得可獲得的材料
	private ArrayList getComposition(){
		   
		// Finds the opponent's recipe and returns its materials that the opponent's star level
		// allows as rewards.
		int oppponentStarCnt = BaseRecipeLV.getPraiseLv (battleInfo.recipePraise);
		
		ArrayList composition=null;
		
		//對決產品
		if (battleInfo.storyId == Player.myPlayer.arryMasters[0]) {
			//解鎖配方
			BaseRecipe unlockRecipe = BaseRecipe.getRecipeByID(battleInfo.recipeId);	
			// For an opponent whose storyId matches the player's first master, the unlocked
			// BaseRecipe is used when found, with BaseRoleRecipe as a fallback. Other opponents
			// use only BaseRoleRecipe.
			if(unlockRecipe==null){
				//配方
				BaseRoleRecipe recipeMenu = BaseRoleRecipe.getRecipeByID(battleInfo.recipeId);
				if(recipeMenu!=null){
					composition = recipeMenu.arryCompose;
				}else{
					Debug.LogWarning("recipe缺資料...battleInfo.recipeId=="+battleInfo.recipeId);
				}
			}else{
				composition = unlockRecipe.arryCompose;
			}
			
		} else {
			
			BaseRoleRecipe unlockRoleRecipe = BaseRoleRecipe.getRecipeByID(battleInfo.recipeId);	
			
			if(unlockRoleRecipe!=null){
				//配方
				composition = unlockRoleRecipe.arryCompose;
			}else{
				Debug.LogWarning("recipe缺資料...battleInfo.recipeId=="+battleInfo.recipeId);
			}
			
			
		}
		//分別取3種材料
		ArrayList oneMaterials = new ArrayList ();
		ArrayList twoMaterials = new ArrayList ();
		ArrayList threeMaterials = new ArrayList ();
		// Expects composition to be set by one of the lookups above.
		for(int i=0; i<composition.Count; i++){
			BaseComposition oneComposition = (BaseComposition)composition[i];
			BaseMaterial materails = BaseMaterial.getInfoByID(oneComposition.id);
			switch(materails.star){
			case 1:
				oneMaterials.Add(materails);
				break;
			case 2:
				twoMaterials.Add(materails);
				break;
			case 3:
				threeMaterials.Add(materails);
				break;
			}
		}
		
		ArrayList reward = new ArrayList ();
		
		// Levels 0 and 1 allow only 1-star materials, 2 adds 2-star, 3 adds 3-star. Other levels
		// give an empty list.
		switch (oppponentStarCnt) {
		case 0:
		case 1:
			reward.AddRange(oneMaterials);
			break;
		case 2:
			
			reward.AddRange(oneMaterials);
			reward.AddRange(twoMaterials);
			break;
		case 3:
			reward.AddRange(oneMaterials);
			reward.AddRange(twoMaterials);
			reward.AddRange(threeMaterials);
			break;
		}
		
		return reward;
		
	}
	
	/// <summary>
	/// Save callback for a win; opens the reward popup with the rolled list whatever resultCode is.
	/// </summary>
	public void showReward(int resultCode , string resultScript){
		if (UiBattleReward.uiBattleReward != null) {
			UiBattleReward.uiBattleReward.popMsg (rewardList);
		}
	}

	/// <summary>
	/// Save callback for a loss. Back-to-room is always shown; continue only outside the tutorial.
	/// </summary>
	private void showBtnContinue(int resultCode , string resultScript){
		btnBackRoom.gameObject.SetActive (true);

		if (UiNewHand.uiNewHand == null) {
			btnContinue.gameObject.SetActive (true);
		}
	}

	//錢幣效果
	private void uiPlayerInfoEffect(GameObject obj){
		// Slides one side's portrait from its initSet position (x ±600) to the centre with a
		// bounce, then its cookie info to x ∓30 after 0.7 s. The object's name decides which side
		// it is.
		float xtemp = 0;
		
		switch(obj.name) {
		case "BattlePlayerInfo":
			xtemp = -30;
			break;
		case "BattleOpponentInfo":
			xtemp = 30;
			break;
		}
		UITexture photo = EnjoyGameObject.GetComponent<UITexture>(obj,"PlayerDemo");
		TweenPosition tweenX = TweenPosition.Begin(photo.gameObject , 0.4f ,new Vector2(0 , 190));
		tweenX.animationCurve = AnimationCurve.EaseInOut(0f,0.6f,1f,1f);
		TweenScale scaleTween = TweenScale.Begin (photo.gameObject, 0.4f,new Vector2(1 , 1));
		scaleTween.method = UITweener.Method.BounceIn;
		scaleTween.from = new Vector2(1.2f , 1.2f);
		scaleTween.delay = 0.3f;
		
		
		GameObject object1 = EnjoyGameObject.getChildGameObject (obj, "CookieInfo");
		TweenPosition tween = TweenPosition.Begin(object1 , 0.4f ,new Vector2(xtemp , 0));
		tween.delay = 0.7f;
		tween.method = UITweener.Method.BounceIn;
		tween.animationCurve = AnimationCurve.EaseInOut(0f,0.6f,1f,1f);
		
	}

	//鐵齒繼續
	private void clickContinue(){

        // Result-screen continue button: returns to the battle list instead of the room.
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		continuToBattleList ();
	}
	public void continuToBattleList(){

		// During the tutorial this leaves for the room instead of reopening the list.
		if (UiNewHand.uiNewHand != null) {
            CloseGui();
            EnjoyMusic.SetMusic("main", Player.myPlayer.storyId, true);
		} else {
			StopAllCoroutines();
			OpenBattleList ();
		}
	}


    //===========關閉================
    private void clickCloseGui()
    {
        // Result-screen back button.
        EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button", 1);
        CloseGui();
    }



	/// <summary>
	/// Leaves the battle screen: drops the top escape handler and starts the alpha loading effect,
	/// with gotoRoom as its callback to change scene.
	/// </summary>
	public void CloseGui()
	{

        EnjoyEscape.eventRemove();

		//loading效果
		UiLoading.Beginning ("alpha" , gotoRoom );

		// Reset here whichever button led to closing.
		UiRoom.isPauseEventCheck = false;
	}

	/// <summary>
	/// Loads the Room scene, then clears the static instance and the panel references.
	/// </summary>
	private void gotoRoom(){
		Global.EnjoyLoadLevel ("Room");
		uiBattle = null;
		objBattleInfo = null;
		objGameScene = null;
		objResultScene = null;
		objIllustrate = null;
		textureLightBG = null;
		battle = null;
	}

	/// <summary>
	/// Starts a camera shake for the given seconds. It reuses a tween already on the camera or
	/// creates one that ping-pongs between (10, 10) and (-10, -10).
	/// </summary>
	private void SceneShake(float time){

		// No shake while paused or after time up, so the camera isn't left offset during a frozen
		// or finished game.
		if (isTimeUp || isPause) {
			return;
		}
		//#### tween scene
		guiCamTwPos = guiCam.GetComponent<TweenPosition>();
		if(guiCamTwPos ==null){
			guiCamTwPos = TweenPosition.Begin (guiCam, 0.1f, new Vector2 (-10, -10));
		}
		guiCamTwPos.from = new Vector2 (10, 10);
		guiCamTwPos.method = UITweener.Method.BounceIn;
		guiCamTwPos.style = UITweener.Style.PingPong;
		
		
		// Each call starts its own timer, so overlapping shakes end when the first timer fires.
		StartCoroutine (WaitAndRemoveShake (time));
		//#################################
		
	}
	//控制wait 時間
	IEnumerator WaitAndRemoveShake(float waitTime) {
		
		// WaitForSeconds follows Time.timeScale, so a pause holds the shake timer as well.
		yield return new WaitForSeconds(waitTime);
		removeShake();
		
		
		
	}
	//===
	private void removeShake(){
		//回到初始位置
		guiCam.transform.localPosition = new Vector2(0, 0);
		// Destroying the component stops the ping-pong. Together with the position reset above,
		// the camera is back at its origin.
		Destroy (guiCamTwPos);
		guiCamTwPos = null;
	}


}
