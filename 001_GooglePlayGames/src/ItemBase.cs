/*
 * A collectible on the battle field: a display clip placed at _pos, plus a shadow sprite copied
 * into the depth field's shadow layer. Each frame the owner calls control, which copies _pos onto
 * the clip, and then drawShadow. Collecting sets _bGet and _bRequestRelease together. The owner
 * polls both flags and raises a get event before it releases the item. Subclasses change the
 * shadow, the hit test and the collection rules through the virtual hooks.
 */
using UnityEngine;
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.geom;

public class ItemBase : EventDispatcherEx, IDepthObject, IScrollObject {

	protected const float _SHADOW_BMP_W = 137f;
	protected const float _SHADOW_BMP_H = 47f;

	protected ItemManager _manager;

	protected MovieClip _itemMc;
	protected AsPoint _pos;
	protected bool _bGet;
	protected Sprite _shadowSpr;
	protected float _baseScale;

	protected DepthField _depthField;
	protected bool _bRequestRelease;
	protected ItemInfo _info;
	protected Bitmap _bmpShadow;
	protected bool _bScrollFollow;

	protected float _depthScale;
	protected float _scale;

	protected MovieClip _backMc;
	
	/// <summary>
	/// _setShadowScale is called here, so a subclass override of it runs before the subclass
	/// constructor body.
	/// </summary>
	public ItemBase( ItemManager manager, DepthField depthField ) {
		_manager = manager;
		_depthField = depthField;
		
		_itemMc = new MovieClip();
		_pos = new AsPoint();
		
		_bGet = false;
		_bRequestRelease = false;
		_bScrollFollow = true;
		
		_shadowSpr = new Sprite();
		_scale = 1f;
		_baseScale = 1f;
		_depthScale = 1f;
		
		_bmpShadow = ResourceManager.getInstance().createBitmap( MCMonster.getShadowImagePath() );
		_shadowSpr.addChild( _bmpShadow );
		
		_setShadowScale();
	}

	public AsPoint m_pos {
		get {
			return _pos;
		}
	}

	public AsPoint m_globalPos {
		get {
			return new AsPoint( _itemMc.localToGlobal( new AsPoint().v ) );
		}
	}

	public bool m_bGet {
		get {
			return _bGet;
		}
	}

	public ItemInfo m_info {
		get {
			return _info;
		}
	}

	public bool m_bRequestRelease {
		get {
			return _bRequestRelease;
		}
	}

	public virtual bool m_bGetCursor {
		get {
			return false;
		}
	}

	public override void release() {
		if( _itemMc != null && _itemMc.parent != null ) {
			_itemMc.parent.removeChild( _itemMc );
			_itemMc = null;
		}
		
		if( _shadowSpr.parent != null ) {
			_shadowSpr.parent.removeChild( _shadowSpr );
		}
		
		base.release();
	}

	public virtual void control() {
		_itemMc.x = _pos.x;
		_itemMc.y = _pos.y;
	}

	/// <summary>
	/// When there is no shadow clip this frame, any shadow sprite left in the layer from an earlier
	/// frame is taken out.
	/// </summary>
	public virtual void drawShadow() {
		MovieClip shadowMc = _getShadowMc();
		if( shadowMc != null ) {
			_drawShadow( shadowMc );
		} else if( _shadowSpr.parent != null ) {
			_shadowSpr.parent.removeChild( _shadowSpr );
		}
	}

	protected virtual MovieClip _getShadowMc() {
		return _itemMc.getChildByName( "shadow" ) as MovieClip;
	}

	protected virtual void _drawShadow( MovieClip shadowMc ) {
		_shadowSpr.scaleY = _shadowSpr.scaleX = _baseScale * _depthScale * _scale;

		// The stage bounds give the top-left corner, which is mapped into the shadow layer, and
		// the bounds in the layer's own space give the size. The source clip is then hidden so
		// that only the copy shows.
		Rectangle rStage = shadowMc.getBounds( _depthField.m_sprShadow.stage );
		Vector2 v = _depthField.m_sprShadow.globalToLocal( new Vector2( rStage.x, rStage.y ) );
		Rectangle r = shadowMc.getBounds( _depthField.m_sprShadow );
		_shadowSpr.width	= r.width;
		_shadowSpr.height	= r.height;
		_shadowSpr.x		= v.x;
		_shadowSpr.y		= v.y;
		_depthField.m_sprShadow.addChild( _shadowSpr );
		shadowMc.visible	= false;
	}

	protected virtual void _setShadowScale() {
		_bmpShadow.scaleY = _bmpShadow.scaleX = _baseScale * _depthScale * _scale;
	}

	public virtual MovieClip getMc() {
		return _itemMc;
	}

	/// <summary>
	/// A collected item reports a fixed 512; otherwise its depth follows y.
	/// </summary>
	public virtual float getDepth() {
		if( _bGet ) {
			return 512f;
		}
		
		return _pos.y;
	}

	public virtual void setDepthScale( float scale ) {
		_depthScale = scale;
	}

	/// <summary>
	/// It is a hit when the cursor is within 32 units of the clip's global origin. For example, an
	/// origin at (100,200) and a cursor at (120,220) are about 28.3 apart, which is a hit.
	/// </summary>
	protected virtual bool _isHitCursor() {
		AsPoint p = new AsPoint( _itemMc.localToGlobal( new AsPoint().v ) );
		AsPoint pc = TargetCursor.getInstance().m_cursorPos;
		AsPoint pcp = pc.subtract( p );
		return pcp.length < 32f;
	}

	/// <summary>
	/// The pos argument is not read. Only items that allow cursor collection are taken, and only
	/// when the cursor is near.
	/// </summary>
	public virtual void checkHit( System.Collections.ArrayList aMonster, CreatureCarriage carriage, AsPoint pos ) {
		if( m_bGetCursor && _isHitCursor() ) {
			_get();
		}
	}

	protected virtual void _playLandingSe() {
	}

	/// <summary>
	/// Asks for release once the right edge (origin x plus width) reaches 0 or less. For example, x
	/// -60 with width 50 gives -10.
	/// </summary>
	protected virtual void _checkScreenOut() {
		AsPoint p = new AsPoint( _itemMc.localToGlobal( new AsPoint().v ) );
		float xa = p.x + _itemMc.width;
		
		if( xa <= 0 ) {
			_bRequestRelease = true;
		}
	}

	public virtual void effectGetStart( Sprite priority ) {
	}

	public virtual void setColorTransform( ColorTransform color ) {
		if( _itemMc != null ) {
			ASutil.TransformColor( _itemMc, color );
		}
	}

	protected virtual void _get() {
		_bGet = true;
		_bRequestRelease = true;
	}

	public virtual void mouseUp( AsPoint pos ) {
	}
	
	public virtual bool m_bScrollFollow {
		get {
			return _bScrollFollow;
		}
	}
	
	public virtual void addScrollPos( AsPoint pos ) {
		_pos.x += pos.x;
		_pos.y += pos.y;
	}
}
