/*
 * Runs the town map screen: it loads data tables and asset bundles, scrolls the map between
 * houses, spawns friend and NPC avatars for each house's event, and turns taps on them into popups
 * for visiting, blessing, inviting, massage or ranking play. Start loads the static XML tables
 * once, then chains initTown, CompletedTownXml, CompletedMyAvatar and CheckNewHand through
 * asynchronous callbacks before input is released. A map turn runs through TurnMap, ComplededBye,
 * CompletedCreateRole and CompletedWalk, which share byeRoleIndex and arrySdRoles to tell when
 * every avatar has arrived and the house story may start. The flags isWalking, isStopControl and
 * UiRoom.isPauseEventCheck block input unless the tutorial allows moving, and popup callbacks
 * clear them on cancel or completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Single scene controller reachable through the static uiTown field set in Awake; its static
/// fields outlive scene loads, so other scenes use them to hand data to the next town visit.
/// </summary>
public class UiTown : MonoBehaviour
{
	//=========================================================================
	// FIND GAMEOBJECT Prefabs
	//=========================================================================
	//靜態變數
	public static string fromWhere = null; // 存放從哪邊跳轉到 Town 的來源Level
	/// <summary>
	/// Read once by CheckNewHand; only "Billboard" is handled, and it is cleared only when UiRank
	/// is present, so otherwise it waits for the next visit.
	/// </summary>
	public static string willOpenUi = null; // 存放延後處理開啟的Ui
	//靜態變數
	public static int showNewScore = 0; // storyMode內,是否要顯示新的分數
	/// <summary>
	/// Holds strings; CheckPlayEffect acts on entries of the form "GiftExp_N", then clears the list
	/// and sets it to null so the effect plays once.
	/// </summary>
	public static ArrayList arryEffect = null; // 要顯示的數字 (ART=>類型,LEADER=>CLEAN_BAR)
	/// <summary>
	/// Cloned for friend avatars in ComplededBye, while prefabRole01 is cloned for event NPCs.
	/// </summary>
	public GameObject prefabRole00;
	public GameObject prefabRole01;
	/// <summary>
	/// Instantiated only when the weather is "Sunny".
	/// </summary>
	public GameObject prefabBirds;
	public GameObject prefabRoleIncrease;
	/// <summary>
	/// Added under RoomFront both for the main role and for NPCs listed in
	/// BaseBillboardReward.arraySubmitRoles.
	/// </summary>
	public GameObject prefebRoleSign;
	public GameObject prefabPlayerName;
	public GameObject prefebRoleMood;
	/// <summary>
	/// Instantiated by JumpReward for each floating reward icon.
	/// </summary>
	public GameObject prefebRewardJump;
	public GameObject prefabNewHand;



	//一般參數
	//================================
	private bool isInital = false; // 是否已經執行過 Start()
	/// <summary>
	/// Starts true in Awake and blocks TurnMap and taps; CompletedWalk and the popup callbacks
	/// clear it, while the day-rollover check in FixedUpdate sets it and never clears it.
	/// </summary>
	private bool isStopControl = false; // 是否已經開始停止控制的時候,ex: event發生,過5oClock

	private RoleSD myRoleSD;
	/// <summary>
	/// Set by onMouseDown only for objects tagged Player, Role or Event; onMouseUp ignores a
	/// release when no such press was recorded.
	/// </summary>
	private GameObject objMouseDown; // 要記錄下來最後mouse Down的object是啥
	// 背景物件
	public static GameObject roomMain; // 這個是最一開始讀縣城做下來的節點 
	private GameObject RoomFront; // 縣城的最前端, 要放彈出框框的GameObject
	/// <summary>
	/// Parent of every avatar and of the birds; SortRoleLayers searches only under this object.
	/// </summary>
	private GameObject moving; // 移動的地方都是這底下同一邊的
	private UIButton BtnLeft; // 向左滾動地圖
	private UIButton BtnRight; // 向右滾動地圖
	/// <summary>
	/// Works as a queue: the front entry is taken for the next friend avatar and a fresh random
	/// friend is appended, so with several friends its length stays at the number of friends.
	/// </summary>
	private ArrayList arryPrepareFriends; // 随機准備的好友粉絲板,會在最前面一個取用移掉,抽取方式為隨機方式=>由Friend.arryFriends隨機抽取
	/// <summary>
	/// Mood icons are destroyed and the list is emptied at the start of each ComplededBye.
	/// </summary>
	private ArrayList arryRoleMood; // 放置各角色的心情物件
	/// <summary>
	/// True from TurnMap until CompletedWalk, which keeps FixedUpdate sorting layers during the
	/// scroll.
	/// </summary>
	private bool isWalking; // 是否正在走動
	private string nowSky = "Sunny"; // 目前是哪個場景 Morning:早上 Night:晚上
	/// <summary>
	/// Together with the next three fields, these bounds clamp the target of MainRoleWalk to a
	/// walkable box.
	/// </summary>
	private float minPosX = -2.2f;
	private float maxPosX = 2.2f;
	private float minPosY = -8.5f;
	private float maxPosY = -5.7f;
	/// <summary>
	/// Passed to Walk2Pos: walkSpeed for the main role, npcWalkStep for avatars walking in, and
	/// npcByeStep for avatars walking out.
	/// </summary>
	private float walkSpeed = 0.4f; // 人物走動的速度
	private float npcWalkStep = 0.2f; // 角色走動的步伐
	private float npcByeStep = 0.15f; // 角色走動的步伐
	/// <summary>
	/// Chosen by TurnMap or CompletedNewHand; many cancel paths replay its story, and it is set to
	/// null when a friend avatar is needed but no friend is queued.
	/// </summary>
	private BaseTownEvent houseEvent; // 此次將發生的事件
	private Friend visitFriend; // 要前去拜訪的對象,好友
	/// <summary>
	/// Holds the avatars spawned for the current house; TurnMap sends them off screen and clears
	/// the list before the next group is created.
	/// </summary>
	private ArrayList arrySdRoles; // 目前出現在地圖上的其他角色
	/// <summary>
	/// Remembered so that ComplededBye can spawn newcomers on the side the map scrolls from.
	/// </summary>
	private string dirButton; // 可能會點兩方向的按鈕,用此來紀錄目前點選的方向
	/// <summary>
	/// Holds either a TownTop3 uid or a six-character base role id, depending on which tap set it;
	/// the popup callbacks read it.
	/// </summary>
	public static string clickRoleId; // 儲存點選的角色Id
	/// <summary>
	/// Shared counter: CompletedCreateRole counts created avatars with it, then CompletedWalk
	/// counts arrivals, resetting in between.
	/// </summary>
	private int byeRoleIndex = 0; // 現在正在離開的角色Index
	//================================
	private ArrayList arryPlayerNames = null; // 地圖上會顯示玩家名字的物件

	/// <summary>
	/// Static handle to the live instance, used by other classes and inside ConfirmFeelTop3.
	/// </summary>
	public static UiTown uiTown = null;
	// awake
	void Awake() {
		// Input stays locked through loading; the first CompletedWalk after CheckNewHand releases
		// it.
		isStopControl = true; // 一開始要停止控制,等loading結束才開始
		uiTown = this; // 設定此iTown為單例模式
		roomMain = GameObject.Find ("Town");
		// Paired with UiLoading.Ending in CompletedMyAvatar.
		UiLoading.PrepareEnding ("black"); // 準備loading結束畫面的東西
	}

	/// <summary>
	/// Resets state, loads any tables not yet in memory, sizes the camera, wires the buttons and
	/// swipes, and starts the asynchronous load chain.
	/// </summary>
	void Start () {
		isInital = false;
		nowSky = "Sunny";
		// Keeps touch input to a single pointer for the mouse-button checks in Update.
		Input.multiTouchEnabled = false;

		// The tables live in static lists, so each is loaded only on the first visit; both event
		// files are merged into the same list.
		if (BaseTownEvent.arryTownEvents == null) { // 設定Town event
			BaseTownEvent.arryTownEvents = new ArrayList ();
			BaseTownEvent.LoadXml ("dao/BaseEventsMyRoom");
			BaseTownEvent.LoadXml ("dao/Town/BaseTownEvent");
		}
		if (BaseTownEvent.arryInviteEvents == null) { // 設定Town event
			BaseTownEvent.arryInviteEvents = new ArrayList ();
			BaseTownEvent.LoadInviteXml ("dao/Invite/BaseEventsInvite");
		}

		moving = GameObject.Find ("03_Moving");
		RoomFront = GameObject.Find ("03_RoomFront");
		// Short screens get a fixed camera mode; below 1000 pixels the camera is also enlarged and
		// the popup layer is shrunk to 90 percent.
		if (ScreenScale.screenHeight < 1024) {
			ScreenScale.SetMainCameraMode("height", 1024);
		}

		if (ScreenScale.screenHeight < 1000) {
			// 便長攝影機的大小
			Camera.main.orthographicSize = 6;
			if(RoomFront!=null){
				RoomFront.transform.localScale = new Vector3 (0.9f, 0.9f, 1);
			}
		}
		// Both buttons call ClickDir, which reads the clicked button's name, so these objects must
		// keep the names BtnLeft and BtnRight.
		BtnLeft = EnjoyGameObject.GetComponent<UIButton>(this.gameObject, "BtnLeft");
		EventDelegate.Add (BtnLeft.onClick, ClickDir);
		BtnRight = EnjoyGameObject.GetComponent<UIButton>(this.gameObject, "BtnRight");
		EventDelegate.Add (BtnRight.onClick, ClickDir);

		if (BaseAI.arryTownAI == null) {	
			BaseAI.LoadTownXml("dao/Town/BaseTownAI");
		}
		if (BaseSdMotion.arryMtions == null) {
			BaseSdMotion.LoadXml("dao/BaseSdMotion");
		}
		if (BaseSdAvatar.arryAvatars == null) {
			BaseSdAvatar.LoadXml("dao/BaseSdAvatar");
		}
		// Town houses come from the server on the first visit; initTown does not read its
		// arguments, so the load chain continues whatever result is reported.
		if (BaseTownHouse.arryHouses == null) {
			Save2DB.GetTownHouses(initTown);
		} else {
			initTown(1,"SUCCESS");
		}

		// The detector's left swipe calls ScrollLeft and its right swipe calls ScrollRight.
		UiMouseDetect mouseDetect = gameObject.GetComponent<UiMouseDetect> ();
		mouseDetect.openGui (ScrollLeft, ScrollRight, null, null);

		// The main role is found by its scene object name, faces right, and gets its sign widget
		// under RoomFront.
		if (myRoleSD == null) {
			GameObject roleGameObject = GameObject.Find ("Role00SD");
			myRoleSD = roleGameObject.GetComponent<RoleSD> ();
			myRoleSD.SetRoleDir (true);

			GameObject roleSignGameObject = NGUITools.AddChild(RoomFront, prefebRoleSign);
			myRoleSD.InitalRoleSign(roleSignGameObject.GetComponent<RoleSign> ());
		}

	}

	private void initTown(int resultCode, string descript){
		// Loads the town bundle; when it finishes, CompletedTownXml continues the chain.
		UiLoading.loading.LoadAssetBundle (true, BaseParameters.pathAsset+"BundleTown.xml", CompletedTownXml, true, -200); // 讀取主角資訊
	}

	private void CompletedTownXml() {
		// From here on FixedUpdate may sort role layers.
		isInital = true;
		arryPrepareFriends = new ArrayList ();
		if (Friend.arryFriends != null && Friend.arryFriends.Count > 0) {
			if (Friend.arryFriends.Count == 1) { // 如果目前只有一個好友的話
				arryPrepareFriends.Add(Friend.arryFriends[0]);
			}else{
				for(int i=0;i<Friend.arryFriends.Count;i++){ // 剛開始的時候在 arryPrepareFriends 放置將來必定出現的固定大頭
					// Range with int bounds returns 101 to 1000, so the modulo picks a friend
					// index; with 3 friends a draw of 502 gives 502 % 3 = 1. Draws allow repeats,
					// so the same friend can appear twice.
					int index = UnityEngine.Random.Range(101,1001) % Friend.arryFriends.Count;
					arryPrepareFriends.Add(Friend.arryFriends[index]);
				}
			}
		}
		// Next bundle load; CompletedMyAvatar runs when it is done.
		UiLoading.loading.LoadAssetBundle (true, CompletedMyAvatar); // 讀取其他角色
	}
	
	// 讀取其他角色
	private void CompletedMyAvatar() {
		string weather = "Sunny";
		// The same time check that GetMapBg uses picks the night map; any other time is sunny.
		if (BaseEventTimes.IsBaseEventTimes (101, EnjoySystemInfo.ServerTimeNow())) { // 判斷是否為夜晚
			weather = "Night";
		}

		//加in addParts 進來
		if(MapLoop.mapLoop != null)
			MapLoop.mapLoop.OpenGui (weather);
		UpdateSky (weather); // 啟動背景移動

		//加in addParts 進來
		if(UiTownInvite.uiTownInvite != null)
			UiTownInvite.uiTownInvite.OpenGui (); // 一攤起來隨時都會運行的機制

		// 將主角色的衣服換上
		if (myRoleSD != null) {	
			myRoleSD.UpdateDresses(Player.myPlayer.arrayDresses);
		}
		// Closes the loading screen and then runs CheckNewHand, which starts the tutorial or
		// releases control.
		UiLoading.Ending (CheckNewHand); // 結束LORDING
	}
	//CompletedMyAvatar

	//FixedUpdate () 
	// 因為要讓之後秀出來的人物是依照世界座標 Z 方向的對調 
	void FixedUpdate () {
		// 調整每個角色的 layer , 因為是 2D 遊戲
		if (isInital) {
			// Layers are sorted only while something moves: the main role walking or the map
			// turning.
			if (myRoleSD != null && moving != null) {
				if (myRoleSD.GetRoleStatus () == RoleSD.ROLE_STATUS.Walk || isWalking) {
					SortRoleLayers ();
				}
			}
		}

		// 更換一天是否要離開
		if (!isStopControl && Member.myMember!=null && EnjoySystemInfo.ServerTimeNow() > Member.myMember.next5oClock) {
			isStopControl = true;
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
			UiPopMsg.uiPopMsg.popUiMsg(AllTag.DailyLoginSubject, AllTag.DailyLoginContent, AllTag.ButtonOK, null, 
			                           UiMain.ConfirmRelogin, false, false, null);
			return;
		}

	}

	// Update
	void Update() {
		//左鍵的情況
		if ( Input.GetMouseButtonDown( 0 ) ) {
			// A press records the tapped object; a release acts on it.
			onMouseDown( Input.mousePosition );
		}else if ( Input.GetMouseButton( 0 ) ) {
		}else if ( Input.GetMouseButtonUp( 0 ) ) {
			// onMouseUp always returns null, so this branch body never matters.
			if(onMouseUp( Input.mousePosition ) == null){
			}
		}
	}
	// update 中的事件 end

	// 更換天氣
	void UpdateSky(string weather) {
		// Plays the ambient sound, adds birds on sunny days, and passes the weather to every loop
		// that is present.
		nowSky = weather;
		switch (nowSky) {
			case "Night":
				EnjoySound.AddSound (EnjoySound.SoundType.SoundEnvironment, "SP_SFX_Night", 1);
				break;
			case "Sunny":
				EnjoySound.AddSound (EnjoySound.SoundType.SoundEnvironment, "SP_SFX_Morning", 1);
				// Parented under moving so the birds scroll with the map.
				GameObject AMBirds = Instantiate(prefabBirds) as GameObject;
				AMBirds.transform.parent = moving.transform;
				AMBirds.transform.localPosition = new Vector3(-7, -3, 0);
				break;
		}
		
		//對移吳加in addParts
		if(CloudLoop.cloudLoop != null)
			CloudLoop.cloudLoop.ChangeWeather (nowSky);
		//對移吳加in addParts
		if(HallLoop.hallLoop != null)
			HallLoop.hallLoop.ChangeWeather (nowSky);
		
		//對移吳加in addParts
		if(MapLoop.mapLoop != null)
			MapLoop.mapLoop.ChangeWeather (nowSky);
	}

	//角色呼叫移動的函式
	private void ClickDir() {
		// The clicked button's own name, BtnLeft or BtnRight, becomes the direction.
		TurnMap (UIButton.current.name);
	}

	//角色呼叫移動的函式
	private void ScrollLeft() {
		// A left swipe maps to BtnRight. During the tutorial the NGUI hit test is skipped, so the
		// swipe always reaches TurnMap.
		if (UiNewHand.isWaitingForLoading || UiNewHand.uiNewHand != null) {
			TurnMap("BtnRight");
		}else{
			RaycastHit hit;
			if ( UICamera.Raycast( Input.mousePosition, out hit ) && hit.collider.gameObject != null && hit.collider.gameObject.tag == "NGUI") { // 判斷是否有點中NGUI元件
				return;
			}
			TurnMap("BtnRight");
		}
	}
	//角色呼叫移動的函式
	private void ScrollRight() {		
		// Mirror of ScrollLeft: a right swipe maps to BtnLeft.
		if (UiNewHand.isWaitingForLoading || UiNewHand.uiNewHand != null) {
			TurnMap("BtnLeft");
		}else{
			RaycastHit hit;
			if ( UICamera.Raycast( Input.mousePosition, out hit ) && hit.collider.gameObject != null && hit.collider.gameObject.tag == "NGUI") { // 判斷是否有點中NGUI元件
				return;
			}
			TurnMap("BtnLeft");
		}
	}

	//角色移動的函式
	private void TurnMap(string btnDir) {
		// When the tutorial allows moving, the walking and pause guards are bypassed.
		if (UiNewHand.isAllowMoving) {
			
		} else {
			if (isWalking || isStopControl || UiRoom.isPauseEventCheck)
				return;
		}
		if (UiMenu.uiMenu != null) {
			UiMenu.uiMenu.CloseMoving();
		}
		// A scroll is refused while MapLoop is still changing weather.
		if (MapLoop.mapLoop.IsChangingWeather ())
			return;

		if (UiTalk.uiTalk != null) {
			UiTalk.uiTalk.DestroyBubbleTalk(); // 先將泡泡說明消除
			UiTalk.uiTalk.Command_EndEvent();
		}

		// 如果一開始來就應該要做新手教學的7要求就不讓他走動
		if (UiNewHand.isWaitingForLoading || UiNewHand.uiNewHand!=null) { // 要等loading遊戲畫面結束
			if (btnDir != "BtnLeft"){
				return;
			}
		}

		// --------------------------------	
		EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
		isWalking = true;
		dirButton = btnDir;
		// Both buttons stay hidden until CompletedWalk shows them again.
		BtnRight.gameObject.SetActive (false);
		BtnLeft.gameObject.SetActive (false);	
		
		// MapLoop returns the id of the house being scrolled to, and HallLoop scrolls by the same
		// amount so the layers stay in step.
		string houseId = MapLoop.mapLoop.TurnDirection(dirButton,1.2f);

		HallLoop.hallLoop.TurnDirection(dirButton,1.2f);

		// 走的時候,是否有遇到要被打斷的事件,並找出事件的資料
		houseEvent = BaseTownEvent.CheckTownEvent(houseId,true);
		if (houseEvent!=null) {
			Debug.Log(houseId+",即將發生事件...."+houseEvent.id);
		}	else {
			Debug.Log(houseId+",沒有事件");
		}

		// 角色設定
		myRoleSD.StopWalk(); // 切斷之前的移動
		// BtnRight makes the main role face right; BtnLeft makes it face left.
		myRoleSD.SetRoleDir(dirButton=="BtnRight"); // 判斷要走到哪個方向,預設向右

		//主角色設定
		myRoleSD.ChangeMotion("walk_a",true,null,true); // 

		// Current avatars walk off the side opposite to the scroll: toward x = -4.5 for BtnRight
		// and x = 4.5 otherwise, at y = -7. Their labels are removed at once, and clearing the
		// list means this class stops tracking them.
		if (arrySdRoles != null && arrySdRoles.Count > 0) {
			for(int i=0; i<arrySdRoles.Count; i++){
				RoleSD thisRole = (RoleSD)arrySdRoles[i];
				Vector2 toPoint;
				switch (dirButton){
				case "BtnRight":
					toPoint = new Vector2(-2.5f-2.0f, -7);
					break;
				default:
					toPoint = new Vector2(2.5f+2.0f, -7);
					break;
				}
				thisRole.Walk2Pos(toPoint, npcByeStep, null, true);
				DeletePlayerName(thisRole);
			}
			arrySdRoles.Clear();
		}

		// 將這必頂部的秘書以及慰服點藏起來
		if(UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
			UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.CloseGui();

		// Tells the tutorial arrow that a swipe has started; CompletedWalk reports its end.
		if(UiNewHand.arrow != null)
			UiNewHand.arrow.CloseTownSwip();
	}
	//TurnMap


	private void CompletedCreateRole() {
		if (arrySdRoles != null && arrySdRoles.Count > 0) {
			byeRoleIndex++;
			if (byeRoleIndex == arrySdRoles.Count) {
				float tarPosY = -6.5f;
				if (arrySdRoles.Count >= 2) {
					tarPosY = -7.0f;
				}
				byeRoleIndex = 0;
				for(int i=0; i<arrySdRoles.Count; i++){
					RoleSD thisRole = (RoleSD)arrySdRoles[i];
					if(thisRole!=null){
						thisRole.ScaleRoleByPosY(false);
						Vector2 toPoint;
						// Avatars spawned on the right stop on the right of center, and those
						// spawned on the left stop on the left.
						if(thisRole.transform.localPosition.x > 0){
							toPoint = new Vector2(1.5f, tarPosY);
						}else{
							toPoint = new Vector2(-1.5f, tarPosY);
						}
						thisRole.Walk2Pos(toPoint, npcWalkStep, CompletedWalk, false);
					}
				}
			}
		}else{
			// Without tracked avatars there is nothing to wait for, so the walk ends at once.
			CompletedWalk();
		}
	}

	/// <summary>
	/// Removes the mood icons and spawns the avatars of houseEvent; without an event, or with an
	/// event that has no roles, it goes straight to CompletedWalk.
	/// </summary>
	public void ComplededBye() {
		if (arryRoleMood != null && arryRoleMood.Count > 0) {
			for(int i=0;i<arryRoleMood.Count;i++){
				MasterMood thisIcon = (MasterMood)(arryRoleMood[i]);
				if(thisIcon!=null){
					NGUITools.Destroy(thisIcon.gameObject);
				}
			}
			arryRoleMood.Clear();
		}

		if (houseEvent != null) {
			byeRoleIndex = 0;
			if (arrySdRoles == null)
				arrySdRoles = new ArrayList ();
			if (houseEvent.arryRoles != null && houseEvent.arryRoles.Length > 0) { // 加入新的角色在此區域的時候
				for (int i=0; i<houseEvent.arryRoles.Length; i++) {						
					Vector3 tarPos;
					// For BtnRight the first role enters from x = 4.2 and every later role from x
					// = -4.2; BtnLeft mirrors this. z = 5 is the same for all.
					switch (dirButton){
						case "BtnRight":
							if(i==0){
								tarPos = new Vector3(4.0f+0.2f, -7, 5);
							}
							else{
								tarPos = new Vector3(-4.0f-0.2f, -7, 5);
							}
							break;
						default:
							if(i==0){
								tarPos = new Vector3(-4.0f-0.2f, -7, 5);
							}
							else{
								tarPos = new Vector3(4.0f+0.2f, -7, 5);
							}
							break;
					}
					// 創立角色
					GameObject newRoleGameObject = null; // 引用到當然的 gameobject
					RoleSD newRoleSd = null; // 引用到當然的 rolesd
	
					// The avatar value "player", in either capitalization, means a friend fills
					// this slot instead of a fixed NPC.
					if(houseEvent.arryRoles[i].avatar == "player" || houseEvent.arryRoles[i].avatar=="Player"){
						// 判斷目前更換地圖加入的角色是誰
						Friend thisFriend = null;
						if (arryPrepareFriends != null && arryPrepareFriends.Count > 0) {		
							// With a single queued friend the same friend is reused every time and
							// the queue is left unchanged.
							if(arryPrepareFriends.Count == 1){ // 如果只有一個好友在此刻的話 , 只有一個好友在的時後會有此情形
								thisFriend = (Friend)(arryPrepareFriends[0]);
							}else{ // 多個好友的時候
								// 先在辨識好友的陣列抓取一個元素放在準備要加入的arryPrepareFriends陣列
								int index = UnityEngine.Random.Range(101,1001) % Friend.arryFriends.Count;
								arryPrepareFriends.Add(Friend.arryFriends[index]);
	
								if(arryPrepareFriends.Count > 0){ // 取得第一個好友
									thisFriend = (Friend)arryPrepareFriends[0];
									arryPrepareFriends.RemoveAt(0);
								}
							}	
						} else { // 如果連一個都沒有的話
							// With no friend to show, the event is dropped and the loop ends
							// early.
							houseEvent = null;
							CompletedWalk();
							break;
						}
						
						if (thisFriend != null) {						
							newRoleGameObject = (GameObject)Instantiate(prefabRole00); // 矇Role00替身副本			
							newRoleSd = newRoleGameObject.GetComponent<RoleSD>();					
							newRoleSd.playMode = "town"; // 此刻為town
							
							// 判斷角色的外觀以及名字資訊
							newRoleSd.roleId = "Player" + thisFriend.uid;
							newRoleSd.name = houseEvent.arryRoles[i].roleId;

							newRoleSd.CreateRole(moving,tarPos,CompletedCreateRole,null,thisFriend.arrayDresses);

							// The label text is the friend's last name followed by first name,
							// with no separator.
							CreatePlayerName(newRoleSd,thisFriend.lastname + thisFriend.firstname);
	
							newRoleGameObject.SetActive(true);
						}
					}else{
						// NPCs are built from the avatar named in the event data.
						newRoleGameObject = (GameObject)Instantiate(prefabRole01); // 矇Role01替身副本			
						newRoleSd = newRoleGameObject.GetComponent<RoleSD>();
						newRoleSd.playMode = "town";
						newRoleSd.roleId = houseEvent.arryRoles[i].roleId;
						newRoleSd.name = houseEvent.arryRoles[i].roleId;
						newRoleSd.CreateRoleByAvatar(houseEvent.arryRoles[i].avatar,moving, tarPos,CompletedCreateRole);

						// Ids as long as "Role01SD", eight characters, are trimmed to their first
						// six characters to find the BaseRole; only roles found this way get a
						// mood icon.
						if(newRoleSd.roleId.Length == ("Role01SD").Length){
							string realRoleId = newRoleSd.roleId.Substring(0,("Role01").Length);
							BaseRole thisRole = BaseRole.GetRoleById(realRoleId);
							if(thisRole != null){
								GameObject roleMood = NGUITools.AddChild(RoomFront, prefebRoleMood);
								MasterMood thisMood = roleMood.GetComponent<MasterMood>();
								thisMood.OpenGui(newRoleSd);
								
								if (arryRoleMood == null)
									arryRoleMood = new ArrayList();
								arryRoleMood.Add(thisMood);
							}
						}

						// During a billboard play, listed roles get a sign on panel depth 14
						// showing "massage".
						if(BaseBillboardReward.isPlaying && 
						   Array.IndexOf(BaseBillboardReward.arraySubmitRoles,newRoleSd.roleId) >= 0){
							GameObject roleSign = NGUITools.AddChild(RoomFront, prefebRoleSign);
							UIPanel thisPanel = roleSign.GetComponent<UIPanel>();
							if(thisPanel != null){
								thisPanel.depth = 14;
							}
							newRoleSd.InitalRoleSign(roleSign.GetComponent<RoleSign> ());
							newRoleSd.AddRoleSign("massage");	
						}
					}
										
					// When no friend was available, no avatar was made, so nothing is tracked for
					// this slot.
					if(newRoleSd != null){
						arrySdRoles.Add(newRoleSd);
	
					}
					
				}
			}else{
				CompletedWalk();
			}
		}else{
			CompletedWalk();
		}
	}
	
	
	/// <summary>
	/// Returns the first tracked avatar whose roleId starts with "Player", or null when there is
	/// none.
	/// </summary>
	public GameObject GetFriendPlayer(){
		if(arrySdRoles != null && arrySdRoles.Count > 0){
			for(int i=0; i<arrySdRoles.Count; i++){
				RoleSD thisRole = (RoleSD)arrySdRoles[i];
				if(thisRole.roleId.StartsWith("Player")){
					return thisRole.gameObject;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Called once per arriving avatar and also directly when nothing needs to walk. When
	/// byeRoleIndex reaches the avatar count it shows the buttons and the top-3 panel, then starts
	/// the house story. Example: after two avatars are created the counter is 0, so the first
	/// arrival makes it 1 and the second makes it 2, which starts the story.
	/// </summary>
	public void CompletedWalk() {
		// 如果有事件才做事
		byeRoleIndex += 1;
		if (arrySdRoles != null && byeRoleIndex >= arrySdRoles.Count) {
			isWalking = false;
			isStopControl = false;
			BtnRight.gameObject.SetActive (true);
			BtnLeft.gameObject.SetActive (true);

			if(UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
				UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.OpenGui(MapLoop.mapLoop.GetNowTop3());
			
			if (houseEvent != null) {
				if (UiTalk.uiTalk != null) {
					UiTalk.uiTalk.Command_EndEvent();
				}
				UiTalk.CallStory(false,"Town/" + houseEvent.id,CompletedTalk,"Town",houseEvent.id,houseEvent.eventVer);
			}
			
			// 再次將角色的前後順序排序比較好看
			SortRoleLayers ();
		} else {
			// Covers early arrivals and the case where arrySdRoles was never created: control and
			// buttons come back, but no story starts.
			isWalking = false;
			isStopControl = false;
			BtnRight.gameObject.SetActive (true);
			BtnLeft.gameObject.SetActive (true);
		}

		if(UiNewHand.arrow != null)
			UiNewHand.arrow.CompletedTownSwip();


	}


	// 點擊滑鼠的第一部分
	private GameObject onMouseDown( Vector3 downPostion) {
		if (UiNewHand.isAllowMoving) {
			
		} else {
			if (isWalking || isStopControl || UiRoom.isPauseEventCheck)
				return null;
		}
		objMouseDown = null;

		GameObject hitObj = HitGameObject (downPostion);
		if(hitObj != null){
			switch (hitObj.tag) { // 想要被註冊到滑鼠動作的機制有此處決定
			case "Player":
				objMouseDown = hitObj.gameObject;
				break;
			case "Role":
				objMouseDown = hitObj.gameObject;
				break;
			case "Event":
				objMouseDown = hitObj.gameObject;
				break;
			}
		}

		return objMouseDown;
	}
	//  ------------------------
	// 取出被點中的 GameObject
	public GameObject HitGameObject( Vector3 posHit) {
		if (UiNewHand.isAllowMoving) {
			
		} else {
			if (isWalking || isStopControl || UiRoom.isPauseEventCheck)
				return null;
		}

		//Camera.main
		Ray ray = Camera.main.ScreenPointToRay ( posHit );
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 100)) {
			return hit.collider.gameObject;
		}

		return null;
	}
	// 點擊滑鼠的第二部分
	private GameObject onMouseUp( Vector3 upPostion) {
		if (UiNewHand.isAllowMoving) {
			
		} else {
			if (isWalking || isStopControl || UiRoom.isPauseEventCheck)
				return null;
		}
		RaycastHit hit;
		if ( UICamera.Raycast( upPostion, out hit ) && hit.collider.gameObject != null && hit.collider.gameObject.tag == "NGUI") { // 判斷是否有點中NGUI元件
			objMouseDown = null;
			return null; // 如果有點中NGUI就不關心畫面移動或者碰撞的GameObject
		}
		// A release counts only if the press landed on a tagged object.
		if (objMouseDown != null) {
			GameObject hitObj = HitGameObject (upPostion);
			if (hitObj != null) {
				if (UiMenu.uiMenu != null) { // 因為要遮罩到畫面上,所以一定要關掉那兩個滑動
					UiMenu.uiMenu.CloseMoving();
				}
				switch (hitObj.tag) { // 想要被註冊到滑鼠動作的機制有此處決定
				case "Player": // 用來設定點中的是否是朋友專門用來鼓勵朋友或者看秘書報告
					// Without the feel-tops condition, a message naming the BlessTicket article is
					// shown instead of the bless and jealousy choice.
					if(!TownTop3.IsFeelTops()){
						isStopControl = true;
						EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
						string msgSubject = AllTag.OvenMsgNoTurboSubject;
						string msgContent = AllTag.TownTop3SaidContent;
						BaseArticle thisArt = BaseArticle.GetBaseArticleById("BlessTicket");
						if(thisArt != null){
							msgSubject = msgSubject.Replace("#name#", thisArt.name);
							msgContent = msgContent.Replace("#name#", thisArt.name);
						}
						UiTalk.uiTalk.Command_EndEvent();
						UiPopMsg.uiPopMsg.popUiMsg(msgSubject, msgContent, AllTag.ButtonOK, null, 
				           		ConfrimMessage, false, false);
					}else{
						// 抓取鼓勵按鈕
						clickRoleId = hitObj.name;
						TownTop3 thisTop3 = TownTop3.GetTop3ByUid(clickRoleId);
						if(thisTop3 != null){
							UiRoom.isPauseEventCheck = true;
							isStopControl = true;
							EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
							string msg = AllTag.TownTop3Content.Replace("#name#", (thisTop3.lastname + thisTop3.firstname));
							UiTalk.uiTalk.Command_EndEvent();
							// The second button carries ",Green" appended to its label;
							// ConfirmFeelTop3 receives 1 for bless and 2 for jealousy.
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.TownTop3Subject, msg, AllTag.TownTop3ButtonBless, AllTag.TownTop3ButtonJealousy+",Green", 
				              		ConfirmFeelTop3, false, true);
						}
					}
					break;
				case "Role": // 用來判斷是否為要交稿的角色
					// A role listed for billboard submission during a play opens the billboard
					// flow instead of the usual tap actions.
					if(BaseBillboardReward.arraySubmitRoles != null && Array.IndexOf(BaseBillboardReward.arraySubmitRoles,hitObj.name) >= 0 && BaseBillboardReward.isPlaying){
						UiRoom.isPauseEventCheck = true;
						isStopControl = true;
						clickRoleId = hitObj.name.Substring(0, "Role01".Length);
						EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
						string msg = AllTag.RankAsk2PlayContent.Replace("#name#", BaseBillboardReward.billboardName);

						switch(BaseBillboardReward.billboardMode){
						case "massage":
							EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
							UiRoom.isPauseEventCheck = true;
							UiTalk.uiTalk.Command_EndEvent();
							// An owned massage ticket is offered first; otherwise the store price
							// is checked against enjoyCoin for Gem items and gameCoin for Coin
							// items, and players who are short are sent to the store.
							if(Storage.GetStorageCount("ART","MassageTicket") > 0){
								UiPopMsg.uiPopMsg.popUiMsg(AllTag.PopMessageSubject, msg, "MassageTicket_", 
						           		AllTag.ButtonCancel, Confirm2Massage);
							}else{
								BaseStoreItem thisItem = BaseStoreItem.getItemByTypeTypeId("ART","MassageTicket",1);
								if(thisItem != null){
									switch(thisItem.currency){
									case "Gem":
										if(Player.myPlayer.enjoyCoin >= thisItem.price){
											UiPopMsg.uiPopMsg.popUiMsg(AllTag.PopMessageSubject, msg, "Gem_"+thisItem.price, 
					           							AllTag.ButtonCancel, Confirm2Massage);
										}else{
											UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent,AllTag.ButtonOK,AllTag.ButtonCancel, 
											                           Confirm2Store, false, false);	
										}
										break;
									case "Coin":
										if(Player.myPlayer.gameCoin >= thisItem.price){
											UiPopMsg.uiPopMsg.popUiMsg(AllTag.PopMessageSubject, msg, "Coin_"+thisItem.price, 
					           							AllTag.ButtonCancel, Confirm2Massage);
										}else{
											UiPopMsg.uiPopMsg.popUiMsg(AllTag.ItemMsgNoGemSubject, AllTag.ItemMsgNoGemContent,AllTag.ButtonOK,AllTag.ButtonCancel, 
											                           Confirm2Store, false, false);	
										}
										break;
									}
								}else{
									Debug.LogWarning("沒有按摩券的資料");
								}
							}

							break;
						case "cookie":
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.RankAsk2PlaySubject, msg, AllTag.ButtonOK, 
					           		AllTag.ButtonCancel, Confirm2PlayRank);
							break;
						}

					}else if(hitObj.name != "Role00SD"){ // message與punch的處理機制
						UiTalk.uiTalk.Command_EndEvent(); // 主動點擊一次就取消
						RoleSD thisRole = hitObj.GetComponent<RoleSD>();
						if (thisRole != null && thisRole.roleId.StartsWith("Player")) {
							// The uid is the digits after "Player"; e.g. roleId "Player123" gives
							// uid 123 for the friend lookup.
							visitFriend = Friend.getFriendByID(int.Parse(thisRole.roleId.Substring("Player".Length)));
							if(visitFriend != null){
								isStopControl = true;
								EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
								string msg = AllTag.FriendVisitMsg.Replace("#name#", visitFriend.firstname);
								UiPopMsg.uiPopMsg.popUiMsg(AllTag.FriendMsgVisitCheck, msg, AllTag.ButtonOK, 
				           					AllTag.ButtonCancel, ConfirmVisit, false, false);
							}
						}else if(thisRole != null){
							// Same trimming as in ComplededBye: an eight-character id keeps its
							// first six characters.
							if (thisRole.roleId.Length == "Role01SD".Length) {
								clickRoleId = thisRole.roleId.Substring (0, "Role01".Length);
							} else {
								clickRoleId = thisRole.roleId;
							}

							// Tapping a sorrowful NPC cheers it up: one MOOD point is saved, the
							// role goes idle, a reward icon jumps, and every mood icon refreshes.
							if (thisRole.GetMasterStatus () == RoleSD.ROLE_STATUS.Sorrow) {
								EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "RecipeUpStar", 1);
								EnjoySound.StopSounds(EnjoySound.SoundType.SoundUi, "SP_SFX_Thunder");
								// 將相關內容和動作紀錄下來
								RewardObject reward = new RewardObject(); // 獎勵內容
								reward.PushRewardItem("MOOD", clickRoleId, 1, null, "add");
								Save2DB.SaveRewardObject("MoodBad", false, reward.arryItems, null, false, null);
								thisRole.ChangeMotion("bad02", false);
								thisRole.SetMasterStatus(RoleSD.ROLE_STATUS.Idle);
								JumpReward(thisRole.transform.localPosition, "MOOD", clickRoleId, 0.5f);
								if (arryRoleMood != null) {
									for (int i = 0; i < arryRoleMood.Count; i++) {
										MasterMood thisMood = arryRoleMood [i] as MasterMood;
										thisMood.RefreshMood ();
									}
								}
							} else {
								BaseRole thisBaseRole = BaseRole.GetRoleById (clickRoleId);
								if (thisBaseRole != null) { // 此位置需要進入會議邀請
									isStopControl = true;
									EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
									// With no invites left today, only the limit message is shown;
									// otherwise the invite offer pays with a ticket if one is
									// owned, or else with action points.
									int toal = Storage.TodayInviteTimes();
									if(toal <= 0){
										UiPopMsg.uiPopMsg.popUiMsg(AllTag.MeetingInviteFullSubject, AllTag.MeetingInviteFullContent.Replace ("#time#", BaseParameters.townInviteTimes.ToString ()),AllTag.ButtonOK, null,
											ConfrimMessage, false, true);
									} else {
										// 槳此活動角色的訊息帶入POPMSG中
										String thisSubject = AllTag.MeetingMasterSubject.Replace ("#title#", thisBaseRole.title); // 取縣城資料中的第一行
										String thisContent = AllTag.MeetingMasterContent.Replace ("#title#", thisBaseRole.title); // 取當日的角色稱號
										thisContent = thisContent.Replace ("#InviteMsg#", thisBaseRole.inviteMsg); // 取當日的角色稱號
										EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);

										UiRoom.isPauseEventCheck = true;
										if (Storage.GetStorageCount ("ART", "InviteTicket") > 0) {
											UiPopMsg.uiPopMsg.PopBuyAsk (thisSubject, thisContent, thisBaseRole.picture, "InviteTicket_",
												AllTag.ButtonCancel, null, ConfrimMeetingMaster, 0);
										} else {
											UiPopMsg.uiPopMsg.PopBuyAsk (thisSubject, thisContent, thisBaseRole.picture, "AP_" + BaseParameters.townInviteAp, 
												AllTag.ButtonCancel, null, ConfrimMeetingMaster, 0);
										}
									}
								} else if (houseEvent != null) {
									if (UiTalk.uiTalk != null) {
										UiTalk.uiTalk.Command_EndEvent();
									}
									UiTalk.CallStory (false, "Town/" + houseEvent.id, CompletedTalk, "Town", houseEvent.id, houseEvent.eventVer);
								}
							}
						}
					}
					break;
				case "Event": // event的處理機制
					// A tap on ground tagged Event walks the main role there and releases control
					// when the walk ends.
					if (objMouseDown == hitObj) { // 判斷確定是否為按下此GameObject
						EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Customer_Attend", 1);
						if (myRoleSD != null) {
							Vector3 clickPicPos = Camera.main.ScreenToWorldPoint (upPostion);
							
							// The world point is divided by the town scale and offset by the town
							// position to get local map coordinates. With scale 1 and position 0,
							// a tap at (3.0, -7.0) becomes (3.0, -5.3) after the +1.7 lift.
							clickPicPos /= roomMain.transform.localScale.x;

							MainRoleWalk(clickPicPos.x-roomMain.transform.localPosition.x,clickPicPos.y-roomMain.transform.localPosition.y+1.7f, CompletedWalk2Ground); // +1.7f是因為我要角色走路才是實質位置(秘書做的事情)
						}
					}
					break;
				}
			}
		}
		return null;
	}
	//點擊滑鼠的第二部分 end
	//
	public void MainRoleWalk(float posX , float posY , EnjoyParameters.OnCompleted back) {
		if(myRoleSD != null){
			// 控制超出左右界限
			if(posX < minPosX){
				posX = minPosX;
			}else if(posX > maxPosX){
				posX = maxPosX;
			}
			// 控制超出上下界限
			if(posY < minPosY){
				posY = minPosY;
			}else if(posY > maxPosY){
				posY = maxPosY;
			}
			// 計算距離  
			myRoleSD.Walk2Pos(new Vector2(posX, posY), walkSpeed, back, false);
		}
	}
	//
	private void CompletedWalk2Ground(){
		isStopControl = false;
		SortRoleLayers ();
	}
	
	private void CompletedTalk() {
		isStopControl = false;
	}

	// 點建築物前的部分
	private void ClickHouse() {
		
		BaseTownHouse thisStory = MapLoop.mapLoop.GetStoryIdByHouse(); // 取得此區域的房間編號

		if (thisStory != null) {
			if (thisStory.storyId == "MyHouse") { // 前去主房間
				UiLoading.Beginning ("black", UiMenu.uiMenu.GoMainRoom);
			} else {
				Global.EntryStoryById(thisStory.storyId,"Room");
			}
		}
		
	}
	
	// ====== 其他房間的事件
	private void ConfirmVisit(int sel) {
		// 看你的決定阿
		switch (sel) {
		default: // CANCEL
			// 恢復遊走
			isStopControl = false;
			if (houseEvent != null) {
				if (UiTalk.uiTalk != null) {
					UiTalk.uiTalk.Command_EndEvent();
				}
				UiTalk.CallStory (false, "Town/" + houseEvent.id, CompletedTalk, "Town",houseEvent.id,houseEvent.eventVer);
			}
			break;
		case 1:
			// 後去朋友那裡
			if (visitFriend != null) {				
				// The friend uid is stored before loading, so the main room shows that friend's
				// room.
				UiMainRoom.nowUid = visitFriend.uid;
				UiLoading.Beginning("black",Global.GotoMainRoom);			
			}
			break;
		}
	}
	// 跑完劇情結束後 主角要做的事情
	public void MainRoleStopWalk(){
		if(myRoleSD != null){
			myRoleSD.StopWalk();
		}
		
		// 再次將角色的前後順序排序比較好看
		SortRoleLayers ();
	}

	/// <summary>
	/// Deactivates every RoleSD under moving, sorts them with RoleSort, then reactivates them in
	/// sorted order; the comparison rule is in RoleSort.
	/// </summary>
	public void SortRoleLayers(){
		ArrayList arry = new ArrayList (); 
		RoleSort roleSort = new RoleSort ();
		RoleSD[] AMRoleSd = moving.GetComponentsInChildren<RoleSD> (); // 所有記錄在 moving 底下的 RoleSD 都會被搜尋處理
		for (int i=0;i<AMRoleSd.Length;i++) {
			AMRoleSd [i].gameObject.SetActive (false);	// 把所有的Component隱藏起來準備重新排序
			arry.Add (AMRoleSd [i]);
		}

		// 重新排序
		//建構微排序用
		arry.Sort (0, arry.Count, roleSort); // 進行微排序
		//建構微排序用
		for (int i=0;i<arry.Count;i++) {
			RoleSD role = (RoleSD)arry[i];
			role.gameObject.SetActive (true);	// 把所有的Component先顯性化
		}
		arry.Clear (); // 一定要清空暫放表
		arry = null;
	}
	
//add in LORD addParts
	public void AddMyRoleEffect(string effect, int num, bool isMax = false) {
		if (myRoleSD != null) {
			myRoleSD.AddRoleSign (effect);
			GameObject incrseNumbers = NGUITools.AddChild(RoomFront, prefabRoleIncrease);
			RoleIncreaseEffect roleIncreaseEffect = incrseNumbers.GetComponent<RoleIncreaseEffect>();
			roleIncreaseEffect.OpenGui(effect, num, isMax);
		}
	}

	/// <summary>
	/// Puts the main role at a fixed spot facing left and plays the reward motion.
	/// </summary>
	public void GotoLevelUpPos() {
		if (myRoleSD != null) {
			myRoleSD.transform.localPosition = new Vector3 (0.1f, -5.8f, -0.7f);
			myRoleSD.ChangeMotion ("reward", true);
			myRoleSD.ScaleRoleByPosY(false);
			myRoleSD.SetRoleDir(false);
		}
	}
	//======================中文會議的POPMSG處理機制開始=====================
	// 會議的POPMSG處理機制
	public void ConfrimMeetingMaster(int sel) {
		if (sel == 1) { // 按下活動的按鈕以造沙醫師等人物,然後才執行刪除動作
			if (UiTalk.uiTalk != null) {
				UiTalk.uiTalk.Command_EndEvent();
			}
			if (myRoleSD != null) {
				// Position, facing and map index go to PlayerPrefs, so the next town visit can
				// restore them.
				PlayerPrefs.SetFloat("TownPosX", myRoleSD.transform.localPosition.x);
				PlayerPrefs.SetFloat("TownPosY", myRoleSD.transform.localPosition.y);
				if (myRoleSD.isDirRight) {
					PlayerPrefs.SetInt("TownPosDir", 1);
				} else {
					PlayerPrefs.SetInt("TownPosDir", 0);
				}
				if(MapLoop.mapLoop != null)
					PlayerPrefs.SetInt ("TownMapIndex", MapLoop.mapLoop.mapIndex);
				BaseTownHouse thisHouse = BaseTownHouse.GetTownHouseByIndex(MapLoop.mapLoop.mapIndex);
				if(thisHouse != null){
					fromWhere = thisHouse.storyId;
				}
			}
			if(UiNewHand.isWaitingForLoading || UiNewHand.uiNewHand != null){
				Storage.AddStorage("ART", "InviteTicket", -1);
				CompletedTownInvite(1,"SUCCESS");
			}else if (Storage.GetStorageCount ("ART", "InviteTicket") > 0) {
				RewardObject reward = new RewardObject (); // 獎勵內容
				reward.PushRewardItem ("ART", "InviteTicket", -1);
				Save2DB.SaveRewardObject("TownInvite", false, reward.arryItems, CompletedTownInvite, true, null);
			}else{
				Player.myPlayer.UpdateActionPoint(); // 先取得最新 ap
				if (BaseParameters.townInviteAp <= Player.myPlayer.actionPoint) {
					RewardObject reward = new RewardObject ();
					Player.myPlayer.AddActionPoint (-BaseParameters.townInviteAp, true);
					reward.PushRewardActionPoint ();  
					// For a role with no stored mood yet, no mood entry is added to the reward;
					// only the action-point change is saved.
					int initalMood = Storage.GetStorageCount("MOOD", clickRoleId);
					if (initalMood == 0) { // 如果是第一次的話
						initalMood = BaseParameters.townInitalMood;
					}else{
						reward.PushRewardItem ("MOOD", clickRoleId, BaseParameters.townInviteMood);
					}
					Save2DB.SaveRewardObject("TownInvite", false, reward.arryItems, CompletedTownInvite, true, null);
				}else{
					// Short on action points: owned AP items are offered, or else the AP store.
					ArrayList arryItems = Storage.GetArtByType("AP");
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
					if(arryItems != null && arryItems.Count > 0){
						if(UiUseMsg.uiUseMsg != null){
							UiUseMsg.uiUseMsg.PopUseAsk(AllTag.ItemMsgUse, arryItems, AllTag.ItemButtonUse, AllTag.ButtonCancel, 
						     	 UpdateAfterUse);
						}
					}else{
						if(UiPopMsg.uiPopMsg != null){
							UiPopMsg.uiPopMsg.popUiMsg(AllTag.MasterMsgNoApSubject, AllTag.ItemMsgNoApContent, AllTag.ButtonOK, AllTag.ButtonCancel, 
					     			EntryStoreAP);
						}
					}
				}
			}
		} else {
			isStopControl = false;
			UiRoom.isPauseEventCheck = false;
			if (houseEvent != null) {
				if (UiTalk.uiTalk != null) {
					UiTalk.uiTalk.Command_EndEvent();
				}
				UiTalk.CallStory (false, "Town/" + houseEvent.id, CompletedTalk, "Town",houseEvent.id,houseEvent.eventVer);
			}
		}
	}

	/// <summary>
	/// Runs only when the save reports success, code 1. The story id is built from clickRoleId;
	/// e.g. "Role02" starts "Invite/InviteRole02_Start".
	/// </summary>
	private void CompletedTownInvite (int resultCode, string descript) // 進入邀請
	{		
		if (resultCode == 1) { // 資料儲存成功的時候
			string eventId = "Invite" + clickRoleId + "_Start"; // 劇本一定要命名成例如 Invite08005_Start 
			UiTalk.CallStory (true, "Invite/" + eventId, CompletedInvite, "Town", eventId, 1); // invite會再催生一次
		}
	}

	// 重要移吳資訊終於完成
	private void EntryStoreAP(int sel){
		if (sel == 1) { // 按下活動的按鈕以造沙醫師等人物,然後才執行刪除動作
			if(UiStore.uiStore != null){
				UiStore.uiStore.OpenGui("AP", Player.myPlayer.arryMasters, CompletedAfterStore);
			}
		}else{
			CompletedAfterStore();
		}
	}
	public void CompletedAfterStore(){
		UiRoom.isPauseEventCheck = false;
		isStopControl = false;		
	}
		// 會議的POPMSG處理機制
	// 進入會議中時  會開始跑事件
	public static void CompletedInvite() {
		UiRoom.isPauseEventCheck = false;
		Global.GotoTown ();
	}

	// 會議的POPMSG處理機制
	private void ConfrimMessage(int sel) {
		isStopControl = false;
		UiRoom.isPauseEventCheck = false;
		if(UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
			UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.CallTop3Talk();

	}

	// 會議的POPMSG處理機制
	public void UpdateAfterUse(int sel) {
		UiRoom.isPauseEventCheck = false;
		isStopControl = false;
	}
	//==========================中文會議的POPMSG處理機制結束====================

	// 取得目前的背景圖檔 day-night
	public static string GetMapBg(){
		BaseTownHouse thisHouse = BaseTownHouse.GetTownHouseByIndex(MapLoop.mapLoop.mapIndex);
		if(thisHouse != null){
			if (BaseEventTimes.IsBaseEventTimes (101, EnjoySystemInfo.ServerTimeNow ())) { // 判斷是否為夜晚
				return thisHouse.night;
			} else {
				return thisHouse.morning;
			}
		}
		return String.Empty;
	}

	// 隱藏縣城或者啟動縣城
	public static void EnableTown(bool isEnable){
		if (roomMain != null) {
			roomMain.SetActive (isEnable);
		}
	}

	/// <summary>
	/// Selections 1 and 2 count a BlessTicket use toward missions, then either bless (gift 01,
	/// blessing +1) or envy (gift 02, jealousness +1), each spending one ticket. Control comes back
	/// in CompletedAfterBless after the reward motion. Other selections release control at once.
	/// </summary>
	private void ConfirmFeelTop3(int sel) {
		TownTop3 thisTop3 = TownTop3.GetTop3ByUid(clickRoleId);
		JSONObject missionProgress = null;
		if(sel == 1 || sel == 2){ // 如果始點了動作的話再觸發任務
			ArrayList progressResult = BaseMission.AddProgressByRule("使用",1,"ART", "BlessTicket");
			if(progressResult != null && progressResult.Count > 0){
				RewardObject reward = new RewardObject ();
				for(int i=0; i<progressResult.Count; i++){
					BaseMission thisMission = (BaseMission)progressResult[i];
					reward.PushMissionProgress(thisMission);
				}
				missionProgress = reward.arryItems;
			}
		}
		if(thisTop3 != null){
			switch(sel){
			case 1:
				Storage.AddStorage("ART","BillboardGift01",1);
				Storage.AddStorage("ART","BlessTicket",-1);
				thisTop3.blessing++;
				Save2DB.BlessAndJealousy(thisTop3, "bless",missionProgress); // 更新慰服點與秘書長
				BaseAchieve.AddAchieveProgress("Ach3001",1);

				//粉色精靈特效
				if(myRoleSD != null){
					myRoleSD.ChangeMotion("reward",true,CompletedAfterBless);
					EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SPMini_SFX_CakePrince_rose", 1);
					int storageCount =Storage.GetStorageCount("ART","BillboardGift01"); 
					// The count passed to the effect is the total owned after the gift was added.
					uiTown.AddMyRoleEffect("BillboardGift01",storageCount);
				}
			break;
			case 2:
				Storage.AddStorage("ART","BillboardGift02",1);
				Storage.AddStorage("ART","BlessTicket",-1);
				thisTop3.jealousness++;
				Save2DB.BlessAndJealousy(thisTop3, "jealousy",missionProgress); // 更新慰服點與秘書長
				BaseAchieve.AddAchieveProgress("Ach3002",1);

				//粉色精靈特效
				if(myRoleSD != null){
					myRoleSD.ChangeMotion("reward",true,CompletedAfterBless);
					EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SPMini_SFX_CakePrince_rose", 1);

					int storageCount =Storage.GetStorageCount("ART","BillboardGift02"); 
					uiTown.AddMyRoleEffect("BillboardGift02",storageCount);
				}
			break;
			default:
				isStopControl = false;
				UiRoom.isPauseEventCheck = false;
				if(UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
					UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.CallTop3Talk();
			break;
			}
		}else{
			isStopControl = false;
		}
		BaseMission.UpdateStatusProgress();
		if(UiMissionNotify.uiMissionNotify != null)
			UiMissionNotify.uiMissionNotify.CheckMissionNotify();
	}
	
	/// <summary>
	/// Maps a map position into RoomFront's UI space by scaling x by 100 and y by 10; e.g. (0.1,
	/// -5.8) becomes (10, -58). Each icon calls ComplededBless when it finishes.
	/// </summary>
	private void JumpReward(Vector3 pos,string itemType, string itemId,float delay){
		GameObject rewardGameObject = NGUITools.AddChild(RoomFront, prefebRewardJump);
		rewardGameObject.transform.localPosition = new Vector3 (pos.x*100, pos.y*10, 0);
		RewardJump thisJump = rewardGameObject.GetComponent<RewardJump> ();
		thisJump.OpenGui(itemType,itemId,delay,80,ComplededBless,1);
	}

	/// <summary>
	/// Refreshes the bless and jealousy counts, lets the top-3 panel talk, and releases control.
	/// </summary>
	private void ComplededBless(){
		if(UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
			UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.RefreashBlessAndJealousy();
		if(UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
			UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.CallTop3Talk();
		isStopControl = false;
	}

	// 取得下一個要出現的助手角色 
	public string NextPlaysMaster(){
		if (arryPrepareFriends != null && arryPrepareFriends.Count > 0) {
			Friend nextFriend = arryPrepareFriends [0] as Friend;
			if(nextFriend != null){
				return nextFriend.master;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first name of the first friend avatar on the map. Parse failures are logged and
	/// give an empty string.
	/// </summary>
	public string GetPlayerName(){
		if(arrySdRoles != null && arrySdRoles.Count > 0){
			try {
				for(int i=0; i<arrySdRoles.Count; i++){
					RoleSD thisRole = arrySdRoles[i] as RoleSD;
					if(thisRole != null && thisRole.roleId.StartsWith("Player")){
						int uid = int.Parse(thisRole.roleId.Substring("Player".Length));
						Friend user = Friend.getFriendByID(uid);
						if(user != null){
							return user.firstname;
						}
					}
				}
			} catch (Exception e) {
				Debug.Log("取得地圖上的玩家姓名發生錯誤..."+e);
			}
		}
		return String.Empty;
	}
	
	/// <summary>
	/// Returns the player's own greeting when the matched uid is the player's, and also when no
	/// friend avatar matches; an empty string comes back only when no avatars are tracked or
	/// parsing fails.
	/// </summary>
	public string GetPlayerTownHello(){
		if(arrySdRoles != null && arrySdRoles.Count > 0){
			try {
				for(int i=0; i<arrySdRoles.Count; i++){
					RoleSD thisRole = arrySdRoles[i] as RoleSD;
					if(thisRole != null && thisRole.roleId.StartsWith("Player")){
						int uid = int.Parse(thisRole.roleId.Substring("Player".Length));
						if(uid == Player.myPlayer.uid)
							return Player.myPlayer.townHello;
						Friend user = Friend.getFriendByID(uid);
						if(user != null){
							return user.townHello;
						}
					}
				}
				return Player.myPlayer.townHello;
			} catch (Exception e) {
				Debug.Log("取得地圖上的玩家姓名發生錯誤..."+e);
			}
		}
		return String.Empty;
	}
	
	/// <summary>
	/// Same lookup as GetPlayerTownHello, using the hello field.
	/// </summary>
	public string GetPlayerHello(){
		if(arrySdRoles != null && arrySdRoles.Count > 0){
			try {
				for(int i=0; i<arrySdRoles.Count; i++){
					RoleSD thisRole = arrySdRoles[i] as RoleSD;
					if(thisRole != null && thisRole.roleId.StartsWith("Player")){
						int uid = int.Parse(thisRole.roleId.Substring("Player".Length));
						if(uid == Player.myPlayer.uid)
							return Player.myPlayer.hello;
						Friend user = Friend.getFriendByID(uid);
						if(user != null){
						return user.hello;
						}
					}
				}
				return Player.myPlayer.hello;
			} catch (Exception e) {
				Debug.Log("取得地圖上的玩家姓名發生錯誤..."+e);
			}
		}
		return String.Empty;
	}

	// 檢查是否有新手教學
	public void CheckNewHand() {
		if (UiNewHand.isWaitingForLoading) {
			UiNewHand.isWaitingForLoading = false;
			UiNewHand.RebuildNewHand(this.gameObject, prefabNewHand);
		} else {
			if(!UiNewHand.CheckTownNewHand(this.gameObject, prefabNewHand)){			
				CompletedWalk();
			}
		}
		CheckPlayEffect ();
		if (willOpenUi != null) {
			switch (willOpenUi) { // 處理延後啟動的ui
			case "Billboard":
				if (UiRank.uiRank != null) {
					UiRoom.isPauseEventCheck = true; // 呼叫行銷部門時候會彈出個案
					UiRank.uiRank.OpenGui ();
					willOpenUi = null;
				}
				break;
			}
		}
		if(UiMissionNotify.uiMissionNotify!=null)
			UiMissionNotify.uiMissionNotify.CheckMissionNotify();
	}
	/// <summary>
	/// For "GiftExp_N" it jumps min(N, 5) icons, staggered 0.3 s apart; e.g. "GiftExp_3" gives
	/// delays 0.3, 0.6 and 0.9. When the main role is present it also plays the level-up motion.
	/// </summary>
	private void CheckPlayEffect(){
		if (arryEffect != null) {
			for(int i=0; i<arryEffect.Count; i++){
				string itemId = arryEffect[i] as string;
				if (itemId.StartsWith("GiftExp")) {
					string[] arryBlock = itemId.Split(new char[] { '_' });
					if(arryBlock.Length >= 2){
						// The count after the underscore is parsed as an int.
						int loopCount = int.Parse(arryBlock[1]);
						for (int j = 0; j < loopCount && j < 5; j++) {
							if(myRoleSD!=null)
								JumpReward(myRoleSD.transform.localPosition, "ART", "GiftExp", 0.3f*j+0.3f);
							else
								JumpReward(new Vector3(), "ART", "GiftExp", 0.3f*j+0.3f);
						}
						if(myRoleSD != null){
							EnjoySound.AddSound (EnjoySound.SoundType.SoundUi, "SPMini_SFX_CakePrince_rose", 1);

							myRoleSD.ChangeMotion("levelup",true);
							int storageCount = Storage.GetStorageCount("ART", "GiftExp"); 
							AddMyRoleEffect("GiftExp",storageCount,storageCount >= BaseParameters.townMaxGiftExp);
						}
					}
				}
			}
			arryEffect.Clear();
			arryEffect = null;
		}

	}

	// 新手教學:邀請角色
	public void InviteNeHandRole() {
		clickRoleId = "Role02";
		BaseRole thisBaseRole = BaseRole.GetRoleById (clickRoleId);
		if (thisBaseRole != null) { // 此位置需要進入會議邀請
			BaseArticle thisArt = BaseArticle.GetBaseArticleById("InviteTicket");
			// 槳此活動角色的訊息帶入POPMSG中
			String thisSubject = AllTag.MeetingMasterSubject.Replace ("#title#", thisBaseRole.title); // 取縣城資料中的第一行
			String thisContent = AllTag.MeetingMasterContent.Replace ("#title#", thisBaseRole.title); // 取當日的角色稱號
			thisContent = thisContent.Replace ("#InviteMsg#", thisBaseRole.inviteMsg); // 取當日的角色稱號
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
			
			UiRoom.isPauseEventCheck = true;
			if (Storage.GetStorageCount ("ART", "InviteTicket") > 0) {
				UiPopMsg.uiPopMsg.PopBuyAsk (thisSubject, thisContent, thisArt.picture, "InviteTicket_ ",
					AllTag.ButtonCancel, null, ConfrimMeetingMaster, 0);
			} else {
				UiPopMsg.uiPopMsg.PopBuyAsk (thisSubject, thisContent, thisArt.picture, "AP_" + BaseParameters.townInviteAp, 
					AllTag.ButtonCancel, null, ConfrimMeetingMaster, 0);
			}
		}
	}


	/// <summary>
	/// Locks input from outside; only the release paths in this class unlock it.
	/// </summary>
	public void StopControl() {
		isStopControl = true;
	}

	/// <summary>
	/// Creates a label under RoomFront bound to the avatar and tracks it for DeletePlayerName.
	/// </summary>
	private void CreatePlayerName(RoleSD roleSd,string roleName) {
		if (arryPlayerNames == null) {
			arryPlayerNames = new ArrayList ();
		}

		GameObject playerName = NGUITools.AddChild (RoomFront, prefabPlayerName);
		PlayerName thisName = playerName.GetComponent<PlayerName> ();
		if (thisName != null) {
			thisName.OpenGui (roleSd, roleName);
			arryPlayerNames.Add(thisName);
		}
	}

	/// <summary>
	/// Removes and destroys the first label bound to the avatar; the loop stops at once because the
	/// list was just changed.
	/// </summary>
	private void DeletePlayerName(RoleSD roleSd) {
		if (arryPlayerNames != null) {
			for(int i=0; i<arryPlayerNames.Count; i++){
				PlayerName thisPlayerName = arryPlayerNames[i] as PlayerName;
				if(thisPlayerName.IsRole(roleSd)){
					arryPlayerNames.Remove(thisPlayerName);
					NGUITools.Destroy(thisPlayerName.gameObject);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Finds the event for the house MapLoop reports and spawns its avatars through ComplededBye,
	/// then releases control.
	/// </summary>
	public void CompletedNewHand(int resuleCode,string resoutlDescript) {
		BaseTownHouse thisHouse = MapLoop.mapLoop.GetStoryIdByHouse(); // 取得此區域的房間編號
		houseEvent = BaseTownEvent.CheckTownEvent(thisHouse.houseId,true);
		if (houseEvent!=null) {
			Debug.Log(thisHouse.houseId+",即將發生事件...."+houseEvent.id);
		}	else {
			Debug.Log(thisHouse.houseId+",沒有事件");
		}
		ComplededBye();
		UiRoom.isPauseEventCheck = false;
		isStopControl = false;
	}

	/// <summary>
	/// Selection 1 resets the billboard score and starts the BillboardRole story, using that
	/// event's version or 1; other values release control and replay the house story.
	/// </summary>
	private void Confirm2PlayRank(int sel) {
		switch (sel) {
		default: // CANCEL
			UiRoom.isPauseEventCheck = false;			
			isStopControl = false;
			if (houseEvent != null) {
				if (UiTalk.uiTalk != null) {
					UiTalk.uiTalk.Command_EndEvent();
				}
				UiTalk.CallStory (false, "Town/" + houseEvent.id, CompletedTalk, "Town",houseEvent.id,houseEvent.eventVer);
			}
			break;
		case 1:
			UiTalk.billbardScore = 0;
			showNewScore=0;
			Debug.Log("UiTown.showNewScore.7========"+showNewScore);
			BaseTownEvent thisBillboardRole = BaseTownEvent.GetEventById("BillboardRole");
			int tarVer = 1;
			if(thisBillboardRole != null){
				tarVer = thisBillboardRole.eventVer;
			}
			if (UiTalk.uiTalk != null) {
				UiTalk.uiTalk.Command_EndEvent();
			}
			
			// 開始行銷
			UiTalk.CallStory(true,"Invite/BillboardRole",CompletedInvite,"Town","BillboardRole",tarVer);
			break;
		}
	}

	/// <summary>
	/// Selection 1 resets scores, stores the tapped role and the current level name, and loads the
	/// Live2D level; other values release control and replay the house story.
	/// </summary>
	private void Confirm2Massage(int sel) {
		switch (sel) {
		default: // CANCEL
			UiRoom.isPauseEventCheck = false;			
			isStopControl = false;
			if (houseEvent != null) {
				if (UiTalk.uiTalk != null) {
					UiTalk.uiTalk.Command_EndEvent();
				}
				UiTalk.CallStory (false, "Town/" + houseEvent.id, CompletedTalk, "Town",houseEvent.id,houseEvent.eventVer);
			}
			break;
		case 1:
			showNewScore=0;
			Debug.Log("UiTown.showNewScore.8========"+showNewScore);
			UiTalk.billbardScore = 0;
			UiTouchLive2d.touchRoleId = clickRoleId;
			UiRank.fromWhere2Rank = Application.loadedLevelName;
			Global.EnjoyLoadLevel("Live2D"); // 照原始的想法 本來就是要用NameCard的類別,暫時讓他在這邊
			break;
		}
	}

	/// <summary>
	/// Callback of the bless reward motion; it releases control and lets the top-3 panel talk.
	/// </summary>
	private void CompletedAfterBless() {
		UiRoom.isPauseEventCheck = false;
		isStopControl = false;

		// 流程成功的話
		if(UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy != null)
			UiTop3BlessAndJealousy.uiUiTop3BlessAndJealousy.CallTop3Talk();
	}

	// 跳轉商店
	private void Confirm2Store(int sel) {
		switch (sel) {
		default: // CANCEL
			UiRoom.isPauseEventCheck = false;			
			isStopControl = false;	
			break;
		case 1:
			if(UiStore.uiStore != null){
				UiStore.uiStore.OpenGui("AddCoin",null,null);
			}
			break;
		}
	}
}
