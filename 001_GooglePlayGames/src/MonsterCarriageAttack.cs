/** 荷車攻撃 */
public class MonsterCarriageAttack : MonsterCloseAttack
{
	/// <summary>
	/// Passes -1 as the target ID to the close-attack base. The rotation is then re-aimed at the
	/// carriage's global position, and no-target mode is switched on for the monster.
	/// </summary>
	public MonsterCarriageAttack( BattleMonster mons, CreatureCarriage carriage )
		: base( mons, -1 )
	{
		_mons.setNoTargetMode( true );
		_carriage = carriage;

		// ベクトル計算用にピボット回転を代入
		_setRotation( carriage.m_globalPos.clone() );

		_bEnd = false;
		_bNetEnd = false;
		_mode = _PHASE_ATTACK;
	}

	//	=========================================================================
	//	プロパティ
	//	=========================================================================
	/** 終了 */
	public override bool	m_bEnd			{ get { return( _bEnd ); } }

	//	=========================================================================
	//	パブリック
	//	=========================================================================
	/** 即終了をセットする */
	public override void	setDirectQue()
	{
		// 自分の終了をセット
		_bEnd = true;

		// _bEnd is set first because this class's m_bEnd reads only _bEnd, not the motion end that
		// the base classes use.
		base.setDirectQue();
	}
	/** 更新 */
	public override void control()
	{
		// Phase flow: in attack, the base control fires the hit, which moves to counter. Counter
		// waits for the counter effect's damage frame and then moves to none. None waits for
		// _bNetEnd, after which the monster dies and the action ends. base.control still runs
		// every frame so that the hit timing is checked.
		switch( _mode )
		{
		case _PHASE_NONE:
			// 通信
			if( _bNetEnd )
			{
				// 送信済：アイコン更新
				_carriage.updateCounterIcon();
				// モンスター死亡
				// (退治結果取得APIへ変更によりリアルタイムの貢献度送信をやめたので、ここでは『勝ちだが寝てる(StickyDeadからの復帰)』扱いとする)
				_mons.dieInAction( 2, /*bNetSend*/true, true );
				// 終了
				_bEnd = true;
			}
			break;
		case _PHASE_COUNTER:
			_controlCounter();
			break;
		}
		base.control();
	}

	//	=========================================================================
	//	プロテクト
	//	=========================================================================
	protected void		_step( int mode )
	{
		if( _mode != mode )
		{
			_mode = mode;
			switch( _mode )
			{
			case _PHASE_COUNTER:	_stepCounter();		break;
			}
		}
	}
	/** 攻撃 */
	protected	override	void	_attack()
	{
		if( (null != _carriage) )
		{
			// Damages the carriage once and enters the counter phase. Without a carriage, nothing
			// happens and the phase stays at attack.
			_carriage.addDamage( _mons, true );
			_step( _PHASE_COUNTER );
		}
	}

	/** Counter開始時の処理 */
	protected void		_stepCounter()
	{
		// カウンターはコンボ時も発生させる時あるから発動しません
		_bCombo = false;

		EffectCarriageCounter eff = new EffectCarriageCounter( _carriage );
		_carriage.m_manager.m_effectManager.addEffect( eff );

		// ダメージ受けてから終了したい
		_wait = eff.m_damageFrame;

		// 攻撃時メッセージ：アサロディヤ再生前にねじ込む
		_carriage.setDefenceCarriageMessage( _mons );

		// SE
		AsSoundManager.getInstance().playSe( 192, 1.0f, 2 );
	}
	/** カウンター */
	protected void		_controlCounter()
	{
		// 攻撃が当たってから終了
		_wait -= ASutil.GetProgressFrame();
		// _wait starts at the effect's m_damageFrame and drops by elapsed frames, so the action
		// moves on only after the counter damage has shown.
		if( 0 >= _wait )
		{
			// モンスター死亡
			_step( _PHASE_NONE );
		}
	}

	/** 通信結果 */
	protected void		_cbRecvUseItem( NetResult res )
	{
		// Re-enables input and flags the network result, so the next control call in the none
		// phase finishes the action.
		InputManager.getInstance().inputEnable( true, 0 );
		_bNetEnd = true;
	}

	
	
	protected	const	int	_PHASE_NONE = 0;
	protected	const	int	_PHASE_ATTACK = 1;
	protected	const	int	_PHASE_COUNTER = 2;
	protected	int		_mode;
	private		CreatureCarriage	_carriage;
	private		bool	_bEnd;
	protected	bool	_bNetEnd;
	protected	int		_wait;
}
