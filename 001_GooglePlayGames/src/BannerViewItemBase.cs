/*
 * Banner item whose scroll size is the fixed value given at construction. Its touch, long-touch
 * and touch-down hooks all return false.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;

public class BannerViewItemBase : ScrollViewItemBase
{
	private float _size;

	//========================================
	/** コンストラクタ.
	 */
	public BannerViewItemBase() : base()
	{
	}

	public BannerViewItemBase( MovieClip mc, float size) : base()
	{
		construct( 	mc, size);
	}
	public void construct( MovieClip mc, float size)
	{
		// _size is set before construct(mc) runs, so _getScrollSize already returns it by then.
		_size = size;
		construct(mc);
	}

	//--------------------------------
	/** 解放処理.
	 */
	public override void release()
	{
		base.release();
	}

	protected override float _getScrollSize()
	{
		return _size;
	}

	//--------------------------------
	/** タッチ終わり処理.
	 */
	protected override bool _touch()
	{
		return false;
	}

	//--------------------------------
	/** タッチ終わり処理.
	 */
	protected override bool _longTouch()
	{
		return false;
	}

	//--------------------------------
	/** タッチ開始処理.
	 */
	protected override bool _touchDown()
	{
		return false;
	}
}
