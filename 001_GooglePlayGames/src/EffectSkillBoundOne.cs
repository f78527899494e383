/*
 * Shows a single-target skill marker. The symbol depends on the user's side, and the marker
 * follows the target monster's position every unpaused frame.
 */
using pumpkin.display;

public class EffectSkillBoundOne : EffectSkillBound{
    // 単体てーげ
    public EffectSkillBoundOne(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam, int targetId){
        MovieClip mc;
        // The player's side and the enemy side use different symbols from the same swf.
        if (mons.m_bDivPlayer)
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_s_Mc", "Effect/SkillAreaEffect.swf");
        }
        else
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_s_enemyMc", "Effect/SkillAreaEffect.swf");
        }

		construct(mons, mc, parent, skillParam, targetId);
	}
	public override void release() {
	    base.release();
	}
    public override void control() {
        if(_pauseCount > 0) {
            return;
        }

        // If the target is no longer found, the marker stays at its last position.
        BattleMonster target = _mons.m_manager.getMonster(_targetId);
        if(target != null) {
            setGlobalPos(target.m_orgGlobalPos);
        }
    }
}
