/*
 * Builds the mission icon column on the left of the screen and the event button tied to the
 * billboard rewards. Start positions the panel by screen width, looks up the background, bottom
 * and down-arrow widgets, and then calls UpdateIconsStatus. Each call to UpdateIconsStatus
 * destroys the previous icons, collects and sorts the missions to show, and lays them out 100
 * units apart. It then resizes the background and bottom, and switches scrolling on or off. The
 * event button is created at most once, and its click leads through a loading transition to the
 * rank screen.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Enjoy Cookie/ui/Ui Mission Icons")]
public class UiMissionIcons : MonoBehaviour
{
	public static UiMissionIcons uiMissionIcons;
	public GameObject prefebMissionIcon;
	public GameObject prefebMissionEvent;

	/// <summary>
	/// Icon objects made by the last UpdateIconsStatus call, kept so the next call can destroy them
	/// before rebuilding.
	/// </summary>
	private ArrayList arryIcons;

	private UISprite IconBackground;
	private UISprite IconBottom;
	private UITexture IconDown;

	private UIScrollView IconView;
	private GameObject IconContents;

	private GameObject objEvent;

	// Use this for initialization
	void Start()
	{
		uiMissionIcons = this;
		// Screens wider than 640 use a fixed x of -255; narrower ones pin the panel 65 units in
		// from the left edge.
		if (ScreenScale.screenWidth > 640)
		{
			transform.localPosition = new Vector3(-255, ScreenScale.screenHeight / 2-180, 0);
		}
		else
		{
			transform.localPosition = new Vector3(-ScreenScale.screenWidth / 2+65, ScreenScale.screenHeight/2-180, 0);
		}

		IconBackground = EnjoyGameObject.GetComponent<UISprite>(gameObject, "IconBackground");
		// The bottom and down-arrow widgets are looked up only when the background exists, and
		// UpdateIconsStatus uses that same check to choose its layout branch.
		if(IconBackground != null)
		{
			IconBottom = EnjoyGameObject.GetComponent<UISprite>(gameObject, "IconBottom");
			IconDown = EnjoyGameObject.GetComponent<UITexture>(IconBottom.gameObject, "IconDown");

			BaseMission.UpdateStatusProgress();
		}
		UpdateIconsStatus();
	}

	public void UpdateIconsStatus(bool isAfterReward=false)
	{
		Debug.Log("BaseBillboardReward.billboardMode="+BaseBillboardReward.billboardMode);
		if(IconBackground != null)
		{
			// The scroll view and its contents are looked up lazily on the first call and then
			// reused.
			if(IconContents == null)
			{
				IconView = EnjoyGameObject.GetComponent<UIScrollView>(gameObject, "IconView");
				IconContents = EnjoyGameObject.getChildGameObject(IconView.gameObject, "IconContents");
			}

			bool isPlayAppear = false;

			if(arryIcons != null)
			{
				for(int i = 0; i < arryIcons.Count; i++)
				{
					NGUITools.Destroy((GameObject)arryIcons[i]);
				}
				arryIcons = null;
			}
			int index = 0;

			arryIcons = new ArrayList();

			ArrayList missions = new ArrayList();
			// Regular missions take precedence: staff missions are used only when the regular list
			// is null, and only regular missions are filtered by ShowStatus() == 2.
			if(BaseMission.arryMissions != null)
			{
				// 正常任務
				for(int i = 0; i < BaseMission.arryMissions.Count; i++)
				{
					BaseMission mission = (BaseMission)BaseMission.arryMissions[i];
					if(mission.ShowStatus() == 2)
					{
						missions.Add(mission);
					}
				}

			}else if(BaseMission.arryMembersMissions != null)
			{
				// 工作人員任務
				for(int i = 0; i < BaseMission.arryMembersMissions.Count; i++)
				{
					BaseMission mission = (BaseMission)BaseMission.arryMembersMissions[i];
					missions.Add(mission);
				}
			}
			MissionSort ms = new MissionSort();
			missions.Sort(0, missions.Count, ms);
			// 圖示
			if(missions != null && missions.Count > 0)
			{
				int i = 0;
				for(; i < missions.Count; i++)
				{
					BaseMission mission = (BaseMission)missions[i];

					GameObject obj = NGUITools.AddChild(IconContents, prefebMissionIcon);
					arryIcons.Add(obj);

					// index stays 0, so icons sit at y = 0, -100, -200 and so on.
					obj.transform.localPosition = new Vector3(0, index - 100*i, 0);
					MissionIcon missionIcon = obj.GetComponent<MissionIcon>();
					if(missionIcon != null)
					{
						// The appear animation runs only after a reward and only for missions
						// flagged isPlayAppear; one sound is played after the loop if any such
						// mission was found.
						if(isAfterReward && mission.isPlayAppear)
						{
							isPlayAppear = true;
							missionIcon.OpenGui(mission, true);
						}
						else
						{
							missionIcon.OpenGui(mission);
						}
					}
				}

				int count = missions.Count;
				float imageHeight = (float)i;
				// The visible height is capped at 3.75 rows. With 2 missions the background is
				// 2*100+183 = 383 tall and the bottom sits at y = -100; with 5 missions it is 558
				// tall at y = -275.
				if(i > 3)
				{
					imageHeight = 3.75f;
				}
				IconBackground.gameObject.SetActive(i > 0);
				IconBottom.gameObject.SetActive(i > 0);
				IconBackground.height = (int)(imageHeight * 100 + 183);
				IconBottom.transform.localPosition = new Vector3(IconBottom.transform.localPosition.x, -100 * (imageHeight - 1), 0);

				// 表示位置
				if(count > 3)
				{
					IconView.enabled = true;
					IconDown.gameObject.SetActive(true);
				}
				else
				{
					// The view is enabled just long enough to reset its scroll position and zero
					// its offset, then disabled so the short list cannot scroll.
					IconView.enabled = true;
					IconView.ResetPosition();
					IconView.transform.localPosition = Vector3.zero;
					IconView.enabled = false;
					IconDown.gameObject.SetActive(false);
				}
			}
			else
			{
				IconView.enabled = true;
				IconView.ResetPosition();
				IconView.transform.localPosition = Vector3.zero;
				IconView.enabled = false;
				IconDown.gameObject.SetActive(false);
			}

			// 活動按鈕
			if(objEvent == null)
			{
				// In "massage" mode the button needs a MassageQuest item and opens through
				// ClickEvent; otherwise it needs a NewHomeQuest art entry and opens through
				// ClickBillboard. Both also require at least one reward.
				if(BaseBillboardReward.billboardMode == "massage")
				{
					if(Storage.GetStorageCount("ITEM", "MassageQuest") > 0)
					{
						if(BaseBillboardReward.arryRewards != null && BaseBillboardReward.arryRewards.Count > 0)
						{
							objEvent = NGUITools.AddChild(IconBottom.gameObject, prefebMissionEvent);
							UIButton button = objEvent.GetComponent<UIButton>();
							EventDelegate.Add(button.onClick, ClickEvent);
						}
					}
				}
				else
				{
					if(Storage.GetStorageCount("ART", "NewHomeQuest") > 0)
					{
						if(BaseBillboardReward.arryRewards != null && BaseBillboardReward.arryRewards.Count > 0)
						{
							objEvent = NGUITools.AddChild(IconBottom.gameObject, prefebMissionEvent);
							UIButton button = objEvent.GetComponent<UIButton>();
							EventDelegate.Add(button.onClick, ClickBillboard);
						}
					}
				}
			}
			if(objEvent !=null)
			{
				// The button is kept 61 units below the down arrow.
				objEvent.transform.localPosition = IconDown.transform.localPosition + new Vector3(0, -61, 0);
			}

			if(isPlayAppear)
			{
				EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_Mission_Appear", 1, null, true);
			}
		}
		else
		{
			// Without the background widgets the button is parented to this object and shifted 130
			// units down instead.
			if(objEvent == null)
			{
				if(BaseBillboardReward.billboardMode == "massage")
				{
					if(Storage.GetStorageCount("ITEM", "MassageQuest") > 0)
					{
						if(BaseBillboardReward.arryRewards != null && BaseBillboardReward.arryRewards.Count > 0)
						{
							objEvent = NGUITools.AddChild(gameObject, prefebMissionEvent);
							UIButton button = objEvent.GetComponent<UIButton>();
							EventDelegate.Add(button.onClick, ClickEvent);
							objEvent.transform.localPosition += new Vector3(0,-130, 0);
						}
					}
				}
				else
				{
					if(Storage.GetStorageCount("ART", "NewHomeQuest") > 0)
					{
						if(BaseBillboardReward.arryRewards != null && BaseBillboardReward.arryRewards.Count > 0)
						{
							objEvent = NGUITools.AddChild(gameObject, prefebMissionEvent);
							UIButton button = objEvent.GetComponent<UIButton>();
							EventDelegate.Add(button.onClick, ClickBillboard);
							objEvent.transform.localPosition += new Vector3(0,-130, 0);
						}
					}
				}
			}
		}
	}

	void ClickBillboard()
	{
		// Pauses room event checks, plays the click sound, and runs GotoBillboard when the alpha
		// loading transition calls back.
		UiRoom.isPauseEventCheck = true;
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
		UiLoading.Beginning("alpha", GotoBillboard);
	}

	void GotoBillboard()
	{
		// Opens the rank screen only if its singleton exists.
		if(UiRank.uiRank != null)
		{
			UiRank.uiRank.OpenGui();
		}
	}

	void ClickEvent()
	{
		// Same sequence as ClickBillboard, but the callback is GotoMassage.
		UiRoom.isPauseEventCheck = true;
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1, null, true);
		UiLoading.Beginning("alpha", GotoMassage);
	}

	void GotoMassage()
	{
		if(UiRank.uiRank != null)
		{
			UiRank.uiRank.OpenGui();
		}
	}
}
