/*
 * Runs the camp inn screen as a frame-driven phase machine. Each frame, control calls the current
 * phase's _control method and then ticks the background character, message window and yes/no
 * window, while _setPhase runs a phase's _step method once on entry. After loading, a greeting and
 * stay prompt lead to a yes/no choice. Yes sends the inn request and passes through fade-out,
 * jingle, recovery and fade-in to a closing message; no, or the back button during the choice,
 * goes straight to the checkout message. Both routes reach the close phase, which pops the button
 * layer pushed in start and returns to PHASE_NONE.
 */
using System;
using System.Collections;
using pumpkin.display;

public class InnMenu : CampFacilities
{
	//定数定義
	protected const float _CHAR_X = 792f;		//!< キャラクター基準位置X
	/// <summary>
	/// This frame count is used both for the fade-in after loading and for the fade-out in
	/// _stepClose, so the entry and exit fades last equally long.
	/// </summary>
	protected const int _BACKCHAR_FADE_FRAME = 6;				//!< 背景キャラフェードフレーム

	/// <summary>
	/// _stepJingle loads this into _count, and _controlJingle decrements it each waiting frame. The
	/// move to recovery, however, depends only on the jingle state and _bReceiveStayed.
	/// </summary>
	protected const int _JINGLE_WAIT = 60;		//!< ジングル待ち時間
	/// <summary>
	/// Label suffixes are handed to MessageUtil.createMessageLabelAry. Only the check-in message
	/// after choosing yes uses _CHAR_LABEL_SP.
	/// </summary>
	protected const string _CHAR_LABEL_NORMAL = "_normal";		//!< キャラクターリミットラベル：通常
	protected const string _CHAR_LABEL_SP = "_sp";				//!< キャラクターリミットラベル：特殊

	protected const float _TEXT_FONT_SIZE = 0.75f;              //フォントサイズ

	//フェーズ定義
	protected enum _PHASE : int
	{
		/// <summary>
		/// Initial and final phase. control dispatches nothing here and m_bEnd reports true, so the
		/// owner can tell the screen has finished.
		/// </summary>
		PHASE_NONE = 0,
		PHASE_WAIT = 1,
		PHASE_MESSAGE = 2,
		PHASE_LOADING = 3,
		PHASE_INN_YN = 4,
		PHASE_FADE_OUT = 5,
		PHASE_JINGLE = 6,
		PHASE_FADE_IN = 7,
		PHASE_CHECKOUT = 8,
		PHASE_RECOVERY = 9,
		PHASE_NETWORK_COUNT = 10,
		PHASE_CLOSE = 11,
	}

	//親の情報
	protected DisplayObjectContainer _parent;	//!< 親ディスプレイオブジェクト

	//管理しているディスプレイオブジェクト
	protected Sprite _parentTitle;
	/// <summary>
	/// The four layer sprites are added to _parent in the order back-char, message, yes/no, title,
	/// and release removes exactly these four.
	/// </summary>
	protected Sprite _parentBackChar;			//!< 背景キャラ親基準位置
	protected Sprite _parentMesWnd;				//!< メッセージウィンドウ親基準位置
	protected Sprite _parentYnWnd;				//!< YNウィンドウ親基準位置

	//フェーズ
	protected _PHASE _phase;		//!< フェーズ
	protected MovieClip _titleMc;
	protected ButtonBase _outBtn;

	//YNウィンドウ
	protected WindowYesNoWindow _ynWnd;

	//メッセージ用
	protected int[] _aMsgNoId;			//!< 表示するメッセージの数とメッセージ番号
	/// <summary>
	/// Read by _procEndDispMessage when the current message finishes, and decides where the phase
	/// machine goes next.
	/// </summary>
	protected _PHASE _msgNextPhase;		//!< メッセージ終了後のフェーズ

	/// <summary>
	/// Captured just before the fade-out begins and replayed in _controlFadeIn, so the music that
	/// was playing on entry resumes after the stay.
	/// </summary>
	protected int _playBgm;				//!< 親以外から再生されたBGM

	protected int _count;				//!< カウント

	/// <summary>
	/// Set only by the network reply. The jingle phase cannot finish until this is true, so the
	/// stay result has always arrived before recovery and fade-in.
	/// </summary>
	protected bool _bReceiveStayed;
	protected bool _bStay;              //泊まるか、泊まらないか

	protected MessageWindow2 _messageWindow;

	/// <summary>
	/// Turned off while the yes/no choice and the stay run, and turned back on at fade-in, at
	/// checkout and in release.
	/// </summary>
	protected NewsEnableController _newsEnableController;	// ニュース表示切り替えコントローラ
	/// <summary>
	/// Created once loading finishes and routes the device back key to _outBtn. release frees it
	/// first.
	/// </summary>
	private AndroidBackKey _backkey;

	//コンストラクタ
	public InnMenu(DisplayObjectContainer parent)
	{
		_parent = parent;
		// Starting in PHASE_NONE makes m_bEnd true until start moves the screen to loading.
		_phase = _PHASE.PHASE_NONE;

		_parentBackChar = new Sprite();
		_parentMesWnd = new Sprite();
		_parentYnWnd = new Sprite();
		_parentTitle = new Sprite();
		_parent.addChild(_parentBackChar);
		_parent.addChild(_parentMesWnd);
		_parent.addChild(_parentYnWnd);
		_parent.addChild(_parentTitle);

		// The base-class background character and message window each draw into their own layer
		// sprite created just above.
		_backChar = new BackAndChar(_parentBackChar);
		_mesWnd = new MessageWindow2(_parentMesWnd);

		_bReceiveStayed = false;
		_bStay = false;

		_newsEnableController = new NewsEnableController();
	}
	protected static AsPoint _YN_MENU_POS = new AsPoint(1008, 560);		//!< はい/いいえメニューボタン位置

	//全ての終了処理
	public override void release()
	{
		// Every member is null-checked, so release also works when called before loading finished,
		// when only the constructor's objects exist.
		if (_backkey != null) _backkey.release();
		_backkey = null;

		if (_newsEnableController != null)
		{
			_newsEnableController.enableNews(true);
			_newsEnableController = null;
		}

		if (_messageWindow != null)
		{
			_messageWindow.release();
			_messageWindow = null;
		}

		if (_titleMc != null)
		{
			if (_titleMc.parent != null)
			{
				_titleMc.parent.removeChild(_titleMc);
			}
			_titleMc = null;
		}

		if (_outBtn != null)
		{
			// Unregistered from ButtonManager before being released, so the manager keeps no
			// reference to it.
			ButtonManager.getInstance().delButton(_outBtn, true);
			_outBtn.release();
			_outBtn = null;
		}

		if (_ynWnd != null)
		{
			_ynWnd.release();
			_ynWnd = null;
		}

		if (_mesWnd != null)
		{
			_mesWnd.release();
			_mesWnd = null;
		}

		if (_backChar != null)
		{
			_backChar.release();
			_backChar = null;
		}

		if (_parent != null)
		{
			_parent.removeChild(_parentBackChar);
			_parent.removeChild(_parentMesWnd);
			_parent.removeChild(_parentYnWnd);
			_parent.removeChild(_parentTitle);
		}

		// Removes this object's mouse callbacks from the input manager before the base class
		// releases its own state.
		InputManager.getInstance().delMouseCallback(this);

		//基底へ
		base.release();
	}

	//制御
	public override void control()
	{
		// PHASE_NONE and PHASE_WAIT have no case and do nothing. The child windows tick after the
		// phase logic, and only while they exist, because release and the yes/no callback set them
		// to null.
		switch (_phase)
		{
			case _PHASE.PHASE_MESSAGE: _controlMessage(); break;
			case _PHASE.PHASE_LOADING: _controlLoading(); break;
			case _PHASE.PHASE_INN_YN: _controlInnYn(); break;
			case _PHASE.PHASE_FADE_OUT: _controlFadeOut(); break;
			case _PHASE.PHASE_JINGLE: _controlJingle(); break;
			case _PHASE.PHASE_FADE_IN: _controlFadeIn(); break;
			case _PHASE.PHASE_CHECKOUT: _controlCheckOut(); break;
			case _PHASE.PHASE_RECOVERY: _controlRecovery(); break;
			case _PHASE.PHASE_NETWORK_COUNT: _controlNetworkCount(); break;
			case _PHASE.PHASE_CLOSE: _controlClose(); break;
		}

		if (_backChar != null)
		{
			_backChar.control();	//背景キャラ
		}

		if (_mesWnd != null)
		{
			_mesWnd.control();		//メッセージウィンドウ
		}
		if (_ynWnd != null)
		{
			_ynWnd.control();		//YNウィンドウ
		}

	}

	//開始
	public override void start(AreaCampFacilitiesProfile profFac)
	{
		// The button layer pushed here is popped only in _controlClose, so a started screen must
		// reach PHASE_CLOSE to restore the caller's buttons.
		ButtonManager.getInstance().push();
		_profFac = profFac;

		//フェーズ初期化待ちへ
		_setPhase(_PHASE.PHASE_LOADING);
	}

	//全ての処理を終わったか
	public override bool m_bEnd
	{
		get
		{
			return (_phase == _PHASE.PHASE_NONE);
		}
	}

	//リソースのファイル名一覧を取得
	public static ArrayList getRegistFileNameAry(AreaCampFacilitiesProfile profFac)
	{
		// A null profile yields an empty list. Otherwise the facility's back and character files
		// come first, followed by BackAndChar's own files.
		if (profFac != null)
		{
			ArrayList aRet = new ArrayList(new String[] { profFac.m_backSwf, profFac.m_charSwf });
			aRet.AddRange(BackAndChar.getRegistFileNameArray());
			return aRet;
		}
		else
		{
			return new ArrayList();
		}
	}

	//フェーズ変更
	protected void _setPhase(_PHASE phase)
	{
		// Entry steps run only on a real change, and asking for the current phase again is
		// ignored. For example, a message whose next phase is PHASE_MESSAGE would not restart the
		// display.
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
				case _PHASE.PHASE_MESSAGE: _stepMessage(); break;
				case _PHASE.PHASE_LOADING: _stepLoading(); break;
				case _PHASE.PHASE_INN_YN: _stepInnYn(); break;
				case _PHASE.PHASE_FADE_OUT: _stepFadeOut(); break;
				case _PHASE.PHASE_JINGLE: _stepJingle(); break;
				case _PHASE.PHASE_FADE_IN: _stepFadeIn(); break;
				case _PHASE.PHASE_CHECKOUT: _stepCheckOut(); break;
				case _PHASE.PHASE_RECOVERY: _stepRecovery(); break;
				case _PHASE.PHASE_NETWORK_COUNT: _stepNetworkCount(); break;
				case _PHASE.PHASE_CLOSE: _stepClose(); break;
			}
		}
	}

	//メッセージから表示用配列を作成
	protected ArrayList _createMessageLabelAryByMsgNo(int msgNo, string label)
	{
		string mes = _messageSet.getMessage(msgNo);
		return MessageUtil.createMessageLabelAry(mes, label);
	}

	//メッセージ開始
	protected void _startMessage(ArrayList aML, bool bWaitKey, _PHASE nextPhase)
	{
		// _msgNextPhase is stored before switching phase so it is in place when
		// _procEndDispMessage fires. The speaker name and sound come from the facility profile.
		_setMessageParam(aML, bWaitKey, _profFac.m_charName, _profFac.m_seMessage);
		_msgNextPhase = nextPhase;
		_setPhase(_PHASE.PHASE_MESSAGE);
	}
	//メッセージ開始 ステップ
	protected void _stepMessage()
	{
		_startDispMessage();
	}
	//メッセージ開始 制御
	protected void _controlMessage() { }

	//メッセージ終了
	protected override void _procEndDispMessage()
	{
		_setPhase(_msgNextPhase);
	}


	//各フェーズの処理
	//ロード
	protected void _stepLoading()
	{
		// The indicator stays visible until _controlLoading sees isLoaded return true.
		CommonIndicator.getInstance().show();

		_loadMessage("msg_inn_jpn.xml");
		//素材ロード
		ResourceManager.getInstance().loadArray(getRegistFileNameAry(_profFac));

		//パーティロードはなし
		ResourceManager.getInstance().load("map/AreaMap/areamap_campMenu.swf");
	}
	protected void _controlLoading()
	{
		// Polled each frame. Until isLoaded returns true the rest of the screen is not built, so
		// _titleMc, _outBtn and _backkey stay null during loading.
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{	
			CommonIndicator.getInstance().hide();

			AsPoint pos = new AsPoint(_CHAR_X, 288);
			_backChar.setBack(_profFac.m_backSwf);
			_backChar.setChar(_profFac.m_charSwf, pos);
			_backChar.startFadeIn(_BACKCHAR_FADE_FRAME, null);

			//上の画面
			_titleMc = ResourceManager.getInstance().createResource("campTopBarMc", "map/AreaMap/areamap_campMenu.swf");
			_parentTitle.addChild(_titleMc);
			ZnUtils.playLabel(_titleMc, "in");
			TextControl.setText(_titleMc.getChildByTree("titleBarMc.titleMc.textDt"), _commonMessage.getMessage(0));
			_outBtn = ButtonManager.getInstance().createButton(_titleMc.getChildByTree("titleBarMc.backBtn") as MovieClip, _cbOut);
			_outBtn.enable(false);
			TextControl.setIdText(_titleMc.getChildByTree("titleBarMc.backBtn.textMc.textDt"), 16);

			_backkey = new AndroidBackKey(this, 0);
			_backkey.addBackKeyButton(_outBtn);

			//選択開始
			_startSelect();
		}
	}

	//ネットワークカウント
	protected void _stepNetworkCount()
	{
	}
	protected void _controlNetworkCount()
	{
	}

	//選択開始
	protected void _startSelect()
	{
		// The greeting (message 0) and the stay prompt (message 2) are joined into one display
		// that does not wait for a key, after which the yes/no choice opens.
		ArrayList aML = _createMessageLabelAryByMsgNo(0, _CHAR_LABEL_NORMAL);
		aML.AddRange(_createMessageLabelAryByMsgNo(2, _CHAR_LABEL_NORMAL));
		_startMessage(aML, false, _PHASE.PHASE_INN_YN);
	}


	//宿屋泊まるか選択
	protected void _stepInnYn()
	{
		_newsEnableController.enableNews(false);
		_outBtn.enable(false);//泊まるか、泊まらないか選択中は画面下部のバックボタン押下不能設定
		// Buttons are placed No then Yes. The answer is read only in the closed callback and is
		// not polled in _controlInnYn.
		_ynWnd = new WindowYesNoWindow(new WindowYesNoWindowConfig()
										.addYesNoButton(YesNoButtonPos.No, YesNoButtonPos.Yes)
										.addClosedCallback(_onEndCloseInnYn));
	}
	protected void _controlInnYn()
	{
		//CallBackで
	}

	/// <summary>
	/// Yes fires the inn request and immediately shows check-in message 4, which waits for a key
	/// before fading out; the reply may come at any time and is picked up by the jingle phase. No
	/// goes to checkout. In both cases the window is released at the end of this callback.
	/// </summary>
	protected void _onEndCloseInnYn(WindowYesNoWindow window)
	{
		_outBtn.enable(false);
		if (_ynWnd.m_bWasYes)
		{
			NetMediator.getInstance().request(new NetTaskInn(_cbRecvInn));
			ArrayList aML = _createMessageLabelAryByMsgNo(4, _CHAR_LABEL_SP);
			_startMessage(aML, true, _PHASE.PHASE_FADE_OUT);
		}
		else
		{
			// _stepCheckOut runs inside this call while _ynWnd is still set, so its close check
			// sees the window before the release below.
			_setPhase(_PHASE.PHASE_CHECKOUT);
		}
		_ynWnd.release();
		_ynWnd = null;
	}
	/// <summary>
	/// Any result sets the flag, because ret is not inspected.
	/// </summary>
	protected void _cbRecvInn(NetResult ret)
	{
		_bReceiveStayed = true;
	}

	//フェードアウト
	protected void _stepFadeOut()
	{
		// Screen and music both fade over 30 frames, and the current BGM ID is read before
		// fadeOutBgm starts.
		ProcessMain.getInstance().fadeOut(30, Fade.FadeType.Black);
		_playBgm = AsSoundManager.getInstance().m_playingBgmId;
		AsSoundManager.getInstance().fadeOutBgm(30, false);
	}
	protected void _controlFadeOut()
	{
		if (ProcessMain.getInstance().isFadeStop())
		{
			// Runs only after the fade has stopped, just before the jingle starts.
			AsSoundManager.getInstance().recordResumeBgm();
			_setPhase(_PHASE.PHASE_JINGLE);
		}
	}

	//ジングル再生
	protected void _stepJingle()
	{
		AsSoundManager.getInstance().playMe(12);
		_count = _JINGLE_WAIT;
		// The message window closes while the screen is black, so the check-in text is gone when
		// the fade-in begins.
		_mesWnd.close();
	}
	/// <summary>
	/// Both conditions must hold. If the reply arrives first, the phase waits for the jingle to
	/// end; if the jingle ends first, it waits for the reply with no time limit.
	/// </summary>
	protected void _controlJingle()
	{
		//再生が終わり、宿泊の通信結果を受信するまで完了しない
		if((!AsSoundManager.getInstance().isPlayMe())&&(_bReceiveStayed==true))
		{
			//回復へ
			_setPhase(_PHASE.PHASE_RECOVERY);
			return;
		}
		else
		{
			_count--;
		}
	}

	//回復
	protected void _stepRecovery()
	{
		if (_bStay == true)
		{
		}
	}

	/// <summary>
	/// Leaves for fade-in on the first frame this phase runs.
	/// </summary>
	protected void _controlRecovery()
	{
		//ダミー
		_setPhase(_PHASE.PHASE_FADE_IN);
	}

	//フェードイン
	protected void _stepFadeIn()
	{
		_newsEnableController.enableNews(true);

		ProcessMain.getInstance().fadeIn(30);
	}
	protected void _controlFadeIn()
	{
		if (ProcessMain.getInstance().isFadeStop())
		{
			// Music restarts only after the fade ends. Then checkout message 5 waits for a key
			// before the screen closes.
			AsSoundManager.getInstance().playBgm(_playBgm, 1000);
			ArrayList aML = _createMessageLabelAryByMsgNo(5, _CHAR_LABEL_NORMAL);
			_startMessage(aML, true, _PHASE.PHASE_CLOSE);
		}
	}

	//宿を断った
	protected void _stepCheckOut()
	{
		// Closes the yes/no window if it is still open, which covers entry from _cbOut as well as
		// from the window's own No answer.
		if (_ynWnd != null && _ynWnd.m_bOpened)
		{
			_ynWnd.close();
		}
		_newsEnableController.enableNews(true);
		ArrayList aML = _createMessageLabelAryByMsgNo(1, _CHAR_LABEL_NORMAL);
		_startMessage(aML, true, _PHASE.PHASE_CLOSE);
	}
	protected void _controlCheckOut()
	{
	}

	//終了
	protected void _stepClose()
	{
		// Closes the message window and starts the background fade and the title bar's out
		// animation together; _controlClose waits on both.
		_mesWnd.close();
		//上のウインドウ、背景キャラ／メッセージウインドウ／フキダシクローズ
		_backChar.startFadeOut(_BACKCHAR_FADE_FRAME, null);
		ZnUtils.playLabel(_titleMc, "out");
	}
	/// <summary>
	/// Leaves only when the background fade has ended and the title clip has reached its end label.
	/// It then pops the button layer pushed in start and sets PHASE_NONE, which marks the screen
	/// done.
	/// </summary>
	protected void _controlClose()
	{
		//背景キャラフェードアウト完了、トップバーアウトアニーメーション完了待ち
		if (_backChar.m_bEnd && AScomp.currentFrameLabel(_titleMc) == "end")
		{
			ButtonManager.getInstance().pop();
			_setPhase(_PHASE.PHASE_NONE);
		}
	}

	//戻る
	protected void _cbOut(ButtonBase btn, AsPoint pos)
	{
		// Only the yes/no phase reacts to the back button, treating it like No. In every other
		// phase the press is ignored.
		switch (_phase)
		{
			case _PHASE.PHASE_INN_YN:
				{
					_setPhase(_PHASE.PHASE_CHECKOUT);
				}
				break;
		}
	}
}
