/*
 * List banner. OpenGui fits the picture to the given width and returns its height so the caller
 * can place the next row. It returns 0 when there is nothing to show.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 廣告橫幅: 顯示BaseAdBanner的圖片, 依寬度等比縮放, 回傳高度讓清單往下排; 按下時執行廣告的active
/// </summary>
public class AdBanner : MonoBehaviour {
	private BaseAdBanner adInfo;

	public float OpenGui(BaseAdBanner ad, int maxWidth = 640)
	{
		adInfo = ad;
		UITexture picture = GetComponent<UITexture>();
		Texture2D texture = EnjoyAsset.GetTexture2D("AD", ad.picture);
		if (picture == null || texture == null || texture.width <= 0)
		{
			return 0f;
		}
		picture.mainTexture = texture;
		picture.width = maxWidth;
		// Integer math keeps the aspect ratio: a 1280x400 texture at width 640 gives height 200.
		picture.height = texture.height * maxWidth / texture.width;
		return picture.height;
	}

	void OnClick()
	{
		if (adInfo == null)
		{
			return;
		}
		switch (adInfo.active)
		{
			case "SerialNum": //序號兌換: parameters = "SerialNum,活動id,類型,id,數量,..."
				if (UiMemberSerialNum.uiSerialNum != null)
				{
					UiMemberSerialNum.uiSerialNum.OpenGui(adInfo.parameters.Split(','));
				}
				break;
		}
	}
}
