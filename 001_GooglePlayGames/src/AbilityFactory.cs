/**
 * スキルファクトリ
 */

using TypeId = TraitManager.TraitTypeId;

/// <summary>
/// Builds skill and trait objects. An explicit id switch picks a dedicated class first, and only
/// ids with no case fall back to a choice by the parameter's hierarchy or trait type.
/// </summary>
public class AbilityFactory
{
	public AbilityFactory()
	{
	}
	
	/// <summary>
	/// Returns null when the id has no parameters, when those parameters have no m_swf, or when
	/// neither switch builds an object; callers must handle null.
	/// </summary>
	public virtual SkillBase createSkill(int skillId, BattleMonster mons)
	{
		SkillBase skillObj = null;
		SkillParam skillParam = SkillManager.getInstance().getSkillParam(skillId);
		if ( skillParam == null )
		{
			return null;
		}
		// A skill whose m_swf is null is never built, even if its id has a dedicated class below.
		if (skillParam.m_swf == null)
		{
			return null;
		}
		
		//! 個別の設定
		switch( skillId )
		{
		case 60:
		case 61:
		case 62:
		case 63:
		case 64:
		case 213:
		case 214:
		case 250:
			skillObj = new SkillHealHp(skillId, mons);
			break;
		case 66:
		case 67:
			skillObj = new SkillRivive(skillId, mons);
			break;
		case 55:
		case 210:
			skillObj = new SkillAbsorbMp(skillId, mons);
			break;
		case 70:
			skillObj = new SkillMahoyaru(skillId, mons);
			break;
		case 72:
			skillObj = new SkillMafueru(skillId, mons);
			break;
		case 189:
			skillObj = new SkillItetsukuhadou(skillId, mons);
			break;
		case 188:
			skillObj = new SkillYaminohadou(skillId, mons);
			break;
		case 226:
			skillObj = new SkillHikarinohadou(skillId, mons);
			break;
		case 198:
			skillObj = new SkillKuroikiri(skillId, mons);
			break;
		case 54:
		case 209:
			skillObj = new SkillDamageMp(skillId, mons);
			break;
		case 73:
		case 74:
		case 75:
			skillObj = new SkillRemoveCondition(skillId, mons);
			break;
		case 30:
		case 31:
		case 182:
			skillObj = new SkillZaki(skillId, mons);
			break;
		case 32:
			skillObj = new SkillMegante(skillId, mons);
			break;
		case 68:
		case 215:
			skillObj = new SkillMegazaru(skillId, mons);
			break;
		case 257:
			skillObj = new SkillTentionUp(skillId, mons);
			break;
		case 129:
			skillObj = new SkillMajingiri(skillId, mons);
			break;
		case 130:
			skillObj = new SkillMinagorosi(skillId, mons);
			break;
		case 245:
			skillObj = new SkillNakamawoyobu(skillId, mons);
			break;
		case 249:
			skillObj = new SkillMosyasu(skillId, mons);
			break;
		case 33:
		case 34:
			skillObj = new SkillBetan(skillId, mons);
			break;
		case 108:
		case 109:
		case 110:
		case 111:
		case 112:
		case 113:
		case 114:
		case 115:
		case 116:
			skillObj = new SkillZangekiTribe(skillId, mons);
			break;
		case 260:
			skillObj = new SkillBasirura(skillId, mons);
			break;
		}
		
		//! 種類で大きく分ける
		if( skillObj==null )
		{
			// Fallback by hierarchy. For the three hierarchies listed first, a skill with any
			// condition ids becomes SkillAddCondition, and otherwise SkillDamageHp; for example, a
			// normal-hierarchy skill with one condition id adds conditions.
			switch( skillParam.m_hierarchy )
			{
			case ConstDefine.SKILL_HIERARCHY_NORMAL:
			case ConstDefine.SKILL_HIERARCHY_HUKUSUUKOUKA:
			case ConstDefine.SKILL_HIERARCHY_KOKUYAMI:
				if( skillParam.m_aConditionId.Count>0 )
				{
					skillObj = new SkillAddCondition(skillId, mons  );
				}
				else
				{
					skillObj = new SkillDamageHp(skillId, mons);
				}
				break;
			case ConstDefine.SKILL_HIERARCHY_ZANGEKI:
				skillObj = new SkillZangeki(skillId, mons);
				break;
			// Breath skills follow the same split, using SkillBreath when there are no condition
			// ids.
			case ConstDefine.SKILL_HIERARCHY_BREATH:
				if( skillParam.m_aConditionId.Count>0 )
				{
					skillObj = new SkillAddCondition(skillId, mons  );
				}
				else
				{
					skillObj = new SkillBreath(skillId, mons);
				}
				break;
			// A hierarchy with no case leaves skillObj null, so createSkill returns null for it.
			case ConstDefine.SKILL_HIERARCHY_MUGENKA:
				skillObj = new SkillHarmless2(skillId, mons);
				break;
			}
		}
		
		if (skillObj == null)
		{
			return null;
		}
		
		return skillObj;
	}

	/// <summary>
	/// Works like createSkill but for traits. The fallback chain ends in a plain TraitBase, so
	/// whether the result is null depends on the parameter lookup and on the generate helpers that
	/// some ids use.
	/// </summary>
	public virtual TraitBase createTrait(int traitId, BattleMonster mons)
	{
		TraitBase traitObj = null;
		TraitParam traitParam = SkillManager.getInstance().getTraitParam(traitId);
		if(traitParam == null)
		{
			return null;
		}

		// Some ids are built through static generate helpers instead of constructors, and 161 and
		// 162 also receive this factory.
		switch(traitId)
		{
		// Trait ids and skill ids are separate ranges: 198 here names a trait, while 198 in
		// createSkill names a skill.
		case 230:
			traitObj = new TraitMetalBody(traitId, mons);
			break;
		case 227:
		case 228:
			traitObj = new TraitDouble(traitId, mons);
			break;
		case 229:
			traitObj = new TraitSplit(traitId, mons);
			break;
		case 159:
			traitObj = new TraitNegaeri(traitId, mons);
			break;
		case 166:
			traitObj = new TraitSaigonoagaki(traitId, mons);
			break;
		case 196:
			traitObj = new TraitMahotoraKougeki(traitId, mons);
			break;
		case 198:
			traitObj = new TraitZakiKougeki(traitId, mons);
			break;
		case 150:
		case 151:
		case 152:
		case 153:
		case 154:
			traitObj = new TraitTensionEncount(traitId, mons);
			break;
		case 97:
		case 98:
		case 99:
			traitObj = new TraitExpendMpScale(traitId, mons);
			break;
		case 130:
		case 131:
		case 132:
		case 133:
		case 134:
		case 135:
		case 136:
		case 137:
		case 138:
		case 139:
		case 140:
		case 141:
		case 142:
		case 143:
		case 221:
		case 222:
		case 223:
		case 224:
		case 225:
		case 226:
			traitObj = new TraitSuckerPunch(traitId, mons);
			break;
		case 146:
			traitObj = new TraitIatsu(traitId, mons);
			break;
		case 147:
			traitObj = TraitPressure.generateTraitPressure(traitId, mons);
			break;
		case 148:
			traitObj = TraitPressure.generateTraitGoggle(traitId, mons);
			break;
		case 149:
			traitObj = TraitPressure.generateTraitLovely(traitId, mons);
			break;
		case 218:
		case 219:
		case 220:
			traitObj = new TraitSulk(traitId, mons);
			break;
		case 210:	//回復制御（ＨＰ）
			traitObj = new TraitAutoHealHP(traitId, mons);
			break;
		case 211:	//回復制御（ＭＰ）
			traitObj = new TraitAutoHealMP(traitId, mons);
			break;
		case 212:
			traitObj = new TraitAutoDownMP(traitId, mons);
			break;
		case 155:
		case 156:
			traitObj = new TraitCriticalTenshion(traitId, mons);
			break;
		case 157:
			traitObj = new TraitDyingTenshion(traitId, mons);
			break;
		case 158:
			traitObj = new TraitKillTenshion(traitId, mons);
			break;
		case 165:
			traitObj = new TraitTenshinokimagure(traitId, mons);
			break;
		case 205:
		case 206:
		case 207:
			traitObj = new TraitCounterAttack(traitId, mons);
			break;
		case 204:
			traitObj = new TraitGambleBody(traitId, mons);
			break;
		case 213:
			traitObj = new TraitDyingHealMP(traitId, mons);
			break;
		case 214:
			traitObj = new TraitDyingCureCondition(traitId, mons);
			break;
		case 217:
			traitObj = new TraitKujikenuKokoro(traitId, mons);
			break;
		case 145:
			traitObj = TraitTsuneniCanta.generateAttackcanta(traitId, mons);
			break;
		case 144:
			traitObj = TraitTsuneniCanta.generateMahocanta(traitId, mons);
			break;
		case 208:
		case 209:
			traitObj = new TraitDispOnly(traitId, mons);
			break;
		case 160:
			traitObj = TraitSpecialCounterAttack.generateTaidentaishitsu(traitId, mons);
			break;
		case 161:
			traitObj = new TraitKyosenshi(traitId, mons, this);
			break;
		case 162:
			traitObj = new TraitAtezuppou(traitId, mons, this);
			break;
		case 216:
			traitObj = new TraitShippegaeshi(traitId, mons);
			break;
		case 164:
			traitObj = TraitSpecialCounterAttack.generatePandemic(traitId, mons);
			break;
		case 215:
			traitObj = new TraitShizenchiyu(traitId, mons);
			break;
		case 163:
			traitObj = new TraitFukutsunotoushi(traitId, mons);
			break;
		case 185:
		case 186:
		case 187:
		case 188:
		case 189:
			traitObj = new TraitCalcSkillHierarchyBonus(traitId, mons);
			break;
		case 128:
			traitObj = TraitFriendshipPower.generateFriendshipPower(traitId, mons);
			break;
		case 129:
			traitObj = TraitFriendshipPower.generateLovePower(traitId, mons);
			break;
		case 203:
			traitObj = new TraitMetalKiller(traitId, mons);
			break;
		}
		
		// The type checks run in order, so the first match wins. TraitStatusUp.checkTraitType can
		// accept several types at once.
		if (traitObj == null)
		{
			//! なんとなく分けます
			if ( traitParam.m_traitType == TypeId.COMBO )
			{
				traitObj = new TraitCombo(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.JUKURENNORIECHI )
			{
				traitObj = new TraitKokoroe(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.CLASS_KILLER )
			{
				traitObj = new TraitKiller(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.SKILL_GIKO )
			{
				traitObj = new TraitSkillTechnique(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.AVOID_CONDITION )
			{
				traitObj = new TraitConditionMaster(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.GUARD_WEAKNESS )
			{
				traitObj = new TraitGuardDamage(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.GUARD_CONDITION_RESIST )
			{
				traitObj = new TraitGuardProbability(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.RESIST_ADD )
			{
				traitObj = new TraitResistSetTarget(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.DAMAGE_CUT )
			{
				traitObj = new TraitDamageCut(traitId, mons);
			}
			else if ( traitParam.m_traitType == TypeId.GUARD )
			{
				traitObj = new TraitGuardSkill(traitId, mons);
			}
			else if ( TraitStatusUp.checkTraitType(traitParam.m_traitType) )
			{
				traitObj = new TraitStatusUp(traitId, mons);
			}
			else if (traitParam.m_aConditionId.Count>0)
			{
				traitObj = new TraitAttackCondition(traitId, mons);
			}
			else
			{
				traitObj = new TraitBase(traitId, mons);
			}
		}
		
		if (traitObj == null)
		{
			return null;
		}

		return traitObj;
	}
}
