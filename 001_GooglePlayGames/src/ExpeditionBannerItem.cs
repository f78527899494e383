/*
 * One banner entry that wraps a BannerInfo. On creation it adds a PNG loader for the banner image
 * to the item's own clip, and release frees that loader before the base class cleans up.
 */
using pumpkin.display;
using pumpkin.events;

// ************************************************************************ //
/// <summary>
/// 遠征バナーアイテム
/// </summary>
// ************************************************************************ //
public class ExpeditionBannerItem : BannerViewItemBase
{
	private BannerInfo _bannerInfo;
	private PngImageLoader _imgBanner;
	
//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionBannerItem(BannerInfo banner, int size) : base(new MovieClip(), size)
	{
		_bannerInfo = banner;
		// Loading starts in the constructor and reports to _cbLoadComplete, which does nothing, so
		// the image shows up whenever the loader has finished.
		_imgBanner = new PngImageLoader(_bannerInfo.m_bannerImg, _cbLoadComplete);
		_mc.addChild(_imgBanner);
	}

//-------------------------------------------------------------------------
/// <summary>
/// 開放
/// </summary>
// ---------------------------------------------------------------------
	public override void release()
	{
		if (_imgBanner != null)
		{
			_imgBanner.release();
		}
		_imgBanner = null;
		_bannerInfo = null;
		// The base release runs last, after this class has freed its own loader.
		base.release();
	}
	
	public void _cbLoadComplete(PngImageLoader loader)
	{
	}
}
