/*
 * Shows a spreading skill area along the monster's breath angle. It is scaled from the skill
 * distance against a 380 by 210 reference size, mirrored for a flipped monster, and follows the
 * breath point every unpaused frame.
 */
using pumpkin.display;

public class EffectSkillBoundRadiation : EffectSkillBound{
    // 拡散
    protected const float _BREATH_SIZE_W = 380.0f;
    protected const float _BREATH_SIZE_H = 210.0f;

    public EffectSkillBoundRadiation(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam){
        MovieClip mc;
        if (mons.m_bDivPlayer)
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_b_Mc", "Effect/SkillAreaEffect.swf");
        }
        else
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_b_enemyMc", "Effect/SkillAreaEffect.swf");
        }

		construct(mons, mc, parent, skillParam, -1);
		_mcEffect.rotation = _mons.m_breathAngle;
		// The two axes scale independently. A distance of 190 gives scaleX 0.5 and scaleY of about
		// 0.905.
		_mcEffect.scaleX = skillParam.m_distance / _BREATH_SIZE_W;
		_mcEffect.scaleY = skillParam.m_distance / _BREATH_SIZE_H;
		// A flipped monster gets a negated rotation and a negated scaleX, so the fan points the
		// other way.
		if(_mons.m_bFlipX) {
			_mcEffect.rotation *= -1;
			_mcEffect.scaleX *= -1;
		}
	}
	public override void release() {
	    base.release();
	}

	public override void control() {
		if(_pauseCount > 0) {
			return;
		}
		setGlobalPos(_mons.m_breathGlobalPos);
	}
}
