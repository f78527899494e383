/*
 * Breath skill that deals HP damage. hit gets a DamageInfo from the base class _calcDamage, adds a
 * reflect message when another monster bounced the skill back, marks area of effect for
 * multi-target binds, and applies the result to the target through addDamage. It then returns a
 * praise level judged from the HP the target had before the hit. _simulationHit runs the same
 * calculation in simulation mode so the AI can score the skill without changing any monster.
 */
using UnityEngine;

// ブレス系
public class SkillBreath : SkillBase
{
	public SkillBreath(int skillId, BattleMonster mons) : base(skillId, mons) {}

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
			// refMonsId is -1 for a direct hit; any other value is the id of the monster that
			// reflected the skill, which is looked up below for its nickname.
			bool reflect = (refMonsId != -1);
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);

			if (reflect) {
				targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmgInfo);
			}

			dmgInfo.m_bAreaOfEffect = isBoundTargetPlural();

			// numHit is forwarded unchanged, and the flag after it is the negated reflect state,
			// so a reflected hit passes false there.
			targetMons.addDamage(_mons, dmgInfo, tension, false, false, _param.m_hierarchy, numHit, (! reflect), false, false, true);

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
			// Absorb results count as healing capped at the target's missing HP: hpMax 100, hp 70
			// and a combo-scaled value of 50 give healHp 30.
			result.healHp = Mathf.Min(dInfo.m_value, targetMons.m_hpMax - targetMons.m_hp);
			result.bAbsorb = true;
		} else {
			result.damageHp = dInfo.m_value;
			result.bKill = (dInfo.m_value >= targetMons.m_hp);
			result.bZero = (result.damageHp == 0);
		}

		return result;
	}
}
