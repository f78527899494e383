/// <summary>その他メニュー　関数群</summary>
public class OtherMain : ProcessBase
{
    /// <summary>
    /// Phase ids are not contiguous; _setPhase and control() dispatch on them by switch, and
    /// _PHASE_NONE and _PHASE_EXIT have no init step.
    /// </summary>
    protected const int _PHASE_NONE = 0;
    protected const int _PHASE_LOADING = 1;
    protected const int _PHASE_OPEN = 2;
    protected const int _PHASE_CLOSE = 3;

    protected const int _PHASE_EVENT_CHECK = 10;
    protected const int _PHASE_MAIN = 20;
    protected const int _PHASE_EXIT = 99;

    private int _phase = 0;
    private pumpkin.display.Sprite _sprite;
    private OtherScrollMenu _mainScroll;

    protected int _nextProcessId;

    public OtherMain ()
    {
        _sprite = new pumpkin.display.Sprite ();
        addChild (_sprite);

        // The constructor enters _PHASE_LOADING at once, starting the BGM and resource loads; the
        // grand menu is shown but stays disabled until _phaseMain.
        _setPhase (_PHASE_LOADING);
		ProcessMain.getInstance().m_grandmenu.visible( true,null );  
		ProcessMain.getInstance().m_grandmenu.enable ( false );  
   }

    /// <summary>解放</summary>
    public override void release ()
    {
        if( _mainScroll != null )
        {
            _mainScroll.release ();
        }
        _mainScroll = null;
        if( _sprite != null )
        {
            _sprite.parent.removeChild (_sprite);
        }
        _sprite = null;

        base.release ();
    }

    /// <summary>操作処理</summary>
    public override bool control ()
    {
        // The current phase's per-frame step runs first, then the scroll menu's; control() returns
        // false only in _PHASE_EXIT.
        switch (_phase)
        {
        case _PHASE_LOADING:
            _controlLoading ();
            break;
        case _PHASE_OPEN:
            _controlOpen ();
            break;
        case _PHASE_EVENT_CHECK:
            _controlEventScript ();
            break;
        case _PHASE_MAIN:
            _controlMain ();
            break;
        case _PHASE_CLOSE:
            _controlClose ();
            break;
        case _PHASE_EXIT:
            return false;
        }

        if( _mainScroll != null )
        {
            _mainScroll.control ();
        }

        return true;
    }

    /// <summary>プロセスID</summary>
    public override int m_processId
    {
        get { return 51; }
    }

    /// <summary>遷移先プロセスID取得</summary>
    public override int m_nextProcessId
    {
        get { return _nextProcessId; }
    }
#region フェーズ処理
    // フェーズ移行
    protected void _setPhase (int phase)
    {
        // Setting the same phase again is ignored, so each init step runs once per change.
        if (_phase != phase)
        {
            _phase = phase;

            // フェーズ初期化処理
            switch (_phase)
            {
            case _PHASE_LOADING:
                _phaseLoading ();
                break;
            case _PHASE_OPEN:
                _phaseOpen ();
                break;
            case _PHASE_EVENT_CHECK:
                _phaseEventScript ();
                break;
            case _PHASE_MAIN:
                _phaseMain ();
                break;
            case _PHASE_CLOSE:
                _phaseClose ();
                break;
            }
        }
    }

    /// <summary>ローディング中</summary>
    protected void _phaseLoading ()
    {
		AsSoundManager.getInstance().loadBgmResource( 3 );
        // ロード
        ResourceManager.getInstance ().load (OtherScrollMenu.FILE_PATH, null, null, false);
    }

    /// <summary>ローディング中</summary>
    protected void _controlLoading ()
    {
        // Polls ResourceManager each frame; the scroll menu is only created after this passes, in
        // _phaseOpen.
        if (ResourceManager.getInstance ().isLoaded (""))
        {
            _setPhase (_PHASE_OPEN);
        }
    }

    /// <summary>オープン中</summary>
    protected void _phaseOpen ()
    {
		AsSoundManager.getInstance().playBgm(3, 1000);
        // 開幕演出
        ProcessMain.getInstance().wipeIn (Config.DEFAULT_WIPE_FRAME);
        // The scroll menu is created during the wipe-in but kept disabled until _phaseMain; its
        // back button reports through cbBackButtonClick.
        _mainScroll = new OtherScrollMenu (_sprite, cbBackButtonClick);
        _mainScroll.open ();
        _mainScroll.setEnable (false);
    }

    /// <summary>オープン中</summary>
    protected void _controlOpen ()
    {
        // オープンが終わったら
        if (ProcessMain.getInstance ().isWipeStop ())
        {
            // イベントチェック
            _setPhase (_PHASE_EVENT_CHECK);
        }
    }

    /// <summary>イベントチェック</summary>
    protected void _phaseEventScript ()
    {
        // When checkStart returns true, the phase stays in _PHASE_EVENT_CHECK and
        // _cbEndEventScript later moves on to _PHASE_MAIN; when it returns false, the main phase
        // starts at once. The filter lambda accepts every event id.
        if (EventScriptManager.getInstance().checkStart (_cbEndEventScript, 2000,
            (uint eventId, System.Collections.ArrayList aArg) => {
                return true;
            }, null))
        {
            return;
        }

        _setPhase (_PHASE_MAIN);
    }

    /// <summary>イベントチェック</summary>
    protected void _controlEventScript ()
    {
    }

    /// <summary>メイン処理フェーズ初期化</summary>
    protected void _phaseMain ()
    {
        // メインを開始
        _mainScroll.setEnable (true);
		ProcessMain.getInstance().m_grandmenu.enable ( true );
    }

    /// <summary>メイン処理フェーズ</summary>
    protected void _controlMain ()
    {
    }

    /// <summary>クローズ処理</summary>
    protected void _phaseClose ()
    {
		ProcessMain.getInstance().m_grandmenu.enable ( false );
        // The wipe-out is centred on the scroll menu's back button, and the return process id is
        // stored now so m_nextProcessId is set before control() returns false.
        ProcessMain.getInstance ().wipeOut (Config.DEFAULT_WIPE_FRAME, _mainScroll.getBackButtonCenterPos ());
        _nextProcessId = ProcessMain.getInstance ().getReturnProecessId ();
    }

    /// <summary>クローズ中</summary>
    protected void _controlClose ()
    {
        // Once the wipe stops, _PHASE_EXIT makes control() return false.
        if (ProcessMain.getInstance ().isWipeStop ())
        {
            _setPhase (_PHASE_EXIT);
        }
    }
#endregion
#region コールバック関数
    protected void cbBackButtonClick ()
    {
        // The menu is disabled first, then the close phase starts the wipe-out.
        _mainScroll.setEnable (false);
        _setPhase (_PHASE_CLOSE);
    }

    protected virtual void _cbEndEventScript (int value)
    {
        // The value is ignored; any end of the event script leads to the main phase.
        _setPhase (_PHASE_MAIN);
    }
#endregion
}
