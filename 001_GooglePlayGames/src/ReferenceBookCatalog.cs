/*
 * Builds the monster reference book list from server data and every species flagged for the book,
 * then keeps a filtered and sorted view of it. create fills _aMons once, and update rebuilds
 * _aSelect from _aMons through ReferenceBookFilter and then ReferenceBookSort. setFilter, setSort
 * and setNotHatena each change one setting and call update. Every index and size query reads
 * _aSelect, so an index stays valid only until the next update. The sort choice is read from and
 * written to SavedSetting slot 4.
 */
using System.Collections;

//
// 図鑑用データカタログクラス
//
public class ReferenceBookCatalog
{
	//
	// コンストラクタ
	//
	public ReferenceBookCatalog( ReferenceBookCatalog.Blocker blocker )
	{
		_aMons = new ArrayList();
		_aSelect = new ArrayList();

		Hashtable aChecked = new Hashtable();
		aChecked.Add( "aMonsId", new ArrayList() );
		aChecked.Add( "aItemCategory", new ArrayList() );
		aChecked.Add( "aItemId", new ArrayList() );
		_oChecked = aChecked;

		// Restores the last sort choice; setSort writes to the same slot 4, so the two numbers
		// must agree.
		_sortId = (SavedSetting.getInstance().getSort( 4 ));
	}
	
	//
	// 生成
	//
	public static ReferenceBookCatalog create( Hashtable response, 
		ZoneListXmlManager zoneListXml, ReferenceBookXmlManager referenceBookXml )
	{
		ReferenceBookCatalog self = new ReferenceBookCatalog( new ReferenceBookCatalog.Blocker() );
		
		ArrayList aMonsFromServer = new ArrayList();
		aMonsFromServer.AddRange( response["aMons"] as ArrayList );
		
		int lastReferedIdx	= AScomp.toInt( response["referenceListLastTime"] );
		ArrayList aAllIds	= ProfileMonsterSpeciesManager.getInstance().getAllSpeciesIdAry( true );
		foreach( int id in aAllIds ) {
			ProfileMonsterSpecies monsSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( id );
			// Species not flagged for the book get no entry at all, so no filter can ever show
			// them.
			if(!monsSpecies.isShowReferenceBook())
				continue;
			int monId	 = monsSpecies.m_speciesId;
			// An entryTime of 0, kept when the server sent no matching id, makes
			// ReferenceBookInfoMonster mark the entry as hatena.
			int entryTime= 0;		// 未入手
			int killNum  = 0;
			bool isScout = false;
			bool isNew	 = false;		
			// Linear scan per species; the first server entry with the same id wins and later
			// duplicates are ignored.
			foreach( Hashtable mon in aMonsFromServer ) {
				if( monId != AScomp.toInt( mon["id"] ) )
					continue;
				entryTime = AScomp.toInt( mon["entryTime"] );
				killNum = AScomp.toInt( mon["killNum"] );			
				isScout = AScomp.toBoolean( mon["isScout"] );				
				// New when obtained after the last viewing: with referenceListLastTime 100, an
				// entryTime of 150 gives true and an entryTime of 100 gives false.
				isNew   = ( lastReferedIdx < AScomp.toInt(mon["entryTime"]) );
				break;
			}
			
			ReferenceBookInfoBase referenceBookInfo = ReferenceBookInfoMonster.create( 
				monsSpecies, entryTime, killNum, isScout, isNew, zoneListXml, referenceBookXml );
			
			self._aMons.Add( referenceBookInfo );
		}
		
		// Builds _aSelect; without this call the catalog would report size 0 until a setter is
		// called.
		self.update();

		return self;		
	}
	
	//
	// 解放
	//
	public void release()
	{
		_aMons		= null;
		_aSelect	= null;
	}
	
	//
	// インデックスで選択
	//
	public ReferenceBookInfoBase selectByIndex( int index )
	{
		// Indexes the current filtered, sorted view, not _aMons; an index outside 0..calcSize()-1
		// makes ArrayList throw.
		return (_aSelect[index] as ReferenceBookInfoBase);
	}
	
	//
	// 名前で選択
	//
	public ReferenceBookInfoBase selectByName( string name )
	{
		int index = selectIndexByName( name );
		if( index == -1 )
			return null;
		return (_aSelect[index] as ReferenceBookInfoBase);
	}
	
	//
	// 名前でインデックスを算出
	//
	public int selectIndexByName( string name )
	{
		int size = ( calcSize() );
		for( int i=0; i<size; ++i ) {
			if( name == ( _aSelect[i] as ReferenceBookInfoBase ).m_name ) {
				return i;
			}
		}
		return -1;
	}
	
	//
	// 情報でインデックスを算出
	//
	public int selectIndexByInfo( ReferenceBookInfoBase info )
	{
		int size = ( calcSize() );
		for( int i=0; i<size; ++i ) {
			// Reference comparison, since _aSelect[i] is typed object; a separate info object with
			// equal fields is not found.
			if( info == _aSelect[i] ) {
				return i;
			}
		}
		return -1;
	}
	
	//
	// カタログサイズを算出
	//
	public int calcSize()
	{
		return _aSelect.Count;
	}

	//
	// ？を排除したカタログサイズを算出
	//
	public int calcNotHatenaSize()
	{
		int calcSize = 0;
		foreach( ReferenceBookInfoBase referenceBookInfo in _aSelect ) {
			if( referenceBookInfo.m_bIsHatena ) {
				continue;
			}
			++calcSize;
		}
		return calcSize;
	}
	
	//
	// 更新
	//
	public void update()
	{
		// Filtering always starts from the full _aMons, so widening a filter brings entries back;
		// sorting runs second, so it only orders what survived.
		_aSelect = ReferenceBookFilter.exeFilter( _aMons, _filterId, _bNotHatena );
		_aSelect = ReferenceBookSort.exeSort( _aSelect, _sortId );
	}
	
	//
	// フィルター切り替え
	//
	public void setFilter( int filterId )
	{
		_filterId	= filterId;
		update();
	}	
	
	//
	// ソート切り替え
	//
	public void setSort( int sortId )
	{
		_sortId	= sortId;
		SavedSetting.getInstance().setSort( 4, _sortId );
		update();
	}
	
	//
	// ？フィルターを設定
	//
	public void setNotHatena( bool bNotHatena )
	{
		_bNotHatena = bNotHatena;
		update();
	}
	
	//
	// メンバー変数取得
	//
	public ArrayList m_aMons {
		// Shallow copy: callers can reorder or shrink the list without touching the catalog, but
		// the info objects are shared.
		get{ return (_aMons.Clone() as ArrayList); }
	}
	
	//
	// モンスターに取得済みマークをつける
	//
	public void markMonster( int monsId )
	{
		// Adds each id once; a repeated call for the same id does nothing.
		if( AScomp.indexOf( _oChecked["aMonsId"] as ArrayList, monsId ) != -1 ) {
			return;
		}
		( _oChecked["aMonsId"] as ArrayList ).Add( monsId );
	}
	
	//
	// メンバー変数取得
	//	
	public int m_filterId{
		get{ return _filterId; }
	}
	public int m_sortId{
		get{ return _sortId; }
	}
	
	//
	// Private
	//
	private int			_filterId;					// フィルターID
	private int			_sortId;					// ソートID
	private bool		_bNotHatena;				// ？なしフィルター	
	private ArrayList	_aMons;						// 生成時のデフォルトモンスター一覧
	private ArrayList	_aSelect;					// ソート・フィルター済みモンスター一覧
	private Hashtable	_oChecked;					// どこからのチェックを受けたか
	
	//
	// インスタンスが無い状態でのnew呼び出しをblockerで封じる
	//
	public class Blocker {}
}
