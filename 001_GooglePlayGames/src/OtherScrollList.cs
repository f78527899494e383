/*
 * ScrollViewBase wrapper that adds OtherScrollItem rows and can reset the scroll position.
 */
using pumpkin.display;

/// <summary>スクロールリスト</summary>
public class OtherScrollList : ScrollViewBase
{
    /// <summary>コンストラクタ</summary>
    public OtherScrollList( DisplayObject listMc,
        CallbackFunc cbTouch ) :
        base( listMc, cbTouch, null, null, 0 )
    { }

    /// <summary>アイテム登録</summary>
    public void addScrollItem( OtherScrollItem item )
    {
        this._addItem( item );
    }

    public void resetScrollPosition()
    {
        // Zero puts the scroll back at its start offset.
        _calcTouchScroll.m_scrollPos = 0.0f;
    }
}
