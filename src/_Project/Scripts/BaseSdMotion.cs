/*
 * Loads Live2D motion entries from XML into the static list arryMtions. It creates one
 * BaseSdMotion per motion element and tags each with the id of its enclosing role element.
 * GetRoleMotion then finds a role and motion pair and loads the matching .mtn text asset from
 * Resources.
 */
using System.Xml;
using System.Collections;
using UnityEngine;

/// <summary>
/// Live2D资源
/// </summary>
public class BaseSdMotion
{
    public static ArrayList arryMtions;
    public string roleId;
    public string motionId;
	public string motionPath;

    #region 功能

    //加载Xml数据
    public static void LoadXml(string filepath)
    {
        // The list is reset on each load. It is flat, so roles are not grouped but are only tagged
        // on every entry.
        arryMtions = new ArrayList();

        TextAsset textAssets = UnityEngine.Resources.Load(filepath) as TextAsset;
        if (textAssets == null)
        {
            textAssets = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseSdMotion");
        }

        if (textAssets != null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(textAssets.text);
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("BaseSdMotion").ChildNodes;

            foreach (XmlElement xe in xmlNodeList)
            {
                string roleId = xe.GetAttribute("id");
				LoadXmlMotion(roleId, xe.ChildNodes);
            }

            Resources.UnloadAsset(textAssets);
        }
    }

	//加载motion
	public static void LoadXmlMotion(string roleId, XmlNodeList nodeList)
    {
        // Appends to arryMtions without creating it, so calling this before LoadXml fails on a
        // null list.
        foreach (XmlElement xe in nodeList)
        {
            BaseSdMotion bst = new BaseSdMotion();
            bst.LoadData(roleId, xe);

            arryMtions.Add(bst);
        }
    }

    // 加载数据
    private void LoadData(string roleId, XmlElement xe)
    {
        this.roleId = roleId;
        this.motionId = xe.GetAttribute("id");
        this.motionPath = xe.GetAttribute("path");
    }

    //查询指定角色Motion
    public static TextAsset GetRoleMotion(string roleId, string motion)
    {
        if (BaseSdMotion.arryMtions != null)
        {
            for (int k = 0; k < BaseSdMotion.arryMtions.Count; k++)
            {
                BaseSdMotion xd = (BaseSdMotion)BaseSdMotion.arryMtions[k];
                if (xd.roleId == roleId && xd.motionId == motion)
                {
					// Example: motionPath "idle" gives the Resources path
					// "live2d/SD/motions/idle.mtn". The asset is loaded again on each call, and
					// null is returned when it is absent.
					TextAsset textAssets = UnityEngine.Resources.Load("live2d/SD/motions/" + xd.motionPath + ".mtn") as TextAsset;
					return textAssets;
                }
            }
        }
        // Also reached when the list is null or no entry matches both ids.
        return null;
    }

	#endregion
}
