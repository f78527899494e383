/// <summary>
/// Exit walk in which dead allies do not walk. The scroll length is SPEED * 150 and the background
/// scale is 1.25. The per-tick behaviour is the base class's _control.
/// </summary>
public	class	DirectQuestOut : DirectQuestWalkAll {
	//-------------------------------------------------------------------------
	/**
	 *	コンストラクタ.
	 */
	public	DirectQuestOut( CreatureManager creatureManager, BGManager bgManager ) : base( creatureManager )
	{
		_bDeadWalk = false;
		
		// スクロール量を確定.
		_scrollLength = DirectQuestWalkAll.SPEED * 30.0f * 5.0f;
		
		// 倍率.
		_bgManager = bgManager;
		_bgManager.setScale( 1.25f );
	}
	
	/**
	 *	コントロール.
	 */
	protected override void _control()
	{
		base._control();
	}
	private	BGManager	_bgManager;
}
