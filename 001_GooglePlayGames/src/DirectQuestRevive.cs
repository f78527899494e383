/// <summary>
/// Revives one monster while the battle is paused. start() creates and registers the revive effect,
/// exempts the monster from the pause, puts it in direct mode and plays sound 165. For trait
/// revivals it also notifies the trait. _exec counts frames up to the effect's m_nextFrame, then
/// revives the monster with the param's heal value, moves the effect to the monster's bottom
/// position and starts the fade-out. _end puts the monster back under the pause. release takes it
/// out of direct mode.
/// </summary>
public	class	DirectQuestRevive : DirectBaseFade {
	private	DirectQuestReviveParam	_param;
	private	BattleMonster			_mons;
	private	EffectReviveSkill		_eff;
	private	int						_frameCount;
	private	int						_nextFrame;

	public	DirectQuestRevive( DirectQuestReviveParam param ) : base( param.m_mons.m_manager )
	{
		_param		= param;
		_mons		= _param.m_mons;
		_eff		= null;
		_frameCount	= 0;
		_nextFrame	= 0;

		_bPause		= true;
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
		
		if (_param.m_roots == DirectQuestReviveParam.REVIVE_TYPE_TRAIT) {
			TraitBase trait = _mons.getTrait( _param.m_traitId );
			if (trait != null) {
				trait.notifyStartTiming();
				trait.notifyHitTiming();
			}
		}
	}

	protected override	void	_end()
	{
		_pauseIgnoreMonster( true );
		base._end();
	}


	protected override	void	_exec()
	{
		_frameCount += ASutil.GetProgressFrame();
		if (_frameCount >= _nextFrame) {
			_mons.skillRevive( _param.m_healVal );

			_eff.setGlobalPosFgb( _mons.m_bottomGlobalPos.clone() );
			_startFadeOut();
		}
		
		base._exec();
	}
}
