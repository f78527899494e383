/*
 * Whenever HP damage to the owner leaves overDamage at 0 or more and the chance check passes, sets
 * the owner's HP back to 1.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/**
 * 挫けぬ心.
 */
public class TraitKujikenuKokoro : TraitBase
{
	public TraitKujikenuKokoro(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_executeType = (int)Config.TRAIT_EXECUTE_TYPE.ALWAYS; // 常時発動.
	}
	
	//-------------------------------------------------
	public override void release()
	{
		base.release();
	}
	
	//----------------------------------------------------------
	/** HPにダメージを受けた時に発生する.
	 @param fromMons 攻撃した.
	 @param damageInfo  ダメージ情報.
	 */
	public override void haveHitHpDamage(BattleMonster fromMons, DamageInfo damageInfo, int overDamage)
	{
		// There is no one-use flag, so the trait can fire on every qualifying hit.
		if(overDamage >= 0 &&
			_checkExecuteType() &&
			m_param.isExecute())
		{
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
			_mons.m_status.m_hp = 1; // HPを1とする.
		}
	}
};
