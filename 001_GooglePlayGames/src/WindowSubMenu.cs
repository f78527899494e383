// ボタンを押す→ウィンドウが開く　という動作をといてくれます。
public class WindowSubMenu : WindowTextButton
{
	/// <summary>
	/// The submenu that this button opens. Its decide and cancel results come back through
	/// _cbDecide.
	/// </summary>
	private WindowMenu _window;
	private AsPoint _pos;
	private bool _bOpenPosIsGlobal;
	private bool _bAutoClose = true;//サブ窓が非アクティブになったら、useCancel操作にかかわらず、閉じる処理を_cbDecide のところで書いています。Subの中でreturn(閉じる処理も実行)したとき、閉じないときがあるので、Trueにして、サブ窓は閉じないためのもの
	private bool _bAutoAdjustWindow;	// ウィンドウを自動で移動させる
	/// <summary>
	/// By default the clamp area is the full 1024 by 576 screen.
	/// </summary>
	private pumpkin.geom.Rectangle _autoAdjustRect = new pumpkin.geom.Rectangle(0,0,1024,576);

	public WindowSubMenu(string text, float scale = 1.0f, int sAddSpace = 0) : base(text,0,scale,1f)
	{
		_window = new WindowMenu(this._cbDecide, sAddSpace);
		_window.setEnableCancel(true);
	}

	public bool m_bAutoClose {
		get { return _bAutoClose; }
		set { _bAutoClose = value; }
	}
	public bool m_bAutoAdjustWindow {
		get { return _bAutoAdjustWindow; }
		set { _bAutoAdjustWindow = value; }
	}
	public pumpkin.geom.Rectangle m_autoAdjustRect {
		get { return _autoAdjustRect; }
		set { _autoAdjustRect = value; }
	}

	/// <summary>
	/// An axis set to int.MaxValue keeps the default position for that axis, as the checks in
	/// _cbClick show.
	/// </summary>
	public void setOpenPos(AsPoint pos,bool bOpenPosIsGlobal = false)
	{
		_pos = pos;
		_bOpenPosIsGlobal = bOpenPosIsGlobal;
	}
	
	// リリース
	public override void release()
	{
		_window.release();
		base.release();
	}
	
	// 位置を変更するなら使う
	public WindowMenu GetSubWindow(){return _window;}

	public void addSubMenuItem(WindowItem item , bool bTop = false)
	{
		_window.addWindowItem(item, bTop);
	}

	public override void setWindowBase(WindowBase wnd , WindowStyle windowStyle)
	{
		_window.setWindowStyle(windowStyle.clone());
		base.setWindowBase(wnd, windowStyle);
	}

	public override void start()
	{
		base.start();
		_innerEnable(true);
		_bSubControl = false;
		update();
	}
	public override void restart()
	{
		subRestart(false);
	}
	/// <summary>
	/// Acts only while the submenu is active. With auto close, the submenu is treated as cancelled
	/// and an exit is sent. Without it, the submenu is restarted.
	/// </summary>
	public void subRestart(bool bRestart)
	{
		if(_bSubControl)
		{
			_bExit = false;
			if(_bAutoClose)
			{
				_bCancel = true;
				_sendExit();			
			}
			else
			{
				_bExit = false;
				_bSubControl = true;
				_window.restart(true,bRestart);
			}
		}
	}
	/// <summary>
	/// If the submenu is active, it is marked cancelled and closed together with this button.
	/// </summary>
	public override void close()
	{
		base.close();
		if(_bSubControl)
		{
			_bCancel = true;
			base.stop();
			if(_window.isOpen())
				_window.close();
		}
	}
	public override void stop()
	{
		base.stop();
		if(m_bAutoClose)
			_window.close();
	}
	public override void reset()
	{
		_window.reset();
		_button.reset();
	}
	public override void enable(bool bEnable)
	{
		base.enable(bEnable);
	}
	public override void resetSubControl()
	{
		if(_bSubControl)
			_window.close();
		base.resetSubControl();
	}

	/// <summary>
	/// While the submenu is active, it is driven every frame. When it ends, a decision returns
	/// control to this button through start(), and a cancel leaves sub control and sends an exit.
	/// </summary>
	protected override void _control()
	{
		if(_bSubControl)
		{
			if(_window.isEnd())
			{
				if(!_bCancel)
					start();// もどってくる
				else
				{
					_bSubControl = false;
					_sendExit();
				}
			}
			else
				_window.control();
		}
	}
	/// <summary>
	/// ResultFlag 1 copies the submenu's result id. Any ResultId other than -1 counts as a
	/// decision. -1 counts as a cancel and always closes the submenu.
	/// </summary>
	private void _cbDecide(int ResultFlag, int ResultId)
	{
		if(ResultFlag == 1)
		{
			_resultId = _window.getResultId();
		}

		if(ResultId != -1)
		{
			_bDecide = true;
			_bExit = true;
			// サブ窓を閉じる
			if(_bAutoClose)
				_window.close();
		}
		else
		{
			_bCancel = true;
			_window.close();
		}
	}
	
	protected override void _cbClick(ButtonBase button, AsPoint pt_)
	{
		// Ignored when disabled or already decided, so a second click cannot open another submenu.
		if (_bEnable && !_bDecide)
		{
			_innerEnable(false);
			// The default open point is this item's top-right corner in global coordinates.
			AsPoint parentPos = new AsPoint(this.localToGlobal(new UnityEngine.Vector2(getOrgSize().x, 0f)));
			if (_pos != null)
			{
				if (_bOpenPosIsGlobal)
				{
					if (_pos.x != int.MaxValue)
						parentPos.x = _pos.x;
					if (_pos.y != int.MaxValue)
						parentPos.y = _pos.y;
				}
				else
				{
					// A local _pos is converted through this item, so it is measured from the
					// button's own origin.
					AsPoint localToGlobalPos = new AsPoint(this.localToGlobal(_pos.v));
					if (_pos.x != int.MaxValue)
						parentPos.x = localToGlobalPos.x;
					if (_pos.y != int.MaxValue)
						parentPos.y = localToGlobalPos.y;
				}
			}

			// ウィンドウの表示位置自動調整
			if(_bAutoAdjustWindow)
			{
				float autoWidth = _window.m_width;
				float autoHeight = _window.m_height;
				// The window is kept inside _autoAdjustRect. For example, with the full-screen
				// rect and a width of 300, x 900 becomes 724.
				if(parentPos.x < _autoAdjustRect.left)
					parentPos.x = _autoAdjustRect.left;
				if(parentPos.y < _autoAdjustRect.top)
					parentPos.y = _autoAdjustRect.top;
				if(_autoAdjustRect.left + _autoAdjustRect.width < parentPos.x + autoWidth)
					parentPos.x = _autoAdjustRect.left + _autoAdjustRect.width - autoWidth;
				if(_autoAdjustRect.top + _autoAdjustRect.height < parentPos.y + autoHeight)
					parentPos.y = _autoAdjustRect.top + _autoAdjustRect.height - autoHeight;
			}

			// The right and bottom screen edges are always enforced, even when auto adjust is off.
			if (parentPos.x + _window.m_width > 1024)
				parentPos.x = 1024 - _window.m_width;
			if (parentPos.y + _window.m_height > 576)
				parentPos.y = 576 - _window.m_height;
			
			// The position is converted into the parent's local space and then raised 8 px.
			parentPos = new AsPoint(_parentMc.globalToLocal(parentPos.v));
			parentPos.y -= 8;
			_window.open(parentPos.x , parentPos.y , 1);
			_parentMc.addChild(_window);
			// These flags hand per-frame control to _control until the submenu ends.
			_bSubControl = true;
			_bCancel = false;
			
			_sendStart();
		}
	}

}
