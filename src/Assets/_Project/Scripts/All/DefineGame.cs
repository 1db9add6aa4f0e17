public class DefineGame
{
	// 材料口味群組, 值為倉庫頁 PageMaterial 的索引 (UiStorage.arryGroup: 堅果,水果,香料,其他,特殊)
	public enum GroupEnum
	{
		Nut = 0,
		Fruit = 1,
		Spice = 2,
		Event = 3,
		Special = 4
	}
}
