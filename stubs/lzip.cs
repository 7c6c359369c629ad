// A plain stand-in for the compression plug-in's gzip calls, written for this project on
// System.IO.Compression. Results are byte counts (> 0) or a negative error.
using System;
using System.IO;
using System.IO.Compression;

public static class lzip {
	/// <summary>
	/// Compresses _in into _out; returns the bytes written, or -1 when _out is too small.
	/// </summary>
	public static int gzip(byte[] _in, byte[] _out, int _level, bool _header, bool _trailer) {
		MemoryStream ms = new MemoryStream();
		using (GZipStream gz = new GZipStream(ms, _level <= 1 ? CompressionLevel.Fastest : CompressionLevel.Optimal, true))
			gz.Write(_in, 0, _in.Length);
		if (ms.Length > _out.Length) return -1;
		Buffer.BlockCopy(ms.GetBuffer(), 0, _out, 0, (int)ms.Length);
		return (int)ms.Length;
	}

	/// <summary>
	/// The uncompressed size from the stream's trailer (its last four bytes), or 0 when the data is
	/// not a gzip stream.
	/// </summary>
	public static int gzipUncompressedSize(byte[] _in) {
		if (_in.Length < 18 || _in[0] != 0x1f || _in[1] != 0x8b) return 0;
		return BitConverter.ToInt32(_in, _in.Length - 4);
	}

	/// <summary>
	/// Decompresses _in into _out; returns the bytes written, -1 for a damaged stream, -2 when _out
	/// is too small.
	/// </summary>
	public static int unGzip(byte[] _in, byte[] _out, bool _header, bool _trailer) {
		try {
			using (GZipStream gz = new GZipStream(new MemoryStream(_in), CompressionMode.Decompress)) {
				int total = 0, n;
				while (total < _out.Length && (n = gz.Read(_out, total, _out.Length - total)) > 0) total += n;
				if (gz.ReadByte() >= 0) return -2;
				return total > 0 ? total : -1;
			}
		}
		catch (InvalidDataException) {
			return -1;
		}
	}
}
