/*
 * calcDecConditionGuardByResistIds returns a random guard rate when any given resist id is in the
 * trait's list, and records this in _bSuccess. disp later shows the trait only if the caller also
 * reports success, then clears the flag.
 */
using UnityEngine;
using System.Collections;

/**
 * 確率ガード.
 */
public class TraitGuardProbability : TraitBase
{
	// DamageInfo生成したときだけ判定したい.
	private bool _bSuccess;
	
	
	public TraitGuardProbability(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_bSuccess = false;
	}
	
	public override void release()
	{
		base.release();
	}
	
	public override float calcDecConditionGuardByResistIds(ArrayList aResistId)
	{
		if(!_checkExecuteType())
		{
			return 0.0f;
		}
		// ガードできるかどうか
		foreach(int resistId in aResistId)
		{
			if(resistId != -1 && AScomp.indexOf(m_param.m_aResist, resistId) != -1)
			{
				_bSuccess = true;
				//ガード.
				return (ZnRandom.globalInstance().getRange16(m_param.m_damageNumber * 100, m_param.m_damageMaxNumber * 100)) / 100.0f;
			}
		}
		return 0.0f;
	}
	
	public void disp(bool bSuccess)
	{
		if (_bSuccess && bSuccess)
		{
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
		}
		_bSuccess = false;
	}
};
