/*
 * Trait that raises the chance of adding conditions whose resist id is listed in its parameters.
 * calcAddConditionBonusByResistId returns a random bonus and sets _bSuccess. The next skill or
 * attack hit shows the trait if the bonus was used, then clears the flag. actionEnd also clears
 * it.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    状態異常に強い
//--------------------------------------------------------------------------
public class TraitConditionMaster : TraitBase
{
	bool _bSuccess;

	/*===========================================================================*/
	public TraitConditionMaster( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
		_bSuccess = false;
	}
	/*===========================================================================*/
	public override void actionEnd()
	{
		_bSuccess = false;
	}
	/*===========================================================================*/
	public override float calcAddConditionBonusByResistId( int resistId )
	{
		if (   _checkExecuteType()
			&& resistId != -1
			&& AScomp.indexOf( _param.m_aResist, resistId ) != -1 )
		{
			_bSuccess = true;
			// The bounds are multiplied by 100 to roll in hundredths. For example, 0.1–0.3 rolls
			// 10–30, and 17 returns 0.17.
			return ZnRandom.globalInstance().getRange16( m_param.m_damageNumber * 100f
                                                       , m_param.m_damageMaxNumber * 100f ) / 100f;
		}
		else
		{
			return 0.0f;
		}
	}
	/*===========================================================================*/
	public override void doSkillHit( AbilityParam param )
	{
		_doHit();
	}

	/*===========================================================================*/
	public override void doAttackHit()
	{
		_doHit();
	}

	/*===========================================================================*/
	private void _doHit()
	{
		if ( _bSuccess )
		{
			notifyStartTiming();
			notifyHitTiming();
		}
		// Cleared whether or not it was shown, so each bonus is announced at most once.
		_bSuccess = false;
	}
}
