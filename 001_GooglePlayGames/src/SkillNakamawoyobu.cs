/// Call Friends
public class SkillNakamawoyobu : SkillBase
{
	public SkillNakamawoyobu(int skillId, BattleMonster mons) : base(skillId, mons) {}

	public override void release() {
		base.release();
	}

	/// Skill Activation
	/// <returns>Can be reused</returns>
	public override bool exec() {
		// This sends an event carrying the species' call-monster value. Returning true marks the
		// skill as reusable.
		_mons.dispatchEvent(new BattleEvent("BATEVENT_CALL_MONSTER", _mons.m_profMons.m_profSpecies.m_callMons, null));	// 呼叫する友達モンスター
		return true;
	}
}
