/*
 * At battle start, if the trait passes its execute and chance checks, tries to apply its
 * conditions to each creature of the rival division.
 */
using UnityEngine;
using System.Collections;

/**
 * 威圧.
 * 敵全体に状態異常を付与する.
 */
public class TraitIatsu : TraitBase
{
	//---------------------------------------------------
	/** 抽象関数の継承.
	 @param traitId   トレイトスキルID
	 @param ownerMons スキルのもち主モンスター.
	 */
	public TraitIatsu(int traitId, BattleMonster mons) : base(traitId, mons)
	{
	}
	
	//----------------------------------------------------
	/* 戦闘開始.
	 */
	public override void battleStart() 
	{
		// 発動するかどうか.
		if(!_checkExecuteType() || !m_param.isExecute())
		{
			return; // 発動しない.
		}
		bool bHit = false;
		ArrayList aMonster = _mons.m_manager.getCreatures(_mons.m_rivalDivision);
		foreach (BattleMonster targetMonster in aMonster)
		{
			// Start timing is sent once per rival creature, while hit timing is sent at most once
			// after the loop.
			notifyStartTiming (null); // 発動開始...
			
			// 状態異常の成功率を計算.
			if(_checkSuccessCondition(targetMonster, false) == 0)
			{
				bHit = true;
				foreach(int conditionId in m_param.m_aConditionId)
				{
					// Each condition is added m_conditionPower times and at least once: a power of
					// 3 adds it three times, and a power of 0 adds it once.
					int count = Mathf.Max(1, m_param.m_conditionPower);
					while(0 < count--)
					{
						// 属性を考慮しないで付与.
						targetMonster.addCondition(conditionId, false);
					}
				}
			}
			
		}
		if(bHit)
		{
			// 発動...
			notifyHitTiming (null);
		}
	}
};
