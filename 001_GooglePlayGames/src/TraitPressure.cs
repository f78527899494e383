/*
 * At the start of the owner's action, tries to apply the trait's conditions to each living rival
 * whose sex is in the trait's target list. The three factories differ only in that list.
 */
using UnityEngine;
using System.Collections;

/**
 * プレッシャー.
 * 行動開始時に、敵に対して状態異常付与させる.
 */
public class TraitPressure : TraitBase
{
	//-------------------------------------------------------
	// メンバー変数.
	private ArrayList _aTargetSex = new ArrayList(); // 効果がある性別のリスト.
	
	public TraitPressure(int traitId, BattleMonster mons, ArrayList aTargetSex) : base(traitId, mons)
	{
		// Copies the list, so later changes to the caller's list do not affect this trait.
		_aTargetSex = aTargetSex.Clone() as ArrayList;
	}

	// プレッシャーの生成.
	public static TraitPressure generateTraitPressure(int skillId, BattleMonster mons) 
	{
		 // Lists all three sexes, so every rival is a candidate.
		 return new TraitPressure(skillId, mons, new ArrayList{(int)Config.GENDER.MALE, (int)Config.GENDER.FEMALE, (int)Config.GENDER.NONE});
	}
	// ゴーグル装備の生成.
	public static TraitPressure generateTraitGoggle(int skillId, BattleMonster mons) 
	{
		 // Only FEMALE and NONE rivals are candidates.
		 return new TraitPressure(skillId, mons, new ArrayList{(int)Config.GENDER.FEMALE, (int)Config.GENDER.NONE});
	}
	// ラブリーハートの生成.
	public static TraitPressure generateTraitLovely(int skillId, BattleMonster mons) 
	{
		 // Only MALE and NONE rivals are candidates.
		 return new TraitPressure(skillId, mons, new ArrayList{(int)Config.GENDER.MALE, (int)Config.GENDER.NONE});
	}
	
	
	//---------------------------------------------------
	// 行動開始.
	public override void actionStart()
	{
		// 発動するかどうか.
		if(!_checkExecuteType() || !m_param.isExecute())
		{
			return; // 発動しない.
		}
		bool bSetCondition = false; // 状態異常が付与できたかどうか.
		bool bHit = false; // 当たっているかどうか.
		ArrayList aMonster = _mons.m_manager.getAliveMonsters(_mons.m_rivalDivision);
		foreach (BattleMonster targetMonster in aMonster)
		{
			// Rivals whose sex is not listed are skipped without a roll.
			if(AScomp.indexOf(_aTargetSex, targetMonster.m_profMons.m_sex) == -1)
			{
				continue;
			}
			bHit = true;

			// 状態異常の成功率を計算.
			if(_checkSuccessCondition(targetMonster, false) == 0)
			{
				bSetCondition = true;
				foreach(int conditionId in m_param.m_aConditionId)
				{
					// A power of 2 adds each condition twice; 0 or less still adds it once.
					int count = Mathf.Max(1, m_param.m_conditionPower);
					while(0 < count--)
					{
						// 属性を考慮しないで付与.
						targetMonster.addCondition(conditionId, false);
					}
				}
			}
		}
		// Start timing plays if any rival matched, even when every roll failed; hit timing needs
		// at least one success.
		if(bHit)
		{			
			notifyStartTiming (null); // 発動開始...
		}
		if(bSetCondition)
		{
			// 発動...
			notifyHitTiming (null);
		}
	}
};
