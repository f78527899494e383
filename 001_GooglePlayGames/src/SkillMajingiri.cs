/// Magic Cut
public class SkillMajingiri : SkillDamageHp
{
	public SkillMajingiri(int skillId, BattleMonster mons) : base(skillId, mons) {}

	public override void release() {
		base.release();
	}

	// set a chance of critical
	protected override int _getCriticalTypeForCalcDamage() { 
		// Even odds: a successful 50 percent draw yields the normal kill type, otherwise the zero
		// kill type.
		bool lot = LotUtil.lotIntPercentage(50);
		return lot ? BattleDefine.DAMAGE_KILL_TYPE_NORMAL : BattleDefine.DAMAGE_KILL_TYPE_ZERO;
	}
}
