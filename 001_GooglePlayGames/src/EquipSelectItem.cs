/*
 * One selectable row in an equipment scroll list. After loading, the row swaps in its own
 * list-button clip, fills in the name, rank, new and equipped marks, and adds a detail button that
 * reports through the detail callback. Its item icon exists only while the row is in range: it is
 * built on entry and released on exit. Rows the user cannot equip still take touches and
 * detail-button hover, but they never call the select callback and are drawn in the disabled
 * state.
 */
using pumpkin.display;

public class EquipSelectItem : ScrollViewItemBase
{
	private ProfileEquip _profEquip;
	private ItemIcon _icon;
	private ButtonBase _detailBtn;
	
	private ScrollViewBase.CallbackFunc _cbSelect;
	private ScrollViewBase.CallbackFunc _cbDetail;
	
	private const string _LABEL_EQUIP_SELECT_ON = "on";
	private const string _LABEL_EQUIP_SELECT_OFF = "off";

	
	private int _sortType;
	
	public EquipSelectItem (MovieClip baseMc, ProfileEquip profEquip, bool bEquip,
		bool bCanEquip,
		ScrollViewBase.CallbackFunc cbSelect,
		ScrollViewBase.CallbackFunc cbDetail) : base (baseMc)
	{
		_cbSelect = cbSelect;
		_cbDetail = cbDetail;
		_profEquip = profEquip;
		_bEquip = bEquip;
		_bCanEquip = bCanEquip;
		// -1 means no sort status, so the title shows the item name.
		_sortType = -1;
	}
	
	public ProfileEquip m_profEquip {
		get {
			return _profEquip;
		}
	}

	private bool _bDispName = false;
	private bool _bEquip;
	private bool _bCanEquip;
	
	
	protected override void _afterLoad() {
		(m_sprite as DisplayObjectContainer).removeAllChildren();
		
		construct(ResourceManager.getInstance().createResource("equipItemListBtnMc", "UserInterface/UI_Equip.swf"));
		_setupDisplay ();
		
		_detailBtn = new ButtonBase (_mc.getChildByName ("detailBtn"), _cbDetailBtn);
		
		TextControl.setIdText (_detailBtn.getMc ().getChildByTree ("textMc.textDt"), 2034);

		_addButton (_detailBtn);

		// setTitleText may have been called before loading and returned early; calling it again
		// applies the stored flag to the new clip.
		setTitleText (_bDispName);
	}
	
	public void setEquipState (bool bEquip)
	{
		// The flag is stored before the clip check, so a call made while the clip lacks equipIcon
		// still takes effect when _setupDisplay calls this method again.
		_bEquip = bEquip;
		
		if ((_mc.getChildByTree ("equipIcon")) == null) {
			return;
		}
		
		(_mc.getChildByName ("equipIcon") as MovieClip).visible = _bEquip;
		
		// The seat shows "on" only when the item is both equipped and equippable.
		ZnUtils.StopLabel (_mc.getChildByTree ("selectBase.listSeatMc"),
			(_bEquip && _bCanEquip) ? _LABEL_EQUIP_SELECT_ON : _LABEL_EQUIP_SELECT_OFF);
	}
	
	private void _setupDisplay() {
		TextControl.setText (_mc.getChildByTree ("textMc.textDt"), _profEquip.m_dispPlusName);
		ZnUtils.StopLabel (_mc.getChildByName ("itemRankMc"), EquipCommon.A_LABEL_RANK[_profEquip.m_equip.m_rank]);
		ZnUtils.StopLabel (_mc.getChildByName ("itemBgRankMc"), EquipCommon.A_LABEL_RANK[_profEquip.m_equip.m_rank]);
		
		(_mc.getChildByName ("newIcon") as MovieClip).visible = _profEquip.m_isNew;
		(_mc.getChildByName ("itemKiraMc") as MovieClip).visible = (_profEquip.m_equip.m_spType != -1);
		
		setEquipState (_bEquip);
		
		// Non-equippable rows stop on "disable"; all others stop on "offMouse".
		ZnUtils.StopLabel (_mc, _bCanEquip ? "offMouse" : "disable");
	}
	
	protected override void _inRange() {
		base._inRange();
		
		// A repeated range entry discards the old icon first, so only one icon sits in itemNull.
		if (_icon != null) {
			if (_icon.parent != null) {
				_icon.parent.removeChild (_icon);
			}
			
			_icon.Release ();
			_icon = null;
		}
		
		_icon = new ItemIcon (_profEquip.m_equip.m_spec, 0);
		(_mc.getChildByName("itemNull") as DisplayObjectContainer).addChild(_icon);
	}
	
	protected override void _outOfRange() {
		base._outOfRange();
		
		if (_icon != null) {
			ZnUtils.removeParent (_icon);
			_icon.Release ();
			_icon = null;
		}
	}
	
	public void setSortType (int statusType)
	{
		// Only stores the type; the title text changes on the next setTitleText call.
		_sortType = statusType;
	}
	
	public void setTitleText (bool bDispName)
	{
		_bDispName = bDispName;
		if ((_mc.getChildByTree ("textMc")) == null) {
			return;
		}
		
		
		// The item name shows when it is forced or when no sort type is set; otherwise the text
		// shows this equipment's value for the sorted status.
		if (_bDispName || _sortType == -1) {
			TextControl.setText (_mc.getChildByTree ("textMc.textDt"), _profEquip.m_dispPlusName);
			
		} else {
			TextControl.setText (_mc.getChildByTree ("textMc.textDt"),
				EquipCommon.getDispStatusText (_sortType, _profEquip));

		}
	}
	
	public override void release ()
	{
		base.release ();
		_profEquip = null;
		
		if (_icon != null) {
			if (_icon.parent != null) {
				_icon.parent.removeChild (_icon);
			}
			
			_icon.Release ();
			_icon = null;
		}
		
		if (_detailBtn != null) {
			_detailBtn.release ();
			_detailBtn = null;
		}
	}
	
	public override void control() {
		base.control();
	}
	
	// 外から使う
	public void touchEnd()
	{
		_touchEnd (this);
	}
	
	protected override bool _touch() {
		AsPoint pos = InputManager.getInstance().getPoint();
		
		// A hit returns true even for a non-equippable row, so the touch is consumed without
		// selecting anything.
		if (AScomp.hitTestPoint(_mc, pos.x, pos.y)) {
			if (_bCanEquip) {
				_cbSelect(this);
			}
			
			return true;
		}
		
		return false;
	}

	protected override bool _longTouch() {
		return false;
	}
	
	protected override bool _touchDown() {
		return false;
	}

	protected override void _onMouseItem(AsPoint pos) {
		// Non-equippable rows skip the row's own hover effect and pass hover only to _onButton,
		// when one is set.
		if (_bCanEquip) {
			base._onMouseItem(pos);
		} else {
			if (_onButton != null) {
				_onButton.onButton(pos);
			}
		}
	}
	
	protected override void _offMouseItem() {
		if (_bCanEquip) {
			base._offMouseItem();
		} else {
			if (_onButton != null) {
				_onButton.offButton(null);
			}
		}
	}
	
	private void _cbDetailBtn(ButtonBase button, AsPoint pt) {
		_cbDetail(this);
	}
}
