/*
 * Scrollable list of held items. It adds one placeholder row per entry in aItemData, and the rows
 * load their own visuals later. A tap on a row reaches _cbTouchScroll, which passes that row's
 * item data to the callback given to the constructor.
 */
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;




public class HoldItemListItemScroll : ScrollViewBase
{
	private HoldItemListMain.CallBackClickItemDetail _cbItemClick;

	public HoldItemListItemScroll(MovieClip mc, List<ProfileItemData> aItemData, HoldItemListMain.CallBackClickItemDetail cbItemClick)
	{
		// _cbTouchScroll is registered here as the touch callback, so row taps are routed to it.
		this.construct(mc, new ScrollViewBase.CallbackFunc(this._cbTouchScroll), null, null, 0);
		_cbItemClick = cbItemClick;
		// The template clip is only read for its height, which sizes every placeholder row.
		MovieClip itemMc = ResourceManager.getInstance().createResource("otherListItemBtn", "OtherMenu/UI_OtherItem.swf");
		foreach (ProfileItemData data2 in aItemData)
		{
			MovieClip clip = new MovieClip();
			clip.graphics.beginFill(new UnityEngine.Color());
			clip.graphics.drawRect(0, 0, 0, itemMc.height);
			clip.graphics.endFill();
			HoldItemListItemScrollItem item = new HoldItemListItemScrollItem(clip, data2);
			this._addItem(item);
		}
	}

	public override void release()
	{
		base.release();
		// The callback is dropped after the base release.
		_cbItemClick = null;
	}

	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
	}

	protected void _cbTouchScroll(ScrollViewItemBase baseItem)
	{
		HoldItemListItemScrollItem item = baseItem as HoldItemListItemScrollItem;
		// Every row added by the constructor is a HoldItemListItemScrollItem, so the cast yields
		// the row that was tapped.
		_cbItemClick(item.m_itemData);
	}
}
