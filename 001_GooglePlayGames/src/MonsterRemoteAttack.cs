/*
 * Ranged attack. At the hit point it launches a remote-attack emission at the target, but only if
 * that target is still targettable and alive, and it reserves a tension clear. When bWaitEmission
 * is true, the action keeps the emission and ends only once the motion has ended and the emission
 * requests release. Otherwise it ends with the motion. Monsters flagged m_bCloseRemote play the
 * "remote" motion instead of "attack".
 */
using UnityEngine;

/** モンスター遠隔攻撃
 */
public class MonsterRemoteAttack : MonsterAttack
{
	public MonsterRemoteAttack( BattleMonster mons, int targetId, bool bWaitEmission ) : base( mons, targetId )
	{
		_bWaitEmission = bWaitEmission;
		_emission = null;
	}
	public override void		release()
	{
		_emission = null;
		// モンスター殺害は死亡イベント検出でキャンセルかけましょう
		base.release();
	}
	public override bool		m_bEnd			{ get {
			return( (_mons.m_mcMons.m_bEndMotion) && ((null == _emission) || _emission.m_bRequestRelease) );
		} }
	
	
	/** 攻撃ラベル */
	protected	override	string	_attackLabel	{ get { return( (true == _mons.m_bCloseRemote) ? "remote" : "attack" ); } }
	/** 攻撃実行 */
	protected	override	void	_attack()
	{
		CreatureManager	manager = _mons.m_manager;
		BattleMonster	targetMons = manager.getMonster( _targetId );
		
		if( (null != targetMons) && (true == targetMons.m_bTargettableAlive) )
		{
			// エミッション
			_emission = new EmissionRemoteAttack( _mons, _targetId );
			_mons.addEmission( _emission );
			// ウェイト終了？
			if( false == _bWaitEmission )
			{
				_emission = null;
			}
			
			// 緊張度クリア処理は攻撃モーションが終了した時点に反映されるように修正します
			_mons.reserveClearTension();
		}
	}
	
	/** ウェイト */
	protected	bool		_bWaitEmission;
	/** エミッション */
	protected	EmissionRemoteAttack	_emission;
}
