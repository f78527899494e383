/*
 * Holds per-species damage ratios and applies them when a player monster hits an enemy.
 * createSlayerMonster turns the network table's aSlayerMonster list into paired species-id and
 * ratio lists. The constructor joins those lists into a lookup, plus a copy with the ratios as
 * strings for display. calcSlayerDamage then multiplies the damage by the attacker's ratio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlayerMonsterParam : ISlayerMonster
{
	public Dictionary<int, string> m_dispMonsIdPerDic
	{
		get;
		private set;
	}

	private Dictionary<int, int> m_monsIdPerDic
	{
		get;
		set;
	}
	
	public SlayerMonsterParam (List<int> listSpeciesId, List<int> listRatio)
	{
		this.m_monsIdPerDic = new Dictionary<int, int>();
		
		for(int index = 0; index < listSpeciesId.Count; index++){
			// The two lists are paired by index. A repeated species id makes Dictionary.Add throw,
			// and listRatio must be at least as long as listSpeciesId.
			this.m_monsIdPerDic.Add(listSpeciesId[index], listRatio[index]);
		}
		
		Dictionary<int, string> dispMonsIdPerDic = new Dictionary<int, string>();
		new List<int>(this.m_monsIdPerDic.Keys).ForEach(delegate(int speciesId)
		{
			dispMonsIdPerDic.Add(speciesId, this.m_monsIdPerDic[speciesId].ToString());
		});
		
		this.m_dispMonsIdPerDic = dispMonsIdPerDic;
	}
	
	public static ISlayerMonster createSlayerMonster (Hashtable netObject)
	{
		List<int> listSpeciesId = new List<int>();
		List<int> listRatio = new List<int>();
		
		// A missing or null list still yields an object; its lookup is empty, so it leaves every
		// hit unchanged.
		if(netObject.ContainsKey("aSlayerMonster") && netObject["aSlayerMonster"] != null)
		{
			foreach(Hashtable htSlayerMonster in (netObject["aSlayerMonster"] as ArrayList))
			{
				listSpeciesId.Add(AScomp.toInt(htSlayerMonster["speciesId"]));
				listRatio.Add(AScomp.toInt(htSlayerMonster["ratio"]));
			}
		}
		
		return new SlayerMonsterParam(listSpeciesId, listRatio);
	}
	
	public DamageInfo calcSlayerDamage (DamageInfo damageInfo, BattleMonster attack, BattleMonster defense)
	{
		// The lookup is keyed by the attacker's species, not the defender's.
		if(attack.m_bDivPlayer == false || defense.m_bDivEnemy == false
			|| this.m_monsIdPerDic.ContainsKey(attack.m_profMons.m_speciesId) == false)
		{
			return damageInfo;
		}
		
		int ratio = this.m_monsIdPerDic[attack.m_profMons.m_speciesId];
		
		damageInfo.m_slayerDamageRatio = ratio;
		// The ratio multiplies the damage directly: 10 damage with ratio 3 gives 30. Both values
		// are ints, so the ceiling matters only if the float product loses precision.
		damageInfo.m_value = Mathf.CeilToInt((float)damageInfo.m_value * (float)ratio);
		
		return damageInfo;
	}
}
