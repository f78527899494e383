/*
 * Owns a list of effects and runs them each frame, releasing those that ask for it. It also passes
 * pause state, colour transforms and scroll changes on to every effect it holds. Pausing is
 * counted, so nested pause and unpause calls must pair up. Each effect added, and each effect at
 * every pause change, gets the current count.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class EffectManager  
{
	//─────────────────────────────────────
	public EffectManager()
	{
		_aEffect = new ArrayList();
	}
	
	//─────────────────────────────────────
	public void release()
	{
		clearEffect();
		_aEffect = null;
	}
	//─────────────────────────────────────
	public void control()
	{
		// A new list is built instead of removing items during the loop; effects that ask for
		// release are released and left out.
		ArrayList newAry = new ArrayList();
		foreach( EffectBase effect in _aEffect )
		{
			// control runs before the release check, so an effect that finishes this frame is
			// released in the same frame.
			effect.control();						//制御
			
			if( effect.m_bRequestRelease )			//破棄
				effect.release();
			else
				newAry.Add( effect );
		}
		_aEffect = newAry;
	}
	//─────────────────────────────────────
	public void addEffect( EffectBase effect )
	{
		// Without this, an effect added during a pause would keep running until the next pause
		// change.
		effect.m_pauseCount = _pauseCount;			//現在のポーズ数を適用
		_aEffect.Add( effect );
	}
	//─────────────────────────────────────
	public void releaseEffect( EffectBase effect )
	{
		// Effects not held by this manager are ignored, so they are not released here.
		int index = AScomp.indexOf( _aEffect , effect );
		if( 0 <= index )
		{
			AScomp.splice( _aEffect , index , 1 );
			effect.release();
		}
	}
	//─────────────────────────────────────
	public void clearEffect()
	{
		foreach( var effect in _aEffect )
			( effect as EffectBase ).release();
		// Every effect is released before the list is emptied, so none is dropped without release.
		_aEffect.Clear();
	}
	//─────────────────────────────────────
	public bool isExist( EffectBase effect )
	{
		return 0 <= AScomp.indexOf( _aEffect , effect );
	}
	//─────────────────────────────────────
	public bool isExsistEffectType( int type )
	{
		foreach( var effect in _aEffect )
		{
			if( (effect as EffectBase).m_effectType == type ) return true;
		}
		return false;
	}
	//─────────────────────────────────────
	//	全体に適用
	public void setColorTransform( ColorTransform color )
	{
		foreach( var effect in _aEffect )
		{
			(effect as EffectBase).setColorTransform( color );
		}
	}
	//─────────────────────────────────────
	public void pause( bool bPause )
	{
		// Pause is counted: two pause(true) calls need two pause(false) calls before effects
		// resume.
		if(bPause)
			_pauseCount ++;
		else
			_pauseCount --;
		// The count must never fall below zero; an extra unpause trips this assert.
		DebugUtil.assert( 0 <= _pauseCount , "EffectManagerの ポーズ解除が必要以上に呼ばれています" );

		foreach( var effect in _aEffect )
		{
			(effect as EffectBase).m_pauseCount = _pauseCount;
		}
	}
	//─────────────────────────────────────
	public void adjustScrollObject( BGInfo bginfo )
	{
		bginfo.adjustScrollObject( _aEffect );
	}
	//─────────────────────────────────────
	/// <summary>
	/// 指定クラスの全エフェクトを探索
	/// </summary>
	/// <param name="classRef">指定クラスの完全一致で判定</param>
	/// <returns>指定クラスオブジェクトの配列</returns>
	public ArrayList findEffectAryByClass( Type classRef )
	{
		ArrayList	retArray = new ArrayList();
		foreach( var effect in _aEffect )
		{
			// Only an exact type match counts, so subclasses of classRef are not returned.
			if( effect.GetType() == classRef )
			{
				retArray.Add( effect );
			}
		}
		return retArray;
	}
	
	//─────────────────────────────────────
	protected ArrayList _aEffect;
	protected int		_pauseCount;
}
