/*
 * A scenery object on the depth field. It wraps an event movie clip loaded from an "Event/" file,
 * keeps its own position and scale, and joins depth sorting and scrolling through IDepthObject and
 * IScrollObject. control() copies the position to the clip and eases the scale toward a target.
 * drawShadow() fits a shadow sprite to the clip's bounds on the field's shadow layer, then hides
 * the clip.
 */
using pumpkin.display;
using pumpkin.geom;

public class FieldObject : EventDispatcherEx , IDepthObject , IScrollObject
{
	// ------------------------------------------------------------
	// コンストラクタ
	// ------------------------------------------------------------

	public FieldObject(string file, string mcName, DepthField depthField, AsPoint pos)
	{
		_depthField = depthField;

		// The position is copied, so later changes to the caller's point do not move the object.
		// addScrollPos changes only this copy.
		_pos = pos.clone();
		_objectMc   = new MovieClip();

		_bRequestRelease = false;

		_bScrollFollow = true;

		_shadowSpr = new Sprite();

		_scale = 1.0f;
		_baseScale = 1.0f;

		_nextScale = 1.0f;

		_depthScale = 1.0f;

		_bmpShadow = ResourceManager.getInstance().createBitmap ("Monster/MonsterShadow.png");
		_shadowSpr.addChild( _bmpShadow );
		_setShadowScale();
	
		// The event clip is added when loading completes; until then _objectMc is an empty
		// container that can still be positioned.
		ResourceManager.getInstance().load("Event/"+file, (ResourceManager.IResourceLoader resLoader) =>
			{
				var rwEventMc = ResourceManager.getInstance().createResource(mcName, "Event/"+file);
				_objectMc.addChild(rwEventMc);
			}, null, false);
	}

	public AsPoint m_pos
	{
		get { return _pos; }
	}

	public AsPoint m_globalPos
	{
		// Global position of the clip's origin, computed through localToGlobal on each read.
		get { return new AsPoint(_objectMc.localToGlobal(new AsPoint().v)); }
	}

	public bool m_bRequestRelease
	{
		get { return _bRequestRelease; }
	}

	// ------------------------------------------------------------
	// 開放
	// ------------------------------------------------------------

	public override void release()
	{
		// The clip is detached and cleared only when it has a parent. The shadow sprite is
		// detached but kept.
		if (_objectMc != null && _objectMc.parent != null)
		{
			_objectMc.parent.removeChild(_objectMc);
			_objectMc = null;
		}

		if (_shadowSpr.parent != null) {
			_shadowSpr.parent.removeChild(_shadowSpr);
		}

		base.release();
	}

	// ------------------------------------------------------------
	// 制御
	// ------------------------------------------------------------

	public void control()
	{
		_objectMc.x = _pos.x;
		_objectMc.y = _pos.y;

		if (_scale != _nextScale) {
			// The scale moves halfway to _nextScale on each call. For example, 1.0 heading for 2.0
			// gives 1.5, then 1.75, then 1.875. The clip's scale combines this with the depth and
			// base scales.
			_scale = (_scale + _nextScale) / 2f;
			_objectMc.scaleY = _objectMc.scaleX = _scale * _depthScale * _baseScale;
		}
	}

	// ------------------------------------------------------------
	// 影描画
	// ------------------------------------------------------------

	public void drawShadow()
	{
		MovieClip shadowMc = _getShadowMc();
		if (shadowMc != null)
		{
			_drawShadow(shadowMc);
		}
		else if( _shadowSpr.parent != null ){
			_shadowSpr.parent.removeChild(_shadowSpr);
		}
	}

	protected MovieClip _getShadowMc()
	{
		return _objectMc;
	}

	protected void _drawShadow(MovieClip shadowMc)
	{
		_shadowSpr.scaleY = _shadowSpr.scaleX = _baseScale * _depthScale * _scale;

		// The bounds are measured in the shadow layer's coordinates, so the shadow sprite covers
		// the clip's area on that layer.
		var rect = shadowMc.getBounds(_depthField.m_sprShadow);
		_shadowSpr.width = rect.width;
		_shadowSpr.height = rect.height;
		_shadowSpr.x = rect.x;
		_shadowSpr.y = rect.y;
		_depthField.m_sprShadow.addChild(_shadowSpr);

		shadowMc.visible = false;
	}

	protected void _setShadowScale() {
		_bmpShadow.scaleY = _bmpShadow.scaleX = _baseScale * _depthScale * _scale;
	}

	// ------------------------------------------------------------
	// IDepthObject
	// ------------------------------------------------------------

	public MovieClip getMc()
	{
		return _objectMc;
	}

	public float getDepth()
	{
		// The y position serves as the depth value for sorting.
		return _pos.y;
	}

	public void setDepthScale(float scale)
	{
		_depthScale = scale;
	}

	public void setColorTransform(ColorTransform color)
	{
		if (_objectMc != null) {
			ASutil.TransformColor(_objectMc, color);
		}
	}

	// ------------------------------------------------------------
	// IScrollObject
	// ------------------------------------------------------------

	public bool m_bScrollFollow
	{
		get{ return _bScrollFollow; }
	}

	public void addScrollPos(AsPoint pos)
	{
		// Scrolling shifts the stored position; the clip follows on the next control().
		_pos.x += pos.x;
		_pos.y += pos.y;
	}

	protected MovieClip   _objectMc;
	protected AsPoint     _pos;

	protected Sprite      _shadowSpr;

	protected float       _baseScale ;
	protected DepthField  _depthField;

	protected bool        _bRequestRelease;

	protected Bitmap _bmpShadow;

	// 追加：座標移動を、画面外をエンカウント後にｘ移動分を補正するか。
	protected bool _bScrollFollow;

	// 大きくするためのスケール
	protected float _nextScale, _depthScale, _scale;
}
