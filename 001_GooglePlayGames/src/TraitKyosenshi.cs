/*
 * Picks a random monster that the guard skill built in the constructor can bind to, and returns
 * its uniq id, or -1 when none qualifies.
 */
using UnityEngine;
using System.Collections;

/**
 * 狂戦士.
 */
public class TraitKyosenshi : TraitUseSkill
{
	public TraitKyosenshi(int traitId, BattleMonster mons, AbilityFactory factory) : base(traitId, mons)
	{
		// ガードスキル
		_skill = factory.createSkill(SkillID.GUARD, _mons);
	}

	public override int getTargetId()
	{
     	int targetId = -1;
		// Shuffles a clone, so the manager's own list keeps its order.
		ArrayList monsters = (_mons.m_manager.getMonsterList().Clone() as ArrayList);
		monsters = ZnUtils.shuffleArray(monsters);
		foreach (BattleMonster target in monsters)
		{
			ArrayList existTargetIds = _skill.searchBoundMonster(target);
			if (existTargetIds.Count > 0)
			{
				targetId = target.m_uniqId; // ターゲットの候補を上げる
				break;
			}
		}
		return targetId;
	}
};
