/*
 * Shows the player's gold in a small battle window: the profile gold captured at construction plus
 * the battle's earned gold, which is re-read from battleParam.m_resultParam.m_gold on every
 * control call. Each call first lets _checkPhaseChange pick a phase, then runs that phase's step,
 * then ticks the window. The window slides in while the earned gold differs from the shown value
 * or the pause menu is open. It then counts the shown value toward the real one, holds it, and
 * slides back out. The in and out slides share _wndMoveCount, so a slide reversed midway resumes
 * from its current position.
 */
using UnityEngine;

public class BattleGoldDisp
{
    #region Const
    protected const float _WND_X = 795;
    protected const float _WND_UY = 521;
    protected const float _WND_DY = 585;
    /// <summary>
    /// Length of the slide in frames; _wndMoveCount runs from 0 up to this value, and _updateWndPos
    /// maps that range onto the two Y constants.
    /// </summary>
    protected static readonly int	_WND_MOVE_FRAME = ASutil.Calc15FrameRateTo( 5 );
    protected static float			_WND_MOVE_SHIFT = -18.2857151f;

    /// <summary>
    /// _phase starts at _PHASE_NONE through the field default, and _setPhase runs a phase's entry
    /// method only when the phase actually changes.
    /// </summary>
    protected const int		_PHASE_NONE = 0;
    protected const int		_PHASE_HIDE = 1;
    protected const int		_PHASE_IN = 2;
    protected const int		_PHASE_OUT = 3;
    protected const int		_PHASE_COUNT = 10;
    protected const int		_PHASE_STAY = 11;

    /// <summary> 早く数を合わせる </summary>
    protected const int _COUNT_MIN = 4;

    /// <summary> Gを表示したまま止めるフレーム </summary>
    protected const int _STAY_FRAME = 30;
    #endregion	// Const 


    #region Member
    protected BattleParam               _battleParam;
    protected BattlePauseMenu           _pauseMenu;
    protected int						_defGold;		// 開始時のゴールド
    protected int						_nowGold;		// 現在の獲得ゴールド
    protected int						_dispGold;		// 表示用の獲得ゴールド
    protected int						_phase;
    protected int						_frame;
    protected WindowMenu				_goldWnd;
    protected WindowText				_goldText;
    protected bool						_bPauseMenu;	// フレーム制御内でPAUSE MENU を開いたか
    protected int						_wndMoveCount;
    protected int						_stayFrame;
    #endregion // Member

    #region Creation & Release
    public BattleGoldDisp( BattleParam battleParam, BattlePauseMenu pauseMenu )
    {
        _battleParam = battleParam;
        _pauseMenu   = pauseMenu;

        _defGold = ProfileSystem.m_profileUser.m_gold;
        // The shown and real earned gold start equal, so the window only slides in once the pause
        // menu opens or the gold changes later.
        _dispGold = _nowGold = _battleParam.m_resultParam.m_gold;

        WindowStyle style = WindowStyle.getDefaultWindowStyle();
        style.m_topMargin = -6;
        style.m_bottomMargin = -6;

        _goldWnd = new WindowMenu( null, 0, style );
        battleParam.getPrioritySpr( BattleParam.PrioritySprinte.MENU ).addChild( _goldWnd );

        _goldText = new WindowText( string.Empty, 1, false, true );
        _goldWnd.addWindowItem( _goldText, false );

        // The text is set before open so the window opens showing the starting total.
        _updateGold();
        _goldWnd.setButtonPush( false );
        _goldWnd.m_bSound = false;
        _goldWnd.open( 0, 0 );

        // 見えていないところにいる場合があるので
        _wndMoveCount = 0;
        _updateWndPos();
    }

    public void release()
    {
        // The object must not be controlled after this, since control and the phase methods use
        // _goldWnd directly.
        _goldWnd.release();
        _goldWnd = null;
        _goldText = null;
    }
    #endregion // Creation & Release



    #region Public Methods
    public void control()
    {
        _checkPhaseChange();
        switch( _phase ){
        case _PHASE_HIDE:	_controlHide();		break;
        case _PHASE_IN:		_controlIn();		break;
        case _PHASE_OUT:	_controlOut();		break;
        case _PHASE_COUNT:	_controlCount();	break;
        case _PHASE_STAY:	_controlStay();		break;
        }

        _goldWnd.control();
    }
    #endregion


    #region Methods

    /// <summary>
    /// フェーズの変更
    /// </summary>
    /// <param name="phase"></param>
    protected void _setPhase( int phase )
    {
        if( _phase != phase ){
            _phase = phase;
            switch( _phase ){
            case _PHASE_HIDE:		_changeHide();		break;
            case _PHASE_IN:			_changeIn();		break;
            case _PHASE_OUT:		_changeOut();		break;
            case _PHASE_COUNT:		_changeCount();		break;
            case _PHASE_STAY:		_changeStay();		break;
            }
        }
    }


    /// <summary>
    /// ゴールドを更新
    /// </summary>
    protected void _updateGold()
    {
        // Earned gold is shown added to the starting profile gold and capped at 99999999, the
        // largest value the 8-wide %8d field holds.
        int num = Mathf.Min( _dispGold + _defGold, 99999999 );
        string str = ZnUtils.str2zenkaku( Printf.printf( "%8dＧ" , num ) );
        _goldText.SetText( str );
    }

    /// <summary>
    /// フェーズ変更のチェック
    /// </summary>
    protected void _checkPhaseChange()
    {

        int newGold = _battleParam.m_resultParam.m_gold;

        // ゴールドが変わっていたらフェーズ変更
        bool goldChange = ( _nowGold != newGold );
        // _nowGold is updated before the phase checks, so gold that changes during IN or COUNT is
        // picked up by COUNT without any phase change.
        _nowGold = newGold;
        // Only STAY reacts to the change directly; during OUT the mismatch below turns the window
        // back to IN, and during IN the count starts when the slide ends.
        if( goldChange ){
            switch( _phase ){
            case _PHASE_STAY:	// 止まっているときのみ
                _setPhase( _PHASE_COUNT );
                return;
            }
        }

        // ポーズメニュー表示中か、表示ゴールドが追いついていないなら IN
        bool bIn
         = _pauseMenu.m_bShowPauseMenu || ( _dispGold != _nowGold );
        // NONE, HIDE and OUT go to IN; IN, COUNT and STAY keep running as they are.
        if( bIn ){
            switch( _phase ){
            case _PHASE_NONE:
            case _PHASE_HIDE:
            case _PHASE_OUT:
                _setPhase( _PHASE_IN );
                return;
            }
        }
    }

    #endregion // Methods


    #region Phase Methods

    // HIDE
    protected void _changeHide()
    {}
    protected void _controlHide()
    {}

    // IN
    protected void _changeIn()
    {}
    protected void _controlIn()
    {
        _wndMoveCount += ASutil.GetProgressFrame();
        _updateWndPos();

        if( _wndMoveCount >= _WND_MOVE_FRAME ){
            _setPhase( _PHASE_COUNT );
        }
    }
    // OUT
    protected void _changeOut()
    {}
    protected void _controlOut()
    {
        _wndMoveCount -= ASutil.GetProgressFrame();
        _updateWndPos();

        // At zero the window is back at its starting slide position and waits in HIDE until
        // _checkPhaseChange sends it in again.
        if( _wndMoveCount <= 0 ){
            _setPhase( _PHASE_HIDE );
        }
    }


    /// <summary>
    /// 座標の更新
    /// </summary>
    protected void _updateWndPos()
    {
        // Interpolate.GetF is given the range 0.._WND_MOVE_FRAME, the two Y constants and
        // _WND_MOVE_SHIFT, and is evaluated at _wndMoveCount; X never changes.
        float y = Interpolate.GetF
         ( 0, _WND_MOVE_FRAME, _WND_DY, _WND_UY, _WND_MOVE_SHIFT, _wndMoveCount );
        _goldWnd.x = _WND_X;
        _goldWnd.y = y;
    }


    // COUNT
    protected void _changeCount()
    {
        // If nothing is left to count, for example when the pause menu alone brought the window
        // in, it goes straight to STAY with no hold time and slides out at once unless the pause
        // menu is still open.
        if( _dispGold == _nowGold ){
            _stayFrame = 0;
            _setPhase( _PHASE_STAY );
        }
    }
    protected void _controlCount()
    {
        int diff = _nowGold - _dispGold;

        // Each call closes half the gap and snaps once the gap is 4 or less: a gap of 100 becomes
        // 50, 25, 13, 7, 4 and then matches, six calls in all. A negative gap shrinks the same
        // way.
        if( Mathf.Abs( diff ) <= _COUNT_MIN ){
            _dispGold = _nowGold;
        }else{
            _dispGold += AScomp.toInt( diff / 2 );
        }

        _updateGold();

        // The count sound plays on every call spent in COUNT, including the one that snaps.
        AsSoundManager.getInstance().playSe
          ( 32, 1, 0, 0 );

        if( _dispGold == _nowGold ){
            // The finished value is held for _STAY_FRAME frames before the window slides out.
            _stayFrame = _STAY_FRAME;
            _setPhase( _PHASE_STAY );
        }
    }


    // STAY
    protected void _changeStay()
    {}
    protected void _controlStay()
    {
        if( _stayFrame >= 0 ){
            _stayFrame -= ASutil.GetProgressFrame();
        }
        // An open pause menu keeps the window in STAY after the hold time runs out; once the menu
        // closes, the next call starts the slide out.
        if( _stayFrame <= 0  &&  !_pauseMenu.m_bShowPauseMenu ){
            _setPhase( _PHASE_OUT );
        }
    }

    #endregion // Phase Methods

}
