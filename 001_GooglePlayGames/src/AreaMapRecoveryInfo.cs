/*
 * Pairs a place id with an area name for the recovery point list. The constructor and setData both
 * overwrite both fields.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapRecoveryInfo
{
	protected int		_placeId;
	protected string	_areaName;

	public AreaMapRecoveryInfo( int placeId, string areaName )
	{
		// The recovery menu's leading entry uses -1 as its place id.
		_placeId	= placeId;
		_areaName	= areaName;
	}

	public int m_placeId { get{ return _placeId; } }
	public string m_areaName { get{ return _areaName; } }

	public void setData( int placeId, string areaName )
	{
		_placeId	= placeId;
		_areaName	= areaName;
	}
}
