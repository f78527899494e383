/*
 * Runs the parade event list screen as a phase-driven state machine, plus three helpers it works
 * beside. The constructor starts the flow by requesting the event list. After that the caller
 * invokes control() once per frame: it runs the current phase's handler and then ticks every open
 * child widget. _step switches phases and runs the new phase's entry method. The usual path is
 * network, loading, in, script, push notice, team notice, select, select sub, then briefing or the
 * stamina notice, then out and end; a restart loops from out back to network and then reset.
 * ParadeEventSpecialEventComponent fills score and rank text, ParadeRuleInOut builds and plays
 * rule effect clips, and ProfileBriefing carries briefing data with a sequential id.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.swf;
using pumpkin.text;

/// <summary>
/// The owner keeps calling control() until it returns false, or until isEnd() is true, and then
/// calls release(); m_bCancel and m_exitCommand tell it how the screen was left.
/// </summary>
public class ParadeEventListView : EventDispatcherEx {
	// リソース
	public const string RESOURCE_PATH = "UserInterface/UI_ParadeEvent.swf";
	// フェーズ
	const int _PHASE_NONE = 0;
	const int _PHASE_NETWORK = 1;
	const int _PHASE_LOADING = 2;
	const int _PHASE_IN = 3;
	const int _PHASE_SCRIPT = 4;
	const int _PHASE_PUSH_NOTICE = 5;
	const int _PHASE_TEAM_NOTICE = 6;
	const int _PHASE_SELECT = 7;
	const int _PHASE_SELECT_SUB = 8;
	const int _PHASE_BRIEF = 9;
	const int _PHASE_NOTICE = 10;
	const int _PHASE_RESET = 11;//詳細でリスタートと戻る同時になった時ここに来る
	const int _PHASE_OUT = 100;
	const int _PHASE_END = 101;
	// フェーズ
	int _phase;
	DisplayObjectContainer _parent;

    ParadeEventListCore _scrollView = null;
    ParadeEventListSub _scrollSub = null;
	MovieClip _baseMc = null;
    List<ProfileEventList> _aEventList = null;
	ParadeBriefing _briefing = null;
	ParadeEventItemSub _selectEvent = null;

	/// <summary>
	/// Copied from the briefing's m_bEventStartNg. When it is true, the out phase loops back to the
	/// network request instead of ending, and the network callback then goes to reset instead of
	/// loading.
	/// </summary>
	bool _bRestart = false;
    ProfileEventList _selectProfile;

	FestivalCostCounter _counter = null;

	pushNoticeWindow _pushNoticeWindow;
    TeamNoticeWindow _teamNoticeWindow;

	StatusGoldCounter _gold = null;
	StatusGemCounter _gem = null;

	WindowYesNoWindow _noticeWin = null;
	bool _bCancel = false;
	/// <summary>
	/// True when the back button closed the list; set to false when the briefing ends without a
	/// cancel.
	/// </summary>
	public bool m_bCancel { get { return _bCancel; } }
	int _exitCommand;
	public int m_exitCommand{ get { return _exitCommand; } }

	MonsterStatusWindow _status = null;
	EquipItemDetail _equipDetail = null;
	HoldItemListItemDetail _itemDetail = null;
	/// <summary>
	/// When this is true, a finished briefing plays the out animation. When false, it jumps
	/// straight to end and leaves _baseMc attached until release() detaches it.
	/// </summary>
	public bool m_bSuccesClose { get{ return _bSuccesClose; } set{ _bSuccesClose = value; } }
	bool _bSuccesClose = true;
	ZnCallback.DefaultCallback _cbOpened;

	/// <summary>
	/// INPUT_DISABLE is the priority passed when the view registers its input-blocking mouse
	/// callback.
	/// </summary>
	public static int INPUT_SCROLL = 100;
	public static int INPUT_DISABLE = 99;

	AndroidBackKey _backkey = null;

	ButtonBase _button = null;

	/// <summary>
	/// Registers _cbDisableMouse for several mouse events at INPUT_DISABLE priority, starts
	/// preloading the battle files, and enters the network phase at once.
	/// </summary>
	public ParadeEventListView( DisplayObjectContainer parent, ZnCallback.DefaultCallback cbOpened ){
		_parent = parent;
		_bSuccesClose = true;
		_cbOpened = cbOpened;
		// マウスコールバック追加
		InputManager.getInstance().addMouseCallback(
			this,
			0,
			_cbDisableMouse,
			null, _cbDisableMouse, _cbDisableMouse,
			INPUT_DISABLE
		);
		
		ResourceManager.getInstance().preloadArray( new ArrayList( BattleBase.m_aPreloadFileName ));
		_step( _PHASE_NETWORK );
	}

	// スタミナ上限不足か
	public static bool isParadeLimitNG( int limitStamina ){
		return limitStamina > ProfileSystem.m_profileUser.m_limitMove;
	}

	// リソースの解放
	public override void release(){
		// マウスコールバック削除
		InputManager.getInstance().delMouseCallback(this);

		if( _backkey != null ){
			_backkey.release();
		}
		_backkey = null;

		if( _pushNoticeWindow != null ) _pushNoticeWindow.release();
		_pushNoticeWindow = null;
		if( _teamNoticeWindow != null ) _teamNoticeWindow.release();
		_teamNoticeWindow = null;
		if( _itemDetail != null ) _itemDetail.release();
		_itemDetail = null;
		if( _equipDetail != null ) _equipDetail.release();
		_equipDetail = null;
		if( _status != null ) _status.release();
		_status = null;
		if( _noticeWin != null ) _noticeWin.release();
		_noticeWin = null;
		if( _gold != null ) _gold.release();
		_gold = null;
		if( _gem != null ) _gem.release();
		_gem = null;
		if( _counter != null ) _counter.release();
		_counter = null;
		_releaseButton();;

		// _controlOut may already have detached _baseMc, so the parent check keeps this from
		// removing it a second time.
		if( _baseMc != null && _baseMc.parent != null ) _baseMc.parent.removeChild( _baseMc );

		if( _scrollSub != null ) _scrollSub.release();
		_scrollSub = null;

        if (_scrollView != null)
        {
            _scrollView.release();
            _scrollView = null;
        }

		if( _briefing != null ){
			_briefing.release();
			_briefing = null;
		}
		
		base.release();
	}

	// 終了
	public bool isEnd(){
		return _phase == _PHASE_END;
	}
	
	// ステップ
	void _step( int phase ){
		// The phase is stored before the entry method runs, so an entry method that calls _step
		// again (such as _stepTeamNotice going to select) chains correctly. A request for the
		// phase that is already current is ignored, which means its entry method never reruns.
		if( _phase == phase )
			return;
		
		_phase = phase;
		switch( phase ){
		// ネットワークリクエスト開始
		case _PHASE_NETWORK:
			_stepNetwork();
			break;
		// 読み込み中
		case _PHASE_LOADING:
			_stepLoading();
			break;
		// イン
		case _PHASE_IN:
			_stepIn();
			break;
		// スクリプト
		case _PHASE_SCRIPT:
			_stepScript();
			break;
		// プッシュ通知お知らせ
		case _PHASE_PUSH_NOTICE:
			_stepPushNotice();
			break;
		// 団員のお知らせ
		case _PHASE_TEAM_NOTICE:
			_stepTeamNotice();
			break;
		// 地区選択
		case _PHASE_SELECT:
			_stepSelect();
			break;
		// 種選択
		case _PHASE_SELECT_SUB:
			_stepSelectSub();
			break;
		// ブリーフィング
		case _PHASE_BRIEF:
			_stepBrief();
			break;
		// スタミナ不足画面
		case _PHASE_NOTICE:
			_stepNotice();
			break;
		// リセット
		case _PHASE_RESET:
			_stepReset();
			break;
		// アウト
		case _PHASE_OUT:
			_stepOut();
			break;
		// 終了
		case _PHASE_END:
			_stepEnd();
			break;
		}
	}
	
	// 制御タスク
	public bool control(){
		// フェーズ別に分岐
		switch( _phase ){
		// ネットワークリクエスト中
		case _PHASE_NETWORK:
			_controlNetwork();
			break;
		// 読み込み中
		case _PHASE_LOADING:
			_controlLoading();
			break;
		// イン
		case _PHASE_IN:
			_controlIn();
			break;
		// スクリプト
		case _PHASE_SCRIPT:
			_controlScript();
			break;
		// プッシュ通知お知らせ
		case _PHASE_PUSH_NOTICE:
			_controlPushNotice();
			break;
		// 団員のお知らせ
		case _PHASE_TEAM_NOTICE:
			_controlTeamNotice();
			break;
		// 地区選択
		case _PHASE_SELECT:
			_controlSelect();
			break;
		// 種選択
		case _PHASE_SELECT_SUB:
			_controlSelectSub();
			break;
		// ブリーフィング
		case _PHASE_BRIEF:
			_controlBrief();
			break;
		// スタミナ不足画面
		case _PHASE_NOTICE:
			_controlNotice();
			break;
		// リセット
		case _PHASE_RESET:
			_controlReset();
			break;
		// アウト
		case _PHASE_OUT:
			_controlOut();
			break;
		// 終了
		case _PHASE_END:
			// Returning here skips all widget ticking once the screen has ended.
			return false;
		}

		if( _counter != null ) _counter.control();

		if( _noticeWin != null ) _noticeWin.control(); 

		if( _scrollSub != null ) _scrollSub.control();

		if( _gem != null ) _gem.update();
		if( _gold != null ) _gold.update();

		if( _pushNoticeWindow != null ) _pushNoticeWindow.control();
		if( _teamNoticeWindow != null ) _teamNoticeWindow.control();

		// When the monster status window reports it has closed, it is released here. The mouse
		// callback that _cbEventDetail turned off is turned back on, and the list buttons are
		// enabled again.
		if( _status != null ){
			_status.control();
			if( _status.m_bClosed ){
				_status.release();
				_status = null;
				InputManager.getInstance().enableMouseCallback( this, true );
				_enable( true );
			}
		}

		// The item detail panel is only ticked here; it is closed through _cbItemDetailClose.
		if( _itemDetail != null ){
			_itemDetail.control();
		}

		return true;
	}

	// ネットワーク開始
	void _stepNetwork(){
		// シード一覧リスト
		NetMediator.getInstance().request(new NetTaskParadeEventList( new ZnCallback.NetResultCallback( _cbNetTaskParadeEventList )));
	}
	// ネットワーク中
	void _controlNetwork(){
	}
	// ネットワーク開始完了通知
	void _cbNetTaskParadeEventList( NetResult cevent ){
		// The list is rebuilt on every response, so a restart replaces the old entries. Normal
		// events come first, then pre-events flagged with m_bPreEvent. The aEventList key is read
		// unconditionally, while aPreEventList may be absent.
		_aEventList = new List<ProfileEventList>();

		//通常
		foreach( Hashtable data in cevent.data["aEventList"] as ArrayList ){
			ProfileEventList profile = new ProfileEventList();
			profile.setProfile( data );
			_aEventList.Add( profile );
		}

        //プレ開催
		if( cevent.data["aPreEventList"] != null ){
			foreach( Hashtable data in cevent.data["aPreEventList"] as ArrayList ){
				ProfileEventList profile = new ProfileEventList();
				profile.setProfile( data );
                profile.m_bPreEvent = true;
                _aEventList.Add( profile );
			}
		}

		// On a restart, _baseMc and _scrollView already exist. Loading and _init are therefore
		// skipped, and reset refills the existing scroll view.
		if( _bRestart == false ){
			_step( _PHASE_LOADING );
		} else {
			_step( _PHASE_RESET );
		}
	}

	// 読み込み中開始
	void _stepLoading(){
		// ファイルのロード
		ResourceManager.getInstance().load( RESOURCE_PATH );
        // Both SWFs are loaded here; _controlLoading polls until loading finishes before building
        // anything from them.
        ResourceManager.getInstance().load("UserInterface/UI_EquipItemDetail.swf");
    }
	// 読み込み中
	void _controlLoading(){
		// After _init, a stored briefing may take over. _cbOpened is fired either inside
		// _returnBriefing or on the next line, never both.
		if( ResourceManager.getInstance().isLoaded( string.Empty )){
			// 初期化
			_init();
			// 完了待ちが返ってきていたらスキップ
			if( _returnBriefing() ) return; // return briefing
			// 表示完了通知
			if(_cbOpened != null) _cbOpened();
			_step( _PHASE_IN );
		}
	}

	// 初期化
	void _init(){
		//メインウィンドウ作成
		_baseMc = ResourceManager.getInstance().createResource( "eventListMc", RESOURCE_PATH );
		// Everything else in _init looks up children of _baseMc by tree path, so it must be
		// created and attached first.
		_parent.addChild( _baseMc );

		// テキスト設定
		TextControl.setIdText( _baseMc.getChildByTree("seedListMc.backBtn.textMc.textDt"), 10, false, true );

		// スクロールビュー
        _scrollView = new ParadeEventListCore(_baseMc.getChildByTree("seedListMc.listMc") as DisplayObjectContainer, _aEventList, new ParadeEventListView.callbackEventDetail(_cbEventDetail), new ScrollViewBase.CallbackFunc(_cbTouch));

        //戻るボタン
		_button = new ButtonBase( _baseMc.getChildByTree("seedListMc.backBtn"), new ZnCallback.ButtonCallback( _cbClick ));
		ButtonManager.getInstance().addButton( _button, 0, false );

		// カウンター
		_counter = new FestivalCostCounter
		( _baseMc.getChildByTree("ticketNumMc.numMc.uNumMc"),
		 _baseMc.getChildByTree("ticketNumMc.numMc.dNumMc"),
		 _baseMc.getChildByTree("ticketNumMc.numMc.uNum3dMc"),
		 _baseMc.getChildByTree("ticketNumMc.numMc.dNum3dMc"),
		 _baseMc.getChildByTree("ticketNumMc.timeMc.textDt"),
		 _baseMc.getChildByTree("ticketNumMc.timeMc"),
		 _baseMc.getChildByTree("ticketNumMc.timeBgMc")
		);

		//通貨
		_gold = new StatusGoldCounter( _baseMc.getChildByTree("titleBarMc.goldLayNull") );
		_gem = new StatusGemCounter( _baseMc.getChildByTree("titleBarMc.jemLayNull") );

		TextControl.setIdText( _baseMc.getChildByTree("seedListMc.explanationTextMc.textDt"), MessageTable.PARADE_1882, false, true );

		// The Android back key is bound to the same back button, so it also triggers _cbClick.
		_backkey = new AndroidBackKey( this, 0 );
		_backkey.addBackKeyButton( _button );
	}
	
	bool _returnBriefing(){
		// Only over the home menu or the area map does the list go back to a stored briefing; over
		// any other process this returns false and the list opens normally.
		if( ProcessMain.getInstance().m_currentProcess.m_processId != ProcessBase.PROCESS_ID_HOME_MENU 
         && ProcessMain.getInstance().m_currentProcess.m_processId != ProcessBase.PROCESS_ID_AREA_MAP){
			return false;
		}
		// The stored briefing is cleared right after it is read. It is consumed once even when no
		// event or level matches.
		ProfileEventBriefing profileBrief = ProfileSystem.getInstance().m_paradeBriefingInfo as ProfileEventBriefing;
		ProfileSystem.getInstance().clearParadeBriefingData();
		if( profileBrief != null ) {
            // A match on event id stops the base clip at "stay", so the in animation is skipped.
            // It then builds the sub list for that event, disabled, so the briefing can cancel
            // back into it.
            foreach (ProfileEventList eventInfo in _aEventList)
            {
				if(profileBrief.m_eventId == eventInfo.m_eventId){
					_enable(false);
					ZnUtils.StopLabel( _baseMc, "stay" );
					_selectProfile = eventInfo;
					_scrollSub = new ParadeEventListSub( _baseMc.getChildByTree("eventSeedListSubNull") as DisplayObjectContainer,
					                                    _selectProfile,
					                                    _selectProfile.m_aDetail, 
					                                    new ParadeEventListView.callbackEventDetail( _cbEventDetail ),
					                                    new ScrollViewBase.CallbackFunc( _cbTouchSub ));
					_scrollSub.enable(false);
					ProfileEventLevel selectEvent = null;
					// The level is matched by m_level; if several entries share a level, the last
					// one wins.
					foreach(ProfileEventLevel eventLevel in _selectProfile.m_aDetail ){
						if(eventLevel.m_level == profileBrief.m_level){
							selectEvent = eventLevel;
						}
					}

					// With no matching level this returns false, and _controlLoading continues
					// into the normal in phase.
					if( selectEvent == null )
						return false;

					//ブリーフィング表示
					_selectEvent = new ParadeEventItemSub( eventInfo, selectEvent );
					// This goes straight to the briefing, bypassing the in, script, push notice
					// and team notice phases.
					_step( _PHASE_BRIEF );

					if(_cbOpened != null) _cbOpened();

					return true;
				}
			}
		}
		return false;
	}

	// イン開始
	void _stepIn(){
		_enable( false );
		ZnUtils.playLabel( _baseMc, "in" );
	}
	// イン中
	void _controlIn(){
		// Input stays disabled until the "in" animation reaches its "stay" label.
		if( AScomp.currentFrameLabel( _baseMc ) == "stay" ){
			_step( _PHASE_SCRIPT );
		}
	}

	// スクリプト
	void _stepScript(){
		_enable( false );
		// The filter delegate accepts every event id. If a script starts, the phase waits for
		// _cbEndEventScript; otherwise it moves straight on to the push notice.
		if( EventScriptManager.getInstance().checkStart(
		                                                new ZnCallback.IntCallback( _cbEndEventScript ),
		                                                EventScriptManager.checkKind.conditionPush,
		                                                delegate( uint eventId, ArrayList aArg ){
			return true;
		},
		null
		) ) return;
		// プッシュ通知お知らせ表示
		_step( _PHASE_PUSH_NOTICE );
	}
	
	// スクリプト
	void _controlScript(){
	}
	// スクリプトAP呼出完了処理
	protected virtual void _cbEndEventScript( int value ){
		// プッシュ通知お知らせ表示
		_step( _PHASE_PUSH_NOTICE );
	}

	//通知
	void _stepPushNotice(){
        // The window is created only when the "PushNotice" key is missing from PersistentFile.
        // Otherwise the field stays null and the next control call moves on to the team notice.
        _pushNoticeWindow = null;
        if (!PersistentFile.hasKey("PushNotice"))
        {
            _pushNoticeWindow = new pushNoticeWindow(_parent);
        }
	}

	//通知
	void _controlPushNotice(){
        if (_pushNoticeWindow == null || (_pushNoticeWindow != null && _pushNoticeWindow.m_bEnd))
        {
            // Registration happens only when the window was shown and has ended. Its callback
            // sends the device token to the server only if the plugin actually received a
            // non-empty one.
            if (_pushNoticeWindow != null)
            {
                PushNotificationPlugin.RegisterForNotification(() =>
                {
                    if (!string.IsNullOrEmpty(PushNotificationPlugin.m_deviceToken))
                    {
                        NetMediator.getInstance().request(new NetTaskDeviceRegistration(null, PushNotificationPlugin.m_deviceToken));
                    }
                });

                _pushNoticeWindow.release();
                _pushNoticeWindow = null;
            }

            _step(_PHASE_TEAM_NOTICE);
        }
	}

	//団員のお知らせ
	void _stepTeamNotice(){
		// With a pending team notice, the window's close callback advances to select; without one,
		// select starts immediately.
		if( ProfileSystem.m_profileUser.m_team.m_bHasNotice ){
			_teamNoticeWindow = new TeamNoticeWindow(
			                                         ProcessMain.getInstance().getPriority( 3 ),
			                                         new ZnCallback.DefaultCallback( _cbEndTeamNotice )
			                                         );
		} else {
			_step( _PHASE_SELECT );
		}
	}

	//お知らせ
	void _controlTeamNotice(){
	}

	void _cbEndTeamNotice(){
		if( _teamNoticeWindow != null ){
			_teamNoticeWindow.release();
			_teamNoticeWindow = null;
		}
		// 地区選択へ
		_step( _PHASE_SELECT );
	}

	// 地区選択開始
	void _stepSelect(){
		// Coming back from a sub list, _scrollSub is already null here, so _enable(true)
		// re-enables the back button and the main scroll view.
		_selectProfile = null;
		_enable( true );
	}
	// 地区選択中
	void _controlSelect(){
		_scrollView.control();
	}
	// 種選択開始
	void _stepSelectSub(){
		// Because _enable works on the sub list only when it exists, this call disables the back
		// button and the main list before the sub list is created. An existing sub list, kept
		// after a cancelled briefing or a closed notice, is re-enabled instead of rebuilt.
		_enable( false );
		if( _scrollSub == null )
        {
			_scrollSub = new ParadeEventListSub(
                                                _baseMc.getChildByTree("eventSeedListSubNull") as DisplayObjectContainer,
                                                _selectProfile, 
                                                _selectProfile.m_aDetail,
                                                new ParadeEventListView.callbackEventDetail( _cbEventDetail ),
                                                new ScrollViewBase.CallbackFunc( _cbTouchSub )
                                                );
		} else {
			_scrollSub.enable( true );
		}
	}
	// 種選択中
	void _controlSelectSub(){
		// The sub list closes itself. Releasing it here and returning to select makes the main
		// list usable again.
		if( _scrollSub.bEnd ){
			_scrollSub.release();
			_scrollSub = null;
			_step( _PHASE_SELECT );
		}
	}


	/// <summary>
	/// Marks the exit as a cancel and plays the out animation; _bRestart is unchanged, so out
	/// normally ends the screen.
	/// </summary>
	void _cbClick( ButtonBase button, AsPoint pt ){
		_enable( false );
		_bCancel = true;
		_step( _PHASE_OUT );
	}

	// 戻るボタンの解放
	void _releaseButton() {
		// ボタン解除
		if (_button != null) {
			ButtonManager.getInstance().delButton (_button, true);
			_button = null;
		}
	}
	// ボス詳細窓開始
	void _stepBrief(){
		_enable( false );

		// ブリーフィングに渡すプロフィール作成
		ProfileEventList profile = _selectEvent.m_profile;
		ProfileEventLevel level  = _selectEvent.m_level;
		BriefingBossData bossData = null;
		// Boss data is attached only when the level names an enemy; an empty name leaves it null.
		if( level.m_enemyName.Length > 0 ){
			bossData = new BriefingBossData( level.m_enemyLevel, level.m_enemyName, -1 );
		}
		string noticeMess = string.Empty;
		switch( profile.m_eventKind )
		{
			// For kind 0, a held count of 99 or more for the reward item's spec sets a notice
			// naming that item. For kind 2, gold of 99999999 or more sets a different notice.
			// Other kinds get none.
			case 0:
			{
				int itemNum = ProfileSystem.m_profileUser.getItemNumBySpec( profile.m_itemInfo.m_spec );
				if( itemNum >= 99 )
				{
					noticeMess = Printf.printf( MessageManager.getInstance().getMessage( MessageTable.PARADE_1857 ), ProfileSystem.m_pItemDataManager.getItemNameFromSpec( profile.m_itemInfo.m_spec ) );
				}
			}
			break;
			case 2:
			{
				if (ProfileSystem.m_profileUser.m_gold >= 99999999)
				{
					noticeMess = MessageManager.getInstance().getMessage( MessageTable.PARADE_1858 );
				}
			}
			break;
		}
		ProfileEventBriefing profileBrief = new ProfileEventBriefing( profile, level, bossData);
		// Any previous briefing is released before the new one is created in "briefingWindowNull".
		if( _briefing != null ) _briefing.release();
		_briefing = new ParadeBriefing( _baseMc.getChildByName("briefingWindowNull") as DisplayObjectContainer, profileBrief );
		_briefing.m_bSuccesClose = _bSuccesClose;

		if( noticeMess != string.Empty )
		{
			_briefing.setNotice( noticeMess );
		}
	}

	// ボス詳細窓中
	void _controlBrief(){
		// The briefing's results are copied out before it can be released, including
		// m_exitCommand, which the owner reads later.
		_briefing.control();
		if( _briefing.isEnd() ){
			bool isCancel = _briefing.m_bCancel;
			_bRestart = _briefing.m_bEventStartNg;
			_exitCommand = _briefing.m_exitCommand;

			// A cancel without a restart goes back to the retained sub list. A cancel with a
			// restart plays out, and the out phase then requests the list again.
			if( isCancel ){

				_briefing.release();
				_briefing = null;
				_selectEvent = null;
				if( _bRestart == false ){
					_step( _PHASE_SELECT_SUB );
				} else {
					_step( _PHASE_OUT );
				}
			} else {
				//メインシナリオ開催ならBGMフェードアウト
				if (_exitCommand == ParadeBriefing.NEXT_START) AsSoundManager.getInstance().fadeOutBgm(21);
				_bCancel = false;
				if( _bSuccesClose ) {
					_step( _PHASE_OUT );
				} else {
					_step( _PHASE_END );
				}
			}
		}
	}


	// スタミナ不足お知らせ開始
	void _stepNotice(){
		_enable( false );
		// A single-text window whose close runs _cbClose.
		WindowYesNoWindowConfig config = new WindowYesNoWindowConfig();
		config.addTexts( new int[]{ MessageTable.PARADE_1881 } );
		config.addCloseButton( _PHASE_NOTICE );
		config.addClosedCallback( new WindowYesNoWindowConfig.CallbackFunc( _cbClose ));
		_noticeWin = new WindowYesNoWindow( config );
	}
	// スタミナ不足お知らせ中
	void _controlNotice(){
	}
	/// <summary>
	/// Releases the notice, ends the touch state of the item that failed the stamina check, and
	/// returns to the sub list. There _stepSelectSub re-enables the retained sub list.
	/// </summary>
	void _cbClose( WindowYesNoWindow wnd ){
		_noticeWin.release();
		_noticeWin = null;

		_selectEvent.touchEnd();
		_selectEvent = null;

		_step( _PHASE_SELECT_SUB );
	}

	// リセット開始
	void _stepReset(){
		// Runs after a restart's network response. The flag is cleared so the next exit ends
		// normally, and the main list is refilled with the fresh events. The in animation then
		// replays, and the script and notice phases run again.
		_bRestart = false;
		_scrollView.restart( _aEventList );
		_step( _PHASE_IN );
	}
	// リセット中
	void _controlReset(){
	}

	// アウト開始
	void _stepOut(){
		// _controlOut waits for both the sub list to finish closing and the base clip to reach its
		// "end" label.
		ZnUtils.playLabel( _baseMc, "out" );
		if( _scrollSub != null ) _scrollSub.close();
	}
	// アウト中
	void _controlOut(){

		if( _scrollSub != null ){
			if( _scrollSub.bEnd ){
				_scrollSub.release();
				_scrollSub = null;
			}
		}

		if( _scrollSub == null ){
			if( AScomp.currentFrameLabel( _baseMc ) == "end" ){
				// Without a restart, _baseMc is detached and the screen ends. With one, _baseMc
				// stays attached and the list is requested again.
				if( _bRestart == false ){
					if( _baseMc.parent != null ) _baseMc.parent.removeChild( _baseMc );
					_step( _PHASE_END );
				} else {
					_step( _PHASE_NETWORK );
				}
			}
		}
	}

	// 終了開始
	void _stepEnd(){
	}

	// タッチ終了
	protected void _cbTouch( ScrollViewItemBase item ){
        // Touches from the main list arrive as ParadeEventItemBase; their profile decides which
        // sub list is opened.
        ParadeEventItemBase eventItem = item as ParadeEventItemBase;
        _selectProfile = eventItem.m_profile;
		_step( _PHASE_SELECT_SUB );
	}
	
	protected void _cbTouchSub( ScrollViewItemBase item ){
		// Works like isParadeLimitNG: with m_stamina 30 and m_limitMove 25, 30 > 25 shows the
		// stamina notice; with m_stamina 20, the briefing opens.
		_selectEvent = item as ParadeEventItemSub;
		_scrollSub.enable( false );
		ProfileEventLevel data = _selectEvent.m_level;
		if( data.m_stamina > ProfileSystem.m_profileUser.m_limitMove ){
			_step( _PHASE_NOTICE );
			return;
		}
		_step( _PHASE_BRIEF );
	}

	// 開閉ボタン可否を設定
	protected void _enable( bool sw ){
		if( _scrollSub != null ){
			_scrollSub.enable( sw );
		} else {
			if( _button != null ) _button.enable( sw );
			if( _scrollView != null ) _scrollView.enable( sw );
		}
	}

	//催事詳細
	public delegate void callbackEventDetail( ProfileEventList profile );
	/// <summary>
	/// Both the main list and the sub list call this. Every branch first disables the current
	/// layer, and each detail window's close path re-enables it.
	/// </summary>
	public void _cbEventDetail( ProfileEventList profile ){
		switch( profile.m_eventKind )
		{
			//アイテムならアイテム詳細
			case 4: {
				_enable( false );
				// Category 12 is shown through the equipment detail, using a ProfileEquip built
				// from the item info; other categories use the held-item detail.
				if( profile.m_itemInfo.m_category == 12 ){
					ProfileEquip equip = new ProfileEquip();
					equip.setProfileItem(profile.m_itemInfo);
					_equipDetail = new EquipItemDetail( _parent, false, false, false, new ZnCallback.DefaultCallback( _cbEquipDetailClose ) );
					// 装備アイテム詳細
					_equipDetail.open( equip );
				} else {
					ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObject( profile.m_itemInfo );
					_itemDetail = new HoldItemListItemDetail( itemData, _parent, new ZnCallback.DefaultCallback( _cbItemDetailClose ));
				}
			}
				break;
			//素材はアイテム詳細
			case 0: {
				_enable( false );
				ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObject( profile.m_itemInfo );
				_itemDetail = new HoldItemListItemDetail( itemData, _parent, new ZnCallback.DefaultCallback( _cbItemDetailClose ));
			} break;
			//モンスターならモンスターステータス
			case 3: {
				_enable( false );
				// The view's input-blocking mouse callback is turned off while the monster status
				// window is open; control() turns it back on when the window reports it has
				// closed.
				InputManager.getInstance().enableMouseCallback( this, false );
				_status = new MonsterStatusWindow( _parent );
				_status.open( profile.m_mons, true, false, false );
				_status.m_bHideGender = true;
			}
				break;
			//その他は機能無し
			default : _enable( false ); break;
		}
	}

	void _cbEquipDetailClose(){
		_equipDetail.release();
		_equipDetail = null;
		_enable( true );
	}
	void _cbItemDetailClose(){
		_itemDetail.release();
		_itemDetail = null;
		_enable( true );
	}

	//入力の制限
	protected bool _cbDisableMouse( CEvent cevent ){
		//ボタンなら処理しない
		if ( ButtonManager.getInstance().isButton( InputManager.getInstance().getPos().x, InputManager.getInstance().getPos().y ) == false )
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Holds a notice string and forwards release and control to _window when it is set.
	/// </summary>
	public class NoticeMessage{
		private string _noticeMess;
		private WindowYesNoWindow _window;
		
		public NoticeMessage( string noticeMess ){
			_noticeMess = noticeMess;
		}
		public string m_noticeMess {
			get { return _noticeMess; }
		}
		public void release()
		{
			if( _window != null ) _window.release();
			_window = null;
		}
		public void control(){
			if(_window != null )
				_window.control();
		}
	}
}

/// <summary>
/// Child clip names are built from a prefix and a suffix; for example "point" + "NumDt" gives
/// "pointNumDt", and "ranking" + "ColonDt" gives "rankingColonDt".
/// </summary>
public class ParadeEventSpecialEventComponent
{
    private static readonly string _RANKING_PREFIX = "ranking";
    private static readonly string _POINT_PREFIX = "point";
    private static readonly string _TEXT_SUFFIX = "TextDt";
    private static readonly string _NUM_SUFFIX = "NumDt";
    private static readonly string _SEPARATER_SUFFIX = "ColonDt";

    public ParadeEventSpecialEventComponent()
    {
    }

    /// <summary>
    /// Returns false without touching any clip when info is null or fails canShow. Otherwise it
    /// always writes the score row, and shows or hides the ranking row according to m_bRankVisible.
    /// </summary>
    public bool setDataToDiplayObject(DisplayObjectContainer baseMc, ParadeEventParadeGradeInfo info)
    {
        if (info == null)
        {
            return false;
        }

        if (!canShow(info))
        {
            return false;
        }

        // スコア（数値）を表示
        DisplayObject scoreMc = baseMc.getChildByName(_POINT_PREFIX + _TEXT_SUFFIX);
        TextControl.setText(scoreMc, info.m_scoreName, false, true);

        DisplayObject scoreSeparaterMc = baseMc.getChildByName(_POINT_PREFIX + _SEPARATER_SUFFIX);
        TextControl.setIdText(scoreSeparaterMc, 2132, false, true);

        DisplayObject pointMc = baseMc.getChildByName(_POINT_PREFIX + _NUM_SUFFIX);
        // The array is passed to Printf with message 2405 as its first element and the score's
        // string as the second.
        string[] scoreListPhraseArg = { MessageManager.getInstance().getMessage(2405), info.m_score.GetString(false) };
        string text = Printf.printf(scoreListPhraseArg);
        TextControl.setText(pointMc, text, false, true);


        DisplayObject rankHeaderMc = baseMc.getChildByName(_RANKING_PREFIX + _TEXT_SUFFIX);
        DisplayObject rankSeparaterMc = baseMc.getChildByName(_RANKING_PREFIX + _SEPARATER_SUFFIX);
        DisplayObject rankingMc = baseMc.getChildByName(_RANKING_PREFIX + _NUM_SUFFIX);

        // MCの表示・非表示設定
        if (info.m_bRankVisible)
        {
            rankHeaderMc.visible = true;
            rankSeparaterMc.visible = true;
            rankingMc.visible = true;

            // フレーズの設定
            // "ランキング："
            TextControl.setIdText(rankHeaderMc, 2402, false, true);
            // ":"
            TextControl.setIdText(rankSeparaterMc, 2132, false, true);

            // 順位の表示
            string rankStr = info.m_rank != -1 ? info.m_rank.ToString() : MessageManager.getInstance().getMessage(2404);
            string[] rankingFormatArgs = { MessageManager.getInstance().getMessage(2403), rankStr };
            string text2 = Printf.printf(rankingFormatArgs);
            TextControl.setText(rankingMc, text2, false, true);
        }
        else
        {
            rankHeaderMc.visible = false;
            rankSeparaterMc.visible = false;
            rankingMc.visible = false;
        }

        return true;
    }

    /// <summary>
    /// Returns false when the score or the score name is null.
    /// </summary>
    public bool canShow(ParadeEventParadeGradeInfo info)
    {
        bool isNg = (info.m_score == null || (info.m_scoreName == null) || (info.m_scoreName.Length < 0));
        return !isNg;
    }
}

/// <summary>
/// Fills numbered effect clips from a rule's effects. Each clip plays "in" only once via startIn
/// and "out" only once via startOut.
/// </summary>
public class ParadeRuleInOut
{
    // ルール演出mcのラベル
    private static class DUNGEON_RULE_IN_OUT_LABEL
    {
        public const string NONE = "none";
    }

    private List<PngImageLoader> _loaderList = new List<PngImageLoader>();

    // 再生待機用。中身を1度流したら、すぐにClearされます
    private List<MovieClip> _playWaitList = new List<MovieClip>();

    // 再生済み
    private List<MovieClip> _closeList = new List<MovieClip>();

    public ParadeRuleInOut(MovieClip parerdeRuleMc, IParadeRule paradeRule)
    {
        parerdeRuleMc.visible = false;

        // エフェクトが1つもなければ、"none"で停止させておく
        // Flashの性質上、_baseMc.ruleInOutMc.visible = false;とやっても、
        // _baseMc.ruleInOutMc.ruleEffect1.visibleなどが見えてしまうみたいなので、
        // 直接子階層のプロパティを設定する
        // Flashの挙動と差異があれば別の方法で
        if (0 < parerdeRuleMc.currentLabels.Length)
        {
            // The stop is applied only when the clip defines frame labels.
            ZnUtils.StopLabel(parerdeRuleMc, DUNGEON_RULE_IN_OUT_LABEL.NONE);
        }

        if (paradeRule != null)
        {
            // The container becomes visible only when the rule has at least one effect; with no
            // rule at all it stays hidden.
            parerdeRuleMc.visible = (0 < paradeRule.m_effects.Count) ? true : false;
            // The index advances for every effect even when its clip is missing, so effect n
            // always maps to "ruleEffectn". With three effects and no ruleEffect2, only clips 1
            // and 3 are filled.
            int mcIndex = 1;
            paradeRule.m_effects.ForEach(a =>
            {
                MovieClip effectMc = parerdeRuleMc.getChildByTree(string.Format("ruleEffect{0}", mcIndex)) as MovieClip;
                if (effectMc != null)
                {
                    // Each icon loader is attached under iconSetMc and kept in _loaderList so
                    // release() can free it.
                    PngImageLoader loader = new PngImageLoader(a.m_iconFilePath, l =>
                    {
                        return;
                    });

                    MovieClip replaceMovie = effectMc.getChildByTree("effectMc.iconSetMc") as MovieClip;
                    replaceMovie.addChild(loader);
                    _loaderList.Add(loader);

                    TextControl.setText(effectMc.getChildByTree("effectMc.skillNameMc.textDt"), a.m_dispTitle, false, true);
                    TextControl.setText(effectMc.getChildByTree("effectMc.effectTextMc.textDt"), a.m_dispText, false, true);
                    ZnUtils.StopLabel(effectMc.getChildByTree("effectMc"), a.m_dispTextLabel);

                    // 再生待機リストに登録
                    _playWaitList.Add(effectMc);
                }

                mcIndex++;
                return;
            });

            // A separate copy lets startIn clear the wait list without affecting which clips
            // startOut later closes.
            _closeList = new List<MovieClip>(_playWaitList);
        }
    }

    public void release()
    {
        // Only the icon loaders are released; the effect clips stay in their parent.
        _loaderList.ForEach(a =>
        {
            a.release();
            return;
        });
        _loaderList = null;
    }

    /// <summary>
    /// A second call does nothing, because the list is emptied after the first.
    /// </summary>
    public void startIn()
    {
        _playWaitList.ForEach(a =>
        {
            ZnUtils.playLabel(a, "in");
            return;
        });

        // 1度だけ再生するらしいので、クリアする
        _playWaitList.Clear();
    }

    public void startOut()
    {
        _closeList.ForEach(a =>
        {
            // Clips whose current label contains "stop" are left as they are; the list is cleared
            // afterwards, so out plays only once.
            if (a.currentLabel.Contains("stop") == false)
            {
                ZnUtils.playLabel(a, "out");
            }

            return;
        });

        _closeList.Clear();
    }
}

public class ProfileBriefing
{
    /// <summary>
    /// One counter is shared by every instance, so ids are numbered in construction order across
    /// the process.
    /// </summary>
    protected static int _infoId = 0;

    public ProfileBriefing(
            int type,
            string title,
            int level,
            int stamina,
            bool bCheck,
            int averageLv,
            int waveNum,
            int eventKind,
            BriefingBossData bossData,
            BriefingHuntData huntData,
            BriefingDeliveryHuntData deliveryHunt,
            IParadeRule paradeRule,
            ISlayerMonster slayerParam)
    {
        m_type = type;
        m_title = title;
        m_level = level;
        m_stamina = stamina;
        m_bCheck = bCheck;
        m_averageLv = averageLv;
        m_waveNum = waveNum;
        m_eventKind = eventKind;
        m_bossData = bossData;
        m_huntData = huntData;
        m_DeliveryHunt = deliveryHunt;
        m_paradeRule = paradeRule;
        m_slayerMonster = slayerParam;

        // The shared counter is incremented before it is copied; the first briefing gets 1, the
        // second 2, and so on.
        _infoId++;
        m_infoId = _infoId;
    }

    public int m_type { get; private set; }

    public string m_title { get; private set; }

    public int m_level { get; private set; }

    public int m_stamina { get; private set; }

    public bool m_bCheck { get; private set; }

    public int m_averageLv { get; private set; }

    public int m_waveNum { get; private set; }

    public int m_eventKind { get; private set; }

    public BriefingBossData m_bossData { get; private set; }

    /// <summary>
    /// Apart from this method, every property is set only in the constructor.
    /// </summary>
    public void clearBossData()
    {
        m_bossData = null;
    }

    public BriefingHuntData m_huntData { get; private set; }

    public IParadeRule m_paradeRule { get; private set; }

    public ISlayerMonster m_slayerMonster { get; private set; }

    public BriefingDeliveryHuntData m_DeliveryHunt { get; private set; }

    public int m_infoId { get; private set; } // 情報Idの作成
}
