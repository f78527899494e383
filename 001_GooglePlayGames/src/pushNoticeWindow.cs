/// <summary>
/// Shows a one-button notice through a phase machine that control advances once per call. It waits
/// in loading until the resource is ready, builds the window and its button, then plays a sound and
/// the open animation. It registers the button once the window has opened, and on a click runs the
/// close animation. When closing completes, it stores 1 under the PushNotice key and reaches the
/// end phase, which m_bEnd reports.
/// </summary>
public class pushNoticeWindow : WindowInStayOut
{
	private enum _PHASE_NUMBER
	{
		PHASE_LOADING = 0,
		PHASE_IN = 1,
		PHASE_MAIN = 2,
		PHASE_OUT = 3,
		PHASE_END = 4
	}

	private const string _SWF_FILE_PATH = "UserInterface/UI_PushNoticeInfo.swf";

	private int _phase;

	private pumpkin.display.Sprite _sprNotice;

	private ButtonBase _nextBtn;

	public bool m_bEnd
	{
		get
		{
			// True once the close has finished and the flag has been stored.
			return _phase == 4;
		}
	}

	public pushNoticeWindow(pumpkin.display.DisplayObjectContainer parent)
		: base(0)
	{
		_sprNotice = new pumpkin.display.Sprite();
		parent.addChild(_sprNotice);
		ResourceManager.getInstance().load("UserInterface/UI_PushNoticeInfo.swf");
		AsSoundManager.getInstance().loadSeResource(125);
	}

	public override void release()
	{
		base.release();
		if (_nextBtn != null)
		{
			_nextBtn.release();
		}
		_nextBtn = null;
		if (_sprNotice != null && _sprNotice.parent != null)
		{
			_sprNotice.parent.removeChild(_sprNotice);
		}
		_sprNotice = null;
	}

	public override void control()
	{
		base.control();
		// Phases 2 and 4 have no per-frame work: main waits for the click, and end waits for
		// release.
		switch (_phase)
		{
		case 0:
			_controlLoading();
			break;
		case 1:
			_controlIn();
			break;
		case 3:
			_controlOut();
			break;
		}
	}

	private void _step(int phase)
	{
		// Re-entering the current phase does nothing; since _phase starts at 0, _stepLoading is
		// never reached through here at start.
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
			case 0:
				_stepLoading();
				break;
			case 1:
				_stepIn();
				break;
			case 2:
				_stepMain();
				break;
			case 3:
				_stepOut();
				break;
			}
		}
	}

	private void _stepLoading()
	{
	}

	private void _controlLoading()
	{
		if (ResourceManager.getInstance().isLoaded(string.Empty))
		{
			pumpkin.display.MovieClip resource = ResourceManager.getInstance().createResource("PushNoticeInfoMc", "UserInterface/UI_PushNoticeInfo.swf");
			_sprNotice.addChild(resource);
			_setWndMc(resource);
			// The button is created now but joins the manager only in the main phase, so it cannot
			// be tapped during the open animation.
			_nextBtn = new ButtonBase(_wndMc.getChildByTree("windowAnimMc.yesBtn"), _cbNextButtonClick);
			TextControl.setIdText(_nextBtn.movie.getChildByTree("textMc.textDt"), 14);
			_step(1);
		}
	}

	private void _stepIn()
	{
		AsSoundManager.getInstance().playSe(125);
		_startOpenAnim();
	}

	private void _controlIn()
	{
		if (m_bOpened)
		{
			_step(2);
		}
	}

	private void _stepMain()
	{
		ButtonManager.getInstance().addButton(_nextBtn);
	}

	private void _stepOut()
	{
		_startCloseAnim();
	}

	private void _controlOut()
	{
		if (m_bClosed)
		{
			PersistentFile.setInt("PushNotice", 1);
			_step(4);
		}
	}

	private void _cbNextButtonClick(ButtonBase btn, AsPoint pos)
	{
		// The button is removed and disabled before stepping out, so further taps are ignored
		// during the close.
		ButtonManager.getInstance().delButton(_nextBtn, false);
		_nextBtn.enable(false);
		_step(3);
	}
}
