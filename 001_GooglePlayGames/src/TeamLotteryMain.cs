/*
 * Runs the team lottery: open sends a lottery-in request with input disabled, and the response is
 * checked through a TeamReceiveErrorNotifier. On success the phase waits for resources and then
 * runs a LotteryMenu until it ends. Both the success and the error path finish in _PHASE_END,
 * which m_bClosed reports, and on error m_bTeamOut carries the notifier's team-out flag. close and
 * enable do nothing.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;

public class TeamLotteryMain : ITeamWindowComponent
{
	private const int _PHASE_NONE					= 0;
	private const int _PHASE_RECEIVE				= 1;
	private const int _PHASE_LOADING				= 2;
	private const int _PHASE_EXEC					= 3;
	private const int _PHASE_END					= 100;

	private int _phase;

	private DisplayObjectContainer _parent;

	private LotteryMenu _lotteryMenu;

	private AreaCampFacilitiesProfile _lotteryProfile;

	protected TeamReceiveErrorNotifier _errorNotifier;

	private bool _bTeamOut;

	// ------------------------------------------
	public TeamLotteryMain(DisplayObjectContainer parent)
	{
		_parent		= parent;
	}


	// ------------------------------------------
	public bool m_bTeamOut
	{
		get
		{
			return _bTeamOut;
		}
	}


	// ------------------------------------------
	public bool m_bClosed
	{
		get
		{
			return _phase == _PHASE_END;
		}
	}


	// ------------------------------------------
	public void release()
	{
		if (_lotteryMenu != null)
		{
			_lotteryMenu.release();
			_lotteryMenu = null;
		}

		if (_errorNotifier != null)
		{
			_errorNotifier.release();
			_errorNotifier = null;
		}

		_parent		= null;
		_lotteryProfile = null;
	}


	// ------------------------------------------
	public void open()
	{
		this._step(_PHASE_RECEIVE);
	}


	// ------------------------------------------
	public void close()
	{
		
	}


	// ------------------------------------------
	public void enable(bool bEnable)
	{

	}


	// ------------------------------------------
	private void _step(int phase)
	{
		// Re-entering the current phase is ignored, so each entry action runs once per change; END
		// has no entry action.
		if(_phase != phase)
		{
			_phase	= phase;
			switch(phase)
			{
				case _PHASE_RECEIVE:	this._stepReceive();	break;
				case _PHASE_LOADING:	this._stepLoading();	break;
				case _PHASE_EXEC:		this._stepExec();		break;
			}
		}
	}


	// ------------------------------------------
	public void control()
	{
		switch(_phase)
		{
			case _PHASE_RECEIVE:	this._controlReceive();		break;
			case _PHASE_LOADING:	this._controlLoading();		break;
			case _PHASE_EXEC:		this._controlExec();		break;
		}

		// The notifier is driven here in every phase until one of its callbacks releases it.
		if(_errorNotifier != null)
		{
			_errorNotifier.control();
		}
	}


	// ------------------------------------------
	private void _stepReceive()
	{
		InputManager.getInstance().inputEnable(false);
		
		// 通信開始
		NetMediator.getInstance().request( new NetTaskTeamLotteryIn(this._cbReceive) );
	}


	// ------------------------------------------
	private void _controlReceive()
	{
	}


	// ------------------------------------------
	private void _cbReceive(NetResult res)
	{
		// Input is restored as soon as any response arrives, before the result is checked.
		InputManager.getInstance().inputEnable(true);
		
		int result		= AScomp.toInt(res.data["result"]);

		// facilityInfo is optional; without it _lotteryProfile stays null, and LotteryMenu.start
		// receives that null.
		if (res.data["facilityInfo"] != null)
		{
			_lotteryProfile = new AreaCampFacilitiesProfile();
			_lotteryProfile.setProfile(res.data["facilityInfo"] as Hashtable);
		}

		// エラーチェック
		this._errorNotifier = new TeamReceiveErrorNotifier(result, _parent, this._cbNotifyReceiveSuccess, this._cbNotifyError, true);
	}


	// ------------------------------------------
	private void _cbNotifyReceiveSuccess()
	{
		_errorNotifier.release();
		_errorNotifier	= null;

		_step(_PHASE_LOADING);
	}

	private void _cbNotifyError(int result)
	{
		// Read before the notifier is released and nulled.
		_bTeamOut		= _errorNotifier.m_bTeamOut;

		_errorNotifier.release();
		_errorNotifier	= null;

		this._step(_PHASE_END);
	}


	// ------------------------------------------
	private void _stepLoading()
	{
	}


	// ------------------------------------------
	private void _controlLoading()
	{
		// Polled each frame; moves to EXEC once the resource manager reports that loading is done.
		if ( ResourceManager.getInstance().isLoaded(string.Empty) )
        {
			this._step(_PHASE_EXEC);
        }
	}


	// ------------------------------------------
	private void _stepExec()
	{
		_lotteryMenu		= new LotteryMenu(_parent);
		_lotteryMenu.start(_lotteryProfile);
	}


	// ------------------------------------------
	private void _controlExec()
	{
		_lotteryMenu.control();
		// When the menu ends it is released here, so release finds nothing left to free.
		if(_lotteryMenu.m_bEnd)
		{
			_lotteryMenu.release();
			_lotteryMenu		= null;

			this._step(_PHASE_END);
		}
	}
}
