using UnityEngine;

//--------------------------------------------------------------------------
//    毎ターン消費性
//--------------------------------------------------------------------------
public class TraitAutoDownMP : TraitBase
{
	/*===========================================================================*/
	public TraitAutoDownMP( int skillId, BattleMonster mons ) : base( skillId, mons )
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
		// The drain happens only while the execute type allows it and the owner still has MP.
		if ( _checkExecuteType() && 0 < _mons.m_status.m_mp )
		{
			notifyStartTiming();
			notifyHitTiming();

			// The amount is a random percentage of max MP taken from _calcRatioNumber, for example
			// 5–10% of 200 gives 10–20.
			int value = _calcRatioNumber( _mons.m_status.m_mpmax );
			DamageInfo dmgInfo = new DamageInfo( _mons.m_uniqId
											   , _mons.m_uniqId
											   , (int)DamageInfo.TYPE.DECREASE_MP
											   , value
											   , 1 );
			dmgInfo.m_useTraitId = _id;
			dmgInfo.m_bTrait = false;

			// Source and target are both the owner, so the trait drains its own MP through the
			// normal damage path, using hierarchy 7.
			_mons.addDamage( _mons, dmgInfo, 0, false, false, 7, 1, true, false, false, false );
		}
	}
}
