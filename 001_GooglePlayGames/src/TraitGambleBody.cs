/*
 * Works in two steps: checkGambleBody rolls for success and must run before calcGambleBodyDamage,
 * which reads the _bExecute it left and multiplies the damage by m_damageNumber.
 */
using UnityEngine;

/**
 * ギャンブルボディ.
 */
public class TraitGambleBody : TraitBase
{
	private bool _bExecute;
	private bool _bSuccess;
	
	public TraitGambleBody(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
	
	public override bool checkGambleBody()
	{
		_bExecute = _checkExecuteType() && m_param.isExecute();
		// 発動開始.
		notifyStartTiming(null);
		if(!_bExecute)
		{
			return _bExecute;
		}
		float successProb = m_param.m_damageMaxNumber;
		// With m_damageMaxNumber at 0.3, the draw must be below 30 to succeed.
		_bSuccess = ZnRandom.globalInstance().getRange16(0, 99) < successProb * 100;
		if(_bSuccess == true)
		{
			// 発動...
			notifyHitTiming(null);
		}
		return _bSuccess;
	}

	public override DamageInfo calcGambleBodyDamage(DamageInfo damageInfo) 
	{
		if(!_bExecute)
		{
			_bSuccess = false;
			return damageInfo;
		}
		float scaleVal = m_param.m_damageNumber;
		// Example: 100 damage at a factor of 2.5 becomes 250.
		damageInfo.m_value = AScomp.toInt(Mathf.Ceil(damageInfo.m_value * scaleVal));
		damageInfo.m_bGamble = true;
		// ダメージが入る時かつ失敗時だけ発動.
		if(damageInfo.m_value > 0 && !_bSuccess)
		{
			// 発動...
			notifyHitTiming(null);
		}
		return damageInfo;
	}
};
