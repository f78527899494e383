/*
 * Wraps a ButtonBase as a window item. The button is registered with the window style's button
 * manager on start and removed on stop or release. update combines the item's own enable flag with
 * the window's m_bWindowEnable to enable the button, and it allows input only while no outer
 * sub-control is active. A click while enabled and undecided marks the item decided and exiting,
 * turns input off, resets the button and fires the start callback. setWindowBase must be called
 * before start, stop or release, because each of these dereferences _windowBase.
 */
using pumpkin.events;
using pumpkin.display;

public class WindowButtonBase : WindowItem
{
	protected ButtonBase	_button;

	protected WindowItem.CallbackFunc	_cbOnMouse;
	protected WindowItem.CallbackFunc	_cbOffMouse;

	public WindowButtonBase(int resultId)
	{
		_cbOnMouse = null;
		_cbOffMouse = null;
		this._resultId = resultId;

		// Input stays off until start. _button is still null at this point, so only the base flag
		// changes.
		_innerEnable(false);
	}

	// 開放
	override public void release()
	{
		this._windowBase.m_windowStyle.m_buttonManager.delButton(this._button,true);
	}

	// 開始
	override public void start()
	{
		_bDecide = false;
		_bCancel = false;
		_bExit = false;

		this._windowBase.m_windowStyle.m_buttonManager.addButton(this._button,1,false);

		this._button.reset();
		_innerEnable(true);

		update();
	}

	// 再スタート
	override public void restart()
	{
		_bDecide = false;
		_bCancel = false;
		_bExit = false;

		this._button.reset();
		_innerEnable(true);
		base.restart();
	}

	// リセット
	override public void reset()
	{
		// Resets the button only while both this item and its window are enabled.
		if (_bEnable == true && _windowBase.m_bWindowEnable == true) {
			this._button.reset();
		}
	}

	protected override void _innerEnable(bool bEnable)
	{
		base._innerEnable(bEnable);
		if (this._button != null) {
			// Passes the stored inner flag kept by the base class, so the button follows whatever
			// state the base recorded.
			this._button.setControl(this._bInnerEnable);
		}
	}

	// 更新
	override public void update()
	{
		bool bEnable = _bEnable;
		if (this._windowBase != null) {
			bEnable = bEnable && this._windowBase.m_bWindowEnable;
		}

		this._button.enable(bEnable);
		// An active outer sub-control leaves the button shown as enabled but blocks its input.
		_innerEnable(bEnable && _bOuterSubControl == false);
	}

	// 停止
	override public void stop()
	{
		_innerEnable(false);
		this._windowBase.m_windowStyle.m_buttonManager.delButton(this._button,true);
	}

	// 幅変更
	override public void setWidth(float xs)
	{}

	// ボタン移動
	virtual public void offButton(AsPoint pt)
	{
		this._button.offButton(pt);
	}

	// ボタン状態変更
	virtual public void changeStatus(string id)
	{
		this._button.changeStatus(id);
	}
	#region ---------------- callback
	virtual protected void _cbClick(ButtonBase button , AsPoint pt)
	{
		// The _bDecide guard makes any further click before restart do nothing.
		if (_bEnable == true && _bDecide == false) {
			_bDecide = true;
			_bExit = true;
			_innerEnable(false);
			this._button.reset();
			_sendStart();
		}
	}

	override public void setMouseCallback(WindowItem.CallbackFunc cbOnMouse=null , WindowItem.CallbackFunc cbOffMouse=null)
	{
		_cbOnMouse	= cbOnMouse;
		_cbOffMouse	= cbOffMouse;
	}

	virtual protected void _cbOn(ButtonBase button , AsPoint pt)
	{
		if (this._cbOnMouse != null) {
			this._cbOnMouse(this);
		}
	}

	virtual protected void _cbOff(ButtonBase button , AsPoint pt)
	{
		if (this._cbOffMouse != null) {
			this._cbOffMouse(this);
		}
	}
	#endregion

}
