/*
 * Shows a paged how-to window. The constructor loads numbered image and banner clips from an Event
 * swf until both are missing for some page number, and openWindow plays the window in and
 * registers one button. Each press of that button either starts a page-turn animation, with the
 * next page staged in image2Mc, or, on the last page, plays the window out. control must run every
 * frame: it watches windowSetMc's labels to switch the title at "change" and to rebuild the page
 * and re-arm the button at "end", and it returns false once the window has played out. A
 * multi-frame banner is shown through the nested PageView, with one PageViewItem per frame.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using CallbackFunc = ScrollViewBase.CallbackFunc;

public class TutorialGuideWindow
{
	private string[] _aTitle;

	private MovieClip _windowMc;

	private ButtonManager _buttonManager;

	private ButtonBase _button;

	private InStayOutClip _inStayOutHelper;

	private PageView _pageView;

	private List<MovieClip> _imageMcList = new List<MovieClip>();

	private List<MovieClip> _bannerMcList = new List<MovieClip>();

	/// <summary>
	/// The literal 9 is also passed to _buttonManager.initialize and returned by
	/// PageView.m_inputLevel, so changing this field alone leaves those at 9.
	/// </summary>
	private int _inputLevel = 9;

	/// <summary>
	/// Set only in the out-animation callback on the last page; control returns its negation.
	/// </summary>
	private bool _bEnd = false;

	private string _swfFileName;

	/// <summary>
	/// Zero-based index shared by _imageMcList, _bannerMcList and _aTitle. It only grows, by one
	/// per page turn.
	/// </summary>
	private int _pageIndex;

	public TutorialGuideWindow(DisplayObjectContainer parent, string swfFileName, string[] aTitle, bool bOpened)
	{
		this._aTitle = aTitle;
		this._swfFileName = "Event/" + swfFileName;
		McManager.NoErrorCheck();
		MovieClip image = ResourceManager.getInstance().createResource("howToImageMc", this._swfFileName);
		this._imageMcList.Add(image);
		McManager.NoErrorCheck();
		MovieClip banner = ResourceManager.getInstance().createResource("howToBannerImageMc", this._swfFileName);
		this._bannerMcList.Add(banner);
		// Pages from 2 upward are looked up by number until neither clip exists. A page with only
		// one of the two still adds both entries, null included, so the lists stay the same
		// length. For example, with howToImage2Mc and howToImage3Mc but no numbered banners, both
		// lists end with three entries, the banner list holds null at indexes 1 and 2, and the
		// loop stops at i = 4.
		for (int i = 2; ; i++)
		{
			McManager.NoErrorCheck();
			image = ResourceManager.getInstance().createResource("howToImage" + i + "Mc", this._swfFileName);
			McManager.NoErrorCheck();
			banner = ResourceManager.getInstance().createResource("howToBannerImage" + i + "Mc", this._swfFileName);
			if (image == null && banner == null)
			{
				break;
			}
			this._imageMcList.Add(image);
			this._bannerMcList.Add(banner);
		}
		this._windowMc = ResourceManager.getInstance().createResource("howToWindowMc", "Event/howToWindow.swf");
		((this._windowMc.getChildByTree("windowSetMc.image1Mc.BannerMoveMc") as MovieClip) as DisplayObject).setMask((this._windowMc.getChildByTree("windowSetMc.image1Mc.BannerMask") as MovieClip) as DisplayObject);
		this._windowMc.getChildByTree("windowSetMc.image1Mc").setMask(this._windowMc.getChildByTree("windowSetMc.maskMc"));
		this._windowMc.getChildByTree("windowSetMc.image2Mc").setMask(this._windowMc.getChildByTree("windowSetMc.maskMc"));
		parent.addChild(this._windowMc as DisplayObject);
		// The window is attached hidden; without bOpened it stays hidden until openWindow is
		// called.
		this._windowMc.visible = false;
		if (!bOpened)
		{
			return;
		}
		this.openWindow();
	}

	public void release()
	{
		// Each field is checked for null before use, so release can run whether or not openWindow
		// has run.
		if (this._pageView != null)
		{
			this._pageView.release();
		}
		this._pageView = null;
		if (this._button != null)
		{
			ButtonManager.getInstance().delButton(this._button, true);
			this._button.release();
			this._button = null;
		}
		if (this._buttonManager != null)
		{
			this._buttonManager.finalize();
		}
		this._buttonManager = null;
		if (this._inStayOutHelper != null)
		{
			this._inStayOutHelper.release();
		}
		this._inStayOutHelper = null;
		if (this._windowMc != null && (this._windowMc as DisplayObject).parent != null)
		{
			(this._windowMc as DisplayObject).parent.removeChild(this._windowMc as DisplayObject);
		}
		this._windowMc = null;
	}

	public void openWindow()
	{
		this._windowMc.visible = true;
		this._updateTitle();
		this._inStayOutHelper = new InStayOutClip(this._windowMc, false);
		// The lambda reads _buttonManager and _button when it runs, so it relies on the
		// in-animation finishing after both are assigned below.
		this._inStayOutHelper.startIn(onIn => {
			_buttonManager.addButton(_button, 0, false);
		}, false);
		// This level is ended only in the out callback on the last page.
		InputManager.getInstance().startTypeLevel(this._inputLevel);
		this._buttonManager = new ButtonManager();
		this._buttonManager.initialize(9);
		this._buttonManager.enable(true);
		this._updateNextButtonTitle();
		this._button = new ButtonBase(this._windowMc.getChildByTree("windowSetMc.closeBtn") as MovieClip as DisplayObject, (ZnCallback.ButtonCallback)((ButtonBase buttonMc, AsPoint pt) => {
			// The button is removed for the page turn and added back only when control sees "end",
			// so it cannot be pressed mid-animation.
			_buttonManager.delButton(_button, true);
			if (!_canNextPage())
			{
				_inStayOutHelper.startOut(onOut => {
					InputManager.getInstance().endTypeLevel(_inputLevel);
					_bEnd = true;
				}, false);
				return;
			}
			// The index advances before the timeline reaches "change", so the _updateTitle call in
			// control shows the new page's title.
			ZnUtils.playLabel(_windowMc.getChildByTree("windowSetMc"), "in");
			_pageIndex++;
			_updateMoveFromPage(_pageIndex);
		}), null, null, null);
		this._updateCurrentPage(this._pageIndex);
	}

	public bool control()
	{
		if (this._pageView != null)
		{
			this._pageView.control();
		}
		// This test stays true on every frame while the label is "change", so the title may be set
		// on several frames in a row.
		if ((this._windowMc.getChildByTree("windowSetMc") as MovieClip).currentLabel == "change")
		{
			this._updateTitle();
		}
		if ((this._windowMc.getChildByTree("windowSetMc") as MovieClip).currentLabel == "end")
		{
			// Parking the timeline at "stop" moves it off "end", so this branch runs once per page
			// turn.
			ZnUtils.StopLabel((this._windowMc.getChildByTree("windowSetMc") as MovieClip) as DisplayObject, "stop");
			this._windowMc.getChildByTree("windowSetMc.image1Mc").setMask(this._windowMc.getChildByTree("windowSetMc.maskMc"));
			this._windowMc.getChildByTree("windowSetMc.image2Mc").setMask(this._windowMc.getChildByTree("windowSetMc.maskMc"));
			this._updateCurrentPage(this._pageIndex);
			this._updateNextButtonTitle();
			this._buttonManager.addButton(this._button, 0, false);
		}
		// True while the window is active; false once the last page has played out.
		return !this._bEnd;
	}

	private void _updateCurrentPage(int pageIndex)
	{
		ZnUtils.removeMcAllChild(this._windowMc.getChildByTree("windowSetMc.image1Mc.imageNull"));
		ZnUtils.removeMcAllChild(this._windowMc.getChildByTree("windowSetMc.image1Mc.BannerMoveMc"));
		// The stored clip object itself is added, so the same instance is reused each time the
		// page is shown, including after staging in image2Mc.
		MovieClip image = this._imageMcList[pageIndex];
		(this._windowMc.getChildByTree("windowSetMc.image1Mc.imageNull") as MovieClip).addChild(image as DisplayObject);
		MovieClip banner = this._bannerMcList[pageIndex];
		// When the page has no banner, the existing PageView is left as it is.
		if (banner != null)
		{
			if (this._pageView != null)
			{
				this._pageView.release();
			}
			ZnUtils.StopLabel(this._windowMc.getChildByTree("windowSetMc.image1Mc.BannerPageMc"), 0);
			ZnUtils.StopLabel(this._windowMc.getChildByTree("windowSetMc.image1Mc.BannerPageMc.BannerPageMc" + 1), "on");
			(this._windowMc.getChildByTree("windowSetMc.image1Mc.BannerMoveMc") as MovieClip).addChild(new Sprite() as DisplayObject);
			// PageView's constructor ignores the two buttons passed here; its _initialize finds
			// them by name instead.
			this._pageView = new PageView(this._windowMc.getChildByTree("windowSetMc.image1Mc") as MovieClip, null, null, this._windowMc.getChildByTree("windowSetMc.nextbutton_l") as MovieClip, this._windowMc.getChildByTree("windowSetMc.nextbutton_r") as MovieClip);
			// One item is made per banner frame. With totalFrames 3, the items stop at page01,
			// page02 and page03; the first uses the stored banner and the other two come from
			// newInstance.
			int bannerMcNum = banner.totalFrames;
			for (int i = 0; i < bannerMcNum; i++)
			{
				if (banner == null)
				{
					banner = this._bannerMcList[pageIndex].newInstance();
				}
				ZnUtils.StopLabel(banner as DisplayObject, "page" + string.Format("{0:D2}", i + 1));
				PageViewItem pageViewItem = new PageViewItem(banner);
				this._pageView.addItem(pageViewItem);
				banner = null;
			}
			this._pageView.enable(true);
			this._pageView.safeHideLRButton();
		}
	}

	/// <summary>
	/// Stages the given page in image2Mc for the turn animation, showing its banner as one plain
	/// clip rather than a PageView.
	/// </summary>
	private void _updateMoveFromPage(int pageIndex)
	{
		ZnUtils.removeMcAllChild(this._windowMc.getChildByTree("windowSetMc.image2Mc.imageNull"));
		ZnUtils.removeMcAllChild(this._windowMc.getChildByTree("windowSetMc.image2Mc.BannerMoveMc"));
		MovieClip image = this._imageMcList[pageIndex];
		(this._windowMc.getChildByTree("windowSetMc.image2Mc.imageNull") as MovieClip).addChild(image as DisplayObject);
		MovieClip banner = this._bannerMcList[pageIndex];
		if (banner != null)
		{
			(this._windowMc.getChildByTree("windowSetMc.image2Mc.BannerMoveMc") as MovieClip).addChild(banner as DisplayObject);
		}
	}

	private void _updateNextButtonTitle()
	{
		// Uses text id 14 while another page follows and 10 on the last page.
		TextControl.setIdText(this._windowMc.getChildByTree("windowSetMc.closeBtn.textMc.textDt"), this._canNextPage() ? 14 : 10, false, true);
	}

	private void _updateTitle()
	{
		// _aTitle needs an entry for each page index, or this lookup goes out of range.
		TextControl.setText(this._windowMc.getChildByTree("windowSetMc.titleMc.textDt"), this._aTitle[this._pageIndex], false, true, null);
	}

	private bool _canNextPage()
	{
		// With three pages and _pageIndex 2, 3 < 3 is false, so the next press closes the window.
		return (this._pageIndex + 1 < this._imageMcList.Count) ? true : false;
	}

	private class PageView : BannerViewBase
	{
		protected override int m_inputLevel => 9;

		public PageView(DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch, ScrollViewBase.CallbackFunc cbLongTouch, MovieClip leftButtonMc, MovieClip rightButtonMc)
			: base(baseMc, cbTouch, cbLongTouch)
		{
			this._bEnable = true;
		}

		protected override void _initialize(DisplayObject baseMc, ScrollViewBase.CallbackFunc cbTouch, ScrollViewBase.CallbackFunc cbLongTouch, MovieClip BannerMask, MovieClip BannerMoveMc, MovieClip nextbutton_r, MovieClip nextbutton_l)
		{
			// baseMc is image1Mc, so its parent windowSetMc holds both buttons. BannerMoveMc is
			// passed on as null, and right comes before left, matching the parameter order.
			MovieClip rightButtonMc = baseMc.parent.getChildByName("nextbutton_r") as MovieClip;
			MovieClip leftButtonMc = baseMc.parent.getChildByName("nextbutton_l") as MovieClip;
			base._initialize(baseMc, cbTouch, cbLongTouch, BannerMask, (MovieClip)null, rightButtonMc, leftButtonMc);
		}
	}

	private class PageViewItem : BannerViewItemBase
	{
		public PageViewItem(MovieClip mc)
		{
			this.construct(mc, mc.width);
		}
	}
}
