/*
 * Base for traits that add conditions when attacking. checkAddCondition returns 1 when the trait
 * may not run now or has no conditions. Otherwise it returns the result of _checkSuccessCondition,
 * which the slash skill treats as 0 for success and 2 for reflect-add. The other members are
 * virtual defaults (false, false, 0) for subclasses to override.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    攻撃による状態異常付与トレイト（ぜんあく or かげくら）
//--------------------------------------------------------------------------
public class TraitAttackCondition : TraitBase
{
	/*===========================================================================*/
	public TraitAttackCondition( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
		// The class type lets callers recognise this trait through m_classType.
		_classType = TRAIT_TYPE_ATTACK_CONDITION;
	}


	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}



	/*===========================================================================*/
	public virtual int checkAddCondition( BattleMonster targetMons, bool bReflect=false )
	{
		if ( !_checkExecuteType() || _param.m_aConditionId.Count == 0 )
		{
			return 1;	// 発動対象外
		}
		
		return _checkSuccessCondition( targetMons, bReflect );
	}
	/*==========================================================*/
	public virtual bool m_bExtendZaki{
		get{
			return false;
		}
	}


	/*==========================================================*/
	public virtual int calcAbsorbMp( BattleMonster actionMons, BattleMonster targetMons )
	{
		return 0;	// 無効
	}

	/*==========================================================*/
	public virtual bool m_bExtendMahotora{
		get{
			return false;
		}
	}
}
