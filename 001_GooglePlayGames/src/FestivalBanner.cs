/*
 * Rotates a festival banner and a status icon across a static list of banner infos, showing only
 * the infos that are in session. Each frame, control advances the phase machine and then calls
 * control on both parts. START sets up and starts the parts. NEXT picks the next in-session info
 * and notifies the parts, then waits until both parts reach their STAY phase. STAY counts down 300
 * frames before moving to NEXT again. The static list is filled by setEventBanner and merged by
 * normalizeEventBanner. It must be non-null before an instance calls control or reads
 * m_bHasTeamEvent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using pumpkin.display;

public class FestivalBanner
{
	// 定数宣言
	protected const int							_BANNER_CHANGE_FRAME = 300;	// バナー切り替え間隔


	// enum宣言
	private enum _PHASE
	{
		NONE = 0,

		START,
		STAY,
		NEXT,
	}


	// メンバ変数
	private List<IFestivalBannerParts>	_aBannerParts = new List<IFestivalBannerParts>();

	private _PHASE				_phase;
	private int					_currentIdx;
	private int					_bannerCount;

	/// <summary>
	/// Shared by all instances and set only through the static methods. The index _currentIdx
	/// points into this list.
	/// </summary>
	private static List<FestivalBannerInfo>	_aBannerInfo;

	// コンストラクタ
	public FestivalBanner(MovieClip bannerMc, MovieClip statusIconMc)
	{
		_aBannerParts.Add(new FestivalBannerImg(bannerMc));
		_aBannerParts.Add(new FestivalBannerStatusIcon(statusIconMc));

		// This transition calls setup and then start on both parts. The first control call then
		// moves straight to NEXT.
		_step(_PHASE.START);
	}

	public bool m_bHasTeamEvent
	{
		get {
			foreach(FestivalBannerInfo info in _aBannerInfo) {
				if (info.m_bInSession && info.m_bTeamEvent) {
					return true;
				}
			}
			return false;
		}
	}


	public static void setEventBanner(ArrayList aEventBannerInfoObj)
	{
		if (aEventBannerInfoObj != null) {
			_aBannerInfo = FestivalBannerInfo.createFestivalBannerInfoArray(aEventBannerInfoObj);
		}
	}

	public static void normalizeEventBanner(ArrayList aEventListObj, ArrayList aPreEventListObj)
	{
		// Example: the list holds ids 1 and 2 enabled and 3 disabled, and the new lists hold 2, 3
		// and 4. Then 1 becomes disabled, 2 stays enabled, 3 stays disabled because only enabled
		// infos are re-enabled, and 4 is appended. Contains matches on m_id through
		// FestivalBannerInfo.Equals.
		var aNewEventBannerInfo = _createNewEventBannerInfoList(aEventListObj, aPreEventListObj);

		var aDispEventBannerInfo = _aBannerInfo.Where(info => info.m_bDisable == false).ToList();
		aDispEventBannerInfo.ForEach(info => info.m_bDisable = true);
		aDispEventBannerInfo
			.Where(info => aNewEventBannerInfo.Contains(info))
			.ToList()
			.ForEach(info => info.m_bDisable = false);

		aNewEventBannerInfo
			.Where(info => _aBannerInfo.Contains(info) == false)
			.ToList()
			.ForEach(info => _aBannerInfo.Add(info));
	}
	/// <summary>
	/// Both the event list and the pre-event list are parsed in EVENT_LIST mode. Null lists add
	/// nothing.
	/// </summary>
	private static List<FestivalBannerInfo> _createNewEventBannerInfoList(ArrayList aEventListObj, ArrayList aPreEventListObj)
	{
		List<FestivalBannerInfo> aNewEventBannerInfo = new List<FestivalBannerInfo>();

		if (aEventListObj != null) {
			foreach (Hashtable obj in aEventListObj) {
				aNewEventBannerInfo.Add(
					new FestivalBannerInfo(obj, FestivalBannerInfo.CREATE_MODE.EVENT_LIST));
			}
		}
		if (aPreEventListObj != null) {
			foreach (Hashtable obj in aPreEventListObj) {
				aNewEventBannerInfo.Add(
					new FestivalBannerInfo(obj, FestivalBannerInfo.CREATE_MODE.EVENT_LIST));
			}
		}

		return aNewEventBannerInfo;
	}


	public static void disableTeamEvent()
	{
		if(_aBannerInfo != null) {
			_aBannerInfo.Where(info => info.m_bTeamEvent).ToList().ForEach(info => info.m_bDisable = true);
		}
	}


	public void release()
	{
		if (_aBannerParts != null) {
			_aBannerParts.ForEach(parts => parts.release());
			_aBannerParts = null;
		}
	}


	private void _step(_PHASE phase)
	{
		// Re-entering the current phase is ignored, so each step method runs once per transition.
		if (_phase == phase) {
			return;
		}
		_phase = phase;

		switch(_phase) {
		case _PHASE.NONE:
			break;

		case _PHASE.START:
			_stepStart();
			break;

		case _PHASE.STAY:
			_stepStay();
			break;

		case _PHASE.NEXT:
			_stepNext();
			break;
		}
	}


	public void control()
	{
		switch(_phase) {
		case _PHASE.NONE:
			break;

		case _PHASE.START:
			_controlStart();
			break;

		case _PHASE.STAY:
			_controlStay();
			break;

		case _PHASE.NEXT:
			_controlNext();
			break;
		}

		// Parts are updated after the phase logic, so a notify sent this frame is handled by the
		// part in the same frame.
		if (_aBannerParts != null) {
			_aBannerParts.ForEach(parts => parts.control());
		}
	}


	private void _stepStart()
	{
		_aBannerParts.ForEach(parts => parts.setup());
		_aBannerParts.ForEach(parts => parts.start());
	}


	private void _controlStart()
	{
		_step(_PHASE.NEXT);
	}


	private void _stepStay()
	{
		_bannerCount	= _BANNER_CHANGE_FRAME;
	}


	private void _controlStay()
	{
		// The count is lowered by the progress frame count, so the 300-frame wait follows elapsed
		// frames rather than control calls. The banner also moves on early if the current info has
		// left session or the index is out of range.
		_bannerCount	-= ASutil.GetProgressFrame();
		if (_bannerCount < 0 || 
			_currentIdx >= _aBannerInfo.Count ||
			_aBannerInfo[_currentIdx].m_bInSession == false) {
			_step(_PHASE.NEXT);
		}
	}


	private void _stepNext()
	{
		FestivalBannerInfo dispBanner = _searchNextInSessionBanner(_aBannerInfo);
		_aBannerParts.ForEach(parts => parts.notify(dispBanner));
	}


	private void _controlNext()
	{
		bool		bAll		= true;
		foreach(var parts in _aBannerParts) {
			if (!parts.m_bStay) {
				bAll		= false;
				break;
			}
		}
		// Falls back to STAY when the current index no longer points at an in-session info.
		// Otherwise it waits for both parts to settle.
		if (bAll || _currentIdx >= _aBannerInfo.Count || !_aBannerInfo[_currentIdx].m_bInSession) {
			_step(_PHASE.STAY);
		}
	}


	private FestivalBannerInfo _searchNextInSessionBanner(List<FestivalBannerInfo> aBannerInfo)
	{
		if (aBannerInfo == null || aBannerInfo.Count == 0) {
			return null;
		}

		FestivalBannerInfo oNextBanner		= null;
		// The index is clamped after the list shrinks. The search starts one past the current
		// index and wraps to 0. Example: with 3 infos, _currentIdx 1 and only index 0 in session,
		// it checks 2, wraps to 0 and picks it. If the loop returns to _currentIdx, that info is
		// returned only when it is itself in session; otherwise the result is null.
		if (_currentIdx >= aBannerInfo.Count) {
			_currentIdx		= aBannerInfo.Count - 1;
		}
		for(var i = _currentIdx + 1; ; ++i) {
			if (i >= aBannerInfo.Count) {
				i				= 0;
			}

			if (i == _currentIdx) {
				if (aBannerInfo[_currentIdx].m_bInSession) {
					oNextBanner = aBannerInfo[_currentIdx];
				}
				break;
			}
			if (aBannerInfo[i].m_bInSession) {
				oNextBanner = aBannerInfo[i];
				_currentIdx = i;
				break;
			}
		}

		return oNextBanner;
	}
}
