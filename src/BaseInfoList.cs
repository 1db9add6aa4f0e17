/**
 * 玩家資訊的一行
 * type: text 純文字, 其他為圖示名稱 Ui/Icon/type
 * info: 顯示的資料 lv, exp, recipeCnt, totalStarCnt ...
 */
public class BaseInfoList
{
	public string type;
	public string info;
	public string describe;

	public BaseInfoList()
	{
	}
}
