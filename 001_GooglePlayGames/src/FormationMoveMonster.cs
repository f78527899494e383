/// <summary>
/// シーケンシャルに移動を行う下位クラスのカプセル化
/// </summary>
public class FormationMoveMonster
{
	private MonsterFormation			_monster		= null;
	
	private AsPoint						_prevPos		= null;
	private AsPoint						_nextPos		= null;
	private int							_frameMax		= 0;
	private int							_count			= 0;
	
	/// <summary>
	/// The position is read before setParent and written back after it, then control() is applied
	/// once.
	/// </summary>
	public	FormationMoveMonster( MonsterFormation monster, pumpkin.display.DisplayObjectContainer parentMc, AsPoint nextPt, int frame)
	{
		AsPoint pos = monster.m_pos;
		
		monster.setParent( parentMc );
		monster.m_pos = pos;
		monster.control();
		
		this._monster = monster;
		this._prevPos = pos.clone();
		this._nextPos = nextPt.clone();
		// _count counts down from frame to 0, one step per control() call.
		this._count = this._frameMax = frame;
	}
	
	public	bool	isMonster( MonsterFormation monster)
	{
		// Monsters are matched by m_uniqId, not by object reference.
		return ( this._monster.m_profMons.m_uniqId == monster.m_profMons.m_uniqId);
	}
	
	/// <summary>
	/// Returns true while frames remain, with movement limits turned off. The call after the last
	/// frame turns limits back on and returns false.
	/// </summary>
	public	bool	control()
	{
		if( this._count>0 )
		{
			// 移動制御無視
			this._monster.m_bMoveLimitOff = true;
			
			this._count--;
			
			AsPoint pos = this._monster.m_pos.clone();
			
			pos.x = Interpolate.GetF(this._frameMax, 0, this._prevPos.x, this._nextPos.x, 0.0f, this._count );
			pos.y = Interpolate.GetF(this._frameMax, 0, this._prevPos.y, this._nextPos.y, 0.0f, this._count );
			
			this._monster.m_pos = pos;
			
			return true;
		}
		else
		{
			this._monster.m_bMoveLimitOff = false;
			return false;
		}
	}
}
