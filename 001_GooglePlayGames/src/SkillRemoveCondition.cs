/// Status recovery
public class SkillRemoveCondition : SkillBase {
	public SkillRemoveCondition( int skillId, BattleMonster mons ) : base(skillId, mons) {}

	public override void release() {
		base.release();
	}

	/// 有効確認
	/// <param name="targetMons">スキルを受けるキャラ</param>
	/// <param name="bSimulation">(未使用)</param>
	/// <param name="bReflect">リフレクト検査か</param>
	/// <returns>確認結果構造体</returns>
	public override HitTypeInfo checkHit(BattleMonster targetMons, bool bSimulation, bool bReflect = false) {
		_hitResult = -1;
		
		HitTypeInfo sInfo = new HitTypeInfo();
		// The default is harmless. It becomes a hit only when the target has at least one listed
		// condition.
		sInfo.hitType	    = BattleDefine.HIT_TYPE_WEAK;	// 無害
		if(bReflect)				// You cannot bounce back, you will hit yourself
			return sInfo;

		foreach(int condID in _param.m_aConditionId) {
			if(targetMons.isCondition(condID)) {
				sInfo.hitType =  BattleDefine.HIT_TYPE_HIT;		// 常に命中
				break;
			}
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
	public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit) {
		SkillHitResult result = new SkillHitResult();

		// Praise is 0 only when there is something to remove. _removeCondition runs either way.
		foreach(int condID in _param.m_aConditionId) {
			if(targetMons.isCondition(condID)) {
				result.m_praise = 0;
				break;
			}
		}

		_removeCondition(targetMons);

		return result;
	}
}
