/*
 * Boss entrance scene: shows a named entrance clip, moves the boss into it, plays an attack
 * motion, then drops the boss back into its battle slot along an arc. Construction builds the clip
 * under the parent, hides the boss, and waits in PHASE_NONE until playIn is called. IN moves the
 * boss display into a sprite under the clip's "MonsterNull" holder and plays "in". At the "stay"
 * label the boss attacks. When that motion ends, the clip plays "out" while the boss flies for
 * _MOVE_FRAME frames from the holder's origin back to its saved stage point. Once both the flight
 * and the "end" label are done, the boss returns to normal ground handling and the phase becomes
 * END.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//============================================================
//
// ボスのキャプション演出
//
//============================================================
public class EffectCaptionBossEntrance : EffectBase
{
	protected const int	PHASE_NONE	= 0;
	protected const int	PHASE_IN	= 1;
	protected const int	PHASE_STAY	= 2;
	protected const int	PHASE_OUT	= 3;
	protected const int	PHASE_END	= 4;

	//----------
	
	protected const int _MOVE_FRAME		= 15;

	//========================================
	// 演出パス
	//========================================
	
	protected const string PATH = "boss/CaptionBoss.swf";

	//----------
	
	protected MovieClip			_baseMc;
	protected int				_phase;
	
	protected MovieClip			_bgMc;
	protected MovieClip			_monsNull;
	protected Sprite			_monsSpr;
	protected BattleMonster		_mons;
	/// <summary>
	/// Captured at IN, before the boss position is reset, so it can be restored after the flight.
	/// </summary>
	protected AsPoint			_defPos;
	
	protected AsPoint			_globalPos;
	protected AsPoint			_startPos;
	protected AsPoint			_endPos;
	protected int				_moveCount;

	protected float				_orgDrawScale;
	protected float				_height;
	
	/// <summary>
	/// Set once the clip reaches "end"; END needs this and a finished flight.
	/// </summary>
	protected bool				_bOutEnd;

	//============================================================

	public EffectCaptionBossEntrance(	DisplayObjectContainer	parent, BattleMonster boss )
	{
		//--------
		
		var resourceManager = ResourceManager.getInstance();

		// 演出作成
		_baseMc = resourceManager.createResource( "EntranceEffectMc", PATH );
		parent.addChild( _baseMc );

		//----------
		
		_monsNull = _baseMc.getChildByName( "MonsterNull" ) as MovieClip;

		_monsSpr = new Sprite();
		// The sprite that is scaled and moved during the flight; the boss clip is placed inside it
		// at IN.
		_monsNull.addChild( _monsSpr );
		
		//----------
		
		_mons = boss;
		
		_mons.visible( false );
		
		_mons.m_mcMons.m_skyDrop = -_mons.m_mcMons.m_skyHeight;
		
		// Saved while the boss is still in its battle placement, and later used to size the
		// sky-drop change during the flight.
		_orgDrawScale = _mons.m_mcMons.calcDrawScale();
		
		//----------

		// 名前
		string name = _mons.m_dispProfSpecies.m_name + MessageManager.getInstance().getMessage( 1578 ) + _mons.m_level.ToString(); // ＬＶ

		TextControl.setText( _baseMc.getChildByTree( "MonsterNameMc.textDt" ), name, false, true, null );
		
		//----------
		
		ZnUtils.StopLabel( _baseMc, "stop" );
		
		//----------
		
		_phase = PHASE_NONE;
	}

	//============================================================

	public override void release()
	{
		// シクエンスデータの削除

		if( _baseMc.parent != null )
		{
			_baseMc.parent.removeChild( _baseMc );
			// _baseMc is nulled only when it had a parent.
			_baseMc = null;
		}
		
		base.release();
	}

	//============================================================

    public void playIn()
    {
		// _setPhase ignores a repeat, so calling playIn again after IN does nothing beyond the
		// assert.
		DebugUtil.assert( _phase == PHASE_NONE, "想定外のタイミングで演出開始 - EffectCaptionBossEntrance" );

		_setPhase( PHASE_IN );
	}

	//============================================================
	
	public override bool m_bRequestRelease
	{
		get
		{
			return ( _phase == PHASE_END );
		}
	}
	
	//============================================================

	public bool  m_bPhaseEnd
	{
		get
		{
			return ( _phase == PHASE_END );
		}
	}
	
	//============================================================
	
	public override void	control()
	{
		//--------

		switch( _phase )
		{
			case PHASE_IN:		_controlIn();		break;
			case PHASE_STAY:	_controlStay();		break;
			case PHASE_OUT:		_controlOut();		break;
		}
	}

	//============================================================
	
	protected void	_setPhase( int phase )
	{
		//--------

		if( _phase != phase )
		{
			_phase = phase;
			
			switch( _phase )
			{
				case PHASE_IN:		_changeIn();		break;
				case PHASE_STAY:	_changeStay();		break;
				case PHASE_OUT:		_changeOut();		break;
			}
		}
	}
	
	//============================================================
	
	protected void	_changeIn()
	{
		//--------

		_defPos = _mons.m_pos.clone();
		_globalPos = _mons.m_globalPos;
		
		
		float	scale = 1;

		// The sprite is scaled by the inverse of the depth scale at depth 0, e.g. a depth scale of
		// 0.8 gives 1.25.
		scale *= 1.0F / _mons.m_manager.m_battleParam.m_depthField.calcDepthScale( 0.0f );
		
		// 表示object prantを付け替える。
		_mons.getMc().parent.removeChild( _mons.getMc() );
		// Reparenting takes the boss clip out of its battle layer; _controlOut adds it back to the
		// depth field after the flight.
		_monsSpr.addChild( _mons.getMc() );
		
		_monsSpr.scaleX = scale;
		_monsSpr.scaleY = scale;
		
		//モンスターの位置リセットをしている為、設定座標をオリジナルに戻す
		_mons.m_pos = new AsPoint();
		
		//モンスターを表示する。
		_mons.visible( true );
		 
		// 地面とのシフト無効にする。
		_mons.setDirectMode( true );
		
		// 地上の場合は影はいらない
		_mons.m_mcMons.m_shadowLayer = null;
		
		ZnUtils.playLabel( _baseMc, "in" );
	}

	//============================================================
	
	protected void	_controlIn()
	{
		if( AScomp.currentFrameLabel( _baseMc ) == "stay" )
		{
			_setPhase( PHASE_STAY );
		}
	}

	//============================================================
	
	protected void	_changeStay()
	{
		//--------

		_mons.setMotion( "attack", false );
	}

	//============================================================
	
	protected void	_controlStay()
	{
		//--------
		// モンスターの攻撃モーション終了次第、処理終了
		
		if( _mons.m_mcMons.m_bEndMotion )
		{
			_mons.setMotion( "stay", false );

			_setPhase( PHASE_OUT );
		}

	}
	
	//============================================================
	
	protected void	_changeOut()
	{
		//--------
		
		ZnUtils.playLabel( _baseMc, "out" );
		
		// モンスターの移動座標設定
		
		_startPos = new AsPoint();

		// The saved stage point is turned into the holder's local space, so the flight, which
		// starts at the holder origin, ends where the boss stood.
		UnityEngine.Vector2 pos = _monsNull.globalToLocal( _globalPos.v );
		
		_endPos = new AsPoint( pos.x, pos.y );
		
		//--------
		
		_bOutEnd = false;

		// The counter restarts from 0; _controlOut adds progress frames at the end of each call.
		_moveCount = 0;

		_height = 60;                             // 山なりの高さ
		
		// 影を戻す
		_mons.m_mcMons.m_shadowLayer = _mons.m_manager.m_battleParam.m_depthField.m_sprShadow;
	}

	//============================================================
	
	protected void	_controlOut()
	{
		//--------
		// モンスターの移動

		if( _moveCount <= _MOVE_FRAME )
		{
			_monsSpr.x = Interpolate.GetF( 0, _MOVE_FRAME, _startPos.x, _endPos.x,  0,  _moveCount );
			// Same interpolation on both axes, with -_height (60) on y giving the arc, as in
			// BulletAlgoCurve.
			_monsSpr.y = Interpolate.GetF( 0, _MOVE_FRAME, _startPos.y, _endPos.y, -_height, _moveCount );
			
			// m_skyDrop is minus the sky height less an interpolated amount of the sky height
			// scaled by the draw scale saved at construction.
			_mons.m_mcMons.m_skyDrop = -( _mons.m_mcMons.m_skyHeight - Interpolate.GetF( 0, _MOVE_FRAME, 0, _orgDrawScale * _mons.m_mcMons.m_skyHeight, 0, _moveCount ) );
			
			_mons.m_mcMons.draw();
		}
		else
		{
			// Trace with one progress frame per call: counts 0 to 15 run the flight, count 16 runs
			// this branch, so it runs at least once before END and again on every call while
			// waiting for "end".
			BattleParam battleParam = _mons.m_manager.m_battleParam;
			
			_mons.m_mcMons.m_skyDrop = 0;
			
			battleParam.m_depthField.addDepthObject( _mons );

			_mons.m_pos = _defPos.clone();
			
			_mons.controlPre();
			_mons.control();
			_mons.controlEmission();
			_mons.controlAft();
			
			_mons.draw();
		}
		
		//--------
		// 終了確認

		if( !_bOutEnd && AScomp.currentFrameLabel( _baseMc ) == "end" )
		{
			_bOutEnd = true;
		}

		//--------
			
		if( _bOutEnd &&
			_moveCount > _MOVE_FRAME )
		{
			//--------
			
			var	battleManager = _mons.m_manager;
			var	battleParam   = battleManager.m_battleParam;
		
			//--------
			// 地面とのシフト無効にする。
			
			_mons.setDirectMode( false );

			//--------
			
			var depthDist = _mons.m_posX - battleParam.m_bgInfo.m_scrollPos - 341.33334F;
			
			battleParam.m_bgManager.enableSolidOffset( true, depthDist );
			
			//--------
			
			_setPhase( PHASE_END );
		}

		//--------
		
		_moveCount += ASutil.GetProgressFrame();
	}
}
