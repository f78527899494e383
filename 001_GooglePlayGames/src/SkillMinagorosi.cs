// Crush
public class SkillMinagorosi : SkillDamageHp {
	public SkillMinagorosi(int skillId, BattleMonster mons) : base(skillId, mons) {}

	public override void release() {
		base.release();
	}

	// always critical
	protected override int _getCriticalTypeForCalcDamage() { 
		return BattleDefine.DAMAGE_KILL_TYPE_NORMAL;
	}

    protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();
		
		if(_mons.m_uniqId != targetMons.m_uniqId) {
			// The simulation skips the damage formula: a non-self target gets a random damageHp
			// from getRange16(1, 99), while the caster itself gets an empty result with bZero
			// false.
			result.damageHp = ZnRandom.globalInstance().getRange16(1, 99);
		}

		return result;
	}
}
