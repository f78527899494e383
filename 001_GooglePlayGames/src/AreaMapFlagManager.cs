/*
 * Lazily created single instance that stores area map flag records and world/area info. initialize
 * creates both lists and starts loading map/world_list.xml. The loader callback turns each
 * top-level element into a WorldAreaInfo. Flag records are merged in from Hashtable lists. Lookups
 * scan the lists linearly, and those that find no match return null or an empty list.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaMapFlagManager
{
	protected ArrayList _aFlagData;
	protected ArrayList _aWorldAreaInfo;


	protected bool _bLoadXmlDone;



	public class Blocker
	{
	}

	/// <summary>
	/// The Blocker argument only means that creating an instance needs a Blocker object.
	/// getInstance supplies it.
	/// </summary>
	public AreaMapFlagManager( AreaMapFlagManager.Blocker a )
	{
	}


	static private AreaMapFlagManager _instance = null;
	static public AreaMapFlagManager getInstance()
	{
		// Created on first call. The lists stay null until initialize runs, so initialize must
		// precede any add or lookup.
		if( _instance == null ) _instance = new AreaMapFlagManager( new AreaMapFlagManager.Blocker() );

		return _instance;
	}

	public void initialize()
	{
		_aFlagData			= new ArrayList();
		_aWorldAreaInfo		= new ArrayList();

		_bLoadXmlDone		= false;

		_loadXml();
	}

	/// <summary>
	/// Each key of world, area and flag id is kept once. A repeated key copies only the value onto
	/// the stored record. For example, world 1, area 2, flag 3 sent with value 0 and then with
	/// value 5 leaves one record whose value is 5.
	/// </summary>
	public void setFlagDataFromObj( ArrayList objs )
	{
		foreach( Hashtable obj in objs )
		{
			AreaMapFlagData flagData = new AreaMapFlagData();

			flagData.setObjectData( obj );

			AreaMapFlagData d = getFlagData( flagData.m_worldId, flagData.m_areaId, flagData.m_flagId );

			if( d == null) {
				_aFlagData.Add( flagData );
			} else {
				d.m_value = flagData.m_value;
			}
		}
	}

	/// <summary>
	/// Returns a new list each call, holding the matching records in insertion order. The list is
	/// empty when nothing matches.
	/// </summary>
	public ArrayList getFlagDataArrayByArea( int worldId, int areaId )
	{
		ArrayList aFlagData = new ArrayList();

		foreach( AreaMapFlagData flagData in _aFlagData )
		{
			if( flagData.m_worldId == worldId && flagData.m_areaId == areaId )
			{
				aFlagData.Add( flagData );
			}
		}

		return aFlagData;
	}

	public AreaMapFlagData getFlagData( int worldId, int areaId, int flagId )
	{
		foreach( AreaMapFlagData flagData in _aFlagData )
		{
			if( flagData.m_worldId == worldId && flagData.m_areaId == areaId && flagData.m_flagId == flagId )
			{
				return flagData;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns null until the XML callback has filled the list, as well as when no entry matches.
	/// </summary>
	public WorldAreaInfo getWorldAreaInfo( int worldId, int areaId ) {

		foreach( WorldAreaInfo wai in _aWorldAreaInfo ) {
			if( wai.m_worldId == worldId && wai.m_areaId == areaId ) {
				return wai;
			}
		}

		return null;
	}

	//============================
	//xml読み込み
	//============================
	private void _loadXml()
	{
		_bLoadXmlDone = false;
		XmlLoader loader = new XmlLoader();
		loader.load( "map/world_list.xml", new XmlLoader.CallbackFunc(_cbLoadXml) );
	}

	private void _cbLoadXml( XmlLoader loader )
	{
		XMLNode xml = loader.m_xml;

		// Each child element of the loaded document becomes one WorldAreaInfo, in document order.
		XMLNodeList nodeList = xml.elements();

		foreach( XMLNode worldInfo in nodeList )
		{
			WorldAreaInfo wai = new WorldAreaInfo( worldInfo );
			_aWorldAreaInfo.Add( wai );
		}

		_bLoadXmlDone = true;
	}
}
