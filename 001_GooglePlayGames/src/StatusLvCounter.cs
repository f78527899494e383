/*
 * Displays a level number in a MyLvMc clip through an MCNumeric counter, switching the clip to a
 * label chosen by digit count. It shows the profile user's level unless a fixed otherLv is given.
 * update() redraws only when the level differs from the one last drawn.
 */
using pumpkin.display;
using static ZnCallback;

public class StatusLvCounter
{
    private MovieClip _mc = null;			// メビーちゃん

    private int _lv = 0;					// 現在のレベル
    /// <summary>
    /// -1 means "none": the profile user's level is shown; any other value is shown and never
    /// changes.
    /// </summary>
    private int _otherLv = -1;
    private bool _bOther = false;

    private MCNumeric _counter = null;		// レベルカウンター

    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	parent		親
    //!
    //!	@retval		コンストラクタ
    //!
    //************************************************************************
    public StatusLvCounter(pumpkin.display.DisplayObjectContainer parent, int otherLv = -1)
	{
		_mc = ResourceManager.getInstance().createResource("MyLvMc", StatusBar.m_swfPath);
        parent.addChild(_mc);
		
		_counter = new MCNumeric(_mc, 0, false, 0);
		
		// Starting at -1 makes the first update() draw, since only levels 0 to 999 are accepted.
		_lv = -1;

        _otherLv = otherLv;
        _bOther = _otherLv == -1 ? false : true;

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
        int lv = _bOther == false ? ProfileSystem.m_profileUser.m_level : _otherLv;

        if (_lv != lv)
        {
            // Out-of-range levels are skipped without storing them, so update() checks them again
            // next frame and the old display stays.
            if(lv < 0 || 999 < lv)
            {
                return;
            }
            _lv = lv;

            // Digit count picks the label: 7 gives level1column, 42 gives level2column, 999 gives
            // level3column.
            int cnvLvColumnNum = _lv.ToString().Length;
            if(cnvLvColumnNum < 1) { cnvLvColumnNum = 1; }
            if(3 < cnvLvColumnNum) { cnvLvColumnNum = 3; }
            ZnUtils.StopLabel(_mc, "level" + cnvLvColumnNum + "column");

            _counter.SetNumeric(_lv, null);
        }

    }


    /// アニメ完了通知
    public bool isAnimDone() { return true; }

}
