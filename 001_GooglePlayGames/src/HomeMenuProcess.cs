/*
 * Runs the home screen as a phase state machine: _step sets _phase and runs a one-shot entry
 * method, and control, called each frame, runs the phase's polling method and then ticks every
 * open window. Start-up first settles an incomplete in-app purchase. It then optionally refreshes
 * home data, reports pending achievements, loads resources, builds the UI and plays an opening
 * event script. Routing then passes through the event list, information or push-notice prompt, and
 * team notice or login bonus, into the main phase, which polls the home UI's mode. Leaving sets
 * _nextProcessId, wipes out and ends with control returning false.
 */
using System.Collections.Generic;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

/// <summary>
/// HOMEメニュープロセス
/// </summary>
public class HomeMenuProcess : ProcessBase
{
	#region 定義
	
	/// <summary>
	/// Purchase-settling phases use values from 200 up, so they stay apart from the regular home
	/// phases below while sharing the same _phase field and the same switches in _step and control.
	/// </summary>
	private const int _PHASE_INCOMPLETE_PURCHASE_CHECK = 200;
	private const int _PHASE_INIT_IAP = 201;
	private const int _PHASE_GET_PRODUCT_ID = 202;
	private const int _PHASE_WAIT_TRANSACTION = 203;
	private const int _PHASE_RESTORE_PURCHASE = 204;
	
	/// <summary>
	/// Values only need to be distinct, because _step and control dispatch on them with switch;
	/// numeric order says nothing about run order, for example _PHASE_SCRIPT_AFTER is 34 but runs
	/// after _PHASE_PUSH_CHECK.
	/// </summary>
	private const int _PHASE_RELOAD_CONNECT = 0; // リロード通信確認
	private const int _PHASE_INIT		= 1;	// 初期化
	private const int _PHASE_WIPE			= 2;	// ワイプイン待ち
	private const int _PHASE_SCRIPT			= 3;	// 最初のスクリプト再生
	private const int _PHASE_TEAM_NOTICE	= 4;	// お知らせチェック
	private const int _PHASE_MAIN			= 5;	// メインメニュー
	
	private const int _PHASE_INFORMAION		= 10;	// お知らせ実行
	private const int _PHASE_MAIL			= 20;	// メールボックス開く
	private const int _PHASE_TEAM			= 30;	// チーム画面開く
	private const int _PHASE_EVENT_LIST		= 32;	// 遠征リスト開く
	private const int _PHASE_MISSION_LIST	= 33;	// ミッションリスト開く
	private const int _PHASE_SCRIPT_AFTER	= 34;	// 最初のスクリプト再生後
	private const int _PHASE_PUSH_CHECK		= 35;	// 最初のスクリプト再生前
	
	private const int _PHASE_MONS_SELECT	= 40;	// モンスターのピックアップ中
	private const int _PHASE_STATSU			= 41;	// ステータス表示中
	private const int _PHASE_STATUS_UPDATE	= 45;	// ステータス表示終了後の更新待ち
	private const int _PHASE_ACHIEVEMENT	= 50;	// ゲームセンター実績登録中
	private const int _PHASE_IMAGE_SETTING	= 60;	// Imageの表示設定
	private const int _PHASE_QUIT_CHECK		= 70;	// 終了確認
	private const int _PHASE_LOGINBONUS		= 80;	// ログインボーナス演出
	private const int _PHASE_FADE_OUT		= 90;	// 黒フェードアウト
	private const int _PHASE_END			= 100;	// 終了
	
	/// <summary>課金トランザクション待ちのタイムアウト(ミリ秒)</summary>
	private const float WAIT_TRANSACTION_TIMEOUT = 3000.0f;
	
	#endregion
	
	#region メンバー
	
	/// <summary>
	/// Current phase; written only by _step, so entry work runs once per transition, and read by
	/// control and _cbBackKey.
	/// </summary>
	private int		_phase = 0;
	public override int	m_processId { get { return 100; } }			// プロセスID
	public override int	m_nextProcessId { get { return _nextProcessId; } }	// 次遷移先ID
	/// <summary>
	/// Stays -1 until a leaving path sets it; exposed through m_nextProcessId.
	/// </summary>
	private int	 _nextProcessId = -1;
	
	/// <summary>プライオリティ</summary>
	private PriorityHomeMenu _priority = null;
	
	/// <summary>メインUI</summary>
	private HomeMenuMain _homeMenuMain = null;
	
	/// <summary>パーティステータスバー</summary>
	private MovieClip _mcStatusBar = null;
	/// <summary>
	/// Cache mode handed to the next InformationWindow: set to YES after the login bonus, and if it
	/// is CLEAR it reverts to NO once a window has been built with it.
	/// </summary>
	private InformationWindow.CACHE_USE _cacheUse = InformationWindow.CACHE_USE.NO;
	
	/// <summary>お知らせ</summary>
	private InformationWindow _informationWindow = null;
	
	/// <summary>プッシュ通知表示</summary>
	private pushNoticeWindow _pushNoticeWindow = null;
	
	/// <summary>メール</summary>
	private MailboxMenu _mailBox = null;
	
	/// <summary>チーム掲示板TIP表示</summary>
	private TeamNoticeWindow _teamNoticeWindow = null;
	
	/// <summary>一時的なメニュー表示用</summary>
	private bool _bMenuOpen = false;
	
	/// <summary>課金UI表示中か</summary>
	private bool _bShop = false;

	/// <summary>
	/// Read once in the constructor from system switch 13 and used only by _stepPushCheck.
	/// </summary>
	private bool _bPushNoticeOk = false;
	/// <summary>
	/// True when the current push check opened the prompt; _stepScriptAfter then skips its script
	/// and goes to team notice.
	/// </summary>
	private bool _bPushNoticeRun = false;
	/// <summary>
	/// Static, so it counts constructions across instances rather than per screen.
	/// </summary>
	private static int _COUNT = 0;

	/// <summary>パーティーモンスター情報</summary>
	private List<ProfileMonster> _aMonsterProf = null;
	
	/// <summary>イベントメニュー</summary>
	private ParadeEventListView _eventList = null;
	
	/// <summary>ミッション表示</summary>
	private MissionList _missionList = null;
	
	/// <summary>ステータス表示</summary>
	private MonsterStatusWindow _status = null;
	
	/// <summary>終了前の確認</summary>
	protected WindowYesNoWindow _quitCheckWindow = null;
	
	/// <summary>パレード報酬上昇ステータス</summary>
	private StatusParadePower _paradePawer = null;
	
	/// <summary>スマホバックキー用</summary>
	private AndroidBackKey _backkey = null;
	
	/// <summary>
	/// Set by the event script's external command 340; while true, _enableHomeMenuUi forces
	/// everything off, and _enableHomeMenuButton still turns the expedition button on.
	/// </summary>
	private bool	_bOnlyExpeditionButton = false;
	
	/// <summary>トランザクション待ち開始時刻</summary>
	private float _prevTime = 0.0f;
	#endregion
	
	#region 関数


	/// <summary>
	/// Registers mouse and shop listeners up front so release can remove them without checks; the
	/// grand menu is made visible but disabled until the main phase enables the UI.
	/// </summary>
	public HomeMenuProcess()
	{
		_bPushNoticeOk = ProfileSystem.getInstance().isSystemSwitch(13);

		// Incremented only while below 3, so it stays within 0 to 3.
		if( _COUNT < 3 )
			_COUNT++;
		
	
		InputManager.getInstance().addMouseCallback(
			this, 0,
			_cbMouseMove, null,
			_cbMouseUp,
			_cbMouseDown,
			0
			);
		
		// 課金ショップ開始イベント取得
		ProcessMain.getInstance().addEventListener("APPEVENT_SHOP_OPEN", _cbShopOpen);
		// 課金ショップ終了イベント取得
		ProcessMain.getInstance().addEventListener("APPEVENT_SHOP_CLOSE", _cbShopClose);
		
		_nextProcessId = -1;
		_bShop = false;
		// ホームを再表示する時だけ、通常メニューを表示する
		ProcessMain.getInstance().m_grandmenu.visible(true, null);
		ProcessMain.getInstance().m_grandmenu.enable(false);
		// _step runs the entry method immediately, so the purchase check starts inside the
		// constructor.
		_step( _PHASE_INCOMPLETE_PURCHASE_CHECK );
	}

	#region I-Appi
	
	/// <summary>
	/// The IAP chain runs only when the payment wrapper reports an unfinished purchase; otherwise
	/// start-up goes straight to the reload check.
	/// </summary>
	protected void _changeIncompletePurchaseCheck()
	{
		if(InAppPaymentWrapper.getInstance().HasIncompletePurchase())
		{
			_step(_PHASE_INIT_IAP);
		}
		else
		{
			_step(_PHASE_RELOAD_CONNECT);
		}
	}
	
	protected void _changeInitInAppPayment()
	{
		// Initialisation is asynchronous; the phase waits on an empty control case until
		// _cbInitInAppPayment advances it.
		InAppPaymentWrapper.getInstance().Init(_cbInitInAppPayment);
	}
	
	/// <summary>
	/// The result is not inspected, so a failed init still moves on to fetching product ids.
	/// </summary>
	protected void _cbInitInAppPayment(InAppPaymentResult a)
	{
		_step(_PHASE_GET_PRODUCT_ID);
	}
	
	protected void _changeGetProductId()
	{
		// Asks the server for the deposit list; the reply arrives in _cbGetProductIdReceive.
		NetMediator.getInstance().request(new NetTaskShopGetDepositList(_cbGetProductIdReceive));
	}
	
	protected void _cbGetProductIdReceive(NetResult res)
	{
		// Expects aDepositInfo to be an ArrayList; elements that are not Hashtables are skipped.
		ArrayList aIapItemList = res.data["aDepositInfo"] as ArrayList;
		for(int i = 0; i < aIapItemList.Count; ++i)
		{
			Hashtable aDepositInfo = aIapItemList[i] as Hashtable;
			if(aDepositInfo == null)
				continue;
			
			// Only entries with deviceType 2 are registered with the wrapper, keyed by itemId; a
			// list holding one deviceType 1 entry and one deviceType 2 entry registers one
			// product.
			if(AScomp.toInt(aDepositInfo["deviceType"]) == 2)
			{
				InAppPaymentItemGem item = new InAppPaymentItemGem(aDepositInfo);
				InAppPaymentWrapper.getInstance().SetProductId(aDepositInfo["itemId"] as string, item);
			}
		}
		
		// With products registered, store item info is requested; its callback moves on to restore
		// whatever the result.
		InAppPaymentWrapper.getInstance().GetPaymentItemInfos(true, _cbGetPaymentItemInfosReceive);
	}
	
	protected void _cbGetPaymentItemInfosReceive(InAppPaymentResult r)
	{
		_step(_PHASE_RESTORE_PURCHASE);
	}
	
	/// <summary>
	/// Marks the start time that _controlWaitTransaction measures the timeout from.
	/// </summary>
	protected void _changeWaitTransaction()
	{
		_prevTime = UnityEngine.Time.time;
	}
	
	protected void _controlWaitTransaction()
	{
		// A transaction update event and the timeout both lead to the same restore phase.
		if(InAppPaymentWrapper.getInstance().IsCalledTransactionUpdateEvent())
		{
			_step(_PHASE_RESTORE_PURCHASE);
		}
		else
		{
			// Time.time is in seconds, so the gap is scaled to milliseconds: entering at 10.0 s
			// and checking at 12.5 s gives 2500, still waiting; at 13.1 s it gives 3100, which
			// reaches the 3000 limit.
			float t = (UnityEngine.Time.time - _prevTime) * 1000.0f;
			if(t >= WAIT_TRANSACTION_TIMEOUT)
			{
				_step(_PHASE_RESTORE_PURCHASE);
			}
		}
	}
	
	protected void _changeRestorePurchase()
	{
		// Restore is asynchronous and completes in _cbRestorePurchase.
		InAppPaymentWrapper.getInstance().RestorePurchase(_cbRestorePurchase);
	}
	
	protected void _cbRestorePurchase(InAppPaymentResult a)
	{
		// A gem count in the restore result is passed to the user profile for verification; with
		// no gem entry the profile is left as is.
		if(a.data["gem"] != null)
		{
			ProfileSystem.m_profileUser.verifyGem(AScomp.toInt(a.data["gem"]));
		}
		
		// The wrapper is uninitialised before the home flow starts; release checks IsInitialized
		// so it only uninits a wrapper still initialised.
		InAppPaymentWrapper.getInstance().Uninit();
		
		_step(_PHASE_RELOAD_CONNECT);
	}
	
	#endregion
	
	
	/// <summary>
	/// Removes the back key, mouse and shop listeners first, then releases each owned window,
	/// detaches the status bar clip, releases the priority container, uninitialises the payment
	/// wrapper if still needed, and finally calls the base release.
	/// </summary>
	public override void release()
	{
		if( _backkey != null )
			_backkey.release();
		_backkey = null;
		
		// 遠征ボタンを無効化
		ProcessMain.getInstance().m_grandmenu.enableExpeditionButton(false);

		InputManager.getInstance().delMouseCallback(this);
		// 課金ショップ開始イベント
		ProcessMain.getInstance().removeEventListener("APPEVENT_SHOP_OPEN", _cbShopOpen);
		// 課金ショップ終了イベント
		ProcessMain.getInstance().removeEventListener("APPEVENT_SHOP_CLOSE", _cbShopClose);
		
		if(_loginBonus != null) { _loginBonus.release(); _loginBonus = null; }
		if(_quitCheckWindow != null)	_quitCheckWindow.release();	_quitCheckWindow = null;
		if(_paradePawer != null)		_paradePawer.release();		_paradePawer = null;
		if(_status != null)				_status.release();			_status = null;
		_releaseEventList();
		if(_missionList != null)		_missionList.release();		_missionList = null;
		if(_pushNoticeWindow != null)	_pushNoticeWindow.release();_pushNoticeWindow = null;
		if(_homeMenuMain != null)		_homeMenuMain.release();	_homeMenuMain = null;
		if(_informationWindow != null)	_informationWindow.release();
		if(_mailBox != null)			_mailBox.release();			_mailBox = null;
		if(_teamNoticeWindow != null)	_teamNoticeWindow.release();_teamNoticeWindow = null;
		
		// The status bar clip was placed under a priority layer in _controlInit, so it is detached
		// from its parent before the reference is dropped.
		if(_mcStatusBar != null && _mcStatusBar.parent != null) _mcStatusBar.parent.removeChild(_mcStatusBar);
		_mcStatusBar = null;
		
		if(_priority != null) { _priority.release(); } _priority = null;
		if(_status != null) { _status.release(); } _status = null;
		
		if(InAppPaymentWrapper.getInstance().IsInitialized()) InAppPaymentWrapper.getInstance().Uninit();
		
		base.release();
	}


	/// <summary>
	/// 関数の変化
	/// </summary>
	private void _step(int phase)
	{
		// Assigned before dispatch, so an entry method that itself calls _step leaves _phase at
		// the later phase instead of being overwritten afterwards.
		_phase = phase;
		switch( _phase )
		{
		case _PHASE_INCOMPLETE_PURCHASE_CHECK:	_changeIncompletePurchaseCheck(); break;
		case _PHASE_INIT_IAP:	_changeInitInAppPayment(); break;
		case _PHASE_GET_PRODUCT_ID:	_changeGetProductId(); break;
		case _PHASE_WAIT_TRANSACTION:	_changeWaitTransaction(); break;
		case _PHASE_RESTORE_PURCHASE:	_changeRestorePurchase(); break;
			
		case _PHASE_RELOAD_CONNECT:	_stepReloadConnect(); break;
		case _PHASE_INIT:	_stepInit(); break;
		case _PHASE_WIPE:		_stepWipe(); break;
		case _PHASE_SCRIPT:		_stepScript(); break;
		case _PHASE_SCRIPT_AFTER:_stepScriptAfter(); break;
		case _PHASE_TEAM_NOTICE:_stepTeamNotice(); break;
		case _PHASE_MAIN:		_stepMain(); break;
		case _PHASE_INFORMAION:	_stepInfo(); break;
		case _PHASE_PUSH_CHECK:	_stepPushCheck(); break;
		case _PHASE_MAIL:		_stepMail(); break;
		case _PHASE_TEAM:		_stepTeam(); break;
		case _PHASE_EVENT_LIST:	_stepEventList(); break;
		case _PHASE_MISSION_LIST: _stepMissionList(); break;
		case _PHASE_MONS_SELECT:_stepMonsSelect(); break;
		case _PHASE_STATSU:		_stepStatus(); break;
		case _PHASE_STATUS_UPDATE: _stepStatusUpdate(); break;
		case _PHASE_ACHIEVEMENT:_stepAchievement(); break;
		case _PHASE_IMAGE_SETTING:_stepImageSetting(); break;
		case _PHASE_QUIT_CHECK: _stepQuitCheck(); break;
		case _PHASE_LOGINBONUS: _stepLoginBonus(); break;
		case _PHASE_FADE_OUT:   _stepFadeOut(); break;
		case _PHASE_END:		_stepEnd(); break;
		}
	}

	/// <summary>
	/// 制御
	/// </summary>
	public override bool control()
	{
		// Phases whose work finishes in an asynchronous callback have empty cases here and simply
		// wait.
		switch( _phase )
		{
		case _PHASE_INCOMPLETE_PURCHASE_CHECK:	break;
		case _PHASE_INIT_IAP: break;
		case _PHASE_GET_PRODUCT_ID: break;
		case _PHASE_WAIT_TRANSACTION: _controlWaitTransaction(); break;
		case _PHASE_RESTORE_PURCHASE: break;
		case _PHASE_RELOAD_CONNECT: break;
		case _PHASE_INIT:		_controlInit(); break;
		case _PHASE_WIPE:		_controlWipe(); break;
		case _PHASE_SCRIPT:		_controlScript(); break;
		case _PHASE_TEAM_NOTICE:_controlTeamNotice(); break;
		case _PHASE_MAIN:		_controlMain(); break;
		case _PHASE_INFORMAION:	_controlInfo(); break;
		case _PHASE_PUSH_CHECK:	_controlPushCheck(); break;
		case _PHASE_MAIL:		_controlMail(); break;
		case _PHASE_TEAM:		_controlTeam(); break;
		case _PHASE_EVENT_LIST:	_controlEventList(); break;
		case _PHASE_MISSION_LIST: _controlMissionList(); break;
		case _PHASE_MONS_SELECT:_controlMonsSelect(); break;
		case _PHASE_STATSU:		_controlStatus(); break;
		case _PHASE_STATUS_UPDATE: _controlStatusUpdate(); break;
		case _PHASE_ACHIEVEMENT:_controlAchievement(); break;
		case _PHASE_IMAGE_SETTING:_controlImageSetting(); break;
		case _PHASE_QUIT_CHECK:	_controlQuitCheck(); break;
		case _PHASE_LOGINBONUS:	_controlLoginBonus(); break;
		case _PHASE_FADE_OUT:   _controlFadeOut(); break;
		// The end phase returns false before the per-frame ticks, signalling that this process has
		// finished.
		case _PHASE_END:		return false;
		}

		// 定常処理
		if(_homeMenuMain != null)		_homeMenuMain.control();
		if(_status != null)				_status.control();
		if(_eventList != null)			_eventList.control();
		if(_missionList != null)		_missionList.control();
		if(_paradePawer != null)		_paradePawer.control();
		if(_quitCheckWindow != null)	_quitCheckWindow.control();
		if(_pushNoticeWindow != null)	_pushNoticeWindow.control();
		if(_teamNoticeWindow != null)	_teamNoticeWindow.control();

		return true;
	}
	
	/// <summary>
	/// Pauses rather than disables the buttons, used while a monster is being dragged; requires
	/// _homeMenuMain to exist already.
	/// </summary>
	private void _pauseAllButton(bool bPause)
	{
		ProcessMain.getInstance().m_grandmenu.pauseButton(bPause);
		_homeMenuMain.pauseButton(bPause);
		ProcessMain.getInstance().pauseStatusBarProfile(bPause);
		ProcessMain.getInstance().pauseStatusBarTeamButton(bPause);
	}
	
	/// <summary>
	/// The expedition button is enabled after the grand menu's enable call, so in expedition-only
	/// mode it stays usable even when b is false.
	/// </summary>
	private void _enableHomeMenuButton(bool b)
	{
		ProcessMain.getInstance().m_grandmenu.enable(b);
		if(_bOnlyExpeditionButton)
			ProcessMain.getInstance().m_grandmenu.enableExpeditionButton(true);
		
		_homeMenuMain.enableButton(b);
		ProcessMain.getInstance().enableStatusBarProfile(b);
		ProcessMain.getInstance().enableStatusBarTeamButton(b);
	}
	
	private void _enableHomeMenuUi(bool b)
	{
		// Expedition-only mode forces the whole UI off, leaving the expedition button as the one
		// usable control.
		if(_bOnlyExpeditionButton)	b = false;
		
		_enableHomeMenuButton(b);
		_homeMenuMain.enablePickup( b );
		ProcessMain.getInstance().m_teamBBS.enable(b);
	}
	
	/// <summary>
	/// リロード通信確認
	/// </summary>
	private void _stepReloadConnect()
	{
		// リロード時刻前なら通信しない
		if(ProfileSystem.getInstance().getNowEpochTime() < (long)ProfileSystem.m_profileUser.m_homeReloadTime)
		{
			// Before the reload time no request is sent; pending achievements are reported first,
			// otherwise initialisation starts directly.
			_step( PlayerProfileManager.getInstance().m_aNewAchievement.Count > 0 ? _PHASE_ACHIEVEMENT : _PHASE_INIT );
			return;
		}
		// From the reload time on, the home request is sent and _cbRecieveHome makes the same
		// achievement-or-init choice when it returns.
		NetMediator.getInstance().request(new NetTaskHome(_cbRecieveHome));
	}
	
	private void _cbRecieveHome(NetResult res)
	{
		_step( PlayerProfileManager.getInstance().m_aNewAchievement.Count > 0 ? _PHASE_ACHIEVEMENT : _PHASE_INIT );
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void _stepInit()
	{
		// リソースの読み込み
		ResourceManager.getInstance().loadArray(HomeMenuMain.SWF_RESOURCE_PATH);
		
		// Rebuilt on each init and holding only monsters flagged as carriage party, in profile
		// list order.
		_aMonsterProf = new List<ProfileMonster>();
		
		// 出撃中のモンス情報を作る
		foreach(ProfileMonster prof in ProfileSystem.m_profileUser.m_aMonsterList)
		{
			if(prof.m_bCarriageParty == false)	continue;
			_aMonsterProf.Add(prof);
		}
		
		// 必要なリソースだけ
		ResourceManager.getInstance().load(MonsterCommon.getCoffinSwfPath(), null, null, false);
		
		// The party's monster SWFs and the information window's files are loaded as one batch.
		ArrayList aPath = new ArrayList();
		aPath.AddRange(MonsterCommon.getMonsterSwfPathAry(new ArrayList(_aMonsterProf), true)); // ホームのモンスター分を読み込み
		aPath.AddRange(InformationWindow.getRegistFileNameArray()); // お知らせリソース
		ResourceManager.getInstance().loadArray(aPath);
		AsSoundManager.getInstance().loadBgmResource(BGM_RESOURCES.BGM_HOME); // BGM
		
		// MBスクリプト再生直前に再生するウィッキイ関係のSE
		AsSoundManager.getInstance().loadSeResource( 34, false );
		
		AsSoundManager.getInstance().loadSeResource( 35, false );

		// パレード開始ボタンを押した際のSE
		foreach(int seId in ParadeBriefing.getSoundResourceList()){
			AsSoundManager.getInstance().loadSeResource(seId, false);
		}
		
		// 流星SWF
		ResourceManager.getInstance().load(EffectMystify.getSwfPath(), null, null, false);
		ResourceManager.getInstance().load("Effect/ParadeEffect.swf", null, null, false);
		
		// Kept disabled through loading; the UI is enabled only when the main phase is entered.
		ProcessMain.getInstance().m_grandmenu.enable(false);
	}

	/// <summary>
	/// 初期化の制御
	/// </summary>
	private void _controlInit()
	{
		// Polls each frame until both resource and sound loading report done, because everything
		// below uses the loaded assets.
		if( !ResourceManager.getInstance().isLoaded( "" ) || !AsSoundManager.getInstance().isLoaded() )
        {
            return;
        }
		
		// BGM再生
		AsSoundManager.getInstance().playBgm(BGM_RESOURCES.BGM_HOME, 1000);
		
		// Supplies the layers that the status bar, the home main UI and the parade power display
		// are placed in.
		_priority = new PriorityHomeMenu();
		addChild( _priority );
		
		// ステータスバーの読み込み
		_mcStatusBar = ResourceManager.getInstance().createResource("StatusBarMc", "UserInterface/UI_Function.swf");
		_priority.getPriorityMc(PriorityHomeMenu.PRIO_STATUSBAR).addChild(_mcStatusBar);
        ProcessMain.getInstance().openStatusBar(_mcStatusBar);
		ProcessMain.getInstance().setTeamBtnCallBack( _cbTeamOpen );
		ProcessMain.getInstance().enableRestExpClick( true );
		ProcessMain.getInstance().visibleDeviceStatus(true);

		// ホームメイン
		DisplayObjectContainer mcMissionInfoNull = _mcStatusBar.getChildByName( "missionInfoNull" ) as DisplayObjectContainer;
		_homeMenuMain = new HomeMenuMain(_priority.getPriorityMc(PriorityHomeMenu.PRIO_BG_BACK), _aMonsterProf, mcMissionInfoNull, false);

		// The parade power display is placed at the global position of the paradePowerNull marker
		// inside the home UI clip.
		Vector2 keyPos = _homeMenuMain.m_mc.getChildByName("paradePowerNull").localToGlobal(new Vector2());
		_paradePawer = new StatusParadePower(_priority.getPriorityMc(PriorityHomeMenu.PRIO_STATUSBAR), new AsPoint(keyPos));
		
		// UI stays disabled through the wipe and script phases that follow.
		_enableHomeMenuUi(false);

		// The back key is wired only after the home UI exists; _cbBackKey acts only in the main
		// phase.
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyFunc(_cbBackKey);

		_step( _PHASE_WIPE );
	}

	
	/// <summary>
	/// 開始時のワイプ
	/// </summary>
	private void wipeIn()
	{
		// A fade takes precedence over a wipe; if neither is showing nothing starts, but the
		// loading display is hidden either way.
		if(ProcessMain.getInstance().isFadeShow() == true ) {
			ProcessMain.getInstance().fadeIn( Config.DEFAULT_FADE_FRAME );
		} else if( ProcessMain.getInstance().isWipeShow() == true ) {
			ProcessMain.getInstance().wipeIn( Config.DEFAULT_WIPE_FRAME );
		}

		LoadingDisp.getInstance().hide();
	}
	
	/// <summary>
	/// バックキーが押された時
	/// </summary>
	/// <returns></returns>
	private bool _cbBackKey()
	{
		// Back opens the quit prompt only from the main phase with the shop closed, and returns
		// true only when it acted.
		if( _phase == _PHASE_MAIN && !_bShop)
		{
			_step( _PHASE_QUIT_CHECK );
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ワイプ終了待ち
	/// </summary>
	private void _stepWipe()
	{
        // ログインボーナス演出中ならば、スクリプトに飛ぶ必要がないので、飛ばす
		if(!ProfileSystem.getInstance().m_profileLoginBonus.m_bChange)
		{
			// With no login bonus pending the script phase starts at once, and the wipe-in is left
			// to _stepScript or _chedckFirstStep.
			_step( _PHASE_SCRIPT );
		}
		else
		{
			// With a login bonus pending the wipe-in starts here and _controlWipe waits for it to
			// finish.
			wipeIn();
		}
	}
	
	/// <summary>
	/// ワイプ終了待ちの制御
	/// </summary>
	private void _controlWipe()
	{
		// Both the fade and the wipe must have stopped before moving on.
		if( ProcessMain.getInstance().isFadeStop() == true && ProcessMain.getInstance().isWipeStop() == true ) {
			_step( _PHASE_SCRIPT );
		}
	}
	
	
	/// <summary>
	/// MBスクリプト再生
	/// </summary>
	private void _stepScript()
	{
		_enableHomeMenuUi(false);

		// checkStart with id 1400 returns true when a script starts; its start callback registers
		// handler 340 for the expedition-only command, and the script's end arrives in
		// _cbEndEventScript.
		if( EventScriptManager.getInstance().checkStart( _cbEndEventScript, 1400, delegate( uint eventId, System.Collections.ArrayList aArg ) {
			EventScriptManager.getInstance().registerExternalCommandCallBack(340, _cbHomeButtonExpeditionOnly);
			return true;
		}, null) ) {
			wipeIn();
		} else {
			// No script started, so routing happens immediately.
			_chedckFirstStep();
		}
	}

	private void _controlScript()
	{
	}

    protected EventScriptReturnObject _cbHomeButtonExpeditionOnly( System.Collections.ArrayList aArg )
    {
			_bOnlyExpeditionButton = true;
			return null;
    }

	
	protected virtual void _cbEndEventScript(int value)
	{
		// The handler registered at script start is removed so it does not stay active after the
		// script.
		EventScriptManager.getInstance().unregisterExternalCommandCallBack(340);
		
		_chedckFirstStep();
		_homeMenuMain.updateMailUnreadCount();
	}
	
	/// <summary>
	/// リロード時、初回メニュー表示時、スクリプト終了後どのパスになるか判定
	/// </summary>
	private void _chedckFirstStep()
	{
		// Three routes: returning from certain processes reopens the event list with no wipe-in
		// here, a first visit shows information, and otherwise the push check runs; the last two
		// wipe in. _bMenuOpen makes the later main phase reset the home UI's mode.
		ProfileInformation prof = ProfileSystem.getInstance().m_profileInformation;
		// 遠征リストから帰ってきた場合
		if(_isOpenEventList())
		{
			prof.validateFirst();
			// 帰還後はメインメニューが表示される
			_bMenuOpen = true;
			_step( _PHASE_EVENT_LIST );
		}
		else
		{
			// 初回ならば情報
			if( prof.m_isFirst )
			{
				prof.validateFirst();
				// 帰還後はメインメニューが表示される
				_bMenuOpen = true;
				_step( _PHASE_INFORMAION );
			}
			else
			{
				_step( _PHASE_PUSH_CHECK );
			}
			wipeIn();
		}
	}
	
	/// <summary>
	/// メッセージとか出してから動かす？
	/// </summary>
	private void _stepScriptAfter()
	{
		// チュートリアル中停止
		_enableHomeMenuUi(false);

		// Any of these skips the after-script: switch 13 on, a login bonus pending, the PushNotice
		// key absent, or the prompt having run in this push check.
		if(ProfileSystem.getInstance().isSystemSwitch(13) || ProfileSystem.getInstance().m_profileLoginBonus.m_bChange || !PersistentFile.hasKey("PushNotice") || _bPushNoticeRun)
		{
			_step( _PHASE_TEAM_NOTICE );
			return;
		}
		// While script 2200 runs, the team button is enabled but paused; _cbEndScriptAfter
		// unpauses it and continues.
		if(EventScriptManager.getInstance().checkStart( _cbEndScriptAfter , 2200 , delegate( uint eventId , System.Collections.ArrayList aArg ) { 
			ProcessMain.getInstance().enableStatusBarTeamButton(true);
			ProcessMain.getInstance().pauseStatusBarTeamButton(true);
			return true;
		} , null ) ) { 
			return;
		}
		// No script started, so continue directly.
		_step( _PHASE_TEAM_NOTICE );
	}
	
	private void _cbEndScriptAfter(int value)
	{
		ProcessMain.getInstance().pauseStatusBarTeamButton(false);
		
		_step( _PHASE_TEAM_NOTICE );
	}
	
	/// <summary>
	/// 遠征リストを最初に表示するかどうか
	/// </summary>
	private bool _isOpenEventList()
	{
		// ログインボーナスを開くため、遠征リストは開かない
		if( ProfileSystem.getInstance().m_profileLoginBonus.m_bChange == true )
		{
			// With a login bonus pending, stored parade briefing data is cleared and the list is
			// not opened.
			ProfileSystem.getInstance().clearParadeBriefingData();
			return false;
		}

		// The previous process id decides: 57, 56 or 33 always reopen the list, 58 only when
		// briefing info exists; arriving from 58 with no briefing info returns false.
		int prevPid = ProcessMain.getInstance().m_prevProcessId;
		// ただ帰ってきたかどうか
		if( prevPid == 57 || prevPid == 56 || prevPid == 33 )	return true;
		// ブリーフィング情報がある場合のみ
		if( prevPid == 58 && ProfileSystem.getInstance().m_paradeBriefingInfo != null ) return true;
		return false;
	}




	/// <summary>
	/// Login bonus takes priority; otherwise a notice window is created once and the phase waits
	/// for _cbEndTeamNotice, and with no notice it goes straight to main.
	/// </summary>
	private void _stepTeamNotice()
	{
		// ログインボーナス演出優先
		if(ProfileSystem.getInstance().m_profileLoginBonus.m_bChange == true)
		{
			_step( _PHASE_LOGINBONUS );
		}
		else
		{
			// お知らせあるかどうか
			if(ProfileSystem.m_profileUser.m_team.m_bHasNotice == true)
			{
				// あるならば出す
				if(_teamNoticeWindow == null)
				{
					_teamNoticeWindow = new TeamNoticeWindow(ProcessMain.getInstance().getPriority(3), _cbEndTeamNotice);
				}
			}
			else
			{
				// ないので直接main
				_step( _PHASE_MAIN );
			}
		}
	}

	private void _controlTeamNotice()
	{

	}
	
	/// <summary>
	/// TIPひょうじ終わった
	/// </summary>
	private void _cbEndTeamNotice()
	{
		// Released and nulled before stepping so the per-frame tick in control no longer reaches
		// it.
		if(_teamNoticeWindow != null)
		{
			_teamNoticeWindow.release();
			_teamNoticeWindow = null;
		}
		_step( _PHASE_MAIN );
	}
	
	/// <summary>
	/// メインメニュー状態
	/// </summary>
	private void _stepMain()
	{
		// UI is enabled on entry, still subject to expedition-only mode.
		_enableHomeMenuUi(true);
		// _bMenuOpen is set whenever a sub-window was opened or routed to at start; returning to
		// main resets the home UI's mode once and clears the flag.
		if(_bMenuOpen)
		{
			// モードを初期化する
			_homeMenuMain.resetMode();
			_bMenuOpen = false;
		}
	}
	
	private void _controlMain()
	{
		// Checked each frame: a non-NONE mode picks the matching sub-window phase, a mode with no
		// case leaves the phase as is, and with no mode an opened status bar profile leads to
		// image setting.
		if(_homeMenuMain.m_mode != HomeMenuMain.MODE.NONE)
		{
			_bMenuOpen = true;
			switch(_homeMenuMain.m_mode)
			{
			case HomeMenuMain.MODE.PROFILE:		_step( _PHASE_INFORMAION );		break;
			case HomeMenuMain.MODE.MAIL:		_step( _PHASE_MAIL );		break;
			case HomeMenuMain.MODE.PARADE:		_step( _PHASE_EVENT_LIST );		break;
			case HomeMenuMain.MODE.MISSION:		_step( _PHASE_MISSION_LIST );	break;
			}
		}
		else if(ProcessMain.getInstance().isStatusBarProfileOpen())
		{
			_step( _PHASE_IMAGE_SETTING );
		}
	}

	
	/// <summary>
	/// お知らせ
	/// </summary>
	private void _stepInfo()
	{
		_enableHomeMenuUi(false);
		ProcessMain.getInstance().m_grandmenu.enable(false);

		// _cacheUse is consumed here: a CLEAR request applies to this window only and then reverts
		// to NO.
		_informationWindow = new InformationWindow( ProcessMain.getInstance().getPriority(3), _cacheUse );
		if(_cacheUse == InformationWindow.CACHE_USE.CLEAR)
			_cacheUse = InformationWindow.CACHE_USE.NO;
		_informationWindow.open();
	}
	
	/// <summary>
	/// 通知
	/// </summary>
	private void _controlInfo()
	{
		// Ticked here because the per-frame list in control does not include the information
		// window.
		_informationWindow.control();
		if(_informationWindow.isEnd == true)
		{
			_informationWindow.release();
			_informationWindow = null;
			
			// After closing, unread status is refreshed and the flow continues to the push check,
			// whether the window came from a first visit, the login bonus or main.
			_homeMenuMain.updateInfoUnreadStatus();
			_step( _PHASE_PUSH_CHECK );
		}
	}

	private void _stepPushCheck()
	{
		// チュートリアル中停止
		_enableHomeMenuUi(false);

		// Reset on every entry so prompt state from an earlier check does not carry over.
		_pushNoticeWindow = null;
		_bPushNoticeRun = false;
		// The prompt is created only when the PushNotice key is absent and the _bPushNoticeOk and
		// _COUNT condition holds; otherwise _controlPushCheck passes straight on.
		if(!PersistentFile.hasKey("PushNotice")){
			if(_bPushNoticeOk && _COUNT > 3 || !_bPushNoticeOk){
				_bPushNoticeRun = true;
				_pushNoticeWindow = new pushNoticeWindow(parent);
			}
		}
	}

	private void _controlPushCheck()
	{
		// Continues when no prompt was created or the prompt has ended.
		if(_pushNoticeWindow == null || (_pushNoticeWindow != null && _pushNoticeWindow.m_bEnd))
		{
			if(_pushNoticeWindow != null)
			{
				// After a prompt, notification registration is requested; once a device token
				// exists it is sent to the server with a null callback, and the prompt is released
				// without waiting for that.
				PushNotificationPlugin.RegisterForNotification(()=>
				{
					// 通知受け取りに許可を得たいがため
					if(!string.IsNullOrEmpty(PushNotificationPlugin.m_deviceToken))
					{
						NetMediator.getInstance().request(new NetTaskDeviceRegistration(null, PushNotificationPlugin.m_deviceToken));
					}
				});
				_pushNoticeWindow.release();
				_pushNoticeWindow = null;
			}

			_step( _PHASE_SCRIPT_AFTER );
		}
	}

	
	/// <summary>
	/// メールボックス
	/// </summary>
	private void _stepMail()
	{
		_enableHomeMenuUi(false);

		_mailBox = new MailboxMenu(ProcessMain.getInstance().getPriority(3));
		_mailBox.run();
	}
	
	/// <summary>
	/// メールの制御
	/// </summary>
	private void _controlMail()
	{
		_mailBox.control();
		
		if(_mailBox.isDone())
		{
			// Read before release, since the flag belongs to the mailbox object.
			bool bTeamIn = _mailBox.m_bTeamIn;
			
			_mailBox.release();
			_mailBox = null;
			
			_homeMenuMain.updateMailUnreadCount();
			
			// A team request from mail leaves for process 60 through fade out; otherwise the flow
			// returns to team notice.
			if(bTeamIn)
			{
				_nextProcessId = 60;
				_step( _PHASE_FADE_OUT );
			}
			else
			{
				_step( _PHASE_TEAM_NOTICE );
			}
		}
	}

	
	/// <summary>
	/// チーム画面
	/// </summary>
	private void _stepTeam()
	{
		_enableHomeMenuUi(false);

		// No window is built; this sets process 60 and leaves at once through fade out, triggered
		// by _cbTeamOpen from the status bar team button.
		_nextProcessId = 60;
		_step( _PHASE_FADE_OUT );
	}
	
	/// <summary>
	/// チームの制御
	/// </summary>
	private void _controlTeam()
	{
	}
	
	
	/// <summary>
	/// イベント表示
	/// </summary>
	private void _stepEventList()
	{
		_enableHomeMenuUi(false);
		// The delegate wipes in on cancel, which matters when the list was opened from
		// _chedckFirstStep without a wipe-in.
		_eventList = new ParadeEventListView(ProcessMain.getInstance().getPriority(3),
			delegate(){
				// 戻るボタンを押されてキャンセルになった時の
				wipeIn();
			}
			
		);

		_eventList.m_bSuccesClose = false;
	}
	
	/// <summary>
	/// イベント表示の制御
	/// </summary>
	private void _controlEventList()
	{
		// Cancel returns to team notice; any other end picks the next process from the exit
		// command and fades out.
		if(_eventList != null &&_eventList.isEnd())
		{
			if(_eventList.m_bCancel)
			{
				_releaseEventList();
				_step( _PHASE_TEAM_NOTICE );
				return;
			}
			
			// 戻る処理遷移先
			// パレードリストで遷移を待たせているので
			// ここでは遷移先のみを設定し、特に画面遷移を行わない
			int com = _eventList.m_exitCommand;
			// Command 1 branches on the briefing's parade type: normal boss goes to 56, anything
			// else to 57, each told to return to 100, this process's id. Commands 2 to 5 map to
			// fixed ids, and an unknown command keeps _nextProcessId but still fades out.
			switch( com ) {
			case 1:
                // プロファイルから、ボスだったら表示
                ProfileEventBriefing profBrief = ProfileSystem.m_profileUser.m_briefing as ProfileEventBriefing;
                if(profBrief.m_paradeType == ProfileEventBriefing.PARADE_TYPE.PARADE_TYPE_NORMAL_BOSS){
				    _nextProcessId = 56;
				    EventListBossBattle.setNextProcessId(100);
                }
                else{
	    			_nextProcessId = 57;
		    		EventListNormalBattle.setNextProcessId(100);
		    	}
				break;
			case 4:		
				_nextProcessId = 11;
				break;
			case 2:
				_nextProcessId = 24;
				break;
			case 3:
				_nextProcessId = 21;
				break;
			case 5:		
				_nextProcessId = 58;
				break;
			}
			_step( _PHASE_FADE_OUT );
		}
	}
	
	private void _releaseEventList()
	{
		// Works when no list is open; the field is nulled either way.
		if(_eventList != null)
		{
			_eventList.release();
		}
		_eventList = null;
	}
	
	
	/// <summary>
	/// ミッション表示
	/// </summary>
	private void _stepMissionList()
	{
		_enableHomeMenuUi(false);
		// Ends when m_bEnd is set, checked in _controlMissionList, which then returns to team
		// notice.
		_missionList = new MissionList(ProcessMain.getInstance().getPriority(3));
	}
	
	/// <summary>
	/// ミッション表示の制御
	/// </summary>
	private void _controlMissionList()
	{
		if(_missionList.m_bEnd)
		{
			_missionList.release();
			_missionList = null;
			
			_step( _PHASE_TEAM_NOTICE );
		}
	}
	
	
	/// <summary>
	/// モンスターのピックアップ
	/// </summary>
	private void _stepMonsSelect()
	{
		// 横の文字押せないように
		_pauseAllButton(true);
	}
	
	/// <summary>
	/// Leaves the pick-up for the status window when the home UI reports a status request, or back
	/// to team notice once the pick-up has ended; buttons are unpaused in both cases.
	/// </summary>
	private void _controlMonsSelect()
	{
		if(_homeMenuMain.isStatus())
		{
			_pauseAllButton(false);
			// Home buttons are disabled before the status phase so they stay off under the status
			// window.
			_enableHomeMenuButton( false );
			_step( _PHASE_STATSU );
		}
		else if(!_homeMenuMain.isPickup())
		{
			_pauseAllButton(false);
			_step( _PHASE_TEAM_NOTICE );
		}
	}
	
	private void _stepStatus()
	{
		// Ends the pick-up with no drop point before opening the status window.
		_homeMenuMain.endPickupMonster(null);
		
		_enableHomeMenuUi(false);

		_status = new MonsterStatusWindow( ProcessMain.getInstance().getPriority(3));
		// Opened for the monster the home UI marked for status, together with the party list built
		// in _stepInit.
		_status.open(_homeMenuMain.m_statusMonster.m_profMons, false, true, true, true, _aMonsterProf, true, true, true);
	}
	
	private void _controlStatus()
	{
		if(_status != null && _status.m_bClosed)
		{
			_homeMenuMain.clearStatsu();

			// Read before release, since the flag belongs to the status window.
			bool bNameChange = _status.m_bNameChanged;
			
			if(bNameChange)
			{
				// 更新して
				_homeMenuMain.updateMonsterName();
			}
			
			_status.release();
			_status = null;
			
			_step( _PHASE_TEAM_NOTICE );
		}
	}
	
	/// <summary>
	/// ステータス終わってから更新
	/// </summary>
	private void _stepStatusUpdate()
	{
		// The reply arrives in _cbRecieveHomeStatusUpdate, which returns to team notice.
		NetMediator.getInstance().request(new NetTaskStatusUpdate(_cbRecieveHomeStatusUpdate));
	}

	private void _controlStatusUpdate()
	{
	}

	private void _cbRecieveHomeStatusUpdate(NetResult res)
	{
		_step( _PHASE_TEAM_NOTICE );
	}
	
	
	/// <summary>
	/// ゲームセンター実績を更新
	/// </summary>
	private void _stepAchievement()
	{
		SocialWrapper.getInstance().ReportAchievementList(
			PlayerProfileManager.getInstance().m_aNewAchievement, 
			_cbSyncAchievement
			);
	}
	
	private void _controlAchievement()
	{
	}
	
	
	private void _cbSyncAchievement()
	{
		// Achievements that failed to report become the new pending list, so the next visit that
		// reaches _stepReloadConnect or _cbRecieveHome reports them again before initialising.
		PlayerProfileManager.getInstance().m_aNewAchievement = SocialWrapper.getInstance().m_aErrorAchievements;
		
		// 次のフェーズへ
		_step( _PHASE_INIT );
	}
	
	
	/// <summary>
	/// プロフィールイメージ設定出すくん
	/// </summary>
	private void _stepImageSetting()
	{
		_enableHomeMenuUi(false);
		// _controlImageSetting waits for the status bar profile to close, then returns to team
		// notice.
		ProcessMain.getInstance().openStatusBarProfile();
	}
	
	/// <summary>
	/// システムメニューの制御
	/// </summary>
	private void _controlImageSetting()
	{
		if(ProcessMain.getInstance().isStatusBarProfileClosed())
		{
			_step( _PHASE_TEAM_NOTICE );
		}
	}

	// ここから終了前確認
	private void _stepQuitCheck()
	{
		_enableHomeMenuUi(false);
		
		WindowYesNoWindowConfig conf = new WindowYesNoWindowConfig();
		conf.addYesNoButton(1, 2); // 戻るボタンはいいえ
		conf.addTexts(new []{ (int)ScriptText.KEY.UI_TEXT_2097 }); // ゲームを終了しますか？
		_quitCheckWindow = new WindowYesNoWindow(conf);
	}
	
	private void _controlQuitCheck()
	{
		// Waits for the prompt to close; yes leaves with PROCESS_ID_QUIT through fade out, no
		// returns to team notice.
		if(_quitCheckWindow.m_bClosed)
		{
			bool bYes = _quitCheckWindow.m_bWasYes;
			_quitCheckWindow.release();
			_quitCheckWindow = null;
			
			if(bYes)
			{
				// ゲーム終了
				_nextProcessId = PROCESS_ID_QUIT;
				_step( _PHASE_FADE_OUT );
			}
			else
			{
				_step( _PHASE_TEAM_NOTICE );
			}
		}
	}

	private LoginBonus	_loginBonus	= null;

	// ログインボーナス演出
	private void _stepLoginBonus()
	{
		ProcessMain.getInstance().m_grandmenu.enable(false);

		// The bonus is ticked only by _controlLoginBonus, not by the per-frame list in control.
		_loginBonus = new LoginBonus(this);
	}
	
	private void _controlLoginBonus()
	{
		_loginBonus.control();
		
		if(_loginBonus.isEnd())
		{
			_loginBonus.release();
			_loginBonus = null;
			
			// 遷移し直しの時のキャッシュ制御
			_cacheUse = InformationWindow.CACHE_USE.YES;
			_step( _PHASE_INFORMAION );
		}
	}
	
	private void _stepFadeOut()
	{
		// _controlFadeOut moves to the end phase once isWipeShow reports true.
		ProcessMain.getInstance().wipeOut(Config.DEFAULT_WIPE_FRAME);
	}
	
	private void _controlFadeOut()
	{
		if(ProcessMain.getInstance().isWipeShow())
		{
			_step( _PHASE_END );
		}
	}
	
	private void _stepEnd()
	{
	}

	#region 入力処理
	/// <summary>
	/// All three mouse handlers return false and ignore input while the shop is open or before the
	/// home UI exists.
	/// </summary>
	protected bool _cbMouseDown( CEvent cevent )
	{
		MouseEvent mm = (MouseEvent)cevent;
		
		// 課金中はダメよ
		if(_bShop)	return false;
		if(_homeMenuMain == null || _homeMenuMain.isPickup() )	return false;
		// A successful pick at the stage position moves to the pick-up phase from whatever phase
		// is current.
		bool bPick = _homeMenuMain.startPickupMonster( new AsPoint(mm.stageX, mm.stageY) );
		if(bPick)
		{
			_step( _PHASE_MONS_SELECT );
		}
		return false;
	}
	
	protected bool _cbMouseMove( CEvent cevent )
	{
		MouseEvent mm = (MouseEvent)cevent;
		
		// 課金中はダメよ
		if(_bShop)	return false;
		// Moves and releases apply only while a pick-up is in progress.
		if(_homeMenuMain == null || !_homeMenuMain.isPickup() )	return false;
		
		_homeMenuMain.movePickupMonster( new AsPoint(mm.stageX, mm.stageY) );
		return false;
	}
	
	protected bool _cbMouseUp( CEvent cevent )
	{
		MouseEvent mm = (MouseEvent)cevent;
		
		// 課金中はダメよ
		if(_bShop)	return false;
		if(_homeMenuMain == null || !_homeMenuMain.isPickup() )	return false;
		// Ends the pick-up at the release point; _controlMonsSelect sees the outcome on its next
		// poll.
		_homeMenuMain.endPickupMonster(new AsPoint(mm.stageX, mm.stageY));
		
		return false;
	}
	
	private void _cbShopOpen(CEvent cevent)
	{
		// While set, the mouse handlers and the back key do nothing.
		_bShop = true;
	}
	
	private void _cbShopClose( CEvent cevent )
	{
		_bShop = false;
	}
	
	private void _cbTeamOpen()
	{
		_step( _PHASE_TEAM );
	}
	#endregion
	
	#endregion
	
	
	// プリロードファイル
	public static string[] m_aPreloadFileName {
		// A fixed preload list plus the current party's monster SWFs, built anew on every read.
		get {
			string[] aPath = {
				"se/SE_CLICK.akb",
				"se/SE_YESNO.akb",
				"se/SE_WINDOW.akb",
				"parameter/LoadingTipsInfo.xml",
				"me/JINGLE_LEVELUP.akb",
				"UserInterface/UI_Function.swf",
				"Title/Title.swf",
				"bgm/BGM_TITLE.akb",
				"parameter/areaCampList.xml",
				"map/world_list.xml",
				"parameter/SkillParameter.xml",
				"parameter/TraitParameter.xml",
				"parameter/passiveSkill.xml",
				"item/item_consumed.xml",
				"item/item_equip.xml",
				"item/item_cart.xml",
				"item/item_seed.xml",
				"item/item_meat.xml",
				"item/item_virtual.xml",
				"item/item_important.xml",
				"parameter/MonsterParameter.xml",
				"parameter/IconList.xml",
				"parameter/CharaWndId.xml",
				"parameter/passenger.xml",
				"parameter/Title.xml",
				"me/JINGLE_QUEST_END.akb",
				"me/JINGLE_QUEST_START.akb",
				"me/JINGLE_SCOUT_SUCCESS.akb",
				"me/JINGLE_FRIEND.akb",
				"me/JINGLE_INN.akb",
				"me/JINGLE_SKIRMISH_WIN.akb",
				"me/JINGLE_SPECIAL_ITEM.akb",
				"me/JINGLE_FAILED.akb",
				"me/JINGLE_ITEM.akb",
				"me/JINGLE_FANFALE_1.akb",
				"me/JINGLE_FANFALE_2.akb",
				"me/JINGLE_FANFALE_3.akb",
				"me/JINGLE_CHURCH.akb",
				"me/JINGLE_CURSE.akb",
				"me/JINGLE_PRAY.akb",
				"me/JINGLE_BOSS.akb",
				"parameter/aiConfig.xml",
				"UserInterface/UI_GrandMenu.swf",
				"main/UI_Home.swf",
				"UserInterface/UI_MonsIconProf.swf",
				"UserInterface/UI_ParadeMenu.swf",
				"Monster/MonsterShadow.png",
				"UserInterface/UI_SystemMenu.swf",
				"Event/Chr/Hand.swf",
				"Monster/kanoke.swf",
				"information/Information.swf",
				"bgm/BGM_MAP.akb",
				"se/SE_GRAB_START.akb",
				"se/SE_GRAB_END.akb",
				"se/SE_HEAL.akb",
				"se/SE_DAMAGE_ENEMY2.akb",
				"se/SE_MVP_NONE.akb",
				"se/SE_SWITCH_ON.akb",
				"Effect/mystifyEffect.swf",
				"Effect/ParadeEffect.swf",
				"UserInterface/longtapMeter.swf",
				"wipe/wipeSlime.png",
				"main/UI_monster_gauge.swf",
				"UserInterface/UI_CommonMonsList.swf",
				"bgm/BGM_PARTY.akb",
				"se/SE_RESULT_COUNTUP.akb",
				"se/SE_TENSION.akb",
				"UserInterface/UI_MessageWindow.swf",
				"equest/equest_0001.xml",
				"quest/script/mb140106073.mbb"
			};
			
			List<string> l = new List<string>(aPath);
			
			// Uses the profile's party list, not the carriage-party filter applied in _stepInit.
			ArrayList mons = MonsterCommon.getMonsterSwfPathAry(ProfileSystem.m_profileUser.m_aPartyMonster, true);
			foreach(string path in mons)
			{
				l.Add(path);
			}

			return l.ToArray();
		}
	}
}
