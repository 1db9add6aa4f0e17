/*
 * Keeps a static registry of asset bundles, each keyed by id and type, and resolves textures,
 * sprites, audio clips and text. Each lookup tries Resources under Boundle/type/ first and then
 * searches the loaded bundles of the same type. Entries come from the server manifest through
 * LoadXml, or on demand through AddAsset and CheckDecorationAsset. NoneLoadAsset picks the next
 * entry that still needs loading, and GetAssetUrl, GetLocalPath, CreateLocalDirectory and
 * SaveLocalVersion supply its URL, disk path, folder and stored version, which GetLocalVersion
 * reads back. MaintainAssetVerstion keeps the versioned storage folder, ReleaseTemporaryAsset and
 * Release unload entries, and the remaining helpers crop, mask and destroy textures.
 */
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using UnityEngine;

/// <summary>
/// One registry entry per bundle, identified by the pair id and type; the static members hold the
/// shared registry and the lookups over it.
/// </summary>
public class EnjoyAsset {
    /// <summary>
    /// Shared registry; null until LoadXml or AddAsset first creates it, and every lookup treats
    /// null as empty. Entries are appended and removed only by ReleaseTemporaryAsset and Release.
    /// </summary>
    public static ArrayList arryAssets;
    /// <summary>
    /// Entries added since LoadXml last reset it to zero; AddAsset also increments it, but the
    /// release methods never decrement it.
    /// </summary>
    public static int fileNum;
    public string id;
    public string type;
    /// <summary>
    /// Server version of the bundle; NoneLoadAsset compares it with the locally stored version, and
    /// AddAsset stores values of zero or less as 1.
    /// </summary>
    public int version;
    /// <summary>
    /// Taken from the manifest; entries created by AddAsset keep 0, and Release uses that to pick
    /// entries to drop.
    /// </summary>
    public float size;
    /// <summary>
    /// Extra file names, without extension, that GetLocalVersion requires beside the bundle before
    /// it trusts the stored version.
    /// </summary>
    public string[] arryCheck;
    public bool isAutoRelease;
    /// <summary>
    /// Null until a loader assigns it; a null bundle marks the entry as not yet loaded for
    /// NoneLoadAsset and is skipped by every lookup.
    /// </summary>
    public AssetBundle bundle;
	/// <summary>
	/// Folder name under persistentDataPath for all local files, and the value
	/// MaintainAssetVerstion compares with the one saved in PlayerPrefs.
	/// </summary>
	public static string assetVerstion = "asset20160629";
    public static bool isAvatarDistrubute = true;

    /// <summary>
    /// Registers the decoration bundles a room needs, then optionally starts loading them. Elements
    /// may be a BaseDecorationItem, a MemberDecoration or an item id string, and other types are
    /// skipped. Wall, floor and Anim items use their plain id, every other item uses id +
    /// "_Dither", and Anim items also register id + "a". Example: chair "C7" registers "C7_Dither";
    /// Anim item "A2" registers "A2a" and "A2".
    /// </summary>
    public static void CheckDecorationAsset(ArrayList arryRoomDeco, EnjoyParameters.OnCompleted callback, bool isStartLoad = true)
    {
        // A null list skips registration and loading, and invokes the callback straight away.
        if (arryRoomDeco != null) {
            for (int i = 0; i < arryRoomDeco.Count; i++) {
                EnjoyAsset it = null;
				string id = null;
                bool isDither = false;
                if (arryRoomDeco[i] is BaseDecorationItem)
                {
                    BaseDecorationItem item = (BaseDecorationItem)arryRoomDeco[i];
					id = item.id;
                    isDither = item.pageTag == "Tag_Wall" || item.pageTag == "Tag_Floor" || item.groupType == "Anim";
                    if (item.groupType == "Anim")
                    {
						string idAnim = id + "a";
                        EnjoyAsset itAnim = GetAssetById(idAnim, "Deco");
                        if (itAnim == null) {
							AddAsset(idAnim, "Deco", true, 1);
                        }
                    }
                }
                else if (arryRoomDeco[i] is MemberDecoration)
                {
                    MemberDecoration memberItem = (MemberDecoration)arryRoomDeco[i];
					id = memberItem.itemId;
                    // The base info supplies the page tag; if it is missing, isDither stays false,
                    // so the id gets "_Dither" even for an Anim member, though its "a" entry is
                    // still added below.
                    BaseDecorationItem item = BaseDecorationItem.getInfoById(memberItem.itemId);
                    if (item != null) {
                        isDither = item.pageTag == "Tag_Wall" || item.pageTag == "Tag_Floor" || memberItem.groupType == "Anim";
                    }
                    if (memberItem.groupType == "Anim")
                    {
						string idAnim = id + "a";
                        EnjoyAsset itAnim = GetAssetById(idAnim, "Deco");
                        if (itAnim == null) {
							AddAsset(idAnim, "Deco", true, 1);
                        }
                    }

                }
                else if (arryRoomDeco[i] is string)
                {
                    string itemId = (string)arryRoomDeco[i];
                    BaseDecorationItem item = BaseDecorationItem.getInfoById(itemId);
                    if (item != null)
                    {
                        isDither = item.pageTag == "Tag_Wall" || item.pageTag == "Tag_Floor" || item.groupType == "Anim";
						id = item.id;
                        if (item.groupType == "Anim")
                        {
							string idAnim = id + "a";
                            EnjoyAsset itAnim = GetAssetById(idAnim, "Deco");
                            if (itAnim == null) {
								AddAsset(idAnim, "Deco", true, 1);
                            }
                        }
                    }
                    else
                    {
                        // An unknown id leaves id null, so nothing is registered for this element.
                        Debug.LogWarning("沒有傢具資料..........." + itemId);
                    }
                }
                // Duplicate items in the list register once, because an id and type pair that is
                // already registered is skipped.
                if (id != null)
                {
                    if (!isDither)
                    {
						id = id + "_Dither";            
                    }
					it = GetAssetById(id, "Deco");
                    if (it == null)
                    {
						AddAsset(id, "Deco", true, 1);                    
					}
                }
            }
			// With isStartLoad false the entries are only registered, and the callback is not
			// invoked here.
			if (isStartLoad) {
				UiLoading.loading.LoadAssetBundle (true, callback);
			}
        } else {
            callback.Invoke();
        }
    }
    /// <summary>
    /// Adds an on-demand entry with size 0 and no check files, and returns true. Returns false in
    /// local mode, for a null or empty id or type, or when the id and type pair is already
    /// registered. Because size stays 0, Release later removes these entries.
    /// </summary>
    public static bool AddAsset(string id, string type, bool auto = true, int ver = 1) {
		if (Global.isLocal) {
			return false;
		}
        if (id != null && type != null && id.Length > 0 && type.Length > 0)
        {
            EnjoyAsset it = GetAssetById(id, type);
            if (it == null)
            {
                it = new EnjoyAsset();
                it.id = id;
                it.type = type;
                // Example: ver 0 or -3 is stored as 1, so a missing local version, read as 0,
                // still counts as older.
                if (ver <= 0)
                {
                    ver = 1;
                }
                it.version = ver;
                it.size = 0;
                it.bundle = null;
                it.isAutoRelease = auto;
                EnjoyAsset.fileNum++;
                if (arryAssets == null)
                {
                    arryAssets = new ArrayList();
                }
                arryAssets.Add(it);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Parses the manifest, whose root EnjoyBundle element has one child per bundle with id, type,
    /// version, size, check and autoRelease attributes, and appends the entries not yet registered.
    /// Existing id and type pairs are left unchanged, so their version and size are not updated.
    /// fileNum ends as the number of entries added by this call; isChecking is not read.
    /// </summary>
    public static void LoadXml(string msg, bool isChecking)
    {
        EnjoyAsset.fileNum = 0;
        // Every child is cast to XmlElement. Any parse or cast exception stops processing at that
        // node, keeps the entries added so far, and shows the connection failure popup whose
        // button quits the game.
        try
        {
            if (EnjoyAsset.arryAssets == null)
            {
                EnjoyAsset.arryAssets = new ArrayList();
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(msg);
            XmlNodeList xmlNodeList = ((XmlNode)xmlDoc).SelectSingleNode("EnjoyBundle").ChildNodes;
            foreach (XmlElement node in xmlNodeList)
            {
                string id = node.GetAttribute("id");
                string type = node.GetAttribute("type");
                // version and size must be numeric; a missing attribute gives an empty string, and
                // Parse then throws into the catch below.
                int version = int.Parse(node.GetAttribute("version"));
                EnjoyAsset it = EnjoyAsset.GetAssetById(id, type);
                if (it == null)
                {
                    Debug.Log("加入asset=" + type + "," + id);
                    it = new EnjoyAsset();
                    it.id = id;
                    it.type = node.GetAttribute("type");
                    it.version = version;
                    it.size = float.Parse(node.GetAttribute("size"));
                    string check = node.GetAttribute("check");
                    Debug.Log("檢查檔案........................."+check);
                    // XmlElement.GetAttribute returns an empty string for a missing attribute, and
                    // splitting that yields one empty name, which GetLocalVersion skips.
                    if (check != null)
                    {
                        it.arryCheck = check.Split(',');
                    }
                    // Only the exact value "1" enables auto release.
                    it.isAutoRelease = false;
                    if (node.GetAttribute("autoRelease") == "1")
                    {
                        it.isAutoRelease = true;
                    }
                    EnjoyAsset.arryAssets.Add(it);
                    EnjoyAsset.fileNum++;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            if (UiPopMsg.uiPopMsg != null) {
                UiPopMsg.uiPopMsg.popUiMsg(AllTag.SystemConnectFailSubject, AllTag.SystemConnectFailConetnt, AllTag.ButtonOK, null, new EnjoyParameters.OnCompletedWithIntager(EnjoyEscape.quitGame), false, false);
            }
        }
    }
    /// <summary>
    /// Linear search by exact id and type; returns the first match, or null when there is none or
    /// the registry is null.
    /// </summary>
    public static EnjoyAsset GetAssetById(string id, string type)
    {
        if (arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                EnjoyAsset it = (EnjoyAsset)arryAssets[i];
                if (it.id == id && it.type == type)
                {
                    return it;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Uses the same exact id and type match as GetAssetById, over the same registry.
    /// </summary>
    public static EnjoyAsset GetAvatarAssetById(string id, string type)
    {
        if (arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                EnjoyAsset it = (EnjoyAsset)arryAssets[i];
                if (it.id == id && it.type == type)
                {
                    return it;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the first entry that still needs a load, or null when none remains, so repeated
    /// calls walk forward as bundles get assigned. Without checking, any entry with a null bundle
    /// qualifies. With checking, a Data entry qualifies whenever its bundle is null, and any other
    /// type only when GetLocalVersion is also below the manifest version. Example: Deco at version
    /// 3 with stored version 3 is skipped; a missing file reads as 0 and is selected.
    /// </summary>
    public static EnjoyAsset NoneLoadAsset(bool isChecking)
    {
        EnjoyAsset it = null;
        if (arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                if (isChecking)
                {
                    EnjoyAsset model = (EnjoyAsset)arryAssets[i];                    
                    if (model.type == "Data")
                    {
                        if (((EnjoyAsset)arryAssets[i]).bundle == null)
                        {
                            it = (EnjoyAsset)arryAssets[i];
                            break;
                        }
                    }
                    else if (((EnjoyAsset)arryAssets[i]).bundle == null && EnjoyAsset.GetLocalVersion(model.type, model.id, model.arryCheck) < model.version)
                    {
                        it = (EnjoyAsset)arryAssets[i];
                        break;
                    }
                }
                else
                {
                    if (((EnjoyAsset)arryAssets[i]).bundle == null)
                    {
                        it = (EnjoyAsset)arryAssets[i];
                        break;
                    }
                }
            }
        }
        return it;
    }
    /// <summary>
    /// Applies the per-type name suffix, tries Resources, then asks each loaded bundle of the type
    /// in registry order and returns the first hit, or null. MAT and Material add "Dither" with no
    /// underscore. COOKIE, RECIPE, Cookie and Avatar add "_Dither". Deco adds "_Dither" except for
    /// the wall, floor and anim page tags, and other types keep the name.
    /// </summary>
    public static Texture GetTexture(string type, string fileName, string pageTag = null)
    {
        switch (type)
        {
            case "MAT":
            case "Material":
				fileName = fileName + "Dither";
                break;
            case "COOKIE":
            case "RECIPE":
            case "Cookie":
            case "Avatar":
				fileName = fileName + "_Dither";
                break;
            case "Deco":
                if (pageTag == "Tag_Wall" || pageTag == "Tag_Floor" || pageTag == "Tag_Anim")
                {
                    
                }
                else
                {
                    fileName = fileName + "_Dither";
                }
                break;
        }
        Texture it = Resources.Load("Boundle/" + type + "/" + fileName) as Texture;
        if (it != null) {
            return it;
        }
        if (arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                EnjoyAsset model = (EnjoyAsset)arryAssets[i];
                if (model.type == type && model.bundle != null)
                {
                    UnityEngine.Object obj = model.bundle.Load(fileName, typeof(Texture));
                    if (obj != null) {
                        return obj as Texture;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Like GetTexture, but Avatar and Demo images come only from encrypted files on disk, and a
    /// miss in both Resources and the bundles logs a warning. Only Avatar names and Deco names
    /// outside wall and floor get "_Dither"; unlike GetTexture, Tag_Anim Deco names are suffixed
    /// too.
    /// </summary>
    public static Texture2D GetTexture2D(string type, string fileName, string pageTag = null)
    {
		switch (type) {
            case "Avatar":
				fileName = fileName + "_Dither";
                break;
            case "Deco":
                if (pageTag == "Tag_Wall" || pageTag == "Tag_Floor")
                {
                    
                }
                else
                {
					fileName = fileName + "_Dither";
                }
                break;
        }
        // Avatar files are read from the SweetyZip folder and Demo files from DemoZip; a missing
        // file makes ReadAllBytes throw, and this method does not catch it.
        if (type == "Avatar" || type == "Demo")
        {
			
            string localPath = Application.persistentDataPath + "/" + assetVerstion + "/SweetyZip/" + fileName + ".bytes";
			if (type == "Demo") {
				localPath = Application.persistentDataPath + "/" + assetVerstion + "/DemoZip/" + fileName + ".bytes";
			}
            byte[] array = System.IO.File.ReadAllBytes(localPath);
            array = EnjoyAES.Decryptor(array);
            // Starting size of the texture before LoadImage fills it: 100 for Demo, 128 for names
            // starting with Eye or Hand, and 256 otherwise. Example: Avatar "Hand01" becomes
            // "Hand01_Dither", which still starts with Hand, so 128 is used.
            int size = 256;
			if (type == "Demo")
			{
				size = 100;
			}
            else if (fileName.StartsWith("Eye") || fileName.StartsWith("Hand"))
            {
                size = 128;
			}
			// Each call creates a new texture that the caller owns.
			Texture2D texture = new Texture2D(size, size, TextureFormat.ARGB32, false);
			texture.LoadImage(array);
            return texture;
        }
        Texture2D it = Resources.Load("Boundle/" + type + "/" + fileName) as Texture2D;
        if (it != null)
        {
            return it;
        }
        if (arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                EnjoyAsset model = (EnjoyAsset)arryAssets[i];
                if (model.type == type && model.bundle != null)
                {
                    UnityEngine.Object obj = model.bundle.Load(fileName, typeof(Texture2D));
                    if (obj != null)
                    {
                        it = obj as Texture2D;
                        return it;
                    }
                }
            }
        }
        Debug.LogWarning("GetTexture2D沒有圖形資料=" + type + ",fileName=" + fileName);
        return null;
	}
	
    /// <summary>
    /// Builds a sprite over the whole texture at 100 pixels per unit. The pivot is top centre for
    /// Top, bottom centre for Bottom, and the middle for any other value. Deco names get "_Dither"
    /// except for wall, floor and anim tags, and other types are used as given. A new Sprite is
    /// created on every call.
    /// </summary>
    public static Sprite GetSprite(string type, string fileName, UIWidget.Pivot pivot = UIWidget.Pivot.Center, string pageTag = null)
    {
        if (type == "Deco")
        {
            if (pageTag == "Tag_Wall" || pageTag == "Tag_Floor" || pageTag == "Tag_Anim")
            {
                
            }
            else
            {
				fileName = fileName + "_Dither";
            }
            
        }
        Texture2D it = Resources.Load("Boundle/" + type + "/" + fileName) as Texture2D;
        // The bundle search runs only when Resources has no texture, and its first hit returns at
        // once, so the block below handles the Resources case.
        if (it == null  && arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                EnjoyAsset model = (EnjoyAsset)arryAssets[i];
                if (model.type == type && model.bundle != null)
                {
                    UnityEngine.Object obj = model.bundle.Load(fileName, typeof(Texture2D));
                    if (obj != null)
                    {
                        it = obj as Texture2D;
                        Vector2 vec;
                        switch (pivot)
                        {
                            case UIWidget.Pivot.Top:
                                vec = new Vector2(0.5f,1f);
                                break;
                            case UIWidget.Pivot.Bottom:
                                vec = new Vector2(0.5f,0f);
                                break;
                            default:
                                vec = new Vector2(0.5f,0.5f);
                                break;
                        }
                        return Sprite.Create(it, new Rect(0, 0, it.width, it.height), vec, 100f);
                    }
                }
            }
        }
        if (it != null)
        {
            Vector2 vec;
            switch (pivot)
            {
                case UIWidget.Pivot.Top:
                    vec = new Vector2(0.5f,1f);
                    break;
                case UIWidget.Pivot.Bottom:
                    vec = new Vector2(0.5f,0f);
                    break;
                default:
                    vec = new Vector2(0.5f,0.5f);
                    break;
            }
            return Sprite.Create(it, new Rect(0, 0, it.width, it.height), vec, 100f);
        }
        Debug.LogWarning("GetSprite沒有圖形資料=" + type + ",fileName=" + fileName);
        return null;
    }
    /// <summary>
    /// Loads from Resources first, then from the loaded bundle whose id equals the file name.
    /// "SP_BGM_MainMenu" is never looked up in bundles, so it resolves only from Resources.
    /// </summary>
    public static AudioClip GetAudioClip(string type, string fileName)
    {
        AudioClip it = Resources.Load("Boundle/" + type + "/" + fileName) as AudioClip;
        if (it != null)
        {
            return it;
        }
        if (fileName != "SP_BGM_MainMenu" && arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                EnjoyAsset model = (EnjoyAsset)arryAssets[i];
                if (model.type == type && model.id == fileName && model.bundle != null)
                {
                    UnityEngine.Object obj = model.bundle.Load(fileName, typeof(AudioClip));
                    if (obj != null)
                    {
                        return obj as AudioClip;
                    }
                }
            }
        }
        Debug.Log("沒有音樂.............." + fileName);
        return null;
    }
    /// <summary>
    /// With an id, only the bundle registered under that type and id is asked for fileName. Without
    /// one, every loaded bundle of the type is tried with the last path segment of fileName.
    /// Example: "Story/ch1/intro" is looked up as "intro"; a name starting with "/" is not split,
    /// since IndexOf must be above 0.
    /// </summary>
    public static TextAsset GetTextAsset(string type, string id, string fileName)
    {
        if (arryAssets != null)
        {
            for (int i = 0; i < arryAssets.Count; i++)
            {
                EnjoyAsset model = (EnjoyAsset)arryAssets[i];
                if (id != null)
                {
                    if (model.type == type && model.id == id && model.bundle != null)
                    {
                        UnityEngine.Object obj = model.bundle.Load(fileName, typeof(TextAsset));
                        if (obj != null)
                        {
                            return obj as TextAsset;
                        }
                    }
                }
                else
                {
                    if (model.type == type && model.bundle != null)
                    {
                        if (fileName.IndexOf("/") > 0)
                        {
                            string[] split = fileName.Split('/');
                            if (split.Length >= 2)
                            {
                                // fileName keeps the shortened value for the remaining iterations,
                                // and that value needs no further splitting.
                                fileName = split[split.Length - 1];
                            }
                        }
                        UnityEngine.Object obj = model.bundle.Load(fileName, typeof(TextAsset));
                        if (obj != null)
                        {
                            return obj as TextAsset;
                        }
                    }
                }
            }
        }
        return null;
    }
    
    /// <summary>
    /// Maps an item type and id to its preview image, returning null for unknown types or when the
    /// lookup finds nothing. Decoration, dress and master gift previews come from the Demo files as
    /// id + "_Dither". Recipes and cookies go through GetTexture2D with type Cookie, which adds no
    /// further suffix. Fixed icons come from Resources.
    /// </summary>
    public static Texture2D GetDemoPictureById(string itemType, string itemId)
    {
        switch (itemType)
        {
			case "DECORATION":
				return GetTexture2D("Demo", itemId + "_Dither");
			case "ART":
                {
                    BaseArticle at = BaseArticle.GetBaseArticleById(itemId);
                    if (at != null) {
                        // Pictures under DemoItem/ are read from the Demo files without that
                        // prefix and without a suffix; any other path is treated as a Resources
                        // path.
                        if (at.picture.IndexOf("DemoItem/") == 0) {
                            return GetTexture2D("Demo", at.picture.Substring("DemoItem/".Length));
                        } else {
                            return Resources.Load<Texture2D>(at.picture);
                        }
                    }
                }
                return null;
			case "EPISODE":
			case "EVENT":
				return Resources.Load<Texture2D>("Ui/Icon/UI_Story");
			case "VAR":
			case "數值":
                // An unlisted value id falls out of this switch and returns null.
                switch (itemId)
                {
                    case "AP":
						return Resources.Load<Texture2D>("Ui/Icon/UI_AP");
                    case "Love":
						return Resources.Load<Texture2D>("Ui/Icon/UI_Love");
					case "Gem":
						return Resources.Load<Texture2D>("Ui/Icon/UI_Gem");
					case "Coin":
						return Resources.Load<Texture2D>("Ui/Icon/UI_Coin");
                    case "熟練度":
						return Resources.Load<Texture2D>("Ui/Icon/UI_Exp");
                }
                break;
			case "DRESS":
				return GetTexture2D("Demo", itemId + "_Dither");
            case "PUZZLE":
                {
                    // Uses the last character of itemId as the puzzle number, so itemId must be
                    // non-empty. Example: "PZ4" loads "Ui/Icon/UI_Gacha_puzzle4".
                    string path = "Ui/Icon/UI_Gacha_puzzle" + itemId.Substring(itemId.Length - 1);
                    return Resources.Load<Texture2D>(path);
                }
            case "MAT":
            case "Material":
                // Material previews come straight from Resources with "Dither" appended and no
                // underscore, matching GetTexture's Material rule.
                return Resources.Load<Texture2D>("Boundle/Material/" + itemId + "Dither");
			case "RECIPE":
            case "COOKIE":
            case "Cookie":
				return GetTexture2D("Cookie", itemId + "_Dither");
			case "MASTERGIFT":
				return GetTexture2D("Demo", itemId + "_Dither");
        }
        return null;
    }
	/// <summary>
	/// Replaces every "#role#" with the player's storyId when one is set, then routes the path by
	/// prefix. Example: "DemoGift/G5" loads Demo file "G5_Dither", "DemoItem/P2" loads Demo file
	/// "P2", and anything else is loaded as a Resources path.
	/// </summary>
	public static Texture2D GetDemoPictureByPath(string path)
	{
		if (Player.myPlayer != null && Player.myPlayer.storyId != null)
		{
			path = path.Replace("#role#", Player.myPlayer.storyId);
		}
		if (path.IndexOf("DemoGift/") == 0)
        {
			return GetTexture2D("Demo", path.Substring("DemoGift/".Length) + "_Dither");
        }
        else if (path.IndexOf("DemoItem/") == 0)
        {
			return GetTexture2D("Demo", path.Substring("DemoItem/".Length));
        }
        else
        {
            return Resources.Load<Texture2D>(path);
        }
    }

    /// <summary>
    /// Builds the download URL under BaseParameters.pathAsset. Zip and DemoZip share the zip/
    /// folder; other types sit in android/type/ with .bytes when EnjoyAssetBundle.isByteAes is set,
    /// otherwise .assetbundle. Example: Deco "C7" in byte mode gives pathAsset +
    /// "android/Deco/C7.bytes".
    /// </summary>
    public string GetAssetUrl()
    {
        string path = string.Empty;
        if (this.type == "Zip" || this.type == "DemoZip")
        {
			path = BaseParameters.pathAsset + "zip/" + this.id + ".zip";
        }
        else if (EnjoyAssetBundle.isByteAes) {
			path = BaseParameters.pathAsset + "android/" + this.type + "/" + this.id + ".bytes";
        }
        else
        {
			path = BaseParameters.pathAsset + "android/" + this.type + "/" + this.id + ".assetbundle";
        }
        Debug.Log("取得載入URL............" + path);
        return path;
    }

    /// <summary>
    /// Local counterpart of GetAssetUrl under persistentDataPath/assetVerstion: Zip goes to
    /// SweetyZip, DemoZip to DemoZip, and other types to a folder named after the type, with the
    /// same extension rule.
    /// </summary>
    public static string GetLocalPath(string type, string id)
    {
        string savePath = Application.persistentDataPath;
        if (type == "Zip")
        {
			return savePath + "/" + assetVerstion + "/SweetyZip/" + id + ".zip";
        }
        else if (type == "DemoZip")
        {
			return savePath + "/" + assetVerstion + "/DemoZip/" + id + ".zip";
        }
        else if (EnjoyAssetBundle.isByteAes)
        {
			return savePath + "/" + assetVerstion + "/" + type + "/" + id + ".bytes";
        }
        else
        {
			return savePath + "/" + assetVerstion + "/" + type + "/" + id + ".assetbundle";
        }
    }

    /// <summary>
    /// Creates the folder that GetLocalPath points into for this entry's type; it must run before a
    /// file is saved there, and an existing folder is left as is.
    /// </summary>
    public void CreateLocalDirectory()
    {
        string savePath = Application.persistentDataPath;
        string localPath = savePath + "/" + assetVerstion + "/" + this.type + "/";

        if (this.type == "Zip")
        {
			localPath = savePath + "/" + assetVerstion + "/SweetyZip/";
        }
        else if (this.type == "DemoZip")
        {
			localPath = savePath + "/" + assetVerstion + "/DemoZip/";
        }
        if (!System.IO.Directory.Exists(localPath))
        {
            System.IO.Directory.CreateDirectory(localPath);
        }
    }

    /// <summary>
    /// Returns the version saved by SaveLocalVersion. In byte mode it first returns 0 if the bundle
    /// file is missing, or if any non-empty arryCheck name is missing as a .bytes file in the type
    /// folder, so NoneLoadAsset treats the entry as outdated.
    /// </summary>
    public static int GetLocalVersion(string type, string id, string[] arryCheck)
    {
        if (EnjoyAssetBundle.isByteAes)
        {
            string localPath = GetLocalPath(type, id);
            if (!System.IO.File.Exists(localPath))
            {
                Debug.Log("檔案不存在...." + localPath);
                return 0;
            }
            if (arryCheck != null && arryCheck.Length > 0)
            {
                for (int i = 0; i < arryCheck.Length; i++)
                {
                    string path = Application.persistentDataPath + "/" + EnjoyAsset.assetVerstion + "/" + type;
                    // Only Zip needs remapping; for DemoZip the path built from the type already
                    // names its folder.
                    if (type == "Zip")
                    {
						path = Application.persistentDataPath + "/" + EnjoyAsset.assetVerstion + "/SweetyZip";
                    }
                    if (arryCheck[i].Length > 0)
                    {
                        string localFilePath = path + "/" + arryCheck[i] + ".bytes";
                        if (!System.IO.File.Exists(localFilePath))
                        {
                            Debug.LogWarning("缺少檔案........."+localFilePath);
                            return 0;
                        }
                    }
                }
            }
        }
        // Key format is shared with SaveLocalVersion, for example "AssetBundle_Deco_C7";
        // PlayerPrefs.GetInt gives 0 when the key is absent.
        return PlayerPrefs.GetInt("AssetBundle_" + type + "_" + id);
    }

    /// <summary>
    /// Call after the file is saved, so that GetLocalVersion reports this version later.
    /// </summary>
    public void SaveLocalVersion()
    {
		PlayerPrefs.SetInt("AssetBundle_" + type + "_" + id, this.version);
    }
   
	/// <summary>
	/// Copies source into a new texture centred over it, cropping or padding as needed, and makes
	/// pixels outside source transparent. The first size argument is the width passed to Texture2D.
	/// Example: a 300x200 source into 256x256 gives xOffset 22 and yOffset -28, so the first and
	/// last 28 rows are clear.
	/// </summary>
	public static Texture2D SquareTexture(Texture2D source, int h, int w) {

        var d = new Texture2D(h, w, TextureFormat.ARGB32, false);
        var xOffset = (source.width - d.width) / 2;
        var yOffset = (source.height - d.height) / 2;


        var clear = new Color32(0, 0, 0, 0);
        for (var y = 0; y < d.height; ++y) {
            for (var x = 0; x < d.width; ++x) {
                var xPos = xOffset + x;
                var yPos = yOffset + y;

                if (xPos >= 0 
                    && xPos < source.width 
                    && yPos >= 0 
                    && yPos < source.height ) {

                    d.SetPixel(x, y, source.GetPixel(xPos, yPos));
                }  else {
                    d.SetPixel(x, y, clear);
                }
            }
        }
        d.Apply();
        return d;
    }

	/// <summary>
	/// Creates a texture of the given size that keeps pixels within radius r of cx, cy and makes
	/// all others transparent. Index i maps to row i / w and column i - row * w; with w 256, i 517
	/// is row 2, column 5. The kept colour is colors[i] from the flattened source, and indexes past
	/// its end are also transparent.
	/// </summary>
	public static Texture2D CycleTexture(Texture2D sourceTex,int h, int w, float r, float cx, float cy)  
    {
        Color[] colors = sourceTex.GetPixels(0, 0, sourceTex.width, sourceTex.height);
        Texture2D resTex = new Texture2D(h, w, TextureFormat.ARGB32, false);
        for (int i = 0; i < h * w; i++)
        {
            int yy = Mathf.FloorToInt(i / w);
            int xx = Mathf.FloorToInt(i - yy * w);
            if (r * r >= (xx - cx) * (xx - cx) + (yy - cy) * (yy - cy))
            {
                if (i < colors.Length)
                {
                    resTex.SetPixel(xx, yy, colors[i]);
                }
                else
                {
                    resTex.SetPixel(xx, yy, new Color(0f, 0f, 0f, 0f));
                }
            }
            else
            {
                resTex.SetPixel(xx, yy, Color.clear);
            }
        }
        resTex.Apply();
        return resTex;
    }

    /// <summary>
    /// In byte mode, deletes every folder under persistentDataPath whose path lacks assetVerstion,
    /// or every folder when isForce is set; the last step then recreates the current folder empty.
    /// When the version saved in PlayerPrefs differs, clears Unity's cache and saves the current
    /// version. An exception is logged and skips the remaining steps.
    /// </summary>
    public static void MaintainAssetVerstion(bool isForce)
    {
		try {
			if (EnjoyAssetBundle.isByteAes) {
                string[] arryDir = System.IO.Directory.GetDirectories(Application.persistentDataPath);
                if (arryDir != null && arryDir.Length > 0)
                {
                    for (int i = 0; i < arryDir.Length; i++)
                    {
                        if (isForce || arryDir[i].IndexOf(EnjoyAsset.assetVerstion) < 0)
                        {
                            Debug.Log("刪除舊版本的儲存............" + arryDir[i]);
                            System.IO.Directory.Delete(arryDir[i], true);
                        }
                    }
                }
            }
            string oldAssetVerstion = PlayerPrefs.GetString("assetVerstion");
            if (oldAssetVerstion != EnjoyAsset.assetVerstion)
            {
                UnityEngine.Caching.CleanCache();
                PlayerPrefs.SetString("assetVerstion", EnjoyAsset.assetVerstion);
            }
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/" + EnjoyAsset.assetVerstion))
            {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/" + EnjoyAsset.assetVerstion);
            }
        }
        catch (Exception ex)
        {
            Debug.Log("刪除舊版本的儲存..."+ex);
        }        
    }   
    /// <summary>
    /// Unloads and removes every auto-release entry; Unload(false) keeps objects already loaded
    /// from the bundle. The loop runs backwards so that RemoveAt does not shift entries not yet
    /// visited. An exception is logged and ends the pass.
    /// </summary>
    public static void ReleaseTemporaryAsset()
    {
        try
        {
            if (arryAssets != null && arryAssets.Count > 0)
            {
                for (int i = arryAssets.Count - 1; i >= 0; i--)
                {
                    EnjoyAsset it = arryAssets[i] as EnjoyAsset;
                    if (it.isAutoRelease)
                    {
                        if (it.bundle != null)
                        {
                            it.bundle.Unload(false);
                            it.bundle = null;                            
                        }
                        arryAssets.RemoveAt(i);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.ToString());
        }
    }
	/// <summary>
	/// Uses the same backwards removal as ReleaseTemporaryAsset, but selects entries with size 0,
	/// such as those from AddAsset, whatever their auto-release flag, and catches no exceptions.
	/// </summary>
	public static void Release() 
	{
		Debug.Log ("釋放bundle....");
		if (arryAssets != null && arryAssets.Count > 0) {
			for (int i = arryAssets.Count - 1; i >= 0; i--) {
				EnjoyAsset it = arryAssets [i] as EnjoyAsset;
				if (it.size == 0) {
					Debug.Log ("釋放.it.id==" + it.id);
					if (it.bundle != null) {
						it.bundle.Unload (false);
						it.bundle = null;
					}
					arryAssets.RemoveAt (i);
				}
			}
		}
	}
	/// <summary>
	/// Destroys only textures with an empty name, allowing asset destruction; null and named
	/// textures are left alone.
	/// </summary>
	public static void DestroyTexture(UnityEngine.Texture texture)
    {
        if (texture != null && texture.name != null && texture.name.Length == 0)
        {
            UnityEngine.Object.DestroyImmediate(texture, true);
        }
    }
}
