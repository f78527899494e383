/*
 * A paged item list in which choosing an item can open a quantity dialog capped by the remaining
 * move allowance and the owned count, and the chosen inventory entry is then passed to the caller.
 * The base page menu builds the item buttons, and the menu callback maps a button's result id back
 * to an index in _aItems before calling _selectNum. While the dialog exists, _numMenu and
 * _numEntry are set and the close button is disabled. _cbDecideSellNum copies the entered value
 * into _selectItem, and _closeNumMenu tears the dialog down, moves the phase and notifies the
 * caller. control passes input to the dialog while it is open.
 */
using pumpkin.display;
using UnityEngine;

// 魔法制限Item一覧
public class AreaLimitItemList : WindowPageMenuAndInfo
{
protected float _itemTextScale = 1.5f;
protected int _buttonType = 0;
protected ProfileItemInventory _selectItem;
protected WindowMenu _numMenu;
protected WindowNumericEntry _numEntry;

protected static float _ITEM_MENU_X = 100.0f;
protected static float _ITEM_MENU_Y = 100.0f;
protected static int _NUM_PAGE_ITEM = 2;
/// <summary>
/// The info panel sits to the right of the menu: 100 + 15 + 520 = 635.
/// </summary>
protected static float _ITEM_INFO_X = _ITEM_MENU_X + 15.0f + 520.0f;
protected static float _ITEM_INFO_Y = _ITEM_MENU_Y;
protected static float _NUM_MENU_X = _ITEM_MENU_X + 328.0f;
/// <summary>
/// The quantity dialog opens at x = 428, y = 266, over the menu.
/// </summary>
protected static float _NUM_MENU_Y = _ITEM_MENU_Y + 166.0f;

// ------------------------------------------------
// コンストラクタ
// ------------------------------------------------
public AreaLimitItemList(System.Collections.ArrayList aItems, WindowPageMenu.CallbackFunc cbNotify, DisplayObjectContainer parent)
{
construct(aItems, _NUM_PAGE_ITEM, cbNotify, parent, new AsPoint(_ITEM_MENU_X, _ITEM_MENU_Y), new AsPoint(_ITEM_INFO_X, _ITEM_INFO_Y), string.Empty);
string noItemMsg = MessageManager.getInstance().getMessage(198);
_itemWindowMenu.addWindowItem(new WindowSeparator(), true);
_itemWindowMenu.addWindowItem(new WindowText(noItemMsg, 1.0f, false, true), true);
}

// ------------------------------------------------
// デストラクタ
// ------------------------------------------------
public override void release()
{
// The dialog is released before the base window so that none of its parts outlive the page.
_releaseNumMenu();
base.release();
}

// ------------------------------------------------
// 初期化
// ------------------------------------------------
protected override void _initialize()
{
// This is set before base initialisation so that the buttons built there show item counts.
_bNumberVisible = true;
base._initialize();
_windowPageList.visiblePage(false);
}

// ------------------------------------------------
// 表示用アイテムオブジェクト生成
// ------------------------------------------------
protected override WindowItem _createWindowItem(int index, int num)
{
ProfileItem itemBase = _aItems[index] as ProfileItem;
ProfileItemData itemData = ProfileSystem.m_pItemDataManager.getItemObject(itemBase);
// Result ids start at 100 plus the slot on the page, so ids below 100 stay free for other buttons
// and can be told apart in the menu callback.
WindowItem windowItem = new WindowItemButton(itemData, 100 + num, _bNumberVisible, -1, _itemTextScale, null, _buttonType);
windowItem.setMouseCallback(new WindowItem.CallbackFunc(_itemOnMouseCallBack), new WindowItem.CallbackFunc(_itemOffMouseCallBack));
return windowItem;
}

// ------------------------------------------------
// 表示用アイテムがない場合のオブジェクト生成
// ------------------------------------------------
protected override WindowItem _createNoItemWindow(string noItemMessage)
{
return new WindowText(_noItemMessage, _itemTextScale, false, true);
}

// ------------------------------------------------
// (OVERRIDE) メニュー操作後のコールバック
// ------------------------------------------------
protected override void _itemWindowMenuCallBack(int ResultFlag, int ResultId)
{
if (ResultFlag == 1 && _itemWindowMenu != null)
{
int iResultId = _itemWindowMenu.getResultId();

if (iResultId >= 100)
{
// For example, on page 2 with 2 items per page, id 101 gives index 2 * 2 + 1 = 5.
_resultIndex = _currentPage * _numPageItem + (iResultId - 100);
_selectNum(_aItems[_resultIndex] as ProfileItem);
}
else
{
//戻るボタンの時
_resultIndex = -1;
}
}
}

// ------------------------------------------------
// アイテム数選択画面の表示設定
// ------------------------------------------------
protected void _selectNum(ProfileItem itemBase)
{
_releaseNumMenu();
// A fresh entry with count 1; it is used to look up the item data and is the object finally
// reported, with its count overwritten if a quantity is entered.
_selectItem = new ProfileItemInventory(itemBase.m_category, itemBase.m_id, 1, -1, 0);
ProfileItemConsume itemData = ProfileSystem.m_pItemDataManager.getItemObject(_selectItem) as ProfileItemConsume;
// The cap is the smaller of the remaining moves and the owned count; for example, limit 10, moved
// 4 and 3 owned gives min(6, 3) = 3.
int iMax = Mathf.Min(ProfileSystem.m_profileUser.m_limitMove - ProfileSystem.m_profileUser.m_move, ProfileSystem.m_profileUser.getItemNumBySpec(_selectItem.m_spec));
// The dialog opens only for items with a damage value when more than one could be chosen;
// otherwise the selection is finished at once with count 1.
if (itemData.m_damage != -1 && iMax > 1)
{
// The remaining moves are divided by the damage and rounded up; for example, 6 remaining with
// damage 4 gives ceil(1.5) = 2, then min(2, 3 owned) = 2.
iMax = Mathf.Min(AScomp.toInt(Mathf.Ceil(((float)(ProfileSystem.m_profileUser.m_limitMove - ProfileSystem.m_profileUser.m_move) / itemData.m_damage))), ProfileSystem.m_profileUser.getItemNumBySpec(_selectItem.m_spec));

_numMenu = new WindowMenu(null, 0, null);
_parent.addChild(_numMenu);

_numMenu.addWindowItem(new WindowText("　　" + MessageManager.getInstance().getMessage(206) + "　　", 1.0f, false, true), false);
_numMenu.addWindowItem(new WindowSeparator(), false);
string postStr = MessageManager.getInstance().getMessage(108);
// The entry accepts values from 1 up to the computed cap, starting at 1.
_numEntry = new WindowNumericEntry(2, 1, iMax, 1, "　　　　　", postStr);
_numMenu.addWindowItem(_numEntry, false);
_numMenu.addWindowItem(new WindowOuterButton(MessageManager.getInstance().getMessage(9), new ZnCallback.DefaultCallback(_cbDecideSellNum), 0), false);
_numMenu.open(_NUM_MENU_X, _NUM_MENU_Y, 1);
// The close button stays disabled while the dialog is open; _closeNumMenu enables it again.
_windowCloseItem.enable(false);
}
else
{
_closeNumMenu();
}
}

// ------------------------------------------------
// 選択項目ダイアログメニューを閉じる
// ------------------------------------------------
protected void _releaseNumMenu()
{
if (_numMenu != null)
{
_numMenu.release();
}

if (_numEntry != null)
{
_numEntry.release();
}

// Clearing both fields lets control and later calls treat the dialog as closed, so repeated
// releases do nothing.
_numMenu = null;
_numEntry = null;
}

// ------------------------------------------------
// 購入数指定後のコールバック
// ------------------------------------------------
protected void _cbDecideSellNum()
{
_selectItem.m_num = _numEntry.m_value;
_closeNumMenu();
}

// ------------------------------------------------
// 購入数指定ウィンドウを閉じる
// ------------------------------------------------
protected void _closeNumMenu()
{
_releaseNumMenu();
_windowCloseItem.enable(true);

// With auto close the page closes; otherwise it waits.
if (_bAutoClose)
{
_step(PHASE_CLOSE);
}
else
{
_step(PHASE_WAIT);
}

// The selected entry is sent only when an item index was chosen; after the back button the caller
// receives null.
if (_cbNotify != null)
{
if (_resultIndex != -1)
{
_cbNotify(_selectItem);
}
else
{
_cbNotify(null);
}
}
}

// ------------------------------------------------
// 操作
// ------------------------------------------------
public override bool control()
{
// The open dialog gets its control pass before the page's own.
if (_numMenu != null)
{
_numMenu.control();
}
return base.control();
}
}
