/*
 * Animates a monster's experience gauge during synthesis, one level at a time. A caller builds it
 * with the gauge, text and level-up clips, loads the monster with setMons, starts the animation
 * with startAddExpAnim and a list of level thresholds, and must call control once per frame.
 * control runs a phase machine: the add phase fills experience up to the current level's
 * threshold, the level-up wait holds for the jingle before the next level, and the end wait fires
 * the end callback once. _updateGauge turns experience into 0–100 target ratios, and _controlGauge
 * eases the drawn bars toward them. skipAddExpAnim jumps to the final level and ends the
 * animation.
 */
using UnityEngine;
using System.Collections;
using static ZnCallback;

public class MonsterSyntheExpGauge
{
	public static int		EVENT_END				= 0;
	public static int		EVENT_CAN_SKIP			= 1;
	
	/// <summary>
	/// Values for _phase; control dispatches on it and each phase handler moves it to the next one.
	/// </summary>
	protected const int		_PHASE_NONE				= 0;
	protected const int		_PHASE_ADD_EXP			= 1;
	protected const int		_PHASE_WAIT_LVUP		= 2;
	protected const int		_PHASE_WAIT_END			= 3;
	/// <summary>
	/// _ADD_ONE_LV_FRAME is the frame count for filling one whole level, scaled down for partial
	/// levels in _calcAddExpEndFrame; _GAUGE_SPEED caps how many ratio points a bar moves per
	/// control call.
	/// </summary>
	protected static readonly int		_ADD_ONE_LV_FRAME		= ASutil.Calc15FrameRateTo(4);
	protected static readonly int		_WAIT_LVUP_FRAME		= ASutil.Calc15FrameRateTo(38);
	protected static readonly int		_WAIT_END_FRAME		= ASutil.Calc15FrameRateTo(15);
	protected static readonly int		_GAUGE_SPEED			= ASutil.Calc15FrameRateTo(8);
	
	protected int						_phase;
	protected int						_frame;
	protected int						_endFrame;
	
	protected pumpkin.display.MovieClip		_baseMc;
	protected pumpkin.display.MovieClip		_expTextMc;
	protected pumpkin.display.MovieClip		_lvupMc;
	protected EffectLevelupInStayOut	_lvupEffect;
	
	protected int						_level;			// 開始時のレベル
	protected int						_nowExp;
	/// <summary>
	/// Lower and upper experience thresholds of the level being shown; _maxExp of -1 means there is
	/// no next threshold, which _updateGauge draws as an empty bar with zero remaining.
	/// </summary>
	protected int						_minExp;
	protected int						_maxExp;
	protected int						_maxLevel;
	
	// 経験値加算アニメ情報
	protected int						_startExp;
	protected int						_addExp;
	/// <summary>
	/// Cumulative thresholds indexed by levels gained: entry _levelCount is the current level's
	/// lower bound and entry _levelCount + 1 its upper bound.
	/// </summary>
	protected ArrayList					_aNextExp;
	protected int						_levelCount;
	/// <summary>
	/// The level-up jingle plays at most once per animation; once it has played and stopped,
	/// control enables the skip button once.
	/// </summary>
	private bool						_canPlayMe				= true;
	private bool						_canButtonEnable		= true;
	
	/// <summary>
	/// Set from outside through m_plusExp and drawn as the second bar (nextExpMc), clamped to the
	/// same level range as _nowExp.
	/// </summary>
	protected int						_plusExp;

	public int m_plusExp{get{return _plusExp;} set{_plusExp = value;}}
	public int m_levelCount{get{return _levelCount;} set{_levelCount = value;}}

	protected DefaultCallback			_updateLevelUp;
	
	// スキップボタン
	protected ButtonBase				_skipButton;
	
	// ビジュアルゲージ用
	protected int						_nowRatio;
	/// <summary>
	/// Displayed bar lengths in percent; the _next fields are the targets set by _updateGauge.
	/// </summary>
	protected int						_plusRatio;
	protected int						_nextNowRatio;
	protected int						_nextPlusRatio;
	
	public delegate void				EndAnimCallback( MonsterSyntheExpGauge gauge );
	protected EndAnimCallback			_cbEndAnim;
	
	/// <summary>
	/// baseMc must have children nowExpMc and nextExpMc, and expTextMc must have textDt; lvupMc may
	/// be null, in which case no level-up effect is created.
	/// </summary>
	public MonsterSyntheExpGauge( pumpkin.display.MovieClip baseMc, pumpkin.display.MovieClip expTextMc, pumpkin.display.MovieClip lvupMc, ButtonBase skipButton, DefaultCallback cbUpdateLevelUp )
	{
		_baseMc = baseMc;
		_expTextMc = expTextMc;
		_lvupMc = lvupMc;
		
		_updateLevelUp = cbUpdateLevelUp;
		
		_skipButton = skipButton;
		
		if( _lvupMc != null )
		{
			_lvupEffect = new EffectLevelupInStayOut( _lvupMc );
		}
		
		_phase = _PHASE_NONE;
		
		_nextNowRatio = _nowRatio = 0;
		_nextPlusRatio = _plusRatio = 0;
		((pumpkin.display.MovieClip)_baseMc.getChildByName( "nowExpMc" )).scaleX = 0;
		((pumpkin.display.MovieClip)_baseMc.getChildByName( "nextExpMc" )).scaleX = 0;
		
		_nowExp = _minExp = _maxExp = 0;
		// With all experience at 0, _maxExp is not -1 but is not above _minExp, so both targets
		// stay 0 and the text shows 0.
		_updateGauge();
	}

	/// <summary>
	/// control must not run after release, because _controlGauge reads _baseMc.
	/// </summary>
	public void release()
	{
		_skipButton = null;
		
		if( _lvupEffect != null )
		{
			_lvupEffect.release();
		}
		_lvupEffect = null;
		_lvupMc = null;
		
		_baseMc = null;
	}
	
	public void control()
	{
		switch( _phase )
		{
		case _PHASE_NONE:
			break;
			
		case _PHASE_ADD_EXP:
			_controlAddExp();
			break;
			
		case _PHASE_WAIT_LVUP:
			_controlWaitLvup();
			break;
			
		case _PHASE_WAIT_END:
			_controlWaitEnd();
			break;
		}
		// Eases the bars in every phase, including _PHASE_NONE, so bars still reach their targets
		// after the animation ends.
		_controlGauge();
		
		if (!_canPlayMe && !AsSoundManager.getInstance().isPlayMe())
		{
			if (_skipButton != null && !_skipButton.isEnable() && _canButtonEnable)
			{
				_skipButton.enable(true);
				_canButtonEnable = false;
			}
		}
		
		if( _lvupEffect != null )
		{
			_lvupEffect.control();
		}
	}
	
	public void setMons( ProfileMonster profMons )
	{
		_level = profMons.m_level;
		_maxLevel = profMons.m_levelMax;
		_levelCount = 0;
		
		_nextNowRatio = _nowRatio = 0;
		_nextPlusRatio = _plusRatio = 0;
		
		// 既存EXP、現在EXPの読み込みと現状のゲージ設定
		_nowExp = profMons.m_nowExp;
		_minExp = profMons.m_preExp;
		_maxExp = profMons.m_nextExp;
		_updateGauge();
		
		((pumpkin.display.MovieClip)_baseMc.getChildByName( "nowExpMc" )).scaleX = AScomp.toFloat(_nowRatio) / 100.0f;
		((pumpkin.display.MovieClip)_baseMc.getChildByName( "nextExpMc" )).scaleX = AScomp.toFloat(_plusRatio) / 100.0f;
	}
	
	/**
	 * 経験値加算アニメ（ゲージ操作なし、ボタン操作許可）
	 * 
	 * @param	nowExp	加算する前の現在の経験値
	 * @param	addExp	実際に加算する経験値（連れ飛び前のもの）
	 */
	public void startAddExpAnim( int nowExp, int addExp, ArrayList aNextExp, EndAnimCallback cbEndAnim )
	{
		_startExp = nowExp;
		_addExp = addExp;
		_aNextExp = aNextExp.Clone() as ArrayList;
		_cbEndAnim = cbEndAnim;
		_levelCount = 0;
		
		_phase = _PHASE_ADD_EXP;
		_frame = 0;
		_calcAddExpEndFrame();
		// Keeps the add phase at least 2 frames long; when no next threshold exists,
		// _calcAddExpEndFrame gives 0, which becomes 2.
		_endFrame = ZnUtils.max( _endFrame, 2 );
		
		_canPlayMe = true;
		_canButtonEnable = true;
	}
	
	/**
	 * 経験値加算アニメをスキップ
	 */
	public void skipAddExpAnim()
	{
		// Sets experience to the final total and counts how many thresholds it passes before the
		// effects and phases are settled.
		_nowExp = _startExp + _addExp;
		_updateGauge();
		// 現在の経験値を元に、現在のレベルを算出
		if( _levelCount + 1 < _aNextExp.Count )
		{
			// Moves up a level for each threshold the experience reaches, as the animation does, so
			// landing exactly on a threshold counts.
			while( _levelCount + 1 < _aNextExp.Count && AScomp.toInt(_aNextExp[_levelCount + 1]) <= _nowExp )
			{
				_levelCount++;
			}
		}
		// 算出したレベルを反映させる
		if( _updateLevelUp != null )
		{
			_updateLevelUp();
		}
		
		if( _levelCount > 0 )
		{
			_lvupEffect.startOut( _levelCount, _level + _levelCount == _maxLevel );
		}
		
		// Runs the add and level-up steps directly with their frame counters already at the end,
		// so the final level finishes in this call rather than over later frames.
		_phase = _PHASE_ADD_EXP;
		_calcAddExpEndFrame();
		_frame = _endFrame;
		_controlAddExp();
		
		_frame = _WAIT_LVUP_FRAME;
		_controlWaitLvup();
		_controlAddExp();
		
		// If the phase ends in the end wait, the next control call passes _WAIT_END_FRAME and
		// fires the end callback.
		_frame = _WAIT_END_FRAME;
	}
	public void updateGauge()
	{
		_updateGauge();
	}
	
	// ビジュアルゲージ用経験値関連（加算エフェクト中、ゲージ表示は加算される前のものにする）
	protected void _controlGauge()
	{
		int nowNowVis = _nowRatio;
		int nowPlusVis = _plusRatio;
		if( nowNowVis != _nextNowRatio )
		{
			// The step is at most _GAUGE_SPEED and never more than the remaining distance, so a
			// bar never overshoots; the plus bar moves only after the main bar has arrived.
			_nowRatio = AScomp.toInt(nowNowVis + Mathf.Ceil( _getSpeed( nowNowVis, _nextNowRatio ) ));
		}
		else if( nowPlusVis != _nextPlusRatio )
		{
			_plusRatio = AScomp.toInt(nowPlusVis + Mathf.Ceil( _getSpeed( nowPlusVis, _nextPlusRatio ) ));
		}
		((pumpkin.display.MovieClip)_baseMc.getChildByName( "nowExpMc" )).scaleX = AScomp.toFloat(_nowRatio) / 100.0f;
		((pumpkin.display.MovieClip)_baseMc.getChildByName( "nextExpMc" )).scaleX = AScomp.toFloat(_plusRatio) / 100.0f;
	}
	protected float _getSpeed( float now, float next )
	{
		float s = Mathf.Min( _GAUGE_SPEED, AScomp.Abs(next - now) );
		if( now > next )
		{
			return -s;
		}
		return s;
	}
	
	protected void _updateGauge()
	{
		int nextNowRatio = 0;
		int nextPlusRatio = 0;
		
		// The ratio is floor((exp - min) / (max - min) * 100) with exp clamped; with min 100, max
		// 300 and now 250 the bar shows 75, and the text shows the 50 still needed.
		if( _maxExp != -1 )
		{
			if( _maxExp > _minExp )
			{
				int exp = ZnUtils.limit( _nowExp, _minExp, _maxExp );
				nextNowRatio = AScomp.toInt(Mathf.Floor( (AScomp.toFloat(exp - _minExp) / AScomp.toFloat(_maxExp - _minExp)) * 100.0f ));
				exp = ZnUtils.limit( _plusExp, _minExp, _maxExp );
				nextPlusRatio = AScomp.toInt(Mathf.Floor( (AScomp.toFloat(exp - _minExp) / AScomp.toFloat(_maxExp - _minExp)) * 100.0f ));
			}
			TextControl.setText( _expTextMc.getChildByName("textDt"), ZnUtils.str2zenkaku( Printf.printf( "%8d", AScomp.toString(_maxExp - _nowExp) ) ) );
		}
		else
		{
			nextNowRatio = 0;
			TextControl.setText( _expTextMc.getChildByName("textDt"), ZnUtils.str2zenkaku( Printf.printf( "%8d", 0 ) ) );
		}
		
		_nextNowRatio = nextNowRatio;
		_nextPlusRatio = nextPlusRatio;
	}

	/// <summary>
	/// Sets the frame count in proportion to the share of the level this step fills: with
	/// thresholds 100 and 300, start 150 and add 500, the end is capped at 300, so the step runs
	/// from 0.25 to 1.0, or 0.75 × _ADD_ONE_LV_FRAME frames.
	/// </summary>
	protected void _calcAddExpEndFrame()
	{
		int minExp = AScomp.toInt(_aNextExp[_levelCount]);
		int maxExp = _aNextExp.Count > _levelCount + 1 ? AScomp.toInt(_aNextExp[_levelCount + 1]) : -1;
		if( maxExp != -1 )
		{
			// 1Lvの総EXP
			int lvMaxExp = maxExp - minExp;
			// 限界EXPを考慮した加算EXP終了量
			int endExp = ZnUtils.min(_startExp + _addExp, maxExp);
			// 現在の経験値から1Lvの加算EXPアニメ開始位置を割り出す（0~1）
			float nowRatio = AScomp.toFloat(_startExp - minExp) / AScomp.toFloat(lvMaxExp);
			// 限界EXPを考慮した加算EXP終了量から1Lvの加算EXPアニメ終了位置を割り出す（0~1）
			float plusRatio = AScomp.toFloat(endExp - minExp) / AScomp.toFloat(lvMaxExp);
			_endFrame = AScomp.toInt((plusRatio - nowRatio) * _ADD_ONE_LV_FRAME);
		}
		else
		{
			_endFrame = 0;
		}
	}

	protected void _controlAddExp()
	{
		_frame += ASutil.GetProgressFrame();
		
		_minExp = AScomp.toInt(_aNextExp[_levelCount]);
		_maxExp = _getMaxExpByLevelCountPlus1();
		
		int endExp = 0;
		// With no next threshold, endExp stays 0 and _nowExp keeps its value.
		if( _maxExp != -1 )
		{
			// 1Lvの加算EXPの終了量（限界EXPを考慮）
			endExp = ZnUtils.min(_startExp + _addExp, _maxExp);
			if( _endFrame > 0 )
			{
				// 現在の加算EXPを補間する
				_nowExp = AScomp.toInt(Interpolate.Get( 0, _endFrame, _startExp, endExp, 0, _frame ));
			}
			else
			{
				_nowExp = endExp;
			}
		}
		_updateGauge();
		// Copies the targets straight to the bars so they follow the interpolation with no easing
		// lag.
		_nowRatio = _nextNowRatio;
		_plusRatio = _nextPlusRatio;
		
		// 終了条件
		if( _frame >= _endFrame || _addExp == 0 )
		{
			// 1Lvの加算EXPアニメ終了時の、まだ加算されてないEXPを算出
			_addExp -= endExp - _startExp;
			// 次回の1Lv加算EXPアニメの開始位置を設定
			_startExp = endExp;
			// 1Lvの加算EXPアニメが「最大値」まで到達した場合は、レベルを＋１する
			if( _maxExp != -1 && endExp == _maxExp )
			{
				_levelCount++;
				// レベルアップエフェクト開始
				if( _lvupMc != null )
				{
					_lvupEffect.startIn( _levelCount, _level + _levelCount == _maxLevel );
				}
				if( _updateLevelUp != null )
				{
					_updateLevelUp();
				}
				
				_phase = _PHASE_WAIT_LVUP;
				_frame = 0;
				
				if(_canPlayMe)
				{
					AsSoundManager.getInstance().playMe((int)SoundSetup.SE.ONE_LEVELUP, 1.0f, false, true);
					_canPlayMe = false;
				}
			}
			else
			{
				// レベルアップ時ではない場合、上記と違ってレベルアップエフェクトが終了している必要があるので
				if( _levelCount > 0 )
				{
					_lvupEffect.startOut( _levelCount, _level + _levelCount == _maxLevel );
				}
				// 終了待ち
				_phase = _PHASE_WAIT_END;
				_frame = 0;
			}
		}
	}
	protected void _controlWaitLvup()
	{
		bool bMeMute = AsSoundManager.getInstance().isMeMute();
		_frame += ASutil.GetProgressFrame();
		// レベルアップジングルが鳴り終わったらスタート
		if( bMeMute && (!AsSoundManager.getInstance().isPlayMe()) || _frame >= _WAIT_LVUP_FRAME)
		{
			// Zero is clamped up to the new _minExp, so the bar starts empty for the next level.
			_nowExp = 0;
			_minExp = AScomp.toInt(_aNextExp[_levelCount]);
			_maxExp = _getMaxExpByLevelCountPlus1();
			_updateGauge();
			
			_phase = _PHASE_ADD_EXP;
			_frame = 0;
			// Works out the new step's length from _startExp, which now equals the threshold just
			// reached.
			_calcAddExpEndFrame();
		}
	}
	
	protected void _controlWaitEnd()
	{
		_frame += ASutil.GetProgressFrame();
		if( _frame >= _WAIT_END_FRAME )
		{
			_phase = _PHASE_NONE;
			
			if( _cbEndAnim != null )
			{
				// The callback is cleared before it is called, so it fires once, and a new
				// animation started from inside it keeps its own callback.
				EndAnimCallback cb = _cbEndAnim;
				_cbEndAnim = null;
				cb( this );
			}
		}
	}
	
	/// <summary>
	/// Gives the current level's upper threshold, or -1 when the list has no entry beyond the
	/// current level.
	/// </summary>
	private int _getMaxExpByLevelCountPlus1()
	{
		if( _aNextExp.Count <= _levelCount + 1 )
		{
			return -1;
		}
		return AScomp.toInt(_aNextExp[_levelCount + 1]);
	}
}
