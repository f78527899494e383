/*
 * Plays one caption clip. The clip may hold on a "loop" or "_loop" label for a set number of
 * frames before its loop is switched off. The effect asks for release once the clip reaches "end"
 * or "_end", or when the clip no longer exists.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.swf;

//============================================================
//
// キャプション演出（大きなポーズ演出を行う為に起動するエフェクト）
//
//============================================================
public class EffectCaption : EffectOneMc
{
	//----------
	
	protected int	_loopCount;

	//============================================================

	public EffectCaption(	MovieClip			mc,
							DisplayObjectContainer	parent,
							AsPoint pos,
							int loopCount ) : base( mc, parent, pos )
	{
		_loopCount = loopCount;
	}

	/// <summary>
	/// setLoopFlag only stores this; isLoopEnable reports it, and endLoop, playOut and the loop
	/// countdown clear it.
	/// </summary>
	protected bool m_bLoop;
	public void stop()
	{
		_mcEffect.stop();
	}
	public void play()
	{
		_mcEffect.play();
	}
	public void visible( bool bVisible )
	{
		_mcEffect.visible = bVisible;
	}
	public void setLoopFlag( bool bLoop )
	{
		m_bLoop = bLoop;
	}
	public override bool m_bRequestRelease
	{
		get
		{
			if( _mcEffect == null )
			{
				// A missing clip counts as finished.
				return true;
			}
			
			// ループ中は指定フレーム数を数え、尽きたらループを解除する。
			
			if( _loopCount > 0 )
			{
				if( _mcEffect.currentLabel == "_loop" ||
					_mcEffect.currentLabel == "loop" )
				{
					// This getter counts down as a side effect, so each read while on a loop label
					// spends progress frames, and reading m_bStay reads this property too.
					// Example: loopCount 60 with one frame per read ends the loop after 60 reads;
					// a loopCount of 0 or less never ends it here.
					_loopCount -= ASutil.GetProgressFrame();
					
					if( _loopCount <= 0 )
					{
						m_bLoop = false;
						ASutil.setLoopOff( _mcEffect );
					}
				}
			}

			
			if( _mcEffect.currentLabel == "_end" )
			{
				return true;
			}
			
			if( _mcEffect.currentLabel == "end" )
			{
				return true;
			}

			//--------
			
			return false;
		}
	}

	public bool m_bStay
	{
		get
		{
			if( _mcEffect.currentLabel == "_loop" )
			{
				return true;
			}

			//--------
			
			if( _mcEffect.currentLabel == "loop" )
			{
				return true;
			}

			//--------
			
			if( m_bRequestRelease )
			{
				// A clip that asks for release also counts as staying.
				return true;
			}

			//--------
			
			return false;
		}
	}
	
	
	public virtual void endLoop()
	{
		m_bLoop = false;
		ASutil.setLoopOff( _mcEffect );
	}
	
	
	public virtual void playOut()
	{
		m_bLoop = false;
		ASutil.setLoopOff( _mcEffect );
		
		ZnUtils.playLabel( _mcEffect, "out" );
	}

	public bool isLoopEnable()
	{
		if( _mcEffect == null)
		{
			return false;
		}
		return m_bLoop;
	}
}
