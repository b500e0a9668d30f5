// Stand-in for the Unity engine (UnityEngine.dll): Texture and Texture2D holding real RGBA pixels
// (row 0 = bottom, like Unity), Get/SetPixel(s)(32), Apply, Resize, a real (small) PNG encoder and decoder
// for EncodeToPNG/LoadImage (8-bit RGB/RGBA, non-interlaced), plus TextureFormat/FilterMode/TextureWrapMode.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }

		/// <summary>A number unique to this texture (stands for the GPU texture name).</summary>
		public int GetNativeTextureID() { return GetInstanceID(); }
	}

	public sealed class Texture2D : Texture
	{
		int m_w, m_h;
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

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, m_w - 1); y = Mathf.Clamp(y, 0, m_h - 1); }
			else { x = ((x % m_w) + m_w) % m_w; y = ((y % m_h) + m_h) % m_h; }
			return y * m_w + x;
		}

		public Color GetPixel(int x, int y) { return m_w == 0 || m_h == 0 ? Color.clear : m_pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color c) { Own(); if (x >= 0 && y >= 0 && x < m_w && y < m_h) m_pixels[y * m_w + x] = c; }

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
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
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }

		/// <summary>Like Unity: new size, pixel contents undefined (here opaque white).</summary>
		public bool Resize(int width, int height) { Alloc(width, height); return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; Alloc(width, height); return true; }

		/// <summary>PNG bytes (8-bit RGBA) of the pixels.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			for (int row = m_h - 1; row >= 0; row--)   // PNG rows go top to bottom
			{
				raw.WriteByte(0);
				for (int x = 0; x < m_w; x++) { Color32 c = m_pixels[row * m_w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			BE(ihdr, 0, m_w); BE(ihdr, 4, m_h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>Reads PNG bytes (8-bit grey/RGB/RGBA, grey+alpha, non-interlaced) into this texture, resizing it. False when unreadable.</summary>
		public bool LoadImage(byte[] data)
		{
			try
			{
				if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return false;
				int pos = 8, w = 0, h = 0, ct = 0; MemoryStream idat = new MemoryStream();
				while (pos + 8 <= data.Length)
				{
					int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
					string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
					if (type == "IHDR")
					{
						w = RBE(data, pos + 8); h = RBE(data, pos + 12); ct = data[pos + 17];
						if (data[pos + 16] != 8 || data[pos + 20] != 0 || (ct != 0 && ct != 2 && ct != 4 && ct != 6)) return false;
					}
					else if (type == "IDAT") idat.Write(data, pos + 8, len);
					else if (type == "IEND") break;
					pos += 12 + len;
				}
				int bpp = ct == 6 ? 4 : ct == 2 ? 3 : ct == 4 ? 2 : 1, stride = w * bpp;
				idat.Position = 0;
				MemoryStream raw = new MemoryStream();
				using (ZLibStream zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw);
				byte[] r = raw.ToArray(); byte[] prev = new byte[stride], cur = new byte[stride];
				Alloc(w, h);
				for (int row = 0; row < h; row++)
				{
					int f = r[row * (stride + 1)];
					Array.Copy(r, row * (stride + 1) + 1, cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
						int p = f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? Paeth(a, b, c) : 0;
						cur[i] = (byte)(cur[i] + p);
					}
					for (int x = 0; x < w; x++)
					{
						int o = x * bpp; byte cr, cg, cb, ca = 255;
						if (bpp >= 3) { cr = cur[o]; cg = cur[o + 1]; cb = cur[o + 2]; if (bpp == 4) ca = cur[o + 3]; }
						else { cr = cg = cb = cur[o]; if (bpp == 2) ca = cur[o + 1]; }
						m_pixels[(h - 1 - row) * w + x] = new Color32(cr, cg, cb, ca);
					}
					byte[] t = prev; prev = cur; cur = t;
				}
				return true;
			}
			catch (Exception) { return false; }
		}

		static int Paeth(int a, int b, int c) { int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c); return pa <= pb && pa <= pc ? a : pb <= pc ? b : c; }
		static void BE(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static int RBE(byte[] b, int o) { return (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]; }
		static void Chunk(Stream s, string type, byte[] body)
		{
			byte[] head = new byte[8]; BE(head, 0, body.Length); System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			s.Write(head, 0, 8); s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + body.Length; i++)
			{
				crc ^= i < 8 ? head[i] : body[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] c = new byte[4]; BE(c, 0, (int)~crc); s.Write(c, 0, 4);
		}
	}
}
