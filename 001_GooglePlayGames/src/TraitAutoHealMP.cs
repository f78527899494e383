/*
 * Per-turn trait that restores a random percentage of the owner's max MP. It runs only while the
 * execute type allows and MP is below max. It shows its notifications, then applies a HEAL_MP
 * record to itself.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    毎ターン回復性
//--------------------------------------------------------------------------
public class TraitAutoHealMP : TraitBase
{
	/*===========================================================================*/
	public TraitAutoHealMP( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}


	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}


	/*===========================================================================*/
	public override void execute()
	{
		if ( _checkExecuteType() && _mons.m_status.m_mp < _mons.m_status.m_mpmax )
		{
			notifyStartTiming();
			notifyHitTiming();

			// The amount comes from _calcRatioNumber on max MP, for example 5–10% of 120 gives
			// 6–12.
			int value = _calcRatioNumber( _mons.m_status.m_mpmax );
			// Unlike the HP version, the ids come from m_profMons, and the last constructor
			// argument is 3.
			DamageInfo dmgInfo = new DamageInfo( _mons.m_profMons.m_uniqId
											   , _mons.m_profMons.m_uniqId
											   , (int)DamageInfo.TYPE.HEAL_MP
											   , value, 3 );
			dmgInfo.m_useTraitId = _id;
			dmgInfo.m_bTrait = false;

			// The owner is passed as both source and target, using hierarchy 7.
			_mons.addDamage( _mons, dmgInfo, 0, false, false, 7, 1, true, false, false, false );
		}
	}
}
