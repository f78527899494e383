/*
 * Condition skill: hit adds one condition to the target, chosen by _selectWeakCondition and passed
 * through addConditionFromMonster. The simulation scores 10 for each of the skill's conditions the
 * target does not have yet, plus a random 0–9. It flags bZero when the target already has all of
 * them.
 */
using System.Collections;
using UnityEngine;

//--------------------------------------------------------------------------
//    	闇のはどう
//--------------------------------------------------------------------------
public class SkillYaminohadou : SkillBase
{
	/*===========================================================================*/
	public SkillYaminohadou( int skillId, BattleMonster mons ) : base( skillId, mons )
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
		
		// The skill parameters must list at least one condition id.
		DebugUtil.assert( _param.m_aConditionId.Count > 0, "SkillBase.as:521" );

		// The chosen id goes into a one-element ArrayList because addConditionFromMonster takes a
		// list.
		targetMons.addConditionFromMonster( _mons, new ArrayList( new int[]{ _selectWeakCondition( targetMons ) } ) );

		return hitInfo;
	}
	
	/*===========================================================================*/
	protected override SkillSimulationHitInfo _simulationHit( BattleMonster targetMons, int tension, int combo, int refMonsId=-1 )
	{
		SkillSimulationHitInfo info = new SkillSimulationHitInfo();
		
		ArrayList conditionAry = getConditionAry();
		
		foreach ( int cond in conditionAry )
		{
			if ( !targetMons.isCondition( cond ) )
			{
				// Example: two conditions, one already on the target, scores 10 before the random
				// part.
				info.conditionValue += 10;
			}
		}
		
		if ( 0 == info.conditionValue )
		{
			info.bZero = true;
		}
		else
		{
			// The random 0–9 is added only to non-zero scores, so a zero score stays exactly zero
			// and matches bZero.
			info.conditionValue += ZnRandom.globalInstance().getRange16( 0, 9 );
		}
		
		return info;
	}
	
	/*===========================================================================*/
	private int _selectWeakCondition( BattleMonster targetMons )
	{
		DebugUtil.assert( false, "やみのはどうは未対応" );

		return 0;
	}
}
