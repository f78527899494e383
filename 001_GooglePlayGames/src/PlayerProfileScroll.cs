/*
 * Wraps the profile screen's clip as the only item of a scroll view, so the screen scrolls and
 * reports touches through cbTouch.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class PlayerProfileScroll: ScrollViewBase
{
	//-----------------------------
	// コンストラクタ/デストラクタ.
	//-----------------------------
	public PlayerProfileScroll( DisplayObjectContainer baseMc, ScrollViewBase.CallbackFunc cbTouch, PlayerProfileMain profileMain ) : base( baseMc, cbTouch )
	{
		_addItem( new ScrollViewItem( profileMain.m_mc ) );
	}
}
