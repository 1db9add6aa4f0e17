/*
 * Reads Live2D avatar definitions from an XML text asset into the shared static list arryAvatars,
 * then looks them up by id. LoadXml must run before GetAvatarById can find anything. Each avatar
 * element becomes a BaseSdAvatar, and its child elements become TexturePath entries through
 * LoadXmlTexture.
 */
using System.Xml;
using System.Collections;
using UnityEngine;

/// <summary>
/// Live2D资源
/// </summary>
public class BaseSdAvatar
{
    public static ArrayList arryAvatars;
    public string id;
	public string mocPath;
	public TexturePath[] texturePath;

    #region 功能

    //加载Xml数据
    public static void LoadXml(string filepath)
    {
        // The list is replaced on every call, so reloading drops earlier avatars, and an asset
        // that is not found leaves the list empty rather than null.
        arryAvatars = new ArrayList();

        TextAsset textAssets = UnityEngine.Resources.Load(filepath) as TextAsset;
        if (textAssets == null)
        {
            // Falls back to EnjoyAsset when the Resources path yields no TextAsset.
            textAssets = EnjoyAsset.GetTextAsset("Data", "DataGlobal", "BaseSdAvatar");
        }
        if (textAssets != null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(textAssets.text);
            // The root must be named BaseSdAvatar, and each child is cast to XmlElement by the
            // loop below.
            XmlNodeList xmlNodeList = xmlDoc.SelectSingleNode("BaseSdAvatar").ChildNodes;

            foreach (XmlElement xe in xmlNodeList)
            {
                BaseSdAvatar bsa = new BaseSdAvatar();
                bsa.id = xe.GetAttribute("id");
                bsa.mocPath = xe.GetAttribute("moc");
				bsa.LoadXmlTexture(xe.ChildNodes);

                arryAvatars.Add(bsa);
            }

            Resources.UnloadAsset(textAssets);
        }
    }

	//加载texture
	public void LoadXmlTexture(XmlNodeList nodeList)
    {
        this.texturePath = new TexturePath[nodeList.Count];
        int i = 0;
        foreach (XmlElement xe in nodeList)
        {
            string strId = xe.GetAttribute("id");
            this.texturePath[i] = new TexturePath();
            this.texturePath[i].id = 0;
            // GetAttribute returns an empty string for a missing attribute, so such textures keep
            // id 0. A non-numeric value makes int.Parse throw.
            if (strId != null && strId.Length > 0)
            {
                this.texturePath[i].id = int.Parse(strId);
			}
            this.texturePath[i].path = xe.GetAttribute("path");
            i++;
        }
    }

	// 查询数据
	public static BaseSdAvatar GetAvatarById(string id)
	{
		if (BaseSdAvatar.arryAvatars != null)
		{
			// This is a linear scan, so with duplicate ids the first loaded avatar wins.
			for (int k = 0; k < BaseSdAvatar.arryAvatars.Count; k++)
			{
				BaseSdAvatar xc = BaseSdAvatar.arryAvatars[k] as BaseSdAvatar;
				if (xc.id == id)
				{
					return xc;
				}
			}
		}
		return null;
	}

	#endregion

	public class TexturePath
    {
        public int id;
        public string path;
    }

}
