/*
 * Removes the listed conditions the target has, then adds BLIND to it, and reports praise 0. The
 * simulation does not use the skill's condition list. It counts conditions from MonsterCommon's
 * good list for rivals and its bad list otherwise, scoring 10 for each one the target has plus a
 * random bonus, and marks bZero when none match.
 */
using System.Collections;

/// Black Mist
public class SkillKuroikiri : SkillBase {
	public SkillKuroikiri( int skillId, BattleMonster mons ) : base(skillId, mons) {}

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
		SkillHitResult result = new SkillHitResult(0);

		ArrayList aConditionIdNew = new ArrayList();
		ArrayList aConditionId = m_skillParam.m_aConditionId.Clone() as ArrayList;
		foreach(int condiId in aConditionId) {
			if(targetMons.isCondition(condiId)) {
				aConditionIdNew.Add(condiId);
			}	
		}

		if(aConditionIdNew.Count > 0) {
			targetMons.removeConditionByArray(aConditionIdNew);
		}

		// BLIND is added after the removal step, whether or not anything was removed.
		targetMons.addCondition((int)BattleDefine.CONDI_INDEX.BLIND, false);

		return result;
	}

	/// 仮想のスキル発動(使用するときのシミュレーション用)
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="tension">テンション値</param>
	/// <returns>スキル発動結果</returns>
	protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1) {
		SkillSimulationHitInfo result = new SkillSimulationHitInfo();

		ArrayList aList = new ArrayList();
		// Against a rival the good conditions are counted; otherwise the bad ones are.
		if(_mons.isRival(targetMons)) {
			aList = MonsterCommon.getGoodConditionArray();
		} else {
			aList = MonsterCommon.getBadConditionArray();
		}

		foreach(int n in aList) {
			if(targetMons.isCondition(n)) {
				result.conditionValue += 10;
			}
		}

		// Example: a rival with two good conditions scores 20 before the random bonus.
		if(result.conditionValue == 0) {
			result.bZero = true;
		} else {
			result.conditionValue += ZnRandom.globalInstance().getRange16(0, 9);	// Adds a random number to the condition value
		}

		return result;
	}
}
