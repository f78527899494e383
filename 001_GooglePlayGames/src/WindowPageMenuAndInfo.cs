/*
 * Adds a second WindowMenu beside the paged menu that shows the hovered item's description and how
 * many the user owns. The panel is built in the overridden _initialize and opens and closes
 * together with the main menu. When the panel is shown, the open and close phases advance only
 * after both windows finish. Hovering an item button finds its ProfileItem with the same
 * page-and-id arithmetic as a selection and refreshes the panel; leaving the button, changing page
 * or restarting clears it.
 */
using System.Collections;
using pumpkin.display;

public class WindowPageMenuAndInfo : WindowPageMenu {
	protected WindowMenu	_informationWindowMenu;
	protected AsPoint _infoPosition;
	protected bool _bInformationWindowOpened;
	protected bool _bInformationWindowOpenEntry;
	
	protected WindowText	_numberText;
	protected WindowText	_informationText;
	protected ProfileItem	_currentInformationItem;

	public WindowPageMenuAndInfo() {
	}
	public WindowPageMenuAndInfo(ArrayList aItems, int numPageItem, CallbackFunc cbNotify, DisplayObject parent, AsPoint position, AsPoint infoPosition, string noItemMessage) {
		construct(aItems, numPageItem, cbNotify, parent, position, infoPosition, noItemMessage);
	}

	public void construct(
			ArrayList aItems, int numPageItem,
			CallbackFunc cbNotify, DisplayObject parent, AsPoint position, AsPoint infoPosition,
			string noItemMessage) {

		// These fields are set before the base construct because the overridden _initialize runs
		// inside that call.
		_infoPosition = infoPosition.clone();
		_informationWindowMenu = null;
		_bInformationWindowOpened = false;
		_bInformationWindowOpenEntry = true;
		_informationText = null;
		_currentInformationItem = null;
		
		// The base construct already calls _initialize, so it is only called again below if the
		// windows were not built.
		construct(aItems, numPageItem, cbNotify, parent, position, noItemMessage);
		
		if (_informationWindowMenu == null) {
			_initialize();
		}
	}
	/// <summary>
	/// The info panel is detached and released before the base releases the main menu.
	/// </summary>
	public override void release() {
		if (_informationWindowMenu != null) {
			if (_informationWindowMenu.parent != null) {
				_informationWindowMenu.parent.removeChild(_informationWindowMenu);
			}
			_informationWindowMenu.release();
			_informationWindowMenu = null;
		}
		base.release();
	}
	public override void forceOpen() {
		_informationWindowMenu.opened(_infoPosition.x,_infoPosition.y,1);
		base.forceOpen();
	}
	protected override void _restart(ArrayList aItems) {
		_updateInformationWindow(null);
		base._restart(aItems);
	}
	/// <summary>
	/// The current page is rebuilt so its item buttons take the new enable state.
	/// </summary>
	public override void enable(bool bEnable) {
		base.enable(bEnable);
		_informationWindowMenu.enable(bEnable);
		_updateItemWindow(_currentPage);
	}


	/// <summary>
	/// The info panel is ticked before the main menu and the phase logic.
	/// </summary>
	public override bool control() {
		if (_informationWindowMenu != null) {
			_informationWindowMenu.control();
		}
		base.control();

		return true;
	}
	
	/// <summary>
	/// The panel is created before base._initialize builds the main menu and the first page. With
	/// _bNumberVisible false, as construct sets it, the panel gets an owned-count row and a
	/// separator above the description. Cancel and button push are switched off on the panel.
	/// </summary>
	protected override void _initialize() {
		_informationWindowMenu = new WindowMenu(null, 0, null);
		addChild(_informationWindowMenu);
		
		if (!_bNumberVisible) {
			_numberText = new WindowText("もっている数：　　　",1f,false,true);
			_informationWindowMenu.addWindowItem(_numberText, false);
			_informationWindowMenu.addWindowItem(new WindowSeparator(), false);
		}
		_informationText = new WindowText("　　　　　　　　　　　　　　　\n　　　　　　　　　　　　　　　\n　　　　　　　　　　　　　　　",1f,false,true);
		_informationWindowMenu.addWindowItem(_informationText, false);
		_informationWindowMenu.setEnableCancel(false);
		_informationWindowMenu.setButtonPush(false);
		_updateInformationWindow(null);
		base._initialize();
	}
	protected override void _stepReopen() {
		base._stepReopen();
		addChild(_informationWindowMenu);
		_updateInformationWindow(null);
		_informationWindowMenu.open(_infoPosition.x, _infoPosition.y, 1);
	}
	/// <summary>
	/// _bInformationWindowOpenEntry decides whether the panel opens with the menu, and
	/// _bInformationWindowOpened records that it did, which the open and close phases check.
	/// </summary>
	protected override void _stepOpen() {
		if (_bInformationWindowOpenEntry) {
			_updateInformationWindow(null);
			_informationWindowMenu.open(_infoPosition.x, _infoPosition.y, 1);
			_bInformationWindowOpened = true;
		}
		base._stepOpen();
	}
	/// <summary>
	/// Work begins when the main menu is open and, if the panel was opened, when the panel is open
	/// too.
	/// </summary>
	protected override void _controlOpen() {
		if (_itemWindowMenu.isOpen()) {
			if ((_bInformationWindowOpened && _informationWindowMenu.isOpen()) || !_bInformationWindowOpened) {
				_step(PHASE_WORK);
			}
		}
	}
	protected override void _stepClose() {
		base._stepClose();
		if (_bInformationWindowOpened) {
			_informationWindowMenu.close();
		}

	}
	/// <summary>
	/// Done waits for the panel to end only if the panel was opened.
	/// </summary>
	protected override void _controlClose() {
		if (_itemWindowMenu.isEnd()) {
			if ((_bInformationWindowOpened && _informationWindowMenu.isEnd()) || !_bInformationWindowOpened) {
				_step(PHASE_DONE);
			}
		}
	}
	
	/// <summary>
	/// Does nothing when given the item already shown, so repeated hovers do not rebuild the text.
	/// A null item blanks both texts. Otherwise the description comes from the item's data, and an
	/// inventory entry with a positive expiry adds a line giving the remaining time.
	/// </summary>
	protected void _updateInformationWindow(ProfileItem InformationItem) {
		if (_currentInformationItem != InformationItem) {
			_currentInformationItem = InformationItem;
			if (_currentInformationItem != null) {

				ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObject(_currentInformationItem);

				int expire = -1;
				string expMessage = string.Empty;

				ProfileItemInventory inv =  InformationItem as ProfileItemInventory;
				if (inv != null) {
					expire = inv.m_expire;
				}
				if (expire > 0) {
					string final;
					// The remaining time uses the largest whole unit, e.g. 200000 s gives 2 days,
					// 5000 s gives 1 hour and 200 s gives 3 minutes; zero or less gives the
					// expired note.
					int leftSec = expire - ProfileSystem.getInstance().getNowEpochTime();
					if (leftSec <= 0) {
						final = itemData.m_explanation + "\n" + "(利用期限切れ)";
					} else {
						string mess;
						int days = leftSec / 60/60/24;
						if (days < 1 ) {
							int h = leftSec / 3600;
							if( h < 1) {
								int m = leftSec / 60;
								mess = "(" + Printf.printf(MessageManager.getInstance().getMessage(1292), m) + ")";
							} else {
								mess = "(" + Printf.printf(MessageManager.getInstance().getMessage(1291), h) + ")";
							}
						} else {
							mess = "(" + Printf.printf(MessageManager.getInstance().getMessage(1290), days) + ")";
						}
						final = itemData.m_explanation + "\n" + ZnUtils.str2zenkaku(mess);
					}

					expMessage = final;
				} else {
					expMessage = itemData.m_explanation;
				}
				_informationText.SetText(expMessage);

				// The count is left-padded with full-width spaces to two places, so a one-digit
				// count gets one space and a two-digit count gets none.
				int itemNum = ProfileSystem.m_profileUser.getItemNum(itemData.m_category, itemData.m_id);
				string numberSpace = ZnUtils.str2zenkaku(ZnUtils.createSpaceString(2 - itemNum.ToString().Length));
				if (_numberText != null) {
					_numberText.SetText("もっている数： " + numberSpace + ZnUtils.int2zen(itemNum));
				}
			} else {
				_informationText.SetText("　　　　　　　　　　　　　　　\n　　　　　　　　　　　　　　　\n　　　　　　　　　　　　　　　");
				if (_numberText != null) {
					_numberText.SetText("もっている数：　　");
				}
			}
		}
	}
	/// <summary>
	/// The panel is cleared after a page change because the hovered button no longer exists.
	/// </summary>
	protected override void _updatePageCallBackFunc(int numPage) {
		base._updatePageCallBackFunc(numPage);
		_updateInformationWindow(null);
	}
	//マウスボタン用コールバック　一番下のon/offMouseCallBackを入れ換えて使用
	protected override void _itemOnMouseCallBack(WindowItem item) {
		// The index uses the same offset as a selection, e.g. page 1, 5 per page and id 102 give
		// 7. An element that is not a ProfileItem casts to null and clears the panel.
		WindowButtonBase btn = item as WindowButtonBase;
		base._itemOnMouseCallBack(item);
		int index = (_currentPage * _numPageItem) + (btn.getResultId() - _MAGIC_ID_FIRST);
		ProfileItem itemObj = _aItems[index] as ProfileItem;
		_updateInformationWindow(itemObj);
	}
	protected override void _itemOffMouseCallBack(WindowItem item) {
		base._itemOffMouseCallBack(item);
		_updateInformationWindow(null);
	}


	/// <summary>
	/// Before the panel exists this only sets the entry flag so that _stepOpen opens it; after that
	/// it opens the panel at once unless it is already open.
	/// </summary>
	public void openInformationWindow() {
		if (_informationWindowMenu == null) {
			_bInformationWindowOpenEntry = true;
		} else {
			if (!_bInformationWindowOpened) {
				addChild(_informationWindowMenu);
				_updateInformationWindow(null);
				_informationWindowMenu.open(_infoPosition.x, _infoPosition.y, 1);
				_bInformationWindowOpened = true;
			}
		}
	}
	/// <summary>
	/// Asserts that the panel exists; closing a panel that is not open does nothing.
	/// </summary>
	public void closeInformationWindow() {
		DebugUtil.assert(_informationWindowMenu != null,"WindowPageMenuAndInfo.as:265");
		if (_informationWindowMenu != null) {
			if (_bInformationWindowOpened) {
				_informationWindowMenu.close();
				_bInformationWindowOpened = false;
			}
		}
	}
	public bool isOpenedInformationWindow() {
		return _bInformationWindowOpened;
	}
}
