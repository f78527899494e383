/// Recover MP
public class SkillMafueru : SkillBase {
	public SkillMafueru( int skillId, BattleMonster mons ) : base(skillId, mons) {}

	public override void release() {
		base.release();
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

		if (isTargettable( targetMons )) {
			// mpBase is read before addDamage so praise can tell whether the MP actually changed.
			int mpBase = targetMons.m_mp;
			bool reflect = (refMonsId != -1);
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			dmgInfo.m_type = 3;	// MP回復

			targetMons.addDamage(_mons, dmgInfo, tension, false, false, _param.m_hierarchy, numHit, (! reflect));

			// Praise becomes 0 only when the target's MP changed; otherwise it stays -1.
			if (mpBase != targetMons.m_mp)
				result.m_praise = 0;
		}
		return result;
	}

	/// 仮想のスキル発動(使用するときのシミュレーション用)
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <returns>スキル発動結果</returns>
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();

		if (isTargettable(targetMons)) {
			int mpTo = targetMons.m_mp;
			int mpMax = targetMons.m_mpMax;
			// The threshold is in MP: a caution rate of 0.3 with mpMax 50 gives 15.
			float mpCaution = _mons.getMpCautionRate() * mpMax;
			int incValue = 0;

			if (mpTo <= mpCaution) {	// MPが少ない時だけ使用
				DamageInfo dInfo = _calcDamage(_mons, targetMons, tension, refMonsId, true);
				incValue = dInfo.m_value;
				mpTo += incValue;
				if (mpTo > mpMax) mpTo = mpMax;

				// The score is mpMax * 100 divided by the MP after recovery, which is capped at
				// mpMax: mpMax 50, mp 10 and a gain of 15 give 5000 / 25 = 200.
				if (mpTo > 0)
					result.healMp = mpMax * 100 / mpTo;
			}

			// A target above the threshold, or a computed gain of 0, is marked bZero.
			if (incValue == 0) {
				result.bZero = true;
			}
		} else {
			result.bZero = true;
		}

		return result;
	}
}
