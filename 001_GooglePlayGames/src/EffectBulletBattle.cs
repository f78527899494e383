/*
 * Bullet fired by one battle monster at another. The target is kept as a unique id and looked up
 * through the shooter's manager whenever needed, so a target removed mid-flight is simply not
 * found. The start is the shooter's magic point converted into layer coordinates. The end is the
 * target's position plus the hit offset.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//========================================
//========================================
public class EffectBulletBattle : EffectBullet
{
	//----------
	
	protected BattleMonster		_mons;
	protected int 				_targetId;

	//============================================================
	
	public EffectBulletBattle()
	{
	}
	
	//============================================================

	public EffectBulletBattle( MovieClip 				mc,
							   DisplayObjectContainer 	parent,
							   BattleMonster 			fromMons,
							   BattleMonster 			targetMons,
							   AsPoint					hitPosOfs )
	{
		//--------
		// インスタンス変数初期化処理
		
		construct( mc, parent, fromMons, targetMons, hitPosOfs );
	}

	//============================================================
	
	public void construct( MovieClip 				mc,
						   DisplayObjectContainer 	parent,
						   BattleMonster 			fromMons,
						   BattleMonster 			targetMons,
						   AsPoint					hitPosOfs )
	{
		//--------

		_mons = fromMons;
		// Set before base.construct, because that call runs _getStartPos and _getEndPos, which
		// read _mons and _targetId.
		_targetId = targetMons.m_uniqId;

		//--------

		base.construct( mc, parent, hitPosOfs );
	}

	//============================================================

	public override void release()
	{
		//--------

		base.release();
	}

	//============================================================

	protected override AsPoint _getStartPos()
	{
		var startPos = _mons.globalToLayer( _mons.m_magicGlobalPos );

		return startPos;
	}

	protected override AsPoint _getEndPos()
	{
		var target_mons = _mons.m_manager.getMonster( _targetId );
		
		var endPos = target_mons.m_pos.add( _hitPosOfs );
	
		return endPos;
	}

	protected override void	_updateEndPos()
	{
		// 表示移動の関係顔検出できる状態（存在、かつ、タッチ出来る）なら、ターゲットの位置を再取得する。
		// 移動中にResultPopped等で削除されている可能性があるので、nullチェックは行う。
				
		var target_mons = _mons.m_manager.getMonster( _targetId );
				
		// If the target is gone or not targettable, _nowEndPos keeps its last value and the bullet
		// still lands there.
		if( target_mons != null && target_mons.m_bTargettable )
		{
			_nowEndPos = _getEndPos();
		}
	}
}
