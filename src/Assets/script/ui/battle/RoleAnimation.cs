/*
 * Shows a role picture and talk line picked by storyId plus msgType, plays a pop sound, and
 * destroys itself after showTime, which is 2 seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 比賽中師傅跳出來說一句話(例如 Good), 一段時間後消失
/// </summary>
public class RoleAnimation : MonoBehaviour {
	const float showTime = 2f;

	public void showRoleMsg(string msgType, string storyId)
	{
		UITexture picture = GetComponent<UITexture>();
		if (picture != null)
		{
			picture.mainTexture = Resources.Load("Ui/Battle/" + storyId + msgType) as Texture2D;
		}
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.text = BaseTalk.TalkContent(storyId, msgType);
		}
		EnjoySound.AddSound(EnjoySound.SoundType.SoundUi, "SP_UI_Screen_pop", 1);
		// CloseGui runs by name after showTime, which removes the whole object.
		Invoke("CloseGui", showTime);
	}

	void CloseGui()
	{
		NGUITools.Destroy(gameObject);
	}
}
