/**
* チーム作成画面
* ANNIVERSARY か FREEチャレンジが出来るチームかFRIENDのみチームかの判定なし
* サーバーからはじかれたら報告する
*/
using System.Collections;
using UnityEngine;

using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

using Sprite = pumpkin.display.Sprite;

/// <summary>
/// Runs as a phase machine. _setPhase runs a one-time entry action for the new phase, and
/// control(), called each frame, polls that phase's sub-window until it finishes. Most dialogs end
/// through the character message phase, whose _nextPhase or tutorial callback picks the next phase.
/// </summary>
public class TeamCreateTeamWindow : ITeamWindowComponent
{
	//ウィンドウフェイズ
	private enum PHASE_NUMBER
	{
		/// <summary>
		/// _phase starts at this value (0). Loading also parks here while the open animation plays,
		/// until _cbOpenInStayOut moves on.
		/// </summary>
		PHASE_NONE = 0,
		PHASE_LOADING,
		PHASE_FREE,
		PHASE_INPUT,
		PHASE_TEAM_NAME_CHECK,
		PHASE_INTRODUCTION,
		PHASE_CHANGE_STATUS,
		PHASE_RECIVE,
		PHASE_MESSAGE,
		PHASE_CLOSE,
		PHASE_END,
	};
	//ボタンID	
	private const int		BUTTON_CHANGE_NAME = 1;		// チーム名
	private const int		BUTTON_CHANGE_STATUS_OK = 2;	// ステータスオープン
	private const int		BUTTON_CHANGE_STATUS_NG = 3;	// ステータスクローズ
	private const int		BUTTON_CHANGE_PASSWARD = 4;	// パスワード変更
	private const int		BUTTON_CHANGE_SLOGAN = 5;	// スローガンの変更
	private const int		BUTTON_CHANGE_INTRODUCTION = 6;	// あいさつ文変更
	//文言
	private const int		DEFAULT_SLOGAN = 0;	// デフォルトスローガンの設定

	//チュートリアルID
	private enum TUTORIAL_NUMBER
	{
		TEAM_NONE = 0,
		TEAM_NAME,				//チーム名入力
		TEAM_SLOGAN,			//スローガン選択	
		TEAM_STATUS,			//あいさつ入力
		END,
	}

	private const string CHARA_WND_PATH = "Event/Chr/Hand.swf";

	//表示順番制御
	private Sprite			_baseSpr;
	private Sprite			_popSpr;

	//フェイズ
	private int				_phase;
	//削除フラグ
	public bool			m_bClosed {get{return (m_bEnd);}}	// クローズフラグ
	/// <summary>
	/// Cached result of _checkTeamData. The decide button is enabled only while this is true, so it
	/// is recomputed after every name, status or password change.
	/// </summary>
	private bool			_bDecide;

	//チュートリアルモード
	private int				_tutorialId;	// チュートリアルでの現在の処理状態

	//メインデータ
	private MovieClip		_baseMc;
	private InStayOutClip	_isoMc;

	/// <summary>
	/// The five edit and filter buttons created in _setInit; null before that and after release.
	/// </summary>
	private ArrayList		_aButton;	// ボタンリスト
	/// <summary>
	/// The m_id of the button that started the current edit, which _phaseInput and _controlInput
	/// branch on. _setMessageOpen also overwrites it with its first argument.
	/// </summary>
	private int				_changeType;// 現在の変更タイプ

	/// <summary>
	/// Set only by the server success callback; exposed as m_bCreateTeam.
	/// </summary>
	private bool			_bRecive;		// チーム組めたかフラグ

	/// <summary>
	/// When true, _setEnable enables only the button for the current _tutorialId step. Several
	/// handlers then show guidance messages instead of returning straight to PHASE_FREE.
	/// </summary>
	private bool			_bTutorial;	// チュートリアルチーム作成フラグ

	//操作管理コントロール
	private ButtonBase		_backBtn;	// 戻るボタン
	private ButtonBase		_decideBtn;	// 決定する

	private PngImageLoader	_image;	// チーム画像
	private TeamInputSimple		_inputSimple;	// パスワード/名前
	private TeamInputComment	_inputComment;	// 紹介文
	private PngImageLoader		_icon;	// プロフィールアイコン

	/** サーバーエラー通知クラス */
	protected TeamReceiveErrorNotifier _errorNotifier = null;
	//セレクト画面
	private TeamSloganChangeWindow	_sloganWindow;	// チームスローガン変更ウィンドウ
	private CharaWnd			_charaWnd;	// キャラクターウィンドウ
	private WindowYesNoWindow	_ynWnd;	// ウィンドウ確認画面
	//キー操作
	private ZnCallback.DefaultCallback	_cbTutorialWarning;	// チーム名入力を促すメッセージ終了後のCB
	private AndroidBackKey		_backkey; //端末の戻るキー操作
	//メッセージデータ
	private int			_messageId;			// 現在表示している言語ID
	/// <summary>
	/// The phase _controlMessage enters once the character window closes, unless a tutorial
	/// callback is pending.
	/// </summary>
	private int			_nextPhase;			// メッセージ後のフェイズ

	//変更データ
	private string		_teamName;	// チーム名
	private string		_introduction;	// チーム紹介文
	private int			_frameId;	// チームの画像番号
	/// <summary>
	/// _checkTeamData requires a password only for status 2. Status 0 and status 2 each light one
	/// filter check icon.
	/// </summary>
	private int			_statusId;	// 加入許可そんたす
	private string		_passward;	// チームパスワード
	private int			_sloganId;	// スローガンの指定
	//--------------------初期化破棄-----------------------//
	//--------------------初期化破棄-----------------------//
	public TeamCreateTeamWindow(DisplayObjectContainer parent,DisplayObjectContainer windowParent,MovieClip backBtnMc)
	{
		//ベースの作成
		_baseSpr = new Sprite();
		// The form goes under parent; input dialogs, the slogan list and the character window go
		// under windowParent via _popSpr, so they draw above it.
		_popSpr	 = new Sprite();
		
		parent.addChild(_baseSpr);
		windowParent.addChild(_popSpr);

		//戻るボタン
		_backBtn = new ButtonBase(backBtnMc, _cbClickBackBtn);
		ButtonManager.getInstance().addButton(_backBtn);
		// Stays disabled until the window reaches PHASE_FREE and _setEnable(true) runs.
		_backBtn.enable(false);

		//端末の戻るキー登録
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);
		
		//教育用のウィンドウのためコンテンツの再ダウンロードがかかるため、読み込んでおく
		ResourceManager.getInstance().load(CHARA_WND_PATH);

		//オープン
		open();
	}

	//メソッド
	public void open()
	{
		// _phase starts at 0, so this passes the same-phase guard. LOADING has no entry action;
		// _controlLoading polls it each frame.
		_setPhase ((int)PHASE_NUMBER.PHASE_LOADING);
	}

	/// <summary>
	/// Unregisters buttons from ButtonManager, releases loaders and sub-windows, and detaches the
	/// sprites. Each field is nulled, so a second call skips it.
	/// </summary>
	public void release()
	{	
		//ボタン系解除
		if ( _aButton != null )
		{
			foreach(ButtonBase obj in _aButton)
			{
				ButtonManager.getInstance().delButton(obj);
			}
		}
		_aButton = null;
		//戻るボタン解放
		if ( _backBtn != null )
		{
			ButtonManager.getInstance().delButton(_backBtn);
		} 
		_backBtn = null;
		//決定するボタン
		if ( _decideBtn != null )
		{
			ButtonManager.getInstance().delButton(_decideBtn);
		} 
		_decideBtn = null;
		//チーム画像系解放
		if ( _image != null )
		{
			_image.release();
		} 
		_image = null;
		//スローガンウィンドウ削除
		if (_sloganWindow != null)
		{
			_sloganWindow.release();
		}
		_sloganWindow = null;
		//テキスト入力削除
		if ( _inputComment != null )
		{
			_inputComment.release();
		} 
		_inputComment = null;
		//アイコン解放
		if ( _icon != null )
		{
			_icon.release();
		} 
		_icon = null;
		//サーバーエラーの解放
		if( _errorNotifier != null )
		{
			_errorNotifier.release();
		}
		_errorNotifier = null;
		//表示アニメデータ削除
		if (_isoMc != null)
		{
			_isoMc.release();
		}
		_isoMc = null;
		//削除
		if ( _baseMc != null && _baseMc.parent != null )
		{
			// _baseMc is a child of _baseSpr and is detached before the sprite itself.
			_baseMc.parent.removeChild(_baseMc);
		} 
		_baseMc = null;
		//削除
		if ( null != _baseSpr && _baseSpr.parent != null )
		{
			_baseSpr.parent.removeChild(_baseSpr);
		} 
		_baseSpr = null;
		//削除
		if ( null != _popSpr && _popSpr.parent != null )
		{
			_popSpr.parent.removeChild(_popSpr);
		} 
		_popSpr = null;
		//バックキー監視破棄
		if( _backkey != null )
		{
			_backkey.release();
			_backkey = null;
		}
	}

	//--------------------更新関連-----------------------//
	//--------------------更新関連-----------------------//
	public void control()
	{
		// In FREE, button callbacks drive the changes. In RECIVE, CLOSE, END and NONE, only
		// callbacks move the phase on.
		switch(_phase)
		{
		case (int)PHASE_NUMBER.PHASE_LOADING:	// ローディング中 
			_controlLoading();
		break;
		case (int)PHASE_NUMBER.PHASE_INPUT:	// テキスト入力
			_controlInput();
		break;
		case (int)PHASE_NUMBER.PHASE_TEAM_NAME_CHECK: // チーム名確認 
			_controlTeamNameCheck();
		break;
		case (int)PHASE_NUMBER.PHASE_INTRODUCTION: // チーム紹介文確認 
			_controlInputIntroduction();
		break;
		case (int)PHASE_NUMBER.PHASE_CHANGE_STATUS:	// スローガン変更
			_controlChangeStatus();
		break;
		case (int)PHASE_NUMBER.PHASE_MESSAGE:	// キャラクターメッセージ表示
			_controlMessage();
		break;
		}
		// These run every frame in any phase, so server-result dialogs and character messages keep
		// animating while the phase waits on them.
		if (_sloganWindow != null)
		{
			_sloganWindow.control();
		}

		//サーバーエラーのコントロール
		if( _errorNotifier != null )
		{
			_errorNotifier.control();
		}

		//キャラウィンドウのコントロール
		if ( _charaWnd != null )
		{
			_charaWnd.control();
		}
	}

	//--------------------入力制御-----------------------//
	//--------------------入力制御-----------------------//
	/** 削除 */
	public void close()
	{
		//フリー時意外で送られてきたら
		if( _phase != (int)PHASE_NUMBER.PHASE_FREE )
		{
			//処理構えない
			return;
		}

		// The phase check comes first, which also keeps _isoMc from being read before _setInit
		// creates it.
		if( !_isoMc.m_bStay )
		{
			//処理構えない
			return;
		}

		_setPhase((int)PHASE_NUMBER.PHASE_CLOSE);
	}

	public void enable(bool bEnable)
	{
		_setEnable(bEnable);
	}

	/** 終了 */
	public bool m_bEnd
	{
		get{return ((int)PHASE_NUMBER.PHASE_END == _phase);}
	}

	//チーム作成できたかのフラグ
	public bool m_bCreateTeam
	{
		get{return (_bRecive);}
	}


	//--------------------フェイズ-----------------------//
	//--------------------フェイズ-----------------------//
	private void _setPhase(int phase)
	{
		// Re-entering the current phase does nothing, so entry actions never run twice in a row.
		// _setMessageOpen works around this for back-to-back messages.
		if( _phase == phase )
		{
			return;
		}
		
		//現在のフェイズ	
		_phase = phase;
		
		//次のフェイズセット
		switch(_phase)
		{
		case (int)PHASE_NUMBER.PHASE_FREE:	// 操作受付
			_phaseMain();
			break;
		case (int)PHASE_NUMBER.PHASE_INPUT:		// テキスト入力
			_phaseInput();
			break;
		case (int)PHASE_NUMBER.PHASE_TEAM_NAME_CHECK:	// チーム名チェック
			_phaseTeamNameCheck();
			break;
		case (int)PHASE_NUMBER.PHASE_INTRODUCTION:	// 紹介文入力
			_phaseInputIntroduction();
			break;
		case (int)PHASE_NUMBER.PHASE_CHANGE_STATUS:		// 加入許可状態
			_phaseChnageStatus();
			break;
		case (int)PHASE_NUMBER.PHASE_RECIVE:	// 送受信
			_phaseCreateRecive();
			break;
		case (int)PHASE_NUMBER.PHASE_MESSAGE:	// メッセージ表示
			_phaseMessage();
			break;
		case (int)PHASE_NUMBER.PHASE_CLOSE:	// 表示終了
			_phaseClose();
			break;
		}
	}

	//--------------------呼び出し処理-----------------------//
	//ローディング完了
	private void _controlLoading()
	{
		// _setInit builds a CharaWnd, so it waits until the resource preloaded by the constructor
		// is available.
		if(	!ResourceManager.getInstance().isLoaded(CHARA_WND_PATH) )
		{
			return;
		}
		//必要な素材のダウンロードが完了したら初期化呼び出し
		_setInit();

		//開く演出
		_isoMc.startIn(_cbOpenInStayOut, false);

		// Parks in NONE so control() does nothing during the open animation.
		_setPhase((int)PHASE_NUMBER.PHASE_NONE);
	}

	//メインフェイズ
	private void _phaseMain()
	{
		// Entering FREE is what re-enables the buttons after any dialog.
		_setEnable(true);
	}

	//テキスト入力
	private void _phaseInput()
	{
		// Any change type other than name or password opens the input with empty text and an input type
		// of 0.
		string		text	= string.Empty;
		int			inputType	= 0;
		if ( _changeType == BUTTON_CHANGE_NAME )
		{
			text	= _teamName;
			inputType	= 0;
		}

		// Password edits start from the stored password with input type 3. A third button id would
		// keep the empty defaults.
		if ( _changeType == BUTTON_CHANGE_PASSWARD )
		{
			text	= _passward;
			inputType	= 3;
		}

		// _controlInput polls this instance and releases it on every exit path before changing
		// phase.
		_inputSimple = new TeamInputSimple(_popSpr, inputType, text);
	}

	private void _controlInput()
	{
		if ( _inputSimple != null )
		{
			_inputSimple.control();
			if ( _inputSimple.m_bEnd )
			{
				if ( _inputSimple.m_bCancel )
				{
					// Cancel keeps the old value. In the tutorial, cancel repeats the name prompt
					// 2222 instead of quietly returning.
					_inputSimple.release();
					_inputSimple = null;
					
					// チュートリアル中はキャンセル不可
					if( _bTutorial )
					{
						_setMessageOpen( 1, 2222, (int)PHASE_NUMBER.PHASE_FREE ); // まだチーム名がらんの
					}
					else
					{
						//フリーに戻る
						_setPhase((int)PHASE_NUMBER.PHASE_FREE);
					}
				}
				else
				{
					//全角に変換する
					string	setText = ZnUtils.str2zenkaku( _inputSimple.m_setText );

					//チーム名チェック
					if ( _changeType == BUTTON_CHANGE_NAME )
					{
						// The name is checked after full-width conversion. If rejected, _teamName
						// is unchanged, message 2224 shows, and _cbWarningTeamName runs next in
						// the tutorial.
						if( TeamUtils.isTeamName( setText ) == true )
						{
							//テキスト反映
							_teamName = setText;
							_setText(_baseMc.getChildByTree("windowMc.textMc.textTeamNameDt"), _teamName);
						}
						else
						{
							// チーム名が不正
							_inputSimple.release();
							_inputSimple = null;
							_setMessageOpen( 1, 2224, (int)PHASE_NUMBER.PHASE_FREE, _cbWarningTeamName );
							return;
						}
					}
					//ステータス変更
					if ( _changeType == BUTTON_CHANGE_PASSWARD )
					{
						//テキスト反映（4桁数字チェック）
						if( TeamUtils.isTeamPassword(_inputSimple.m_setText) == true )
						{
							_passward		= setText;
							//テキスト反映
							_setText(_baseMc.getChildByTree("windowMc.passwordMc.textDt"),_passward);
							// パスワードを設定したらオープンが正解
							_statusId = 2;
							_setSelectFilterIcon();
						}
						else
						{
							// パスワードが4桁の数値ではない
							_inputSimple.release();
							_inputSimple = null;
							// A rejected password keeps the previous password and status.
							_setMessageOpen( -1, 2230, (int)PHASE_NUMBER.PHASE_FREE );
							return;
						}
					}

					// 決定には数値とテキストが入っていたらOK
					_bDecide = _checkTeamData();

					_inputSimple.release();
					_inputSimple = null;
					if ( _bTutorial )
					{
						// チュートリアル中はチーム名の確認へ
						_setPhase((int)PHASE_NUMBER.PHASE_TEAM_NAME_CHECK);
					}
					else
					{
						//フリーに戻る
						_setPhase((int)PHASE_NUMBER.PHASE_FREE);
					}
				}
			}
		}
	}

	//テキスト入力
	private void _phaseInputIntroduction()
	{
		_inputComment = new TeamInputComment( _popSpr, _introduction );
	}
	
	private void _controlInputIntroduction()
	{
		if ( _inputComment != null )
		{
			_inputComment.control();
			if ( _inputComment.m_bEnd )
			{
				if ( !_inputComment.m_bCancel )
				{
					// 全角スペースでは通らないようにする
					if ( _inputComment.m_setText != null && _inputComment.m_setText.Length > 0 && _inputComment.m_setText.Substring(0,1).Trim().Length > 0 )
					{
						//テキスト反映
						_introduction = _inputComment.m_setText;
						// _introduction keeps the whole input; only the label shows the
						// checkTextLength(…, 15, 2) result.
						_setText(_baseMc.getChildByTree("windowMc.CommentMc.textDt"), TeamUtils.checkTextLength(_introduction, 15, 2));
					}
					else
					{
						// 空かスペース
						_inputComment.release();
						_inputComment = null;
						_setMessageOpen( -1, 2358, (int)PHASE_NUMBER.PHASE_FREE );
						return;
					}
				}
				// A cancel also lands here, leaving _introduction unchanged.
				_inputComment.release();
				_inputComment = null;
				//フリーに戻る
				_setPhase((int)PHASE_NUMBER.PHASE_FREE);
			}
		}
	}

	//確認画面表示
	private void _phaseTeamNameCheck( )
	{
		//ウィンドウを開いているときはイベント動作の制御
		_setEnable(false);

		// チーム名を確認する
		_ynWnd = new WindowYesNoWindow ( new WindowYesNoWindowConfig().
		            addParent(_popSpr).
		            addYesNoButton(WindowYesNoWindow.YES_NO.WYW_YES, WindowYesNoWindow.YES_NO.WYW_NO).
		            addAutoClose( false ).
		            addClickedCallback (_cbCheckMessageDecide).
		            addTexts(new string[]{ _teamName} )
		);

		//キャラウィンドウにメッセージ表示
		_charaWnd.setMessageId( 2223, 0, null );
	}

	// チーム名確認の監視
	private void _controlTeamNameCheck()
	{
		if( _ynWnd != null )
		{
			// The yes/no window was built with auto-close off. _cbCheckMessageDecide closes it,
			// and this poll then reads the answer once m_bClosed is set.
			_ynWnd.control();

			//終了
			if ( _ynWnd.m_bClosed )
			{
				// Yes advances the tutorial step through _getNextPhase; No repeats the name prompt
				// and returns to FREE.
				if( _ynWnd.m_bWasYes )
				{
					// チーム作成でいいよ
					_setMessageOpen( 1, 2228, _getNextPhase() );
				}
				else
				{
					// チーム作成しない
					_setMessageOpen( 1, 2222, (int)PHASE_NUMBER.PHASE_FREE );
				}
				// Released after the message is queued, so the answer is read before the window
				// goes away.
				_ynWnd.release();
				_ynWnd = null;
			}
		}
	}

	//加入許可状態フェイズ
	private void _phaseChnageStatus()
	{
		_setEnable(false);

		// The list opens with the current _sloganId preselected.
		_sloganWindow = new TeamSloganChangeWindow(_popSpr, _sloganId);

		//操作状態に移行
		_sloganWindow.open();

		//変更状態に入った
		_changeType = BUTTON_CHANGE_SLOGAN;

		// Registered in the move slot so _cbCloseSlogan can close the list when the cursor leaves
		// it. _controlChangeStatus removes it on both exit paths.
		InputManager.getInstance().addMouseCallback
		(
			this, 
			0, 
			null,  // down
			_cbCloseSlogan,// move
			null, // up
			null // leave
		);
	}
	
	private void _controlChangeStatus()
	{
		if (_sloganWindow != null)
		{
			//選択完了状態１
			if (_sloganWindow.m_bClosed)
			{
				InputManager.getInstance().delMouseCallback( this );

				//まだ決定がなされていない間は、実行しない
				if (!_sloganWindow.m_bSelected)
				{
					//解放するだけ
					_sloganWindow.release();
					_sloganWindow = null;

					// クローズして報告 
					if ( _bTutorial )
					{
						// スローガンを選んでください
						_setMessageOpen( 5, 2228, (int)PHASE_NUMBER.PHASE_FREE );
					}
					else
					{
						_setPhase((int)PHASE_NUMBER.PHASE_FREE);
					}
					return;
				}
				
				{
					bool	bChange = false;
					// Re-picking the same slogan is not a change, so an introduction typed earlier
					// survives.
					if( _sloganId != _sloganWindow.m_selectId )
					{
						bChange = true;
					}
					_sloganId = _sloganWindow.m_selectId;

					//選択テキスト反映
					_setText(_baseMc.getChildByTree("windowMc.textMc.textSloganDt"), TeamUtils.getSloganTypeString(_sloganId));

					// 決定 OK
					_bDecide = _checkTeamData();

					if( bChange )
					{
						// スローガンの変更があったら
						_introduction = TeamUtils.checkTextLength( _getDefaultTeamCommentBySlogan(), 15, 2 );
						//テキスト反映
						_setText(_baseMc.getChildByTree("windowMc.CommentMc.textDt"), _introduction);
					
					}
				}
				
				//解放する
				_sloganWindow.release();
				_sloganWindow = null;

				// クローズして報告 
				if ( _bTutorial )
				{
					//チーム名を選択しました
					_setMessageOpen( -1, 2229, _getNextPhase() );
				}
				else
				{
					_setPhase((int)PHASE_NUMBER.PHASE_FREE);
				}
			}
		}
		else
		{
			// Without a slogan window there is nothing to wait for: drop the callback and return
			// to FREE.
			InputManager.getInstance().delMouseCallback( this );
			_setPhase((int)PHASE_NUMBER.PHASE_FREE);
		}
	}

	private bool _cbCloseSlogan(CEvent e)
	{
		if( _sloganWindow != null && _sloganWindow.m_display != null )
		{
			DisplayObject obj = _sloganWindow.m_display;

			AsPoint mousePos = TargetCursor.getInstance().m_cursorPos;
			
			
			// Bounds are taken in stage coordinates to match the cursor position read from
			// TargetCursor.
			Rectangle rect = obj.getBounds(obj.stage);
			
			//押された場所がリストの内部じゃなかったら閉じる
			if ( !rect.contains( mousePos.x, mousePos.y ) )
			{
				_sloganWindow.close();
			}
		}
		// Returns false on every call.
		return false;
	}
	

	//送受信
	private void _phaseCreateRecive(  )
	{
		// Sends all six form values. The phase then stays RECIVE until _cbCreateRecive fires.
		// _cbDecideBtn acts only in FREE, so no second request is sent meanwhile.
		NetMediator.getInstance().request(new NetTaskTeamCreate(_cbCreateRecive,_teamName,_introduction, _statusId,_passward,_sloganId) );
	}

	//チーム作成受信
	private void _cbCreateRecive( NetResult ret )
	{
		//返り値確認
		int result = AScomp.toInt( (object)ret.data[(object)"result"]);

		//エラー応答
		_errorNotifier = new TeamReceiveErrorNotifier( result, _popSpr, _cbNotifySuccess, _cbNotifyError,false);
	}

	// 成功して閉じた時に
	protected void _cbNotifySuccess()
	{
		//解放
		_errorNotifier.release();
		// Dropped before the message so control() stops driving the finished notifier. The message
		// then leads to PHASE_CLOSE.
		_errorNotifier = null;

		//受付成功
		_bRecive = true;

		//メッセージ表示
		_setMessageOpen( -1, 2231, (int)PHASE_NUMBER.PHASE_CLOSE );
	}

	/// <summary>
	/// On an error the form returns to FREE with every entered value kept, so the user can edit and
	/// decide again. The result code is not used here.
	/// </summary>
	protected void _cbNotifyError( int result )
	{
		//解放
		_errorNotifier.release();
		_errorNotifier = null;

		_setPhase((int)PHASE_NUMBER.PHASE_FREE);
	}

	//--------------------メッセージ-----------------------//
	//--------------------メッセージ-----------------------//
	//メッセージを開く
	private void _setMessageOpen(  int changeType, int msgId, int nextPhase, ZnCallback.DefaultCallback cbTutorial = null)
	{
		// メッセージ表示中に呼ばれても再度メッセージフェイズに入れるようにする
		if (_phase == (int)PHASE_NUMBER.PHASE_MESSAGE)
		{
			// -1 matches no phase, so the _setPhase(PHASE_MESSAGE) below passes the same-phase
			// guard and _phaseMessage shows the new text.
			_phase = -1;
		}

		if( _bTutorial )
		{
			// Outside the tutorial the callback argument is dropped. Inside it, a null argument
			// clears a callback left by an earlier message.
			_cbTutorialWarning = cbTutorial;
		}
		// 更新タイプ
		_changeType = changeType;
		// メッセージ
		_setMessage(msgId,nextPhase);

		// The message id and next phase must be stored before this call, because _phaseMessage
		// reads them right away.
		_setPhase((int)PHASE_NUMBER.PHASE_MESSAGE);
	}

	//メッセージのセット
	private void _setMessage(int  msgId,int nextPhase = (int)PHASE_NUMBER.PHASE_FREE)
	{
		_messageId 		= msgId;
		_nextPhase		= nextPhase;
	}




	//メッセージフェイズ
	private void _phaseMessage()
	{
		//ウィンドウを開いているときはイベント動作の制御
		_setEnable(false);

		// A /teamName/ placeholder in the message is replaced with the name current at display
		// time.
		string	msg = MessageManager.getInstance().getMessage(_messageId);
		msg = msg.Replace("/teamName/",_teamName);
		// The window closes itself when the message finishes; _controlMessage detects this through
		// isClosed.
		_charaWnd.setMessage( new ArrayList(new string[]{msg}) , CharaWnd.CHAR_TYPE.HAND , delegate(CharaWnd wnd)
		{
			_charaWnd.close(null);
		}, false);
	}
	
	//メッセージの監視
	private void _controlMessage()
	{
		// A pending tutorial callback takes over the transition entirely, and _nextPhase is not
		// used here.
		if( _charaWnd.isClosed() )
		{
			if( _cbTutorialWarning != null )
			{
                _cbTutorialWarning();
			}
			else
			{
				_setPhase( _nextPhase );
			}
		}
	}

	//--------------------終了-----------------------//
	//--------------------終了-----------------------//
	//終了フェイズ
	private void _phaseClose()
	{
		// Input is disabled first so no button fires during the close animation. _cbCloseInStayOut
		// then sets PHASE_END, which m_bEnd reports.
		enable( false );
		//閉じる演出
		_isoMc.startOut(_cbCloseInStayOut, false);
	}

	//--------------------データ設定-----------------------//
	//--------------------データ設定-----------------------//
	//初期化
	private void _setInit()
	{
		// At END, _getNextPhase's switch matches no case, so tutorial steps do not advance from
		// here.
		_tutorialId = (int)TUTORIAL_NUMBER.END;

		//メインのMCを作成して設置 
		_baseMc = ResourceManager.getInstance().createResource("teamMakeMc",  "Team/UI_team.swf");
		_baseSpr.addChild(_baseMc);

		//表示用データ作成
		_isoMc = new InStayOutClip(_baseMc,false);

		// Every button added here is enabled and disabled together by _setEnable, and removed from
		// ButtonManager in release.
		_aButton = new ArrayList();

		//ボタン系制御
		ButtonBase		tmpButton	= null;
		//チーム名変更
		tmpButton = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowMc.change1Btn") , _cbChangeButton );
		// ボタンテキストの生成
		TextControl.setIdText	( tmpButton.movie.getChildByTree("textMc.textDt") , 2204 ); 
		//ボタン状態
		tmpButton.setId( BUTTON_CHANGE_NAME );
		//リストに追加
		_aButton.Add(tmpButton);

		//スローガン変更
		tmpButton = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowMc.change2Btn") , _cbChangeButton );
		// ボタンテキストの生成
		TextControl.setIdText	( tmpButton.movie.getChildByTree("textMc.textDt") , 2205 ); 
		//ボタン状態
		tmpButton.setId( BUTTON_CHANGE_SLOGAN );
		//リストに追加
		_aButton.Add(tmpButton);

		//加入許可状態_CLOSE
		tmpButton = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowMc.filter1Btn") , _cbFilterBtn );
		// This filter goes to _cbFilterBtn and sets status 0 directly.
		TextControl.setIdText( tmpButton.movie.getChildByTree("textMc.textDt") , 2137 );
		//ボタン状態
		tmpButton.setId( BUTTON_CHANGE_STATUS_OK );
		//リストに追加
		_aButton.Add(tmpButton);
		
		//加入許可状態_OPEN（合言葉入力）
		tmpButton = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowMc.filter2Btn") , _cbChangeButton );
		// This filter goes to _cbChangeButton with the password id, so choosing it opens password
		// input. Status becomes 2 only after a valid password.
		TextControl.setIdText( tmpButton.movie.getChildByTree("textMc.textDt") , 2138 );
		//ボタン状態
		tmpButton.setId( BUTTON_CHANGE_PASSWARD );
		//リストに追加
		_aButton.Add(tmpButton);

		//紹介文変更
		tmpButton = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowMc.change3Btn") , _cbChangeButton );
		//テキスト
		TextControl.setIdText( tmpButton.movie.getChildByTree("textMc.textDt") , 2185 ); 
		// ボタン状態
		tmpButton.setId( BUTTON_CHANGE_INTRODUCTION );
		//リストに追加
		_aButton.Add(tmpButton);


		// Its enabled state is decided in _setEnable from _bDecide.
		_decideBtn = ButtonManager.getInstance().createButton( _baseMc.getChildByTree("windowMc.decideBtn") , _cbDecideBtn );
		TextControl.setIdText( _decideBtn.movie.getChildByTree("textMc.textDt") , 9 );

		// タイトル
		TextControl.setIdText( _baseMc.getChildByTree("windowMc.titleMc.textDt") , 2183 );
		// チーム名、目的の説明
		TextControl.setIdText( _baseMc.getChildByTree("windowMc.textMc.titleTeamNameDt") , 2148 );
		TextControl.setIdText( _baseMc.getChildByTree("windowMc.textMc.titleSloganDt") , 2153 );
		// 合言葉と決意表明
		TextControl.setIdText( _baseMc.getChildByTree("windowMc.passwordCaptionMc.textDt") , 2219 );
		TextControl.setIdText( _baseMc.getChildByTree("windowMc.commentCaptionMc.textDt") , 2220 );

		//招待状指定文入力
		TextControl.setIdText( _baseMc.getChildByTree("windowMc.inviteCommentTitleMc.textDt") , 2221 );
		
		//プロフィール画像データ取得
		CharacterIconBase		tmpIcon	= CharacterIconTable.GetCharacterIcon( ProfileSystem.m_profileUser.m_characterIconId );

		//アイコン初期化
		if ( tmpIcon != null )
		{
			//取得してきてロード
			_icon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + tmpIcon.m_fileName);
			//代表画像に管理
			DisplayObjectContainer	congtainer	= _baseMc.getChildByTree("windowMc.monsNullMc") as DisplayObjectContainer;
			// The icon is added only when the profile's icon id resolves.
			congtainer.addChild(_icon);
		}

		//ウィンドウの登録(キャラウィンドウは"m_windowParent.mc_window"下に表示)
		_charaWnd = new CharaWnd(CharaWnd.CHAR_TYPE.NONE,ROYAL_HAND.SMALL,null);
		// Anchored on _popSpr so speech bubbles draw above the form.
		_charaWnd.setParentAndPos( _popSpr, new AsPoint(CharaWnd.LARGE_R_CENTER_W,576 - 8)  ); // 吹き出しの座標を調整する
		
		// ボタン類の押下受付制御
		_setEnable( false );

		//デフォルト入力	

		// チーム名は入力済み（先頭７文字＋「チーム」）
		string					defText	=  ProfileSystem.m_profileUser.m_name.Clone() as string;
		// Keeps up to 7 leading characters before the チーム suffix. Example: a 10-character name
		// keeps 7; a 3-character name keeps all 3.
		int 					nameLen		= Mathf.Min( defText.Length , 7 );
		this._teamName		= defText.Substring( 0 , nameLen )  + "チーム";
		//スローガンデフォルト入力
		defText			= TeamUtils.checkTextLength(_getDefaultTeamCommentBySlogan(), 15, 2);
		// デフォルトは入力済み（スローガンから持ってくる）
		this._introduction	= defText;
		//加入許可状態初期化
		this._statusId			= 0;
		//パスワード初期化
		this._passward			= string.Empty;
		//スローガン初期化
		this._sloganId			= DEFAULT_SLOGAN;

		// Labels are filled after the fields so the form opens showing the defaults.
		_setText(_baseMc.getChildByTree("windowMc.textMc.textTeamNameDt"), _teamName);
		_setText(_baseMc.getChildByTree("windowMc.textMc.textSloganDt"), TeamUtils.getSloganTypeString(_sloganId));
		_setText(_baseMc.getChildByTree("windowMc.CommentMc.textDt"), TeamUtils.checkTextLength(_introduction, 15, 2));

		//決定できるかチェック
		_bDecide	= _checkTeamData();

		// Status 0 lights the first filter icon at start.
		_setSelectFilterIcon();
	}

	// チュートリアル時に次にいくフェイズの変化(_tutorialIdの変化)を設定する
	private int _getNextPhase()
	{
		// In tutorial mode, each call moves _tutorialId one step and leaves tutorial mode after
		// the slogan step. Every path returns PHASE_FREE.
		if( _bTutorial == true )
		{
			switch( _tutorialId )
			{
			case (int)TUTORIAL_NUMBER.TEAM_NONE : // チーム名入力へ
				_tutorialId = (int)TUTORIAL_NUMBER.TEAM_NAME;
				// Entering the name step also preselects the name edit type.
				_changeType = BUTTON_CHANGE_NAME;
				break;
			case (int)TUTORIAL_NUMBER.TEAM_NAME : // チーム名を入力してきたので、一つ次へ
				_tutorialId = (int)TUTORIAL_NUMBER.TEAM_SLOGAN; 
				break;
			case (int)TUTORIAL_NUMBER.TEAM_SLOGAN :
				// After the slogan step, _setEnable falls back to normal rules.
				_bTutorial	= false;
				_tutorialId	= (int)TUTORIAL_NUMBER.END;

				break; 
			}
		}
		return (int)PHASE_NUMBER.PHASE_FREE;
	}

	//ボタンの使用・禁止を設定
	private void _setEnable(bool bEnable)
	{
		//チュートリアル中はウィンドウを開いているときはイベント動作の制御
		if ( _bTutorial )
		{
			// チーム決定ボタン
			if ( _decideBtn != null )
			{
				// In the tutorial, bEnable is ignored for these buttons. Decide stays off, and
				// only the current step's button turns on, only while _phase is FREE. _setPhase
				// stores the phase before _phaseMain calls here.
				_decideBtn.enable(false);
			}
			//ボタン情報
			foreach(ButtonBase btn in _aButton)
			{
				int btnID = btn.m_id;
				//チュートリアルの時は順番がきている状態のボタンのみOK
				if( _phase == (int)PHASE_NUMBER.PHASE_FREE && 
				    ( 
				     (_tutorialId == (int)TUTORIAL_NUMBER.TEAM_NAME && btnID == BUTTON_CHANGE_NAME ) || 
				     (_tutorialId == (int)TUTORIAL_NUMBER.TEAM_SLOGAN && btnID == BUTTON_CHANGE_SLOGAN ) || 
				     (_tutorialId == (int)TUTORIAL_NUMBER.TEAM_STATUS && (btnID == BUTTON_CHANGE_STATUS_OK || btnID == BUTTON_CHANGE_STATUS_NG || btnID == BUTTON_CHANGE_PASSWARD )) 
				     )
				  )
				{
					btn.enable(true);
				}
				else
				{
					btn.enable(false);
				}
			}
		}
		else
		{
			// チーム決定ボタン
			if ( _decideBtn != null )
			{
				// Outside the tutorial, decide needs both bEnable and a valid form.
				_decideBtn.enable(_bDecide && bEnable);
			}
			//ボタン情報
			foreach(ButtonBase btn in _aButton)
			{
				btn.enable(bEnable);
			}

		}


		//戻るボタン
		if ( _backBtn != null )
		{
			// In both modes the back button follows bEnable.
			_backBtn.enable(bEnable);
		}
	}

	// テキストのセット
	private void _setText( DisplayObject textDt , string text )
	{
		TextControl.setText( textDt , text ); 
	}


	//セレクトのアイコン制御
	private void _setSelectFilterIcon( )
	{
		// Status 1 shows neither check icon.
		_baseMc.getChildByTree("windowMc.filter1Btn.checkIconMc").visible = ( _statusId == 0 );
		_baseMc.getChildByTree("windowMc.filter2Btn.checkIconMc").visible = ( _statusId == 2 );
	}

	//データ確認
	private bool _checkTeamData( )
	{
		//名前は必須
		if ( _teamName == string.Empty )
		{
			// Only the name and the status-2 password are required; the introduction and slogan
			// are not checked.
			return false;
		}
		//パスワードはOPEN時にのみ必須
		if ( ( _statusId == 2 ) && ( _passward == string.Empty ) )
		{
			return false;
		}
		return true;
	}

	//入力した数値が入力可能ならTRUE
	private bool _checkInputTextSpace( string text , int maxLength = -1 )
	{
		bool		bCheck	= true;
		//全角スペースで入力していたら作成不可
		if ( text.Length == 0 || text.Substring(0,1).Trim().Length == 0 || ( maxLength != -1 && text.Length != maxLength ) )
		{
			bCheck	= false;
		}
		return bCheck;
	}

	
	//スローガン番号からデフォルトスローガンを取得
	private string _getDefaultTeamCommentBySlogan()
	{
		// A slogan id outside 0 to 5 yields an empty string.
		string		str	= string.Empty;
		// スローガン別	
		switch( _sloganId )
		{
		case 0 :	str = MessageManager.getInstance().getMessage(2213);	break; // みんなで一緒に目指せ走破全エリア	
		case 1 :	str = MessageManager.getInstance().getMessage(2214);		break; // 難易度にこだわれ
		case 2 :	str = MessageManager.getInstance().getMessage(2215);		break; // 探索率をひたすら追い求めろ
		case 3 :	str = MessageManager.getInstance().getMessage(2216);		break; // 鉄道走破数ぶっちぎりナンバーワン
		case 4 :	str = MessageManager.getInstance().getMessage(2217);		break; // スタンプ獲得数トップになっちまえ
		case 5 :	str = MessageManager.getInstance().getMessage(2218);		break; // 撃破モンスタートップを目指せ
		}
		return str;
	}




	//--------------------コールバック---------------------//
	//--------------------コールバック---------------------//
	//--------------------------------
	// 確認画面どちらかのボタンが押されたら
	//--------------------------------
	private void _cbCheckMessageDecide( WindowYesNoWindow ynWnd )
	{
        if ( _ynWnd != null )
		{
			// After this, _controlTeamNameCheck sees m_bClosed on its next poll and reads the
			// answer.
			_ynWnd.close();
		} 
		//キャラウィンドウが開いていたら閉じる
		if (_charaWnd != null && _charaWnd.m_bOpened)
		{
            _charaWnd.close(null);
		}
	}

	//コールバック
	private void _cbOpenInStayOut( InStayOutClip iso )
	{
		//開ききってから始まる
		
		// チーム名を入力してくだされ！
		_setMessageOpen( 1, 2222, _getNextPhase() );
	}

	//コールバック
	private void _cbCloseInStayOut( InStayOutClip iso )
	{
		// m_bEnd and m_bClosed become true only from here.
		_setPhase( (int)PHASE_NUMBER.PHASE_END );
	}

	// チーム名の不足を通知する
	private void _cbWarningTeamName()
	{
		// Runs from _controlMessage after the invalid-name message. In the tutorial, the repeated
		// prompt also clears the stored callback.
		if ( _bTutorial )
		{
			// アンドロイドでエラーが出る原因なので、キャラウィンドウ必須のフェイズを作成
			//チーム名を入力してくだされ！
			_setMessageOpen( 1, 2222, (int)PHASE_NUMBER.PHASE_FREE );
		}
		else
		{
			// Outside the tutorial, it resumes the phase stored with the warning message.
			_setPhase( _nextPhase );
		}
	}

	//ボタン
	private void _cbChangeButton( ButtonBase btn , AsPoint pos )
	{
		//操作禁止
		_setEnable( false );

		//変更状態に入った
		_changeType = btn.m_id;
		
		//スローガン変更状態へ
		if ( _changeType == BUTTON_CHANGE_SLOGAN )
		{
			_setPhase((int)PHASE_NUMBER.PHASE_CHANGE_STATUS);
		}
		else if ( _changeType == BUTTON_CHANGE_INTRODUCTION )
		{
			_setPhase((int)PHASE_NUMBER.PHASE_INTRODUCTION);
		}
		else
		{
			// Name and password buttons both open the text input; _phaseInput picks the starting
			// text and type from _changeType.
			_setPhase((int)PHASE_NUMBER.PHASE_INPUT);
		}
	}

	// フィルタボタン入力
	private void _cbFilterBtn( ButtonBase btn , AsPoint pos )
	{
		//加入許可状態の切り替え
		if ( btn.m_id == BUTTON_CHANGE_STATUS_OK )
		{
			_statusId = 0;
		}
		
		if ( btn.m_id == BUTTON_CHANGE_STATUS_NG )
		{
			// Sets status 1, which needs no password and lights neither icon.
			_statusId = 1;
		}
		//決定できるかチェック
		_bDecide	= _checkTeamData();
		
		// Re-enabled at once because no sub-window was opened.
		_setSelectFilterIcon( );

		//操作再開
		_setEnable( true );
	}

	//ボタン
	private void _cbDecideBtn( ButtonBase btn , AsPoint pos )
	{
		//フリー時意外で送られてきたら
		if( _phase != (int)PHASE_NUMBER.PHASE_FREE )
		{
			//処理構えない
			return;
		}
		//RECIVEへ
		_setPhase(( int)PHASE_NUMBER.PHASE_RECIVE);
	}

	//戻るボタン
	protected void _cbClickBackBtn( ButtonBase btn , AsPoint pos )
	{
		// Acts only in FREE after the open animation; in any other phase close() ignores it.
		close();
	}
}
