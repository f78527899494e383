/*
 * Shows a circular skill area under a monster. The symbol depends on whether the user is on the
 * player's side, and the circle is sized so its width spans twice the skill distance.
 */
using pumpkin.display;

public class EffectSkillBoundCircle : EffectSkillBound{
    // 円(対象一人)
    protected const float _CIRCLE_SIZE = 340.0f;

    public EffectSkillBoundCircle(BattleMonster mons, DisplayObjectContainer parent, SkillParam skillParam){
        MovieClip mc;
        if (mons.m_bDivPlayer)
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_l_Mc", "Effect/SkillAreaEffect.swf");
        }
        else
        {
            mc = ResourceManager.getInstance().createResource("SkillEff_l_enemyMc", "Effect/SkillAreaEffect.swf");
        }

		construct(mons, mc, parent, skillParam, -1);
        // The clip's native size is treated as 340 wide, so a distance of 170 gives scaleX 1 and a
        // distance of 85 gives 0.5.
        _mcEffect.scaleX = _skillParam.m_distance * 2 / _CIRCLE_SIZE;
        // The height is 0.3 times the width scale, which flattens the circle into an ellipse.
        _mcEffect.scaleY = _mcEffect.scaleX * 0.3f;
	}
	public override void release() {
	    base.release();
	}
}
