// Stand-in for UnityEngine (Unity is not here): Resources, loading the game's data files from src/Assets/Resources; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static string root;
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".xml", ".json", ".txt", ".bytes" };

		// the Resources folder: by default the first src/Assets/Resources found upwards from the current and the program's folder
		public static string rootPath
		{
			get
			{
				if (root == null) root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
				return root;
			}
			set { root = value; cache.Clear(); }
		}
		static string FindRoot(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
				if (Directory.Exists(p)) return p;
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		// a data file (.xml .json .txt .bytes) is a TextAsset; art is a blank placeholder of the asked type
		// (untyped: a texture, or a clip in the game's sound and music folders)
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + (type == null ? "" : type.FullName);
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			string file = FindFile(path);
			if (type == null && (path.StartsWith("Boundle/Sound/") || path.StartsWith("Boundle/Music/"))) type = typeof(AudioClip);
			if (file != null && (type == null || type.IsAssignableFrom(typeof(TextAsset))))
				o = new TextAsset(File.ReadAllBytes(file));
			else if (type == null || type.IsAssignableFrom(typeof(Texture2D)))
				o = new Texture2D(0, 0);
			else if (type == typeof(Sprite))
				o = Sprite.Create(new Texture2D(0, 0), new Rect(0f, 0f, 0f, 0f), new Vector2(0.5f, 0.5f), 100f);
			else if (type == typeof(AudioClip))
				o = new AudioClip();
			else
				return null;
			o.name = Path.GetFileName(path);
			cache[key] = o;
			return o;
		}

		// Unity's Resources paths ignore case
		static string FindFile(string path)
		{
			if (rootPath == null) return null;
			string[] parts = path.Split('/');
			string dir = rootPath;
			for (int i = 0; i < parts.Length - 1 && dir != null; i++) dir = Entry(Directory.GetDirectories(dir), parts[i]);
			if (dir == null) return null;
			string[] files = Directory.GetFiles(dir);
			string last = parts[parts.Length - 1];
			string found = Path.HasExtension(last) ? Entry(files, last) : null;
			foreach (string ext in textExtensions)
				if (found == null) found = Entry(files, last + ext);
			return found;
		}
		static string Entry(string[] entries, string name)
		{
			string other = null;
			foreach (string e in entries)
			{
				string n = Path.GetFileName(e);
				if (n == name) return e;
				if (other == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) other = e;
			}
			return other;
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class TextAsset : Object
	{
		byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public byte[] bytes { get { return data; } }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}
}
