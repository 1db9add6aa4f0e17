using UnityEngine;

/// <summary>
/// 找子物件的工具, 也可以當成 GameObject 的擴充方法使用: gameObject.GetComponent&lt;UILabel&gt;("LabelName")
/// </summary>
public static class EnjoyGameObject
{
	/// <summary>
	/// 在 obj 底下 (含自己, 任何深度, 含未啟用的) 找到名稱為 name 的物件, 傳回它的元件
	/// </summary>
	public static T GetComponent<T>(this GameObject obj, string name) where T : Component
	{
		GameObject child = getChildGameObject(obj, name);
		if (child == null) {
			return null;
		}
		return child.GetComponent<T>();
	}

	/// <summary>
	/// 在 obj 底下 (含自己, 任何深度) 找到名稱為 name 的物件.
	/// name 可以是路徑 "A/B/C": 任何深度的 A, 其下的 B/C.
	/// </summary>
	public static GameObject getChildGameObject(this GameObject obj, string name)
	{
		if (obj == null || name == null) {
			return null;
		}
		string first = name;
		string rest = null;
		int slash = name.IndexOf('/');
		if (slash >= 0) {
			first = name.Substring(0, slash);
			rest = name.Substring(slash + 1);
		}
		Transform found = findChild(obj.transform, first, rest);
		if (found == null) {
			return null;
		}
		return found.gameObject;
	}

	private static Transform findChild(Transform t, string first, string rest)
	{
		if (t.name == first) {
			if (rest == null || rest.Length == 0) {
				return t;
			}
			Transform sub = t.Find(rest);
			if (sub != null) {
				return sub;
			}
		}
		for (int i = 0; i < t.childCount; i++) {
			Transform found = findChild(t.GetChild(i), first, rest);
			if (found != null) {
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// 刪除 obj 底下所有的子物件 (obj 本身不刪), isImmediate 為 true 時立即刪除
	/// </summary>
	public static void DestroyChildren(bool isImmediate, GameObject obj)
	{
		if (obj == null) {
			return;
		}
		Transform t = obj.transform;
		for (int i = t.childCount - 1; i >= 0; i--) {
			GameObject child = t.GetChild(i).gameObject;
			if (isImmediate) {
				Object.DestroyImmediate(child, false);
			} else {
				Object.Destroy(child);
			}
		}
	}
}
