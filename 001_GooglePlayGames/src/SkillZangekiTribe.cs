/*
 * Slash variant for skill ids 108–116 that favours one tribe (109–116 mapping to tribes 0–7) or
 * metal targets (108). When _checkTribe matches, checkHit skips the parameter-based hit and resist
 * check. _getDamageInfo multiplies tribe-match damage by m_damageMaxNumber, except for 108.
 * isZangekiTribe and checkTribeMetal are static helpers that other code can call without an
 * instance.
 */
using UnityEngine;

//--------------------------------------------------------------------------
//    残撃：特殊種族スキル
//--------------------------------------------------------------------------
public class SkillZangekiTribe : SkillZangeki
{
	/*===========================================================================*/
	public SkillZangekiTribe( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
	}

	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}

	/*===========================================================================*/
	public static bool checkTribeMetal(BattleMonster targetMons, AbilityParam skill)
	{
		if (skill == null)
		{
			return false;
		}
		// True only for a non-null skill with id 108, aimed at a metal target, whose hierarchy is
		// not 7.
		if (!MonsterCommon.checkMetal(targetMons.m_dispProfMons))
		{
			return false;
		}


		if ( 7 == skill.m_hierarchy )
		{
			return false;
		}


		return (108==skill.m_id);
	}

	/*===========================================================================*/
	public override HitTypeInfo checkHit( BattleMonster targetMons, bool bSimulation, bool bReflect=false )
	{
		_hitResult = -1;
		HitTypeInfo info = new HitTypeInfo();

		// Skill-effect checks run first, and a miss there ends the check.
		info.hitType = _checkHitBySkillEffect( targetMons, bSimulation, bReflect );
		if ( (int)HitTypeInfo.TYPE.MISS == info.hitType )
		{
			return info;
		}

		if( _checkTribe( targetMons ) )
		{
			// A tribe or metal match forces a normal hit and bypasses _checkHitBySkillParam, so
			// resistLevel is not filled in.
			info.hitType = (int)HitTypeInfo.TYPE.NORMAL;
		}
		else
		{
			_checkHitBySkillParam( targetMons, bReflect, out info.hitType, out info.resistLevel );
		}

		// The reflect check runs on both branches.
		_checkHitReflect( targetMons, info, bReflect );

		return info;
	}

	/*===========================================================================*/
	protected override void _getDamageInfo( DamageInfo dmg, BattleMonster targetMons, int tension, bool bReflect, float mag, bool bSimulation )
	{
		int criticalType = _getCriticalTypeForCalcDamage();

		dmg = _mons.m_status.calcPhysicalDamage( dmg, targetMons, mag, criticalType );	// 物理攻撃の計算

		dmg = _calcDamageResist( dmg, targetMons, bReflect );
		dmg.m_useSkillId = _id;
		// Tribe bonus, for example 40 × 1.5 rounds to 60. Id 108 is excluded because its metal
		// case is matched by _checkTribe only for the hit check.
		if( 108 != m_skillParam.m_id && _checkTribe( targetMons ) )
		{
			dmg.m_value = (int)Mathf.Round( dmg.m_value * m_skillParam.m_damageMaxNumber );	// 種族特効
		}
		// Revision runs after the tribe multiplier, so it works on the boosted value.
		dmg = _calcDamageRevise( dmg, targetMons, tension, bReflect, bSimulation );
	}

	/*===========================================================================*/
	protected bool _checkTribe( BattleMonster target )
	{
		int tribe = -1;
		switch( m_skillParam.m_id )
		{
			case 109: tribe = 0; break;
			case 110: tribe = 1; break;
			case 111: tribe = 2; break;
			case 112: tribe = 3; break;
			case 113: tribe = 4; break;
			case 114: tribe = 5; break;
			case 115: tribe = 6; break;
			case 116: tribe = 7; break;

			// Id 108 answers with the metal check directly and skips the tribe comparison.
			case 108:
				return MonsterCommon.checkMetal( target.m_dispProfMons );
			
			default:
				break;
		}
		
		// For the tribe ids, metal targets never match.
		if ( MonsterCommon.checkMetal( target.m_dispProfMons ) )
		{
			return false;
		}
		
		// Ids outside 108–116 leave tribe at -1, so the result depends on whether the species
		// tribe is -1.
		return ( target.m_dispProfSpecies.m_tribe == tribe );
	}

	public static bool isZangekiTribe(int id)
	{
		switch (id)
		{
			case 108:
			case 109:
			case 110:
			case 111:
			case 112:
			case 113:
			case 114:
			case 115:
			case 116:
				return true;
			default:
				return false;
		}
	}
}
