/*
 * Drives a two-state formation toggle in which one clip holds a back button and a front button,
 * and only the button matching the current mode is shown. A click, or setCommand, reports
 * _POS_BACK or _POS_FRONT through the update callback, records the opposite mode as pending and
 * disables both buttons. control(), called each frame, counts down a delay, commits the pending
 * mode and plays the flip animation. Presses stay blocked until that animation settles on "front"
 * or "back". Clickability combines the enable, event-mode, shown, visible and delay flags;
 * pressability combines the control flag with the flip state.
 */
using UnityEngine;
using pumpkin.display;
using System.Collections;

/**
 * 隊列変更コマンドボタン
 */
public class FormationCommand
{
  public delegate Object FormationCommand_cbUpdateCommandCallback(int command);

  // パラメタ
  protected const string _LABEL_FRONT = "front";
	protected const string _LABEL_BACK = "back";

	protected const string _BTN_STR_FRONT = "まえへ";
	protected const string _BTN_STR_BACK = "あつまれ";
	protected const string _STR_COMMAND_KEY = "Ｚ";

	protected const int _POS_FRONT = 0;
	protected const int _POS_BACK = 1;

	// パラメタ
	protected	Sprite								_baseSpr;

	/// <summary>
	/// Root clip holding the commandAnim child, which contains both buttons.
	/// </summary>
	protected MovieClip							_commandMc;             // 全体切り替えボタン
	protected int								    _nowCommand;			// 現在の指示
	/// <summary>
	/// Master switch; while false, control() does nothing, so a pending delay stops counting.
	/// </summary>
	protected bool								  _bEnable;				// ボタンをカチカチすることが可能か
	protected bool								  _bControl;				// 押下可能か
	protected bool								  _bEventMode;			// イベント用のモード
	protected ZnCallback.IntCallback					_cbUpdateFunk;
	protected ButtonBase						_backBtn;				// カチカチする奴
	protected ButtonBase						_frontBtn;				// カチカチする奴
  /// <summary>
  /// Committed mode: false shows the back button, true the front one.
  /// </summary>
  protected bool                  _bDashMode;             // ダッシュモード
  /// <summary>
  /// False from a click until the delay runs out.
  /// </summary>
  protected bool                  _bDashBtnEnable;        // 切り替えボタンが可能か？
  /// <summary>
  /// Frames left before the pending mode is committed; 0 when nothing is pending.
  /// </summary>
  protected int                   _dashPreChangeFrame;    // ダッシュボタンチェンジ前の遅延
  protected bool                  _bDashBtnChanging;      // 切り替えボタンの変形アニメ中
  /// <summary>
  /// Pending mode, set on each click and copied into _bDashMode when the delay ends.
  /// </summary>
  protected bool                  _bFastDashMode;         // 切り替え先のモード
  protected ZnCallback.DefaultCallback _cbDash;               // ダッシュ変更時のコールバック

  protected static readonly int   _DASH_BTN_PRE_CHANGE_FRAME = ASutil.Calc15FrameRateTo(15);// ダッシュ変更時の遅延は15フレーム

  /// <summary>
  /// Last command sent through the update callback; starts at 0, which equals _POS_FRONT.
  /// </summary>
  protected int										_commandNum;			// 指示
	/// <summary>
	/// Set to 90 (1.5 s at 60 frames) each time a command is sent.
	/// </summary>
	protected int										_commandTime;			// 指示時間
	protected bool									_bShow;					// 表示中？
  /**
   * リストを入手
   */
  public static System.Collections.ArrayList getRegistFileNameArray()
	{
    return new System.Collections.ArrayList(){
			"UserInterface/UI_ParadeMenu.swf"};
	}

	/**
	 * 解放
	 */
	public void		release()
	{
    // Buttons are removed from the button manager first, so it stops dispatching to this object.
    _releaseDashBtn();

		_commandMc = null;
		_cbUpdateFunk = null;

		// Detaches the root sprite; m_bVisible and forceDefauleButton need the sprite and buttons,
		// so they must not be used afterwards.
		if (_baseSpr != null) {
			if (_baseSpr.parent != null) {
				_baseSpr.parent.removeChild(_baseSpr);
			}
			_baseSpr = null;
		}
	}

  /**
   * 指示を設定。
   */
  public void setCommand(int command)
	{
		// Acts only when the requested command is the one the shown button would send. With
		// _bDashMode false the back button sends _POS_BACK, so setCommand(_POS_BACK) clicks and
		// setCommand(_POS_FRONT) is ignored.
		if ((command == _POS_FRONT) == _bDashMode)
		{										  // まえへ or あつまれ？
      if (_backBtn != null)
      {                                   // ボタンあり？
        // Uses the back button if it is enabled, otherwise the front one, and clicks only if that
        // button is both enabled and pressable. A request during the delay or the flip is
        // therefore dropped.
        ButtonBase currentBtn = _backBtn.isEnable() ? _backBtn : _frontBtn;  // 判定
        if (currentBtn != null &&
            currentBtn.isEnable() &&
            currentBtn.isControl())
        {                                 // ボタンのクリック可能？
          _cbDashClick(null, null);
        }
      }
    }
  }

	public bool m_bFastDashMode
	{
		// Reflects a click at once, before control() commits it to the shown mode.
		get { return _bFastDashMode; }
	}
  
	/**
	 * ゆーざーは切り替えボタン押下のコールバックを登録できる
	 **/
	public void setDashCallback(ZnCallback.DefaultCallback cbDash)
	{
		_cbDash = cbDash;
	}

	/**
	 * 表示状況
	 */
	public bool m_bVisible
	{ set {
			// Stored so that later _updateBtnEnable calls keep the buttons hidden while invisible.
			_bVisible = value;// 表示状況設定
			_baseSpr.visible = value;// 表示可視変更
			_updateBtnEnable();						// ボタン更新
		} }
	private bool _bVisible=true;

  /**
   * ボタンのクリック可能設定
   */
  public void setEnable(bool val)
  {
    if (_bEnable != val)
    {
      _bEnable = val;
      _updateBtnEnable();
    }
  }
  
	/**
	 * ボタンの押下可能設定
	 */
	public void setControl(bool val)
  {
		if (_bControl != val)
    {
			_bControl = val;
			_updateBtnControl();
		}
	}
	
	/**
	 * ボタンをイベント中用のモードへ。
	 **/
	public void setEventMode(bool val)
	{
		if (_bEventMode != val)
    {
			_bEventMode = val;
			_updateBtnEnable();
		}
	}

  /**
   * 制御
   */
  public void control()
  {
    // Must run each frame for the delay and the flip to complete.
    if (_bEnable)
    {
      _controlDashBtn();                                // ダッシュボタン制御
    }
  }

  /**
   * 演出開始
   */
	public void show(bool bShow)
	{
		if (_bShow != bShow)
		{										// 違う？
			_bShow = bShow;						// 表示状況設定
			// Enable is re-evaluated after in or out starts, so hiding disables clicks at once.
			if (_bShow) {						// 表示？
				ZnUtils.playLabel( _commandMc, "in");
			} else {							// 表示解除？
				ZnUtils.playLabel( _commandMc, "out");
			}
			_updateBtnEnable();					// ボタン更新
		}
	}
  /**
   * ボタンチカチカ（イベント用キーコンフィグ取得デモの時だけ使う
   */
	public void eventDashButtonLight(bool bOn)
  {
		if (bOn) {
			// Stops the back button's clip on its "normal" frame when on and its "disable" frame
			// when off, without changing the button's enabled state.
			ZnUtils.StopLabel( _commandMc.getChildByTree("commandAnim.backBtn"), "normal");  // ボタンを光らせる待ち認定
		} else {
			ZnUtils.StopLabel( _commandMc.getChildByTree("commandAnim.backBtn"), "disable");  // ボタンを光らせる待ち認定
		}
	}

	public MovieClip m_commandMc
	{
		get { return _commandMc; }
	}

	/**
	 * コンストラクタ
	 */
	public FormationCommand(ZnCallback.IntCallback cbUpdateFunk, DisplayObjectContainer parent)
	{
		_cbUpdateFunk = cbUpdateFunk;

		_baseSpr = new Sprite();
		parent.addChild(_baseSpr);

		// Clicks stay off until show(true), because _bShow starts false.
		_bEnable = true;
    _bControl = true;
    _bEventMode = false;
		_bShow = false;

    _bDashMode = _bFastDashMode = false;
    _bDashBtnEnable = true;
    _bDashBtnChanging = false;
    _dashPreChangeFrame = 0;

    _commandMc = ResourceManager.getInstance().createResource("CommandBtnMc", "UserInterface/UI_ParadeMenu.swf");
    _baseSpr.addChild(_commandMc);

    _createDashBtn();                                     // ダッシュボタン作成
    _updateBtnEnable();                                 //  ボタン更新

    // Starts on the "back" label because the initial mode is false, matching the visible back
    // button.
    ZnUtils.StopLabel( _commandMc.getChildByName("commandAnim"), _bDashMode ? _LABEL_FRONT : _LABEL_BACK);
  }

  /// <summary>
  /// ボタンのテキスト設定
  /// </summary>
  protected void _setCommandBtnText()
  {
		TextControl.setText(_backBtn .movie.getChildByTree("textMc.textDt"), _BTN_STR_BACK, false, true, null);
		TextControl.setText(_frontBtn.movie.getChildByTree("textMc.textDt"), _BTN_STR_FRONT, false, true, null);
  }

  /**
   * ダッシュボタンを作成
   */
  protected void _createDashBtn()
  {
		MovieClip mc = _commandMc.getChildByTree("commandAnim.backBtn") as MovieClip;
		// Both buttons share one click handler; the current mode, not which button was hit,
		// decides the command sent.
		_backBtn = new ButtonBase(mc, new ZnCallback.ButtonCallback(_cbDashClick));
		ButtonManager.getInstance().addButton(_backBtn, 0, false);

		mc = _commandMc.getChildByTree("commandAnim.frontBtn") as MovieClip;
		_frontBtn = new ButtonBase(mc, new ZnCallback.ButtonCallback(_cbDashClick));
		ButtonManager.getInstance().addButton(_frontBtn, 0, false);

		_setCommandBtnText();
	}

  /**
   * ダッシュボタンを解放
   */
  protected void _releaseDashBtn()
  {
    if (_backBtn != null)
    {
      ButtonManager.getInstance().delButton(_backBtn);
      _backBtn = null;
    }
    if (_frontBtn != null)
    {
      ButtonManager.getInstance().delButton(_frontBtn);
      _frontBtn = null;
    }
  }

  /**
   * コマンド切り替えボタン押下時処理
   */
  protected void _cbDashClick(ButtonBase btn, AsPoint pt)
  {
    if (_bDashMode)
    {
      // In front mode a click sends _POS_FRONT; clicking again after that command was sent sends
      // nothing and starts no delay.
      if (_commandNum != _POS_FRONT)
      {
        // 1.5 × 60 gives 90 frames.
        _commandTime = AScomp.toInt(1.5f * 60.0f); // １．５秒間
        _commandNum = _POS_FRONT;
        _cbUpdateFunk(_POS_FRONT);

        _delayDashBtn();                              // ダッシュボタン遅延
      }
	}
    else
    {
      if (_commandNum != _POS_BACK)
      {                                   // 違う？
        _commandTime = AScomp.toInt(1.5f * 60.0f); // １．５秒間
        _commandNum = _POS_BACK;
        _cbUpdateFunk(_POS_BACK);

        _delayDashBtn();                                // ダッシュボタン遅延
      }
    }

	// The pending mode always flips relative to the committed one, and the dash callback fires on
	// every click, even when no command was sent.
	_bFastDashMode = !_bDashMode;
	if (_cbDash != null)
  {                              // 切り替わるときに通知
		_cbDash();
	}
  }

  /**
   * ダッシュボタンの遅延
   */
  protected void _delayDashBtn()
  {
    _bDashBtnEnable = false;                  // 遅延開始
    _updateBtnEnable();                       // ボタン更新
    // Counted down in _controlDashBtn; the buttons stay disabled until it reaches 0.
    _dashPreChangeFrame = _DASH_BTN_PRE_CHANGE_FRAME; //ダッシュ変更時のリアクション
  }

  /**
   * ダッシュボタンを変更
   */
  protected void _changeDashBtn()
  {
    // Commits the pending mode; "b_f" animates from back to front, "f_b" from front to back.
    _bDashMode = _bFastDashMode;

    string label;
    if(_bDashMode)
    {
      label = "b_f";
    }
    else
    {
      label = "f_b";
    }

    _bDashBtnChanging = true;                 // 切り替えボタン変形中
    // Presses are blocked during the flip, and enable is refreshed so the newly current button
    // becomes the visible one.
    _updateBtnControl();                      // 押下ボタンを殺す
    _updateBtnEnable();
    ZnUtils.playLabel( _commandMc.getChildByName("commandAnim"), label);
  }

  /**
   * ダッシュボタンの制御
   */
  protected void _controlDashBtn()
  {
    // ダッシュ変更の遅延
    if (_dashPreChangeFrame > 0)
    {
      // Elapsed frames are subtracted, so the count can go below 0; it is clamped to 0 before
      // committing.
      _dashPreChangeFrame -= ASutil.GetProgressFrame();
      if (_dashPreChangeFrame <= 0)
      {
        _dashPreChangeFrame = 0;
        _bDashBtnEnable = true;                     // 押下ボタンを有効に
        _changeDashBtn();                           // ダッシュボタン変更
      }
    }

    // チェンジ中
    if (_bDashBtnChanging)
    {
      // The flip is done once commandAnim lands on a resting "front" or "back" label.
      string label = ((_commandMc.getChildByName("commandAnim") as MovieClip)).currentLabel;
      if (label == _LABEL_FRONT ||
          label == _LABEL_BACK)
      {
        _bDashBtnChanging = false;
        _updateBtnControl();       // 押下ボタンを生き返らせる
      }
    }
  }

  /**
   * ボタン押下の有効可否更新
   */
  protected void _updateBtnEnable()
  {
    bool btnMode = _bDashMode;
    // Shared condition for clicking: enabled, not in event mode, and shown.
    bool bEnable = _bEnable && !_bEventMode && _bShow;
    if (_backBtn != null)
    {
      _backBtn.visible(!btnMode && _bVisible);
      // Each button is enabled only when it is the shown one and no delay is running.
      _backBtn.enable(bEnable && _bDashBtnEnable && !btnMode);
    }
    if (_frontBtn != null)
    {
      _frontBtn.visible(btnMode && _bVisible);
      _frontBtn.enable(bEnable && _bDashBtnEnable && btnMode == true);
    }

    // Mouse-over state is refreshed only when clicking is allowed.
    if (bEnable)
    {						// 押下可能状態にかわってたら
      ButtonManager.getInstance().updateOnMouse();	// ボタン更新
    }
  }

	/**
	 * ボタン状態をデフォルトにしておくやつ（イベント中のボタン押下は禁止なので、
	 * 有効になった際にデフォルト状態になるよう宗教チックなことをやる
	 **/
	public void	forceDefauleButton()
	{
		// Resets both buttons to "offMouse"; both must still exist.
		_backBtn.changeStatus("offMouse");
		_frontBtn.changeStatus("offMouse");
	}
	
	/**
	 * ボタンの押下可能更新
	 */
	protected void  _updateBtnControl()
  {
    if (_backBtn != null)
    {
		// Pressing is allowed only when control is on and no flip animation is running.
		_backBtn.setControl(_bControl && !_bDashBtnChanging);
	}
    if (_frontBtn != null)
    {
		_frontBtn.setControl(_bControl && !_bDashBtnChanging);
	}
	
	// ボタン更新
	if (_bControl) {							// 押下状態になったら
		ButtonManager.getInstance().updateOnMouse();// ボタンマネージャ更新
	}
  }
}
