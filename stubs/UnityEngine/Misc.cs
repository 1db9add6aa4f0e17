// Stand-in for UnityEngine (Unity is not here): Time, Debug, Application, PlayerPrefs (in memory), Screen, Input (no device), SystemInfo, AddComponentMenu.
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

	// input devices are not here: no touch, no mouse button
	public enum KeyCode { None = 0, Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}
	public static class Input
	{
		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition;
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static void ResetInputAxes() { }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
}
