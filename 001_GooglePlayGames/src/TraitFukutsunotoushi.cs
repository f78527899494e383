/*
 * When a condition list applied to the owner contains condition id 10, shows the trait and adds
 * m_param.m_damage to the owner's tension.
 */
using UnityEngine;
using System.Collections;

/**
 * 不屈の闘志.
 */
public class TraitFukutsunotoushi : TraitBase
{
	private int _damagePoint;
	
	public TraitFukutsunotoushi(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
	
	
	//-------------------------------------------------------
	// 解放.
	public override void release()
	{
		base.release();
	}
	
	//--------------------------------------------------------------------
	/** 状態異常が付与されたときに発生する.
	 @param fromMons 状態異常を与えたキャラクター.
	 @param aConditionId  付与した異常のID.
	 */
	public override void addCondition(BattleMonster fromMons, ArrayList aConditionId)
	{
		if(!_checkExecuteType())
		{
			return; // 発動しない.
		}
		// Each occurrence of id 10 fires separately, so a duplicate entry adds tension twice.
		foreach(int conditionId in aConditionId)
		{
			if(conditionId == 10)
			{
				notifyStartTiming(null); // 発動開始...
				notifyHitTiming(null); // 発動.
				_mons.addTension(m_param.m_damage);
			}
		}
	}
};
