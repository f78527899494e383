/*
 * Runs event scripts on one EventScriptVM and decides when they start. Callers register
 * EventScriptInfo entries in a permanent list and a temporary list, then call checkStart with a
 * trigger ID. The first matching entry that is not ignored and that its check callback accepts is
 * booted, from the byte-code cache or from a file named "mb<id>.mbb". Each control() call ticks
 * the VM, its internal command and the windows built in _setup, then moves a step machine through
 * idle, execute, an optional pairing network request, and shutdown. Entering shutdown tears the
 * windows down, then either boots the next queued script or calls the shutdown callback with the
 * VM's return value.
 */
using System;
using System.Collections;
using pumpkin.events;
using pumpkin.display;
using static ZnCallback;

public class EventScriptManager
{
	/// <summary>
	/// States of the step machine: _changeStep runs the entry handler for each state, and control()
	/// polls the current state each frame.
	/// </summary>
	protected const int _STEP_IDLE = 0;	// 待機.
	protected const int _STEP_EXECUTE = 1;	// スクリプト実行中.
	protected const int _STEP_PAIRING = 2;	// ペアリングイベント呼び出し.
	protected const int _STEP_SHUTDOWN = 3;// VM終了.

	// トリガーID（EventTriggerID の別名）.
	public const int MSG_AREAONLY_START				= EventTriggerID.QUEST_START_STAMINA;		// 道中開始.
	public const int MSG_AREAONLY_MOVECOUNT_LIMIT	= EventTriggerID.QUEST_START_STAMINA_ERROR;	// 移動回数制限.
	public const int MSG_AREAONLY_COURCE_START		= EventTriggerID.MOVEARROW;					// 移動矢印の道.
	public enum WHEN {
		EXTERNAL_TIP_NEXT_PAGE			= 1901,	// 遠征：ヒントの次ページ（外部コマンドから）.
		PROCESS_EXPEDITION_RARE_RESULT	= 1903,	// 遠征：レア結果.
	}
	public enum TRIGGER_CODE {
		NOT_JOIN_TEAM_MENU	= EventTriggerID.FIRST_TEAM_IN,
		TEAM_MEMBER_LIST	= EventTriggerID.FIRST_JOINED_TEAM_IN,
	}
	public static class checkKind {
		public const int conditionPush = EventTriggerID.FIRST_EVENT_IN;	// イベント告知.
	}
	
	/// <summary>
	/// _step changes only through _changeStep. _controlLoop is the number of passes left in
	/// control()'s state loop; handlers that change step raise it so the new step is polled in the
	/// same call.
	/// </summary>
	protected int _step = _STEP_IDLE;
	protected int _controlLoop = 0;
	
	protected Sprite _parent = null;	// _rootの親MCのデフォルト親.
	protected Sprite _parentMesWin = null;	// _rootMesWinの親MCのデフォルト親.
	
	/// <summary>
	/// _root holds the VM and clip manager layers, and _rootMesWin holds the message window layer,
	/// so setParent can attach the two to different parents.
	/// </summary>
	protected Sprite _root = null;			// MC.
	protected Sprite _rootMesWin = null;	// MessageWindowだけ表示する専用の親.
	protected Sprite _vmRoot = null;		// VMの親.
	protected Sprite _messageWindowRoot = null;	// MessageWindowの親.
	protected Sprite _clipManagerRoot = null;	// ClipManagerの親.
	
	/// <summary>
	/// Both lists hold clones made at registration. checkStart searches _aTemporaryInfos before
	/// _aInfos, and each list is cleared on its own.
	/// </summary>
	protected ArrayList _aInfos = null;	// イベント起動チェックに使う.
	protected ArrayList _aTemporaryInfos = null;
	
	protected EventScriptVM					_VM = null;
	protected EventScriptInternalCommand	_internalCommand = null;
	protected EventClipManager				_clipManager = null;
	protected AdventureSystemManager		_advSysManager = null;
	
	protected MessageWindow2				_messageWindow = null;	// 会話ウィンドウ.
	protected MessageWindow2				_telopWindow = null;	// テロップウィンドウ.
	protected CharaWnd						_chrWindow = null;		// ウィンドウ.パーティキャラ一覧.
	protected WindowMenu					_questTitleWindow = null;	// ウィンドウ.クエスト開始タイトル
	protected WindowMenu					_questItemWindow = null;	// ウィンドウ.クエスト見つけたアイテム表示
	protected WindowText					_questItemWindowText = null;	// ウィンドウ.クエスト見つけたアイテム表示のテキスト
	
	/// <summary>
	/// FIFO of event IDs that _changeStepShutdown boots one after another before the shutdown
	/// callback runs.
	/// </summary>
	protected ArrayList						_aNextScript = null;
	
	/// <summary>
	/// Set on each boot and taken out before it is called, so it fires at most once per boot chain.
	/// </summary>
	protected IntCallback					_cbShutdown = null;
	
	protected EventScriptByteCodeCache		_byteCodeCache = null;
	protected EventScriptByteCode			_byteCode = null;
	
	protected string						_bootFilename = null;	// 起動したファイル名.
	/// <summary>
	/// Sent with the pairing request in _callPairingSample; reset() sets it back to 0.
	/// </summary>
	protected uint 							_bootEventID = 0;		// 起動したイベントID.
	
	protected bool							_bPairingDone = false;	// ペアリング処理をしたならtrue.
	
	/// <summary>
	/// Info of the most recently booted event. _checkStartByArray sets it, and so does
	/// _changeStepShutdown for a queued script found in _aInfos.
	/// </summary>
	protected EventScriptInfo				_lastBootInfo = null;
	
	/// <summary>
	/// Event IDs that _checkStartByArray skips until clearIgnoreTemp.
	/// </summary>
	protected ArrayList						_aIgnoreEventTemp = null;
	
	protected NetResultCallback				_cbPairingEvent = null;
	
	/// <summary>
	/// esFlagData entries looked up by id, filled by recieveFlagData.
	/// </summary>
	protected ArrayList						_aFlagData = null;
	
	private static EventScriptManager _inscance = null;
		
	/// <summary>
	/// Creates the shared instance on the first call. Calling the constructor directly gives a
	/// separate manager with its own VM.
	/// </summary>
	public static EventScriptManager getInstance()
	{
		if (_inscance == null)
		{
			_inscance = new EventScriptManager(new Blocker());
		}
		return _inscance;
	}
	// コンストラクタ.
	public EventScriptManager(Blocker blocker)
	{
		EventScriptVM.InitRegister();
		
		_step = _STEP_IDLE;
		_controlLoop = 0;
		
		_parent = null;
		_parentMesWin = null;
		
		_root = new Sprite();
		_rootMesWin = new Sprite();
		_vmRoot = new Sprite();
		_messageWindowRoot = new Sprite();
		_clipManagerRoot = new Sprite();
		
		_root.addChild(_vmRoot);
		_root.addChild(_clipManagerRoot);
		// The message window root goes under _rootMesWin, not _root, so message windows follow
		// whatever parent setParent gives that second root.
		_rootMesWin.addChild(_messageWindowRoot);
		
		_aInfos = new ArrayList();
		_aTemporaryInfos = new ArrayList();
		
		// The VM and the internal command object live as long as the manager; boots and resets
		// reset them and never replace them.
		_VM = new EventScriptVM(new EventScriptVMStyle());
		_VM.setParent(_vmRoot);
		_internalCommand = new EventScriptInternalCommand(_VM);
		
		// The clip manager, the adventure system and the windows exist only between _setup and
		// _teardown.
		_clipManager = null;
		_advSysManager = null;
		
		_cbShutdown = null;
		
		_byteCodeCache = new EventScriptByteCodeCache();
		_byteCode = null;
		
		_bootFilename = null;
		
		_bootEventID = 0;
		
		_bPairingDone = false;
		
		_lastBootInfo = null;
		
		_aIgnoreEventTemp = new ArrayList();
		
		_aFlagData = new ArrayList();
		
		_aNextScript = new ArrayList();
	}
	public static string createScriptFilenameByEventID(uint eventID)
	{
		// Example: eventID 1203 gives "mb1203.mbb"; bootByEventId builds the same name.
		string filename = "mb" + eventID + ".mbb";
		return filename;
	}
	
	public static uint createEventIDByScriptFilename(string filename)
	{
		return (uint)0;
	}
	public EventClipManager m_clipManager
	{
		get { return _clipManager; }
	}
	
	public AdventureSystemManager m_advSysManager
	{
		get { return _advSysManager; }
	}
	
	public MessageWindow2 m_messageWindow
	{
		get { return _messageWindow; }
	}
	public MessageWindow2 m_telopWindow
	{
		get { return _telopWindow; }
	}
	public CharaWnd m_chrWindow
	{
		get { return _chrWindow; }
	}
	public WindowMenu m_questTitleWindow
	{
		get { return _questTitleWindow; }
	}
	public WindowMenu m_questItemWindow
	{
		get { return _questItemWindow; }
	}
	
	public Sprite m_messageParentMc
	{
		get { return _messageWindowRoot; }
	}
	
	// 配列の持つすべてのインフォの内、
	// eventID以外のすべて(新規に追加されたeventID)
	// を_aInfosに追加する。
	// すでに登録されている場合は追加しない.
	protected static void _registerInfoToArray(ArrayList aDstInfos, ArrayList aScrInfos)
	{
		// Adds clones, so later edits to the source infos do not reach the destination. A
		// duplicate ID inside aScrInfos is skipped too, because the first one's clone is already
		// in aDstInfos when the second is checked.
		for (int i1 = 0; i1 < aScrInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = aScrInfos[i1] as EventScriptInfo;
			
			bool bCond = false;
			
			for (int i2 = 0; i2 < aDstInfos.Count; i2++)
			{
				EventScriptInfo esInfo2 = aDstInfos[i2] as EventScriptInfo;
				if (esInfo2.m_eventID == esInfo1.m_eventID)
				{
					bCond = true;
					break;
				}
			}
			
			if (bCond == false)
			{
				aDstInfos.Add(esInfo1.clone());
			}
		}
	}
	
	// 配列の持つすべてのインフォの内、eventID以外のすべてを持ち、
	// 新しい配列を作りそれを返す。
	protected static ArrayList _unregisterInfoFromArray(ArrayList aInfos, uint eventID)
	{
		// Keeps the original references without cloning and leaves aInfos itself untouched.
		ArrayList aResultInfo = new ArrayList();
		
		for (int i1 = 0; i1 < aInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = aInfos[i1] as EventScriptInfo;
			
			if (esInfo1.m_eventID != eventID)
			{
				aResultInfo.Add(esInfo1);
			}
		}
		
		return aResultInfo;
	}
	
	// 配列内のインフォのイベントIDが重ならないようにすると同時に、
	// 引数のインフォをメンバ配列に追加.
	public void registerInfo(ArrayList aInfos)
	{
		// An ID that is already registered keeps its existing entry, and the incoming one is
		// dropped, not swapped in.
		for (int i1 = 0; i1 < aInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = aInfos[i1] as EventScriptInfo;
			
			bool bCond = false;
			
			for (int i2 = 0; i2 < _aInfos.Count; i2++)
			{
				EventScriptInfo esInfo2 = _aInfos[i2] as EventScriptInfo;
				if (esInfo2.m_eventID == esInfo1.m_eventID)
				{
					bCond = true;
					break;
				}
			}
			
			if (bCond == false)
			{
				_aInfos.Add(esInfo1.clone());
			}
		}
	}
	
	public void unregisterInfo(uint eventID)
	{
		// Rebuilds the list without every entry that has this ID; an unknown ID leaves the content
		// unchanged.
		ArrayList aResultInfo = new ArrayList();
		
		for (int i1 = 0; i1 < _aInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = _aInfos[i1] as EventScriptInfo;
			
			if (esInfo1.m_eventID != eventID)
			{
				aResultInfo.Add(esInfo1);
			}
		}
		
		_aInfos = null;
		
		_aInfos = aResultInfo;
	}
	
	public void allUnregisterInfos()
	{
		_aInfos = null;
		_aInfos = new ArrayList();
	}

	public void registerTemporaryInfos(ArrayList aInfos)
	{
		// Duplicates are checked against _aTemporaryInfos only, so an ID already in _aInfos can
		// still be added here.
		for (int i1 = 0; i1 < aInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = aInfos[i1] as EventScriptInfo;
			
			bool bCond = false;
			
			for (int i2 = 0; i2 < _aTemporaryInfos.Count; i2++)
			{
				EventScriptInfo esInfo2 = _aTemporaryInfos[i2] as EventScriptInfo;
				if (esInfo2.m_eventID == esInfo1.m_eventID)
				{
					bCond = true;
					break;
				}
			}
			
			if (bCond == false)
			{
				_aTemporaryInfos.Add(esInfo1.clone());
			}
		}
	}
	
	public void unregisterTemporaryInfo(uint eventID)
	{
		ArrayList aResultInfo = new ArrayList();
		
		for (int i1 = 0; i1 < _aTemporaryInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = _aTemporaryInfos[i1] as EventScriptInfo;
			
			if (esInfo1.m_eventID != eventID)
			{
				aResultInfo.Add(esInfo1);
			}
		}
		
		_aTemporaryInfos = null;
		
		_aTemporaryInfos = aResultInfo;
	}
	public void allUnregisterTemporaryInfos()
	{
		_aTemporaryInfos = null;
		_aTemporaryInfos = new ArrayList();
	}
	
	public bool hasEventByTriggerId(int triggerId)
	{
		
		// Checks both lists without the ignore list or a check callback, so true does not mean
		// checkStart would boot anything.
		foreach (EventScriptInfo each in _aInfos)
		{
			if (each.m_triggerID == triggerId)
			{
				return true;
			}
		}
		
		foreach (EventScriptInfo each in _aTemporaryInfos)
		{
			if (each.m_triggerID == triggerId)
			{
				return true;
			}
		}
		
		return false;
	}
	public ArrayList getEventIdArryByTemporaryInfos()
	{
		ArrayList rtn = new ArrayList();
		
		for (int i1 = 0; i1 < _aTemporaryInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = _aTemporaryInfos[i1] as EventScriptInfo;
			
			// IDs are added as boxed uint values, in registration order.
			rtn.Add(esInfo1.m_eventID);
		}
		
		return rtn;
	}
	
	/// <summary>
	/// Walks aInfos in order. Each entry with this trigger that is not in _aIgnoreEventTemp is
	/// offered to cbCheckTrigger with its event ID and parameters. The first entry accepted resets
	/// the manager, boots, is recorded as _lastBootInfo and ends the search with true.
	/// </summary>
	protected bool _checkStartByArray(ArrayList aInfos, IntCallback cbShutdown, int triggerID, TriggerCallbackFunc cbCheckTrigger)
	{
		for (int i1 = 0; i1 < aInfos.Count; i1++)
		{
			EventScriptInfo esInfo1 = aInfos[i1] as EventScriptInfo;
			
			if (esInfo1.m_triggerID == triggerID)
			{
				if (AScomp.indexOf(_aIgnoreEventTemp, esInfo1.m_eventID) == -1)
				{
					bool bStartEvent = cbCheckTrigger(esInfo1.m_eventID, esInfo1.m_aParameters);
					
					if (bStartEvent)
					{
						// Resetting first tears down the running script's windows before _setup
						// builds new ones.
						this.reset();
						
						uint eventID = esInfo1.m_eventID;
						
						bStartEvent = this.bootByEventId(eventID, cbShutdown);
						
						_lastBootInfo = esInfo1;
						
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Only casts the trigger and forwards to the int overload.
	/// </summary>
	public bool checkStart(IntCallback cbShutdown, uint triggerID, TriggerCallbackFunc cbCheckTrigger, SortCompareCallbackFunc cbSortCompare = null)
	{
		return checkStart(cbShutdown, (int)triggerID, cbCheckTrigger, cbSortCompare);
	}

	// 起動可能ならreset()をしてからスクリプトを起動し、起動したならtrue.
	public bool checkStart(IntCallback cbShutdown, int triggerID, TriggerCallbackFunc cbCheckTrigger, SortCompareCallbackFunc cbSortCompare = null)
	{
		bool bOk = false;
		// Temporary infos take priority: if one of them starts, _aInfos is not searched.
		bOk = _checkStartByArray(_aTemporaryInfos, cbShutdown, triggerID, cbCheckTrigger);
		if (bOk)
		{
			return true;
		}
		
		// Without a comparer, _aInfos is searched in registration order.
		if (cbSortCompare == null)
		{
			bOk = _checkStartByArray(_aInfos, cbShutdown, triggerID, cbCheckTrigger);
			if (bOk)
			{
				return true;
			}
		}
		else
		{
			// Only entries with this trigger are copied, so the sort and the comparer see just the
			// candidates, and _aInfos keeps its own order.
			ArrayList aCacheInfos = new ArrayList();
			
			foreach (EventScriptInfo each in _aInfos)
			{
				if (each.m_triggerID == triggerID)
				{
					aCacheInfos.Add(each);
				}
			}
			
			int iMaxCacheInfos = aCacheInfos.Count;
			
			// ソートします(ソートしたインフォキャッシュ).
			int i1;
			int i2;
			
			// Exchange sort in which cbSortCompare(a, b) returning true moves b to the earlier
			// slot. Example, with a comparer returning a.priority < b.priority on priorities [1,
			// 3, 2]: i1=0 swaps 1 and 3, then keeps 3 against 2, giving [3, 1, 2]; i1=1 swaps 1
			// and 2, giving [3, 2, 1].
			for (i1 = 0; i1 < iMaxCacheInfos; i1++)
			{
				EventScriptInfo esInfo1 = aCacheInfos[i1] as EventScriptInfo;
				for (i2 = i1 + 1; i2 < iMaxCacheInfos; i2++)
				{
					EventScriptInfo esInfo2 = aCacheInfos[i2] as EventScriptInfo;
					
					bool bSwap = cbSortCompare(esInfo1.m_aParameters, esInfo2.m_aParameters);
					if (bSwap)
					{
						aCacheInfos[i1] = esInfo2;
						aCacheInfos[i2] = esInfo1;
						
						// Reload the entry now at i1, so the rest of this pass compares against
						// the entry that was swapped in.
						esInfo1 = aCacheInfos[i1] as EventScriptInfo;
					}
				}
			}
			
			bOk = _checkStartByArray(aCacheInfos, cbShutdown, triggerID, cbCheckTrigger);
			if (bOk)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Looks only at _aInfos; temporary infos are not considered.
	/// </summary>
	public bool isEnableEventId(uint eventId)
	{
		foreach (EventScriptInfo each in _aInfos)
		{
			if (each.m_eventID == eventId)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void removeLastStartInfo()
	{
	}
	
	// 予約処理をする.
	// ネット用.
	public void loadRequestByteCodeCache(string filename, uint eventID)
	{
		// Queues a load into the cache. Poll isAllLoadDoneByteCodeCache before booting when the
		// script is to come from the cache.
		_byteCodeCache.loadRequest(filename, eventID);
	}

	public void allClearByteCodeCache()
	{
		_byteCodeCache.allCelar();
	}
	
	// アップデート処理を終えたらtrueが返ってくる.
	// ネット用.
	public bool isAllLoadDoneByteCodeCache()
	{
		bool bDone = _byteCodeCache.isAllLoadDone();
		return bDone;
	}
	
	/// <summary>
	/// Detaches both roots from their old parents before attaching them to the new ones; null for
	/// either parent leaves that root detached.
	/// </summary>
	public void setParent(Sprite parent, Sprite parentMesWin)
	{
		if (_parent != null)
		{
			_parent.removeChild(_root);
			_parent = null;
		}
		if (_parentMesWin != null)
		{
			_parentMesWin.removeChild(_rootMesWin);
			_parentMesWin = null;
		}
		
		_parent = parent;
		_parentMesWin = parentMesWin;
		
		if (_parent != null)
		{
			_parent.addChild(_root);
		}
		if (_parentMesWin != null)
		{
			_parentMesWin.addChild(_rootMesWin);
		}
	}
	
	public void registerExternalCommandCallBack(int code, EventScriptVM.EventScriptCallback callback)
	{
		_VM.registerExternalCommandCallBack(code, callback);
	}
	public void unregisterExternalCommandCallBack(int code)
	{
		_VM.unregisterExternalCommandCallBack(code);
	}
	
	// リセットする.
	// Controlのかかっている最中はviewには触れられません.
	public void reset()
	{
		_VM.reset();
		_internalCommand.reset();
		_teardown();
		// With the callback cleared, the caller that booted the reset script is never told it
		// ended.
		_cbShutdown = null;
		
		_byteCode = null;
		
		_bootFilename = null;
		_bootEventID = 0;
		
		_bPairingDone = false;
		
		// Nothing runs if the step is already idle, because _changeStep ignores a step that has
		// not changed.
		_changeStep(_STEP_IDLE);
	}
	
	// スクリプト実行前ならtrue.
	// 後処理中以降はfalse.
	public bool isExecute()
	{
		// True only while the step is execute or pairing and the VM also reports isBoot.
		if ((_step == _STEP_EXECUTE) || (_step == _STEP_PAIRING))
		{
			if (_VM.isBoot())
			{
				return true;
			}
		}
		return false;
	}
	
	// 終了させます.
	// Controlのかかっている最中はviewには触れられません.
	public void shutdown()
	{
		// Does nothing when idle or already shut down. Entering the shutdown step runs
		// _changeStepShutdown at once, so the callback or the next queued script fires inside this
		// call.
		if ((_step == _STEP_EXECUTE) || (_step == _STEP_PAIRING))
		{
			_VM.shutdown();
			
			_changeStep(_STEP_SHUTDOWN);
		}
	}
	// 後処理を終えたならtrue.
	public bool isShutdown()
	{
		if (_step == _STEP_SHUTDOWN)
		{
			if (_VM.isShutdown())
			{
				return true;
			}
		}
		return false;
	}
	
	// 休止に入る.
	public void sleep()
	{
		_VM.sleep();
	}
	// 休止中ならtrue.
	public bool isSleep()
	{
		return _VM.isSleep();
	}
	
	// 休止解除.
	public void wakeup(EventScriptReturnObject returnObject = null)
	{
		_VM.wakeup(returnObject);
	}
	
	/// <summary>
	/// Tracks whether this manager has shown the shared indicator, so repeated show or hide calls
	/// reach CommonIndicator only once.
	/// </summary>
	private bool _bShowWaitMark = false;
	public void showWaitMark()
	{
		if (!_bShowWaitMark)
		{
			CommonIndicator.getInstance().show();
		}
		_bShowWaitMark = true;
	}
	public void hideWaitMark()
	{
		if (_bShowWaitMark)
		{
			CommonIndicator.getInstance().hide();
		}
		_bShowWaitMark = false;
	}

	// イベント起動.
	public bool bootByEventId(uint eventId, IntCallback cbShutdown = null)
	{
		// The ID is recorded before booting so that a later pairing request sends this event.
		string filename = "mb" + eventId + ".mbb";
		
		_bootEventID = eventId;
		
		bool bBootOk = _bootByFilename(filename, cbShutdown);
		return bBootOk;
	}
	
	/// <summary>
	/// Queued IDs boot in order when the current script shuts down; see _changeStepShutdown.
	/// </summary>
	public void addNextRunScript(uint eventId)
	{
		_aNextScript.Add(eventId);
	}
	
	// シャットダウンのコールバックをクリアする.
	public void cancelShutdownCallback()
	{
		// The script still runs and shuts down normally; only the report to the caller is dropped.
		_cbShutdown = null;
	}
	
	protected bool _bootByFilename(string filename, IntCallback cbShutdown = null)
	{
		// Tries the cache first, and a miss falls back to _loadFile, which subclasses may
		// override. Returns true in every case.
		EventScriptByteCode byteCode = _byteCodeCache.load(filename);
		if (byteCode == null)
		{
			byteCode = _loadFile(filename);
		}
		
		_bootFilename = filename;
		_bootCore(byteCode, cbShutdown);
		
		return true;
	}
	
	protected virtual EventScriptByteCode _loadFile(string filename)
	{
		EventScriptByteCode byteCode = new EventScriptByteCode();
		byteCode.loadFile(filename);
		return byteCode;
	}
	
	protected bool _bootCore(EventScriptByteCode byteCode, IntCallback cbShutdown = null)
	{
		// Releases the previous script's byte code before replacing it.
		if (_byteCode != null)
		{
			_byteCode.release();
			_byteCode = null;
		}
		
		_byteCode = byteCode;
		
		// The VM is reset only if the previous run reached shutdown.
		if (_VM.isShutdown())
		{
			_VM.reset();
		}
		_internalCommand.reset();
		
		// The order is boot, store the callback, build the windows, then enter execute. _setup
		// creates new objects, and the checkStart path and the queued-script path both call
		// _teardown before reaching here.
		_VM.boot(_byteCode);
		
		_cbShutdown = cbShutdown;
		
		_setup();
		
		_changeStep(_STEP_EXECUTE);
		
		return true;
	}
	
	public void _changeStepIdle()
	{
	}
	public void _changeStepExecute()
	{
	}
	/// <summary>
	/// Entering pairing sends the network request; the step leaves pairing only after
	/// _cbRecvPairingEvent sets _bPairingDone.
	/// </summary>
	public virtual void _changeStepPairing()
	{
		_callPairingSample();
	}
	public void _changeStepShutdown()
	{
		// Takes the callback out of _cbShutdown before teardown and before calling it, so it
		// cannot fire a second time.
		int ret = _VM.m_returnValue;
		IntCallback cbShutdown = _cbShutdown;
		_cbShutdown = null;
		
		_teardown();
		
		// If the queue is empty, the callback gets ret. Otherwise the first queued ID boots with
		// the same callback, so the original caller hears only from the last script in the chain
		// and gets that script's return value.
		if (_aNextScript.Count == 0)
		{
			if (cbShutdown != null)
			{
				cbShutdown(ret);
				cbShutdown = null;
			}
		}
		else
		{
			uint eventId = AScomp.toUint( _aNextScript[0] );
			_aNextScript.RemoveAt(0);
			
			bootByEventId(eventId, cbShutdown );
			// _lastBootInfo changes only if the queued ID is registered in _aInfos; otherwise it
			// keeps the previous info.
			foreach (EventScriptInfo each in _aInfos)
			{
				if (each.m_eventID == eventId)
				{
					_lastBootInfo = each;
					break;
				}
			}
		}
	}
	/// <summary>
	/// An unchanged step does nothing. Entry handlers can change the step again (a shutdown that
	/// boots a queued script ends in execute), so _step after this call may differ from step.
	/// </summary>
	public void _changeStep(int step)
	{
		if (_step != step)
		{
			_step = step;
			
			switch (_step)
			{
				case _STEP_IDLE: _changeStepIdle(); break;
				case _STEP_EXECUTE: _changeStepExecute(); break;
				case _STEP_PAIRING: _changeStepPairing(); break;
				case _STEP_SHUTDOWN: _changeStepShutdown(); break;
			}
		}
	}
	
	public void _controlIdle()
	{
	}
	public void _controlExecute()
	{
		// When the VM has finished, a pairing request from the internal command leads to the
		// pairing step; otherwise shutdown runs at once. The _controlLoop++ adds one more pass in
		// this call, which polls a queued script's execute step right away.
		if (_VM.isShutdown())
		{
			if (_internalCommand.m_bPairingCallRequest)
			{
				_changeStep(_STEP_PAIRING);
			}
			else
			{
				_changeStep(_STEP_SHUTDOWN);
				_controlLoop++;
			}
		}
	}
	public void _controlPairing()
	{
		if (_bPairingDone == true)
		{
			_changeStep(_STEP_SHUTDOWN);
			_controlLoop++;
		}
	}
	public void _controlShutdown()
	{
	}
	
	/// <summary>
	/// The VM and the windows are ticked before the step machine, so a shutdown reached during
	/// _VM.control() is noticed in this same call.
	/// </summary>
	public void control()
	{
		_VM.control();
		_internalCommand.control();
		if (_clipManager != null)
		{
			_clipManager.control();
		}
		if (_advSysManager != null)
		{
			_advSysManager.control();
		}
		if (_messageWindow != null)
		{
			_messageWindow.control();
		}
		if (_telopWindow != null)
		{
			_telopWindow.control();
		}
		
		if (_chrWindow != null)
		{
			_chrWindow.control();
		}
		if (_questTitleWindow != null)
		{
			_questTitleWindow.control();
		}
		if (_questItemWindow != null)
		{
			_questItemWindow.control();
		}
		
		// ControlLoop
		_controlLoop = 1;
		while (_controlLoop > 0)
		{
			switch (_step)
			{
				case _STEP_IDLE: _controlIdle(); break;
				case _STEP_EXECUTE: _controlExecute(); break;
				case _STEP_PAIRING: _controlPairing(); break;
				case _STEP_SHUTDOWN: _controlShutdown(); break;
			}
			_controlLoop--;
		}
	}
	public delegate UnityEngine.Object registerExternalCommandCallBack_eventCommandBjVisibleMonsterCallback(System.Collections.ArrayList aArg);
	
	protected void _setup()
	{
		// New objects on every boot. All windows take _messageWindowRoot as their parent, and the
		// clip manager uses _clipManagerRoot.
		_clipManager = new EventClipManager();
		_clipManager.setParent(_clipManagerRoot);
		
		_advSysManager = new AdventureSystemManager(_clipManager);
		
		_messageWindow = new MessageWindow2(_messageWindowRoot);
		_telopWindow = new MessageWindow2(_messageWindowRoot);
		
		_chrWindow = new CharaWnd(0, 745, null);
		_chrWindow.setParentAndPos(_messageWindowRoot, new AsPoint());
		
		_questTitleWindow = new WindowMenu(null, 0, null);
		_questItemWindow = new WindowMenu(null, 0, null);
	}
	protected void _teardown()
	{
		// Each object is released and set to null, so a second call, or a call before any _setup,
		// does nothing further, and control() then skips them.
		if (_advSysManager != null)
		{
			_advSysManager.release();
			_advSysManager = null;
		}
		if (_clipManager != null)
		{
			_clipManager.release();
			_clipManager = null;
		}
		
		if (_messageWindow != null)
		{
			_messageWindow.release();
			_messageWindow = null;
		}
		if (_telopWindow != null)
		{
			_telopWindow.release();
			_telopWindow = null;
		}
		
		if (_chrWindow != null)
		{
			_chrWindow.release();
			_chrWindow = null;
		}
		if (_questTitleWindow != null)
		{
			_questTitleWindow.release();
			_questTitleWindow = null;
		}
		if (_questItemWindow != null)
		{
			_questItemWindow.release();
			_questItemWindow = null;
		}
	}
	
	public bool isProcessChangeRequest()
	{
		return _internalCommand.m_bProcessChangeRequest;
	}
	
	public int getProcessChangeValue()
	{
		return _internalCommand.m_processChangeValue;
	}

	protected virtual void _callPairingSample()
	{
		// Sends the booted event's ID and the value recorded by the internal command.
		// _bPairingDone is cleared first so that _controlPairing waits for this reply.
		uint eventId = _bootEventID;
		int val = _internalCommand.m_pairingCallValue;
		
		_bPairingDone = false;
		
		NetMediator.getInstance().request(new NetTaskPairingEvent(new NetResultCallback(this._cbRecvPairingEvent), eventId, val));
	}
	
	/// <summary>
	/// Passes the result to the callback from setPairingCallback, if one is set, then marks pairing
	/// done so the next control() moves to shutdown.
	/// </summary>
	protected void _cbRecvPairingEvent(NetResult res)
	{
		if (_cbPairingEvent != null)
		{
			_cbPairingEvent(res);
		}
		
		_bPairingDone = true;
	}
	
	public void setPairingCallback(NetResultCallback cbPairingEvent)
	{
		_cbPairingEvent = cbPairingEvent;
	}

	public string convertParamToMessage(string str)
	{
		return str;
	}
	
	/// <summary>
	/// IDs added here are skipped by _checkStartByArray until clearIgnoreTemp; duplicates are not
	/// removed.
	/// </summary>
	public void addIgnoreTemp(uint eventId)
	{
		_aIgnoreEventTemp.Add(eventId);
	}
	public void clearIgnoreTemp()
	{
		_aIgnoreEventTemp = new ArrayList();
	}
	
	public void recieveFlagData(ArrayList aData)
	{
		// Each item is a Hashtable with "id" and "num". An existing id has its count overwritten,
		// and a new id is appended.
		foreach (Hashtable each in aData)
		{
			esFlagData data = _getFlagData(AScomp.toInt(each["id"]));
			if (data != null)
			{
				data.m_num = AScomp.toInt(each["num"]);
			}
			else
			{
				_aFlagData.Add(new esFlagData(AScomp.toInt(each["id"]), AScomp.toInt(each["num"])));
			}
		}
	}
	public int getFlagData(int id)
	{
		// Expects the id to exist, because _getFlagData returns null for an id that was never
		// received; setFlagData below has the same requirement.
		esFlagData data = _getFlagData(id);
		return data.m_num;
	}
	public void setFlagData(int id, int num)
	{
		esFlagData data = _getFlagData(id);
		data.m_num = num;
	}
	
	/// <summary>
	/// Linear search that returns the first match, or null.
	/// </summary>
	protected esFlagData _getFlagData(int id)
	{
		foreach (esFlagData each in _aFlagData)
		{
			if (each.m_id == id)
			{
				return each;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Constructor argument type with no members; the constructor does not read it.
	/// </summary>
	public class Blocker
	{
	};
	/// <summary>
	/// TriggerCallbackFunc gets the event ID and the info's parameter list and returns true to
	/// start that event. SortCompareCallbackFunc returns true to swap its two parameter lists in
	/// checkStart's sort.
	/// </summary>
	public delegate bool TriggerCallbackFunc(uint a, ArrayList b);
	public delegate bool SortCompareCallbackFunc(ArrayList a, ArrayList b);
	/// <summary>
	/// The id is fixed at construction; only the count can change.
	/// </summary>
	public class esFlagData
	{
		public esFlagData(int id, int num)
		{
			_id = id;
			_num = num;
		}
		protected int _id;
		protected int _num;
		public int m_id
		{
			get { return _id; }
		}
		public int m_num
		{
			get
			{
				return _num;
			}
			set
			{
				_num = value;
			}
		}
	}
}
