/*
 * Walks a list of finished quests one at a time, showing each through either a QuestDetailWindow
 * dialog or an event script, and calls the done callback when the list is used up. run() starts
 * it, and control() must be called every frame to advance the phase and tick the open window. The
 * window and the script report back through callbacks that only set flags, and quests that
 * EquestManager says can't be delivered are skipped.
 */
using System;
using System.Collections;
using pumpkin.events;
using pumpkin.display;



/**
 * クエスト終了フロー.
 */
public class	QuestFinishTask
{
	private const int	_PHASE_UNKNOWN				= -1;
	private const int	_PHASE_INIT					= 0;
	private const int	_PHASE_RESOLVE				= 1;
	private const int	_PHASE_DIALOG				= 2;
	private const int	_PHASE_SCRIPT				= 3;
	private const int	_PHASE_DONE					= 4;
		
	
	private DisplayObjectContainer		_parent = null;
	
	private int							_phase = _PHASE_INIT;
	private ArrayList					_aEquest = null;
	
	/// <summary>
	/// Position in _aEquest; it advances after each dialog or script and is reset in DONE.
	/// </summary>
	private int							_curreneEqustIndex			= 0;
	private QuestDetailWindow			_questDitailWindow = null;
	private bool						_bQuestDetailWindowDone = false;
	private bool						_bEventScriptDone = false;
	private ZnCallback.DefaultCallback	_cbDone = null;
	
	private	bool						_bRecieve			= false;			// 受領
	
	
	/**
	 * コンストラクタ.
	 */
	public	QuestFinishTask(DisplayObjectContainer parent)
	{
		DebugUtil.assert(parent != null, "QuestFinishTask.as:73");
		_parent				= parent;
		// Starts in UNKNOWN, one of the two phases in which run() is accepted.
		_phase				= _PHASE_UNKNOWN;
		_aEquest			= null;
		_curreneEqustIndex	= 0;
		_questDitailWindow	= null;
		_bQuestDetailWindowDone = false;
		_bEventScriptDone	= false;
		_cbDone				= null;
	}
	
	/**
	 * 解放.
	 */
	public	void	release()
	{
		_parent				= null;
		_aEquest			= null;
		
		if (_questDitailWindow != null) {
			_questDitailWindow.release();
			_questDitailWindow	= null;
		}
		_cbDone				= null;
	}
	
	
	/**
	 * 実行.
	 */
	public	void	run(ArrayList aEquest = null, ZnCallback.DefaultCallback cbDone = null)
	{
		// Ignored while a run is in progress; a null list makes INIT fetch the manager's finished
		// quests.
		switch (_phase) {
		case _PHASE_UNKNOWN:
		case _PHASE_DONE:
			_aEquest	= aEquest;
			_cbDone		= cbDone;
			_changePhase(_PHASE_INIT);
			break;
		}
	}
	
	
	/**
	 * 終了しているか.
	 * @return	true=終了した
	 */
	public	bool	isDone()
	{
		if (_phase == _PHASE_DONE) {
			return true;
		}
		return false;
	}
	
	
	/**
	 * フェイズ変更.
	 * @param	phase
	 */
	private	void	_changePhase(int phase)
	{
		if (_phase != phase) {
			_phase = phase;
			
			switch (_phase) {
			case _PHASE_INIT:			_changePhase_INIT();		break;
			case _PHASE_RESOLVE:		_changePhase_RESOLVE();		break;
			case _PHASE_DIALOG:			_changePhase_DIALOG();		break;
			case _PHASE_SCRIPT:			_changePhase_SCRIPT();		break;
			case _PHASE_DONE:			_changePhase_DONE();		break;
			}
		}
	}
	
	
	/**
	 * 制御更新.
	 */
	public	void	control()
	{
		switch (_phase) {
		case _PHASE_INIT:			_control_INIT();			break;
		case _PHASE_RESOLVE:		_control_RESOLVE();			break;
		case _PHASE_DIALOG:			_control_DIALOG();			break;
		case _PHASE_SCRIPT:			_control_SCRIPT();			break;
		case _PHASE_DONE:			_control_DONE();			break;
		}
		
		// クエストダイアログの制御
		if (_questDitailWindow != null) {
			_questDitailWindow.control();
		}
	}
	
	
	
	/**
	 * チェックするだけの時に更新するかどうかのフラグ
	 */
	public	bool				m_bCheckEquestFinishDelivery {
		// Write-only; passes the value straight to EquestManager.
		set	{ EquestManager.getInstance().m_bCheckEquestFinishDelivery = value; }
	}

	/**
	 * INITへ変更.
	 */
	private	void	_changePhase_INIT()
	{
		if (_aEquest == null) {
			_aEquest = EquestManager.getInstance().getFinishedEquestAry();
		}
		// An empty list asserts and ends at once, but the done callback is still called.
		if (_aEquest.Count == 0) {
			DebugUtil.assert(false, "QuestFinishTask.as:186");
			_changePhase(_PHASE_DONE);
			return;
		}
		
		_changePhase(_PHASE_RESOLVE);
	}
	
	private	void	_control_INIT()
	{
	}
	
	
	/**
	 * RESOLVEへ変更.
	 */
	private	void	_changePhase_RESOLVE()
	{
		DebugUtil.assert(_aEquest != null, "QuestFinishTask.as:201");
		
		_bQuestDetailWindowDone = false;
		_bEventScriptDone = false;
		
		// 終了したらDONEへ
		if (_curreneEqustIndex >= _aEquest.Count) {
			_changePhase(_PHASE_DONE);
			return;
		}
		
		// 開始できるクエストを探す
		Equest	equest = null;
		// Skips quests that can't be delivered. For example, with three quests where only the
		// third can be delivered, the index moves from 0 to 2 and that quest is shown.
		while (_curreneEqustIndex < _aEquest.Count) {
			equest			= _aEquest[_curreneEqustIndex] as Equest;
			
			bool	bCanRecieve = EquestManager.getInstance().canEquestFinishDelivery(equest.m_id);
			if (bCanRecieve) {
				break;
			}
			
			equest			= null;
			_curreneEqustIndex ++;
		}
		if (equest == null) {
			_changePhase(_PHASE_DONE);
			return;
		}

		// 終了メッセージはクエスト終了フェイズが持っている
		DebugUtil.assert(equest.m_previousPhaseData != null, "QuestFinishTask.as:231");
		// An empty end script id means a dialog; any other id is converted to uint and played as
		// an event.
		string		eventId			= equest.m_previousPhaseData.m_endScriptC;
		
		// ダイアログ表示
		if (eventId == string.Empty) {
			DebugUtil.assert(equest.m_data != null, "QuestFinishTask.as:235");
			int type			= QuestDetailWindow.ANIME_TYPE_CONTINUE;
			// The last phase gets the clear animation: with m_numPhase 3, m_phase 2 gives 2 >= 2
			// and CLEAR, while m_phase 1 gives CONTINUE.
			if (equest.m_phase >= equest.m_data.m_numPhase - 1) {
				type = QuestDetailWindow.ANIME_TYPE_CLEAR;
			}
			
			_questDitailWindow	= new QuestDetailWindow(_parent);
			_questDitailWindow.open(equest, equest.m_previousPhaseData,
				QuestDetailWindow.BUTTON_TYPE_CLOSE,
				type,
				QuestDetailWindow.SE_TYPE_NONE,
				QuestDetailWindow.MSG_TYPE_NONE,
				_questDetailDialogDoneCallback
				);
            // Still effective after open(), because the window builds its board only in its OPEN
            // phase, which is reached from a later control() call.
            _questDitailWindow.setAcceptTermsVisible(false);
            _questDitailWindow.setClearVisible(false);

			_changePhase(_PHASE_DIALOG);
			
		// イベント再生
		} else {
			EventScriptManager.getInstance().reset();
			EventScriptManager.getInstance().bootByEventId(AScomp.toUint(eventId), _eventScriptShutdownCallback);

			_changePhase(_PHASE_SCRIPT);
		}
	}
	
	private	void	_control_RESOLVE()
	{
		DebugUtil.assert(false, "QuestFinishTask.as:265");
	}
	
	private	void	_questDetailDialogDoneCallback(QuestDetailWindow instance)
	{
		_bQuestDetailWindowDone = true;
	}
	
	private	void	_eventScriptShutdownCallback(int returnValue)
	{
		_bEventScriptDone = true;
	}
	
	/**
	 * DIALOGへ変更.
	 */
	private	void	_changePhase_DIALOG()
	{
	}
	
	private	void	_control_DIALOG()
	{
		// The done callback fires from inside the window's own control call, so the window is
		// released here on the next frame instead.
		if (_bQuestDetailWindowDone) {
			if (_questDitailWindow != null) {
				_questDitailWindow.release();
				_questDitailWindow = null;
			}
			// Moving to RESOLVE may open the next quest's window within this call, and control()
			// then ticks that new window in the same frame.
			_curreneEqustIndex ++;
			_changePhase(_PHASE_RESOLVE);
			return;
		}
	}
	
	
	/**
	 * SCRIPTへ変更.
	 */
	private	void	_changePhase_SCRIPT()
	{
	}
	
	private	void	_control_SCRIPT()
	{
		if (_bEventScriptDone) {
			_curreneEqustIndex ++;
			_changePhase(_PHASE_RESOLVE);
			return;
		}
	}
	
	
	/**
	 * DONEへ変更.
	 */
	private	void	_changePhase_DONE()
	{
		// Clears the list and index so that a later run() starts fresh, then fires the done
		// callback once.
		_aEquest			= null;
		_curreneEqustIndex	= 0;
		if (_questDitailWindow != null) {
			_questDitailWindow.release();
			_questDitailWindow	= null;
		}
		_bQuestDetailWindowDone = false;
		_bEventScriptDone	= false;

		if (_cbDone != null) {
			_cbDone();
			_cbDone = null;
		}
	}
	private	void	_control_DONE()
	{
	}
	
};
