/*
 * Scroll list item that reacts only to plain touches, carries an integer id set through setId, and
 * skips hover highlight changes when built with bOnItem false.
 */
using pumpkin.display;

/// <summary>
/// その他メニュー　スクロールアイテム
/// ScrollViewItemBaseを継承しています
/// long touch / touch downを無効に　Touch処理だけ実行
/// </summary>
public class OtherScrollItem : ScrollViewItemBase
{
    private int _id;
    private bool _bOnItem;  // アイテムの移動中に発光を変える処理をしない　lvボタンが該当しています
    public OtherScrollItem( MovieClip mc, bool bOnItem = true ) : base( mc )
    {
        _id = 0;
        _bOnItem = bOnItem;
    }
    
    public void setId( int val ) { _id = val; }
    public int m_id { get { return _id; } }
    
    /// <summary>
    /// Touch is accepted, while long touch and touch down are refused.
    /// </summary>
    protected override bool _touch() { return true; }
    protected override bool _longTouch() { return false; }
    protected override bool _touchDown() { return false; }
    protected override void _onMouseItem( AsPoint pos )
    {
        if( _bOnItem == true )
        {
            base._onMouseItem( pos );
        }
    }
    protected override void _offMouseItem()
    {
        if( _bOnItem == true )
        {
            base._offMouseItem();
        }
    }

    public void addItemButton( ButtonBase btn )
    {
        _addButton(btn);
    }

    public void closeItem()
    {
        _touchEnd(this);
    }
}
