/*
 * Runs the monster synthesis cutscene as a phase machine that the owner advances once per frame
 * through control(). control() sends each frame to the current phase's _control method, then
 * applies the background shake. Phase changes go through _step, which runs a phase's entry method
 * only when the phase actually changes. _wait parks the machine in PHASE_WAIT until a frame
 * countdown runs out. The phases run in order: zoom in, start telop, power-in, attack jumps, end
 * telop with the experience display, gauge animation, message wait, zoom out and exit. skip()
 * jumps ahead from the active phase, and subclasses start the end telop and report message wait
 * and end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;

public class MonsterSynthesizeDirectBase {

	/// <summary>
	/// _step and _control switch on these values. PHASE_NONE and PHASE_EXIT have no entry or
	/// per-frame handler, so the machine idles once it reaches PHASE_EXIT.
	/// </summary>
	protected const int PHASE_NONE = 0;				// 初期状態
	protected const int PHASE_WAIT = 1;				// 開始ウエイト　
	protected const int PHASE_ZOOM_IN = 2;			// 寄り演出
	protected const int PHASE_IN_TELOP = 3;			// 開始テロップ
	protected const int PHASE_START = 4;				// 攻撃開始
	protected const int PHASE_POWER_IN = 7;			// パワーインアニメーション
	protected const int PHASE_MONS_ATTACK = 8;		// 攻撃アニメーション
	protected const int PHASE_END_TELOP = 9;			// 終了テロップ
	protected const int PHASE_ADD_EXP = 10;			// 経験値を追加
	protected const int PHASE_MESSAGE_WAIT = 11;		// メッセージ表示待っち
	protected const int PHASE_ZOOM_OUT = 12;			// 寄り演出
	protected const int PHASE_EXIT = 13;				// 終了

	// コンストラクタで受け取る制御に必要なデータ
	protected int _phase = 0;								// 最初のフェーズ
	protected MovieClip _baseMc = null;						// 背景などが入ったムービークリップ
	protected MonsterSynthesizeParam _baseMonsterParam;		// メイン素材のデータ
	protected MonsterSynthesizeParamAdd _addMonsterParam;	// 経験値が入ったモンスターのデータ

	// 制御に必要な変数たち
	protected int _count = 0;						// いろいろな時間を図るときに使うカウンタ
	/// <summary>
	/// Set from jingleWait in _endTelopStart. When the ME is not muted, the end telop leaves once
	/// _count reaches this plus EXP_PLUS_WAIT.
	/// </summary>
	protected int _countJingle = 0;					// ジングルの再生長を測るカウンタ
	/// <summary>
	/// The scale and Y values of bgTopMc are taken in the constructor. Zoom in goes from start to
	/// end, and zoom out goes back from end to start.
	/// </summary>
	protected float _scaleStart;					// 演出開始時スケール値
	protected float _scaleEnd;						// 演出終了時スケール値
	protected float _moveStartY = 0.0f;				// 演出開始時位置Y
	protected float _moveEndY = 0.0f;				// 演出終了時位置Y
	protected InStayOutClip _telop = null;			// テロップ
	protected InStayOutClip _expPlus = null;			// 経験値表示
	/// <summary>
	/// Countdown and target phase for _wait/_controlWait. The countdown drops by the frame progress
	/// each frame.
	/// </summary>
	protected int _waitCount = 0;					// 待つ時間
	protected int _nextPhase = 0;					// ウエイト終了後の次フェーズ値
	protected float _zoom;							// 寄り率
	/// <summary>
	/// The constructor assigns this the same instance as _nowPos.
	/// </summary>
	protected AsPoint _basePos = null;				// 背景の初期位置
	/// <summary>
	/// _controlShake writes this to bgTopMc every frame. The zoom phases only change its y.
	/// </summary>
	protected AsPoint _nowPos = null;					// 現在の背景の位置
	/// <summary>
	/// When set, _controlShake adds a random offset to _nowPos each frame. Otherwise it restores
	/// the exact position.
	/// </summary>
	protected bool _bShake = false;					// 背景を揺らすか
	protected float _shakeSize = 0.0f;				// 揺らし量
	protected ButtonBase _skipButton = null;			// スキップボタン
	/// <summary>
	/// Its addedExp is shown in the end telop and fed, with aExpNext, to the gauge animation.
	/// </summary>
	protected ProfileMonsterLevelup _levelUpData = null;	// レベルアップをしたかのデータ
	/// <summary>
	/// Created once in _stepEndTelop and reused. It is detached when the experience animation
	/// starts and again in release().
	/// </summary>
	protected MovieClip _animeMc = null;				// アニメーション元素材の攻撃ポーズアニメMC

	// パワーインフェーズ値
	protected int _powEfcWait;
	/// <summary>
	/// Frame marks counted from the start of power-in. _stepPowerIn computes them as running
	/// totals, so each mark follows the previous one.
	/// </summary>
	protected int _powFontPreWait;
	protected int _powFontLoopWait;
	protected int _powFontEndWait;
	/// <summary>
	/// _count from the previous frame. A mark fires only on the frame where _count crosses it, so
	/// it fires once even if a frame jumps past it.
	/// </summary>
	protected int _prevCount;

	// 攻撃アニメフェーズ値
	private int _auraCount;
	private int _shakeCount;
	private int _smashWait;

	// 攻撃するアイコンなどが入った配列
	private List<MonsterSyntheAttackJump> _addMonsAttackList = new List<MonsterSyntheAttackJump>();

	// コンストラクタ
	// 画面背景		:baseMc
	// 素材モンスター:baseParam
	// 経験値用モンス:add
	// スキップボタン:skipButton
	// レベルアップ情報：levelUpData
	public MonsterSynthesizeDirectBase(MovieClip baseMc, MonsterSynthesizeParam baseParam, MonsterSynthesizeParamAdd add, ButtonBase skipButton, ProfileMonsterLevelup levelUpData)
	{
		_baseMc = baseMc;
		_baseMonsterParam = baseParam;
		_addMonsterParam = add;
		_skipButton = skipButton;
		_levelUpData = levelUpData;

		// スキップなどキャラ移動分の位置を元に戻すときに使うので、元々の位置を保存
		_baseMonsterParam.m_monster.m_orgPos = _baseMonsterParam.m_monster.m_pos;
		// Stores each icon's starting position so the zoom and skip code can rebuild positions
		// from m_orgPos.
		foreach(MonsterSyntheIcon icon in add.m_aMonster)
		{
			icon.m_orgPos = icon.m_pos;
		}

		// 背景位置を保存
		_nowPos = _basePos = new AsPoint(_baseMc.getChildByName<MovieClip>("bgTopMc").x,
				_baseMc.getChildByName<MovieClip>("bgTopMc").y);
		// scaleX is used as the starting scale for both axes, because the zoom writes the same
		// value to scaleX and scaleY.
		_scaleStart = _baseMc.getChildByName<MovieClip>("bgTopMc").scaleX;
		_scaleEnd = 0.75f;
		_moveStartY = _baseMc.getChildByName<MovieClip>("bgTopMc").y;
		// The zoom target sits 60 units below the starting Y, at scale 0.75. The constructor then
		// waits ZOOM_BEFORE_WAIT frames before entering PHASE_ZOOM_IN.
		_moveEndY = _baseMc.getChildByName<MovieClip>("bgTopMc").y + 60.0f;

		// 生成されたらここから始める
		_wait(PHASE_ZOOM_IN, ConfigMSAnime.ZOOM_BEFORE_WAIT);
	}

	// メッセージボックスウエイトへ以降して良いか
	public virtual bool m_bMessageWait{get{return false;}}
	// すべての演出が終了したか
	public virtual bool m_bEnd{get{return false;}}

	// ニュースの全画面を見せるか
	// 半分モンスが出た後に見せる
	public bool m_bDisplayNews { get; protected set; }

	// 破棄
	public virtual void release()
	{
		// Takes both telops and the animation clip off the display. Each helper is null-safe, so
		// calling release() more than once is harmless.
		_releaseTelop();
		_releaseExpPlus();
		if(_animeMc != null && _animeMc.parent != null){
			_animeMc.parent.removeChild(_animeMc);
		}
	}

	//-----------------------------------------------------------------
	// フェーズ設定
	protected virtual void _step(int phase)
	{
		// A request for the current phase does nothing, so entry work such as resetting _count or
		// creating telops runs once per change. Calling _wait while already waiting only updates
		// the countdown and target.
		if (_phase != phase)
		{
			// The phase is set before the entry method runs. An entry method that calls _step
			// itself, like _stepStart, therefore leaves the newer phase in place.
			_phase = phase;
			switch (phase)
			{
			case PHASE_WAIT:				// 開始ウエイト　
				_stepWait();
				break;
			case PHASE_ZOOM_IN:				// 寄り演出
				_stepZoomIn();
				break;
			case PHASE_IN_TELOP:			// 開始テロップ
				_stepInTelop();
				break;
			case PHASE_START:				// 攻撃開始
				_stepStart();
				break;
			case PHASE_POWER_IN:			// パワーイン
				_stepPowerIn();
				break;
			case PHASE_MONS_ATTACK:			// モンスター攻撃アニメーション
				_stepMonsAttack();
				break;
			case PHASE_END_TELOP:			// 終了テロップ
				_stepEndTelop();
				break;
			case PHASE_ADD_EXP:				// 経験値を追加
				_stepAddExp();
				break;
			case PHASE_MESSAGE_WAIT:		// メッセージ表示待っち
				_stepMessageWait();
				break;
			case PHASE_ZOOM_OUT:			// 寄り演出解除
				_stepZoomOut();
				break;
			}
		}
	}

	// プロダクト
	public virtual void control()
	{
		// Phase logic runs first, so _controlShake places the background using any _nowPos.y the
		// zoom changed in this same frame.
		_control();		// フェーズ制御
		_controlShake();
	}

	// フェーズ制御
	protected virtual void _control()
	{
		switch (_phase)
		{
		case PHASE_WAIT:				// 開始ウエイト　
			_controlWait();
			break;
		case PHASE_ZOOM_IN:				// 寄り演出
			_controlZoomIn();
			break;
		case PHASE_IN_TELOP:			// テロップ開始
			_controlInTelop();
			break;
		case PHASE_START:				// 攻撃開始
			_controlStart();
			break;
		case PHASE_POWER_IN:			// パワーイン
			_controlPowerIn();
			break;
		case PHASE_MONS_ATTACK:			// モンスター攻撃アニメーション
			_controlMonsAttack();
			break;
		case PHASE_END_TELOP:			// テロップ終了
			_controlEndTelop();
			break;
		case PHASE_ADD_EXP:				// 経験値を追加
			_controlAddExp();
			break;
		case PHASE_MESSAGE_WAIT:		// メッセージ表示待っち
			_controlMessageWait();
			break;
		case PHASE_ZOOM_OUT:			// 寄り演出解除
			_controlZoomOut();
			break;
		}
	}

	// 揺らしを制御
	protected virtual void _controlShake()
	{
		if (_bShake)
		{
			// Example with _shakeSize 6: x gets getRange16(0, 6) minus 3, which centres it on
			// _nowPos.x. y gets getRange16(0, 6) with no centring, so it only moves one way.
			_baseMc.getChildByName<DisplayObject>("bgTopMc").x = _nowPos.x + ZnRandom.globalInstance().getRange16(0.0f, _shakeSize) - _shakeSize / 2.0f;
			_baseMc.getChildByName<DisplayObject>("bgTopMc").y = _nowPos.y + ZnRandom.globalInstance().getRange16(0.0f, _shakeSize);
		}
		else // 揺らさないなら固定値
		{
			_baseMc.getChildByName<DisplayObject>("bgTopMc").x = _nowPos.x;
			_baseMc.getChildByName<DisplayObject>("bgTopMc").y = _nowPos.y;
		}
	}

	//-----------------------------------------------------------------
	// ウエイト ------------------------------------------------------

	// ウエイト処理開始
	protected virtual void _stepWait()
	{}

	// フェーズ：フレーム待機
	protected virtual void _controlWait()
	{
		// カウント
		_waitCount -= ASutil.GetProgressFrame();
		// Uses <= 0 because one frame's progress can take the countdown below zero.
		if (_waitCount <= 0)
		{
			_step(_nextPhase);
		}
	}

	// ウエイトセット
	protected virtual void _wait(int phase, int wait)
	{
		_nextPhase = phase;
		_waitCount = wait;
		// The target and countdown must be stored before _step, because _controlWait reads them on
		// the following frames.
		_step(PHASE_WAIT);
	}

	//-----------------------------------------------------------------
	// ズームイン開始
	// ----------------------------------------------------------------
	protected virtual void _stepZoomIn()
	{
		// The gather hooks are empty here. Subclasses can override them to move the extra icons
		// during the zoom.
		_stepAddMonsGather();
		_count = 0;
	}

	protected virtual void _controlZoomIn()
	{
		_controlAddMonsGather();
		//　時間が来たか調べる
		_count += ASutil.GetProgressFrame();
		DisplayObject obj = _baseMc.getChildByName<DisplayObject>("bgTopMc");

		AsPoint pos;
		// Scale goes from _scaleStart to _scaleEnd over ZOOM_IN_FRAME frames, with a quarter of
		// the span as the fifth argument. The same value is written to both axes.
		float val = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _scaleStart, _scaleEnd, (_scaleEnd - _scaleStart)/ 4.0f, _count);
		_baseMc.getChildByName<MovieClip>("bgTopMc").scaleY = val;
		obj.scaleX = val;
		// Only y is interpolated. _controlShake copies _nowPos to bgTopMc after this method
		// returns.
		_nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveStartY, _moveEndY, (_moveEndY - _moveStartY) / 4.0f, _count);
		pos = _baseMonsterParam.m_monster.m_orgPos;
		pos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, pos.x, pos.x, 0.0f, _count);
		_baseMonsterParam.m_monster.m_pos = pos;
		pos = _addMonsterParam.m_topMonster.m_orgPos;
		pos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, pos.x, pos.x, 0.0f, _count);
		_addMonsterParam.m_topMonster.m_pos = pos;
		// The gather targets are a copy of m_aMonster without its first element, and each one is
		// placed from its m_orgPos.
		ArrayList icons = _selectGatherTarget();
		for(int i = 0; i < icons.Count; ++i)
		{
			pos = (icons[i] as MonsterSyntheIcon).m_orgPos;
			pos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, pos.x, pos.x, 0.0f, _count);
			(icons[i] as MonsterSyntheIcon).m_pos = pos;
		}

		// 終了なら開始テロップフェーズへ
		if (_count >= ConfigMSAnime.MONSTER_IN_FRAME && _count >= ConfigMSAnime.ZOOM_IN_FRAME)
		{
			// Both frame counts must have passed, so the longer of MONSTER_IN_FRAME and
			// ZOOM_IN_FRAME decides when the phase ends.
			_step(PHASE_IN_TELOP);
		}
	}
	//-----------------------------------------------------------------
	// 開始テロップ
	protected virtual void _stepInTelop()
	{
		// 最初のテロップ演出
		_baseMonsterParam.m_monster.setMotion("stay", true, false);
		_addMonsterParam.m_topMonster.setMotion("stay", true, false);
		foreach(MonsterSyntheIcon icon in _selectGatherTarget())
		{
			icon.setMotion("stay", true, false);
		}

		AsSoundManager.getInstance().playSe( 60,  1.0f, 2);
		AsSoundManager.getInstance().fadeOutBgm(30);

		// The telop clip is built from the first registered resource file, the same source the
		// effects and clips use elsewhere.
		MovieClip mc = ResourceManager.getInstance().createResource( "startMc", MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string );
		_baseMc.addChild( mc );

		// _controlInTelop polls this clip's m_bStay and m_bEnd flags to time the exit.
		_telop = new InStayOutClip(mc, false);
		_telop.startIn(null);
		_count = 0;
	}

	// 開始テロップ制御
	protected virtual void _controlInTelop()
	{
		// Frames are counted only while the telop is staying. When the count reaches IN_TELOP_WAIT
		// the out animation starts, and once m_bEnd is set the clip is removed and the phase moves
		// to start.
		if (_telop.m_bStay)
		{
			_count += ASutil.GetProgressFrame();
			if (_count >= ConfigMSAnime.IN_TELOP_WAIT)
			{
				_telop.startOut(null);
			}
		}
		else if (_telop.m_bEnd)
		{
			_baseMc.removeChild(_telop.m_mc);
			_releaseTelop();
			_step(PHASE_START);
		}
	}

	// テロップを削除
	protected virtual void _releaseTelop()
	{
		// Safe to call when _telop is already null. It always leaves the field null, so later
		// checks see no telop.
		if (_telop != null)
		{
			if(_telop.m_mc.parent != null){
				_telop.m_mc.parent.removeChild(_telop.m_mc);
			}
			_telop.release();
		}
		_telop = null;
	}

	// 経験値獲得テロップを削除
	protected virtual void _releaseExpPlus()
	{
		if (_expPlus != null)
		{
			if(_expPlus.m_mc.parent != null){
				_expPlus.m_mc.parent.removeChild(_expPlus.m_mc);
			}
			_expPlus.release();
		}
		_expPlus = null;
	}

	// -----------------------------------------------------------------
	// 開始
	protected virtual void _stepStart()
	{
		// PHASE_START passes straight through to power-in inside the same _step call, so
		// _controlStart never runs from this class.
		_step(PHASE_POWER_IN);
	}


	// 開始
	protected virtual void _controlStart()
	{}

	// スキップ演出
	// 強制的に終了させる
	public virtual void skip()
	{
		// Early phases snap the background scale and base monster to the end of the zoom, stop the
		// shake and effects, and drop the attack jumps before moving to the end telop. Any start
		// telop is released there by _endTelopStart. Phases not listed ignore the skip.
		switch (_phase)
		{
		case PHASE_ZOOM_IN:
		case PHASE_IN_TELOP:				// テロップ開始
		case PHASE_WAIT:					// 開始ウエイト　
		case PHASE_START:					// 攻撃開始
		case PHASE_POWER_IN:				// パワーイン
		case PHASE_MONS_ATTACK:				// モンスター攻撃アニメーション
			{
				DisplayObject obj = _baseMc.getChildByName<DisplayObject>("bgTopMc");

				AsPoint pos;
				// Passing the final frame as the time makes the interpolation return its end
				// value, the same result a full zoom reaches.
				float val = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _scaleStart, _scaleEnd, (_scaleEnd - _scaleStart) / 4.0f, ConfigMSAnime.ZOOM_IN_FRAME);
				_baseMc.getChildByName<MovieClip>("bgTopMc").scaleY = val;
				obj.scaleX = val;
				pos = _baseMonsterParam.m_monster.m_orgPos;
				pos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_IN_FRAME, pos.x, pos.x, 0.0f, ConfigMSAnime.MONSTER_IN_FRAME);
				_baseMonsterParam.m_monster.m_pos = pos;
				_baseMonsterParam.m_monster.setMotion("stay", true, false);
				_baseMonsterParam.m_monster.m_mcMons.m_bPause = false;

				_bShake = false;
				_baseMonsterParam.m_monster.m_effectManager.clearEffect();
				_addMonsterParam.m_topMonster.m_effectManager.clearEffect();
				for(int i=0; i < _addMonsAttackList.Count; ++i)
				{
					_addMonsAttackList[i].release();
				}
				_addMonsAttackList.Clear();

				// The jumps are released and the list cleared before the phase change, so the end
				// telop starts with no attack objects left.
				_step(PHASE_END_TELOP);
			}
			break;
		case PHASE_END_TELOP:				// テロップ終了
			{
				// 現在あるテロップを消去
				_releaseTelop();
				_releaseExpPlus();
				_baseMonsterParam.visibleGauge(true);

				// From the end telop, skipping removes both telops, shows the gauge and starts the
				// experience animation at once.
				_step(PHASE_ADD_EXP);
			}
			break;
		case PHASE_ADD_EXP:					// 経験値を追加
			(_baseMonsterParam as MonsterSynthesizeParamBase).skipAddExpAnim();
			break;
		}
	}

	//-----------------------------------------------------------------
	// パワーイン
	protected virtual void _stepPowerIn()
	{
		_count = 0;
		_prevCount = 0;
		// Example with font pre-wait 10, font frame 20 and end wait 5: shake starts at 10, stops
		// at 30, and the attack phase begins at 35. The effect fires separately at its own mark.
		_powEfcWait = ConfigMSAnimeNormal.ADD_TENSION_EFEC_PRE_WAIT;
		_powFontPreWait = ConfigMSAnimeNormal.ADD_TENSION_FONT_PRE_WAIT;
		_powFontLoopWait = ConfigMSAnimeNormal.ADD_TENSION_FONT_FRAME + _powFontPreWait;
		_powFontEndWait = ConfigMSAnimeNormal.ADD_TENSION_FONT_END_WAIT + _powFontLoopWait;
		_addMonsterParam.m_topMonster.setMotion("fight", false, false);
		_baseMonsterParam.m_monster.setMotion("fight", false, false);
		foreach(MonsterSyntheIcon icon in _selectGatherTarget())
		{
			icon.setMotion("fight", true, false);
		}
	}

	protected virtual void _controlPowerIn()
	{
		_prevCount = _count;
		_count += ASutil.GetProgressFrame();

		// The effect mark is checked on its own, so it can fire on the same frame as a font mark.
		if (_count >= _powEfcWait && _prevCount < _powEfcWait)
		{
			AsSoundManager.getInstance().playSe(67,1.0f,2);

			_baseMonsterParam.m_monster.startEffect((string)MonsterSynthesizeProcess.getRegistFileNameArray()[0] , "effect");
			_addMonsterParam.m_topMonster.startEffect((string)MonsterSynthesizeProcess.getRegistFileNameArray()[0] , "effect");
			foreach(MonsterSyntheIcon icon in _selectGatherTarget())
			{
				icon.startEffect((string)MonsterSynthesizeProcess.getRegistFileNameArray()[0] , "effect");
			}
		}
		// The three font marks are chained with else-if, so at most one of them acts in a single
		// frame.
		if (_count >= _powFontPreWait && _prevCount < _powFontPreWait)
		{
			// 揺らし開始
			_bShake = true;
			_shakeSize = 6.0f;
		}
		else if (_count >= _powFontLoopWait && _prevCount < _powFontLoopWait)
		{
			// 揺らし停止
			_bShake = false;
		}
		else if (_count >= _powFontEndWait && _prevCount < _powFontEndWait)
		{
			// 次へ
			_step(PHASE_MONS_ATTACK);
		}
	}

	//-----------------------------------------------------------------
	// モンスター攻撃アニメーション開始
	protected virtual void _stepMonsAttack()
	{
		// 追加モンスターに合わせて攻撃演出をさせる
		MonsterSyntheIcon base1 = _baseMonsterParam.m_monster;
		// Gather icon i waits ATTACK_INTERVAL × (count − i − 1), and the top monster waits
		// ATTACK_INTERVAL × count. With 3 gather icons the delays are 2, 1 and 0 intervals, and
		// the top monster goes last at 3.
		MonsterSyntheIcon add1 = _addMonsterParam.m_topMonster;
		ArrayList gathers = _selectGatherTarget();
		for(int i=0; i < gathers.Count; ++i)
		{
			// インスタンス生成
			MonsterSyntheAttackJump jump = new MonsterSyntheAttackJump( _baseMc, gathers[i] as MonsterSyntheIcon, base1, ConfigMSAnime.ATTACK_INTERVAL * (gathers.Count - i - 1), true, _cbAttackHit );
			_addMonsAttackList.Add(jump);
		}
		MonsterSyntheAttackJump jump1 = new MonsterSyntheAttackJump( _baseMc, add1, base1, ConfigMSAnime.ATTACK_INTERVAL * gathers.Count, false, _cbAttackHit );
		// The top monster's jump is always added, so the list is never empty in this phase.
		_addMonsAttackList.Add(jump1);
	}

	// 処理
	protected virtual void _controlMonsAttack()
	{
		//　ヒットするまで制御する（ヒットしていないモンスターがいたらいない間制御する）
		bool hit = true;
		// hit stays true only if every jump reports isHit, and end only if every jump reports
		// isEnd. Every jump's control() still runs each frame.
		bool end = true;
		for(int i=0; i < _addMonsAttackList.Count; ++i)
		{
			MonsterSyntheAttackJump attack = _addMonsAttackList[i];
			attack.control();
			if(!attack.isHit()){
				hit = false;
			}
			if(!attack.isEnd()){
				end = false;
			}
		}

		// ヒット時
		if(hit) 	
		{
			// Counts down from the AURA_SMASH_WAIT set by the latest hit callback, so the smash
			// follows the last hit, not the first.
			_smashWait -= ASutil.GetProgressFrame();
			if( _smashWait <= 0 )
			{		
				// オーラが揺れるよ（爆発したよ）
				for(int i=0; i < _addMonsAttackList.Count; ++i)
				{
					_addMonsAttackList[i].smash();
				}
				_cbSmash();
			}
		}

		// ターゲット付近に到達してから少し待ってから爆発
		// オーラの揺れを制御
		_shakeCount += ASutil.GetProgressFrame();
		// The shake stops AURA_SHAKE_FRAME frames after the latest hit or smash reset _shakeCount.
		if(_bShake && _shakeCount > ConfigMSAnime.AURA_SHAKE_FRAME)
		{
			_bShake = false;
		}

		// 爆発してから数フレーム待って終了
		_auraCount += ASutil.GetProgressFrame();
		// The phase ends only when all jumps have ended and AURA_SMASH_FRAME frames have passed
		// since the latest reset.
		if(end && _auraCount > ConfigMSAnime.AURA_SMASH_FRAME)
		{
			// 攻撃を完全に終了させる
			_bShake = false;
			for(int i=0; i < _addMonsAttackList.Count; ++i)
			{
				_addMonsAttackList[i].release();
			}
			_addMonsAttackList.Clear();
			_step(PHASE_END_TELOP);
		}
	}

	// ヒット時処理
	protected void _cbAttackHit()
	{
		// Every jump gets this as its callback. Each call restarts the shake, aura and smash
		// counters and plays the hit effect on the base monster.
		AsSoundManager.getInstance().playSe(18,1.0f,2);
		_baseMonsterParam.m_monster.startEffect((string)MonsterSynthesizeProcess.getRegistFileNameArray()[0],"effect");

		// 攻撃のけぞり
		if(_baseMonsterParam.m_monster.m_motionLabel != "stay"){
			// Sets the stay motion only if it isn't already playing, so repeated hits don't
			// restart it.
			_baseMonsterParam.m_monster.setMotion("stay", false, false);
		}

		_shakeCount = 0;
		_auraCount = 0;
		_smashWait = ConfigMSAnime.AURA_SMASH_WAIT;
	}
	// オーラが膨れたら処理
	protected void _cbSmash()
	{
		// Switches the base monster to its skill motion and starts a stronger shake of 10. It also
		// resets the counters that time the end of the attack phase.
		AsSoundManager.getInstance().playSe(67,1.0f,2);
		_baseMonsterParam.m_monster.startEffect((string)MonsterSynthesizeProcess.getRegistFileNameArray()[0],"effect2");

		// 技モーションに変更
		if(_baseMonsterParam.m_monster.m_motionLabel != "skill"){
			_baseMonsterParam.m_monster.setMotion("skill", false, false);
		}

		_bShake = true;
		_shakeSize = 10.0f;
		_shakeCount = 0;
		_auraCount = 0;
	}

	// -----------------------------------------------------------------
	// 終了テロップ
	// 経験値獲得表示
	protected virtual void _stepEndTelop()
	{
		// The experience clip is built here but only made to appear in _controlEndTelop, once the
		// jingle is no longer playing.
		MovieClip exp = ResourceManager.getInstance().createResource( "expPlusMc", MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string );
		
		int addExp = _levelUpData.addedExp;
		TextControl.setText( exp.getChildByTree("expMaxMc.textDt"), "経験値 " + ZnUtils.numberPlusStringComma( addExp ) );
		TextControl.setText( exp.getChildByTree("expMaxMc.text2Dt"), "を得た" );
		_baseMc.addChild( exp );
		// Converts the base monster's global position into _baseMc's local space so the experience
		// text appears over it.
		AsPoint p = new AsPoint(_baseMc.globalToLocal(_baseMonsterParam.m_monster.m_globalPos.v));
		exp.x = p.x;
		exp.y = p.y;
		_expPlus = new InStayOutClip(exp, true);

		// 素材のモンスターの情報に書きなおす			
		if(_animeMc == null){
			_animeMc = ResourceManager.getInstance().createResource( "monsAnimMc", MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string );
		}

		_baseMonsterParam.m_monster.m_mcMons.m_bPause = false;
		_baseMonsterParam.m_monster.setAnime(_animeMc);
		_baseMonsterParam.m_monster.setMotion("stay", true, false);
		_animeMc.visible = false;
		_baseMc.addChild(_animeMc);
		// Tells the owner to show the full-screen news.
		m_bDisplayNews = true;

		//モンスタートップスタンバイにする
		ZnUtils.playLabel(_animeMc, "in");
	}
	// 終了テロップを始める
	protected virtual void _endTelopStart(int jingle, int jingleWait, string name)
	{
		// ジングル再生開始
		AsSoundManager.getInstance().playMe(jingle);

		// Subclasses call this before base._stepEndTelop. jingle selects the ME to play, and name
		// selects the clip to build.
		MovieClip mc = ResourceManager.getInstance().createResource( name, MonsterSynthesizeProcess.getRegistFileNameArray()[0] as string );
		_baseMc.addChild( mc );

		// 開始テロップは削除をしておく
		_releaseTelop();
		_telop = new InStayOutClip(mc, false);
		_telop.startIn(null);
		_count = 0;
		_countJingle = jingleWait;
		// Skipping is disabled for the end telop. _stepAddExp disables it again when the gauge
		// phase starts.
		_skipButton.enable(false);
	}

	// 終了テロップ制御
	protected virtual void _controlEndTelop()
	{
		// フェーズ制御
		bool isMeMute = AsSoundManager.getInstance().isMeMute();
		// The _telop null check ends this block once the out callback has released the telop.
		if (_telop != null && _telop.m_bStay)
		{
			_count += ASutil.GetProgressFrame();
			// While no ME is playing, the gauge is shown and the experience clip is told to come
			// in on every frame of the stay.
			if (!AsSoundManager.getInstance().isPlayMe())
			{	// 何かのきっかけでジングル再生が終わっていたときにゲージをまだ表示していなかったら表示する
				_baseMonsterParam.visibleGauge(true);
				_expPlus.startIn(null);
			}

			// && binds tighter than ||. When muted, the telop leaves when no ME is playing and
			// EXP_PLUS_WAIT frames have passed. Otherwise it leaves after _countJingle +
			// EXP_PLUS_WAIT frames, for example 90 + EXP_PLUS_WAIT for the normal result.
			if(isMeMute && !AsSoundManager.getInstance().isPlayMe() && _count >= ConfigMSAnime.EXP_PLUS_WAIT
				|| !isMeMute && _count >= _countJingle + ConfigMSAnime.EXP_PLUS_WAIT)
			{
				// 経験値アニメが始まったらニューースを隠したい
				if (_animeMc != null && _animeMc.parent != null){
					_animeMc.parent.removeChild(_animeMc);
				}

				// Removal and the phase change wait for the out animations. The gauge phase begins
				// when the experience clip finishes leaving.
				_telop.startOut(delegate(InStayOutClip iso){
					_baseMc.removeChild(_telop.m_mc);
					_releaseTelop();
				});
				// 経験値演出も同時に終わらせる
				_expPlus.startOut(delegate(InStayOutClip iso){
					_releaseExpPlus();
					// ゲージを見せて
					_step(PHASE_ADD_EXP);
				});
			}
		}
	}

	// ------------------------------
	// 経験値計算
	protected virtual void _stepAddExp()
	{
		(_baseMonsterParam as MonsterSynthesizeParamBase).startAddExpAnim( 
			_baseMonsterParam.m_monster.m_profMons.m_nowExp,
			_levelUpData.addedExp,
			_levelUpData.aExpNext,
			_addExpEndAction
		);
		// The gauge animation above uses the monster's current exp, the added exp and the
		// next-level thresholds. It ends by calling _addExpEndAction, because _controlAddExp does
		// nothing.
		_baseMonsterParam.setSynthExp(0);
		_skipButton.enable(false);
	}
	// 制御
	protected virtual void _controlAddExp()
	{
	}
	// 経験値アニメ後に呼ばれる関数
	protected void _addExpEndAction(MonsterSyntheExpGauge guage)
	{
		// メッセージ待ちへ
		_step(PHASE_MESSAGE_WAIT);
	}

	// ------------------------------
	//　レベルアップ進化詳細表示　決まっていれば
	protected virtual void _stepMessageWait()
	{}
	// 制御
	protected virtual void _controlMessageWait()
	{
	}
	// レベルアップ進化詳細表示　終了した
	public void messageWaitFinish()
	{
		// The message-wait handlers here are empty, so the machine stays in that phase until the
		// owner calls this.
		_step(PHASE_ZOOM_OUT);
	}

	// ------------------------------
	//　ズームアウト開始
	protected virtual void _stepZoomOut()
	{
		// Only resets the frame count, because zoom out starts from the scale and position the
		// zoom in left behind.
		_count = 0;
	}

    // フェーズ制御 フェーズ：ズームアウト
    protected virtual void _controlZoomOut()
	{
		_count += ASutil.GetProgressFrame();
		DisplayObject bgObject = _baseMc.getChildByName<DisplayObject>("bgTopMc");

		// スケール
		AsPoint pos;
		// The zoom-in interpolation reversed: scale returns from _scaleEnd to _scaleStart over
		// ZOOM_OUT_FRAME frames.
		float val = Interpolate.GetF(0, ConfigMSAnime.ZOOM_OUT_FRAME, _scaleEnd, _scaleStart, (_scaleStart - _scaleEnd) / 4.0f, _count);
		_baseMc.getChildByName<MovieClip>("bgTopMc").scaleY = val;
		bgObject.scaleX = val;
		// The y return uses ZOOM_IN_FRAME as its length.
		_nowPos.y = Interpolate.GetF(0, ConfigMSAnime.ZOOM_IN_FRAME, _moveEndY, _moveStartY, (_moveStartY - _moveEndY) / 4.0f, _count);
		pos = _baseMonsterParam.m_monster.m_orgPos;
		pos.x = Interpolate.GetF(0, ConfigMSAnime.MONSTER_OUT_FRAME, pos.x, pos.x, 0.0f, _count);
		_baseMonsterParam.m_monster.m_pos = pos;

		// 終了
		if (_count >= ConfigMSAnime.MONSTER_OUT_FRAME && _count >= ConfigMSAnime.ZOOM_OUT_FRAME)
		{

			// Clears the base monster's horizontal flip and sets its stay motion before the
			// machine reaches PHASE_EXIT.
			_baseMonsterParam.m_monster.m_bFlipX = false;
			_baseMonsterParam.m_monster.setMotion("stay", false, false);

			_step(PHASE_EXIT);
		}
	}

	// 合成に使用するアイコンたち
	public delegate Object _attack_cbAddAttackCallback();
	protected ArrayList _selectGatherTarget()
	{
		// The list is copied so removing the first element doesn't change m_aMonster.
		// ArrayList.RemoveAt(0) throws if m_aMonster is empty.
		ArrayList temp = new ArrayList(_addMonsterParam.m_aMonster);
		temp.RemoveAt(0);
		return temp;
	}

	// 追加素材モンスターを集めるフェーズ
	protected virtual void _stepAddMonsGather(){}
	/// <summary>
	/// Called each frame during zoom in, before the positions are set.
	/// </summary>
	protected virtual void _controlAddMonsGather(){}
}
