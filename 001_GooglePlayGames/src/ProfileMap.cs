/*
 * Mini-map route store in which ProfileMiniMap keeps one ProfileMiniMapRoad per world and area.
 * setProfile replaces the whole list, and verifyProfile merges new data into it. setRoad appends a
 * single road id to an existing entry.
 */
using System.Collections;

public class ProfileMiniMap
{
	private ArrayList _aRoad;

	public ProfileMiniMap()
	{
	}

	public void setProfile( Hashtable objectData )
	{
		// Null data leaves the current list in place, which is null if nothing has been loaded
		// yet.
		if ( objectData != null ) {
			// 経路情報を持つ
			_aRoad = new ArrayList();
			foreach ( Hashtable roadData in objectData["aRoad"] as ArrayList ) {
				var miniMapRoad = new ProfileMiniMapRoad();
				miniMapRoad.setProfile( roadData );
				_aRoad.Add( miniMapRoad );
			}
		}
	}
	
	public void verifyProfile( Hashtable objectData )
	{
		if ( objectData != null ) {
			// 経路情報を持つ
			foreach ( Hashtable roadData in objectData["aRoad"] as ArrayList ) {
				var miniMapRoad = new ProfileMiniMapRoad();
				miniMapRoad.setProfile( roadData );
				// Entries are matched on world and area. A match is reloaded from the new data,
				// which replaces its road ids.
				var profilMap = getRoadData( miniMapRoad.m_worldId, miniMapRoad.m_areaId );
				if ( profilMap == null ) {
					_aRoad.Add( miniMapRoad ); // 次に見たときに歩いてきた道もミニマップに表示するため今は登録しておく
				} else {
					profilMap.setProfile( roadData );
				}
				
			}
		}
	}

	public void setRoad( AreaRoiuteListParam roadParam )
	{
		// The place must already have a road entry, since the lookup result is used without a null
		// check.
		var road = getRoadData( roadParam.m_place.world, roadParam.m_place.area );
		road.addRoad( roadParam.m_id );
	}

	public ProfileMiniMapRoad getRoadData( int worldId, int areaId )
	{
		// Needs _aRoad to have been set by a setProfile call with non-null data.
		foreach ( ProfileMiniMapRoad road in _aRoad ) {
			if ( road.m_worldId == worldId && road.m_areaId == areaId )
				return road;
		}
		return null;
	}
}

public class ProfileMiniMapRoad
{
	private int _worldId;
	public int m_worldId {
		get { return _worldId; }
	}

	private int _areaId;
	public int m_areaId {
		get { return _areaId; }
	}

	private ArrayList _aRoadId;
	public ArrayList m_aRoadId {
		// Returns a separate shallow copy, so adding to it does not change the stored ids.
		get { return _aRoadId.Clone() as ArrayList; }
	}

	public ProfileMiniMapRoad()
	{
	}

	public void setProfile( Hashtable objectData )
	{
		_worldId = AScomp.toInt( objectData["worldId"] );
		_areaId = AScomp.toInt( objectData["areaId"] );
		_aRoadId = new ArrayList();
		foreach ( int roadId in objectData["aRoadId"] as ArrayList ) {
			_aRoadId.Add( roadId );
		}
	}

	public void addRoad( int roadId )
	{
		_aRoadId.Add( roadId );
	}
}
