/**
 * 通常戦闘
 * フィールドに沸いたターゲットを探している感じの動き.
 */

using System.Collections;
using UnityEngine;

/// <summary>
/// A per-tick state machine: update calls doWait first and then dispatches on the inherited _mode.
/// The handler's return value is passed straight back, and a mode with no case returns false.
/// </summary>
public class AIThinkNormal : AIBase2
{
	// The modes as this class names them: searching is AIBase2's MODE_NONE, and so on.
	protected const int MODE_SEARCH = MODE_NONE;
	protected const int MODE_ATTACK_APPROACH = MODE_APPROACH;
	protected const int MODE_ATTACK_APPROACH_CARRIAGE = MODE_APPROACH_CARRIAGE;
	protected const int MODE_SKILL = MODE_SKILL_WAIT;

	public AIThinkNormal(BattleMonster owner) : base(owner)
	{	//**********************
		// The carriage search and the multi-skill limit apply only to the enemy side, outside PvP
		// and outside stadium mode; stadium mode clears the flag for either side.
		bool flag = _owner.m_bDivEnemy;
		if( _owner.m_manager.m_battleParam.m_bPvp ) flag = false;
		
		if( _owner.m_manager.m_aiManager.m_bStadiumMode )
		{
			flag = false;
			// In stadium mode, a fixed-target or this-attack command turns off collision and
			// against-target handling and turns on the stadium search that _search checks.
			if( _owner.m_aiProf.m_aiCommand==AIProfGroup.COMMAND_TYPE_FIXED_TARGET || _owner.m_aiProf.m_aiCommand==AIProfGroup.COMMAND_TYPE_THIS_ATTACK )
			{
				_config.m_collisionTarget = false;
				_config.m_againstTarget = false;
				_config.m_searchTargetForStadium = true;
			}
		}
		
		if( flag )
		{
			_config.m_searchCarriage = owner.m_profMons.m_bCarriageTarget;
			_config.m_denyMultiSkillAttack = true;
		}
	}
	
	//**********************
	public override void reset()
	{
		base.reset();
	}
	
	//**********************
	public override bool update(ArrayList targets)
	{
		// On a tick where doWait returns false, no mode handler runs.
		if( !doWait() ) return false;
		
		switch(_mode){
		case MODE_SEARCH :
			return _search(targets);
		case MODE_ATTACK_APPROACH :
			return _attack_approach(targets);
		case MODE_ATTACK_APPROACH_CARRIAGE :
			return _attack_approach_carriage(targets);
		case MODE_ESCAPE :
			return doEscape();
		case MODE_SKILL :
			return doUseSkill();
		}
		return false;
	}
	
	// 検索.
	protected bool _search(ArrayList targets)
	{
		BattleMonster aim = null;
		int targetCnt = 0;
		bool bAttackCommand = isAttackCommand();

		// Outside PvP, an enemy side that has not engaged yet does no searching.
		if( !_owner.isPVP() && isBeforeEnemyEncount() ) return doNothing();
		
		// The nearest target is found once and reused for the skill check and for both alert
		// checks below.
		BattleMonster nearestMons = selectNearestTargets(targets);
		if( useSkill(targets, nearestMons) )
		{
			return doUseSkill();
		}
		
		if( !_owner.isPVP() )
		{
			int alert = getAIAlert(nearestMons);
			// A red alert forces an approach on the nearest target, unless confused or without
			// an attack command.
			if( alert==ALERT_RED && !_owner.isCondition( BattleMonster.CONDITION_CONFUSION ) && bAttackCommand )
			{
				setAttackApproach(nearestMons);
				return doAttackApproach();
			}
		}
		
		// The stadium search acts only while getExistAttackerEnemy reports false for the owner's
		// side. It then chases the nearest target on a red alert, without the confusion and
		// command checks used above.
		if( _config.m_searchTargetForStadium && !_owner.m_manager.m_aiManager.getExistAttackerEnemy(_owner.m_bDivEnemy) )
		{
			int alert = getAIAlert(nearestMons);
			if( alert==ALERT_RED )
			{
				setAttackApproach(nearestMons);
				return doAttackApproach();
			}
		}
		
		// A confused owner takes whatever selectAimedTargets returns, before the normal search
		// settings are consulted.
		if( _owner.isCondition(BattleMonster.CONDITION_CONFUSION) )
		{
			aim = selectAimedTargets(targets);
			if( aim!=null )
			{
				_owner.m_aiProf.updateGroupAI();
				setAttackApproach(aim);
				return doAttackApproach();
			}
		}
		
		// Without an attack command, searching is off. m_ignoreBackwardDistance can turn it back
		// on when the aimed target is behind the owner.
		bool bSearch = _config.m_searchTarget;
		if( !bAttackCommand )
		{
			bSearch = false;
		}
		
		aim = null;
		targetCnt = targets.Count;
		// With no targets the owner idles; this return also keeps targets[0] below from being read
		// on an empty list.
		if( targetCnt==0 ) return doNothing();
		
		if( _config.m_ignoreBackwardDistance )
		{
			aim = selectAimedTargets(targets);
			if( aim!=null&&_owner.isBackward(aim) )
			{
				bSearch = true;
			}
		}
		
		if( !bSearch ) return doNothing();
		
		// m_adjustFullThinkRate is a percent chance of full scoring: a roll from 0 to 99 below the
		// rate keeps it, otherwise rate drops to 0 and selectAimedTargets is used. For example,
		// rate 30 with roll 45 falls back; a rate of 0 always falls back.
		int rate = _config.m_adjustFullThinkRate;
		if( rate>0 )
		{
			int rand = ZnRandom.globalInstance().getRange16(0, 99);
			if( rand>=rate ) rate = 0;
		}
		if( rate==0 )
		{
			aim = selectAimedTargets(targets);
		}
		else
		{
			calcPoint(targets);
			// selectFromTargets is called only when calcPoint left at least one evaluated target.
			if( _eval_targets>0 )
			{
				aim = selectFromTargets(targets);
			}
		}
		// Outside PvP, a failed pick means idling. In PvP the first list entry is taken, which the
		// earlier empty-list return guarantees exists.
		if( aim==null )
		{
			if( !_owner.m_manager.m_battleParam.m_bPvp )
			{
				return doNothing();
			}
			// pvpでどうにも出来ない時はとりあえず第一要素にいく.
			aim = targets[0] as BattleMonster;
		}
		
		// The group AI is refreshed before committing to a new target, as in the confusion branch.
		_owner.m_aiProf.updateGroupAI();
		setAttackApproach(aim);
		return doAttackApproach();
	}
	
	// 攻撃接近
	protected bool _attack_approach(ArrayList targets)
	{
		BattleMonster aim = null;
		bool bChangeTarget = getChangeTargetFlag();
		bool bUseSkillFlag = getUseSkillFlagInApproach();
		bool bAttackCommand = isAttackCommand();
		
		// Without an attack command, the skill check runs even when the approach settings forbid
		// it, and the owner then drops back to search.
		if( !bAttackCommand ) bUseSkillFlag = true;
		
		// スキルを使えるか.
		BattleMonster nearestMons = selectNearestTargets(targets);
		if( bUseSkillFlag && useSkill(targets, nearestMons) )
		{
			return doUseSkill();
		}
		
		if( !bAttackCommand )
		{
			setMode(MODE_SEARCH, 0);
			return false;
		}
		
		// 狙ってるターゲットを調べてチェンジ.
		if( bChangeTarget )
		{
			aim = selectAimedTargets(targets);
			// The target switches only when the aimed target's id differs from the one held in
			// _uniqId; otherwise the approach carries on with the current target.
			if( aim!=null && aim.m_uniqId!=_uniqId )
			{
				setAttackApproach(aim);
				return doAttackApproach();
			}
		}
		return doAttackApproach();
	}
	
	protected bool _attack_approach_carriage(ArrayList targets)
	{
		BattleMonster aim;
		int alert;
		
		// Attacks the carriage once isReadyAttackCarriage holds and no group delay is pending; a
		// successful attack is followed by setEscape(false).
		if( _owner.isReadyAttackCarriage() && !_owner.m_aiProf.isDelayCountWaiting() )
		{
			bool result = doAttackCarriage();
			if( result )
			{
				setEscape(false);
			}
			return result;
		}
		
		aim = selectNearestTargets(targets);
		alert = getAIAlert(aim);
		// A red alert from the nearest target interrupts the carriage run and returns false
		// without issuing a request. Otherwise the request becomes follow-carriage and true is
		// returned.
		if( ALERT_RED==alert )
		{
			setAttackApproach(aim);
			return false;
		}
		
		_request.setActionFollowCarriage();
		return true;
	}
}
