/// <summary>
/// Shows one catalog entry at a time and pages through the catalog with animated transitions.
/// update loads the entry's resources and refreshes the display; control then runs the current
/// phase, drives any popup view and reports the end of loading once through _resourceLoadFinished.
/// The right button starts left-out, which plays out_r, waits for the end_r label, moves to the
/// next index, then plays in_r until stay_r and returns to idle; the left button mirrors this with
/// out_l and end_l, the previous index, and in_l and stay_l. Back runs the out animation to the
/// destroy-wait phase.
/// </summary>
public class DetailBaseView : BaseView
{
	//===============================================================
	//private static val
	//===============================================================
	protected static AsPoint _POPUP_VIEW_BASE_POS = new AsPoint(86, 21);

	//===============================================================
	//protected static val
	//===============================================================
	protected const int _PHASE_LEFT_IN = 21;
	/// <summary>
	/// Ids 21 to 28 sit apart from BaseView's 1 to 5, so both sets can share the same phase
	/// dictionaries.
	/// </summary>
	protected const int _PHASE_LEFT_IN_END = 22;
	protected const int _PHASE_LEFT_OUT = 23;
	protected const int _PHASE_LEFT_OUT_END = 24;
	protected const int _PHASE_RIGHT_IN = 25;
	protected const int _PHASE_RIGHT_IN_END =26;
	protected const int _PHASE_RIGHT_OUT = 27;
	protected const int _PHASE_RIGHT_OUT_END = 28;

	//===============================================================
	//protected val
	//===============================================================
	protected BaseView _popupView;
	protected ReferenceBookCatalog _catalog;
	protected int _catalogIndex;

	protected ReferenceBookInfoBase _currentInfo;

	protected pumpkin.display.MovieClip _baseMc;
	protected pumpkin.display.MovieClip _loadingMc;
	
	protected ButtonBase _leftBtn = null;
	protected ButtonBase _rightBtn = null;
	protected ButtonBase _backBtn = null;

	protected bool _loadWait;
	protected bool _bFlick = false;
	
	protected int _animFrame;

	private AndroidBackKey _backkey = null;

	//---------------------------------
	public DetailBaseView()
	{
		// Each extra phase gets both a step and a control entry, because BaseView indexes both
		// dictionaries without checking for the key.
		_aPhaseSteps[_PHASE_LEFT_IN] = new ZnCallback.DefaultCallback(_stepLeftIn);
		_aPhaseControls[_PHASE_LEFT_IN] = new ZnCallback.DefaultCallback(_controlLeftIn);

		_aPhaseSteps[_PHASE_LEFT_IN_END] = new ZnCallback.DefaultCallback(_stepLeftInEnd);
		_aPhaseControls[_PHASE_LEFT_IN_END] = new ZnCallback.DefaultCallback(_controlLeftInEnd);

		_aPhaseSteps[_PHASE_LEFT_OUT] = new ZnCallback.DefaultCallback(_stepLeftOut);
		_aPhaseControls[_PHASE_LEFT_OUT] = new ZnCallback.DefaultCallback(_controlLeftOut);

		_aPhaseSteps[_PHASE_LEFT_OUT_END] = new ZnCallback.DefaultCallback(_stepLeftOutEnd);
		_aPhaseControls[_PHASE_LEFT_OUT_END] = new ZnCallback.DefaultCallback(_controlLeftOutEnd);

		_aPhaseSteps[_PHASE_RIGHT_IN] = new ZnCallback.DefaultCallback(_stepRightIn);
		_aPhaseControls[_PHASE_RIGHT_IN] = new ZnCallback.DefaultCallback(_controlRightIn);

		_aPhaseSteps[_PHASE_RIGHT_IN_END] = new ZnCallback.DefaultCallback(_stepRightInEnd);
		_aPhaseControls[_PHASE_RIGHT_IN_END] = new ZnCallback.DefaultCallback(_controlRightInEnd);

		_aPhaseSteps[_PHASE_RIGHT_OUT] = new ZnCallback.DefaultCallback(_stepRightOut);
		_aPhaseControls[_PHASE_RIGHT_OUT] = new ZnCallback.DefaultCallback(_controlRightOut);

		_aPhaseSteps[_PHASE_RIGHT_OUT_END] = new ZnCallback.DefaultCallback(_stepRightOutEnd);
		_aPhaseControls[_PHASE_RIGHT_OUT_END] = new ZnCallback.DefaultCallback(_controlRightOutEnd);

		_bFlick = false;

		// フリック
		InputManager.getInstance().addMouseCallback(this, 0, null, null, null, null, 0);
		// Swipes are routed to _cbFlickR and _cbFlickL, which return false here; subclasses
		// override them to react to flicks.
		InputManager.getInstance().setFlickCallback(this, 0, new InputManager.InputCallbackFunc(_cbFlickR), new InputManager.InputCallbackFunc(_cbFlickL), 0);
	}

	//------------------------------------------
	/*! @brief   リリース
	 */
	public override void release()
	{
		// Teardown order: the back key, popup and buttons are released first, then the phase maps
		// are dropped, then the movie clips are detached from their parents, and base.release runs
		// last.
		if (_backkey != null) {
			_backkey.release();
		}
		_backkey = null;

		_currentInfo = null;
		
		if (_popupView != null)
		{
			if (_popupView.parent != null)
			{
				_popupView.parent.removeChild(_popupView);
			}

			_popupView.release();
			_popupView = null;
		}

		if (_backBtn != null)
		{
			ButtonManager.getInstance().delButton(_backBtn, true);
		}
		_backBtn = null;
		
		if (_leftBtn != null)
		{
			ButtonManager.getInstance().delButton(_leftBtn, true);
		}
		_leftBtn = null;

		if (_rightBtn != null)
		{
			ButtonManager.getInstance().delButton(_rightBtn, true);
		}
		_rightBtn = null;

		_aPhaseControls = null;
		_aPhaseSteps = null;

		if (_loadingMc != null && _loadingMc.parent != null)
		{
			_loadingMc.parent.removeChild(_loadingMc);
		}
		_loadingMc = null;

		if (_baseMc != null && _baseMc.parent != null)
		{
			_baseMc.parent.removeChild(_baseMc);
		}
		_baseMc = null;

		base.release();
	}

	//------------------------------------------
	/*! @brief  データ
	 */
	public override bool control()
	{
		// Unlike BaseView.control there is no destroy check here, and the result is true in every
		// case; a finished view shows only through m_bIsDestroy.
		if (_aPhaseControls[_phase] != null)
		{
			_aPhaseControls[_phase]();
		}

		if (_popupView != null)
		{
			_popupView.control();
			// A popup that has reached its destroy flag is released in the same call, and this
			// view resumes through fromPopupRestart.
			if (_popupView.m_bIsDestroy)
			{
				_popupView.release();
				_popupView = null;

				fromPopupRestart();
			}
		}
		
		// _catalog must be set by update before the first control call. Entries with no resource
		// file names never report completion, so _resourceLoadFinished runs only for entries that
		// load something, and only once per load because _loadWait is cleared before it is called.
		if (0 < _catalog.selectByIndex(_catalogIndex).m_aResourceFileNames.Count && _loadWait && ResourceManager.getInstance().isLoaded(string.Empty))
		{
			_loadWait = false;
			_resourceLoadFinished();
		}

		return true;
	}

	//------------------------------------------
	public virtual void initializeButton(pumpkin.display.MovieClip backButtonMc, pumpkin.display.MovieClip prevButtonMc, pumpkin.display.MovieClip nextButtonMc)
	{
		// initializeButton must run before back can be tapped or a popup can return, since
		// _cbClickBackButton and fromPopupRestart use _backBtn without a null check.
		_backBtn = new ButtonBase(backButtonMc, new ZnCallback.ButtonCallback(_cbClickBackButton));
		ButtonManager.getInstance().addButton(_backBtn, 0, false);
		// The back button text is message 10, converted to full-width characters through
		// _setZenText.
		_setZenText(backButtonMc.getChildByTree("textMc.textDt"), MessageManager.getInstance().getMessage(10));
		
		_leftBtn = new ButtonBase(prevButtonMc, new ZnCallback.ButtonCallback(_cbClickLeft));
		ButtonManager.getInstance().addButton(_leftBtn, 0, false);

		_rightBtn = new ButtonBase(nextButtonMc, new ZnCallback.ButtonCallback(_cbClickRight));
		ButtonManager.getInstance().addButton(_rightBtn, 0, false);

		// Android back key support
		_backkey = new AndroidBackKey(this, 0);
		_backkey.addBackKeyButton(_backBtn);	// どこを起点に戻るかに関してはここでやってもらいます。
	}
	
	//------------------------------------------
	public virtual void update(ReferenceBookCatalog catalog, int currentIndex)
	{
		_catalog = catalog;
		_catalogIndex = currentIndex;
		// update is also called from the page-turn handlers with the new index, so every page
		// change reloads resources and redraws.
		_currentInfo = _catalog.selectByIndex(_catalogIndex);

		_loadResource();
		_updateDisplay();
		_updatePageButton();
	}

	//------------------------------------------
	public virtual ReferenceBookInfoBase m_currentInfo
	{
		get { return _currentInfo; }
	}

	//------------------------------------------
	protected override void _stepNone()
	{
	}
	protected override void _controlNone()
	{
	}

	//------------------------------------------
	protected virtual void _loadResource()
	{
		ResourceManager.getInstance().loadArray(_currentInfo.m_aResourceFileNames);
		_loadWait = true;
	}
	
	//------------------------------------------
	protected override void _stepIn()
	{
		ZnUtils.playLabel(_baseMc, "in");
	}
	protected override void _controlIn()
	{
		// The in animation counts as done when the clip reaches its stay label; control polls this
		// on every call.
		if (AScomp.currentFrameLabel(_baseMc) == "stay")
		{
			_step(_PHASE_IDLE);
		}
	}

	//------------------------------------------
	protected override void _stepIdle()
	{
	}
	protected override void _controlIdle()
	{
	}

	//------------------------------------------
	protected override void _stepOut()
	{
		// All buttons are disabled before the out animation, so no page turn or second back can
		// start while it plays.
		toPopupPause();

		ZnUtils.playLabel(_baseMc, "out");
	}

	//------------------------------------------
	protected override void _controlOut()
	{
		if (AScomp.currentFrameLabel(_baseMc) == "end")
		{
			// Reaching the end label enters destroy-wait, whose step sets the destroy flag through
			// base._stepDestroy.
			_step(_PHASE_DESTROY_WAIT);
		}
	}

	//------------------------------------------
	protected override void _stepDestroy()
	{
		base._stepDestroy();
	}
	protected override void _controlDestroy()
	{
	}

	//------------------------------------------
	protected virtual void _cbClickLeft(ButtonBase buttonMc, AsPoint pt)
	{
		// The left button runs right-out (previous entry), and the right button runs left-out
		// (next entry).
		_step(_PHASE_RIGHT_OUT);
	}

	//------------------------------------------
	protected virtual void _cbClickRight(ButtonBase buttonMc, AsPoint pt)
	{
		_step(_PHASE_LEFT_OUT);
	}
	
	//------------------------------------------
	protected virtual void _cbClickBackButton(ButtonBase buttonMc, AsPoint pt)
	{
		_bFlick = false;
		// The back button is disabled at once, so it cannot fire again while the out animation
		// plays.
		_backBtn.enable (false);

		_step(_PHASE_OUT);
	}

	//------------------------------------------
	protected virtual void _updateDisplay()
	{
	}

	//------------------------------------------
	protected virtual pumpkin.text.TextField _getPageNumTextField()
	{
		return null;
	}

	//------------------------------------------
	protected virtual void _updatePageNum()
	{
		// The base _getPageNumTextField returns null, so page text appears only in subclasses that
		// supply a field.
		if (_getPageNumTextField() == null)
		{
			return;
		}

		// Shows a one-based position: index 2 in a catalog of 7 gives 3/7.
		string text = ZnUtils.str2zenkaku(Printf.printf("%d/%d", _catalogIndex + 1, _catalog.calcSize()));
		_setZenText(_getPageNumTextField(), text);
	}

	//------------------------------------------
	protected virtual void _updatePageButton()
	{
		if (_catalog == null)
		{
			return;
		}

		int size = _catalog.calcSize();

		if (_leftBtn != null)
		{
			// Both buttons are enabled whenever the catalog has any entry; with one entry, a page
			// turn wraps back to the same index and reloads it.
			_leftBtn.enable(0 < size);
		}

		if (_rightBtn != null)
		{
			_rightBtn.enable(0 < size);
		}
	}

	//------------------------------------------
	protected virtual bool _isProfileOpened()
	{
		return true;
	}

	//------------------------------------------
	protected virtual void _resourceLoadFinished()
	{
	}

	//------------------------------------------
	protected virtual void _stepLeftOut()
	{
		ZnUtils.playLabel(_baseMc, "out_r");
	}

	//------------------------------------------
	protected virtual void _controlLeftOut()
	{
		if (AScomp.currentFrameLabel(_baseMc) == "end_r")
		{
			// Moves to the next index and wraps past the end: with 5 entries, index 4 gives 4+1=5,
			// which is not below 5, so the index becomes 0.
			_catalogIndex = _catalog.calcSize() <= (_catalogIndex + 1) ? 0 : (_catalogIndex + 1);
			update(_catalog, _catalogIndex);

			// Entering left-out-end steps straight on to right-in, so in one call the phase passes
			// through left-out-end, and _prevPhase ends as left-out-end.
			_step(_PHASE_LEFT_OUT_END);
		}
	}

	//------------------------------------------
	protected virtual void _stepLeftOutEnd()
	{
		_step(_PHASE_RIGHT_IN);
	}

	//------------------------------------------
	protected virtual void _controlLeftOutEnd()
	{
	}

	//------------------------------------------
	protected virtual void _stepLeftIn()
	{
		ZnUtils.playLabel(_baseMc, "in_l");
	}

	//------------------------------------------
	protected virtual void _controlLeftIn()
	{
		// When the clip reaches stay_l, the chain goes on to idle through right-in-end.
		if (AScomp.currentFrameLabel(_baseMc) == "stay_l")
		{
			_step(_PHASE_RIGHT_IN_END);
		}
	}

	//------------------------------------------
	protected virtual void _stepLeftInEnd()
	{
		_step(_PHASE_IDLE);
	}

	//------------------------------------------
	protected virtual void _controlLeftInEnd()
	{
	}

	//------------------------------------------
	protected virtual void _stepRightOut()
	{
		ZnUtils.playLabel(_baseMc, "out_l");
	}

	//------------------------------------------
	protected virtual void _controlRightOut()
	{
		if (AScomp.currentFrameLabel(_baseMc) == "end_l")
		{
			// Moves to the previous index and wraps before the start: at index 0, 0-1 is negative,
			// so with 5 entries the index becomes 4.
			_catalogIndex = (_catalogIndex - 1) < 0 ? _catalog.calcSize() - 1 : (_catalogIndex - 1);
			update(_catalog, _catalogIndex);

			_step(_PHASE_RIGHT_OUT_END);
		}
	}

	//------------------------------------------
	protected virtual void _stepRightOutEnd()
	{
		_step(_PHASE_LEFT_IN);
	}

	//------------------------------------------
	protected virtual void _controlRightOutEnd()
	{
	}

	//------------------------------------------
	protected virtual void _stepRightIn()
	{
		ZnUtils.playLabel(_baseMc, "in_r");
	}

	//------------------------------------------
	protected virtual void _controlRightIn()
	{
		if (AScomp.currentFrameLabel(_baseMc) == "stay_r")
		{
			_step(_PHASE_RIGHT_IN_END);
		}
	}

	//------------------------------------------
	protected virtual void _stepRightInEnd()
	{
		_step(_PHASE_IDLE);
	}

	//------------------------------------------
	protected virtual void _controlRightInEnd()
	{
	}

	//--------------------------------------------------------------------------------
	/**
	 * ポップアップから復帰する
	 */
	protected virtual void fromPopupRestart()
	{
		// Undoes toPopupPause: the page buttons follow the catalog size again, and back is
		// re-enabled.
		_updatePageButton();

		_backBtn.enable(true);
	}
	
	//--------------------------------------------------------------------------------
	/**
	 * ポップアップへ遷移するために中断する
	 */
	protected virtual void toPopupPause()
	{
		if (_leftBtn != null)
		{
			_leftBtn.enable(false);
		}
		
		if (_rightBtn != null)
		{
			_rightBtn.enable(false);
		}
		
		if (_backBtn != null)
		{
			_backBtn.enable(false);
		}
	}
	
	/**
	 * 右スワイプ
	 * 
	 * @param	evt
	 * @return
	 */
	protected virtual bool _cbFlickR(pumpkin.events.CEvent cevent)
	{
		return false;
	}
	/**
	 * 左スワイプ
	 * 
	 * @param	evt
	 * @return
	 */
	protected virtual bool _cbFlickL(pumpkin.events.CEvent cevent)
	{
		return false;
	}
}
