/*
 * One row of the equipment list. The scroll view first gets a placeholder clip; _afterLoad swaps
 * it for the real row clip and fills in rank frames, the display name, a marker for special
 * equipment and a detail button. The item icon is created only while the row is in range and is
 * released when it leaves, so only rows in range hold icons. Tapping the detail button passes the
 * row's equipment to the callback.
 */
using pumpkin.display;
using pumpkin.geom;



public class HoldItemListEquipScrollItem : ScrollViewItemBase
{
	private ProfileEquip _itemData;
	private ItemIcon _icon;
	private ButtonBase _btn;
	private HoldItemListMain.CallBackClickDetail _clickDetail;

	public HoldItemListEquipScrollItem(MovieClip mc, ProfileEquip itemData, HoldItemListMain.CallBackClickDetail clickDetail) : base(mc)
	{
		_itemData = itemData;
		_clickDetail = clickDetail;
	}

	/// <summary>
	/// Calls the base release first, then unregisters the detail button and detaches and releases
	/// the icon if one exists.
	/// </summary>
	public override void release()
	{
		base.release();

		if (_btn != null)
			ButtonManager.getInstance().delButton(_btn, true);
		_btn = null;

		if (_icon != null)
		{
			ZnUtils.removeParent(_icon);
			_icon.Release();
		}
		_icon = null;
	}


	protected override void _afterLoad()
	{
		// Removes the placeholder clip before the real row clip is constructed in its place.
		_baseSpr.removeChild(_mc);

		MovieClip itemMc = ResourceManager.getInstance().createResource("otherListEquipBtn", "OtherMenu/UI_OtherItem.swf");
		this.construct(itemMc);

		// m_rank is used as an index into A_LABEL_RANK, so it must lie within that array's bounds.
		ZnUtils.StopLabel(((DisplayObjectContainer) itemMc).getChildByName("itemRankMc"), EquipCommon.A_LABEL_RANK[_itemData.m_equip.m_rank]);
		ZnUtils.StopLabel(((DisplayObjectContainer) itemMc).getChildByTree("itemBgRankMc"), EquipCommon.A_LABEL_RANK[_itemData.m_equip.m_rank]);

		TextControl.setText(((DisplayObjectContainer) itemMc).getChildByTree("equipItemNameMc.textDt"), _itemData.m_dispPlusName, false, true, null);

		DisplayObject child = ((DisplayObjectContainer) _mc).getChildByTree("itemKiraMc");
		child.visible = false;
		// An m_spType of -1 leaves the marker hidden; any other value shows it.
		if ( _itemData.m_equip.m_spType != -1 )
		{
			child.visible = true;
		}
		
		_btn = new ButtonBase(((DisplayObjectContainer) itemMc).getChildByName("detailBtn"), new ZnCallback.ButtonCallback(_cbClick), null, null, null);
		// Registering the button through _addButton ties it to this row, and release deletes it
		// again.
		_addButton(_btn);
		TextControl.setIdText(((DisplayObjectContainer) itemMc).getChildByTree("detailBtn.textMc.textDt"), 2034, false, true);
	}

	protected override void _inRange()
	{
		base._inRange();

		// A new icon is built each time the row enters range, and _outOfRange releases it.
		_icon = new ItemIcon(_itemData.m_equip.m_spec);
		(((DisplayObjectContainer) _mc).getChildByName("eItemNull") as DisplayObjectContainer).addChild(_icon);
	}

	protected override void _outOfRange()
	{
		base._outOfRange();

		if (_icon != null)
		{
			ZnUtils.removeParent(_icon);
			_icon.Release();
		}
		_icon = null;
	}

	protected void _cbClick(ButtonBase btn, AsPoint pos)
	{
		_clickDetail(_itemData);
	}

	protected override bool _touch()
	{
		return true;
	}
	protected override bool _longTouch()
	{
		return false;
	}
	protected override bool _touchDown()
	{
		return false;
	}
}
