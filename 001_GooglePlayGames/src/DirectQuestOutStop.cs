/// <summary>
/// Sets up like DirectQuestOut, with no dead walkers, a scroll length of SPEED * 150 and a
/// background scale of 1.25. _walk is overridden to do nothing, so the base _control runs without
/// moving anyone.
/// </summary>
public	class	DirectQuestOutStop : DirectQuestWalkAll {
	//-------------------------------------------------------------------------
	/**
	 *	コンストラクタ.
	 */
	public	DirectQuestOutStop( CreatureManager creatureManager, BGManager bgManager ) : base( creatureManager )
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

	public override	void	_walk( float scroll, float alpha )
	{
	}

	private	BGManager	_bgManager;
}
