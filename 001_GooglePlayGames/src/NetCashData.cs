/// <summary>
/// Holds a cloned NetResult with an expiry epoch: a negative validSec means it never expires, and
/// every read of m_res hands out a fresh clone rather than the stored object.
/// </summary>
public class NetCashData {
	private NetResult	_res;
	private int			_cachEndEpoch;
	
	public NetCashData(NetResult res, int validSec) {
		_res = res.clone();
		
		if (validSec >= 0) {
			var epoch = ProfileSystem.getInstance().getNowEpochTime();
			_cachEndEpoch = epoch + validSec;
		} else {
			_cachEndEpoch = -1;
		}
	}
	
	public void release() {
		_res = null;
	}
	
	public NetResult m_res {
		get { return _res.clone(); }
	}
	
	public bool isValid() {
		if (_cachEndEpoch == -1) {
			return true;
		}
		var epoch = ProfileSystem.getInstance().getNowEpochTime();
		return _cachEndEpoch > epoch;
	}
}
