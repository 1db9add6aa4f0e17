/*
 * Reads reward rows from an XML text asset into a shared static list and finds entries by id.
 * LoadXml must run before getInfoByID, because the list stays null until the first load.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

public class BaseNewhandGift
{
    public static ArrayList arryNewhandGift;

    public string id;
    public int loginDay;
    public string rewardType;
    public string rewardId;
    public int rewardCount;

    public BaseNewhandGift()
    {
    }

    public static void LoadXml(string filepath)
    {
        // Each call replaces the list, so reloading drops earlier entries instead of adding to
        // them.
        arryNewhandGift = new ArrayList();
        TextAsset xmlDoc = Resources.Load(filepath) as TextAsset;
        if (xmlDoc == null)
        {
            // Used only when Resources has no asset at this path; if both sources fail, the list
            // stays empty.
            xmlDoc = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseNewhandGift");
        }

        if (xmlDoc != null)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlDoc.text);
            XmlNodeList xxList = doc.SelectSingleNode("BaseData").ChildNodes;
            foreach (XmlElement xe in xxList)
            {
                BaseNewhandGift v = new BaseNewhandGift();
                v.loadData(xe);
                arryNewhandGift.Add(v);
            }
            Resources.UnloadAsset(xmlDoc);
        }
    }

    private void loadData(XmlElement xe)
    {
        id = xe.GetAttribute("id");
        // int.Parse throws on a missing or non-numeric attribute, which stops the load partway
        // through.
        loginDay = int.Parse(xe.GetAttribute("loginDay"));
        rewardType = xe.GetAttribute("rewardType");
        rewardId = xe.GetAttribute("rewardId");
        rewardCount = int.Parse(xe.GetAttribute("rewardCount"));

    }
    
    public static BaseNewhandGift getInfoByID(string id)
    {
        // Scans in XML order and returns the first match, so with duplicate ids the earliest row
        // wins; returns null when nothing matches.
        foreach (BaseNewhandGift lv in arryNewhandGift)
        {
            if (lv.id == id)
            {
                return lv;
            }
        }
        return null;
    }
}
