/*
 * Shows one role on the role-selection screen. OpenGui loads the portrait onto this object's
 * UITexture and a second image onto the child "Silhouette", both from Resources paths built from
 * roleId. The move methods then slide either image with NGUI position tweens, and DisappearRole
 * slides the role out and destroys it when its tween ends.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 選角畫面的角色立繪與剪影
/// </summary>
public class ChoiceRole : MonoBehaviour {
	const float moveTime = 0.5f;
	UITexture Silhouette;

	public void OpenGui(string roleId)
	{
		UITexture picture = GetComponent<UITexture>();
		if (picture != null)
		{
			picture.mainTexture = Resources.Load("Ui/Main/Normal_" + roleId) as Texture2D;
		}
		// Silhouette is cached only here, so MoveSilhouette returns early until OpenGui has run.
		Silhouette = EnjoyGameObject.GetComponent<UITexture>(gameObject, "Silhouette");
		if (Silhouette != null)
		{
			Silhouette.mainTexture = Resources.Load("Ui/Main/Silhouette_" + roleId) as Texture2D;
		}
	}

	// 新角色移入
	public void MovePostion(Vector3 posStart, Vector3 posEnd)
	{
		transform.localPosition = posStart;
		TweenPosition tp = TweenPosition.Begin(gameObject, moveTime, posEnd);
		// Setting from makes the tween start at posStart and not at wherever the object was
		// before.
		tp.from = posStart;
	}

	// 剪影移動
	public void MoveSilhouette(Vector3 posStart, Vector3 posEnd)
	{
		if (Silhouette == null)
		{
			return;
		}
		Silhouette.transform.localPosition = posStart;
		// The silhouette tween runs twice as long as the role's, 0.5 × 2 = 1 second.
		TweenPosition tp = TweenPosition.Begin(Silhouette.gameObject, moveTime * 2f, posEnd);
		tp.from = posStart;
	}

	// 舊角色移出後消失
	public void DisappearRole(Vector3 posEnd)
	{
		TweenPosition tp = TweenPosition.Begin(gameObject, moveTime, posEnd);
		tp.from = transform.localPosition;
		// The object is destroyed only when the slide-out tween reports it has finished.
		EventDelegate.Add(tp.onFinished, CompletedDisappear);
	}

	void CompletedDisappear()
	{
		NGUITools.Destroy(gameObject);
	}
}
