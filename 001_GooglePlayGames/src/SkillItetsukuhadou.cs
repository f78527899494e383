/*
 * Strips from the target each listed condition it currently has and reports praise 0. hit filters
 * a clone of the skill's condition list down to the ids present on the target, then removes them
 * in one call. _simulationHit scores only when isGoodCondition is true for the target: 10 for each
 * listed condition present plus a random bonus. Otherwise it marks bZero.
 */
using System.Collections;

/// 凍てつく波動
public class SkillItetsukuhadou : SkillBase {
	public SkillItetsukuhadou( int skillId, BattleMonster mons ) : base(skillId, mons) {}

	public override void release() {
		base.release();
	}
	
	/// スキル発動、ダメージ処理
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <param name="refMonsId">跳ね返えされているモンスター(リフレクト、マジックバウンド用)</param>
	/// <param name="numHit">スキル呼びだした回数(強化版で使用予定)</param>
	/// <returns>相性等の結果</returns>
	public override SkillHitResult hit( BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		SkillHitResult result = new SkillHitResult(0);

		ArrayList aConditionIdNew = new ArrayList();
		// The skill's list is cloned, and only the filtered aConditionIdNew is handed to
		// removeConditionByArray.
		ArrayList aConditionId = m_skillParam.m_aConditionId.Clone() as ArrayList;
		foreach(int condiId in aConditionId) {
			if(targetMons.isCondition(condiId)) {
				aConditionIdNew.Add(condiId);
			}	
		}

		if(aConditionIdNew.Count > 0) {
			targetMons.removeConditionByArray(aConditionIdNew);
		}

		return result;
	}

	/// 仮想のスキル発動(使用するときのシミュレーション用)
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <returns>スキル発動結果</returns>
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();

		// A target for which isGoodCondition is false scores 0 and is marked bZero, even if it has
		// listed conditions.
		if(targetMons.isGoodCondition() == true) {
			ArrayList aConditionId = m_skillParam.m_aConditionId.Clone() as ArrayList;
			foreach(int condiId in aConditionId) {
				if(targetMons.isCondition(condiId))
					result.conditionValue += 10;
			}
		}

		if(result.conditionValue == 0) {
			result.bZero = true;
		} else {
			result.conditionValue += ZnRandom.globalInstance().getRange16(0, 9);	// Adds a random number to the condition value
		}

		return result;
	}
}
