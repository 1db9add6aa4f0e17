/**
 * 食材配方的資料
*	接續自 C02ChefComposition
*/

public class BaseComposition
{
	public string id;
	public int skillAdd;
	
	public BaseComposition()
	{
	}
}
