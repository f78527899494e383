/*
 * Shows the profile user's gem count in the numDt text of a gemMc clip added to the given parent.
 * Each update() compares the profile value with the last one seen; on a change it resets the
 * NumericCount and queues an animation from the old to the new value over _CHANGE_FRAME steps. The
 * text is rewritten only on frames where Step() returns true.
 */
using pumpkin.display;
using pumpkin.text;

public class StatusGemCounter
{
    const int _CHANGE_FRAME =3;										// 変更にかかるフレーム数

    MovieClip		_mc = null;										// メビーちゃん

    int				_gem;											// 変更する数値
    NumericCount	_counter;										// ゲーム内通貨カウントアップマネージャー
    bool			_isUpdate;										// 値変更フラグ

    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	dispObjParent	親
    //!
    //!	@retval		コンストラクタ
    //!
    //************************************************************************
    public StatusGemCounter(DisplayObject dispObjParent)
    {
        // The parent must be a DisplayObjectContainer, since a failed cast leaves null and
        // addChild would throw.
        DisplayObjectContainer parent = dispObjParent as DisplayObjectContainer;

        _mc = ResourceManager.getInstance().createResource("gemMc", StatusBar.m_swfPath);
        parent.addChild(_mc);

        _gem = ProfileSystem.m_profileUser.m_gem;

        // Counter range is 0 to 99999999, and it starts at the current gem value without
        // animating.
        _counter = new NumericCount(0, 99999999);
        _counter.SetNumeric(_gem);

        _setCountNum(_counter.GetNumeric().toInt());

        update();
    }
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
        // Call once per instance: _counter is nulled here and is used without a null check.
        _counter.Release();
        _counter = null;

        if (_mc != null && _mc.parent != null)
        {
            _mc.parent.removeChild(_mc);
        }
        _mc = null;
    }
    //************************************************************************
    //!
    //!	@brief		毎フレーム更新
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void update()
    {
        int gem = ProfileSystem.m_profileUser.m_gem;
        // An unchanged value queues nothing, and the counter is still stepped below so a running
        // animation finishes.
        if (_gem != gem)
        {
            _counter.ResetAnimation();
            _counter.AddAnimation(_gem, gem, _CHANGE_FRAME);
            _gem = gem;
        }

        _isUpdate = _counter.Step();

        if (_isUpdate == true)
        {
            _setCountNum(_counter.GetNumeric().toInt());
        }
    }

    //-------------------------------------------
    /// 数値変更
    private void _setCountNum(int val)
    {
        // Looks up numDt by name on each call and writes the stored _gem as text.
        TextControl.setText((_mc.getChildByName("numDt") as TextField), "" + _gem, false, true);
    }

    /// アニメ完了通知
    public bool isAnimDone() { return true; }
}
