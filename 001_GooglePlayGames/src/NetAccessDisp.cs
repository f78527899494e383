/// <summary>
/// Single lazily created instance whose show and hide only forward to LoadingDisp's wait indicator,
/// keeping no state of its own.
/// </summary>
public class NetAccessDisp {
	private NetAccessDisp() {
		}

	private static NetAccessDisp _inscance = null;
	public static NetAccessDisp getInstance() {
		if (_inscance == null) {
			_inscance = new NetAccessDisp();
		}
		return _inscance;
	}
	
	public void show() {
		LoadingDisp.getInstance().showWait();
	}
	
	public void hide() {
		LoadingDisp.getInstance().hideWait();
	}
}
