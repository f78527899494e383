/*
 * Shows the profile user's gold in the numDt text of a GoldMc clip added to the given parent.
 * update() has to run every frame: it starts a NumericCount animation from the last seen value to
 * the new one over _CHANGE_FRAME steps when the profile value changes, and writes the counter's
 * value to the text on frames where Step() returns true. isAnimDone() reports true once a step
 * returns false.
 */
using pumpkin.display;
using pumpkin.text;

public class StatusGoldCounter
{
    const int _CHANGE_FRAME = 3;									// 変更にかかるフレーム数

    MovieClip		_mc = null;										// メビーちゃん

    int				_gold;											// 変更する数値
    NumericCount	_counter;										// ゲーム内通貨カウントアップマネージャー
    bool			_isUpdate;										// 値変更フラグ

    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	dispObjParent
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public StatusGoldCounter(DisplayObject dispObjParent)
    {
        // A parent that is not a DisplayObjectContainer gives null here and makes addChild throw.
        DisplayObjectContainer parent = dispObjParent as DisplayObjectContainer;

        _mc = ResourceManager.getInstance().createResource("GoldMc", StatusBar.m_swfPath);
        parent.addChild(_mc);

        _gold = ProfileSystem.m_profileUser.m_gold;

        // Counter range is 0 to 99999999, and it starts at the current gold without an animation.
        _counter = new NumericCount(0, 99999999);
        _counter.SetNumeric(_gold);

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
        // _counter is used without a null check and set to null, so release runs once per
        // instance.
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
        int gold = ProfileSystem.m_profileUser.m_gold;
        // Example: 500 becoming 800 queues 500 to 800 over 3 frames and stores 800, so the next
        // frame sees no change.
        if (_gold != gold)
        {
            _counter.ResetAnimation();
            _counter.AddAnimation(_gold, gold, _CHANGE_FRAME);
            _gold = gold;
        }

        // Stepped every call, changed or not, so a queued animation keeps advancing.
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
        // Writes the counter's current value, so the text follows the animation frame by frame.
        TextControl.setText(_mc.getChildByName("numDt"), "" + val, false, true);
    }
    
    /// アニメ完了通知
    public bool isAnimDone() { return _isUpdate == false; }

}
