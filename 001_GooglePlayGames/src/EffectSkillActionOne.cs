/*
 * Runs a single-target skill action whose clips are placed in the target monster's own sprites and
 * scaled to that target.
 */
using pumpkin.display;

public class EffectSkillActionOne: EffectSkillActionTarget{
    
    public EffectSkillActionOne(BattleMonster mons, SkillParam skillParam, BattleMonster targetMons) : 
        base(mons, skillParam, targetMons){
        
        _createActionMcToMons(targetMons);
        AsPoint scale = new AsPoint();
        // Skills with m_hierarchy 2 use a scale of 1. Others use the target's effect scale. x is
        // negated for reversible skills from a flipped user.
        scale.y = scale.x = _skillParam.m_hierarchy == 2 ? 1 : targetMons.m_effectScale;
        if(_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX) {
            scale.x *= -1;
        }
        setScaleFgb(scale);
    }
    
    public override void release() {
        base.release();
    }
}
