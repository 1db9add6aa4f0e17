/*
 * Fills a mission reward from an XML element. A missing or non-numeric rewardCount or show becomes
 * 0, because TryParse fails without throwing.
 */
using System.Xml;

/// <summary>
/// 任務獎勵 (BaseMission.arryReward, arrySpecial)
/// </summary>
public class MissionRewardItem : BaseParameters.ItemReward
{
	public MissionRewardItem()
	{
	}

	public void LoadData(XmlElement xe)
	{
		type = xe.GetAttribute("type");
		id = xe.GetAttribute("id");
		int.TryParse(xe.GetAttribute("rewardCount"), out rewardCount);
		int.TryParse(xe.GetAttribute("show"), out show);
	}
}
