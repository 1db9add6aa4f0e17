/// <summary>
/// Nests one enum, EnjoyAppKey, whose twelve members take values 0 through 11.
/// </summary>
public class EnjoyStatic
{
	// 上傳資料時使用的欄位名稱
	public enum EnjoyAppKey
	{
		itemType,
		itemId,
		addCount,
		Exp,
		endTime,
		isGift,
		keepDay,
		message,
		missonId,
		missonStatus,
		quest,
		updateSubRecipe
	}
}
