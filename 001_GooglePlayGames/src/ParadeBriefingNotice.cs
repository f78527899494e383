/// <summary>
/// Shows a yes/no window holding one text and records which answer was picked. open() builds the
/// window and registers _cbClick, which stores the answer and closes it. control() must be called
/// every frame to drive the window and drop it once closed. isbEnd() is true whenever no window
/// exists, including before open().
/// </summary>
public class ParadeBriefingNotice
{
	// メンバ.----------------------------
	private string _noticeMess = null;
	private WindowYesNoWindow _window = null;
	private bool _bYes = false;
	// プロパティ.------------------------
	public string m_noticeMess { get {return _noticeMess;} }
	public bool m_bYes { get {return _bYes;} }

	// メソッド.--------------------------
	public ParadeBriefingNotice(string noticeMess)
	{
		_noticeMess = noticeMess;
	}

	public bool isbEnd()
	{
		return (_window == null);
	}


	public void release()
	{
		if(_window != null)
		{
			_window.release();
		}
		_window = null;
	}

	public void control()
	{
		if(_window != null)
		{
			_window.control();
			if(_window.m_bClosed)
			{
				_window.release();
				_window = null;
			}
		}
	}

	public void open() 
	{
		WindowYesNoWindowConfig config = 
			new WindowYesNoWindowConfig();
		config.addYesNoButton(1, 2);
		config.addTexts(new string[]{_noticeMess});
		config.addClickedCallback(_cbClick);
		_window = new WindowYesNoWindow(config);
	}

	private void _cbClick(WindowYesNoWindow window)
	{
		// m_bYes keeps its false default until a button is clicked.
		_bYes = window.m_bWasYes;
		window.close();
	}
}
