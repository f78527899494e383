/*
 * Decides whether an attack bypasses a target's TraitMetalBody: this holds for skills of hierarchy
 * 2, or for normal attacks when no skill id is set.
 */
using Ionic;
using UnityEngine;

/**
 * メタルキラー.
 * 機械族に対する攻撃なら、ボーナスを与える。ダメージ計算ブロック.
 */
public class TraitMetalKiller : TraitBase
{
	public TraitMetalKiller(int traitId, BattleMonster mons) : base(traitId, mons)
	{
	}
	
	//-------------------------------------------------
	/** ダメージを与えるか.
	 @param  dmgInfo  ダメージ情報.
	 @param targetMons  ターゲットしたモンスター.
	 @return ダメージを与えるならtrue.
	 */
	public override bool checkMetalKiller(DamageInfo dmgInfo, BattleMonster tagetMonster)
	{	
		// A target without a TraitMetalBody in its Defence slot always gives false.
		TraitMetalBody metalBodyTrait = tagetMonster.findTraitByClass((int)Const.TraitClassIndex.Defence) as TraitMetalBody;
		if(!_checkExecuteType() || metalBodyTrait == null)
		{
			return false; // 戦闘中でなければ発動しない.
		}
		// スキルかどうか.
		bool bInvalid = false;
		if(dmgInfo.m_useSkillId != -1)
		{
			SkillParam skillParam = SkillManager.getInstance().getSkillParam(dmgInfo.m_useSkillId);
			// bInvalid is still false here, so this reduces to the hierarchy test.
			bInvalid = (bInvalid) ? true : skillParam.m_hierarchy == 2;
		}
		else
		{
			bInvalid |= dmgInfo.m_bNormalAttack;
		}
		
		// 無効打撃属性.
		if(bInvalid && !dmgInfo.m_bSimulation)
		{
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
		}
		return bInvalid;
	}
};
