/*
 * A speech bubble that registers itself as the static instance and hides on wake. Each OpenGui
 * shows the text and restarts the 2.5 s timer, so a new line extends the display.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 按摩遊戲裡角色說話的對話框, 顯示一段時間後關閉
/// </summary>
public class TouchTalkFrame : MonoBehaviour {
	public static TouchTalkFrame uiTouchTalkFrame = null;
	const float showTime = 2.5f;
	UILabel LabelTalk;

	void Awake()
	{
		uiTouchTalkFrame = this;
		LabelTalk = GetComponentInChildren<UILabel>();
		gameObject.SetActive(false);
	}

	public void OpenGui(string talk)
	{
		gameObject.SetActive(true);
		if (LabelTalk != null)
		{
			LabelTalk.text = talk;
		}
		CancelInvoke("CloseGui");
		Invoke("CloseGui", showTime);
	}

	void CloseGui()
	{
		gameObject.SetActive(false);
	}
}
