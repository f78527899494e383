/*
 * Per-turn trait that heals the owner by a random percentage of its max HP. It runs only while the
 * execute type allows and HP is below max. It shows the trait notifications, then applies a
 * HEAL_HP record from the owner to itself through addDamage.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    毎ターン回復性
//--------------------------------------------------------------------------
public class TraitAutoHealHP : TraitBase
{
	/*===========================================================================*/
	public TraitAutoHealHP( int skillId, BattleMonster mons ) : base( skillId, mons )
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
		// Nothing happens at full HP, so the notification is not shown either.
		if ( _checkExecuteType() && _mons.m_status.m_hp < _mons.m_status.m_hpmax )
		{
			notifyStartTiming();
			notifyHitTiming();

			// The heal size comes from _calcRatioNumber on max HP, for example 10–20% of 300 gives
			// 30–60.
			int value = _calcRatioNumber( _mons.m_status.m_hpmax );
			DamageInfo dmgInfo = new DamageInfo( _mons.m_uniqId
											   , _mons.m_uniqId
											   , (int)DamageInfo.TYPE.HEAL_HP
											   , value
											   , 1 );
			dmgInfo.m_useTraitId = _id;
			dmgInfo.m_bTrait = false;

			// The owner heals itself through the normal damage path, using hierarchy 7.
			_mons.addDamage( _mons, dmgInfo, 0, false, false, 7, 1, true, false, false, false );
		}
	}
}
