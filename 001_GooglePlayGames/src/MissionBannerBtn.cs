/*
 * Mission banner button: creates "MissionInfoMc" in the given parent, makes its "MissionInfoBtn"
 * child clickable, and shows a telop for the first uncleared mission. A phase machine plays the
 * clip's "in" and "out" labels, and control() must be called every frame to advance the phases and
 * the telop. It follows the profile's mission update event and hides the banner when no uncleared
 * mission is left; release unsubscribes.
 */
using pumpkin.display;
using pumpkin.swf;

public sealed class MissionBannerBtn: ButtonBase
{		
	private enum _PHASE
	{
		NONE,
		IN,
		STAY,
		OUT,
	}

	/// <summary>
	/// Starts at NONE, the enum default, so the first startIn plays "in" at once.
	/// </summary>
	private _PHASE _phase;

	//==============================
	// ムービー
	//==============================
	private readonly string _RESOURCE_PATH = "UserInterface/UI_Function.swf";
	private MovieClip _MissionInfoMc;

	private MissionBannerTelop _telop = null;

	/// <summary>
	/// Requests held until the current phase can act on them: startIn while in OUT, and startOut
	/// until STAY is reached.
	/// </summary>
	private bool _bOrderedStartIn = false;
	private bool _bOrderedStartOut = false;

	public MissionBannerBtn(
		DisplayObjectContainer parent,
		ZnCallback.ButtonCallback cbClick
	)
	{
		// アセット読みます
		_MissionInfoMc = ResourceManager.getInstance().createResource("MissionInfoMc" , _RESOURCE_PATH);
		parent.addChild(_MissionInfoMc);

		construct(
			_MissionInfoMc.getChildByTree("MissionInfoBtn"),
			cbClick,
			null,
			null,
			null
		);
		// Subscribed here and removed in release, so release must run for the profile to stop
		// calling this object.
		ProfileSystem.getInstance().m_mission.m_eventUpdateMissionHandler += _updateMissionHandler;
		// With no uncleared mission, no telop is made yet; _updateMissionHandler creates one
		// later.
		var info = ProfileSystem.getInstance().m_mission.getUnClearedMissionFirstOrDefault();
		if( info != null )
		{
			_telop = new MissionBannerTelop( _MissionInfoMc, info );
		}
	}

	//==============================
	// イベント
	//==============================
	public void _updateMissionHandler(ProfileMission profileMission)
	{
		// No mission left starts the out animation. Otherwise the existing telop is updated, or a
		// new telop is made when there is none or the banner is going out.
		var info = profileMission.getUnClearedMissionFirstOrDefault();
		if( info == null )
		{
			//消す
			_step( _PHASE.OUT );
		}
		else
		{
			//テロップがあって、
			if( (_phase != _PHASE.OUT )&&( _telop != null ) )
			{
				//単純に現在のクエストを表示しているだけか、取り消されたのか
				_telop.update( profileMission.getUnClearedMissionFirstOrDefault() );
			}
			else
			{
				_telop = new MissionBannerTelop( _MissionInfoMc, info );
			}
		}
	}

	//==============================
	// ムービーインスタンス
	//==============================

	public bool m_bEnable{ get; private set; }

	public sealed override void enable( bool bEnable )
	{
		m_bEnable = bEnable;
		base.enable( bEnable );
	}

	public void startIn()
	{
		// startIn acts only from NONE or OUT; during IN or STAY it is ignored.
		if( _phase == _PHASE.NONE )
		{
			_step( _PHASE.IN );
		}
		else if( _phase == _PHASE.OUT )
		{
			_bOrderedStartIn = true;
		}
	}
	public void startOut()
	{
		// This takes effect only once the banner reaches STAY, so a call during IN waits until the
		// "in" animation reaches "stay".
		_bOrderedStartOut = true;
	}
	public override void release()
	{
		base.release();

		if( _telop != null )
		{
			_telop.release();
			_telop = null;
		}

		ZnUtils.removeParent( _MissionInfoMc );
		_MissionInfoMc = null;

		ProfileSystem.getInstance().m_mission.m_eventUpdateMissionHandler -= _updateMissionHandler;

	}
	//==============================
	// フェーズ
	//==============================

	private void _step( _PHASE phase )
	{
		// Re-entering the current phase is ignored, so its label is not replayed.
		if( _phase == phase )
		{
			return;
		}

		_phase = phase;
		switch( _phase )
		{
			case _PHASE.NONE:	break;
			case _PHASE.IN:		_stepIn();		break;
			case _PHASE.STAY:	_stepStay();	break;
			case _PHASE.OUT:	_stepOut();		break;
		}
	}

	public void control()
	{
		switch( _phase )
		{
			case _PHASE.NONE:	break;
			case _PHASE.IN:		_controlIn();		break;
			case _PHASE.STAY:	_controlStay();		break;
			case _PHASE.OUT:	_controlOut();		break;
		}

		if( _telop != null )
		{
			_telop.control();
		}
	}

	private void _stepStart()
	{
		_step( _PHASE.IN );
	}
	
	private void _controlStart()
	{
	}
	private void _stepIn()
	{
		ZnUtils.playLabel( _MissionInfoMc, "in" );
	}
	private void _controlIn()
	{

		// IN ends when the clip's timeline reaches the "stay" label.
		if( _MissionInfoMc.currentLabel == "stay" )
		{
			_step( _PHASE.STAY );
		}
	}
	private void _stepStay()
	{

	}
	private void _controlStay()
	{
		if( _bOrderedStartOut )
		{
			_bOrderedStartOut = false;
			_step( _PHASE.OUT );
		}
	}
	private void _stepOut()
	{
		ZnUtils.playLabel( _MissionInfoMc, "out" );
	}
	private void _controlOut()
	{
		// From OUT, the only way back is a pending startIn, which replays "in".
		if( _bOrderedStartIn )
		{
			_bOrderedStartIn = false;
			_step( _PHASE.IN );
		}
	}
}
