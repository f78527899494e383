/*
 * Scales a skill's MP cost by the percentage from _calcDamageRange, never letting a nonzero cost
 * drop below 1.
 */
using UnityEngine;

/**
 * 消費MP可変.
 */
public class TraitExpendMpScale : TraitBase
{
	public TraitExpendMpScale(int skillId, BattleMonster mons) : base(skillId, mons)
	{
	}
	
	public override int calcNeedMp(int needMp, SkillBase skill)
	{
		if(!_checkExecuteType() || needMp == 0)
		{
			return needMp;
		}
		
		// Example: a cost of 10 at 50 gives 5; a cost of 1 at 30 floors to 0 and is lifted back to
		// 1.
		int ret = AScomp.toInt(Mathf.Floor(AScomp.toFloat(needMp) * (AScomp.toFloat(_calcDamageRange()) / 100)));
		
		return Mathf.Max(1, ret);
	}

	public override int calcExpendMp(int expendMp, SkillBase skill)
	{
		expendMp = calcNeedMp(expendMp, skill);

		// 発動...
		notifyStartTiming(null);
		notifyHitTiming(null);

		return expendMp;
	}
}
