/*
 * Mission window controller, reached through the static uiMission. OpenGui shows MissionContent
 * for a mission and pauses room event checks; CloseGui hides it and can resume them.
 * ShowMissionCompleted plays a completion effect and then runs a callback. ShowLevel and
 * StartShowReward load rewards into static fields that outlive the window and the scene.
 * UpdateShowReward pops one reward message at a time and is called again by each popup's button.
 * When the list runs out, EndShowReward clears the state, resumes event checks and refreshes
 * missions or master events.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 任務視窗: 任務明細 (MissionContent), 任務完成, 升級, 一個一個顯示獲得的獎勵
/// </summary>
[AddComponentMenu("Enjoy Cookie/ui/mission/Ui Mission")]
public class UiMission : MonoBehaviour {
	public static UiMission uiMission;

	public MissionContent missionContent;
	public GameObject prefebLevelUp;			//升級 (LevelUp)
	public GameObject prefebMissionCompleted;	//任務完成的效果

	//顯示中的獎勵 (換場景後 StartShowReward(2) 繼續)
	static BaseParameters.ItemReward[] arryShowReward = null;
	static int showIndex = -1;
	/// <summary>
	/// False while event rewards are shown. EndShowReward uses it to choose the follow-up, then
	/// resets it to true.
	/// </summary>
	static bool isShowMission = true;

	/// <summary>
	/// isOpened keeps a repeated OpenGui from registering a second escape handler. isTitleOpened
	/// sets up the title bar once per instance.
	/// </summary>
	private bool isOpened = false;
	private bool isTitleOpened = false;
	private EnjoyParameters.OnCompleted completedBack = null;
	private GameObject objCompleted = null;

	void Awake()
	{
		uiMission = this;
		if (missionContent == null)
		{
			// Falls back to a child MissionContent, inactive children included.
			missionContent = GetComponentInChildren<MissionContent>(true);
		}
	}

	void OnDestroy()
	{
		if (uiMission == this)
		{
			uiMission = null;
		}
	}

	void Start()
	{
		if (missionContent != null)
		{
			UIButton btnClose = EnjoyGameObject.GetComponent<UIButton>(missionContent.gameObject, "BtnClose");
			if (btnClose != null)
			{
				EventDelegate.Add(btnClose.onClick, ClickClose);
			}
			// The content is hidden at start only when it is a separate object, because
			// deactivating this object would also deactivate the controller.
			if (missionContent.gameObject != gameObject)
			{
				missionContent.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 顯示任務明細, bm為null時顯示第一個進行中的任務
	/// </summary>
	public void OpenGui(BaseMission bm)
	{
		// With no mission given, the first one whose ShowStatus() is 2 is used. If none qualifies,
		// or there is no content, nothing opens.
		if (bm == null && BaseMission.arryMissions != null)
		{
			for (int i = 0; i < BaseMission.arryMissions.Count; i++)
			{
				BaseMission mission = (BaseMission)BaseMission.arryMissions[i];
				if (mission.ShowStatus() == 2)
				{
					bm = mission;
					break;
				}
			}
		}
		if (bm == null || missionContent == null)
		{
			return;
		}
		// Room event checks stay paused while the window is up.
		UiRoom.isPauseEventCheck = true;
		if (!isOpened)
		{
			isOpened = true;
			missionContent.gameObject.SetActive(true);
			EnjoyEscape.addEscapeEvent(ClickClose);
		}
		if (!isTitleOpened)
		{
			UiTitlePlayerInfo title = EnjoyGameObject.GetComponent<UiTitlePlayerInfo>(missionContent.gameObject, "UiTitlePlayerInfo");
			if (title != null)
			{
				title.OpenGui("UiMission");
			}
			isTitleOpened = true;
		}
		missionContent.CreateContent(bm);
	}

	/// <summary>
	/// 換顯示的任務
	/// </summary>
	public void ChangeMission(BaseMission bm)
	{
		if (missionContent != null && bm != null)
		{
			missionContent.CreateContent(bm);
		}
	}

	void ClickClose()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Back_button");
		CloseGui();
	}

	/// <summary>
	/// 關閉任務明細, isResume: 恢復事件檢查
	/// </summary>
	public void CloseGui(bool isResume = true)
	{
		if (isOpened)
		{
			isOpened = false;
			EnjoyEscape.eventRemove();
			if (missionContent.gameObject != gameObject)
			{
				missionContent.gameObject.SetActive(false);
			}
		}
		// ShowMissionCompleted passes false here, so the checks stay paused through the effect.
		if (isResume)
		{
			UiRoom.isPauseEventCheck = false;
		}
	}

	/// <summary>
	/// 任務完成的效果, 結束後呼叫back
	/// </summary>
	public void ShowMissionCompleted(EnjoyParameters.OnCompleted back)
	{
		CloseGui(false);
		UiRoom.isPauseEventCheck = true;
		completedBack = back;
		if (prefebMissionCompleted != null)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Level_Up", 1, null, true);
			objCompleted = NGUITools.AddChild(gameObject, prefebMissionCompleted);
			UITweener tween = objCompleted.GetComponentInChildren<UITweener>();
			if (tween != null)
			{
				// The handler is added as one-shot, so the tween's finish calls
				// CompletedMissionEffect once. Without the prefab or a tween, the effect ends at
				// once.
				EventDelegate.Add(tween.onFinished, CompletedMissionEffect, true);
				return;
			}
		}
		CompletedMissionEffect();
	}

	void CompletedMissionEffect()
	{
		if (objCompleted != null)
		{
			NGUITools.Destroy(objCompleted);
			objCompleted = null;
		}
		// completedBack is cleared before the callback runs, so a callback that starts another
		// effect keeps its own completedBack.
		EnjoyParameters.OnCompleted back = completedBack;
		completedBack = null;
		if (back != null)
		{
			back();
		}
	}

	/// <summary>
	/// 升級: 先播升級(LevelUp), 按下後再顯示獎勵
	/// </summary>
	public void ShowLevel(int type, BaseParameters.ItemReward[] arryReward)
	{
		// Rewards are stored before the level-up animation so that a later StartShowReward(2) or
		// UpdateShowReward can show them. They show at once when no LevelUp component is found.
		arryShowReward = arryReward;
		showIndex = 0;
		isShowMission = true;
		if (UiMainMenu.uiMenu != null)
		{
			UiMainMenu.uiMenu.UpdatePlayerInfo();
		}
		if (prefebLevelUp != null)
		{
			GameObject obj = NGUITools.AddChild(gameObject, prefebLevelUp);
			LevelUp levelUp = obj.GetComponent<LevelUp>();
			if (levelUp != null)
			{
				levelUp.OpenGui();
				return;
			}
		}
		UpdateShowReward(0);
	}

	/// <summary>
	/// 開始顯示獎勵. type 1: arryReward 的獎勵; type 2: 換場景後繼續還沒顯示完的獎勵
	/// isMission: 任務的獎勵 (事件的獎勵為false)
	/// </summary>
	public void StartShowReward(int type, BaseParameters.ItemReward[] arryReward = null, bool isMission = true)
	{
		// Type 2 keeps the stored list and index and continues where it stopped.
		if (type == 1)
		{
			arryShowReward = arryReward;
			showIndex = 0;
			isShowMission = isMission;
		}
		UpdateShowReward(0);
	}

	/// <summary>
	/// 顯示下一個獎勵 (彈出訊息按下後回到這裡)
	/// </summary>
	public void UpdateShowReward(int sel)
	{
		UiRoom.isPauseEventCheck = true;
		while (arryShowReward != null && showIndex >= 0 && showIndex < arryShowReward.Length)
		{
			BaseParameters.ItemReward item = arryShowReward[showIndex];
			// The index advances before the popup opens, so when the OK button calls back here the
			// next reward is shown; sel is not used.
			showIndex++;
			// Null rewards, rewards whose show is not 1, and those GetRewardMessage rejects are
			// skipped. Every reward is also skipped while there is no UiPopMsg.
			if (item == null || item.show != 1 || UiPopMsg.uiPopMsg == null)
			{
				continue;
			}
			string msg = string.Empty, content = string.Empty, spriteData = string.Empty;
			if (GetRewardMessage(item, ref msg, ref content, ref spriteData))
			{
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
				UiPopMsg.uiPopMsg.PopBuyAsk(msg, content, spriteData, AllTag.ButtonOK, null, null, UpdateShowReward);
				return;
			}
		}
		EndShowReward();
	}

	private void EndShowReward()
	{
		arryShowReward = null;
		showIndex = -1;
		UiRoom.isPauseEventCheck = false;
		// A room entered from a mission is marked as back in the room once the rewards finish.
		if (UiRoom.uiRoom != null && UiRoom.fromWhere == UiRoom.FromWhere.FromMission)
		{
			UiRoom.fromWhere = UiRoom.FromWhere.InTheRoom;
		}
		if (isShowMission)
		{
			BaseMission.UpdateStatusProgress();
			if (UiMissionIcons.uiMissionIcons != null)
			{
				UiMissionIcons.uiMissionIcons.UpdateIconsStatus(true);
			}
		}
		else if (UiRoom.uiRoom != null)
		{
			UiRoom.UpdateMasterEvent(); //事件的獎勵: 回到甜點屋時略過的師傅事件
		}
		isShowMission = true;
		if (UiMainMenu.uiMenu != null)
		{
			UiMainMenu.uiMenu.UpdatePlayerInfo();
		}
	}

	//獎勵的訊息, 內容, 圖片; 沒有要顯示的傳回false
	private bool GetRewardMessage(BaseParameters.ItemReward item, ref string msg, ref string content, ref string spriteData)
	{
		switch (item.type)
		{
			case "DRESS":
			case "DECORATION":
				msg = AllTag.MissionMsgGetOthers;
				BaseParameters.CommonItemData commonItem = BaseParameters.GetCommonItemData(item.type, item.id);
				content = (commonItem != null) ? commonItem.name : string.Empty;
				spriteData = item.type + "," + item.id;
				return true;
			case "TITLE":
				string sTitle = BasePlayerTitle.GetPlayerTitleById(item.id);
				if (sTitle == null) return false;
				msg = AllTag.MissionMsgGetOthers;
				content = AllTag.AchievementRewardTitle.Replace("#name#", sTitle);
				spriteData = "Ui/Icon/UI_Exp";
				return true;
			case "ART":
				BaseArticle articleData = BaseArticle.GetBaseArticleById(item.id);
				if (articleData == null) return false;
				msg = AllTag.MissionMsgGetOthers;
				content = articleData.name + " x" + item.rewardCount;
				spriteData = articleData.picture;
				return true;
			case "RECIPE":
				BaseRecipe recipeData = BaseRecipe.getRecipeByID(item.id);
				if (recipeData == null) return false;
				msg = AllTag.MissionMsgGetRecipe;
				content = recipeData.name;
				spriteData = "COOKIE," + item.id;
				return true;
			case "MISSION":
			case "QUEST":
				BaseMission mission = BaseMission.getMissionById(item.type, item.id);
				if (mission == null) return false;
				msg = AllTag.MissionMsgGetMission;
				content = mission.missionName;
				// Mission pictures under "Cookie/" or "Material/" become item sprite keys:
				// "Cookie/C01" gives "COOKIE,C01" and "Material/M05" gives "MAT,M05". Other paths
				// are used as given.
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
				return true;
			case "VAR":
			// Both type names are accepted. An id not listed below keeps the count as content and
			// leaves spriteData unchanged.
			case "數值":
				msg = AllTag.MissionMsgGetOthers;
				content = item.rewardCount.ToString();
				switch (item.id)
				{
					case "Coin":
						spriteData = "Ui/Icon/UI_Coin";
						// For a guest mission, the shown coin amount is recomputed as the recipe's
						// getCoin times the first requirement's value times 3, so getCoin 10 and
						// requireValue 4 show 120.
						if (isShowMission && MissionContent.baseMission != null && MissionContent.baseMission.pageName == "客人")
						{
							BaseRecipe recipe = BaseRecipe.getRecipeByID(BaseMission.GuestMissionRequire.id);
							if (recipe != null)
							{
								content = (recipe.getCoin * MissionContent.baseMission.arryRequire[0].requireValue * 3).ToString();
							}
						}
						break;
					case "Gem":
						spriteData = "Ui/Icon/UI_Gem";
						break;
					case "AP":
						spriteData = "Ui/Icon/UI_AP";
						break;
					case "Exp":
						spriteData = "Ui/Icon/UI_Exp";
						break;
					case "飽食度":
						spriteData = "Ui/Icon/UI_Hungry";
						// Fullness shows a fixed text instead of the count.
						content = AllTag.MissionFull2Zero;
						break;
				}
				return true;
			case "MAT":
				BaseMaterial materialData = BaseMaterial.getInfoByID(item.id);
				if (materialData == null) return false;
				msg = AllTag.MissionMsgGetMaterial;
				content = materialData.name + " x" + item.rewardCount;
				spriteData = "MAT," + item.id;
				return true;
		}
		// Unknown types return false, and UpdateShowReward skips them.
		return false;
	}
}
