/// <summary>
/// Layer tables for different screens: each class names indices into the layer list that
/// PriorityBase builds from the count passed to its constructor. PriorityQuest and PriorityScout
/// nest a second PriorityBase inside one outer layer. They also override getPriorityMc so callers
/// use a single index space, with small indices going to the inner table and the rest shifted onto
/// the outer one. PriorityMain also passes some layers to _mouseCheckOff and publishes its loading
/// layer through AsMain.
/// </summary>
public class PriorityExpedition : PriorityBase {
	public static int PRIO_BG					   = 0; 
	public static int PRIO_MAIN					   = 1; 
	public static int PRIO_SIGNBOARD			   = 2; 
	public static int PRIO_STATUS_BAR			   = 3; 
	public static int PRIO_FADE					   = 4; 
	public static int PRIO_POPUP				   = 5; 
	/// <summary>
	/// Number of layers above, passed to the base constructor.
	/// </summary>
	public static int PRIO_NUM					   = 6; 
		
	public PriorityExpedition() : base(PRIO_NUM )
	{
	}
}

public class PriorityHomeMenu : PriorityBase {
    public static int PRIO_BG_BACK                = 0;
    public static int PRIO_STATUSBAR              = 1; 
    public static int PRIO_MESSAGE_WINDOW         = 2; 
    public static int PRIO_MAX                    = 6; 
		
	public PriorityHomeMenu() : base(PRIO_MAX )
	{
	}
}

public class PriorityMain : PriorityBase {
	public const int PRIO_WALLPAPER				   = 0; 
	public const int PRIO_MAIN					   = 1; 
	public const int PRIO_GRAND_MENU			   = 2; 
	public const int PRIO_MAIN_HIGH				   = 3; 
	public const int PRIO_EVENT					   = 4; 
	public const int PRIO_EVENT_HIGH			   = 5; 
	public const int PRIO_TEAM_BBS				   = 6; 
	public const int PRIO_TEAM_INVITE_SNS		   = 7; 
	public const int PRIO_DEVICE				   = 8; 
	public const int PRIO_FADE					   = 9; 
	public const int PRIO_LOADING				   = 10; 
	public const int PRIO_PLAYER_PROFILE		   = 11; 
	public const int PRIO_DIALOG				   = 12; 
	public const int PRIO_DEVICE_HIGH			   = 13; 
	public const int PRIO_YESNO_WINDOW			   = 14; 
	public const int PRIO_NEWS					   = 15; 
	public const int PRIO_ERROR					   = 16; 
	public const int PRIO_DBLOG					   = 17; 
	public const int PRIO_DEBUG_INPUT			   = 18; 
	public const int PRIO_CURSOR				   = 19; 
	public const int PRIO_DEBUG_RANGE			   = 20; 
	public const int PRIO_NUM					   = 21; 
	public PriorityMain() : base(PRIO_NUM )
	{
		// These five layers are passed to _mouseCheckOff; the rest keep whatever the base gives
		// them.
		_mouseCheckOff(_aPrioMc[PRIO_WALLPAPER] as pumpkin.display.Sprite);
		_mouseCheckOff(_aPrioMc[PRIO_MAIN] as pumpkin.display.Sprite);
		_mouseCheckOff(_aPrioMc[PRIO_GRAND_MENU] as pumpkin.display.Sprite);
		_mouseCheckOff(_aPrioMc[PRIO_PLAYER_PROFILE] as pumpkin.display.Sprite);
		_mouseCheckOff(_aPrioMc[PRIO_CURSOR] as pumpkin.display.Sprite);
		
		// Publishes the loading layer as AsMain.m_initialLoadingParent.
		AsMain.m_initialLoadingParent = getPriorityMc( PRIO_LOADING );
	}
}

public class PriorityQuest : PriorityBase {
	public static int PRIO_BG_BACK				   = 0; 
	public static int PRIO_EFFECT_FAR			   = 1; 
	public static int PRIO_SHADOW				   = 2; 
	public static int PRIO_GROUND				   = 3; 
	public static int PRIO_CHAR					   = 4; 
	
	public static int PRIO_EFFECT				   = 5; 
	public static int PRIO_EFFECT_NEAR			   = 6; 
	public static int PRIO_ITEM					   = 7; 
	public static int PRIO_HERB					   = 8; 
	public static int PRIO_BG_FRONT				   = 9; 
	/// <summary>
	/// Indices 0 to 9 address the inner game table, which has PRIO_GAME_MAX layers.
	/// </summary>
	public static int PRIO_GAME_MAX				   = 10; 
		
	/// <summary>
	/// Outer indices start at PRIO_GAME_MAX, so PRIO_BG (10) maps to outer slot 0 and
	/// PRIO_EVENT_FADE (17) to slot 7.
	/// </summary>
	public static int PRIO_BG					   = 10; 
	public static int PRIO_GAME					   = 11; 
	public static int PRIO_CAPTION				   = 12; 
	public static int PRIO_GAUGE				   = 13; 
	public static int PRIO_RESULT				   = 14; 
	public static int PRIO_GETITEM				   = 15; 
	public static int PRIO_CHAR_CURSOR			   = 16; 
	public static int PRIO_EVENT_FADE			   = 17; 
		
	/// <summary>
	/// Outer layer count: 18 - 10 = 8, covering PRIO_BG through PRIO_EVENT_FADE.
	/// </summary>
	public static int PRIO_MAX					   = 18 - PRIO_GAME_MAX; 
	private PriorityBase _lpPrioGame;
	public PriorityQuest() : base(PRIO_MAX)
	{
		// The inner table is added inside the PRIO_GAME layer; through the override, 11 resolves
		// to outer slot 1.
		_lpPrioGame = new PriorityBase(PRIO_GAME_MAX );
		getPriorityMc(PRIO_GAME).addChild( _lpPrioGame );
	}
	public override pumpkin.display.Sprite getPriorityMc( int prio )
	{
		// Example: getPriorityMc(4) returns inner layer 4 (PRIO_CHAR), and getPriorityMc(12)
		// returns outer slot 12 - 10 = 2.
		if( prio < PRIO_GAME_MAX )return _lpPrioGame.getPriorityMc( prio );
		return _aPrioMc[prio-PRIO_GAME_MAX] as pumpkin.display.Sprite;
	}
}

public class PriorityScout : PriorityBase 
{
	public static int PRIO_BG_FIELD				   = 0; 
	public static int PRIO_SHADOW				   = 1; 
	public static int PRIO_MONSTER				   = 2; 
	public static int PRIO_BG_FRONT				   = 3; 
	public static int PRIO_ITEM					   = 4; 
	public static int PRIO_METER_UI				   = 5; 

	/// <summary>
	/// Size of the inner table; indices 0 to 5 go to it.
	/// </summary>
	private static int PRIO_MAIN_MAX			   = 6; 
	
	/// <summary>
	/// Offset of the outer indices: PRIO_BG_BACK (100) is outer slot 0 and PRIO_TELOP (109) is slot
	/// 9.
	/// </summary>
	private static int PRIO_OUTER				   = 100; 
		
	public static int PRIO_BG_BACK				   = PRIO_OUTER+0; 
	public static int PRIO_MAIN					   = PRIO_OUTER+1; 
	public static int PRIO_EFFECT				   = PRIO_OUTER+2; 
	public static int PRIO_UI					   = PRIO_OUTER+3; 
	public static int PRIO_ITEM_MOVE			   = PRIO_OUTER+4; 
	public static int PRIO_BLACK				   = PRIO_OUTER+5; 
	public static int PRIO_RESULT				   = PRIO_OUTER+6; 
	public static int PRIO_TITLE				   = PRIO_OUTER+7; 
	public static int PRIO_STATUS				   = PRIO_OUTER+8; 
	public static int PRIO_TELOP				   = PRIO_OUTER+9; 
	
	public static int PRIO_MAX					   = PRIO_OUTER+10; 
	private PriorityBase _prioMain;
	/// <summary>
	/// Outer layer count: 110 - 100 = 10.
	/// </summary>
	public PriorityScout() : base(PRIO_MAX-PRIO_OUTER  )
	{
		_prioMain = new PriorityBase(PRIO_MAIN_MAX  );
		// PRIO_MAIN (101) resolves through the override to outer slot 1, and the inner table is
		// placed there.
		getPriorityMc( PRIO_MAIN ).addChild( _prioMain );
	}
	public override pumpkin.display.Sprite getPriorityMc( int prio )
	{
		// Example: PRIO_ITEM (4) returns inner layer 4, and PRIO_UI (103) returns outer slot 3.
		if( prio < PRIO_MAIN_MAX )
		{
			return _prioMain.getPriorityMc( prio );
		}
		return _aPrioMc[prio-PRIO_OUTER] as pumpkin.display.Sprite;
	}
}
