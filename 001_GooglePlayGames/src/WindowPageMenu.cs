/*
 * Runs a paged selection menu: a WindowMenu holding a WindowPageList of item buttons plus a close
 * button, driven by a phase state machine. The owner calls open and then control once per frame.
 * control ticks the menu and the current phase's _control hook, which moves on through _step, from
 * open to work once the menu reports open, and from preclose through close to done once it reports
 * ended. Each page is built by _updateItemWindow from _aItems through _createWindowItem, which a
 * subclass must supply. A pick or the close button reaches _cbNotify with the chosen element or
 * null, after which the menu waits or closes depending on m_bAutoClose.
 */
using System.Collections;
using pumpkin.display;

public class WindowPageMenu : Sprite {
	public delegate void CallbackFunc(object a);

	/// <summary>
	/// Item button result ids start at this value, and the offset from it is the button's slot on
	/// the current page.
	/// </summary>
	protected const int _MAGIC_ID_FIRST = 100;

	protected const int PHASE_IDLE		= 0;
	protected const int PHASE_REOPEN		= 3;
	protected const int PHASE_OPEN		= 4;
	protected const int PHASE_WORK		= 5;
	protected const int PHASE_WAIT		= 6;
	protected const int PHASE_PRECLOSE	= 7;
	protected const int PHASE_CLOSE		= 8;
	protected const int PHASE_DONE		= 9;
	protected const int PHASE_MAX		= 10;
	
	/// <summary>
	/// Fallback height given to the no-item row; m_defaultHeight can replace it.
	/// </summary>
	protected const int DEFAULT_HEIGHT	= 34;

	protected ArrayList _aItems;
	protected int _numPageItem;
	protected CallbackFunc _cbNotify;
	protected DisplayObjectContainer _parent;
	protected AsPoint _position;
	protected bool _bNumberVisible;

	protected int	_phase;
	protected bool	_bExit;
	protected int	_numItem;
	protected int	_currentPage;
	protected int	_numPage;
	protected WindowMenu	_itemWindowMenu;
	protected WindowPageList	_windowPageList;
	protected WindowOuterButton	_windowCloseItem;
	protected ArrayList	_aItemButton;
	protected int	_resultIndex;
	protected bool	_bAutoClose;
	protected bool	_bEnable;
	protected string	_noItemMessage;
	protected int _windowType;
	protected int _defaultHeight;


	public WindowPageMenu() {
	}
	public WindowPageMenu(ArrayList aItems, int numPageItem, CallbackFunc cbNotify, DisplayObject parent, AsPoint position, string noItemMessage) {
		construct(aItems, numPageItem, cbNotify, parent, position, noItemMessage);
	}
	
	public virtual int m_numPageItem {
		get {
			return _numPageItem;
		}
	}
	public virtual int m_numItem {
		get {
			return _numItem;
		}
	}
	/// <summary>
	/// The setter does not clamp; the value goes straight to the page list and that page is
	/// rebuilt.
	/// </summary>
	public virtual int m_currentPage {
		get {
			return _currentPage;
		}
		set {
			_currentPage = value;
			_windowPageList.changeCurrentPageAndPageNumberOfPage(value, _numPage);
			_updateItemWindow(_currentPage);
		}
	}
	public virtual bool m_bAutoClose {
		get {
			return _bAutoClose;
		}
		set {
			_bAutoClose = value;
		}
	}
	public virtual int m_defaultHeight {
		set {
			_defaultHeight = value;
		}
	}
	/// <summary>
	/// parent must be a DisplayObjectContainer because it is cast and used at once; aItems must be
	/// non-null and numPageItem above zero, since _initPageNum reads the count and divides by the
	/// page size. The virtual _initialize runs last, after every field it reads has been set.
	/// </summary>
	public virtual void construct(
			ArrayList aItems, int numPageItem,
			CallbackFunc cbNotify, DisplayObject parent, AsPoint position,
			string noItemMessage) {

		_cbNotify = cbNotify;
		_position = position.clone();
		_noItemMessage = noItemMessage;
		_parent = parent as DisplayObjectContainer;
		_parent.addChild(this);
		
		_bNumberVisible = false;
		
		_phase = PHASE_IDLE;
		_bExit = false;

		_initPageNum(aItems, numPageItem);
		_itemWindowMenu = null;
		_resultIndex = -1;
		_bAutoClose = false;
		_bEnable = true;
		_windowType = 1;
		_defaultHeight = DEFAULT_HEIGHT;
		_initialize();
	}
	public virtual void release() {
		if (_parent != null) {
			_parent.removeChild(this);
			_parent = null;
		}
		if (_windowPageList != null) {
			_windowPageList.release();
		}
		if (_windowCloseItem != null) {
			_windowCloseItem.release();
		}
		if (_itemWindowMenu != null) {
			if (_itemWindowMenu.parent != null) {
				_itemWindowMenu.parent.removeChild(_itemWindowMenu);
			}
			_itemWindowMenu.release();
			_itemWindowMenu = null;
		}
		_aItemButton = null;
	}
	/// <summary>
	/// From idle it begins opening, and while working or waiting it restarts with aItem (or
	/// rebuilds the current page when that is null). From done it reopens, and every other phase
	/// returns false.
	/// </summary>
	public virtual bool open(ArrayList aItem=null) {
		switch (_phase) {
		case PHASE_IDLE: 
			_step(PHASE_OPEN);
			return true;
		case PHASE_WORK: 
		case PHASE_WAIT:
			retry(aItem);
			return true;
		case PHASE_DONE:	
			return reopen();
		}
		return false;
	}
	
	public virtual void forceOpen() {
		_itemWindowMenu.opened(_position.x,_position.y,_windowType);
	}
	public virtual bool reopen() {
		if (_phase == PHASE_DONE) {
			_step(PHASE_REOPEN);
			return true;
		}
		return false;
	}
	public virtual bool retry(ArrayList aItems=null) {
		if (_phase == PHASE_WAIT || _phase == PHASE_WORK) {
			_restart(aItems);
			return true;
		}
		return false;
	}
	
	public virtual void forceRestart() {
		_itemWindowMenu.restart(true, false);
		_step(PHASE_WORK);
	}
	
	/// <summary>
	/// A new list replaces the items and the page count; without one, the current page is rebuilt.
	/// In both cases the menu restarts and the phase returns to work.
	/// </summary>
	protected virtual void _restart(ArrayList aItems) {
		if (aItems != null) {
			updateItemList(aItems);
		} else {
			_updateItemWindow(_currentPage);
		}
		_itemWindowMenu.restart(true, false);
		_step(PHASE_WORK);
	}

	/// <summary>
	/// The page count is a ceiling division with a floor of one, e.g. 11 items at 5 per page give
	/// (11 + 4) / 5 = 3, and 0 items give 1. The current page is then clamped into 0..count-1, so a
	/// shorter list never leaves it past the end.
	/// </summary>
	public virtual void updateItemList(ArrayList aItems) {
		_aItems = aItems;
		_numItem = _aItems.Count;
		_numPage = (_numItem + (_numPageItem-1)) / _numPageItem;
		if (_numPage == 0) {
			_numPage = 1;
		}
		if (_currentPage >= _numPage) {
			_currentPage = _numPage - 1;
		}
		if (_currentPage < 0) {
			_currentPage = 0;
		}
		_windowPageList.changeCurrentPageAndPageNumberOfPage(_currentPage, _numPage);
	}
	
	/// <summary>
	/// Preclose's entry hook steps straight on to close.
	/// </summary>
	public virtual void close() {
		_step(PHASE_PRECLOSE);
	}

	public virtual bool isWait() {
		if (_phase == PHASE_WAIT) {
			return true;
		}
		return false;
	}
	public virtual bool isDone() {
		if (_phase == PHASE_DONE) {
			return true;
		}
		return false;
	}
	//#リニューアル時Enable対応
	public virtual void enable(bool bEnable) {
		// The flag is stored so that _updateItemWindow applies it again each time a page is
		// rebuilt.
		_itemWindowMenu.enable(bEnable);
		_windowPageList.enable(bEnable);
		_bEnable = bEnable;
	}
	/// <summary>
	/// The index refers to the current page's buttons, not the whole item list; an index out of
	/// range is ignored.
	/// </summary>
	public virtual void setItemButtonEnableByIndex(int index, bool bEnable) {
		if (_aItemButton != null && index >= 0 && index < _aItemButton.Count) {
			WindowItem item = _aItemButton[index] as WindowItem;
			item.enable(bEnable);
		}
	}
	public virtual void setCloseText(int id) {
		_windowCloseItem.setText(MessageManager.getInstance().getMessage(id));
	}

	/// <summary>
	/// Does nothing when the menu is already in the target phase. Leaving work runs _endWork first,
	/// and the new phase is stored before its entry hook runs, so a hook that calls _step itself
	/// (as _stepPreClose does) chains correctly.
	/// </summary>
	protected virtual void _step(int phase) {
		if (_phase != phase) {
			int lastPhase = _phase;
			switch (lastPhase) {
			case PHASE_WORK:
				_endWork();
				break;
			}
			
			_phase = phase;
			switch (_phase) {
			case PHASE_IDLE:
				if (true) {
					_stepIdle();
				}
				break;
			case PHASE_REOPEN:
				if (true) {
					_stepReopen();
				}
				break;
			case PHASE_OPEN:
				if (true) {
					_stepOpen();
				}
				break;
			case PHASE_WORK:
				if (true) {
					_stepWork();
				}
				break;
			case PHASE_WAIT:
				if (true) {
					_stepWait();
				}
				break;
			case PHASE_PRECLOSE:
				if (true) {
					_stepPreClose();
				}
				break;
			case PHASE_CLOSE:
				if (true) {
					_stepClose();
				}
				break;
			case PHASE_DONE:
				if (true) {
					_stepDone();
				}
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Meant to be called once per frame; it returns true in every case.
	/// </summary>
	public virtual bool control() {
		if (_itemWindowMenu != null) {
			_itemWindowMenu.control();
		}
		switch(_phase) {
		case PHASE_IDLE:
			_controlIdle();
			break;
		case PHASE_REOPEN:
			_controlReopen();
			break;
		case PHASE_OPEN:
			_controlOpen();
			break;
		case PHASE_WORK:
			_controlWork();
			break;
		case PHASE_WAIT:
			_controlWait();
			break;
		case PHASE_PRECLOSE:
			_controlPreClose();
			break;
		case PHASE_CLOSE:
			_controlClose();
			break;
		case PHASE_DONE:
			_controlDone();
			break;
		}
		return true;
	}
	
	public virtual void setButtonPush(bool bPush) {
		_itemWindowMenu.setButtonPush(bPush);
	}

	protected virtual void _stepIdle() {
	}
	protected virtual void _controlIdle() {
	}

	/// <summary>
	/// Builds the menu with the page list first and the close button under it (labelled with
	/// message id 3), then fills page _currentPage.
	/// </summary>
	protected virtual void _initialize() {
		_itemWindowMenu = new WindowMenu(_itemWindowMenuCallBack, 0, null);
		_windowPageList = new WindowPageList(_numPage, _updatePageCallBackFunc,_numPageItem);

		_windowCloseItem = new WindowOuterButton(MessageManager.getInstance().getMessage(3), _returnButtonCallBack, 0);

		_itemWindowMenu.addWindowItem(_windowPageList, false);
		_itemWindowMenu.addWindowItem(_windowCloseItem, false);
		addChild(_itemWindowMenu);
		_updateItemWindow(_currentPage);
	}
	protected virtual void _stepReopen() {
		addChild(_itemWindowMenu);
		_itemWindowMenu.open(_position.x, _position.y, _windowType);
	}
	protected virtual void _controlReopen() {
		_step(PHASE_OPEN);
	}
	protected virtual void _stepOpen() {
		_itemWindowMenu.enable(true);
		_itemWindowMenu.open(_position.x, _position.y, _windowType);
	}
	/// <summary>
	/// Work begins only once the menu reports that it has finished opening.
	/// </summary>
	protected virtual void _controlOpen() {
		if (_itemWindowMenu.isOpen()) {
			_step(PHASE_WORK);
		}
	}
	protected virtual void _stepWork() {
	}
	protected virtual void _controlWork() {
	}
	protected virtual void _endWork() {
	}
	protected virtual void _stepWait() {
	}
	protected virtual void _controlWait() {
	}
	/// <summary>
	/// Preclose is a hook point, and the base version passes straight through to close.
	/// </summary>
	protected virtual void _stepPreClose() {
		_step(PHASE_CLOSE);
	}
	protected virtual void _controlPreClose() {
	}
	protected virtual void _stepClose() {
		_itemWindowMenu.close();
	}
	/// <summary>
	/// Done is reached only after the menu reports that closing has ended.
	/// </summary>
	protected virtual void _controlClose() {
		if (_itemWindowMenu.isEnd()) {
			_step(PHASE_DONE);
		}
	}
	protected virtual void _stepDone() {
	}
	protected virtual void _controlDone() {
	}

	/// <summary>
	/// Sets the page size and count and starts at page 0; updateItemList uses the same rounding.
	/// </summary>
	protected virtual void _initPageNum(ArrayList aItems, int numPageItem) {
		_aItems = aItems;
		_numPageItem = numPageItem;
		_numItem = _aItems.Count;
		_currentPage = 0;
		_numPage = (_numItem + (_numPageItem-1)) / _numPageItem;
		if (_numPage == 0) {
			_numPage = 1;
		}
	}

	/// <summary>
	/// Fills the page list for the given page index from _aItems, starting at index × _numPageItem;
	/// e.g. page 2 at 5 per page covers items 10–14 and stops early at _numItem. j counts only
	/// buttons actually created, so a null from _createWindowItem skips that element without using
	/// a slot and the next element fills it instead.
	/// </summary>
	protected virtual void _updateItemWindow(int numPage) {
		_windowPageList.clearItem();
		
		_aItemButton = new ArrayList();
		for (int i=numPage*_numPageItem, j=0;j<_numPageItem && i < _numItem;i++) {
			WindowItem windowItem = _createWindowItem(i, j);
			if (windowItem != null) {
				_windowPageList.addWindowItem(windowItem, false);
				_aItemButton.Add(windowItem);
				j++;
			}
		}
		// A page without buttons shows a single message row resized to _defaultHeight.
		if (_aItemButton.Count == 0) {
			WindowItem item = _createNoItemWindow(_noItemMessage);
			if (item != null) {
				item.changeSize(item.m_size.x,_defaultHeight);
				_windowPageList.addWindowItem(item,false);
			}
		}
		

		_itemWindowMenu.update();
		_windowPageList.updateItemsRearrangement();

		_windowPageList.enable(_bEnable);
	}
	/// <summary>
	/// The base version asserts and returns null, so a subclass must override it to produce
	/// buttons; index is the position in _aItems and num is the slot on the page.
	/// </summary>
	protected virtual WindowItem _createWindowItem(int index, int num) {
		DebugUtil.assert(false,"このクラス単体では動作しません");
		return null;
	}
	protected virtual WindowItem _createNoItemWindow(string noItemMessage) {
		return new WindowText(_noItemMessage,1f,false,true);
	}
	/// <summary>
	/// Only ResultFlag 1 is handled. An id at or above _MAGIC_ID_FIRST maps back into _aItems, e.g.
	/// page 2, 5 per page and id 103 give 2 × 5 + 3 = 13, and the phase moves to close or wait. A
	/// lower id sets the index to -1 without a phase change, and the notify callback runs in both
	/// cases.
	/// </summary>
	protected virtual void _itemWindowMenuCallBack(int ResultFlag, int ResultId) {
		if (ResultFlag == 1 && _itemWindowMenu != null) {
			int resultId = _itemWindowMenu.getResultId();
			if (resultId >= _MAGIC_ID_FIRST) {
				_resultIndex = (_currentPage * _numPageItem) + (resultId - _MAGIC_ID_FIRST);
				if (_bAutoClose) {
					_step(PHASE_CLOSE);
				} else {
					_step(PHASE_WAIT);
				}
			} else {
				_resultIndex = -1;
			}

			_callNotify();
		}
	}
	
	/// <summary>
	/// Passes the selected element, or null when _resultIndex is -1.
	/// </summary>
	protected virtual void _callNotify() {
		if (_cbNotify != null) {
			if (_resultIndex != -1) {
				_cbNotify(_aItems[_resultIndex]);
			} else {
				_cbNotify(null);
			}
		}
	}
	/// <summary>
	/// The phase is switched before notifying, and the callback always receives null here.
	/// </summary>
	protected virtual void _returnButtonCallBack() {
		if (_bAutoClose) {
			_step(PHASE_CLOSE);
		} else {
			_step(PHASE_WAIT);
		}
		_resultIndex = -1;
		if (_cbNotify != null) {
			_cbNotify(null);
		}
	}

	/// <summary>
	/// Clamps the requested page into 0.._numPage-1, rebuilds that page and restarts the menu.
	/// </summary>
	protected virtual void _updatePageCallBackFunc(int numPage) {
		_currentPage = ZnUtils.limit(numPage, 0, _numPage-1);
		_updateItemWindow(_currentPage);
		_itemWindowMenu.restart(true, false);
	}
	
	//マウスボタン用コールバック　一番下のon/offMouseCallBackを入れ換えて使用
	protected virtual void _itemOnMouseCallBack(WindowItem item) {
	}
	/// <summary>
	/// Empty hooks that subclasses override to react when the pointer enters or leaves an item.
	/// </summary>
	protected virtual void _itemOffMouseCallBack(WindowItem item) {
	}

	/// <summary>
	/// Sets the parent that release detaches from and adds this menu to it.
	/// </summary>
	public virtual void setParentMc(DisplayObjectContainer parent) {
		_parent = parent;
		_parent.addChild(this);
	}
}
