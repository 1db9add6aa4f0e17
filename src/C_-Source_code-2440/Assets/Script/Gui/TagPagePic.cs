/*
 * Picture variant of the tab. OpenGui names the object, hides the selection texture and loads the
 * icon resource "Ui/Icon/" plus pageName. SetSelected shows or hides the texture and scales the
 * icon. OpenGui has to run before SetSelected, which reads Selected unguarded.
 */
using UnityEngine;

/**
 * 有图片的标签页
 * */
public class TagPagePic : MonoBehaviour
{
	private UITexture Selected;
    private UITexture textureDemo;
	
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
		// 图片
		textureDemo = EnjoyGameObject.GetComponent<UITexture> (gameObject, "TextureDemo");
		// If no resource has that name, Load returns null and the icon is left without a texture.
		textureDemo.mainTexture = Resources.Load ("Ui/Icon/" + pageName) as Texture;
	}
	
	/**
	 * 设置被选中
	 * @param isSelected 是否被选中
	 * */
	public void SetSelected (bool isSelected)
	{
		if (isSelected) {
			Selected.gameObject.SetActive (true);
			if (textureDemo != null) {
				textureDemo.transform.localScale = new Vector2 (1, 1);
			}
		} else {
			Selected.gameObject.SetActive (false);
			if (textureDemo != null) {
				textureDemo.transform.localScale = new Vector2 (0.8f, 0.8f);
			}
		}
	}
}
