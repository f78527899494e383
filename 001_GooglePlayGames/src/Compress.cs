/*
 * Compresses and decompresses byte arrays in memory with Ionic.Zlib, in zlib or gzip format,
 * defaulting to best compression. Each call builds its own streams, so no state is shared between
 * calls.
 */
using System.IO;
using Ionic.Zlib;

public static class Compress
{
	public static byte[] ZlibCompress( byte[] _Data )
	{
		return ZlibCompress( _Data, CompressionLevel.BestCompression );
	}
	public static byte[] ZlibCompress( byte[] _Data, CompressionLevel _Opt )
	{
		MemoryStream ms = new MemoryStream();
		// The true argument leaves ms open after z.Close, which must run before ToArray so the
		// final compressed block is written.
		ZlibStream z = new ZlibStream( ms, CompressionMode.Compress, _Opt, true );
		CopyStream( new MemoryStream( _Data ), z );
		z.Close();
		return ms.ToArray();
	}
	public static byte[] ZlibDeCompress( byte[] _Data )
	{
		MemoryStream ms = new MemoryStream();
		// Decompression here works by writing: compressed bytes pushed into z come out
		// decompressed in ms.
		ZlibStream z = new ZlibStream( ms, CompressionMode.Decompress, true );
		CopyStream( new MemoryStream( _Data ), z );
		z.Close();
		return ms.ToArray();
	}

	public static byte[] GZipCompress( byte[] _Data )
	{
		return GZipCompress( _Data, CompressionLevel.BestCompression );
	}
	public static byte[] GZipCompress( byte[] _Data, CompressionLevel _Opt )
	{
		MemoryStream ms = new MemoryStream();
		GZipStream gzip = new GZipStream( ms, CompressionMode.Compress, _Opt, true );
		CopyStream( new MemoryStream( _Data ), gzip );
		gzip.Close();
		return ms.ToArray();
	}
	public static byte[] GZipDeCompress( byte[] _Data )
	{
		// byte配列からの読み込み用ストリームを作成
		MemoryStream ms = new MemoryStream( _Data );

		// GZipStreamを作成
		GZipStream gzt = new GZipStream( ms, CompressionMode.Decompress, true );

		// 読み込んだGZipのデータを展開
		MemoryStream reader = new MemoryStream();
		byte[] buf = new byte[ 1024 ];
		// Unlike the zlib path, gzip data is decompressed by reading from a stream over the input,
		// 1024 bytes at a time until Read returns 0.
		int s = gzt.Read( buf, 0, buf.Length );
		while ( s > 0 ) {
			reader.Write( buf, 0, s );
			s = gzt.Read( buf, 0, buf.Length );
		}
		reader.Flush();

		gzt.Close();

		// 結果を返す
		return reader.ToArray();
	}

	private static void CopyStream( Stream _Src, Stream _Dest )
	{
		// Copies in 1024-byte chunks until Read returns 0, then flushes the destination.
		byte[] buff = new byte[ 1024 ];
		int s = _Src.Read( buff, 0, buff.Length );
		while ( s > 0 ) {
			_Dest.Write( buff, 0, s );
			s = _Src.Read( buff, 0, buff.Length );
		}
		_Dest.Flush();
	}
}
