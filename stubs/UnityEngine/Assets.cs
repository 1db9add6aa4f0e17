// Stand-in for UnityEngine (Unity is not here): art and sound assets (textures, sprites, clips, asset bundles); they hold values and draw nothing.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }
		void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

		public Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0) return Color.clear;
			// Out-of-range coordinates are always clamped to the edge here, whatever the wrap
			// mode, while Unity clamps or repeats them according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] res = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) res[j * blockWidth + i] = GetPixel(x + i, y + j);
			return res;
		}
		public void Apply() { }

		// no image decoder here: takes the size from a PNG header, the pixels stay blank
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != (byte)'P' || data[2] != (byte)'N' || data[3] != (byte)'G') return false;
			Resize(BigEndian(data, 16), BigEndian(data, 20));
			return true;
		}
		static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public class Sprite : Object
	{
		Rect rect;
		Vector2 pivot;
		float pixelsPerUnit = 100f;
		// in world units, pivot at the origin
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f);
				Vector3 center = new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture == null ? "" : texture.name };
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AssetBundle : Object
	{
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
		/// <summary>
		/// Whatever the name, this stub finds nothing and gives null, unlike Unity, which returns
		/// the named asset from the bundle.
		/// </summary>
		public Object Load(string name, Type type) { return null; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
