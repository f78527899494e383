/*
 * Sends one HTTP request: POST with the data string as JSON bytes when data is given, otherwise
 * GET, through a loader or stream object picked by _connectorType, with a one-shot timeout timer.
 * On completion the raw bytes are wrapped in a NetResult under data["result"]. On IO error,
 * security error or timeout, the timer and listeners are torn down and the retry callback may
 * restart the same request or finish with an error result. The caller passes its ResultCallback
 * through send.
 */
using System.Collections;
using pumpkin.events;
using pumpkin.net;

//網羅的なクラス
//リトライや、タイムスタンプといった、基本的な処理はすべてここで行われるようにする
public class NetRequest  {
	public delegate void ResultCallback(NetRequest sender, NetResult res);

	private const int _NUM_TIMEOUT_RETRY = 3;
	private const int _RECV_HEADER_SIZE = 8;	//上限(4Byte)＋保持番号(4Byte)
	
	private string			_url;
	private string			_data;
	private NetSender.EndCallback _cbEnd;
	private NetSender.RetryCallback _cbRetry;
	private URLStreamArk	_stream;
	private URLLoaderArk	_loader;
	private TimerEvent		_timer;
	private ResultCallback	_cbResult;
	private int _errorCode;
	
	public NetRequest(string url, string data, NetSender.EndCallback cbEnd, NetSender.RetryCallback cbRetry) {
		_url = url;
		_data = data;
		_cbEnd = cbEnd;
		_cbRetry = cbRetry;
		_errorCode = 0;
		_stream = null;
		_loader = null;
		}
	
	/// <summary>
	/// A value of 1 selects the loader path; any other value selects the stream path.
	/// </summary>
	private static int _connectorType = 1;
		
	public void release() {
		_releaseStream();
		_data = null;
		_cbEnd = null;
		_cbRetry = null;
		_cbResult = null;
	}
	
	public string	url {
		get { return _url; }
	}
	
	public NetSender.EndCallback cbEnd {
		get { return _cbEnd; }
	}
	
	public void send(ResultCallback cbResult) {
		_cbResult = cbResult;
		
		_startStream();
	}
	
	// ストリームを開始
	private void _startStream() {
		var req = new URLRequestArk(_url);
		if (_data != null) {
			req.contentType = "application/json";
			req.method = URLRequestMethod.POST;
			
			var bytes = new ByteArray();
			bytes.endian = "bigEndian";
			bytes.writeUTFBytes(_data);
			req.data = bytes;
		} else {
			req.method = URLRequestMethod.GET;
		}
		
		var md = ASutil.GetMainDriver();
		if (md != null) {
			// One-shot timer from the NetManager timeout; with no main driver no timeout is
			// scheduled.
			_timer = md.SetTimerEvent(_onTimerEvent, NetManager.getInstance().m_netTimeOutMiliSec, 1);
		}
		
		switch (_connectorType) {
		case 1:
			_loader = new URLLoaderArk();
			_loader.dataFormat = "binary";
			_loader.addEventListener(CEvent.COMPLETE, _onComplete);
			_loader.addEventListener(IOErrorEvent.IO_ERROR, _onIOError);
			_loader.addEventListener("securityError", _onSecurityError);
			_loader.load(req);
			break;
		default:
			_stream = new URLStreamArk();
			_stream.addEventListener(CEvent.COMPLETE, _onComplete);
			_stream.addEventListener(IOErrorEvent.IO_ERROR, _onIOError);
			_stream.addEventListener("securityError", _onSecurityError);
			_stream.load(req);
			break;
		}
	}
	
	/// <summary>
	/// Every completion and error path calls this first, so the timer and listeners cannot deliver
	/// a second outcome for the same attempt.
	/// </summary>
	private void _releaseStream() {
		if (_timer != null) {
			var md = ASutil.GetMainDriver();
			if (md != null) {
				md.RemoveTimerEvent(_timer);
			}
			_timer = null;
		}
		
		if (_stream != null) {
			_stream.removeEventListener(CEvent.COMPLETE, _onComplete);
			_stream.removeEventListener(IOErrorEvent.IO_ERROR, _onIOError);
			_stream.removeEventListener("securityError", _onSecurityError);
			_stream = null;
		}
		
		if (_loader != null) {
			_loader.removeEventListener(CEvent.COMPLETE, _onComplete);
			_loader.removeEventListener(IOErrorEvent.IO_ERROR, _onIOError);
			_loader.removeEventListener("securityError", _onSecurityError);
			_loader = null;
		}
	}
	
	////---------------------------------------
	//// イベント処理
	////---------------------------------------
	//通信に成功した時呼ばれるコールバック
	//ここで終わるわけではないので、処理をきっちり書く
	private void _onComplete(CEvent cevent) {
		var res = new NetResult();
		//netresultの値を代入しておく
		//受信した値を、そのnetresultの値きにキーとして入れる
		//data["result"]にArrayを入れる
		var dat = new ByteArray();
		
		
		switch (_connectorType) {
		case 1:
			dat.Set(_loader.data as byte[]);
			break;
		default:
			// The stream path copies all bytes available at completion.
			_stream.readBytes(dat, 0, _stream.bytesAvailable);
			break;
		}
		
		res.data = new Hashtable();
		res.data["result"] = dat;
		
		_releaseStream();
		_cbResult(this, res);
		}
	
	//IOErrorだった時に反応して呼ばれる
	private void _onIOError(CEvent cevent) {
		_releaseStream();
		
		// Error codes: 1003 for IO errors, 1002 for security errors and 1004 for timeouts, passed
		// to the caller in NetResult.errorCode.
		var errorCode = 1003;
		_checkRetry(errorCode);
	}
	
	//Securityエラーした時の処理を書く
	private void _onSecurityError(CEvent cevent)    {
		_releaseStream();
		
		var errorCode = 1002;
		_checkRetry(errorCode);
	}
	
	//通信がタイムアウトにより切断された時に呼ばれるコールバック
	private void _onTimerEvent() {
		_releaseStream();
		
		// With _errorCode at 0, as the constructor sets it, a timeout reports 1004.
		var errorCode = (_errorCode == 0)? 1004: _errorCode;
		_checkRetry(errorCode);
	}
	
	/// <summary>
	/// The retry callback gets two actions: one restarts the request, the other delivers a
	/// NetResult with protocolId 0 and the error code; with no retry callback the error result is
	/// delivered at once.
	/// </summary>
	private void _checkRetry(int errorCode) {
		if (_cbRetry != null) {
			_cbRetry(
				delegate() {
					_doRetry(false, errorCode);
				},
				delegate() {
					_cbResult(this, new NetResult(0, errorCode));
				}
			);
		} else {
			_cbResult(this, new NetResult(0, errorCode));
		}
	}

	private void _doRetry(bool bIncCount, int errorCode) {
		// Resends the same url and data with a fresh timer and new listeners.
		_startStream();
	}
}
