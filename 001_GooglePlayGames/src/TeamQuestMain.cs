/*
 * Runs the team quest main screen as a phase machine that advances on each control() call. open()
 * fetches the quest list from the server when the team's reload flag is set; otherwise it builds
 * the list straight from the quest info already held in the profile. After the in-animation it
 * compares the fetched start time with the stored one to decide whether to show a new-quest
 * notice, then enables the back button and the list. Clicking an item opens a detail window, and
 * this screen stays disabled until that window closes. The back button or Android back key closes
 * the detail window first, or else plays the out-animation and ends in PHASE_END, which m_bClosed
 * reports.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.geom;

/*==============================================================================
	チームクエストのメイン画面処理
==============================================================================*/
public class TeamQuestMain : ITeamWindowComponent
{
	/*============================================================================
		内部定数
	============================================================================*/
	private enum _PHASE_NUMBER{
		/// <summary>
		/// PHASE_NONE is the value _phase starts at (0), and control() has no case for it or for
		/// PHASE_END, so nothing runs each frame in those phases.
		/// </summary>
		PHASE_NONE,						// 空
		PHASE_RECEIVE,					// サーバーから情報を取得
		PHASE_INIT,	 					// 初期設定
		PHASE_IN, 						// IN開始
		PHASE_OUT,						// OUT開始
		PHASE_NEW_QUEST,				// 新しいクエスト画面表示
		PHASE_MAIN,						// メイン処理
		PHASE_DETAIL,					// クエスト詳細画面表示
		PHASE_END		 				// 終了
	}

	/*============================================================================
		外部変数
	============================================================================*/
	private int _phase=0;

	/// <summary>
	/// True only once the out-animation has finished, and a receive error also ends here, so check
	/// m_bError to tell the two cases apart.
	/// </summary>
	public bool m_bClosed{
		get{ return _phase==(int)_PHASE_NUMBER.PHASE_END; }
	}

	/// <summary>
	/// Set only by _cbNotifyError and never cleared afterwards.
	/// </summary>
	public bool m_bError{
		get{ return _bError; }
	}

	/*============================================================================
		内部変数
	============================================================================*/
	protected ButtonBase _backBtn;

	/// <summary>
	/// Holds the base MC, and is also passed as the parent to the error notifier, the new-quest
	/// window and the detail window.
	/// </summary>
	private DisplayObjectContainer _parent;

	private MovieClip _baseMc;						// ベースMC
	private InStayOutClip _iso;						// IN,OUT,瞬き処理

	private TeamQuestScrollList _scrollview;		// スクロールビュー
	private TeamQuestDetailWindow _questDetail;		// クエスト詳細
	private TeamDetailInfo _teamInfo;				// チーム情報

	private ProfileTeamQuestManager _questMgr;		// チームクエストマネージャー
	private Hashtable _questData;					// サーバーから受け取ったデータ
	/// <summary>
	/// Read from the server reply; it stays 0 when no request was sent because the reload flag was
	/// off, and _controlIn treats 0 as no new quest.
	/// </summary>
	private int _questStartTime;					// クエスト開始時間
	/// <summary>
	/// Set by _cbListItemClick before the switch to PHASE_DETAIL, because _phaseDetail reads its
	/// quest data.
	/// </summary>
	private TeamQuestScrollItem _selectQuest;		// 選択したクエスト

	private WindowYesNoWindow _confirmWindow;		// 新しいクエスト

	private TeamReceiveErrorNotifier _errorNotifier;// エラー通知クラス
	private bool _bError;							// エラーチェック

	/// <summary>
	/// Bound to the back button, so the hardware back key takes the same path to close().
	/// </summary>
	private AndroidBackKey _backkey;


	/*============================================================================
		関数
	============================================================================*/
	/*----------------------------------------------------------------------------
		コンストラクタ
	----------------------------------------------------------------------------*/
	public TeamQuestMain( DisplayObjectContainer parent, MovieClip backBtnMc, ProfileTeamQuestManager questMgr )
	{
		_parent = parent;
		_questMgr = questMgr;

		_backBtn = new ButtonBase( backBtnMc, _cbBackButton );;
		ButtonManager.getInstance().addButton( _backBtn );
		// Stays disabled until enable(true) is called, which this class does only in _phaseMain,
		// so close() cannot fire during loading or the in-animation.
		_backBtn.enable( false );
		_backkey = new AndroidBackKey( this,0 );
		_backkey.addBackKeyButton( _backBtn );

		// Created and attached at once, but its labels and list are filled only in _phaseInit.
		_baseMc = ResourceManager.getInstance().createResource( "questMainMc","Team/UI_team.swf" );
		parent.addChild( _baseMc );

		_iso = new InStayOutClip( _baseMc,false );		// IN瞬きOUT処理クラス
	}

	/*----------------------------------------------------------------------------
		解放処理
	----------------------------------------------------------------------------*/
	public void release()
	{
		// Every child is null-checked because release() may run in any phase, before some of them
		// were created.
		_parent = null;
		_questMgr = null;

		if( _scrollview != null ){ _scrollview.release(); }
		_scrollview = null;
		if( _questDetail != null ){ _questDetail.release(); }
		_questDetail = null;
		if( _confirmWindow != null ){ _confirmWindow.release(); }
		_confirmWindow = null;

		if( _errorNotifier != null ){ _errorNotifier.release(); }
		_errorNotifier = null;

		if ( _backBtn != null ){
			ButtonManager.getInstance().delButton( _backBtn,true );
		}
		_backBtn = null;

		if ( _backkey != null ){ _backkey.release(); } _backkey = null;
	}

	/*----------------------------------------------------------------------------
		制御
	----------------------------------------------------------------------------*/
	public void control()
	{
		// Runs the current phase's per-frame handler first, then ticks the child objects; the
		// detail window is not ticked here because _controlDetail drives it.
		switch ( _phase ){
			case (int)_PHASE_NUMBER.PHASE_RECEIVE:			_controlReceive();		break;
			case (int)_PHASE_NUMBER.PHASE_INIT:				_controlInit();			break;
			case (int)_PHASE_NUMBER.PHASE_IN:				_controlIn();			break;
			case (int)_PHASE_NUMBER.PHASE_OUT:				_controlOut();			break;
			case (int)_PHASE_NUMBER.PHASE_NEW_QUEST:		_controlNewQuest();		break;
			case (int)_PHASE_NUMBER.PHASE_MAIN:				_controlMain();			break;
			case (int)_PHASE_NUMBER.PHASE_DETAIL:			_controlDetail();		break;
		}
		
		if( _scrollview != null ){ _scrollview.control(); }
		if( _confirmWindow != null ){ _confirmWindow.control(); }
		if( _errorNotifier != null ){ _errorNotifier.control(); }
	}

	/*----------------------------------------------------------------------------
		開く
	----------------------------------------------------------------------------*/
	public void open()
	{
		// Entering PHASE_RECEIVE runs _phaseReceive at once, which may move on to PHASE_INIT
		// within the same call.
		_setPhase( (int)_PHASE_NUMBER.PHASE_RECEIVE );
	}

	/*----------------------------------------------------------------------------
		閉じる
	----------------------------------------------------------------------------*/
	public void close()
	{
		// Closing the detail window lets _controlDetail return to PHASE_MAIN on a later frame
		// instead of fading this screen out.
		if( _questDetail != null ){ _questDetail.close(); }	// クエスト詳細から閉じる場合
		else{ _setPhase( (int)_PHASE_NUMBER.PHASE_OUT ); }
	}

	/*----------------------------------------------------------------------------
		有効無効設定
	----------------------------------------------------------------------------*/
	public void enable( bool bEnable )
	{
		if( _backBtn != null ){ _backBtn.enable(bEnable); }
		if( _scrollview != null ){ _scrollview.enable(bEnable); }
	}

	/*----------------------------------------------------------------------------
		フェイズ設定
	----------------------------------------------------------------------------*/
	private void _setPhase( int phase )
	{
		// A repeated request for the current phase is ignored, so each entry handler runs once per
		// change; pressing close() again while in PHASE_OUT does not restart the out-animation.
		if( _phase==phase ){ return; }
		
		_phase = phase;
		switch ( _phase ){
			case (int)_PHASE_NUMBER.PHASE_RECEIVE:			_phaseReceive();		break;
			case (int)_PHASE_NUMBER.PHASE_INIT:				_phaseInit();			break;
			case (int)_PHASE_NUMBER.PHASE_IN:				_phaseIn();				break;
			case (int)_PHASE_NUMBER.PHASE_OUT:				_phaseOut();			break;
			case (int)_PHASE_NUMBER.PHASE_NEW_QUEST:		_phaseNewQuest();		break;
			case (int)_PHASE_NUMBER.PHASE_MAIN:				_phaseMain();			break;
			case (int)_PHASE_NUMBER.PHASE_DETAIL:			_phaseDetail();			break;
		}
	}

	/*----------------------------------------------------------------------------
		サーバーからチームクエストのリストを取得
	----------------------------------------------------------------------------*/
	private void _phaseReceive()
	{
        // With the flag off, no request is sent, _questData stays null and _questStartTime stays
        // 0.
        if (ProfileSystem.m_profileUser.m_team.m_bQuestReload) { 
    		// Input stays disabled until _cbReceiveQuest runs.
    		InputManager.getInstance().inputEnable( false,0 );
		NetMediator.getInstance().request( new NetTaskTeamQuest( new ZnCallback.NetResultCallback( _cbReceiveQuest ) ) );
        }
	    else{
		    _setPhase( (int)_PHASE_NUMBER.PHASE_INIT );
	    }
	}
	/// <summary>
	/// Nothing to do each frame; this phase moves on only through the notifier's callbacks.
	/// </summary>
	private void _controlReceive()
	{
	}
	private void _cbReceiveQuest( NetResult res )
	{
		InputManager.getInstance().inputEnable( true,0 );
		int result = AScomp.toInt( res.data["result"] );
		_questData = res.data;
		// The notifier gets the result code and reports through _cbNotifyReceiveSuccess or
		// _cbNotifyError, while control() ticks it each frame.
		_errorNotifier = new TeamReceiveErrorNotifier( result,_parent,_cbNotifyReceiveSuccess,_cbNotifyError );
	}
	protected void _cbNotifyReceiveSuccess()
	{
		// Releasing and nulling the notifier first stops control() from ticking it.
		_errorNotifier.release();
		_errorNotifier = null;
		
		// The reply is copied into the team profile before PHASE_INIT because _phaseInit builds
		// the list from m_aTeamQuestInfo, not from _questData.
		ProfileSystem.m_profileUser.m_team.receiveTeamQuest( _questData["aQuestInfo"] as ArrayList );
		
		ProfileSystem.m_profileUser.m_team.receiveMemberAlterName( _questData["aAlterName"] as ArrayList );
		ProfileSystem.m_profileUser.m_team.receiveAlterNameMyId( _questData );	// 自分のIDに対応する表示用のID

		ProfileSystem.m_profileUser.m_team.verifyTeamInfo( _questData );

		// Only read here; _controlIn writes it to the profile after comparing it with the stored
		// start time.
		_questStartTime = AScomp.toInt( _questData["startTime"] );
		_setPhase( (int)_PHASE_NUMBER.PHASE_INIT );
	}
	protected void _cbNotifyError( int result )
	{
		// An error skips INIT and IN and goes straight to PHASE_OUT, so no list is built.
		_bError = true;
		_errorNotifier.release();
		_errorNotifier = null;
		_setPhase( (int)_PHASE_NUMBER.PHASE_OUT );
	}

	/*----------------------------------------------------------------------------
		初期化
	----------------------------------------------------------------------------*/
	private void _phaseInit()
	{
		// Must be set before setLabelText, which reads level, exp and cleared count from it.
		_teamInfo = ProfileSystem.m_profileUser.m_team.m_teamInfo;
		setLabelText();

		DisplayObject winMc = _baseMc.getChildByTree("windowMc.listMc");
		_scrollview = new TeamQuestScrollList( winMc,_cbListItemClick,_questMgr );		// スクロールビュー初期化
		
		// クエストリストを生成
		var aQuestInfo = ProfileSystem.m_profileUser.m_team.m_aTeamQuestInfo;
		// setItem clears the list first, so an empty quest list leaves no rows and the no-quest
		// message below is shown.
		_scrollview.setItem( aQuestInfo );
		
		if( aQuestInfo.Count == 0 ){			// クエストがない場合
			TextControl.setIdText( _baseMc.getChildByTree("windowMc.noTextMc.textDt"),2317,false,true );
		}
	}
	private void _controlInit()
	{
		// INIT does all its work on entry, so the next tick moves straight on to the in-animation.
		_setPhase( (int)_PHASE_NUMBER.PHASE_IN );
	}
	
	/*----------------------------------------------------------------------------
		IN開始
	----------------------------------------------------------------------------*/
	private void _phaseIn()
	{
		_iso.startIn( null,false );
	}
	private void _controlIn()
	{
		if( _iso.m_bStay ){
			// Example: stored 100 and fetched 200 gives a new quest, while stored 0 (nothing
			// recorded yet) or fetched 0 (no fetch this time) never does. The comparison must come
			// before the store below, or the two values would always be equal.
			bool bNewQuest = ( (ProfileSystem.m_profileUser.m_team.m_questStartTime>0) && (_questStartTime>ProfileSystem.m_profileUser.m_team.m_questStartTime) );
			// Only a nonzero fetched start time replaces the stored one, so opening without a
			// reload keeps the earlier value.
			if( _questStartTime>0 ){ ProfileSystem.m_profileUser.m_team.m_questStartTime = _questStartTime; }
			if( bNewQuest ){ _setPhase( (int)_PHASE_NUMBER.PHASE_NEW_QUEST ); }		// 新しいクエストになった場合
			else{ _setPhase( (int)_PHASE_NUMBER.PHASE_MAIN ); }
		}
	}

	/*----------------------------------------------------------------------------
		OUT
	----------------------------------------------------------------------------*/
	private void _phaseOut()
	{
		// Disabling first stops a second close or an item click while the out-animation plays.
		enable( false );
		_iso.startOut( null,false );
	}
	private void _controlOut()
	{
		// Reaching PHASE_END makes m_bClosed true for the owner.
		if( _iso.m_bEnd ){ _setPhase( (int)_PHASE_NUMBER.PHASE_END ); }
	}

	/*----------------------------------------------------------------------------
		新しいクエスト通知
	----------------------------------------------------------------------------*/
	private void _phaseNewQuest()
	{
		_confirmWindow = new WindowYesNoWindow( new WindowYesNoWindowConfig()
			.addParent( _parent )
			.addTexts( new int[]{2316} )
			.addCloseButton(10) );
	}
	private void _controlNewQuest()
	{
		// The back button and list stay disabled until this window closes and PHASE_MAIN enables
		// them.
		if( _confirmWindow.m_bClosed ){
			_confirmWindow.release();
			_confirmWindow = null;
			_setPhase( (int)_PHASE_NUMBER.PHASE_MAIN );
		}
	}

	/*----------------------------------------------------------------------------
		メイン処理
	----------------------------------------------------------------------------*/
	private void _phaseMain()
	{
		enable( true );
	}
	/// <summary>
	/// Nothing runs per frame here; input now arrives through _cbListItemClick and _cbBackButton.
	/// </summary>
	private void _controlMain()
	{
	}

	/*----------------------------------------------------------------------------
		詳細画面
	----------------------------------------------------------------------------*/
	private void _phaseDetail()
	{
		// While the detail window is open, this screen's input is off and close() routes the back
		// action to that window.
		enable( false );
		_questDetail = new TeamQuestDetailWindow( _parent );
		_questDetail.open( _selectQuest.m_profQuest,_selectQuest.m_questInfo,_questMgr );
	}
	private void _controlDetail()
	{
		_questDetail.control();
		if( _questDetail.m_bClosed ){
			_questDetail.release();
			_questDetail = null;
			// Restores the row labels that the list changed when the item was picked, and
			// PHASE_MAIN then turns input back on.
			_scrollview.resetButtonVisible();
			_setPhase( (int)_PHASE_NUMBER.PHASE_MAIN );
		}
	}
	
	
	/// <summary>
	/// Fills the centre window's level line, frame titles, level numbers, exp bar and cleared-quest
	/// count; _teamInfo must already be set.
	/// </summary>
	private void setLabelText(){
		var mm = MessageManager.getInstance();
		var windowMc = _baseMc.getChildByName("windowMc") as MovieClip;		// 中央ウインドウ
		
		// Lv：xxx
		var levelStr = mm.getMessage(2147)+mm.getMessage(2132);		// Lv：
		// The level line is messages 2147 and 2132 joined, followed by m_level as a plain number.
		TextControl.setText( windowMc.getChildByTree("lvMc.textDt"),levelStr+_teamInfo.m_level,false,true,null );
		
		// 枠それぞれのメッセージ設定
		TextControl.setIdText( windowMc.getChildByTree("title1Mc.textDt"),2149,false,true );
		TextControl.setIdText( windowMc.getChildByTree("title2Mc.textDt"),2150,false,true );
		TextControl.setIdText( windowMc.getChildByTree("title3Mc.textDt"),2176,false,true );
		TextControl.setIdText( windowMc.getChildByTree("timeMc.textDt"),2315,false,true );

		TeamUtils.setTeamLevelText( _teamInfo,windowMc.getChildByTree("num1Mc.textDt"),windowMc.getChildByTree("num2Mc.textDt"),windowMc.getChildByTree("expBarMc.barMc") );
		
		TextControl.setText( windowMc.getChildByTree("num3Mc.textDt"),_teamInfo.m_successQuestNum.ToString(),false,true,null );
	}
	
	private void _cbListItemClick( ScrollViewItemBase item ){
		// Stored before the phase change because _phaseDetail reads it straight away.
		_selectQuest = item as TeamQuestScrollItem;
		_setPhase( (int)_PHASE_NUMBER.PHASE_DETAIL );
		_selectQuest.touchEnd();		// ボタンカタカタ固定用
	}
	private void _cbBackButton( ButtonBase btn,AsPoint pos )
	{
		// Both the back button and the Android back key land here.
		close();
	}
}
//eof
