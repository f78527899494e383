/*
 * Creates the expedition background clip, adds it to the given parent and starts its in animation
 * right away. Callers poll m_bEnd and call release to take the clip off its parent.
 */
using pumpkin.display;

// ************************************************************************ //
/// <summary>
/// 遠征背景
/// </summary>
// ************************************************************************ //
public class ExpeditionBackGround
{
	private bool _bEnd;
	private MovieClip _mc;
	private InStayOutClip _isoMain;

//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionBackGround(DisplayObjectContainer parent)
	{
		_mc = ResourceManager.getInstance().createResource("backMc", "Expedition/UI_Expedition.swf");
		parent.addChild(_mc);
		_isoMain = new InStayOutClip(_mc, false);
		// The in animation starts with no completion callback, so nothing here reacts when it
		// finishes.
		_isoMain.startIn(null, false);
	}

	public bool m_bEnd { get { return _bEnd; } }

	public InStayOutClip m_isoMain { get { return _isoMain; } }

//-------------------------------------------------------------------------
/// <summary>
/// 開放
/// </summary>
// ---------------------------------------------------------------------
	public void release()
	{
		if (_mc != null && _mc.parent != null)
		{
			_mc.parent.removeChild(_mc);
		}
		_mc = null;
	}

	public void close()
	{
		// This sets m_bEnd at once and plays no out animation, so a caller waiting on m_bEnd moves
		// on in the same frame.
		_bEnd = true;
	}
	
	private void _cbOut(InStayOutClip wnd)
	{
		_bEnd = true;
	}
}
