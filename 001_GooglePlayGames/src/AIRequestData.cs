/**
 * AIが思考したリクエストの保持クラス.
 * 外から見たらブラックボックス
 */

using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds one AI decision for its owner creature: an action code from the REQUEST_ constants plus
/// whichever of target id, position or skill that action uses. Each setActionX method overwrites
/// only the fields its own action needs, so values from an earlier request stay in place unless the
/// caller clears them.
/// </summary>
public class AIRequestData
{
	// request単位
	protected CreatureBase	_requestOwner;
	/// <summary>
	/// A fresh request reads as REQUEST_WAIT until one of the setters changes it.
	/// </summary>
	protected int			_action = REQUEST_WAIT;
	protected AsPoint		_pos = null;
	/// <summary>
	/// -1 marks no target. setActionMetalDash stores its REQUESTPRM_METAL_DASH_ direction code here
	/// instead of a creature id.
	/// </summary>
	protected int			_targetId = -1;
	protected SkillBase	 _skill = null;

	/// <summary>
	/// Grows through addCondition and is read through m_condition; nothing in this class removes
	/// entries.
	/// </summary>
	private ArrayList _condition; // 条件
	
	/// <summary>
	/// Set to true only by setDamage; none of the action setters clear it.
	/// </summary>
	protected bool _preCalcFlag = false;
	protected bool _attackResult = false;
	protected int _damage = 0;

	public const int REQUEST_WAIT = 0; /** 待機 */
	public const int REQUEST_WALK = 1; /** 通常移動 */
	public const int REQUEST_FORMATION = 2; /** フォーメーションへ移動 */
	public const int REQUEST_ESCAPE = 3; /** 逃走 */
	public const int REQUEST_FOLLOW = 4; /** 指定ターゲットの追尾  */
	public const int REQUEST_ATTACK = 5; /** ターゲットへの攻撃  */
	public const int REQUEST_REMOTE = 6; /** ターゲットへの遠隔攻撃  */
	public const int REQUEST_SKILL = 7; /** ターゲットへのスキル  */
	public const int REQUEST_FOLLOW_CARRIAGE = 8;	/** 荷馬車への追尾  */
	public const int REQUEST_ATTACK_CARRIAGE = 9; /** 荷馬車への攻撃  */
	public const int REQUEST_REMOTE_CARRIAGE = 10;	/** 荷馬車への遠隔攻撃  */
	public const int REQUEST_METAL_DASH = 12;	/** 指定方向へのダッシュ  */
	public const int REQUEST_FIGHT = 13;	/** 戦闘中  */
	
	/// <summary>
	/// The direction codes that setActionMetalDash stores;
	/// AIThinkNormalMetalSlime._get_dash_direction returns exactly these four values, 0 to 3.
	/// </summary>
	public const int REQUESTPRM_METAL_DASH_RU = 0; /** 右上  */
	public const int REQUESTPRM_METAL_DASH_RD = 1; /** 右下  */
	public const int REQUESTPRM_METAL_DASH_LU = 2; /** 左上  */
	public const int REQUESTPRM_METAL_DASH_LD = 3; /** 左下  */

	
	public AIRequestData(CreatureBase requestOwner)
	{
		_requestOwner	= requestOwner;
		_action = REQUEST_WAIT;
		_targetId = -1;
		_skill = null;
		_condition = new ArrayList();
		
		_preCalcFlag = false;
	}

	public int m_action{ get{ return _action; } set{ _action = value; }}
	public AsPoint m_pos{ get{ return _pos; } set{ _pos = value; }}
	public int m_targetId{ get{ return _targetId; } set{ _targetId = value; }}
	public SkillBase m_skill{ get{ return _skill; } set{ _skill = value; }}
	
	public bool m_attackResult{ get{ return _attackResult; } set{ _attackResult = value; }}
	public int m_damage{ get{ return _damage; } set{ _damage = value; }}

	public ArrayList m_condition
	{
		get{ return _condition; }
	}
	
	/// <summary>
	/// A write-only property: each assignment appends the value to the condition list, so assigning
	/// the same object twice adds two entries.
	/// </summary>
	public UnityEngine.Object addCondition
	{
		set{ _condition.Add(value); }
	}
	
	/// <summary>
	/// Stores a damage result worked out ahead of time and raises _preCalcFlag. The action code is
	/// left unchanged.
	/// </summary>
	public void setDamage(bool result, int damage)
	{
		_damage = damage;
		_attackResult = result;
		
		_preCalcFlag = true;
	}

	public void setActionEscape(bool result)
	{
		// The escape flag goes into _attackResult, the same field setDamage writes, so whichever
		// of the two runs last wins.
		_action = REQUEST_ESCAPE;
		_attackResult = result;
	}

	public void setActionFormation()
	{
		_action = REQUEST_FORMATION;
	}

	public void setActionFollow(int targetId)
	{
		_action = REQUEST_FOLLOW;
		_targetId = targetId;
	}

	public void setActionAttack(int targetId)
	{
		_action = REQUEST_ATTACK;
		_targetId = targetId;
		
		BattleMonster bm = _requestOwner as BattleMonster;
		if( bm.m_uniqId == targetId )
		{
		}
	}
	
	public void setActionRemote(int targetId)
	{
		_action = REQUEST_REMOTE;
		_targetId = targetId;
	}
	
	public void setActionFollowCarriage()
	{
		_action = AIRequestData.REQUEST_FOLLOW_CARRIAGE;
	}

	public void setActionAttackCarriage()
	{
		_action = AIRequestData.REQUEST_ATTACK_CARRIAGE;
	}
	
	public void setActionSkill(int targetId, SkillBase skill)
	{
		_action = AIRequestData.REQUEST_SKILL;
		_targetId = targetId;
		_skill = skill;
	}
	
	public void setActionFight()
	{
		_action = AIRequestData.REQUEST_FIGHT;
	}
	
	/// <summary>
	/// The dash direction is kept in _targetId, so when m_action is REQUEST_METAL_DASH, m_targetId
	/// holds a REQUESTPRM_METAL_DASH_ code rather than an id.
	/// </summary>
	public void setActionMetalDash(int direction)
	{
		_action = AIRequestData.REQUEST_METAL_DASH;
		_targetId = direction;
	}
}
