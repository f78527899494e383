using UnityEngine;

/// MEGANTE
public class SkillMegante : SkillBase {
	public SkillMegante( int skillId, BattleMonster mons ) : base(skillId, mons) {
	}

	public override void release() {
		base.release();
	}

	/// スキル発動
	/// <returns>再使用可能か</returns>
	public override bool exec() {
		// They explode themselves
		_mons.dieInAction(BattleDefine.DIE_TYPE_KILL);	// do not use container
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
			bool reflect = (refMonsId != -1);
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			// The kill type is reset to 0 after the calculation, so the hit is never treated as a
			// critical kill.
			dmgInfo.m_killType = 0; //Megante deals heavy damage, but it is not treated as a critical kill
			
			if (reflect) {
				targetMons.setReflectMessage(_mons, _mons.m_manager.getMonster(refMonsId).m_nick, dmgInfo);
			}
            
            dmgInfo.m_bAreaOfEffect = isBoundTargetPlural();

			// The hit count numHit is passed through, and the last flag is true unless the skill
			// was reflected.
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
		// Combo multiplies the simulated value, and a kill is counted when the damage is at least
		// the current HP.
		dInfo.m_value *= combo;
		if(dInfo.m_type == BattleDefine.DAMAGE_TYPE_HPABSORB) {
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
