/*
 * Serves two roles: an instance is a selection window whose buttons record a filter id, and the
 * static exeFilter applies a filter id to a list of reference book entries. The window offers an
 * all button plus tribe and rank submenus, and each leaf button is given _cbSelect with its own
 * id, which it stores in _selectId. exeFilter picks one static callback per id, stores the hatena
 * flag in the shared static _bNotHatena, and runs the callback over a copy of the list.
 * getFilterTextId maps any id back to the label of its top-level button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

//
// 図鑑フィルタークラス
//
public class ReferenceBookFilter : WindowSelectMultiWindowBase
{
    //------------------------------------------------------
    // フィルターID
    //------------------------------------------------------
    
    // 共通
    public const int FILTER_ALL = 0;
    
    // ユニットフィルター
    public const int FILTER_MONS_TRIBE_SLIME = 10;
    /// <summary>
    /// Ids are grouped by tens: tribes 10 to 17, the current area 20 and ranks 30 to 37;
    /// getFilterTextId relies on these groups.
    /// </summary>
    public const int FILTER_MONS_TRIBE_DRAGON = 11;
    public const int FILTER_MONS_TRIBE_NATURE = 12;
    public const int FILTER_MONS_TRIBE_BEAST = 13;
    public const int FILTER_MONS_TRIBE_MATERIAL = 14;
    public const int FILTER_MONS_TRIBE_DEMON = 15;
    public const int FILTER_MONS_TRIBE_ZOMBIE = 16;
	public const int FILTER_MONS_TRIBE_OTHER = 17;
	
    public const int FILTER_NOW_AREA  = 20;
	
    /// <summary>
    /// FILTER_MONS_RANK_F and FILTER_MONS_RANK_E have no case in exeFilter, so passing them returns
    /// the list unfiltered.
    /// </summary>
    public const int FILTER_MONS_RANK_F = 30;
    public const int FILTER_MONS_RANK_E = 31;
    public const int FILTER_MONS_RANK_D = 32;
    public const int FILTER_MONS_RANK_C = 33;
    public const int FILTER_MONS_RANK_B = 34;
    public const int FILTER_MONS_RANK_A = 35;
    public const int FILTER_MONS_RANK_S = 36;
    public const int FILTER_MONS_RANK_SS = 37;    	
    
    /// <summary>
    /// Stays -1 until a leaf button is chosen, so callers can tell no choice apart from FILTER_ALL,
    /// which is 0.
    /// </summary>
    protected Int32	 					_selectId;		// 選択ID
    
    /// <summary>
    /// Static because the filter callbacks only receive the element, its index and the list;
    /// exeFilter must set it before filtering begins.
    /// </summary>
    private static bool _bNotHatena;			// ？を表示しないフラグ

	//
	// コンストラクタ
	//   
	public ReferenceBookFilter( DisplayObjectContainer parent )
	{
		_selectId	= -1;
		
		// The order of these adds is the order of the top-level buttons: all, tribe, rank.
		List<WindowSelectButtonBase> aButton = new List<WindowSelectButtonBase>();
		aButton.Add( _createButtonAll() );
		aButton.Add( _createButtonTribe() );
		aButton.Add( _createButtonRank() );
	
		construct( parent, 
				   MessageManager.getInstance().getMessage( 1165 ), 	// わりこみ
				   new ArrayList(), 
				   aButton );
	}
	
	//
	// フィルターID
	//
	public Int32 m_selectId {
		get { return _selectId; }
	}
	
	//
	// 全てボタン生成
	//
	protected WindowSelectButtonSelect _createButtonAll()
	{
		// Choosing this button sends FILTER_ALL to _cbSelect.
		WindowSelectButtonSelect button = new WindowSelectButtonSelect( 
			MessageManager.getInstance().getMessage( 1166 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_ALL );	
		return button;
	}

	//
	// 種族ボタン生成
	//
	protected WindowSelectButtonBase _createButtonTribe()
	{
		MessageManager msgMng = MessageManager.getInstance();
	
        // Each leaf passes its own filter id to _cbSelect; message ids 763 to 770 follow the same
        // order as filter ids 10 to 17.
        List<WindowSelectButtonBase> aButton = new List<WindowSelectButtonBase>{
			new WindowSelectButtonSelect( msgMng.getMessage( 763 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_SLIME ),
			new WindowSelectButtonSelect( msgMng.getMessage( 764 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_DRAGON ),
			new WindowSelectButtonSelect( msgMng.getMessage( 765 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_NATURE ),
			new WindowSelectButtonSelect( msgMng.getMessage( 766 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_BEAST ),
			new WindowSelectButtonSelect( msgMng.getMessage( 767 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_MATERIAL ),
			new WindowSelectButtonSelect( msgMng.getMessage( 768 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_DEMON ),
			new WindowSelectButtonSelect( msgMng.getMessage( 769 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_ZOMBIE ),			
			new WindowSelectButtonSelect( msgMng.getMessage( 770 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_TRIBE_OTHER )
		};
		
		WindowSelectChildWindow childWindow = new WindowSelectChildWindow( aButton, false );
		// The parent button is built with the child window instead of a callback, so it does not
		// itself call _cbSelect.
		WindowSelectButtonBase  button		= new WindowSelectButtonBase( msgMng.getMessage( 1167 ), childWindow );
		
		return button;	
	}

	//
	// 今いるエリアボタン生成
	//
	protected WindowSelectButtonSelect _createButtonNowArea()
	{
		WindowSelectButtonSelect button = new WindowSelectButtonSelect( 
			MessageManager.getInstance().getMessage( 1168 ), 
			new ZnCallback.IntCallback( _cbSelect ), FILTER_NOW_AREA );	
		return button;
	}

	//
	// ランクボタン生成
	//
	protected WindowSelectButtonBase _createButtonRank()
	{
		MessageManager msgMng = MessageManager.getInstance();
	
		// Lists ranks D through SS only, filter ids 32 to 37, with rank labels 773 to 778.
		List<WindowSelectButtonBase> aButton = new List<WindowSelectButtonBase>{
			new WindowSelectButtonSelect( msgMng.getMessage( 773 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_RANK_D ),
			new WindowSelectButtonSelect( msgMng.getMessage( 774 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_RANK_C ),			
			new WindowSelectButtonSelect( msgMng.getMessage( 775 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_RANK_B ),			
			new WindowSelectButtonSelect( msgMng.getMessage( 776 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_RANK_A ),			
			new WindowSelectButtonSelect( msgMng.getMessage( 777 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_RANK_S ),						
			new WindowSelectButtonSelect( msgMng.getMessage( 778 ), new ZnCallback.IntCallback( _cbSelect ), FILTER_MONS_RANK_SS )			
		};
		
		WindowSelectChildWindow childWindow = new WindowSelectChildWindow( aButton, false );
		WindowSelectButtonBase  button		= new WindowSelectButtonBase( msgMng.getMessage( 1169 ), childWindow );
		
		return button;	
	}	

	//
	// ボタン選択
	//
	private void _cbSelect( int filterId )
	{
		// Only records the id; applying it is left to code that reads m_selectId and calls
		// exeFilter.
		_selectId = filterId;
	}
	
	//
	// フィルター実行
	//	
	static public ArrayList exeFilter( ArrayList aSort, int filterId, bool bNotHatena )
	{
		/// @notice 同じフィルターが続いた場合でも、フィルターによって減らされた要素を
		/// 復活させるために、ここでコピーして返す。
		ArrayList clone = aSort.Clone() as ArrayList;

		AScomp.filterFunc fn = null;
		
		// Must be set before AScomp.filter runs, because every callback reads it.
		_bNotHatena = bNotHatena;

		// An id with no case, such as FILTER_MONS_RANK_E (31) or any unknown value, leaves fn
		// null, so the copy is returned with nothing removed, hatena entries included.
		switch( filterId ) {
			// 全て
			case FILTER_ALL:
				fn = _cbAll;
				break;
				
			// 属性
			case FILTER_MONS_TRIBE_SLIME:
				fn = _cbTribeSlime;
				break;
			case FILTER_MONS_TRIBE_DRAGON:
				fn = _cbTribeDragon;
				break;
			case FILTER_MONS_TRIBE_NATURE:
				fn = _cbTribeNature;
				break;
			case FILTER_MONS_TRIBE_BEAST:
				fn = _cbTribeBeast;
				break;
			case FILTER_MONS_TRIBE_MATERIAL:
				fn = _cbTribeMaterial;
				break;
			case FILTER_MONS_TRIBE_DEMON:
				fn = _cbTribeDemon;				
				break;
			case FILTER_MONS_TRIBE_ZOMBIE:
				fn = _cbTribeZombie;				
				break;
			case FILTER_MONS_TRIBE_OTHER:
				fn = _cbTribeUnknown;				
				break;
				
			// 今いるエリア	
			case FILTER_NOW_AREA:
				fn = _cbNowArea;	
				break;
			// ランク
			case FILTER_MONS_RANK_D:
				fn = _cbRankD;
				break;			
			case FILTER_MONS_RANK_C:
				fn = _cbRankC;
				break;
			case FILTER_MONS_RANK_B:
				fn = _cbRankB;
				break;
			case FILTER_MONS_RANK_A:
				fn = _cbRankA;
				break;
			case FILTER_MONS_RANK_S:
				fn = _cbRankS;
				break;
			case FILTER_MONS_RANK_SS:
				fn = _cbRankSS;
				break;
		}
		if( fn != null ) {
			// Each callback returns true for an entry that matches; the result replaces the copy.
			clone = AScomp.filter( clone, fn );		
		}
		return clone;
	}
	
	//
	// 比較[FILTER_ALL]
	//
	protected static bool _cbAll( System.Object a, Int32 index, ArrayList ary )
	{
		// With the flag off every entry passes; with it on only non-hatena entries do.
		if( _bNotHatena ) {
			ReferenceBookInfoMonster info_a = a as ReferenceBookInfoMonster;
			if( info_a.m_bIsHatena ) {
				return false;
			}
		}
		return true;
	}
	
	//
	// 比較[FILTER_TIBE_SLIME]
	//
	protected static bool _cbTribeSlime( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_SLIME );
	}	
	
	//
	// 比較[FILTER_TIBE_DRAGON]
	//
	protected static bool _cbTribeDragon( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_DRAGON );
	}	

	//
	// 比較[FILTER_TIBE_NATURE]
	//
	protected static bool _cbTribeNature( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_NATURE );
	}	

	//
	// 比較[FILTER_TIBE_BEAST]
	//
	protected static bool _cbTribeBeast( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_BEAST );
	}	

	//
	// 比較[FILTER_TIBE_MATERIAL]
	//	
	protected static bool _cbTribeMaterial( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_MATERIAL );
	}	

	//
	// 比較[FILTER_TIBE_DEMON]
	//	
	protected static bool _cbTribeDemon( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_DEMON );
	}	

	//
	// 比較[FILTER_TIBE_ZOMBIE]
	//	
	protected static bool _cbTribeZombie( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_ZOMBIE );
	}	

	//
	// 比較[FILTER_TIBE_UNKNOWN]
	//	
	protected static bool _cbTribeUnknown( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkTribe( a, MonsterTribeType.TRIBE_OTHER );
	}	

	//
	// 属性チェック
	//
	protected static bool _checkTribe( System.Object a, Int32 tribe )
	{
		// Entries are cast to ReferenceBookInfoMonster, so the list is expected to hold only
		// monster infos.
		ReferenceBookInfoMonster info_a = a as ReferenceBookInfoMonster;
		// The hatena check comes first, so a hatena entry of the right tribe is still dropped when
		// the flag is on.
		if( _bNotHatena && info_a.m_bIsHatena ) {
			return false;
		}
		return ( info_a.m_tribe == tribe );
	}

	//
	// 比較[FILTER_NOW_AREA]
	//
	protected static bool _cbNowArea( System.Object a, Int32 index, ArrayList ary )	
	{
		ReferenceBookInfoMonster info_a = a as ReferenceBookInfoMonster;
		if( _bNotHatena && info_a.m_bIsHatena ) {
			return false;
		}		
		// The player's world and area are read at filter time, so the same filter gives a
		// different result after the player moves.
		Int32 worldId = ProfileSystem.m_profileUser.m_worldId;
		Int32 areaId  = ProfileSystem.m_profileUser.m_areaId;
		return info_a.isEncountable( worldId, areaId );
	}	

	//
	// 比較[FILTER_MONS_RANK_*]
	//	
	protected static bool _cbRankD( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkRank( a, (int)MonsterRankType.RANK_D );
	}
	protected static bool _cbRankC( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkRank( a, (int)MonsterRankType.RANK_C );
	}
	protected static bool _cbRankB( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkRank( a, (int)MonsterRankType.RANK_B );
	}
	protected static bool _cbRankA( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkRank( a, (int)MonsterRankType.RANK_A );
	}
	protected static bool _cbRankS( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkRank( a, (int)MonsterRankType.RANK_S );
	}
	protected static bool _cbRankSS( System.Object a, Int32 index, ArrayList ary )
	{
		return _checkRank( a, (int)MonsterRankType.RANK_SS );
	}

	//
	// ランクチェック
	//
	protected static bool _checkRank( System.Object a, int rank )
	{
		// Same pattern as _checkTribe, but compares m_rank with the rank value cast to int.
		ReferenceBookInfoMonster info_a = a as ReferenceBookInfoMonster;
		if( _bNotHatena && info_a.m_bIsHatena ) {
			return false;
		}
		return ( info_a.m_rank == rank );
	}

	//
	// フィルター名からテキストIDを取得
	//
	static public int getFilterTextId( Int32 filterId )
	{
		// An id that belongs to no group returns -1.
		Int32 id = -1;
		switch( filterId ){
			// 全て
			case FILTER_ALL:
				id = 1166;
				break;

			// 属性
			case FILTER_MONS_TRIBE_SLIME:
			case FILTER_MONS_TRIBE_DRAGON:
			case FILTER_MONS_TRIBE_NATURE:
			case FILTER_MONS_TRIBE_BEAST:
			case FILTER_MONS_TRIBE_MATERIAL:
			case FILTER_MONS_TRIBE_DEMON:
			case FILTER_MONS_TRIBE_ZOMBIE:
			case FILTER_MONS_TRIBE_OTHER:
				// Every tribe id shares the tribe button's label 1167, the message
				// _createButtonTribe uses, so FILTER_MONS_TRIBE_DEMON (15) gives 1167.
				id = 1167;
				break;

			// 今いるエリア	
			case FILTER_NOW_AREA:
				id = 1168;
				break;

			// F and E are included even though they have no button, so any rank id 30 to 37 maps
			// to the rank button's label 1169.
			case FILTER_MONS_RANK_F:
			case FILTER_MONS_RANK_E:
			case FILTER_MONS_RANK_D:
			case FILTER_MONS_RANK_C:
			case FILTER_MONS_RANK_B:
			case FILTER_MONS_RANK_A:
			case FILTER_MONS_RANK_S:
			case FILTER_MONS_RANK_SS:
				id = 1169;
				break;
		}
		return id;
	}
}
