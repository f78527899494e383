/*
 * Divides incoming damage by 3, rounding up, whenever the trait passes its execute check. It also
 * registers as the Defence-class trait that TraitMetalKiller looks up.
 */
using UnityEngine;

/**
 * メタルボディ.
 */
public class TraitMetalBody : TraitBase
{
	//--------------------------------------------------.
	// 定数.
	protected const float _METAL_BODY_REDUCE = 3f; // 割る数.
	protected const int _METAL_BODY_MP = 3;
	
	public TraitMetalBody(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_classType = (int)Const.TraitClassIndex.Defence;
	}
	
	//-------------------------------------------------------
	// 解放.
	public override void release()
	{
		base.release();
	}
	
	//-------------------------------------------------------
	/** ダメージ計算.
	 @param dmgInfo  攻撃情報.
	 @return 軽減されたダメージ.
	 */
	public override DamageInfo calcMetalBodyDamage(DamageInfo damageInfo)
	{
		if(!_checkExecuteType())
		{
			return damageInfo;
		}
		// Notifications are skipped for simulated damage, but the cut still applies.
		if(!damageInfo.m_bSimulation)
		{		
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
		}
		// ダメージが軽減される
		float damage = damageInfo.m_value;
		// Example: 100 damage becomes ceil(33.3) = 34, and 0 stays 0.
		int cutDmg    = AScomp.toInt(Mathf.Ceil(damage / _METAL_BODY_REDUCE));
		damageInfo.m_value = cutDmg;
		return damageInfo;
	}
	
	//------------------------------------------
	/** ダメージ軽減のMP計算.
	 @param mp  MP.
	 @return ダメージ軽減のMP.
	 */
	public static int CalcNeedMpMetalBody(int mp)
	{
		// Example: an MP cost of 5 becomes 15.
		return mp * _METAL_BODY_MP;
	}
};
