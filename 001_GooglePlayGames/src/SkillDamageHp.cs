/*
 * Generic HP damage skill, also the base of SkillMajingiri and SkillMinagorosi, which override its
 * critical type. hit computes the damage, attaches a reflect message, marks area of effect,
 * applies the damage with addDamage and judges praise against the HP read before the hit.
 * _simulationHit scales the simulated damage by combo and reports either absorb healing or damage
 * with kill and zero flags.
 */
using UnityEngine;

/// ダメージ系
public class SkillDamageHp : SkillBase {
	public SkillDamageHp(int skillId, BattleMonster mons) : base(skillId, mons) {}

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
			int hpBase = targetMons.m_hp;
			bool reflect = (refMonsId != -1);
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			
			if (reflect) {
				targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmgInfo);
			}
            
            dmgInfo.m_bAreaOfEffect = isBoundTargetPlural();

			// Unlike the breath skill, this always passes 1 as the hit count, whatever numHit was
			// given.
			targetMons.addDamage(_mons, dmgInfo, tension, false, false, _param.m_hierarchy, 1, (! reflect), false, false, true);

			result.m_praise = _decidePraiseTypeInHpDamage(targetMons, dmgInfo, hpBase);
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
		if(dInfo.m_type == BattleDefine.DAMAGE_TYPE_HPABSORB) {
			result.healHp = Mathf.Min(dInfo.m_value, targetMons.m_hpMax - targetMons.m_hp);
			result.bAbsorb = true;
		} else {
			result.damageHp = dInfo.m_value;
			// bKill holds when the combo total reaches current HP: 3 hits of 30 kill a target with
			// 90 HP but not one with 91.
			result.bKill = (dInfo.m_value >= targetMons.m_hp);
			result.bZero = (result.damageHp == 0);
		}

		return result;
	}
}
