/// <summary>
/// A scroll view that ignores touch and drag input while disabled. setEnable switches the view and
/// every item added through createMenuItem together.
/// </summary>
public class ScrollItemMenu : ScrollViewBase
{
	public ScrollItemMenu( pumpkin.display.DisplayObjectContainer baseMc,
						   CallbackFunc cbTouch = null )
		: base( baseMc, cbTouch, null, null, 0 )
	{
	}
	
	/// <summary>
	/// 開放
	/// </summary>
	/// <returns></returns>
	public override void release()
	{
		base.release();
	}
	
	/// <summary>
	/// 有効化
	/// </summary>
	/// <param name="bEnable"></param>
	/// <returns></returns>
	public void setEnable(bool bEnable)
	{
		base.enable(bEnable);
		foreach( ScrollViewItemBase item in _aItem ){
			item.enable(bEnable);
		}
	}
	
	/// <summary>
	/// 制御
	/// </summary>
	/// <returns></returns>
	public override void control()
	{
		base.control();
	}

	/// <summary>
	/// メニューアイテム作成
	/// </summary>
	public	void	createMenuItem(ScrollViewItemBase item)
	{
		_addItem(item);
	}
	
	
	protected override bool _cbMouseDown(pumpkin.events.CEvent cevent)
	{
		// When disabled, the press is dropped and false is returned without calling the base
		// handler.
		if (_bEnable)
		{
			return (base._cbMouseDown(cevent));
		}
		return (false);
	}

	protected override void _dragControl()
	{
		if (_bEnable)
		{
			base._dragControl();
		}
	}
}
