// 共用的回呼型別
namespace EnjoyParameters
{
	public delegate void OnCompleted();

	/// <summary>
	/// Callback taking one integer, the shape EnjoyEscape.quitGame has.
	/// </summary>
	public delegate void OnCompletedWithIntager(int sel);

	public delegate void OnCompletedWithGiftItem(BaseGiftItem item);
}
