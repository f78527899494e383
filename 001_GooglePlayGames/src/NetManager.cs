/*
 * Singleton holding connection settings and session state: URLs read from Preference config,
 * session ids, tokens, a 32-bit crypt key and a per-request continuity counter. sendProtocol and
 * sendRequest build a NetSender or NetRequest and route its result through a private callback that
 * calls the caller's end callback and then releases the sender. createParam and setReloadParam
 * stamp request tables with the counter, so each createParam call uses up one counter value.
 * initialize should run before createParam so device type and version are filled, and restart
 * resets the key and counter and clears cookies.
 */
using System;
using System.Collections;

//通信管理
public class NetManager  {
	private string		_gatewayUrl;
	private string		_guideUrl;
	private string		_nativeSessionCreateUrl;
	private string 		_netUserId;
	private uint		_sessionId;
	private string		_nativeToken;
	private string		_nativeSessionId;
	private string		_sharedSecurityKey;
	public const uint FIXED_CODE = 0x6A5EBA11;
	/// <summary>
	/// uint.MaxValue marks the key as never set; initialize installs the initial key only in that
	/// case, so a key set earlier survives initialize.
	/// </summary>
	private uint		_cryptkey32 = uint.MaxValue;
	private const uint _INITIAL_CRYPT_KEY = 0x3273;
	private const int _MAX_RELOAD_ERROR_CODE = 10;
	private int			_deviceType;
	private string		_serverVersion;
	private int			_continuityCounter;
	
	private NetManager() {
		// 30000 ms default, read by NetRequest when it schedules its timeout timer.
		m_netTimeOutMiliSec = 30 * 1000;
	}

	private static NetManager _inscance = null;
	public static NetManager getInstance() {
		if (_inscance == null) {
			_inscance = new NetManager();
		}
		return _inscance;
	}
	
	public uint		m_cryptkey32 {
		get { return _cryptkey32; }
	}
	
	public string	gatewayUrl {
		get { return _gatewayUrl; }
	}
	
	public string	guideUrl {
		get { return _guideUrl; }
	}
	
	public string	nativeSessionCreateUrl {
		get { return _nativeSessionCreateUrl; }
	}
	
	public void setNetUserId(string id) {
		_netUserId = id;
	}
	
	public uint		m_sessionId {
		get { return _sessionId; }
	}
	
	public string	m_nativeToken {
		get { return _nativeToken; }
		set { _nativeToken = value; }
	}
	
	public string	m_sharedSecurityKey {
		get { return _sharedSecurityKey; }
	}
	
	public string	m_nativeSessionId {
		get { return _nativeSessionId; }
	}
	
	/// <summary>
	/// restart sets this to true.
	/// </summary>
	public bool		m_bNeedPrelogin { get; set; }
		
	public void restart() {
		setCryptKey(_INITIAL_CRYPT_KEY);
		_continuityCounter = 0;
		Cookie.Clear();
		m_bNeedPrelogin = true;
	}
	
	public void initialize() {
		_guideUrl = Preference.getInstance().getConfigValue("guideurl") as string;
		_gatewayUrl = Preference.getInstance().getConfigValue("gateway") as string;
		_nativeSessionCreateUrl = Preference.getInstance().getConfigValue("bridgeNativeSessionCreate") as string;
		
		if (_cryptkey32 == uint.MaxValue) {
			setCryptKey(_INITIAL_CRYPT_KEY);
		}
		_sessionId = 0;
		_nativeSessionId = String.Empty;
		
		_serverVersion = Preference.getInstance().getConfigValue("version") as string;
		_deviceType = AScomp.toInt(Preference.getInstance().m_deviceType);
		_continuityCounter = 0;
	}
	
	public void setCryptKey(uint key) {
		_cryptkey32 = key;
	}
	
	public void setGatewayUrl(string val) {
		_gatewayUrl = val;
	}
	
	public void setNativeSessionCreateUrl(string val) {
		_nativeSessionCreateUrl = val;
	}
	
	public void setSessionId(uint val) {
		_sessionId = val;
	}
	
	public void setNativeToken(string val) {
		_nativeToken = val;
	}
	
	public void setSharedSecurityKey(string val) {
		_sharedSecurityKey = val;
	}
	
	public void setNativeSessionId(string val) {
		_nativeSessionId = val;
	}
		
	public void sendProtocol(int id, object param, NetSender.EndCallback cbEnd, NetSender.RetryCallback cbRetry) {
		var sender = new NetSender(id, param, cbEnd, cbRetry);
		sender.send(_cbResult);
	}
	
	public void sendRequest(string url, string data, NetSender.EndCallback cbEnd, NetSender.RetryCallback cbRetry) {
		var nr = new NetRequest(url, data, cbEnd, cbRetry);
		nr.send(_cbResultNR);
	}
	
	public Hashtable createParam() {
		var param = new Hashtable();
		if (_netUserId != null) {
			param["userId"] = _netUserId;
		}
		param["deviceType"] = _deviceType;
		param["version"] = _serverVersion;
		param["protocolId"] = 0;
		// Incremented before it is written, so the first table built after initialize or restart
		// carries 1.
		++_continuityCounter;
		param["continuityCounter"] = _continuityCounter;
		
		return param;
	}
	
	/// <summary>
	/// With bIncCount the table gets a new counter value; errorCode is always appended to
	/// aRetryInfo, keeping only the newest 10, e.g. adding an 11th code makes RemoveRange(0, 1)
	/// drop the oldest.
	/// </summary>
	public void setReloadParam(Hashtable param, bool bIncCount, int errorCode) {
		if (bIncCount) {
			++_continuityCounter;
			param["continuityCounter"] = _continuityCounter;
		}
		
		if (param["aRetryInfo"] == null) {
			param["aRetryInfo"] = new ArrayList();
		}
		
		var aInfo = param["aRetryInfo"] as ArrayList;
		aInfo.Add(errorCode);
		
		var aInfo2 = param["aRetryInfo"] as ArrayList;
		if (_MAX_RELOAD_ERROR_CODE < aInfo2.Count) {
			aInfo2.RemoveRange(0, aInfo2.Count - _MAX_RELOAD_ERROR_CODE);
		}
	}
	
	public int		m_netTimeOutMiliSec { get; set; }
//--- internal methods -------------------------
	private ArrayList _makeCryptkey(string s) {
		var asc = 0;
		var key = new ArrayList();
		var keyidx = 0;
		var buf = 0;
		
		for (var idx = 0; idx < s.Length; ++idx) {
			var src = AScomp.charAt(s, idx);
			var chr = ASutil.BaseNToInt(src, 36);
			buf = (buf << 6) + chr;
			asc += 6;
			if (asc >= 8) {
				asc -= 8;
				key.Insert(keyidx++, (buf >> asc) & 255);
			}
		}
		return key;
	}
	
	/// <summary>
	/// Reads at most the first 8 characters as hex digits, shifting 4 bits per digit, so "1A2B"
	/// gives 0x1A2B; a null string gives 0.
	/// </summary>
	private uint _makeCryptkey32(string s) {
		uint key = 0;
		if (s != null) {
			var len = ZnUtils.min(s.Length, 8);
			for (var idx = 0; idx < len; ++idx) {
				var src = AScomp.charAt(s, idx);
				var chr = AScomp.toUint(ASutil.BaseNToInt(src, 16));
				// The mask keeps only the low 4 bits of each parsed digit.
				key = ((key << 4) + (chr & 0x0f));
			}
		}
		return key;
	}
	
	private void _cbResult(NetSender sender, NetResult res) {
		// The end callback must run before release, because release on the request side nulls
		// cbEnd.
		sender.cbEnd(res);
		sender.release();
	}
	
	private void _cbResultNR(NetRequest sender, NetResult res) {
		sender.cbEnd(res);
		sender.release();
	}
}
