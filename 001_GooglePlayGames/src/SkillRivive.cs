/// Revive
public class SkillRivive : SkillBase {
	public SkillRivive( int skillId, BattleMonster mons ) : base(skillId, mons) {}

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

		// Only revivable targets are affected. Others leave praise at -1.
		if (targetMons.m_bRevivable) {
			DamageInfo dmgInfo = _calcDamage(_mons, targetMons, tension, refMonsId);
			targetMons.skillRevive(dmgInfo.m_value);
			result.m_praise = 0;
		}

		return result;
	}

	/// 仮想のスキル発動(使用するときのシミュレーション用)
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <param name="combo">Number of Attacks</param>
	/// <returns>skill performance results</returns>
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();

		// The simulation only flags a revive and gives no heal amount.
		if (targetMons.m_bRevivable) {
			result.bRevive = true;
		}

		return result;
	}
}
