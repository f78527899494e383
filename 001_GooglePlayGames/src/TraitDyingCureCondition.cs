/*
 * Once per battle, after normal or slip damage leaves the living owner in the DYING HP band,
 * removes every bad condition it has, provided it has at least one. Both damage hooks share
 * _damageEnd, and battleStart re-arms the one-shot flag.
 */
using UnityEngine;
using System.Collections;

public class TraitDyingCureCondition : TraitBase
{
	//-------------------------------------------------------
	// メンバー変数.
	private bool _bUse;
	
	public TraitDyingCureCondition(int skillId, BattleMonster mons) : base(skillId, mons)
	{
		_bUse = false;
	}
	
	
	//-------------------------------------------------------
	// 解放.
	public override void release()
	{
		base.release();
	}

	//-------------------------------------------------------
	/** 実行.
	 */
	public override void battleStart()
	{
		// Re-arms the trait before the base class handles battle start.
		_bUse = false;
		base.battleStart();
	}
	
	//----------------------------------------------------------
	/** ダメージを受けた後に発生する.
	 @param fromMons 攻撃した.
	 @param damageInfo  ダメージ情報.
	 */
	public override void haveDamageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		_damageEnd(fromMons, damageInfo);
	}
	
	//----------------------------------------------------------
	/** ダメージ計算ブロックで発生したダメージ.
	 @param fromMons 攻撃した.
	 @param damageInfo  ダメージ情報.
	 */
	public override void haveSlipDamageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		_damageEnd(fromMons, damageInfo);
	}
	
	private void _damageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		// All four tests must pass, and _bUse limits the trait to one use per battle.
		if(_bUse == false &&
			_mons.m_bTargettableAlive == true &&
			_mons.m_status.calcHpCautition() == (int)Config.CAUTION.DYING && 
			_checkExecuteType() == true)
		{
			bool bCondition = false;
			// Scans the full bad-condition list; a single match is enough to fire.
			ArrayList aAilment = MonsterCommon.getBadConditionArray();
			foreach (int conditionId in aAilment)
			{
				if (_mons.isCondition(conditionId))
				{	
					bCondition = true;
				}
			}
			
			if (bCondition)
			{	
				notifyStartTiming(null); // 発動開始...
				notifyHitTiming(null); // 発動.
				_mons.removeConditionByArray(MonsterCommon.getBadConditionArray());
				// Set only when something was cured, so a dying owner with no ailment can still
				// use the trait later in the battle.
				_bUse = true;
			}
		}
	}
};
