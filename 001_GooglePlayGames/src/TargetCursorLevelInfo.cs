/*
 * Keeps cursor state flags plus a list of pointed infos ordered by descending priority;
 * m_pointedPos gives the first entry's position, or null when the list is empty. Entries are
 * matched by key identity and runtime type.
 */
using System.Collections;

public class TargetCursorLevelInfo  {
	public bool			m_bCatchStandby;
	public ItemSpec		m_itemSpec;
	public bool			m_bOnButton;
	public IPickupObject m_pickupObject;
	public bool			m_bLook;
	public bool			m_bVisible;
	
	protected ArrayList _aPointedInfo;
	
	public TargetCursorLevelInfo() {
		_aPointedInfo = new ArrayList();
		m_bVisible = true;
	}
	
	public AsPoint	m_pointedPos {
		get { return _aPointedInfo.Count > 0 ? (_aPointedInfo[0] as TargetCursorPointedInfo).m_pos : null; }
	}
	
	public void clearPointedInfo() {
		_aPointedInfo.Clear();
	}
	
	/// <summary>
	/// An entry with the same key and priority is replaced in place; otherwise it is removed and
	/// the new one is inserted before the first entry of equal or lower priority, so [5,3] plus a
	/// new 3 gives [5, new 3, old 3].
	/// </summary>
	public void addPointedInfo(TargetCursorPointedInfo info) {
		var num = _aPointedInfo.Count;
		
		// 同じキーが有れば削除する。同じ優先度なら、そこに挿入する。
		var pos = _findPointedInfoIdx(info.m_key);
		if (pos >= 0) {
			var minfo = _aPointedInfo[pos] as TargetCursorPointedInfo;
			_aPointedInfo.RemoveAt(pos);
			if (minfo.m_priority == info.m_priority) {
				_aPointedInfo.Insert(pos, info);
				return;
			}
		}
		
		// 同じ優先度がなければ、優先度順に挿入する
		pos = 0;
		num = _aPointedInfo.Count;
		for (;pos < num; pos++) {
			var minfo = _aPointedInfo[pos] as TargetCursorPointedInfo;
			if (info.m_priority >= minfo.m_priority) {
				_aPointedInfo.Insert(pos, info);
				return;
			}
		}
		
		_aPointedInfo.Add(info);
	}
	
	public void removePointedInfo(object key) {
		var pos = _findPointedInfoIdx(key);
		if (pos >= 0) {
			_aPointedInfo.RemoveAt(pos);
		}
	}
	
	protected int _findPointedInfoIdx(object key) {
		var num = _aPointedInfo.Count;
		// A null key throws here.
		var typeSrc = key.GetType();
		for (var idx = 0; idx < num; ++idx) {
			var minfo = _aPointedInfo[idx] as TargetCursorPointedInfo;
			var typeDst = minfo.m_key.GetType();
			// == on object compares references, and the runtime types must also match.
			if (minfo.m_key == key && typeDst == typeSrc) {
				return idx;
			}
		}
		return -1;
	}
}
