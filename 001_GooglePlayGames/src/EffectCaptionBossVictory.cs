/*
 * Shows a victory clip on a sprite added to the parent and steps it through IN, STAY, OUT and END.
 * IN waits for the clip's "loop" label. STAY counts progress frames up to the given stay length
 * and sends the clip back to "loop" whenever it reaches "out". OUT plays "out" and waits for
 * "end". END makes m_bRequestRelease true.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//============================================================
// ボス勝利演出
//============================================================


/// @class EffectCaptionBossVictory
/// @brief ボス勝利演出クラス
/// フェーズ状態管理、WIN演出の再生と終了。

public class EffectCaptionBossVictory
	:	EffectBase
{
	//========================================
	// 定数
	//========================================

	// フェーズ
	public const int _PHASE_NONE	=		0;
	public const int _PHASE_IN		=		1;
	public const int _PHASE_STAY	=		2;
	public const int _PHASE_OUT		=		3;
	public const int _PHASE_END		=		4;
	
	//========================================
	// メンバー変数
	//========================================

	protected int					_stayFrame;
	/// <summary>
	/// Starts at the default 0, equal to _PHASE_NONE, so the constructor's _setPhase(_PHASE_IN) is
	/// a real change and plays "in".
	/// </summary>
	protected int					_phase;
	protected int					_frame;
	protected Sprite				_baseSpr;
	protected MovieClip				_victoryMc;

	//========================================
	// 実装
	//========================================

	//============================================================
	// コンストラクタ
	//============================================================
	
	/// @brief コンストラクタ
	/// @param[in] mc : クリップ
	/// @param[in] parent : 親クリップ
	/// @param[in] stayFram : 表示フレーム数
	/// @return なし
	
	public EffectCaptionBossVictory( MovieClip mc, DisplayObjectContainer parent, int stayFram )
	{
		//--------
		// 初期設定
		
		_stayFrame = stayFram;
		
		//--------
		// 土台
		
		_baseSpr = new Sprite();
		
		// 親に繋ぎ
		
		parent.addChild( _baseSpr );

		//--------
		// WINクリップ
		
		_victoryMc = mc;
		_victoryMc.x = 512;
		_victoryMc.y = 288;

		// 土台へ繋ぎ
		
		_baseSpr.addChild( _victoryMc );

		//--------

		_setPhase( _PHASE_IN );
	}

	//============================================================
	// リリース
	//============================================================
	
	public override void release()
	{
		//--------
		// お空へ
		
		if( _baseSpr != null )
		{
			if( _baseSpr.parent != null )
			{
				// Only the base sprite is detached; the victory clip leaves with it as its child.
				_baseSpr.parent.removeChild( _baseSpr );
			}
		}

		//--------
		
		_baseSpr = null;

		//--------

		base.release();
	}

	//============================================================
	// リリース
	//============================================================
	
	public override bool m_bRequestRelease
	{
		get
		{
			return _phase == _PHASE_END;
		}
	}
	
	//============================================================
	
	public override void	control()
	{
		//--------
		
		switch( _phase )
		{
			case _PHASE_IN:		_controlIn();		break;
			case _PHASE_STAY:	_controlStay();		break;
			case _PHASE_OUT:	_controlOut();		break;
		}
	}
	
	//============================================================
	
	public void	_setPhase( int phase )
	{
		//--------
		
		if( _phase != phase )
		{
			//--------
			
			_phase = phase;

			//--------
			
			switch( _phase )
			{
				case _PHASE_IN:		_changeIn();		break;
				case _PHASE_STAY:	_changeStay();		break;
				// Entry actions run only on a real change; _PHASE_END has none.
				case _PHASE_OUT:	_changeOut();		break;
			}
		}
	}

	//============================================================
	
	public bool	_PhaseOut()
	{
		//--------
		
		return ( _phase == _PHASE_OUT );
	}

	//============================================================
	// IN制御
	//============================================================
	
	protected void _changeIn()
	{
		// 演出を開始したら終わるまで大人しく。
		ZnUtils.playLabel( _victoryMc, "in" );
	}

	// 制御
	protected void _controlIn()
	{
		if( _victoryMc.currentLabel == "loop" )
		{
			_setPhase( _PHASE_STAY );
		}
	}

	//============================================================
	// STAY制御
	//============================================================

	// 表示待機状態
	protected void _changeStay()
	{
		_frame = 0;
	}

	// 制御
	protected void _controlStay()
	{
		_frame += ASutil.GetProgressFrame();
		
		if( _frame >= _stayFrame )
		{
			_setPhase( _PHASE_OUT );
			// Example: stayFrame 90 with one progress frame per call leaves after 90 STAY calls,
			// while 0 or less leaves on the first; the return skips the loop correction for that
			// call.
			return;
		}
		
		// loop状態の戻り
		if( _victoryMc.currentLabel == "out" )
		{
			// Keeps the clip cycling: if its timeline reaches "out" during STAY, it is sent back
			// to "loop".
			ZnUtils.playLabel( _victoryMc, "loop" );
		}
	}

	//============================================================
	// OUT制御
	//============================================================

	// 表示終了状態
	protected void _changeOut()
	{
		ZnUtils.playLabel( _victoryMc, "out" );
	}

	// 制御
	protected void _controlOut()
	{
		if( _victoryMc.currentLabel == "end" )
		{
			_setPhase( _PHASE_END );
		}
	}
}
