/*
 * Shows a gray separator line in a window item. Its height comes from the line clip, and setWidth
 * stretches it to the owning window's width with a 5 px inset on each side.
 */
using pumpkin.display;

// ウィンドウのセパレーター
public class WindowSeparator : WindowItem
{
	protected MovieClip _separatorMc;
	protected TextControl _textControl;
	
	// コンストラクタ
	public WindowSeparator()
	{
		_separatorMc = ResourceManager.getInstance().createResource("windowLineMc","UserInterface/UI_Window.swf");
		ZnUtils.StopLabel(_separatorMc, "gray");
		addChild(_separatorMc);

		_bMask = false;
		_bSingleHorz = true;
		_size.y = _separatorMc.height;
	}

	override public void release()
	{
		base.release();
	}
	
	override public void setWidth(float xs)
	{
		_separatorMc.x = 5;
		// The argument is ignored. For example, m_width 300 gives a 290 px line at x 5.
		_separatorMc.width = _windowBase.m_width - 10;
	}
}
