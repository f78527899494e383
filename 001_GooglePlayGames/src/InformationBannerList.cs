/*
 * Auto-scrolling horizontal banner carousel built on BannerViewBase. On each control() call it
 * checks whether the user has left it alone for longer than _AUTO_SCROLL_TIME and, if so, starts a
 * one-page slide. _controlAutoScroll then eases the shared _calcTouchScroll position toward the
 * target over _AUTO_SCROLL_MOVE_FRAME frames. Touches, page-icon taps and every slide that starts
 * reset _bannerTime, so the idle countdown begins again after any interaction.
 */
using pumpkin.display;
using pumpkin.events;

public class InformationBannerList : BannerViewBase
{
	int _autoScrollFrame = 0;
	float _autoScrollStartPos;
	float _autoScrollStopPos;
	float _autoScrollPos;
	int _bannerTime;
	/// <summary>
	/// Idle threshold, compared against differences of getNowEpochTime in whatever units that call
	/// returns.
	/// </summary>
	static int _AUTO_SCROLL_TIME = 10;
	static int _AUTO_SCROLL_MOVE_FRAME = ASutil.Calc15FrameRateTo(4);

	int MAX_BANNER = 10;

	public InformationBannerList( DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch ) : base( baseMc, cbTouch, null ) {
		_autoScrollFrame = 0;
		_bannerTime = ProfileSystem.getInstance().getNowEpochTime();
	}

	public override void release() {
		base.release(  );
	}

	public override void control() {
		base.control(  );
		// With one banner or none the carousel never auto-scrolls.
		if( 1 < _aItem.Count ) {
			if( !_bDown ) {
				if( _bannerTime + _AUTO_SCROLL_TIME < ProfileSystem.getInstance().getNowEpochTime() ) {
					_setAutoScroll( 1 );
				}
			}
			_controlAutoScroll();
		}
	}

	public void setBanner( System.Collections.ArrayList aBanner ) {
		clearBanner();		
		foreach( System.Collections.Hashtable banner in aBanner ) {
			// Caps the carousel at MAX_BANNER (10) items; any further entries in aBanner are
			// ignored.
			if ( MAX_BANNER <= _aItem.Count ){
				break;
			}
			InformationBannerListItem bannerItem = new InformationBannerListItem( (string)banner["fileName"], (string)banner["url"], AScomp.toInt( _baseMc.getChildByName("BannerMask").width ) );
			addItem( bannerItem );
			this.enable( true );
		}
	}

	public void clearBanner() {
		for (int ii = _aItem.Count, ii2=0; ii2<ii; ii2++) {
			BannerViewItemBase item = _aItem[ii2] as BannerViewItemBase;
			if ( item.m_sprite.parent != null ) {
				item.m_sprite.parent.removeChild( item.m_sprite );
			}
		}
		// The item list and page index start again from zero, and the view stays disabled until
		// setBanner adds an item.
		this._aItem = new System.Collections.ArrayList();
		this._itemPos =0;
		this.enable( false );
	}

	protected override bool _cbMouseDown( CEvent cevent ) {
		bool bRet = base._cbMouseDown(cevent);
		if( _bDown ){
			// Pressing stops any slide in progress so the finger takes over.
			_autoScrollFrame = 0;
		}
		return bRet;
	}

	protected override bool _cbMouseUP( CEvent cevent ) {
		_bannerTime = ProfileSystem.getInstance().getNowEpochTime();
		return base._cbMouseUP(cevent);
	}

	protected override void _touchPageIcon( int pageIndex ) {
		_bannerTime = ProfileSystem.getInstance().getNowEpochTime();
		// Page taps are acted on only while m_scrollPos is exactly 0.
		if( _calcTouchScroll.m_scrollPos == 0 ){
			// Picks the shorter way round the loop. With 5 banners at page 0, tapping icon 4 means
			// 4 forward or 1 back, so movePages becomes -1. At page 4, tapping icon 0 gives -4,
			// movePages2 is -1, so it becomes +1.
			int movePages = pageIndex - _itemPos;
			if( 0 < movePages ) {
				int movePages2 = _aItem.Count - movePages;
				if( movePages > movePages2 ) {
					movePages = -movePages2;
				}
			}else {
				int movePages2 = -(movePages + _aItem.Count);
				if( movePages < movePages2 ) {
					movePages = -movePages2;
				}
			}
			_setAutoScroll( movePages );
		}
	}

	void _setAutoScroll( int movePageValue ){
		_autoScrollFrame = _AUTO_SCROLL_MOVE_FRAME;
		_autoScrollStartPos = _calcTouchScroll.m_scrollPos;
		// One page is one BannerMask width: starting from 0 with a width of 600 and one page, the
		// target is -600.
		_autoScrollStopPos = (_autoScrollStartPos - (_baseMc.getChildByName("BannerMask").width * movePageValue));	// マスク基準で色々考えてみる
		_autoScrollPos = 0;
		_bannerTime = ProfileSystem.getInstance().getNowEpochTime();
	}

	void _controlAutoScroll(){
		if( 0 < _autoScrollFrame ){
			_autoScrollFrame -= ASutil.GetProgressFrame();
			float newPos = Interpolate.GetF( _AUTO_SCROLL_MOVE_FRAME, 0, _autoScrollStartPos, _autoScrollStopPos, 0, _autoScrollFrame );
			// Adds only this frame's change in the interpolated value instead of assigning it, so
			// the position moves by the eased step.
			_calcTouchScroll.m_scrollPos += newPos - _autoScrollPos;
			_autoScrollPos = newPos;
		}
	}
}
