/*
 * Shows a window clip as a list of buttons, one per item, and sends each button click to the owner
 * together with its item. The constructor binds item i to the child clip WindowMc.Btn(i+1),
 * registers that button with the ButtonManager, writes its label and sets its check icon. release
 * unregisters the buttons and removes the clip from its parent. open and close run the
 * InStayOutClip transitions, and the close callback fires only when the out transition ends. When
 * bClickOutClose is set, a click outside the clip or the Android back key closes the window, but
 * only while it is in its stay state and enabled.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.text;

public class WindowSelectDisplay
{
	// 元になるウィンドウ
	protected MovieClip _mc;
	/// <summary>
	/// Its m_bStay flag is tested before outside clicks and back-key presses are acted on, so input
	/// during the in or out animation is ignored.
	/// </summary>
	protected InStayOutClip _isoMain; // リストウィンドウ制御
	/// <summary>
	/// _aButton and _aButtonItem are parallel lists: index i in one always matches index i in the
	/// other, which lets a clicked button be mapped back to its item by position.
	/// </summary>
	protected List<ButtonBase> _aButton;
	protected List<WindowSelectButtonBase> _aButtonItem;

	protected bool _bEnableWindow;
	protected bool _bClickOutClose;
	// Callback型
	public delegate void CallBackClickButton( WindowSelectButtonBase item, ButtonBase btn );
	public delegate void CallBackClose( WindowSelectDisplay wnd );
	protected CallBackClickButton _cbClickButton;
	protected CallBackClose _cbClose;
	protected AndroidBackKey _backkey;

	//------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	//------------------------------------------------------------
	public WindowSelectDisplay(MovieClip mc,List<WindowSelectButtonBase> aButtonItem,CallBackClickButton cbClickButton,CallBackClose cbClose,bool bClickOutClose)
	{
		_mc = mc;
		_isoMain = new InStayOutClip(_mc, false);
		// リストの項目のインスタンスを作る
		_aButtonItem = new List<WindowSelectButtonBase>(aButtonItem);
		_aButton = new List<ButtonBase>();
		for (int i = 0; i < aButtonItem.Count; i++)
		{
			WindowSelectButtonBase itemData = aButtonItem[i];
			// The numbering is 1-based: item 0 uses Btn1 and item 2 uses Btn3. The symbol must
			// have a Btn clip for every item.
			MovieClip listItemMc = _mc.getChildByTree("WindowMc.Btn" + (i + 1)) as MovieClip;
			ButtonBase button = new ButtonBase(listItemMc, _cbClick, null, null, null);
			// ボタンを登録
			ButtonManager.getInstance().addButton(button);
			// テキストをセット
			TextControl.setText(listItemMc.getChildByTree("textMc.textDt"), itemData.m_label);
			// チェック状態をセット
			_setCheckBtn(button, itemData.m_bCheck);
			_aButton.Add(button);
		}
		_cbClickButton = cbClickButton;
		_cbClose = cbClose;
		_bClickOutClose = bClickOutClose;
		_bEnableWindow = true;
		// ウィンドウの外をクリックしてウィンドウを閉じるならマウスイベント登録
		if(_bClickOutClose)
		{
			// This registers the CEvent overload of _cbClick, while the buttons use the
			// (ButtonBase, AsPoint) overload of the same name; the delegate type picks which one
			// is used.
			InputManager.getInstance().addMouseCallback(this, 0, null, _cbClick);
			_backkey = new AndroidBackKey(this, 0);
			_backkey.addBackKeyFunc(_cbBackKey);
		}
	}

	//------------------------------------------------------------
	/// <summary>
	/// リリース
	/// </summary>
	//------------------------------------------------------------
	public void release()
	{
		// This mirrors the constructor: the mouse callback and back key are removed only when they
		// were registered.
		if(_bClickOutClose)
		{
			InputManager.getInstance().delMouseCallback(this);
			if(_backkey != null)
				_backkey.release();
			_backkey = null;
		}
		// ボタンを削除
		foreach (ButtonBase button in _aButton)
		{
			ButtonManager.getInstance().delButton(button, true);
		}
		_aButton.Clear();
		if (_isoMain != null)
			_isoMain.release();
		_isoMain = null;
		if (_mc != null && _mc.parent != null)
			_mc.parent.removeChild(_mc);
		_mc = null;
	}

	//----------------------------------------------------------
	// クリック時に呼ばれる
	//----------------------------------------------------------
	private bool _cbClick(CEvent e)
	{
		// A disabled window ignores outside clicks, so a parent that is disabled while a child
		// window is open stays open.
		if (!_bEnableWindow)
			return false;
		if (_isoMain != null && _isoMain.m_bStay)
		{
			MouseEvent me = e as MouseEvent;
			// ウィンドウの外ならウィンドウのクローズを通知
			if (!AScomp.hitTestPoint(_mc,me.stageX,me.stageY))
				close();
		}
		return false;
	}

	// ウィンドウを開く
	public void open()
	{
		_isoMain.startIn(null);
	}

	// ウィンドウを閉じる
	public void close()
	{
		// Closing is asynchronous. _cbClose is reached only through _cbStartOut, after the out
		// transition finishes.
		_isoMain.startOut(_cbStartOut);
	}
	// アウト終了
	protected void _cbStartOut(InStayOutClip wnd)
	{
		// 終了通知
		if (_cbClose != null)
			_cbClose(this);
	}

	// 項目クリック
	private void _cbClick(ButtonBase btn, AsPoint pt)
	{
		// The button's position in _aButton picks the item at the same index in _aButtonItem.
		// Buttons from other windows give -1 and are ignored.
		int nIndex = _aButton.IndexOf(btn);
		if (nIndex != -1)
		{
			if (_cbClickButton != null)
			{
				WindowSelectButtonBase item = _aButtonItem[nIndex];
				_cbClickButton(item, btn);
			}
		}
	}

	// ウィンドウの有効/無効
	public void enableWindow(bool sw)
	{
		for (int i = 0; i < _aButton.Count; i++)
		{
			ButtonBase btn = _aButton[i];
			btn.enable(sw);
		}
		_bEnableWindow = sw;
	}

	// チェック状態を変更
	public void setCheck(WindowSelectButtonBase item)
	{
		for (int i = 0; i < _aButtonItem.Count; i++)
		{
			WindowSelectButtonBase itemCmp = _aButtonItem[i];
			ButtonBase btn = _aButton[i];
			// Only the first matching item is checked. Other items keep their state, so
			// setCheckClearAll must be called to clear them.
			if (itemCmp.Equals(item))
			{
				itemCmp.m_bCheck = true;
				_setCheckBtn(btn, itemCmp.m_bCheck);
				break;
			}
		}
	}

	// チェックを全部解除
	public void setCheckClearAll()
	{
		for (int i = 0; i < _aButtonItem.Count; i++)
		{
			WindowSelectButtonBase itemCmp = _aButtonItem[i];
			ButtonBase btn = _aButton[i];
			itemCmp.m_bCheck = false;
			_setCheckBtn(btn, itemCmp.m_bCheck);
		}
	}

	// チェック表示
	private void _setCheckBtn(ButtonBase btn, bool check)
	{
		MovieClip mc = btn.movie;
		// Every button clip must contain a child named checkIconMc.
		MovieClip checkIconMc = mc.getChildByName("checkIconMc") as MovieClip;
		checkIconMc.visible = check;
	}
	
	private bool _cbBackKey()
	{
		// The back key only closes the window once it has fully opened. Both paths return false.
		if(!_isoMain.m_bStay)
			return false;
		close();
		return false;
	}
}
