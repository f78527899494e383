/*
 * One flag record keyed by world, area and flag id, with an int value. setObjectData fills all
 * four fields from a Hashtable through AScomp.toInt.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapFlagData
{
	protected int _worldId;
	protected int _areaId;
	protected int _flagId;
	protected int _value;



	public AreaMapFlagData() {
	}

	public void release () {

	}

	public void setObjectData( Hashtable obj )
	{
		_worldId = AScomp.toInt( obj[ "worldId" ]);
		_areaId  = AScomp.toInt( obj[ "areaId" ]);
		_flagId  = AScomp.toInt( obj[ "flagId" ]);
		_value   = AScomp.toInt( obj[ "value" ]);
	}

	public int m_worldId { get{ return _worldId; } }
	public int m_areaId { get{ return _areaId; } }
	public int m_flagId { get{ return _flagId; } }
	/// <summary>
	/// The value is the only writable property, so AreaMapFlagManager can update a record in place
	/// when a newer entry arrives for the same key.
	/// </summary>
	public int m_value { get{ return _value; } set{ _value = value; } }
}
