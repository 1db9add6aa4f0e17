// 烤箱的狀態 (Oven.state)
public enum OvenType
{
	/// <summary>
	/// Normal is 0, so an unset state reads as Normal.
	/// </summary>
	Normal,
	Baking,
	Reap,
	ActionEvent
}
