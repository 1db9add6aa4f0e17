/*
 * Builds and runs a bottom menu bar. Start pins the bar to the screen bottom and routes every
 * button's click to ClickButton through IntialButton. It then hides or greys buttons based on
 * atWhere and the player's state. A child container, Moving, holds the location buttons and the
 * OverHere marker; BtnMove slides it up or down with position tweens. ClickButton picks an action
 * from the clicked button's name, and most actions start a loading transition whose callback
 * changes scene or opens a window. tpMovingBar is shared between BtnMove and the tween callbacks
 * so a new slide cannot start while one is running.
 */
using System;
using UnityEngine;

public class UiMenu : MonoBehaviour
{
	/// <summary>
	/// Points to the instance whose Start ran most recently.
	/// </summary>
	public static UiMenu uiMenu;

	/// <summary>
	/// Scene key matched in Start against "home", "room", "myRoom" and "town"; any other value
	/// matches no case, so no button is hidden. It also prefixes the store context, e.g. "home"
	/// gives "homeMenu".
	/// </summary>
	public string atWhere;

	/// <summary>
	/// Child container holding the location buttons and the OverHere marker; it is active only
	/// while the sub-bar is shown.
	/// </summary>
	private GameObject Moving;

	/// <summary>
	/// Non-null while a show or hide tween runs; BtnMove ignores clicks until CompletedShow or
	/// CompletedMoving clears it.
	/// </summary>
	private TweenPosition tpMovingBar;

	public UiMenu()
	{
	}

	private void Start()
	{
		UiMenu.uiMenu = this;
		// Anchors the bar 65 units above the bottom edge, e.g. a screenHeight of 1136 gives y =
		// -568 + 65 = -503.
		base.transform.localPosition = new Vector3(0f, (float)(-ScreenScale.screenHeight / 2 + 65), 0f);
		// The return values for these three are not kept, because Start never hides or disables
		// them.
		this.IntialButton(base.gameObject, "BtnMove", AllTag.MenuIconMove);
		this.IntialButton(base.gameObject, "BtnFriend", AllTag.MenuIconFriends);
		this.IntialButton(base.gameObject, "BtnStore", AllTag.MenuIconStore);
		UIButton setupButton = this.IntialButton(base.gameObject, "BtnSetup", AllTag.MenuIconSetup);
		UIButton storageButton = this.IntialButton(base.gameObject, "BtnStorage", AllTag.MenuIconStorage);
		UIButton eventButton = this.IntialButton(base.gameObject, "BtnEvent", AllTag.MenuIconEvent);
		UIButton decoButton = this.IntialButton(base.gameObject, "BtnDeco", AllTag.MenuIconDecoration);
		UIButton miniGameButton = this.IntialButton(base.gameObject, "BtnMiniGame", AllTag.MenuIconMiniGame);
		UIButton dressButton = this.IntialButton(base.gameObject, "BtnDress", AllTag.MenuIconAvatar);
		// Location buttons are looked up under Moving, not under the bar itself.
		this.Moving = EnjoyGameObject.getChildGameObject(base.gameObject, "Moving");
		UISprite overHere = EnjoyGameObject.GetComponent<UISprite>(this.Moving, "OverHere");
		UIButton homeButton = this.IntialButton(this.Moving, "BtnHome", AllTag.MenuIconHome);
		UIButton myRoomButton = this.IntialButton(this.Moving, "BtnMyRoom", AllTag.MenuIconMyRoom);
		UIButton bakeRoomButton = this.IntialButton(this.Moving, "BtnBakeRoom", AllTag.MenuIconBakeRoom);
		UIButton townButton = this.IntialButton(this.Moving, "BtnTown", AllTag.MenuIconTown);
		// The town button stays only when isGotoTown is exactly 1; BtnMove uses the same flag to
		// pick the slide-up height.
		if (BaseParameters.isGotoTown != 1)
		{
			townButton.gameObject.SetActive(false);
		}
		// With no player, the per-scene setup and the final hide of Moving are both skipped, so
		// the sub-bar stays active.
		if (Player.myPlayer == null)
		{
			return;
		}
		// Each case hides buttons that do not apply, greys unavailable ones, and disables the
		// current location's button with isColor true so it keeps its colour, then puts OverHere
		// on it.
		switch (this.atWhere)
		{
		case "home":
			miniGameButton.gameObject.SetActive(false);
			storageButton.gameObject.SetActive(false);
			decoButton.gameObject.SetActive(false);
			dressButton.gameObject.SetActive(false);
			// Event is greyed when there is no gacha list or it is empty.
			if (BaseGacha.arryGachas == null || BaseGacha.arryGachas.Count <= 0)
			{
				this.DisableButton(eventButton, false);
			}
			this.DisableButton(homeButton, true);
			// The bake room counts as locked when storyId is null, empty or "StartUp".
			if (Player.myPlayer.storyId == null || Player.myPlayer.storyId.Length <= 0 || Player.myPlayer.storyId == "StartUp")
			{
				this.DisableButton(bakeRoomButton, false);
			}
			overHere.transform.localPosition = homeButton.transform.localPosition;
			break;
		case "room":
			eventButton.gameObject.SetActive(false);
			setupButton.gameObject.SetActive(false);
			decoButton.gameObject.SetActive(false);
			dressButton.gameObject.SetActive(false);
			this.DisableButton(bakeRoomButton, true);
			overHere.transform.localPosition = bakeRoomButton.transform.localPosition;
			break;
		case "myRoom":
			eventButton.gameObject.SetActive(false);
			setupButton.gameObject.SetActive(false);
			miniGameButton.gameObject.SetActive(false);
			storageButton.gameObject.SetActive(false);
			// Matching uids means the player is in their own room; otherwise OverHere is hidden
			// and decoration and dressing are greyed.
			if (Player.myPlayer != null && Player.myPlayer.uid == UiMainRoom.nowUid)
			{
				this.DisableButton(myRoomButton, true);
				overHere.transform.localPosition = myRoomButton.transform.localPosition;
			}
			else
			{
				overHere.enabled = false;
				this.DisableButton(decoButton, false);
				this.DisableButton(dressButton, false);
			}
			// Unlike the home and BtnBakeRoom checks, "StartUp" does not grey the bake room here.
			if (Player.myPlayer.storyId == null || Player.myPlayer.storyId.Length <= 0)
			{
				this.DisableButton(bakeRoomButton, false);
			}
			break;
		case "town":
			miniGameButton.gameObject.SetActive(false);
			storageButton.gameObject.SetActive(false);
			decoButton.gameObject.SetActive(false);
			dressButton.gameObject.SetActive(false);
			// IntialButton returns null when a button is not found, hence the null checks before
			// using townButton.
			if (townButton != null)
			{
				this.DisableButton(townButton, true);
			}
			if (Player.myPlayer.storyId == null || Player.myPlayer.storyId.Length <= 0)
			{
				this.DisableButton(bakeRoomButton, false);
			}
			if (townButton != null)
			{
				overHere.transform.localPosition = townButton.transform.localPosition;
			}
			break;
		}
		// Hides the sub-bar only after setup, so it starts closed with its buttons already set.
		this.Moving.SetActive(false);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Handles every menu button. It returns without acting when the room blocks control or event
	/// checks are paused; otherwise it stops the room's walking first.
	/// </summary>
	private void ClickButton()
	{
		if (UiRoom.uiRoom != null)
		{
			if (UiRoom.isStopControl())
			{
				return;
			}
			UiRoom.uiRoom.StopWalk();
		}
		if (UiRoom.isPauseEventCheck)
		{
			return;
		}
		// UIButton.current is the NGUI button whose onClick is firing.
		switch (UIButton.current.name)
		{
		case "BtnMove":
			// Toggles the sub-bar, but only when no slide is in progress.
			if (this.tpMovingBar == null)
			{
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
				if (this.Moving.activeSelf)
				{
					// Hide: slides down to y = -405 in 0.2s, and CompletedMoving deactivates it at
					// the end.
					this.tpMovingBar = TweenPosition.Begin(this.Moving, 0.2f, new Vector3(-253f, -405f, 0f));
					this.tpMovingBar.method = UITweener.Method.EaseIn;
					EventDelegate.Add(this.tpMovingBar.onFinished, new EventDelegate.Callback(this.CompletedMoving));
				}
				else
				{
					// Show: activates Moving, resets it to the hidden y of -405, then slides to
					// 200 when the town button is shown and to 100 otherwise, over 0.4s.
					this.Moving.SetActive(true);
					this.Moving.transform.localPosition = new Vector3(-253f, -405f, 0f);
					if (BaseParameters.isGotoTown == 1)
					{
						this.tpMovingBar = TweenPosition.Begin(this.Moving, 0.4f, new Vector3(-253f, 200f, 0f));
						this.tpMovingBar.method = UITweener.Method.EaseIn;
					}
					else
					{
						this.tpMovingBar = TweenPosition.Begin(this.Moving, 0.4f, new Vector3(-253f, 100f, 0f));
						this.tpMovingBar.method = UITweener.Method.EaseIn;
					}
					EventDelegate.Add(this.tpMovingBar.onFinished, new EventDelegate.Callback(this.CompletedShow));
				}
			}
			break;
		case "BtnFriend":
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			// A stored "NewHomeQuest" count of zero in "ART" storage gates the friend, my-room and
			// town actions; they show a notice instead.
			int storageCount = Storage.GetStorageCount("ART", "NewHomeQuest");
			if (storageCount <= 0)
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.PlayerHomeFunctionSubject, AllTag.PlayerHomeFunctionFriend, AllTag.ButtonOK, null, null, false, false, null);
			}
			else
			{
				// Setting the pause flag makes later clicks return at the isPauseEventCheck guard
				// while the transition runs.
				UiRoom.isPauseEventCheck = true;
				UiLoading.Beginning("alpha", new EnjoyParameters.OnCompleted(this.GotoFriend));
			}
			break;
		}
		case "BtnStore":
			UiRoom.isPauseEventCheck = true;
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			UiStore.uiStore.OpenGui(this.atWhere + "Menu", null, null, string.Empty);
			break;
		case "BtnSetup":
			UiRoom.isPauseEventCheck = true;
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			UiSetting.uiSetting.OpenGui();
			break;
		case "BtnStorage":
			UiRoom.isPauseEventCheck = true;
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			UiStorage.uiStorage.OpenGui();
			break;
		case "BtnEvent":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			// Checked again at click time; with no gachas, the click only plays the sound.
			if (BaseGacha.arryGachas != null && BaseGacha.arryGachas.Count > 0)
			{
				UiRoom.isPauseEventCheck = true;
				UiLoading.Beginning("alpha", new EnjoyParameters.OnCompleted(this.GoGacha));
			}
			break;
		case "BtnDeco":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			this.GoDecorate();
			break;
		case "BtnMiniGame":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0f);
			// The callback belongs to UiMainMenu.uiMenu, not to this class.
			UiLoading.Beginning("alpha", new EnjoyParameters.OnCompleted(UiMainMenu.uiMenu.GoBattle));
			break;
		case "BtnDress":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1, null, true, 0f);
			this.GoDress();
			break;
		case "BtnHome":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0f);
			if (UiTown.uiTown != null)
			{
				UiTown.uiTown.StopControl();
			}
			UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(this.GoPlayerHome));
			break;
		case "BtnMyRoom":
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0f);
			if (UiTown.uiTown != null)
			{
				UiTown.uiTown.StopControl();
			}
			int storageCount2 = Storage.GetStorageCount("ART", "NewHomeQuest");
			if (storageCount2 <= 0)
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.PlayerHomeFunctionSubject, AllTag.PlayerHomeFunctionHouse, AllTag.ButtonOK, null, null, false, false, null);
			}
			else
			{
				UiMainRoom.nowUid = Player.myPlayer.uid;
				// In the PlayerNormal scene the route depends on story progress; anywhere else it
				// goes straight to the main room.
				if (Application.loadedLevelName == "PlayerNormal")
				{
					if (Player.myPlayer.storyId == null || Player.myPlayer.storyId.Length <= 0 || Player.myPlayer.storyId == "StartUp")
					{
						UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(Global.GotoMainRoom));
					}
					else
					{
						UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(UiPlayerNormal.uiPlayerNormal.EntryMainRoom));
					}
				}
				else
				{
					UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(Global.GotoMainRoom));
				}
			}
			break;
		}
		case "BtnBakeRoom":
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0f);
			// Acts only once storyId is non-empty and not "StartUp", the same test Start uses to
			// grey this button on home.
			if (Player.myPlayer.storyId != null && Player.myPlayer.storyId.Length > 0 && !(Player.myPlayer.storyId == "StartUp"))
			{
				if (UiTown.uiTown != null)
				{
					UiTown.uiTown.StopControl();
				}
				// In PlayerNormal it continues directly through UiPlayerNormal without a loading
				// transition.
				if (Application.loadedLevelName == "PlayerNormal")
				{
					if (UiPlayerNormal.uiPlayerNormal != null)
					{
						UiPlayerNormal.uiPlayerNormal.ClickContinue();
					}
				}
				else
				{
					UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(this.GoBakeRoom));
				}
			}
			break;
		case "BtnTown":
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true, 0f);
			int storageCount3 = Storage.GetStorageCount("ART", "NewHomeQuest");
			if (storageCount3 <= 0)
			{
				UiPopMsg.uiPopMsg.popUiMsg(AllTag.PlayerHomeFunctionSubject, AllTag.PlayerHomeFunctionTown, AllTag.ButtonOK, null, null, false, false, null);
			}
			else if (Player.myPlayer.storyId == null || Player.myPlayer.storyId.Length <= 0 || Player.myPlayer.storyId == "StartUp")
			{
				UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(Global.GotoTown));
			}
			else if (UiPlayerNormal.uiPlayerNormal != null)
			{
				UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(UiPlayerNormal.uiPlayerNormal.EntryTown));
			}
			else
			{
				UiLoading.Beginning("black", new EnjoyParameters.OnCompleted(Global.GotoTown));
			}
			break;
		}
		}
		// Every button other than BtnMove closes the sub-bar at once, even when it only showed a
		// notice; the early returns above skip this.
		if (UIButton.current.name != "BtnMove")
		{
			this.CloseMoving();
		}
	}

	/// <summary>
	/// Slides the sub-bar down without setting tpMovingBar, so a BtnMove click is not blocked
	/// during this slide.
	/// </summary>
	public void DownMovingBar()
	{
		if (this.Moving.activeSelf)
		{
			TweenPosition tweenPosition = TweenPosition.Begin(this.Moving, 0.2f, new Vector3(-253f, -405f, 0f));
			tweenPosition.method = UITweener.Method.EaseIn;
			EventDelegate.Add(tweenPosition.onFinished, new EventDelegate.Callback(this.CompletedMoving));
		}
	}

	/// <summary>
	/// Removes the finished tween, clears the guard and deactivates Moving.
	/// </summary>
	private void CompletedMoving()
	{
		if (this.tpMovingBar != null)
		{
			NGUITools.Destroy(this.tpMovingBar);
		}
		this.tpMovingBar = null;
		this.Moving.SetActive(false);
	}

	/// <summary>
	/// Clears the guard after the slide up and leaves the sub-bar visible.
	/// </summary>
	private void CompletedShow()
	{
		if (this.tpMovingBar != null)
		{
			NGUITools.Destroy(this.tpMovingBar);
		}
		this.tpMovingBar = null;
	}

	/// <summary>
	/// Finds the named UIButton under mother, registers ClickButton on it and sets its icon label
	/// from tag. Returns null when the button is missing.
	/// </summary>
	private UIButton IntialButton(GameObject mother, string btnName, string tag)
	{
		UIButton button = EnjoyGameObject.GetComponent<UIButton>(mother, btnName);
		if (button != null)
		{
			EventDelegate.Add(button.onClick, new EventDelegate.Callback(this.ClickButton));
			EnjoySubject iconFont = EnjoyGameObject.GetComponent<EnjoySubject>(button.gameObject, "EnjoyIconFont");
			iconFont.OpenGui(tag);
		}
		// The friend warning is set up even when the button lookup returned null; TextureWarning
		// is searched under mother.
		if (btnName == "BtnFriend")
		{
			UITexture warningTexture = EnjoyGameObject.GetComponent<UITexture>(mother, "TextureWarning");
			int pendingCount = Friend.getFriendCntByType("PENDING");
			// The exclamation shows only when there are pending friend requests and the home quest
			// count is positive; otherwise the texture is cleared.
			if (pendingCount > 0 && Storage.GetStorageCount("ART", "NewHomeQuest") > 0)
			{
				warningTexture.mainTexture = (Resources.Load("Ui/UiBtn/UI_exclamation") as Texture2D);
			}
			else
			{
				warningTexture.mainTexture = null;
			}
		}
		return button;
	}

	/// <summary>
	/// Re-applies the friend warning rule after Start, searching for TextureWarning under the
	/// friend button.
	/// </summary>
	public void updateBtnState()
	{
		UIButton friendButton = EnjoyGameObject.GetComponent<UIButton>(base.gameObject, "BtnFriend");
		UITexture warningTexture = EnjoyGameObject.GetComponent<UITexture>(friendButton.gameObject, "TextureWarning");
		int pendingCount = Friend.getFriendCntByType("PENDING");
		if (pendingCount > 0 && Storage.GetStorageCount("ART", "NewHomeQuest") > 0)
		{
			warningTexture.mainTexture = (Resources.Load("Ui/UiBtn/UI_exclamation") as Texture2D);
		}
		else
		{
			warningTexture.mainTexture = null;
		}
	}

	/// <summary>
	/// Makes a button unclickable by disabling its scale effect, collider and UIButton; a null
	/// button is ignored. With isColor false it also greys the sprite, recolours the icon label,
	/// disables its EnjoySubject and hides the front label.
	/// </summary>
	private void DisableButton(UIButton btn, bool isColor = false)
	{
		if (btn == null)
		{
			return;
		}
		UIButtonScale buttonScale = btn.GetComponent<UIButtonScale>();
		buttonScale.enabled = false;
		BoxCollider boxCollider = btn.GetComponent<BoxCollider>();
		boxCollider.enabled = false;
		btn.enabled = false;
		if (!isColor)
		{
			UISprite sprite = btn.GetComponent<UISprite>();
			sprite.color = Color.gray;
			UILabel iconLabel = EnjoyGameObject.GetComponent<UILabel>(btn.gameObject, "EnjoyIconFont");
			if (iconLabel != null)
			{
				iconLabel.color = new Color(0.45f, 0.38f, 0.26f);
				iconLabel.effectColor = new Color(0.25f, 0.15f, 0.13f);
				iconLabel.effectDistance = new Vector2(1f, 1f);
				EnjoySubject subject = iconLabel.GetComponent<EnjoySubject>();
				if (subject != null)
				{
					subject.enabled = false;
				}
				UILabel frontLabel = EnjoyGameObject.GetComponent<UILabel>(iconLabel.gameObject, "LabelSubjectFront");
				frontLabel.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides at once, with no tween, and does not touch tpMovingBar.
	/// </summary>
	public void CloseMoving()
	{
		this.Moving.SetActive(false);
	}

	/// <summary>
	/// Loading callback; it does nothing when no friend window instance exists.
	/// </summary>
	private void GotoFriend()
	{
		if (UiFriend.uiFriend != null)
		{
			UiFriend.uiFriend.openGui("FRIEND");
		}
	}

	/// <summary>
	/// Tears down the current room before loading the PlayerNormal scene.
	/// </summary>
	private void GoPlayerHome()
	{
		UiMainRoom.DestoryRoom();
		Global.EnjoyLoadLevel("PlayerNormal");
	}

	/// <summary>
	/// Sends room visitors out, when a main room exists, before opening the decoration window.
	/// </summary>
	private void GoDecorate()
	{
		if (UiMainRoom.uiMainRoom != null)
		{
			UiMainRoom.uiMainRoom.GetOutVisitors();
		}
		UiDecoDemo.uiDecoDemo.openGui();
	}

	private void GoDress()
	{
		if (UiMainRoom.uiMainRoom != null)
		{
			UiMainRoom.uiMainRoom.GetOutVisitors();
		}
		UiDress.uiDress.OpenGui();
	}

	/// <summary>
	/// Marks the main room as the player's own and entered from outside, then loads the MainRoom
	/// scene.
	/// </summary>
	public void GoMainRoom()
	{
		UiMainRoom.nowUid = Player.myPlayer.uid;
		UiMainRoom.fromWhere = UiRoom.FromWhere.FromOutside;
		Global.EnjoyLoadLevel("MainRoom");
	}

	public void GoBakeRoom()
	{
		Global.EntryContinue("Room");
	}

	/// <summary>
	/// A list with more than one gacha opens the gacha list; otherwise the first entry opens
	/// directly by its id.
	/// </summary>
	private void GoGacha()
	{
		if (BaseGacha.arryGachas != null)
		{
			if (BaseGacha.arryGachas.Count > 1)
			{
				UiGacha.uiGacha.OpenGui(false);
			}
			else
			{
				BaseGacha baseGacha = BaseGacha.arryGachas[0] as BaseGacha;
				UiGacha.uiGacha.OpenGacha(baseGacha.gachaId);
			}
		}
		// The pause flag is set whichever way the gacha window opened.
		UiRoom.isPauseEventCheck = true;
	}
}
