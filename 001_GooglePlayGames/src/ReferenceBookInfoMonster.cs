/*
 * Builds one reference book entry for a monster species from its profile data and the player's
 * record, and answers the tribe, rank, win and area queries that filters use. create copies the
 * species fields. When the monster has not been obtained, it then replaces the name and trivia
 * with message 1151 and marks the entry hatena. isEncounted checks the area list from
 * ReferenceBookXmlManager against the stored encounter details, and isEncountable checks the
 * stored EncountableArea pairs.
 */
using System;
using System.Collections;

//
// 図鑑情報モンスタークラス
//
public class ReferenceBookInfoMonster : ReferenceBookInfoBase
{
	private Int32 _tribe;
	private Int32 _rank;
	private Int32 _dropExp;
	private Int32 _dropGlold;
	private Int32 _killNum;
	private bool  _bIsScout;
	private bool  _bTrans;
	private ArrayList _aRespawnAreaName		= new ArrayList();
	private ArrayList _aEncountDetail		= new ArrayList();
	private ArrayList _aEncountableArea		= new ArrayList();
	private ProfileMonsterSpecies.DispResistInfo[]	_aResistText;
	private Int32  _defaultSkillId;
	private ArrayList _aDefaultSkillId;
	private ArrayList _aDefaultSkillLv;
	private ArrayList _aTraitId;
	private Int32  _latentTraitId;
	private ReferenceBookXmlManager _referenceBookXml;		// 図鑑xml管理
	
	public ReferenceBookInfoMonster() {}
	
	/// <param name="mons">図鑑用のデータ一覧の１件分</param>
	public static ReferenceBookInfoMonster create( ProfileMonsterSpecies mons,
		Int32 bornTime, Int32 killNum, bool bIsScout, bool bIsNew, ZoneListXmlManager zoneListXml, ReferenceBookXmlManager referenceBookXml )
	{
		ReferenceBookInfoMonster self = new ReferenceBookInfoMonster();
		self._bornTime				= bornTime;
		self._id					= mons.m_speciesId;
		self._number				= mons.m_referenceBookNum;
		self._name					= AScomp.toString( mons.m_name );
		self._tribe					= mons.m_tribe;
		self._rank					= mons.m_rank;
		self._dropExp				= mons.m_exp;
		self._dropGlold				= mons.m_gold;
		self._killNum				= killNum;
		self._bIsNew 				= bIsNew;
		self._bIsScout				= bIsScout;
		self._kana					= AScomp.toString( mons.m_kana );
		self._trivia				= AScomp.toString( mons.m_trivia );
		// A single resource path: the species' swf name under Monster/.
		self._aResourceFileNames.Add( AScomp.toString( "Monster/" + ( mons.m_swfName ) ) );
		// The skill lists keep the species' own list references, while the trait list below is
		// cloned, so only the traits are separate from the species data.
		self._aDefaultSkillId		= mons.m_aDefaultSkillIds;
		self._aDefaultSkillLv		= mons.m_aDefaultSkillLvs;
		self._aTraitId				= ( mons.m_aTraitId.Clone() as ArrayList );
		self._latentTraitId			= mons.m_latentTraitId;
		self._referenceBookXml		= referenceBookXml;

		// Runs after every copy so the placeholder text overwrites the real name and trivia; a
		// bornTime of 0 is what ReferenceBookCatalog.create passes when the server has no entry
		// for the species.
		if ( self._bornTime == 0){
			self._name			= MessageManager.getInstance().getMessage( 1151 );
			self._trivia		= MessageManager.getInstance().getMessage( 1151 );
			self._bIsHatena 	= true;
		}
		
		// 耐性
		self._aResistText = mons.getDispResists();
		
		return self;
	}
	
	/// 属性を取得
	public Int32 m_tribe {
		get { return _tribe; }
	}
	
	/// ランクを取得
	public Int32 m_rank {
		get { return _rank; }
	}
	
	/// ドロップ経験値を取得
	public Int32 m_dropExp {
		get { return _dropExp; }
	}

	/// ドロップゴールドを取得
	public Int32 m_dropGlold {
		get { return _dropGlold; }
	}

	/// 倒した数を取得
	public Int32 m_killNum {
		get { return _killNum; }
	}
	
	public ProfileMonsterSpecies.DispResistInfo[] m_aResistText {
		get { return _aResistText; }
	}
	
	/// スカウトフラグを取得
	public bool m_bIsScout {
		get { return _bIsScout; }
	}
	
	/// 初期習得したスキルリストを取得
	public ArrayList m_aDefaultSkillId {
		get { return _aDefaultSkillId; }
	}
	public ArrayList m_aDefaultSkillLv {
		get { return _aDefaultSkillLv; }
	}
	
	/// 初期習得特性リストを取得
	public ArrayList m_aTraitId {
		get { return _aTraitId; }
	}
	
	/// 潜在特性IDを取得
	public Int32 m_latentTraitId {
		get { return _latentTraitId; }
	}
	
	//
	// モンスター情報か判定
	//
	public override bool isMonster(){
		return true;
	}
	
	//
	// 勝利判定
	//
	public bool m_bIsWin {
		get {
			// A hidden entry never counts as won; otherwise at least one kill is needed, so a
			// killNum of 3 gives true and 0 gives false.
			if( _bIsHatena || _killNum <= 0 )
				return false;
			return true;
		}
	}
	
	//
	// 遭遇エリアを取得する
	//
	public ArrayList m_aRespawnAreaName {
		get { return _aRespawnAreaName; }
	}
	
	//
	// トランス体であるかを取得する
	//
	public bool m_bTrans {
		get { return _bTrans; }
	}

	//
	// 遭遇したかを判定する
	//
	public bool isEncounted( Int32 worldId, Int32 areaId )
	{
		// Areas come from the xml for the given world and area; a match needs both worldId and
		// areaId equal to one stored detail.
		ArrayList wholeArea = _referenceBookXml.makeReferenceAreaListByWorldArea(worldId,areaId);
		
		foreach( Hashtable wholeDetail in wholeArea ) {
			foreach( Hashtable detail in _aEncountDetail ) {
				// Compares boxed values with object.Equals, which checks numeric
				// equality.
				if( !object.Equals( detail["worldId"], wholeDetail["worldId"] ) ||
					!object.Equals( detail["areaId"], wholeDetail["areaId"] ) ) {
					continue;
				}
				return true;
			}		
		}
		
		return false;
	}
	
	//
	// 遭遇エリアかを判定する
	//	
	public bool isEncountable( Int32 worldId, Int32 areaId )
	{
		// Returns true at the first stored area whose exact world and area pair matches; with no
		// stored areas the result is false.
		foreach( EncountableArea encountableArea in _aEncountableArea ) {
			if( encountableArea.isEncountable( worldId, areaId ) ) {
				return true;
			}
		}
		return false;
	}
	
	private class EncountableArea {
		
		int _worldId;
		int _areaId;
		
		public EncountableArea( int worldId, int areaId , int zoneId ) {
			_worldId = worldId;
			_areaId = areaId;
		}
		
		public bool isEncountable( int worldId, int areaId ) {
			return ( ( _worldId == worldId ) && ( _areaId == areaId ) );
		}
	}
}
