/*
 * Shows one quest's detail window twice in a row, first with the quest's previous phase data and
 * then with its current phase data, and isDone() turns true after the second window finishes.
 * open() is accepted only while idle. If the quest has no m_data yet, quest data is loaded first,
 * and a callback sets a flag that the load phase polls. The owner calls control() each frame,
 * which runs the current phase's handler and then the detail window's own control. _changePhase
 * runs a phase's entry handler only when the phase actually changes.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.geom;

//! @class  QuestContinueDetailWindow
//! @brief  レポート配信クエストから続く強制クエストを受けた際の特別演出用に、クエストの詳細ウィンドウを表示する。
public class QuestContinueDetailWindow
{
	//---------------------------------------
	//! _PHASE
	//---------------------------------------
	private const int			_PHASE_UNKNOWN							= -1;		//!異常
	private const int			_PHASE_IDLE								= 0;		//!待機
	private const int			_PHASE_LOAD								= 1;		//!読み込み
	private const int			_PHASE_OPEN								= 2;		//!開く
	private const int			_PHASE_TASK								= 3;		//!タスク
	private const int			_PHASE_DONE								= 4;		//!終了
	
	//---------------------------------------
	//! data
	//---------------------------------------
	private DisplayObjectContainer _parent;									//!親
	private int					_phase;										//!フェーズ
	private Equest				_equest;
	private bool				_bEquestDataLoadDone;						//!クエストデータの読み込みが完了したかどうか
	private bool				_bFirstTaskDone;							//![初回]タスク終了した
	
	private QuestDetailWindow	_questDetailWindow;

	
	//---------------------------------------
	//! System
	//---------------------------------------
	public QuestContinueDetailWindow(DisplayObjectContainer parent)
	{
		_parent					= parent;
		
		_phase					= _PHASE_IDLE;
		
		_equest					= null;
		_bEquestDataLoadDone	= false;
		_bFirstTaskDone			= false;
		
		_questDetailWindow		= null;
	}
	//----------------------------------------------
	//! 破棄
	//----------------------------------------------
	public void release()
	{
		//! クエスト詳細ウィンドウの破棄
		if (_questDetailWindow != null)
		{
			_questDetailWindow.release();
			_questDetailWindow = null;
		}
	}
	//----------------------------------------------
	//! 開く
	//----------------------------------------------
	public void open(Equest equest)
	{
		// The phase never goes back to idle, so each instance can run once and a second open()
		// reaches the assert.
		if (_phase == _PHASE_IDLE)
		{
			_equest = equest;
			if (_equest.m_data == null)
			{
				//! クエストデータ情報を取得していない場合はクエストデータ情報を読み込み
				_changePhase(_PHASE_LOAD);
			}
			else
			{
				//! クエストデータ情報を読み込み済みの場合はクエスト情報もとく取得
				//! クエスト詳細ウィンドウを開く
				_changePhase(_PHASE_OPEN);
			}
		}
		else
		{
			DebugUtil.assert(false, "QuestContinueDetailWindow.as:88");
		}
	}
	//----------------------------------------------
	//! 空いてる？
	//----------------------------------------------
	public bool isDone()
	{
		if(_phase == _PHASE_DONE) return (true);
		
		return (false);
	}

	//----------------------------------------------
	//! _PHASE
	//----------------------------------------------
	//!---フェーズ制御
	//!---------------------------------------
	private void _changePhase(int phase) 
	{
		if (_phase != phase)
		{
			_phase = phase;
			switch (_phase)
			{
			case _PHASE_LOAD:	_changePhase_LOAD();	break;
			case _PHASE_OPEN:	_changePhase_OPEN();	break;
			case _PHASE_TASK:	_changePhase_TASK();	break;
			case _PHASE_DONE:	_changePhase_DONE();	break;
			}
		}
	}
	//!---------------------------------------
	
		
	
	//---------------------------------------
	//! control
	//---------------------------------------
	public void control()
	{
		switch(_phase)
		{
		case _PHASE_LOAD:	_control_LOAD();	break;
		case _PHASE_OPEN:	_control_OPEN();	break;
		case _PHASE_TASK:	_control_TASK();	break;
		case _PHASE_DONE:	_control_DONE();	break;
		}

		if (_questDetailWindow != null)
		{
			_questDetailWindow.control();
		}
	}
	
	
	//---------------------------------------
	//! _PHASE_LOAD
	//---------------------------------------
	private void _changePhase_LOAD() 
	{
		DebugUtil.assert(_equest != null, "QuestContinueDetailWindow.as:135");
		
		//! クエストデータ情報の読み込みを開始する
		_bEquestDataLoadDone = false;
		// The callback only sets _bEquestDataLoadDone, which _control_LOAD polls in the following
		// frames.
		EquestManager.getInstance().loadEquestData(_equestDataLoadDoneCallback);
	}
	private void _control_LOAD()
	{
		if (_bEquestDataLoadDone)
		{
			//! クエスト詳細ウィンドウを開く
			_changePhase(_PHASE_OPEN);
		}
	}
	
	private void _equestDataLoadDoneCallback(EquestManager arg)
	{
		_bEquestDataLoadDone = true;
	}
	//!---------------------------------------
	
	
	
	//---------------------------------------
	//! _PHASE_OPEN
	//---------------------------------------
	private void _changePhase_OPEN() 
	{
		//! クエスト詳細ウィンドウを開く
		if (_questDetailWindow != null)
		{
			// On the second pass this releases the first window before the new one is made.
			_questDetailWindow.release();
			_questDetailWindow = null;
		}

		_questDetailWindow = new QuestDetailWindow(_parent);
		
		//! 最初のタスクの場合はレポートのクエスト時間、それ以外の場合は現在強制開始してるクエスト時間を参照する
		if (!_bFirstTaskDone)
		{
			// The first pass uses m_previousPhaseData and the second uses m_currentPhaseData, each
			// with its own fixed open arguments.
			_questDetailWindow.open(_equest, _equest.m_previousPhaseData, 0, 2, 2, 2, null);
		}
		else
		{
			_questDetailWindow.open(_equest, _equest.m_currentPhaseData, 0, 0, 1, 1, null);
		}
		
		// The entry handler moves straight on to TASK, so control() never sees the open phase.
		_changePhase(_PHASE_TASK);
	}
	private void _control_OPEN()
	{
	}
	//!---------------------------------------
	
	
	
	//---------------------------------------
	//! _PHASE_TASK
	//---------------------------------------
	private void _changePhase_TASK()
	{
	}
	private void _control_TASK()
	{
		// The first finished window sets _bFirstTaskDone and reopens, and the second leads to
		// DONE, so the detail window opens exactly twice.
		if (_questDetailWindow.isDone())
		{
			if (!_bFirstTaskDone)
			{
				//! 一つ前の設定でクエスト詳細ウィンドウを再度開く
				_bFirstTaskDone = true;
				_changePhase(_PHASE_OPEN);
			}
			else
			{
				_changePhase(_PHASE_DONE);
			}
		}
	}
	//!---------------------------------------
	
	
	
	//---------------------------------------
	//! _PHASE_DONE
	//---------------------------------------
	private void _changePhase_DONE()
	{
	}
	private void _control_DONE()
	{
	}
	//!---------------------------------------
}
