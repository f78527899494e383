/*
 * Manages a selection window that can open a stack of child list windows. construct picks the
 * MmultiWin symbol by item count, unless a subclass set _changeSymbolName, then sets the title and
 * back button and wraps the clip in a non-outside-closing WindowSelectDisplay. Clicks from every
 * level come to _cbButtonClick. An item with m_childWindow pushes a new child window and disables
 * the previous top. Other items run the sort, filter and select handlers. _aChildWindow works as a
 * stack whose last entry is the active window. A child's close notice pops it, while the main
 * window's close notice sets _bClose.
 */
using System.Collections.Generic;
using pumpkin.display;

abstract public class WindowSelectMultiWindowBase : WindowSelectWindowBase
{
	/// <summary>
	/// The child window starts 15 px to the left of the clicked button's right edge, so the two
	/// overlap slightly.
	/// </summary>
	protected const int _CHILD_OFFSET_X = -15;
	// 戻るボタン
	protected ButtonBase _returnBtn;
	// 子ウィンドウ
	protected List<WindowSelectDisplay> _aChildWindow;
	// バックキー制御
	protected AndroidBackKey _backkey;
	// コンストラクタ
	public WindowSelectMultiWindowBase() : base()
	{ }

	// 初期化
	override public void construct(pumpkin.display.DisplayObjectContainer parent, string title, System.Collections.ArrayList aSort, List<WindowSelectButtonBase> aButtonItem)
	{
		// ボタン数でウィンドウ種類変更
		int buttonNum = aButtonItem.Count;
		DebugUtil.assert(buttonNum >= 2 && buttonNum <= 8, "ソートウィンドウを作成するためのボタン数を2～8個にしてください");
		// For example, 5 items give "MmultiWin5BtnMc".
		string symbolName = ("MmultiWin" + buttonNum) + "BtnMc";

		// 特別なウィンドウ生成を行いたい場合に変更処理を行う
		if(_changeSymbolName.Length > 0)
		{
			symbolName = _changeSymbolName;
		}

		base.construct(parent, symbolName, aSort, aButtonItem);

		_aChildWindow = new List<WindowSelectDisplay>();
		// タイトル
		TextControl.setText(_mc.getChildByTree("WindowMc.SortContentsTextMc.TextDt"), title);
		// 戻るボタン
		TextControl.setIdText(_mc.getChildByTree("WindowMc.backBtn.textMc.textDt"), 3/*戻る*/);
		_returnBtn = new ButtonBase(_mc.getChildByTree("WindowMc.backBtn"), _cbReturn, null, null, null);
		ButtonManager.getInstance().addButton(_returnBtn);
		// 選択状態
		_window = new WindowSelectDisplay(_mc, aButtonItem, this._cbButtonClick, this._cbClose,false);
		_resultLabel = string.Empty;
		// バックキー制御
		_backkey = new AndroidBackKey(this, 0);
		// The back key is tied to the return button.
		_backkey.addBackKeyButton(_returnBtn);
	}

	// リリース
	override public void release()
	{
		if(_backkey != null)
			_backkey.release();
		_backkey = null;
		// 子ウィンドウ
		for (int i = _aChildWindow.Count - 1; i >= 0; i--)
		{
			WindowSelectDisplay childWnd = _aChildWindow[i];
			childWnd.release();
		}
		_aChildWindow.Clear();
		// 戻るボタン
		if (_returnBtn != null)
			ButtonManager.getInstance().delButton(_returnBtn, true);
		_returnBtn = null;

		base.release();
	}

	// ウィンドウを閉じる
	override public void close()
	{
		// The loop runs over a snapshot, so changes to _aChildWindow during a close cannot disturb
		// it.
		foreach (WindowSelectDisplay window in _aChildWindow.ToArray())
			window.close();
		base.close();
	}

	// 項目をクリック
	override protected void _cbButtonClick(WindowSelectButtonBase item,ButtonBase btn)
	{
		// 子ウィンドウ
		if (_callFuncChild(item,btn))
			return;
		// ソート
		_callFuncSort(item);
		// フィルター
		_callFuncFilter(item);
		// 選択
		_callFuncSelect(item);
	}

	// 子ウィンドウ
	protected bool _callFuncChild(WindowSelectButtonBase item,ButtonBase btn)
	{
		if (item.m_childWindow != null)
		{	// 親ウィンドウを無効にする
			// This disables the current top window: the newest child, or the main window and the
			// return button when no child is open.
			_enableWindow(false);
			WindowSelectDisplay activeWindow = _getActiveChild();
			// Marks the clicked item as checked in the window that holds it. _cbClose clears this
			// mark again when the child closes.
			activeWindow.setCheck(item);
			// ウィンドウをロードして開く
			WindowSelectChildWindow childWindowData = item.m_childWindow;
			// For example, a child with 3 items uses "MmultiSubWin3BtnMc". A sort-order child uses
			// "MmultiOrderWinMc" whatever its count.
			string childSymbolName = "MmultiSubWin" + childWindowData.m_aButtonItem.Count + "BtnMc";
			// ソート順の表示の場合
			if(childWindowData.m_bSortOrder == true)
				childSymbolName = "MmultiOrderWinMc";
			MovieClip childWindow = ResourceManager.getInstance().createResource(childSymbolName, RESOURCE_PATH);
			// 子ウィンドウの位置はボタンの右
			AsPoint pos = new AsPoint();
			if(childWindowData.m_bSetPos)
				pos = childWindowData.m_pos.clone();
			else
			{
				MovieClip btnMc = btn.movie;
				// The button's top-left corner is taken in global coordinates, then moved to its
				// right edge. For example, x 600 and width 200 give 600 + 200 - 15 = 785.
				pos = new AsPoint(btnMc.localToGlobal(new UnityEngine.Vector2()));
				pos.x += btnMc.width;
				pos.x += _CHILD_OFFSET_X;
				// 画面外にはみ出さないように調整
				if (pos.x + childWindow.width > 964)
					pos.x -= pos.x + childWindow.width - 964;
				// The window is kept inside 964 by 576. For example, y 500 with height 150 is
				// moved up by 74 to 426. A preset m_pos skips this clamping.
				if (pos.y + childWindow.height > 576)
					pos.y -= pos.y + childWindow.height - 576;
			}
			childWindow.x = pos.x;
			childWindow.y = pos.y;
			// The child is added to _parent, not to _mc. WindowSelectDisplay.release removes it
			// from there again.
			_parent.addChild(childWindow);
			// ウィンドウをオープン
			WindowSelectDisplay wnd = new WindowSelectDisplay(childWindow, childWindowData.m_aButtonItem, this._cbButtonClick, this._cbClose,true);
			wnd.open();
			_aChildWindow.Add(wnd);
			return true;
		}
		return false;
	}

	// ウィンドウのイネーブル
	override protected void _enableWindow(bool sw)
	{
		// Only the topmost window is switched, so the windows below stay disabled while a child is
		// open.
		if (_aChildWindow.Count > 0)
			_aChildWindow[_aChildWindow.Count-1].enableWindow(sw);
		else
		{
			_window.enableWindow(sw);
			_returnBtn.enable(sw);
		}
	}

	// 最後の子ウィンドウを取得
	protected WindowSelectDisplay _getActiveChild()
	{
		WindowSelectDisplay wnd = _window;
		if (_aChildWindow.Count > 0)
			wnd = _aChildWindow[_aChildWindow.Count - 1];
		return wnd;
	}

	// クローズ通知
	override protected void _cbClose(WindowSelectDisplay wnd)
	{
		// This flag is what callers poll through m_bClose.
		if (_window.Equals(wnd))
			_bClose = true;
		else
		{	// 公開されている子ウィンドウをclose
			// While the whole window is closing, children are not popped here; release frees them
			// instead. A pop releases the top child, re-enables the window below and clears the
			// check mark set in _callFuncChild.
			if (_aChildWindow.Count > 0 && !_bCloseing)
			{
				WindowSelectDisplay childWnd = _aChildWindow[_aChildWindow.Count - 1];
				childWnd.release();
				_aChildWindow.Remove(childWnd);
				_enableWindow(true);
				// チェックを最後のウィンドウ以外すべて外す
				WindowSelectDisplay activeWindow = _getActiveChild();
				activeWindow.setCheckClearAll();
			}
		}
	}

	// 戻る
	private void _cbReturn(ButtonBase btn,AsPoint pos)
	{
		// Input is disabled first, so nothing can be clicked during the out transition.
		_enableWindow(false);
		close();
	}
}
