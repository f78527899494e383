/*
 * Adds stream-style reads over a loader's downloaded bytes; they work only while mWww exists, for
 * example inside a COMPLETE handler, because End disposes it right after.
 */
using UnityEngine;
using pumpkin.events;

public class URLStreamArk : URLLoaderArk {
	// ロードしているデータの存在領域
	public uint bytesAvailable {
		get{
			// ロードしていない
			if( mWww.isDone == false ) return 0;
			
			return AScomp.toUint( mWww.bytesDownloaded );
		}
	}
	
	public void readBytes( ByteArray _Bytes ) {
		readBytes( _Bytes, 0 );
	}
	
	public void readBytes( ByteArray _Bytes, uint _Offset ) {
		readBytes( _Bytes, _Offset, 0 );
	}
	
	public void readBytes( ByteArray _Bytes, uint _Offset, uint _Length ) {
		// A length of 0 means the whole buffer, so a zero-byte read cannot be requested.
		if( _Length == 0 ) _Length = AScomp.toUint( mWww.bytes.Length );
		_Bytes.write( _Offset, mWww.bytes, _Length );
	}
}
