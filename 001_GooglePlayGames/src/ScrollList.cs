/*
 * A scroll view that lays out rows of book entries between a top margin and a bottom margin, both
 * taken from marker clips in the base clip. addListItem wraps the non-empty rows in margin items,
 * and removeListItem releases every item so the list can be filled again.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;

/** スクロールビュー */
public class ScrollList : ScrollViewBase
{
	/// 余白
    protected float _marginTop;
    protected float _marginBottom;

    //==============================================================
    //  制御
    //==============================================================
    //  コンストラクタ
    //  説明
    //    baseMc: メインベースのムービークリップ
    //    cbTouch: アイテムをタッチした時のコールバック
    public ScrollList(DisplayObjectContainer baseMc, CallbackFunc cbTouch)
                : base(baseMc as DisplayObject, cbTouch, null, null, 0)
    {
        _marginTop = baseMc.getChildByName("listAreaTop").y; ;
        // The bottom margin is the distance from the marker's y to 576: a marker at y 500 gives a
        // margin of 76.
        _marginBottom = 576f - baseMc.getChildByName("listAreaBottom").y;
    }

    //  解放
    public override void release()
    {
        base.release();
    }

    /** リスト追加 */
    public void addListItem(ArrayList aLineMons)
    {
        _addItem(new ScrollViewMargin(_marginTop));
        for (int ii = 0; ii < aLineMons.Count; ii++)
        {
            ArrayList aMons = aLineMons[ii] as ArrayList;
            // Null or empty rows are skipped, so no blank row item is created.
            if (aMons == null) continue;
            if (aMons.Count <= 0) continue;

            ScrollListItem item = new ScrollListItem(aMons);
            _addItem(item);
        }
        _addItem(new ScrollViewMargin(_marginBottom));
    }

    public void resetPosition()
    {
        _calcTouchScroll.m_scrollPos = 0f;
    }

    /** リスト削除 */
    public void removeListItem()
    {
        foreach (ScrollViewItemBase item in _aItem)
        {
            item.release();
        }
        // Items are released first and then replaced by an empty list, ready for the next
        // addListItem.
        _aItem = new ArrayList();
    }
}
