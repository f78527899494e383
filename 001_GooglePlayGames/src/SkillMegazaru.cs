/// Megazar
public class SkillMegazaru : SkillBase {
	public SkillMegazaru( int skillId, BattleMonster mons ) : base(skillId, mons) {
	}

	public override void release() {
		base.release();
	}

	/// スキル発動
	/// <returns>再使用可能か</returns>
	public override bool exec() {
		// They explode themselves
		_mons.dieInAction(BattleDefine.DIE_TYPE_KILL);	// do not use container
		// Returns false, so the skill reports itself as not reusable once the caster has died in
		// action.
		return false;
	}

	/// スキル発動、ダメージ処理
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <param name="targetNum">ターゲットしているキャラの数</param>
	/// <param name="refMonsId">跳ね返えされているモンスター(リフレクト、マジックバウンド用)</param>
	/// <param name="numHit">スキル呼びだした回数(強化版で使用予定)</param>
	/// <returns>相性等の結果</returns>
	public override SkillHitResult hit( BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit ) {
		SkillHitResult result = new SkillHitResult();

		if (isTargettable(targetMons)) {
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			// A revivable target is brought back through skillRevive with the computed value; a
			// living one instead receives it as type 1 through addDamage; a target that is neither
			// is left unchanged.
			if(targetMons.m_bRevivable) {
				targetMons.skillRevive(dmgInfo.m_value);
			} else if(targetMons.m_bAlive) {
				dmgInfo.m_type = 1;
				targetMons.addDamage(_mons, dmgInfo, tension, false, false, _param.m_hierarchy, numHit);
			}
		}
		return result;
	}

	/// 仮想のスキル発動(使用するときのシミュレーション用)
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <param name="combo">Number of Attacks</param>
	/// <returns>スキル発動結果</returns>
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();

		DamageInfo dInfo = _calcDamage(_mons, targetMons, tension, refMonsId, true);
		// The simulation reports the computed value as healHp for any target and flags bRevive
		// only for revivable ones, without checking whether the target is alive.
		result.bRevive = targetMons.m_bRevivable;
		result.healHp = dInfo.m_value;
		result.bZero = (result.healHp == 0);

		return result;
	}
}
