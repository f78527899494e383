/*
 * Serializes network tasks: request queues a NetTask and starts it only when none is active, so at
 * most one task is in flight. The result comes either from a still-valid per-protocol cache or
 * from the task's own request, and _procResult stores fresh results, hands the result to the task
 * and then starts the next queued task. A failed receive sets an error flag that makes later tasks
 * without m_bSendInError be dropped until restart, and a changed resource version from server data
 * halts the queue to show a dialog. initialize must run before request.
 */
using System.Collections;

public class NetMediator {
	private ArrayList			_aTask;
	private NetTask				_nowTask;
	private Hashtable			_oCash;
	private GameVersion			_gameVersion;
	private bool				_bNetError;

	private NetMediator() {}

	private static NetMediator _inscance = null;
	public static NetMediator getInstance() {
		if (_inscance == null) {
			_inscance = new NetMediator();
		}
		return _inscance;
	}
	
	public void initialize() {
		_aTask = new ArrayList();
		_nowTask = null;
		_oCash = new Hashtable();
		_gameVersion = new GameVersion();
		_bNetError = false;
	}
	
	public void restart() {
		_aTask = new ArrayList();
		_nowTask = null;
		_bNetError = false;
		clearCashAll();
	}
	
	public bool m_bNetError {
		get { return _bNetError; }
	}
	
	public void clearCashAll() {
		// Each cached entry is released before the table is replaced.
		foreach (NetCashData res in _oCash.Values) {
			if (res != null) {
				res.release();
			}
		}
		
		_oCash = new Hashtable();
	}
	
	public void clearCash(int id) {
		if (_oCash[id] != null) {
			(_oCash[id] as NetCashData).release();
			_oCash.Remove(id);
		}
	}
	
	public void clearCashAry(ArrayList aId) {
		foreach (int id in aId) {
			clearCash(id);
		}
	}

	public bool isRequest () {
		return (_nowTask != null)?true:false;
	}
	
	public void request(NetTask task) {
		_aTask.Add(task);
		
		_checkExecTask();
	}
	
	/// <summary>
	/// Readable only inside this class; when true, a resource version change in a response halts
	/// processing and shows the update dialog.
	/// </summary>
	public bool		m_bCheckVersion { private get; set; }
	public void verifyCheckVersion() {
		if (_gameVersion != null) {
			_gameVersion.verifyResourceVersion();
		}
	}
	//--- internal methods -------------------------
	private void _checkExecTask() {
		if (_nowTask != null) {
			return;
		}
		while (_aTask.Count > 0) {
			_nowTask = AScomp.shift(_aTask) as NetTask;
			// While the error flag is set, tasks not marked m_bSendInError are released and
			// skipped, and the loop tries the next queued one.
			if (true == _bNetError && _nowTask.m_bSendInError == false) {
				_nowTask.release();
				_nowTask = null;
				continue;
			}
			if (_nowTask.m_bDispAccess) {
				NetAccessDisp.getInstance().show();
			}
			
			var protocolId = _nowTask.m_protocolId;
			var data = _oCash[protocolId] as NetCashData;
			
			// A cache hit is processed synchronously inside this call and flagged as cached so it
			// is not stored again.
			if (data != null && data.isValid()) {
				_procResult(data.m_res, true);
			} else{
				_nowTask.request(_onResult);
			}
			// Only one task starts per call; the next is started from _procResult once this one
			// finishes.
			break;
		}
	}
	
	private void _onResult(NetResult res) {
		_procResult(res, false);
	}
	
	private void _procResult(NetResult res, bool bCashedData) {
		//読み込み終了を知らせる
		if (_nowTask != null) {
			NetAccessDisp.getInstance().hide();
			
			var protocolId = _nowTask.m_protocolId;
			
			// Protocol 0 is never cached, and cached results are not re-stored, so their original
			// expiry holds.
			if (protocolId != 0 && bCashedData == false) {
				clearCash(protocolId);
				_oCash[protocolId] = new NetCashData(res, _nowTask.m_cashValidSec);
			}
			
			var b = _nowTask.receive(res);
			if (b == false) {
				//ネット通信エラー
				_bNetError = true;
				
				var bSendInError = _nowTask.m_bSendInError;
				_nowTask.release();
				_nowTask = null;
				if (bSendInError == false) {
					// No _checkExecTask follows, so queued tasks wait until the next request call.
					ProcessMain.getInstance().dispNetErrorDialog(res.protocolId, res.errorCode);
				}
				return;
			} else {
				if (res.data != null  && res.data.ContainsKey("version")) {
					_gameVersion.update(AScomp.toInt(res.data["version"]));
					if (m_bCheckVersion && _gameVersion.diffResourceVersion()) {
						_gameVersion.verifyResourceVersion();
						ProcessMain.getInstance().dispResourceVersionUpDialog();
						// _nowTask stays set here, so _checkExecTask returns early until restart
						// clears it.
						return;
					}
				}
			}
			
			_nowTask.callCbRecv(res);
			_nowTask.release();
			_nowTask = null;
			_checkExecTask();
		}
	}
	
	/// <summary>
	/// Keeps the first version seen as the base and the newest as latest, and reports a change only
	/// when the two-digit resource field differs.
	/// </summary>
	private class GameVersion {
		private enum _VERSION_INDEX {
			MAJOR,
			IOS,
			ANDROID,
			SERVER,
		};
		
		private int _baseVersion = -1;
		private int _latestVersion = -1;
		
		public GameVersion() {
		}
		
		public void update(int version) {
			if (_baseVersion == -1) {
				_baseVersion = version;
			}
			_latestVersion = version;
		}
		
		public bool diffResourceVersion() {
			return (_toResourceVersion(_baseVersion) == _toResourceVersion(_latestVersion)) ? false: true;
		}
		
		public void verifyResourceVersion() {
			_baseVersion = _latestVersion;
		}
		
		private int _toServerVersion(int version) {
			return toVersions(version)[(int)_VERSION_INDEX.SERVER];
		}
		private int _toResourceVersion(int version) {
			// The resource field is the ANDROID slot of the split version.
			return toVersions(version)[(int)_VERSION_INDEX.ANDROID];
		}
		private int _toMajorVersion(int version) {
			return toVersions(version)[(int)_VERSION_INDEX.MAJOR];
		}
		private int[] toVersions(int version) {
			// Zero-pads to 8 digits and cuts four 2-digit fields, e.g. 1020304 becomes "01020304",
			// giving major 1, ios 2, android 3, server 4.
			string verstr = string.Format("{0:D8}", version);
			var major = int.Parse(verstr.Substring(0, 2));
			var ios = int.Parse(verstr.Substring(2, 2));
			var android = int.Parse(verstr.Substring(4, 2));
			var server = int.Parse(verstr.Substring(6, 2));
			return new int[]{ major, ios, android, server, };
		}
	}
}
