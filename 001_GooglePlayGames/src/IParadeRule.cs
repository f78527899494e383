/*
 * Rule contract that gates skills and herbs and adjusts their damage or heal. It also supplies
 * display text, an icon path, flags, child rules in m_effects and a settable Action handler.
 */
using System;
using System.Collections.Generic;

public interface IParadeRule
{
	bool canUseSkill(AbilityParam ap);

	int calcSkillDamage(AbilityParam ap, int damage);

	bool checkSuccess(AbilityParam ap);

	bool canUseHerb(ItemSpec item);

	float calcHerbHeal(ItemSpec item, float herb);

	bool m_bCanCritical
	{
		get;
	}

	bool m_bCanTrait
	{
		get;
	}

	string m_dispTitle
	{
		get;
	}

	string m_dispText
	{
		get;
	}

	string m_dispTextLabel
	{
		get;
	}

	string m_iconFilePath
	{
		get;
	}

	bool m_bDispEffect
	{
		get;
	}

	List<IParadeRule> m_effects
	{
		get;
	}

	Action m_eventHandler
	{
		get;
		set;
	}
}
