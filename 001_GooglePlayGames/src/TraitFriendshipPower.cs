/*
 * Raises each status value by a fixed multiplier while a living party member of the same species
 * and the wanted sex relation is present. The constructor rolls the percentage once, and the two
 * factories choose same-sex or opposite-sex matching. Each calcStatus method runs _isExecute on
 * the supplied list and either returns its input unchanged or scales it, rounding up.
 */
using UnityEngine;
using System.Collections;

/**
 * 仲間の力/恋の力
 * 
 * 同じ種族の同性/異性の味方が生存していると、ステータスに+X%.
 */
public class TraitFriendshipPower : TraitBase
{
	// 倍率.
	private float _scale;
	// 同性か異性か.
	private bool _bSameSex;
	
	public TraitFriendshipPower(int skillId, BattleMonster mons, bool bSameSex) : base(skillId, mons)
	{
		_executeType = (int)Config.TRAIT_EXECUTE_TYPE.ALWAYS;
		// Rolled once per instance, so the bonus stays fixed for the trait's life; a roll of 10
		// gives a scale of 1.1.
		_scale = 1 + (AScomp.toFloat(ZnRandom.globalInstance().getRange16(m_param.m_damage, m_param.m_damageMax)) / 100);
		_bSameSex = bSameSex;
	}
	// 仲間の力.
	public static TraitFriendshipPower generateFriendshipPower(int skillId, BattleMonster mons) 
	{
		 return new TraitFriendshipPower(skillId, mons, true);
	}
	// 恋の力.
	public static TraitFriendshipPower generateLovePower(int skillId, BattleMonster mons) 
	{
		 return new TraitFriendshipPower(skillId, mons, false);
	}
	
	public override int calcStatusHp(int hp, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return hp;
		}
		// Example: 95 HP at a scale of 1.1 is 104.5, rounded up to 105.
		return AScomp.toInt(Mathf.Ceil(hp * _scale));
	}

	public override int calcStatusMp(int mp, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return mp;
		}
		return AScomp.toInt(Mathf.Ceil(mp * _scale));
	}

	public override int calcStatusAtk(int atk, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return atk;
		}
		return AScomp.toInt(Mathf.Ceil(atk * _scale));
	}
	
	public override int calcStatusDef(int def, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return def;
		}
		return AScomp.toInt(Mathf.Ceil(def * _scale));
	}
	
	public override int calcStatusAgl(int agl, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return agl;
		}
		return AScomp.toInt(Mathf.Ceil(agl * _scale));
	}
	
	public override int calcStatusInt(int inte, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return inte;
		}
		return AScomp.toInt(Mathf.Ceil(inte * _scale));
	}
	
	public override float calcStatusCrt(float crt, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return crt;
		}
		// Rates are scaled as hundredths so that rounding up works on whole percent: 0.15 at 1.1
		// becomes 16.5, then 17, then 0.17.
		return AScomp.toInt(Mathf.Ceil(crt*100 * _scale)) / 100f;
	}
	
	public override float calcStatusDdg(float ddg, ArrayList aAlivePartyProfMons)
	{
		if(!_isExecute(aAlivePartyProfMons))
		{
			return ddg;
		}
		return AScomp.toInt(Mathf.Ceil(ddg * 100 * _scale)) / 100f;
	}

	//----------------------------------------------------
	/** 実行するかどうか.
	 @param aAlivePartyProfMons  連携している味方.
	 @return true実行する.
	 */
	private bool _isExecute(ArrayList aAlivePartyProfMons)
	{
		if(!_checkExecuteType())
		{
			return false;
		}
		// 条件に合う味方が存在しているかどうか.
		foreach(ProfileMonster linkProfMons in aAlivePartyProfMons)
		{
			// 自分はもちろん除く
			if( _mons.m_uniqId == linkProfMons.m_uniqId || 
				_mons.m_profMons.m_speciesId != linkProfMons.m_speciesId || 
				!_isEnableSex(_mons.m_profMons.m_sex, linkProfMons.m_sex))
			{
				// Skips the owner itself, other species, and members whose sex fails _isEnableSex;
				// the first member left returns true, and an empty list returns false.
				continue;
			}
			// 見つけた！
			return true;
		}
		return false;
	}
	
	//----------------------------------------
	// 性別を考慮.
	// どちらかがnoneなら問答無用で有効.
	private bool _isEnableSex(int sex1, int sex2)
	{
		// NONE on either side matches in both same-sex and opposite-sex modes.
		if(sex1 == (int)Config.GENDER.NONE || sex2 == (int)Config.GENDER.NONE)
		{
			return true;
		}
		// Otherwise same-sex mode requires equal values and opposite-sex mode requires different
		// ones.
		return _bSameSex ? sex1 == sex2 : sex1 != sex2;
	}
};
