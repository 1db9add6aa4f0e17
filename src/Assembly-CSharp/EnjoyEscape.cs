/*
 * Keeps a stack of close callbacks for the back key. addEscapeEvent pushes a callback and creates
 * one persistent EnjoyEscape object on first use. That object's Update calls only the newest
 * callback when Escape is pressed. Update never pops what it calls, so entries leave only through
 * eventRemove or arrayEscapeClear. Pressing Escape twice with no eventRemove in between runs the
 * same callback twice.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 返回鍵: 每個打開的介面把自己的關閉方法放進堆疊, 按返回鍵時執行最上層的方法,
/// 介面關閉時自己移除 (eventRemove).
/// </summary>
public class EnjoyEscape : MonoBehaviour
{
	private static EnjoyEscape enjoyEscape;
	private static ArrayList arrayEscape = new ArrayList();

	public static void addEscapeEvent(EnjoyParameters.OnCompleted callback)
	{
		if (callback == null) {
			return;
		}
		arrayEscape.Add(callback);
		if (enjoyEscape == null) {
			GameObject obj = new GameObject("EnjoyEscape");
			DontDestroyOnLoad(obj);
			enjoyEscape = obj.AddComponent<EnjoyEscape>();
		}
	}

	/// <summary>
	/// 移除最上層的返回事件
	/// </summary>
	public static void eventRemove()
	{
		if (arrayEscape.Count > 0) {
			arrayEscape.RemoveAt(arrayEscape.Count - 1);
		}
	}

	public static void arrayEscapeClear()
	{
		arrayEscape.Clear();
	}

	/// <summary>
	/// 結束遊戲 (訊息視窗按下確定後)
	/// </summary>
	public static void quitGame(int sel)
	{
		Debug.Log("EnjoyEscape.quitGame..." + sel);
		Application.Quit();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && arrayEscape.Count > 0) {
			EnjoyParameters.OnCompleted callback = arrayEscape[arrayEscape.Count - 1] as EnjoyParameters.OnCompleted;
			callback();
		}
	}
}
