/// <summary>
/// Base for a monster action. It holds the acting monster and flags for direction queueing, kill
/// effect type, gauge cancel, death rocket and death message. Its virtual hooks do nothing by
/// default, report the action as ended, and are not a wait type.
/// </summary>
public class MonsterAction
{
	protected BattleMonster _mons = null;

	protected bool	_bDirectQue;
	protected int	_killType;
	protected bool	_bDispCancel;		//発動ゲージキャンセル時、モンスター召喚・分裂時キャンセルできるか
	protected bool	_bDeadRocket;		//死亡ロケットライト対象系
	protected bool	_bDeadMsg;			//死亡メッセージ表示対象系

	public MonsterAction(BattleMonster mons)
	{
		_mons		= mons;
		_bDirectQue	= false;
		_killType = 0;
		_bDispCancel = true;
		_bDeadRocket = false;
		_bDeadMsg = false;
	}
	
	//リリース
	public virtual void release()
	{
		_mons = null;
	}

	//更新処理//ここから//---------->>
	public virtual void control()
	{
	}

	//強制終了
	public virtual void end()
	{
	}

	//終了判定
	public virtual bool m_bEnd
	{
		// The base action counts as finished at once unless a subclass overrides this.
		get{ return true; }
	}

	//	キル時エフェクト用変数
	public int m_killType
	{
		get{ return _killType; }
		set{ _killType = value; }
	}
	
	//	発動ゲージキャンセル可能フラグ
	public bool m_bDispCancel
	{
		get{ return _bDispCancel; }
	}

	public bool m_bDeadRocket
	{
		get{ return _bDeadRocket; }
		set{ _bDeadRocket = value; }
	}
	public bool m_bDeadMsg
	{
		get{ return _bDeadMsg; }
		set{ _bDeadMsg = value; }
	}


	public virtual void setDirectQue()
	{
		// Only sets the flag; the base class never reads it.
		_bDirectQue = true;
	}
	
	//待機タイプか確認
	public virtual bool isWaitType()
	{
		return false;
	}


	public virtual void decDelay(){
	}
}
