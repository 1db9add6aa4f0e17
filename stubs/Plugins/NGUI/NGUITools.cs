// Stand-in for NGUI (not available here): NGUITools, adding and destroying children of the UI tree.
using UnityEngine;

public static class NGUITools
{
	// a copy of the prefab (or an empty object) as a child of parent, at the parent's origin
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
		}
		return go;
	}

	// a destroyed object leaves its parent at once, so the rest of this frame no longer sees it among the children
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
