/*
 * Expedition banner view built on BannerViewBase. It passes the display object and touch callback
 * to the base class, starts disabled, and leaves release and per-frame control to the base class.
 */
using pumpkin.display;
using pumpkin.events;

// ************************************************************************ //
/// <summary>
/// 遠征バナー
/// </summary>
// ************************************************************************ //
public class ExpeditionBanner : BannerViewBase
{
//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionBanner(DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch) : base(baseMc, cbTouch, null)
	{
		// The banner starts disabled, so it takes no input until some caller enables it.
		enable(false);
	}

//-------------------------------------------------------------------------
/// <summary>
/// 開放
/// </summary>
// ---------------------------------------------------------------------
	public override void release()
	{
		base.release();
	}

//-------------------------------------------------------------------------
/// <summary>
/// コントロール
/// </summary>
// ---------------------------------------------------------------------
	public override void control()
	{
		base.control();
	}
}
