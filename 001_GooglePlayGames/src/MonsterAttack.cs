/*
 * Base action for a monster attack. The constructor starts the attack motion, the sound and an
 * action-start event. control is polled each frame and runs _attack once at the motion's hit
 * point, after which the attack can no longer be cancelled. Subclasses override _attack for the
 * hit itself and _attackLabel for the motion, and m_bEnd follows the end of the motion.
 */
using UnityEngine;

/** モンスター攻撃 */
public class MonsterAttack : MonsterAction
{
	public MonsterAttack( BattleMonster mons, int targetId ) : base( mons )
	{
		_targetId = targetId;
		MCBattleMonster	mc = _mons.m_mcMons;
		_bEndAttack = false;

		// 攻撃モーション
		mc.setMotion( _attackLabel, false, false );

		// 天空式以外は演出
		if( false == _mons.m_bTacticalSky )
		{
			_mons.addEffectMystify();
		}

		// SE
		int		seId = (true == _mons.m_bDivPlayer) ? 22 : 23;
		AsSoundManager.getInstance().playSe( seId, 1.0f, 2 );

		// 物理攻撃トレイト表示
		mons.dispPhysicalAttackTraitName();

		// 行動開始
		mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_ACTION_START", _mons, null ) );
	}
	public override void		release()
	{
		base.release();
	}
	public override void		control()
	{
		MCBattleMonster	mc = _mons.m_mcMons;

		// 攻撃タイミング
		if( false == _bEndAttack )
		{
			// The hit fires when the frame reaches the hit frame or when the label has switched to
			// "_attack". _bEndAttack keeps _attack to a single call.
			if( (mc.m_currentFrame >= mc.m_attakHitFrame) || (mc.m_currentLabel == "_attack") )
			{
				_bEndAttack = true;
				_attack();
				// ここからは取り消し不可
				_bDispCancel = false;
			}
		}
	}
	public override void		end()
	{
		// 行動終了
		_mons.dispatchEvent( new BattleEvent( "BATEVENT_EFFECT_ACTION_END", _mons, null ) );
	}
	public override bool		m_bEnd			{ get { return( _mons.m_mcMons.m_bEndMotion ); } }

	/** 攻撃ラベル */
	protected	virtual		string	_attackLabel	{ get { return( "attack" ); } }
	/** 攻撃実行 */
	protected	virtual		void	_attack()
	{
	}

	/** 攻撃対象 */
	protected	int		_targetId;
	/** 攻撃済み */
	protected	bool	_bEndAttack;
}
