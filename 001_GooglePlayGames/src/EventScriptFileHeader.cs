/*
 * Parses the 16-byte script header: four little-endian-read unsigned integers, an ID, a size and
 * two reserved values. EventScriptByteCode uses the size as the offset of the 16-bit entry list
 * that follows the header.
 */
using System;

public class EventScriptFileHeader
{
	public const int STRUCT_BYTE_SIZE = 16;
	public const int ID = 0x2053424D;	// "MBS "

	private uint _id;
	private uint _size;
	private uint _reserved1;
	private uint _reserved2;
	private int _readSize;

	public EventScriptFileHeader() 
	{
		_id = 0;
		_size = 0;
		_reserved1 = 0;
		_reserved2 = 0;
		_readSize = 0;
	}
	
	public uint m_id 
	{
		get{ return _id; }
	}
	
	public uint m_size
	{
		get{ return _size; }
	}

	public int m_readSize
	{
		get{ return _readSize; }
	}

	public void release() 
	{
	}
	
	public EventScriptFileHeader colone() 
	{
		EventScriptFileHeader instance = new EventScriptFileHeader(); 
		instance._id = _id;
		instance._size = _size;
		instance._reserved1 = _reserved1;
		instance._reserved2 = _reserved2;
		instance._readSize = _readSize;
		return instance;
	}
	
	/// <summary>
	/// The ID check is only an assertion and doesn't change the result; false is returned only when
	/// the position didn't move by exactly the 16 bytes counted, for example if a read didn't
	/// advance the cursor.
	/// </summary>
	public Boolean read(ByteArray byteArray) 
	{
		// Saving the start position lets the actual advance be compared with the counted size.
		uint func_position = byteArray.position;
		_readSize = 0;
		
		this._id = byteArray.readUnsignedInt();
		_readSize += 4;
		DebugUtil.assert( _id == ID,"EventScriptFileHeader.as:80" );
		
		this._size = byteArray.readUnsignedInt();
		_readSize += 4;
		this._reserved1 = byteArray.readUnsignedInt();
		_readSize += 4;
		this._reserved2 = byteArray.readUnsignedInt();
		_readSize += 4;
		
		uint readSize = byteArray.position - func_position;
		if( readSize != _readSize ) 
		{
			return false;
		}
		
		return true;
	}
}
