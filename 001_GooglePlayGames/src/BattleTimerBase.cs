/*
 * Base for a battle countdown timer drawn in a clip that a subclass supplies through
 * _createTimerMc. control adds elapsed frames to _frame only while the timer is started and not
 * paused, then redraws. Remaining seconds are derived from _frame and _startSecond, so
 * setStartSecond changes the countdown without touching the frame count. Each redraw picks the
 * normal or red label and sets the digits along with a label for their count.
 */
using UnityEngine;
using pumpkin.display;

public class BattleTimerBase
{
	#region 定数
	protected const string _LABEL_NORMAL = "time_normal";
	protected const string _LABEL_LIMIT = "time_red";
	protected const string _LABEL_OVER = "time_over";
	protected const int _LIMIT_SECOND = 30;
	protected const string _LABEL_1COLUMN = "time1column";
	protected const string _LABEL_2COLUMN = "time2column";
	protected const string _LABEL_3COLUMN = "time3column";
	
	#endregion // 定数


	#region メンバ変数

	protected DisplayObjectContainer _parent;
	protected InStayOutClip _timerIsoc;
	protected MCNumeric _mcnum;
	protected int _startSecond;
	protected bool _bTimerExec;
	protected bool _bTimerPause;
	protected int _limitSecond;
	protected int _frame;

	#endregion // メンバ変数


	#region ライフサイクル
	public BattleTimerBase( DisplayObjectContainer parent )
	{
		_parent = parent;
		// _createTimerMc is virtual and called from this constructor, so an override runs before
		// the subclass constructor body and can't rely on fields that body sets; the base version
		// returns null.
		MovieClip clip = _createTimerMc();
		_parent.addChild( clip );

		_timerIsoc = new InStayOutClip( clip, true );

		// The MCNumeric is bound to timeLimitMc.timeNumMc, the same clip _updateNum later labels
		// by column count.
		_mcnum = new MCNumeric( clip.getChildByTree("timeLimitMc.timeNumMc"), 0, true);


		_initialize();
		_frame = 0;
		_startSecond = 0;

		_updateTime();
	}

	public virtual void release()
	{
		if( _timerIsoc != null ){
			_timerIsoc.release();
			_timerIsoc = null;
		}
	}
	#endregion // ライフサイクル


	#region プロパティ

	/// <summary> 残り時間 </summary>
	public int m_restSecond
	{
		get
		{
			// Frames are divided by _LIMIT_SECOND: start 60 with _frame 900 gives 60 - 30 = 30.
			// Integer division drops partial seconds, and the result is clamped at 0.
			int restSecond = _startSecond - m_frame / _LIMIT_SECOND;
			restSecond = ZnUtils.max( restSecond, 0 );
			return (restSecond);
		}
	}
	/// <summary> 経過時間 </summary>
	public int m_passSecond
	{
		// Because the remaining time is clamped at 0, elapsed time never exceeds _startSecond.
		get{ return( _startSecond - m_restSecond ); }
	}

	/// <summary> 時間切れ </summary>
	public bool m_bTimeOver
	{
		get{ return( m_restSecond <= 0 ); }
	}

	#endregion //プロパティ


	#region インターフェース

	public void control()
	{
		if( m_bTimerExec ){
			_frame += ASutil.GetProgressFrame();
		}
		// The redraw runs even while stopped, so setStartSecond and the label choice show up at
		// once.
		_updateTime();

	}

	/// <summary>
	/// 表示非表示の設定
	/// <para>時間が止まるわけではない</para>
	/// </summary>
	public void setShow( bool bShow )
	{
		_timerIsoc.m_bOn = bShow;
	}

	/// <summary>
	/// 制限時間の設定
	/// <para>指定秒から開始する</para>
	/// </summary>
	public void setStartSecond( int second )
	{
		_startSecond = second;
		_updateTime();
	}

	/// <summary>
	/// タイマースタート
	/// </summary>
	public void start()
	{
		_bTimerExec = true;
	}

	/// <summary>
	/// タイマーストップ
	/// </summary>
	public void stop()
	{
		_bTimerExec = false;
	}

	/// <summary>
	/// タイマーポーズ
	/// </summary>
	public void setPause( bool bPause )
	{
		if( _bTimerPause != bPause ){
			_bTimerPause = bPause;
		}
	}

	/// <summary> 計測中か </summary>
	public bool m_bTimerExec
	{
		get{ return( _bTimerExec && !_bTimerPause ); }
	}

	/// <summary> 一時停止中か </summary>
	public bool m_bTimerPause
	{
		get{ return( _bTimerPause ); }
	}

	/// <summary> フレームカウンタを取得 </summary>
	public int m_frame
	{
		get { return( _frame ); }
	}
	#endregion // インターフェース


	#region 内部メソッド
	protected void _initialize()
	{
		_limitSecond = _LIMIT_SECOND;
	}

	protected virtual MovieClip _createTimerMc()
	{
		return (null);
	}

	protected void _updateTime()
	{
		MovieClip timeLimitMc = _timerIsoc.m_mc.getChildByName("timeLimitMc") as MovieClip;
		int dispSecond = m_restSecond;
		// The red label shows while fewer than _limitSecond seconds remain: 30 left shows normal,
		// 29 shows red, and 0 stays red.
		if( dispSecond < _limitSecond ){
			ZnUtils.StopLabel( timeLimitMc, _LABEL_LIMIT );
		}else{
			ZnUtils.StopLabel( timeLimitMc, _LABEL_NORMAL );
		}

		_updateNum( dispSecond, timeLimitMc );
	}

	protected void _updateNum( int dispSecond, MovieClip timerMc )
	{
		_updateNumeric( _mcnum, dispSecond, timerMc.getChildByName("timeNumMc") as MovieClip );
		
	}

	protected void _updateNumeric( MCNumeric mcNum, int num, MovieClip mc)
	{
		// The digit count picks the column label: 5 uses time1column, 45 time2column, and 120
		// time3column; four or more digits leave the previous label in place.
		int columnNum = num.ToString().Length;
		if( columnNum == 1) {
			ZnUtils.StopLabel( mc, _LABEL_1COLUMN );
		}
		if( columnNum == 2) {
			ZnUtils.StopLabel( mc, _LABEL_2COLUMN );
		}
		if( columnNum == 3) {
			ZnUtils.StopLabel( mc, _LABEL_3COLUMN );
		}
		mcNum.SetNumeric( num, "time%dcolumn", -1 );
	}
	#endregion // 内部メソッド

}
