/*
 * Reads the roles from an XML text asset into the static arryRoles list and looks a role up by its
 * id. LoadXml must run before GetRoleById, which otherwise finds nothing.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

/**
 * 角色(主人)資料
 */
public class BaseRole
{
	public static ArrayList arryRoles;

	public string id;
	public string familyname;
	public string firstname;
	public string title;			// 稱號
	public string inviteMsg;		// 邀請會面的訊息
	public string picture;		// 邀請時顯示的圖

	public BaseRole()
	{
	}

	public static void LoadXml(string filepath)
	{
		// Cleared on every call, so a second load replaces the list rather than adding to it. If
		// neither asset is found, the list stays empty.
		arryRoles = new ArrayList();

		TextAsset textAsset = Resources.Load(filepath) as TextAsset;
		if (textAsset == null)
		{
			textAsset = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseRoles");
		}
		if (textAsset != null)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(textAsset.text);
			XmlNodeList nodeList = xmlDoc.SelectSingleNode("BaseRoles").ChildNodes;

			// Every child of the BaseRoles root must be an element, because the loop casts each
			// node to XmlElement.
			foreach (XmlElement xe in nodeList)
			{
				BaseRole role = new BaseRole();
				role.loadData(xe);
				arryRoles.Add(role);
			}

			Resources.UnloadAsset(textAsset);
		}
	}

	private void loadData(XmlElement xe)
	{
		id = xe.GetAttribute("id");
		familyname = xe.GetAttribute("familyname");
		firstname = xe.GetAttribute("firstname");
		title = xe.GetAttribute("title");
		inviteMsg = xe.GetAttribute("inviteMsg");
		picture = xe.GetAttribute("picture");
	}

	/// <summary>
	/// Linear search that returns the first role with that id, or null when none matches or nothing
	/// has been loaded.
	/// </summary>
	public static BaseRole GetRoleById(string id)
	{
		if (arryRoles != null)
		{
			for (int i = 0; i < arryRoles.Count; i++)
			{
				BaseRole role = (BaseRole)arryRoles[i];
				if (role.id == id)
				{
					return role;
				}
			}
		}
		return null;
	}
}
