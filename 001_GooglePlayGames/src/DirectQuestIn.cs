/// <summary>
/// Walks the allies in from off-screen. The constructor derives a scroll length from the ally
/// positions, halves it and the frame count, moves the carriage and every ally back by that length,
/// and computes a speed. Each tick interpolates the carriage x from start to end, passes the step
/// to _walk and sets the carriage speed to it. On the last frame it restores the profile's carriage
/// speed and takes all allies out of direct mode.
/// </summary>
public	class	DirectQuestIn : DirectQuestWalkAll {
	private	float	_start;
	private	float	_end;
	private	int		_frame;
	private	int		_max;

	//-------------------------------------------------------------------------
	/**
	 *	コンストラクタ.
	 */
	public	DirectQuestIn( CreatureManager creatureManager, int frameNum ) : base( creatureManager )
	{
		_bDeadWalk = true;
		
		// スクロール量を確定.
		System.Collections.ArrayList aContena = _creatureManager.getCreatures( CreatureBase.DIVISION_ALLY );
		_scrollLength = 0.0f;
		foreach (BattleMonster mons in aContena) {
			if (mons.m_globalPos.x > _scrollLength) {
				// The comparison uses x alone, but the stored value adds the collision size. For
				// example, allies at x 100 (size 20) and 300 (size 40) give 340, which is halved
				// to 170 below.
				_scrollLength = mons.m_globalPos.x + mons.m_collisionSize;
			}
		}
		_scrollLength *= 0.5f;
		frameNum       = (int)(frameNum * 0.5f);
		
		// 自分の位置.
		CreatureCarriage carriage = _creatureManager.getCarriage();
		AsPoint globalPos = carriage.m_globalPos;
		_end   = globalPos.x;
		_start = globalPos.x - _scrollLength;
		// The carriage starts _scrollLength behind its own position, so the interpolation ends
		// exactly where it began.
		globalPos.x = _start;
		carriage.m_globalPos = globalPos;
		
		// 移動速度計算.
		_scrollSpeed = _scrollLength / frameNum;
		
		// 美在の位置を変更しとく.
		foreach (BattleMonster mons in aContena) {
			AsPoint pos = mons.m_pos;
			pos.x -= _scrollLength;
			mons.m_pos = pos;
		}

		// 移動オフセット計算.
		_frame = 0;
		_max = frameNum;
	}
	

	//-------------------------------------------------------------------------
	/**
	 *	コントロール.
	 */
	protected override	void	_control()
	{
		if (_bEnd == false) {
			CreatureCarriage carriage = _creatureManager.getCarriage();

			// 座標補間.
			_frame += ASutil.GetProgressFrame();

			// The step passed on is the gap between the interpolated target and the carriage's
			// current x.
			float scroll = Interpolate.GetF( 0, _max, _start, _end, 0.0f, _frame );

			// AI切り替え.
			_walk( scroll - carriage.m_globalPos.x, 1.0f );
			carriage.m_speed = scroll - carriage.m_globalPos.x;

			// 終了.
			if (_frame >= _max) {
				_bEnd = true;
                carriage.m_speed = ProfileSystem.m_profileUser.m_carriage.getSpeed();

				System.Collections.ArrayList aContena = _creatureManager.getCreatures( CreatureBase.DIVISION_ALLY );
				foreach (BattleMonster mons in aContena) {
					mons.setDirectMode( false );
				}
			}
		}
	}
}
