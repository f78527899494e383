/*
 * Runs a town screen on the area map as a phase state machine. start() enters the loading phase,
 * and the owner calls control() each frame, which hands off to the current phase's _control
 * method. _step switches phase and runs that phase's one-time setup. A visit goes: a timed load,
 * the base animation, entry event scripts, a network check for finished quests, a wait for
 * resources, the welcome message, the facility menu, and the chosen facility. Closing a facility
 * returns to the quest check. Leaving plays the out animation and sets m_bEnd. _facilityId holds
 * the chosen facility, with -1 meaning none yet.
 */
using System;
using System.Collections;

using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;

//==============================================
// 都市メニュー
//==============================================
public class AreaMapCityMenu {

	/// <summary>
	/// Loading delay computed by ASutil.Calc15FrameRateTo from 8. _stepLoading copies it into
	/// _count and _controlLoading counts it down.
	/// </summary>
	private static readonly int _OPEN_WAIT = ASutil.Calc15FrameRateTo(8);

	//--------------------------------------------------
	// 定数
	//--------------------------------------------------
	private const int PHASE_NONE				= 0;	//!< フェーズ:NONE
	/// <summary>
	/// _phase defaults to 0 (PHASE_NONE), so the first _step(PHASE_LOADING) differs from it and
	/// runs the loading setup.
	/// </summary>
	private const int PHASE_LOADING				= 1;	//!< フェーズ:ロード
	private const int PHASE_IN					= 2;	//!< フェーズ:表示
	private const int PHASE_INSCRIPT			= 3;	//!< フェーズ:初回スクリプト
	private const int PHASE_QUEST_FINISH		= 4;	//!< フェーズ:クエスト完了チェック中
	private const int PHASE_WAIT_LOADING		= 5;	//!< フェーズ:来訪時スクリプト完了まち
	private const int PHASE_WELLCOME_MESSAGE	= 6;	//!< フェーズ:ようこそメッセージ待ち
	private const int PHASE_MENU				= 7;	//!< フェーズ:メニュー
	private const int PHASE_SHOP_IN				= 8;	//!< フェーズ:施設
	private const int PHASE_SHOP_EXEC			= 9;	//!< フェーズ:施設
	private const int PHASE_OUT					= 10;	//!< フェーズ:終了
	/// <summary>
	/// Neither _step nor control has a case for PHASE_END, so control() does nothing once this
	/// phase is reached.
	/// </summary>
	private const int PHASE_END					= 99;	//!< フェーズ:終了

	//! スクリプト判定用
	public const int SCRIPT_START = 0;	//!< 開始
	public const int SCRIPT_END = 1;	//!< 終了

	private int _phase;
	private CampFacilities _facilities;
	/// <summary>
	/// Maps a facility id to the icon MovieClip built in _createCampMenuBase. _addButton wraps
	/// these clips in buttons.
	/// </summary>
	private Hashtable _aFacilities;
	/// <summary>
	/// Maps a facility id to its ButtonBase while the menu is open. It is rebuilt by
	/// _createCityMenu and set to null by _releaseButton.
	/// </summary>
	private Hashtable _aFacilitiesButton;
	private MovieClip _campMenuBaseMc;
	private ButtonBase _campMenuBackBtn;
	/// <summary>
	/// Static, so shared by every instance. A value of -1 means _dispCityInMessage uses the camp
	/// profile's character instead.
	/// </summary>
	public static int g_townInCharId;
	/// <summary>
	/// When null, _dispCityInMessage falls back to the camp profile's message.
	/// </summary>
	public static String g_townInMessage;
	AreaCamp _camp;
	AreaProfile _areaProfile;
	AreaCharWnd _charWnd;
	bool _bEQuestClearCheckRecieve;					//!< クエストフィニッシュの戻りを受け取ったか
	QuestFinishTask _questFinishTask;
	bool _bTownInFirst = false;						//!< 来訪時メッセージ表示はじめて？
	bool _bFacilitiesMenuOpenFirst = false;			//!< 施設メニューを開くのははじめて？
	bool _bDefaultBGM = false;
	/// <summary>
	/// Set to -1 by _createCityMenu and set by _cbFacClick. _stepInScript forces it to 2 for a
	/// destructed area.
	/// </summary>
	int _facilityId;
	bool _bToolSell;
	string _resBtnFile;
	string _resBackFile;
	int _count;										//!< カウント
	DisplayObjectContainer _parentUI;				//!< UI親
	DisplayObjectContainer _parentMenu;				//!< 施設親
	/// <summary>
	/// Called with 0 when an event script starts here and with 1 when its end callback runs.
	/// _cbCityOutEventScriptEnd acts only when the call with 1 returns true.
	/// </summary>
	ZnCallback.IntCallbackBool _cbClick;
	private AreaMoveProfile _areaMoveProfile;
	private bool _bExitGame;
	private bool _bOut;
	private bool _bEnd;
	/// <summary>
	/// List of finished quest ids supplied by the caller. _cbEQuestClearCheckRecieve appends new
	/// ids to this same list.
	/// </summary>
	private ArrayList _aFinishEquest;
	private AndroidBackKey _backkey;
	/// <summary>
	/// Set by exitFacilities. _controlShopIn uses it to go back to the menu instead of opening the
	/// facility.
	/// </summary>
	private bool _bExitFacilities;


	//----------------------------------------------------
	// インスタンス取得
	public AreaMoveProfile m_areaMoveProfile {
		get { return _areaMoveProfile; }
	}

	public bool m_bMapOut {
		// Becomes true only after a port menu reports a move and _controlShopExec stores its move
		// profile.
		get { return _areaMoveProfile != null; }
	}

	public bool m_bExitGame {
		get { return _bExitGame; }
	}

	public bool m_bOut {
		get { return _bOut; }
	}

	public bool m_bEnd {
		get { return _bEnd; }
	}

	//--------------------------------------------------
	// インスタンス生成
	public AreaMapCityMenu(
		AreaProfile areaProfile,
		AreaCamp camp,
		AreaCharWnd charWnd,
		ZnCallback.IntCallbackBool cbClick,
		PriorityAreaMap priority,
		string resBtnFile,
		string resBackFile,
		bool bDefaultBGM,
		ArrayList aFinishEquest
	) {
		_areaProfile = areaProfile;
		_camp = camp;
		_charWnd = charWnd;

		_cbClick = cbClick;
		// The base and the facility icons go under the city menu layer. Facility menus are created
		// under the separate menu layer.
		_parentUI = priority.getPriorityMc(PriorityAreaMap.PRIO_CITY_MENU);
		_parentMenu = priority.getPriorityMc(PriorityAreaMap.PRIO_MENU);
		_resBtnFile = resBtnFile;
		_resBackFile = resBackFile;
		_aFinishEquest = aFinishEquest;
		_bDefaultBGM = bDefaultBGM;

	}

	//--------------------------------------------------
	// インスタンス解放
	public void release() {
		if( _backkey != null ) _backkey.release();
		_backkey = null;

		_releaseFacilities();
		_releaseMenu();
		if( _campMenuBackBtn != null ) {
			ButtonManager.getInstance().delButton( _campMenuBackBtn, true );
			_campMenuBackBtn = null;
		}
		if( _questFinishTask != null ) {
			_questFinishTask.release();
			_questFinishTask = null;
		}
		_releaseButton();
		_aFacilities = null;
	}

	//--------------------------------------------------
	// メニュー解放
	private void _releaseMenu() {
		if( _facilities != null ) {
			_facilities.release();
			_facilities = null;
		}
	}

	//--------------------------------------------------
	// ショップ解放
	private void _releaseFacilities() {
		if( _facilities != null ) {
			_facilities.release();
			_facilities = null;
		}
	}

	//--------------------------------------------------
	// プロセス開始
	public void start() {
		// The phase changes first. _stepLoading reads none of the flags reset below, so their
		// order does not matter.
		_step(PHASE_LOADING);	//!< 最初のステップ
		_bExitGame = false;
		_areaMoveProfile = null;
		_bEnd = false;
		_bOut = false;
	}

	//--------------------------------------------------
	// ステップ設定
	private void _step(int phase, bool bPrevSet = true) {
		// Asking for the current phase again is a no-op. For example, _cbEndeWellcomeMessage's
		// _step(PHASE_QUEST_FINISH) does nothing if _controlInScript has already moved there, so
		// the network request is sent only once per entry.
		if( _phase != phase ) {
			_phase = phase;
			switch( phase ) {
			case PHASE_LOADING:			_stepLoading();			break;
			case PHASE_IN:				_stepIn();				break;
			case PHASE_INSCRIPT:		_stepInScript();		break;
			case PHASE_QUEST_FINISH:	_stepQuestFinish();		break;
			case PHASE_WAIT_LOADING:	_stepWaitLoading();		break;
			case PHASE_WELLCOME_MESSAGE:_stepWellcome();		break;
			case PHASE_MENU:			_stepMenu();			break;
			case PHASE_SHOP_IN:			_stepShopIn();			break;
			case PHASE_SHOP_EXEC:		_stepShopExec();		break;
			case PHASE_OUT:				_stepOut();				break;
			}
		}
	}

	//--------------------------------------------------
	// プロセス進行
	public void control() {
		switch( _phase ) {
		case PHASE_LOADING:			_controlLoading();		break;
		case PHASE_IN:				_controlIn();			break;
		case PHASE_INSCRIPT:		_controlInScript();		break;
		case PHASE_QUEST_FINISH:	_controlQuestFinish();	break;
		case PHASE_WAIT_LOADING:	_controlWaitLoading();	break;
		case PHASE_WELLCOME_MESSAGE:_controlWellcome();		break;
		case PHASE_MENU:			_controlMenu();			break;
		case PHASE_SHOP_IN:			_controlShopIn();		break;
		case PHASE_SHOP_EXEC:		_controlShopExec();		break;
		case PHASE_OUT:				_controlOut();			break;
		}
	}

	//--------------------------------------------------
	// ロードステップ
	private void _stepLoading() {
		// Starts loading the camp's BGM while the delay runs. _controlWaitLoading later waits for
		// loading to finish.
		AsSoundManager.getInstance().loadBgmResource( _camp.m_profile.m_bgm );
		_count = _OPEN_WAIT;
	}
	//--------------------------------------------------
	// ロードコントロール
	private void _controlLoading() {
		// Counts down by the frames reported since the last tick. For example, if _count is 8 and
		// each call reports 2, the fourth call reaches 0 and moves on.
		_count -= ASutil.GetProgressFrame();
		if( _count <= 0 ) {
			_step( PHASE_IN );
		}
	}

	//--------------------------------------------------
	// 表示ステップ
	private void _stepIn() {

		_createCampMenuBase();
	}

	//--------------------------------------------------
	// 表示コントロール
	private void _controlIn() {
		// The base clip plays "start" from _createCampMenuBase, and this waits until it reaches
		// the "stay" label.
		if( _campMenuBaseMc.currentLabel == "stay" ) {
			_step( PHASE_INSCRIPT );
		}
	}

	private void _createCampMenuBase() {

		// 施設ベースの表示
		if( _campMenuBaseMc == null ) {
			// The base clip and the back button are built only once per instance. The camp images
			// and facility icons below are rebuilt on every call.
			_campMenuBaseMc = ResourceManager.getInstance().createResource( "BaseBackMc", _resBackFile );
			TextControl.setText( _campMenuBaseMc.getChildByTree("baseimagemc.TitleMc.TitleDt"), _camp.m_profile.m_name, false, true );
			ZnUtils.playLabel( _campMenuBaseMc, "start" );

			_campMenuBaseMc.x = 512;
			_campMenuBaseMc.y = 288;

			_parentUI.addChild( _campMenuBaseMc );

			MovieClip maskMc = _campMenuBaseMc.getChildByTree("MaskMc") as MovieClip;
			_campMenuBaseMc.getChildByTree("baseimagemc").setMask( maskMc );

			MovieClip mask2Mc = _campMenuBaseMc.getChildByTree("Mask2Mc") as MovieClip;
			_campMenuBaseMc.getChildAt( 1 ).setMask( mask2Mc );
		}

		if( _campMenuBackBtn == null ) {
			_campMenuBackBtn = ButtonManager.getInstance().createButton(
					_campMenuBaseMc.getChildByTree("getBtn"),
					_cbCampMenuBackButton,
					null,
					null
			);
			// The back button stays disabled until _stepMenu enables it, so it cannot be pressed
			// during entry.
			_campMenuBackBtn.enable( false );

			TextControl.setIdText( _campMenuBaseMc.getChildByTree("getBtn.textMc.textDt"), 16, false, true );

			// Android戻るキー
			_backkey = new AndroidBackKey( this, 0 );
			// Ties the Android back key to the same back button, so it runs _cbCampMenuBackButton
			// as well.
			_backkey.addBackKeyButton( _campMenuBackBtn );
		}

		// The image number is zero-padded to two digits. For example, 3 gives "CampImage_03Mc".
		MovieClip im = ResourceManager.getInstance().createResource( Printf.printf("CampImage_%02dMc", _camp.m_profile.m_image), "map/AreaMap/" + _areaProfile.m_campImage );
		// Clears the slot first so repeated calls replace the image instead of stacking copies.
		ZnUtils.removeMcAllChild( _campMenuBaseMc.getChildByTree( "baseimagemc.CampImageMc" ) );
		(_campMenuBaseMc.getChildByTree( "baseimagemc.CampImageMc" ) as DisplayObjectContainer).addChild( im );

		// Only ids 1, 2, 4, 8, 9 and 10 get an icon here. _createCityMenu builds buttons for the
		// same ids, and _addButton looks them up in this table.
		_aFacilities = new Hashtable();
		foreach( AreaCampFacilitiesProfile profile in _camp.m_profile.m_aFacilities ) {
			switch( profile.m_id ) {
			case 1:		// アイテムショップ
				_aFacilities[profile.m_id] = _addLampIcon( im.getChildByName("ItemShopMc"), "IconItemShopBtn", 1 );
				break;
			case 2:		// 教会
				_aFacilities[profile.m_id] = _addLampIcon( im.getChildByName("ChurchMc"), "IconChurchBtn", 2 );
				break;
			case 4:		// 酒場
				_aFacilities[profile.m_id] = _addLampIcon( im.getChildByName("PubMc"), "IconPubBtn", 4 );
				break;
			case 8:		// 宿屋
				_aFacilities[profile.m_id] = _addLampIcon( im.getChildByName("InnMc"), "IconInnBtn", 8 );
				break;
			case 9:		// 福引き
				_aFacilities[profile.m_id] = _addLampIcon( im.getChildByName("FukubikiMc"), "IconFukubikBtn", 9 );
				break;
			case 10:	// 港町
				_aFacilities[profile.m_id] = _addLampIcon( im.getChildByName("PortMc"), "IconPortBtn", 10 );
				break;
			}
		}

		// A second, separate instance fills the sheet slot, because the first one is already
		// attached under baseimagemc. The facility icons live only on the first copy.
		im = ResourceManager.getInstance().createResource( Printf.printf("CampImage_%02dMc", _camp.m_profile.m_image), "map/AreaMap/" + _areaProfile.m_campImage );
		ZnUtils.removeMcAllChild( _campMenuBaseMc.getChildByTree( "sheetMc.CampImageMc" ) );
		(_campMenuBaseMc.getChildByTree( "sheetMc.CampImageMc" ) as DisplayObjectContainer).addChild( im );
	}

	private void _cbCampMenuBackButton( ButtonBase btn, AsPoint pos ){
		// Removes every facility button so none can be chosen while leaving. The table itself
		// stays assigned.
		foreach(object key in _aFacilitiesButton.Keys) {
			ButtonManager.getInstance().delButton( _aFacilitiesButton[key] as ButtonBase, true );
		}
		_campMenuBackBtn.enable( false );
		_cancelMenu();
	}

	private MovieClip _addLampIcon( DisplayObject dispObj, string label, int facilityId ) {

		MovieClip mc = dispObj as MovieClip;
		MovieClip addMc = ResourceManager.getInstance().createResource( label, _resBtnFile );
		// Empties the facility's IconMc slot. It then inserts a fresh icon clip labelled with the
		// facility name from _getFacilitiesName.
		ZnUtils.removeMcAllChild( mc.getChildByName("IconMc") );
		string name = _getFacilitiesName( facilityId );
		TextControl.setText( addMc.getChildByTree("textMc.textDt"), name, false, true );
		(mc.getChildByName("IconMc") as DisplayObjectContainer).addChild( addMc );
		return addMc;
	}

	//--------------------------------------------------
	// 初回スクリプトステップ
	private void _stepInScript() {

		// A destructed area skips the entry scripts and the menu and goes straight into the church
		// (id 2). _stepShopExec then clears m_bDestruct, so this happens only on that one entry.
		if( _areaProfile.m_bDestruct ) {
			if( _bDefaultBGM ) {
				AsSoundManager.getInstance().playBgm( _camp.m_profile.m_bgm, 1000 );
			}
			_facilityId = 2;
			_step( PHASE_SHOP_EXEC );	//!< 次のステップへ
		} else {
			// Marks this as the first visit. The welcome window then plays its open animation, and
			// the first menu open waits in _controlWellcome rather than in _toCityMenu.
			_bTownInFirst = true;
			_bFacilitiesMenuOpenFirst = true;

			// Event 204 matches this base in the user's current world and area. Event 220 matches
			// any facility this camp has, and it is tried only when 204 does not start. If either
			// starts, the welcome check waits for _cbInCityEventScriptEnd.
			if( EventScriptManager.getInstance().checkStart ( _cbInCityEventScriptEnd,
					204,
					delegate(uint eventId, ArrayList aParam) {

						PlaceSpec spec = PlaceSpec.getSpecFromId ( AScomp.toInt( aParam[0] ) );
						return (spec.baseId == _camp.m_id && spec.world == ProfileSystem.m_profileUser.m_worldId && spec.area == ProfileSystem.m_profileUser.m_areaId);
					}
			) ||
			EventScriptManager.getInstance().checkStart ( _cbInCityEventScriptEnd,
					220,
					delegate(uint eventId, ArrayList aParam) {

						return _camp.m_profile.findFacilitiesProfile( AScomp.toInt( aParam[0] ) ) != null;
					}
			)) {
				_cbClick ( 0 );
			} else {
				_checkWelcomeMessage();
			}
		}
	}

	//--------------------------------------------------
	// 初回スクリプトコントロール
	private void _controlInScript() {
		// Advances on the first tick in this phase. Any script started by _stepInScript keeps
		// running, and _controlQuestFinish waits while the character window is open.
		_step( PHASE_QUEST_FINISH );
	}

	private void _cbInCityEventScriptEnd ( int result ) {

		_cbClick ( 1 );
		_checkWelcomeMessage();
	}

	private void _checkWelcomeMessage() {
		// The place id combines the user's world and area with this camp's id. Events 228 and 205
		// compare it with their first parameter.
		PlaceSpec campSpec = new PlaceSpec( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, _camp.m_id );

		// Event 228 is tried first, and its end callback also calls clearInScript on the camp
		// profile. If neither event starts, nothing happens here.
		if( EventScriptManager.getInstance().checkStart( _cbEndeWellcomeMessageOverride,
					228,
					delegate(uint eventId, ArrayList aParam) {

						return campSpec.m_placeId == AScomp.toInt( aParam[0] );
					}
		)) {
			_cbClick ( 0 );
		} else
		if( EventScriptManager.getInstance().checkStart( _cbEndeWellcomeMessage,
					205,
					delegate(uint eventId, ArrayList aParam) {

						return campSpec.m_placeId == AScomp.toInt( aParam[0] );
					}
		)) {
			_cbClick ( 0 );
		}
	}

	private void _cbEndeWellcomeMessageOverride( int result ) {
		_camp.m_profile.clearInScript();
		_cbEndeWellcomeMessage( result );
	}
	private void _cbEndeWellcomeMessage( int result ) {
		_cbClick ( 1 );
		_step( PHASE_QUEST_FINISH );
	}

	//--------------------------------------------------
	// クエスト完了リストチェック
	private void _stepQuestFinish() {
		// The flag is cleared before the request so _controlQuestFinish cannot act on an earlier
		// response.
		_bEQuestClearCheckRecieve = false;
		NetMediator.getInstance().request ( new NetTaskEQuestClearCheck( _cbEQuestClearCheckRecieve ) );
	}
	private void _controlQuestFinish() {
		// A null window skips this wait. Otherwise no progress is made until the window reports
		// closed.
		if( _charWnd != null ) {
			if( !_charWnd.isClosed() ) {
				return;
			}
		}
		// This needs both a response and a running task. When no quests are finished, the response
		// callback steps on by itself.
		if( _bEQuestClearCheckRecieve && _questFinishTask != null ) {
			_questFinishTask.control();
			if( _questFinishTask.isDone() ) {
				_questFinishTask.release();
				_questFinishTask = null;

				// 全てのクエストのフェイズを適用する
				EquestManager.getInstance().applyPhaseAll();

				_step( PHASE_WAIT_LOADING );
			}
		}
	}

	private void _cbEQuestClearCheckRecieve( NetResult res ) {
		_bEQuestClearCheckRecieve = true;
		ArrayList aAdd = new ArrayList();
		foreach( Equest equest in EquestManager.getInstance().getFinishedEquestAry() ) {
			// Quests already in _aFinishEquest have their flags cleared and their phase reapplied.
			// New ids are collected and appended after the loop. For example, with a list of [5]
			// and finished quests 5 and 7, quest 5 is reset and the list becomes [5, 7].
			if( AScomp.indexOf( _aFinishEquest, equest.m_id ) != -1 ) {
				equest.m_clearFlag = false;
				equest.m_updateFlag = false;
				equest.applyPhase();
			}
			else {
				aAdd.Add( equest.m_id );
			}
		}
		_aFinishEquest.AddRange( aAdd );
		
		// Counts all finished quests, including ones already known. For example, if only quest 5
		// is finished and 5 is already in the list, the count is 1 and the task still runs.
		if( EquestManager.getInstance().getFinishedEquestAry().Count == 0 ) {
			_step( PHASE_WAIT_LOADING );
		} else {
			// Closes the window so the wait in _controlQuestFinish can pass while the finish task
			// shows its results on the UI layer.
			if( _charWnd != null ) _charWnd.close(null);
			_questFinishTask = new QuestFinishTask( _parentUI );
			_questFinishTask.run( null, null );
		}
	}

	//--------------------------------------------------
	// ロードウェイトステップ
	private void _stepWaitLoading() {
		// Checks at once, so if everything is ready the welcome phase starts in the same tick.
		_controlWaitLoading();
	}
	//--------------------------------------------------
	// ロードウェイトコントロール
	private void _controlWaitLoading() {
		// Waits while ResourceManager reports that loading is not finished or sound effect 33 is
		// still playing.
		if( !ResourceManager.getInstance().isLoaded( string.Empty ) || AsSoundManager.getInstance().isPlaySe ( 33 ) ) {
			return;
		}
		_step( PHASE_WELLCOME_MESSAGE );
	}

	//--------------------------------------------------
	// 来訪時メッセージ
	private void _stepWellcome() {
		AsSoundManager.getInstance().playBgm( _camp.m_profile.m_bgm, 15 );

		// An m_inScript of 0 means there is no entry script. Otherwise the script's callback opens
		// the menu only once the script manager reports a shutdown, and resets the manager first.
		if( _camp.m_profile.m_inScript == 0 ) {
			_toCityMenu();
		} else {
			EventScriptManager.getInstance().bootByEventId( _camp.m_profile.m_inScript, (int value) => {
				if( EventScriptManager.getInstance().isShutdown() ) {
					EventScriptManager.getInstance().reset();
					_toCityMenu();
				}
			} );
		}
	}

	private void _controlWellcome() {
		// Used on the first visit, when _toCityMenu leaves the menu step to this phase.
		if( _charWnd.isInput() ) {
			_step( PHASE_MENU );
		}
	}

	private void _toCityMenu() {
		_dispCityInMessage( _camp.m_profile );
		// On later visits this pumps _charWnd.control() in a loop within the same frame until the
		// window takes input, then opens the menu directly.
		if( !_bFacilitiesMenuOpenFirst ) {
			while( !_charWnd.isInput() ) {
				_charWnd.control();
			}
			_step( PHASE_MENU );
		}
	}

	private void _dispCityInMessage( AreaCampProfile profile ) {

		// Static overrides take priority over the camp profile's character and message.
		int chrId = (g_townInCharId != -1) ? g_townInCharId : profile.m_chrNum;
		string message = ( g_townInMessage != null ) ? g_townInMessage : profile.m_chrMes;

		// Only the first message of a visit plays the window's open animation. Later opens skip
		// it.
		_charWnd.m_bWindowOpenAnimetionSkip = _bTownInFirst ? false : true;
		_charWnd.open( message, chrId, 0, 0, false );
		_charWnd.m_bMessageWait = false;
		_bTownInFirst = false;
	}


	//--------------------------------------------------
	// メニューステップ
	private void _stepMenu() {
		_createCityMenu();
		// The back button is usable only while the facility menu is shown.
		_campMenuBackBtn.enable( true );
	}

	private void _controlMenu() {
		// A facility click has set _facilityId, so the back button is locked before the facility's
		// entry scripts run.
		if( _facilityId != -1 ) {
			_campMenuBackBtn.enable( false );
			_step( PHASE_SHOP_IN );
		}
	}

	private void _cancelMenu() {
		_charWnd.close(null);
		// Event 206 matches this base in the user's current world and area. If it starts, its end
		// callback decides whether to stay or to leave. If not, the town is left at once.
		if( EventScriptManager.getInstance().checkStart( _cbCityOutEventScriptEnd,
				206,
				delegate(uint eventId, ArrayList aParam) {

					PlaceSpec spec = PlaceSpec.getSpecFromId( AScomp.toInt( aParam[0] ) );
					return (spec.baseId == _camp.m_id && spec.world == ProfileSystem.m_profileUser.m_worldId
							&& spec.area == ProfileSystem.m_profileUser.m_areaId);
				}
		)) {
			_cbClick ( 0 );
		} else {
			_step( PHASE_OUT );
		}
	}

	private void _cbCityOutEventScriptEnd( int result ) {
		if( _cbClick ( 1 ) ) {
			// A result of 0 keeps the player in town by rebuilding the menu. Any other result
			// leaves.
			if( result == 0 ) {
				_createCityMenu();
				_campMenuBackBtn.enable( true );
			}
			else {
				_step( PHASE_OUT );
			}
		}
	}

	//--------------------------------------------------
	// 都市メニュー作成
	private void _createCityMenu() {
		// Cleared before the buttons exist, so _controlMenu waits for a new click.
		_facilityId = -1;

		// Reopens the town message if a facility or script closed the window.
		if( _charWnd.isClosed() ) {
			_dispCityInMessage( _camp.m_profile );
		}

		_aFacilitiesButton = new Hashtable();
		foreach( AreaCampFacilitiesProfile profile in _camp.m_profile.m_aFacilities ) {

			string name = _getFacilitiesName ( profile.m_id );
			switch( profile.m_id ) {
			case 1:
				_addButton( name, profile.m_id, 1.5f );
				break;
			case 2:
				_addButton( name, profile.m_id, 1.5f );
				break;
			case 4:
				_addButton( name, profile.m_id, 1.5f );
				break;
			case 8:
				_addButton( name, profile.m_id, 1.5f );
				break;
			case 9:
				_addButton( name, profile.m_id, 1.5f );
				break;
			case 10:
				_addButton( name, profile.m_id, 1.5f );
				break;
			}
		}
		// From now on _toCityMenu opens the menu directly instead of leaving it to
		// _controlWellcome.
		_bFacilitiesMenuOpenFirst = false;
	}

	string _getFacilitiesName( int id )
	{
		// Takes the first table in FacilitiesId.aName whose values contain the id and returns the
		// last key enumerated from it. This is well defined only when that table holds one entry.
		// The result is an empty string when no table matches.
		foreach(Hashtable aHash in FacilitiesId.aName ) {
			if(aHash.ContainsValue( id ) ) {
				string name = string.Empty;
				foreach( string key in aHash.Keys ) {
					name = key;
				}
				return name;
			}
		}
		return string.Empty;
	}

	private void _addButton( string name, int id, float scale ) {
		// Wraps the icon made for this id by _createCampMenuBase. The button is registered under
		// the id that _cbFacClick reads back as btn.m_id.
		MovieClip mc = _aFacilities[id] as MovieClip;
		ButtonBase btn = new ButtonBase( mc, _cbFacClick );
		ButtonManager.getInstance().addButton( btn, id );

		_aFacilitiesButton[id] = btn;
	}

	private void _cbFacClick( ButtonBase btn, AsPoint pos ) {
		// Removes all facility buttons right after recording the choice, so a second click cannot
		// change it before _controlMenu reacts.
		_facilityId = btn.m_id;
		_releaseButton();
	}

	private void _releaseButton() {
		if( _aFacilitiesButton != null ) {
			foreach( DictionaryEntry key in _aFacilitiesButton ) {
				ButtonManager.getInstance().delButton( key.Value as ButtonBase, true );
			}
			_aFacilitiesButton = null;
		}
	}

	//--------------------------------------------------
	// 施設
	private void _stepShopIn() {
		_bExitFacilities = false;
		_charWnd.close(null);
		_campMenuBackBtn.enable( false );



		// Event 207 starts with no end callback. Its first parameter must equal the chosen
		// facility, and any remaining parameters are place ids. For example, [4] matches the bar
		// anywhere, while [4, p] matches only where the user's current place id is p. The second
		// delegate returns true when the source parameter list is longer than the destination's.
		if( EventScriptManager.getInstance().checkStart( null,
				207,
				delegate(uint eventId, ArrayList aParam) {

					ArrayList aWork = aParam.Clone() as ArrayList;
					bool bCheckFacility = _facilityId == AScomp.toInt( aParam[0] );
					aWork.RemoveAt ( 0 );
					PlaceSpec currentSpec = new PlaceSpec( ProfileSystem.m_profileUser.m_worldId, ProfileSystem.m_profileUser.m_areaId, ProfileSystem.m_profileUser.m_baseId );
					bool bCheckSpec = (aWork.Count == 0);
					foreach ( int placeId in aWork ) {
						if ( placeId == currentSpec.m_placeId ) {
							bCheckSpec = true;
							break;
						}
					}
					return bCheckFacility && bCheckSpec;
				},
				delegate( ArrayList aParamSrc, ArrayList aParamDst ) {
					return ( aParamSrc.Count > aParamDst.Count );
				}
		)) {
			_cbClick ( 0 );
		}
	}
	private void _controlShopIn() {
		// Waits for the window to close. A script can call exitFacilities meanwhile to return to
		// the menu without opening the facility.
		if( _charWnd.isClosed() ) {
			if( _bExitFacilities ) {
				_step( PHASE_MENU );
			} else {
				_step( PHASE_SHOP_EXEC );
			}
		}
	}

	public void exitFacilities() {
		_bExitFacilities = true;
	}

	private void _stepShopExec() {
		// Releases any facility left from an earlier visit before creating the next one.
		_releaseMenu();
		switch( _facilityId ) {
		case 1:		_facilities = new ItemShopMenu( _parentMenu, _bToolSell );					break;
		case 2:		_facilities = new ChurchMenu( _parentMenu, _areaProfile.m_bDestruct );		break;
		case 4:		_facilities = new BarMenu2( _parentMenu, _charWnd );						break;
		case 8:		_facilities = new InnMenu( _parentMenu );									break;
		case 9:		_facilities = new LotteryMenu( _parentMenu );								break;
		case 10:	_facilities = new PortMenu( _parentMenu );									break;
		}
		_facilities.start( _camp.m_profile.findFacilitiesProfile(_facilityId) );
		// Cleared after the first facility starts, so the forced church entry for a destructed
		// area is not repeated.
		_areaProfile.m_bDestruct = false;
	}

	private void _controlShopExec() {
		_facilities.control();
		// Once the facility ends, a church exit-game flag or a port move leaves the town. The bar
		// calls verifyBarQuest on the camp. Every other case returns to the quest check, which
		// runs the welcome and the menu again.
		if( _facilities.m_bEnd ) {
			switch( _facilityId ) {
			case 2:
				ChurchMenu churchMenu = _facilities as ChurchMenu;
				_bExitGame = churchMenu.m_bExitGame;
				if( _bExitGame ) {
					_step( PHASE_OUT );
				}
				break;
			case 10:
				PortMenu portMenu = _facilities as PortMenu;
				if( portMenu.m_bMove ) {
					_areaMoveProfile = portMenu.m_areaMoveProfile;
					_step( PHASE_OUT );
				}

				break;
			case 4:
				_camp.m_profile.verifyBarQuest();
				break;
			}
			if ( _phase != PHASE_OUT ) {
				_step( PHASE_QUEST_FINISH );
			}
		}
	}

	public void enableToolSell(bool bEnable) 
	{
		// Read only when an item shop is created in _stepShopExec, so it must be set before that
		// shop is entered.
		this._bToolSell = bEnable;
	}

	//--------------------------------------------------
	// アウトステップ
	private void _stepOut() {
		// m_bOut becomes true as soon as leaving starts. m_bEnd waits until the out animation
		// reaches "end".
		_bOut = true;
		if( _campMenuBaseMc != null ) {
			ZnUtils.playLabel( _campMenuBaseMc, "out" );
		}
	}
	private void _controlOut() {
		if( AScomp.currentFrameLabel(_campMenuBaseMc) == "end" ) {
			// Detaches the base clip. PHASE_END then stops control() from doing anything further.
			_campMenuBaseMc.parent.removeChild( _campMenuBaseMc );
			_campMenuBaseMc = null;
			_bEnd = true;
			_step( PHASE_END );
		}
	}
	
	public void enableBG( bool bEnable )
	{
		// Replays the base's start or out animation without changing the phase.
		if( _campMenuBaseMc != null ) {
			if( bEnable ) {
				ZnUtils.playLabel( _campMenuBaseMc, "start" );
			} else {
				ZnUtils.playLabel( _campMenuBaseMc, "out" );
			}
		}
	}

	public bool isBgAnimeEnd()
	{
		string label = AScomp.currentFrameLabel ( _campMenuBaseMc );
		// True when the base is resting on "stay" after starting or on "end" after leaving.
		return ( label == "stay" || label == "end" );
	}

}
