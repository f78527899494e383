/*
 * Instant-death skill. hit builds a zero-value damage record, tagged with this skill and any
 * reflecting monster, and hands it to dieInstantly. The simulation always predicts a kill.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    ザキ(即死)スキル
//--------------------------------------------------------------------------
public class SkillZaki : SkillBase
{
	/*===========================================================================*/
	public SkillZaki( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}


	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}

	/*===========================================================================*/
	public override SkillHitResult hit( BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit )
	{
		SkillHitResult hitInfo = new SkillHitResult( 0, false );

		DamageInfo dmg = new DamageInfo( _mons.m_uniqId, targetMons.m_uniqId, 0, 0, 1 );
		dmg.m_useSkillId = _id;
		// m_baseDamage is copied from the value the constructor stored, which is built from 0
		// here.
		dmg.m_baseDamage = dmg.m_value;

		dmg.m_reflectId = refMonsId;
		
		targetMons.dieInstantly( 0, dmg, _mons );
		
		// The end-of-damage callbacks on both sides run only if the record's m_bTrait flag is set
		// once dieInstantly returns.
		if ( dmg.m_bTrait )
		{
			targetMons.haveDamageEnd( _mons, dmg );
			_mons.doDamageEnd( targetMons );
		}

		return hitInfo;
	}

	/*===========================================================================*/
	protected override SkillSimulationHitInfo _simulationHit( BattleMonster targetMons, int tension, int combo, int refMonsId=-1 )
	{
		SkillSimulationHitInfo info = new SkillSimulationHitInfo();
		// The kill is predicted without looking at the target's HP or resistances.
		info.bKill = true;
		
		return info;
	}
}
