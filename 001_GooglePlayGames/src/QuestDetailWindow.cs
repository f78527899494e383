/*
 * Drives a full-screen quest board, optionally with a character message window, through a
 * frame-driven phase machine. open() picks the first phase. Each control() call runs the current
 * phase's control handler and then ticks the board and the character window. _changePhase runs a
 * phase's entry handler at once, so an entry handler that finishes immediately chains into the
 * next phase within the same call. Sounds, animations and clicks report back through callbacks
 * that only set flags, which the control handlers poll; setup2nd adds a second quest shown after
 * the first, and the done callback fires once after everything has closed.
 */
using System;
using System.Collections;
using pumpkin.events;
using pumpkin.display;

using UnityEngine;
using Sprite = pumpkin.display.Sprite;

/**
 * クエスト全画面ボード(おわり、クリア系)
 */
public class	QuestDetailWindow
{
	private const bool	_DEBUG = false;
	
	/// <summary>
	/// Close-button mode, read in the OPEN and SELECT phases. NONE hides and disables the button,
	/// and SELECT then skips straight to the key wait. CLOSE and NEXT differ only in the button
	/// label, and both wait for a press.
	/// </summary>
	public const int	BUTTON_TYPE_NONE	= 0;			// ボタンなし
	public const int	BUTTON_TYPE_CLOSE	= 1;			// ボタンつきタイプ
	public const int	BUTTON_TYPE_NEXT	= 2;			// ボタンつきタイプ
	public const int	BUTTON_TYPE_MAX		= 3;			//
	
	/// <summary>
	/// Animation mode for each board slot: NONE skips the animation wait, while CLEAR and CONTINUE
	/// start the board's clear or continued animation.
	/// </summary>
	public const int	ANIME_TYPE_NONE		= 0;			// アニメなし
	public const int	ANIME_TYPE_CLEAR	= 1;			// クリアアニメ
	public const int	ANIME_TYPE_CONTINUE	= 2;			// 継続アニメ
	public const int	ANIME_TYPE_MAX		= 3;			//

	/// <summary>
	/// Fanfare chosen by _playMe: NONE plays nothing, so SE_WAIT passes straight through, and
	/// ACCEPT and CLEAR each play a different fanfare id.
	/// </summary>
	public const int	SE_TYPE_NONE		= 0;			// SEなし
	public const int	SE_TYPE_ACCEPT		= 1;			// 受注SE
	public const int	SE_TYPE_CLEAR		= 2;			// クリアSE
	public const int	SE_TYPE_MAX			= 3;			//
	
	/// <summary>
	/// Chooses the character messages. ACCEPT and CLEAR show a title-based message before the board
	/// opens. CLEAR also shows an honor message afterwards when the quest grants honor. UPDATE
	/// shows a message only after the board, and NONE shows no message.
	/// </summary>
	public const int	MSG_TYPE_NONE		= 0;			// メッセージなし[通常時]
	public const int	MSG_TYPE_ACCEPT		= 1;			// メッセージなし[受注時]
	public const int	MSG_TYPE_CLEAR		= 2;			// メッセージなし[クリア時]
	public const int	MSG_TYPE_UPDATE		= 3;			// メッセージなし[アプデ時]
	
	/// <summary>
	/// _result stays UNKOWN until the close button callback sets CLOSE; both open and the OPEN
	/// phase reset it.
	/// </summary>
	public const int	RESULT_UNKOWN		= -1;			// まだ結果が出ていない
	public const int	RESULT_CLOSE		= 0;			// 閉じる

	/// <summary>
	/// Phases run in ascending numeric order, and some are skipped by entry handlers. No transition
	/// here goes back to IDLE, so open() is accepted only while the instance is still in its
	/// initial phase.
	/// </summary>
	private const int	_PHASE_UNKNOWN		= -1;
	private const int	_PHASE_IDLE			= 0;
	private const int	_PHASE_LOAD			= 1;
	private const int	_PHASE_PRE_MESSAGE	= 10;
	private const int	_PHASE_PRE_OPEN		= 11;
	private const int	_PHASE_OPEN			= 12;
	private const int	_PHASE_MESSAGE		= 13;
	private const int	_PHASE_SE_WAIT		= 14;
	private const int	_PHASE_ANIMATION	= 15;
	private const int	_PHASE_TIME_WAIT	= 16;
	private const int	_PHASE_KEY_WAIT_1ST	= 17;
	private const int	_PHASE_OPEN_2ND		= 20;
	private const int	_PHASE_ANIMATION_2ND= 21;
	private const int	_PHASE_POST_MESSAGE	= 30;
	private const int	_PHASE_SELECT		= 31;
	private const int	_PHASE_KEY_WAIT		= 32;
	private const int	_PHASE_CLOSE_CALL_WAIT	= 33;
	private const int	_PHASE_CLOSE		= 34;
	private const int	_PHASE_DONE			= 35;
	
	/// <summary>
	/// The board is placed at its effector's origin; the character window goes at _CHAR_WINDOW_POS
	/// inside its own effector sprite.
	/// </summary>
	private static readonly AsPoint	_EQUEST_DETAIL_WINDOW_POS	= new AsPoint(0, 0);
	private static readonly AsPoint	_CHAR_WINDOW_POS			= new AsPoint(925, 570);
	
	private DisplayObjectContainer	_parent;						// 親オブジェクト
	private Sprite					_equestDetailWindowEffector;	// クエスト詳細ボード
	private Sprite					_charWindowEffector;			// キャラウインドウ
	private	EquestDetailWnd			_equestDetailWnd					= null;					// 形式フレーム
	private CharaWnd				_charWindow;					// キャラウインドウ
	
	/// <summary>
	/// IDLE is the only phase in which open() is accepted.
	/// </summary>
	private int						_phase								= _PHASE_IDLE;
	private int						_result								= RESULT_UNKOWN;
	private Equest					_equest								= null;
	private EquestPhaseData			_equestPhaseData					= null;
	/// <summary>
	/// Set by the EquestManager load callback; LOAD also waits for the ResourceManager before it
	/// moves on.
	/// </summary>
	private bool					_bEquestDataLoadDone				= false;
	private	int						_buttonType							= BUTTON_TYPE_NONE;
	private int						_animeType							= ANIME_TYPE_NONE;
	private int						_seType								= SE_TYPE_NONE;
	private int						_msgType							= MSG_TYPE_NONE;
	/// <summary>
	/// When false, the final KEY_WAIT phase skips the click wait and goes straight to
	/// CLOSE_CALL_WAIT.
	/// </summary>
	private	bool					_bDoKeyWait							= true;						// キーウエイトを行うかフラグ

	/// <summary>
	/// When true, CLOSE_CALL_WAIT holds until the owner calls close(); when false, it passes
	/// straight through to CLOSE.
	/// </summary>
	private bool					_bDoCloseCallWait					= false;					// お終い前コール待ちを行うかフラグ
	
	private CallbackFunc				_cbDone								= null;						// 終了コールバック
	
	/// <summary>
	/// Second-slot data set by setup2nd. OPEN_2ND shows it on the board, and CLOSE moves it into
	/// the first slot before closing.
	/// </summary>
	private	bool					_bHas2nd							= false;					// 2回目のアニメ
	private Equest					_equest2nd							= null;
	private EquestPhaseData			_equestPhaseData2nd					= null;
	private int						_animeType2nd						= 0;
	private int						_seType2nd							= 0;
	/// <summary>
	/// TIME_WAIT counts _waitFrameCount up to _waitFrameValue. PRE_MESSAGE sets the value to 15,
	/// but TIME_WAIT resets it before it is read.
	/// </summary>
	private int						_waitFrameCount;											// 待ちフレームカウンタ
	private int						_waitFrameValue;											// 待ちフレーム値
	
	private int						_seWaitFrameCount;											// SE待ちカウンタ
	/// <summary>
	/// Set to true whenever _playMe starts a fanfare, and passed to isPlayMe while SE_WAIT polls.
	/// </summary>
	private bool					_bMeJustEnd;						// ファンファーレが今終わったかフラグ
	/// <summary>
	/// True only when the last _playMe call started a fanfare. SE_WAIT stays active only in that
	/// case and asserts it.
	/// </summary>
	private bool					_bSePlayCall						= false;					// SE再生したかフラグ
	
	/// <summary>
	/// Records that an animation was started, and the ANIMATION control asserts it; _bAnimePlayDone
	/// is set by _animeDoneCallback and polled there.
	/// </summary>
	private bool					_bAnimePlayCall						= false;					// アニメ再生したかフラグ
	private bool					_bAnimePlayDone						= false;					// アニメ再生終わったかフラグ
	
	/// <summary>
	/// Set together with _result by the close button callback, and polled by SELECT.
	/// </summary>
	private bool					_bButtonSelectDone					= false;					// ボタンの選択が終わったか
	
	private bool					_bAcceptTermsVisible				= true;						// 受注条件行を表示するか
	private bool					_bClearVisible						= true;						// クリア状況を表示するか
	private bool					_bSeatVisible						= false;					// いす表示をするか
	
	/// <summary>
	/// BGM id recorded when the board opens, so that DONE can resume it; -1 means there is nothing
	/// to resume.
	/// </summary>
	private int						_bgmId								= -1;

	/// <summary>
	/// Guards against registering the InputManager mouse callback twice.
	/// </summary>
	private	bool					_bAddMouseCallback;
	private bool					_bScreenClick;					// 画面がクリックされたか
	
	/// <summary>
	/// Signature of the done callback, which receives this window.
	/// </summary>
	public delegate void CallbackFunc(QuestDetailWindow a);
	
	/**
	 * コンストラクタ.
	 */
	public	QuestDetailWindow(DisplayObjectContainer parent)
	{
		// parent must be non-null, since addChild is called on it below. The board and the
		// character window themselves are only created by later phases.
		_parent							= parent;
		_equestDetailWnd				= null;
		_phase							= _PHASE_IDLE;
		_result							= RESULT_UNKOWN;
		_equest							= null;
		_equestPhaseData				= null;
		_buttonType						= BUTTON_TYPE_NONE;
		_animeType						= ANIME_TYPE_NONE;
		_seType							= SE_TYPE_NONE;
		_bDoKeyWait						= true;
		_bDoCloseCallWait				= false;
		_cbDone							= null;
		_bHas2nd						= false;
		_equest2nd						= null;
		_equestPhaseData2nd				= null;
		_animeType2nd					= ANIME_TYPE_NONE;
		_seType2nd						= SE_TYPE_NONE;
		_bSePlayCall					= false;
		_bAnimePlayCall					= false;
		_bAnimePlayDone					= false;
		_bButtonSelectDone				= false;
		_bAcceptTermsVisible			= true;
		_bClearVisible					= true;
		_bSeatVisible					= false;
		_bgmId							= -1;
		
		// メインフレームをメインレイヤーの上に設置
		_equestDetailWindowEffector = new Sprite();
		_charWindowEffector = new Sprite();
		// The board's effector is added before the character window's, so the character window
		// comes later in the parent's child list.
		_parent.addChild(_equestDetailWindowEffector);
		_parent.addChild(_charWindowEffector);
	}
	
	
	/// <summary>
	/// RESULT_CLOSE once the close button has been pressed; otherwise RESULT_UNKOWN.
	/// </summary>
	public int	m_result
	{
		get{ return _result; }
	}
	
	
	/**
	 * 解放
	 */
	public	void	release()
	{
		// Releases only the board; the character window is released in DONE.
		if (_equestDetailWnd != null) {
			_equestDetailWnd.release();
			_equestDetailWnd	= null;
		}
	}
	
	
	/**
	 * 開始.
	 * @param		equest				依頼データ
	 * @param		equestPhaseData		依頼メッセージ
	 * @param		buttonType
	 * @param		animeType
	 * @param		seType
	 * @param		msgType
	 * @param		cbDone				完了コールバック
	 */
	public	bool	open(Equest equest, EquestPhaseData equestPhaseData, int buttonType = BUTTON_TYPE_NONE, int animeType = ANIME_TYPE_NONE, int seType = SE_TYPE_NONE, int msgType = MSG_TYPE_NONE, CallbackFunc cbDone = null)
	{
		// Returns false and leaves the running session untouched unless the phase is IDLE.
		// Visibility setters and setup2nd still take effect after this call, because the board is
		// built no earlier than the OPEN phase, and that phase is reached from a later control()
		// call.
		if (_phase == _PHASE_IDLE) {
			_result					= RESULT_UNKOWN;
			_equest					= equest;
			_equestPhaseData		= equestPhaseData;
			_bEquestDataLoadDone	= false;
			_buttonType				= buttonType;
			_animeType				= animeType;
			_seType					= seType;
			_msgType				= msgType;
			_cbDone					= cbDone;
			_bAnimePlayDone			= false;
			_bButtonSelectDone		= false;
			
			// _equest must be non-null. Without quest master data, LOAD fetches it first;
			// otherwise the message phase starts within this call.
			if (_equest.m_data == null) {
				_changePhase(_PHASE_LOAD);
			} else {
				_changePhase(_PHASE_PRE_MESSAGE);
			}
			
			return true;
		}
		
		return false;
	}
	
	
	/**
	 * 2回目のアニメ(クリア→継続)
	 * @param		equest				依頼データ
	 * @param		equestPhaseData		依頼メッセージ
	 * @param		animeType
	 * @param		seType
	 */
	public	void	setup2nd(Equest equest, EquestPhaseData equestPhaseData, int animeType = ANIME_TYPE_NONE, int seType = SE_TYPE_NONE)
	{
		// A null equest clears the second slot, so OPEN_2ND skips to POST_MESSAGE and CLOSE leaves
		// the first slot unchanged.
		if (equest != null) {
			_bHas2nd				= true;
			
			_equest2nd				= equest;
			_equestPhaseData2nd		= equestPhaseData;
			_animeType2nd			= animeType;
			_seType2nd				= seType;
		} else {
			_bHas2nd				= false;
			
			_equest2nd				= null;
			_equestPhaseData2nd		= null;
			_animeType2nd			= ANIME_TYPE_NONE;
			_seType2nd				= SE_TYPE_NONE;
		}
	}
	
	
	/**
	 * 最後のキーウエイトフラグをいじる.
	 */
	public	void	setDoKeyWait(bool bValue)
	{
		_bDoKeyWait				= bValue;
	}
	
	
	/**
	 * クローズコールのウエイトフラグをいじる.
	 */
	public	void	setDoCloseCallWait(bool bValue)
	{
		_bDoCloseCallWait		= bValue;
	}

	
	/**
	 * 閉じる
	 * ※_PHASE_CLOSE_CALL_WAITのときに呼ぶ
	 */
	public	void	close()
	{
		// Ignored in any other phase, so an early call has no effect; with
		// setDoCloseCallWait(false) the machine never stops in this phase.
		if (_phase == _PHASE_CLOSE_CALL_WAIT) {
			_changePhase(_PHASE_CLOSE);
		}
	}
	
	
	/**
	 * 完了しているか？
	 * @return	true=完了
	 */
	public	bool	isDone()
	{
		// _phase is set before the DONE entry handler runs, so this is already true inside the
		// done callback.
		if (_phase == _PHASE_DONE) {
			return true;
		}
		return false;
	}
	
	
	/**
	 * 受注条件行の表示処理
	 */
	public void setAcceptTermsVisible(bool bVisible)
	{
		// These three flags are only stored here and read in the OPEN phase when the board is
		// created, so later changes don't reach a board that is already shown.
		_bAcceptTermsVisible = bVisible;
	}
	
	
	/**
	 * クリア状況の表示処理
	 */
	public void setClearVisible(bool bVisible)
	{
		_bClearVisible = bVisible;
	}
	
	
	/**
	 * いす表示ON/OFF
	 */
	public void setSeatVisible(bool bVisible)
	{
		_bSeatVisible = bVisible;
	}
	
	/**
	 * フェイズ変更.
	 * @param		phase
	 */
	private	void	_changePhase(int phase)
	{
		// Entry handlers run synchronously and may call _changePhase again, so one call can pass
		// through several phases; the equality check makes a request for the current phase a
		// no-op.
		if (_phase != phase) {
			_phase = phase;
			
			switch (_phase) {
			case _PHASE_IDLE:				_changePhase_IDLE();				break;
			case _PHASE_LOAD:				_changePhase_LOAD();				break;
			case _PHASE_PRE_MESSAGE:		_changePhase_PRE_MESSAGE();			break;
			case _PHASE_PRE_OPEN:			_changePhase_PRE_OPEN();			break;
			case _PHASE_OPEN:				_changePhase_OPEN();				break;
			case _PHASE_MESSAGE:			_changePhase_MESSAGE();				break;
			case _PHASE_SE_WAIT:			_changePhase_SE_WAIT();				break;
			case _PHASE_ANIMATION:			_changePhase_ANIMATION();			break;
			case _PHASE_TIME_WAIT:			_changePhase_TIME_WAIT();			break;
			case _PHASE_KEY_WAIT_1ST:		_changePhase_KEY_WAIT_1ST();		break;
			case _PHASE_OPEN_2ND:			_changePhase_OPEN_2ND();			break;
			case _PHASE_ANIMATION_2ND:		_changePhase_ANIMATION_2ND();		break;
			case _PHASE_POST_MESSAGE:		_changePhase_POST_MESSAGE();		break;
			case _PHASE_SELECT:				_changePhase_SELECT();				break;
			case _PHASE_KEY_WAIT:			_changePhase_KEY_WAIT();			break;
			case _PHASE_CLOSE_CALL_WAIT:	_changePhase_CLOSE_CALL_WAIT();		break;
			case _PHASE_CLOSE:				_changePhase_CLOSE();				break;
			case _PHASE_DONE:				_changePhase_DONE();				break;
			}
		}
	}
	
	
	public	void	control()
	{
		// The phase handler runs first, then the board and the character window are ticked,
		// including any the handler has just created.
		switch (_phase) {
		case _PHASE_IDLE:				_control_IDLE();			break;
		case _PHASE_LOAD:				_control_LOAD();			break;
		case _PHASE_PRE_MESSAGE:		_control_PRE_MESSAGE();		break;
		case _PHASE_OPEN:				_control_OPEN();			break;
		case _PHASE_PRE_OPEN:			_control_PRE_OPEN();		break;
		case _PHASE_MESSAGE:			_control_MESSAGE();			break;
		case _PHASE_SE_WAIT:			_control_SE_WAIT();			break;
		case _PHASE_ANIMATION:			_control_ANIMATION();		break;
		case _PHASE_TIME_WAIT:			_control_TIME_WAIT();		break;
		case _PHASE_KEY_WAIT_1ST:		_control_KEY_WAIT_1ST();	break;
		case _PHASE_OPEN_2ND:			_control_OPEN_2ND();		break;
		case _PHASE_ANIMATION_2ND:		_control_ANIMATION_2ND();	break;
		case _PHASE_POST_MESSAGE:		_control_POST_MESSAGE();	break;
		case _PHASE_SELECT:				_control_SELECT();			break;
		case _PHASE_KEY_WAIT:			_control_KEY_WAIT();		break;
		case _PHASE_CLOSE_CALL_WAIT:	_control_CLOSE_CALL_WAIT();	break;
		case _PHASE_CLOSE:				_control_CLOSE();			break;
		case _PHASE_DONE:				_control_DONE();			break;
		}
		
		// SE待ちカウンタはPHASEに寄らず常にカウント フェード関係
		_seWaitFrameCount ++;
		
		// クエスト詳細ボード制御
		if (_equestDetailWnd != null) {
			_equestDetailWnd.control();
		}
		
		// キャラウインドウのコントロール
		if (_charWindow != null) {
			_charWindow.control();
		}
	}
	
	
	/**
	 * [IDLE].
	 */
	private	void	_changePhase_IDLE()
	{
	}
	
	private	void	_control_IDLE()
	{
	}
	
	
	/**
	 * [LOAD] 
	 */
	private	void	_changePhase_LOAD()
	{
		DebugUtil.assert(_equest != null, "QuestDetailWindow.as:381");
		
		// 依頼データのロード開始
		_bEquestDataLoadDone	= false;
		// Quest data and the quest list resource load in parallel; _control_LOAD waits for both
		// the callback flag and ResourceManager.isLoaded.
		EquestManager.getInstance().loadEquestData(_equestDataLoadDoneCallback);
		
		// メインリソースの事前ロード(クエストリスト)
		ResourceManager.getInstance().load("main/UI_QuestList.swf");
	}
	
	private	void	_control_LOAD()
	{
		if (_bEquestDataLoadDone && ResourceManager.getInstance().isLoaded()) {
			_changePhase(_PHASE_PRE_MESSAGE);
		}
	}
	
	private	void	_equestDataLoadDoneCallback(EquestManager arg)
	{
		_bEquestDataLoadDone = true;
	}
	
	/**
	 * [PRE_MESSAGE]
	 */
	private	void	_changePhase_PRE_MESSAGE()
	{
		// フェイズ情報の取得
		if (_equestPhaseData == null) {
			// Falls back to the quest's current phase data when open() was given null.
			_equestPhaseData		= _equest.m_currentPhaseData;
		}
		
		// キャラの用意
		switch (_msgType) {
		// NONE and UPDATE need no message before the board, so they chain to PRE_OPEN inside this
		// call; the wait parameters below are still assigned after that chain returns.
		case MSG_TYPE_NONE:
		case MSG_TYPE_UPDATE:
			_changePhase(_PHASE_PRE_OPEN);
			break;
			
		case MSG_TYPE_ACCEPT:
		case MSG_TYPE_CLEAR:
			{
				// ボードへ表示するメッセージの作成
				string	msg		= _equestPhaseData.m_title;
				string	msg2	= string.Empty;
				// For ACCEPT, only daily and news quests get a text; other types leave msg2 empty.
				if (_msgType == MSG_TYPE_ACCEPT) {
					if (_equest.m_data.m_type == EquestData.TYPE_DAILY) {
						msg2	= Printf.printf(MessageManager.getInstance().getMessage(853), msg);
					} else if (_equest.m_data.m_type == EquestData.TYPE_NEWS) {
						msg2	= Printf.printf(MessageManager.getInstance().getMessage(854), msg);
					}
				} else if (_msgType == MSG_TYPE_CLEAR) {
					msg2		= Printf.printf(MessageManager.getInstance().getMessage(857), msg);
				} else {
					DebugUtil.assert(false, "QuestDetailWindow.as:432");
				}
				
				// キャラメッセージを作成
				_charWindow = new CharaWnd(0, 745);
				_charWindow.setParentAndPos(_charWindowEffector, _CHAR_WINDOW_POS);
				_charWindow.enableSe(false);
				
				ArrayList	aStr	= new ArrayList();
				aStr.Add(msg2);
				_charWindow.setMessage(aStr, 0, delegate(CharaWnd instance) {
					DebugUtil.assert(instance == _charWindow, "QuestDetailWindow.as:441");
				});
			}
			break;
			
		default:
			DebugUtil.assert(false, "QuestDetailWindow.as:446");
			break;
		}
		
		// ウエイトパラメータの初期化
		_waitFrameCount		= 0;
		// Overwritten by TIME_WAIT before it is read.
		_waitFrameValue		= AScomp.toInt(15.0);
	}
	
	private	void	_control_PRE_MESSAGE()
	{
		// Reached only for ACCEPT and CLEAR, where the character window was created on entry.
		if (_charWindow.isOpen()) {
			_changePhase(_PHASE_PRE_OPEN);
		}
	}

	/**
	 * [PRE_OPEN]
	 */
	private	void	_changePhase_PRE_OPEN()
	{
		// 先ロード
		ResourceManager.getInstance().loadArray(EquestDetailWnd.getSwfPath());
	}
	
	private	void	_control_PRE_OPEN()
	{
		// Waits for the board SWFs requested on entry.
		if (ResourceManager.getInstance().isLoaded()) {
			_changePhase(_PHASE_OPEN);
		}
	}
	
	/**
	 * [OPEN]
	 */
	private	void	_changePhase_OPEN()
	{
		// クエスト詳細ボードの開始
		if (_equestDetailWnd != null)
		{
			// Drops any board left from an earlier open before building a new one.
			_equestDetailWnd.release();
			_equestDetailWnd = null;
		}
		_result					= RESULT_UNKOWN;
		_bButtonSelectDone		= false;

		_equestDetailWnd = new EquestDetailWnd(_equestDetailWindowEffector, new Vector2(_EQUEST_DETAIL_WINDOW_POS.x, _EQUEST_DETAIL_WINDOW_POS.y));
		_equestDetailWnd.setEquest(0, _equest, _equestPhaseData);
		// Visibility settings are forwarded only when turned off; the seat flag is always
		// forwarded.
		if (!_bAcceptTermsVisible)
		{
			_equestDetailWnd.setAcceptTermsVisible(_bAcceptTermsVisible);
		}
		if (!_bClearVisible)
		{
			_equestDetailWnd.setClearVisible(_bClearVisible);
		}
		_equestDetailWnd.setSeatVisible(_bSeatVisible);
		
		// 閉じるボタン表示. コールバック設定.
		_equestDetailWnd.showCloseButton();
			// The button is always shown and bound first, and then NONE hides and disables it
			// again.
			_equestDetailWnd.enableCloseButton(_closeButtonCallback);
		
		// ボタンなし.
		if (_buttonType == BUTTON_TYPE_NONE) {
			_equestDetailWnd.hideCloseButton();
			_equestDetailWnd.disableCloseButton();
			
		// [閉じる].
		} else if (_buttonType == BUTTON_TYPE_CLOSE) {
			_equestDetailWnd.setCloseButtonText(MessageManager.getInstance().getMessage(899));
			
		// [次へ].
		} else if (_buttonType == BUTTON_TYPE_NEXT) {
			_equestDetailWnd.setCloseButtonText(MessageManager.getInstance().getMessage(900));
			
		} else {
			DebugUtil.assert(false, "QuestDetailWindow.as:499");
		}
		
		_equestDetailWnd.open();
		
		// BGM止める
		_bgmId = -1;
		// Keeps the playing BGM id for DONE to resume, and records it for resuming before _playMe
		// runs with bStopBgm true for the first slot.
		_bgmId = AsSoundManager.getInstance().m_playingBgmId;
		AsSoundManager.getInstance().recordResumeBgm();
		
		// SE再生
		_playMe(_seType, true);
	}
	
	private	void	_control_OPEN()
	{
		// m_bOpened is set once the board has finished opening; MESSAGE then passes straight
		// through to SE_WAIT.
		if (_equestDetailWnd.m_bOpened) {
			_changePhase(_PHASE_MESSAGE);
		}
	}
	
	
	/**
	 * 閉じるを押したときのコールバック
	 */
	private	void	_closeButtonCallback()
	{
		_bButtonSelectDone	= true;
		_result				= RESULT_CLOSE;
	}
	
	
	/**
	 * [MESSAGE]
	 */
	private	void	_changePhase_MESSAGE()
	{
		// MESSAGE has no work of its own and always moves on within its entry call, which is why
		// its control handler asserts.
		_changePhase(_PHASE_SE_WAIT);
	}
	
	private	void	_control_MESSAGE()
	{
		DebugUtil.assert(false, "QuestDetailWindow.as:536");
	}
	
	
	/**
	 * [WAIT SE] ファンファーレが終わるまで待つ.
	 */
	private	void	_changePhase_SE_WAIT()
	{
		// SEコール条件を満たしていなかったらアニメへ
		if (!_bSePlayCall) {
			// With no fanfare playing there is nothing to wait for, so the animation phase starts
			// within this same call.
			_changePhase(_PHASE_ANIMATION);
		}
	}

	private	void	_control_SE_WAIT()
	{
		bool	bCondition = true;
		
		// 前提条件のアサーション
		DebugUtil.assert(_bSePlayCall == bCondition, "QuestDetailWindow.as:550");
		
		// Leaves SE_WAIT once the sound manager no longer reports the fanfare as playing.
		if (!AsSoundManager.getInstance().isPlayMe(_bMeJustEnd)) {
			_changePhase(_PHASE_ANIMATION);
		}
	}

	
	/**
	 * [クリア演出]
	 */
	private	void	_changePhase_ANIMATION()
	{
		_bAnimePlayCall		= false;
		_bAnimePlayDone		= false;
		
		// NONE continues to TIME_WAIT at once. CLEAR and CONTINUE start the board's first-slot
		// animation and wait for _animeDoneCallback.
		if (_animeType == ANIME_TYPE_NONE) {
			_changePhase(_PHASE_TIME_WAIT);
			
		} else if (_animeType == ANIME_TYPE_CLEAR) {
			_equestDetailWnd.startClearAnim(EquestDetailWnd.IDX_1ST, _animeDoneCallback);
			_bAnimePlayCall		= true;
			
		} else if (_animeType == ANIME_TYPE_CONTINUE) {
			_equestDetailWnd.startContinuedAnim(EquestDetailWnd.IDX_1ST, _animeDoneCallback);
			_bAnimePlayCall		= true;
			
		} else {
			DebugUtil.assert(false, "QuestDetailWindow.as:568");
			_bAnimePlayCall		= true;
		}
	}
	
	private	void	_control_ANIMATION()
	{
		bool	bTermAssert = true;
		
		// 前提条件のアサーション
		DebugUtil.assert(_bAnimePlayCall == bTermAssert, "QuestDetailWindow.as:575");
		
		if (_bAnimePlayDone)	{
			_changePhase(_PHASE_TIME_WAIT);
		}
	}
	
	private void	_animeDoneCallback(EquestDetailWnd instance)
	{
		// Shared by the animations of both slots; it only sets the flag that the ANIMATION control
		// polls.
		DebugUtil.assert(instance == _equestDetailWnd, "QuestDetailWindow.as:584");
		_bAnimePlayDone			= true;
	}
	
	
	private	void	_changePhase_TIME_WAIT()
	{
		// Both branches set a zero wait. The first control call counts 0 to 1, sees 1 >= 0 and
		// moves to KEY_WAIT_1ST, so the phase lasts exactly one frame.
		if (!_bHas2nd) {
            _waitFrameCount = 0;
            _waitFrameValue = 0;
		} else {
            _waitFrameCount = 0;
            _waitFrameValue = 0;
		}
	}
	
	private	void	_control_TIME_WAIT()
	{
		// カウントアップ
		_waitFrameCount ++;
		
		// アニメ終わりだったら
		if (_waitFrameCount >= _waitFrameValue) {
			_waitFrameCount = 0;
			_waitFrameValue = 0;
			
			_changePhase(_PHASE_KEY_WAIT_1ST);
		}
	}
	
	/**
	 * [1stキーウエイト]
	 */
	private	void	_changePhase_KEY_WAIT_1ST()
	{
		bool	bNext = true;
		
		// 名誉を獲得するクリア時はクリック待ち
		if (_animeType == ANIME_TYPE_CLEAR && _msgType == MSG_TYPE_CLEAR) {
			int	honor		= _equest.m_data.m_honor;
			if (honor >= 1) {
				bNext		= false;
			}
		}
		
		if (bNext) {
			_changePhase(_PHASE_OPEN_2ND);
			
		} else {
			// 文字送りはOFF
			_charWindow.setVisiblePage(true);
			
			// キー・ウエイトを開始
			_bScreenClick		= false;
			// _addMouseCallback also clears _bScreenClick. _cbMouseClick sets it, and the control
			// handler then hides the page indicator and unregisters the callback.
			_addMouseCallback();
		}
	}
	
	private	void	_control_KEY_WAIT_1ST()
	{
		if (_bScreenClick) {
			// 文字送りはOFF
			_charWindow.setVisiblePage(false);
			
			_delMouseCallback();
			_changePhase(_PHASE_OPEN_2ND);
		}
	}
	
	
	/**
	 * [2回目]
	 * 継続のときは続きを開始し、継続不可のときはPOST_MESSAGEへ飛ばす.
	 */
	private	void	_changePhase_OPEN_2ND()
	{
		if (!_bHas2nd) {
			_changePhase(_PHASE_POST_MESSAGE);
			return;
		}
		
		// クリアしたと見せないようにフラグを落とす.
		_equest2nd.m_clearBattleFlag	= false;
		
		_equestDetailWnd.setEquest(EquestDetailWnd.IDX_2ND, _equest2nd, _equestPhaseData2nd);
		_equestDetailWnd.open2nd();
		
		// サウンド[決まり音のみ]
		_playMe(_seType2nd, false);
	}
	
	private	void	_control_OPEN_2ND()
	{
		// Waits until the second slot has opened and no fanfare is playing; isPlayMe is called
		// here without _bMeJustEnd.
		if (_equestDetailWnd.isOpened2nd()) {
			// 戦利品SEの再生が終わったら
			if (!AsSoundManager.getInstance().isPlayMe()) {
				_changePhase(_PHASE_ANIMATION_2ND);
			}
		}
	}
	
	/**
	 * [アニメ2]
	 */
	private	void	_changePhase_ANIMATION_2ND()
	{
		// Starts the second-slot animation but doesn't wait for its callback. It moves to
		// POST_MESSAGE within this same call, so its control handler is never expected to run.
		_bAnimePlayCall	= false;
		_bAnimePlayDone	= false;
		
		if (_animeType2nd == ANIME_TYPE_NONE) {
			
		} else if (_animeType2nd == ANIME_TYPE_CLEAR) {
			_equestDetailWnd.startClearAnim(EquestDetailWnd.IDX_2ND, _animeDoneCallback);
			_bAnimePlayCall		= true;
			
		} else if (_animeType2nd == ANIME_TYPE_CONTINUE) {
			_equestDetailWnd.startContinuedAnim(EquestDetailWnd.IDX_2ND, _animeDoneCallback);
			_bAnimePlayCall		= true;
			
		} else {
			DebugUtil.assert(false, "QuestDetailWindow.as:647");
			_bAnimePlayCall		= true;
		}
		
		_changePhase(_PHASE_POST_MESSAGE);
	}
	
	private	void	_control_ANIMATION_2ND()
	{
		DebugUtil.assert(false, "QuestDetailWindow.as:656");
		_changePhase(_PHASE_POST_MESSAGE);
	}
	
	/**
	 * [後メッセージ] 
	 */
	private	void	_changePhase_POST_MESSAGE()
	{
		// NONE and ACCEPT go to SELECT at once. CLEAR with honor replaces the existing character
		// window's text with the user's name and the honor, and UPDATE creates a character window
		// only now. In both cases the phase lasts one frame, because _control_POST_MESSAGE moves
		// on without waiting for the text.
		switch (_msgType) {
		case MSG_TYPE_NONE:
		case MSG_TYPE_ACCEPT:
			_changePhase(_PHASE_SELECT);
			break;

		case MSG_TYPE_CLEAR:
			{
				int	honor = _equest.m_data.m_honor;
				// Zero or negative honor adds no extra message.
				if (honor <= 0) {
					_changePhase(_PHASE_SELECT);
				} else {
					string						msg		= Printf.printf(MessageManager.getInstance().getMessage(859), ProfileSystem.m_profileUser.m_name, honor);
					ArrayList					aStr	= new ArrayList();
					aStr.Add(msg);
					_charWindow.setMessage(aStr, 0, delegate(CharaWnd instance) {
					});
				}
			}
			break;
			
		case MSG_TYPE_UPDATE:
		    String msg2 = MessageManager.getInstance().getMessage(858);
			_charWindow = new CharaWnd(0, 745);
			_charWindow.setParentAndPos(_charWindowEffector, _CHAR_WINDOW_POS);
			_charWindow.enableSe(false);

            ArrayList aStr2 = new ArrayList();
            aStr2.Add(msg2);
            _charWindow.setMessage(aStr2, 0, delegate(CharaWnd instance) {
                    DebugUtil.assert(instance == _charWindow, "QuestDetailWindow.as:677");
                });
			break;
		}
	}
	
	private	void	_control_POST_MESSAGE()
	{
		_changePhase(_PHASE_SELECT);
	}
	
	
	/**
	 * [遷移選択] 
	 */
	private	void	_changePhase_SELECT()
	{
		// NONE has no button to wait for; CLOSE and NEXT enable selection and wait for
		// _closeButtonCallback.
		switch (_buttonType) {
		case BUTTON_TYPE_NONE:
			_changePhase(_PHASE_KEY_WAIT);
			break;
			
		case BUTTON_TYPE_CLOSE:
		case BUTTON_TYPE_NEXT:
			_equestDetailWnd.beginButtonSelect();
			break;

		default:
			DebugUtil.assert(false, "QuestDetailWindow.as:703");
			break;
		}
	}
	
	private	void	_control_SELECT()
	{
		// Set by _closeButtonCallback; selection mode is ended before moving to the key wait.
		if (_bButtonSelectDone) {
			_equestDetailWnd.endButtonSelect();
			_changePhase(_PHASE_KEY_WAIT);
		}
	}

	
	/**
	 * [キーウエイト] クリックで抜ける
	 */
	private	void	_changePhase_KEY_WAIT()
	{
		// キーウエイトOFFのときは何もせずに抜ける
		if (!_bDoKeyWait) {
			// Without the key wait, or after a click, the next stop is CLOSE_CALL_WAIT; the
			// character window may be absent here, hence the null checks.
			_changePhase(_PHASE_CLOSE_CALL_WAIT);
			
		} else {
			// 文字送りはOFF
			if (_charWindow != null) {
				_charWindow.setVisiblePage(true);
			}
			
			// キー・ウエイトを開始
			_bScreenClick		= false;
			_addMouseCallback();
		}
	}
	
	private	void	_control_KEY_WAIT()
	{
		if (_bScreenClick) {
			// 文字送りはOFF
			if (_charWindow != null) {
				_charWindow.setVisiblePage(false);
			}
			
			_delMouseCallback();
			_changePhase(_PHASE_CLOSE_CALL_WAIT);
		}
	}
	
	
	/**
	 * [お終い前コール待ち] 
	 */
	private	void	_changePhase_CLOSE_CALL_WAIT()
	{
		// クローズコールウエイトフラグが落ちていたら何もせずに抜ける
		if (!_bDoCloseCallWait) {
			_changePhase(_PHASE_CLOSE);
		}
	}
	
	private	void	_control_CLOSE_CALL_WAIT()
	{
	}
	
	
	/**
	 * [お終い前] 
	 */
	private	void	_changePhase_CLOSE()
	{
		// 次の詳細ボードのに差し替える.
		if (_bHas2nd) {
			_equestDetailWnd.setEquest(EquestDetailWnd.IDX_1ST, _equest2nd, _equestPhaseData2nd);
		}
		
		// The character window is closed together with the board, and the CLOSE control waits for
		// both.
		_equestDetailWnd.close();
		if (_charWindow != null) {
			_charWindow.close(null);
		}
	}
	private	void	_control_CLOSE()
	{
		bool bTerm = false;
		// DONE is entered only after the board reports closed and the character window, if there
		// is one, reports closed too.
		if (_equestDetailWnd.m_bClosed) {
			if (_charWindow != null) {
				if (_charWindow.isClosed()) {
					bTerm = true;
				}
			} else {
				bTerm = true;
			}
		}
		if (bTerm) {
			_changePhase(_PHASE_DONE);
		}
	}
	
	
	/**
	 * [お終い] 
	 */
	private	void	_changePhase_DONE()
	{
		// BGM再開
		if (_bgmId != -1) {
			// BGM is resumed only if an id was recorded in OPEN, and the id is then cleared so
			// that it resumes only once.
			AsSoundManager.getInstance().resumeBgm(_bgmId);
			_bgmId = -1;
		}
		
		// キャラウインドウの解放
		if (_charWindow != null) {
			_charWindow.release();
			_charWindow = null;
		}
		
		// 完了コールバック
		if (_cbDone != null) {
			// The callback is cleared after it runs so it fires only once; the board itself stays
			// until release() is called.
			_cbDone(this);
			_cbDone = null;
		}
	}
	private	void	_control_DONE()
	{
	}
	
	
	
	/**
	 * ファンファーレを鳴らす.
	 * @param	seType
	 * @param	bStopBgm
	 */
	private	void	_playMe(int seType, bool bStopBgm)
	{
		// Resets the SE flags so SE_WAIT reflects only this call; an unknown type asserts and
		// plays nothing.
		_seWaitFrameCount	= 0;
		_bSePlayCall		= false;

		if (seType == SE_TYPE_NONE) {
			
		} else if (seType == SE_TYPE_CLEAR) {
			AsSoundManager.getInstance().playMe(AsSoundManager.MeId.BGM_GETHOSYO_FANFA, 1.0f, bStopBgm);
			_bSePlayCall	= true;
			_bMeJustEnd		= true;
			
		} else if (seType == SE_TYPE_ACCEPT) {
			AsSoundManager.getInstance().playMe(AsSoundManager.MeId.BGM_GETITEM_FANFA, 1.0f, bStopBgm);
			_bSePlayCall	= true;
			_bMeJustEnd		= true;
			
		} else {
			DebugUtil.assert(false, "QuestDetailWindow.as:828");
		}
	}
	
	
	/**
	 * タッチコールバック追加.
	 */
	private	void	_addMouseCallback()
	{
		// マウスコールバック
		// 登録する.
		if (!_bAddMouseCallback) {
			// Registers once with InputManager and remembers that it did, so _delMouseCallback can
			// unregister; the click flag is cleared on every call.
			_bAddMouseCallback = true;
			InputManager.getInstance().addMouseCallback(this, 0, null, _cbMouseClick, null, null, 0);
		}
		
		_bScreenClick		= false;
	}
	
	
	/**
	 * タッチコールバック削除.
	 */
	private	void	_delMouseCallback()
	{
		// マウスコールバック
		// 登録解除する.
		if (_bAddMouseCallback) {
			_bAddMouseCallback				= false;
			InputManager.getInstance().delMouseCallback(this);
		}
	}

	
	/**
	 * 画面タッチ.
	 * @param	cevent
	 * @return	true=入力遮断.
	 */
	private	bool	_cbMouseClick(CEvent cevent)
	{
		// Plays a click sound, marks the click for the key-wait phases and returns false, which
		// under the header's convention lets input continue.
		bool	bInputContinuty = true;
		
		// SEを鳴らす
		AsSoundManager.getInstance().playSe(SE.SYS_92);
		
		// クリックフラグを立てる
		_bScreenClick = true;
		
		return !bInputContinuty;
	}
};
