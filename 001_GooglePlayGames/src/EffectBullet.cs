/*
 * Moves a single effect clip along a path supplied by a BulletAlgo. construct stores the hit
 * offset, asks the overridable _getStartPos and _getEndPos for the endpoints, then calls
 * _createBulletAlgo. A subclass must override _createBulletAlgo, because the base version asserts
 * and leaves no algorithm. Each unpaused control call refreshes the end point, advances the
 * algorithm with it, and copies its position, angle and flip onto the clip until the algorithm
 * reports arrival. The effect never requests its own release.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//========================================
//========================================
public class EffectBullet : EffectOneMc
{
	//----------
	
	protected BulletAlgo		_bulletAlgo;
	
	protected AsPoint 			_nowStartPos;
	protected AsPoint 			_nowEndPos;

	//============================================================
	
	protected AsPoint 			_hitPosOfs;		// 着弾位置とするモンスター座標からのオフセット

	//============================================================

	public EffectBullet()
	{
	}

	//============================================================
	
	public EffectBullet( DisplayObject			mc,
						 DisplayObject			parent,
						 AsPoint				hitPosOfs )
	{
		// The parameterless constructor leaves every field unset, so that path needs a later
		// construct call, as EffectBulletBattle makes.
		construct( mc, parent, hitPosOfs );
	}

	//============================================================
	
	public override void construct( DisplayObject			mc,
									DisplayObject			parent,
									AsPoint					hitPosOfs,
									bool					bIgnorePause = false )
	{
		//--------
		// インスタンス変数初期化処理

		base.construct( mc, parent, null, bIgnorePause );

		//--------

		_hitPosOfs = hitPosOfs;
		
		//--------
		
		_nowStartPos = _getStartPos();
		// These run after _hitPosOfs is stored because an overriding _getEndPos may add it, and
		// before _createBulletAlgo so the endpoints exist when the algorithm is built.
		_nowEndPos   = _getEndPos();

		//--------

		_createBulletAlgo();
	}

	//============================================================
	
	public override void release()
	{
		//--------
		
		if( _bulletAlgo != null )
		{
			_bulletAlgo.release();
			// Nulled so m_bMoveEnd reads true after release.
			_bulletAlgo = null;
		}

		//--------
		
		base.release();
	}

	//============================================================

	public override bool m_bRequestRelease
	{
		get
		{
			return false;
		}
	}

	//============================================================

	public bool m_bMoveEnd
	{
		get
		{
			//--------
			
			// 弾のアルゴリズムが無い、または 移動が完了した場合を trueとする
			
			return ( _bulletAlgo == null ) || _bulletAlgo.m_bMoveEnd;
		}
	}

	//============================================================
	
	public AsPoint		m_bulletGlobalPos
	{
		get
		{
			// Converts the clip's local origin, taken from a default AsPoint, to stage
			// coordinates.
			var	cur_pos = new AsPoint( _mcEffect.localToGlobal( new AsPoint().v ) );
			
			return cur_pos;
		}
	}

	//============================================================
	
	public float		m_bulletRotation
	{
		get
		{
			var	rote = _mcEffect.rotation;
		
			return rote;
		}
	}

	//============================================================
	
	public AsPoint		m_bulletScale
	{
		get
		{
			var scale = new AsPoint( _mcEffect.scaleX, _mcEffect.scaleY );
		
			return scale;
		}
	}
	
	//============================================================

	public override void control()
	{
		//--------
		
		if( _pauseCount > 0 )
		{
			// While paused, the clip freezes and the algorithm's frame count does not advance.
			return;
		}

		//--------
		
		_moveBulletMc();
	}
	
	//============================================================

	virtual protected AsPoint		_getStartPos()
	{
		return new AsPoint();
	}

	virtual protected AsPoint		_getEndPos()
	{
		return new AsPoint();
	}

	virtual protected void	_updateEndPos()
	{
	}
	
	//============================================================

	virtual protected void	_createBulletAlgo()
	{
		//--------
		
		DebugUtil.assert( false, "_createBulletAlgo は継承先で実装して下さい" );
		
		_bulletAlgo = null;
	}

	//============================================================
	
	virtual protected void	_moveBulletMc()
	{
		//--------
		
		if( !m_bMoveEnd )
		{
			//--------
			// 更新
			
			_updateEndPos();

			//--------
			// 移動
			
			if( _bulletAlgo != null )
			{
				//--------
				
				_bulletAlgo.control( _nowEndPos );
			
				// Read after control so the clip shows this frame's step.
				var	calc_pos = _bulletAlgo.m_nowPos;
			
				_mcEffect.x = calc_pos.x;
				_mcEffect.y = calc_pos.y;
			
				// Rotation takes the algorithm's -90..90 angle; scaleX is then rebuilt from
				// scaleY, e.g. scaleY 0.8 with flip gives -0.8, so any earlier scaleX value is
				// overwritten.
				_mcEffect.rotation = _bulletAlgo.m_nowAngle;
			
				// ここではスケール反転するのは難しいので、受け側に任せる（弾が複数種類ある場合がある為）
			
				_mcEffect.scaleX = ( _mcEffect.scaleY * (  _bulletAlgo.m_bNowFlipX ? -1 : 1 ) ).toFloat();
			}
		}
	}
}
