// Stand-in for UnityEngine (Unity is not here): GameObject, the node of the scene tree holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfRaw = true;
		internal bool inScene;
		Transform trans;
		/// <summary>
		/// Any string is accepted as a tag, and FindGameObjectsWithTag just returns an empty array
		/// for an unknown tag, while Unity throws for tags that are not defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { Attach(); }
		internal GameObject(string name, bool detached)
		{
			this.name = name;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
		}

		// puts a detached tree into the scene: Awake/OnEnable for what is active
		internal void Attach()
		{
			AttachTree(this);
			if (activeInHierarchy) Activate();
		}
		static void AttachTree(GameObject go)
		{
			go.inScene = true;
			Host.Register(go);
			for (int i = 0; i < go.trans.childCount; i++) AttachTree(go.trans.GetChild(i).gameObject);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfRaw; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !inScene || !activeSelfRaw) return false;
				Transform p = trans.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfRaw == value) return;
			bool was = activeInHierarchy;
			activeSelfRaw = value;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) Activate(); else Deactivate();
		}

		internal void Activate()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && activeInHierarchy) mb.Activate();
			}
			foreach (Transform ch in trans.Children())
				if (ch.gameObject.activeInHierarchy) ch.gameObject.Activate();
		}
		internal void Deactivate()
		{
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed) mb.Deactivate();
			}
			foreach (Transform ch in trans.Children())
				if (ch.gameObject.activeSelf) ch.gameObject.Deactivate();
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			foreach (Transform ch in trans.Children()) ch.gameObject.DestroyNow();
			foreach (Component c in components.ToArray())
				if (!(c is Transform)) c.DestroyNow();
			trans.SetParentRaw(null);
			trans.destroyed = true;
			destroyed = true;
			Host.Unregister(this);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return trans;
			// Only the requested type is created; no components are added for a RequireComponent
			// attribute, as Unity would add them.
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) mb.Activate();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		// by the name of the class, looked up in the loaded assemblies
		public Component AddComponent(string className)
		{
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in asm.GetTypes())
					if (t.Name == className && typeof(Component).IsAssignableFrom(t)) return AddComponent(t);
			Debug.LogError("AddComponent: class '" + className + "' not found");
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(this, type, includeInactive, list);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !go.activeSelf) return;
			foreach (Component c in go.components)
				if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform ch in go.trans.Children()) Collect(ch.gameObject, type, includeInactive, list);
		}

		internal static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		internal bool SendMessage(string methodName, object value, SendMessageOptions options, bool hasArg)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Host.Call(c, methodName, value, hasArg)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			return found;
		}

		// name or path ("a/b/c", "/root/child"); active objects only
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Host.AllObjects())
			{
				if (go.name != first || !go.activeInHierarchy) continue;
				if (rooted && go.trans.parent != null) continue;
				if (slash < 0) return go;
				Transform t = go.trans.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Host.AllObjects())
				if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
