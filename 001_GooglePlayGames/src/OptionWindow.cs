/*
 * Builds and runs an options window from an SWF clip, where the player picks BGM volume and SE
 * volume on five-step radio groups and shows or hides the battle log, and each choice is written
 * straight into SavedSetting. The constructor only loads the clip. The _procStartOpen override
 * adds the clip to the parent and builds every button, and the _procEndClose override tears them
 * down and detaches the clip. The buttons live in a ButtonManager owned by this window under
 * _inputType. _createBtn starts an InputManager type level and _releaseBtn ends it, so the two
 * must stay paired.
 */
using System.Collections;

using pumpkin.display;
using pumpkin.swf;

public class OptionWindow : WindowInStayOut {
	public const string FILE_PATH = "OtherMenu/UI_Other_Option.swf";

	//ウィンドウの大きさ.
	private const double _WND_W = 580;	// ステータス画面の動きに合わせて調整(ステージ画面の最大幅)
	private const double _WND_H = 150;	// ステータス画面の動きに合わせて調整(2行だけの時)

	//変数.
	private ButtonManager _btnMgr = null;			//ボタンマネージャ
	private ButtonBase _decideBtn = null;			//決定ボタン
	private Sprite _parent = null;				//親Mc
	private RadioButton _bgmRadioBtn = null;
	private RadioButton _seRadioBtn = null;
	private RadioButton _logRadioBtn = null;
	private AndroidBackKey _backkey;                //!< 端末の戻るキーにセットされるボタンを管理する物

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="parent">親Mc</param>
	/// <param name="inputLevel">インプットマネージャのタイプ</param>
	public OptionWindow(Sprite parent, int inputLevel = 5) : base(inputLevel) {
		_parent = parent;
		// Only the window clip is created here; no buttons exist until the open sequence reaches
		// _procStartOpen.
		MovieClip mc = ResourceManager.getInstance().createResource("OptionWinMc", FILE_PATH);
		_setWndMc(mc);
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release() {
		// 端末の戻るキーにセットされるボタン情報
		if( _backkey != null ){
			// The back-key binding is dropped before the buttons it points at. _releaseBtn then
			// returns at once if _procEndClose already freed them.
			_backkey.release();
		}
		_backkey = null;

		//ボタン解放.
		_releaseBtn();

		//親Mcからウィンドウmcを取りはずし.
		if(_wndMc.parent != null) {
			_wndMc.parent.removeChild(_wndMc);
		}

		base.release();		//次の解放処理.
	}

	/// <summary>
	/// 開く.
	/// </summary>
	public void open() {
		_openCore();
	}

	/// <summary>
	/// 完全に閉じたときtrueを返す.
	/// </summary>
	public bool m_bClose {
		// Reports the end flag of the shared _wndIsoc state, so callers can poll it each frame
		// after close() to know when it is done.
		get { return _wndIsoc.m_bEnd; }
	}

	//==システム==

	/// <summary>
	/// 開く処理の開始時に行う処理.
	/// </summary>
	protected override void _procStartOpen() {
		//親Mcにウィンドウmcを加える.
		_parent.addChild(_wndMc);

		//ボタン生成.
		_createBtn();

		// The base step runs only after the clip is attached and the buttons exist.
		base._procStartOpen();		//次の処理.
	}

	/// <summary>
	/// 閉じる処理の終了時に行う処理.
	/// </summary>
	protected override void _procEndClose() {
		//ボタン解放.
		_releaseBtn();

		//親Mcからウィンドウ消去.
		if(_wndMc.parent != null) {
			_wndMc.parent.removeChild(_wndMc);
		}

		base._procEndClose();		//次の処理.
	}


	//==内部処理==

	/// <summary>
	/// ボタン生成.
	/// </summary>
	protected void _createBtn() {
		//InputManagerタイプ設定.
		InputManager.getInstance().startTypeLevel(_inputType);

		//ボタンマネージャ生成.
		_btnMgr = new ButtonManager();
		// This manager is separate from the global ButtonManager instance and handles input only
		// on this window's _inputType level.
		_btnMgr.initialize(_inputType);
		_btnMgr.enable(true);

		//テキスト設定.
		MovieClip wndMc = _wndMc;

		//決定ボタン生成.
		DisplayObject tagBtnMc = wndMc.getChildByTree("TitleBarMc.backBtn");
		// The clip named backBtn serves as the decide button, and pressing it closes the window.
		_decideBtn = new ButtonBase(tagBtnMc, _cbClickDecideBtn);
		_btnMgr.addButton(_decideBtn);

		TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 3);

		TextControl.setIdText(_wndMc.getChildByTree("TitleBarMc.titleMc.textDt"), 1806); // タイトル設定

		// The device back key is routed through the same manager to the decide button, so pressing
		// it also closes the window.
		_backkey = new AndroidBackKey( this, _inputType );
		_backkey.setButtonManager( _btnMgr );
		_backkey.addBackKeyButton(_decideBtn);

		MovieClip informationWinMc = wndMc.getChildByName("InformationWinMc") as MovieClip;

		// ローカルで使用する汎用変数.
		ArrayList arBtnMc;

		// BGM の設定
		arBtnMc = new ArrayList(new DisplayObject[]{
			informationWinMc.getChildByName("bgmBtn1"),
			informationWinMc.getChildByName("bgmBtn2"),
			informationWinMc.getChildByName("bgmBtn3"),
			informationWinMc.getChildByName("bgmBtn4"),
			informationWinMc.getChildByName("bgmBtn5")});
		// The five clips give indices 0 to 4, and that index is stored directly as the BGM volume
		// setting.
		_bgmRadioBtn = new RadioButton(arBtnMc, _cbChangeBgm, _btnMgr);

		// タグの設定
		_setTagText(wndMc.getChildByTree("InformationWinMc.HeaderBgmTextMc.textDt"), 960, 3);

		// ヘルプの設定
		TextControl.setIdText(wndMc.getChildByTree("InformationWinMc.bgmSmallTextMc.textDt"), 23);
		TextControl.setIdText(wndMc.getChildByTree("InformationWinMc.bgmBigTextMc.textDt"), 24);

		// ボタンのテキスト設定
		_setRadioBtnText(arBtnMc, new ArrayList(new string[] {
			"１",
			"２",
			"３",
			"４",
			"５",
			}));

		// SE の設定
		arBtnMc = new ArrayList(new DisplayObject[]{
			informationWinMc.getChildByName("seBtn1"),
			informationWinMc.getChildByName("seBtn2"),
			informationWinMc.getChildByName("seBtn3"),
			informationWinMc.getChildByName("seBtn4"),
			informationWinMc.getChildByName("seBtn5")});
		_seRadioBtn = new RadioButton(arBtnMc, _cbChangeSe, _btnMgr);

		foreach (ButtonBase btn in _seRadioBtn.m_aBtn) {
			btn.m_bSe = false; //!< オプション画面でボタンのSEを消すため
		}
		// タグの設定
		_setTagText(wndMc.getChildByTree("InformationWinMc.HeaderSeTextMc.textDt"), 961, 3);
	
		// ヘルプの設定
		TextControl.setIdText(wndMc.getChildByTree("InformationWinMc.SeSmallTextMc.textDt"), 23);
		TextControl.setIdText(wndMc.getChildByTree("InformationWinMc.SeBigTextMc.textDt"), 24);

		// ボタンのテキスト設定
		_setRadioBtnText(arBtnMc, new ArrayList(new string[] {
			"１",
			"２",
			"３",
			"４",
			"５",
			}));

		// ログの設定
		arBtnMc = new ArrayList(new DisplayObject[]{
			informationWinMc.getChildByName("showBtn"),
			informationWinMc.getChildByName("hideBtn")});
		// Index 0 is the showBtn clip and index 1 is hideBtn, and that index is stored as
		// m_battleLog.
		_logRadioBtn = new RadioButton(arBtnMc, _cbChangeLog, _btnMgr);

		// タグの設定
		_setTagText(wndMc.getChildByTree("InformationWinMc.HeaderLogTextMc.textDt"), 1393, 3);
 
		// ボタンのテキスト設定
		_setRadioBtnText(arBtnMc, new ArrayList(new int[] {
			1398,
			1399}));

		SavedSetting savedSetting = SavedSetting.getInstance();
		// Saved values are applied with callbacks off, so opening the window does not rewrite
		// settings or play the SE preview. A saved value outside the button range would index past
		// the list.
		_bgmRadioBtn.setSelectedIdx(savedSetting.m_bgmVolume, false);
		_seRadioBtn.setSelectedIdx(savedSetting.m_seVolume, false);
		_logRadioBtn.setSelectedIdx(savedSetting.m_battleLog, false);
	}

	/// <summary>
	/// ボタンの解放.
	/// </summary>
	protected void _releaseBtn() {
		if(_btnMgr != null) {
			// Every button is removed from this window's manager before the manager is finalized,
			// and the radio groups release their own buttons.
			_btnMgr.delButton(_decideBtn, true);
			_decideBtn = null;

			_bgmRadioBtn.release();
			_bgmRadioBtn = null;

			_seRadioBtn.release();
			_seRadioBtn = null;

			_logRadioBtn.release();
			_logRadioBtn = null;

			_btnMgr.finalize();
			_btnMgr = null;

			//InputManagerタイプ解除.
			InputManager.getInstance().endTypeLevel(_inputType);
			ButtonManager.getInstance().updateOnMouse();	//こちらのボタンマネージャの処理結果を反映させる.
		}
	}

	/// <summary>
	/// タグテキスト設定
	/// </summary>
	/// <param name="tf">テキストフィールド</param>
	/// <param name="tagMsgId">対応する GameMessage のメッセージID</param>
	/// <param name="tagWidth">タグ枠の幅</param>
	protected void _setTagText(DisplayObject tf, int tagMsgId, int tagWidth) {
		string str = MessageManager.getInstance().getMessage(tagMsgId);
		// The message is padded through ZnUtils.addSpace to tagWidth and converted with
		// str2zenkaku, and then a full-width colon is appended.
		str = ZnUtils.str2zenkaku(ZnUtils.addSpace(str, tagWidth, true)) + "：";
		TextControl.setText(tf, str);
	}

	protected void _setRadioBtnText(ArrayList aBtnMc, ArrayList aText) {
		// The loop length comes from aBtnMc, and aText is read at the same index, so both lists
		// must line up one to one.
		for (int idx = 0, num = aBtnMc.Count; idx < num; ++idx) {
			DisplayObject tf = (aBtnMc[idx] as MovieClip).getChildByTree("textMc.textDt");
			object text = aText[idx];
			// A boxed int is treated as a message ID and anything else is cast to string. The log
			// labels therefore come from messages 1398 and 1399, while the volume labels use the
			// literal digits.
			if (text is int) {
				TextControl.setIdText(tf, (int)text);
			} else {
				TextControl.setText(tf, (string)text);
			}
		}
	}

	/// <summary>
	/// 決定ボタンを押した.
	/// </summary>
	protected void _cbClickDecideBtn(ButtonBase btn, AsPoint pos) {
		// close() starts the closing sequence, and the buttons are freed later in _procEndClose.
		close();
	}

	/// <summary>
	/// bgmの値が変更
	/// </summary>
	protected void _cbChangeBgm(RadioButton rb, int preIdx, int aftIdx) {
		// RadioButton sets its index before calling back, so m_selectedIdx already equals aftIdx
		// here.
		SavedSetting.getInstance().m_bgmVolume = _bgmRadioBtn.m_selectedIdx;
	}

	/// <summary>
	/// seの値が変更
	/// </summary>
	protected void _cbChangeSe(RadioButton rb, int preIdx, int aftIdx) {
		SavedSetting.getInstance().m_seVolume = _seRadioBtn.m_selectedIdx;
		// The new SE volume is saved first, and only then is sound effect 17 played through
		// AsSoundManager.
		AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
	}

	/// <summary>
	/// 画質の値が変更
	/// </summary>
	protected void _cbChangeDrawQuality(RadioButton rb, int preIdx, int aftIdx) {
	}

	/// <summary>
	/// ログの値が変更
	/// </summary>
	protected void _cbChangeLog(RadioButton rb, int preIdx, int aftIdx) {
		SavedSetting.getInstance().m_battleLog = _logRadioBtn.m_selectedIdx;
	}

	/// <summary>
	/// キャンセル.
	/// </summary>
	protected bool _cbCancel() {
		//最上部で動作中の場合はキャンセル有効.
		if(_wndIsoc.m_bStay && _decideBtn.isEnable()){
			// Cancel behaves like the decide button, but only while the window is in its stay
			// state and the button is enabled. It returns true when it has handled the cancel.
			_cbClickDecideBtn(null, null);
			return true;
		}
		return false;
	}
}
