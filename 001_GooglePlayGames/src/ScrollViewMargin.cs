/*
 * Blank scroll entry that wraps an empty MovieClip and reports the height given to its constructor
 * as its scroll size.
 */
using pumpkin.events;
using pumpkin.display;
using pumpkin.geom;

/**
 * スクロール項目マージン
 */
public class ScrollViewMargin : ScrollViewItem
{
	// 高さ
	protected float _height;

	public ScrollViewMargin( float height ) : base( new MovieClip() ) {
		_height = height;
	}

	/**
	 * サイズを返却
	 * （項目の専有サイズの計算時に使われるので必ずオーバライドしてください）
	 */
	protected override float _getScrollSize() {
		return _height;
	}
}
