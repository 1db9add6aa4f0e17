/*
 * Drives a step-by-step pointer overlay. OpenGui reads a "target" string from a command table,
 * shows a clickable target icon loaded from Resources, and places a Direction arrow beside it that
 * bobs back and forth; some targets also change Storage or town state. Clicking the icon runs
 * ClickTarget, which hides the overlay parts and forwards the action to another UI singleton
 * chosen by target. Unless UiNewHand.isWaitingForLoading is set, it then fires the stored callback
 * and deactivates this object. The "TownSwip" target spawns prefabTownSwip instead and defers its
 * callback to CompletedTownSwip, while CloseTownSwip removes the spawned child.
 */
using UnityEngine;
using System.Collections;

public class NewHandArrow : MonoBehaviour
{
	/// <summary>
	/// Instantiated as a child of this object only for the "TownSwip" target; the instance is kept
	/// in objTwonSwip until CloseTownSwip destroys it.
	/// </summary>
	public GameObject prefabTownSwip;
	/// <summary>
	/// Replaced on each OpenGui call. It is fired by ClickTarget once no loading wait is pending,
	/// or straight from OpenGui for targets that have no clickable icon.
	/// </summary>
	private EnjoyParameters.OnCompleted callback;
	/// <summary>
	/// Copy of callback taken for "TownSwip". CompletedTownSwip fires it and then clears it, so a
	/// second completion does nothing.
	/// </summary>
	private EnjoyParameters.OnCompleted callbackTownSwip;
	/// <summary>
	/// Selects the layout in OpenGui and the action in ClickTarget, so a new key has to be handled
	/// in both switches.
	/// </summary>
	private string target;

	/// <summary>
	/// Both UITexture references are looked up lazily on the first OpenGui and then cached for
	/// later calls.
	/// </summary>
	private UITexture TargetIcon;
	private UITexture Direction;
	private GameObject objTwonSwip;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Expects commandTable["target"] to be a string. A missing or non-string value leaves target
	/// null, which matches no case, so only the icon setup runs.
	/// </summary>
	public void OpenGui( Hashtable commandTable, EnjoyParameters.OnCompleted back )
	{
		callback = back;
		target = commandTable["target"] as string;
		// Looked up only once; later calls reuse the cached component even though the icon is
		// renamed further down.
		if( TargetIcon == null ) TargetIcon = EnjoyGameObject.GetComponent<UITexture>(gameObject, "TargetIcon");

		string texture = target;

        // "Material_1" reuses the "Material" texture and shares a case with it in both switches.
        if (target == "Material_1")
            texture = "Material";
		// Resources.Load gives null when no asset exists at the path, and the as-cast gives null
		// for a non-texture asset; both lead to the fixed-size branch below.
		Texture2D tx = Resources.Load("Ui/NewHand/" + texture) as Texture2D;

		// These two targets hide the icon, so nothing can be clicked. BattleBar fires the callback
		// at once, and TownSwip waits for CompletedTownSwip.
		if (target == "BattleBar" || target == "TownSwip")
		{
			TargetIcon.gameObject.SetActive(false);
		}
		else
		{
			TargetIcon.gameObject.SetActive(true);
			TargetIcon.mainTexture = tx;

			// The icon and its collider take the texture's pixel size; a 200x80 texture, for
			// example, gives a 200x80x2 collider.
			if( tx != null )
			{
				TargetIcon.width    = tx.width;
				TargetIcon.height   = tx.height;
				BoxCollider box = TargetIcon.GetComponent<BoxCollider>();
				box.size = new Vector3( tx.width, tx.height, 2);

				UIButton nBtn = TargetIcon.GetComponent<UIButton>();
				// Registered as one-shot, so the handler is removed after its first click, and
				// each OpenGui call adds exactly one fresh handler.
				EventDelegate.Add(nBtn.onClick, ClickTarget, true);
			}
			else
			{
				BoxCollider box =TargetIcon.GetComponent<BoxCollider>();
				// With no texture there is no image to size by, so the click area falls back to a
				// fixed 760x1140 box.
				box.size = new Vector3( 760, 1140, 2);

				UIButton nBtn = TargetIcon.GetComponent<UIButton>();
				EventDelegate.Add(nBtn.onClick, ClickTarget, true);
			}
		}

		// The arrow is shown here for every target; RecipeUp and TownSwip hide it again below.
		if( Direction == null ) Direction = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Direction");
		Direction.gameObject.SetActive(true);

		// Remains null when a case starts no tween (RecipeUp, TownSwip, Oven without "Oven_01", or
		// an unknown target), which skips the PingPong step at the end.
		TweenPosition tp = null;
        // The icon is named after the target, and some cases then overwrite the name with a fixed
        // one.
        TargetIcon.name = target;
		switch(target)
		{
			// Most cases follow one pattern: play a cue, place the icon, rotate the arrow about z,
			// offset it from the icon, and tween it 20 units over 0.8 s. For GoToBake the icon
			// sits at (220,137) and the arrow at (220,172), moving toward (220,192).
			case "MissionIcon":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.transform.localPosition  = UiMissionIcons.uiMissionIcons.transform.localPosition;

					Direction.transform.localRotation   = Quaternion.Euler(new Vector3(0,0,90));
			Direction.transform.localPosition = UiMissionIcons.uiMissionIcons.transform.localPosition + new Vector3(50,0,0);

					// For MissionIcon both the icon and the arrow are positioned from the mission
					// icon's local position, with the arrow 50 units to its right.
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(20,0,0));
				break;
			case "GoToBake":
			case "GoToBattle":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.transform.localPosition  = new Vector3(220, 137, 0);
					Direction.transform.localRotation   = Quaternion.Euler(new Vector3(0,0,180));
			Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,35,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "ClickRecipe":
			case "ClickBattle":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					// Height depends on the screen; with screenHeight 1136 the icon sits at y =
					// 568 - 465 = 103.
					TargetIcon.transform.localPosition = new Vector3(0, ScreenScale.screenHeight/2 -465, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,90,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "NormalBake":
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.name = "BtnBake";
					TargetIcon.transform.localPosition = new Vector3(180, ScreenScale.screenHeight/2 -473, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,45,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "UpStarBake":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.name = "BtnAddToBake";
					TargetIcon.transform.localPosition = new Vector3(-17f, ScreenScale.screenHeight/2 - 473, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,45,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "Material":
			case "Material_1":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.transform.localPosition = new Vector3(-240, ScreenScale.screenHeight/2 - 170, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,-55,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,-20,0));
				break;
			case "StartBake":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.transform.localPosition = new Vector3(0, -428, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,47,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			// RecipeUp plays no sound and starts no tween. Only the icon is shown, and clicking it
			// closes the level-up panel.
			case "RecipeUp":
					Direction.gameObject.SetActive(false);
				break;
			case "MissionSubmit":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.name = "normal";
					TargetIcon.transform.localPosition = new Vector3(0, -367, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,47,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "SubmitCookie":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
		       TargetIcon.name = "BtnSubmit";
					TargetIcon.transform.localPosition = new Vector3(114f, -370f, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,47,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "Oven":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					// The oven is found by its scene name. Its x is added to RoomFront's x for the
					// icon position. If the oven is missing, the icon keeps its old position and
					// no tween starts.
					GameObject obj = GameObject.Find("Oven_01");
					if( obj != null )
					{
						TargetIcon.transform.localPosition = new Vector3(UiRoom.RoomFront.transform.localPosition.x+obj.transform.localPosition.x, 50, 0);
						Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
						Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,150,0);
						tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
					}
				break;
			case "BattleStart":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.name = "BattleStart";
					TargetIcon.transform.localPosition = new Vector3(127, -247, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(-120, 0, 0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(20,0,0));
				break;
			case "BattleCookie":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.name = "BattleStart";
					TargetIcon.transform.localPosition = new Vector3(0, -80f, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0, 120, 0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "BattleBar":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
					Direction.transform.localPosition = new Vector3(0,ScreenScale.screenHeight/2 -280, 0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,-20,0));
					// The icon is hidden for BattleBar, so the callback fires now instead of from
					// ClickTarget.
					if( callback != null ) callback();
				break;
			case "TownSwip":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					// Movement is allowed while the swipe prefab is shown. The callback is copied
					// to callbackTownSwip so that only CompletedTownSwip fires it.
					UiNewHand.isAllowMoving = true;
					if( UiTown.uiTown != null ) UiTown.uiTown.CompletedWalk();
					objTwonSwip = NGUITools.AddChild(gameObject, prefabTownSwip);
					callbackTownSwip = callback;
					Direction.gameObject.SetActive(false);
				break;
			case "TownClickRole":
					// Stops town control, grants one ART "InviteTicket" and sets the MOOD of
					// "Role02" to 100 before the icon is shown. The icon is then resized to
					// 180x300 along with its collider, if one exists.
					if( UiTown.uiTown != null ) UiTown.uiTown.StopControl();
					Storage.AddStorage("ART", "InviteTicket", 1);
                	Storage.SetStorage("MOOD", "Role02", 100);
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.transform.localPosition = new Vector3(-145f, -150, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = new Vector3(-145f, 0, 0);
					TargetIcon.width = 180;
		TargetIcon.height = 300;
		BoxCollider box = TargetIcon.GetComponent<BoxCollider>();
		if( box != null ) box.size = new Vector3( 180, 300, 2);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,20,0));
				break;
			case "InviteRole":
					// Grants one "Gift0008", the same id that ClickTarget later selects for
					// "TownTreatGift".
					Storage.AddStorage("MASTERGIFT", "Gift0008", 1);
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					TargetIcon.transform.localPosition = new Vector3(102f, -146, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(-120, 0, 0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(20,0,0));
				break;
			case "TownTreatGift":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					// Screens wider than 640 keep (-98,-385). On narrower screens with
					// UiMasterGift open, y is divided by width/640; for 540x960, scale is 0.84375
					// and y = (-480+95)/0.84375 ≈ -456.3.
					float x = -98f;
					float y = -385f;
					float scale = 1;
					if(ScreenScale.screenWidth>640)
           			{
            	
            		}
            		else
            		{
		            	scale = ScreenScale.screenWidth/640f;
		            	if( UiMasterGift.uiMasterGift != null )
		            	{
		            		x = -98f;
		            		y = (-ScreenScale.screenHeight/2+95)/scale;
		            	}
            		}
					TargetIcon.transform.localPosition = new Vector3(x, y, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(0,70,0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,-20,0));
				break;
			case "TownConfirmGiift":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					// Reuses the x, y and scale locals declared in the previous case, since all
					// switch sections share one scope.
					x = 230f;
					y = -145;
					scale = 1;
					if(ScreenScale.screenWidth>640)
           			{
            	
            		}
            		else
            		{
		            	scale = ScreenScale.screenWidth/640f;
		            	if( UiMasterGift.uiMasterGift != null )
		            	{
		            		// For a 540-wide screen with UiMasterGift open, y = -487/0.84375 + 341
		            		// ≈ -236.2; otherwise it stays -145.
		            		y = -487/scale+341;
		            	}
            		}
					TargetIcon.transform.localPosition = new Vector3(x, y, 0);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
					Direction.transform.localPosition = TargetIcon.transform.localPosition + new Vector3(-120, 0, 0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(20,0,0));
				break;
			case "TownInviteNum":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,90));
					// TownInviteNum and TownGacha show only the arrow, placed relative to the
					// screen edges, and fire the callback at once. Their ClickTarget cases do
					// nothing.
					Direction.transform.localPosition = new Vector3(-200,ScreenScale.screenHeight/2 -180, 0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(-20,0,0));
					if( callback != null ) callback();
				break;
			case "TownGacha":
				Debug.Log("TownGachaTownGachaTownGachaTownGacha");
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Customer_Attend"         , 1);
					Direction.transform.localRotation = Quaternion.Euler(new Vector3(0,0,180));
					Direction.transform.localPosition = new Vector3(120,-ScreenScale.screenHeight/2 +120, 0);
					tp = TweenPosition.Begin(Direction.gameObject, 0.8f, Direction.transform.localPosition + new Vector3(0,-20,0));
					if( callback != null ) callback();
				break;
		}

		// PingPong loops the arrow between its start and end points instead of stopping after 0.8
		// s.
		if( tp != null ) tp.style = UITweener.Style.PingPong;
	}

	/// <summary>
	/// Reached only through the one-shot onClick that OpenGui registers. It hides the icon, arrow
	/// and talk frame before dispatching on target.
	/// </summary>
	void ClickTarget()
	{
		TargetIcon.gameObject.SetActive(false);
		Direction.gameObject.SetActive(false);
		UiNewHand.talkFrame.gameObject.SetActive(false);

		switch(target)
		{
			case "MissionIcon":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Screen_pop"         , 1);
					UiMission.uiMission.OpenGui(null);
				break;
			case "GoToBake":
					UiMission.uiMission.CloseGui(false);
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Screen_pop"         , 1);
					UiBakeRoom.nowBakeIndex = 0;
					if( UiRecipeList.uiRecipeList != null ) UiRecipeList.uiRecipeList.openGui(string.Empty);
				break;
			case "GoToBattle":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Screen_pop"         , 1);
					// Grants a BattleTicket only when the count is zero or below, so the battle
					// can start without stacking extra tickets.
					if( Storage.GetStorageCount("ART", "BattleTicket") <= 0 )
                    {
                        Storage.AddStorage("ART", "BattleTicket", 1);
                    }
					UiMission.uiMission.CloseGui(false);
					// Setting isWaitingForLoading makes the final block skip the callback and
					// leave this object active; clearing the flag is left to other code.
					UiNewHand.isWaitingForLoading = true;
					UiLoading.Beginning("alpha", UiMainMenu.uiMenu.GoBattle);
				break;
			case "ClickRecipe":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Screen_pop"         , 1);
					// Resets praise on the first recipe in BaseRecipe.arryRecipe before opening
					// the list.
					BaseRecipe  first   = BaseRecipe.arryRecipe[0] as BaseRecipe;
					first.praise        = 0;

					UiRecipeList.uiRecipeList.clickList();
				break;
			case "ClickBattle":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Screen_pop"         , 1);
					BattleList.uiBattleList.BattleWithFirstPlayer();
				break;
			case "NormalBake":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button"         , 1);
					UiRecipeList.uiRecipeList.ClickBake();
				break;
			case "UpStarBake":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button"         , 1);
					UiRecipeList.uiRecipeList.ClickBake();
				break;
			case "Material":
			case "Material_1":
					EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_SFX_Cake_Add_01"         , 1);
					UiMaterialMenu.uiMaterialMenu.clickMaterial();
				break;
			case "StartBake":
					// Hides the whole UiNewHand object before baking; the wait flag keeps the
					// callback from firing here.
					UiNewHand.isWaitingForLoading = true;
					UiNewHand.uiNewHand.gameObject.SetActive(false);
					UiBakeRoom.uiBakeRoom.ClickBake();
				break;
			case "RecipeUp":
					UiRecipeLevelUp.uiRecipeLevelUp.ClickClose();
				break;
			case "MissionSubmit":
					UiMission.uiMission.missionContent.ClickButton();
				break;
			case "SubmitCookie":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi , "SP_UI_Generic_button"         , 1);
					MissionSubmit.uiMissionSubmit.ClickButton();
				break;
			case "Oven":
					GameObject obj = GameObject.Find("Oven_01");
					if( obj != null )
					{
						UiOven oven = obj.GetComponent<UiOven>();
						if(oven!=null)oven.ClickOvenNewHand();
					}
				break;
			case "BattleStart":
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Start", 1);
				UiBattle.uiBattle.clickBattle();
				break;
			case "BattleCookie":
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Minigame_Increase", 1);
				UiNewHand.isWaitingForLoading = true;
				UiBattle.uiBattle.RealStartBattle();
				UiNewHand.uiNewHand.gameObject.SetActive(false);
				break;
			case "TownSwip":
					// Ends the movement allowance that OpenGui granted for the swipe.
					UiNewHand.isAllowMoving = false;
				break;
			case "TownClickRole":
					if( UiTown.uiTown != null ) UiTown.uiTown.InviteNeHandRole();
				break;
			case "InviteRole":
					UiPopMsg.closeGui();
					if( UiTown.uiTown != null )
					{
						UiNewHand.isWaitingForLoading = true;
						UiTown.uiTown.ConfrimMeetingMaster(1);
					}
				break;
			case "TownTreatGift":
					if( UiMasterGift.uiMasterGift != null ) UiMasterGift.uiMasterGift.clickItemById("Gift0008");
				break;
			case "TownConfirmGiift":	
				// Clears the wait flag so the final block runs. When UiMasterGift exists the
				// callback is nulled first, so nothing fires before the UiNewHand object is
				// destroyed.
				UiNewHand.isWaitingForLoading = false;
					if( UiMasterGift.uiMasterGift != null )
					{
						callback = null;
						UiMasterGift.uiMasterGift.clickSent();
					}
 
					if( UiNewHand.uiNewHand != null )
					{
						NGUITools.Destroy(UiNewHand.uiNewHand.gameObject);
					}
				break;
			case "TownInviteNum":
			case "TownGacha":
				break;
		}

		
		// Shared completion path: when no case asked to wait for loading, the callback fires and
		// the overlay is deactivated.
		if(!UiNewHand.isWaitingForLoading)
		{
			if( callback != null ) callback();

			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Removes the spawned swipe child and disallows moving. It leaves callbackTownSwip untouched,
	/// so a pending callback can still fire through CompletedTownSwip.
	/// </summary>
	public void CloseTownSwip()
	{
		if( objTwonSwip != null ) NGUITools.Destroy(objTwonSwip);
		UiNewHand.isAllowMoving = false;
	}

	/// <summary>
	/// Fires the deferred "TownSwip" callback at most once per OpenGui call; any later call finds
	/// it null.
	/// </summary>
	public void CompletedTownSwip()
	{
		if( callbackTownSwip!=null )
		{
			callbackTownSwip();
			callbackTownSwip = null;
		}
	}
}
