/*
 * Tutorial card that uses the multi-touch flag as its signal. OpenGui turns the flag off, loads
 * the role's picture and hooks the button to ReadyTouchMode. Update destroys the card on the first
 * frame that finds the flag back on.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 按摩遊戲教學: 顯示該角色的教學圖, 按下後開始按摩
/// </summary>
public class TouchTeach : MonoBehaviour {

	public void OpenGui(string roleId)
	{
		Input.multiTouchEnabled = false; // 按摩開始時 (StartTouchMode) 才打開多點觸控
		UITexture picture = GetComponent<UITexture>();
		if (picture != null)
		{
			picture.mainTexture = Resources.Load("Ui/Touch/Teach_" + roleId) as Texture2D;
		}
		UIButton btn = GetComponentInChildren<UIButton>();
		if (btn != null)
		{
			EventDelegate.Add(btn.onClick, ClickStart);
		}
	}

	void Update()
	{
		if (Input.multiTouchEnabled) // 按摩開始了才關閉教學 (沒有按摩券時留著)
		{
			NGUITools.Destroy(gameObject);
		}
	}

	void ClickStart()
	{
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Generic_button", 1);
		if (UiTouchLive2d.uiTouchLive2d != null)
		{
			UiTouchLive2d.uiTouchLive2d.ReadyTouchMode();
		}
	}
}
