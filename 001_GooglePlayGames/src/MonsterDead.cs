/*
 * Base death sequence for a battle monster: start() switches on stepping, after which control()
 * forwards to the overridable _control(), and m_bEnd reports completion (always true here).
 * _dropItem raises the item-drop event only when dropping was requested, the monster is
 * enemy-side, it has not died before, and its kill type allows a drop.
 */
using pumpkin.display;
using pumpkin.events;

/**
	モンスター死亡管理クラスです。
*/
public class MonsterDead
{
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected BattleMonster		_mons;				// モンスター
	protected bool				_bDropItem;			// アイテムドロップをするかどうか
	protected bool				_bStart;			// 開始したかどうか
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public MonsterDead( BattleMonster mons, bool bDropItem )
	{
		_mons = mons;
		_bDropItem = bDropItem;
		_bStart = false;
	}
	
	/**
		破棄します。
	*/
	public virtual void release()
	{
		// Once released, the monster reference is gone, so control and _dropItem must not run
		// afterward.
		_mons = null;
	}
	
	/**
		開始です。
	*/
	public virtual void start()
	{
		_bStart = true;
	}
	
	/**
		制御です。
	*/
	public virtual void control()
	{
		if ( _bStart ) {
			_control();
		}
	}
	
	/**
		終わったかどうかを取得します。
	*/
	public virtual bool	m_bEnd {
		get {
			return true;
		}
	}
	
	/**
		制御です。
	*/
	protected virtual void _control()
	{
	}
	
	/**
		アイテムをドロップします。
	*/
	protected virtual void _dropItem()
	{
		if ( _bDropItem && _mons.m_bDivEnemy && !_mons.m_bEnemyDeadOnce && MonsterCommon.isKillTypeDropItem( _mons.m_killType ) ) {
			_mons.dispatchEvent( new BattleEvent( "BATEVENT_MONSTER_ITEM_DROP", _mons ) );
		}
	}
}
