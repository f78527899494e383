/*
 * Builds the expedition screen's top bar with a title and a return button, and opens it as the app
 * status bar through ProcessMain. The return button is registered with ButtonManager, and the
 * Android back key is mapped to it. A click sets m_bReturn, which stays true until the next
 * control() call clears it, so the owner should read it before calling control(). m_bTutorial and
 * enable keep the return button disabled during a tutorial. release undoes each registration and
 * removes the clip.
 */
using pumpkin.display;
using pumpkin.events;


/// <summary>
/// メニューのステータスバー
/// </summary>
public class ExpeditionStatsuBar {
	//--------------------------------------------------------------------------
	//	定数
	//--------------------------------------------------------------------------
	
	//--------------------------------------------------------------------------
	//	変数
	//--------------------------------------------------------------------------
	private bool _bEnd;
	private pumpkin.display.MovieClip _mc;
	private InStayOutClip _isoMain;
	private ButtonBase _btnReturn;
	private bool _bReturn;

	private bool _bTutorial;

	// OS機能
	private AndroidBackKey _backkey;

	//--------------------------------------------------------------------------
	//	セッター/ゲッター
	//--------------------------------------------------------------------------
	public bool m_bEnd {get{return _bEnd;}}
	public bool m_bReturn {get{return _bReturn;}}
	/// <summary>
	/// This needs the constructed button: turning the tutorial on disables the return button, and
	/// turning it off enables it again.
	/// </summary>
	public bool m_bTutorial {set{_bTutorial = value; _btnReturn.enable(!_bTutorial);}}

	//--------------------------------------------------------------------------
	//	クラス定義
	//--------------------------------------------------------------------------
	//----------------------------------------
	//	基本
	//----------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public ExpeditionStatsuBar (DisplayObjectContainer parent) {
		// ステータスバー
		_mc = ResourceManager.getInstance().createResource("topBarMc", "Expedition/UI_Expedition.swf");
		parent.addChild(_mc);
		_isoMain = new InStayOutClip(_mc, false);
		// The in-animation starts without a completion callback.
		_isoMain.startIn(null, false);
		
		// タイトル
		TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("titleBarMc.titleMc.textDt"), 1426);
		
		// 戻るボタン
		_btnReturn = new ButtonBase(((DisplayObjectContainer)_mc).getChildByTree("titleBarMc.backBtn"), _cbReturnClick);
		ButtonManager.getInstance().addButton(_btnReturn, 0);
		TextControl.setIdText(((DisplayObjectContainer)_mc).getChildByTree("titleBarMc.backBtn.textMc.textDt"), 3);


		// ステータスバーを開く
		ProcessMain.getInstance().openStatusBar(((DisplayObjectContainer)_mc).getChildByName ("titleBarMc") as MovieClip);

		// The back key is routed to the same return button, so it triggers _cbReturnClick as well.
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_btnReturn);
	}

	public AsPoint getReturnButtonCenterPos() {
		// The button's local origin is converted to global coordinates and half its size is added.
		// An origin of (100, 50) with an 80×40 button gives (140, 70).
		AsPoint ret = new AsPoint(_btnReturn.getMc().localToGlobal(new UnityEngine.Vector2()));
			ret.x += _btnReturn.getMc().width / 2;
			ret.y += _btnReturn.getMc().height / 2;
		return ret;
	}

	/// <summary>
	/// 解放
	/// </summary>
	public void release () {
		// The back key, status bar, button, animation clip and movie clip are released in turn,
		// and each field is nulled so a second call skips it.
		if (_backkey != null) {
			_backkey.release();
		}
		_backkey = null;

		// ステータスバーを閉じる
		ProcessMain.getInstance().closeStatusBar();

		// ボタン解放
		if (_btnReturn != null) {
			ButtonManager.getInstance().delButton(_btnReturn, true);
		}
		_btnReturn = null;

		// IOクリップ解放
		if (_isoMain != null) {
			_isoMain.release();
		}
		_isoMain = null;

		// ムービークリップ削除
		if (_mc != null && _mc.parent != null) {
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}

	/// <summary>
	/// コントロール
	/// </summary>
	public void control () {
		// This clears the return flag each frame, so a click stays visible only until the next
		// control() call.
		_bReturn = false;
	}

	//----------------------------------------
	//	コールバック
	//----------------------------------------
	/// <summary>
	/// 戻るボタン
	/// </summary>
	private void _cbReturnClick (ButtonBase btn, AsPoint pos) {
		_bReturn = true;
	}

	/// <summary>
	/// 使用禁止
	/// </summary>
	public void enable (bool sw) {
		// During a tutorial this call is ignored, so the return button stays disabled.
		if (!_bTutorial) {
			_btnReturn.enable(sw);
		}
	}

	//----------------------------------------
	//	公開メソッド
	//----------------------------------------
	/// <summary>
	/// 閉じる
	/// </summary>
	public void close () {
		// This disables the button and marks the bar ended at once, without waiting for an
		// out-animation.
		enable(false);
		_bEnd = true;
	}
	/// <summary>
	/// 閉じる終了時
	/// </summary>
	private void _cbClose (InStayOutClip wnd) {
		_bEnd = true;
	}
}
