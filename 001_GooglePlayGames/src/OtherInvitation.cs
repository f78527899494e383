/*
 * Runs the invitation-code screen as a per-frame state machine. Each PHASE_ value indexes two
 * parallel handler lists: setPhase runs the _aPhase entry once when the phase changes, and
 * control() runs the _aControl entry every frame. On the first open() it waits for resources and
 * asks the server (NetTaskInviteIn) for the player's own code, the already-entered flag and a
 * limit; later opens skip straight to building the SWF UI, which is built once, plays its "in"
 * label and then waits in PHASE_SELECT. The input button opens an OtherInputCodeInvitation whose
 * text is checked locally, and the decide button sends the stored code with NetTaskInviteInput.
 * Results and errors appear in a WindowYesNoWindow that returns to selection once closed, while
 * the back button plays "out" until m_bClose turns true at PHASE_END.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.display;
using pumpkin.text;

public class OtherInvitation
{
    public const string RESOURCE_PATH = "OtherMenu/UI_Other_Invitation.swf";
    /// <summary>
    /// Each PHASE_ value is also the index of its handlers in _aPhase and _aControl, so the values
    /// must run 0 to 11 in the same order the constructor adds entries; a value outside that range
    /// would throw when the lists are indexed.
    /// </summary>
    private const int PHASE_NONE = 0;   /// <summary>処理なし</summary>
    private const int PHASE_LOAD = 1;   /// <summary>リソースロード中</summary>
    private const int PHASE_RECIVE = 2;   /// <summary>受信中</summary>
    private const int PHASE_INIT = 3;   /// <summary>初期化</summary>
    private const int PHASE_OPEN = 4;   /// <summary>開幕演出中</summary>
    private const int PHASE_SELECT = 5;   /// <summary>項目待ち</summary>
    private const int PHASE_INPUT_CODE = 6;   /// <summary>コードの入力中</summary>
    private const int PHASE_INPUT_RECEIVE = 7;   /// <summary>コードの送信中</summary>
    private const int PHASE_INPUT_RESULT = 8;   /// <summary>コードの入力完了</summary>
    private const int PHASE_INPUT_ERROR = 9;   /// <summary>コードの入力異常</summary>
    private const int PHASE_CLOSE = 10; /// <summary>閉幕演出中</summary>
    private const int PHASE_END = 11; /// <summary>終了</summary>

    /// <summary>
    /// Colour tag for the input button's label once _bInputed is true, in place of the white used
    /// while a code can still be entered.
    /// </summary>
    private const uint NOT_INPUT_COLOR = 0xffe337u;

    private AndroidBackKey _backkey;

    private int _phase;
    /// <summary>
    /// Entry handlers, run once by setPhase on a phase change; slots 0 and 11 are null, so entering
    /// PHASE_NONE or PHASE_END does nothing.
    /// </summary>
    private List<ZnCallback.DefaultCallback> _aPhase;
    /// <summary>
    /// Per-frame handlers, run by control() for the current phase; the same null slots make
    /// PHASE_NONE and PHASE_END idle.
    /// </summary>
    private List<ZnCallback.DefaultCallback> _aControl;
    private Sprite _parent;
    private MovieClip _baseMc;
    private ButtonBase _backBtn;
    private ButtonBase _codeCopyBtn;
    private ButtonBase _codeInputBtn;
    private ButtonBase _codeDecideBtn;
    private OtherInputCodeInvitation _inputCode;
    private WindowYesNoWindow _wnd;
    /// <summary>
    /// ProfileRewardInfo entries from the last successful submission, read by
    /// getResultInvitationMessage.
    /// </summary>
    private ArrayList _aRewardInfo;
    private string _strMyCode;
    /// <summary>
    /// Locally validated code waiting to be sent; empty means nothing to send, which keeps the
    /// decide button disabled in setButtonEnable.
    /// </summary>
    private string _strInputCode;
    private int _limitMax;
    /// <summary>
    /// Set by cbReceive once the server data has arrived; every later open() then skips loading and
    /// the request, and nothing in this class clears it.
    /// </summary>
    private bool _bReceive;
    /// <summary>
    /// True when the server reports a code was already entered, or after a submission with bExist;
    /// from then on the input and decide buttons stay disabled, and nothing in this class sets it
    /// back.
    /// </summary>
    private bool _bInputed;
    /// <summary>
    /// Server's bExist flag for the last submission; picks the reward message or message 1842 in
    /// phaseInputResult.
    /// </summary>
    private bool _bExist;
        
    /// <summary>コンストラクタ</summary>
    public OtherInvitation( Sprite parent )
    {
        _parent= parent;

        // Flags start cleared, so the first open() goes through PHASE_LOAD and the server request.
        _bInputed = false;
        _bReceive = false;
        _strInputCode = string.Empty;

        // Handlers are added in PHASE_ order, index 0 through 11; inserting or removing one would
        // shift every later phase onto the wrong handler.
        _aPhase = new List<ZnCallback.DefaultCallback>();
        _aPhase.Add( null );
        _aPhase.Add( this.phaseLoad );
        _aPhase.Add( this.phaseReceive );
        _aPhase.Add( this.phaseInit );
        _aPhase.Add( this.phaseOpen );
        _aPhase.Add( this.phaseSelect );
        _aPhase.Add( this.phaseCodeInput );
        _aPhase.Add( this.phaseInputReceive );
        _aPhase.Add( this.phaseInputResult );
        _aPhase.Add( this.phaseInputError );
        _aPhase.Add( this.phaseClose );
        _aPhase.Add( null );

        // Same ordering rule as _aPhase, one entry per PHASE_ value.
        _aControl = new List<ZnCallback.DefaultCallback>();
        _aControl.Add( null );
        _aControl.Add( this.controlLoad );
        _aControl.Add( this.controlReceive );
        _aControl.Add( this.controlInit );
        _aControl.Add( this.controlOpen );
        _aControl.Add( this.controlSelect );
        _aControl.Add( this.controlCodeInput );
        _aControl.Add( this.controlInputReceive );
        _aControl.Add( this.controlInputResult );
        _aControl.Add( this.controlInputError );
        _aControl.Add( this.controlClose );
        _aControl.Add( null );
    }

    /// <summary>解放</summary>
    public void release()
    {
        if (_backkey != null)
        {
            _backkey.release();
        }
        _backkey = null;

        // ボタンを解放してから親から外す（ButonManagerが削除できなくなるため）
        if( _codeCopyBtn != null )
        {
            ButtonManager.getInstance().delButton( _codeCopyBtn, true );
            _codeCopyBtn.release();
            _codeCopyBtn = null;
        }
        if( _codeInputBtn != null )
        {
            ButtonManager.getInstance().delButton( _codeInputBtn, true );
            _codeInputBtn.release();
            _codeInputBtn = null;
        }
        if( _codeDecideBtn != null )
        {
            ButtonManager.getInstance().delButton( _codeDecideBtn, true );
            _codeDecideBtn.release();
            _codeDecideBtn = null;
        }

        if( _baseMc != null && _baseMc.parent != null )
        {
            _baseMc.parent.removeChild( _baseMc );
        }

        if( _wnd != null )
        {
            _wnd.release();
        }
        _wnd = null;

        // Button
        _codeCopyBtn = null;
        _codeInputBtn = null;
        _codeDecideBtn = null;

        // 本体
        _baseMc = null;

        // 各フェーズ関数が消える可能性があるので直下で解放
        _aPhase = null;
        _aControl = null;
    }

    /// <summary>操作処理</summary>
    public void control()
    {
        // The phase handler runs before the input dialog's control. controlCodeInput may release
        // and null _inputCode, and the null check below then skips the released dialog.
        if( _aControl != null && _aControl[_phase] != null )
        {
            _aControl[_phase]();
        }

        if( _inputCode != null )
        {
            _inputCode.control();
        }
    }

    /// <summary>開幕</summary>
    public void open()
    {
        _strInputCode  = string.Empty;
        // Server data is fetched only on the first open; later opens start at PHASE_INIT, which
        // reuses the existing movie if there is one.
        if( _bReceive == false ) {
            setPhase( PHASE_LOAD );
        } else {
            setPhase( PHASE_INIT );
        }
    }

    /// <summary>閉じたか</summary>
    public bool m_bClose { get { return _phase == PHASE_END; } }

    /// <summary>フェーズシーケンサ</summary>
    private void setPhase( int phase )
    {
        // Re-entering the current phase is ignored, so entry handlers such as phaseSelect run once
        // per real change; pressing copy during PHASE_SELECT therefore re-runs nothing.
        if( _phase == phase ) { return; }
        _phase = phase;
        // After release() has nulled _aPhase, only _phase changes here.
        if( _aPhase != null && _aPhase[_phase] != null )
        {
            _aPhase[_phase]();
        }
    }

    private void phaseLoad()
    {
    }

    private void controlLoad()
    {
        // Polls every frame until ResourceManager reports loading done, then moves on to the
        // server request.
        if( ResourceManager.getInstance().isLoaded( string.Empty ) )
        {
            setPhase( PHASE_RECIVE );
        }
    }

    private void phaseReceive()
    {
        // The reply arrives through cbReceive; controlReceive does nothing, so the screen waits in
        // PHASE_RECIVE until then.
        NetMediator.getInstance().request( new NetTaskInviteIn( new ZnCallback.NetResultCallback( cbReceive ) ) );
    }

    private void controlReceive()
    {
        // なにもしない
    }

    private void cbReceive( NetResult res )
    {
        // The own code goes through str2hankaku, as typed input does in controlCodeInput, so the
        // two can be compared directly.
        _strMyCode = AScomp.toString( res.data["inviteCode"] );
        _strMyCode = ZnUtils.str2hankaku( _strMyCode );

        _bInputed = AScomp.toBoolean( res.data["bInputed"] );
        _limitMax = AScomp.toInt( res.data["inviteLimit"] );
        _bReceive = true;
        setPhase( PHASE_INIT );
    }

    private void phaseInit ()
    {
        // The movie and buttons are built only while _baseMc is null, so an open after a close
        // reuses them, and the labels set here, including the limit text, are not refreshed.
        if ( _baseMc == null)
        {
            _baseMc = ResourceManager.getInstance()
                                     .createResource( "shopWindowMc", RESOURCE_PATH );
            _parent.addChild( _baseMc );

            _backBtn = new ButtonBase( _baseMc.getChildByTree( "titleBarMc.backBtn" ),this.cbButton );
            _codeCopyBtn = new ButtonBase( _baseMc.getChildByTree( "invitationMc.CopyBtn" ), this.cbButton );
            _codeDecideBtn = new ButtonBase( _baseMc.getChildByTree( "invitationMc.DecisionBtn" ), this.cbButton );
            _codeInputBtn = new ButtonBase( _baseMc.getChildByTree("invitationMc.FriendCordBtn")
                                                 , this.cbButton );
            TextControl.setIdText(_baseMc.getChildByTree("titleBarMc.titleMc.textDt")
                                         ,1811,false,true);
            TextControl.setIdText( _baseMc.getChildByTree("invitationMc.textMc.textDt" )
                                         , 1838, false, true);
            TextControl.setIdText( _backBtn.movie.getChildByTree("textMc.textDt")
                                         , 3, false, true);
            TextControl.setIdText( _codeCopyBtn.movie.getChildByTree("textMc.textDt")
                                         , 1835, false, true);
            TextControl.setIdText( _codeDecideBtn.movie.getChildByTree("textMc.textDt")
                                         , 9, false, true);

            // Message 1839 is a printf format filled with _limitMax.
            string text = Printf.printf( MessageManager.getInstance().getMessage( 1839 ), _limitMax );
            TextControl.setText( _baseMc.getChildByTree("invitationMc.invitationNumberMc.textDt"),
                                 text, false, true );
            TextControl.setText( _baseMc.getChildByTree("invitationMc.CordtextMc.textDt"),
                                 _strMyCode, false, true );

            // The back key is tied to _backBtn, so it goes through cbButton like a tap on that
            // button.
            _backkey = new AndroidBackKey(this, 0);
            _backkey.addBackKeyButton(_backBtn);
        }
        // Buttons stay disabled through the opening animation; phaseSelect turns them on.
        setButtonEnable( false );
    }

    private void controlInit()
    {
        // PHASE_INIT lasts one frame: the next control() call starts the opening animation.
        setPhase (PHASE_OPEN);
    }

    private void phaseOpen ()
    {
        ZnUtils.playLabel( _baseMc, "in" );
    }

    private void controlOpen()
    {
        // Stays in PHASE_OPEN until the movie's current label is "stay".
        if (_baseMc.currentLabel == "stay")
        {
            setPhase (PHASE_SELECT);
        }
    }

    private void phaseSelect()
    {
        // Buttons are registered with ButtonManager on each entry to PHASE_SELECT; once _bInputed
        // is true, the input button is removed from ButtonManager instead. The grand menu disabled
        // in phaseCodeInput is re-enabled here.
        ButtonManager.getInstance().addButton(_backBtn, 0, false);
        ButtonManager.getInstance().addButton(_codeCopyBtn, 0, false);
        ButtonManager.getInstance().addButton(_codeDecideBtn, 0, false);
        if( _bInputed == false )
        {
            ButtonManager.getInstance().addButton(_codeInputBtn, 0, false);
        }
        else
        {
            ButtonManager.getInstance().delButton(_codeInputBtn, false);
        }
        ProcessMain.getInstance().m_grandmenu.enable (true);
        setButtonEnable( true );
    }

    private void controlSelect()
    {
    }

    private void phaseCodeInput()
    {
        // While the dialog is open, this screen's buttons and the grand menu are disabled; the
        // dialog starts with the last accepted code.
        setButtonEnable( false );
        ProcessMain.getInstance().m_grandmenu.enable (false);
        _inputCode = new OtherInputCodeInvitation (_strInputCode);
    }

    ///<summary>Code入力処理</summary>
    private void controlCodeInput ()
    {
        // Waits for the dialog to end; a cancelled dialog skips every check. Otherwise the checks
        // run in order: the length after str2hankaku must equal INPUT_NUM, the code must differ
        // from _strMyCode, then errorCheck must pass. The first failure opens an error window and
        // leaves _strInputCode unchanged.
        if (_inputCode.m_bEnd)
        {
            if (_inputCode.m_bCancel == false)
            {
                string strInputCode = ZnUtils.str2hankaku( _inputCode.m_inputText );
                if (strInputCode.Length != OtherInputCodeInvitation.INPUT_NUM)
                {
                    // 文字数足りてない
                    openYesNoWindow( MessageManager.getInstance().getMessage( 1845 ) );
                }
                else if (strInputCode == _strMyCode)
                {
                    // 自分のコードは入力できない
                    openYesNoWindow( MessageManager.getInstance().getMessage( 1843 ) );
                }
                else if( errorCheck( strInputCode ) == false )
                {
                    // 記号入っている
                    openYesNoWindow( MessageManager.getInstance().getMessage( 1844 ) );
                }
                else
                {
                    _strInputCode = strInputCode;
                }
            }
            _inputCode.release ();
            _inputCode = null;

            // A non-null _wnd here means a check failed, so PHASE_INPUT_ERROR waits for that
            // window; otherwise selection resumes with the new code on the label and the decide
            // button enabled.
            if (_wnd == null)
            {
                setPhase (PHASE_SELECT);
            }
            else
            {
                setPhase( PHASE_INPUT_ERROR );
            }
        }
    }

    private void phaseInputReceive()
    {
        setButtonEnable(false);
        // Decide is enabled only with a non-empty _strInputCode and _bInputed false, so the code
        // sent here has passed controlCodeInput's checks.
        NetMediator.getInstance().request( new NetTaskInviteInput( new ZnCallback.NetResultCallback( cbInputReceive ), _strInputCode ) );
    }

    private void controlInputReceive()
    {
    }

    private void cbInputReceive( NetResult res )
    {
        //callback関数  報酬を配列にいれて
        _bExist = AScomp.toBoolean(res.data["bExist"]);

        _aRewardInfo = new ArrayList();
        if (res.errorCode == 0 && _bExist) {
            // Each aRewardInfo entry is cast to Hashtable and handed to
            // ProfileRewardInfo.setParameter.
            foreach (Hashtable hashRewardData in res.data["aRewardInfo"] as ArrayList)
            {
                ProfileRewardInfo prizeData = new ProfileRewardInfo();
                prizeData.setParameter(hashRewardData);
                _aRewardInfo.Add( prizeData );
            }
        }
        setPhase( PHASE_INPUT_RESULT ); 
    }

    private void phaseInputResult()
    {
        string message = string.Empty;
        // On success the code is spent: _bInputed goes true and _strInputCode is cleared, so the
        // input and decide buttons stay off back in PHASE_SELECT. On failure the typed code is
        // kept and message 1842 is shown.
        if (_bExist) {
            _bInputed = true;
            _strInputCode = string.Empty;
            message = getResultInvitationMessage();
        } else {
            message = MessageManager.getInstance().getMessage( 1842 );
        }
        openYesNoWindow( message );
    }
    
    private void controlInputResult()
    {
        // Polls the result window; once it has closed and been released, selection resumes.
        if (_wnd.m_bClosed)
        {
            _wnd.release();
            _wnd = null;

            setPhase (PHASE_SELECT);
        }
    }

    private void openYesNoWindow( string strText )
    {
        // The window gets title 1811, the same text id as the screen title, and one line of text;
        // the handle kept in _wnd is what controlCodeInput checks to choose the error phase.
        _wnd = new WindowYesNoWindow( new WindowYesNoWindowConfig().addTitle(1811)
                                                                            .addTexts( new string[] { strText } )
                                                                            .addCloseButton( PHASE_CLOSE ) );
    }
    
    private void phaseInputError()
    {
    }
    
    private void controlInputError()
    {
        // Same wait as controlInputResult, here for validation errors from controlCodeInput.
        if (_wnd.m_bClosed)
        {
            _wnd.release();
            _wnd = null;

            setPhase( PHASE_SELECT );
        }
    }

    private void phaseClose()
    {
        // Buttons are disabled before the "out" animation so no tap can change the phase
        // mid-close.
        setButtonEnable( false );
        ZnUtils.playLabel( _baseMc, "out" );
    }

    private void controlClose()
    {
        // PHASE_END has no handlers, so the screen idles there and m_bClose reports true.
        if( _baseMc.currentLabel == "end" )
        {
            setPhase( PHASE_END );
        }
    }

    /// <summary>報酬名取得</summary>
    private string getResultInvitationMessage ()
    {
        // An empty reward list gives the same message, 1842, as a failed submission.
        if ( _aRewardInfo.Count == 0 ) {
            // 報酬がない場合
            return MessageManager.getInstance().getMessage( 1842 );
        }
        string message = string.Empty;
        string text = string.Empty;

        message = MessageManager.getInstance().getMessage( 1840 );
           
        // With one reward, each field that is not -1 (or not null) overwrites text in turn, so the
        // last match wins: equip, then mons, gem, title, icon, gold, item name. For example, a
        // reward with both m_gold and m_gem set shows message 1210. The chosen text replaces %s in
        // message 1840; two or more rewards show message 1841 with no names.
        if ( _aRewardInfo.Count == 1 ) {
            // １つだけの場合
            ProfileRewardInfo rewardInfo = _aRewardInfo[0] as ProfileRewardInfo;
                                
            if ( rewardInfo.m_itemCategory != -1 )
            {
                text = ProfileSystem.m_pItemDataManager.getItemNameFromId( rewardInfo.m_itemCategory, rewardInfo.m_itemId);
            }
            if ( rewardInfo.m_gold != -1 )
            {
                text = MessageManager.getInstance().getMessage(1209);
            }
            if ( rewardInfo.m_iconId != -1 )
            {
                text = MessageManager.getInstance().getMessage(1211);
            }
            if ( rewardInfo.m_titleId != -1 )
            {
                text = MessageManager.getInstance().getMessage(1212);

            }
            if ( rewardInfo.m_gem != -1 )
            {
                text = MessageManager.getInstance().getMessage(1210);
            }

            if ( rewardInfo.m_mons != null ) {
                text = rewardInfo.m_mons.m_profSpecies.m_name;
            }
            if ( rewardInfo.m_equip != null ) {
                text = rewardInfo.m_equip.m_dispPlusName;
            }

            message = MessageManager.getInstance().getMessage( 1840 );
            message = message.Replace( "%s", text );
        } else {
            message = MessageManager.getInstance().getMessage( 1841 );
        }
        return message;
    }

    /// <summary>入力ボタンのテキスト変更</summary>
    private void setInputButtonText()
    {
        string text = string.Empty;
        if( _bInputed == false )
        {
            // While input is allowed, the label shows message 1836 if no code is stored, or the
            // stored code, both in white; after _bInputed it shows message 1837 in
            // NOT_INPUT_COLOR.
            if( _strInputCode == null ||
                _strInputCode == string.Empty )
            {
                text = TextControl.createColorTag( 0xffffffffu ) + MessageManager.getInstance().getMessage( 1836 );
            }
            else
            {
                text = TextControl.createColorTag( 0xffffffffu ) + _strInputCode;
            }
            TextControl.setText( _codeInputBtn.movie.getChildByTree( "textMc.textDt" ), text, false, true );
        }
        else
        {
            text = TextControl.createColorTag( NOT_INPUT_COLOR ) + MessageManager.getInstance().getMessage( 1837 );
            TextControl.setText( _codeInputBtn.movie.getChildByTree( "textMc.textDt" ), text, false, true );
        }
    }

    /// <summary>ボタンのかちかち管理</summary>
    private void setButtonEnable( bool bEnable )
    {
        if( _backBtn != null )
        {
            _backBtn.enable( bEnable );
        }

        if( _codeCopyBtn != null )
        {
            _codeCopyBtn.enable( bEnable );
        }

        if( _codeDecideBtn != null )
        {
            // Decide and input obey bEnable only while allowed: decide needs a stored code and
            // _bInputed false, and input needs _bInputed false. Otherwise they are forced off even
            // when bEnable is true.
            if( _strInputCode != string.Empty && _bInputed == false )
            {
                _codeDecideBtn.enable( bEnable );
            }
            else
            {
                _codeDecideBtn.enable( false );
            }
        }

        if( _codeInputBtn != null )
        {
            if( _bInputed == false )
            {
                _codeInputBtn.enable( bEnable );
            }
            else
            {
                _codeInputBtn.enable( false );
            }
        }
        // Every enable change also refreshes the input button label, which is how an accepted or
        // cleared code reaches the screen.
        setInputButtonText();
    }

    /// <summary>サーバーに送る前に文字が不正ならサーバークラッシュするので、ここで処理する</summary>
    private bool errorCheck( string strInput  )
    {
        // Null or empty input fails. Each character is tested on its own against ASCII letters and
        // digits, so "ab12" passes and "ab-2" fails at '-'; full-width digits fail too, since the
        // ranges are ASCII only.
        if (strInput == null || strInput == string.Empty)
        {
            return false;
        }
        for (int i = 0; i < strInput.Length; ++i)
        {
            string check = AScomp.toString( strInput[ i ] );
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex( "^[0-9a-zA-Z]+$" );
            if( regex.IsMatch( check ) == false )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>ボタンのコールバック</summary>
    private void cbButton( ButtonBase btn, AsPoint pos )
    {
        // The phase stays 0 (PHASE_NONE) if no button matches.
        int phase = 0;
        if( btn == _backBtn )
        {
            // Back while the movie is not at "stay" targets PHASE_SELECT instead of closing; once
            // the movie sits at "stay", it closes.
            if( _baseMc != null && _baseMc.currentLabel != "stay" )
            {
                phase = PHASE_SELECT;
            }
            else
            {
                phase = PHASE_CLOSE;
            }
        }
        else if( btn == _codeCopyBtn )
        {
            // Copy puts the own code on the clipboard; the following setPhase(PHASE_SELECT) does
            // nothing while already in that phase.
            SmartDeviceUtility.setCopyboard( _strMyCode );
            phase = PHASE_SELECT;
        }
        else if( btn == _codeDecideBtn )
        {
            phase = PHASE_INPUT_RECEIVE;
        }
        else if( btn == _codeInputBtn )
        {
            phase = PHASE_INPUT_CODE;
        }
        setPhase( phase );
    }
};
