/*
 * Plays the home-run knock-off motion for one battle monster as a small phase machine: pre-wait,
 * rocket, pre-end, end. The owner calls control each frame until m_bEnd is true. Entering the
 * rocket phase records the start x and sky height, computes a fixed end point and plays a sound
 * effect. Each rocket frame then moves the monster horizontally, raises its sky height and spawns
 * trail effects until MONSTER_TENSION_DEAD_MOVE_FRAME frames have passed.
 */
using pumpkin.geom;

// バトルモンスターのホームランキャラ
public class MonsterShoot
{
	/// <summary>
	/// Phase ids; _PHASE_END has no handler, so control does nothing once it is reached.
	/// </summary>
	protected const int _PHASE_PRE_WAIT			= 0;
	protected const int _PHASE_ROCKET			= 1;
	protected const int _PHASE_PRE_END			= 2;
	protected const int _PHASE_END				= 99;

	/// <summary>
	/// Number of EffectHomerun instances added per rocket frame.
	/// </summary>
	protected const int _EFFECT_DIV = 2;

	protected BattleMonster _mons;
	protected int			_phase;
	protected int			_animFrame;
	protected float			_startX;
	protected float			_endX;
	protected float			_startH;
	protected float			_spdX;
	protected float			_spdY;
	protected float _startSkyHeight;


	public MonsterShoot(BattleMonster mons)
	{
		_mons = mons;
		// Starting at -1 keeps _setPhase from skipping the pre-wait setup because of its equality
		// check.
		_phase = -1;
		_animFrame = 0;

		_startSkyHeight = _mons.m_mcMons.m_skyHeight;
		_setPhase(_PHASE_PRE_WAIT);
	}


	virtual public void release()
	{
		_mons = null;
	}
   

	//---------------------------------
	// フェーズを設定する
	//---------------------------------
	protected void _setPhase(int phase)
	{
		// Setup runs only on an actual phase change.
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
				case _PHASE_PRE_WAIT:	_setPreWait();	break;
				case _PHASE_ROCKET:		_setRocket();	break;
				case _PHASE_PRE_END:	_setPreEnd();	break; 
			}
		}
	}
   

	//---------------------------------
	// 処理を実行する
	//---------------------------------
	virtual public void control()
	{
		switch (_phase)
		{
			case _PHASE_PRE_WAIT:	_controlPreWait();	break;
			case _PHASE_ROCKET:		_controlRocket();	break;
			case _PHASE_PRE_END:	_controlPreEnd();	break;
		}
	}
   

	//---------------------------------
	// 状態
	//---------------------------------
	public bool m_bEnd
	{
		get { return _phase == _PHASE_END; }
	}


	//================================================================
	// 演出ウェイトフェーズ
	//================================================================
	//---------------------------------
	// 設定
	//---------------------------------
	protected void _setPreWait()
	{
		_animFrame = 0;
	}


	//---------------------------------
	// 制御
	//---------------------------------
	protected void _controlPreWait()
	{
		// _animFrame starts at 0, so the first call already satisfies the test and the rocket
		// begins on the first control call.
		_animFrame++;
		if (_animFrame >= 0)
		{
			_setPhase(_PHASE_ROCKET);
		}
	}


	//================================================================
	// ロケット打ち上がりフェーズ
	//================================================================
	//---------------------------------
	// 設定
	//---------------------------------
	protected void _setRocket()
	{
		_animFrame = 0;

		// ホームランモーション
		_startX = _mons.m_pos.x;
		// _calcEndPos only reads the monster clip's parent, so it can be computed before any
		// movement starts.
		_endX = _calcEndPos().x;
		_startH = _mons.m_mcMons.m_skyHeight;

		AsSoundManager.getInstance().playSe(SoundMap.SE_HOMERUNMON);
	}


	//---------------------------------
	// 終了地点を計算する
	//---------------------------------
	virtual protected AsPoint _calcEndPos()
	{
		// The end point is a fixed global coordinate, converted into the space of the monster
		// clip's parent so its x can be assigned to m_posX.
		AsPoint aPos = new AsPoint(1433.6f, 0);
		aPos = new AsPoint(_mons.getMc().parent.globalToLocal(aPos.v));
		return aPos;
	}


	//---------------------------------
	// 制御
	//---------------------------------
	virtual protected void _controlRocket()
	{
		// Advances by ASutil.GetProgressFrame, so a single call may step more than one frame.
		_animFrame += ASutil.GetProgressFrame();

		// Captured once per frame and handed to every trail effect spawned in this frame.
		AsPoint collisionGlobalPos = _mons.m_collisionGlobalPos;

		// Moves x from _startX to _endX as _animFrame runs from 0 to
		// MONSTER_TENSION_DEAD_MOVE_FRAME.
		_mons.m_posX = Interpolate.GetF(0, Config.MONSTER_TENSION_DEAD_MOVE_FRAME, _startX, _endX, 0, _animFrame);

		float addHeight = _calcAddHeight();
		_mons.m_mcMons.m_skyHeight = _startH + addHeight;

		var parent = _mons.m_manager.m_battleParam.m_sprEffectFront;
		for(int i = 0; i < _EFFECT_DIV; ++i)
		{
			float offsetAngleDegree = (i+1) / _EFFECT_DIV;
			EffectHomerun effect2 = new EffectHomerun(parent, _mons, collisionGlobalPos, offsetAngleDegree);
			_mons.m_manager.m_effectManager.addEffect(effect2);
		}

		// 終了
		if (_animFrame >= Config.MONSTER_TENSION_DEAD_MOVE_FRAME)
		{
			_setPhase(_PHASE_PRE_END);
		}
	}


	//---------------------------------
	// 上昇量を計算する
	//---------------------------------
	virtual protected float _calcAddHeight()
	{
		// The lift grows from 0 to 200 over the same frame span; subclasses can override the
		// curve.
		return  Interpolate.GetF(0, Config.MONSTER_TENSION_DEAD_MOVE_FRAME, 0, 200, 50, _animFrame);
	}


	//================================================================
	// 演出終了前フェーズ
	//================================================================
	//---------------------------------
	// 設定
	//---------------------------------
	protected void _setPreEnd()
	{
	}


	//---------------------------------
	// 制御
	//---------------------------------
	protected void _controlPreEnd()
	{
		// Pre-end lasts exactly one control call.
		_setPhase(_PHASE_END);
	}
}
