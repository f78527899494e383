/*
 * One row of the held-item list. It keeps its item data and exposes it through m_itemData for the
 * scroll view's touch callback. _afterLoad replaces the placeholder with the real row clip and
 * fills in the item's name, its held count and its icon.
 */
using pumpkin.display;
using pumpkin.geom;




public class HoldItemListItemScrollItem : ScrollViewItem
{
	private ProfileItemData _itemData;
	private ItemIcon _img;

	public HoldItemListItemScrollItem(MovieClip mc, ProfileItemData itemData) : base(mc)
	{
		_itemData = itemData;
		_img = null;
	}

	public ProfileItemData m_itemData
	{
		get
		{
			return _itemData;
		}
	}

	public override void release()
	{
		// The icon is released before the base release; it exists only after _afterLoad has run.
		if (_img != null) _img.Release();
		_img = null;
		base.release();
	}


	protected override void _afterLoad()
	{
		_baseSpr.removeChild(_mc);

		MovieClip itemMc = ResourceManager.getInstance().createResource("otherListItemBtn", "OtherMenu/UI_OtherItem.swf");
		this.construct(itemMc);

		// The held count is read from the user profile when the row loads, so it reflects holdings
		// at that moment.
		int itemNum = ProfileSystem.m_profileUser.getItemNum(_itemData.m_category, _itemData.m_id);
		TextControl.setText(((DisplayObjectContainer) _mc).getChildByTree("itemListNameMc.textDt"), _itemData.m_name, false, true, null);
		TextControl.setText(((DisplayObjectContainer) _mc).getChildByTree("itemListNumMc.textDt"), Printf.printf(MessageManager.getInstance().getMessage(2069), itemNum), false, true, null);

		// Unlike the equipment row, the icon is created once on load and kept until release.
		_img = new ItemIcon(_itemData.m_spec);
		(((DisplayObjectContainer) itemMc).getChildByName("itemNull") as DisplayObjectContainer).addChild(_img);
	}

	/// <summary>
	/// Public entry point that runs the base touch-end handling with no argument.
	/// </summary>
	public void touchEnd()
	{
		_touchEnd(null);
	}

	protected override bool _touch()
	{
		return true;
	}
}
