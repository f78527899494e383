/*
 * Tension-raising skill: instead of dealing damage, each hit adds tension to the target and plays
 * an effect on it. getHitCount decides how many hits land, and getHitFrame schedules them.
 * checkHit turns the action into a defence result once the target is already at the tension cap.
 * The simulation scores the buff as the strongest attack the target could make on a rival at its
 * projected tension, scaled down by the tension it already holds.
 */
using System.Collections;
using UnityEngine;

//--------------------------------------------------------------------------
//    テンション上昇スキル
//--------------------------------------------------------------------------
public class SkillTentionUp : SkillBase
{
	/*===========================================================================*/
	public	SkillTentionUp( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}
	/// <summary>
	/// Frame gap for follow-up hits: the value ASutil.Calc15FrameRateTo returns for 10.
	/// </summary>
	protected static readonly int _HIT_FRAME_INTERVAL = ASutil.Calc15FrameRateTo(10);
	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}

	/*===========================================================================*/
	public override bool m_bClearTension()
	{
		return false;
	}

	public override int getHitFrame( int defFrame, int hitCount )
	{
		// The first hit (hitCount 0) lands on defFrame. Every later hit lands on defFrame plus one
		// interval, since the gap is not multiplied by hitCount.
		if ( hitCount > 0 )
		{
			return ( defFrame + _HIT_FRAME_INTERVAL );
		}

		return defFrame;
	}
	/*===========================================================================*/
	public override int getHitCount()
	{
		int numAtk = m_skillParam.m_numAtkMin;
		// Hit count starts at the minimum and gains one per successful roll until the maximum.
		// Example: min 1, max 4 gives three extra rolls, each needing a 0–99 roll below 50, then
		// 25, then 13.
		int numCount = m_skillParam.m_numAtkMax - m_skillParam.m_numAtkMin;
		if ( 0 < numCount )
		{
			int rate = 50;
			for (int count = 0; count < numCount; count++ )
			{
				// The first failed roll stops the loop, so extra hits need consecutive successes.
				if ( rate <= ZnRandom.globalInstance().getRange16( 0, 99 ) )
				{
					break;
				}
				++numAtk;

				// Halving rounds up (50, 25, 13, 7, 4, 2, 1, 1...), so the odds never reach zero.
				rate = AScomp.toInt( UnityEngine.Mathf.Ceil( rate * 0.5f ) );
			}
		}

		return numAtk;
	}

	public override HitTypeInfo checkHit( BattleMonster targetMons, bool bSimulation, bool bReflect=false )
	{
		_hitResult = -1;
		HitTypeInfo info = new HitTypeInfo();
		info.hitType = (int)HitTypeInfo.TYPE.NORMAL;


		//--------------------------------------
		//
		//  2013/10/17 上限に達した場合防御としてふるまう
		//
		if ( targetMons.m_tensionValue == Config.TENSION_UP_VAL_MAX )
		{
			// At the cap, the action resolves as a defence rather than a normal hit.
			info.hitType = (int)HitTypeInfo.TYPE.DEFENCE;
			return info;
		}

		return info;
	}
	/*===========================================================================*/
	public override SkillHitResult hit( BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit )
	{
		SkillHitResult hitInfo = new SkillHitResult( -1, false );
		
		// The old tension is kept so the code can tell whether addTension actually changed
		// anything.
		int numOld = targetMons.m_tensionValue;
		PosScale pos = targetMons.m_mcMons.calcBottomPosScale( targetMons.m_mcMons.m_sprFrontNorm );
		EffectMystify eff = new EffectMystify( targetMons.m_mcMons.m_sprFrontNorm, pos.scale, targetMons.m_manager.m_battleParam.m_bgInfo.m_mystifyType );
		eff.setGlobalPos( targetMons.m_mcMons.m_orgGlobalPos );
		targetMons.m_effectManager.addEffect( eff );
		targetMons.addTension( _param.m_damage );

		// m_praise is set to 0 only when tension really moved, for example not when the target was
		// already capped.
		if ( numOld != targetMons.m_tensionValue )
		{
			hitInfo.m_praise = 0;
		}

		return hitInfo;
	}
	/*===========================================================================*/
	protected override SkillSimulationHitInfo _simulationHit( BattleMonster targetMons, int tension, int combo, int refMonsId=-1 )
	{
		SkillSimulationHitInfo info = new SkillSimulationHitInfo();

		// A target already at the cap gains nothing, so the empty result is returned.
		if ( targetMons.m_tensionValue == Config.TENSION_UP_VAL_MAX )
		{
			return info;
		}
		
		DamageInfo maxDamage = null;
		ArrayList targetList = new ArrayList();
		// Projected tension assumes every possible hit lands: current tension plus max hits times
		// the per-hit amount, clamped to 0..cap.
		int tensionValue = ZnUtils.limit( targetMons.m_tensionValue + m_skillParam.m_numAtkMax * m_skillParam.m_damage, 0, Config.TENSION_UP_VAL_MAX );
		
		// 強制対象が指定されている場合
		if ( targetMons.m_aiProf.m_targetId != -1 )
		{
			// A forced target id that getMonster cannot resolve leaves the list empty, so no
			// damage is estimated.
			BattleMonster forceTargetMons = _mons.m_manager.getMonster( targetMons.m_aiProf.m_targetId );
			if ( forceTargetMons != null )
			{
				targetList.Add( forceTargetMons );
			}
		}
		else
		{
			targetList = _mons.m_manager.getAliveMonsters( _mons.m_rivalDivision );
		}
		
		foreach ( BattleMonster nextMonster in targetList )
		{
			if ( nextMonster.m_bTargettableAlive )
			{
				// The target's attack on each living candidate is estimated at the projected
				// tension. The strictly highest is kept, so ties keep the earlier candidate.
				DamageInfo dmg = targetMons.calcDamageAttack( nextMonster, tensionValue, 2, targetMons.m_numCombo, 1.0f, -1, true );
				
				if ( maxDamage != null )
				{
					if ( dmg.m_value <= maxDamage.m_value )
					{
						continue;
					}
				}

				maxDamage = dmg;
			}
		}
		
		if ( maxDamage != null )
		{
			// Lower current tension makes the buff worth more. With a cap of 4 and current tension
			// 1, per is 0.75, and a best damage of 41 yields ceil(30.75) = 31.
			float per = 1.0f - ( targetMons.m_tensionValue / ( float )( Config.TENSION_UP_VAL_MAX ) );
			info.damageHp = AScomp.toInt( UnityEngine.Mathf.Ceil( maxDamage.m_value * per ) );
		}
		return info;
	}
}
