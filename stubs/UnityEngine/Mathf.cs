// Stand-in for the Unity engine (UnityEngine.dll): Mathf (float maths like Unity's), Random (a seedable
// System.Random behind Unity's API: Range int max-exclusive, float max-inclusive, value, seed), Rect, LayerMask.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Random
	{
		const int DefaultSeed = 12345;
		static int s_seed = DefaultSeed;
		static System.Random s_rng = new System.Random(DefaultSeed);

		/// <summary>Setting the seed restarts the sequence (Unity 4 API).</summary>
		public static int seed { get { return s_seed; } set { s_seed = value; s_rng = new System.Random(value); } }
		/// <summary>In [0, 1], both ends included.</summary>
		public static float value { get { return (float)(s_rng.Next(0, 16777217) / 16777216.0); } }
		/// <summary>Float in [min, max] (both included).</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		/// <summary>Int in [min, max) (max excluded); min when they are equal.</summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return min < max ? s_rng.Next(min, max) : s_rng.Next(max + 1, min + 1);
		}

		internal static void ResetSeed() { seed = DefaultSeed; }
	}

	public struct Rect
	{
		float m_x, m_y, m_w, m_h;

		public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_w; } set { m_w = value; } }
		public float height { get { return m_h; } set { m_h = value; } }

		public static bool operator ==(Rect a, Rect b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_w == b.m_w && a.m_h == b.m_h; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return m_x.GetHashCode() ^ (m_w.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_h.GetHashCode() >> 1); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_w, m_h); }
	}

	/// <summary>Layers: Unity's built-in names (Default=0, TransparentFX=1, Ignore Raycast=2, Water=4, UI=5) plus those a host names.</summary>
	public struct LayerMask
	{
		static readonly string[] s_names = new string[32];
		static LayerMask() { ResetNames(); }

		int m_mask;

		/// <summary>Layer index of a name, -1 when no layer has that name.</summary>
		public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(s_names, layerName); }

		internal static void ResetNames()
		{
			Array.Clear(s_names, 0, 32);
			s_names[0] = "Default"; s_names[1] = "TransparentFX"; s_names[2] = "Ignore Raycast"; s_names[4] = "Water"; s_names[5] = "UI";
		}
	}
}
