/// <summary>
/// Banner part contract: setup, start, per-call control, notify with banner info, release, stay
/// flag.
/// </summary>
public interface IFestivalBannerParts
{
	bool m_bStay
	{
		get;
	}

	void control();

	void release();

	void start();

	void setup();

	void notify(FestivalBannerInfo bannerInfo);
}
