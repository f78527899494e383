/*
 * Base for scroll-aware effects, with inert defaults that subclasses override: normal type, no
 * scroll following, no release request, a total frame count of 0, and no pause, colour or
 * scroll-position work. Pausing is counted rather than toggled. The m_pauseCount setter passes
 * only changes on to _pause, with true while the count is above zero.
 */
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//========================================
//========================================
public class EffectBase
	: IScrollObject
{
	public const int TYPE_NORMAL			= 0;	// 通常エフェクト
	public const int TYPE_AUTORELEASE		= 1;	// 一度再生したら自動削除するエフェクト（あーすちゅーん等）
	public const int TYPE_LOOP				= 2;	// ループ再生したら自分で削除するエフェクト（キャラアップ演出 LV104用）
	/// <summary>
	/// Type values are plain ints; EffectBase itself only stores TYPE_NORMAL.
	/// </summary>
	public const int TYPE_BATTLE_ACTION		= 3;	// バトルアクションを使用してスクロールしているエフェクト

	//----------
	
	protected int		_pauseCount;
	/// <summary>
	/// Nothing in this class changes these after construction; they keep their constructor values
	/// unless a subclass assigns them.
	/// </summary>
	protected bool		_bScrollFollow;
	protected int		_effectType;

	//============================================================
	
	public EffectBase()
	{
		// A count of 0 means running; any positive count means paused.
		_pauseCount = 0;
		_effectType = TYPE_NORMAL;
		_bScrollFollow = false;
	}

	//============================================================
	// リリース
	//============================================================

	public virtual void release()
	{
	}

	//============================================================
	// リリースのリクエスト
	//============================================================

	public virtual bool m_bRequestRelease
	{
		get
		{
			// リリースを要求しているかどうか
			return false;
		}
	}

	//============================================================
	// エフェクトタイプ
	//============================================================

	public virtual int m_effectType
	{
		get
		{
			return _effectType;
		}
	}

	//============================================================
	// 制御
	//============================================================

	public virtual void control()
	{
	}

	//============================================================
	// 停止
	// １以上の時は演出停止になる

	public virtual int m_pauseCount
	{
		// Write-only. Example: going from 0 to 2 calls _pause(true), 2 to 1 calls _pause(true)
		// again, and 1 to 0 calls _pause(false); assigning the current value calls nothing.
		set
		{
			// 内容が違う時だけ
			if( _pauseCount != value )
			{
				_pauseCount = value;
				
				_pause( ( _pauseCount > 0 ) );
			}
		}
	}

	//============================================================
	// 色変更
	//============================================================

	public virtual void setColorTransform( pumpkin.geom.ColorTransform color )
	{
	}

	//============================================================
	// フレーム数を返す。
	//============================================================

	public virtual int	getTotalFrame()
	{
		// 0-の場合は、特殊な処理をしない。
		return 0;
	}

	//============================================================
	// スクロール追従するかどうか
	//============================================================

	public virtual bool m_bScrollFollow
	{
		get
		{
			// スクロールに追従するかどうか
			// スクロールから離す事も出来る。（カットイン演出等）
			return _bScrollFollow;
		}
	}
	
	//============================================================
	
	public virtual void addScrollPos( AsPoint pos )
	{
		// 実装なし（用途に応じて、スクロールの移動する可能性に合わせてオーバライドしてください）
	}

	//============================================================
	// ポーズ処理
	//============================================================

	virtual protected void _pause( bool bPause )
	{
		// 現在はポーズ処理を行わない。
	}
}
