// Mosh
public class SkillMosyasu : SkillBase {
	public SkillMosyasu( int skillId, BattleMonster mons ) : base( skillId, mons ) {
	}

	public override void release() {
		base.release();
	}

	public override HitTypeInfo checkHit(BattleMonster targetMons, bool bSimulation, bool bReflect = false) {
		// _hitResult is reset to -1 before any check runs.
		_hitResult = -1;
		HitTypeInfo sInfo = null;
		// A reflected check returns avoid at once, without consulting the base class.
		if(bReflect) {
			sInfo = new HitTypeInfo();
			sInfo.hitType = BattleDefine.HIT_TYPE_AVOID;
			return sInfo;
		}
		sInfo = base.checkHit(targetMons, bSimulation, bReflect);

		// Even a normal hit becomes avoid when the target's checkSkillValid accepts this skill's
		// id.
		if(sInfo.hitType == BattleDefine.HIT_TYPE_HIT && targetMons.checkSkillValid(m_skillParam.m_id)) {
			sInfo.hitType =  BattleDefine.HIT_TYPE_AVOID;
		}
		return sInfo;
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
			// hit deals no damage: the caster switches its model to the target's monster profile
			// and, if the new model is an MCMonster, sets its motion to "stay".
			_mons.changeMc( targetMons.m_profMons, true );
			MCMonster mcMonster = _mons.getMc() as MCMonster;
			if( mcMonster != null ) {
				mcMonster.setMotion( "stay", false );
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
		// As in SkillMinagorosi, a non-self target gets a random damageHp from getRange16(1, 99)
		// and bKill stays false; the caster itself gets an empty result.
		if(_mons.m_uniqId != targetMons.m_uniqId) {
			result.damageHp = ZnRandom.globalInstance().getRange16(1, 99);
			result.bKill = false;
		}

		return result;
	}
}
