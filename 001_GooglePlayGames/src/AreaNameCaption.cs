/*
 * Area name caption event. start plays the caption clip and a sound effect unless the caption URL
 * is empty or matches the one last started, which a static field remembers. Control advances on
 * the clip's frame labels. At "mouse" it takes clicks; a click plays "out". At "out" it drops the
 * click hook. At "end" it finishes, returning false from then on. Static helpers separately record
 * and compare the last world and area ids.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.net;
using pumpkin.swf;


public class AreaNameCaption : AreaEventBase
{
	private const int STEP_NONE		= 0;
	private const int STEP_EXEC		= 2;
	private const int STEP_END		= 3;
	private const int STEP_FINISHED	= 4;

	private int			_phase;
	private string		_captionFileUrl;
	private MovieClip	_mc;
	private bool		_bMouse;

	public AreaNameCaption( string captionFileUrl )
	{
		_phase			= STEP_NONE;
		_captionFileUrl	= captionFileUrl;
	}

	static private int		_prevWorldId	= -1;
	static private int		_prevAreaId		= -1;
	/// <summary>
	/// Shared by all captions, so the skip applies across instances.
	/// </summary>
	static private string	_prevCaptionUrl	= string.Empty;

	public override void start()
	{
		base.start();

		//直前と同じキャプションは出さない
		if( _prevCaptionUrl == _captionFileUrl )
		{
			_phase = STEP_FINISHED;
			return;
		}
		// Stored before the empty check, so an empty URL also replaces the remembered one.
		// Captions A, empty, A therefore show A twice.
		_prevCaptionUrl = _captionFileUrl;

		if( _captionFileUrl == string.Empty )
		{
			_phase = STEP_FINISHED;
			return;
		}

		_phase = STEP_EXEC;

		_mc = ResourceManager.getInstance().createResource( "AreaNameMc", _captionFileUrl );
		addChild( _mc );
		ZnUtils.playLabel( _mc, "in" );

		// The sound effect plays only when a caption is actually shown.
		AsSoundManager.getInstance().playSe( 64, 1f, 2, 0 );
	}

	public override bool Control()
	{
		base.Control();

		switch( _phase )
		{
			case STEP_NONE:
				break;

			case STEP_EXEC:
				if( AScomp.currentFrameLabel( _mc ) == "mouse" )
				{
					// Runs on every Control call while the clip sits on the "mouse" frame.
					_addMouseCallback();
				}
				if( AScomp.currentFrameLabel( _mc ) == "out" )
				{
					// Passing null removes the click hook without replaying "out", since the
					// timeline is already there.
					_cbMouseClick( null );
				}
				if( AScomp.currentFrameLabel( _mc ) == "end" )
				{
					_removeMouseCallback();
					_phase = STEP_END;
				}
				break;

			// Lasts one extra Control call before reaching the finished state.
			case STEP_END:
				_phase = STEP_FINISHED;
				break;

			case STEP_FINISHED:
				return false;
		}

		return true;
	}

	public override void Release()
	{
		_removeMouseCallback();

		// The clip is detached and cleared only if it was added to a parent. The mouse callback is
		// removed in every case.
		if( _mc != null && _mc.parent != null )
		{
			_mc.parent.removeChild( _mc );
			_mc = null;
		}

		base.Release();
	}

	static public void setPrevWorldArea( int worldId, int areaId )
	{
		_prevWorldId	= worldId;
		_prevAreaId		= areaId;
	}

	/// <summary>
	/// Returns false only when both ids equal those last stored by setPrevWorldArea. Before any
	/// call, both stored ids are -1.
	/// </summary>
	static public bool diffWorldArea( int worldId, int areaId )
	{
		if( worldId == _prevWorldId && areaId == _prevAreaId )
		{
			return false;
		}

		return true;
	}

	private void _addMouseCallback()
	{
		InputManager.getInstance().addMouseCallback( this, 0, null, new InputManager.InputCallbackFunc(_cbMouseClick), null, null, 0 );
		_bMouse = true;
	}

	private void _removeMouseCallback()
	{
		InputManager.getInstance().delMouseCallback( this );
	}

	private bool _cbMouseClick( CEvent cevent )
	{
		// Only the first click after registration acts, because _bMouse is cleared here and set
		// again only in _addMouseCallback.
		if( _bMouse )
		{
			if( cevent != null )
			{
				ZnUtils.playLabel( _mc, "out" );
			}
			_removeMouseCallback();
			_bMouse = false;
		}

		return false;
	}
}
