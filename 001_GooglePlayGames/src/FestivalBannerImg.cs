/*
 * Shows the image for the festival banner chosen by FestivalBanner and animates the swap between
 * images. notify starts a load when it is given a different info object. The image is loaded from
 * the info's m_url into a sprite inside the masked banner clip. When loading finishes, the clip
 * plays "in" and then "out" before returning to STAY. The first image skips both animations.
 * FestivalBanner waits for m_bStay before it settles.
 */
using pumpkin.display;

public class FestivalBannerImg : IFestivalBannerParts{

	// enum宣言
	private enum _DISP_STATE
	{
		NOT_DISP,
		IN_SESSION,
	}

	private enum _PHASE
	{
		NONE = 0,

		STAY,
		UPDATE,
		LOAD_IMG,
		IN,
		OUT,
	}

	// メンバ変数
	private bool						_bFirst						= true;
	private _PHASE						_phase;
	private MovieClip					_bannerImgMc;
	private Sprite						_bannerSpr;
	private PngImageLoader				_loader;

	private FestivalBannerInfo			_currentBannerInfo;

	public FestivalBannerImg(MovieClip bannerImgMc) {
		_bannerImgMc		= bannerImgMc;
	}

	public bool m_bStay {
		get { return (_phase == _PHASE.STAY); }
	}

	public void setup()
	{
		// The mask clip is applied to both the banner clip and listPartsNull. setup must run
		// before notify, because _stepLoadImg uses _bannerSpr.
		DisplayObject maskMc	= _bannerImgMc.getChildByTree("maskMc");
		_bannerImgMc.getChildByTree("bannerMc").setMask(maskMc);
		_bannerImgMc.getChildByTree("listPartsNull").setMask(maskMc);

		_bannerSpr = new Sprite();
		(_bannerImgMc.getChildByTree("bannerMc") as MovieClip).addChild(_bannerSpr);
	}

	public void start()
	{
		_step(_PHASE.STAY);
	}

	public void release() {
		if (_loader != null) {
			_loader.release();
			_loader				= null;
		}

		if (_bannerImgMc != null) {
			_bannerImgMc.removeParent();
			_bannerImgMc		= null;
		}

		if (_bannerSpr != null) {
			_bannerSpr.removeParent();
			_bannerSpr			= null;
		}
	}

	public void notify(FestivalBannerInfo bannerInfo)
	{
		// The != compares references, so a new info object with the same id still restarts the
		// load.
		if (_currentBannerInfo != bannerInfo) {
			_currentBannerInfo = bannerInfo;
			_step(_PHASE.UPDATE);
		}
	}

	private void _step(_PHASE phase)
	{
		if (_phase == phase) {
			return;
		}
		_phase = phase;

		switch(_phase) {
		case _PHASE.NONE:
			break;

		case _PHASE.STAY:
			break;

		case _PHASE.UPDATE:
			_stepUpdate();
			break;

		case _PHASE.LOAD_IMG:
			_stepLoadImg();
			break;

		case _PHASE.IN:
			_stepIn();
			break;

		case _PHASE.OUT:
			_stepOut();
			break;
		}
	}


	public void control()
	{
		switch(_phase) {
		case _PHASE.NONE:
			break;

		case _PHASE.STAY:
			break;

		case _PHASE.UPDATE:
			_controlUpdate();
			break;

		case _PHASE.LOAD_IMG:
			_controlLoadImg();
			break;

		case _PHASE.IN:
			_controlIn();
			break;

		case _PHASE.OUT:
			_controlOut();
			break;
		}
	}


	private void _stepUpdate()
	{
		
	}

	private void _controlUpdate()
	{
		_step(_PHASE.LOAD_IMG);
	}



	private void _stepLoadImg()
	{
		// The old image is removed before the new one is added. With a null info, no image is
		// shown and any pending loader is released.
		_bannerSpr.removeMcAllChild();

		if (_currentBannerInfo != null) {
			_bannerSpr.addChild(_loadPng(_currentBannerInfo));
		} else if (_loader != null) {
			_loader.release();
			_loader			= null;
		}
	}

	private void _controlLoadImg()
	{
		// Leaves LOAD_IMG on its own only when there is nothing to load. Otherwise the phase
		// changes in _cbLoaded once the PNG has arrived.
		if (_currentBannerInfo == null) {
			_step(_PHASE.IN);
		}
	}



	private PngImageLoader _loadPng(
		FestivalBannerInfo	bannerInfo)
	{
		// A previous loader is released before it is replaced, so only the latest request can call
		// _cbLoaded.
		if (_loader != null) {
			_loader.release();
		}

		_loader = new PngImageLoader(bannerInfo.m_url, _cbLoaded);

		return _loader;
	}

	private void _cbLoaded(
		PngImageLoader	loader)
	{
		_step(_PHASE.IN);
	}

	private void _stepIn()
	{
		if (!_bFirst) {
			_bannerImgMc.playLabel("in");
		}
	}

	private void _controlIn()
	{
		// The first image goes straight to STAY. Later images wait for "in" to stop playing, then
		// play "out", and settle once "out" stops.
		if (_bFirst) {
			_bFirst		= false;
			_step(_PHASE.STAY);
		}else if (!_bannerImgMc.isPlaying) {
			_step(_PHASE.OUT);
		}
	}

	private void _stepOut()
	{
		_bannerImgMc.playLabel("out");
	}

	private void _controlOut()
	{
		if (!_bannerImgMc.isPlaying) {
			_step(_PHASE.STAY);
		}
	}
}
