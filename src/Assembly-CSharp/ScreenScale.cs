using UnityEngine;

/// <summary>
/// 螢幕大小. 介面以 640x960 為基準, 畫面至少容納 640x960 的介面單位.
/// currentWidth/currentHeight: 實際像素; screenWidth/screenHeight: 介面單位 (NGUI);
/// scaleNum: 每一像素的介面單位; mainWidth/mainHeight: 主攝影機看到的範圍 (介面單位, 100 單位 = 1 世界單位).
/// </summary>
public class ScreenScale
{
	private const float BASE_WIDTH = 640f;
	private const float BASE_HEIGHT = 960f;

	public static int currentWidth;
	public static int currentHeight;
	public static int screenWidth;
	public static int screenHeight;
	public static float scaleNum;
	public static int mainWidth;
	public static int mainHeight;

	static ScreenScale()
	{
		computeScreen();
	}

	/// <summary>
	/// 依目前螢幕重新計算介面大小, 主攝影機回到介面大小
	/// </summary>
	public static void SetScreenMode()
	{
		computeScreen();
		if (Camera.main != null) {
			Camera.main.orthographicSize = mainHeight / 200f;
		}
	}

	private static void computeScreen()
	{
		currentWidth = Screen.width > 0 ? Screen.width : (int)BASE_WIDTH;
		currentHeight = Screen.height > 0 ? Screen.height : (int)BASE_HEIGHT;
		scaleNum = Mathf.Max(BASE_WIDTH / currentWidth, BASE_HEIGHT / currentHeight);
		screenWidth = Mathf.RoundToInt(currentWidth * scaleNum);
		screenHeight = Mathf.RoundToInt(currentHeight * scaleNum);
		mainWidth = screenWidth;
		mainHeight = screenHeight;
	}

	/// <summary>
	/// 設定主攝影機: mode = "height" 時看到 size 高, "width" 時看到 size 寬
	/// </summary>
	public static void SetMainCameraMode(string mode, int size)
	{
		if (mode == "width") {
			mainWidth = size;
			mainHeight = Mathf.RoundToInt((float)size * currentHeight / currentWidth);
		} else {
			mainHeight = size;
			mainWidth = Mathf.RoundToInt((float)size * currentWidth / currentHeight);
		}
		if (Camera.main != null) {
			Camera.main.orthographicSize = mainHeight / 200f;
		}
	}
}
