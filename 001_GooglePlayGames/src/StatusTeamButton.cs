/*
 * Creates a teamBtnMc button inside the given clip, labelled from message id 2133, and runs a
 * stored callback on click. The callback is one-shot: _cbClick calls it and then clears it, so
 * setTeamBtnCallBack() must be called again before each click that is to do something.
 * pauseButton() takes the button out of ButtonManager and puts it back, and release() deletes it
 * there.
 */
using pumpkin.display;
using static ZnCallback;

public class StatusTeamButton
{
    private ButtonBase _btn = null;
    private MovieClip		_mc = null;
    /// <summary>
    /// Pending click callback; null means a click does nothing.
    /// </summary>
    private DefaultCallback _cbTeamButton = null;
    private PngImageLoader _img = null;
    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	dispObjParent	親
    //!
    //!	@retval		コンストラクタ
    //!
    //************************************************************************
    public StatusTeamButton(MovieClip dispObjParent)
    {
        _mc = ResourceManager.getInstance().createResource("teamBtnMc", StatusBar.m_swfPath);
        // The new clip becomes a child of the clip passed in, so it shows wherever that clip is
        // placed.
        dispObjParent.addChild(_mc);

        // ButtonManager turns the new clip into a button whose click goes to _cbClick.
        _btn = ButtonManager.getInstance().createButton(_mc, _cbClick, null, null);

        // The label text sits at textMc.textDt under the button's movie.
        TextControl.setIdText(_btn.movie.getChildByTree("textMc.textDt"), 2133, false, true);
    }

    //************************************************************************
    //!
    //!	@brief		編成遷移ボタンのコールバック設定
    //!
    //!	@param[in]	cbTeambtn	編成遷移ボタンのコールバック
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void setTeamBtnCallBack(ZnCallback.DefaultCallback cbTeambtn)
    {
        // Replaces any callback still pending.
        _cbTeamButton = cbTeambtn;
    }
    //************************************************************************
    //!
    //!	@brief		ボタンの有効状態を変更
    //!
    //!	@param[in]	sw	有効フラグ
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void enable(bool sw)
	{
        // Forwards to the button; _btn is null after release().
        _btn.enable(sw);
    }
    //************************************************************************
    //!
    //!	@brief		ボタンの表示状態を変更
    //!
    //!	@param[in]	visible	表示フラグ
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void visible(bool sw)
    {
        // Visibility is separate from enable(); StatusBar hides the button under system switch 5.
        _btn.visible(sw);
    }

    //************************************************************************
    //!
    //!	@brief		ボタンの有効状態を一時停止
    //!
    //!	@param[in]	bPause	一時停止
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void pauseButton(bool bPause)
    {
        // Paused buttons are taken out of ButtonManager, and resuming re-adds them.
        if (bPause == true)
        {
            // イベント画面解放時はボタンマネージャから外す
            ButtonManager.getInstance().delButton(_btn);
        }
        else
        {
            // イベント画面復帰時はボタンマネージャに追加する
            ButtonManager.getInstance().addButton(_btn, 0, false);
        }
    }

    //************************************************************************
    //!
    //!	@brief		解放
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void release()
	{
        if (_btn != null)
        {
            // Deleted through ButtonManager, which created it.
            ButtonManager.getInstance().delButton(_btn, true);
        }
        _btn = null;

        if (_img != null)
        {
            _img.release();
        }

        _img = null;

        // The clip reference is dropped here; the clip itself is not removed from its parent.
        _mc = null;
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
    }
    //************************************************************************
    //!
    //!	@brief		ボタンのコールバック
    //!             タグ押下時の処理
    //!	@param[in]	btn	ボタン
    //!     
    //!	@param[in]	pt	タッチ座標
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    void _cbClick(ButtonBase btn, AsPoint pt)
    {
        // Cleared after the call, so repeat clicks do nothing until a callback is set again.
        if (_cbTeamButton != null)
        {
            _cbTeamButton();
        }
        _cbTeamButton = null;
    }
}
