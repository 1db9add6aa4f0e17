using UnityEngine;

public class DressMode : MonoBehaviour
{
	// 模式打开状态
	private UITexture ModeOn;
	// 模式名称
	private UILabel LabelMode;
	// 碰撞体
	private BoxCollider box;
	// Use this for initialization
	void Start ()
	{
		UpdateMode ("BtnModeDress");
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/**
	 * 更新模式
	 * @param mode 新的模式
	 * */
	public void UpdateMode (string mode)
	{
		// 延时加载子一次
		if (ModeOn == null) {
			ModeOn = EnjoyGameObject.GetComponent<UITexture> (gameObject, "ModeOn");
			LabelMode = EnjoyGameObject.GetComponent<UILabel> (gameObject, "LabelMode");
			switch (name) {
			case "BtnModeDress":
				LabelMode.text = AllTag.DressModeDressing;
				break;
			case "BtnModeDelete":
				LabelMode.text = AllTag.DressModeThrowing;
				break;
			}
			
			box = gameObject.GetComponent<BoxCollider> ();
		}
		// 整个装扮界面只有一个模式
		if (mode == name) {
			// 模式状态打开
			LabelMode.color = Color.white;
			ModeOn.gameObject.SetActive (true);
			box.enabled = false;
		} else {
			// 模式状态关闭
			LabelMode.color = new Color (0.29f, 0.2f, 0.07f);
			ModeOn.gameObject.SetActive (false);
			box.enabled = true;
		}
	}
}
