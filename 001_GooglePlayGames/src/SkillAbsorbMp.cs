// MP吸収スキル.
public class SkillAbsorbMp : SkillBase
{
	public SkillAbsorbMp( int skillId, BattleMonster mons ) : base( skillId, mons )
	{

	}
	public override void release()
	{
		base.release();
	}
	
	public override SkillHitResult hit( BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit )
	{
		// m_praise is set to 0 below only if some MP was actually drained.
		SkillHitResult ret = new SkillHitResult( -1, false );

		if ( isTargettable( targetMons ) ) {
			// ダメージ量取得.
			DamageInfo damageInfo = _calcDamage( _mons, targetMons, tension, refMonsId, false );
			damageInfo.m_type = (int)DamageInfo.TYPE.MAGIC;
			// The drain is capped at the target's current MP. Example: computed 30 against mp 12
			// drains 12.
			if ( damageInfo.m_value > targetMons.m_status.m_mp ) {
				damageInfo.m_value = targetMons.m_status.m_mp;
			}

			// MPダメージ.
			targetMons.addDamage( _mons, damageInfo, tension, false, false, _param.m_hierarchy, numHit );
			if ( damageInfo.m_value > 0 ) {
				ret.m_praise = 0;
			}

			// MP回復.
			DamageInfo healInfo = new DamageInfo(targetMons.m_uniqId, _mons.m_uniqId, (int)DamageInfo.TYPE.HEAL, damageInfo.m_value, (int)DamageInfo.LIFE.REVIVE );
			healInfo.m_useSkillId = _id;
			// Capped at the caster's missing MP. Example: mpmax 50, mp 45, drained 12 heals 5.
			if ( healInfo.m_value > (_mons.m_status.m_mpmax - _mons.m_status.m_mp) ) {
				healInfo.m_value = (_mons.m_status.m_mpmax - _mons.m_status.m_mp);
			}
			_mons.addDamage( targetMons, healInfo, tension, false, false, _param.m_hierarchy, numHit );
		}
		return ret;
	}
	
	/// <summary>
	/// Repeats hit's two caps without applying anything; reusing one DamageInfo keeps healMp no
	/// larger than damageMp.
	/// </summary>
	protected override SkillSimulationHitInfo _simulationHit( BattleMonster targetMons, int tension, int combo, int refMonsId = -1 )
	{
		SkillSimulationHitInfo simulationInfo = new SkillSimulationHitInfo();
		
		// ダメージ量.
		DamageInfo damageInfo = _calcDamage( _mons, targetMons, tension, refMonsId, true );
		if ( damageInfo.m_value > targetMons.m_status.m_mp ) {
			damageInfo.m_value = targetMons.m_status.m_mp;
		}
		simulationInfo.damageMp = damageInfo.m_value;
		// 回復量.
		if ( damageInfo.m_value > (_mons.m_status.m_mpmax - _mons.m_status.m_mp) ) {
			damageInfo.m_value = (_mons.m_status.m_mpmax - _mons.m_status.m_mp);
		}
		simulationInfo.healMp = damageInfo.m_value;
		return simulationInfo;
	}
}
