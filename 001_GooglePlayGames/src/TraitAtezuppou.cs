/*
 * Trait that uses skill 129 on a randomly chosen rival. The constructor creates the skill through
 * the factory. getTargetId returns the first rival, in shuffled order, for which the skill's
 * searchBoundMonster finds at least one monster.
 */
using System.Collections;
using UnityEngine;

//--------------------------------------------------------------------------
//    当てずっぽう
//--------------------------------------------------------------------------
public class TraitAtezuppou : TraitUseSkill
{
	/*===========================================================================*/
	public TraitAtezuppou( int skillId, BattleMonster mons, AbilityFactory factory ) : base( skillId, mons )
	{
		_skill = factory.createSkill( 129, _mons );
	}
	
	/*===========================================================================*/
	public override int getTargetId()
	{
		int targetMonsId = -1;
		// The manager's list is cloned so the shuffle cannot reorder it.
		ArrayList targets = _mons.m_manager.getCreatures( _mons.m_rivalDivision ).Clone() as ArrayList;
		targets = ZnUtils.shuffleArray( targets, null ) as ArrayList;
		foreach ( BattleMonster prevTarget in targets )
		{
			ArrayList monsAry2 = _skill.searchBoundMonster( prevTarget, null );
			if ( 0<monsAry2.Count )
			{
				targetMonsId = prevTarget.m_uniqId;
				break;
			}
		}

		// Stays -1 when no rival yields any bound monster.
		return targetMonsId;
	}
}
