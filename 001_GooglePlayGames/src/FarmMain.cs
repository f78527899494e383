/*
 * Runs the monster farm screen as a phase state machine: `_setPhase` runs a one-shot `_changeX`
 * entry step, and `control()` runs the matching `_controlX` step every frame. Startup goes from
 * receive (a farm network request) to loading (resources and BGM), then open (wipe-in), script (an
 * optional event script) and select. The bye flow lets the player pick monsters and trade them for
 * gold, passing through message, select, confirm or rare-monster warning, over-gold warning,
 * connect, result and exit, and back to select. Button and yes/no window callbacks trigger these
 * transitions. Leaving is settled with ProcessMain through `canNext` and `canNextContinue`, which
 * can first send pending monster status updates.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class FarmMain : ProcessBase, ProcessMain.NextProcessEventListener
{
	/// <summary>
	/// Result codes from `_monsterList.byeCheckSelectMonster()`, switched on in
	/// `_cbClickByeConfirmBtn`: 0 goes on to confirmation, 1 goes to the rare-monster warning, and
	/// 2 and 3 show a message and then return to selection.
	/// </summary>
	public const int BYE_CHECK_RESULT_SUCCESS = 0;
	public const int BYE_CHECK_RESULT_RARE_MONSTER = 1;
	public const int BYE_CHECK_RESULT_OVER_SELECT = 2;
	public const int BYE_CHECK_RESULT_DISABLE_MONSTER = 3;
	public const int BYE_WARNING_RANK = 4;

	//--------------------------
	// 画面遷移フェイズ.
	//--------------------------
	protected const int _PHASE_NONE				= 0;
	/// <summary>
	/// These values are only keys for the switches in `_setPhase` and `control`. `_PHASE_NONE`,
	/// `_PHASE_RECIEVE` and `_PHASE_WAIT` have no per-frame step, so `control` only ticks the
	/// sub-windows while in them.
	/// </summary>
	protected const int _PHASE_RECIEVE			= 1;
	protected const int _PHASE_LOADING			= 2;
	protected const int _PHASE_OPEN				= 3;
	protected const int _PHASE_SCRIPT			= 4;
	protected const int _PHASE_SELECT			= 10;

	/// <summary>
	/// Bye (release) flow phases. `_PHASE_BYE_EXIT` lasts one frame and then falls back to
	/// `_PHASE_BYE_SELECT`.
	/// </summary>
	protected const int _PHASE_BYE_MESSAGE		= 30;
	protected const int _PHASE_BYE_SELECT		= 31;
	protected const int _PHASE_BYE_CONFIRM		= 32;
	protected const int _PHASE_BYE_CONNECT		= 33;
	protected const int _PHASE_BYE_RESULT		= 34;
	protected const int _PHASE_BYE_WARNING_RARE_MONSTER = 35;
	protected const int _PHASE_BYE_WARNING_OVER_GOLD = 36;
	protected const int _PHASE_BYE_EXIT			= 37;

	/// <summary>
	/// `_PHASE_RESULT_CONNECT` is entered from `canNext` when a transition is requested.
	/// `_PHASE_EXIT` makes `control` return false.
	/// </summary>
	protected const int _PHASE_RESULT_CONNECT	= 40;
	protected const int _PHASE_OUT				= 50;
	protected const int _PHASE_EXIT				= 51;
	protected const int _PHASE_WAIT				= 52;

	//--------------------------
	// メンバ変数.
	//--------------------------
	private AndroidBackKey	_backkey;
	/// <summary>
	/// Keyword table for `MessageUtil.keywordReplace`. Each callback reads the current fields when
	/// a message is expanded, so `_byeNum`, `_byeGold` and `_selectMons` must be set before a
	/// message using them is built.
	/// </summary>
	protected ArrayList _A_REPL_INFO = new ArrayList();
	protected ByeDataManager _byeDataMgr;
	protected int _phase = _PHASE_NONE;
	/// <summary>
	/// The phase that `_controlByeMessage` switches to once the character message window closes.
	/// `_openByeMessage` sets it.
	/// </summary>
	protected int _nextPhase;

	// 画像.
	protected MovieClip _farmMc;
	protected MovieClip _bgMc;
	protected FarmMonsterSelectList	_monsterList;
	protected Sprite _effLayerSpr;
	protected Sprite _windowLayerSpr;
	protected Sprite _charWindowLayerSpr;
	protected ButtonBase _backBtn;
	protected ButtonBase _backSelectBtn;
	protected ButtonBase _byeBtn;
	/// <summary>
	/// Slide-in/out clip for the side panel that holds the select-all, release-all and confirm
	/// buttons.
	/// </summary>
	protected InStayOutClip _byeIsoc;
	protected ButtonBase _byeSelectBtn;
	protected ButtonBase _byeReleaseBtn;
	protected ButtonBase _byeConfirmBtn;
	protected FarmMonsterSelectItem _currentItem;

	protected bool _bEventMode = false;		// チュートリアルなどイベント表示モード.

	protected MonsterShortCutMenu _shortCutMenu;
	protected ByeMonsterWindow _byeWindow;
	protected ByeResultWindow _byeResultWindow;

	protected CharaWnd _charaWnd;

	/// <summary>
	/// Text shown by `_changeByeMessage`. Its parts are separated by "@\n".
	/// </summary>
	protected string _msg;
	/// <summary>
	/// Source of the /monster/ keyword. An empty string is used while it is null.
	/// </summary>
	protected ProfileMonster _selectMons;
	protected int _byeNum;
	/// <summary>
	/// First the estimated total from `_byeDataMgr` for the confirm and over-gold messages, then
	/// replaced by the server's price in `_cbRecieveByeMonster`.
	/// </summary>
	protected int _byeGold;
	protected ArrayList _aByeEquip;

	/// <summary>
	/// `_bEnd` becomes true once the exit-time status sync has finished or was not needed.
	/// `_bClose` marks that closing has started, so `canNext` launches the sync at most once.
	/// </summary>
	protected bool	_bEnd = false;
	protected bool	_bClose = false;

	//--------------------------
	// 公開関数.
	//--------------------------
	public FarmMain ()
	{
		// The callbacks run at replacement time, not here, so they always reflect the latest
		// values.
		_A_REPL_INFO.Add(new	MessageReplaceInfo(new	RegexPack("/monster/","g"), _cbReplMonster));
		_A_REPL_INFO.Add(new	MessageReplaceInfo(new	RegexPack("/num/","g"), _cbReplNum));
		_A_REPL_INFO.Add(new	MessageReplaceInfo(new	RegexPack("/totalGold/","g"), _cbReplTotalGold));
		_A_REPL_INFO.Add(new	MessageReplaceInfo(new	RegexPack("/maxGold/","g"), _cbReplMaxGold));

		_bEventMode = false;

		_bEnd = false;
		_bClose = false;
		_phase = _PHASE_NONE;
		// Entering `_PHASE_RECIEVE` sends the farm request right away. Loading begins only when
		// its callback arrives.
		_setPhase(_PHASE_RECIEVE);

		// 拡張通信完了の監視.
		ProcessMain.getInstance().addEventListener("APPEVENT_EXTEND_FARM_MAX", _cbExtend);
		// Registers so that ProcessMain consults `canNext`/`canNextContinue` before moving to
		// another process.
		ProcessMain.getInstance().addNextProcessEventListener(this);
	}

	//--------------------------
	// ProcessBase : 基本.
	//--------------------------
	/// <summary>
	/// 解放.
	/// </summary>
	public override void release()
	{
		// Each button is removed from ButtonManager before being released. Every member is nulled
		// so the checks stay valid if release runs again.
		if(_backkey!=null)_backkey.release();
		_backkey = null;

		if(_bgMc != null)
		{
			ZnUtils.removeMcAllChild(_bgMc);
			_bgMc = null;
		}
		if(_monsterList != null)
		{
			_monsterList.release();
			_monsterList = null;
		}
		if(_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn, true);
			_backBtn.release();
			_backBtn = null;
		}
		if(_byeBtn != null)
		{
			ButtonManager.getInstance().delButton(_byeBtn, true);
			_byeBtn.release();
			_byeBtn = null;
		}
		if(_byeSelectBtn != null)
		{
			ButtonManager.getInstance().delButton(_byeSelectBtn, true);
			_byeSelectBtn.release();
			_byeSelectBtn = null;
		}
		if(_byeReleaseBtn != null)
		{
			ButtonManager.getInstance().delButton(_byeReleaseBtn, true);
			_byeReleaseBtn.release();
			_byeReleaseBtn = null;
		}
		if(_byeConfirmBtn != null)
		{
			ButtonManager.getInstance().delButton(_byeConfirmBtn, true);
			_byeConfirmBtn.release();
			_byeConfirmBtn = null;
		}
		if(_byeWindow != null)
		{
			_byeWindow.release();
			_byeWindow = null;
		}
		if(_byeResultWindow != null)
		{
			_byeResultWindow.release();
			_byeResultWindow = null;
		}
		if(_byeDataMgr != null)
		{
			_byeDataMgr.release();
			_byeDataMgr = null;
		}

		// Clears the ButtonManager callback set for this screen.
		ButtonManager.getInstance().SetCallback(null, null, null, false);

		// The character window and side-panel clip are released by `_teardownScreen`, not by the
		// blocks above.
		_teardownScreen();
		TargetCursor Cursor = TargetCursor.getInstance();

		Cursor.setItemCursor(null, 0);
		Cursor.clearCursorMode(0);
		ButtonManager.getInstance().resumeTag();

		_currentItem = null;

		// 拡張通信完了の監視.
		ProcessMain.getInstance().removeEventListener("APPEVENT_EXTEND_FARM_MAX", _cbExtend);

		// Removes the back-key callback registered for this process. The base release runs last,
		// after all owned objects are gone.
		InputManager.getInstance().delBackKeyCallback(this);

		base.release();
	}

	/// <summary>
	/// プロセスＩＤ.
	/// </summary>
	public override int m_processId
	{
		get { return 11; }
	}

	/// <summary>
	/// 制御.
	/// </summary>
	public override bool control()
	{
		// Runs once per frame. Only `_PHASE_EXIT` returns false, which ends this process. Every
		// other phase goes on to tick the sub-windows.
		switch(_phase)
		{
		case _PHASE_LOADING:			_controlLoading();				break;
		case _PHASE_OPEN:				_controlOpen();					break;
		case _PHASE_SCRIPT:				_controlScript();				break;
		case _PHASE_SELECT:				_controlSelect();				break;

		case _PHASE_BYE_MESSAGE:		_controlByeMessage();			break;
		case _PHASE_BYE_SELECT:			_controlByeSelect();			break;
		case _PHASE_BYE_CONFIRM:		_controlByeConfirm();			break;
		case _PHASE_BYE_CONNECT:		_controlByeConnect();			break;
		case _PHASE_BYE_RESULT:			_controlByeResult();			break;
		case _PHASE_BYE_WARNING_RARE_MONSTER:
			_controlByeWarningRareMonster();	break;
		case _PHASE_BYE_WARNING_OVER_GOLD:
			_controlByeWarningOverGold();	break;
		case _PHASE_BYE_EXIT:			_controlByeExit();				break;
		case _PHASE_RESULT_CONNECT:		_controlConnect();				break;
		case _PHASE_OUT:				_controlOut();					break;
		case _PHASE_EXIT:				return false;
		}

		// Sub-windows are ticked after the phase step in every phase, so a window created by a
		// phase step is ticked in the same frame.
		if(   _shortCutMenu != null) _shortCutMenu.control();
		if(       _charaWnd != null) _charaWnd.control(); 
		if( _monsterList  != null) _monsterList.control();
		if(      _byeWindow != null) _byeWindow.control();
		if(_byeResultWindow != null) _byeResultWindow.control();

		return true;
	}

	/// <summary>
	/// 描画.
	/// </summary>
	public override void draw(){}

	public override int m_nextProcessId{
		// The next process is whatever ProcessMain reports as the process to return to.
		get{ return ProcessMain.getInstance().getReturnProecessId(); }
			}

	//----------------------
	// 共通.
	//----------------------
	//--------------------------
	// protected.
	//--------------------------
	/// <summary>
	/// フェイズ変更.
	/// </summary>
	protected void _setPhase(int phase)
	{
		// `_phase` is stored before the entry step, so an entry step that itself calls `_setPhase`
		// (for example `_changeScript`, via `_endScript`, into `_PHASE_SELECT`) leaves the later
		// phase in place. Phases with no case only store the value.
		_phase = phase;

		switch(_phase)
		{
		case _PHASE_RECIEVE:			_changeRecieve();				break;
		case _PHASE_LOADING:			_changeLoading();				break;
		case _PHASE_OPEN:				_changeOpen();					break;
		case _PHASE_SCRIPT:				_changeScript();				break;
		case _PHASE_SELECT:				_changeSelect();				break;

		case _PHASE_BYE_MESSAGE:		_changeByeMessage();			break;
		case _PHASE_BYE_SELECT:			_changeByeSelect();				break;
		case _PHASE_BYE_CONFIRM:		_changeByeConfirm();			break;
		case _PHASE_BYE_CONNECT:		_changeByeConnect();			break;
		case _PHASE_BYE_RESULT:			_changeByeResult();				break;
		case _PHASE_BYE_WARNING_RARE_MONSTER:
			_changeByeWarningRareMonster();	break;
		case _PHASE_BYE_WARNING_OVER_GOLD:
			_changeByeWarningOverGold();	break;
		case _PHASE_BYE_EXIT:			_changeByeExit();				break;
		case _PHASE_RESULT_CONNECT:		_changeConnect();				break;
		case _PHASE_OUT:				_changeOut();					break;
			}
		}

	/// <summary>
	/// 受信中に変更.
	/// </summary>
	protected void _changeRecieve()
	{
		// Nothing else happens in this phase until `_cbRecieve` is called.
		NetMediator.getInstance().request(new NetTaskFarm(_cbRecieve));
	}

	/// <summary>
	/// 受信中→移行.
	/// </summary>
	private void _cbRecieve(NetResult res)
	{
		// The result is not examined. Loading starts whenever the response arrives.
		_setPhase(_PHASE_LOADING);
	}

	/// <summary>
	/// ロード中に変更.
	/// </summary>
	protected void _changeLoading()
	{
		// Queues the screen swf, the character swf for character entry 122 (the same id given to
		// `CharaWnd`), the bye registration file, the monster icon swfs, the select list swf and
		// the coffin swf. `_controlLoading` polls for all of them.
		LoadingDisp.getInstance().show(true, true);
		ArrayList	aFiles = new ArrayList(new string[]{_screenSwfPath});
		aFiles.AddRange(new ArrayList(new string[]{"Event/Chr/" + ((Hashtable)CharaWndData.getInstance().A_CHAR_DATA[122])["swf"]}));
		aFiles.Add(ByeDataManager.getRegistFileName());
		ResourceManager.getInstance().loadArray(aFiles);
		ResourceManager.getInstance().loadArray(MCMonsterIconProf.getSwfPath());
		ResourceManager.getInstance().load(MonsterSelectListBase.SWF_NAME, null, null, false);
			ResourceManager.getInstance().load(MonsterCommon.getCoffinSwfPath(), null, null, false);

		// BGM ロード
		AsSoundManager.getInstance().loadBgmResource(3);
	}

	/// <summary>
	/// ロード中制御.
	/// </summary>
	protected void _controlLoading()
	{
		// Waits for both resources and BGM. The screen must be built before `_PHASE_OPEN`, whose
		// wipe-in reveals it. The grand menu is shown but stays disabled until `_endScript`.
		if(ResourceManager.getInstance().isLoaded() &&	
			AsSoundManager.getInstance().isLoaded())
		{
			LoadingDisp.getInstance().hide();
			_setupScreen();
			_setPhase(_PHASE_OPEN);
			_byeDataMgr = new ByeDataManager();

			// ＢＧＭスタート.
			AsSoundManager.getInstance().playBgm(3, 1000);

			// デバイスメニューの表示を許可する.
			ProcessMain.getInstance().visibleDeviceStatus(true);
			// 「アプリメニュー(スライド型)」の表示.
			ProcessMain.getInstance().m_grandmenu.visible(true, null);
			// ボタンを押下不可にする.
			ProcessMain.getInstance().m_grandmenu.enable(false);
		}
	}

	/// <summary>
	/// 画面Swfパス.
	/// </summary>
	protected string _screenSwfPath
	{
		get{ return	"main/Farm.swf"; }
		}
	
	/// <summary>
	/// 画面構成.
	/// </summary>
	protected void _setupScreen()
	{
		// Builds the whole screen from the loaded Farm swf. The `StopLabel` "stay" calls fix clips
		// on their idle frame.
		_farmMc = ResourceManager.getInstance().createResource( "FarmMc",_screenSwfPath);
		addChild(_farmMc);
		ZnUtils.StopLabel(_farmMc, "stay");

		// ステータスバー
		ProcessMain.getInstance().openStatusBar(_farmMc.getChildByName("titleBarMc"));
		TextControl.setIdText(_farmMc.getChildByTree("titleBarMc.titleMc.textDt"), 1968);
		TextControl.setIdText(_farmMc.getChildByTree("titleBarMc.monsNum01Mc.titleDt"), 781);

		// BG.
		_bgMc = _farmMc.getChildByName("bgMc") as MovieClip;

		// モンスター数表示.
		_updateMonsterNum();

		// エフェクト描画用Spriteを作る.
		_effLayerSpr = new Sprite();
		_farmMc.addChild(_effLayerSpr);

		//--------------------------
		// ウィンドウ用レイヤー設定.
		//--------------------------
		// キャラウィンドウは画面よりも前にしないといけないので手順が通常と違います

		// キャラクター画像用Spriteを作る.
		MovieClip charaNullMc = _farmMc.getChildByName("CharaWindowNull") as MovieClip;
		// The character window layer goes inside `CharaWindowNull`. The window layer is inserted
		// at that null's index, which places it just below the null, so bye windows draw beneath
		// the character window.
		_charWindowLayerSpr = new Sprite();
		charaNullMc.addChild(_charWindowLayerSpr);


		// ウィンドウ用Spriteを作る.
		_windowLayerSpr = new Sprite();
		_farmMc.addChildAt(_windowLayerSpr, _farmMc.getChildIndex(charaNullMc));

		MovieClip	byeSide = _farmMc.getChildByName("SideBth") as MovieClip;
		TextControl.setIdText(byeSide.getChildByTree("SideBthWindowMc.textMc.textDt"), 795);
		_byeIsoc = new InStayOutClip( byeSide, false );

		// Character window using character entry 122, placed at the origin of its layer.
		_charaWnd = new CharaWnd(0, 122, null);
		_charaWnd.setParentAndPos(_charWindowLayerSpr, new AsPoint(0, 0));
		// 選択モンスターリスト.
		_monsterList = new	FarmMonsterSelectList(_farmMc.getChildByTree("monsListNull") as DisplayObjectContainer	, _cbOpenListWindow, _cbSelectMonster);
		// The list is filled from the profile but stays disabled until `_endScript`.
		_setMonsterDisp();
		_monsterList.enable(false);

		// 戻る.
		_backBtn = new ButtonBase(_farmMc.getChildByTree("titleBarMc.backBtn"), _cbClickBackBtn, null, null, null);
		TextControl.setIdText(_farmMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 3);
		// 預ける.
		ZnUtils.StopLabel(_farmMc.getChildByName("farmMenuBtn5"), "stay");
		_byeBtn = new ButtonBase(_farmMc.getChildByTree("farmMenuBtn5.farmMenuBtn"), _cbClickByeBtn, null, null, null);
		TextControl.setIdText(_farmMc.getChildByTree("farmMenuBtn5.farmMenuBtn.textMc.textDt"), 791);
		// 全選択.
		_byeSelectBtn = new ButtonBase(byeSide.getChildByTree("SideBthWindowMc.AllchoiceBtn"), _cbClickByeSelectBtn, null, null, null);
		TextControl.setIdText(byeSide.getChildByTree("SideBthWindowMc.AllchoiceBtn.textMc.textDt"), 792);
		// 全解除.
		_byeReleaseBtn = new ButtonBase(byeSide.getChildByTree("SideBthWindowMc.ReselectBtnMc"), _cbClickByeReleaseBtn, null, null, null);
		TextControl.setIdText(byeSide.getChildByTree("SideBthWindowMc.ReselectBtnMc.textMc.textDt"), 793);
		// 確認.
		_byeConfirmBtn = new ButtonBase(byeSide.getChildByTree("SideBthWindowMc.farewellBtnMc"), _cbClickByeConfirmBtn, null, null, null);
		TextControl.setIdText(byeSide.getChildByTree("SideBthWindowMc.farewellBtnMc.textMc.textDt"), 794);

		// The Android back key is bound to the back button.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);
	}

	/// <summary>
	/// 汎用スクリプト終了.
	/// </summary>
	protected void _endScript()
	{
		// Enables input once any event script is done. It dereferences the buttons, so it needs
		// `_setupScreen` to have run. The bye panel buttons are registered but stay disabled
		// outside bye mode.
		ProcessMain.getInstance().m_grandmenu.enable(true);
		_monsterList.enable(true);
		ButtonManager.getInstance().addButton(_backBtn, 0, false);
		ButtonManager.getInstance().addButton(_byeBtn, 0, false);
		ButtonManager.getInstance().addButton(_byeSelectBtn, 0, false);
		ButtonManager.getInstance().addButton(_byeReleaseBtn, 0, false);
		ButtonManager.getInstance().addButton(_byeConfirmBtn, 0, false);
		_updateBtnEnable(true);
		_updateByeMenuBtnEnable(false);

		_setPhase(_PHASE_SELECT);
	}

	/// <summary>
	/// 画面破棄.
	/// </summary>
	protected void _teardownScreen()
	{
		if( _charaWnd != null )
		{
			_charaWnd.release();
			_charaWnd = null;
		}

		if( _byeIsoc != null )
		{
			_byeIsoc.release();
			_byeIsoc = null;
		}
	}

	/// <summary>
	/// Affects only the back and bye buttons. The side-panel buttons are handled by
	/// `_updateByeMenuBtnEnable` and `_updateSelectNum`.
	/// </summary>
	protected void _updateBtnEnable( bool bEnable )
	{
		_backBtn.enable( bEnable );
		_byeBtn.enable( bEnable );
	}

	protected void _updateByeMenuBtnEnable( bool bEnable )
	{
		_byeSelectBtn.enable( bEnable );
		// Release-all is enabled only when the flag is true and at least one monster is selected.
		_byeReleaseBtn.enable( bEnable && _monsterList.m_aSelectMons.Count > 0 );
	}

	protected void _setScrollEnable( bool bEnable )
	{
		_monsterList.enable( bEnable );
	}


	/// <summary>
	/// 変更.
	/// 開く.
	/// </summary>
	protected void _changeOpen()
	{
		// Wipe-in length comes from `Config`. `_controlOpen` polls for the end of the wipe.
		ProcessMain.getInstance().wipeIn(Config.DEFAULT_WIPE_FRAME);
	}

	/// <summary>
	/// 制御.
	/// 開く.
	/// </summary>
	protected void _controlOpen()
	{
		if(ProcessMain.getInstance().isWipeStop())
		{
			_setPhase(_PHASE_SCRIPT);
		}
	}

	/// <summary>
	/// 変更.
	/// 汎用スクリプト.
	/// </summary>
	protected void _changeScript()
	{
		// Tries to start an event script for id 1600, with a filter that accepts everything. If
		// none starts, selection begins at once; otherwise `_cbEndEventScript` calls `_endScript`
		// later.
		if( !EventScriptManager.getInstance().checkStart(_cbEndEventScript, 1600, (uint eventId, ArrayList aArg) => { return true; }, null ) )
		{
			_endScript();
		}
	}

	/// <summary>
	/// 制御.
	/// 汎用スクリプト.
	/// </summary>
	protected void _controlScript()
	{
	}

	/// <summary>
	/// 汎用スクリプト終了コールバック.
	/// </summary>
	protected void _cbEndEventScript(int value)
	{
		_endScript();
	}

	//--------------------------
	// タイトル演出.
	//--------------------------
	/// <summary>
	/// 変更.
	/// タイトル演出.
	/// </summary>
	private void _changeTitle(){}

	/// <summary>
	/// 制御.
	/// タイトル演出.
	/// </summary>
	private void _controlTitle()
	{
		_setPhase(_PHASE_SELECT);
	}

	/// <summary>
	/// タイトルスキップボタン押下.
	/// </summary>
	private void _cbSkipTitle(ButtonBase btn, AsPoint pt)
	{
	}

	//--------------------------
	// 通常状態.
	//--------------------------
	/// <summary>
	/// 変更.
	/// 選択状態.
	/// </summary>
	protected void _changeSelect(){}

	/// <summary>
	/// 制御.
	/// 選択状態.
	/// </summary>
	protected void _controlSelect()
	{
	}

	/// <summary>
	/// チュートリアル終了コールバック.
	/// </summary>
	protected void _cbEndTutorial()
	{
		_setEventMode( false );
	}

	/// <summary>
	/// イベントモードの設定.
	/// </summary>
	protected void _setEventMode( bool val )
	{
		// Acts only when the mode actually changes. Entering event mode disables the back and bye
		// buttons, and leaving it enables them again.
		if( _bEventMode != val )
		{
			_bEventMode = val;

			if( _bEventMode == true )
			{
				_updateBtnEnable(false);
			}
			else
			{
				_updateBtnEnable(true);
			}
		}
	}

	//--------------------------
	// 終了時通信.
	//--------------------------
	/// <summary>
	/// 変更.
	/// 終了時通信.
	/// </summary>
	protected void _changeConnect()
	{
		// Stops at the first monster flagged `m_bUpdateStatus`. If any is found, input is blocked
		// while the status update request runs; if none is, `_bEnd` is set at once. Completion is
		// signalled only through `_bEnd`, which `canNextContinue` polls, so `_controlConnect` has
		// nothing to do.
		ProcessMain.getInstance().m_grandmenu.enable(false);

		//--------------------------
		// 更新データがあるかチェック.
		//--------------------------
		bool	bExist = false;
		foreach(ProfileMonster mons in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if(mons.m_bUpdateStatus)
			{
				bExist = true;
				break;
			}
		}

		//--------------------------
		// データの更新.
		//--------------------------
		if( bExist )
		{
			InputManager.getInstance().inputEnable(false);
		    NetMediator.getInstance().request( new NetTaskStatusUpdate(_cbStatusUpdate) );
		}
		else
		{
			_bEnd = true;
		}
	}

	/// <summary>
	/// 制御.
	/// 終了時通信.
	/// </summary>
	protected void _controlConnect(){}

	/// <summary>
	/// ステータス更新通信.
	/// </summary>
	protected void _cbStatusUpdate(NetResult res)
	{
		// Re-enables input and marks the exit sync finished, whatever the result.
		InputManager.getInstance().inputEnable(true);
		_bEnd = true;
	}

	/// <summary>
	/// 変更.
	/// 出る.
	/// </summary>
	protected void _changeOut()
	{
		// Setting `_bClose` makes later `canNext` calls return true without starting the
		// status-update connect.
		_bClose = true;
		// ボタンを押下できないようにする.
		_updateBtnEnable(false);

		// モンスターリストを押下不可にする.
		_setScrollEnable(false);
		ProcessMain.getInstance().m_grandmenu.enable(false);

		// ワイプを作る.
		AsPoint	pt = new AsPoint(_backBtn.getMc().localToGlobal());
		// The wipe is centred on the back button. Its global top-left is offset by half its size:
		// a button at (20,10) sized 80x40 gives (60,30).
		pt.x	+= _backBtn.getMc().width / 2;
		pt.y	+= _backBtn.getMc().height / 2;
		ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME, pt);
	}

	/// <summary>
	/// 制御.
	/// 出る.
	/// </summary>
	protected void _controlOut()
	{
		if(ProcessMain.getInstance().isWipeStop())
		{
			// `_PHASE_EXIT` makes the next `control` call return false.
			_setPhase(_PHASE_EXIT);
		}
	}

	/// <summary>
	/// リスト選択ウィンドウが開いているかの設定.
	/// </summary>
	protected void _cbOpenListWindow( bool bOpen )
	{
		// Called when the list's sub-window opens or closes. In bye selection it locks or unlocks
		// the confirm, side-panel and back buttons and recounts the selection on close. Otherwise
		// it toggles only the back and bye buttons.
		if( _phase == _PHASE_BYE_SELECT )
		{
			_byeConfirmBtn.enable( !bOpen );
			_updateByeMenuBtnEnable( !bOpen );
			_backBtn.enable( !bOpen );
			if( !bOpen )
			{
				_updateSelectNum();
			}
		}
		else
		{
			_updateBtnEnable( !bOpen );
		}

	}

	//--------------------------
	// 一般メソッド.
	//--------------------------
	/// <summary>
	/// モンスターの表示設定.
	/// </summary>
	protected void _setMonsterDisp()
	{
		_monsterList.setMonsterList(ProfileSystem.m_profileUser.m_aMonsterList, true );
	}

	protected string _cbReplMonster()
	{
		if( _selectMons != null )
		{
			return _selectMons.m_nick;
		}
		return string.Empty;
	}
	protected string _cbReplNum()
	{
		// The /num/, /totalGold/ and /maxGold/ values are converted with `str2zenkaku`.
		return ZnUtils.str2zenkaku( _byeNum.ToString() );
	}
	protected string _cbReplTotalGold()
	{
		return ZnUtils.str2zenkaku( _byeGold.ToString() );
	}
	protected string _cbReplMaxGold()
	{
		// The same cap of 99999999 is checked in `_cbByeConfirm`.
		return ZnUtils.str2zenkaku( 99999999.ToString() );
	}

	//----------------------------------
	// 預ける.
	//----------------------------------
	protected void _changeByeMessage()
	{
		_updateBtnEnable( false );
		_setScrollEnable( false );
		// The message is split at "@\n" before being shown. The end callback closes the window,
		// and `_controlByeMessage` then polls `isClosed` and moves to `_nextPhase`.
		_charaWnd.setMessage( AScomp.split(_msg, "@\n"), 0, delegate(CharaWnd charWnd){ _charaWnd.close(null); }, true );
	}
	protected void _controlByeMessage()
	{
		if( _charaWnd.isClosed() )
		{
			_setPhase(_nextPhase);
		}
	}

	protected void _changeByeSelect()
	{
		_updateByeMenuBtnEnable( true );
		_setScrollEnable( true );
		_backBtn.enable( true );
		_updateSelectNum();
		// The side panel slides in each time this phase is entered, including on the return from
		// `_PHASE_BYE_EXIT`.
		_byeIsoc.startIn(null, false);
	}

	protected void _controlByeSelect()
	{

	}

	protected void _changeByeConfirm()
	{
		// Count and estimated gold are set before `keywordReplace` so message 803 expands with
		// them; for example, 3 monsters worth 1500 give full-width "3" and "1500". The window
		// already exists when arriving from the rare-monster warning, so only its text changes.
		// The callback is reset because the warning installed its own.
		ArrayList	aList = _monsterList.m_aSelectMons;
		_byeNum = aList.Count;
		_byeGold = _byeDataMgr.getByeTotalGold( aList );
		string	str =	MessageUtil.keywordReplace(MessageManager.getInstance().getMessage(803),_A_REPL_INFO);
		if( _byeWindow != null )
		{
			_byeWindow.setMessage(str);
		}
		else
		{
			_byeWindow = new	ByeMonsterWindow( _windowLayerSpr, aList, _charaWnd);
			_byeWindow.open(str);
			_nextPhase = _PHASE_BYE_CONNECT;
		}
		_byeWindow.setSelectCallback(_cbByeConfirm);
	}

	protected void _controlByeConfirm()
	{
		// `m_bWasYes` is read before release. A yes sends the request, and anything else returns
		// to selection.
		if(_byeWindow.m_bClosed)
		{
			bool	bWasYes = _byeWindow.m_bWasYes;
			_byeWindow.release();
			_byeWindow = null;
			_setPhase(bWasYes? _PHASE_BYE_CONNECT : _PHASE_BYE_EXIT );
		}
	}
	
	protected void _cbByeConfirm(WindowYesNoWindow window)
	{
		// For example, 99,999,000 held plus 1,500 gained gives 100,000,500, which exceeds the cap.
		// The window is then kept open for the over-gold warning instead of closing, and the phase
		// change stops `_controlByeConfirm` from polling it.
		if( _byeWindow.m_bWasYes )
		{
			// ゴールド最大値判定.
			if(ProfileSystem.m_profileUser.m_gold + _byeGold > 99999999)
			{
				_setPhase(_PHASE_BYE_WARNING_OVER_GOLD);
			}
			else
			{
				_byeWindow.close();
			}
		}
		else
		{
			_byeWindow.close();
		}
	}

	protected void _changeByeConnect()
	{
		// Input stays blocked until `_changeByeResult`, after the server has answered.
		InputManager.getInstance().inputEnable(false);
		NetMediator.getInstance().request( new NetTaskByeMonster(_cbRecieveByeMonster, _monsterList.m_aSelectMons) );
	}

	protected void _controlByeConnect()
	{
	}

	protected void _cbRecieveByeMonster(NetResult res )
	{
		// The server's price replaces the estimate. `aEquip` ends up null if the response holds
		// anything other than an ArrayList.
		_byeGold = AScomp.toInt( res.data["price"] );
		_aByeEquip = res.data["aEquip"] as ArrayList;
		_setPhase(_PHASE_BYE_RESULT);
	}

	protected void _changeByeResult()
	{
		InputManager.getInstance().inputEnable(true);
		// Gold is credited and the selected monsters are removed from the profile by unique id,
		// then the list is rebuilt and the counts refreshed. Selection is cleared only after the
		// loop, because the loop reads that selection.
		ProfileSystem.m_profileUser.m_gold += _byeGold;
		ArrayList	aList = _monsterList.m_aSelectMons;
		foreach( ProfileMonster mons in aList )
		{
			ProfileSystem.m_profileUser.removeMonster( mons.m_uniqId );
		}
		_setMonsterDisp();
		_updateMonsterNum();
		_monsterList.selectAll( false );
		_byeResultWindow = new ByeResultWindow( _windowLayerSpr, _byeGold, _aByeEquip);
		_byeResultWindow.open();
	}

	protected void _controlByeResult()
	{
		if(_byeResultWindow.m_bClosed)
		{
			_byeResultWindow.release();
			_byeResultWindow = null;
			_setPhase(_PHASE_BYE_EXIT);
		}
	}

	protected void _changeByeWarningRareMonster()
	{
		// Uses a new window with message 802. A yes turns it into the confirm window via
		// `_PHASE_BYE_CONFIRM`, and a no closes it so the control step exits.
		_byeWindow = new ByeMonsterWindow( _windowLayerSpr, _monsterList.m_aSelectMons, _charaWnd );
		_byeWindow.setSelectCallback(_cbByeWarningRareMonster);
		_byeWindow.open(MessageManager.getInstance().getMessage(802));
	}

	protected void _controlByeWarningRareMonster()
	{
		if(_byeWindow.m_bClosed)
		{
			_byeWindow.release();
			_byeWindow = null;
			_setPhase(_PHASE_BYE_EXIT);
		}
	}

	protected void _cbByeWarningRareMonster(WindowYesNoWindow window)
	{
		if( _byeWindow.m_bWasYes )
		{
			_setPhase( _PHASE_BYE_CONFIRM );
		}
		else
		{
			_byeWindow.close();
		}
	}

	protected void _changeByeWarningOverGold()
	{
		// Reuses the confirm window with message 804, which can expand /maxGold/ and /totalGold/.
		// Either answer closes it, and `_controlByeWarningOverGold` then goes to connect on yes or
		// to exit on no.
		_byeWindow.setSelectCallback(_cbByeWarningOverGold);
		string	str =	MessageUtil.keywordReplace(MessageManager.getInstance().getMessage(804),_A_REPL_INFO);
		_byeWindow.setMessage(str);
	}

	protected void _controlByeWarningOverGold()
	{
		if(_byeWindow.m_bClosed)
		{
			bool	bWasYes = _byeWindow.m_bWasYes;
			_byeWindow.release();
			_byeWindow = null;
			_setPhase(bWasYes? _PHASE_BYE_CONNECT : _PHASE_BYE_EXIT );
		}
	}
	
	protected void _cbByeWarningOverGold(WindowYesNoWindow window)
	{
		_byeWindow.close();
	}

	protected void _changeByeExit()
	{
		// Restores the selection controls. The next frame `_controlByeExit` re-enters
		// `_PHASE_BYE_SELECT`, which refreshes them again.
		_backBtn.enable( true );
		_setScrollEnable( true );
		_updateSelectNum();
		_updateByeMenuBtnEnable( true );
	}

	protected void _controlByeExit()
	{
		_setPhase(_PHASE_BYE_SELECT);
	}
	/// <summary>
	/// セリフを開く.
	/// </summary>
	private void _openByeMessage(int nextPhase, string msg)
	{
		// `_nextPhase` must be set before entering the message phase, because `_controlByeMessage`
		// reads it once the window closes.
		_msg = msg;
		_nextPhase = nextPhase;
		_setPhase(_PHASE_BYE_MESSAGE);
	}

	public bool canNext()
	{
		// The first request, made before closing has started, starts the exit status sync and
		// returns false to hold the transition. After that it returns true, and `canNextContinue`
		// reports whether the sync is done.
		if(!_bClose && !_bEnd)
		{
			_bClose = true;

			_setPhase(_PHASE_RESULT_CONNECT);
			return false;
		}

		return true;
	}

	public bool canNextContinue()
	{
		return _bEnd;
	}

	protected void _cbSelectMonster()
	{
		_updateSelectNum();
	}

	protected int _getSelectableNum()
	{
		return _monsterList.getSelectableNum();
	}

	protected void _updateMonsterNum()
	{
		string	msg;
		string	num;
		msg = MessageManager.getInstance().getMessage(782);
		// The count is padded to width 3 with "%3d", so 7 becomes "  7", and then passed through
		// `str2zenkaku` before replacing /num/ (and /max/ below).
		num = ZnUtils.str2zenkaku( Printf.printf("%3d",ProfileSystem.m_profileUser.m_aMonsterList.Count ) );
		msg = AScomp.replace( msg, new RegexPack("/num/","g"), num );
		num = ZnUtils.str2zenkaku( Printf.printf("%3d",ProfileSystem.m_profileUser.m_monsterMax ) );
		msg = AScomp.replace( msg, new RegexPack("/max/","g"), num );
		TextControl.setText( _farmMc.getChildByTree("titleBarMc.monsNum02Mc.titleDt"), msg );
	}

	protected void _updateSelectNum()
	{
		int	num = _monsterList.m_aSelectMons.Count;
		_byeConfirmBtn.enable( (num>0) );
		_byeReleaseBtn.enable( (num>0) );
		// Select-all stays enabled while unselected selectable monsters remain: with 10 selectable
		// and 4 selected, 10 - 4 = 6 > 0.
		_byeSelectBtn.enable( (_getSelectableNum() - num > 0) );
		TextControl.setText( _farmMc.getChildByTree("SideBth.SideBthWindowMc.Number01.textDt"), ZnUtils.str2zenkaku(Printf.printf("%3d",num)) );
		TextControl.setText( _farmMc.getChildByTree("SideBth.SideBthWindowMc.Number02.textDt"), ZnUtils.str2zenkaku(Printf.printf("%3d",ProfileSystem.m_profileUser.m_aMonsterList.Count)) );
	}

	//----------------------------------
	// ボタン押下.
	//----------------------------------
	protected void _cbClickByeBtn(ButtonBase btn, AsPoint pos)
	{
		// Enters bye mode: the selection is cleared, the list is made selectable, and message 799
		// is shown before `_PHASE_BYE_SELECT`.
		_monsterList.selectAll( false );
		_monsterList.setDisplayOnly( false );
		_updateSelectNum();
		_openByeMessage(_PHASE_BYE_SELECT, MessageManager.getInstance().getMessage(799));
}

	protected void _cbClickByeSelectBtn(ButtonBase btn, AsPoint pos)
	{
		_monsterList.selectAll( true );
		_updateSelectNum();
	}

	protected void _cbClickByeReleaseBtn(ButtonBase btn, AsPoint pos)
	{
		_monsterList.selectAll( false );
		_updateSelectNum();
	}

	protected void _cbClickByeConfirmBtn(ButtonBase btn, AsPoint pos)
	{
		int	rtn;
		rtn = _monsterList.byeCheckSelectMonster();
		switch( rtn )
		{
		case BYE_CHECK_RESULT_SUCCESS:
			// Success and rare results lock every control before a window opens. Over-select and
			// disabled results show a message and return to `_PHASE_BYE_SELECT`, which re-enables
			// them. Any other code does nothing.
			_backBtn.enable( false );
			_setScrollEnable( false );
			_updateByeMenuBtnEnable( false );
			_byeConfirmBtn.enable( false );
			_setPhase(_PHASE_BYE_CONFIRM);
			break;
		case BYE_CHECK_RESULT_RARE_MONSTER:
			_backBtn.enable( false );
			_setScrollEnable( false );
			_updateByeMenuBtnEnable( false );
			_byeConfirmBtn.enable( false );
			_setPhase(_PHASE_BYE_WARNING_RARE_MONSTER);
			break;
		case BYE_CHECK_RESULT_OVER_SELECT:
			_openByeMessage(_PHASE_BYE_SELECT, MessageManager.getInstance().getMessage(800));
			break;
		case BYE_CHECK_RESULT_DISABLE_MONSTER:
			_openByeMessage(_PHASE_BYE_SELECT, MessageManager.getInstance().getMessage(801));
			break;
		}
	}

	protected void _cbClickBackBtn(ButtonBase btn, AsPoint pos)
	{
		// In bye selection, back leaves bye mode: it restores normal buttons, clears the
		// selection, makes the list display-only and slides the panel out. In any other phase it
		// starts leaving the screen.
		switch( _phase )
		{
		case _PHASE_BYE_SELECT:
			_updateBtnEnable( true );
			_updateByeMenuBtnEnable( false );
			_setScrollEnable( true );
			_monsterList.selectAll( false );
			_monsterList.setDisplayOnly( true );
			_byeIsoc.startOut(null, false);
			_setPhase(_PHASE_SELECT);
			break;
		default:
			_setPhase(_PHASE_OUT);
			break;
		}
	}

	protected void _cbExtend(CEvent cevent)
	{
		// Refreshes the count display when the farm capacity has been extended.
		_updateMonsterNum();
	}

	protected bool _cbCancel()
	{
		// The inner `if` is the body of the outer one. The back key is handled, returning true,
		// only in `_PHASE_SELECT` or `_PHASE_BYE_SELECT` and only while the back button is
		// enabled.
		if(_phase ==_PHASE_SELECT
			|| _phase == _PHASE_BYE_SELECT)
		if( _backBtn.isEnable() )
		{
			_cbClickBackBtn(null,null);
			return true;
		}
		return false;
	}
}
