/*
 * Caps incoming damage at the trait's m_damageLimit when the trait is linked to the attack, then
 * shows the trait afterwards only if the cap actually lowered the value. calcDamageLimit stores
 * the skill and a success flag, and haveDamageEnd must come after it for the same hit.
 * haveDamageEnd re-checks validity with the stored skill, notifies, and clears both fields so the
 * next hit starts fresh.
 */
using UnityEngine;
using System.Collections;

public class TraitDamageCut : TraitBase
{
	//-------------------------------------------------------
	// メンバー変数.
	//-------------------------------------------------------
	private bool _bSuccess;
	/// <summary>
	/// Skill from the latest calcDamageLimit call; null means the damage did not come from a skill,
	/// which trait ids 298 and 299 require and every other id rejects.
	/// </summary>
	private AbilityParam _skill;
	
	//=========================================================================
	/** コンストラクタ.
	 @param traitId   トレイトスキルのID.
	 @param ownerMons  スキルのもち主.
	 */
	public TraitDamageCut(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_bSuccess = false;
		_skill = null;
	}
	
	//=========================================================================
	/** 解放.
	 */
	public override void release()
	{
		base.release();
	}
	
	//=========================================================================
	/** ダメージ上限値を計算する.
	 @@param dmg  ダメージ.
	 @@return 新ダメージ.
	 */
	public override DamageInfo calcDamageLimit(DamageInfo dmg, AbilityParam skill)
	{
		_skill = skill;
		// 有効かどうかチェックする.
		if(!_checkValid(dmg) == true)
		{
			return dmg;
		}
		
		// Example: 500 damage with a limit of 300 becomes 300 and marks success; 200 damage stays
		// 200 and leaves success false.
		int newValue = Mathf.Min(dmg.m_value, m_param.m_damageLimit);
		_bSuccess = (dmg.m_value > newValue);
		dmg.m_value = newValue;
		return dmg;
	}
	
	//----------------------------------------------------
	/** 有効かどうかチェックする.
	 @@param dmg  ダメージ.
	 @@return 真で有効.
	 */
	private bool _checkValid(DamageInfo dmg)
	{
		// 実行タイプチェック.
		if(!_checkExecuteType())
		{
			return false;
		}
		// スキルとの連携.
		bool bRet = false;
		// Ids 298 and 299 are tested before the null-skill guard because they apply only to
		// skill-less damage with a given condition id, matched against the resist list {20}.
		if(m_id == 298) // 光のベール
		{
			if(_skill == null && dmg.m_conditionId == 1)
			{
				bRet = _checkResist(new ArrayList{20});
			}
		}
		else if(m_id == 299) // かがやき
		{
			if(_skill == null && dmg.m_conditionId == 2)
			{
				bRet = _checkResist(new ArrayList{20});
			}
		}
		else if(_skill == null)
		{
			bRet = false;
		}
		else if(m_id == 300) // 必中の心得.
		{
			bRet = SkillZangekiTribe.isZangekiTribe(_skill.m_id);
		}
		else if(m_id == 296) // 二刀流
		{
			bRet = (_skill.m_id == SkillID.NORMAL_ATTACK_R);
		}
		else if(m_id == 297) // 二刀流
		{
			bRet = (_skill.m_id == SkillID.NORMAL_ATTACK_L);			
		}
		else
		{
			// 属性の連携.
			bRet = _checkResist(_skill.m_aResist);
		}
		
		return bRet;
	}
	
	//----------------------------------------------------
	/** 属性チェック.
	 @@param aResist  属性のリスト.
	 @@return true相性が良い.
	 */
	private bool _checkResist(ArrayList aResist)
	{
		// Entries of -1 on either side are skipped; the first shared value returns true, and an
		// empty list returns false.
		foreach(int resist1 in aResist)
		{
			if(resist1 == -1)
			{
				continue;
			}
			foreach(int resist2 in m_param.m_aResist)
			{
				if(resist2 == -1)
				{
					continue;
				}
				if(resist1 == resist2)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	//---------------------------------------------------------------
	/** 被ダメージ後に発生する.
	 @@param fromMons 攻撃した.
	 @@param damageInfo  ダメージ情報.
	 */
	public override void haveDamageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		// 上限判定値以下はスルー.
		if(_bSuccess && _checkValid(damageInfo))
		{
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
		}
		// Cleared on every call, whether or not the trait fired, so a stale result cannot carry
		// over to the next hit.
		_bSuccess = false;
		_skill = null;
	}
};
