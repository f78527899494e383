/*
 * Scroll list of LotteryResultListItem rows on the result screen: it switches the list and its
 * rows on and off, switches the rows' check buttons, and stacks the rows top to bottom while
 * showing only those near the view.
 */
using System.Collections;
/**
 * ジャンボくじの結果スクロールリスト
 */
public class LotteryResultList : ScrollViewBase
{
	public LotteryResultList(pumpkin.display.DisplayObject baseMc,
								ScrollViewBase.CallbackFunc cbTouch)
								: base(baseMc, cbTouch, null, null, 0) {
	}
	public override void release()
	{
		base.release();
	}

	public void setItem(LotteryResultInfo info, AreaCampFacilitiesConversation messageSet,
						ScrollViewBase.CallbackFunc cbDetail)
	{
		_addItem(new LotteryResultListItem(info, messageSet, cbDetail));
	}

	// ボタン押下可能か設定
	public void setEnable(bool bEnable)
	{
		// Switches the list itself, then each row.
		this.enable(bEnable);
		foreach(ScrollViewItemBase item in _aItem) {
			(item as LotteryResultListItem).enable(bEnable);
		}
	}
	// チェックボタンのボタン押下可能か設定
	public void setCheckBtnEnable(bool bEnable)
	{
		foreach(ScrollViewItemBase item in _aItem) {
			if((item as LotteryResultListItem).m_button != null) {
				(item as LotteryResultListItem).m_button.enable(bEnable);
			}
		}
	}

	// リストの制御をする
	protected override float _itemControl()
	{
		// Rows stack with a gap of 2; for example, three rows of size 100 sit at scroll position
		// +0, +102 and +204, and 304 is returned. Positions only move while the list is enabled.
		float totalSize = 0;
		float diff = 0;
		int max = _aItem.Count;
		for(int i = 0; i < max; i++) {
			ScrollViewItemBase item = _aItem[i] as ScrollViewItemBase;
			totalSize += diff;
			if (_bEnable) {
				item.m_sprite.y = _calcTouchScroll.m_scrollPos + totalSize;
			}
			pumpkin.geom.Rectangle re = AScomp.getRect(item.m_sprite, ProcessMain.getInstance().getPriority(1));
			// Rows lying wholly above 0 or below 576 are detached; the others are attached under
			// "listPartsNull".
			if (re.bottom < 0 || re.top > 576) {
				if (item.m_sprite.parent != null) {
					item.m_sprite.parent.removeChild(item.m_sprite);
				}
			} else {
				item.setParent(_baseMc.getChildByName("listPartsNull") as pumpkin.display.MovieClip);
			}
			totalSize += item.m_size;
			diff = 2;
		}
		return totalSize;
	}

	/// <summary>
	/// Returns the base item list itself, which LotteryResult iterates to read the rows.
	/// </summary>
	public ArrayList m_aListItem { get { return _aItem; } }
}
