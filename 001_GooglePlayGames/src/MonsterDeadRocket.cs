/*
 * Death sequence that launches the monster along the x axis. start() plays the damage motion, and
 * the next control call triggers the item drop and fixes the start and end positions. The rocket
 * phase then interpolates x and a rising height offset over Config.MONSTER_TENSION_DEAD_MOVE_FRAME
 * frames, adding two trail effects on each call. A final phase puts the sky height back to its
 * value at launch and marks the sequence ended for m_bEnd.
 */
using pumpkin.display;
using pumpkin.events;

/**
	ロケット死亡管理クラスです。
*/
public class MonsterDeadRocket : MonsterDead
{
	/* ------------------------------
		定数です。
		------------------------------ */
	protected const int _PHASE_PRE_WAIT		= 0;					// 事前待ち
	protected const int _PHASE_ROCKET		= 1;					// 発射
	protected const int _PHASE_PRE_END		= 2;					// 事前終了
	protected const int _PHASE_END			= 99;					// 終了
	
	protected const int _EFFECT_DIV			= 2;					// エフェクトの分割数
	
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected int		_phase;					// フェーズ
	protected int		_animFrame;				// アニメフレーム
	protected float		_startX;				// 開始X座標
	protected float		_endX;					// 終了X座標
	protected float		_startH;				// 開始高さ
	protected float		_spdX;					// X速度
	protected float		_spdY;					// Y速度
	protected float		_startSkyHeight;			// 開始時の空中の高さです。
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public MonsterDeadRocket( BattleMonster mons, bool bDropItem )
	 : base( mons, bDropItem )
	{
	}
	
	/**
		破棄します。
	*/
	public override void release()
	{
		base.release();
	}
	
	/**
		開始です。
	*/
	public override void start()
	{
		_mons.m_mcMons.setMotion( "damage", false, false );
		// 事前待ち
		_phase = _PHASE_PRE_WAIT;
		_animFrame = 0;
		// 開始時の空中の高さを取得
		_startSkyHeight = _mons.m_mcMons.m_skyHeight;
		
		base.start();
	}
	
	/**
		制御です。
	*/
	protected override void _control()
	{
		MCMonster mcMons = _mons.m_mcMons;
		switch ( _phase ) {
		case _PHASE_PRE_WAIT:
			// アニメフレームを加算
			_animFrame += ASutil.GetProgressFrame();
			// _animFrame starts at 0, so this check passes on the first call unless the progress
			// frame is negative.
			if ( _animFrame >= 0 ) {
				// アイテムドロップ
				_dropItem(); 
				// 発射させる
				_phase = _PHASE_ROCKET;
				_animFrame = 0;
				_startX = _mons.m_pos.x;
				AsPoint target = new AsPoint( 1433.6f, 0.0f );
				// The fixed global point is converted into the parent display object's local
				// space, and only its x is kept as the end position.
				target = new AsPoint( ((DisplayObject)_mons.getMc()).parent.globalToLocal( target.v ) );
				_endX = target.x;
				_startH = mcMons.m_skyHeight;
			}
			break;
		case _PHASE_ROCKET:			// 発射
			// The launch sound plays only on the first rocket call, before the counter advances.
			if ( _animFrame == 0 ) {
				AsSoundManager.getInstance().playSe(30, 1.0f, 2, 0);
			}
			// アニメフレームを加算
			_animFrame += ASutil.GetProgressFrame(); 
			
			// Read before m_posX changes, so the trail effects get the position from before this
			// call's move.
			AsPoint gPos = _mons.m_collisionGlobalPos;
			_mons.m_posX = Interpolate.GetF( 0, Config.MONSTER_TENSION_DEAD_MOVE_FRAME, _startX, _endX, 0.0f, _animFrame );
			// The height offset rises from 0 to 200 over the move while x goes from _startX to
			// _endX.
			float eHeightW = Interpolate.GetF( 0, Config.MONSTER_TENSION_DEAD_MOVE_FRAME, 0.0f, 200.0f, 50.0f, _animFrame );
			mcMons.m_skyHeight = _startH + eHeightW;
			// エフェクトを生成
			Sprite attackSpriteFront = _mons.m_manager.m_battleParam.m_sprEffectFront;
			for ( int i=0; i<_EFFECT_DIV; i++ ) {
				// With _EFFECT_DIV at 2, each call adds two trail effects, at progress 0.5 and
				// 1.0.
				float progress = (float)(i+1)/(float)_EFFECT_DIV;
				EffectHomerun effect = new EffectHomerun( attackSpriteFront, _mons, gPos, progress );
				_mons.m_manager.m_effectManager.addEffect( effect );
			}
			// 事後処理へ
			if ( _animFrame >= Config.MONSTER_TENSION_DEAD_MOVE_FRAME ) {
				_phase = _PHASE_PRE_END;
			}
			break;
		case _PHASE_PRE_END:
			_phase = _PHASE_END;
			// One call after the move completes, the sky height returns to its launch value,
			// removing the rocket offset.
			mcMons.m_skyHeight = _startH;
			break;
		}
	}
	
	// 終わったかどうかを取得します。
	public override bool	m_bEnd {
		get {
			return _bStart && _phase == _PHASE_END;
		}
	}
}
