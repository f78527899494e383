/*
 * Physical slash skill. hit computes damage with _calcDamage and, for positive damage, may attach
 * the skill's conditions. It posts a reflect message when reflected, applies the damage, and rates
 * praise from the HP lost. The simulation multiplies damage by combo. For skill ids 108–116 it
 * bumps the value by one against metal or matching-tribe targets, and it reports heals separately
 * for damage type 5.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    残撃スキル
//--------------------------------------------------------------------------
public class SkillZangeki : SkillBase
{
	/*===========================================================================*/
	public SkillZangeki( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}


	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}

	/*===========================================================================*/
	public override SkillHitResult hit( BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit )
	{
		SkillHitResult hitInfo = new SkillHitResult( -1, false );

		// 攻撃対象が有効で
		if ( isTargettable( targetMons ) )
		{
			// hpOld is needed afterwards so _decidePraiseTypeInHpDamage can measure the HP loss.
			int hpOld = targetMons.m_hp;	// 攻撃前のHP
			// A refMonsId of -1 means the attack was not reflected.
			bool bReflect = ( refMonsId != -1 );
			DamageInfo dmg = _calcDamage( _mons, targetMons, tension, refMonsId, false );

			// ダメージが0より大きい場合
			if ( dmg.m_value > 0 )
			{
				if ( _param.m_aConditionId.Count > 0 )
				{
					// Result 0 attaches the conditions to the damage record, and 2 marks a
					// reflect-add. Any other result leaves both untouched.
					int n = _checkSuccessCondition( targetMons, bReflect );
					
					if ( 0==n )	// 成功
					{
						dmg.addConditionArray( getConditionAry() );
					}
					else if ( 2==n )
					{
						hitInfo.m_bReflectAdd = true;
					}
				}

				if ( bReflect )
				{
					// The message names the reflecting monster, looked up by refMonsId.
					targetMons.setReflectMessage( _mons, _mons.m_manager.getMonster( refMonsId ).m_nick, dmg );
				}
			}

			// The area-of-effect flag is set even when the damage is zero.
			dmg.m_bAreaOfEffect = isBoundTargetPlural();
			targetMons.addDamage( _mons, dmg, tension, false, false, _param.m_hierarchy, numHit, !bReflect, false, true, true );

			if ( targetMons.m_profMons.m_bDead )
			{
				// A target that died from this damage cancels any pending reflect-add.
				hitInfo.m_bReflectAdd = false;
			}

			hitInfo.m_praise = _decidePraiseTypeInHpDamage( targetMons, dmg, hpOld );
		}
		return hitInfo;
	}

	/*===========================================================================*/
	protected override SkillSimulationHitInfo _simulationHit( BattleMonster targetMons, int tension, int combo, int refMonsId=-1 )
	{
		SkillSimulationHitInfo info = new SkillSimulationHitInfo();
		bool bReflect = ( -1 != refMonsId );

		DamageInfo dmg     = _calcDamage( _mons, targetMons, tension, refMonsId, true );
		// The estimate covers the whole combo, for example 12 per hit times 3 gives 36.
		dmg.m_value       *= combo;
		
		if ( dmg.m_value > 0 && _param.m_aConditionId.Count > 0 )
		{
			int n = _checkSuccessCondition( targetMons, bReflect );
			
			if ( 2==n )
			{
				info.bReflectAdd = true;
			}
		}


		// Same rule as in hit: a lethal estimate cancels the reflect-add.
		if ( dmg.m_value >= targetMons.m_hp )
		{
			info.bReflectAdd = false;
		}

		int tribe = -1;
		bool hit  = false;
		
		// Id 108 gets +1 against metal targets. Ids 109–116 map to tribes 0–7 for the check below.
		switch( m_skillParam.m_id )
		{
			case 108:	// 仮メタ処理
			{
				bool bMetal = MonsterCommon.checkMetal( targetMons.m_dispProfMons );
				if( bMetal )
				{
					++dmg.m_value;
					info.prioValue = dmg.m_value;
				}
				break;
			}
			case 109: tribe = 0; break;
			case 110: tribe = 1; break;
			case 111: tribe = 2; break;
			case 112: tribe = 3; break;
			case 113: tribe = 4; break;
			case 114: tribe = 5; break;
			case 115: tribe = 6; break;
			case 116: tribe = 7; break;
			default:                                                              break;
		}

		// Metal targets never count as a tribe match.
		if ( -1 != tribe && !MonsterCommon.checkMetal( targetMons.m_dispProfMons ) )
		{
			hit = ( targetMons.m_dispProfSpecies.m_tribe == tribe );
		}
		
		if ( hit )
		{
			// The matched estimate is bumped by one and recorded in prioValue.
			++dmg.m_value;
			info.prioValue = dmg.m_value;
		}

		if ( 5 == dmg.m_type )	// 敵のゲージを回復させる場合
		{
			// Type 5 heals the target, capped at its missing HP: 30 against 80/100 HP reports 20.
			info.healHp = Mathf.Min( dmg.m_value, ( targetMons.m_hpMax - targetMons.m_hp ) );
			info.bAbsorb = true;
			info.bZero = true;
		}
		else
		{
			info.damageHp = dmg.m_value;
			// The kill flag compares the estimate with current HP, so an estimate of exactly the
			// remaining HP counts as a kill.
			info.bKill = ( dmg.m_value >= targetMons.m_hp );
			info.bZero = ( 0 == info.damageHp );
		}
		
		return info;
	}
}
