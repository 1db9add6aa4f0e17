// Stand-in for UnityEngine (Unity is not here): Time, Debug, Application, PlayerPrefs (in memory), Screen, Input (the host's devices), SystemInfo, AddComponentMenu.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
	}

	public enum SystemLanguage { Chinese = 6, Japanese = 22, ChineseTraditional = 41 }

	public static class Application
	{
		static string dataDir;

		public static string loadedLevelName { get; internal set; } = "";

		// a temp folder for the game's own files, given first the files of the device that the host plays: the
		// repo's device/ folder beside src/ (found as Resources is), the downloaded pictures as blank placeholders
		public static string persistentDataPath
		{
			get
			{
				if (dataDir == null)
				{
					dataDir = Path.Combine(Path.GetTempPath(), "cookie-cafe-data");
					Directory.CreateDirectory(dataDir);
					string device = Resources.rootPath == null ? null : Path.GetFullPath(Path.Combine(Resources.rootPath, "..", "..", "..", "device"));
					if (device != null && Directory.Exists(device))
						foreach (string file in Directory.GetFiles(device, "*", SearchOption.AllDirectories))
						{
							string copy = Path.Combine(dataDir, Path.GetRelativePath(device, file));
							Directory.CreateDirectory(Path.GetDirectoryName(copy));
							File.Copy(file, copy, true);
						}
				}
				return dataDir;
			}
		}

		public static void LoadLevel(string name) { Host.RequestLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Host.RequestLevel(name, true); }

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}

	public static class Screen
	{
		public static int width = 640, height = 960;
	}

	public static class SystemInfo
	{
		// the same on every run on this machine, as a device's is
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant(); }
		}
	}

	// input devices hold what the host gives them (Host.SetMouse, Host.SetTouches); each frame step reads them as that frame's input
	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}
	public static class Input
	{
		internal static bool pressed;
		internal static Vector3 pointer;
		internal static Vector2[] fingers = new Vector2[0];
		static bool held, wasHeld;
		static Vector2[] lastFingers = new Vector2[0];
		static Touch[] frameTouches = new Touch[0];

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= frameTouches.Length) throw new ArgumentException("Index out of bounds.");
			return frameTouches[index];
		}
		// the left button only: the game asks for no other
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		// buttons read as released for the rest of the frame
		public static void ResetInputAxes() { held = wasHeld = false; }
		public static bool GetKeyDown(KeyCode key) { return false; }

		// the frame's input: the button's change since the last frame; each finger (by index) began, moved, stayed or
		// ended (reported for the frame it was lifted); one finger only unless multi-touch is on
		internal static void NextFrame()
		{
			wasHeld = held;
			held = pressed;
			mousePosition = pointer;
			List<Touch> list = new List<Touch>();
			for (int i = 0; i < Math.Max(fingers.Length, lastFingers.Length); i++)
			{
				Touch t = new Touch { position = i < fingers.Length ? fingers[i] : lastFingers[i] };
				if (i >= fingers.Length) t.phase = TouchPhase.Ended;
				else if (i >= lastFingers.Length) t.phase = TouchPhase.Began;
				else
				{
					t.deltaPosition = fingers[i] - lastFingers[i];
					t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				if (multiTouchEnabled || list.Count == 0) list.Add(t);
			}
			lastFingers = (Vector2[])fingers.Clone();
			frameTouches = list.ToArray();
		}

		internal static void Clear()
		{
			pressed = held = wasHeld = false;
			pointer = mousePosition = Vector3.zero;
			fingers = lastFingers = new Vector2[0];
			frameTouches = new Touch[0];
			multiTouchEnabled = true;
		}
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
}
