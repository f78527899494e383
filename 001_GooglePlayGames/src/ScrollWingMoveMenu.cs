/*
 * Scroll view list of ScrolWingMoveMenuItem entries keyed by place id. selectItem highlights the
 * entry whose place id matches and scrolls so it is in range. enable and releaseItem act on the
 * view and every entry, and checkTouchItem hit-tests all entries.
 */
using System.Collections;
using pumpkin.display;

//======================================================================
// @brief スクロールウインドウ壁移動リストクラス
//======================================================================
public class ScrollWingMoveMenu : ScrollViewBase
{
	public ScrollWingMoveMenu(DisplayObject baseMc, CallbackFunc cbTouch) : base(baseMc, cbTouch)
	{
	}

	//======================================================================
	// @brief	開放
	//======================================================================
	public override void release()
	{
		base.release();
	}

	//======================================================================
	// @brief アイテムの選択許可
	//======================================================================
	public override void enable(bool bEnable)
	{
		// Base state first, then the same value on each item.
		base.enable(bEnable);

		int nItem = _aItem.Count;
		for (int i = 0; i < nItem; ++i)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			item.enable(bEnable);
		}
	}

	//======================================================================
	// @brief アイテム選択
	//======================================================================
	public void selectItem(int id)
	{
		int nItem = _aItem.Count;
		for (int i = 0; i < nItem; ++i)
		{
			// Every item must be a ScrolWingMoveMenuItem with a PlaceSpec, or the as-cast yields
			// null and the lookup throws.
			ScrolWingMoveMenuItem controlItem = _aItem[i] as ScrolWingMoveMenuItem;
			if (controlItem.m_placeSpec.m_placeId == id)
			{
				controlItem.selectItem(true);

				//---------------------------------------------------------
				//!< リストシートにかからない場合、移動
				//---------------------------------------------------------
				float fStart = _calcTouchScroll.m_scrollPos * -1f;
				// The shown range runs from -scrollPos to 375 past it, and an item whose top
				// (m_size * i) falls outside it becomes the new scroll position. With m_size 75
				// and i 6 the top is 450; at scrollPos 0 the range is 0–375, so scrollPos becomes
				// -450.
				float fEnd = _calcTouchScroll.m_scrollPos * -1f + 375.0f;

				float fpos = controlItem.m_size * i;

				if (fEnd < fpos || fStart > fpos)
				{
					//!< 現在地を考慮
					_calcTouchScroll.m_scrollPos = -fpos;
				}

				// Clamps to the scroll size; continuing the example with scrollSize 300, scrollPos
				// becomes -300 and the scroll bar is updated.
				if (_calcTouchScroll.m_scrollSize < -_calcTouchScroll.m_scrollPos)
				{
					_calcTouchScroll.m_scrollPos = -_calcTouchScroll.m_scrollSize;
					_updateScrollBar();
				}
			}

			else
			{
				controlItem.selectItem(false);
			}
		}
	}

	//======================================================================
	// @brief 壁移動リスト要素追加
	//======================================================================
	public void addWindowItem(ScrollViewItemBase item)
	{
		_addItem(item);
	}

	//======================================================================
	// @brief 壁移動リスト内容を削除する
	//======================================================================
	public void releaseItem()
	{
		int nItem = _aItem.Count;
		for (int i = 0; i < nItem; ++i)
		{
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			item.release();
		}
		// A new empty list replaces the released items.
		_aItem = new ArrayList();
	}

	//======================================================================
	// @brief 壁移動リスト内選択項目がタッチ内に存在するか
	// @param pos ワールド座標
	// @return res 存在するか
	//======================================================================
	public bool checkTouchItem(AsPoint pos)
	{
		int nItem = _aItem.Count;
		for (int i = 0; i < nItem; ++i)
		{
			ScrolWingMoveMenuItem item = _aItem[i] as ScrolWingMoveMenuItem;
			// Stops at the first hit.
			if (item.checkTouchItem(pos))
			{
				return true;
			}
		}
		return false;
	}
}
