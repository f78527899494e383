/*
 * When an ability shares a resist id with the trait, calcTraitResistTarget replaces the resist
 * value with m_param.m_damage and sets _bSuccess. dispTraitResist shows the trait afterward only
 * while that flag is set, and actionEnd clears it for the next action.
 */
using UnityEngine;

/**
 * 耐性セットターゲット.
 * 指定耐性時の場合に、確率を変更する.
 */
public class TraitResistSetTarget : TraitBase
{
	// DamageInfo生成したときだけ判定したい.
	private bool _bSuccess;
	
	public TraitResistSetTarget(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_bSuccess = false;
	}
	
	public override void release()
	{
		base.release();
	}
	
	//----------------------------------------------------------
	/** 行動時点で初期化されているはず.
	 */
	public override void actionEnd()
	{
		// 原則として.SetCommandが..
		_bSuccess = false;
	}
	
	/** 耐性に応じて対象の確率を変更する.
	 @param param  スキルorトレイト
	 @param resist  状態異常に対する耐性.
	 @return 変更後の耐性.
	 */
	public override int calcTraitResistTarget(AbilityParam param, int resist, bool bReflect)
	{
		if(_checkExecuteType() && _isValidResist(param))
		{
			_bSuccess = true;
			// Example: any original resist, such as 40, is replaced outright by m_damage.
			return m_param.m_damage;
		}
		return resist;
	}
	
	public override void dispTraitResist(AbilityParam param)
	{
		if (_bSuccess && _isValidResist(param))
		{
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
		}
	}
	//-------------------------------------------------------------
	// トレイトの属性とスキルの属性.
	private bool _isValidResist(AbilityParam param)
	{
		// TraitTokuhonSearchResistTargetと重複.
		foreach(int resist1 in param.m_aResist)
		{
			// -1 entries on either side never match.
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
};
