/*
 * Moves half of the caster's MP to a target. calcNeedMp reports the parameter's MP cost, while
 * calcExpendMp returns 0 and instead stores half the caster's current status MP in _expendMp. hit
 * then takes that amount from the caster and gives it to the target as type 3. calcExpendMp must
 * run before hit; otherwise the transfer uses the last stored value, which is 0 after
 * construction. _simulationHit rejects the caster itself and high-MP targets, and scores the rest
 * by how far the transfer would fill them.
 */
using UnityEngine;

/// Sacrificial Magic
public class SkillMahoyaru : SkillBase {
	private int _expendMp;	// 最大MPから引くMPポイント


	public SkillMahoyaru( int skillId, BattleMonster mons ) : base(skillId, mons) {
		_expendMp = 0;
	}

	public override void release() {
		base.release();
	}

	public override int calcNeedMp() {
		return m_skillParam.m_needMp;
	}

	/// <summary>
	/// Returns 0 as the expended MP; the real amount is kept in _expendMp and taken inside hit
	/// instead.
	/// </summary>
	public override int calcExpendMp() {
		_expendMp = _calcExpendMp();
		return 0;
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
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			dmgInfo.m_type = BattleDefine.DAMAGE_TYPE_MP;
			// The computed value is replaced: only the other DamageInfo fields from _calcDamage
			// remain, and the stored half-MP becomes the amount.
			dmgInfo.m_value = _expendMp;

			// The caster applies the MP loss to itself with the reflect flag false, before the
			// target receives anything.
			_mons.addDamage(_mons, dmgInfo, tension, false, false, _param.m_hierarchy, 1, false);

			if(dmgInfo.m_value > 0) {
				result.m_praise = 0;
			}
			
			// 相手のMPを増やす処理
			DamageInfo incInfo = new DamageInfo(_mons.m_uniqId, targetMons.m_uniqId, 3, dmgInfo.m_value, 1);
			// The same amount goes to the target as type 3, the type SkillMafueru labels MP
			// recovery, tagged with this skill's id.
			incInfo.m_useSkillId = _id;
			targetMons.addDamage(_mons, incInfo, tension, false, false, _param.m_hierarchy, numHit);
		}
		return result;
	}

	/// 仮想のスキル発動(使用するときのシミュレーション用)
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <returns>スキル発動結果</returns>
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();

		// 対象のMP割合
		int mpRate = targetMons.m_mp * 100 / targetMons.m_mpMax;

		// Never used on yourself
		if(_mons.m_uniqId == targetMons.m_uniqId) {
			result.bZero = true;
			return result;
		}

		// Targets above the upper MP rate threshold are marked bZero and not scored further.
		if(mpRate > AIConfigData.AI_MAHOYARU_TARGET_MP2_RATE) {
			result.bZero = true;
			return result;
		}

		// If the MP rate is below the threshold, the priority is high
		if(mpRate < AIConfigData.AI_MAHOYARU_TARGET_MP_RATE) {
			// Below the lower threshold the target gets priority 1, which
			// SkillSimulationInfo.compare checks before any other rule.
			result.prioValue = 1;
		}

		int mpTo = targetMons.m_mp;
		int mpMax = targetMons.m_mpMax;
		int consume = _calcExpendMp();
		// Example: a target with 30 of 100 MP and a caster with status MP 9 give consume 5 and
		// mpTo 35, so healMp = 10000 / 35 = 285.
		mpTo = Mathf.Min(mpTo + consume, mpMax);

		if (targetMons.m_mp < mpMax && mpTo > 0)
			result.healMp = mpMax * 100 / mpTo;

		return result;
	}

	private int _calcExpendMp() {
		// Half is rounded up: 7 MP gives ceil(3.5) = 4, 1 MP gives 1 and 0 MP gives 0.
		return (AScomp.toInt(Mathf.Ceil(_mons.m_status.m_mp / 2.0f)));	// self-reduced half
	}
}
