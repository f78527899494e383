/*
 * Plays the monster's dead motion. For monsters in tactical sky that have both drop frames set, it
 * lowers the clip's sky height from its starting value to 0 across those motion frames. When the
 * motion ends it triggers the item drop, a smoke effect at the clip's bottom and a sound. It then
 * spends one call in the filter phase before m_bEnd turns true.
 */
using pumpkin.display;
using pumpkin.events;

/**
	通常のモンスター死亡管理クラスです。
*/
public class MonsterDeadNormal : MonsterDead
{
	/* ------------------------------
		定数です。
		------------------------------ */
	protected const int _PHASE_MOTION	= 0;		// モーション
	protected const int _PHASE_FILTER	= 1;		// フィルター
	protected const int _PHASE_END		= 2;		// 終了
	
	/* ------------------------------
		フィールドです。
		------------------------------ */
	protected int		_phase;						// フェーズです。
	protected float		_startSkyHeight;			// 開始時の空中の高さです。
	
	/* ------------------------------
		コンストラクタです。
		------------------------------ */
	/**
		コンストラクタです。
	*/
	public MonsterDeadNormal( BattleMonster mons, bool bDropItem )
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
		_mons.m_mcMons.setMotion( "dead", false, false );
		// モーション
		_phase = _PHASE_MOTION;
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
		case _PHASE_MOTION:
			// 落下処理
			float heightFlt = 0.0f;
			if ( _mons.m_bTacticalSky
			          && mcMons.m_deadDropStartFrame != 0
			          && mcMons.m_deadDropEndFrame != 0 ) {
				// Height follows the motion's current frame between the two drop frames. In every
				// other case it stays 0, so monsters outside tactical sky are put on the ground on
				// the first call.
				heightFlt = Interpolate.GetF( mcMons.m_deadDropStartFrame, mcMons.m_deadDropEndFrame, _startSkyHeight, 0.0f, 0.0f, mcMons.m_currentFrame );
			}
			// モーションが終わっていたら
			if ( mcMons.m_bEndMotion ) {
				// On the motion's last call the height is forced to 0 whatever the interpolation
				// gave.
				heightFlt = 0.0f;
				//	アイテムドロップ
				_dropItem();
				// 煙エフェクト
				Sprite sprite = _mons.m_manager.m_battleParam.m_sprEffect;
				PosScale ps = mcMons.calcBottomPosScale();
				_mons.m_effectManager.addEffect( new EffectDead( sprite, ps ) );
				AsSoundManager.getInstance().playSe(134, 1.0f, 2, 0);
				// 次の処理
				_phase = _PHASE_FILTER;
			}
			mcMons.m_skyHeight = heightFlt;
			break;
		case _PHASE_FILTER:
			// The filter phase lasts exactly one control call.
			_phase = _PHASE_END;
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
