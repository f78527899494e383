/*
 * Data holders for select-style buttons: a base with a label, a check flag and an optional child
 * window, plus subclasses that carry a filter function, an int callback with its select id, or a
 * sort callback. A child window groups a list of these buttons with a position and a sort-order
 * flag. None of these types create display objects or invoke the callbacks they hold.
 */
using System.Collections.Generic;
using pumpkin.display;
//ボタンにもたせたleft右クリック（onMouse）でファンクションを呼ぶためのデータコンテナ
public class WindowSelectButtonBase {
	protected string _label;
	protected bool _bCheck;
	protected WindowSelectChildWindow _childWindow;
	
	public WindowSelectButtonBase(string label, WindowSelectChildWindow childWindow=null) {
		_label = label;
		_childWindow = childWindow;
		_bCheck = false;
	}

	public string m_label {
		get {
			return _label;
		}
	}

	public bool m_bCheck {
		get {
			return _bCheck;
		}
		set {
			_bCheck = value;
		}
	}

	public WindowSelectChildWindow m_childWindow {
		get {
			return _childWindow;
		}
	}
}

public class WindowSelectButtonFilter : WindowSelectButtonBase {
	
	protected AScomp.filterFunc _cbFilter;
	public WindowSelectButtonFilter(string label, AScomp.filterFunc cbFilter, WindowSelectChildWindow childWindow=null) : base(label,childWindow) {
		_cbFilter = cbFilter;
	}
	
	public AScomp.filterFunc m_cbFilter {
		get {
			return _cbFilter;
		}
	}
}
public class WindowSelectButtonSelect : WindowSelectButtonBase {
	
	protected int _selectId;
	protected ZnCallback.IntCallback _cbSelect;
	public WindowSelectButtonSelect(string label, ZnCallback.IntCallback cbInt,int selectId, WindowSelectChildWindow childWindow=null) : base(label,childWindow) {
		_cbSelect = cbInt;
		_selectId = selectId;
	}
	
	public int m_selectId {
		get {
			return _selectId;
		}
	}
	public ZnCallback.IntCallback m_cbSelect {
		get {
			return _cbSelect;
		}
	}
}

public class WindowSelectButtonSort : WindowSelectButtonBase {
	protected ZnCallback.SortCallback _cbSort;
	public WindowSelectButtonSort(string label, ZnCallback.SortCallback cbSort, WindowSelectChildWindow childWindow=null) : base(label,childWindow) {
		_cbSort = cbSort;
	}
	
	public ZnCallback.SortCallback m_cbSort {
		get {
			return _cbSort;
		}
	}

}
public class WindowSelectChildWindow {

	protected AsPoint _pos;
	protected bool _bSetPos;
	protected bool _bSortOrder;
	protected List<WindowSelectButtonBase> _aButtonItem;
	
	/// <summary>
	/// The button list is copied into a new List, so later adds or removals on the caller's list do
	/// not change this window's buttons; the button objects themselves are shared.
	/// </summary>
	public WindowSelectChildWindow(List<WindowSelectButtonBase> item, bool bSortOrder = false) {
		_pos = new AsPoint();
		_aButtonItem = new List<WindowSelectButtonBase>(item);
		_bSortOrder = bSortOrder;
	}

	public AsPoint m_pos {
		get {
			return _pos;
		}
		// Assigning a position sets m_bSetPos, which stays false until then, so readers can tell a
		// chosen position from the default point.
		set {
			_pos = value.clone();
			_bSetPos = true;
		}
	}
	public bool m_bSetPos {
		get {
			return _bSetPos;
		}
	}
	public bool m_bSortOrder {
		get {
			return _bSortOrder;
		}
	}
	public List<WindowSelectButtonBase> m_aButtonItem {
		get {
			return _aButtonItem;
		}
	}

}
