using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameCore
{
	/// <summary>
	/// Compresses the text of the "[CPR]" save files. The writer and the reader pass the result through UTF8
	/// strings, so the compressed bytes are given as ASCII Base64, which survives that.
	/// </summary>
	internal static class TextCompressor
	{
		/// <summary>
		/// Deflates the bytes, as ASCII Base64 bytes.
		/// </summary>
		internal static byte[] Compress(byte[] data)
		{
			MemoryStream output = new MemoryStream();
			// The stream must be disposed before ToArray, or the last deflate block is not in the
			// output.
			using (DeflateStream deflate = new DeflateStream(output, CompressionMode.Compress))
			{
				deflate.Write(data, 0, data.Length);
			}
			// Base64 uses ASCII characters only, so the UTF8 round trip in writer and reader
			// leaves it unchanged.
			return Encoding.ASCII.GetBytes(Convert.ToBase64String(output.ToArray()));
		}

		/// <summary>
		/// Inverse of Compress.
		/// </summary>
		internal static byte[] Decompress(byte[] data)
		{
			// Takes only Compress's output; text that is not Base64 throws FormatException.
			MemoryStream input = new MemoryStream(Convert.FromBase64String(Encoding.ASCII.GetString(data)));
			MemoryStream output = new MemoryStream();
			using (DeflateStream inflate = new DeflateStream(input, CompressionMode.Decompress))
			{
				inflate.CopyTo(output);
			}
			return output.ToArray();
		}
	}
}
