/// <summary>
/// Plain record of one decoration's position, group type and item id.
/// </summary>
public class MemberDecoration
{
	public string position;
	public string groupType;
	public string itemId;
}
