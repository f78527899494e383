/*
 * Combo trait: it tags itself with the COMBO class type so callers can find it, and reports its
 * combo count from the parameter's m_damage field.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    コンボ特性
//--------------------------------------------------------------------------
public class TraitCombo : TraitBase
{
	/*===========================================================================*/
	public TraitCombo( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
		_classType = TRAIT_TYPE_COMBO;
	}


	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}
	
	/*==========================================================*/
	public int m_numCombo{
		get{
			// The combo count is stored in the parameter's damage field.
			return _param.m_damage;
		}
	}
}
