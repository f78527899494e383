/*
 * Trait ids 185–189 each boost one skill hierarchy (1, 2, 5, 3, 4) when the skill's
 * m_bTraitHierarchy flag is set. On a match, calcAddLotTraitBonus returns m_damageMaxNumber as the
 * multiplier, and calcHierarchyDamageMagnifi returns the extra damage. dispTraitPreChant shows the
 * trait only on a match.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    特定階層スキルアップトレイト
//--------------------------------------------------------------------------
public class TraitCalcSkillHierarchyBonus : TraitBase
{
	/*===========================================================================*/
	public TraitCalcSkillHierarchyBonus( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}

	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}

	/*===========================================================================*/
	public override float calcAddLotTraitBonus( AbilityParam param )
	{
		if ( _isHierarchy( param ) )
		{
			return m_param.m_damageMaxNumber;
		}
		return base.calcAddLotTraitBonus( param );
	}

	/*===========================================================================*/
	public override int calcHierarchyDamageMagnifi( DamageInfo dmg, AbilityParam param )
	{
		if ( _isHierarchy( param ) )
		{
			// Returns only the difference: 40 damage at ×1.2 rounds to 48, so 8 is returned.
			return ( int )Mathf.Round( dmg.m_value * m_param.m_damageNumber ) - dmg.m_value;
		}
		return 0;
	}

	/*===========================================================================*/
	public override void dispTraitPreChant( AbilityParam param )
	{
		_disp( param );
	}

	/*===========================================================================*/
	private bool _isHierarchy( AbilityParam param )
	{
		// Fixed pairing of trait id to hierarchy. Any other id never matches.
		if (   ( 185 == _id && 1 == param.m_hierarchy )
			|| ( 186 == _id && 2 == param.m_hierarchy )
			|| ( 187 == _id && 5 == param.m_hierarchy )
			|| ( 188 == _id && 3 == param.m_hierarchy )
			|| ( 189 == _id && 4 == param.m_hierarchy )
			)
		{
			// The skill must also opt in through m_bTraitHierarchy.
			if ( param.m_bTraitHierarchy )
			{
				return true;
			}
		}
		return false;
	}

	/*===========================================================================*/
	private void _disp( AbilityParam param )
	{
		if ( _isHierarchy( param ) )
		{
			notifyStartTiming();
			notifyHitTiming();
		}
	}
}
