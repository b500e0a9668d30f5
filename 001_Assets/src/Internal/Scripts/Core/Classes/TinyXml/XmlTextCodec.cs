#define DEBUG_MGR
using System;
using System.Text;

namespace GameCore
{
	/// <summary>
	/// Hides the text of the save files from casual editing: UTF8 bytes mixed with a key, written as Base64
	/// (one line, which survives the reader's line by line read).
	/// </summary>
	internal static class XmlTextCodec
	{
		/// <summary>
		/// XOR key, repeated every s_key.Length bytes. Changing it makes every existing save decode
		/// to unreadable text.
		/// </summary>
		private static readonly byte[] s_key = Encoding.ASCII.GetBytes("MotionSport");

		/// <summary>
		/// Encodes the text written to a save file.
		/// </summary>
		internal static string Encode(string text)
		{
			return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(text)));
		}

		/// <summary>
		/// Decodes the text read from a save file; a text that is not encoded reads as empty.
		/// </summary>
		internal static string Decode(string text)
		{
			try
			{
				// Only a Base64 format error is caught. A valid Base64 text that was never mixed
				// still decodes, to whatever its bytes give.
				return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(text)));
			}
			catch (FormatException)
			{
				DebugMgr.LogError("Save file is not encoded: ignored");
				return string.Empty;
			}
		}

		/// <summary>
		/// XOR in place: applying it twice returns the input, so Encode and Decode share it. The
		/// array passed in is changed.
		/// </summary>
		private static byte[] Mix(byte[] bytes)
		{
			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] ^= s_key[i % s_key.Length];
			}
			return bytes;
		}
	}
}
