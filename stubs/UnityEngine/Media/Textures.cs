// Engine stand-in: textures, render textures, sprites and WWW keep sizes and bytes; nothing is decoded.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, Default = 7 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public bool LoadImage(byte[] bytes, bool markNonReadable = false)
		{
			// Pixels are never decoded and the result is always true; Unity returns false for data
			// it cannot read, while here other data just keeps the current size.
			if (bytes != null && bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
				height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
			}
			pixels = new Color[width * height];
			return true;
		}

		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public void Apply() { }
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
			this.format = format;
		}

		public RenderBuffer colorBuffer { get { return new RenderBuffer(); } }
		public RenderBuffer depthBuffer { get { return new RenderBuffer(); } }
		public void DiscardContents() { }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
		}
	}

	public class WWW : IDisposable
	{
		public string url, error, text;
		public byte[] bytes;

		public WWW(string url)
		{
			this.url = url;
			// Web addresses fail at once with an error; Unity would fetch them.
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				error = "offline";
				return;
			}
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (!File.Exists(path))
			{
				error = "file not found: " + path;
				return;
			}
			bytes = File.ReadAllBytes(path);
			text = System.Text.Encoding.UTF8.GetString(bytes);
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				return t;
			}
		}

		public Texture2D textureNonReadable { get { return texture; } }

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
		}

		public void Dispose() { }
	}
}
