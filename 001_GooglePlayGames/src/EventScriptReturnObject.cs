/// <summary>
/// Carries a status id and a boxed integer or string value, such as the object
/// EventScriptManager.wakeup passes to the VM. The constant pairs share values, so ID_OK equals
/// ID_SUCCEED and ID_NG equals ID_FAILED.
/// </summary>
public class EventScriptReturnObject
{
	public const int ID_OK = 0;
	public const int ID_NG = 1;
	
	public const int ID_SUCCEED = 0;
	public const int ID_FAILED = 1;
	private int _id;
	private object _value;
	
	public EventScriptReturnObject()
	{
		_id = ID_OK;
		_value = null;
	}
	
	public static EventScriptReturnObject CreateInteger(int value)
	{
		EventScriptReturnObject esObj = new EventScriptReturnObject();
		esObj._id = ID_OK;
		esObj._value = value;
		return esObj;
	}
	
	public static EventScriptReturnObject CreateString(string value)
	{
		EventScriptReturnObject esObj = new EventScriptReturnObject();
		esObj._id = ID_OK;
		esObj._value = value;
		return esObj;
	}
	
	public int m_id
	{
			get {return _id;}
			set {_id = value;}
	}
	public object m_value
	{
			get {return _value;}
			set {_value = value;}
	}
	public bool isInteger()
	{
		if ((_value != null) && (_value is int))
		{
			return true;
		}
		return false;
	}
	public bool isString()
	{
		if ((_value != null) && (_value is string))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Converts through AScomp.toInt without checking isInteger; readString returns null when the
	/// value is not a string.
	/// </summary>
	public int readInteger()
	{
		return AScomp.toInt(_value);
	}
	public string readString()
	{
		return _value as string;
	}
	/// <summary>
	/// Shallow copy: the boxed value is shared, not duplicated.
	/// </summary>
	public EventScriptReturnObject clone()
	{
		EventScriptReturnObject esObj = new EventScriptReturnObject();
		esObj._id = _id;
		esObj._value = _value;
		return esObj;
	}
}
