/*
 * Reports whether the owner is guarded against one specific skill, paired to the trait by trait
 * id.
 */
using UnityEngine;

/**
 * スキルガード.
 */
public class TraitGuardSkill : TraitBase
{
	public TraitGuardSkill(int traitId, BattleMonster mons) : base(traitId, mons)
	{
		_executeType = (int)Config.TRAIT_EXECUTE_TYPE.ALWAYS;
	}
	
	public override void release()
	{
		base.release();
	}

	public bool checkValid(int skillId)
	{
		if(!_checkExecuteType())
		{
			return false;
		}
		// チェック.
		switch(m_param.m_id)
		{
			case TraitID.SURI_ACTION:
				return skillId == SkillID.BODY_PRESS;
			case TraitID.BISMARCK_ACTION:
				return skillId == SkillID.BISMARCK;
		}
		return false;
	}
};
