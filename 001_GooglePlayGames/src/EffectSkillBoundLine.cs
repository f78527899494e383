/*
 * Shows a straight skill area whose width is forced to 1024, mirrored for a flipped monster, with
 * its height stretched to the skill distance.
 */
using pumpkin.display;

public class EffectSkillBoundLine : EffectSkillBound{
    public EffectSkillBoundLine(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam){
        MovieClip mc;
        if (mons.m_bDivPlayer)
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_a_Mc", "Effect/SkillAreaEffect.swf");
        }
        else
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_a_enemyMc", "Effect/SkillAreaEffect.swf");
        }
        construct(mons, mc, parent, skillParam, -1);
		// Setting the width first fixes scaleX. The flip then only changes its sign.
		_mcEffect.width = 1024f;
        if(_mons.m_bFlipX) {
            _mcEffect.scaleX *= -1;
        }
        // Taking a current height of 50 as an example, a distance of 100 gives scaleY 2.
        _mcEffect.scaleY = _skillParam.m_distance / _mcEffect.height;
	}
	public override void release() {
	    base.release();
	}
}
