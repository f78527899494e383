/*
 * Shows a status icon for the festival banner currently chosen by FestivalBanner. The icon has an
 * in-session look, an ending-soon look, or is hidden when no banner is shown. notify goes to
 * UPDATE only when the icon state to show differs from the one on screen. UPDATE computes the new
 * state and moves either to STAY or to PLAY. PLAY switches the icon and records the state as
 * shown. setup must run before start and notify, because it fetches iconMc and resets both states
 * to DISABLE.
 */
using UnityEngine;
using pumpkin.display;

public class FestivalBannerStatusIcon : IFestivalBannerParts {

	// enum宣言
	private enum _PHASE
	{
		NONE = 0,

		UPDATE,
		PLAY,
		STAY,
	}

	// メンバ変数
	private _PHASE						_phase;
	private bool						_bStarted;
	private MovieClip					_statusIconMc;
	private MovieClip					_iconMc;

	private FestivalBannerInfo			_currentBannerInfo;

	/// <summary>
	/// The state to be shown next, set in _setNewIcon from the current info.
	/// </summary>
	private FestivalBannerInfo.BANNER_STATE _newIconState;
	/// <summary>
	/// The state last applied by _stepPlay. An update happens only when the new state differs from
	/// it.
	/// </summary>
	private FestivalBannerInfo.BANNER_STATE _dispIconState;


	public FestivalBannerStatusIcon(MovieClip statusIconMc) {
		_statusIconMc		= statusIconMc;
	}

	public bool m_bStay {
		get { return (_phase == _PHASE.STAY); }
	}

	public void setup()
	{
		_iconMc					= _statusIconMc.getChildByName("iconMc") as MovieClip;
		_statusIconMc.playLabel("stay");

		_newIconState = FestivalBannerInfo.BANNER_STATE.DISABLE;
		_dispIconState = FestivalBannerInfo.BANNER_STATE.DISABLE;
	}

	public void release()
	{
		if (_statusIconMc != null) {
			_statusIconMc.removeParent();
			_statusIconMc		= null;
		}

		if (_iconMc != null) {
			_iconMc.removeParent();
			_iconMc				= null;
		}
	}

	public void start()
	{
		// Guards against entering STAY twice. start has an effect only on its first call.
		if (!_bStarted) {
			_bStarted			= true;
			_step(_PHASE.STAY);
		}
	}

	public void notify(FestivalBannerInfo bannerInfo)
	{
		// A different info with the same state as the one on screen is stored but triggers no
		// update. A null info always triggers UPDATE. From there, _controlUpdate goes straight to
		// STAY if DISABLE is already shown.
		if (_currentBannerInfo == null || _currentBannerInfo != bannerInfo ||
			_currentBannerInfo.m_state != _dispIconState) {
			_currentBannerInfo = bannerInfo;
			if (_currentBannerInfo == null || _currentBannerInfo.m_state != _dispIconState) {
				_step(_PHASE.UPDATE);
			}
		}
	}

	private void _step(_PHASE phase)
	{
		if (_phase == phase) {
			return;
		}
		_phase = phase;

		switch(_phase) {
		case _PHASE.NONE:
			break;

		case _PHASE.STAY:
			break;

		case _PHASE.UPDATE:
			_stepUpdate();
			break;

		case _PHASE.PLAY:
			_stepPlay();
			break;
		}
	}


	public void control()
	{
		switch(_phase) {
		case _PHASE.NONE:
			break;

		case _PHASE.STAY:
			break;

		case _PHASE.UPDATE:
			_controlUpdate();
			break;

		case _PHASE.PLAY:
			_controlPlay();
			break;
		}
	}



	private void _stepUpdate()
	{
		_setNewIcon();
	}

	private void _controlUpdate()
	{
		if (_newIconState == _dispIconState) {
			_step(_PHASE.STAY);
		} else {
			_step(_PHASE.PLAY);
		}
	}



	private void _stepPlay()
	{
		// The DISABLE state reaches the endSoon label too, but the icon is hidden, so that label
		// is not seen.
		if (_newIconState == FestivalBannerInfo.BANNER_STATE.DISABLE) {
			_iconMc.visible = false;
		} else {
			_iconMc.visible = true;
		}
		_statusIconMc.playLabel("out");

		if (_newIconState == FestivalBannerInfo.BANNER_STATE.IN_SESSION) {
			_iconMc.StopLabel("inSession");
		} else {
			_iconMc.StopLabel("endSoon");
		}
		_dispIconState = _newIconState;
	}


	private void _controlPlay()
	{
		// PLAY lasts one control call and does not wait for the "out" label to finish.
		_step(_PHASE.STAY);
	}



	private void _setNewIcon()
	{
		FestivalBannerInfo.BANNER_STATE state = FestivalBannerInfo.BANNER_STATE.DISABLE;
		if (_currentBannerInfo != null) {
			// Any state other than IN_SESSION is shown as SOON_END, and only a null info gives
			// DISABLE.
			state = (_currentBannerInfo.m_state == FestivalBannerInfo.BANNER_STATE.IN_SESSION) ?
				FestivalBannerInfo.BANNER_STATE.IN_SESSION : FestivalBannerInfo.BANNER_STATE.SOON_END;
		}
		_newIconState = state;
	}
}
