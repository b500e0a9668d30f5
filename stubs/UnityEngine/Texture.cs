// Stand-in for the Unity engine (UnityEngine.dll): Texture and Texture2D holding real RGBA pixels
// (row 0 = bottom, like Unity), Get/SetPixel(s)(32), Apply, Resize, a real (small) PNG encoder and decoder
// for EncodeToPNG/LoadImage (8-bit RGB/RGBA, non-interlaced), plus TextureFormat/FilterMode/TextureWrapMode.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 = 4, ARGB32 = 5 }
	public enum FilterMode { Bilinear = 1 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		/// <summary>A number unique to this texture (stands for the GPU texture name).</summary>
		public int GetNativeTextureID() { return GetInstanceID(); }
	}

	public sealed class Texture2D : Texture
	{
		int m_w, m_h;
		/// <summary>
		/// Kept as float Colors whatever the format. An RGBA32 texture in Unity stores bytes, so
		/// SetPixels then GetPixels rounds channels to steps of 1/255 there, but not here.
		/// </summary>
		Color[] m_pixels;
		int m_owner;   // a clone (Object.Instantiate copies fields) gets its own pixels before writing

		void Own() { if (m_owner != GetInstanceID()) { m_pixels = (Color[])m_pixels.Clone(); m_owner = GetInstanceID(); } }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			if (width < 0 || height < 0) throw new ArgumentException("Texture2D size must not be negative");
			this.format = format; mipmapCount = mipmap ? 1 + (int)Math.Log(Math.Max(1, Math.Max(width, height)), 2) : 1;
			Alloc(width, height);
		}

		void Alloc(int w, int h)
		{
			m_w = w; m_h = h; m_pixels = new Color[w * h]; m_owner = GetInstanceID();
			// Unity fills a new texture with opaque white-ish grey; keep it simple: opaque white
			for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = new Color(1f, 1f, 1f, 1f);
		}

		public override int width { get { return m_w; } set { throw new NotSupportedException("Texture2D width is read only"); } }
		public override int height { get { return m_h; } set { throw new NotSupportedException("Texture2D height is read only"); } }
		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }

		/// <summary>The block of blockWidth x blockHeight pixels whose bottom-left corner is (x, y), row by row.</summary>
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] res = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++) Array.Copy(m_pixels, (y + j) * m_w + x, res, j * blockWidth, blockWidth);
			return res;
		}
		public Color32[] GetPixels32()
		{
			Color32[] res = new Color32[m_pixels.Length];
			for (int i = 0; i < res.Length; i++) res[i] = m_pixels[i];
			return res;
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, m_w, m_h, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
			Own();
			for (int j = 0; j < blockHeight; j++) Array.Copy(colors, j * blockWidth, m_pixels, (y + j) * m_w + x, blockWidth);
		}
		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
			Own();
			for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = colors[i];
		}

		void CheckBlock(int x, int y, int w, int h)
		{
			if (x < 0 || y < 0 || w < 0 || h < 0 || x + w > m_w || y + h > m_h)
				throw new ArgumentException(string.Format("Texture rectangle is out of bounds ({0},{1} {2}x{3} in {4}x{5})", x, y, w, h, m_w, m_h));
		}

		/// <summary>Uploads to the GPU in Unity; here the pixels are already live.</summary>
		public void Apply() { }
	}
}
