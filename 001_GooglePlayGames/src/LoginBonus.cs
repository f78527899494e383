/// <summary>
/// Shows the daily login bonus sheet as a frame-driven sequence: loading, sliding the sheet in,
/// stamping today's slot, showing a reward message, optionally turning to the next sheet, and
/// sliding out. The owner calls control() once per frame, which dispatches on _phase, while _step
/// changes phase and runs that phase's entry code once. A mouse callback registered in the
/// constructor reaches _cbSkip, which fast-forwards the in, stamp and message phases. All sheet
/// content comes from ProfileSystem's m_profileLoginBonus; isEnd() reports when the out animation
/// has reached its end label, and release() then removes the clip and clears the profile's login
/// bonus.
/// </summary>
public class LoginBonus : EventDispatcherEx
{
	private const int _PHASE_NONE = 0;
	private const int _PHASE_LOADING = 1;
	private const int _PHASE_IN = 2;
	private const int _PHASE_STAMP = 3;
	private const int _PHASE_MESSAGE = 4;
	private const int _PHASE_NEXT = 5;
	private const int _PHASE_OUT = 6;
	private const int _PHASE_END = 7;
	private const int _ICON_SIZE = 64;
	private const int _BONUS_PAGE_MAX = 10;

	private const string _swfFile = "UserInterface/UI_LoginBonus.swf";

	/// <summary>
	/// Current phase; starts at _PHASE_NONE (0), so the constructor's _step(_PHASE_LOADING) counts
	/// as a change and runs the loading entry.
	/// </summary>
	private int							_phase;

	private pumpkin.display.DisplayObjectContainer _parent;
	private pumpkin.display.MovieClip _baseMc;

	private AndroidBackKey				_backkey;


	/**
	 * 
	 */
	public LoginBonus(pumpkin.display.DisplayObjectContainer parent)
	{
		_parent = parent;

		// Registered for the object's whole life and removed only in release(); _cbSkip ignores
		// input outside the in, stamp and message phases.
		InputManager.getInstance().addMouseCallback(this, 0, null, _cbSkip, null, null, 0);

		_step(_PHASE_LOADING);
	}


	public override void release()
	{
		InputManager.getInstance().delMouseCallback(this);

		// The profile's login bonus is cleared on release, so the bonus data must not be needed
		// after this object is released.
		ProfileSystem.getInstance().clearLoginBonus();
		
		if (_baseMc != null && _baseMc.parent != null) { _baseMc.parent.removeChild(_baseMc); }
		_baseMc = null;

		_releaseMes();

		if (_backkey != null) { _backkey.release(); }
		_backkey = null;
		
		base.release();
	}
	
	
	/**
	 * 
	 */
	public bool isEnd()
	{
		return (_phase == _PHASE_END);
	}


	/**
	 * 
	 */
	private void _step(int phase)
	{
		// Calling _step with the current phase does nothing, so entry code never runs twice for
		// the same phase in a row.
		if (_phase != phase)
		{
			_phase = phase;
			switch(phase)
			{
				case _PHASE_LOADING: _stepLoading(); break;
				case _PHASE_IN: _stepIn(); break;
				case _PHASE_STAMP: _stepStamp(); break;
				case _PHASE_MESSAGE: _stepMessage(); break;
				case _PHASE_NEXT: _stepNext(); break;
				case _PHASE_OUT: _stepOut(); break;
				case _PHASE_END: _stepEnd(); break;
			}
		}
	}


	/**
	 * 
	 */
	public bool control()
	{
		switch (_phase)
		{
			case _PHASE_LOADING: _controlLoading(); break;
			case _PHASE_IN: _controlIn(); break;
			case _PHASE_STAMP: _controlStamp(); break;
			case _PHASE_MESSAGE: _controlMessage(); break;
			case _PHASE_NEXT: _controlNext(); break;
			case _PHASE_OUT: _controlOut(); break;
			case _PHASE_END: _controlEnd(); break;
		}
		
		return true;
	}


	/**
	 * 
	 */
	private bool _cbSkip(pumpkin.events.CEvent a)
	{
		switch (_phase)
		{
			case _PHASE_IN: _skipIn(); break;
			case _PHASE_STAMP: _skipStamp(); break;
			case _PHASE_MESSAGE: _skipMessage(); break;
		}

		return false;
	}


	/**
	 * 
	 */
	private void _stepLoading()
	{
		ResourceManager.getInstance().load("Event/Chr/Hand.swf", null, null, false );
		ResourceManager.getInstance().load(_swfFile, null, null, false );
		AsSoundManager.getInstance().loadSeResource(29, false);
		AsSoundManager.getInstance().loadSeResource(31, false);
	}
	/// <summary>
	/// Frame countdown shared by the in phase (hold on "stay") and the stamp phase (animation
	/// length plus a pause).
	/// </summary>
	private int							_count;
	private void _controlLoading()
	{
		// Polled every frame until the resource manager reports loading finished; only then are
		// the clips created.
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{
			_step(_PHASE_IN);
		}
	}


	/**
	 * 
	 */
	private void _stepIn()
	{
		_baseMc = ResourceManager.getInstance().createResource( "loginBonusMc", _swfFile );
		_parent.addChild( _baseMc );

		int day = ProfileSystem.getInstance().m_profileLoginBonus.m_getDay;

		// The sheet frame and its item list come from profile data; today's day number picks the
		// sheet label and which slots already carry stamps.
		ZnUtils.StopLabel( _baseMc.getChildByName("baseMc"), ProfileSystem.getInstance().m_profileLoginBonus.m_sheetName );
		_createSheet(ProfileSystem.getInstance().m_profileLoginBonus.m_aList, _baseMc.getChildByTree("baseMc.itemListMc") as pumpkin.display.MovieClip, day);

		// Only on the last page is the following sheet built as well, without a day index, so it
		// gets no stamps.
		if (day == _BONUS_PAGE_MAX)
		{
			ZnUtils.StopLabel(_baseMc.getChildByName("nextBaseMc"), ProfileSystem.getInstance().m_profileLoginBonus.m_nextSheetName);
			_createSheet(ProfileSystem.getInstance().m_profileLoginBonus.m_aNextList, _baseMc.getChildByTree("nextBaseMc.itemListMc") as pumpkin.display.MovieClip, -1);
		}

		ZnUtils.playLabel(_baseMc, "in");

		// After the base clip reaches "stay", the sheet holds 30 control() calls before stamping
		// begins.
		_count = 30;
	}
	private void _controlIn()
	{
		if ((_baseMc as pumpkin.swf.MovieClipPlayer).currentLabel == "stay")
		{
			_count--;
			if (_count == 0) { _step(_PHASE_STAMP); }
		}
	}
	private void _skipIn()
	{
		// Entering the stamp phase first creates the stamp clip, which _skipStamp then jumps to
		// its end.
		_step(_PHASE_STAMP);
		_skipStamp();
	}
	/// <summary>
	/// Fills slots item1Mc, item2Mc and so on in list order, so the sheet must hold one itemNMc per
	/// entry. With index 4, slots 1 to 3 get a finished stamp and slot 4 is left for the stamp
	/// animation; index -1 skips both the sheet label and all stamps. Returns the icon loaders in
	/// item order.
	/// </summary>
	private System.Collections.ArrayList _createSheet(System.Collections.ArrayList aList, pumpkin.display.MovieClip sheetMc, int index)
	{
		TextControl.setText(sheetMc.parent.getChildByTree("textMc.textDt"), MessageManager.getInstance().getMessage(1029), false, true, null);
		if (index != -1) { ZnUtils.StopLabel(sheetMc, index.ToString()); }

		int count = 1;

		System.Collections.ArrayList a = new System.Collections.ArrayList();

		foreach (ProfileRewardItem e in aList)
		{
			PngImageLoader p = e.createPng(_ICON_SIZE);
			p.setIconCenter();
			
			string itemStr = "item" + count + "Mc";
			pumpkin.display.MovieClip itemMc = sheetMc.getChildByTree(itemStr) as pumpkin.display.MovieClip;
			
			(itemMc.getChildByTree("iconMc") as pumpkin.display.DisplayObjectContainer).addChild(p);
			TextControl.setText(itemMc.getChildByTree("textMc.textDt"), e.getName(false), false, true, null);
			
			pumpkin.text.TextField numDt = itemMc.getChildByTree("numMc.textDt") as pumpkin.text.TextField;
			TextControl.setText(numDt, e.getNumName(), false, true, null);

			if (index != -1 && count < index)
			{
				string stampStr = "stamp" + count + "Mc";
				pumpkin.display.MovieClip animeIMc = ResourceManager.getInstance().createResource("stampAnimeMc", _swfFile);
				pumpkin.display.MovieClip animeOMc = sheetMc.getChildByTree(stampStr) as pumpkin.display.MovieClip;
				animeOMc.addChild(animeIMc);
				ZnUtils.StopLabel(animeIMc, "end");
			}

			a.Add(p);

			count++;
		}

		return a;
	}


	/**
	 * 
	 */
	private pumpkin.display.MovieClip _stampMc;
	private void _stepStamp()
	{
		// Today's stamp slot on the main sheet, e.g. day 3 resolves baseMc.itemListMc.stamp3Mc.
		pumpkin.display.MovieClip sheetMc = _baseMc.getChildByTree("baseMc.itemListMc.stamp" + ProfileSystem.getInstance().m_profileLoginBonus.m_getDay + "Mc") as pumpkin.display.MovieClip;

		// アニメ表示
		_stampMc = ResourceManager.getInstance().createResource("stampAnimeMc", _swfFile);
		pumpkin.display.MovieClip smokeMc = ResourceManager.getInstance().createResource("stampSmokeMc", _swfFile);
		sheetMc.addChild(_stampMc);
		sheetMc.addChild(smokeMc);

		ZnUtils.playLabel(_stampMc, "in");
		ZnUtils.playLabel(smokeMc, "in");

		// The message appears 30 frames after the stamp animation's length; with 20 total frames,
		// the 50th control() call reaches zero.
		_count = (_stampMc as pumpkin.swf.MovieClipPlayer).getTotalFrames() + 30;
		_seCount = 0;
	}
	private int							_seCount;
	private void _controlStamp()
	{
		_count--;
		if (_count == 0)
		{
			ProfileRewardItem dayItem = ProfileSystem.getInstance().m_profileLoginBonus.getDayItem();
			// A single item, or any item whose type is not 0, uses the format with the name only;
			// otherwise the format also gets the count.
			if (dayItem.m_num == 1 || dayItem.m_type != 0)
			{
				setMessage(Printf.printf( new object[]{MessageManager.getInstance().getMessage(1031), dayItem.getName(false)} ), _PHASE_NEXT);
			}
			else
			{
				setMessage(Printf.printf( new object[]{MessageManager.getInstance().getMessage(1032), dayItem.getName(false), dayItem.m_num} ), _PHASE_NEXT);
			}
		}
		else
		{
			_seCount++;
			// On the fifth frame the stamp sounds play and the stamp is moved beneath the item so
			// the icon draws over it.
			if (_seCount == 5)
			{
				AsSoundManager.getInstance().playSe(31, 1f, 2, 0);
				AsSoundManager.getInstance().playSe(29, 1f, 2, 0);
				
				_stampEnd();
			}
		}
	}
	private void _stampEnd()
	{
		pumpkin.display.MovieClip itemListMc = _baseMc.getChildByTree("baseMc.itemListMc") as pumpkin.display.MovieClip;

		pumpkin.display.MovieClip stampMc = itemListMc.getChildByName("stamp" + ProfileSystem.getInstance().m_profileLoginBonus.m_getDay + "Mc") as pumpkin.display.MovieClip;
		pumpkin.display.MovieClip itemMc = itemListMc.getChildByName("item" + ProfileSystem.getInstance().m_profileLoginBonus.m_getDay + "Mc") as pumpkin.display.MovieClip;

		// The wrapper sprite is inserted one slot below the child just under today's item, placing
		// it beneath the item in drawing order; it copies the stamp slot's position so the stamp
		// stays in place.
		int index = itemListMc.getChildIndex(itemMc);

		pumpkin.display.Sprite itemIMc = new pumpkin.display.Sprite();
		itemListMc.addChildAt(itemIMc, index - 1);
		itemIMc.addChild(_stampMc);
		itemIMc.x = stampMc.x;
		itemIMc.y = stampMc.y;
	}
	private void _skipStamp()
	{
		ZnUtils.playLabel(_stampMc, "end");
		_stampEnd();
		// Setting the countdown to 1 makes the following _controlStamp reach zero at once and open
		// the reward message.
		_count = 1;
		_controlStamp();
	}


	/**
	 * 
	 */
	private void _stepMessage()
	{
	}


	/**
	 * 
	 */
	private void _controlMessage()
	{
		
	}


	private int							_nextPhase;
	
	/// <summary>
	/// One message clip is created lazily and reused for every message; _nextPhase tells
	/// _cbStartOut where to go once it has closed.
	/// </summary>
	private InStayOutClip				_mesAnime;
	
	
	private void setMessage(string mes, int nextPhase)
	{
		_nextPhase = nextPhase;
		
		if (_mesAnime == null) { _mesAnime = new InStayOutClip( ResourceManager.getInstance().createResource( "systemMessageMc", _swfFile ), false ); }
		TextControl.setText( (_mesAnime.m_mc as pumpkin.display.MovieClip).getChildByTree("textMc.textDt"), mes, false, true, null );
		_parent.addChild(_mesAnime.m_mc);
		_mesAnime.startIn(null, false);
		
		_step(_PHASE_MESSAGE);
	}


	private void _skipMessage()
	{
		// Taps only close the message once its in animation has settled into stay; earlier taps
		// are ignored.
		if (_mesAnime.m_bStay)
		{
			AsSoundManager.getInstance().playSe(17, 1f, 2, 0);

			_mesAnime.startOut( _cbStartOut, false );
		}
	}
	protected void _cbStartOut(InStayOutClip wnd)
	{
		_parent.removeChild(_mesAnime.m_mc);
		_step(_nextPhase);
	}
	private void _releaseMes()
	{
		if (_mesAnime != null)
		{	
			_mesAnime.release();
			_mesAnime = null;
		}
	}


	/**
	 * 
	 */
	private void _stepNext()
	{
		// Below the last page the sequence goes straight to the out animation; on the last page
		// the "next" animation runs first.
		if (ProfileSystem.getInstance().m_profileLoginBonus.m_getDay < _BONUS_PAGE_MAX)
		{
			_step(_PHASE_OUT);
		}
		else
		{
			ZnUtils.playLabel(_baseMc, "next");
		}
	}


	/**
	 * 
	 */
	private void _controlNext()
	{
		// When "stay2" is reached, setMessage switches the phase to message, so this check fires
		// only once.
		if ((_baseMc as pumpkin.swf.MovieClipPlayer).currentLabel == "stay2")
		{
			setMessage(MessageManager.getInstance().getMessage(1033), _PHASE_OUT);
		}
	}


	/**
	 * 
	 */
	private void _stepOut()
	{
		if (ProfileSystem.getInstance().m_profileLoginBonus.m_getDay < _BONUS_PAGE_MAX)
		{
			ZnUtils.playLabel(_baseMc, "out");
		}
		else
		{
			ZnUtils.playLabel(_baseMc, "out2");
		}
	}
	private void _controlOut()
	{
		// "end" follows the normal "out" label and "end2" follows "out2" on the last page.
		if ((_baseMc as pumpkin.swf.MovieClipPlayer).currentLabel == "end" ||
			(_baseMc as pumpkin.swf.MovieClipPlayer).currentLabel == "end2")
		{
			_step(_PHASE_END);
		}
	}


	/**
	 * 
	 */
	private void _stepEnd()
	{
	}
	private void _controlEnd()
	{
	}
}
