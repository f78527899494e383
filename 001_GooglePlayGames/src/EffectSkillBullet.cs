/*
 * Fires a skill's projectile. The constructor loads the "bullet" symbol from the skill's SWF and
 * scales it by the caster's m_effectScale. It then passes the clip, the battle effect sprite, both
 * monsters and the hit offset to the base construct. isBulletSkill reports whether a skill has
 * that symbol at all, and _createBulletAlgo picks the flight path from the skill's m_orbit.
 */
using pumpkin.display;

/*
	弾系のスキルエフェクトクラス
*/
public class EffectSkillBullet : EffectBulletBattle
{
	protected const string _EFFECT_SYMBOL = "bullet";
	
	protected SkillBase	_skill;
	
	// 弾が届くまでの最小フレーム数
	protected static readonly int _MOVE_FRAME_MIN = Config.MONSTER_SKILL_FADE_FRAME;
	

//@@@ new @@@
	public EffectSkillBullet(BattleMonster fromMons, SkillBase skill, BattleMonster targetMons, AsPoint hitPosOfs)
	{
		_skill = skill;

		MovieClip effClip	= ResourceManager.getInstance().createResource(_EFFECT_SYMBOL, skill.m_skillParam.m_swfPath);
		effClip.scaleY	= effClip.scaleX	= fromMons.m_effectScale;


		construct(effClip, fromMons.m_manager.m_battleParam.m_sprEffect,
					fromMons, targetMons, hitPosOfs);
	}


//@@@ release @@@
	public override void release()
	{
		base.release();
	}
	
	
//@@@ isBulletSkill @@@
	public static bool isBulletSkill(SkillBase skill)
	{
		McManager.NoErrorCheck();
		// A null resource means the skill's SWF has no "bullet" symbol, which is the false answer.
		return ( ResourceManager.getInstance().
					createResource( _EFFECT_SYMBOL, skill.m_skillParam.m_swfPath
									) != null );
	}



	protected override void _createBulletAlgo()
	{
		// Orbit 2 uses the absorb path. Orbit 1 and any other value get the same curve with z0
		// 0.3, so only 2 changes the behaviour.
		switch (_skill.m_skillParam.m_orbit) {
			case 2:
			{
				_bulletAlgo	= new BulletAlgoAbsorb(_nowStartPos, _nowEndPos,
													Config.BULLET_MOVE_FRAME_CF,
													_MOVE_FRAME_MIN,
													1f);
				break;
			}
			case 1:
			{
				_bulletAlgo	= new BulletAlgoCurve(_nowStartPos, _nowEndPos,
													z0 : 0.3f,
													moveFrameCf : Config.BULLET_MOVE_FRAME_CF,
													moveFrameMin : _MOVE_FRAME_MIN,
													speedRatio : 1f);
				break;
			}
			default :
			{
				_bulletAlgo	= new BulletAlgoCurve(_nowStartPos, _nowEndPos,
													z0 : 0.3f,
													moveFrameCf : Config.BULLET_MOVE_FRAME_CF,
													moveFrameMin : _MOVE_FRAME_MIN,
													speedRatio : 1f);
				break;
			}
		}
	}
}
