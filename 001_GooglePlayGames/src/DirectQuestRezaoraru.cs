/// <summary>
/// Same revive flow as DirectQuestRevive. The heal amount comes from
/// ConditionRezaoraru.calcHealValue applied to max HP. This class also holds the background under
/// direct control from construction until _end, and for ally monsters it adds a recovery message.
/// </summary>
public	class	DirectQuestRezaoraru : DirectBaseFade {
	private	BattleMonster		_mons;
	private	EffectReviveSkill	_eff;
	private	int					_frameCount;
	private	int					_nextFrame;

	public	DirectQuestRezaoraru( BattleMonster mons ) : base( mons.m_manager )
	{
		_mons		= mons;
		_eff		= null;
		_frameCount	= 0;
		_nextFrame	= 0;

		_bPause		= true;

		_mons.m_manager.m_battleParam.m_bgManager.m_bDirect = true;
	}

	public	override	void	release()
	{
		_mons.setDirectMode( false );

		base.release();
	}

	public	override	void	start()
	{
		base.start();

		_eff = new EffectReviveSkill( _mons );
		_frameCount	= 0;
		_nextFrame	= _eff.m_nextFrame;
		_mons.m_effectManager.addEffect( _eff );
		
		_aIgnoreId.Add( _mons.m_uniqId );

		_mons.setDirectMode( true );
		_pauseIgnoreMonster( false );

		AsSoundManager.getInstance().playSe( 165, 1.0f, (int)AsSoundManager.BTL_VOICE_CHANNEL.SKILL, 0 );
	}

	protected override	void	_end()
	{
		_mons.m_manager.m_battleParam.m_bgManager.m_bDirect = false;
		_pauseIgnoreMonster( true );
		base._end();
	}


	protected override	void	_exec()
	{
		_frameCount += ASutil.GetProgressFrame();
		if (_frameCount >= _nextFrame) {
			int		healVal = ConditionRezaoraru.calcHealValue(_mons.m_status.m_hpmax);

			_mons.skillRevive( healVal );
			// Only ally revivals post a message, built from the condition's recovery text and the
			// monster's nick.
			if (_mons.m_division == CreatureBase.DIVISION_ALLY) {
				ConditionData condData = ConditionDataManager.getInstance().getConditionData( (int)ConditionDataManager.CondID.ID_REZAORARU );
				// The condition data is expected to exist, and the next line reads it.
				DebugUtil.assert( condData != null, "リザオラルの状態変化データがない" );
				_mons.m_manager.addMessage( Printf.printf( condData.m_recoveryMessage, _mons.m_nick ) );
			}

			_eff.setGlobalPosFgb( _mons.m_bottomGlobalPos.clone() );

			_startFadeOut();
		}
		
		base._exec();
	}
}
