/*
 * A singleton, created on first use, that manages one VirtualKeyboard at a time. Open() closes any
 * current keyboard, turns news off through NewsEnableController, creates the keyboard and starts
 * InputManager type level 14. _close() undoes the news and type-level steps only when m_bOpened
 * was set, which keeps each start paired with one end. Query methods report the current keyboard's
 * state and return true, or empty text, when none exists. controlAndroid() copies the text into
 * _inputString each frame while open, and resume() reopens the keyboard with it.
 */
using UnityEngine;

public class SystemKeyboard
{
    // 共通コンポーネントキーボードのインスタンス
    VirtualKeyboard _commonKeyboard;

    /// <summary>
    /// Last text copied by controlAndroid(); cleared by every _close().
    /// </summary>
    string _inputString;

    /// <summary>
    /// Created in the constructor and nulled only by release(), after which Open() would throw
    /// NullReferenceException.
    /// </summary>
    NewsEnableController _newsEnableController;

    //インスタンス
    static SystemKeyboard _inscance = null;

    /// <summary>
    /// True from Open() until _close(); it decides whether _close() re-enables news and ends the
    /// type level.
    /// </summary>
    public bool	m_bOpened { get; private set; }

    //inscance取得
    public static SystemKeyboard getInstance()
    {
        // Created on the first call; the constructor is public, so other instances can still be
        // made directly.
        if (_inscance == null)
        {
            _inscance = new SystemKeyboard();
        }
        return _inscance;
    }
    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public SystemKeyboard()
    {
        _newsEnableController = new NewsEnableController();
    }
    //************************************************************************
    //!
    //!	@brief		解放処理
    //!
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void release()
    {
        // Turns news back on before dropping the controller, so it is not left disabled.
        if (_newsEnableController != null)
        {
            _newsEnableController.enableNews(true);
            _newsEnableController = null;
        }
    }

    //************************************************************************
    //!
    //!	@brief		初期化処理
    //!
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void initialize()
    {}
    //************************************************************************
    //!
    //!	@brief		毎フレーム制御
    //!
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void control()
    {
        // Forwards the per-frame call to the current keyboard, if any.
        if (_commonKeyboard != null) { _commonKeyboard.OnGUI(); }
    }
    //************************************************************************
    //!
    //!	@brief		毎フレームキーボードの情報取得（Android用）
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void controlAndroid()
    {
        if (m_bOpened)
        {
            // Saved text is what resume() reopens with.
            _inputString = getText();
        }
    }

    //************************************************************************
    //!
    //!	@brief		キーボード起動
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void Open()
    {
        // Opens with an empty initial text.
        Open("");
    }
    //************************************************************************
    //!
    //!	@brief		キーボード起動_テキスト設定あり
    //!
    //!	@param[in]	mes：表示テキスト
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void Open(string mes)
    {
        // Closing first balances the previous open's news and type-level calls, so repeated Open()
        // calls never stack them.
        _close();
        _newsEnableController.enableNews(false);

        VirtualKeyboard.Config config = new VirtualKeyboard.Config();
        config.text(mes);

        _commonKeyboard = new VirtualKeyboard(config);
        // Type level 14 is ended in _close(), only while m_bOpened is set.
        InputManager.getInstance().startTypeLevel(14);

        m_bOpened = true;
    }
    //************************************************************************
    //!
    //!	@brief		オープン
    //!
    //!	@param[in]	config	設定情報
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void Open(VirtualKeyboard.Config config)
    {
        // Same steps as Open(string), with the whole config supplied by the caller.
        _close();
        _newsEnableController.enableNews(false);

        _commonKeyboard = new VirtualKeyboard(config);
        InputManager.getInstance().startTypeLevel(14);

        m_bOpened = true;
    }
    //************************************************************************
    //!
    //!	@brief		クローズ
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void Close()
    {
        // Public entry to the shared close steps.
        _close();
    }
    //************************************************************************
    //!
    //!	@brief		キーボードのキャンセル取得
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		bool / ゲームキーボードを取得してある場合、戻り値に_commonKeyboard.m_wasCanceledを返す。
    //!                          取得してない場合 True
    //!
    //************************************************************************
    public bool isCancel()
    {
        // With no keyboard, callers polling isDone() or isCancel() get true and stop waiting.
        if (_commonKeyboard != null) { return _commonKeyboard.m_wasCanceled; }
        return true;
    }
    //************************************************************************
    //!
    //!	@brief		キーボードの入力確定フラグ取得
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		bool / ゲームキーボードを取得してある場合、戻り値に_commonKeyboard.m_doneを返す
    //!                          取得してない場合True
    //!
    //************************************************************************
    public bool isDone()
    {
        if (_commonKeyboard != null) { return _commonKeyboard.m_done; }
        return true;
    }
    //************************************************************************
    //!
    //!	@brief		キーボードの入力状態取得
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		bool / _commonKeyboard.m_activeを返す
    //!                          取得してない場合True
    //!
    //************************************************************************
    public bool isActive()
    {
        // Also true when no keyboard exists, the same fallback as isDone().
        if (_commonKeyboard != null) { return _commonKeyboard.m_active; }
        return true;
    }
    //************************************************************************
    //!
    //!	@brief		キーボードの入力状態取得アクティブ
    //!                
    //!	@param[in]	text：取得する文字列
    //!                
    //!     
    //!
    //!	@retval		bool / _commonKeyboard.m_activeを返す
    //!                          取得してない場合 True
    //!
    //************************************************************************
    public void Active(string text)
    {
        // Does nothing without a keyboard; otherwise shows it again with the given text.
        if (_commonKeyboard != null) { _commonKeyboard.m_active = true; _commonKeyboard.m_text = text; }
    }
    //************************************************************************
    //!
    //!	@brief		キーボードからテキスト受け取り
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		string / _commonKeyboard.m_textを返す
    //!                          取得してない場合 ""
    //!
    //************************************************************************
    public string getText()
    {
        // Without a keyboard this returns empty text, so controlAndroid() cannot get null from it.
        if (_commonKeyboard != null) { return _commonKeyboard.m_text; }
        return "";
    }
    //************************************************************************
    //!
    //!	@brief		クローズ
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    private void _close()
    {
        // Release comes before the flag check so the keyboard is always dropped, even when
        // m_bOpened was never set.
        if (_commonKeyboard != null)
        {
            _commonKeyboard.release();
            _commonKeyboard = null;
        }
        // Guarded by the flag, so a second Close() does not re-enable news or end type level 14
        // twice.
        if (m_bOpened == true)
        {
            _newsEnableController.enableNews(true);
            InputManager.getInstance().endTypeLevel(14);
        }
        m_bOpened = false;

        _inputString = "";
    }
    //************************************************************************
    //!
    //!	@brief		一時停止
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void pause()
    { }
    //************************************************************************
    //!
    //!	@brief		再開
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void resume()
    {
        // The argument is read before Open's _close() clears _inputString, so the saved text still
        // reaches the new keyboard.
        if (m_bOpened)
        {
            Open(_inputString);
        }
    }
}
