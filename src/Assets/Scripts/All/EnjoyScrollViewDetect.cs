/*
 * Culls long scroll lists. setView stores the row objects and row height. setListActive turns each
 * row on only near the visible clip area. Update reruns it whenever the scroll view or the rows'
 * parent container moves. Without a scroll view every row is shown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 清單捲動偵測: 只讓看得到(與相鄰)的項目顯示, 看不到的關掉
/// </summary>
public class EnjoyScrollViewDetect : MonoBehaviour {
	ArrayList arryList;			// 清單項目 GameObject
	UIScrollView scrollView;
	float startY;				// 捲動區一開始的Y
	float listHeight;			// 每一項的高度
	float lastY;
	float lastContentsY;		// 項目所在的 Contents 的Y (開啟時 Contents 會滑入)

	public void setView(ArrayList arryObjs, UIScrollView view, float posY, float height)
	{
		arryList = arryObjs;
		scrollView = view;
		startY = posY;
		listHeight = height;
		if (scrollView == null)
		{
			setAllListActive(true);
		}
		else
		{
			setListActive();
		}
	}

	/// <summary>
	/// 依捲動位置更新項目顯示
	/// </summary>
	public void setListActive()
	{
		if (arryList == null || scrollView == null)
		{
			return;
		}
		lastY = scrollView.transform.localPosition.y;
		lastContentsY = getContentsY();
		float viewHeight = Screen.height;
		float viewY = startY;
		UIPanel panel = scrollView.GetComponent<UIPanel>();
		if (panel != null && panel.baseClipRegion.w > 0)
		{
			viewHeight = panel.baseClipRegion.w;
			// The panel's clip height replaces the screen height, and its clip centre shifts the
			// reference point.
			viewY += panel.baseClipRegion.y;
		}
		for (int i = 0; i < arryList.Count; i++)
		{
			GameObject obj = arryList[i] as GameObject;
			if (obj == null)
			{
				continue;
			}
			// A row's position adds the scroll offset, plus its parent container's offset when
			// that parent is not the scroll view.
			float posY = lastY + obj.transform.localPosition.y;
			if (obj.transform.parent != null && obj.transform.parent != scrollView.transform)
			{
				posY += obj.transform.parent.localPosition.y;
			}
			// A row stays on within half the view plus two rows of the centre: an 800 view with
			// 100-high rows keeps rows within 600.
			bool isShow = Mathf.Abs(posY - viewY) <= viewHeight * 0.5f + listHeight * 2f;
			if (obj.activeSelf != isShow)
			{
				obj.SetActive(isShow);
			}
		}
	}

	public void setAllListActive(bool isActive)
	{
		if (arryList == null)
		{
			return;
		}
		for (int i = 0; i < arryList.Count; i++)
		{
			GameObject obj = arryList[i] as GameObject;
			if (obj != null)
			{
				obj.SetActive(isActive);
			}
		}
	}

	float getContentsY()
	{
		if (arryList != null && arryList.Count > 0)
		{
			GameObject obj = arryList[0] as GameObject;
			if (obj != null && obj.transform.parent != null && obj.transform.parent != scrollView.transform)
			{
				return obj.transform.parent.localPosition.y;
			}
		}
		return 0f;
	}

	void Update()
	{
		// Both positions are checked, so a container sliding in also updates which rows show.
		if (scrollView != null && (scrollView.transform.localPosition.y != lastY || getContentsY() != lastContentsY))
		{
			setListActive();
		}
	}
}
