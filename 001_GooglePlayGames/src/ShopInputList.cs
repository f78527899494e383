/*
 * Shows a hidden popup list of integer choices. open() adds one row per value and scrolls to the
 * row matching the current value. Tapping a row passes it to the select callback, and close()
 * hides the list and disables input.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.text;
using pumpkin.geom;

//####################################################################################################
//####################################################################################################
//####################################################################################################

public class ShopInputList : ScrollViewBase
{
	private ScrollViewBase.CallbackFunc _cbSelect;

	//##########################################################################
	/// <summary>
	/// 構築
	/// </summary>
	/// <param name="baseMc"></param>
	/// <param name="cbtType"></param>
	public ShopInputList(MovieClip baseMc, int cbtType, ScrollViewBase.CallbackFunc cbSelect) : base(
		baseMc.getChildByName("listMc") as DisplayObjectContainer, null, null, null, cbtType
	)
	{
		// Row touches go to _cbTouchItem, which forwards the row to the owner.
		this._cbTouch = this._cbTouchItem;
		this._cbSelect = cbSelect;
	
		// ------------------------------------------------------------
		MovieClip mc = this._baseMc.getChildByName("tabBaseMc") as MovieClip;
		// Redraws the tab background through Scale9Mc at the clip's own current size.
		AsPoint point = new AsPoint(mc.width, mc.height);
		Scale9Mc.Update(mc, "base", point);
		
		// ------------------------------------------------------------
		this._baseMc.visible = false;
		// The list starts hidden but enabled.
		enable(true);
	}
	
	//##********************************************************************
	public void open(ArrayList aData, int data)
	{
		// ------------------------------------------------------------
		this._baseMc.visible = true;
		enable(true);
		// ------------------------------------------------------------
		reset();
		// ------------------------------------------------------------
		this._setItem(aData);
		// ------------------------------------------------------------
		this._setScroll(data);
	}

	//##********************************************************************
	public void close()
	{
		// Marks the next click to be ignored by InputManager before hiding the list.
		InputManager.getInstance().bIgnoreNextClick = true;
		this._baseMc.visible = false;
		this.enable(false);
	}
	
	//##############################################################
	/// <summary>
	/// 解放
	/// </summary>
	public override void release()
	{
		base.release();
		// ------------------------------------------------------------
		this._baseMc = null;
	}

	//##############################################################
	/// <summary>
	/// アイテム設定
	/// </summary>
	/// <param name="aData"></param>
	private void _setItem(ArrayList aData)
	{
		// Each element is unboxed to int, so an element of any other type throws
		// InvalidCastException.
		foreach (int data in aData) {
			this._addItem(new ShopInputListItem(data));
		}
	}

	//------------------------------------------------------------
	/// <summary>
	/// スクロール位置設定
	/// </summary>
	/// <param name="data"></param>
	private void _setScroll(int data)
	{
		int max = this._aItem.Count;
		for (int i = 0; i < max; ++i)
		{
			ShopInputListItem item = this._aItem[i] as ShopInputListItem;
			if (item.m_data == data) {
				// Example: with rows of size 46, a match at index 3 gives a position of -138. If
				// the scroll size is only 100, the position is clamped to -100 and the scroll bar
				// is updated.
				this._calcTouchScroll.m_scrollPos = -item.m_size * i;
				if (this._calcTouchScroll.m_scrollSize < -this._calcTouchScroll.m_scrollPos) {
					this._calcTouchScroll.m_scrollPos = -this._calcTouchScroll.m_scrollSize;
					this._updateScrollBar();
				}
				// Only the first matching row is used; with no match, the scroll position is not
				// changed here.
				break;
			}
		}
	}

	//##############################################################
	/// <summary>
	/// アイテムタッチ時
	/// </summary>
	/// <param name="item">アイテム</param>
	private void _cbTouchItem(ScrollViewItemBase item)
	{
		ShopInputListItem taskItem = item as ShopInputListItem;
		if (taskItem != null) {
			// Rows that are not ShopInputListItem are ignored.
			taskItem.touchEnd();
			this._cbSelect(taskItem);
		}
	}
}
