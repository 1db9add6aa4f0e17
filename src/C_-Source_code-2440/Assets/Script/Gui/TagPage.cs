/*
 * Drives one text tab. OpenGui names the object after the tab, hides its selection texture and
 * writes the name into the label. SetSelected then toggles that texture and restyles the label.
 * OpenGui must run first, because SetSelected reads Selected without a null check.
 */
using UnityEngine;

/**
 * 这是标签页的物体对象
 * */
public class TagPage : MonoBehaviour
{
	private UITexture Selected;
	private UILabel LabelAll;

	/**
	 * 打开界面
	 * @param pageName标签页名称
	 * */
	public void OpenGui (string pageName)
	{
		gameObject.name = pageName;
		if (Selected == null) {
			Selected = EnjoyGameObject.GetComponent<UITexture> (gameObject, "Selected");
		}
		Selected.gameObject.SetActive (false);
		LabelAll = EnjoyGameObject.GetComponent<UILabel> (gameObject, "LabelPageName");
		LabelAll.text = pageName;
	}
	
	/**
	 * 设置被选中
	 * @param isSelected 是否被选中
	 * */
	public void SetSelected (bool isSelected)
	{
		if (isSelected) {
			Selected.gameObject.SetActive (true);
			if (LabelAll != null) {
				LabelAll.fontSize = 30;
				LabelAll.color = Color.white;
				// A selected tab's label sits 5 units higher (-10 against -15) and uses larger
				// white text (30 against 26).
				LabelAll.transform.localPosition = new Vector3 (0f, -10f, 0);
			}
		} else {
			Selected.gameObject.SetActive (false);
			if (LabelAll != null) {
				LabelAll.fontSize = 26;
				LabelAll.color = new Color (0.32f, 0.27f, 0.13f);
				LabelAll.transform.localPosition = new Vector3 (0f, -15f, 0);
			}
		}
	}
}
