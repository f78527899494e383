/*
 * Applies the passive skills of a party's members to a monster's stats, damage, tension, rewards
 * and MP cost. Each public calc method picks a CALCTYPE and forwards to one of four private loops.
 * Each loop walks the given monster list and skips dead members, members without a passive skill
 * and usually the subject itself. It then asks each remaining member's PassiveSkillParam, fetched
 * from PassiveSkillManager, for a result and adds up the differences from the original value. The
 * skill this helper was built with only supplies display text, the enable flag and effect-target
 * checks; the calculations use the members' own skills.
 */
using UnityEngine;
using System.Collections;

public class PassiveSkillHelper
{
    private int _passiveSillId = 0;
    private PassiveSkillParam _skill = null;
    public PassiveSkillHelper(int passiveSillId)
    {
        _passiveSillId = passiveSillId;
        _skill = PassiveSkillManager.getInstance().getPassiveSkillParam(passiveSillId);
    }
    public int m_id { get { return _passiveSillId; } }
    public string m_dispName { get { return _skill != null ? _skill.m_name : "unknown"; } }
    /// <summary>
    /// Literal backslash-n pairs in the stored explanation become real line breaks.
    /// </summary>
    public string m_dispExplanation { get { return _skill != null ? _skill.m_explanation.Replace("\\n", "\n") : "unknown"; } }
    public bool isEnable() { return _skill == null ? false : true; }
    public ArrayList selectTarget(ProfileMonster skillOwner, ArrayList aPartyProfMons)
    {
        ArrayList selectedProfs = new ArrayList();

        foreach (ProfileMonster prof in aPartyProfMons)
        {
            // The effect-target test goes through the owner's m_passiveSkill, and the owner itself
            // and dead members are left out.
            if (skillOwner.m_uniqId != prof.m_uniqId && prof.m_bDead == false &&
                skillOwner.m_passiveSkill._isEffectTarget(prof) == true)
            {
                selectedProfs.Add(prof);
            }
        }
        return selectedProfs;
    }
    /// <summary>
    /// Tells PassiveSkillParam which quantity is being computed, so one skill parameter can answer
    /// every kind of query.
    /// </summary>
    public enum CALCTYPE
    {
        STATUS_HP,
        STATUS_MP,
        STATUS_ATK,
        STATUS_DEF,
        STATUS_AGL,
        STATUS_INT,
        STATUS_CRT,
        STATUS_DDG,
        OFFENCE_PHYSICAL,
        OFFENCE_SPELL,
        OFFENCE_HEAL,
        OFFENCE_RIHOIMI,
        OFFENCE_BREATH,
        OFFENCE_ZANGEKI,
        OFFENCE_TAIGI,
        OFFENCE_POISON,
        DEFENCE_DAMAGE_CUT,
        SP_ENCOUNT_TENSION,
        SP_KAISIN_TENSION,
        SP_TUKON_TENSION,
        SP_EXP,
        SP_GOLD,
        SP_MP,
    }
    public int calcStatusHp(int hp, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        hp = _calcStatus(CALCTYPE.STATUS_HP, hp, profMons, aPartyProfMons);
        return hp;
    }
    public int calcStatusMp(int mp, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        mp = _calcStatus(CALCTYPE.STATUS_MP, mp, profMons, aPartyProfMons);
        return mp;
    }
    public int calcStatusAtk(int atk, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        atk = _calcStatus(CALCTYPE.STATUS_ATK, atk, profMons, aPartyProfMons);
        return atk;
    }
    public int calcStatusDef(int def, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        def = _calcStatus(CALCTYPE.STATUS_DEF, def, profMons, aPartyProfMons);
        return def;
    }
    public int calcStatusAgl(int agl, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        agl = _calcStatus(CALCTYPE.STATUS_AGL, agl, profMons, aPartyProfMons);
        return agl;
    }
    public int calcStatusInt(int inte, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        inte = _calcStatus(CALCTYPE.STATUS_INT, inte, profMons, aPartyProfMons);
        return inte;
    }
    public float calcStatusCrt(float crt, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        float targetCrt = crt;
        // Float rates are passed as hundredths: a crit rate of 0.15 becomes 15, and a skill
        // raising it to 20 gives 20 / 100 = 0.2. Precision finer than 0.01 is not kept.
        targetCrt = AScomp.toFloat(_calcStatus(CALCTYPE.STATUS_CRT, AScomp.toInt(crt * 100f), profMons, aPartyProfMons) / 100f);
        return targetCrt;
    }
    public float calcStatusDdg(float ddg, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        float targetDdg = ddg;
        targetDdg = AScomp.toFloat(_calcStatus(CALCTYPE.STATUS_DDG, AScomp.toInt(ddg * 100f), profMons, aPartyProfMons) / 100f);
        return targetDdg;
    }
    public int calcPhysicalDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
    {
        return _calcDamageOffense(CALCTYPE.OFFENCE_PHYSICAL, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
    }
    public int calcSpellDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
    {
        return _calcDamageOffense(CALCTYPE.OFFENCE_SPELL, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
    }
    public int calcHealDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
    {
        return _calcDamageOffense(CALCTYPE.OFFENCE_HEAL, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
    }
    public int calcRihoimiDamage(int damage, BattleMonster damageMons, ArrayList aPartyMons)
    {
        // With no attacker, the offense loop applies no attacker checks and only skips dead or
        // skill-less members, so the target's own skill also counts if the target is in the list.
        return _calcDamageOffense(CALCTYPE.OFFENCE_RIHOIMI, damage, null, aPartyMons, damageMons, null);
    }
    public int calcBreathDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
    {
        return _calcDamageOffense(CALCTYPE.OFFENCE_BREATH, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
    }
    public int calcZangekiDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
    {
        return _calcDamageOffense(CALCTYPE.OFFENCE_ZANGEKI, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
    }
    public int calcTaigiDamage(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
    {
        return _calcDamageOffense(CALCTYPE.OFFENCE_TAIGI, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons);
    }
    public int calcPoisonDamage(int damage, BattleMonster damageMons, ArrayList aRivalPartyMons)
    {
        // The list is the rival party, so poison damage is adjusted by the opposing members'
        // skills, again with no attacker checks.
        return _calcDamageOffense(CALCTYPE.OFFENCE_POISON, damage, null, aRivalPartyMons, damageMons, null);
    }
    public int calcDamageCut(int damage, BattleMonster attackMons, ArrayList aPartyMons, BattleMonster damageMons, ArrayList aDamagePartyMons)
    {
        // bAffectMine is true, so the damaged monster's own skill also takes part in the
        // adjustment.
        return _calcDamageDefense(CALCTYPE.DEFENCE_DAMAGE_CUT, damage, attackMons, aPartyMons, damageMons, aDamagePartyMons, true);
    }
    public int calcEncountTension(int tension, BattleMonster battleMons, ArrayList aPartyMons)
    {
        tension = _calcSpecial(CALCTYPE.SP_ENCOUNT_TENSION, tension, battleMons, aPartyMons);
        return tension;
    }
    public int calcKaisinTenstion(int tension, BattleMonster battleMons, ArrayList aPartyMons)
    {
        tension = _calcSpecial(CALCTYPE.SP_KAISIN_TENSION, tension, battleMons, aPartyMons);
        return tension;
    }
    public int calcTukonTension(int tension, BattleMonster damageMons, BattleMonster partyMons)
    {
        // Only damageMons is in the list, so only its skill can contribute. It does so only when
        // it is a different monster from partyMons and both are alive.
        tension = _calcSpecial(CALCTYPE.SP_TUKON_TENSION, tension, partyMons, new ArrayList() { damageMons });
        return tension;
    }
    public int calcExp(int exp, BattleMonster battleMons, ArrayList aPartyMons)
    {
        exp = _calcSpecial(CALCTYPE.SP_EXP, exp, battleMons, aPartyMons);
        return exp;
    }
    public int calcGold(int gold, BattleMonster battleMons, ArrayList aPartyMons)
    {
        gold = _calcSpecial(CALCTYPE.SP_GOLD, gold, battleMons, aPartyMons);
        return gold;
    }
    public int calcExpendMp(int mp, BattleMonster battleMons, ArrayList aPartyMons)
    {
        mp = _calcSpecial(CALCTYPE.SP_MP, mp, battleMons, aPartyMons);
        return mp;
    }
    private int _calcStatus(CALCTYPE methodType, int value, ProfileMonster profMons, ArrayList aPartyProfMons)
    {
        // ステータス効果計算
        ArrayList calcs = new ArrayList();
        foreach (ProfileMonster prof in aPartyProfMons)
        {
            // The subject's own skill never changes its own status, and a dead subject gets no
            // bonuses at all.
            if (profMons.m_uniqId == prof.m_uniqId ||
                profMons.m_bDead == true ||
                prof.m_bDead == true ||
                prof.hasPassiveSkill() == false)
            {
                continue;
            }

            // Any id reported by hasPassiveSkill must be loaded in PassiveSkillManager; otherwise
            // skill is null and this call throws NullReferenceException.
            PassiveSkillParam skill = PassiveSkillManager.getInstance().getPassiveSkillParam(prof.m_passiveSkillId);
            int _value = skill.calcStatus(methodType, value, profMons);
            // value is not changed inside this loop, so every skill works from the original and
            // the differences stack additively: 100 with allies giving 110 and 120 becomes 100 +
            // 10 + 20 = 130.
            calcs.Add(_value - value);
        }
        foreach (int calc in calcs)
        {
            value += calc;
        }

        return value;
    }
    private int _calcDamageOffense(CALCTYPE methodType, int damage,
        BattleMonster attackMons, ArrayList aPartyMons,
        BattleMonster damageMons, ArrayList aDamagePartyProfMons)
    {
        ArrayList calcs = new ArrayList();
        foreach (BattleMonster _mons in aPartyMons)
        {
            bool isBreathGroup = false;
            bool isZangekiGroup = false;
            bool isDead = _mons.m_profMons.m_bDead;
            // This flag is true when the member has no passive skill, so such members are skipped.
            bool hasPassiveSkill = (_mons.m_profMons.hasPassiveSkill() == false);

            if (attackMons != null)
            {
                // The attacker is excluded from boosting its own attack, and a dead attacker gets
                // no member bonuses; both checks are off when attackMons is null.
                isBreathGroup = attackMons.m_profMons.m_uniqId == _mons.m_profMons.m_uniqId;
                isZangekiGroup = attackMons.m_profMons.m_bDead;
            }

            if (isBreathGroup || isZangekiGroup || isDead || hasPassiveSkill)
            {
                continue;
            }
            PassiveSkillParam skill = PassiveSkillManager.getInstance().getPassiveSkillParam(_mons.m_profMons.m_passiveSkillId);
            int _value = skill.calcDamageOffense(methodType, damage, attackMons, damageMons);
            calcs.Add(_value - damage);
        }
        foreach (int calc in calcs)
        {
            damage += calc;
        }

        return damage;
    }
    private int _calcDamageDefense(CALCTYPE methodType, int damage,
        BattleMonster attackMons, ArrayList aPartyMons,
        BattleMonster damageMons, ArrayList aDamagePartyProfMons, bool bAffectMine)
    {
        ArrayList calcs = new ArrayList();
        foreach (BattleMonster _mons in aPartyMons)
        {
            bool isDamageGroup = damageMons.m_profMons.m_uniqId == _mons.m_profMons.m_uniqId;
            bool isDead = damageMons.m_profMons.m_bDead;
            bool isMemberDead = _mons.m_profMons.m_bDead;
            bool hasPassiveSkill = (_mons.m_profMons.hasPassiveSkill() == false);

            // With bAffectMine false, the damaged monster itself would be excluded; a dead target
            // receives no adjustment from any member.
            if (((bAffectMine == false) && isDamageGroup) || isDead || isMemberDead || hasPassiveSkill) { continue; }
            PassiveSkillParam skill = PassiveSkillManager.getInstance().getPassiveSkillParam(_mons.m_profMons.m_passiveSkillId);
            int _value = skill.calcDamageDefence(methodType, damage, attackMons, damageMons);
            calcs.Add(_value - damage);
        }
        foreach (int calc in calcs)
        {
            damage += calc;
        }

        return damage;
    }
    private int _calcSpecial(CALCTYPE methodType, int value, BattleMonster battleMons, ArrayList aPartyBattleMons)
    {
        // その他特殊効果
        ArrayList calcs = new ArrayList();
        foreach (BattleMonster partyMons in aPartyBattleMons)
        {
            if (battleMons.m_profMons.m_uniqId == partyMons.m_profMons.m_uniqId ||
                battleMons.m_profMons.m_bDead == true ||
                partyMons.m_profMons.m_bDead == true ||
                partyMons.m_profMons.hasPassiveSkill() == false)
            {
                continue;
            }
            PassiveSkillParam skill = PassiveSkillManager.getInstance().getPassiveSkillParam(partyMons.m_profMons.m_passiveSkillId);
            // Unlike the other loops, this one also passes the whole list to the skill.
            int _value = skill.calcSpecial(methodType, value, battleMons, aPartyBattleMons);
            calcs.Add(_value - value);
        }
        foreach (int calc in calcs)
        {
            value += calc;
        }

        return value;
    }
    private bool _isEffectTarget(ProfileMonster profMons)
    {
        // With no loaded skill nothing is a target, so selectTarget returns an empty list for such
        // an owner.
        if (_skill == null) { return false; }
        return _skill.isEffectTarget(profMons);
    }
}
