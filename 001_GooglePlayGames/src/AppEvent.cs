// ************************************************************************ //
/// <summary>
/// イベントタイプ文字列(App系)
/// </summary>
// ************************************************************************ //

public class AppEvent : pumpkin.events.CEvent
{
//=========================================================================
// const
//=========================================================================

	public const string WND_START_OPEN			= "APPEVENT_WND_START_OPEN";
	/// <summary>
	/// The window open and close events come in start and end pairs, so a listener can react before
	/// or after a transition.
	/// </summary>
	public const string WND_END_OPEN			= "APPEVENT_WND_END_OPEN";

	public const string WND_START_CLOSE			= "APPEVENT_WND_START_CLOSE";
	public const string WND_END_CLOSE			= "APPEVENT_WND_END_CLOSE";
	
	/// <summary>
	/// No parameter is expected. Listeners tell sources apart by the event target, not by param.
	/// </summary>
	public const string END_ANIM				= "APPEVENT_END_ANIM";			// アニメ終了
	
	/// <summary>
	/// A drag is reported as a start and end pair. There is no per-move event here.
	/// </summary>
	public const string DRAG_START				= "APPEVENT_DRAG_START";		// ドラッグ開始
	public const string DRAG_END				= "APPEVENT_DRAG_END";			// ドラッグ終了
	
	public const string MESSAGE					= "APPEVENT_MESSAGE";

	public const string OPTION_WND_START_OPEN	= "APPEVENT_OPTION_WND_START_OPEN";
	public const string OPTION_WND_END_CLOSE	= "APPEVENT_OPTION_WND_END_CLOSE";
	public const string BATTLE_OPTION_WND_START_OPEN	= "APPEVENT_BATTLE_OPTION_WND_START_OPEN";
	public const string BATTLE_OPTION_WND_END_CLOSE	= "APPEVENT_BATTLE_OPTION_WND_END_CLOSE";
	
	// The same types under their full names.
	public const string APPEVENT_DRAG_START						= DRAG_START;
	/// <summary>
	/// These aliases are const copies of the short names and hold the same strings, so listeners
	/// registered under either name receive the same events.
	/// </summary>
	public const string APPEVENT_DRAG_END						= DRAG_END;
	public const string APPEVENT_MESSAGE						= MESSAGE;
	public const string APPEVENT_OPTION_WND_START_OPEN			= OPTION_WND_START_OPEN;
	public const string APPEVENT_OPTION_WND_END_CLOSE			= OPTION_WND_END_CLOSE;
	public const string APPEVENT_BATTLE_OPTION_WND_START_OPEN	= BATTLE_OPTION_WND_START_OPEN;
	public const string APPEVENT_BATTLE_OPTION_WND_END_CLOSE	= BATTLE_OPTION_WND_END_CLOSE;
	
	/// <summary>
	/// This pair follows the same start-open and end-close pattern as the option windows.
	/// </summary>
	public const string DQTWITTER_WND_START_OPEN = "APPEVENT_DQTWITTER_WND_START_OPEN";
	public const string DQTWITTER_WND_END_CLOSE = "APPEVENT_DQTWITTER_WND_END_CLOSE";
	
	public const string DECIDE_USE_ITEM			= "APPEVENT_DECIDE_USE_ITEM";
	/// <summary>
	/// Item use works in two steps: changes to the count are announced separately from the final
	/// decision, and param carries the data.
	/// </summary>
	public const string CHANGE_NUM_USE_ITEM		= "APPEVENT_CHANGE_NUM_USE_ITEM";
	public const string CHANGE_SELECT_PROF_MONS = "APPEVENT_CHANGE_SELECT_PROF_MONS";
	public const string CHANGE_MONS_STRATEGY	= "APPEVENT_CHANGE_MONS_STRATEGY";
	public const string CHANGE_MONS_SKILL_PERMIT = "APPEVENT_CHANGE_MONS_SKILL_PERMIT";
	/// <summary>
	/// The name is spelled GORUP in both the identifier and the string value, so match it exactly
	/// when listening.
	/// </summary>
	public const string DECIDE_SKILL_GORUP		= "APPEVENT_DECIDE_SKILL_GORUP";
	
	public const string MONS_LIST_OPEN_MENU		= "APPEVENT_MONS_LIST_OPEN_MENU";
	public const string MONS_LIST_CLOSE_MENU	= "APPEVENT_MONS_LIST_CLOSE_MENU";
	public const string MONS_LIST_CHANGE_SORT	= "APPEVENT_MONS_LIST_CHANGE_SORT";
	
	public const string CHANGE_GOLD = "APPEVENT_CHANGE_GOLD";
	
	/// <summary>
	/// The string is "APPEVENT_OPEN_GOLD", without AREAMAP, so always use the constant rather than
	/// building the string from the field name.
	/// </summary>
	public const string AREAMAP_OPEN_GOLD = "APPEVENT_OPEN_GOLD";
	public const string AREAMAP_CLOSE_GOLD = "APPEVENT_CLOSE_GOLD";
	
	public const string SHOP_OPEN = "APPEVENT_SHOP_OPEN";
	public const string SHOP_CLOSE = "APPEVENT_SHOP_CLOSE";
	
	public const string EXTEND_EQUIP_MAX = "APPEVENT_EXTEND_EQUIP_MAX";
	public const string EXTEND_FARM_MAX = "APPEVENT_EXTEND_FARM_MAX";
	
	public const string RECOVER_STAMINA = "APPEVENT_RECOVER_STAMINA";
	public const string EXPEDITION_COUPON = "APPEVENT_EXPEDITION_COUPON";
	public const string GEMSHOP_CLOSE = "APPEVENT_GEMSHOP_CLOSE";
	
	
//=========================================================================
// var
//=========================================================================

	private object _param;


//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public AppEvent(string type, object param = null) : base(type)
	{
		// param may be null when omitted, and listeners must cast it to whatever type the sender
		// used.
		_param = param;
	}

//-------------------------------------------------------------------------
/// <summary>
/// パラメータ取得
/// </summary>
// ---------------------------------------------------------------------
	public object	param		{ get { return _param; } }
}
