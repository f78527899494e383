/// <summary>
/// Read-only key, priority and position record; the constructor asserts pos is non-null, and pos is
/// copied through clone both when stored and on each m_pos read.
/// </summary>
public class TargetCursorPointedInfo  {
	protected object	_key;
	protected int		_priority;
	protected AsPoint	_pos;
	
	public TargetCursorPointedInfo(object key, int priority, AsPoint pos) {
		DebugUtil.assert(null != pos, "TargetCursorPointedInfo.as:14");
		_key = key;
		_priority = priority;
		_pos = pos.clone();
	}
//--- properties -------------------------------
	public object		m_key { get { return _key; } }
	public int			m_priority { get { return _priority; } }
	public AsPoint		m_pos { get { return _pos.clone(); } }
}
