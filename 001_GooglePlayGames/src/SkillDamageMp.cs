/*
 * MP damage skill. hit reuses the base damage calculation but forces the type to MP and caps the
 * amount at the target's status MP. It sets praise only when some MP is taken, adds a reflect
 * message for a bounced hit, and applies the result with addDamage. _simulationHit scales the
 * damage by combo and applies the same cap to report damageMp.
 */
using UnityEngine;

// MP Damage
public class SkillDamageMp : SkillBase
{
	public SkillDamageMp(int skillId, BattleMonster mons) : base(skillId, mons) {}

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
	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		SkillHitResult result = new SkillHitResult();

		if (isTargettable(targetMons)) {
			bool reflect = (refMonsId != -1);
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			dmgInfo.m_type = BattleDefine.DAMAGE_TYPE_MP;

			// The cap keeps the drain within what the target holds: a value of 40 against 25 MP
			// becomes 25, and a target with 0 MP gets 0.
			if (dmgInfo.m_value > targetMons.m_status.m_mp) dmgInfo.m_value = targetMons.m_status.m_mp;
			if(dmgInfo.m_value > 0) {
				// When nothing is drained, praise stays at -1, the SkillHitResult default.
				result.m_praise = 0;
			}

			if (reflect) {
				targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmgInfo);
			}

			targetMons.addDamage(_mons, dmgInfo, tension, false, false, _param.m_hierarchy, numHit, (! reflect));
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
		dInfo.m_value *= combo;

		if (dInfo.m_value > targetMons.m_status.m_mp) dInfo.m_value = targetMons.m_status.m_mp;
		// The value is capped twice, first by m_status.m_mp and then by m_mp, so damageMp never
		// exceeds either one.
		result.damageMp = Mathf.Min(dInfo.m_value, targetMons.m_mp);
		result.bZero = (result.damageMp == 0);

		return result;
	}
}
