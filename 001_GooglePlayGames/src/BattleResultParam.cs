/*
 * Collects the results of one battle: gold, caught count, items used, escaped monsters, item list,
 * field treasure boxes, encounter index, monster kill records and course item effects. Items used
 * are merged into one hashtable per category and id. The kill records and effects are kept private
 * and exposed only as new lists built by projecting each record to its profile or network form.
 * release() calls release on every kill record and effect and then empties both lists, so later
 * getters return empty lists.
 */
using System.Collections;

public class BattleResultParam
{
	public	int			m_gold					{get{ return _gold; } set{ _gold = value; }}
	/// <summary>
	/// Unlike the other list setters, this stores a shallow clone, so later adds to the caller's
	/// list do not show up here; the hashtables inside are still shared.
	/// </summary>
	public	ArrayList	m_aUseItem				{get{ return _aUseItem; } set{ _aUseItem = value.Clone() as ArrayList; }}
	public	int			m_catchCount			{get{ return _catchCount; } set{ _catchCount = value; }}
	public	ArrayList	m_aEscapeMonster		{get{ return _aEscapeMonster; } set{ _aEscapeMonster = value; }}
	public	ArrayList	m_aItemList				{get{ return _aItemList; } set{ _aItemList = value; }}
	public	ArrayList	m_aFieldTreasureBox		{get{ return _aFieldTreasureBox; } set{ _aFieldTreasureBox = value; }}
	public	int			m_encountIdx			{get{ return _encountIdx; } set{ _encountIdx = value; }}
	//--------------------------------------------------------------------------
	// private members

	private int _gold;
	private ArrayList _aKnockDownMonster;
	private ArrayList _aEscapeMonster;
	private ArrayList _aItemList;

	private ArrayList _aFieldTreasureBox;

	private int _catchCount;
	private ArrayList _aUseItem;

	private ArrayList _aMonsKillInfo = null;

	private ArrayList _aCourceItemEffect = null;

	private int _encountIdx;

	//--------------------------------------------------------------------------
	public BattleResultParam()
	{
		_gold = 0;
		_catchCount = 0;
		_aUseItem = new ArrayList();
		_aEscapeMonster = new ArrayList();
		_aItemList = new ArrayList();
		_aFieldTreasureBox = new ArrayList();
		// Starts at -1 until a caller assigns an index.
		_encountIdx = - 1;

		_aMonsKillInfo = new ArrayList();
		_aCourceItemEffect = new ArrayList();
	}
	public void release()
	{
		_clearMonsKillInfoAry();
		_clearCourceItemEffectAry();
	}

	//--------------------------------------------------------------------------
	// 使用アイテムの追加
	public void addUseItem( int category, int id, int useNum )
	{
		// Adds useNum to every entry whose category and id match, or appends a new entry; e.g.
		// addUseItem(2, 5, 1) twice leaves one entry with num 2.
		bool bResult = false;
		foreach( Hashtable ht in _aUseItem )
		{
			if( AScomp.toInt(ht["category"]) == category &&
				AScomp.toInt(ht["id"]) == id )
			{
				ht["num"] = AScomp.toInt(ht["num"]) + useNum;
				bResult = true;
			}
		}
		if( !bResult )
		{
			Hashtable ht = new Hashtable();
			ht["category"] 	= category;
			ht["id"] 		= id;
			ht["num"]		= useNum;
			_aUseItem.Add(ht);
		}
	}

	public void addMonsKillInfo( ArrayList aInfo )
	{
		// Elements are appended in order and shared rather than copied; each must be a
		// BjMonsKillInfo, or the getters' foreach casts throw.
		_aMonsKillInfo.AddRange( aInfo );
	}

	public void addCourceItemEffect( CourceItemEffect item )
	{
		_aCourceItemEffect.Add( item );
	}

	// 倒したモンスターのARYプロフを取得する
	public ArrayList getKillMonsterArray()
	{
		var result = new ArrayList();
		foreach( BjMonsKillInfo info in _aMonsKillInfo )
		{
			result.Add( info.m_profMons );
		}
		return result;
	}

	public ArrayList getNetMonsKillInfoAry()
	{
		var result = new ArrayList();
		foreach( BjMonsKillInfo info in _aMonsKillInfo )
		{
			result.Add( info.getNetMonsKillInfo() );
		}
		return result;
	}
	public ArrayList getNetCourceItemEffectAry()
	{
		var result = new ArrayList();
		foreach( CourceItemEffect item in _aCourceItemEffect )
		{
			result.Add( item.getNetCourceItemEffect() );
		}
		return result;
	}

	protected void _clearMonsKillInfoAry()
	{
		// Each record is released before the list is cleared, so none stays referenced after
		// release().
		foreach( BjMonsKillInfo info in _aMonsKillInfo )
		{
			info.release();
		}
		_aMonsKillInfo.Clear();
	}

	protected void _clearCourceItemEffectAry()
	{
		foreach( CourceItemEffect item in _aCourceItemEffect )
		{
			item.release();
		}
		_aCourceItemEffect.Clear();
	}
}
