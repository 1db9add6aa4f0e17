/*
 * Sizes a tip popup's background sprite to fit the message written into its label.
 */
using UnityEngine;

public class TipMsg : MonoBehaviour
{
	/**
	 * 提示物体脚本,单例
	 * */
	public static TipMsg tipMsg;

	/**
	 * 打开界面,个方法只用于C#调用,js没法用
	 * @param msg 消息
	 * */
	public void openGui (string msg)
	{
		UISprite spBg = gameObject.GetComponent<UISprite> ();
		UILabel label = EnjoyGameObject.GetComponent<UILabel> (gameObject, "LabelInfo");		// 提示标签
		label.text = msg;
		// Short text keeps a minimum width. A label 100 wide gives 210, while a label 200 wide
		// gives 275.
		if (label.width < 135) {
			spBg.width = 210;
		} else {
			// 底图总宽等于要显示的文字宽度+75
			spBg.width = 75 + label.width;
		}
	}
}
