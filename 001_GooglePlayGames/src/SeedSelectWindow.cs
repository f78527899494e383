/*
 * Runs a modal counter for choosing how many seed items to use on a monster, from 1 up to a limit
 * set by stock and by a per-stat cap. The constructor builds the window and adds it to the parent
 * once; `open` sets the item, the starting count and the limit, then starts the open transition.
 * Buttons exist only between the start of opening and the end of closing. When the close
 * transition finishes, the stored callback receives whether the user confirmed, and the caller can
 * then read `m_selectCount`. `control` must be called each frame to drive the item icon.
 */
using System.Runtime.CompilerServices;
using pumpkin.display;
using pumpkin.geom;
using UnityEngine;
using static ZnCallback;

public class SeedSelectWindow : WindowInStayOut {
	public delegate	void 	CallbackFunc(ProfileEquip profEquip);

	protected DisplayObjectContainer	_parent;
	protected BoolCallback				_cbSelect;
	protected ItemIcon					_itemIcon;

	/// <summary>
	/// Upper bound for `_selectCount`, recomputed on every `open`; the lower bound is always 1.
	/// </summary>
	protected int						_selectCountMax;
	protected int						_selectCount;
	/// <summary>
	/// Set by `close` and handed to `_cbSelect` only when the close transition ends, so the
	/// callback runs after the window has animated out.
	/// </summary>
	protected bool						_bDecide;

	private ButtonBase					_upBtnL;
	private ButtonBase					_upBtnR;
	private ButtonBase					_downBtnL;
	private ButtonBase					_downBtnR;

	protected ButtonBase				_decideBtn;
	protected ButtonBase				_cancelBtn;

	/// <summary>
	/// The window movie is created and attached here once; `open` fills in per-item data on each
	/// use.
	/// </summary>
	public SeedSelectWindow(DisplayObjectContainer parent) : base(0) {
		_parent = parent;

		var wnd = ResourceManager.getInstance().createResource("SeedNumSelectMc", "main/UI_SeedList.swf");
		_setWndMc(wnd);

		_parent.addChild(_wndMc);

		var mc = wnd.getChildByName("numSelectMc") as MovieClip;
		TextControl.setIdText(mc.getChildByTree("numPossessTitleMc.textDt"), 783, false, true);		//! 所持数
		TextControl.setIdText(mc.getChildByTree("purchaseTitleMc.textDt"), 786, false, true);			//! 排出予定数
		TextControl.setIdText(mc.getChildByTree("warningMc.textDt"), 785, false, true);					//! 個以内
		TextControl.setIdText(mc.getChildByTree("purchaseUnitTextMc.textDt"), 108, false, true);		//! 個
	}

	public override void release() {
		_cbSelect = null;
		_releaseBtn();
		_releaseItem();

		ZnUtils.removeParent(_wndMc);

		base.release();
	}

	public override void control() {
		if (_itemIcon != null) {
			_itemIcon.Control();
		}
	}

	public void open(ProfileItemData profItem, ProfileMonster profMons, BoolCallback cbSelect) {
		// Each open replaces the callback and resets the count to 1.
		_cbSelect = cbSelect;

		_selectCount = 1;

		var num = ProfileSystem.m_profileUser.getItemNum(profItem.m_category, profItem.m_id);

		TextControl.setText(_wndMc.getChildByTree("numSelectMc.itemNameMc.textDt"), profItem.m_name, false, true);
		TextControl.setText(_wndMc.getChildByTree("numSelectMc.numMc.textDt"),
							ZnUtils.str2zenkaku(Printf.printf("%2d", num) + MessageManager.getInstance().getMessage(108)),
							false, true);

		// 果実使用上限
		int max = 0, now = 0;
		// For six item ids, the cap is 99 and `now` is the monster's current bonus for the
		// matching stat. Any other id leaves both at 0.
		switch (profItem.m_spec.m_itemId) {
		case 196608:
			max = 99;
			now = profMons.m_seedBonusAtk;
			break;
		case 196609:
			max = 99;
			now = profMons.m_seedBonusDef;
			break;
		case 196610:
			max = 99;
			now = profMons.m_seedBonusAgi;
			break;
		case 196611:
			max = 99;
			now = profMons.m_seedBonusInt;
			break;
		case 196612:
			max = 99;
			now = profMons.m_seedBonusHp;
			break;
		case 196613:
			max = 99;
			now = profMons.m_seedBonusMp;
			break;
		}
		// The limit is the smaller of the owned count and the room left under the cap. Example: 30
		// owned, bonus 95 of 99 gives min(30, 4) = 4.
		_selectCountMax = Mathf.Min(num, max - now);

		_createItem(profItem);

		// At this point the buttons do not exist yet, so only the digits update; the null checks
		// in `_updateCountEnable` skip the buttons.
		_updateCount();

		_openCore();
	}

	/// <summary>
	/// Only records the flag and starts the base close; the callback and cleanup wait for
	/// `_procEndClose`.
	/// </summary>
	public void close(bool bDecide = false) {
		_bDecide = bDecide;

		base.close();
	}

	public	int	m_selectCount{ get { return _selectCount; } }

	// 開く ------------------
	// open -> start -> end
	protected override void _procStartOpen() {
		// Buttons are created as the open transition begins, then `_updateCountEnable` inside
		// `_createBtn` applies the limit computed in `open`.
		_createBtn();

		base._procStartOpen();
	}

	protected override void _procEndClose() {
		// The callback fires before the icon and buttons are released, while `_selectCount` still
		// holds the chosen value.
		if (_cbSelect != null) {
			_cbSelect(_bDecide);
		}

		// Itemの解放
		_releaseItem();
		_releaseBtn();

		base._procEndClose();
	}

	protected void _createBtn() {
		// Deleting any existing buttons first keeps a repeated open from leaving duplicates
		// registered with `ButtonManager`.
		_releaseBtn();

		// 上へボタン
		var mc = _wndMc.getChildByName("numSelectMc") as MovieClip;
		_upBtnL = ButtonManager.getInstance().createButton(mc.getChildByName("arrowUp2Btn"), _cbUpBtnL);
		_upBtnR = ButtonManager.getInstance().createButton(mc.getChildByName("arrowUp1Btn"), _cbUpBtnR);

		// 下へボタン
		_downBtnL = ButtonManager.getInstance().createButton(mc.getChildByName("arrowDown2Btn"), _cbDownBtnL);
		_downBtnR = ButtonManager.getInstance().createButton(mc.getChildByName("arrowDown1Btn"), _cbDownBtnR);

		// 決定
		_decideBtn = ButtonManager.getInstance().createButton(mc.getChildByName("decideBtn"), _cbDecideBtn);
		TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 693, false, true);		//! 選択確定

		// もどる
		_cancelBtn = ButtonManager.getInstance().createButton(mc.getChildByName("backBtn"), _cbCancelBtn);
		TextControl.setIdText(_cancelBtn.movie.getChildByTree("textMc.textDt"), 12, false, true);

		_updateCountEnable();
	}

	protected void _releaseBtn() {
		if (_upBtnL != null) {
			ButtonManager.getInstance().delButton(_upBtnL, true);
			_upBtnL = null;
		}
		if (_upBtnR != null) {
			ButtonManager.getInstance().delButton(_upBtnR, true);
			_upBtnR = null;
		}
		if (_downBtnL != null) {
			ButtonManager.getInstance().delButton(_downBtnL, true);
			_downBtnL = null;
		}
		if (_downBtnR != null) {
			ButtonManager.getInstance().delButton(_downBtnR, true);
			_downBtnR = null;
		}
		if (_decideBtn != null) {
			ButtonManager.getInstance().delButton(_decideBtn, true);
			_decideBtn = null;
		}
		if (_cancelBtn != null) {
			ButtonManager.getInstance().delButton(_cancelBtn, true);
			_cancelBtn = null;
		}
	}

	protected void _createItem(ProfileItemData profItem) {
		_releaseBtn();

		// 画像表示
		_itemIcon = new ItemIcon(profItem.m_spec);
		(_wndMc.getChildByTree("numSelectMc.itemNull") as DisplayObjectContainer).addChild(_itemIcon);
	}

	protected void _releaseItem() {
		if (_itemIcon != null) {
			ZnUtils.removeParent(_itemIcon);
			_itemIcon.Release();
			_itemIcon = null;
		}
	}

	// NUM操作
	protected void _updateCount() {
		// The count is shown as two digit fields. Example: 37 shows tens 3 and ones 7, and 5 shows
		// 0 and 5.
		var v1 = _selectCount / 10;
		var v0 = _selectCount % 10;
		var mc = _wndMc.getChildByName("numSelectMc") as MovieClip;
		TextControl.setText(mc.getChildByTree("SelectNum1Mc.textDt"), ZnUtils.str2zenkaku(v1.ToString()), false, true);
		TextControl.setText(mc.getChildByTree("SelectNum0Mc.textDt"), ZnUtils.str2zenkaku(v0.ToString()), false, true);

		_updateCountEnable();
	}

	protected void _updateCountEnable() {
		// Up buttons are disabled at the limit and down buttons at 1, so the on-screen state
		// matches the clamping in the step callbacks.
		var btnU = (_selectCount < _selectCountMax);
		var btnD = (_selectCount > 1);

		if (_upBtnL	 != null ) { _upBtnL.enable(btnU); }
		if (_upBtnR	 != null ) { _upBtnR.enable(btnU); }
		if (_downBtnL != null ) { _downBtnL.enable(btnD); }
		if (_downBtnR != null ) { _downBtnR.enable(btnD); }
	}

	private void _cbUpBtnL(ButtonBase button, AsPoint pt) {
		button.reset();
		// The "2" arrows step by 10 and the "1" arrows by 1, clamped to the limit. Example: count
		// 7 with limit 12 goes to 12, not 17.
		_selectCount = Mathf.Min(_selectCount + 10, _selectCountMax);
		_updateCount();
	}

	private void _cbUpBtnR(ButtonBase button, AsPoint pt) {
		button.reset();
		_selectCount = Mathf.Min(_selectCount + 1, _selectCountMax);
		_updateCount();
	}

	private void _cbDownBtnL(ButtonBase button, AsPoint pt) {
		button.reset();
		// Clamped at 1. Example: count 4 goes to 1 on a 10-step down.
		_selectCount = Mathf.Max(_selectCount - 10, 1);
		_updateCount();
	}

	private void _cbDownBtnR(ButtonBase button, AsPoint pt) {
		button.reset();
		_selectCount = Mathf.Max(_selectCount - 1, 1);
		_updateCount();
	}

	/// <summary>
	/// Confirm and back both only start the close; `_procEndClose` later passes true or false to
	/// the caller's callback.
	/// </summary>
	protected void _cbDecideBtn(ButtonBase btn, AsPoint pos) {
		close(true);
	}

	protected void _cbCancelBtn(ButtonBase btn, AsPoint pos) {
		close(false);
	}
}
