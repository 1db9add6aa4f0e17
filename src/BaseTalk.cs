/*
 * Holds the bubble lines loaded from one XML table and picks a line by role and type, or by id.
 * TalkContent first collects lines whose roleId equals the requested one. Only when there are none
 * does it take lines whose roleId is a prefix of the requested one.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 角色的泡泡對話
 * roleId: Player 為玩家(含好友 Player+uid), Role01 為主人(含 SD 的 Role01SD)
 * type: Hello, ByeBye, Full, FoodNull, AlreadyEat, AfterEating, EatingTip ...
 */
public class BaseTalk
{
	public static ArrayList arryTalks;

	public string id;
	public string roleId;
	public string type;
	public string content;

	public BaseTalk()
	{
	}

	public static void LoadXml(string filepath)
	{
		// Replaced on each load. If no asset is found, the list is empty and both lookups return
		// an empty string.
		arryTalks = new ArrayList();

		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseTalk");
		}
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseTalk").ChildNodes;

			foreach (XmlElement xe in nodeList)
			{
				BaseTalk talk = new BaseTalk();
				talk.loadData(xe);
				arryTalks.Add(talk);
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	private void loadData(XmlElement xe)
	{
		id = xe.GetAttribute("id");
		roleId = xe.GetAttribute("roleId");
		type = xe.GetAttribute("type");
		content = xe.GetAttribute("content");
	}

	//隨機取得角色某類型的對話,找不到該角色時用同開頭的角色(Player123 -> Player, Role01SD -> Role01)
	public static string TalkContent(string roleId, string type)
	{
		ArrayList arrySelect = new ArrayList();
		if (arryTalks != null)
		{
			for (int i = 0; i < arryTalks.Count; i++)
			{
				BaseTalk talk = (BaseTalk)arryTalks[i];
				if (talk.type == type && talk.roleId == roleId)
				{
					arrySelect.Add(talk);
				}
			}
			if (arrySelect.Count == 0)
			{
				for (int i = 0; i < arryTalks.Count; i++)
				{
					BaseTalk talk = (BaseTalk)arryTalks[i];
					// A line with an empty roleId also matches here, because every string starts
					// with the empty string.
					if (talk.type == type && roleId.StartsWith(talk.roleId))
					{
						arrySelect.Add(talk);
					}
				}
			}
		}
		if (arrySelect.Count == 0)
		{
			return string.Empty;
		}
		// Random.Range with int bounds excludes the upper bound, so each selected line is equally
		// likely.
		return ((BaseTalk)arrySelect[UnityEngine.Random.Range(0, arrySelect.Count)]).content;
	}

	public static string TalkContentById(string id)
	{
		if (arryTalks != null)
		{
			for (int i = 0; i < arryTalks.Count; i++)
			{
				BaseTalk talk = (BaseTalk)arryTalks[i];
				if (talk.id == id)
				{
					return talk.content;
				}
			}
		}
		return string.Empty;
	}
}
