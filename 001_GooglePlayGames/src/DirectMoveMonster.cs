/// <summary>
/// Moves one battle monster in a straight line from its position at construction to a target point
/// over a fixed number of frames, then reports completion through a callback. start() resets the
/// counter and plays "walk". Each _control tick adds the elapsed frames, interpolates x and y
/// between the two points and, once the count reaches the frame total, switches to "stay", calls
/// the callback and sets _bEnd.
/// </summary>
public class DirectMoveMonster : DirectBase {
	//=========================================================================
	public delegate	void	CallbackFunc();

	//=========================================================================
	private	BattleMonster				_monster;
	private	CallbackFunc				_cbEnd;
	
	private	AsPoint						_prevPos;					///< 始点
	private	AsPoint						_nextPos;					///< 終点
	
	private	int							_frame;						///< 移動に掛けるフレーム数
	private	int							_count;						///< 現在の移動カウント
	
	
	//=========================================================================
	/**
	 *	コンストラクタ
	 */
	public	DirectMoveMonster( BattleMonster monster, AsPoint pos, int frame, CallbackFunc cbEnd )
	{
		_monster = monster;
		
		_prevPos = monster.m_pos;
		_nextPos = pos.clone();
		_frame   = frame;
		
		_cbEnd   = cbEnd;
	}

	//-------------------------------------------------------------------------
	/**
	 *	開始
	 */
	public	override	void	start()
	{
		base.start();
		
		_count = 0;
		
		_monster.setMotion( "walk", true );
	}

	//-------------------------------------------------------------------------
	/**
	 *	コントロール
	 */
	protected override	void	_control()
	{
		// 座標補間.
		_count += ASutil.GetProgressFrame();
		// Several frames can elapse in one tick, so _count may pass _frame. The end check below
		// uses >= so the move still finishes in that case.
		_monster.m_posX = Interpolate.GetF( 0, _frame, _prevPos.x, _nextPos.x, 0.0f, _count );
		_monster.m_posY = Interpolate.GetF( 0, _frame, _prevPos.y, _nextPos.y, 0.0f, _count );
		
		// 終わったか.
		if (_count >= _frame) {
			_monster.setMotion( "stay", false );
			_cbEnd();
			_bEnd = true;
		}
	}
}
