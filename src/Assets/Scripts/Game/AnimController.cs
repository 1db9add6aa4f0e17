/*
 * Holds the name and decoration id of the furniture animation being shown and switches its
 * GameObject on or off. A one-second timer runs every frame and hands off a pending callback once
 * per cycle.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 動畫控制: 房間家具動畫(Back_PosEAnim)、裝修預覽動畫、吃甜點動畫, 播完一次呼叫callback
/// 畫面由引擎播放, 這裡記錄播放中的動畫與時間
/// </summary>
public class AnimController : MonoBehaviour {
	/// <summary>
	/// One-shot: Update clears it before calling it.
	/// </summary>
	public EnjoyParameters.OnCompleted callback;

	const float animTime = 1f;		// 播一次的時間
	string animName;
	string decoId;
	float animTimer;

	/// <summary>
	/// 房間裡的家具動畫
	/// </summary>
	public void setDecoAnim(string anim, GameObject objAnim, string id)
	{
		animName = anim;
		decoId = id;
		animTimer = 0f;
		objAnim.SetActive(true);
	}

	public void releaseDecoAnim(string anim, GameObject objAnim)
	{
		animName = anim;
		decoId = null;
		objAnim.SetActive(false);
	}

	/// <summary>
	/// 裝修預覽的家具動畫, 依預覽比例縮放
	/// </summary>
	public void setDemoDecoAnim(string anim, GameObject objAnim, BaseDecorationItem decoInfo, float scale)
	{
		animName = anim;
		decoId = decoInfo.id;
		animTimer = 0f;
		objAnim.transform.localScale = new Vector3(scale, scale, 1f);
		objAnim.SetActive(true);
	}

	public void releaseDemoDecoAnim(string anim, GameObject objAnim)
	{
		releaseDecoAnim(anim, objAnim);
	}

	void Update()
	{
		animTimer += Time.deltaTime;
		if (animTimer >= animTime)
		{
			// Subtracting keeps the overshoot: 0.98 plus a 0.05 frame gives 1.03, which fires and
			// leaves 0.03.
			animTimer -= animTime;
			if (callback != null)
			{
				// Cleared before the call so the callback can install a new one without it being
				// wiped.
				EnjoyParameters.OnCompleted back = callback;
				callback = null;
				back();
			}
		}
	}
}
