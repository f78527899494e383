/*
 * Base for team list windows, run as a phase machine: _step sets the phase and runs its entry
 * action once, and control runs the current phase's per-frame handler, then the scroll view, then
 * the base window. open moves from OPEN to STAY, which enables the buttons and the list. The sort
 * button opens a sort window in SORT_SELECT with the controls disabled until that window closes.
 * close runs the base close and reaches END once closed, which m_bEnd reports. Row clicks store
 * the row id and call hooks that subclasses override, with a separate hook for the row matching
 * the own id.
 */
using System.Collections.Generic;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;


public class TeamListWindowBase : WindowInStayOut
{
	protected const int _PHASE_NONE = 0;
	protected const int _PHASE_OPEN = 1;
	protected const int _PHASE_STAY = 2;
	protected const int _PHASE_SORT_SELECT = 3;
	protected const int _PHASE_CLOSE = 4;
	protected const int _PHASE_END = 5;

	/// <summary>
	/// Starts at 0 (_PHASE_NONE), and neither _step nor control does anything for that value.
	/// </summary>
	protected int _phase;

	protected DisplayObjectContainer _parent;

	protected List<ButtonBase> _aButton;

	protected TeamListScrollView _scrollView;

	protected bool _bChangedLabel;

	protected string _selectedId;

	protected string _ownId;

	protected TeamListSortWindowBase _sortWindow;
	protected int _sortId;


	/* ------------------------------------------
	 * コンストラクタ
	 */
	public TeamListWindowBase(DisplayObjectContainer parent, bool bChangedLabel , string ownId = null) : base(0)

	{
		_parent			= parent;
		_bChangedLabel	= bChangedLabel;
		this._ownId     = ownId;
		_construct();
	}


	// ------------------------------------------
	public bool m_bSelected
	{
		get
		{
			// An empty id, set by _construct and clearSelectedMember, means nothing is selected.
			return _selectedId != null && _selectedId.Length > 0;
		}
	}


	/// <summary>
	/// Read while the constructor runs, so an override picks the resource clip before the subclass
	/// constructor body executes.
	/// </summary>
	protected virtual string _RES_INSTANCE
	{
		get
		{
			return "teamListMc";
		}
	}


	public bool m_bEnd
	{
		get
		{
			return _phase == _PHASE_END;
		}
	}


	// ------------------------------------------
	protected void _construct()
	{
		_selectedId	= string.Empty;

		MovieClip mc = ResourceManager.getInstance().createResource(
			_RES_INSTANCE
			, "Team/UI_team.swf"
		);
		_setWndMc(mc);

		// The own id is passed on only when _arrowSelectOwnProcess returns true; both virtual
		// hooks are called from the constructor.
		_scrollView = new TeamListScrollView(
			mc.getChildByTree("windowMc.listMc")
			, _cbClickScrollViewItem
			,_bChangedLabel
			, _arrowSelectOwnProcess() ? _ownId : null,_arrowChangeLabelOfSelectOwn()
		);
	}


	// ------------------------------------------
	public override void release()
	{
		_parent			= null;
		if(_aButton != null )
		{
			foreach (ButtonBase btn in _aButton)
			{
				ButtonManager.getInstance().delButton(btn, true);
			}
			_aButton		= null;
		}
		
		if (_scrollView != null)
		{
			_scrollView.release();
			_scrollView		= null;
		}

		if (_sortWindow != null)
		{
			_sortWindow.release();
			_sortWindow		= null;
		}

		base.release();
	}


	// ------------------------------------------
	protected virtual void _step(int phase)
	{
		_phase	= phase;

		switch(_phase)
		{
			
			case _PHASE_OPEN:	_stepOpen();		break;
			case _PHASE_STAY:	_stepStay();		break;
			case _PHASE_SORT_SELECT: _stepSortSelect(); break;
			case _PHASE_CLOSE:	_stepClose();		break;
			case _PHASE_END:	_stepEnd();			break;
		}
	}


	// ------------------------------------------
	public override void control()
	{
		switch(_phase)
		{
			case _PHASE_OPEN:	_controlOpen();		break;
			case _PHASE_STAY:	_controlStay();		break;
			case _PHASE_SORT_SELECT: _controlSortSelect(); break;
			case _PHASE_CLOSE:	_controlClose();	break;
			case _PHASE_END:	_controlEnd();		break;
		}

		if(_scrollView != null)
		{
			// スクロールビュー
			_scrollView.control();
		}

		base.control();
	}


	// ------------------------------------------
	protected void _stepOpen()
	{
		this._openCore();
	}


	// ------------------------------------------
	protected void _controlOpen()
	{
		// Moves to STAY on the first control call after opening.
		this._step(_PHASE_STAY);
	}


	// ------------------------------------------
	protected void _stepStay()
	{
		this.enable(true);
	}


	// ------------------------------------------
	protected void _controlStay()
	{
		_procStay();
	}
	

	// ------------------------------------------
	protected virtual void _procStay()
	{
		
	}
	

	// ------------------------------------------
	protected void _stepSortSelect()
	{
		this.enable(false);
	}


	// ------------------------------------------
	protected void _controlSortSelect()
	{
		// Assumes _sortWindow exists, since _cbClickSortBtn creates it before entering this phase;
		// the chosen id is only logged here.
		if (this._sortWindow.m_bSelected && this._sortWindow.m_selectId != -1)
		{
			DebugUtil.printf("ソートID:" + this._sortWindow.m_selectId);
		}

		// Closing the sort window releases it and returns to STAY, which re-enables the controls.
		if (this._sortWindow.m_bClose)
		{
			this._closeSortWindow();
		}
	}


	// ------------------------------------------
	protected void _stepClose()
	{
		base.close();
	}


	// ------------------------------------------
	protected void _controlClose()
	{
		if (m_bClosed)
		{
			this._step(_PHASE_END);
		}
	}


	// ------------------------------------------
	protected void _stepEnd()
	{
	}


	// ------------------------------------------
	protected void _controlEnd()
	{
	}


	// ------------------------------------------
	public virtual void open()
	{
		// Ignored unless the window is closed, so a second open while the window is shown has no
		// effect.
		if(!this._bClosed)
		{
			return;
		}

		this._step(_PHASE_OPEN);
	}


	// ------------------------------------------
	public override void close()
	{
		this._step(_PHASE_CLOSE);
	}


	// ------------------------------------------
	public void endWithoutClose()
	{
		// Skips base.close and the wait in CLOSE, so m_bEnd becomes true at once.
		this._step(_PHASE_END);
	}


	// ------------------------------------------
	protected override void _procStartOpen()
	{
		// Buttons, texts and list items are built, in this order, each time the window starts
		// opening, and all before the base opening runs.
		_parent.addChild(_wndMc);
		
		this._createBtn();
		this._setScrollViewInfo();
		this._setScrollViewItem();
		
		base._procStartOpen();
	}


	// ------------------------------------------
	protected virtual void _createBtn()
	{
		_aButton=new List<ButtonBase>(); 

		MovieClip windowMc		= _wndMc.getChildByName("windowMc") as MovieClip;

		// ソート順
		DisplayObject sortBtnMc= windowMc.getChildByTree("sortBtn");
		// The sort button is optional; a clip without it gets no sort button.
		if(sortBtnMc != null)
		{		
			TextControl.setIdText(sortBtnMc.getChildByTree("titleMc.textDt"), 264);	// テキスト
			this._addBtn(sortBtnMc, _cbClickSortBtn);
		}
	}
	

	// ------------------------------------------
	protected ButtonBase _addBtn(DisplayObject dispObj, ZnCallback.ButtonCallback clickFunc)
	{
		ButtonBase btnBase = new ButtonBase(
			dispObj
			, clickFunc
		);

		ButtonManager.getInstance().addButton(btnBase, 0);
		// Tracked so that enable toggles the button and release removes it from the ButtonManager.
		this._aButton.Add(btnBase);

		return btnBase;
	}


	// ------------------------------------------
	public virtual void enable(bool bEnable)
	{
		if(_aButton != null)
		{	
			foreach(ButtonBase btn in _aButton)
			{
				btn.enable(bEnable);
			}
		}

		if(_scrollView != null)
		{
			_scrollView.enable(bEnable);
		}
	}

	
	// ------------------------------------------
	protected virtual void _setScrollViewInfo()
	{
		// テキスト　設定
		TextControl.setText( _wndMc.getChildByTree("windowMc.textMc.text1Dt"), string.Empty );
		TextControl.setText( _wndMc.getChildByTree("windowMc.textMc.text2Dt"), string.Empty );
	}


	// ------------------------------------------
	protected virtual void _setScrollViewItem()
	{
		// Passing null just empties the list; subclasses supply rows by overriding this method.
		_scrollView.resetItem(null);
	}


	// ------------------------------------------
	private void _cbClickScrollViewItem()
	{
		_selectedId	= _scrollView.m_selectedItem.m_id;

		// Repeats the scroll view's own-row test, so the own hook fires for the same clicks that
		// take the view's own path.
		if (_arrowSelectOwnProcess() && (this._ownId != null && this._ownId == _scrollView.m_selectedItem.m_id))
		{
			_clickOwnItem();
		}
		else
		{
			_clickScrollViewItem();
		}
	}


	// ------------------------------------------
	public void clearSelectedMember()
	{
		_selectedId	= string.Empty;
		// Afterwards m_bSelected is false and every row shows "offMouse".
		_scrollView.resetButton();
	}


	// ------------------------------------------
	protected virtual void _setSortWindow()
	{
		_sortWindow = new TeamListSortWindowBase(ProcessMain.getInstance().getPriority(1));
	}


	// ------------------------------------------
	protected virtual void _openSortWindow()
	{
		_sortWindow.open();
		this._step(_PHASE_SORT_SELECT);
	}


	// ------------------------------------------
	protected virtual void _closeSortWindow()
	{
		_sortWindow.release();
		// Dropped after each close, so the next sort click builds a fresh window through
		// _setSortWindow.
		_sortWindow = null;
		this._step(_PHASE_STAY);
	}


	// ------------------------------------------
	protected void _cbClickSortBtn(ButtonBase btn, AsPoint pos)
	{
		if (_sortWindow == null)
		{
			_setSortWindow();
		}

		this._openSortWindow();
	}


	protected virtual void _clickScrollViewItem()
	{
	}


	protected virtual void _clickOwnItem()
	{

	}

	/// <summary>
	/// Both hooks default to true, which enables own-row handling and relabelling on own-row
	/// clicks.
	/// </summary>
	protected virtual bool _arrowSelectOwnProcess()
	{
		return true;
	}

	protected virtual bool _arrowChangeLabelOfSelectOwn()
	{
		return true;
	}
}
