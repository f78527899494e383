/*
 * Launches a monster off screen as a spinning projectile. At construction it works out a height
 * adjustment from the exclude time and posts a shot message. It aims past the edge on the side
 * chosen by division, and changes the monster's rotation on each rocket step.
 */
using System;
using pumpkin.display;

public class MonsterShootBasirura : MonsterShoot {
	// 回避によって追加される発射時間.
	protected int _excludeTime;
	protected int _heightAdjust;

	/** 回転カウント */
	protected int _rotCount;
	
	/**
	 * コンストラクタ.
	 */
	public MonsterShootBasirura( BattleMonster mons, int excludeTime ) : base( mons ) {
		_excludeTime = excludeTime;
		
		_heightAdjust = 0;
		if( SkillBasirura.m_maxExcludeFrame != 0 ) {
			// Uses integer division: with m_maxExcludeFrame 30, an exclude time of 0 gives 30 / 30
			// = 1 and so 200, while 10 gives 20 / 30 = 0 and so 0.
			_heightAdjust = UnityEngine.Mathf.Min( 1, (SkillBasirura.m_maxExcludeFrame - _excludeTime) / SkillBasirura.m_maxExcludeFrame ) * 200;
		}
		
		// バジルラ発射時メッセージ
		String msg = MessageManager.getInstance().getMessage( _mons.m_bDivEnemy ? 1017 : 1016 );
		msg = AScomp.replace( msg, new RegexPack( "/monster/", "g" ), _mons.m_nick );
		_mons.m_manager.addMessage( msg );

		/** 回転カウント */
		_rotCount = 360;
	}
	
	/** 開放. */
	public override void release() {
		base.release();
	}

	/** 制御. */
	public override void control() {
		base.control();
	}
	
	/**
	 * 終着位置の計算
	 */
	protected override AsPoint _calcEndPos() {
		// The end point is x 1433.6 by default, or x -409.6 for a player-division monster, and is
		// then converted from global coordinates into the parent's local space.
		AsPoint pos = new AsPoint( 1024.0f * 1.4f, 0 );
		if( _mons.m_bDivPlayer == true ) {
			pos.x = 1024.0f * 0.4f;
			pos.x *= -1;
		}
		
		DisplayObject parent = _mons.getMc().parent;
		pos = new AsPoint( parent.globalToLocal( pos.v ) );
		return pos;
	}
	
	/**
	 * 高度計算(回避を考慮する).
	 */
	protected override float _calcAddHeight() {
		// The fifth argument is 200 plus a quarter of the adjustment, so it is 200 or 250 for
		// adjustments of 0 or 200.
		return Interpolate.GetF( 0, Config.MONSTER_TENSION_DEAD_MOVE_FRAME, 0, 300, 200 + _heightAdjust / 4, _animFrame );
	}
	
	/**
	 * ロケット制御.
	 */
	protected override void _controlRocket() {
		base._controlRocket();

		// 自分は回転させる
		_rotCount -= 100;
		// Rotation steps by -100 per call and cycles 360, 260, 160, 60, then wraps back to 360.
		if( _rotCount <= 0 ) { _rotCount = 360; }
		this._mons.m_mcMons.m_adjustRotation = _rotCount;
	}
}
