/*
 * Wraps one selection rule for reference book entries behind exec and m_filterName. Callers build
 * a FilterBase through one of the generate...Request factories, which fill only the FilterKey
 * fields that rule reads, then pass it to create, which stores it for exec to delegate to.
 * FilterBase itself accepts every entry and has an empty name, and each nested subclass overrides
 * both select and the display name. The wrapper keeps no filtering state beyond the stored rule.
 */
using System;

//
// 図鑑用データカタログフィルタ
//

public class ReferenceBookCatalogFilter
{
	//
	// フィルタキー
	//
	public class FilterKey
	{
		/// <summary>
		/// Shared parameter bag; each rule reads only its own fields and the rest stay at 0.
		/// </summary>
		public int tribe;
		public int rank;
		public int worldId;
		public int areaId;
		public int category;
	}

	//
	// フィルタリクエストベースクラス
	//
	public class FilterBase
	{
		protected FilterKey _filterKey;		// フィルタキー

		//
		// コンストラクタ
		//
		public FilterBase( FilterKey filterKey ) 
		{ 
			// The key is kept by reference, so changing it after construction alters later select
			// results.
			_filterKey = filterKey;
		}
		
		//
		// 選択
		//
		public virtual bool select( ReferenceBookInfoBase info ) { return true; }
		
		//
		// フィルター名取得
		//
		public virtual string m_filterName {
			get { return string.Empty; }
		}		
	}
	
	//
	// モンスターリクエスト
	//
	private class FilterMonster : FilterBase
	{
		//
		// コンストラクタ
		//
		public FilterMonster( FilterKey filterKey ) : base( filterKey ) {}
	
		//
		// 選択
		//
		public override bool select( ReferenceBookInfoBase info ) { return info.isMonster(); }
	
		//
		// フィルター名取得
		//
		public override string m_filterName {
			get { return MessageManager.getInstance().getMessage( 1180 ); }
		}			
	}

	//
	// ワールドエリアリクエスト
	//
	private class FilterWorldArea : FilterBase
	{
		//
		// コンストラクタ
		//
		public FilterWorldArea( FilterKey filterKey ) : base( filterKey ) {}
	
		//
		// 選択
		//
		public override bool select( ReferenceBookInfoBase info ) 
		{ 
			int worldId		= _filterKey.worldId;
			int areaId		= _filterKey.areaId;
			ReferenceBookInfoMonster monsterInfo = info as ReferenceBookInfoMonster;
			// Non-monster entries cannot be matched by area and are rejected before the lookup.
			if( monsterInfo == null ) {
				return false;
			}
			// Uses the monster's own world and area match with the pair fixed when the request was
			// built.
			return monsterInfo.isEncountable( worldId, areaId );
		}
	
		//
		// フィルター名取得
		//
		public override string m_filterName {
			get { return Printf.printf( "いまのエリア" ); }
		}			
	}	

	//
	// 種族リクエスト
	//
	private class FilterTribe : FilterBase
	{
		//
		// コンストラクタ
		//
		public FilterTribe( FilterKey filterKey ) : base( filterKey ) {}
	
		//
		// 選択
		//
		public override bool select( ReferenceBookInfoBase info ) 
		{ 
			// The monster check comes first because the cast below would give null for other
			// entries.
			if( ! info.isMonster() ) {
				return false;
			}
			int tribe			= _filterKey.tribe;
			int monsterTribe	= ( info as ReferenceBookInfoMonster ).m_tribe;
			if( tribe == monsterTribe ) {
				return true;
			}
			return false;
		}
	
		//
		// フィルター名取得
		//
		public override string m_filterName {
			get {
				// Built on each read from the tribe's name followed by message 1147.
				string filterName = MonsterCommon.getTribeName(_filterKey.tribe)
						+ MessageManager.getInstance().getMessage( 1147 );
				return filterName;
			}
		}			
	}

	//
	// ランクリクエスト
	//
	private class FilterRank : FilterBase
	{
		//
		// コンストラクタ
		//
		public FilterRank( FilterKey filterKey ) : base( filterKey ) {}
	
		//
		// 選択
		//
		public override bool select( ReferenceBookInfoBase info ) 
		{ 
			if( ! info.isMonster() ) {
				return false;
			}
			int rank			= _filterKey.rank;
			int monsterRank		= ( info as ReferenceBookInfoMonster ).m_rank;
			if( rank == monsterRank ) {
				return true;
			}
			return false;
		}	
	
		//
		// フィルター名取得
		//
		public override string m_filterName {
			get { 
				int rank = _filterKey.rank;
				// Eight labels, each message 922 followed by one of messages 771 to 778, so rank 0
				// maps to the first label and rank 7 to the last.
				string[] textIdRanks = new string[]{
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 771 ),	// F				
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 772 ),	// E				
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 773 ),	// D				
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 774 ),	// C				
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 775 ),	// B				
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 776 ),	// A				
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 777 ),	// S				
					MessageManager.getInstance().getMessage( 922 )
						+ MessageManager.getInstance().getMessage( 778 )	// SS						
				};

				// rank must be 0..7; any other value throws IndexOutOfRangeException.
				string filterName = textIdRanks[rank] as string;
				return filterName;
			}
		}			
	}
	
	//
	// ？なしリクエスト
	//
	private class FilterNoHatena : FilterBase
	{
		//
		// コンストラクタ
		//
		public FilterNoHatena( FilterKey filterKey ) : base( filterKey ) {}
	
		//
		// 選択
		//	
		public override bool select( ReferenceBookInfoBase info ) 
		{ 
			// Applies to every entry type, unlike the tribe and rank rules, which reject
			// non-monsters.
			if( ! info.m_bIsHatena ) {
				return true;
			}
			return false;
		}
	
		//
		// フィルター名取得
		//
		public override string m_filterName {
			get { return string.Empty; }
		}	
	}
	
	//
	// インスタンスが無い状態でのnew呼び出しをblockerで封じる
	//
	public class Blocker {}
	
	//
	// コンストラクタ
	//	
	public ReferenceBookCatalogFilter( ReferenceBookCatalogFilter.Blocker blocker )
	{
	
	}
	
	//
	// 生成
	//
	public static ReferenceBookCatalogFilter create( 
		ReferenceBookCatalogFilter.FilterBase requestFilter )
	{
		ReferenceBookCatalogFilter self = new ReferenceBookCatalogFilter( 
			new ReferenceBookCatalogFilter.Blocker() );
		// create is the way to get a usable instance, since exec and m_filterName both read the
		// _filter set here.
		self.setup( requestFilter );
		return self;
	}
	
	//
	// 解放
	//
	public void release()
	{
		// After release, exec and m_filterName would dereference null, so neither should be
		// called.
		_filter = null;
	}
	
	//
	// 実行
	//
	public bool exec( ReferenceBookInfoBase info )
	{
		return _filter.select( info );
	}
	
	//
	// フィルター名取得
	//
	public string m_filterName {
		get { return _filter.m_filterName; }	
	}
	
	//
	// 設定
	//
	void setup( FilterBase requestFilter )
	{
		_filter = requestFilter;
	}
	
	//
	// 通常フィルターリクエストを取得
	//
	public static ReferenceBookCatalogFilter.FilterBase generateDefaultFilterRequest()
	{
		FilterKey key = new FilterKey();
		// Base rule with an empty key: exec returns true for every entry.
		return new FilterBase(key);
	}
	
	//
	// モンスターフィルターリクエストを取得
	//
	public static ReferenceBookCatalogFilter.FilterBase generateMonsterFilterRequest()
	{
		FilterKey key = new FilterKey();
		return new FilterMonster(key);	
	}
	
	//
	// ワールドエリアフィルターリクエストを取得
	//
	public static ReferenceBookCatalogFilter.FilterBase generateWorldAreaFilterRequest( Int32 worldId,Int32 areaId )
	{
		FilterKey key = new FilterKey();
		// Only the area pair is set; tribe, rank and category stay 0 and this rule does not read
		// them.
		key.worldId = worldId;
		key.areaId  = areaId;
		return new FilterWorldArea(key);	
	}	
	
	//
	// 種族フィルターリクエストを取得
	//
	public static ReferenceBookCatalogFilter.FilterBase generateTribeFilterRequest( int tribe )
	{
		FilterKey key = new FilterKey();
		key.tribe = tribe;
		return new FilterTribe(key);	
	}

	//
	// ランクフィルターリクエストを取得
	//
	public static ReferenceBookCatalogFilter.FilterBase generateRankFilterRequest( int rank )
	{
		FilterKey key = new FilterKey();
		key.rank = rank;
		return new FilterRank(key);		
	}
	
	//
	// ？なしフィルターリクエストを取得
	//	
	public static ReferenceBookCatalogFilter.FilterBase generateNoHatenaFilterRequest()
	{
		FilterKey key = new FilterKey();
		return new FilterNoHatena(key);
	}

	//
	// Private
	//
	private FilterBase _filter;		// 設定中のフィルター
}
