/*
 * Adds bonus damage against targets of a set tribe. For tribe -1 it uses a per-trait-id rule
 * instead, such as same species, a sex relation or the transformed flag.
 */
using UnityEngine;

/**
 * 属性キラー.
 */
public class TraitKiller : TraitBase
{
	public TraitKiller(int traitId, BattleMonster mons) : base(traitId, mons)
	{
	}
	
	public override void release()
	{
		base.release();
	}
	
	//------------------------------------------------------------------
	/** ダメージを修正する.
	 @param dmgInfo  ダメージ情報.
	 @param targetMons  ターゲットしたモンスター.
	 @param bSimulation  シミュレーション中？？.
	 @return 修正された値.
	 */
	public int checkReviseDamage(DamageInfo damageInfo, BattleMonster targetMons, bool bSimulation)
	{
		// Returns only the extra amount to add, not the new total; 0 means no bonus.
		int totalChangeDamage = 0;
		if(!_checkExecuteType())
		{
			return totalChangeDamage; // 戦闘中でなければ発動しない.
		}
		int prevDamage = damageInfo.m_value;
		int tribeId = m_param.m_tribe;

		bool bReviseDamage = false;
		if(tribeId == -1)
		{
			// Trait ids not listed here leave bReviseDamage false, so they give no bonus.
			switch(m_param.m_id)
			{
			case TraitID.MITUMERU_KILLER: 	// for ミツメール
				bReviseDamage = (targetMons.m_dispProfSpecies.m_speciesId == _mons.m_dispProfSpecies.m_speciesId);
				break;

			case TraitID.YURI_KILLER: // for YURI.
				bReviseDamage = (MonsterCommon.checkSameSex(_mons, targetMons));
				break;
			case TraitID.MAKYU_KILLER: // for MAKYU.
				bReviseDamage = (MonsterCommon.checkOtherSex(_mons, targetMons));
				break;

			case TraitID.ASTARTE_KILLER: // for アスタルテ.
			case TraitID.PHOTON_KILLER: // for フォトン
			case TraitID.KYASARIN_KILLER: // for キャサリン.
				bReviseDamage = targetMons.m_profMons.m_bTrans;
				break;
			}
		}
		else if(tribeId == (int)Const.TribeTypeID.MACHINE) // 機械.
		{
			// The machine tribe excludes targets that MonsterCommon.checkMetal reports as metal.
			bReviseDamage = (targetMons.m_dispProfSpecies.m_tribe == tribeId && !MonsterCommon.checkMetal(targetMons.m_profMons));
		}
		else
		{
			bReviseDamage = (targetMons.m_dispProfSpecies.m_tribe == tribeId);			
		}

		if(bReviseDamage)
		{
			notifyStartTiming(null); // 発動開始...
			notifyHitTiming(null); // 発動...
			// Example: 120 damage with m_damage 50 gives ceil(60) = 60 extra.
			totalChangeDamage +=  AScomp.toInt(Mathf.Ceil(prevDamage * (m_param.m_damage * 0.01f)));
		}
		return totalChangeDamage;
	}
};
