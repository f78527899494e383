/**
 * 通常戦闘.ターゲットがいなければ荷馬車に
 * フィールドに沸いたターゲットを探している感じの動き.
 */

using System.Collections;
using UnityEngine;

/// <summary>
/// Search mode goes to _search_aim_carriage when the AIThinkNormal constructor has set
/// m_searchCarriage; every other mode is handled exactly as in AIThinkNormal.
/// </summary>
public class AIThinkNormalAimCarriage : AIThinkNormal
{
	public AIThinkNormalAimCarriage(BattleMonster owner) : base(owner)
	{
	}
	
	//**********************
	public override void reset()
	{
		base.reset();
	}
	
	//**********************
	public override bool update(ArrayList targets)
	{
		if( !doWait() ) return false;
		
		switch(_mode){
		case MODE_SEARCH :
			if( _config.m_searchCarriage )
			{
				return _search_aim_carriage(targets);
			}
			else
			{
				return _search(targets);
			}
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
	protected bool _search_aim_carriage(ArrayList targets)
	{
		// Owners on the player side always use the ordinary search.
		if( _owner.m_bDivPlayer )
		{
			return _search(targets);
		}
		
		BattleMonster aim=null;
		int targetCnt=0;
		
		BattleMonster nearestMons = selectNearestTargets(targets);
		if( useSkill(targets, nearestMons) )
		{
			return doUseSkill();
		}

		aim = null;
		targetCnt = targets.Count;
		// With no targets, the owner returns to formation instead of idling.
		if( targetCnt==0 )
		{
			_request.setActionFormation();
			return true;
		}
		
		int alert = getAIAlert(nearestMons);
		if( ALERT_RED==alert )
		{
			aim = nearestMons;
		}
		
		// Without a red alert on the nearest target, the owner switches to carriage approach. Both
		// this path and the target path return false without setting an action here.
		if( aim==null )
		{
			setMode(MODE_ATTACK_APPROACH_CARRIAGE,-1);
			return false;
		}
		setAttackApproach(aim);
		
		return false;
	}
}
