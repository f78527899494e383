/*
 * Scrolling list of TeamListScrollItem rows that remembers the last clicked row and forwards the
 * click to a caller-supplied callback. When label changing is on, every row except the clicked one
 * switches to the "disable" label. A click on the row whose id equals the own id takes a separate
 * path that relabels only when allowed. resetButton puts all rows back to "offMouse".
 */
using pumpkin.display;


public class TeamListScrollView : ScrollViewBase
{
	protected TeamListScrollItem _selectedItem;

	private ZnCallback.DefaultCallback _cbItemClickFunc;
	private bool _bChangeLable;

	protected string _ownId;
	protected bool _bArrowSelectOwnProcess;
	protected bool _bAllowChangeLabelOfSelectOwn = true;

	// ------------------------------------------
	public TeamListScrollView(DisplayObject baseMc, ZnCallback.DefaultCallback cbItemClick, bool bChangeLable)
	{
		_bChangeLable = bChangeLable;

		// The base view calls the internal _cbItemClick, which later invokes the outer callback
		// stored on the next line.
		construct(baseMc, _cbItemClick);
		_cbItemClickFunc = cbItemClick;

		MovieClip maskMc = _baseMc.getChildByName("maskMc") as MovieClip;
		maskMc.setMaskTextureFilterMode(UnityEngine.FilterMode.Bilinear);
	}


	// ------------------------------------------
	public TeamListScrollView(DisplayObject baseMc, ZnCallback.DefaultCallback cbItemClick, bool bChangeLabel, string ownId, bool bArrowChangeLabelOfSelectOwn ) : this( baseMc, cbItemClick, bChangeLabel )
	{
		this._ownId						= ownId;
		// Own-row handling is switched on only when an own id is supplied; with the first
		// constructor it stays off.
		this._bArrowSelectOwnProcess	= this._ownId != null;
		this._bAllowChangeLabelOfSelectOwn	= bArrowChangeLabelOfSelectOwn;
	}


	// ------------------------------------------
	public TeamListScrollItem m_selectedItem
	{
		get
		{
			return _selectedItem;
		}
	}


	// ------------------------------------------
	public override void release()
	{
		base.release();
	}


	// ------------------------------------------
	public void resetItem(System.Collections.Generic.List<TeamListScrollItem> aItem)
	{
		reset();
		if(aItem != null )
		{
			foreach (TeamListScrollItem item in aItem)
			{
				_addItem(item);
			}
		}
	}


	// ------------------------------------------
	public System.Collections.Generic.List<T> getTeamListItem<T>() where T:class
	{
		// Rows that are not of type T are skipped, so the result can be shorter than the list.
		System.Collections.Generic.List<T> retList = new System.Collections.Generic.List<T>();

		for (int i=0; i < _aItem.Count; i++)
		{
			T retItem = _aItem[i] as T;
			if (retItem != null)
			{
				retList.Add(retItem);
			}
		}

		return retList;
	}

	// ------------------------------------------
	public void resetButton()
	{
		foreach (TeamListScrollItem item in _aItem)
		{
				item.changeLabel("offMouse");
		}
	}


	// ------------------------------------------
	private void _cbItemClick(ScrollViewItemBase selectedItem)
	{
		_selectedItem = selectedItem as TeamListScrollItem;

		// The own path runs the outer callback before relabelling, while the normal path relabels
		// first.
		if( _bArrowSelectOwnProcess && _selectedItem.m_id == _ownId )
		{
			_clickOwn();
		}
		else
		{
			_clickItem();
		}
	}

	private void _clickOwn()
	{
		_cbItemClickFunc();

		if ( _bChangeLable && _bAllowChangeLabelOfSelectOwn )
		{
			_changeItemLabelWithoutTarget(_selectedItem);
		}
		_selectedItem.touchEnd();
	}

	// ------------------------------------------
	private void _clickItem()
	{
		if (_bChangeLable)
		{
			_changeItemLabelWithoutTarget(_selectedItem);
		}
		_cbItemClickFunc();
		_selectedItem.touchEnd();
	}

	// ------------------------------------------
	private void _changeItemLabelWithoutTarget(ScrollViewItemBase notTargetItem)
	{
		foreach (TeamListScrollItem item in _aItem)
		{
			// The clicked row keeps its current label, and every other row gets "disable".
			if (!item.Equals(notTargetItem))
			{
				item.changeLabel("disable");

			}
		}
	}
}
