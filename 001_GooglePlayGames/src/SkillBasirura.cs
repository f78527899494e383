/*
 * A skill that puts the basirura state on a target for a time that shrinks as the target's cost
 * grows. Its checkHit replaces the base flow and blocks reflected hits, targets already in the
 * state and targets rejected by checkValid, and simulation only gives a random damage estimate.
 */
using UnityEngine;

/// <summary>
/// バジリュラ.
/// </summary>
public class SkillBasirura : SkillBase
{
	/// <summary>
	/// Costs are mapped linearly between these bounds to scale the duration.
	/// </summary>
	const	int		_COST_MIN    	= 8; 			// コストの下限
	const	int		_COST_MAX    	= 100; 			// コストの上限

    public SkillBasirura(int skillId, BattleMonster mons) : base(skillId, mons)
    {
		// Static, so every instance shares it and the most recently constructed skill sets it.
		m_maxExcludeFrame	= m_skillParam.m_damageMax*30;
	}
    public static int m_maxExcludeFrame = 0;

	public override void	 release()
	{
		base.release();
	}

    /// <summary>
    /// 当たりチェック
    /// </summary>
    public override HitTypeInfo checkHit(BattleMonster targetMons, bool bSimulation, bool bReflect = false)
    {
		_hitResult	=	-1;

		HitTypeInfo hitTypeInfo = new HitTypeInfo();
        // Reflected hits return this code at once; it is also used for every blocked case below.
        hitTypeInfo.hitType = 4;
		if (bReflect) return hitTypeInfo;
		
		hitTypeInfo.hitType = HitTypeInfo._SUCCESS;
        
        // 既にバジリュラ状態のモンスターには実行不能
        if (targetMons.isCondition(ParadeRule_Normal.CONDITION_ID_BASIRURA))
		{
			hitTypeInfo.hitType = 4;
		}


		// checkValid reruns the base mamorinokiri check, so in real use it can end in a miss.
		if (!checkValid(targetMons,bSimulation,bReflect))
		{
            hitTypeInfo.hitType = 4;
		}
        return hitTypeInfo;
    }

    /// <summary>
    /// 実行.
    /// </summary>
    public override SkillHitResult hit(BattleMonster targetMons, int tension, int targetNum, int refMonsId, int numHit)
    {
        SkillHitResult ret =  new SkillHitResult(-1,false);
        if(isTargettable(targetMons)){
 			// For example cost 54 gives (54-8)/92 = 0.5, so per is 0.5 and damage lies halfway
 			// between m_damage and m_damageMax; costs of 100 or more give m_damage.
 			float per = 1-(Mathf.Min(1f,(float)(targetMons.m_dispProfMons.m_cost - _COST_MIN)/(_COST_MAX-_COST_MIN)));
			int	  damage = AScomp.toInt( (m_skillParam.m_damageMax - m_skillParam.m_damage) * per ) + m_skillParam.m_damage;
		
			// The duration passed is damage times 30.
			targetMons.startBasirura( damage*30 );
            ret.m_praise = 0;
		}
		return ret;
	}

public bool		checkValid(BattleMonster mons, bool bSimulation, bool bReflect)
{
	if (bReflect) return false;
	if (mons.m_bEat) return false;
	// A true result from checkSkillValid is treated as the skill being disabled on this monster.
	if (mons.checkSkillValid(m_skillParam.m_id))return false;	// 無効になっていたら

	if (_checkHitBySkillEffect(mons, bSimulation, bReflect) == HitTypeInfo._FAILURE)return false;
	return true;
}

    protected override SkillSimulationHitInfo _simulationHit(BattleMonster targetMons, int tension, int combo, int refMonsId = -1)
	{
		SkillSimulationHitInfo simulationHit = new SkillSimulationHitInfo();

        if (_mons.m_uniqId != targetMons.m_uniqId)
        {
            // Other monsters get a random 1 to 99 HP score; the caster itself scores nothing.
            simulationHit.damageHp = ZnRandom.globalInstance().getRange16(1, 99);
            simulationHit.bKill = false;
        }
		return simulationHit;
	}
}
