/*
 * Once per battle, when normal or slip damage leaves the living owner in the DYING HP band, grants
 * MP worked out from the owner's maximum MP. The amount goes out as a DRAIN-typed DamageInfo from
 * the owner to itself, and battleStart re-arms the one-shot flag.
 */
using UnityEngine;

public class TraitDyingHealMP : TraitBase
{
	//-------------------------------------------------------
	// メンバー変数.
	private bool _bUse;
	
	public TraitDyingHealMP(int skillId, BattleMonster mons) : base(skillId, mons)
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
		if(_bUse == false &&
			_mons.m_bTargettableAlive == true &&
			_mons.m_status.calcHpCautition() == (int)Config.CAUTION.DYING && 
			_checkExecuteType() == true)
		{	
			// 発動...
			notifyStartTiming(null);
			notifyHitTiming(null);
			
			// The amount comes from _calcRatioNumber applied to the owner's maximum MP, not its
			// current MP.
			int mp = _calcRatioNumber(_mons.m_status.m_mpmax);
			// Source and target uniq ids are both the owner's, and the damage is sorted as TRAIT.
			DamageInfo damage = new DamageInfo(_mons.m_profMons.m_uniqId, _mons.m_profMons.m_uniqId, (int)Config.TYPE.DRAIN, mp, (int)DamageInfo.SORT.TRAIT);
			damage.m_useTraitId = _id;
			damage.m_bTrait = false; // TraitBaseReviseDamageに渡すので.
			// Applied through the owner's own addDamage with the PARALYSIS timing and DIRECT
			// display constants.
			_mons.addDamage(_mons, damage, 0, false, false, (int)Config.TIMING.PARALYSIS, (int)Config.SHOW_DAMAGE.DIRECT);
			// Set only after the grant, so failing any test above leaves the trait ready for a
			// later hit.
			_bUse = true;
		}
	}
};
