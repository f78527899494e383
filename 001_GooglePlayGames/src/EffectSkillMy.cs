/*
	attackスキルのエフェクトかつプレーヤーへの効果表現
	前動作（脈打つエフェクト）　＜＜ useモーション＞＞ 効果表現エフェクト
 
	※nextまでエフェクトを表示。next からスキルのエフェクトが始まる。
*/
public class EffectSkillMy : EffectFbg
{	
	protected int	_nextFrame;
	
	protected BattleMonster _mons;
	protected SkillBase	_skill;


//@@@ new @@@
	public EffectSkillMy(BattleMonster mons, SkillBase skill)
		:base(true)
	{
		_mons	= mons;
		_skill	= skill;


		var	monsObj	= _mons.m_mcMons;
		var	baseParent	= (_mons.m_bTacticalSky ? monsObj.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround);

		
		// Loads the "my" clips into the monster's front, back and ground layers. A sky-tactical
		// monster uses its own ground sprite instead of the battle ground.
		_createFbgClip(_skill.m_skillParam.m_swfPath, "my", monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, baseParent);


		//エフェクトが常にモンスターの足元に表示されるようにスケール保障
		AsPoint	sc	= new AsPoint();
		sc.x	= sc.y	= AScomp.toFloat(monsObj.calcBottomPosScale(baseParent).scale);

		// Mirroring follows the monster's current flip, but only for reversible skills.
		if (_skill.m_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX) {
			sc.x	*= -1;
		}
		
		setScaleFgb(sc);

		
		// The frame of the "next" label is exposed through m_nextFrame so callers can time the
		// following step.
		_nextFrame	= _searchLabelFbg("next");
	}

	
	
//@@@ release @@@
	public override void release()
	{
		_mons	= null;
		_skill	= null;
		base.release();
	}

//##########
//●外部に公開するｍメソッド
//##########
	public int	m_nextFrame
	{	get { return _nextFrame; }
	}
	

//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0) {
			return;
		}
		
		// The effect stays at the monster's feet on every unpaused call.
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}
}
