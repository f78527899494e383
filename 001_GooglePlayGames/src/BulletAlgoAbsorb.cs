/*
 * Bullet that first rises by a fixed step for a few calls and then travels from its recorded start
 * to a target point that may change every frame. Flight length in frames comes only from the
 * horizontal distance. Progress is counted with ASutil.GetProgressFrame, so the step per call
 * follows the elapsed frames.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//============================================================
//
// 弾のアルゴリズム「吸い込まれ型」
//
//============================================================
public class BulletAlgoAbsorb : BulletAlgo
{
	//----------

	protected int 			_moveFrame;				// 移動経過フレーム数
	protected int 			_moveEndFrame;			// 移動終了フレーム
	
	private const int	_POPUP_FRAME	= 5;
	private int			_popupFrame;				// ポップアップ 残りフレーム数

	//============================================================
	
	public BulletAlgoAbsorb( AsPoint startPos, AsPoint endPos, float moveFrameCf, int moveFrameMin, float speedRatio ) : base( startPos, endPos )
	{
		//--------------------------------
		// 移動終了フレーム数の計算

		float	dist_x	= Mathf.Abs( _startPos.x - _endPos.x );
		
		// Example: a horizontal gap of 512 with moveFrameCf 60 and speedRatio 1 gives 512*60/1024
		// = 30 frames; moveFrameMin is the floor, so a purely vertical shot still lasts
		// moveFrameMin frames.
		_moveEndFrame = ZnUtils.max( ( dist_x * moveFrameCf / 1024.0f * speedRatio ).toInt(), moveFrameMin );

		//--------------------------------
		// 現在までの経過フレーム数
		
		_moveFrame = 0;

		//--------------------------------
		// ポップアップ初期設定
			
		_popupFrame = _POPUP_FRAME;
	}

	//============================================================

	private static AsPoint _POPUP_SPEED = new AsPoint( 0, -7 );
	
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
		// If both the computed count and moveFrameMin are 0 or less, this is true from the start
		// and control neither rises nor moves.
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
			// 現在位置記憶
			
			var	cur_pos = _nowPos.clone();

			//--------
			// 移動

			if( _popupFrame > 0 )
			{
				// ポップアップ

				_popupFrame -= ASutil.GetProgressFrame();

				// During the rise _moveFrame stays 0, so m_bMoveEnd remains false; each call moves
				// by (0, -7) whatever the elapsed frames, and the resulting angle is -90 with no
				// flip.
				_nowPos.offset( _POPUP_SPEED.x, _POPUP_SPEED.y );
			}
			else
			{
				_moveFrame += ASutil.GetProgressFrame();

				// After the rise, position is computed from _startPos, not from the risen point,
				// toward the _endPos refreshed from the argument on this call.
				_nowPos.x = Interpolate.GetF( 0, _moveEndFrame, _startPos.x, _endPos.x, 0, _moveFrame );
				_nowPos.y = Interpolate.GetF( 0, _moveEndFrame, _startPos.y, _endPos.y, 0, _moveFrame );
			}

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
