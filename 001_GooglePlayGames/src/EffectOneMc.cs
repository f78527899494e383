/*
 * Base class for effects built on one MovieClip. construct attaches the clip to a parent and can
 * place it at a global point. The clip is then used for positioning, scaling, colour, scroll moves
 * and pausing, and it is detached again on release. Release is requested when the clip is gone or
 * reaches an "end" or "_end" label. Subclasses that use the empty constructor must call construct
 * themselves before using the clip.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;

public class EffectOneMc : EffectBase
{
	//─────────────────────────────────────
	public EffectOneMc()
	{
	}
	//─────────────────────────────────────
	/// <param name="pos">グローバル座標</param>
	public EffectOneMc( 
		DisplayObject mc,
		DisplayObject	parent ,
		AsPoint pos=null		,bool bIgnorePause=false )
	{
		construct( mc , parent , pos ,bIgnorePause);
	}
	//─────────────────────────────────────
	/// <param name="pos">グローバル座標</param>
	public virtual void construct( 
		DisplayObject mc,
		DisplayObject	parent ,
		AsPoint pos=null		,bool bIgnorePause=false )
	{
		// If mc is not a MovieClip, _mcEffect stays null and every later clip operation does
		// nothing.
		_mcEffect = mc as MovieClip;
		_bIgnorePause = bIgnorePause;
		// construct always resets _bAdjustScroll, so subclasses must set it after calling
		// construct.
		_bAdjustScroll = false;
		if( _mcEffect != null )
		{
			(parent as DisplayObjectContainer).addChild( _mcEffect );
			if( pos != null )
				setGlobalPos( pos );
		}
	}
	//─────────────────────────────────────
	public override void release()
	{
		if( _mcEffect != null )
		{
			if( _mcEffect.parent != null )
				_mcEffect.parent.removeChild( _mcEffect );
			// Clearing the field makes m_bRequestRelease true and turns later calls into no-ops.
			_mcEffect = null;
		}
		base.release();
	}
	//─────────────────────────────────────
	public override bool m_bRequestRelease
	{
		get
		{
			if(_mcEffect == null) return true;
			string label = _mcEffect.currentLabel;
			// Either end label counts, so clips from different SWFs can signal that they are
			// finished.
			return label == "end" || label == "_end";
		}
	}
	//─────────────────────────────────────
	public MovieClip m_mcEffect{ get { return _mcEffect; }}
	//─────────────────────────────────────
	public void setGlobalPos( AsPoint globalPos )
	{
		if(_mcEffect != null)
		{
			// The global point is turned into the parent's local space, so the clip lands on the
			// same screen spot whatever the parent's transform.
			AsPoint pos = new AsPoint(_mcEffect.parent.globalToLocal(globalPos.v));
			_mcEffect.x = pos.x;
			_mcEffect.y = pos.y;
		}
	}

	/// <summary>
	/// 座標取得(Global)
	/// </summary>
	public AsPoint getGlobalPos()
	{
		AsPoint globalPos = null;
		if(_mcEffect != null)
		{
			// The clip's local origin is turned into global space; null is returned when there is
			// no clip.
			globalPos = new AsPoint(_mcEffect.localToGlobal( new AsPoint().v ));
		}
		return globalPos;
	}
	
	//─────────────────────────────────────
	public override void setColorTransform( ColorTransform color )
	{
		if( _mcEffect != null )
		{
			ASutil.TransformColor( _mcEffect , color );
		}
	}
	//─────────────────────────────────────
	public override void addScrollPos( AsPoint pos )
	{
		// Only effects that set _bAdjustScroll move with the background scroll.
		if( _mcEffect != null && _bAdjustScroll )
		{
			_mcEffect.x += pos.x;
			_mcEffect.y += pos.y;
		}
	}
	//─────────────────────────────────────
	public void setScale( double scale )
	{
		if( _mcEffect != null )
		{
			_mcEffect.scaleX = AScomp.toFloat( scale );
			_mcEffect.scaleY = AScomp.toFloat( scale );
		}
	}
	//─────────────────────────────────────
	override protected void _pause( bool bPause )
	{
		// Effects built with bIgnorePause keep playing through pauses.
		if(_mcEffect != null && !_bIgnorePause)
			ZnUtils.pauseMc( _mcEffect , bPause );
	}
	//─────────────────────────────────────
	protected MovieClip	_mcEffect;
	protected bool	_bAdjustScroll;		//	スクロールする
	protected bool	_bIgnorePause;		//	ポーズしない
}
