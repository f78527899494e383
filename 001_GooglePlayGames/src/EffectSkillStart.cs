/*
	スキル発動開始エフェクトを表示する。現在は、飛び道具系のスキルのみに利用
*/
public class EffectSkillStart : EffectFbg
{
	protected BattleMonster	_mons;
	protected SkillBase	_skill;
	

	public EffectSkillStart(BattleMonster mons, SkillBase skill)
		:base(true)
	{
		_mons	= mons;
		_skill	= skill;


		var	monsObj	= _mons.m_mcMons;
		var	baseParent	= (_mons.m_bTacticalSky ? monsObj.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround);

		
		// The scale is then copied from the monster's m_drawScaleFlip instead of being computed
		// with calcBottomPosScale.
		_createFbgClip(_skill.m_skillParam.m_swfPath, "start", monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, baseParent);


		//エフェクトのスケールをモンスターの元々のスケールと同じに保障
		setScaleFgb(_mons.m_mcMons.m_drawScaleFlip);
	}


//@@@ release @@@
	public override void release()
	{
		_mons	= null;
		_skill	= null;
		base.release();
	}


//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0)
		{
			return;
		}
		
		// Anchored to m_magicGlobalPos rather than to the monster's feet.
		setGlobalPosFgb(_mons.m_magicGlobalPos);
	}
}
