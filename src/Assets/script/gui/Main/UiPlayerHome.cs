/*
 * Runs the role-selection home screen. On the first launch, Awake deletes any earlier story and
 * goes straight into the "StartUp" story. Otherwise Start binds the buttons, swipe detection and
 * music, then waits for the asset bundle preload before CompletedRoleStand shows the current role.
 * Each left or right change makes a new ChoiceRole from prefabRole, slides it in while the old one
 * leaves, hides the action buttons and replays the name tweens. When the name tween ends, the
 * buttons come back, set by whether a PlayerStory exists for that role. ClickStart leads through
 * confirm, item or coin popups to EntryNewStory, and roleIndex indexes arryRoleIDs and both
 * silhouette arrays.
 */
using UnityEngine;

using System;

using System.Collections.Generic;
using Enjoy;
using P31;

/// <summary>
/// 玩家主畫面
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/Ui Player Home")]
public class UiPlayerHome : MonoBehaviour {
	/// <summary>
	/// Static, so the value lasts across scene loads. Start reads it to show and place the Back
	/// button, and ClickBack sets it to false, so Back stays hidden until something sets it true
	/// again.
	/// </summary>
	public static bool IsAllowBack = false; // 是否可返回

	/// <summary>
	/// A copy is added under this object on every role change, and the code calls
	/// GetComponent&lt;ChoiceRole&gt; on it without a check, so the prefab must carry ChoiceRole.
	/// </summary>
	public GameObject prefabRole; // 角色

	// 選角頁面
	string[] arryRoleIDs = new string[]{"Role01","Role02","Role03","Role04"}; // 角色ID

	/// <summary>
	/// Start fills this with Start, Restart, Left and Right. UpdatButtonStatus later overwrites
	/// slots 0 and 1 with Continue and Restart, or with Start and null. Slots 2 and 3 keep the
	/// arrows.
	/// </summary>
	private UIButton[] arrayButtons; // 按鈕
	private UITexture RoleBlackAlpha; // 角色介紹底板
	private UITexture RoleName; // 角色名
	private UITexture RoleDescript; // 角色介紹
	private int roleIndex = 0; // 角色號碼
	private long changeTimes = 0; // 切換次邊
	private UiMouseDetect mouseDetect; // 左右滑鼠判定
	private UIButton BtnStart; // 開始
	private UIButton BtnRestart; // 重玩
	private UIButton BtnContinue; // 繼續現行劇情
	private UITexture Points; // 配點說明

	/// <summary>
	/// Indexed by roleIndex, so it needs one entry per role id. Each start and end pair goes to
	/// ChoiceRole.MoveSilhouette.
	/// </summary>
	Vector3[] posSilhouetteStart = new Vector3[]{ // 選角剪影起始位置
		new Vector3(-15,46,0),
		new Vector3( 28,40,0),
		new Vector3(-102,85,0),
		new Vector3( 110,80, 0),
	};

	Vector3[] posSilhouetteEnd = new Vector3[]{ // 選角剪影結果位置
		new Vector3( 15,51,0),
		new Vector3( 58,45,0),
		new Vector3(-72,90,0),
		new Vector3( 80,85, 0),
	};

	/// <summary>
	/// At first this is the ChoiceRole already in the scene, and later the newest prefab copy.
	/// roleTemp holds the outgoing one while DisappearRole runs.
	/// </summary>
	ChoiceRole roleNow; // 現行角色
	ChoiceRole roleTemp; // 轉換角色
	
	private static Dictionary<string,int> im = null;
	private static Dictionary<string,int> io = null;
	private static Dictionary<string,int> ip = null;
	
	/// <summary>
	/// Set in Awake to the latest instance.
	/// </summary>
	public static UiPlayerHome uiPlayerHome = null;
	/// <summary>
	/// The "ART"/"StartUp" storage count works as a one-time flag. The count rises to 1 only when
	/// the BaseStory is found, so a missing story means this block runs again on the next Awake.
	/// </summary>
	void Awake () {
		uiPlayerHome = this;
		// 自動進入第一段劇情
		if (Storage.GetStorageCount("ART","StartUp") <= 0) {
			// 刪除先前故事
			if (Player.myPlayer != null) {
				// The old storyId is deleted here, before it is replaced with "StartUp" below.
				PlayerStory.DeleteStory(Player.myPlayer.storyId);
			}
			// 清除前一次cache
			Global.ReleaseStoryData(false);


			// 寫入玩家主線劇情
			if (Player.myPlayer != null) {
				Player.myPlayer.storyId = "StartUp"; // story
				Player.myPlayer.arryCoolDown = null;
				PlayerStory.AddStory(Player.myPlayer.storyId ); // 生成新故事
				
				// 進入
				BaseStory bs = BaseStory.GetStoryById(Player.myPlayer.storyId);
				if (bs != null) {
					Storage.AddStorage("ART","StartUp",1);
					Global.LoadStory("new",bs.id,string.Empty,0,0,"Room");
				} else {
					Debug.LogWarning("缺BaseStory");
				}
			}
		}
	}
	
	/// <summary>
	/// Sets up the screen, and the role shown comes from the player's current storyId. The role
	/// image and the end of the loading screen wait for the preload callback.
	/// </summary>
	void Start () {
		
		EnjoyEscape.arrayEscapeClear();
		changeTimes = 0;
		// ending
		UiLoading.PrepareEnding( null );
		
		// 判定角色聲音
		for (int i=1;i<=arryRoleIDs.Length;i++) {
			// Builds Main_ChooseRole01 to Main_ChooseRole04 from a 1-based i. An "AD" asset is
			// added only if none exists, so repeat visits add no duplicates.
			string role = "Main_ChooseRole0"+i;
			EnjoyAsset ea = EnjoyAsset.GetAssetById(role,"AD");
			if (ea == null) {
				EnjoyAsset.AddAsset(role,"AD",true,1);
			}
		}

		// play music
		EnjoyMusic.SetMusic("main","SP_BGM_MainMenu",true);

		// IndexOf gives -1 when storyId is not a role id, such as "StartUp". That case and a
		// missing player both fall back to role 0.
		roleIndex = -1;
		if ( Player.myPlayer !=null && Player.myPlayer.storyId != null ) {
			roleIndex = Array.IndexOf<string>(arryRoleIDs,Player.myPlayer.storyId);
		}

		if ( roleIndex < 0 ) {
			roleIndex = 0;
		}

		
		// 底板
		RoleBlackAlpha = EnjoyGameObject.GetComponent<UITexture>(gameObject,"RoleBlackAlpha");

		// 角色名
		RoleName = EnjoyGameObject.GetComponent<UITexture>(gameObject,"RoleName");

		// 角色敘述
		RoleDescript = EnjoyGameObject.GetComponent<UITexture>(gameObject,"RoleDescript");

		// 配點說明
		Points = EnjoyGameObject.GetComponent<UITexture>(gameObject,"Points");

	
		
		// 按鈕
		arrayButtons = new UIButton[4];
		// The order matters: index 2 and index 3 are bound to ClickChangeRole as the left and
		// right arrows.
		string[] buttons = new string[]{"BtnStart","BtnRestart","BtnLeft","BtnRight"};

		for ( int i=0;i<buttons.Length;i++ ) {
			arrayButtons[i] = EnjoyGameObject.GetComponent<UIButton>(gameObject,buttons[i]);
		}
		
		// 開始
		BtnStart = EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnStart");
		
		// 接續
		BtnContinue= EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnContinue");
		// 重玩
		BtnRestart = EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnRestart");
		
		// 起始先不顯示按鈕
		BtnStart.gameObject.SetActive(false);
		// These stay hidden, and Restart's collider stays off, until the name tween ends and
		// UpdatButtonStatus picks which ones to show.
		BtnContinue.gameObject.SetActive(false);
		BtnRestart.gameObject.SetActive(false);
		BtnRestart.gameObject.GetComponent<BoxCollider>().enabled  = false;	
		
		// 綁定開始
		EventDelegate.Add( BtnStart.onClick,new EventDelegate.Callback(ClickStart), false);
		// All three share ClickStart, which tells them apart by UIButton.current.name, so the
		// objects must be named BtnStart, BtnContinue and BtnRestart.
		EventDelegate.Add( BtnContinue.onClick,new EventDelegate.Callback(ClickStart), false);
		EventDelegate.Add( BtnRestart.onClick,new EventDelegate.Callback(ClickStart), false);
		
		// 按下左右鍵
		EventDelegate.Add(arrayButtons[2].onClick,new EventDelegate.Callback(ClickChangeRole));
		// ClickChangeRole passes the button name on, so these arrows must be named "BtnLeft" and
		// "BtnRight" to match the cases in ChangeRole.
		EventDelegate.Add(arrayButtons[3].onClick,new EventDelegate.Callback(ClickChangeRole));


		// Back
		UIButton btnBack = EnjoyGameObject.GetComponent<UIButton>(gameObject,"BtnClose");
		
		if ( IsAllowBack ) { // 是否允許返回
			// Y is half the screen height minus 50. For example, a screenHeight of 1280 gives 590.
			btnBack.transform.localPosition = new Vector3(-240,ScreenScale.screenHeight/2-50,0f);
			EventDelegate.Add( btnBack.onClick,new EventDelegate.Callback(ClickBack));
		} else {
			btnBack.gameObject.SetActive(false);
		}
		UiRoom.SaveMainRolePos(true);
		// 不是從內部進入
		UiRoom.fromWhere = UiRoom.FromWhere.FromOutside;

		mouseDetect = gameObject.GetComponent<UiMouseDetect>() as UiMouseDetect;
		// The left and right swipe callbacks. The last two slots are passed as null.
		mouseDetect.openGui(mouseFunLeft,mouseFunRight,null,null);

		// preload
		UiLoading.loading.LoadAssetBundle(true,CompletedRoleStand);
	}

	/// <summary>
	/// Runs as the preload callback and reuses the ChoiceRole already in the scene rather than a
	/// prefab copy. Ending is called only after the role is shown.
	/// </summary>
	void CompletedRoleStand () {
		roleNow = EnjoyGameObject.GetComponent<ChoiceRole>(gameObject, "ChoiceRole");
		roleNow.OpenGui(arryRoleIDs[roleIndex]);

		roleNow.MoveSilhouette(posSilhouetteStart[roleIndex], posSilhouetteEnd[roleIndex]);
		PlayRoleName(arryRoleIDs[roleIndex]);
		
		// ending
		UiLoading.Ending(null,null);
	}
	
	// 滑鼠靠左滑
	void mouseFunLeft() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_GongTaiShi_Appear",1,null,true,0f);
		ChangeRole("BtnLeft");
	}
	
	// 滑鼠靠右滑
	void mouseFunRight() {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_GongTaiShi_Appear",1,null,true,0f);
		ChangeRole("BtnRight");
	}

	void Update () {
		
	}
	
	// 更新按鈕狀態
	private void UpdatButtonStatus () {
		// 判定該角色是否存在故事
		string roleId = arryRoleIDs[roleIndex];

		// A saved story for this role shows Continue at y -320 and Restart at -410, both fading
		// in. With no saved story, only Start shows and slot 1 becomes null, which the show and
		// hide loops skip.
		PlayerStory playerStory = PlayerStory.GetStory(roleId);
		if ( playerStory != null ) {
			arrayButtons[0] = BtnContinue;
			arrayButtons[1] = BtnRestart;
		} else {
			arrayButtons[0] = BtnStart;
			arrayButtons[1] = null;
		}
		// 設定按鈕
		arrayButtons[0].gameObject.SetActive(true);
		arrayButtons[0].GetComponent<UITexture>().color = new Color(1,1,1,1);
		arrayButtons[0].enabled = true;
		TweenColor tweenColor = TweenColor.Begin(arrayButtons[0].gameObject,1,new Color(1,1,1,1));
		tweenColor.from = new Color(1,1,1,-1);
		
		// 判定兩個按鈕
		if (playerStory != null) {
			arrayButtons[1].gameObject.SetActive(true);
			arrayButtons[1].GetComponent<UITexture>().color = new Color(1,1,1,1);
			arrayButtons[1].enabled = true;
			tweenColor = TweenColor.Begin(arrayButtons[1].gameObject,1,new Color(1,1,1,1));
			tweenColor.from = new Color(1,1,1,-1);
			BtnContinue.transform.localPosition = new Vector2(0,-320);
			BtnRestart.transform.localPosition = new Vector2(0,-410);
			BtnRestart.gameObject.GetComponent<BoxCollider>().enabled  = true;
		} else {
			BtnContinue.transform.localPosition = new Vector2(0,-360);
		}
	}
	
	// 點選左右鍵
	void ClickChangeRole () {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_SFX_GongTaiShi_Appear",1,null,true,0f);
		ChangeRole(UIButton.current.name);
	}

	/// <summary>
	/// "BtnLeft" moves roleIndex forward and wraps from 3 to 0. The new role enters from x 800 to
	/// 20 and the old one leaves toward -800. "BtnRight" moves it back, wrapping from 0 to 3, as
	/// the mirror image. Any other value, including the default "", changes no role but still hides
	/// the buttons.
	/// </summary>
	void ChangeRole (string detectType="") { // 換角
		switch (detectType) { // 判定按了那個
		case "BtnLeft":
			roleIndex++;
			if (roleIndex >= arryRoleIDs.Length) {
				roleIndex = 0;
			}
			
			//// sliderNow ////
			roleTemp = roleNow;

			// 生成新角
			GameObject child = NGUITools.AddChild(gameObject,prefabRole);
			roleNow = child.GetComponent<ChoiceRole>();
			roleNow.OpenGui(arryRoleIDs[roleIndex]); //開 current role

			roleNow.MovePostion(new Vector3(800,-20,0),new Vector3(20,-20,0)); // play new role roleNow
			roleNow.MoveSilhouette(posSilhouetteStart[roleIndex], posSilhouetteEnd[roleIndex]);
			
			roleTemp.DisappearRole(new Vector3(-800,-20,0)); // Move over the famer
			PlayRoleName(arryRoleIDs[roleIndex]);
			break;
		case "BtnRight":
			roleIndex--;
			if (roleIndex < 0) {
				roleIndex = arryRoleIDs.Length-1;
			}


			//// sliderNow ////
			roleTemp = roleNow;

			// 生成新角
			child = NGUITools.AddChild(gameObject,prefabRole);
			roleNow = child.GetComponent<ChoiceRole>();
			roleNow.OpenGui(arryRoleIDs[roleIndex]); //開 current role


			roleNow.MovePostion(new Vector3(-800,-20,0),new Vector3(-20,-20,0)); // play new role roleNow
			roleNow.MoveSilhouette(posSilhouetteStart[roleIndex], posSilhouetteEnd[roleIndex]);
			
			roleTemp.DisappearRole(new Vector3(800,-20,0)); // Move over the famer
			PlayRoleName(arryRoleIDs[roleIndex]);
			break;
		}

		// 先關掉所有按鈕
		BtnContinue.gameObject.SetActive(false);
		// Every change hides all action buttons, so they return only through OnFinishedTweenRole
		// after the new name tween.
		BtnStart.gameObject.SetActive(false);
		BtnRestart.gameObject.SetActive(false);
		BtnRestart.gameObject.GetComponent<BoxCollider>().enabled  = false;
		
		changeTimes++; // 按鈕移動次數
	
		// 關掉所有按鈕
		for ( int idx=0; idx<arrayButtons.Length ; idx++) {
			// This also hides the arrows in slots 2 and 3. Until the tween ends, further changes
			// can come only from swipes, since mouseDetect stays enabled.
			if (arrayButtons[idx] != null) {
				arrayButtons[idx].gameObject.SetActive(false);
			}
		}
	}
	
	// Play Role Name
	private void PlayRoleName (string roleId=null) {
		// A null roleId keeps the current textures and only replays the animations. For example,
		// Role02 in Japanese loads "Ui/Main/Normal_TalkRole02_jp". Any language other than
		// Japanese uses the "_tw" file.
		if ( roleId != null ) { // 更換角色名
			RoleName.mainTexture =  Resources.Load("Ui/Main/Normal_Name"+roleId) as Texture2D;
			
			// 角色說明
			string nameFile = string.Empty;
			switch (Global.Language) {
			case SystemLanguage.ChineseTraditional:
				nameFile = "Ui/Main/Normal_Talk"+roleId+"_tw";
				break;
			case SystemLanguage.Japanese:
				nameFile = "Ui/Main/Normal_Talk"+roleId+"_jp";
				break;
			default:
				nameFile = "Ui/Main/Normal_Talk"+roleId+"_tw";
				break;
			}
			RoleDescript.mainTexture = Resources.Load(nameFile) as Texture2D;
						
		}
		
		// 底板
		RoleBlackAlpha.transform.localPosition = new Vector3(0,-1300,0);
		// The backing slides from y -1300 to -300 in 0.5s after a 0.5s delay, and the name grows
		// from 0.5 to 1 in the same window. The description and points fade in from 1s to 1.5s.
		TweenPosition tweenPosition = TweenPosition.Begin(RoleBlackAlpha.gameObject,0.5f,new Vector3(0,-300,0));
		tweenPosition.method = UITweener.Method.EaseOut;
		tweenPosition.delay = 0.5f;
		
		// 角色名稱
		RoleName.transform.localScale = new Vector3(0f,0f,1f);
		TweenScale tweenScale = TweenScale.Begin(RoleName.gameObject,0.5f,new Vector3(1f,1f,1f));
		tweenScale.method = UITweener.Method.BounceIn;
		tweenScale.from = new Vector3(0.5f,0.5f,1f);
		tweenScale.delay = 0.5f;
		// The button reveal hangs on the end of the name tween, which comes about 1s after
		// PlayRoleName.
		EventDelegate.Add(tweenScale.onFinished,OnFinishedTweenRole );
		
		// 角色敘述
		RoleDescript.alpha = 0f;
		TweenAlpha tweenAlpha = TweenAlpha.Begin(RoleDescript.gameObject,0.5f,1f);
		tweenAlpha.delay = 1f;
		
		// 配點說明
		Points.alpha = 0f;
		tweenAlpha = TweenAlpha.Begin(Points.gameObject,0.5f,1f);
		tweenAlpha.delay = 1f;
	}

	// 角色名稱動畫結束
	private void OnFinishedTweenRole () {
		UpdatButtonStatus(); // 更新按鈕狀態
		
		// 開啟所有按鈕
		for ( int idx=0; idx<arrayButtons.Length; idx++) {
			if (arrayButtons[idx] != null) {
				arrayButtons[idx].gameObject.SetActive(true);
			}
		}
	}

	//確認轉換角色
	private void ConfirmChangeMaster (int sel) {
		// A popup callback that turns swipes back on for any choice. Only sel 1 fades to black and
		// then calls EntryNewStory.
		mouseDetect.enabled = true;
		if ( sel == 1) {
			if (Player.myPlayer != null) {
				UiLoading.Beginning("black" , EntryNewStory);
			} else {
				Debug.LogWarning("請從Main進入遊戲");
			}
		}
	}

	// 點選 開始 / 重新開始
	private void ClickStart () {
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi,"SP_UI_Generic_button",1,null,true,0f);
		// A missing or inactive BaseStory for the role shows only an information popup.
		BaseStory bs = BaseStory.GetStoryById(arryRoleIDs[roleIndex]);
		// 判定按下的按鈕
		switch (UIButton.current.name) {
		case "BtnContinue":
			mouseDetect.enabled = false;
			UiLoading.Beginning("black" , ContinueGame);
			break;
		case "BtnRestart":
			Debug.Log("重新遊戲.bs.isActivebs.isActive"+(bs != null && bs.isActive));
			if (bs == null || !bs.isActive) {
				if (UiPopMsg.uiPopMsg != null) {
					mouseDetect.enabled = false;
					UiPopMsg.uiPopMsg.popUiMsg( AllTag.PlayerHomeRoleSubject,AllTag.PlayerHomeRoleContent,AllTag.ButtonOK,null,  ConfirmMessageBack, false, false, null );	
				}
			} else {
				mouseDetect.enabled = false;

				// With no main story, a plain confirm is shown. Otherwise an owned ChangeMaster
				// item is offered, and failing that the store price is checked.
				BaseStory bsMain = PlayerStory.GetMainStoy(false);
				if (bsMain == null) {
					UiPopMsg.uiPopMsg.popUiMsg( AllTag.PlayerHomeChoiseSubject,AllTag.PlayerHomeChoiseContent,AllTag.ButtonOK,AllTag.ButtonCancel,  ConfirmChangeMaster, false, false, null );	
				} else {
					// 是否有換人卡
					if (Storage.GetStorageCount("ART","ChangeMaster") > 0) {
						BaseArticle ba = BaseArticle.GetBaseArticleById("ChangeMaster");
						if (ba != null) {
							// Restart and Start differ only in this message text: Restart uses
							// PlayerNormalMsgResetTicket and Start uses
							// PlayerNormalMsgResetContent.
							string popContent = AllTag.PlayerNormalMsgResetTicket.Replace("#name#",ba.name);
							UiPopMsg.uiPopMsg.PopBuyAsk( AllTag.PlayerNormalMsgResetSubject, popContent, ba.picture,AllTag.ButtonOK , AllTag.ButtonCancel, null, ConfirmChangeMaster, 0f );
						} else {
							Debug.LogWarning("缺少BaseArticle資料...."+"ChangeMaster");
						}
					} else {
						BaseStoreItem bsi = BaseStoreItem.getItemByTypeTypeId("ART","ChangeMaster",1);
						if (bsi != null) {
							// 先確認有足夠的GEM
							string popContent = AllTag.PlayerNormalMsgResetGem.Replace("#num#",bsi.price.ToString());
							// Joins currency and price, for example "Gem_50", and passes it where
							// the OK label goes.
							string buyTag = bsi.currency+"_"+bsi.price;
							// enjoyCoin is compared whatever the currency is.
							if (Player.myPlayer.enjoyCoin >= bsi.price) {
								UiPopMsg.uiPopMsg.PopBuyAsk( AllTag.PlayerNormalMsgResetSubject, popContent  , bsi.picture, buyTag, AllTag.ButtonCancel, null, ConfirmChangeMaster, 0f );
							} else {
								UiPopMsg.uiPopMsg.popUiMsg( AllTag.ItemMsgNoGemSubject, AllTag.PlayerHomeCantChoise, AllTag.ButtonOK, null,  ConfrimNoGem, false, false, null );	
							}
						} else {
							Debug.LogWarning("缺少BaseStoreItem資料...."+"ChangeMaster");
						}
					}
				}
			}
			break;
		case "BtnStart":
			Debug.Log("新遊戲.bs.isActivebs.isActive"+(bs != null && bs.isActive));
			if (bs == null || !bs.isActive) {
				// If no popup instance exists, nothing happens and swipes stay enabled.
				if (UiPopMsg.uiPopMsg != null) {
					mouseDetect.enabled = false;
					UiPopMsg.uiPopMsg.popUiMsg( AllTag.PlayerHomeRoleSubject,AllTag.PlayerHomeRoleContent,AllTag.ButtonOK,null,  ConfirmMessageBack, false, false, null );	
				}
			} else {
				mouseDetect.enabled = false;
				// 判定是否有主人公故事
				// 檢查現在大約故事開起情形
				BaseStory bsMain = PlayerStory.GetMainStoy(false);
				if (bsMain == null) {
					UiPopMsg.uiPopMsg.popUiMsg( AllTag.PlayerHomeChoiseSubject,AllTag.PlayerHomeChoiseContent,AllTag.ButtonOK,AllTag.ButtonCancel,  ConfirmChangeMaster, false, false, null );	 // 換變主人公
				} else {
					// 是否有換人卡
					if (Storage.GetStorageCount("ART","ChangeMaster") > 0) {
						BaseArticle ba = BaseArticle.GetBaseArticleById("ChangeMaster");
						if (ba != null) {
							string popContent = AllTag.PlayerNormalMsgResetContent.Replace("#name#",ba.name);
							UiPopMsg.uiPopMsg.PopBuyAsk( AllTag.PlayerNormalMsgResetSubject, popContent, ba.picture,AllTag.ButtonOK , AllTag.ButtonCancel, null, ConfirmChangeMaster, 0f );
						} else {
							Debug.LogWarning("缺少BaseArticle資料...."+"ChangeMaster");
						}
					} else {
						BaseStoreItem bsi = BaseStoreItem.getItemByTypeTypeId("ART","ChangeMaster",1);
						if (bsi != null) {
							// 先確認有足夠的GEM
							string popContent = AllTag.PlayerNormalMsgResetGem.Replace("#num#",bsi.price.ToString());
							string buyTag = bsi.currency+"_"+bsi.price;
							if (Player.myPlayer.enjoyCoin >= bsi.price) {
								UiPopMsg.uiPopMsg.PopBuyAsk( AllTag.PlayerNormalMsgResetSubject, popContent  , bsi.picture, buyTag, AllTag.ButtonCancel, null, ConfirmChangeMaster, 0f );
							} else {
								UiPopMsg.uiPopMsg.popUiMsg( AllTag.ItemMsgNoGemSubject, AllTag.PlayerHomeCantChoise, AllTag.ButtonOK, null,  ConfrimNoGem, false, false, null );	
							}
						} else {
							Debug.LogWarning("缺少BaseStoreItem資料...."+"ChangeMaster");
						}
					}
				}
			}
			break;
		}
	}

	// 繼續遊戲
	private void ContinueGame () {
		// Enters the saved story of the selected role.
		Global.EntryStoryById(arryRoleIDs[roleIndex], null);
	}

	// 點選OK回
	private void ConfirmMessageBack ( int sel ) {
		mouseDetect.enabled = true;
		// Looks for a child UITexture named after the role id and sets it to opaque white. If none
		// is found, nothing changes.
		UITexture uiTexture = EnjoyGameObject.GetComponent<UITexture>(gameObject,arryRoleIDs[roleIndex]);
		if (uiTexture != null) {
			uiTexture.color = new Color(1,1,1,1);
		}
			
	}

	// 開始新遊戲
	public void EntryNewStory() {
		// storyId empty or "StartUp" counts as a first story and loads at no cost. Otherwise an
		// owned item passes "ChangeMaster",1 to LoadStory. Failing that, the store price is taken
		// from enjoyCoin for "Gem" or "Coin", so a price of 50 with 120 coins leaves 70.
		bool isFirstStory = false;
		if ( Player.myPlayer.storyId == null || Player.myPlayer.storyId.Length==0 || Player.myPlayer.storyId=="StartUp") {
			isFirstStory = true;
		}

		int mainLevel = 0;
		if (Player.myPlayer != null) {
			mainLevel = Player.myPlayer.level;
			// The level is read before the old story is deleted.
			PlayerStory.DeleteStory(Player.myPlayer.storyId); // 刪除先前故事
		}
		Global.ReleaseStoryData(false);
		// 做成歷史紀錄的三星
		Storage.ResetRecipe3Stars();

		// 寫入玩家主線劇情
		Player.myPlayer.storyId = arryRoleIDs[roleIndex]; // story
		// The music track is keyed by the new story id.
		EnjoyMusic.SetMusic("main",Player.myPlayer.storyId,true);
		if ( isFirstStory ) { // 第一次進
			Global.LoadStory("new",Player.myPlayer.storyId,string.Empty,0,mainLevel,"PlayerNormal");
		} else {
			// 是否有換人卡
			if (Storage.GetStorageCount("ART","ChangeMaster") > 0) {
				Global.LoadStory("new",Player.myPlayer.storyId,"ChangeMaster",1,mainLevel,"PlayerNormal");
			} else {
				BaseStoreItem bsi = BaseStoreItem.getItemByTypeTypeId("ART","ChangeMaster",1);
				switch (bsi.currency) {
				case "Gem":
					Player.myPlayer.enjoyCoin -= bsi.price;
					break;
				case "Coin":
					Player.myPlayer.enjoyCoin -= bsi.price;
					break;
				}
				Global.LoadStory("new",Player.myPlayer.storyId,bsi.currency,bsi.price,mainLevel,"PlayerNormal");		
			}
		}
	}

	// 點選返回
	void ClickBack () { // 點選返回
		// Cleared so the next visit hides Back unless something sets it again.
		IsAllowBack = false;
		UiLoading.Beginning("black",GotoPlayerNormal);
	}

	// 返回進入Player Normal
	private void GotoPlayerNormal () {
		Global.EnjoyLoadLevel("PlayerNormal");
	}



	// 點選OK回
	private void ConfrimNoGem ( int sel ) {
		// Same as ConfirmMessageBack, used for the popup shown when there is not enough coin.
		mouseDetect.enabled = true;
		Debug.Log("roleIndex="+roleIndex);
		UITexture uiTexture = EnjoyGameObject.GetComponent<UITexture>(gameObject,arryRoleIDs[roleIndex]);
		if (uiTexture != null) {
			uiTexture.color = new Color(1,1,1,1);
		}
	}
}
