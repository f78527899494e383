/*
 * Applies the skill's conditions on hit, and for simulation scores how useful that would be. The
 * score is 10 for each listed condition the target does not yet have, plus a random 0–9. Using
 * ARETA against a waiting AI target, or having every condition already present, gives a score of
 * 0.
 */
using System.Collections;

// 状態異常付与スキル.
public class SkillAddCondition : SkillBase
{
	public SkillAddCondition( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
		
	}

	public override void release()
	{
		base.release();
	}

	public override SkillHitResult hit( BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit )
	{
		// Returns the same result whether or not a condition takes hold.
		SkillHitResult ret = new SkillHitResult( 0, false );

		// 付与.
		_hitCondition( targetMons );
		return ret;
	}
	
	protected override SkillSimulationHitInfo _simulationHit( BattleMonster targetMons, int tension, int combo, int refMonsId = -1 )
	{
		SkillSimulationHitInfo simulationInfo = new SkillSimulationHitInfo();
		
		ArrayList aConditionReserve = getConditionAry();
		foreach ( int conditionId in aConditionReserve ) {
			if ( !targetMons.isCondition( conditionId ) ) {
				simulationInfo.conditionValue += 10;
			}
		}
		
		switch ( _id )
		{
		case (int)BattleSkillTable._SKILL_ID.ARETA: // 行動不能
			if( targetMons.m_aiProf.m_aiCommand == (int)AiProfileMonster.COMMAND.FOUNDER_WAIT || targetMons.m_aiProf.m_aiCommand == (int)AiProfileMonster.COMMAND.NORMAL_WAIT )
			{
				// The score is forced to zero when the target's AI command is already a wait
				// command.
				simulationInfo.conditionValue = 0;
			}
			break;
		}
		
		// A zero score is flagged and gets no random addition, so it stays exactly zero. Example:
		// two conditions with one already present give 10 + 0..9.
		if ( simulationInfo.conditionValue == 0 ) {
			simulationInfo.bZero = true;
		} else {
			ZnRandom zr = ZnRandom.globalInstance();
			simulationInfo.conditionValue += zr.getRange16(0, 9);
		}
		return simulationInfo;
	}
}
