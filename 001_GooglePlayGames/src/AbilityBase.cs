/**
 * アビリティベース
 */

using System.Collections;

/// <summary>
/// Shared base for skills and traits. The constructor sets _id and _mons and then calls
/// _createParam, where subclasses fill _param; the resistance and success checks here all read
/// _param. _abilityType stays _ABILITY_TYPE_SKILL unless a subclass changes it.
/// </summary>
public class AbilityBase
{
	protected const int _HACK_DOWN = -1;
	protected const int _MAGIC_BARRIER = 1;
	protected const int _ABILITY_TYPE_SKILL = 0;
	protected const int _ABILITY_TYPE_TRAIT = 1;
	
	protected int _id; //管理
	protected AbilityParam _param;
	protected BattleMonster _mons;
	
	protected int _abilityType;
	
	public AbilityBase(int id, BattleMonster mons)
	{
		_id = id;
		_mons = mons;
		// This virtual call runs before the subclass constructor body, so an override must not
		// depend on anything that body sets.
		_createParam();
	}
	
	protected virtual void _createParam()
	{
	}
	
	public virtual void control(){}
	
	public virtual void release(){}
	
	public virtual int m_id { get { return _id; } }
	public virtual string m_name { get { return _param.m_name; } }
	public virtual bool m_bEnemyOnly{ get{ return _param.m_bEnemyOnly; } }
	
	public virtual ArrayList getConditionAry()
	{
		// Each condition id is repeated power times, and power is at least 1. For example, ids [5,
		// 8] with power 2 give [5, 5, 8, 8].
		int power = ZnUtils.max(_param.m_conditionPower, 1);
		ArrayList outary = new ArrayList();
		foreach( int condition in _param.m_aConditionId )
		{
			for( int i = 0; i < power; ++i )
			{
				outary.Add(condition);
			}
		}
		
		return outary;
	}
	
	public int getResist(BattleMonster targetMons, bool bReflect = false)
	{
		return _getResist(targetMons, bReflect).m_type;
	}
	
	/// <summary>
	/// The type passes through fixed stages: the target's lowest matching resistance, the reflect
	/// rule, the attacker's trait, the target's trait, the guard conditions, and finally -1 to
	/// normal. Targets flagged to skip simulation return normal at once.
	/// </summary>
	protected AbilityResistParam _getResist(BattleMonster targetMons, bool bReflect)
	{
		AbilityResistParam abilityResistParam = _getUseResist(targetMons);
		
		if(targetMons.m_bSkipResistSimulation)
		{
			//! 必ずダメージを受けます。状態異常も成功します。
			abilityResistParam.m_type = BattleMonster.RESIST_NORMAL;
			return abilityResistParam;
		}

		// Reflection forces RESIST_WEAK only when a resistance id actually matched; otherwise m_id
		// is still -1.
		if(bReflect && abilityResistParam.m_id != -1)
		{
			//! 反射の時は状態異常耐性無視
			abilityResistParam.m_type = BattleMonster.RESIST_WEAK;
		}
		
		// Type 3 is what _getUseResist leaves when nothing matched. It becomes -1 before the trait
		// calculations, and any -1 left after them becomes RESIST_NORMAL at the end.
		if( 3 == abilityResistParam.m_type)
		{
			//! -1
			abilityResistParam.m_type = -1;
		}
		
		
		// The attacker's own trait adjustment is skipped for reflected abilities; the target's
		// adjustment always runs.
		if( !bReflect )
		{
			abilityResistParam.m_type = _mons.calcTraitResist(_param, abilityResistParam.m_type);
		}
		
		
		abilityResistParam.m_type = targetMons.calcTraitResistTarget(_param, abilityResistParam.m_type, bReflect);
		
		if( !bReflect )
		{
			// Guard conditions override the type only for abilities that are not reflected. When
			// both guard conditions apply, the skill guard is checked first.
			if( targetMons.isCondition(BattleMonster.CONDITION_GUARD_GOOD_SKILL) && _param.m_hierarchy==1 )
			{
				abilityResistParam.m_type = 4;
			}
			else
			if( targetMons.isCondition(BattleMonster.CONDITION_GUARD_GOOD_BLOW) && _param.m_hierarchy==ConstDefine.SKILL_HIERARCHY_ZANGEKI )
			{
				abilityResistParam.m_type = 5;
			}
		}

		if( -1 == abilityResistParam.m_type)
		{
			//! -1
			abilityResistParam.m_type = BattleMonster.RESIST_NORMAL;
		}

		return abilityResistParam;
	}
	
	public virtual int useResistId(BattleMonster targetMons)
	{
		return _getUseResist(targetMons).m_id;
	}
	
	protected virtual AbilityResistParam _getUseResist(BattleMonster targetMons)
	{
		// Starts from id -1 and type 3. A resistance replaces it only when its value is not -1 and
		// is lower than the current type, so the lowest value wins and a tie keeps the earlier id;
		// values 2 then 1 end at 1.
		AbilityResistParam returnAbilityResistParam = new AbilityResistParam();
		
		foreach (int resistId in _param.m_aResist)
		{
			int val = _getUseResistVal(targetMons, resistId);
			
			if((-1 != val) && returnAbilityResistParam.m_type > val)
			{
				//! 有効
				returnAbilityResistParam.m_id = resistId;
				returnAbilityResistParam.m_type = val;
			}
		}
		return returnAbilityResistParam;
	}
	
	protected virtual int _getUseResistVal(BattleMonster targetMons, int resistId)
	{
		// A resistance id of RESIST_ID_NONE gives -1, which _getUseResist skips.
		int val = -1;
		if(resistId != ResistData.RESIST_ID_NONE)
		{
			val = targetMons.getResistVal(resistId);
			
			DebugUtil.assert(!targetMons.isCondition(BattleMonster.CONDITION_HACK), "HACK状態は未対応");
			DebugUtil.assert(!targetMons.isCondition(BattleMonster.CONDITION_MAGIC_BARRIER), "マジックバリア状態は未対応");
		}
		return val;
	}
	
	protected virtual int _checkSuccess(AbilityParam ap, int resist, BattleMonster targetMons = null)
	{
		int lotId = ap.m_lottery;
		// The parade rule can declare success before any roll is made.
		if( _mons.m_manager.m_battleParam.m_paradeRule.checkSuccess(ap) )
		{
			return 0;	// 成功扱いしちゃう。
		}
		
		bool bSuccess;
		float ganPer, percent, percentAdd;
		// A resist of 2 returns 4, and a resist of 3 or more returns 0, both without rolling. A
		// lottery id with no table returns 1, the same value as a failed roll.
		if( 2==resist )
		{
			return 4;
		}
		if( resist>=3 )
		{
			return 0;
		}

		if( !SkillTable.isExistsTable(lotId) )
		{
			return 1;
		}
		
		bSuccess = false;
		ganPer = 0.0f;
		// Two rolls decide success. The target's guard (ganPer) must be beaten first: with guard
		// 20 and the base critical factor of 1, 80 of 100 rolls go on. Then a 50 percent chance
		// with a bonus of 10 becomes 55 before the trait multiplier.
		if( null!=targetMons )
		{
			ganPer = targetMons.calcDecConditionGuardByResistIds(_param.m_aResist)*(2.0f-_criticalPer(targetMons));
		}
		
		if( ZnRandom.globalInstance().getRange16(0,99) < AScomp.toInt(100.0f-ganPer) )
		{
			percent = SkillTable.getSuccessPercent(lotId, resist) * _criticalPer(targetMons);
			percentAdd = _mons.calcAddConditionBonusByResistIds(_param.m_aResist);
			percent *= (1.0f + percentAdd/100);
			percent *= _mons.calcAddLotTraitBonus(_param);
			
			bSuccess = ( ZnRandom.globalInstance().getRange16(0,99) < AScomp.toInt(percent) );
		}
		
		if( null!=targetMons )
		{
			// Any non-null target is told whether the attempt failed, including when the guard
			// roll itself stopped it.
			targetMons.dispDecConditionGuard(!bSuccess);
		}
		
		return ( bSuccess )?0:1;
	}
	
	
	protected virtual float _criticalPer(BattleMonster targetMons = null)
	{
		return 1f;
	}

	protected int _checkSuccessFixLot()
	{
		int lotId = _param.m_fixLot;
		// m_fixLot is used directly as a percent: 30 succeeds on rolls 0 to 29, which is 30 of
		// 100.
		bool bSuccess = ( ZnRandom.globalInstance().getRange16(0,99) < lotId );
		return ( bSuccess )?0:1;
	}

	protected int _checkSuccessCondition(BattleMonster targetMons, bool bReflect = false)
	{
		int resist = getResist(targetMons, bReflect);
		return _checkSuccess(_param, resist, targetMons);
	}
	
	protected virtual DamageInfo _createDmgInfo(BattleMonster attack, BattleMonster defence)
	{
		DamageInfo di = new DamageInfo(attack.m_profMons.m_uniqId, defence.m_profMons.m_uniqId, 0, 0, 0);
		// Only skill-type abilities record the id as m_useSkillId; every other type records it as
		// m_useTraitId.
		if (_abilityType == _ABILITY_TYPE_SKILL)
		{
			di.m_useSkillId = _id;
		}else
		{
			di.m_useTraitId = _id;
		}
		return di;
	}
}
