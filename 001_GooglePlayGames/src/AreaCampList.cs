/*
 * Loads the camp, dungeon and route lists from parameter/areaCampList.xml and looks entries up by
 * id. load starts the read. When XmlLoader calls _cbLoaded, _createObject builds the three lists
 * and isLoaded turns true. The lookups and m_aRouteList must wait for isLoaded, because the lists
 * are null until then.
 */
using System.Collections;

//エリア移動 キャンプ=街

public class AreaCampList
{
	//-----------------------------------
	// メンバー変数
	//-----------------------------------
	bool _bLoad;
	ArrayList _aCampList;
	ArrayList _aDungeonList;

	ArrayList _aRouteList;



	//-----------------------------------
	// コンストラクタ
	//-----------------------------------
	public AreaCampList()
	{
		_bLoad = false;
	}

	// リスト読み込み終了時のコールバック
	private void _cbLoaded(XmlLoader loader) {
		// The lists are built before the loader is released and before the flag is set, so
		// isLoaded never reports true while the lists are missing.
		_createObject( loader.m_xml );
		loader.release();
		_bLoad=true;
	}

	public void load()
	{
		XmlLoader xmlLd = new XmlLoader();
		xmlLd.load( "parameter/areaCampList.xml", _cbLoaded );
	}

	public bool isLoaded()
	{
		return _bLoad;
	}

	public AreaCampListParam getCampParam( int placeId )
	{
		// Returns the first entry whose place id matches, or null if there is none;
		// getDungeonParam and getRoadParam work the same way.
		foreach( AreaCampListParam cl in _aCampList ) {
			if( cl.m_place.m_placeId == placeId ) {
				return cl;
			}

		}
		return null;
	}

	public AreaCampListParam getDungeonParam( int placeId )
	{
		foreach( AreaCampListParam cl in _aDungeonList ) {
			if( cl.m_place.m_placeId == placeId ) {
				return cl;
			}

		}
		return null;
	}

	public AreaRoiuteListParam getRoadParam( int roadId )
	{
		foreach( AreaRoiuteListParam cl in _aRouteList ) {
			if( cl.m_id == roadId ) {
				return cl;
			}

		}
		return null;
	}

	public ArrayList m_aRouteList {
		get {
			// Shallow copy: callers may change the list, but its entries are shared.
			return _aRouteList.Clone() as ArrayList;
		}
	}

	/*
	 * XML->エリアリストのオブジェクト取得
	 * */
	private void _createObject( XMLNode xml)
	{
		XMLNodeList	camps = xml.elements("camp");
		int n = camps.length();
		_aCampList = new ArrayList();
		// The loop runs from 1 to n and reads index i-1, which covers nodes 0 to n-1 in XML order.
		for(int i=1; i<=n; i++){
			_aCampList.Add( new AreaCampListParam( camps.xml(i-1) ) );
		}

		XMLNodeList dungeons = xml.elements("dungeon");
		n = dungeons.length();
		_aDungeonList = new ArrayList();
		for(int i=1; i<=n; i++){
			_aDungeonList.Add( new AreaCampListParam( dungeons.xml(i-1) ) );
		}

		XMLNodeList	routes = xml.elements("route");
		n = routes.length();
		_aRouteList = new ArrayList();
		for(int i=1; i<=n; i++){
			_aRouteList.Add( new AreaRoiuteListParam( routes.xml(i-1) ) );
		}
	}

}

public class AreaCampListParam
{
	protected PlaceSpec _place;
	protected string _name;

	public AreaCampListParam(XMLNode xml)
	{
		// The place is resolved through PlaceSpec.getSpecFromId from the numeric "id" attribute,
		// so only the spec is kept, not the raw id.
		_place = PlaceSpec.getSpecFromId( AScomp.toInt( xml.attribute("id")) );
		_name = AScomp.toString(xml.attribute("name"));
	}

	public PlaceSpec m_place
	{
		get{ return _place; }
	}
	public string m_name
	{
		get{ return _name; }
	}
}
