using UnityEngine;

/// <summary>
/// 一次連線: Save2DB 加在 enjoySave2DB 底下的物件上, 設好 url, form, callback 後,
/// 在 Start 時把 form POST 到 url, 完成後呼叫 callback(傳回的文字), 然後移除自己的物件.
/// 連線錯誤時: errorMode 0 交給 BackError (沒有設定時交給 callback), errorMode 2 把錯誤訊息交給 callback.
/// </summary>
public class EnjoyWWW : MonoBehaviour
{
	public delegate void OnCompleted(string text);
	public delegate void OnError(string error);

	public static OnError BackError;

	public string url;
	public WWWForm form;
	public OnCompleted callback;
	public int errorMode;

	private WWW www;

	void Start()
	{
		Debug.Log("EnjoyWWW.連線..." + url);
		try {
			if (form != null) {
				www = new WWW(url, form);
			} else {
				www = new WWW(url);
			}
		} catch (System.Exception e) {
			Failed(e.Message);
		}
	}

	void Update()
	{
		if (www == null || !www.isDone) {
			return;
		}
		string error = www.error;
		string text = www.text;
		www = null;
		if (error != null && error.Length > 0) {
			Failed(error);
			return;
		}
		Destroy(gameObject);
		if (callback != null) {
			callback(text);
		}
	}

	private void Failed(string error)
	{
		Debug.LogWarning("EnjoyWWW.連線錯誤..." + url + "..." + error);
		Destroy(gameObject);
		if (errorMode != 2 && BackError != null) {
			BackError(error);
		} else if (callback != null) {
			callback(error);
		}
	}
}
