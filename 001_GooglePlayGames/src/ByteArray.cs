/*
 * Growable byte buffer with one read/write cursor. It reads and writes bytes, integers, doubles,
 * booleans and length-prefixed UTF-8 strings, with an optional byte order. Data lives in mData,
 * whose capacity checkLength grows in DataUnit steps, while mLength tracks how far data has been
 * written and mPosition is shared by every read and write. Typed writes go through setData and
 * typed reads through getData, which reverse bytes when endian does not match the machine's order.
 * Set replaces everything and rewinds to 0, and the compress methods rebuild the content through
 * Set.
 */
using System;
using System.Collections;

public class ByteArray
{
	/// <summary>
	/// Backing buffer whose Length is capacity, always a multiple of DataUnit, and may exceed
	/// mLength.
	/// </summary>
	private byte[] mData;
	/// <summary>
	/// One cursor serves both reads and writes; the setter does not check it against length.
	/// </summary>
	private uint mPosition;
	/// <summary>
	/// Empty keeps native order; any other value that does not name the machine's own order makes
	/// typed reads and writes reverse their bytes.
	/// </summary>
	private string mEndian;

	//============================================================================
	// コンストラクタ
	//============================================================================
	public ByteArray()
	{
		mEndian = string.Empty;
		mData = null;
		mPosition = 0;
	}

	//============================================================================
	// パブリックメソッド
	//============================================================================
	private static uint DataUnit = 256;

	// データの設定
	public void Set( byte[] _Data )
	{
		// Clearing mData first makes checkLength allocate a fresh buffer sized to the new data
		// rounded up to DataUnit, e.g. 300 bytes get a 512-byte buffer with length 300.
		mData = null;
		mPosition = 0;
		mLength = 0;
		writeDatas( 0, _Data );
	}

	// データの設定
	public void Set( int[] _Data )
	{
		// Each int is cast to a byte, so only values in the byte range keep their value.
		byte[] data = new byte[ _Data.Length ];
		for ( int i = 0; i < _Data.Length; i++ ) {
			data[ i ] = (byte)_Data[ i ];
		}
		Set( data );
	}

	// データの取得
	public byte[] Get()
	{
		// Copies only the first length bytes, leaving out unused capacity.
		byte[] ret = new byte[ length ];
		Array.Copy( mData, 0, ret, 0, length );
		return ret;
	}
	/// <summary>
	/// Returns the backing array itself, so its Length is capacity and changes made through it show
	/// up in this object.
	/// </summary>
	public byte[] bytes
	{
		get { return mData; }
	}

	// データ長
	private uint mLength;
	public int length
	{
		get { return mLength.toInt(); }
		set
		{
			// Growing reserves buffer space through checkLength; shrinking only lowers mLength and
			// leaves the bytes and the cursor as they are.
			if ( value == length ) {
				return;
			}
			checkLength( value.toUint() );
			mLength = value.toUint();
		}
	}

	// データ位置
	public uint position
	{
		get { return mPosition; }
		set { mPosition = value; }
	}

	// エンディアン
	public string endian
	{
		get { return mEndian; }
		set { mEndian = value; }
	}

	// データ読み込み
	public int readByte()
	{
		// Reads a signed byte, so 0xFF becomes -1; indexing past the buffer capacity throws.
		int data = mData[ mPosition ].toInt();
		mPosition++;
		if ( data >= 0x80 ) {
			data -= 0x100;
		}
		return data;
	}
	public uint readUnsignedByte()
	{
		uint data = mData[ mPosition ];
		mPosition++;
		return data;
	}
	public void readBytes( ByteArray _Bytes )
	{
		readBytes( _Bytes, 0, 0 );
	}
	public void readBytes( ByteArray _Bytes, uint _Offset )
	{
		readBytes( _Bytes, _Offset, 0 );
	}
	public void readBytes( ByteArray _Bytes, uint _Offset, uint _Length )
	{
		if ( _Length == 0 ) {
			// A length of 0 means everything from the cursor to length, or nothing if the cursor
			// is already at or past it.
			_Length = ( mPosition < mLength ) ? mLength - mPosition : 0;
		}
		for ( int i = 0; i < _Length; i++ ) {
			// EOF is checked against buffer capacity, not against length.
			if ( mPosition >= mData.Length ) {
				throw( new Exception( "EOFError" ) );
			}
			// Bytes land in the target at its cursor plus _Offset plus i, and the target's cursor
			// is not advanced.
			_Bytes.writeData( _Bytes.position + _Offset + (uint)i, mData[ mPosition ] );
			mPosition++;
		}
	}
	public short readShort()
	{
		byte[] data = getData( 2 );
		short num = BitConverter.ToInt16( data, 0 );
		return num;
	}
	public ushort readUnsignedShort()
	{
		byte[] data = getData( 2 );
		ushort num = BitConverter.ToUInt16( data, 0 );
		return num;
	}
	public int readInt()
	{
		byte[] data = getData( 4 );
		int num = BitConverter.ToInt32( data, 0 );
		return num;
	}
	public uint readUnsignedInt()
	{
		byte[] data = getData( 4 );
		uint num = BitConverter.ToUInt32( data, 0 );
		return num;
	}
	public double readDouble()
	{
		byte[] data = getData( 8 );
		double num = BitConverter.ToDouble( data, 0 );
		return num;
	}
	public bool readBoolean()
	{
		byte[] data = getData( 1 );
		bool num = BitConverter.ToBoolean( data, 0 );
		return num;
	}
	public string readUTF()
	{
		// The 2-byte prefix is reread as unsigned, so a prefix of 0xFFFF means 65535 bytes rather
		// than -1.
		ushort len = (ushort)readShort();
		return readUTFBytes( len );
	}
	public string readUTFBytes( uint _Length )
	{
		byte[] data = new byte[ _Length ];
		for ( int i = 0; i < _Length; i++ ) {
			if ( mPosition >= mData.Length ) {
				throw( new Exception( "EOFError" ) );
			}
			data[ i ] = mData[ mPosition ];
			mPosition++;
		}

		string ret = System.Text.Encoding.UTF8.GetString( data );
		// The decoded text is cut at the first NUL character, so zero-padded fixed-width fields
		// come back without padding.
		for ( int i = 0; i < ret.Length; i++ ) {
			if ( ret[ i ] == 0 ) {
				ret = ret.Substring( 0, i );
				break;
			}
		}
		return ret;
	}
	public Hashtable readObject()
	{
		return new Hashtable();
	}

	// データ書き込み
	public void writeByte( int _Value )
	{
		// Only the low 8 bits are stored, e.g. 0x1FF is written as 0xFF.
		mPosition += writeData( mPosition, (byte)( _Value & 0xff ) );
	}
	public void writeBytes( ByteArray _Bytes )
	{
		writeBytes( _Bytes, 0, 0 );
	}
	public void writeBytes( ByteArray _Bytes, uint _Offset )
	{
		writeBytes( _Bytes, _Offset, 0 );
	}
	public void writeBytes( ByteArray _Bytes, uint _Offset, uint _Length )
	{
		// An offset past the source's data falls back to 0, and a length of 0 or one running past
		// the source is clamped to the rest: source length 10, offset 4, length 0 copies 6 bytes.
		if ( _Offset >= _Bytes.length ) {
			_Offset = 0;
		}
		if ( _Length == 0 || _Length > ( _Bytes.length - _Offset ) ) {
			_Length = _Bytes.length.toUint() - _Offset;
		}
		mPosition += writeDatas( mPosition, _Bytes.bytes, _Length, _Offset );
	}
	public void writeShort( int _Value )
	{
		// Masking keeps the low 16 bits, so 70000 is written as 4464.
		ushort val = (ushort)( _Value & 0xffff );
		byte[] data = System.BitConverter.GetBytes( val );
		setData( data );
	}
	public void writeInt( int _Value )
	{
		byte[] data = System.BitConverter.GetBytes( _Value );
		setData( data );
	}
	public void writeUnsignedInt( uint _Value )
	{
		byte[] data = System.BitConverter.GetBytes( _Value );
		setData( data );
	}
	public void writeDouble( double _Value )
	{
		byte[] data = System.BitConverter.GetBytes( _Value );
		setData( data );
	}
	public void writeBoolean( bool _Value )
	{
		byte[] data = System.BitConverter.GetBytes( _Value );
		setData( data );
	}
	public void writeObject( Hashtable _Obj )
	{
	}
	public void writeUTF( string _Value )
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes( _Value );
		// The prefix holds the UTF-8 byte count, not the character count, and is masked to 16 bits
		// by writeShort.
		writeShort( bytes.Length );
		mPosition += writeDatas( mPosition, bytes );
	}
	public void writeUTFBytes( string _Value )
	{
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes( _Value );
		mPosition += writeDatas( mPosition, bytes );
	}

	// データ圧縮
	public void compress()
	{
		// Works on the first length bytes only, and Set then resets the cursor to 0.
		Set( Compress.ZlibCompress( Get() ) );
	}
	public void uncompress()
	{
		Set( Compress.ZlibDeCompress( Get() ) );
	}
	public void gzip()
	{
		Set( Compress.GZipCompress( Get() ) );
	}
	public void gunzip()
	{
		Set( Compress.GZipDeCompress( Get() ) );
	}

	//============================================================================
	// プライベートメソッド
	//============================================================================
	// データ取得（エンディアン考慮）
	private byte[] getData( uint _Size )
	{
		byte[] ret = new byte[ _Size ];
		// Bytes are kept in order when endian is empty or names the machine's own order, otherwise
		// they are taken from the far end: bytes 01 02 with BIG_ENDIAN on a little-endian machine
		// reach BitConverter as 02 01, so readShort returns 258.
		bool isAsis = ( mEndian == string.Empty || mEndian == Endian.BIG_ENDIAN && BitConverter.IsLittleEndian == false || mEndian == Endian.LITTLE_ENDIAN && BitConverter.IsLittleEndian == true );
		for ( int i = 0; i < _Size; i++ ) {
			int pos;
			if ( isAsis ) {
				pos = ( mPosition + i ).toInt();
			} else {
				pos = ( mPosition + _Size - 1 - i ).toInt();
			}
			// Positions past the buffer read as 0 instead of throwing, and the cursor still
			// advances by _Size.
			if ( pos >= mData.Length ) {
				ret[ i ] = 0;
			} else {
				ret[ i ] = mData[ pos ];
			}
		}
		mPosition += _Size;
		return ret;
	}

	// データ設定（エンディアン考慮）
	private void setData( byte[] _Data )
	{
		// Same order rule as getData; writing the reversed copy stores BitConverter's native bytes
		// in the requested order.
		bool isAsis = ( mEndian == string.Empty || mEndian == Endian.BIG_ENDIAN && BitConverter.IsLittleEndian == false || mEndian == Endian.LITTLE_ENDIAN && BitConverter.IsLittleEndian == true );
		if ( isAsis ) {
			mPosition += writeDatas( mPosition, _Data );
			return;
		}

		int size = _Data.Length;
		byte[] data = new byte[ size ];
		for ( int i = 0; i < size; i++ ) {
			data[ i ] = _Data[ size - 1 - i ];
		}
		mPosition += writeDatas( mPosition, data );
	}

	// １バイトデータの設置
	private uint writeData( uint _Position, byte _Data )
	{
		checkLength( _Position + 1 );
		mData[ _Position ] = _Data;
		// Writing inside existing data leaves length unchanged; only writes past the end extend
		// it.
		if ( mLength < _Position + 1 ) {
			mLength = _Position + 1;
		}
		// Returns the count written so callers can add it to mPosition.
		return 1;
	}

	// 複数データの設置
	private uint writeDatas( uint _Position, byte[] _Data )
	{
		return writeDatas( _Position, _Data, (uint)_Data.Length );
	}
	private uint writeDatas( uint _Position, byte[] _Data, uint _Length, uint _Offset = 0 )
	{
		checkLength( _Position + _Length );
		Array.Copy( _Data, _Offset, mData, _Position, _Length );
		if ( mLength < _Position + _Length ) {
			mLength = _Position + _Length;
		}
		return _Length;
	}

	// データ位置のデータを書き換える
	public void write( uint _Position, int _Data )
	{
		// The write overloads store at an absolute position without moving the cursor, though they
		// can still extend length.
		writeData( _Position, (byte)( _Data & 0xff ) );
	}
	public void write( uint _Position, byte[] _Data, uint _Length )
	{
		writeDatas( _Position, _Data, _Length );
	}

	// データ書き込み後のプレ処理
	private void checkLength( uint _ChkLength )
	{
		uint length = ( mData == null ) ? 0 : mData.Length.toUint();
		// Capacity grows in DataUnit steps until it covers the request, e.g. 256 bytes needing 600
		// become 768; existing bytes are copied into the new buffer.
		while ( length < _ChkLength ) {
			length += DataUnit;
		}
		if ( mData == null ) {
			mData = new byte[ length ];
		} else if ( mData.Length < length ) {
			byte[] newData = new byte[ length ];
			Array.Copy( mData, 0, newData, 0, mData.Length );
			mData = newData;
		}
	}
}
