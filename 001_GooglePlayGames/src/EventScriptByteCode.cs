/*
 * Holds one compiled event script in a little-endian byte buffer and reads it like a cursor:
 * fixed-width unsigned values, 16-bit command codes, and tagged operands turned into
 * EventScriptObject values. The buffer comes either straight from the constructor or
 * asynchronously through ResourceManager, with status moving from idle to loading to done. Both
 * paths end in _checkHedder, which parses the header, collects the 16-bit entries stored at the
 * header's size offset, and puts the cursor back just past the header.
 */
using System;
using System.Collections;

public class EventScriptByteCode 
{
	/// <summary>
	/// Load states: only idle accepts a new load, and only loading accepts the completion callback.
	/// </summary>
	private const int _STATUS_IDLE		= 0;
	private const int _STATUS_LOADING	= 1;
	private const int _STATUS_DONE		= 2;
	private const int _STATUS_ERROR		= 3;

	/// <summary>
	/// Token bytes for operands; operators use the other values listed in readObject.
	/// </summary>
	private const int _TOKEN_INTEGER_LITERAL	= 19;
	private const int _TOKEN_STRING_LITERAL		= 20;
	private const int _TOKEN_INTEGER_REGISTER	= 21;
	private const int _TOKEN_STRING_REGISTER	= 22;

	private int _status = _STATUS_IDLE;
	private string _strFilename;
	private string _strFullPath;
	private uint _hashID;
	private ByteArray _byteArray = null;
	private EventScriptFileHeader _fileHeader = null;
	private ArrayList _aSeList = null;

	/// <summary>
	/// With no bytes the object stays idle until loadFile is called; with bytes it copies them,
	/// parses the header and is done at once, without going through ResourceManager.
	/// </summary>
	public EventScriptByteCode( ByteArray byteArray = null, string filename = null, uint hashID = 0 )
	{
		if( byteArray == null )
		{
			_status = _STATUS_IDLE;
			_strFilename = String.Empty;
			_strFullPath = String.Empty;
			_hashID = 0;
			_byteArray = null;
			_fileHeader = null;
		}
		else
		{
			DebugUtil.assert( byteArray.length > 0, "EventScriptByteCode.as:55" );
			
			_byteArray = new ByteArray();
			byteArray.readBytes( _byteArray, 0, AScomp.toUint(byteArray.length) );
			_byteArray.endian = "littleEndian";
			
			_checkHedder();
			
			_status = _STATUS_DONE;
			
			_strFilename = filename;
			_strFullPath = String.Empty;
			_hashID = hashID;
		}
	}
	
	public ArrayList m_aSeList
	{
		// Returns a shallow copy, so callers adding or removing entries don't change the stored
		// list.
		get{ return _aSeList.Clone() as ArrayList; }
	}

	public string m_strFilename
	{
		get{ return _strFilename; }
	}

	public uint m_hashID
	{
		get{ return _hashID; }
	}
	
	/// <summary>
	/// Setting the status back to idle also makes a pending load callback do nothing, because the
	/// callback checks for the loading status.
	/// </summary>
	public void release() 
	{
		_status = _STATUS_IDLE;
		_strFilename = String.Empty;
		_strFullPath = String.Empty;
		_hashID = 0;
		_byteArray = null;
		_fileHeader = null;
	}
	
	public Boolean isLoadDone()
	{
		if( _status == _STATUS_DONE ) return true;
		return false;
	}
	
	public Boolean loadFile( string filename, uint hashID = 0 ) 
	{
		return _loadFile( "quest/script/", filename, hashID);
	}

	/// <summary>
	/// Returns false without starting a load unless the object is idle, so a second request for the
	/// same object is refused.
	/// </summary>
	private Boolean _loadFile( string path, string filename, uint hashID ) 
	{
		if( _status == _STATUS_IDLE ) 
		{
			string fullpath = path + filename;
			_strFilename = filename;
			_strFullPath = fullpath;
			_hashID = hashID;
			_status = _STATUS_LOADING;
			ResourceManager.getInstance().load( fullpath, _loadFinshCallBack, null, false );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Ignores the result unless a load is still pending; the bytes are fetched again by the full
	/// path stored when the load started.
	/// </summary>
	private void _loadFinshCallBack( ResourceManager.IResourceLoader cevent ) 
	{
		if( cevent != null && _status == _STATUS_LOADING ) 
		{
			_status = _STATUS_DONE;
			
			_byteArray = new ByteArray();
			_byteArray.Set(ResourceManager.getInstance().createBytes(_strFullPath));
			// Little-endian must be set before _checkHedder, since the header fields and list
			// entries are multi-byte reads.
			_byteArray.endian = "littleEndian";
			_byteArray.position = 0;
			
			_checkHedder();
		}
	}
	
	/// <summary>
	/// The header's size field gives the offset of a count byte followed by that many 16-bit
	/// entries; for a count of 2 this reads 1 + 2 × 2 = 5 bytes.
	/// </summary>
	private void _checkHedder() 
	{
		bool ret;
		
		// ヘッダーのチェック
		_fileHeader = new EventScriptFileHeader();
		ret = _fileHeader.read( _byteArray );
		DebugUtil.assert( ret == true, "EventScriptByteCode:_checkHedder" );

		uint save_pos = _byteArray.position;
		_byteArray.position = AScomp.toUint(_fileHeader.m_size);
		
		// シーン作成命令リストの読み込み
		int count = readBYTE();
		_aSeList = new ArrayList();
		for( int i = 0; i < count; ++i ) 
		{
			_aSeList.Add(readWORD());
		}
		
		// Restoring the position leaves the cursor right after the 16-byte header, where execution
		// starts reading.
		_byteArray.position = save_pos;
	}
	public int getFilePointer() 
	{
		if( _byteArray == null ) 
		{
			DebugUtil.assert(false,"EventScriptByteCode.as:160");
			return -1;
		}
		return AScomp.toInt(_byteArray.position);
	}
	/// <summary>
	/// Clamps into 0..length: with a length of 100, a request of 150 gives 100 and -5 gives 0; the
	/// clamped position is returned.
	/// </summary>
	public int setFilePointer( int position ) 
	{
		if( _byteArray == null ) 
		{
			DebugUtil.assert(false,"EventScriptByteCode.as:172");
			return -1;
		}
		
		if( position < 0 ) 
		{
			position = 0;
		} 
		else if( position >= _byteArray.length ) 
		{
			position = _byteArray.length;
		}
		_byteArray.position = AScomp.toUint(position);
		
		return AScomp.toInt(_byteArray.position);
	}
	/// <summary>
	/// Same clamping as setFilePointer, applied to the current position plus a signed offset.
	/// </summary>
	public int seekFilePointer( int offset ) 
	{
		if( _byteArray == null ) 
		{
			DebugUtil.assert(false,"EventScriptByteCode.as:187");
			return -1;
		}

		int position = (int)_byteArray.position;
		position += offset;
		if( position < 0 ) 
		{
			position = 0;
		} 
		else if( position >= _byteArray.length ) 
		{
			position = _byteArray.length;
		}
		_byteArray.position = AScomp.toUint(position);
		
		return (int)_byteArray.position;
	}
	/// <summary>
	/// The peek methods read one value and then restore the saved position, so the cursor doesn't
	/// move.
	/// </summary>
	public int peekBYTE() 
	{
		DebugUtil.assert( (_byteArray.position + 1) <= _byteArray.length,"EventScriptByteCode.as:203" );
		uint func_position = _byteArray.position;
		int value = AScomp.toInt(_byteArray.readUnsignedByte());
		_byteArray.position = func_position;
		
		return value;
	}
	public int peekWORD() 
	{
		DebugUtil.assert( (_byteArray.position + 2) <= _byteArray.length,"EventScriptByteCode.as:213" );
		uint func_position = _byteArray.position;
		int value = _byteArray.readUnsignedShort();
		_byteArray.position = func_position;
		
		return value;
	}
	public int peekDWORD() 
	{
		DebugUtil.assert( (_byteArray.position + 4) <= _byteArray.length,"EventScriptByteCode.as:223" );
		uint func_position = _byteArray.position;
		int value = AScomp.toInt(_byteArray.readUnsignedInt());
		_byteArray.position = func_position;
		
		return value;
	}
	/// <summary>
	/// The read methods advance the cursor by the width of the value read: 1, 2 or 4 bytes.
	/// </summary>
	public int readBYTE() 
	{
		DebugUtil.assert( (_byteArray.position + 1) <= _byteArray.length,"EventScriptByteCode.as:233" );
		int value = AScomp.toInt(_byteArray.readUnsignedByte());
		
		return value;
	}
	public int readWORD() 
	{
		DebugUtil.assert( (_byteArray.position + 2) <= _byteArray.length,"EventScriptByteCode.as:241" );
		int value = _byteArray.readUnsignedShort();

		return value;
	}
	public int readDWORD() 
	{
		DebugUtil.assert( (_byteArray.position + 4) <= _byteArray.length,"EventScriptByteCode.as:249" );
		int value = AScomp.toInt(_byteArray.readUnsignedInt());
		
		return value;
	}
	
	/// <summary>
	/// Reads a 2-byte command code; the command's read size stays 0 because create doesn't set it.
	/// </summary>
	public EventScriptCommand readCommand() 
	{
		DebugUtil.assert( (_byteArray.position + 2) <= _byteArray.length, "EventScriptByteCode.as:259" );
		EventScriptCommand cmd = null;
		int value = _byteArray.readUnsignedShort();
		cmd = EventScriptCommand.create( value );
		return cmd;
	}

	/// <summary>
	/// Each operand starts with a one-byte token ID, and readSize counts that byte plus its
	/// payload, so callers know how far the cursor moved.
	/// </summary>
	public EventScriptObject readObject()
	{
		String _stringValue = String.Empty;
		int integerValue;
		int startPosition = AScomp.toInt(_byteArray.position);
		int readSize;
		EventScriptObject obj = null;
		int tokenID = AScomp.toInt(_byteArray.readUnsignedByte());
		switch( tokenID ) 
		{
		// integer literal
		case _TOKEN_INTEGER_LITERAL:
			integerValue = _byteArray.readInt();
			// One token byte plus a 4-byte integer gives a read size of 5.
			readSize = AScomp.toInt(_byteArray.position) - startPosition;
			obj = EventScriptObject.CreateIntegerLiteral( integerValue, readSize );
			break;

		// string literal
		case _TOKEN_STRING_LITERAL:
			int length = 0;
			// Scans up to and including the zero terminator, counting bytes, then rewinds and
			// reads that many bytes as UTF-8; for "AB" followed by 0, length is 3 and readSize is
			// 4.
			while( true )
			{
				int charValue = _byteArray.readByte();
				length++;
				if( charValue == 0 )
				{
					break;
				}
			}
			_byteArray.position = AScomp.toUint(_byteArray.position - length);
			_stringValue = _byteArray.readUTFBytes(AScomp.toUint(length));
			readSize = AScomp.toInt(_byteArray.position) - startPosition;
			obj = EventScriptObject.CreateStringLiteral( _stringValue, readSize );
			break;

		// integer register
		case _TOKEN_INTEGER_REGISTER:
			integerValue = _byteArray.readByte();
			// Registers carry a one-byte index, so readSize is 2.
			readSize = AScomp.toInt(_byteArray.position) - startPosition;
			obj = EventScriptObject.CreateIntegerRegister( integerValue, readSize );
			break;

		// string register
		case _TOKEN_STRING_REGISTER:
			integerValue = _byteArray.readByte();
			readSize = AScomp.toInt(_byteArray.position) - startPosition;
			obj = EventScriptObject.CreateStringRegister( integerValue, readSize );
			break;

		// operator
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 13:
		case 14:
		case 15:
		case 16:
		case 17:
		case 18:
		case 23:
		case 24:
		case 26:
			// Operators have no payload, so readSize is 1.
			readSize = AScomp.toInt(_byteArray.position) - startPosition;
			obj = EventScriptObject.CreateOperator( tokenID, readSize );
			break;

		//	エラー
		default:
			// Any other token ID returns null and leaves the cursor one byte past the token.
			DebugUtil.assert(false,"EventScriptByteCode.as:353");
			return null;
		}
			
		return obj;
	}
}
