/*
 * Base bullet path. It stores the start, end and current position, a facing angle and a horizontal
 * flip flag, but moves nothing itself. Subclasses advance _nowPos in control, which EffectBullet
 * calls every unpaused frame with the latest target point, and then reads m_nowPos, m_nowAngle and
 * m_bNowFlipX to place the clip. _calcAngleAndFlipX turns each frame's movement vector into an
 * angle kept within ±90 degrees plus a flip flag, so a sprite drawn facing right points left by
 * mirroring instead of turning upside down.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//============================================================
//
// 弾の動き方のアルゴリズム
//
//============================================================
public class BulletAlgo
{
	//----------
	
	protected AsPoint		_nowPos;			// 現在座標
	protected float			_nowAngle;			// 現在の斜め角度
	protected bool			_bNowFlipX;			// 現在の横反転状態

	//--------
	
	protected AsPoint		_startPos;			// 移動開始座標
	protected AsPoint		_endPos;			// 移動終了座標

	//============================================================

	public BulletAlgo( AsPoint startPos, AsPoint endPos )
	{
		//--------
		// 開始位置を記憶

		_startPos = startPos.clone();

		//--------
		// 終了位置を記憶

		_endPos = endPos.clone();

		//--------
		// 現在の位置＝開始位置として設定

		_nowPos = _startPos.clone();

		//--------
		// 角度は無しで設定

		_nowAngle = 0;

		//--------
		// 横反転はOFFで設定
		
		_bNowFlipX = false;
	}

	//============================================================
	
	public virtual void		release()
	{
	}

	//============================================================
	
	public virtual void		control				( AsPoint endPos )
	{
		// 特に制御はナシ
	}

	//============================================================
	
	public virtual bool		m_bMoveEnd
	{
		// The base class reports finished at once, so an algorithm whose subclass does not
		// override movement is treated as already arrived.
		get
		{
			// 移動が終了したかどうか

			return true;
		}
	}

	//============================================================
	
	public virtual AsPoint		m_nowPos
	{
		get
		{
			return _nowPos.clone();
		}
	}

	//============================================================
	
	public virtual float		m_nowAngle
	{
		get
		{
			// Stays 0 until a subclass calls _calcAngleAndFlipX.
			return _nowAngle;
		}
	}

	//============================================================

	public virtual bool			m_bNowFlipX
	{
		get
		{
			return _bNowFlipX;
		}
	}
	
	//============================================================
	// 計算用：角度と横反転のクリップの状態を計算する。
	// 引数は移動ベクトルを渡す
	//============================================================

	protected virtual void		_calcAngleAndFlipX( AsPoint diffPos )
	{
		//--------------------------------
		// 初期化

		_bNowFlipX = false;

		//--------------------------------
		// 角度の計算

		_nowAngle = ZnUtils.rad2deg( Mathf.Atan2( diffPos.y, diffPos.x ) );

		//--------

		if( _nowAngle > 90.0F )
		{
			// Example: a step of (-1, 1) gives Atan2 = 135 degrees, which is over 90, so the clip
			// is flipped and the angle becomes -45; a purely leftward step (180) becomes 0 with
			// flip.
			_bNowFlipX = true;

			_nowAngle -= 180.0F;
		}
		else
		if( _nowAngle < -90.0F )
		{
			_bNowFlipX = true;

			// Atan2 never exceeds ±180, so after this shift the angle lies in -90..90; a zero step
			// gives Atan2(0, 0) = 0, so angle 0 with no flip.
			_nowAngle += 180.0F;
		}
	}
}
