/*
 * Wraps Unity's TouchScreenKeyboard. Config is a fluent builder whose setters return the same
 * instance, so options can be chained before being passed in. The constructor hands every option
 * to TouchScreenKeyboard.Open in one call, and the properties read or write the native keyboard's
 * done, wasCanceled, text and active values. After release() nulls _keyboard, any of those
 * properties throws NullReferenceException, so SystemKeyboard drops its reference at the same
 * time.
 */
using UnityEngine;

public class VirtualKeyboard
{
    // 入力デバイス情報               
    private TouchScreenKeyboard _keyboard;

    //----------------------------------------------
    /// Config
    public class Config
    {
        /// <summary>
        /// Defaults: empty text and placeholder, autocorrection on, and multiline, secure and alert
        /// off.
        /// </summary>
        private string                      _text = string.Empty;
        /// <summary>
        /// Left unset, this holds the enum's zero value, which is TouchScreenKeyboardType.Default.
        /// </summary>
        private TouchScreenKeyboardType     _keyboardType;
        private bool                        _autocorrection = true;
        private bool _multiline = false;
        private bool _secure = false;
        private bool _alert = false;
        /// プレースホルダーの表示
        private string _textPlaceholder = string.Empty;

        public string           m_text { get { return _text; } }
        public TouchScreenKeyboardType m_keyboardType { get { return _keyboardType; } }
        public bool             m_autocorrection { get { return _autocorrection; } }
        public bool             m_multiline { get { return _multiline; } }
        public bool             m_secure { get { return _secure; } }
        /// 多言語キーボードで初期入力方法が利用者の意図
        /// と異なる場合の警告表示.
        public bool             m_alert { get { return _alert; } }
        public string           m_textPlaceholder { get { return _textPlaceholder; } }

        /// 表示文字列
        public Config text(string value)                    { _text = value; return this; }
        /// キーボード種別
        public Config keyboardType(TouchScreenKeyboardType value) { _keyboardType = value; return this; }
        /// 予測補正
        public Config autocorrection(bool value)            { _autocorrection = value; return this; }
        /// 複数行の入力受け付けがある
        public Config multiline(bool value)                 { _multiline = value; return this; }
        /// 表示文字を隠す
        public Config secure(bool value)                    { _secure = value; return this; }
        /// 多言語キーボードで初期入力方法が利用者の意図
        /// と異なる場合の警告表示
        public Config alert(bool value)                     { _alert = value; return this; }
        /// プレースホルダーの表示
        public Config textPlaceholder(string value)         { _textPlaceholder = value; return this; }
    }

    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //!
    //!	@param[in]	config - OpenParam
    //!                
    //!
    //!	@retval		なし / CommonKeyboard
    //!
    //************************************************************************
    public VirtualKeyboard(VirtualKeyboard.Config config)
    {
        // The argument order matches TouchScreenKeyboard.Open(text, type, autocorrection,
        // multiline, secure, alert, placeholder), and constructing the wrapper is what opens the
        // keyboard.
        _keyboard = TouchScreenKeyboard.Open(config.m_text, config.m_keyboardType, config.m_autocorrection
                                                        , config.m_multiline, config.m_secure, config.m_alert, config.m_textPlaceholder);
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
        // Only drops the reference; the native keyboard's active flag is not changed here.
        _keyboard = null;
    }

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
    public void OnGUI()
    {

    }

    //************************************************************************
    //!
    //!	@brief		完了フラグ ボタンが押されたら True
    //!                取得
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		bool / _keyboard.done
    //!
    //************************************************************************
    public bool m_done
    {
        get
        {
            // Read straight from the native keyboard on each access, with no cached copy.
            return _keyboard.done;
        }
    }

    //************************************************************************
    //!
    //!	@brief		キャンセルフラグ
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		bool / _keyboard.wasCanceled
    //!
    //************************************************************************
    public bool m_wasCanceled
    {
        get
        {
            // Read live, like m_done; SystemKeyboard reads it through isCancel().
            return _keyboard.wasCanceled;
        }
    }

    //************************************************************************
    //!
    //!	@brief		プロパティ
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		string / _keyboard.text
    //!
    //************************************************************************
    public string m_text
    {
        get
        {
            return _keyboard.text;
        }
        set
        {
            // Writing replaces the text in the native input field; SystemKeyboard.Active() uses
            // this.
            _keyboard.text = value;
        }
    }

    //************************************************************************
    //!
    //!	@brief		オープンフラグ
    //!                
    //!	@param[in]	なし
    //!                
    //!
    //!	@retval		bool / _keyboard.active
    //!
    //************************************************************************
    public bool m_active
    {
        get
        {
            return _keyboard.active;
        }
        set
        {
            // Setting true shows the native keyboard again and false hides it.
            _keyboard.active = value;
        }
    }
}
