// Stand-in for UnityEngine (Unity is not here): Host, the player loop that the program running the game drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		class Inv { public MonoBehaviour mb; public string method; public float at, rate; }

		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Inv> invokes = new List<Inv>();
		static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<KeyValuePair<string, bool>> pendingLevels = new List<KeyValuePair<string, bool>>();
		static bool stepping, loading;

		// called with the level name when Application.LoadLevel(Additive) loads it, so the host can build its root objects
		public static Action<string> levelBuilder;

		internal static void Register(GameObject go) { if (!objects.Contains(go)) objects.Add(go); }
		internal static void Unregister(GameObject go) { objects.Remove(go); }
		internal static GameObject[] AllObjects() { return objects.ToArray(); }

		// the input devices as the player holds them: the mouse button pressed or not at a screen point; the fingers on
		// the screen (by index; none: all lifted). The next Step reads them as its frame's input.
		public static void SetMouse(bool pressed, Vector3 position) { Input.pressed = pressed; Input.pointer = position; }
		public static void SetTouches(params Vector2[] positions) { Input.fingers = (Vector2[])positions.Clone(); }

		public static void Step(float deltaTime)
		{
			Input.NextFrame();
			Time.unscaledDeltaTime = deltaTime;
			// The scaled delta is never capped, while Unity limits Time.deltaTime to
			// Time.maximumDeltaTime, so a long step moves time forward in one jump here.
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			stepping = true;
			try
			{
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (mb.started || !mb.live || mb.destroyed) continue;
					mb.started = true;
					IEnumerator e = Invoke(mb, "Start", null, false) as IEnumerator;
					if (e != null) StartCoroutine(mb, e);
				}
				// FixedUpdate runs exactly once per Step, whatever deltaTime is, while Unity runs
				// it zero or more times per frame according to Time.fixedDeltaTime.
				Broadcast("FixedUpdate");
				Broadcast("Update");
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.done || c.frame == Time.frameCount || !Ready(c)) continue;
					Advance(c);
				}
				coroutines.RemoveAll(c => c.done);
				foreach (Inv inv in invokes.ToArray())
				{
					if (!invokes.Contains(inv) || inv.at > Time.time) continue;
					if (inv.rate >= 0f) inv.at += Math.Max(inv.rate, 0.0001f); else invokes.Remove(inv);
					if (!inv.mb.destroyed) Call(inv.mb, inv.method, null, false);
				}
				Broadcast("LateUpdate");
				foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				{
					if (d.Value > Time.time) continue;
					destroys.Remove(d);
					if (d.Key) d.Key.DestroyNow();
				}
			}
			finally { stepping = false; }
			while (pendingLevels.Count > 0)
			{
				KeyValuePair<string, bool> level = pendingLevels[0];
				pendingLevels.RemoveAt(0);
				LoadLevel(level.Key, level.Value);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null) go.DestroyNow();
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			pendingLevels.Clear();
			Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			PlayerPrefs.DeleteAll();
			Input.Clear();
			Application.loadedLevelName = "";
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.live) list.Add(mb);
				}
			return list;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.live && !mb.destroyed) Call(mb, message, null, false);
		}

		// as in Unity, a level asked for during a frame (or while another loads) is loaded at the end of the frame
		internal static void RequestLevel(string name, bool additive)
		{
			if (stepping || loading) pendingLevels.Add(new KeyValuePair<string, bool>(name, additive));
			else LoadLevel(name, additive);
		}
		static void LoadLevel(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (go && go.transform.parent == null && !go.dontDestroy) go.DestroyNow();
				Application.loadedLevelName = name;
			}
			loading = true;
			try { if (levelBuilder != null) levelBuilder(name); }
			finally { loading = false; }
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			foreach (KeyValuePair<Object, float> d in destroys) if (ReferenceEquals(d.Key, obj)) return;
			destroys.Add(new KeyValuePair<Object, float>(obj, at));
		}

		// ---- messages by reflection (private ones too)
		static MethodInfo Find(Type type, string name, bool hasArg)
		{
			string key = type.FullName + ":" + name + ":" + hasArg;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			MethodInfo any = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == (hasArg ? 1 : 0)) { found = m; break; }
					if (n <= 1 && any == null) any = m;
				}
			if (found == null) found = any;
			methods[key] = found;
			return found;
		}
		internal static bool Call(object target, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(target.GetType(), name, hasArg);
			if (m == null) return false;
			Run(target, m, arg);
			return true;
		}
		internal static object Invoke(object target, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(target.GetType(), name, hasArg);
			return m == null ? null : Run(target, m, arg);
		}
		static object Run(object target, MethodInfo m, object arg)
		{
			try
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { arg != null || !ps[0].ParameterType.IsValueType ? arg : Activator.CreateInstance(ps[0].ParameterType) };
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		// ---- Invoke
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			invokes.Add(new Inv { mb = mb, method = method, at = Time.time + time, rate = rate });
		}
		internal static void CancelInvokes(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (method == null || i.method == method));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string method)
		{
			return invokes.Exists(i => ReferenceEquals(i.mb, mb) && (method == null || i.method == method));
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = mb, frame = Time.frameCount };
			c.stack.Push(routine);
			if (mb.go == null || !mb.go.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static bool Ready(Coroutine c)
		{
			object w = c.waitFor;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			// Every other yielded value, null included, resumes in the coroutine pass after Update
			// of a later step; in Unity, WaitForEndOfFrame and WaitForFixedUpdate would resume at
			// other points of the frame.
			return true;
		}
		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.done = true; return; }
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.done = true; return; }
				if (!moved) { c.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitFor = y;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, mb)) c.done = true;
		}
	}
}
