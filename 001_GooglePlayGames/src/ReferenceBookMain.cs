/*
 * Runs the picture-book screen as a phase machine that control() drives once per frame. The
 * constructor fills two lists indexed by phase number, one with per-frame handlers and one with
 * entry actions, and then enters loading. _step runs an entry action once when the phase changes,
 * and the handlers call _step to advance. Loading waits for resources, both XML managers and the
 * network reply. The in phase then builds the catalog and list view and wipes in, and an event
 * check may hand control to a script. Idle lasts until the list view flags itself destroyed, which
 * starts wipe-out and then the destroy phase that isDone reports.
 */
using System.Collections.Generic;
using System.Collections;
using pumpkin.display;

/** 図鑑メイン */
public class ReferenceBookMain
{
    public static string _SWF_FILE_NAME = "main/UI_ReferenceBook.swf";

    /// <summary>
    /// The phase values are indices into _aPhaseControls and _aPhaseSteps, so their numbers must
    /// match the order of the Add calls in the constructor.
    /// </summary>
    static int _PHASE_LOADING  = 1;
    static int _PHASE_IN = 2;
    static int _PHASE_EVENT_CHECK = 3;
    static int _PHASE_START = 4;
    static int _PHASE_IDLE = 5;
    static int _PHASE_OUT = 6;
    static int _PHASE_DESTROY = 7;
    static int _PHASE_NONE = 0;
    int _phase = _PHASE_NONE;

    bool                    _bFadeInOut;                    //  フェードインアウトするか
    DisplayObjectContainer  _parent;                        //  親
    Sprite                  _stageLayer;
    ReferenceBookCatalog    _catalog;
    ListView2               _listView;                      //  図鑑リスト描画
    Hashtable               _netResponse;                   //  ネットワークレスポンス
    ReferenceBookXmlManager _referenceBookXml;              //  図鑑関係のXMLマネージャー
    ZoneListXmlManager      _zoneListXml;                   //  ゾーンのXMLマネージャー

    public delegate bool BoolReturnCallback();
    List<BoolReturnCallback> _aPhaseControls = new List<BoolReturnCallback>();
    List<ZnCallback.DefaultCallback> _aPhaseSteps = new List<ZnCallback.DefaultCallback>();

    /** コンストラクタ */
    public ReferenceBookMain(DisplayObjectContainer parent, bool bFadeInOut)
    {
        _parent = parent;
        _bFadeInOut = bFadeInOut;

        // Index 0 is null for the none phase, which keeps every later entry at the index equal to
        // its phase constant.
        _aPhaseControls.Add(null);
        _aPhaseControls.Add(this._controlLoading);
        _aPhaseControls.Add(this._controlIn);
        _aPhaseControls.Add(this._controlEventCheck);
        _aPhaseControls.Add(this._controlStart);
        _aPhaseControls.Add(this._controlIdle);
        _aPhaseControls.Add(this._controlOut);
        _aPhaseControls.Add(this._controlDestroy);

        _aPhaseSteps.Add(null);
        _aPhaseSteps.Add(this._stepLoading);
        _aPhaseSteps.Add(this._stepIn);
        _aPhaseSteps.Add(this._stepEventCheck);
        _aPhaseSteps.Add(this._stepStart);
        _aPhaseSteps.Add(this._stepIdle);
        _aPhaseSteps.Add(this._stepOut);
        _aPhaseSteps.Add(this._stepDestroy);

        // This must follow the filling of both lists, because _step indexes _aPhaseSteps.
        this._step(_PHASE_LOADING);
    }

    /** 解放 */
    public void release()
    {
        // Detaches the list view and the stage layer from their parents. Because the phase lists
        // are nulled, later control() calls skip the phase handlers.
        if (_listView != null) {
            if (_listView.parent != null) {
                _listView.parent.removeChild(_listView);
            }
            _listView.release();
        }
        _listView = null;

        if (_stageLayer != null) {
            if (_stageLayer.parent != null) {
                _stageLayer.parent.removeChild(_stageLayer);
            }
        }
        _stageLayer = null;
        _parent     = null;
        _aPhaseControls     = null;
        _aPhaseSteps        = null;
    }

    /** 制御 */
    public bool control()
    {
        // Runs the current phase's per-frame handler and ignores its bool result.
        if (_aPhaseControls != null && _aPhaseControls[_phase] != null) {
            _aPhaseControls[_phase]();
        }

        //  描画の制御
        if (_listView != null) {
            _listView.control();
            // Only idle moves to the out phase when the list view sets its destroy flag.
            if (_phase == _PHASE_IDLE && _listView.m_bIsDestroy) {
                this._step(_PHASE_OUT);
            }
        }

        return true;
    }

    /** 終わっているか */
    public bool isDone()
    {
        if (_phase == _PHASE_DESTROY) return true;
        return false;
    }

	#region フェイズ制御処理

    /** ロード */
    private void _stepLoading()
    {
		// Shows the grand menu but disables it until the start phase enables it again.
		ProcessMain.getInstance().m_grandmenu.visible(true, null);
		ProcessMain.getInstance().m_grandmenu.enable(false);
        //  ネットワーク
        NetMediator.getInstance().request(
            new NetTaskReferenceBookGet(_cbReferenceBookVerify));

        //  リソース
        ResourceManager rm = ResourceManager.getInstance();
        rm.load(_SWF_FILE_NAME);
		rm.load("UserInterface/UI_SystemMenu.swf");

        AsSoundManager sndmgr = AsSoundManager.getInstance();
        sndmgr.loadBgmResource(3);

        // XML関連
        _referenceBookXml = new ReferenceBookXmlManager();
        _zoneListXml = new ZoneListXmlManager();
    }
    private bool _controlLoading()
    {
        // Loading ends only when all four sources are ready. _netResponse is set by
        // _cbReferenceBookVerify, so this phase keeps waiting until the network reply arrives.
        bool bIsLoadEnd =
               ResourceManager.getInstance().isLoaded("")
            && _zoneListXml.isInitialized()
            && _referenceBookXml.isInitialized()
            && _netResponse != null;

        if (bIsLoadEnd) this._step(_PHASE_IN);

        return true;
    }
    /** [ネット]図鑑取得 */
    private void _cbReferenceBookVerify(NetResult response)
    {
        _netResponse = response.data;
    }

    /** イン */
    private void _stepIn()
    {
        //  一覧の作成
        _catalog = ReferenceBookCatalog.create(_netResponse, _zoneListXml, _referenceBookXml);
        // The raw response is dropped once the catalog has been built from it.
        _netResponse = null;

        //  ステージレイヤー
        _stageLayer = new Sprite();
        // The stage layer goes onto the parent first, and the list view is then added into it.
        _parent.addChild(_stageLayer);

        //  プラウザの作成
        _bootMonsterBook();

        //  スタートレイヤーをはめ込み
        _stageLayer.addChild(_listView);

        // ワイプイン
        ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
    }

    /// 図鑑プラウザの読み込み
    private void _bootMonsterBook()
    {
        _listView = new ListView2(_catalog, true, _bFadeInOut);

        //  [new]アイコンの非表示ブック登録
        int size = _catalog.calcSize();
        // As the book opens, every entry flagged new is passed to markMonster by its id.
        for (int ii = 0 ; ii < size ; ii++) {
            ReferenceBookInfoBase data = _catalog.selectByIndex(ii);
            if (data.m_bIsNew) {
                _catalog.markMonster(data.m_id);
            }
        }

        //  戻るボタンを殺す
        _listView.setEnableSystemButton(false);
    }
    private bool _controlIn()
    {
        // Event checks wait until the wipe-in has stopped.
        if (ProcessMain.getInstance().isWipeStop()) {
            this._step(_PHASE_EVENT_CHECK);
        }
        return true;
    }

    /** イベントチェック */
    private void _stepEventCheck()
    {
		// 図鑑開封イベント
		if (EventScriptManager.getInstance().checkStart(_cbEndEventScript, 1700, (uint eventId, ArrayList aArg) => {
            // The predicate given to checkStart accepts any event id and argument list.
            return true;
        })) return;

        // This is reached only when checkStart returned false. Otherwise the phase stays at event
        // check, whose handler does nothing, until _cbEndEventScript moves it to start.
        this._step(_PHASE_START);
    }
    /** イベントチェック */
    private bool _controlEventCheck()
    {
        return true;
    }

    /** スタート */
    private void _stepStart()
    {
		ProcessMain.getInstance().m_grandmenu.enable(true);
	}
    private bool _controlStart()
    {
        // Start lasts one frame: its handler moves straight to idle, whose entry action re-enables
        // the system button that _bootMonsterBook disabled.
        this._step(_PHASE_IDLE);
        return true;
    }

    /** アイドル */
    private void _stepIdle()
    {
        _listView.setEnableSystemButton(true);
    }
    private bool _controlIdle()
    {
        return true;
    }

    /** アウト */
    private void _stepOut()
    {
        // The wipe-out is centred on the list view's back button position.
        ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, _listView.getBackButtonCenterPos());
    }
    private bool _controlOut()
    {
        if (ProcessMain.getInstance().isWipeStop()) {
            this._step(_PHASE_DESTROY);
        }
        return true;
    }

    /** 破棄 */
    private void _stepDestroy()
    {
    }
    private bool _controlDestroy()
    {
        // control() ignores this false, so callers detect the end through isDone.
        return false;
    }

	/** フェイズを更新 */
	private void _step(int phase)
    {
        // Requests to re-enter the current phase are ignored, so each entry action runs once per
        // phase change.
        if (_phase == phase) return;
        _phase = phase;
		if (_aPhaseSteps[_phase] != null) _aPhaseSteps[_phase]();
	}
	#endregion

	// イベント終了
	virtual protected void _cbEndEventScript(int value)
	{
		// When the event script ends, the screen moves on to start, which re-enables the grand
		// menu.
		_step(_PHASE_START);
	}
}
