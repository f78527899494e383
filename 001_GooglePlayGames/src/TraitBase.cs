/*
 * Base for all traits. The constructor sets a default class type and execute type, and
 * _createParam loads the trait parameters from SkillManager. Most members are virtual hooks whose
 * defaults change nothing (they return the input, 0, 1.0f or false), so subclasses override only
 * what they react to. notifyStartTiming and notifyHitTiming both route to _notifyDisp, but only
 * the one matching the parameter's m_timing shows anything. _checkExecuteType gates effects on
 * whether the owner is alive, and _calcRatioNumber rolls a percentage of a base value.
 */
using System.Collections;
using UnityEngine;

//--------------------------------------------------------------------------
//    特性基底クラス
//--------------------------------------------------------------------------
public class TraitBase : AbilityBase
{
	/// <summary>
	/// Class type ids, returned by m_classType so callers can tell trait kinds apart.
	/// </summary>
	public const int TRAIT_TYPE_BASE              = 0;
	public const int TRAIT_TYPE_COMBO             = 1;
	public const int TRAIT_TYPE_DOUBLE            = 2;
	public const int TRAIT_TYPE_SPLIT             = 3;
	public const int TRAIT_TYPE_METALBODY         = 4;
	public const int TRAIT_TYPE_ATTACK_CONDITION  = 5;

	/// <summary>
	/// Execute types read by _checkExecuteType. Any other value behaves like always-on.
	/// </summary>
	protected const int _EXECUTE_TYPE_ALIVE = 0;	// 生存している時のみ有効
	protected const int _EXECUTE_TYPE_DEAD  = 1;	// 倒れた時のみ発動
	protected const int _EXECUTE_TYPE_ALL   = 2;	// 常時発動

	protected int _classType;
	protected int _executeType;
	
	/*===========================================================================*/
	public TraitBase( int skillId, BattleMonster mons ) : base( skillId, mons )
	{
		_classType = TRAIT_TYPE_BASE;
		_abilityType = 1;
		_executeType = _EXECUTE_TYPE_ALIVE;
	}

	/*===========================================================================*/
	protected override void _createParam()
	{
		// Trait parameters are looked up by the trait id, and a failed lookup trips the debug
		// assert.
		_param = SkillManager.getInstance().getTraitParam( _id );
		DebugUtil.assert( _param!=null, Printf.printf( "特性パラメータ参照失敗 _id = %d", _id ) );
	}

	/*===========================================================================*/
	public override void control()
	{
		base.control();
	}

	/*===========================================================================*/
	public override void release()
	{
		base.release();
	}


	/*===========================================================================*/
	public int m_classType{
		get{
			return _classType;
		}
	}
	/*==========================================================*/
	public virtual TraitParam m_param{
		get{
			// The cast yields null if _param is not a TraitParam.
			return _param as TraitParam;
		}
	}

	//--------------------------------------------------------------------------
	// 戦闘開始/終了時
	/*===========================================================================*/
	public virtual void battleStart(){}
	/*===========================================================================*/
	public virtual void battleEnd(){}

	//--------------------------------------------------------------------------
	// アクション開始/終了時
	/*===========================================================================*/
	public virtual void actionStart(){}
	/*===========================================================================*/
	public virtual void actionEnd(){}



	//--------------------------------------------------------------------------
	// 戦闘系
	/*===========================================================================*/
	public virtual void doCheckHit( BattleMonster fromMons, SkillParam skill ){}
	/*===========================================================================*/
	public virtual void doHitHpDamage( BattleMonster targetMons ){}
	/*===========================================================================*/
	public virtual void haveHitHpDamage( BattleMonster fromMons, DamageInfo damageInfo, int overDamage ){}
	/*===========================================================================*/
	public virtual void doDamageEnd( BattleMonster targetMons ){}
	/*===========================================================================*/
	public virtual void haveDamageEnd( BattleMonster fromMons, DamageInfo damageInfo ){}
	/*===========================================================================*/
	public virtual void haveSlipDamageEnd( BattleMonster fromMons, DamageInfo damageInfo ){}
	/*===========================================================================*/
	public virtual void addCondition( BattleMonster fromMons, ArrayList aConditionId ){}
	/*===========================================================================*/
	public virtual int calcTraitResist( AbilityParam param, int resist ){ return resist; }
	/*===========================================================================*/
	public virtual int calcTraitResistTarget( AbilityParam param, int resist, bool bReflect ){ return resist; }
	/*===========================================================================*/
	public virtual void dispTraitResist( AbilityParam param ){}
	/*===========================================================================*/
	public virtual void dispTraitPreChant( AbilityParam param ){}
	/*===========================================================================*/
	public virtual int calcHierarchyDamageMagnifi( DamageInfo dmg, AbilityParam param )
	{
		// Returns extra damage to add, so 0 leaves the damage unchanged.
		return 0;
	}
	/*===========================================================================*/
	public virtual float calcAddLotTraitBonus( AbilityParam param )
	{
		// Returns a multiplier, so 1.0 is neutral.
		return 1.0f;
	}

	/*===========================================================================*/
	public virtual DamageInfo calcDamageLimit( DamageInfo dmg, AbilityParam skill ){ return dmg; }

	/*===========================================================================*/
	public virtual void execute(){}

	/*===========================================================================*/
	public virtual void doSkillHit( AbilityParam param ){}

	/*===========================================================================*/
	public virtual void doAttackHit(){}

	//--------------------------------------------------------------------------
	/*===========================================================================*/
	public virtual void notifyStartTiming( BattleMonster enemy=null, bool bDispAll=false )
	{
		// Timing 1 shows at start, and timing 2 at hit. Subclasses call both methods back to back,
		// so each event shows at most once. Any other timing shows nothing.
		if ( 1 == m_param.m_timing )
		{
			_notifyDisp( enemy, bDispAll );
		}
	}

	/*===========================================================================*/
	public virtual void notifyHitTiming( BattleMonster enemy=null, bool bDispAll=false )
	{
		if ( 2 == m_param.m_timing )
		{
			_notifyDisp( enemy, bDispAll );
		}
	}

	/*===========================================================================*/
	protected virtual void _notifyDisp( BattleMonster enemy, bool bDispAll )
	{
		// The trait name is always shown, and the effects depend on bDispAll.
		_mons.dispTraitName( m_param.getEffDispName() );

		if ( !bDispAll )
		{
			// Without bDispAll only one effect plays: the owner's when no enemy is given,
			// otherwise the enemy's.
			if ( null == enemy )
			{
				_mons.dispTraitEffect( m_param.m_effectMine );
			}
			else
			{
				enemy.dispTraitEffect( m_param.m_effectTarget );				
			}
		}
		else
		{
			// With bDispAll the owner's effect always plays, and the enemy's is added when an
			// enemy is given.
			_mons.dispTraitEffect( m_param.m_effectMine );
			
			if ( null != enemy )
			{
				enemy.dispTraitEffect( m_param.m_effectTarget );
			}
		}
	}

	/*===========================================================================*/
	public virtual float calcAddConditionBonusByResistId( int resistId )
	{
		return 0.0f;
	}

	/*===========================================================================*/
	public virtual float calcDecConditionGuardByResistIds( ArrayList aResistId )
	{
		return 0.0f;
	}
	
	/*===========================================================================*/
	public virtual int calcNeedMp( int needMp, SkillBase skill )
	{
		return needMp;
	}

	/*===========================================================================*/
	public virtual int calcExpendMp( int expendMp, SkillBase skill )
	{
		return expendMp;
	}
	/*===========================================================================*/
	// 行動失敗のどくばり状態かどうか
	public virtual bool checkBadTemper()
	{
		return false;
	}
	/*===========================================================================*/
	// ならず者状態かどうか
	public virtual bool checkGambleBody()
	{
		return false;
	}
	/*===========================================================================*/
	// ならず者ダメージ計算
	public virtual DamageInfo calcGambleBodyDamage( DamageInfo damageInfo )
	{
		return damageInfo;
	}
	/*===========================================================================*/
	// メタルボディのダメージ計算
	public virtual DamageInfo calcMetalBodyDamage( DamageInfo damageInfo )
	{
		return damageInfo;
	}
	/*===========================================================================*/
	// メタルキラーかどうか
	public virtual bool checkMetalKiller( DamageInfo dmgInfo, BattleMonster tagetMonster )
	{
		return false;
	}
	/*===========================================================================*/
	// ダメージ計算
	protected virtual int _calcDamageRange()
	{
		// The damage is a random value between the parameter's m_damage and m_damageMax.
		return ZnRandom.globalInstance().getRange16( m_param.m_damage
												   , m_param.m_damageMax );
	}
	/// <summary>
	/// Status hooks pass the value through unchanged unless overridden.
	/// </summary>
	public virtual float calcBadConditionHealFrameScale( float scale ){ return scale; }
	public virtual int calcStatusHp( int hp, ArrayList aAlivePartyProfMons ){ return hp; }
	public virtual int calcStatusMp( int mp, ArrayList aAlivePartyProfMons ){ return mp; }
	public virtual int calcStatusAtk( int atk, ArrayList aAlivePartyProfMons ){ return atk; }
	public virtual int calcStatusDef( int def, ArrayList aAlivePartyProfMons ){ return def; }
	public virtual int calcStatusAgl( int agl, ArrayList aAlivePartyProfMons ){ return agl; }
	public virtual int calcStatusInt( int inte, ArrayList aAlivePartyProfMons ){ return inte; }
	public virtual float calcStatusCrt( float crt, ArrayList aAlivePartyProfMons ){ return crt; }
	public virtual float calcStatusDdg( float ddg, ArrayList aAlivePartyProfMons ){ return ddg; }
	public virtual void gameEnd(){}
	/*===========================================================================*/
	protected bool _checkExecuteType()
	{
		switch ( _executeType )
		{
			// ALIVE requires the owner to be alive, and DEAD requires it to be down.
			case _EXECUTE_TYPE_ALIVE: return _mons.m_bAlive;
			case _EXECUTE_TYPE_DEAD: return !_mons.m_bAlive;
			default: break;
		}
	 	// ALL, or any unlisted type, always passes.
	 	return true;
	}
	/*===========================================================================*/
	protected virtual int _calcRatioNumber( int baseNum )
	{
		// The percentage fields are scaled by baseNum before the roll, then divided by 100 and
		// rounded up. Example: 5 and 10 on 300 give a roll in 1500..3000. A roll of 2050 becomes
		// ceil(20.5) = 21.
		int per = AScomp.toInt( _param.m_damageNumber * baseNum );
		int perRange = AScomp.toInt( _param.m_damageMaxNumber * baseNum );
		int value = AScomp.toInt( UnityEngine.Mathf.Ceil( ZnRandom.globalInstance().getRange16( per, perRange ) / 100.0f ) );
		return value;
	}
}
