/*
 * Once per battle, when normal or slip damage leaves the living owner in the DYING HP band, raises
 * its tension by Config.TENSION_UP_VAL_MAX. Both damage hooks route to _damageEnd, and battleStart
 * re-arms the one-shot flag.
 */
using UnityEngine;

public class TraitDyingTenshion : TraitBase
{
	//-------------------------------------------------------
	// メンバー変数.
	private bool _bUse;
	
	public TraitDyingTenshion(int skillId, BattleMonster mons) : base(skillId, mons)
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
		// Re-armed at every battle start so each battle grants exactly one use.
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

	//---------------------------------------------------------------------------
	/** ダメージ.
	 */
	private void _damageEnd(BattleMonster fromMons, DamageInfo damageInfo)
	{
		// The targettable-alive and HP-band tests keep the trait from firing unless the owner is
		// still targettable, alive and in the DYING band.
		if(_bUse == false &&
			_mons.m_bTargettableAlive == true &&
			_mons.m_status.calcHpCautition() == (int)Config.CAUTION.DYING && 
			_checkExecuteType() == true)
		{	
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
			// テンションをかちん.
			_mons.addTension(Config.TENSION_UP_VAL_MAX);
			_bUse = true;
		}
	}
};
