/*
 * Holds an integer id and an argument list, both replaceable through setters; they start as 0 and
 * empty.
 */
using System.Collections;

public class EventScriptParameter
{
	private	int	_id;
	private ArrayList _aArg;
	public EventScriptParameter()
	{
		_id = 0;
		_aArg = new ArrayList();
	}
	public int m_id
	{
		get{return _id;}
		set{_id = value;}
	}
	public ArrayList m_aArg
	{
		get{return _aArg;}
		set{_aArg = value;}
	}
}
