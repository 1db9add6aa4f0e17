/*
 * Drives one mission icon. OpenGui binds a BaseMission, finds the child labels, picture and star
 * widget, and decides whether to play an intro animation. After that, UpdateMissionTime runs on
 * every FixedUpdate to refresh the progress text, the countdown and the completed or new badges.
 * The intro chains tween callbacks, CompletedAppear then CompletedNewTip, which bring the labels
 * back and refresh progress. Clicking stops walking in the current scene and opens the mission
 * detail in UiMission. The picture texture is passed to EnjoyAsset.DestroyTexture before it is
 * replaced and again when the icon is destroyed.
 */
using UnityEngine;

[AddComponentMenu("Enjoy Cookie/ui/mission/Mission Icon")]
public class MissionIcon : MonoBehaviour
{
	public GameObject			prefebShow;
	public GameObject			prefebTipNew;
	public GameObject			prefebTipCompleted;
	

	/// <summary>
	/// Stays null until OpenGui, so any FixedUpdate ticks before then do nothing.
	/// </summary>
	BaseMission					baseMission = null;

	/// <summary>
	/// Badge instances are kept so that each is created once and can be destroyed later.
	/// </summary>
	GameObject					MissionNew = null;
	GameObject					MissionCompleted = null;

	UILabel						LabelTime;
	UILabel						LabelPregress;
	MissionStar					uiStar;
	UITexture					Picture;



	// Use this for initialization
	void Start ()
	{
		UIButton pButton = base.GetComponent<UIButton>();
		if(pButton != null){
			// The click handler is wired only when this object carries a UIButton.
			EventDelegate.Add(pButton.onClick, new EventDelegate.Callback(ClickMission));
		}
	}

	void FixedUpdate()
	{
		UpdateMissionTime(false);
	}

	/// <summary>
	/// First it compares progressShow with progressTotal to add or remove the completed badge. Then
	/// it picks the time text by mission type: countMinute above zero means a timed mission,
	/// otherwise the time label is hidden.
	/// </summary>
	public void UpdateMissionTime(bool isFirst)
	{
		if (baseMission != null)
		{
			LabelPregress.text = baseMission.progressShow + "/" + baseMission.progressTotal;
			LabelPregress.alpha = 1.0f;

			if (baseMission.progressShow >= baseMission.progressTotal)
			{//是否完成 具备领奖
				// The null check makes the badge and the removal of the new badge happen once per
				// badge instance. The sound and pop-in tween also need isNotify to be false, so
				// they play once per mission.
				if (MissionCompleted == null && baseMission.status == BaseMission.MISSION_STATUS.Success)
				{
					if(prefebTipCompleted != null){
						MissionCompleted = NGUITools.AddChild(gameObject, prefebTipCompleted);
						MissionCompleted.transform.localPosition = new Vector3(55, 20, 0);
					}

					if(!baseMission.isNotify){
						baseMission.isNotify = true;
						EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_SFX_GongTaiShi_Appear", 1);
						MissionCompleted.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
						TweenScale tweenScale = TweenScale.Begin(MissionCompleted, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
						TweenAlpha tweenAlpha = TweenAlpha.Begin(MissionCompleted, 0.3f, 1.0f);
						tweenAlpha.method = UITweener.Method.EaseOut;
					}
					
					if (MissionNew != null)
					{
						NGUITools.Destroy(MissionNew);
						MissionNew = null;
					}
					baseMission.isNew = false;
				}
			}
			else if (MissionCompleted != null)
			{
				NGUITools.Destroy(MissionCompleted);
				MissionCompleted = null;
			}




			
			if (baseMission.countMinute > 0)
			{ //限时任务
				if (baseMission.countEndTime != null)
				{
					// Example: an end time 3.5 hours away gives TotalHours 3.5, which shows as 3
					// in the #hour# slot. Exactly 1 hour goes to the seconds branch as 3600
					// seconds with the "ms" format. A past end time fails the mission.
					System.TimeSpan ts = (System.TimeSpan)(baseMission.countEndTime - System.DateTime.Now);
					if (ts.TotalHours > 1)
					{
						LabelTime.text = AllTag.MissionDailyHour.Replace("#hour#", ((int)ts.TotalHours).ToString());
					}
					else if (ts.TotalSeconds > 0)
					{
						LabelTime.text = EnjoySystemInfo.formatValue2TimeString((int)ts.TotalSeconds, "ms");
						LabelTime.alpha = 1.0f;
					}
					else
					{
						LabelTime.text = AllTag.MissionStatusFail;
						if (baseMission != null)
						{
							// Nothing here stops this from running again on later ticks while the
							// end time stays in the past.
							baseMission.FailProgress();
						}
						if (MissionCompleted != null)
						{
							NGUITools.Destroy(MissionCompleted);
							MissionCompleted = null;
						}
					}
				}
				else
				{ //轮换类型
					// A timed mission with no end time is shown as failed, and FailProgress is
					// called only while it is still Progressing.
					LabelTime.text = AllTag.MissionStatusFail;
					LabelTime.alpha = 1.0f;
					if (baseMission.status == BaseMission.MISSION_STATUS.Progressing)
					{
						baseMission.FailProgress();
					}
					if (MissionCompleted != null)
					{
						NGUITools.Destroy(MissionCompleted);
						MissionCompleted = null;
					}
				}
			}
			else
			{ //永久任务 
				LabelTime.gameObject.SetActive(false);

				//停止动画
				TweenAlpha tweenAlpha = LabelPregress.GetComponent<TweenAlpha>();
				if(tweenAlpha != null){
					tweenAlpha.enabled = false;
				}
				tweenAlpha = LabelTime.GetComponent<TweenAlpha>();
				if(tweenAlpha != null){
					tweenAlpha.enabled = false;
				}
			}
		}
	}


	/// <summary>
	/// With isPlayAppear, the labels and stars stay hidden while the picture scales up from zero
	/// after a 0.5 s delay. The tween callbacks restore them afterwards.
	/// </summary>
	public void OpenGui(BaseMission bm, bool isPlayAppear = false)
	{
		baseMission = bm;

		GameObject bg = gameObject;

		LabelTime = EnjoyGameObject.GetComponent<UILabel>(bg, "LabelTime");
		LabelPregress = EnjoyGameObject.GetComponent<UILabel>(bg, "LabelPregress");


		// Picture and uiStar are looked up once and cached across calls, while both labels are
		// fetched again on each call.
		if (Picture == null)
		{
			Picture = EnjoyGameObject.GetComponent<UITexture>(bg, "Picture");
		}
		EnjoyAsset.DestroyTexture(Picture.mainTexture);
		Picture.mainTexture = baseMission.GetPicture();
		


		int star = 0;
		if (uiStar == null)
		{
            uiStar = EnjoyGameObject.GetComponent<MissionStar>(gameObject, "MissionStar");
		}
		// The star count comes from the first requirement only. For that rule name it is
		// requireValue; otherwise an id of "1", "2" or "3" gives that number, and any other id
		// leaves 0.
		if (bm.arryRequire != null && bm.arryRequire.Length > 0)
		{
			BaseMission.MissionRequire mr = bm.arryRequire[0];
			switch(mr.rule){
			case "評價食譜":
                star = mr.requireValue;
				break;
			default:
                if (mr.id.Length > 0)
                {
                    switch (mr.id)
                    {
                    case "1":
                        star = 1;
                        break;
                    case "2":
                        star = 2;
                        break;
                    case "3":
                        star = 3;
                        break;
                    }
                }
				break;
			}
		}
		// Stars show only when a count was found and the picture path has one of these prefixes.
		// Otherwise the star object is destroyed and uiStar is set to null, so later calls and
		// CompletedAppear skip it.
		if (star > 0 && (bm.pic.StartsWith("Cookie") || bm.pic.StartsWith("Mission/Sweet") || bm.pic.StartsWith("x")))
		{
			if (uiStar != null)
			{
				uiStar.OpenGui(star);
			}
		}
		else
		{
			if (uiStar != null)
			{
				NGUITools.Destroy(uiStar.gameObject);
			}
			uiStar = null;
		}

		if (isPlayAppear && uiStar != null)
		{
			if (uiStar != null)
			{
				uiStar.gameObject.SetActive(false);
			}
		}



		if (isPlayAppear)
		{
            LabelPregress.enabled = false;

			// Clearing the mission flag means the intro is played by this call only.
			baseMission.isPlayAppear = false;

			Picture.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			TweenScale tweenScale = TweenScale.Begin(Picture.gameObject, 0.4f, new Vector3(1.0f, 1.0f, 1.0f));
			tweenScale.method = UITweener.Method.EaseInOut;
			tweenScale.delay = 0.5f;

			EventDelegate.Add(tweenScale.onFinished, new EventDelegate.Callback(CompletedAppear));


			if(prefebShow != null){
				NGUITools.AddChild(gameObject, prefebShow);
			}
            LabelTime.enabled = false;
            LabelPregress.enabled = false;
		}
		else if(baseMission.isPlayAppear)
		{
			// The mission is still flagged for its intro but this call does not play it, so the
			// picture is held at zero scale unless a TweenScale is already attached.
			TweenScale tweenScale = Picture.GetComponent<TweenScale>();
			if (tweenScale == null)
			{
				Picture.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
			}
		}
		else
		{
			// On a normal open, a new badge is added only for missions still marked isNew.
			if (bm.isNew && prefebTipNew != null)
			{
				MissionNew = NGUITools.AddChild(gameObject, prefebTipNew);
				MissionNew.transform.localPosition = new Vector3(55, 20, 0);
			}
			LabelTime.alpha = 1.0f;
			LabelPregress.alpha = 1.0f;
		}
		UpdateMissionTime(true);
	}


	/// <summary>
	/// Runs when the picture tween ends. An unfinished mission gets the new badge popped in from
	/// double scale, and its fade hands off to CompletedNewTip. A finished mission just gets its
	/// progress label back.
	/// </summary>
	private void CompletedAppear()
	{
		if (uiStar != null)
		{
			uiStar.gameObject.SetActive(true);
		}

		if (baseMission.progressShow < baseMission.progressTotal)
		{
			MissionNew = NGUITools.AddChild(gameObject, prefebTipNew);
			MissionNew.transform.localPosition = new Vector3(55, 20, 0);
			MissionNew.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
			TweenScale tweenScale = TweenScale.Begin(MissionNew, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
			TweenAlpha tweenAlpha = TweenAlpha.Begin(MissionNew, 0.3f, 1.0f);
			tweenAlpha.method = UITweener.Method.EaseOut;

			EventDelegate.Add(tweenAlpha.onFinished, new EventDelegate.Callback(CompletedNewTip));
		}
		else
		{
			LabelPregress.enabled = true;

			TweenAlpha tweenAlpha = LabelPregress .GetComponent<TweenAlpha>();
			if(tweenAlpha != null){
				tweenAlpha.enabled = false;
			}
			LabelPregress.alpha = 1.0f;
		}
	}
	/// <summary>
	/// The last step of the intro re-enables both labels, has the mission recompute its progress
	/// and writes the new count.
	/// </summary>
	private void CompletedNewTip()
	{
		LabelTime.enabled = true;
		LabelPregress.enabled = true;
		baseMission.UpdateProgress(true);
		LabelPregress.text = baseMission.progressShow + "/" + baseMission.progressTotal;

		LabelTime.alpha = 1.0f;
		LabelPregress.alpha = 1.0f;
	}






	private void ClickMission()
	{
		if (UiMenu.uiMenu != null)
		{
			UiMenu.uiMenu.CloseMoving();
		}
		// In Room, a stopped-control state cancels the whole click before event checks are paused.
		// The other listed scenes only stop walking.
		switch (Application.loadedLevelName)
		{
			case "Room":
				if (UiRoom.isStopControl())
				{
					return;
				}
				if (UiRoom.uiRoom != null)
				{
					UiRoom.uiRoom.StopWalk();
				}
				break;
			case "MainRoom":
				if (UiMainRoom.uiMainRoom != null)
				{
					UiMainRoom.uiMainRoom.StopWalk();
				}
				break;
		}
		UiRoom.isPauseEventCheck = true;	 //暂停检测系统邮件类型


		//显示任务明细
		if (UiMission.uiMission != null)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
			UiMission.uiMission.OpenGui(baseMission);
		}
	}



	/// <summary>
	/// Sets the completed badge pulsing between full and 0.8 scale after a delay of 0.1 to 0.4 s,
	/// since Random.Range with ints excludes 5.
	/// </summary>
	private void CompletedAppearCompleted()
	{
		if (MissionCompleted != null)
		{
			TweenScale tweenScale = TweenScale.Begin(MissionCompleted, 1.0f, new Vector3(0.8f, 0.8f, 1.0f));
			tweenScale.from = new Vector3(1.0f, 1.0f, 1.0f);
			tweenScale.delay = Random.Range(1, 5) * 0.1f;
			tweenScale.style = UITweener.Style.PingPong;
		}
	}



	/// <summary>
	/// Hands the picture's texture to DestroyTexture when the icon goes away, matching the release
	/// done in OpenGui.
	/// </summary>
	void  OnDestroy () 
	{ 
		Debug.Log("OnDestroy.MissionIcon........" + Picture); 

		if(Picture != null){
			EnjoyAsset.DestroyTexture(Picture.mainTexture);
		}
	}
	

}
