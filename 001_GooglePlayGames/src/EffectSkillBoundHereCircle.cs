/*
 * Shows a circular skill area that follows the casting monster's global position every unpaused
 * frame.
 */
using pumpkin.display;

public class EffectSkillBoundHereCircle : EffectSkillBoundCircle{
    
    public EffectSkillBoundHereCircle(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam) : 
        base(mons, parent, skillParam){
	}
    
    public override void release() {
        base.release();
    }
    
    public override void control() {
        if(_pauseCount > 0) {
            return;
        }

        setGlobalPos(_mons.m_globalPos);
    }
}
