/*
 * Animates an experience bar whose horizontal scale shows progress through the current level, read
 * each frame from the profile user's prevLevel, nextLevel and current experience. When the
 * remaining experience changes, _update() starts a new animation from the previous target to the
 * new value over _CHANGE_FRAME steps, so control() has to run every frame to advance it. The
 * constructor also registers mouse up/down callbacks with InputManager, which release() removes.
 */
using pumpkin.display;

public class StatusExpCounter
{
    /// <summary>
    /// _frame runs from 0 to this value inclusive, so one change is drawn over 31 frames.
    /// </summary>
    const int _CHANGE_FRAME = 30;

    /// <summary>
    /// Intermediate sprite added to the parent; the bar clip hangs under it.
    /// </summary>
    Sprite			_sprParent = null;

    MovieClip		_mc = null;

    /// <summary>
    /// Start and end hold remaining experience (next level threshold minus current experience), not
    /// experience gained.
    /// </summary>
    int				_startVal;
    int				_endVal;
    int				_frame;
    bool _bEnableRestExpClick = false;

    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	parent	親
    //!
    //!	@retval		なし（コンストラクタ）
    //!
    //************************************************************************
    public StatusExpCounter(DisplayObjectContainer parent)
    {
        _sprParent = new Sprite();
        parent.addChild(_sprParent);

        _mc = ResourceManager.getInstance().createResource("ExpBarSetMc", StatusBar.m_swfPath);
        _sprParent.addChild(_mc);

        // マウスアップ
        InputManager.getInstance().addMouseCallback(this, InputManager.Phase.WEAK_END
                                                        , null
                                                        , null
                                                        , new InputManager.InputCallbackFunc(_cbMouseUp)
                                                        , new InputManager.InputCallbackFunc(_cbMouseDown)
                                                        );

        // Start equals end and _frame is already at its limit, so this first _update() draws the
        // current value at once and leaves _frame at 31, with isAnimDone() true.
        _startVal = _endVal = _getExpNow();
        _frame = _CHANGE_FRAME;
        _update();

        _bEnableRestExpClick = true;
    }

    //---------------------------------------------------
    public bool m_bEnableRestExpClick { get { return _bEnableRestExpClick; } set { _bEnableRestExpClick = value; } }    
    //************************************************************************
    //!
    //!	@brief		解放処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void release()
    {
        // マウスコールバック削除
        InputManager.getInstance().delMouseCallback(this);

        if (_mc != null && _mc.parent != null)
        {
            _mc.parent.removeChild(_mc);
        }
        _mc = null;
    }
    //************************************************************************
    //!
    //!	@brief		アニメ更新
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    private void _update()
    {
        int nextExp = _getExpSize();
        int exp = _getExpNow();

        // On a change, the animation restarts from the old target rather than from the drawn
        // value; e.g. end 70 becoming 40 gives start 70, end 40, frame 0.
        if (exp != _endVal)
        {
            if (_endVal != _startVal)
            {
                _startVal = _endVal;
            }
            _endVal = exp;
            _frame = 0;
        }

        // Example: prev 100, next 250, value 70 gives size 150, rate 0.467 and scaleX 0.533; the
        // clamp keeps scaleX within 0..1 even if the value leaves the level span.
        if (_frame <= _CHANGE_FRAME)
        {
            MovieClip bar = _mc.getChildByName("barMc") as MovieClip;

            float val = Interpolate.GetF(0, _CHANGE_FRAME, _startVal, _endVal, 0.0f, _frame);
            float rate = val / (float)nextExp;

            if (rate < 0.0f) { rate = 0.0f; }
            if (rate > 1.0f) { rate = 1.0f; }

            bar.scaleX = 1.0f - rate;

            // Stops at _CHANGE_FRAME + 1 because of the guard above, which is what isAnimDone()
            // checks.
            _frame++;
        }
    }
    //************************************************************************
    //!
    //!	@brief		毎フレーム制御
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void control()
    {
        _update();
    }

    /// アニメ終了チェック
    public bool isAnimDone() { return _frame > _CHANGE_FRAME; }

    //----------------------
    /// 次のレベルに必要な経験値取得
    private int _getExpSize()
    {
        // Width of the current level in experience points.
        return ProfileSystem.m_profileUser.m_nextLevelExp - ProfileSystem.m_profileUser.m_prevLevelExp;
    }

    /// 経験値取得
    private int _getExpNow()
    {
        // Experience still needed to reach the next level.
        return ProfileSystem.m_profileUser.m_nextLevelExp - ProfileSystem.m_profileUser.m_exp;
    }

    private void _dispRestExp(bool sw)
    {
        // Size minus remaining gives experience earned within the level: prev 100, exp 180, next
        // 250 gives 150 - 70 = 80.
        int val = _getExpSize() - _getExpNow();
        string text = MessageManager.getInstance().getMessage(1960) + "\n";
        text += Printf.printf(MessageManager.getInstance().getMessage(1961), val);
    }

    // マウスアップ
    private bool _cbMouseUp(pumpkin.events.CEvent cevent)
    {
        // Release always passes false, whatever m_bEnableRestExpClick holds.
        _dispRestExp(false);

        return false;
    }

    // マウスダウン
    private bool _cbMouseDown(pumpkin.events.CEvent cevent)
    {
        // Press passes the click flag, which the constructor sets to true and the property can
        // change.
        _dispRestExp(_bEnableRestExpClick);

        return false;
    }

}
