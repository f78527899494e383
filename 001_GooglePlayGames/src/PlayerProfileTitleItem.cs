/*
 * One row of the title list: it holds a title's data, writes the title name into its clip once
 * after loading, and shows or hides its check mark when the scroll view asks.
 */
using pumpkin.display;

/// <summary>
/// プロフィール称号一覧のアイテムクラス
/// </summary>
public class PlayerProfileTitleItem : ScrollViewItemBase
{
	private int	_id;
	private PlayerProfileTitleData _titleData;
	private bool								_bAfterLoad;

	//// constructor / destructor //////////////////////////////////////////

	public PlayerProfileTitleItem( MovieClip baseMc, PlayerProfileTitleData titleData ) :
		base( baseMc )
	{
		_titleData = titleData;
		_bAfterLoad = false;
	}

	/// <summary>
	/// 「チェック」アイコン有のものの処理.
	/// </summary>
	/// <param name="bUse"></param>
	public void setSelectCheckIcon( bool bUse ) {
		// Stops the row's seat clip on its "on" or "off" label to show or hide the check mark.
		ZnUtils.StopLabel( _mc.getChildByTree("baseMc.listSeatMc"), bUse ? "on" : "off" );
	}

	/// <summary>
	/// 選択した時はワンタッチで閉じる.
	/// </summary>
	public void closeItem()
	{
		_touchEnd( this );
	}

	public int m_id
	{
		get { return(_id); }
	}

	/// <summary>
	/// Set to the title id by PlayerProfileTitleScroll, which finds rows by this id.
	/// </summary>
	public void setId( int val )
	{
		_id = val;
	}

	//// private method //////////////////////////////
	protected override bool _touch()
	{
		return( true );
	}
	protected override bool _longTouch()
	{
		return( false );
	}
	protected override bool _touchDown()
	{
		return( false );
	}

	protected override void _afterLoad()
	{
		// The flag keeps repeated load callbacks from setting the name again.
		if( !_bAfterLoad ) {
			TextControl.setText( _mc.getChildByTree("textMc.textDt"), _titleData.m_TitleName, false, true );
			_bAfterLoad = true;
		}
	}
}
