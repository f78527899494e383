/*
 * Counter trait run from haveDamageEnd after the owner takes a single-hit normal physical attack
 * or a hierarchy-2 skill. It shows its start timing, rolls _checkSuccessCondition against the
 * attacker and, on success (0), counters. If MAHOTORA is in the resist list it drains MP from the
 * attacker into the owner. Otherwise it applies the trait's conditions to the attacker.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    カウンターアタック
//--------------------------------------------------------------------------
public class TraitCounterAttack : TraitBase
{
	/// <summary>
	/// Cap on the rolled drain before reviseTraitMahotora adjusts it.
	/// </summary>
	private const int _MAHOTORA_DAMAGE_MAX = 250;
	/*===========================================================================*/
	public TraitCounterAttack( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}

	/*===========================================================================*/
	public override void haveDamageEnd( BattleMonster fromMons, DamageInfo damageInfo )
	{
		if ( !_isExecute( damageInfo ) ){ return; }

		// The start notification appears even when the success roll then fails.
		notifyStartTiming();

		if ( 0 != _checkSuccessCondition( fromMons, false ) ){ return; }

		_doCounter( fromMons, damageInfo );
	}

	/*===========================================================================*/
	protected virtual void _doCounter( BattleMonster fromMons, DamageInfo damageInfo )
	{
		// Listing MAHOTORA in m_aResist selects the MP-drain counter.
		if ( -1 != AScomp.indexOf( m_param.m_aResist, ( int )HitTypeInfo.TYPE.MAHOTORA ) )
		{
			notifyHitTiming();

			_doMahotoraCounter( fromMons );

		}
		else
		{
			notifyHitTiming();

			_doNormalCounter( fromMons );

		}
	}

	/*===========================================================================*/
	protected virtual void _doNormalCounter( BattleMonster fromMons )
	{
		foreach ( int cnd in m_param.m_aConditionId )
		{
			// Each condition is applied m_conditionPower times and at least once: power 0 applies
			// it once, and power 3 three times.
			int condCnt = Mathf.Max( 1, m_param.m_conditionPower );
			for ( int i = condCnt; 0 < i; --i )
			{
				fromMons.addCondition( cnd, false );
			}
		}
	}

	/*===========================================================================*/
	protected virtual void _doMahotoraCounter( BattleMonster fromMons )
	{
		// Level 20 with a 10–20 roll gives 50–60. That is capped at 250, revised, then capped at
		// the attacker's MP so the drain cannot exceed what it has.
		int value = _mons.m_level*2 + ZnRandom.globalInstance().getRange16( m_param.m_damage, m_param.m_damageMax );
		value = _mons.reviseTraitMahotora( fromMons, Mathf.Min( value, _MAHOTORA_DAMAGE_MAX ), m_param, m_param.m_damageLimit );
		value = Mathf.Min( value, fromMons.m_mp );

		// Passed as the tension argument of both addDamage calls.
		int restMamageValueBefore = 1;
		// Both records take their hierarchy from skill parameter 55.
		SkillParam skillParam = SkillManager.getInstance().getSkillParam( 55 );

		// 魔法ダメージ
		DamageInfo dmg = new DamageInfo( _mons.m_uniqId
									   , fromMons.m_uniqId
									   , (int)DamageInfo.TYPE.DECREASE_MP 
									   , value, 1 );
		dmg.m_useTraitId = m_param.m_id;
		fromMons.addDamage( _mons, dmg, restMamageValueBefore, false, false, skillParam.m_hierarchy, 1, true, false,false
						  , false
						  );

		// The owner regains exactly the amount drained, recorded as coming from the attacker.
		DamageInfo dmg2 = new DamageInfo( fromMons.m_uniqId
										, _mons.m_uniqId
										, (int)DamageInfo.TYPE.HEAL_MP
										, value
										, 1 );
		dmg2.m_useTraitId = m_param.m_id;
		_mons.addDamage( fromMons, dmg2, restMamageValueBefore, false, false, skillParam.m_hierarchy, 1, true, false,false
						, false
						);
	}

	/*===========================================================================*/
	protected virtual bool _isExecute( DamageInfo damageInfo )
	{
		// A normal attack counts only when it is a single hit (m_numCombo 1).
		bool bNormalAttack = _isPyhisicalAttack( damageInfo ) && ( 1 == damageInfo.m_numCombo );

		// Because && binds tighter than ||, this runs only when the execute type passes, the
		// attack is a single normal hit or a hierarchy-2 skill, and the parameter's isExecute
		// agrees.
		if ( !_checkExecuteType() || ( !bNormalAttack && !_isSkillZangekiAttack( damageInfo ) || !m_param.isExecute() ) )
		{
			return false;
		}
		return true;
	}

	/*===========================================================================*/
	protected virtual bool _isPyhisicalAttack( DamageInfo damageInfo )
	{
		return damageInfo.m_bNormalAttack;
	}

	/*===========================================================================*/
	protected virtual bool _isSkillZangekiAttack( DamageInfo damageInfo )
	{
		// A skill id of -1 means no skill was used.
		if ( -1 == damageInfo.m_useSkillId )
		{
			return false;
		}
		
		SkillParam param = SkillManager.getInstance().getSkillParam( damageInfo.m_useSkillId );
		if ( null == param || param.m_hierarchy != 2 )	// 2:残撃
		{
			return false;
		}
		return true;
	}
}
