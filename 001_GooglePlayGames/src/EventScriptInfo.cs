/*
 * Bundles an event ID, a trigger ID and a parameter list, all settable through properties.
 */
using System.Collections;

public class EventScriptInfo 
{
	private uint _eventID;
	private int _triggerID;
	private ArrayList _aParameters;
	
	public EventScriptInfo( uint eventID, int triggerID, ArrayList aParameters ) 
	{
		// The event ID passes through ASutil.IntToUInt before it is stored.
		_eventID = ASutil.IntToUInt(eventID);
		_triggerID = triggerID;
		_aParameters = aParameters;
	}
	
	public uint m_eventID
	{
		get{ return _eventID; }
		set{ _eventID = value; }
	}
	public int m_triggerID
	{
		get{ return _triggerID; }
		set{ _triggerID = value; }
	}
	public ArrayList m_aParameters
	{
		get{ return _aParameters; }
		set{ _aParameters = value; }
	}
	
	/// <summary>
	/// Only the parameter list reference is dropped; both IDs keep their values.
	/// </summary>
	public void release() 
	{
		_aParameters = null;
	}
	
	/// <summary>
	/// The copy shares the same parameter list, so changes to that list show in both objects.
	/// </summary>
	public EventScriptInfo clone() 
	{
		return new EventScriptInfo( this._eventID, this._triggerID, this._aParameters );
	}
}
