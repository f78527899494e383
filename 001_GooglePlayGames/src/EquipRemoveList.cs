/*
 * Shows a yes/no window listing equipment by unique id, driven by a phase machine that the owner
 * advances by calling control() each frame. The first phase starts loading the resource and polls
 * until it is ready. It then builds the list clip, the scroll of rows and the window, and moves to
 * an idle wait phase. Closing the window releases it and sets m_bEnd for the owner to poll.
 */
using pumpkin.display;

public class EquipRemoveList
{
	private int _phase;
	
	private WindowYesNoWindow _window;
	private MovieClip _mc;
	private int[] _aEquipUniqueId;
	private EquipRemoveScroll _scroll;

	public const string RESOURCE_PATH = "UserInterface/UI_EquipRemoveList.swf";
	private const int _PHASE_RESOURCE_LOAD = 1;
	private const int _PHASE_WAIT = 2;
	
	
	public EquipRemoveList (DisplayObjectContainer parent, int[] aEquipUniqueId)
	{
		_bEnd = false;
		// The ids are copied, so changes the caller makes to its array later do not affect the
		// list that is built after loading.
		_aEquipUniqueId = (int[])aEquipUniqueId.Clone ();
		_setPhase (_PHASE_RESOURCE_LOAD);
	}
	
	private bool _bEnd;
	
	public bool m_bEnd {
		get {
			return _bEnd;
		}
	}
	
	public void release ()
	{
		if (_scroll != null) {
			_scroll.release ();
		}
		
		_scroll = null;
		
		if (_window != null) {
			_window.release ();
		}
		
		_window = null;
		
		if (_mc != null && _mc.parent != null) {
			_mc.parent.removeChild (_mc);
		}
		
		_mc = null;
	}
	
	/// <summary>
	/// Setting a phase runs its entry action at once; the constructor relies on this to start
	/// loading.
	/// </summary>
	private void _setPhase (int phase)
	{
		_phase = phase;
		
		switch (_phase) {
		case _PHASE_RESOURCE_LOAD:
			_phaseResourceLoad ();
			break;
			
		case _PHASE_WAIT:
			_phaseWait ();
			break;
		}
	}
	
	public void control ()
	{
		switch (_phase) {
		case _PHASE_RESOURCE_LOAD:
			_controlResourceLoad ();
			break;
			
		case _PHASE_WAIT:
			_controlWait ();
			break;
		}

		// The window and the scroll exist only after loading, so both are null-checked and skipped
		// until then.
		if (_window != null) {
			_window.control ();
		}

		
		if (_scroll != null) {
			_scroll.control ();
		}
	}

	private void _cbClose (WindowYesNoWindow wnd)
	{
		// The window is released and cleared here, so a later release() finds it null and skips
		// it.
		_window.release ();
		_window = null;
		_bEnd = true;
	}
	
	private void _phaseResourceLoad ()
	{
		ResourceManager.getInstance ().load (RESOURCE_PATH);
	}
	
	private void _controlResourceLoad ()
	{
		// Polls every frame until loaded. The check passes RESOURCE_PATH.
		if (!ResourceManager.getInstance ().isLoaded (RESOURCE_PATH)) {
			return;
		}

		_mc = ResourceManager.getInstance ().createResource ("EquipRemoveListMc", RESOURCE_PATH);
		TextControl.setIdText (_mc.getChildByTree ("titleMc.textDt"), 2054);
		TextControl.setIdText (_mc.getChildByTree ("textMc.textDt"), 2055);


		_scroll = new EquipRemoveScroll (_mc.getChildByName ("listMc") as DisplayObjectContainer, _aEquipUniqueId);

		var prop = new WindowYesNoWindowConfig ();
		prop.addCloseButton (10);
		prop.addClosedCallback (_cbClose);
		prop.addImage (_mc);

		_window = new WindowYesNoWindow (prop);		

		_setPhase (_PHASE_WAIT);
	}
	
	private void _phaseWait ()
	{
		
	}
	
	private void _controlWait ()
	{
		
	}
}
