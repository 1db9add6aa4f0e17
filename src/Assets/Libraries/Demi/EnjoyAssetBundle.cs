/*
 * Loads one asset bundle per host object. Start reads a local file at once or starts a download,
 * and Update waits for the download. Completed saves downloaded bytes, unpacks zip types and
 * records the version. For other types it decrypts if enabled and builds the AssetBundle. Each
 * failure destroys the object and goes to the shared error handler without calling callback.
 */
using System.IO;
using System.IO.Compression;
using UnityEngine;

/// <summary>
/// 下載或讀取本機的一個 EnjoyAsset (UiLoading 加在 enjoySave2DB 底下的物件上).
/// 下載後存到本機 (EnjoyAsset.GetLocalPath) 並記下版本; isByteAes 時檔案是加密的 .bytes, 解密後建立 AssetBundle;
/// Zip 類型解壓到本機的資料夾. 完成後把 bundle 交給 asset, 呼叫 callback, 然後移除自己的物件.
/// 錯誤時交給 EnjoyWWW.BackError.
/// </summary>
public class EnjoyAssetBundle : MonoBehaviour
{
	public static bool isByteAes = true;

	public string url;
	public bool isLocal;
	public EnjoyAsset asset;
	public Save2DB.OnCompleted callback;

	private WWW www;

	void Start()
	{
		if (asset == null || url == null) {
			Destroy(gameObject);
			return;
		}
		if (isLocal) {
			byte[] data = null;
			try {
				data = File.ReadAllBytes(localFilePath(url));
			} catch (System.Exception e) {
				Failed(e.Message);
				return;
			}
			// Local files skip saving and the version record but still go through decryption and
			// bundle creation.
			Completed(data, false);
		} else {
			Debug.Log("EnjoyAssetBundle.下載..." + url);
			www = new WWW(url);
		}
	}

	void Update()
	{
		if (www == null || !www.isDone) {
			return;
		}
		WWW done = www;
		www = null;
		if (done.error != null && done.error.Length > 0) {
			Failed(done.error);
			return;
		}
		Completed(done.bytes, true);
	}

	private void Completed(byte[] data, bool isDownload)
	{
		try {
			if (isDownload) {
				asset.CreateLocalDirectory();
				string localPath = EnjoyAsset.GetLocalPath(asset.type, asset.id);
				// The archive is written first because extraction reads it from disk. Extraction
				// then overwrites files in the archive's own folder.
				File.WriteAllBytes(localPath, data);
				if (asset.type == "Zip" || asset.type == "DemoZip") {
					ZipFile.ExtractToDirectory(localPath, Path.GetDirectoryName(localPath), true);
				}
				asset.SaveLocalVersion();
			}
			// Zip types produce only files on disk, so asset.bundle stays unset for them.
			if (asset.type != "Zip" && asset.type != "DemoZip") {
				if (isByteAes) {
					data = EnjoyAES.Decryptor(data);
				}
				asset.bundle = AssetBundle.CreateFromMemoryImmediate(data);
			}
		} catch (System.Exception e) {
			Failed(e.Message);
			return;
		}
		Finish();
	}

	private void Finish()
	{
		Destroy(gameObject);
		if (callback != null) {
			callback(1, "SUCCESS");
		}
	}

	private void Failed(string error)
	{
		Debug.LogWarning("EnjoyAssetBundle.載入失敗..." + url + "..." + error);
		Destroy(gameObject);
		if (EnjoyWWW.BackError != null) {
			EnjoyWWW.BackError(error);
		}
	}

	private static string localFilePath(string path)
	{
		if (path.StartsWith("file:///")) {
			path = path.Substring("file:///".Length);
			if (!Path.IsPathRooted(path)) {
				path = "/" + path;
			}
		}
		return path;
	}
}
