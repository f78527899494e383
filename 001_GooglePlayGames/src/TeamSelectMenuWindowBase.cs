using System.Collections;
using pumpkin.display;

/// <summary>
/// Base of the team menus and windows that report a chosen menu id. The window movie is built by
/// _setup in the constructor; open() puts it under the parent, builds the buttons with _createBtn
/// and plays it in. A choice is reported through m_selectId (-1 while nothing is chosen) and the
/// selected callback; the closed callback runs once the close animation has ended.
/// </summary>
public class TeamSelectMenuWindowBase : WindowInStayOut, ITeamWindowComponent
{
	protected DisplayObjectContainer		_parent;
	protected ZnCallback.DefaultCallback	_cbClosed;
	protected ZnCallback.IntCallback		_cbSelected;

	protected ArrayList		_aButton;
	protected bool			_bEnable;
	protected int			_selectId;

	/// <summary>コンストラクタ
	/// </summary>
	public TeamSelectMenuWindowBase(DisplayObjectContainer parent, ZnCallback.DefaultCallback cbClosed = null, ZnCallback.IntCallback cbSelected = null) : base(0)
	{
		_parent		= parent;
		_cbClosed	= cbClosed;
		_cbSelected	= cbSelected;
		_aButton	= new ArrayList();
		_bEnable	= false;
		_selectId	= -1;

		_setup();
	}

	/// <summary>
	/// The chosen menu id, -1 while nothing is chosen. Setting it tells the selected callback.
	/// </summary>
	public int m_selectId
	{
		get { return _selectId; }
		set
		{
			_selectId = value;
			if (_cbSelected != null)
			{
				_cbSelected(_selectId);
			}
		}
	}

	public bool m_bSelected
	{
		get { return _selectId != -1; }
	}

	/// <summary>
	/// Clears the choice without telling the selected callback.
	/// </summary>
	public void resetSelect()
	{
		_selectId = -1;
	}

	/// <summary>
	/// The button manager the buttons are registered with.
	/// </summary>
	protected virtual ButtonManager m_buttonManager
	{
		get { return ButtonManager.getInstance(); }
	}

	/// <summary>解放
	/// </summary>
	public override void release()
	{
		_releaseBtn();

		if (_wndMc != null)
		{
			ZnUtils.removeParent(_wndMc);
		}

		_cbClosed	= null;
		_cbSelected	= null;
		_parent		= null;

		base.release();
	}

	/// <summary>
	/// Opens the window if it is fully closed.
	/// </summary>
	public virtual void open()
	{
		if (!_bClosed)
		{
			return;
		}
		_openCore();
	}

	public override void control()
	{
		base.control();
	}

	/// <summary>
	/// Enables or disables every button of the window.
	/// </summary>
	public virtual void enable(bool bEnable)
	{
		_bEnable = bEnable;

		if (_aButton != null)
		{
			foreach (ButtonBase btn in _aButton)
			{
				btn.enable(bEnable);
			}
		}
	}

	/// <summary>
	/// Builds the window movie and hands it to _setWndMc.
	/// </summary>
	protected virtual void _setup()
	{
	}

	/// <summary>
	/// Builds the buttons with _addBtn; called each time the window opens.
	/// </summary>
	protected virtual void _createBtn()
	{
	}

	/// <summary>
	/// Registers a button with the button manager under the given id and keeps it for enable and
	/// release.
	/// </summary>
	protected ButtonBase _addBtn(DisplayObject dispObj, ZnCallback.ButtonCallback clickFunc, int id = 0)
	{
		ButtonBase btn = new ButtonBase(dispObj, clickFunc);
		m_buttonManager.addButton(btn, id);

		if (_aButton == null)
		{
			_aButton = new ArrayList();
		}
		_aButton.Add(btn);

		return btn;
	}

	/// <summary>
	/// Removes every button from the button manager.
	/// </summary>
	protected void _releaseBtn()
	{
		if (_aButton != null)
		{
			foreach (ButtonBase btn in _aButton)
			{
				m_buttonManager.delButton(btn, true);
			}
			_aButton = null;
		}
	}

	protected override void _procStartOpen()
	{
		// The clip is in the display tree before the buttons are set up.
		_parent.addChild(_wndMc);

		_releaseBtn();
		_aButton = new ArrayList();
		_createBtn();

		base._procStartOpen();
	}

	protected override void _procStartClose()
	{
		enable(false);

		base._procStartClose();
	}

	protected override void _procEndClose()
	{
		base._procEndClose();

		if (_cbClosed != null)
		{
			_cbClosed();
		}
	}
}
