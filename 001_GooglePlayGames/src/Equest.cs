/*
 * Holds one quest's state together with its EquestData definition. setEquestInfo fills it from a
 * Hashtable. The first call takes the id and file name, later calls assert that they match, and
 * the definition is looked up from EquestManager once. Phase data comes from that definition for
 * the current phase and for _phasePrevious, which applyPhase brings up to the current phase.
 * States of 1 and above count as accepted, and 3 counts as cleared.
 */
using System;
using System.Collections;

/*
	単体適正クエストクラス
*/
public class Equest
{
	// 依頼の種類（EquestData.m_type）
	public enum TYPE
	{
		MAIN = ConstDefine.EQUEST_TYPE_MAIN,
		SUB = ConstDefine.EQUEST_TYPE_SUB,
	}

	protected int _id;
	protected string _fileName;
	protected EquestData _data;

	protected int _state;
	protected int _phase;
	protected int _phasePrevious;
	protected int _phaseProgress;
	protected int _clearNum;

	protected bool _isNew;
	protected int _symbol;
	protected int _startDate;
	protected int _endDate;
	protected int _expireDate;

	protected int _phaseProgressNow;

	protected bool _clearFlag;
	protected bool _updateFlag;
	protected bool _clearBattleFlag;//戦闘後は連発できなくさせる

	protected PlaceSpec _placeSpec;
	
	protected int _worldId;		//棲息地名表示用
	protected int _areaId;		//棲息地名表示用
	protected int _baseId;		//棲息地名表示用
	
	public Equest()
	{
		// An id of -1 tells setEquestInfo to adopt the incoming id rather than check it.
		_id = -1;
		_data = null;
		_isNew = false;
		_symbol = 0;
		_startDate = -1;
		_endDate = -1;
		_expireDate = -1;
		_clearFlag	= false;
		_updateFlag	= false;
		_clearBattleFlag	= false;
		
		_state	= 0;
		_phase	= 0;
		_phasePrevious	= 0;
		_phaseProgress	= 0;
		_phaseProgressNow	= 0;
	}
	
	public void release()
	{
		// release resets _phasePrevious only when a definition was set.
		if (_data != null) {
			_data = null;
			_phasePrevious = 0;
		}
	}
	
	public int m_id
	{
		get { return _id; }
	}
	
	public EquestData m_data
	{
		get { return _data; }
	}
	
	public int m_state
	{
		get {return _state;}
		set {_state = value;}
	}

	public int m_phase
	{
		get {return _phase;}
		set {_phase = value;}
	}
	
	public int m_phaseProgress
	{
		get {return _phaseProgress;}
		set {_phaseProgress = value;}
	}
	
	public string m_fileName
	{
		get {return _fileName;}
	}

	public EquestPhaseData m_currentPhaseData
	{
		// Needs _data to be set through setEquestInfo or setData, and not yet cleared by release.
		get { return _data.getPhaseData(_phase); }
	}

	public EquestPhaseData m_previousPhaseData
	{
		get { return _data.getPhaseData(_phasePrevious); }
	}

	public bool m_bAccept
	{
		get { return isStateAccept(_state); }
	}
	
	public bool m_isNew
	{
		get {return _isNew;}
		set {_isNew = value;}
	}
	
	public int m_symbol
	{
		get {return _symbol;}
	}
	
	public int m_startDate
	{
		get { return _startDate; }
		set { _startDate = value; }
	}
	
	public int m_endDate
	{
		get { return _endDate; }
		set { _endDate = value;}
	}
	
	public int m_expireDate
	{
		get { return _expireDate; }
		set { _expireDate = value;}
	}

	public int m_clearNum
	{
		get { return _clearNum; }
		set { _clearNum = value;}
	}

	//-------------
	// 受注状態
	//-------------
	public static bool isStateAccept(int state)
	{
		// For example, state 0 is not accepted, while 1 and 3 both are.
		return (state >= 1);
	}

	public int m_phaseProgressNow
	{
		get { return _phaseProgressNow; }
		set { _phaseProgressNow = value; }
	}

	public int m_phasePrevious
	{
		get { return _phasePrevious; }
		set { _phasePrevious = value; }
	}

	public void applyPhase()
	{
		_phasePrevious = _phase;
	}

	public bool isCleared()
	{
		if (_state == 3) {
			return true;
		}
		return false;
	}

	public bool m_clearFlag
	{
		get { return _clearFlag; }
		set { _clearFlag = value; }
	}

	public bool m_updateFlag
	{
		get { return _updateFlag; }
		set { _updateFlag = value; }
	}

	public bool m_clearBattleFlag
	{
		get { return _clearBattleFlag; }
		set { _clearBattleFlag = value; }
	}

	public PlaceSpec m_placeSpec
	{
		get { return _placeSpec; }
	}

	public void setEquestInfo(Hashtable info)
	{
		//■IDが無い場合は、取得　あれば、起動時に入れたものと突合せ
		if (_id == -1) {
			_id = AScomp.toInt(info["id"]);
			_fileName = info["fileName"] as string;
		}
		else {
			DebugUtil.assert(_id == AScomp.toInt(info["id"]), "Equest.as:127");
			DebugUtil.assert(_fileName == info["fileName"] as string, "Equest.as:128");
		}
		_state = AScomp.toInt(info["state"]);			//状態
		_phase = AScomp.toInt(info["phase"]);			//クエスト進行状況
		_phaseProgress = AScomp.toInt(info["phaseProgress"]);	//フェーズ進捗
		// Both progress counters are reset from the same key on every call, so any change to
		// m_phaseProgressNow is replaced at the next update.
		_phaseProgressNow = AScomp.toInt(info["phaseProgress"]);	//フェーズ進捗(保存しない)

		//_data
		if (_data == null) {					// 起動してない時は、起動しておく
			// The definition is fetched only when missing, so one set earlier through setData is
			// kept.
			_data = EquestManager.getInstance().findEquestData(_id);
		}

		// A missing isNew key gives null, which Convert.ToBoolean turns into false.
		_isNew = Convert.ToBoolean(info["isNew"]);
		_symbol = AScomp.toInt(info["symbol"]);
		_startDate = AScomp.toInt(info["startDate"]);
		_endDate = AScomp.toInt(info["endDate"]);
		_expireDate = AScomp.toInt(info["expireDate"]);		
		_clearNum = AScomp.toInt(info["clearNum"]);
		// The clear and update flags are reset on each call, but _clearBattleFlag keeps its value.
		_clearFlag = false;
		_updateFlag = false;

		// A new PlaceSpec is built on each call from the worldId, areaId and baseId keys.
		_placeSpec = new PlaceSpec(AScomp.toInt(info["worldId"]), AScomp.toInt(info["areaId"]), AScomp.toInt(info["baseId"]));
	}
	
	public void setData(EquestData data)
	{
		_data = data;
	}
}
