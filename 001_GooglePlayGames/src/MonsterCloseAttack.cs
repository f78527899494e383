/*
 * Melee attack built on the base attack. It marks the monster as being in a close attack and, for
 * the tactical-sky style, aims a rotation at the target. The first hit lands at the motion's hit
 * point. Later combo hits land as the motion reaches the labels "_attack2", "_attack3" and so on,
 * up to m_numCombo. Each hit may spawn a reflect or additional-effect emission. release clears the
 * close-attack flag, and end resets the rotation.
 */
using UnityEngine;

/** 近接攻撃 */
public class MonsterCloseAttack : MonsterAttack
{
	public MonsterCloseAttack( BattleMonster mons, int targetId ) : base( mons, targetId )
	{
		_mons.m_bCloseAttack = true;
		_numCombo = _mons.m_numCombo;
		_attackCount = 0;
		_bCombo = true;

		CreatureManager	manager = _mons.m_manager;
		BattleMonster	targetMons = manager.getMonster( _targetId );
		if( null != targetMons )
		{
			_setRotation( targetMons.m_collisionGlobalPos );
		}
	}
	public override void		release()
	{
		// 近接攻撃終了
		_mons.m_bCloseAttack = false;
		base.release();
	}
	public override void		control()
	{
		MCBattleMonster	mc = _mons.m_mcMons;
		
		// 天空式の回転
		if( true == _mons.m_bTacticalSky )
		{
			float		rot = 0.0f;
			// 回転範囲内
			int		frame = mc.m_currentFrame;
			// The aimed rotation applies only between the motion's rotation start frame
			// (inclusive) and end frame (exclusive). Outside that window it is written as 0 every
			// frame.
			if( (mc.m_attackRotStartFrame <= frame) && (frame < mc.m_attackRotEndFrame) )
			{
				rot = _rotation;
			}
			// 設定
			mc.m_adjustRotation = rot;
		}
		
		// コンボ
		_controlCombo();

		// 攻撃
		base.control();
	}
	public override void		end()
	{
		// 攻撃終了・回転リセット
		_mons.m_mcMons.m_adjustRotation = 0.0f;
		base.end();
	}
	/** 角度計算 */
	protected	void		_setRotation( AsPoint attackGlobalPos )
	{
		_rotation = 0.0f;
		if( true == _mons.m_bTacticalSky )
		{
			// 天空式
			
			AsPoint	vec = attackGlobalPos.subtract( _mons.m_collisionGlobalPos );
			if( true == _mons.m_mcMons.m_bFlipX )
			{
				vec.x *= -1.0f;
			}
			// 計算
			_rotation = ZnUtils.rad2deg( Mathf.Atan2( vec.y, vec.x ) );
			_rotation = ZnUtils.limitNumber( _rotation, 0.0f, 60.0f );
		}
	}
	/** 攻撃 */
	protected	override	void	_attack()
	{
		// 攻撃実行
		BattleMonster	targetMons = _mons.m_manager.getMonster( _targetId );
		HitAttackResult	slipDown = _mons.hitAttackToTarget( targetMons, _mons.m_tensionValue, true, _attackCount, _numCombo );
		_attackCount ++;
		// 反射
		if( 1 == slipDown.m_result )
		{
			_mons.addEmission( new EmissionReflect( _mons, _targetId, _mons.m_tensionValue, slipDown.m_frame ) );
		}
		// 付加効果
		else if( 2 == slipDown.m_result )
		{
			_mons.addEmission( new EmissionAdditionalReflect( _mons, _targetId, slipDown.m_aCondition, slipDown.m_frame ) );
		}
	}
	
	/** コンボ */
	protected	void		_controlCombo()
	{
		// コンボ無効
		if( false == _bCombo )
		{
			return;
		}
		// 初撃ダメージ終了時専用
		if( (1 <= _attackCount) && (_attackCount < _numCombo) )
		{
			string	labelName = _mons.m_mcMons.m_currentLabel;
			string	nextName = "_attack" + (_attackCount + 1);
			if( labelName == nextName )
			{
				BattleMonster	targetMons = _mons.m_manager.getMonster( _targetId );

				HitAttackResult	slipDown = _mons.hitAttackToTarget( targetMons, _mons.m_tensionValue, false, _attackCount, _numCombo );
				_attackCount ++;

				// 反射
				if( 1 == slipDown.m_result )
				{
					_mons.addEmission( new EmissionReflect( _mons, _targetId, _mons.m_tensionValue, slipDown.m_frame ) );
				}
				// 付加効果
				else if( 2 == slipDown.m_result )
				{
					_mons.addEmission( new EmissionAdditionalReflect( _mons, _targetId, slipDown.m_aCondition, slipDown.m_frame ) );
				}
			}
		}
	}


	protected	float	_rotation;
	protected	int		_numCombo;
	protected	int		_attackCount;
	protected	bool	_bCombo;
}
