/// Heal
public class SkillHealHp : SkillBase {
	public SkillHealHp( int skillId, BattleMonster mons ) : base( skillId, mons ) {
	}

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
			int hpBase = targetMons.m_hp;
			bool reflect = (refMonsId != -1);
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			// The computed type is replaced with 1 before applying, the same value SkillMegazaru
			// uses on living targets.
			dmgInfo.m_type = 1;

			targetMons.addDamage(_mons, dmgInfo, tension, false, false, _param.m_hierarchy, numHit , (! reflect));

			// Praise becomes 0 only if addDamage changed the target's HP; if HP is unchanged,
			// praise keeps its default of -1.
			if (hpBase != targetMons.m_hp)
				result.m_praise = 0;
		}
		return result;
	}

	/// 仮想のスキル発動(使用するときのシミュレーション用)
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <param name="combo">Number of Attacks</param>
	/// <returns>スキル発動結果</returns>
	protected override SkillSimulationHitInfo _simulationHit( BattleMonster targetMons, int tension, int combo, int refMonsId = -1 ) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();

		if (isTargettable(targetMons)) {
			int hpTo = targetMons.m_hp;
			int hpMax = targetMons.m_hpMax;
			// The threshold is in HP: a caution rate of 0.5 with hpMax 200 gives 100.
			float hpCaution = _mons.getHpCautionRate() * hpMax;
			int incValue = 0;
			int rate = 100;

			// Above the threshold nothing is computed, so incValue stays 0 and the result is
			// marked bZero.
			if (hpTo <= hpCaution) {	// 체력이 적을 때만 사용
				DamageInfo dInfo = _calcDamage(_mons, targetMons, tension, refMonsId, true);
				incValue = dInfo.m_value;
				hpTo += incValue;
				if (hpTo > hpMax) hpTo = hpMax;

				if (hpTo > 0) {
					// In stadium mode, a target in the caster's division that is chanting raises
					// rate from 100 to 120.
					if (_mons.m_manager.m_aiManager.m_bStadiumMode && _mons.m_division == targetMons.m_division) {
						if (targetMons.m_bChant)
							rate += 20;
					}

					// The score is hpMax * rate divided by the HP after healing, which is capped
					// at hpMax: hpMax 200, hp 40 and a heal of 60 give 200 * 100 / 100 = 200, or
					// 240 with the chant bonus.
					result.healHp = hpMax * rate / hpTo;
				}
			}
			
			if (incValue == 0) {
				// A heal value of 0 also marks bZero, even when the threshold check passed.
				result.bZero = true;
			}
		} else {
			result.bZero = true;
		}

		return result;
	}
}
