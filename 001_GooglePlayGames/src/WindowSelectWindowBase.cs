/*
 * Base class that holds a selection window's clip, its input list and the results the caller reads
 * afterwards. The usual order is construct, open, then a click. A click runs _callFuncSort,
 * _callFuncFilter or _callFuncSelect, which store a result, set _bSelected, disable input and
 * close. The subclass's _cbClose then sets _bClose, and the caller reads m_bClose, m_bSelected,
 * m_aResultSort and m_resultLabel before calling release. Subclasses choose the symbol, create
 * _window and decide what enabling means.
 */
using System.Collections.Generic;
using pumpkin.display;

public abstract class WindowSelectWindowBase
{
	public const string RESOURCE_PATH = "UserInterface/UI_SystemMenu.swf";
	
	// 元になるウィンドウのシンボル名
	protected string _changeSymbolName;
	protected MovieClip _mc;
	// ウィンドウを閉じる
	protected bool _bClose;
	// 選択したか
	protected bool _bSelected;
	// クロージング中
	protected bool _bCloseing;
	
	// 親MC
	protected DisplayObjectContainer _parent;
	// ウィンドウ
	protected WindowSelectDisplay _window;
	// ソート条件
	protected System.Collections.ArrayList _aSort;
	// 結果のソート条件
	protected System.Collections.ArrayList _aResultSort;
	// 結果のソートラベル
	protected string _resultLabel;
	
	// コンストラクタ
	public WindowSelectWindowBase()
	{
		_changeSymbolName = string.Empty;
	}
	
	// クローズしたか
	public bool m_bClose
	{
		get { return _bClose; }
	}
	
	// 選択したか
	public bool m_bSelected
	{
		get { return _bSelected; }
	}
	
	// 結果のソート条件
	public System.Collections.ArrayList m_aResultSort
	{
		get {
			// The caller gets a shallow copy, so reordering it cannot change the stored result.
			return _aResultSort.Clone() as System.Collections.ArrayList;
		}
	}

	// 結果のソートラベル
	public string m_resultLabel
	{
		get { return _resultLabel; }
	}
	
	// 初期化
	virtual public void construct(pumpkin.display.DisplayObjectContainer parent, string symbolName, System.Collections.ArrayList aSort, List<WindowSelectButtonBase> aButtonItem)
	{
		// 親
		_parent = parent;
		// ウィンドウ
		_mc = ResourceManager.getInstance().createResource(symbolName, RESOURCE_PATH);
		_parent.addChild(_mc);

		// ソート条件
		_aSort = aSort.Clone() as System.Collections.ArrayList;
		// Until a sort or filter runs, the result is the input order, so a close without a
		// selection still returns the original list.
		_aResultSort = _aSort.Clone() as System.Collections.ArrayList;
		_bClose = false;
		_bSelected = false;
	}

	// リリース
	virtual public void release()
	{
		_aSort.Clear();
		_aResultSort.Clear();
		if (_window != null)
			_window.release();
		_window = null;
		_mc = null;
	}

	// ウィンドウを開く
	virtual public void open()
	{
		if (_window != null)
			_window.open();
	}

	// ウィンドウを閉じる
	virtual public void close()
	{
		// The flag is never reset. The multi-window subclass reads it to stop popping children
		// while everything closes.
		_bCloseing = true;
		if (_window != null)
			_window.close();
	}

	// ソートの関数呼び出し
	virtual protected void _callFuncSort(WindowSelectButtonBase item)
	{
		// ソート
		if(item is WindowSelectButtonSort)
		{
			WindowSelectButtonSort sortWndButton = item as WindowSelectButtonSort;
			if(sortWndButton.m_cbSort != null)
			{
				// Each sort starts from a fresh copy of the source, so a second sort does not
				// build on the first one's result.
				_aResultSort = _aSort.Clone() as System.Collections.ArrayList;
				AScomp.sort(_aResultSort,sortWndButton.m_cbSort);
				_resultLabel = item.m_label;
				_bSelected = true;
				_enableWindow(false);
				close();
			}
		}
	}

	// フィルターの関数呼び出し
	protected void _callFuncFilter(WindowSelectButtonBase item)
	{
		// フィルター
		if(item is WindowSelectButtonFilter)
		{
			WindowSelectButtonFilter filterWndButton = item as WindowSelectButtonFilter;
			if(filterWndButton.m_cbFilter != null)
			{
				_aResultSort = _aSort.Clone() as System.Collections.ArrayList;
				// The filtered list replaces the result. For example, keeping 3 of 10 entries
				// leaves 3 entries.
				_aResultSort = AScomp.filter(_aResultSort, filterWndButton.m_cbFilter);
				_resultLabel = item.m_label;
				_bSelected = true;
				_enableWindow(false);
				close();
			}
		}
	}
	
	// 選択の関数呼び出し
	protected void _callFuncSelect(WindowSelectButtonBase item)
	{
		// 選択
		if(item is WindowSelectButtonSelect)
		{
			WindowSelectButtonSelect selectWndButton = item as WindowSelectButtonSelect;
			if(selectWndButton.m_cbSelect != null)
			{
				_resultLabel = item.m_label;
				// A selection leaves _aResultSort unchanged and passes only m_selectId to the
				// callback.
				selectWndButton.m_cbSelect(selectWndButton.m_selectId);
				_bSelected = true;
				_enableWindow(false);
				close();
			}
		}
	}
	
	abstract protected void _cbButtonClick(WindowSelectButtonBase item,ButtonBase btn);
	
	// ウィンドウのイネーブル
	abstract protected void _enableWindow(bool sw);

	// クローズ通知
	abstract protected void _cbClose(WindowSelectDisplay wnd);
}
