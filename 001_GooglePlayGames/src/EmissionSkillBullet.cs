/// <summary>
/// Runs one bullet-style skill emission as a phase machine that advances once per frame: an
/// optional pre-shot effect, the bullet flight, the hit, an optional reflected bullet, and a
/// closing wait that raises BATEVENT_SKILL_HIT_END and requests release. control runs the per-frame
/// step for the current _phase, and _setPhase runs each phase's entry step once. An entry step may
/// call _setPhase again, so several phases can pass in a single call. Skills with m_orbit 2 settle
/// the hit check before any bullet flies, and they draw hit effects on the caster instead of the
/// target.
/// </summary>
public class EmissionSkillBullet : EmissionSkill
{
	protected const string _EFFECT_SYMBOL	= "pre_bullet_front";

	protected const int _PHASE_NONE			= 0;
	protected const int _PHASE_PRE_BULLET	= 1;
	protected const int _PHASE_BULLET		= 2;
	protected const int _PHASE_HIT			= 3;
	protected const int _PHASE_BULLET_REF	= 4;
	protected const int _PHASE_REFLECT		= 5;
	protected const int _PHASE_ENDWAIT		= 6;

	/// <summary>
	/// Starts at _PHASE_NONE (0) as the field default, which is why the constructor's
	/// _setPhase(_PHASE_PRE_BULLET) always counts as a change.
	/// </summary>
	protected int				_phase;
	/// <summary>
	/// The current flight effect is owned here; _releaseBulletEff hands it back to the effect
	/// manager and nulls it, so a second release does nothing.
	/// </summary>
	protected EffectSkillBullet	_bulletEff;
	/// <summary>
	/// Frames left in the pre-shot phase, copied from the pre-shot effect's m_nextFrame.
	/// </summary>
	protected int				_preBulletWait;
	protected string			_targetNick;
	protected int				_animFrame;

	// ==============================================================
	public EmissionSkillBullet(					// コンストラクタ
		BattleMonster	mons,
		int				tension,				// テンション
		SkillBase		skill,
		int				targetId)				// ターゲットID
	: base(mons, tension, skill, targetId, null)
	{
		// The nick is read once, at construction, and is used later for the reflect message.
		_targetNick = _mons.m_manager.getMonster(_targetId).m_nick;

		_setPhase(_PHASE_PRE_BULLET);
	}

	// ==============================================================
	public override void release()		// 解放
	{
		_releaseBulletEff();
		base.release();
	}

	// ==============================================================
	public override void control()		// 制御
	{
		// While paused no phase advances, so every countdown here is frozen too.
		if(_bPause)		{ return; }

		switch(_phase)
		{
		case _PHASE_PRE_BULLET:	_controlPreBullt();		break;
		case _PHASE_BULLET:		_controlBullet();		break;
		case _PHASE_HIT:		_controlHit();			break;
		case _PHASE_BULLET_REF:	_controlBulletRef();	break;
		case _PHASE_REFLECT:	_controlReflect();		break;
		case _PHASE_ENDWAIT:	_controlEndWait();		break;
		}
	}

	// ==============================================================
	public static bool isPreBullet(				// 発射前エフェクト使用判定
		SkillBase		skill)
	{
		//--------------------------------------------------------------
		McManager.NoErrorCheck();

		// A resource is created only to test whether the skill's SWF holds the pre-shot symbol; a
		// non-null result means a pre-shot phase is played.
		return(ResourceManager.getInstance().createResource(_EFFECT_SYMBOL, skill.m_skillParam.m_swfPath) != null);
	}

	// ==============================================================
	protected void _releaseBulletEff()	// 弾丸エフェクト解放
	{
		if(_bulletEff != null)
		{
			_mons.m_effectManager.releaseEffect(_bulletEff);
			_bulletEff = null;
		}
	}

	// ==============================================================
	protected void _setPhase(			// フェーズを設定
		int		phase)
	{
		// A request for the phase already set is ignored, so each entry step runs only once per
		// transition.
		if(_phase != phase)
		{
			_phase = phase;

			switch(_phase)
			{
			case _PHASE_PRE_BULLET:	_chagePreBullet();		break;
			case _PHASE_BULLET:		_changeBullet();		break;
			case _PHASE_HIT:		_changeHit();			break;
			case _PHASE_BULLET_REF:	_changeBulletRef();		break;
			case _PHASE_REFLECT:	_changeReflect();		break;
			case _PHASE_ENDWAIT:	_changeEndWait();		break;
			}
		}
	}

	// ==============================================================
	protected override void _addHitEffect(		// ヒットエフェクト追加
		EffectSkillHit	eff)
	{
		base._addHitEffect(eff);
	}

	// ==============================================================
	protected void _chagePreBullet()		// 発射前エフェクト
	{
		if(isPreBullet(_skill))
		{
			BattleMonster	mons = null;
			// Orbit 2 shows the pre-shot effect on the target; every other orbit shows it on the
			// caster.
			if(_skill.m_skillParam.m_orbit == 2)
			{
				mons = _mons.m_manager.getMonster(_targetId);
			}
			else
			{
				mons = _mons;
			}

			//--------------------------------------------------------------
			if(mons == null)
			{
				// With no monster to show it on, the pre-shot is skipped and the bullet fires at
				// once.
				_setPhase(_PHASE_BULLET);
			}
			else
			{
				EffectSkillPreBullet	eff = new EffectSkillPreBullet(mons, _skill);

				_preBulletWait = eff.m_nextFrame;
				_mons.m_effectManager.addEffect(eff);
			}
		}
		else
		{
			_setPhase(_PHASE_BULLET);
		}
	}

	// ==============================================================
	protected void _controlPreBullt()		// 発射前エフェクト制御
	{
		// Example: m_nextFrame 3 counts down 2, 1, 0, so the bullet starts on the third control
		// call; a value of 0 or less still waits for one call.
		_preBulletWait--;
		if(_preBulletWait <= 0)
		{
			_setPhase(_PHASE_BULLET);
		}
	}

	// ==============================================================
	protected void _changeBullet()			// 弾発射
	{
		//--------------------------------------------------------------
		BattleMonster	target = _mons.m_manager.getMonster(_targetId);
		// If the target is gone, the flight is skipped and the sequence goes straight to the hit
		// phase.
		if(target == null)
		{
			_setPhase(_PHASE_HIT);
			return;
		}

		//--------------------------------------------------------------
		if(_skill.m_skillParam.m_orbit == 2)
		{
			// Orbit 2 settles the outcome here. hitType 2 reflects, while 4 and 1 both miss and
			// differ only in the last attackedMiss argument. Each of these goes to the closing
			// wait with no bullet and no sound.
			HitTypeInfo		info = _skill.checkHit(target, false, false);
			_skill.checkHitAfter(target, false);

			if(info.hitType == 2)
			{
				target.reflectEffect(_mons, info.value);
				_mons.setReflectMessage(_mons, _targetNick, null);
				_endReflect();
				return;
			}
			else if(info.hitType == 4)
			{
				target.attackedMiss(_mons, false, _skill.m_skillParam.m_hierarchy, true);
				_endReflect();
				return;
			}
			else if(info.hitType == 1)
			{
				target.attackedMiss(_mons, false, _skill.m_skillParam.m_hierarchy, false);
				_endReflect();
				return;
			}

			AsPoint		globalPos = _mons.m_collisionGlobalPos;
			// The offset is the centre of the caster's collision rectangle, taken in the caster
			// clip's local space; for example, a 40 by 60 rectangle adds 20 and 30 to its global
			// top-left corner.
			globalPos.add(new AsPoint(_mons.m_collisionGlobalRect.width/2.0f, _mons.m_collisionGlobalRect.height/2.0f));
			_hitPosOfs = new AsPoint(_mons.m_mcMons.globalToLocal(globalPos.v));

			_bulletEff = new EffectSkillBulletAbsorb(_mons, _skill, target, _hitPosOfs);
		}
		else
		{
			// Other orbits aim at a random damage point on the target, taken in the target clip's
			// local space.
			_hitPosOfs = new AsPoint(target.m_mcMons.globalToLocal(target.calcRandomDamageGlobalPos().v));
			_bulletEff = new EffectSkillBullet(_mons, _skill, target, _hitPosOfs);
		}

		//--------------------------------------------------------------
		_mons.m_effectManager.addEffect(_bulletEff);

		//--------------------------------------------------------------
		if(_skill.m_skillParam.m_seBullet != -1)
		{
			AsSoundManager.getInstance().playSe(_skill.m_skillParam.m_seBullet, 1.0f, 2 , 0);
		}
	}

	// ==============================================================
	protected void _controlBullet()			// 弾発射
	{
		// The effect is released before the phase change, so the hit phase starts with _bulletEff
		// null.
		if(_bulletEff.m_bMoveEnd)
		{
			_releaseBulletEff();
			_setPhase(_PHASE_HIT);
		}
	}

	// ==============================================================
	protected override BattleMonster _getHitEffectMons(	// ヒットエフェクト表示対象モンスター取得
		BattleMonster	targetMons)				// 対象モンスター
	{
		//--------------------------------------------------------------
		if(_skill.m_skillParam.m_orbit == 2)
		{
			return _mons;
		}
		else
		{
			return targetMons;
		}
	}

	// ==============================================================
	protected override void _endHit(bool end = false)	// ヒット終了
	{
		//--------------------------------------------------------------
		if(_aReflect.Count > 0 ||
		   _aReflectAdd.Count > 0)
		{
			_setPhase(_PHASE_BULLET_REF);
		}
		else
		{
			_endReflect();
		}
	}

	// ==============================================================
	protected void _changeBulletRef()		// 弾発射(反射)
	{
		//--------------------------------------------------------------
		BattleMonster	target = _mons.m_manager.getMonster(_targetId);

		//--------------------------------------------------------------
		_bulletEff = null;
		// The reflected bullet flies from the target to the caster, because the two monsters are
		// swapped in the constructor call. Orbit 2 gets no return bullet and leaves _bulletEff
		// null, which ends the sequence at once.
		if(_skill.m_skillParam.m_orbit != 2)
		{
			_hitPosOfs = new AsPoint(target.m_mcMons.globalToLocal(target.calcRandomDamageGlobalPos().v));
			_bulletEff = new EffectSkillBullet(target, _skill, _mons, _hitPosOfs);
		}

		//--------------------------------------------------------------
		if(_bulletEff == null)
		{
			_endReflect();
			return;
		}
		_mons.m_effectManager.addEffect(_bulletEff);

		//--------------------------------------------------------------
		if(_skill.m_skillParam.m_seBullet != -1)
		{
			AsSoundManager.getInstance().playSe(_skill.m_skillParam.m_seBullet, 1.0f, 2 , 0);
		}
	}

	// ==============================================================
	protected void _controlBulletRef()		// 弾発射(反射)
	{
		if(_bulletEff.m_bMoveEnd)
		{
			_releaseBulletEff();
			_setPhase(_PHASE_REFLECT);
		}
	}

	// ==============================================================
	protected override void _endReflect()		// 反射終了
	{
		_setPhase(_PHASE_ENDWAIT);
	}

	// ==============================================================
	protected void _changeEndWait()		// 演出終了待ち
	{
		// A successful hit holds the end for 7 frames; a miss ends without waiting.
		_animFrame = _bHitSuccess ? 7 : 0;
	}

	// ==============================================================
	protected void _controlEndWait()		// 演出終了待ち
	{
		//--------------------------------------------------------------
		if(_animFrame == 0)
		{
			dispatchEvent(new BattleEvent("BATEVENT_SKILL_HIT_END", null, null));

			_bRequestRelease = true;
			_setPhase(_PHASE_NONE);
		}

		_animFrame --;
	}
}
