/*
 * Exposes an int-to-string dictionary and computes a DamageInfo from an attacking and a defending
 * BattleMonster.
 */
using System.Collections.Generic;

public interface ISlayerMonster
{
	Dictionary<int, string> m_dispMonsIdPerDic
	{
		get;
	}

	DamageInfo calcSlayerDamage(DamageInfo damageInfo, BattleMonster attack, BattleMonster defense);
}
