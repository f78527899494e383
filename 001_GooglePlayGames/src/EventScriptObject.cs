/// <summary>
/// Represents one token of event-script byte code as a tagged value. _code picks which field
/// counts: an operator number, an integer or string literal, or a register index that is read and
/// written through EventScriptVM's static register functions. Objects come from the Create
/// factories, which also store the token's read size, and EventScriptObjectStack keeps clones of
/// them. Reads and writes on the wrong kind set the error flag and do not throw.
/// </summary>
public class EventScriptObject
{
	/// <summary>
	/// Codes 1 to 4 are operands; isReadable, isWritable, isInteger and isString test for these
	/// values.
	/// </summary>
	public const int CODE_UNKNOWN = -1;
	public const int CODE_OPERATOR = 0;
	public const int CODE_INTEGER_LITERAL = 1;
	public const int CODE_STRING_LITERAL = 2;
	public const int CODE_INTEGER_REGISTER = 3;
	public const int CODE_STRING_REGISTER = 4;

	// Operator tokens of the byte code (EventScriptByteCode.readObject reads 0-18, 23, 24 and 26 as
	// operators; 19-22 are the literal and register tokens). The expression code is postfix, so an
	// opening parenthesis (25) never appears; the last four are not evaluated.
	public const int OPERATOR_ASSIGN = 0;
	public const int OPERATOR_ADD = 1;
	public const int OPERATOR_SUB = 2;
	public const int OPERATOR_MUL = 3;
	public const int OPERATOR_DIV = 4;
	public const int OPERATOR_REM = 5;
	public const int OPERATOR_BIT_AND = 6;
	public const int OPERATOR_BIT_OR = 7;
	public const int OPERATOR_BIT_XOR = 8;
	public const int OPERATOR_LOGIC_NOT = 9;
	public const int OPERATOR_LOGIC_AND = 10;
	public const int OPERATOR_LOGIC_OR = 11;
	public const int OPERATOR_EQ = 12;
	public const int OPERATOR_NE = 13;
	public const int OPERATOR_LT = 14;
	public const int OPERATOR_GT = 15;
	public const int OPERATOR_LE = 16;
	public const int OPERATOR_GE = 17;
	public const int OPERATOR_SEMICOLON = 18;
	public const int OPERATOR_COMMAND = 23;
	public const int OPERATOR_MESSAGE = 24;
	public const int OPERATOR_PARENTHESIS_END = 26;
	public const int OPERATOR_LEA = 27;
	public const int OPERATOR_NUM_DEC = 28;
	public const int OPERATOR_NUM_INC = 29;
	public const int OPERATOR_VAR_FORCE = 30;
	
	/// <summary>
	/// _index stays -1 unless the object is a register, and _integer, _string and _operator keep
	/// their defaults when unused.
	/// </summary>
	private int _code;
	private int _integer;
	private string _string;
	private int _index;
	private int _operator;
	private int _readSize;
	private bool _bError;
	
	
	public EventScriptObject()
	{
		_code = CODE_UNKNOWN;
		_integer = 0;
		_string = string.Empty;
		_index = -1;
		
		_operator = 0;
		_readSize = 0;
		
		_bError = false;
	}
	/// <summary>
	/// readSize is stored as given and exposed through m_readSize.
	/// </summary>
	public static EventScriptObject CreateOperator(int value, int readSize)
	{
		EventScriptObject esObj = new EventScriptObject();
		esObj._code = CODE_OPERATOR;
		esObj._operator = value;
		esObj._readSize = readSize;
		return esObj;
	}
	public static EventScriptObject CreateIntegerLiteral(int value, int readSize)
	{
		EventScriptObject esObj = new EventScriptObject();
		esObj._code = CODE_INTEGER_LITERAL;
		esObj._integer = value;
		esObj._readSize = readSize;
		return esObj;
	}
	public static EventScriptObject CreateStringLiteral(string value, int readSize)
	{
		EventScriptObject esObj = new EventScriptObject();
		esObj._code = CODE_STRING_LITERAL;
		esObj._string = value;
		esObj._readSize = readSize;
		return esObj;
	}
	public static EventScriptObject CreateIntegerRegister(int index, int readSize)
	{
		EventScriptObject esObj = new EventScriptObject();
		esObj._code = CODE_INTEGER_REGISTER;
		esObj._index = index;
		esObj._readSize = readSize;
		return esObj;
	}
	public static EventScriptObject CreateStringRegister(int index, int readSize)
	{
		EventScriptObject esObj = new EventScriptObject();
		esObj._code = CODE_STRING_REGISTER;
		esObj._index = index;
		esObj._readSize = readSize;
		return esObj;
	}
	public int m_readSize
	{
		get {return _readSize;}
	}
	public bool m_error
	{
		get {return _bError;}
	}
	public int m_operator
	{
		get { return _operator; }
	}
	
	public void release()
	{
	}
	/// <summary>
	/// Copies every field; sharing the string is harmless because strings are immutable.
	/// </summary>
	public EventScriptObject clone()
	{
		EventScriptObject esObj = new EventScriptObject();
		esObj._code = this._code;
		esObj._integer = this._integer;
		esObj._string = this._string;
		esObj._index = this._index;
		
		esObj._operator = this._operator;
		esObj._readSize = this._readSize;
		esObj._bError = this._bError;
		return esObj;
	}
	
	/// <summary>
	/// Literals are readable only, registers are readable and writable, and operators and unknown
	/// objects are neither.
	/// </summary>
	public bool isReadable()
	{
		switch (_code)
		{
			case CODE_INTEGER_LITERAL: return true;
			case CODE_STRING_LITERAL:	return true;
			case CODE_INTEGER_REGISTER: return true;
			case CODE_STRING_REGISTER: return true;
		}
		return false;
	}
	public bool isWritable()
	{
		switch (_code)
		{
			case CODE_INTEGER_REGISTER: return true;
			case CODE_STRING_REGISTER: return true;
		}
		return false;
	}
	public bool isInteger()
	{
		switch (_code)
		{
			case CODE_INTEGER_LITERAL: return true;
			case CODE_INTEGER_REGISTER: return true;
		}
		return false;
	}
	public bool isString()
	{
		switch (_code)
		{
			case CODE_STRING_LITERAL: return true;
			case CODE_STRING_REGISTER: return true;
		}
		return false;
	}
	public bool isOperator()
	{
		if (_code == CODE_OPERATOR) return true;
		return false;
	}
	/// <summary>
	/// A literal returns its stored value. A register reads through the VM; the flag is handed over
	/// by value, so a register read leaves _bError as it was. Any other code sets the error flag and
	/// returns 0.
	/// </summary>
	public int ReadIntger()
	{
		if (_code == CODE_INTEGER_LITERAL)
		{
			return _integer;
		}
		else if (_code == CODE_INTEGER_REGISTER)
		{
			int t = EventScriptVM.ReadIntgerRegister(_index, _bError);
			return t;
		}
		
		_bError = true;
		return 0;
	}
	/// <summary>
	/// _bError takes the VM's return value, and that same value is returned. A target that is not
	/// an integer register sets and returns true, the flag m_error reports.
	/// </summary>
	public bool WriteIntger(int value)
	{
		if (_code == CODE_INTEGER_REGISTER)
		{
			_bError = EventScriptVM.WriteIntgerRegister(_index, value);
		}
		else
		{
			_bError = true;
		}
		return _bError;
	}
	/// <summary>
	/// Same pattern as ReadIntger: a literal returns its value, a register reads through the VM
	/// with the flag passed by value, and anything else sets the error flag and returns an empty
	/// string.
	/// </summary>
	public string ReadString()
	{
		if (_code == CODE_STRING_LITERAL)
		{
			return _string;
		}
		else if (_code == CODE_STRING_REGISTER)
		{
			string t = EventScriptVM.ReadStringRegister(_index, _bError);
			return t;
		}
		
		_bError = true;
		return string.Empty;
	}
	/// <summary>
	/// Mirrors WriteIntger for string registers.
	/// </summary>
	public bool WriteString(string value)
	{
		if (_code == CODE_STRING_REGISTER)
		{
			_bError = EventScriptVM.WriteStringRegister(_index, value);
		}
		else
		{
			_bError = true;
		}
		return _bError;
	}
};
