/*
 * Bullet that flies along an arc from the shot point to a target point that can be refreshed every
 * frame. Arc height grows with the horizontal distance. Flight time is computed the same way as in
 * the straight and absorb variants. The facing angle follows each frame's step, so the clip tilts
 * along the curve.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//============================================================
//
// 弾のアルゴリズム「カーブ型」
//
//============================================================
public class BulletAlgoCurve : BulletAlgo
{
	//----------

	protected float 	_height;				// 山なりの高さ
	protected int 		_moveFrame;				// 移動経過フレーム数
	protected int 		_moveEndFrame;			// 移動終了フレーム

	//============================================================
	
	public BulletAlgoCurve( AsPoint shootPos, AsPoint targetPos, float z0, float moveFrameCf, int moveFrameMin, float speedRatio ) : base( shootPos, targetPos )
	{
		//--------------------------------
		// 弾の山の高さの計算

		float	dist_x	= Mathf.Abs( _startPos.x - _endPos.x );
		
		// Example: a horizontal gap of 400 with z0 0.25 gives an arc height of 100; a shot with no
		// horizontal gap has no arc and lasts moveFrameMin frames.
		_height = dist_x * z0;

		//--------------------------------
		// 移動終了フレーム数の計算

		_moveEndFrame = ZnUtils.max( ( dist_x * moveFrameCf / 1024.0f * speedRatio ).toInt(), moveFrameMin );

		//--------------------------------
		// 現在までの経過フレーム数
		
		_moveFrame = 0;
	}

	//============================================================
	
	public override void release()
	{
		// 親クラス執行
		
		base.release();

		//--------
		
	}

	//============================================================
	
	public override bool		m_bMoveEnd
	{
		get
		{
			// 移動が終了したかどうか
			
			return ( _moveFrame >= _moveEndFrame );
		}
	}
	
	//============================================================
	
	public override void		control( AsPoint endPos )
	{
		//--------
		
		if( !m_bMoveEnd )
		{
			//--------
			// 移動終了座標取得
		
			_endPos = endPos.clone();
			
			//--------
			
			_moveFrame += ASutil.GetProgressFrame();

			//--------
			// 現在位置記憶
			
			var	cur_pos = _nowPos.clone();
			
			//--------
			
			_nowPos.x = Interpolate.GetF( 0, _moveEndFrame, _startPos.x, _endPos.x, 0,     _moveFrame );
			// The fifth argument is the negated height where BulletAlgoStraight passes 0; that is
			// the only difference between the two control methods.
			_nowPos.y = Interpolate.GetF( 0, _moveEndFrame, _startPos.y, _endPos.y, -_height, _moveFrame );

			//--------
			
			if( _moveFrame <= _moveEndFrame )
			{
				//--------
				// 移動量から角度と横反転を計算する。

				_calcAngleAndFlipX( _nowPos.subtract( cur_pos ) );
			}
		}
	}
}
