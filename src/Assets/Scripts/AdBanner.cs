using UnityEngine;
using System.Collections;

/// <summary>
/// 廣告橫幅: 顯示BaseAdBanner的圖片, 依寬度等比縮放, 回傳高度讓清單往下排
/// </summary>
public class AdBanner : MonoBehaviour {

	public float OpenGui(BaseAdBanner ad, int maxWidth = 640)
	{
		UITexture picture = GetComponent<UITexture>();
		Texture2D texture = EnjoyAsset.GetTexture2D("AD", ad.picture);
		if (picture == null || texture == null || texture.width <= 0)
		{
			return 0f;
		}
		picture.mainTexture = texture;
		picture.width = maxWidth;
		picture.height = texture.height * maxWidth / texture.width;
		return picture.height;
	}
}
