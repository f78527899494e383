// 無害扱いの特殊スキル
public class SkillHarmless2 : SkillBase {
	/// <summary>
	/// Adds no behaviour of its own; construction and release go straight to SkillBase.
	/// </summary>
	public SkillHarmless2( int skillId, BattleMonster mons ) : base(skillId, mons) {
	}

	public override void release() {
		base.release();
	}
}
