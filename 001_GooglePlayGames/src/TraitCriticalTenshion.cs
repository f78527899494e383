/*
 * Trait ids 155 and 156 reserve one extra tension for the owner. 155 fires when the owner is the
 * attacker, at most once per action, with _bUse reset in actionStart. 156 fires whenever the owner
 * is the defender. Either way the owner must still hold the trait, and the tension is reserved
 * rather than added at once.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    クリティカル or 回避 次ターンテンション
//--------------------------------------------------------------------------
public class TraitCriticalTenshion : TraitBase
{
	/// <summary>
	/// Limits id 155 to one use per action.
	/// </summary>
	bool _bUse;
	/*===========================================================================*/
	public TraitCriticalTenshion( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}

	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}
	/*===========================================================================*/
	public override void actionStart()
	{
		_bUse = false;
	}
	/*===========================================================================*/
	public void executeTenshion( BattleMonster attack, BattleMonster defence )
	{
		BattleMonster targetMons = null;
		switch ( _id )
		{
		case 155:
			// 155 needs the owner to be the attacker and no earlier use in this action.
			if (!_bUse && attack.m_uniqId == _mons.m_uniqId
				&& _checkExecuteType())
			{
				targetMons = attack;
				_bUse = true;
			}
			break;
		case 156:
			// 156 needs the owner to be the defender and has no per-action limit.
			if ( defence.m_uniqId == _mons.m_uniqId 
				&& _checkExecuteType() )
			{
				targetMons = defence;
			}
			break;
		}

		// Nothing happens when neither case applied or the monster no longer holds this trait.
		if ( null != targetMons && null != targetMons.getTrait( _id ) )
		{
			notifyStartTiming();
			notifyHitTiming();

			// The tension is reserved for later, not added now.
			targetMons.reserveAddTension( 1 );
		}
	}
}
