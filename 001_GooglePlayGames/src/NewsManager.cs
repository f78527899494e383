/*
 * Singleton that queues server news by group priority and shows it one window at a time.
 * registerNews turns each hashtable into a NewsInfo, drops error entries and queues the rest, then
 * starts a phase machine that loads the caption SWF and window-open sound once and then waits.
 * control(), called every frame, moves LOADING to WAITING when loading ends, WAITING to
 * OPEN_WINDOW when something is queued and display is allowed, and back to WAITING after the
 * window reports it has closed. Two counters gate registration and display, and a resource cache
 * purge drops the window, the queues and the loaded state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// NEWSの管理
/// </summary>
public sealed class NewsManager {
	#region Const and Static Members ------------------------------------------
	public const string SWF_CAPTION_RESOURCE_PATH      = "Caption/CaptionNews.swf";
	public const int    SOUND_RESOURCE_SE_WINDOW_OPEN  = 59;
	#endregion Const Static Members -------------------------------------------
	
	#region Private Member ----------------------------------------------------
	private enum _PHASE {
		NONE = 0,
		LOADING,
		RELOAD,
		WAITING,
		OPEN_WINDOW,
		DISPLAYING,
		WINDOW_CLOSED,
	}
	private _PHASE											_phase;
	private bool											_bLoaded;
	private ResourceManager.IResourceLoader					_loader;
	/// <summary>
	/// Maps group priority to a FIFO of news; the smallest key that has queued items is shown
	/// first.
	/// </summary>
	private	Dictionary<int, Queue<NewsInfo>>				_aNewsQueueDic = new Dictionary<int, Queue<NewsInfo>>();
	private INewsWindow										_newsWindow;
	
	/// <summary>
	/// Display is allowed only while this is zero; displayEnable(false) takes it to -1 and a later
	/// displayEnable(true) restores 0.
	/// </summary>
	private int												_displayEnableCount;
	/// <summary>
	/// Registration is gated the same way: a non-zero count makes registerNews drop incoming news
	/// rather than queue it.
	/// </summary>
	private int												_enableCount;


	private bool m_bDisp {
		// True while a window has been opened and has not yet reported closing, which keeps
		// _registerArray from restarting the phase machine under a visible window.
		get { return (_newsWindow != null) && ((_phase == _PHASE.OPEN_WINDOW) || (_phase == _PHASE.DISPLAYING)); }
	}

	private bool				m_bDisplayEnable {
		get {return _displayEnableCount == 0;}
	}

	private bool				m_bEnable {
		// System switch 5 also blocks registration, and _registerArray checks it a second time.
		get {return ( _enableCount == 0 ) && ( !ProfileSystem.getInstance().isSystemSwitch(5));}
	}

	private bool				m_bQueuing { 
		get {
			// An empty queue left in the map does not count; only a queue holding at least one
			// item makes this true.
			if ((_aNewsQueueDic == null) || (_aNewsQueueDic.Count == 0)) {return false;}
			foreach (int key in _aNewsQueueDic.Keys) {
				if (_aNewsQueueDic[key].Count > 0) {return true;}
			}
			return false;
		}
	}
	private int m_highPriority {
		get {
			// Example: queues {1: empty, 3: [a], 7: [b]} give 3; with every queue empty the result
			// is -1.
			int priority = int.MaxValue;
			foreach (int key in _aNewsQueueDic.Keys) {
				if (_aNewsQueueDic[key].Count > 0) {
					priority = Math.Min( priority, key );
				}
			}
			return priority != int.MaxValue ? priority : -1;
		}
	}

	#endregion Private Member -------------------------------------------------

	#region Singleton instance
	private static NewsManager	_instance;

	private						NewsManager() {
		initalize();
	}

	public static NewsManager	getInstance() {
		if (_instance == null) {
			_instance = new NewsManager();
		}
		return _instance;
	}
	#endregion Singleton instance

	#region Public Functions --------------------------------------------------
	public void					initalize() {
		// Resets the window, queues, counters, load flag and phase, and subscribes
		// _cbReloadResource to cache purges.
		_newsWindow = null;
		_aNewsQueueDic.Clear();
		_displayEnableCount = 0;
		_enableCount = 0;

		_bLoaded = false;
		_phase = _PHASE.NONE;

		ResourceManager.getInstance().addResourceCachePurgeListener( _cbReloadResource );
	}


	public void					release() {
		// Unlike initalize, this keeps both counters and the purge listener, so display and
		// registration gating survive a release.
		_aNewsQueueDic.Clear();

		if (_newsWindow != null) {
			_newsWindow.release();
			_newsWindow = null;
		}

		if (_loader != null) {
			_unloadResource();
		}
		
		_phase = _PHASE.NONE;
	}

	private void _cbReloadResource( pumpkin.events.CEvent e ) {
		// After a purge the caption SWF may be gone, so _bLoaded is cleared and the next
		// registerNews goes through LOADING again.
		release();
		_newsWindow = null;
		_aNewsQueueDic.Clear();
		
		_bLoaded = false;
		_phase = _PHASE.NONE;
	}


	private void			_unloadResource() {
		if (_loader != null) {
			// The lock taken in _stepLoading is dropped before unload is requested, and _bLoaded
			// is cleared even when nothing was loaded.
			_loader.m_locked = false;
			ResourceManager.getInstance().unload(SWF_CAPTION_RESOURCE_PATH);
			_loader = null;
		}
		_bLoaded = false;
	}
	



	// step管理
	#region Step Management Functions ----------------
	private void _step(_PHASE phase) {
		// The phase is set first and then that phase's entry action runs once; NONE and RELOAD
		// have no entry action.
		_phase = phase;
		switch (_phase) {
		case _PHASE.NONE:
			break;
		case _PHASE.LOADING:
			_stepLoading();
			break;
		case _PHASE.WAITING:
			_stepWaiting();
			break;
		case _PHASE.OPEN_WINDOW:
			_stepOpenWindow();
			break;
		case _PHASE.DISPLAYING:
			_stepDisplaying();
			break;
		case _PHASE.WINDOW_CLOSED:
			_stepWindowClosed();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Must be called every frame: the phase's per-frame check runs first, then the window's own
	/// control advances its animation and may call back _cbWindowClosed within the same call.
	/// </summary>
	public void		control() {
		switch (_phase) {
		case _PHASE.NONE:
			break;
		case _PHASE.LOADING:
			_controlLoading();
			break;
		case _PHASE.WAITING:
			_controlWaiting();
			break;
		case _PHASE.OPEN_WINDOW:
			_controlOpenWindow();
			break;
		case _PHASE.DISPLAYING:
			_controlDisplaying();
			break;
		case _PHASE.WINDOW_CLOSED:
			_controlWindowClosed();
			break;
		default:
			break;
		}
		if (_newsWindow != null) {
			_newsWindow.control();
		}
	}
		
	private void _stepLoading() {
		// The loader stays locked while news can be shown, and the window-open sound effect is
		// requested alongside it.
		_loader = ResourceManager.getInstance().load(
			SWF_CAPTION_RESOURCE_PATH,
			null,
			null,
			false
		);
		_loader.m_locked = true;
		AsSoundManager.getInstance().loadSeResource(SOUND_RESOURCE_SE_WINDOW_OPEN, true);
	}

	private void _controlLoading() {
		// Waits until both the resource manager and the sound manager report loading finished
		// before marking the assets loaded.
		if (ResourceManager.getInstance().isLoaded(string.Empty)
		 && AsSoundManager.getInstance().isLoaded()) {
			_bLoaded = true;
			_step(_PHASE.WAITING);
		}
	}

	private void _stepWaiting() {
	}

	private void _controlWaiting() {
		// News keeps queuing while display is disabled and is shown once the display counter
		// returns to zero.
		if( m_bQueuing && m_bDisplayEnable ) {
			_step(_PHASE.OPEN_WINDOW);
		}
	}

	private void _stepOpenWindow() {
		// Only reached with something queued, so m_highPriority is a real key here. Items are
		// taken from the single highest-priority queue until it empties or the window is full;
		// with NewsWindow's capacity of 1, exactly one item moves and the rest wait for later
		// windows.
		_newsWindow = new NewsWindow(new ZnCallback.DefaultCallback(_cbWindowClosed));

		int priority = m_highPriority;
		while (_aNewsQueueDic[priority].Count > 0 && !_newsWindow.m_bCap) {
			_newsWindow.addNews(_aNewsQueueDic[m_highPriority].Dequeue());
		}
		_newsWindow.open();
	}

	private void _controlOpenWindow() {
		// OPEN_WINDOW lasts one control() call before DISPLAYING; closing is driven by the window
		// callback, not by this phase.
		_step(_PHASE.DISPLAYING);
	}

	private void _stepDisplaying()	{
		// -- reserved --
	}

	private void _controlDisplaying() {
		// -- reserved --
	}

	private void _stepWindowClosed() {
		// Empty queues are dropped only when nothing at all is left, so remaining items survive
		// into the next WAITING pass.
		_newsWindow.release();
		_newsWindow = null;
		if( !m_bQueuing ) {
			_aNewsQueueDic.Clear();
		}
	}

	private void _controlWindowClosed() {
		// Returning to WAITING lets the next queued item open a fresh window on a later control()
		// call.
		_step(_PHASE.WAITING);
	}
	#endregion Step Management Functions -------------

	// 表示設定
	public void displayEnable( bool bEnable ) {
		if(bEnable) {
			_displayEnableCount++;
		} else {
			_displayEnableCount--;
		}
	}

	public void enable( bool bEnable ) {
		if(bEnable) {
			_enableCount++;
		} else {
			_enableCount--;
		}
	}

	public void					registerNews(ArrayList aNews) {
		// Null lists, and news arriving while registration is disabled, are discarded, not
		// deferred.
		if( ( aNews != null ) && m_bEnable ) {
			_registerArray(aNews);
		}
	}

	private void _registerArray(ArrayList aNewsInfo) {
		// サーバースイッチチェック
		if( ProfileSystem.getInstance().isSystemSwitch(5) ) {
			return;
		}

		List<NewsInfo> aNewsArray = new List<NewsInfo>();
		foreach (Hashtable obj in aNewsInfo)
		{
			aNewsArray.Add(new NewsInfo(obj));	
		}
		aNewsArray
		.Where(news => !news.m_bIsError)
		.ToList()
		.ForEach(news => {
			registerQueue(news);
		});

		// Starts loading on the first registration and otherwise goes straight to WAITING; nothing
		// is restarted while a window is showing.
		if (!m_bDisp)
		{
			if (_bLoaded)
			{
				_step(_PHASE.WAITING);
			}
			else
			{
				_step(_PHASE.LOADING);
			}
		}
	}
	#endregion Public Functions -----------------------------------------------

	#region Private Functions -------------------------------------------------
	private void _cbWindowClosed() {
		_step(_PHASE.WINDOW_CLOSED);
	}
	
	private void				registerQueue(NewsInfo news) {		
		// Creates the queue for a new priority on first use, so entries with equal priority keep
		// their arrival order.
		bool containsKey = _aNewsQueueDic.Keys.Contains( news.m_groupPriority );
		if (!containsKey) {_aNewsQueueDic.Add(news.m_groupPriority, new Queue<NewsInfo>() );}
		_aNewsQueueDic[news.m_groupPriority].Enqueue(news);
	}
	#endregion Private Functions ----------------------------------------------
}
