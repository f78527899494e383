/*
 * Holds a command code read from script bytecode, plus a read size and error flag that create
 * leaves at 0 and false; clone copies all three fields.
 */
using System;

public class EventScriptCommand
{
	public const int CODE_UNKOWN = -1;

	// 制御コマンド（EventScriptVM._controlExecute; 3 は値を返して終了）
	public const int COMMAND_EX_EXPRESSION = 0;
	public const int COMMAND_EX_IF = 1;
	public const int COMMAND_EX_ELSE = 2;
	public const int COMMAND_EX_EXIT = 4;
	
	private int _code = CODE_UNKOWN;
	private int _readSize = 0;
	private Boolean _bError = false;

	public EventScriptCommand() 
	{
		_code = CODE_UNKOWN;
		_readSize = 0;
		_bError = false;
	}

	/// <summary>
	/// Only the code is set; readSize and the error flag keep their defaults.
	/// </summary>
	static public EventScriptCommand create(int code) 
	{
		EventScriptCommand cmd;
		cmd = new EventScriptCommand();
		cmd._code = code;
		return cmd;
	}
	
	public int m_code
	{
		get{ return _code; }
	}

	public int m_readSize
	{
		get{ return _readSize; }
	}

	public Boolean m_error
	{
		get{ return _bError; }
	}
	
	public void release() 
	{
	}
	
	public EventScriptCommand clone() 
	{
		EventScriptCommand cmd = new EventScriptCommand();
		cmd._code = _code;
		cmd._readSize = _readSize;
		cmd._bError = _bError;
		
		return cmd;
	}
}
