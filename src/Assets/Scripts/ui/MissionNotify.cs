/*
 * Shows a mission-completed banner that slides in from the right, waits showTime seconds, slides
 * back out and removes itself. The steps chain through tween onFinished callbacks and an Invoke. A
 * click opens the mission and removes the banner at once.
 */
using UnityEngine;

/// <summary>
/// 任務完成的通知: 從畫面外滑入, 停留後滑出移除; 點擊開啟任務明細
/// </summary>
public class MissionNotify : MonoBehaviour
{
	public float showTime = 3f;		//停留的秒數

	private BaseMission mission;
	private Vector3 showPos;

	public void OpenGui(int index, BaseMission mission)
	{
		this.mission = mission;

		UILabel LabelMissionName = EnjoyGameObject.GetComponent<UILabel>(gameObject, "LabelMissionName");
		if (LabelMissionName != null)
		{
			LabelMissionName.text = mission.missionName;
		}
		UITexture Picture = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Picture");
		if (Picture != null)
		{
			Picture.mainTexture = mission.GetPicture();
		}
		UIButton button = GetComponent<UIButton>();
		if (button != null)
		{
			EventDelegate.Add(button.onClick, ClickNotify);
		}

		//由上往下排
		showPos = new Vector3(0, ScreenScale.screenHeight / 2 - 60 - (index - 1) * 90, 0);
		// Slots count from 1, starting 60 below the top edge and spaced 90 apart. With
		// screenHeight 640, index 1 rests at y 260 and index 2 at 170. Each banner starts one
		// screen width to the right.
		transform.localPosition = showPos + new Vector3(ScreenScale.screenWidth, 0, 0);
		TweenPosition tp = TweenPosition.Begin(gameObject, 0.4f, showPos);
		tp.method = UITweener.Method.EaseIn;
		// Added as one-shot so it does not fire again when the hide tween reuses this same
		// tweener.
		EventDelegate.Add(tp.onFinished, CompletedShow, true);
	}

	void CompletedShow()
	{
		Invoke("HideNotify", showTime);
	}

	void HideNotify()
	{
		TweenPosition tp = TweenPosition.Begin(gameObject, 0.4f, showPos + new Vector3(ScreenScale.screenWidth, 0, 0));
		tp.method = UITweener.Method.EaseIn;
		EventDelegate.Add(tp.onFinished, RemoveNotify, true);
	}

	void RemoveNotify()
	{
		// A click can remove the banner while HideNotify is still scheduled; cancelling it stops a
		// later hide on a removed banner.
		CancelInvoke("HideNotify");
		if (UiMissionNotify.uiMissionNotify != null)
		{
			UiMissionNotify.uiMissionNotify.RemoveGui(this);
		}
		else
		{
			NGUITools.Destroy(gameObject);
		}
	}

	void ClickNotify()
	{
		if (UiMission.uiMission != null && !UiRoom.isPauseEventCheck)
		{
			EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
			UiMission.uiMission.OpenGui(mission);
		}
		RemoveNotify();
	}
}
