/*
	飛び道具スキルのエフェクトかつプレーヤーへの効果表現（発射・チャージ）
	前動作（脈打つエフェクト）　＜＜ useモーション＞＞ 発射・チャージ
*/
public class EffectSkillPreBullet : EffectFbg
{
	protected int	_nextFrame;
	
	protected BattleMonster	_mons;
	protected SkillBase	_skill;


//@@@ new @@@
	public EffectSkillPreBullet(BattleMonster mons, SkillBase skill)
		:base(true)
	{
		_mons	= mons;
		_skill	= skill;
		
		var	monsObj	= _mons.m_mcMons;
		var	baseParent	= (_mons.m_bTacticalSky ? monsObj.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround);
	
		
		// Loads the "pre_bullet" clips. The ground layer is the monster's own ground sprite when
		// it is sky-tactical, and the battle ground otherwise.
		_createFbgClip(_skill.m_skillParam.m_swfPath, "pre_bullet", monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, baseParent);
		
		
		//エフェクトが常にモンスターの足元に表示されるようにスケール保障
		AsPoint	sc	= new AsPoint();
		sc.x	= sc.y	= AScomp.toFloat(monsObj.calcBottomPosScale(baseParent).scale);
		// Only a reversible skill mirrors, and it follows the monster clip's m_bFlipX.
		if (_skill.m_skillParam.m_bReversible && _mons.m_mcMons.m_bFlipX) {
			sc.x	*= -1;
		}
		setScaleFgb(sc);
		
		// Callers read the "next" label frame through m_nextFrame to know when this phase hands
		// over.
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
		if (_pauseCount > 0){
			return;
		}
		
		// Repositioned to the feet each unpaused call, so the effect moves with the monster.
		setGlobalPosFgb(_mons.m_bottomGlobalPos);
	}
}
