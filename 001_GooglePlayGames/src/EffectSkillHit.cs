/*
 * Shows a skill's hit effect on the struck monster and reports the frame at which damage lands.
 * The constructor loads the skill SWF's "hit" clips, or falls back to "wrap" when none exist, and
 * scales them. It hides any backColor child and turns the "damage" label into m_damageFrame. Each
 * unpaused control call repositions the effect. If a backColor clip exists, it also sends that
 * clip's color transform to the monster as a BATEVENT_SET_BACK_COLOR event. release sends the same
 * event with no data before dropping its references.
 */
using pumpkin.display;

/*
	スキルを食らったキャラクターに表示するヒットエフェクト
 
*/
public class EffectSkillHit : EffectFbg
{
	protected BattleMonster	_mons;
	protected SkillBase	_skill;
	protected AsPoint	_hitPosOfs;

	protected bool	_bWrap;
	
	protected int	_damageFrame;		// 親に通知する（吸収）

	protected MovieClip	_backColorMc;



	public EffectSkillHit(BattleMonster mons, SkillBase skill, bool bFlipX, AsPoint hitPosOfs=null, bool bRandom=false)
		:base(true)
	{
		_mons	= mons;
		_skill	= skill;

		// With bRandom, a random damage point becomes an offset from m_pos, so it can be reapplied
		// each frame as the monster moves.
		_hitPosOfs	= (bRandom ? mons.globalToLayer(mons.calcRandomDamageGlobalPos()).subtract(mons.m_pos) : hitPosOfs);
		
		

		_bWrap	= false;
		
		//１フレーム遅延させて表示する。スキルエフェクト系はjob.process->control->job.negate->disp->draw->process&control...の順番を乗り越えるため。
		_effectType	= 3;
		
		var	monsObj	= _mons.m_mcMons;
		var	baseParent	= (_mons.m_bTacticalSky ? monsObj.m_sprGroundNorm : _mons.m_manager.m_battleParam.m_sprGround);

		
		// スキルにhitクラスがなければwrapを使う
		_createFbgClip(_skill.m_skillParam.m_swfPath, "hit", monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, baseParent);
		if (!isExistMcFbg()) {
			_bWrap	= true;
			_createFbgClip(_skill.m_skillParam.m_swfPath, "wrap", monsObj.m_sprFrontNorm, monsObj.m_sprBackNorm, baseParent);
		}

		
		//エフェクトが常にモンスターの足元に表示されるようにスケール保障
		AsPoint	sc	= new AsPoint();
		// Wrap clips use the feet scale from calcBottomPosScale. Hit clips use m_effectScale, with
		// the default scale set to 1.
		if (_bWrap) {
			sc.x	= sc.y	= AScomp.toFloat(monsObj.calcBottomPosScale(baseParent).scale);
		} else {
			sc.x	= sc.y	= AScomp.toFloat(monsObj.m_effectScale);
			_defScale	= 1.0f;
		}
		// Mirroring on bFlipX applies only to reversible skills.
		if (_skill.m_skillParam.m_bReversible && bFlipX) {
			sc.x	*= -1;
		}
		setScaleFgb(sc);
		
		
		//背景色変化がある時だけ、背景色変化クリップを取得する。
		var _bodyEffectMc	= _aEffectMc[2] as MovieClip;
		if ( (_bodyEffectMc != null) &&
				( _bodyEffectMc.getChildByName("backColor") != null ) ) {
			_backColorMc = _bodyEffectMc.getChildByName("backColor") as MovieClip;
			_backColorMc.visible = false;
		}
		
		
		//ダメージを与えるフレームを決定
		_damageFrame = _searchLabelFbg("damage");
		
		// The label frame is converted with Calc15FrameRateTo before callers read m_damageFrame.
		_damageFrame	= ASutil.Calc15FrameRateTo(_damageFrame);
		
		_updatePos();
	}


	public override void release()
	{
		if (_backColorMc != null) {
			// モンスターの色を元の色へ戻す。
			_mons.dispatchEvent(new BattleEvent("BATEVENT_SET_BACK_COLOR", this, null));
			_backColorMc	= null;
		}
		_mons	= null;
		_skill	= null;
		
		base.release();
	}



	public int	m_damageFrame
	{	get { return _damageFrame; }
	}

	

//@@@ update @@@
	public override void control()
	{
		if (_pauseCount > 0) {
			return;
		}

		_updatePos();
		_updateBackColor();
	}



	protected void _updatePos()
	{
		AsPoint	basePos;
		// Position order: wrap uses the monster's feet; a set offset uses m_pos plus the offset,
		// taken to global space; otherwise m_orgGlobalPos is used.
		if (_bWrap) {
			basePos	= _mons.m_bottomGlobalPos;
		} else if (_hitPosOfs != null) {
			basePos	= _mons.layerToGlobal(_mons.m_pos.add(_hitPosOfs));
		} else {
			basePos	= _mons.m_orgGlobalPos;
		}

		setGlobalPosFgb(basePos);
	}


	protected void _updateBackColor()
	{
		if (_backColorMc != null) {
		    var	colorTrans	= ASutil.NewColorTransform(_backColorMc.colorTransform);

			_mons.dispatchEvent(new BattleEvent("BATEVENT_SET_BACK_COLOR", this, colorTrans));
		}
	}
}
