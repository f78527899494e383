// ************************************************************************ //
/// <summary>
/// イベント(バトル系)
/// </summary>
// ************************************************************************ //

public class BattleEvent : pumpkin.events.CEvent
{
//=========================================================================
// const
//=========================================================================

	public const string BATEVENT_DIRECT_PAUSE = "BATEVENT_DIRECT_PAUSE";
	/// <summary>
	/// Direct events cover pause, end and colour change, and each one is a separate string type.
	/// </summary>
	public const string BATEVENT_DIRECT_END = "BATEVENT_DIRECT_END";
	public const string BATEVENT_DIRECT_COLOR_TRANS = "BATEVENT_DIRECT_COLOR_TRANS";
	
	/// <summary>
	/// A fade runs as start, fade in, fade-in end, then end, and may be cut short by cancel.
	/// </summary>
	public const string BATEVENT_EFFECT_FADE_START = "BATEVENT_EFFECT_FADE_START";
	public const string BATEVENT_EFFECT_FADE_IN_END = "BATEVENT_EFFECT_FADE_IN_END";
	public const string BATEVENT_EFFECT_FADE_IN = "BATEVENT_EFFECT_FADE_IN";
	public const string BATEVENT_EFFECT_FADE_END = "BATEVENT_EFFECT_FADE_END";
	public const string BATEVENT_EFFECT_FADE_CANCEL = "BATEVENT_EFFECT_FADE_CANCEL";
	
	/// <summary>
	/// Action events bracket an effect's action with a start and an end.
	/// </summary>
	public const string BATEVENT_EFFECT_ACTION_START = "BATEVENT_EFFECT_ACTION_START";
	public const string BATEVENT_EFFECT_ACTION_END = "BATEVENT_EFFECT_ACTION_END";
	
	public const string BATEVENT_CARRIAGE_DAMAGE = "BATEVENT_CARRIAGE_DAMAGE";
	
	public const string BATEVENT_ITEM_GET = "BATEVENT_ITEM_GET";
	
	public const string BATEVENT_MONSTER_ITEM_DROP = "BATEVENT_MONSTER_ITEM_DROP";
	/// <summary>
	/// Critical death has its own type, separate from plain death, so a listener may need to
	/// subscribe to both.
	/// </summary>
	public const string BATEVENT_MONSTER_DEAD = "BATEVENT_MONSTER_DEAD";
	public const string BATEVENT_MONSTER_CRITICAL = "BATEVENT_MONSTER_CRITICAL";
	public const string BATEVENT_MONSTER_CRITICAL_DEAD = "BATEVENT_MONSTER_CRITICAL_DEAD";
	public const string BATEVENT_MONSTER_LANDING_END = "BATEVENT_MONSTER_LANDING_END";
	
	/// <summary>
	/// A pre-hit can be cancelled, and the hit is then followed by a hit-end event.
	/// </summary>
	public const string BATEVENT_SKILL_PRE_HIT = "BATEVENT_SKILL_PRE_HIT";
	public const string BATEVENT_SKILL_PRE_HIT_CANCEL = "BATEVENT_SKILL_PRE_HIT_CANCEL";
	public const string BATEVENT_SKILL_HIT_END = "BATEVENT_SKILL_HIT_END";
	
	public const string BATEVENT_SET_BACK_COLOR = "BATEVENT_SET_BACK_COLOR";
	
	public const string BATEVENT_INSTANT_PAUSE = "BATEVENT_INSTANT_PAUSE";
	
	/// <summary>
	/// The string is "BATEVENT_HOMETE", without MONSTER, unlike the field name, so listeners must
	/// use the constant.
	/// </summary>
	public const string BATEVENT_MONSTER_HOMETE			= "BATEVENT_HOMETE";
	public const string BATEVENT_CALL_MONSTER			= "BATEVENT_CALL_MONSTER";
	public const string BATEVENT_SPLIT_MONSTER			= "BATEVENT_SPLIT_MONSTER";
	public const string BATEVENT_RETURN_EXCLUDE			= "BATEVENT_RETURN_EXCLUDE";
	public const string BATEVENT_MONSTER_DAMAGE 		= "BATEVENT_MONSTER_DAMAGE";
	/// <summary>
	/// Both REVIVE and REVIVAL hold "BATEVENT_MONSTER_REVIVAL", so either name matches the same
	/// events.
	/// </summary>
	public const string BATEVENT_MONSTER_REVIVE 		= "BATEVENT_MONSTER_REVIVAL";
	public const string BATEVENT_MONSTER_REVIVAL		= BATEVENT_MONSTER_REVIVE;
	public const string BATEVENT_APPEAR_TREASURE_MONSTER		= "BATEVENT_APPEAR_TREASURE_MONSTER";
	
//=========================================================================
// var
//=========================================================================

	private object _param;
	/// <summary>
	/// A second payload, so events can carry two values without packing them into one object.
	/// </summary>
	private object _paramSub;


//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public BattleEvent(string type, object param = null, object paramSub = null) : base(type)
	{
		// Both payloads are stored as given and may be null. Listeners cast them to the types the
		// sender used.
		_param = param;
		_paramSub = paramSub;
	}

//-------------------------------------------------------------------------
/// <summary>
/// パラメータ取得
/// </summary>
// ---------------------------------------------------------------------
	public object			param	{ get { return _param; } }

//-------------------------------------------------------------------------
/// <summary>
/// パラメータ取得
/// </summary>
// ---------------------------------------------------------------------
	public object			paramSub	{ get { return _paramSub; } }
}
