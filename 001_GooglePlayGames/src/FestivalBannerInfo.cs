/*
 * Holds one festival banner entry parsed from a server Hashtable and reports whether it is
 * currently active. The id and image keys depend on the mode: BANNER_LIST reads id and fileName,
 * while EVENT_LIST reads eventId and mapImage. Both modes read startTime, endTime and bTeamEvent.
 * The active state is computed from the profile's current epoch time each time it is read.
 * Equality compares only m_id, which the List-based merges in FestivalBanner rely on.
 */
using System.Collections.Generic;
using System.Collections;

public sealed class FestivalBannerInfo : System.IEquatable<FestivalBannerInfo>
{
	// enum宣言
	public enum CREATE_MODE
	{
		BANNER_LIST = 0,
		EVENT_LIST
	}

	public enum BANNER_STATE
	{
		DISABLE = 0,
		IN_SESSION,
		SOON_END,
	}

	// 定数宣言
	private const int					_SOON_END_TIME = 5 * 60;	// 終了間近の判定までの時間


	// メンバ変数
	private bool						_bTeamEvent;
	/// <summary>
	/// The only field with a public setter. FestivalBanner toggles it to hide entries without
	/// removing them.
	/// </summary>
	private bool						_bDisable = false;
	private bool						_bError = false;


	/// <summary>
	/// -1 marks a value that was never parsed, and _checkError treats it as an error.
	/// </summary>
	private int							_id = -1;
	private int							_startTime = -1;
	private int							_endTime = -1;

	private string						_url = string.Empty;


	public FestivalBannerInfo(Hashtable obj, CREATE_MODE mode = CREATE_MODE.BANNER_LIST) {
		_initialize(obj, mode);
	}

	public int m_id {
		get { return _id;}
		private set {_id = value;}
	}

	public int m_startTime {
		get { return _startTime;}
		private set {_startTime = value;}
	}

	public int m_endTime {
		get { return _endTime;}
		private set {_endTime = value;}
	}

	public string m_url {
		get { return _url;}
		private set {_url = value;}
	}

	public bool m_bTeamEvent {
		get { return _bTeamEvent;}
		private set { _bTeamEvent = value; }
	}

	public bool m_bDisable {
		get { return _bDisable; }
		set { _bDisable = value; }
	}

	public bool m_bError {
		get { return _bError; }
		private set { _bError = value; }
	}

	public BANNER_STATE m_state {
		get {
			var nowTime = ProfileSystem.getInstance().getNowEpochTime();
			// Never returns DISABLE. Example: with _endTime 10000, the state is IN_SESSION before
			// 9700 and SOON_END from 9700 on, including after the end.
			if(nowTime < _endTime - _SOON_END_TIME) {
				return BANNER_STATE.IN_SESSION;
			} else {
				return BANNER_STATE.SOON_END;
			}
		}
	}

	public bool m_bInSession {
		get {
			if(m_bDisable) {
				return false;
			}
			var nowTime = ProfileSystem.getInstance().getNowEpochTime();
			// Both bounds are inclusive, and a disabled entry is never in session, whatever the
			// time.
			if(m_startTime <= nowTime && nowTime <= m_endTime) { 
				return true;
			}
			return false;
		}
	}


	private void _initialize(Hashtable obj, CREATE_MODE mode)
	{
		if(mode == CREATE_MODE.BANNER_LIST) {
			m_id = AScomp.toInt(obj["id"]);
		} else {
			m_id = AScomp.toInt(obj["eventId"]);
		}

		m_startTime = AScomp.toInt(obj["startTime"]);
		m_endTime = AScomp.toInt(obj["endTime"]);

		if (mode == CREATE_MODE.BANNER_LIST) {
			if (obj["fileName"] != null) {
				m_url = obj["fileName"].ToString();
			}
		} else {
			if (obj["mapImage"] != null) {
				m_url = obj["mapImage"].ToString();
			}
		}

		m_bTeamEvent = AScomp.toBoolean(obj["bTeamEvent"]);

		_bDisable = false;

		// Computed once from the parsed values. Later changes to m_bDisable do not affect it.
		_bError = _checkError(this);
	}

	private bool _checkError(FestivalBannerInfo bannerInfo)
	{
		if(_id == -1) { return true; }
		if(_startTime == -1) { return true; }
		if(_endTime == -1) { return true; }
		if(_url == null || _url.Equals(string.Empty) || _url.Length <= 0) { return true; }
		return false;
	}

	public static List<FestivalBannerInfo> createFestivalBannerInfoArray(ArrayList aBannerInfoObj)
	{
		List<FestivalBannerInfo> aBannerInfo = new List<FestivalBannerInfo>();

		foreach (Hashtable obj in aBannerInfoObj) {
			aBannerInfo.Add(new FestivalBannerInfo(obj, CREATE_MODE.BANNER_LIST));
		}

		return aBannerInfo;
	}

	public bool Equals(FestivalBannerInfo other)
	{
		// Two entries with the same m_id are equal, even when their times or URLs differ.
		return m_id == other.m_id;
	}
}
