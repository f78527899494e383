/*
 * Shows a monster icon on the result screen that starts invisible and can play a falling drop
 * animation. enableAccel creates the drop from the icon's global position. After that,
 * controlAccel is called each frame to copy the drop's position and rotation, switch to the "dead"
 * motion and play a sound effect once when the drop ends. skip jumps straight to the final
 * position, and setDeadScale limits how far the icon is scaled up.
 */
using System.Collections;
using UnityEngine;

/**
 * モンスターアイコン情報
 */
public class BattleResultMonster : MonsterIcon
{
	/** アニメーションクラス変数 */
	private DirectDrop	_directDrop = null;
	/** SE再生済みフラグ */
	private bool		_bSe        = false;

	// +++++++++++++++++++++++++++++++++++++++++++++++
	/**
	 * コンストラクタ
	 */
	public BattleResultMonster(int speciesID)
	:base(speciesID)
	{
		m_bVisible = false;

		_bSe = false;
	}
	
	/**
	 * リリース
	 */
	public override void release()
	{
		base.release();
		
		if (_directDrop != null)
		{
			_directDrop.release();
			_directDrop = null;
		}
	}

	//--------------------------------------------------
	/**
	 * 演出開始
	 */
	public void enableAccel(bool bEnable, bool bPosRandom = true)
	{
		if( bEnable )
		{
			AsPoint v = m_globalPos;
			if( bPosRandom )
			{
				// The start x falls between -x/2 and 0: with a global x of 400, the value is
				// between -200 and 0 depending on Random.value.
				v.x = -(v.x/2.0f) + (Random.value)*(v.x / 2.0f);
			}else{
				v.x = 0;
			}
			// The start y is the negated global y; only when bEnable is true is a DirectDrop
			// created.
			v.y = -v.y;
			_directDrop = new DirectDrop(v);
		}
	}

	/**
	 * アニメーション制御
	 */
	public void skip()
	{
		if (_directDrop != null)
		{
			setMotion("dead");
			_directDrop.skip();
			m_posX = _directDrop.m_nextPt.x;
			m_posY = _directDrop.m_nextPt.y;
			// Only skip copies the position onto _mcMons directly; controlAccel sets only m_posX
			// and m_posY.
			_mcMons.x = this._pos.x;
			_mcMons.y = this._pos.y;
		}
	}

	/**
	 * アニメーション制御
	 */
	public bool controlAccel(ArrayList aMonster)
	{
		// 演出データがあれば更新
		if (_directDrop != null)
		{
			_directDrop.control();

			m_posX = _directDrop.m_nextPt.x;
			m_posY = _directDrop.m_nextPt.y;
			_mcMons.m_adjustRotation = _directDrop.m_rot;

			// 演出終了でする演出（1回のみ）
			if(_bSe == false && _directDrop.isEnd())
			{
				_bSe = true;
				setMotion("dead");
				AsSoundManager.getInstance().playSe(35, 1.0f, 2);
			}
			// Returns false when enableAccel has not created a drop.
			return _directDrop.isEnd();
		}
		
		// アクセル演出データがない
		return false;
	}

	/**
	 * デッドモーション時の背景サイズの調整
	 */
	public void setDeadScale(float deadScale)
	{
		// 拡大しすぎないように抑える
		float finalScale = (deadScale * _mcMons.m_initialScale);
		// Any part of the scale above deadScale is halved: deadScale 2 with initial scale 1.5
		// gives 3, then (3 - 2) / 2 + 2 = 2.5, and the base scale becomes 2.5 / 1.5 ≈ 1.67.
		if (finalScale > deadScale) {
			finalScale = (finalScale - deadScale) / 2.0f + deadScale;
		}
		_mcMons.m_baseScale = finalScale / _mcMons.m_initialScale;

	}
}
