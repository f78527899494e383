/*
 * Shows the monster list used on the farm screen. Monsters can be selected only when the list is
 * not in display-only mode and the monster passes the lock and state checks. The list holds a
 * display-only flag that starts true. It pushes that flag into each FarmMonsterSelectItem before
 * the item's select marks are redrawn. In display-only mode an item hides its select marks instead
 * of drawing the normal selection. Opening and closing the sort window and the status window are
 * reported through one bool callback: true on open, false after the close animation ends.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;

public class FarmMonsterSelectItem : MonsterSelectItemBase
{
	/// <summary>
	/// When true, _setSelect hides the item's select marks instead of drawing the normal selection.
	/// </summary>
	protected bool						_bOnlyDisplay;

	public FarmMonsterSelectItem()
	{
	}

	public FarmMonsterSelectItem(
		int						index,
		float					itemHeight,
		int						sortId,
		ZnCallback.IntCallback	cbInRange,
		ZnCallback.IntCallback	cbOutRange,
		bool					bOnlyDisplay)
	{
		construct(
			index,
			itemHeight,
			sortId,
			cbInRange,
			cbOutRange,
			bOnlyDisplay);
	}

	public void construct(
		int						index,
		float					itemHeight,
		int						sortId,
		ZnCallback.IntCallback	cbInRange,
		ZnCallback.IntCallback	cbOutRange,
		bool					bOnlyDisplay)
	{
		_bOnlyDisplay	= bOnlyDisplay;
		base.construct(
			index,
			itemHeight,
			sortId,
			cbInRange,
			cbOutRange);
	}


	// 表示更新
	public void setOnlyDisplay(bool bOnlyDisplay)
	{
		// Only stores the flag and draws nothing. The list calls _setItemSelectStatus right after
		// it, so the marks are redrawn with the new value.
		if (_bOnlyDisplay != bOnlyDisplay) {
			_bOnlyDisplay		= bOnlyDisplay;
		}
	}


	// 選択表示更新
	override protected void _setSelect(
		MovieClip	infoMc,
		bool		bEnable,
		int			selectIndex,
		bool		bVisibleNumber)
	{
		// Only the three named child clips are hidden, and bEnable, selectIndex and bVisibleNumber
		// are ignored. Nothing is drawn for a selection in this mode.
		if (_bOnlyDisplay) {
			MovieClip targetMc;
			targetMc			= infoMc.getChildByName("impossibleMc") as MovieClip;
			targetMc.visible	= false;
			
			targetMc			= infoMc.getChildByName("ChoiceRay") as MovieClip;
			targetMc.visible	= false;

			targetMc			= infoMc.getChildByName("ChoiceNumberMc") as MovieClip;
			targetMc.visible	= false;
		} else {
			base._setSelect(
				infoMc,
				bEnable,
				selectIndex,
				bVisibleNumber);
		}
	}
}


// ファーム用一覧モンスタセレクト
public class FarmMonsterSelectList : MonsterSelectListBase
{
	/// <summary>
	/// Starts as true in construct. While it is true, _checkSelect rejects every monster, so
	/// getSelectableNum returns 0 until setDisplayOnly(false) is called.
	/// </summary>
	protected bool							_bOnlyDisplay;
	/// <summary>
	/// Receives true when a sort or status window opens and false once its close animation has
	/// finished. It may be null, and every call site checks for that.
	/// </summary>
	protected ZnCallback.BoolCallback		_cbOpenWindow;



	// コンストラクタ
	public FarmMonsterSelectList()
	{
		
	}

	public FarmMonsterSelectList(
		DisplayObjectContainer		parent,
		ZnCallback.BoolCallback		cbOpenWindow,
		ZnCallback.DefaultCallback	cbSelect	= null,
		int							cbtType		= 0)
	{
		construct(
			parent,
			cbOpenWindow,
			cbSelect,
			cbtType);
	}

	public virtual void construct(
		DisplayObjectContainer		parent,
		ZnCallback.BoolCallback		cbOpenWindow,
		ZnCallback.DefaultCallback	cbSelect	= null,
		int							cbtType		= 0)
	{
		// These fields are all assigned before base.construct is called, so they already hold the
		// farm values when it runs.
		_cbOpenWindow					= cbOpenWindow;
		_listSymbolName					= "MonsListFarmMc";
		_itemSymbolName					= "ListPartsFarm";
		_listInstanceName				= "monsterListMc.listMc";
		_sortBtnInstanceName			= "monsterListMc.sortAndNarrowMc.sortBtn";
		_sortSetting					= 1;
		_topMargin						= 80;
		_bottomMargin					= 40;
		_bOnlyDisplay					= true;
		// 基底コンストラクタ
		base.construct(
			parent,
			cbSelect,
			cbtType);
	}

	override public void release()
	{
		base.release();

		_cbOpenWindow					= null;
}


	// 選択可能な数の取得
	public int		getSelectableNum()
	{
		int num;
		num					= 0;
		// Counts over the displayed monsters (_aDispMons), not the selected ones. Any monster
		// rejected by _checkSelect is left out of the count.
		foreach(ProfileMonster profMons in _aDispMons) {
			if (_checkSelect(profMons)) {
				num++;
			}
		}
		return num;
	}


	// OnlyDisplay更新
	public void setDisplayOnly(
		bool	bOnlyDisplay)
	{
		// Does nothing when the value is unchanged. On a real change the current selection is
		// dropped, because it was made under the other mode, and every item is redrawn.
		if (_bOnlyDisplay != bOnlyDisplay) {
			_bOnlyDisplay	= bOnlyDisplay;
			_aSelectMons.Clear();
			_updateSelectStatus();
		}
	}


	// 選択モンスター拘束チェック
	public int	byeCheckSelectMonster()
	{
		// Returns 0 to 3, and the first rule that matches wins. The result is 2 if the selection
		// count is at least m_profileUser.m_totalMonster, else 3 if any selected monster fails
		// _checkSelect, else 1 if any has m_rank of 4 or more, else 0. Example: with
		// m_totalMonster 10 and two selected monsters, one locked and one of rank 5, the result is
		// 3.
		int		ret;
		ret					= 0;

		int		num;
		bool	bDisable;
		bool	bRare;
		num					= 0;
		bDisable				= false;
		bRare			= false;
		foreach(ProfileMonster profMons in _aSelectMons) {
			if (!_checkSelect(profMons)) {
				bDisable		= true;
			}
			if (profMons.m_rank >= 4) {
				bRare	= true;
			}
			num++;
		}
		if (num >= ProfileSystem.m_profileUser.m_totalMonster) {
			ret				= 2;
		} else
		if (bDisable) {
			ret				= 3;
		} else
		if (bRare) {
			ret				= 1;
		}

		return ret;
	}


	// 並び替え画面を開く
	override protected void _openSortWindow()
	{
		base._openSortWindow();

		// The callback fires after the base window has been opened.
		if (_cbOpenWindow != null) {
			_cbOpenWindow(
				true);
		}
	}

	// 並び替え画面を閉じたとき(アニメ終了後)
	override protected void _endCloseSortWnd()
	{
		base._endCloseSortWnd();
		// The callback fires only after the base close handling has run, that is, once the close
		// animation has ended.
		if (_cbOpenWindow != null) {
			_cbOpenWindow(
				false);
		}
	}

	// モンスターステータス画面を開く
	protected override void _openStatusWindow(
		ProfileMonster	profMons)
	{
		base._openStatusWindow(
			profMons);
		if (_cbOpenWindow != null) {
			_cbOpenWindow(
				true);
		}
	}


	// モンスターステータス画面を閉じたとき(アニメ終了後)
	protected override void _onEndCloseStatusWnd(
		CEvent	cevent)
	{
		base._onEndCloseStatusWnd(
			cevent);
		if (_cbOpenWindow != null) {
			_cbOpenWindow(
				false);
		}
	}


	// 選択OK
	override protected bool _checkSelect(
		ProfileMonster profMons)
	{
		if (profMons == null)	{ return false; }
		// Display-only mode rejects every monster, whatever its own flags are. Otherwise a monster
		// is selectable only when m_bLock, m_bCarriageParty and m_bSlarin are all false.
		if ((_bOnlyDisplay)		||
			(profMons.m_bLock)				||
			(profMons.m_bCarriageParty)		||
			(profMons.m_bSlarin)) {
				return false;
		}

		return true;
	}

	// ステータス更新
	override protected void _updateStatus()
	{
		// Builds a new ArrayList without the locked monsters and swaps it in. Monsters failing the
		// other _checkSelect flags stay selected here.
		ArrayList	aSelectMons;
		aSelectMons				= new ArrayList();
		foreach(ProfileMonster profMons in _aSelectMons) {
			if (!profMons.m_bLock) {
				aSelectMons.Add(profMons);
			}
		}
		_aSelectMons			= aSelectMons;
	}

	// 未所持・選択状態更新
	override protected void _updateSelectStatus()
	{
		foreach(ScrollViewItemBase item in _aItem) {
			FarmMonsterSelectItem		farmItem;
			farmItem			= item as FarmMonsterSelectItem;
			// Items that are not FarmMonsterSelectItem are skipped. The flag is set before
			// _setItemSelectStatus so the redraw takes the current mode into account.
			if (farmItem != null) {
				farmItem.setOnlyDisplay(
					_bOnlyDisplay);
				_setItemSelectStatus(
					farmItem);
			}
		}
	}


	// アイテム生成処理・アイテムのListへの追加
	override protected void _createItem(
		int index)
	{
		FarmMonsterSelectItem	item;
		// New items get the list's current flag, so items created after a mode change match the
		// items already shown.
		item						= new FarmMonsterSelectItem(
			index,
			_itemHeight,
			_sortId,
			new ZnCallback.IntCallback(
				_cbItemInRange),
			new ZnCallback.IntCallback(
				_cbItemOutRange),
			_bOnlyDisplay);
		_addItem(
			item);
	}
}
