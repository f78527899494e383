/*
 * Holds a paged list of window items inside a field sprite, lays them out in a column with the
 * page indicator (_pageMc) below, and passes start, reset, stop and enable on to every item.
 * addWindowItem links each item to the same window base and to _cbStartItem and _cbExitItem. After
 * the item set changes, _itemRearrangement has to run to rebuild the field and recompute _size.
 * Choosing an item stores it as _selectItem, and getResultId then reports that item's result id.
 */
using System;
using System.Collections;
using pumpkin.events;
using pumpkin.display;

public class WindowPageList : WindowPageItem {
	protected int		_numPageItem;
	protected ArrayList	_aItem;
	protected Sprite _fieldSpr;
	protected WindowItem _selectItem;
	protected WindowStyle		_windowStyle;
	public WindowPageList(int numPage, ZnCallback.IntCallback cbUpdatePage, int numPageItem, bool bClickSE = true) {
		_numPageItem = numPageItem;
		_aItem = new ArrayList();
		_fieldSpr = new Sprite();
		construct(numPage, cbUpdatePage);
		
		_leftButton.m_bSe = bClickSE;
		_rightButton.m_bSe = bClickSE;
		
		addChild(_fieldSpr);
	}
	public override void release() {
		base.release();
	}
	/// <summary>
	/// The style is kept because addWindowItem passes it on to every item added later.
	/// </summary>
	public override void setWindowBase(WindowBase wnd, WindowStyle windowStyle) {
		_windowStyle = windowStyle;
		base.setWindowBase(wnd, windowStyle);
	}
	public void changePageNum(int numPage, int numPageItem) {
		_numPageItem = numPageItem;
		_numPage = numPage;
	}
	/// <summary>
	/// _selectItem is cleared after the items and the base have started, so getResultId returns -1
	/// until an item is chosen in this run.
	/// </summary>
	public override void start() {
		foreach (WindowItem item in _aItem) {
			item.start();
		}
		base.start();
		
		_selectItem = null;
	}
	public override void reset() {
		base.reset();
		// Items are reset only while this list and its window base are both enabled.
		if (_bEnable && _windowBase.m_bWindowEnable) {
			foreach (WindowItem item in _aItem) {
				item.reset();
			}
		}
	}
	/// <summary>
	/// Both page arrows are removed from the style's button manager before each item is stopped.
	/// </summary>
	public override void stop() {
		_innerEnable(false);
		_windowBase.m_windowStyle.m_buttonManager.delButton(_leftButton, true);
		_windowBase.m_windowStyle.m_buttonManager.delButton(_rightButton, true);
		foreach (WindowItem item in _aItem) {
			item.stop();
		}
	}
	public override void enable(bool bEnable) {
		foreach (WindowItem item in _aItem) {
			item.enable(bEnable);
		}
		base.enable(bEnable);
	}

	/// <summary>
	/// Centres the field when the given width is wider than the list, e.g. width 300 with _size.x
	/// 200 gives _fieldSpr.x = 50; otherwise the field sits at 0.
	/// </summary>
	public override void setWidth(float width) {
		if (width > _size.x) {
			_fieldSpr.x = (width - _size.x)/2;
		} else {
			_fieldSpr.x = 0;
		}
	}


	public override void optionIn() {
		_updatePageLRBtn();
		_fieldSpr.addChild(_pageMc);
		ZnUtils.playLabel(_pageMc, "in");
	}
	public override void optionStay() {
		ZnUtils.StopLabel(_pageMc, "stay");
	}

	/// <summary>
	/// Releases every item and detaches it from its display parent, then starts a new empty list;
	/// the layout is not rebuilt here, so callers follow with updateItemsRearrangement.
	/// </summary>
	public void clearItem() {
		foreach (WindowItem item in _aItem) {
			item.release();
			if (item.parent != null) {
				item.parent.removeChild(item);
			}
		}
		_aItem = new ArrayList();
	}
	/// <summary>
	/// bTop puts the item first, which also makes it the row whose height _itemRearrangement uses
	/// for padding.
	/// </summary>
	public void addWindowItem(WindowItem item, bool bTop = false) {
		if (bTop) {
			_aItem.Insert(0, item);
		} else {
			_aItem.Add(item);
		}
		item.setWindowBase(_windowBase,_windowStyle);
		item.setParentMc(this);	
		item.setStartExitCallback(_cbStartItem, _cbExitItem);
	}
	public void updateItemsRearrangement() {
		_itemRearrangement();
	}

	/// <summary>
	/// Keeps every item that is not reference-equal to delItem, releases and detaches the matching
	/// ones, then re-lays out at once.
	/// </summary>
	public void delWindowItem(WindowItem delItem) {
		ArrayList aItem = new ArrayList();
		foreach (WindowItem item in _aItem) {
			if (delItem == item) {
				item.release();
				if (item.parent != null) {
					item.parent.removeChild(item);
				}
			} else {
				aItem.Add(item);
			}
		}
		_aItem = aItem;
		_itemRearrangement();
	}
	

	/// <summary>
	/// Every item is reset first; only a non-null start item marks the list as decided and exiting
	/// and sends start upward.
	/// </summary>
	protected void _cbStartItem(WindowItem startItem) {
		foreach (WindowItem item in _aItem) {
			item.reset();
		}
		_selectItem = startItem;
		if (_selectItem != null) {
			_bDecide = true;
			_bExit = true;
			_sendStart();		// こいつを呼んでkagが進む
		}
	}
	protected void _cbExitItem(WindowItem exitItem) {
		if (exitItem.isCancel()) {
		}
		_sendExit();
	}
	/// <summary>
	/// Clears the field and stacks the rearrangeable items at x = 0, stepping down by the largest
	/// item height seen so far, e.g. heights 20, 30, 10 land at y 0, 20, 50 and give a total of 80.
	/// </summary>
	protected void _itemRearrangement() {
		AsPoint needSize = new AsPoint(0,0);
		ZnUtils.removeMcAllChild(_fieldSpr);
		
		AsPoint maxSize = new AsPoint(0,0);
		// Width counts only masked items that are not single-horizontal, while height counts every
		// item that is not single-horizontal.
		foreach ( WindowItem item in _aItem ) {
			if (item.m_bRearrangement) {
				if (item.m_bMask && !item.m_bSingleHorz) {
					if (item.m_size.x > maxSize.x) {
						maxSize.x = item.m_size.x;
					}
				}
				if (!item.m_bSingleHorz) {
					if (item.m_size.y > maxSize.y) {
						maxSize.y = item.m_size.y;
					}
				}
			}
		}	
		// The list is never narrower than the page indicator.
		needSize.x = (maxSize.x < _pageMc.width) ? _pageMc.width : maxSize.x;
		maxSize.x = needSize.x;
		float maxHorzSize=0;
		float maxVertSize=0;
		// Every item gets the common width, including items left out of the layout.
		foreach ( WindowItem item in _aItem ) {
			item.setWidth(maxSize.x);
			if (item.m_bRearrangement) {
				item.y = needSize.y;
				item.x = maxHorzSize;
				_fieldSpr.addChild(item);
				if (maxVertSize < item.m_size.y) {
					maxVertSize = item.m_size.y;
				}				
				needSize.y += maxVertSize;
			}
		}
		
		// A short page is padded with the first item's height for each empty slot so it keeps its
		// full height, e.g. 2 items of height 34 at 5 per page add 3 × 34 = 102.
		if (_aItem.Count > 0 && _aItem.Count < _numPageItem) {
			for (int i=_aItem.Count;i<_numPageItem;i++) {
				WindowItem item = _aItem[0] as WindowItem;
				needSize.y += item.m_size.y;
			}
		}

		_size.x = needSize.x;
		// When shown, the page indicator goes under the rows, its height is added to _size.y, and
		// it is centred if the list is wider than it.
		if (_bPageVisible) {
			_pageMc.x = 0;
			_pageMc.y = needSize.y;
			_fieldSpr.addChild(_pageMc);
			
			_size.y = needSize.y + _pageMc.height;

			if (_size.x > _pageMc.width) {
				_pageMc.x = (_size.x - _pageMc.width)/2f;
			}
		} else {
			_size.y = needSize.y;
		}
		_updatePageNumberText();
		_updatePageLRBtn();
		_windowBase.update();
	}
	/// <summary>
	/// -1 means nothing has been chosen since the last start.
	/// </summary>
	public override int getResultId() {
		if (_selectItem != null) {
			return _selectItem.getResultId();
		}
		return -1;
	}

	/// <summary>
	/// The starting size is taken from the field sprite after the indicator has been added to it.
	/// </summary>
	protected override void _setup() {
		base._setup();
	  	_fieldSpr.addChild(_pageMc);
	  	_size.x = _fieldSpr.width;
	  	_size.y = _fieldSpr.height;
	}

}
