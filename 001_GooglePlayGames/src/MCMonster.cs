/*
 * Shows one monster as a loaded animation clip wrapped in layered sprites, with a ground shadow
 * drawn into a separate layer. construct resets the state, builds the sprite tree and shadow
 * bitmap, then loads the species clip (or the coffin clip). _analyzeMonsClip jumps the clip to
 * several labels to read its marker frames, shadow bounds and sway amplitudes, and the new clip
 * then starts on "walk" at a random frame. draw is meant to run every frame: it recomputes the
 * scale and collision size, moves the wrapper and the follow sprites, and places the shadow.
 * setMotion switches labels and rebuilds the effect clip list that draw and pause handling use.
 */
using UnityEngine;
using System.Collections;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;
using Sprite = pumpkin.display.Sprite;

/// <summary>
/// Display order under this object, bottom to top: _sprGroundNorm, _sprBackNorm, _sprOfsScale,
/// _sprFrontNorm, _sprCaption. _sprOfsScale holds _sprGround, _sprBack, _mcMons, _sprFront in that
/// order, so it carries the draw scale, the flip and the sky offset for all four.
/// </summary>
public class MCMonster : MovieClip {
    /// <summary>
    /// Leaves every field unset. construct must run before any other member, since nearly all of
    /// them dereference _mcMons or _profSpecies.
    /// </summary>
    public MCMonster() { }

    public MCMonster(int speciesId, bool bCoffin) {
        construct(speciesId, bCoffin);
    }

    /// <summary>
    /// calcBottomPosScale transforms a probe point this far along local x. The transformed distance
    /// divided by this length gives the accumulated scale.
    /// </summary>
    protected const float _SCALE_CHECK_LEN = 1000f;
    /// <summary>
    /// _drawShadow divides the target rectangle size by these fixed sizes to get the shadow scale.
    /// A 274x47 rectangle gives scaleX 2 and scaleY 1. They are not read from _bmpShadow, so they
    /// must match the image at getShadowImagePath.
    /// </summary>
    protected const float _SHADOW_BMP_W = 137f;
    protected const float _SHADOW_BMP_H = 47f;

    protected ProfileMonsterSpecies _profSpecies;
    protected bool _bCoffin;
                            
    /// <summary>
    /// The loaded clip. Members read its "monster", "collision" and "caption" children by name
    /// without null checks. "monster.bottom", "monster.shadow", "breath" and the mark children are
    /// checked in some places.
    /// </summary>
    protected MovieClip _mcMons;
    protected bool _bPause;
    protected bool _bSelected;
    /// <summary>
    /// Wrapper whose scaleX, scaleY and y are rewritten by _drawUpdateOfs on each draw.
    /// </summary>
    protected Sprite _sprOfsScale;
    protected float _drawScale;
    protected float _collisionSize;
    protected float _collisionHeight;
    protected float _baseScale;
    protected float _specificScale;
    /// <summary>
    /// Applied by draw to the "monster" child and to every clip in _aEffectMc.
    /// </summary>
    protected float _adjustRotation;
    protected AsPoint _adjustScale;
    protected DisplayObjectContainer _shadowLayer;
    protected Sprite _sprShadow;
    protected Bitmap _bmpShadow;
    /// <summary>
    /// These three values give the wrapper's y as -_skyHeight + _drawOffsetY - _skyDrop.
    /// _drawOffsetY is only ever set to 0 here.
    /// </summary>
    protected float _skyHeight;
    protected float _drawOffsetY;
    protected float _skyDrop;
    protected Sprite _sprCaption;
    /// <summary>
    /// The Norm sprites sit directly under this object and are unscaled. The plain ones sit inside
    /// _sprOfsScale and follow the monster child. The Bottom ones follow "monster.bottom" at 0.6 of
    /// its scale.
    /// </summary>
    protected Sprite _sprFrontNorm;
    protected Sprite _sprFront;
    protected Sprite _sprFrontBottom;
    protected Sprite _sprBackNorm;
    protected Sprite _sprBack;
    protected Sprite _sprBackBottom;
    protected Sprite _sprGroundNorm;
    protected Sprite _sprGround;
    protected Sprite _sprGroundBottom;
    /// <summary>
    /// These two are re-parented into the clip's "dam_mark" and "acce_mark" children on every
    /// setMotion.
    /// </summary>
    protected Sprite _sprDamMark;
    protected Sprite _sprAcceMark;
    /// <summary>
    /// Holds the frame label names of _mcMons, filled by _analyzeMonsClip. isValidMotion searches
    /// it.
    /// </summary>
    protected ArrayList _aLabel;
    /// <summary>
    /// Bounds of "monster.shadow" in _mcMons space, taken at the "stop" label. It stays an empty
    /// Rectangle when that child is absent.
    /// </summary>
    protected Rectangle _fixLocalShadowRect;
    /// <summary>
    /// These four values are frame numbers read from the monster child's labels while the outer
    /// clip sits at "attack". 0 means the label was not found. _numAttackHit starts at 1.
    /// </summary>
    protected int _attakHitFrame;
    protected int _attackRotStartFrame;
    protected int _attackRotEndFrame;
    protected int _numAttackHit;
    /// <summary>
    /// Effect clips that are direct children of _mcMons. It is rebuilt by _updateEffectMcAry after
    /// each label change.
    /// </summary>
    protected ArrayList _aEffectMc = new ArrayList();
    protected int _deadDropStartFrame;
    protected int _deadDropEndFrame;
    /// <summary>
    /// Derived from the clip width in _analyzeMonsClip.
    /// </summary>
    protected float _moveXAmplitude;
    protected float _moveYAmplitude;
    protected float _skySwingAmplitude;
    protected bool _bFlipX = false;
    /// <summary>
    /// Kept so that setMotion can apply it again to the monster child after each label change.
    /// </summary>
    protected ColorTransform _monsColorTransform = null;

    /// <summary>
    /// Shared static points that are passed into transforms. Mutating them would change every
    /// instance's results.
    /// </summary>
    static protected AsPoint _ORG_POS = new AsPoint(0, 0);
    static protected AsPoint _SCALE_CHECK_POS = new AsPoint(_SCALE_CHECK_LEN, 0f);

    public static string getShadowImagePath() { return "Monster/MonsterShadow.png"; }

    /// <summary>
    /// Species data is fetched first because _createMonsClipCore reads its id. The scale fields are
    /// reset before _createMonsClip, which calls calcDrawScale. _createBaseSpr must also come
    /// first: _createMonsClip inserts the clip next to _sprFront, and its setMotion re-parents
    /// _sprDamMark and _sprAcceMark.
    /// </summary>
    public virtual void construct(int speciesId, bool bCoffin) {
        _profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId);
        _bCoffin = bCoffin;
        _bPause = false;
        _bSelected = false;
        _attakHitFrame = 0;
        _attackRotStartFrame = 0;
        _attackRotEndFrame = 0;
        _numAttackHit = 1;
        _deadDropStartFrame = 0;
        _deadDropEndFrame = 0;
        _skyHeight = 0f;
        _drawOffsetY = 0f;
        _skyDrop = 0f;
        _baseScale = 1f;
        _specificScale = 1f;
        _adjustRotation = 0f;
        _adjustScale = new AsPoint(1, 1);
        _shadowLayer = null;
        _monsColorTransform = null;
        _createBaseSpr();
        _createMonsClip();
    }

    /// <summary>
    /// Removes the clip, then every child of this object and the detached shadow, then unhooks from
    /// the parent. Afterwards _profSpecies and _mcMons are null, so most getters would throw.
    /// </summary>
    public virtual void release() {
        _releaseMonsClip();
        _releaseBaseSpr();
        _profSpecies = null;
        if (base.parent != null) base.parent.removeChild(this);
    }

    public ProfileMonsterSpecies m_profSpecies { get { return _profSpecies; } }
    /// <summary>
    /// _updatePause runs only when the value actually changes.
    /// </summary>
    public virtual bool m_bPause { get { return _bPause; } set { if (_bPause != value) { _bPause = value; _updatePause(); } } }
    public virtual bool m_bSelected { get { return _bSelected; } set { if (_bSelected != value) { _bSelected = value; } } }
    /// <summary>
    /// Label of the outer clip. The three properties below read the inner "monster" child instead.
    /// </summary>
    public virtual string m_motionLabel { get { return _mcMons.currentLabel; } }
    public virtual int m_currentFrame { get { return (_mcMons.getChildByName("monster") as MovieClip).currentFrame; } }
    public virtual string m_currentLabel { get { return (_mcMons.getChildByName("monster") as MovieClip).currentLabel; } }
    /// <summary>
    /// True only when the inner clip's current label is exactly "_end". _updatePause also treats
    /// "end" as finished.
    /// </summary>
    public virtual bool m_bEndMotion { get { return (_mcMons.getChildByName("monster") as MovieClip).currentLabel == "_end"; } }
    public virtual float m_moveXAmplitude { get { return _moveXAmplitude; } }
    public virtual float m_moveYAmplitude { get { return _moveYAmplitude; } }
    public virtual float m_skySwingAmplitude { get { return _skySwingAmplitude; } }
    public virtual bool m_bFlipX { get { return _bFlipX; } set { _bFlipX = value; } }
    /// <summary>
    /// The -70 raise is in _mcMons local units, so it shrinks with the draw scale. At scale 0.5,
    /// with no other parent scaling, a sky species' point sits 35 pixels above the clip origin.
    /// </summary>
    public virtual AsPoint m_orgGlobalPos { get {
            float offsetY = _profSpecies.m_bSky ? -70f : 0f;
            return new AsPoint(_mcMons.localToGlobal(new AsPoint(0f, offsetY).v));
        } }
    public virtual AsPoint m_collisionGlobalPos { get { return new AsPoint(_mcMons.getChildByName("collision").localToGlobal(new AsPoint().v));} }
    public virtual Rectangle m_collisionGlobalRect { get { return _mcMons.getChildByName("collision").getBounds(_mcMons.stage); } }
    public virtual AsPoint m_captionGlobalPos { get { return new AsPoint(_mcMons.getChildByName("caption").localToGlobal(new AsPoint().v)); } }
    public virtual AsPoint m_magicGlobalPos { get { return new AsPoint(_mcMons.getChildByName("magic").localToGlobal(new AsPoint().v)); } }
    public virtual AsPoint m_breathGlobalPos { get { return new AsPoint(_mcMons.getChildByName("breath").localToGlobal(new AsPoint().v)); } }
    public virtual AsPoint m_catchGlobalPos { get { return new AsPoint(_mcMons.getChildByName("catch_pos").localToGlobal(new AsPoint().v)); } }
    public virtual AsPoint m_bottomGlobalPos { get { return new AsPoint(_mcMons.getChildByTree("monster.bottom").localToGlobal(new AsPoint().v)); } }
    public virtual AsPoint m_shadowGlobalPos { get { return new AsPoint(_mcMons.getChildByTree("monster.shadow").localToGlobal(new AsPoint().v)); } }
    /// <summary>
    /// Returns null when the monster child has no "cursor" child.
    /// </summary>
    public virtual AsPoint m_charCursorGlobalPos { get {
            DisplayObject obj = _mcMons.getChildByName("monster").getChildByName("cursor");
            return (obj != null ? new AsPoint(obj.localToGlobal(Vector2.zero)) : null); } }
    /// <summary>
    /// Center of the monster child's bounds in stage coordinates.
    /// </summary>
    public virtual AsPoint m_drawCenterGlobalPos { get { Rectangle r = AScomp.getRect(_mcMons.getChildByName("monster"), _mcMons.stage); return new AsPoint(r.x + (r.width * 0.5f), r.y + (r.height * 0.5f)); } }
    /// <summary>
    /// The collision origin in global space, with -_skyHeight and -_skyDrop added directly to the
    /// global y, unscaled.
    /// </summary>
    public virtual AsPoint m_drawCollisionGlobalPos { get { AsPoint pos = new AsPoint(_mcMons.getChildByName("collision").localToGlobal(new AsPoint().v)); pos.y = -_skyHeight + pos.y - _skyDrop; return pos; } }
    public virtual float m_captionY { get { return _mcMons.getChildByName("caption").y; } }
    public virtual Sprite m_sprCaption { get { return _sprCaption; } }
    public virtual Sprite m_sprFrontNorm { get { return _sprFrontNorm; } }
    public virtual Sprite m_sprBackNorm { get { return _sprBackNorm; } }
    public virtual Sprite m_sprGroundNorm { get { return _sprGroundNorm; } }
    public virtual Sprite m_sprFront { get { return _sprFront; } }
    public virtual Sprite m_sprFrontBottom { get { return _sprFrontBottom; } }
    public virtual Sprite m_sprBack { get { return _sprBack; } }
    public virtual Sprite m_sprBackBottom { get { return _sprBackBottom; } }
    public virtual Sprite m_sprGround { get { return _sprGround; } }
    public virtual Sprite m_sprGroundBottom { get { return _sprGroundBottom; } }
    public virtual Sprite m_sprDamMark { get { return _sprDamMark; } }
    public virtual Sprite m_sprAcceMark { get { return _sprAcceMark; } }
    public virtual float m_drawScale { get { return _drawScale; } }
    /// <summary>
    /// Reflects the last _drawUpdateOfs, so x is negative while flipped.
    /// </summary>
    public virtual AsPoint m_drawScaleFlip { get { return new AsPoint(_sprOfsScale.scaleX, _sprOfsScale.scaleY); } }
    /// <summary>
    /// Effects use 60% of the current draw scale.
    /// </summary>
    public virtual float m_effectScale { get { return _drawScale * 0.6f; } }
    public virtual float m_collisionSize { get { return _collisionSize; } }
    public virtual float m_collisionHeight { get { return _collisionHeight; } }
    public virtual float m_baseScale { get { return _baseScale; } set { _baseScale = value; } }
    public virtual float m_adjustRotation { get { return _adjustRotation; } set { _adjustRotation = value; } }
    /// <summary>
    /// Copies the components into the existing point, so the caller's point is not kept.
    /// </summary>
    public virtual AsPoint m_adjustScale { set { _adjustScale.x = value.x; _adjustScale.y = value.y; } }
    /// <summary>
    /// When this is null, _drawShadow detaches the shadow instead of placing it.
    /// </summary>
    public virtual DisplayObjectContainer m_shadowLayer { set { _shadowLayer = value; } }
    public virtual float m_skyHeight { get { return _skyHeight; } set { _skyHeight = value; } }
    public virtual float m_skyDrop { get { return _skyDrop; } set { _skyDrop = value; } }
    public virtual int m_attakHitFrame { get { return _attakHitFrame; } }
    public virtual int m_attackRotStartFrame { get { return _attackRotStartFrame; } }
    public virtual int m_attackRotEndFrame { get { return _attackRotEndFrame; } }
    public virtual int m_numAttackHit { get { return _numAttackHit; } }
    public virtual int m_deadDropStartFrame { get { return _deadDropStartFrame; } }
    public virtual int m_deadDropEndFrame { get { return _deadDropEndFrame; } }
    public virtual bool m_bCoffin { get { return _bCoffin; } }
    /// <summary>
    /// A coffin uses the species coffin scale alone and ignores _specificScale. Otherwise the
    /// result is the species initial scale times _specificScale, which is only ever 1 here.
    /// </summary>
    public virtual float m_initialScale { get { return (_bCoffin ? _profSpecies.m_coffinScale : _profSpecies.m_initialScale * _specificScale); } }
    /// <summary>
    /// The shadow lives in another layer, so hiding this object alone would leave it showing. Both
    /// are set.
    /// </summary>
    public virtual bool m_bVisible { set { _sprShadow.visible = value; this.visible = value; } }
    /// <summary>
    /// Applied immediately, and again by setMotion after each label switch.
    /// </summary>
    public virtual ColorTransform m_monsColorTransform {
        set {
            _monsColorTransform = value;
            ASutil.TransformColor(_mcMons.getChildByName("monster"), _monsColorTransform);
        }
    }

    public virtual void control(bool bPause = false) { }

    /// <summary>
    /// The scale comes first because the collision size and the wrapper transform use it. The
    /// follow sprites are updated after the monster child's rotation is set, so they copy the new
    /// value. The shadow is placed last, from the updated transforms.
    /// </summary>
    public virtual void draw() {
        _drawScale = calcDrawScale();
        _collisionSize = _mcMons.getChildByName("collision").width * _drawScale;
        _collisionHeight = _mcMons.getChildByName("collision").height * _drawScale;
        _drawUpdateOfs();
        _mcMons.getChildByName("monster").rotation = _adjustRotation;
        _mcMons.getChildByName("monster").scaleX = _adjustScale.x;
        _mcMons.getChildByName("monster").scaleY = _adjustScale.y;
        foreach (MovieClip mcEffect in _aEffectMc) {
            mcEffect.rotation = _adjustRotation;
            mcEffect.scaleX = _adjustScale.x;
            mcEffect.scaleY = _adjustScale.y;
        }

        _updateNullPos();
        _drawShadow();
    }

    /// <summary>
    /// Linear search of the labels captured when the clip was analyzed.
    /// </summary>
    public virtual bool isValidMotion(string label) { return (AScomp.indexOf(_aLabel, label) >= 0); }

    /// <summary>
    /// Unknown labels are ignored. Repeating the current label does nothing unless bForce is set.
    /// </summary>
    public virtual void setMotion(string label, bool bForce=false, bool bRandom=false) {
        if (isValidMotion(label)) {
            if (bForce || _mcMons.currentLabel != label) {
                ZnUtils.StopLabel(_mcMons, label);
                ASutil.PlayChildMc(_mcMons);
                MovieClip mcMons = _mcMons.getChildByName("monster") as MovieClip;
                MovieClip mcBottom = mcMons.getChildByName("bottom") as MovieClip;
                MovieClip mcDamMark = mcMons.getChildByName("dam_mark") as MovieClip;
                MovieClip mcAcceMark = mcMons.getChildByName("acce_mark") as MovieClip;
                // Empties the mark containers before the shared mark sprites are added back in.
                ZnUtils.removeMcAllChild(mcBottom);
                ZnUtils.removeMcAllChild(mcDamMark);
                ZnUtils.removeMcAllChild(mcAcceMark);

                ZnUtils.StopLabel(_mcMons, label);
                MovieClip mcShadow = mcMons.getChildByName("shadow") as MovieClip;
                // Hides the clip's own shadow child; _drawShadow draws the bitmap shadow in its
                // place.
                if (mcShadow != null) mcShadow.visible = false;
                if (_monsColorTransform != null) ASutil.TransformColor(mcMons, _monsColorTransform);
                if (mcDamMark != null) mcDamMark.addChild(_sprDamMark);
                if (mcAcceMark != null) mcAcceMark.addChild(_sprAcceMark);
                // Rebuilds the effect list from the children present at the new label, for draw
                // and _updatePause.
                _updateEffectMcAry();


                // bForce alone restarts at frame 0. bRandom picks a frame between 1 and
                // totalFrames - 1; with 30 frames those bounds are 1 and 29. The effect clips get
                // the same frame so they stay in step with the monster.
                if (bForce || bRandom) {
                    int frame = 0;
                    if (bRandom) frame = ZnRandom.globalInstance().getRange16(1, mcMons.totalFrames - 1);
                    ZnUtils.playLabel(mcMons, frame);
                    foreach (MovieClip mcEffect in _aEffectMc) {
                        ZnUtils.playLabel(mcEffect, frame);
                    }
                }
                
                _setFollowClip();
                // Stops the newly started clips again when the monster is paused.
                if (_bPause) _updatePause();
            }
        }
    }
        
    /// <summary>
    /// Plays the label on the inner clip and on each direct child whose name contains "effect_". It
    /// matches a substring rather than the regex used by _updateEffectMcAry, and it does not
    /// refresh _aEffectMc.
    /// </summary>
    public virtual void setMonsterMotion(string label) {
        ZnUtils.playLabel(_mcMons.getChildByName("monster"), label);
        for(int i = 0; i < _mcMons.numChildren; ++i) {
            MovieClip mcEffect = _mcMons.getChildAt(i) as MovieClip;
            if (mcEffect != null && AScomp.indexOf(mcEffect.name, "effect_", 0) != -1) {
                ZnUtils.playLabel(mcEffect, label);
            }
        }
    }

    /// <summary>
    /// Multiplies the depth scale (1 without a depth field), m_initialScale and _baseScale. A
    /// coffin's result is then divided by 0.6. For example, depth 0.8, initial 1.5 and base 1 give
    /// 1.2; a coffin with coffin scale 0.6 at depth 1 gives 1.0.
    /// </summary>
    public virtual float calcDrawScale() {
        float depthScale = 1f;
        float coffinScale = 1f;
        DepthField depthField = _getDepthField();
        if (depthField != null) depthScale = depthField.calcDepthScale(base.y);
        if (_bCoffin) coffinScale = 0.6f;

        return depthScale * m_initialScale * _baseScale / coffinScale;
    }

    /// <summary>
    /// Maps the bottom marker's origin and a probe point 1000 units along its x axis into baseObj,
    /// or into global space when baseObj is null. If the probe lands 500 away, the scale is 0.5.
    /// The length ignores rotation and is never negative, so a flip does not show in it.
    /// </summary>
    public virtual PosScale calcBottomPosScale(DisplayObjectContainer baseObj = null) {
        MovieClip mcBottom = _mcMons.getChildByTree("monster.bottom") as MovieClip;
        AsPoint pos, scaleCheckPos;
        if (baseObj != null) {
            pos = ZnUtils.changeMcLocalPos(_ORG_POS, mcBottom, baseObj);
            scaleCheckPos = ZnUtils.changeMcLocalPos(_SCALE_CHECK_POS, mcBottom, baseObj);
        } else {
            pos = new AsPoint(mcBottom.localToGlobal(_ORG_POS.v));
            scaleCheckPos = new AsPoint(mcBottom.localToGlobal(_SCALE_CHECK_POS.v));
        }
        return new PosScale() { pos = pos, scale = (scaleCheckPos.subtract(pos).length / _SCALE_CHECK_LEN) };
    }

    /// <summary>
    /// Places the breath marker using the species initial scale, not the draw scale, and lifts it
    /// 80 for sky species. A y of -110 gives diffY 40, and atan2(40, 400) is about 5.7 degrees. A
    /// marker at or below -70 gives 0, as does a missing marker.
    /// </summary>
    public virtual float calcBreathAngle() {
        MovieClip mcBreath = _mcMons.getChildByName("breath") as MovieClip;
        if (mcBreath == null) return 0f;
        AsPoint srcPos = new AsPoint(mcBreath.x, mcBreath.y);
        srcPos.x *= m_initialScale;
        srcPos.y *= m_initialScale;
        if (_profSpecies.m_bSky) srcPos.y -= 80f;
        float toLen = 400f;
        float diffY = -70f - srcPos.y;
        float angle;
        if (diffY > 0f) {
            angle = ZnUtils.rad2deg(Mathf.Atan2(diffY, toLen));
        } else {
            angle = 0f;
        }
        return angle;
    }

    /// <summary>
    /// Takes x from the bottom marker and y from the top of the monster child's stage bounds.
    /// </summary>
    public virtual AsPoint calcTopIconGlobalPos() {
        MovieClip mcMons = _mcMons.getChildByName("monster") as MovieClip;
        Rectangle rectMons = mcMons.getBounds(mcMons.stage);
        AsPoint posBottom = this.m_bottomGlobalPos;
        return new AsPoint(posBottom.x, rectMons.top);
    }

    /// <summary>
    /// Applies the caption's offset from the origin to the bottom marker's position.
    /// </summary>
    public virtual AsPoint calcTopEffectGlobalPos() {
        AsPoint poseDiff = this.m_captionGlobalPos.subtract(this.m_orgGlobalPos);
        return this.m_bottomGlobalPos.add(poseDiff);
    }

    /// <summary>
    /// Rebuilds the clip only when the flag changes. The new clip restarts on "walk" at a random
    /// frame.
    /// </summary>
    public virtual void setDispCoffin(bool bCoffin) {
        if (_bCoffin != bCoffin) {
            _bCoffin = bCoffin;
            _releaseMonsClip();
            _createMonsClip();
        }
    }

    /// <summary>
    /// Always rebuilds the clip, even for the same species id. The base sprites are kept.
    /// </summary>
    public virtual void changeMc(int speciesId) {
        _profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId);
        _releaseMonsClip();
        _createMonsClip();
    }

    /// <summary>
    /// Tests the monster child's stage bounds first, then the collision rectangle unless
    /// bIgnoreCollision is set. A positive assistLen grows both rectangles before the test; zero or
    /// negative leaves them as they are.
    /// </summary>
    public virtual bool isHitGlobalPos(AsPoint pos, bool bIgnoreCollision=false, float assistLen=0) {
        Rectangle rectMons = _mcMons.getChildByName("monster").getBounds(_mcMons.stage);
        if (assistLen > 0f) AScomp.inflate(rectMons, assistLen, assistLen);
        if (AScomp.containsPoint(rectMons, pos)) return true;
        if (!bIgnoreCollision) {
            Rectangle rectCol = this.m_collisionGlobalRect;
            if (assistLen > 0f) AScomp.inflate(rectCol, assistLen, assistLen);
            if (AScomp.containsPoint(rectCol, pos)) return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the shadow bounds cached at the "stop" label, mapped through the clip's current
    /// transform.
    /// </summary>
    public Rectangle m_globalFixShadowRect { get { 
        return ZnUtils.localToGlobalRect(_fixLocalShadowRect, _mcMons); } }

    /// <summary>
    /// Subclasses supply the depth field. null keeps calcDrawScale's depth factor at 1.
    /// </summary>
    protected virtual DepthField _getDepthField() { return null; }

    /// <summary>
    /// Loads the clip from the "Monster/" folder plus the species' swf name, looking the species up
    /// again by its id.
    /// </summary>
    protected virtual MovieClip _createMonsClipCore() {
        string dirPath = ("Monster" + "/");
        ProfileMonsterSpecies profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_profSpecies.m_speciesId);
        return ResourceManager.getInstance().createResource("MonsterMc", dirPath + profSpecies.m_swfName);
    }

    protected virtual void _createBaseSpr() {
        _sprOfsScale = new Sprite();
        _sprCaption = new Sprite();
        _sprFront = new Sprite();
        _sprFrontBottom = new Sprite();
        _sprBack = new Sprite();
        _sprBackBottom = new Sprite();
        _sprGround = new Sprite();
        _sprGroundBottom = new Sprite();
        _sprFrontNorm = new Sprite();
        _sprBackNorm = new Sprite();
        _sprGroundNorm = new Sprite();
        _sprDamMark = new Sprite();
        _sprAcceMark = new Sprite();
        base.addChild(_sprGroundNorm);
        base.addChild(_sprBackNorm);
        base.addChild(_sprOfsScale);
        base.addChild(_sprFrontNorm);
        base.addChild(_sprCaption);
        _sprOfsScale.addChild(_sprGround);
        _sprOfsScale.addChild(_sprBack);
        _sprOfsScale.addChild(_sprFront);
        _sprFront.addChild(_sprFrontBottom);
        _sprBack.addChild(_sprBackBottom);
        _sprGround.addChild(_sprGroundBottom);

        _sprShadow = new Sprite();
        _bmpShadow = ResourceManager.getInstance().createBitmap(getShadowImagePath());
        // Centers the bitmap on the shadow sprite's origin, so _drawShadow can position and scale
        // the shadow by its center.
        _bmpShadow.x = _bmpShadow.width * -0.5f;
        _bmpShadow.y = _bmpShadow.height * -0.5f;
        _sprShadow.addChild(_bmpShadow);
    }

    /// <summary>
    /// Removes every child of this object, including _sprOfsScale and the Norm sprites, but leaves
    /// those sprite fields set.
    /// </summary>
    protected virtual void _releaseBaseSpr() {
        if (_sprShadow.parent != null) _sprShadow.parent.removeChild(_sprShadow);
        _sprShadow = null;
        _bmpShadow = null;
        ZnUtils.removeMcAllChild(this);
    }

    /// <summary>
    /// Inserting at _sprFront's index places the clip above the ground and back sprites and below
    /// the front ones. It is analyzed, then the subclass hook runs, then the scale and collision
    /// size are computed before the first "walk" motion starts.
    /// </summary>
    protected virtual void _createMonsClip() {
        if (_bCoffin) {
            _mcMons = ResourceManager.getInstance().createResource("MonsterMc", MonsterCommon.getCoffinSwfPath());
        } else {
            _mcMons = _createMonsClipCore();
        }
        int index = _sprOfsScale.getChildIndex(_sprFront);
        _sprOfsScale.addChildAt(_mcMons, index);
        _analyzeMonsClip();
        _afterCreateMonsClip();
        _drawScale = calcDrawScale();
        _collisionSize = _mcMons.getChildByName("collision").width * _drawScale;
        _collisionHeight = _mcMons.getChildByName("collision").height * _drawScale;
        setMotion("walk", true, true);
    }

    protected virtual void _afterCreateMonsClip() { }

    /// <summary>
    /// Does nothing when no clip exists.
    /// </summary>
    protected virtual void _releaseMonsClip() {
        if (_mcMons != null) {
            if (_mcMons.parent != null) _mcMons.parent.removeChild(_mcMons);
            _mcMons = null;
        }
    }

    /// <summary>
    /// Empties the anchor children so only their positions matter, raises the caption anchor 20
    /// units and hides the collision box. It then jumps to "stop", "attack" and "dead" in turn to
    /// read labels and bounds. The clip is left at "dead" until _createMonsClip calls setMotion.
    /// </summary>
    protected virtual void _analyzeMonsClip() {
        if (_mcMons.getChildByName("magic") != null) ZnUtils.removeMcAllChild(_mcMons.getChildByName("magic"));
        if (_mcMons.getChildByName("breath") != null) ZnUtils.removeMcAllChild(_mcMons.getChildByName("breath"));
        if (_mcMons.getChildByName("catch_pos") != null) ZnUtils.removeMcAllChild(_mcMons.getChildByName("catch_pos"));
        if (_mcMons.getChildByName("caption") != null) ZnUtils.removeMcAllChild(_mcMons.getChildByName("caption"));
        _mcMons.getChildByName("caption").y += -20f;
        _mcMons.getChildByName("collision").visible = false;
        _aLabel = new ArrayList();
        foreach (FrameLabel frameLabel in _mcMons.currentLabels) {
            _aLabel.Add(frameLabel.name);
        }
        ZnUtils.StopLabel(_mcMons, "stop");
        _fixLocalShadowRect = new Rectangle();
        if (_mcMons.getChildByTree("monster.shadow") != null) {
            _fixLocalShadowRect = AScomp.getRect(_mcMons.getChildByTree("monster.shadow"), _mcMons);
        }
        // A clip 320 wide gives x amplitude 20, y amplitude 2.5 and sky swing 14.
        _moveXAmplitude = _mcMons.width / 16f;
        _moveYAmplitude = _moveXAmplitude / 8f;
        _skySwingAmplitude = _moveXAmplitude * 7f / 10f;

        ZnUtils.StopLabel(_mcMons, "attack");
        _numAttackHit = 1;
        _attakHitFrame = 0;
        _attackRotStartFrame = 0;
        _attackRotEndFrame = 0;
        // Extra hits are counted only in sequence: "_attack2" is counted only while the count is
        // 1, and "_attack3" only after that. Labels _attack, _attack2, _attack3 give 3, but
        // "_attack3" without "_attack2" is skipped.
        foreach (FrameLabel label in (_mcMons.getChildByName("monster") as MovieClip).currentLabels) {
            if (label.name == "_attack") {
                _attakHitFrame = label.frame;
            } else if (label.name == "_rot") {
                _attackRotStartFrame = label.frame;
            } else if (label.name == "_rot_end") {
                _attackRotEndFrame = label.frame;
            } else if (label.name == "_attack" + (_numAttackHit + 1).ToString()) {
                ++_numAttackHit;
            }
        }

        ZnUtils.StopLabel(_mcMons, "dead");
        _deadDropStartFrame = 0;
        _deadDropEndFrame = 0;
        // Drop frames are read while the outer clip sits at "dead". Both stay 0 when the labels
        // are absent.
        foreach (FrameLabel label in (_mcMons.getChildByName("monster") as MovieClip).currentLabels) {
            if (label.name == "_drop") {
                _deadDropStartFrame = label.frame;
            } else if (label.name == "_drop_end") {
                _deadDropEndFrame = label.frame;
            }
        }

        _analyzeClipOld();
    }

    /// <summary>
    /// Hides these marker children of the loaded clip when they are present.
    /// </summary>
    protected virtual void _analyzeClipOld() {
        if (_mcMons.getChildByName("damage") != null) _mcMons.getChildByName("damage").visible = false;
        if (_mcMons.getChildByName("hit") != null) _mcMons.getChildByName("hit").visible = false;
        if (_mcMons.getChildByName("head") != null) _mcMons.getChildByName("head").visible = false;
        if (_mcMons.getChildByName("dead_pos") != null) _mcMons.getChildByName("dead_pos").visible = false;
        if (_mcMons.getChildByName("skill_up") != null) _mcMons.getChildByName("skill_up").visible = false;
    }

    protected virtual void _setFollowClip() { }

    /// <summary>
    /// The patterns are unanchored, so any name containing "effect_" followed by a digit matches,
    /// such as "effect_1". "effect_mons_2" matches through the second pattern. Returns the field's
    /// own list, not a copy.
    /// </summary>
    protected virtual ArrayList _updateEffectMcAry() {
        _aEffectMc.Clear();
        for (int i = 0; i < _mcMons.numChildren; ++i) {
            MovieClip mcEffect = _mcMons.getChildAt(i) as MovieClip;
            if (mcEffect != null) {
                if (System.Text.RegularExpressions.Regex.IsMatch(mcEffect.name, "effect_[0-9]+") ||
                   (System.Text.RegularExpressions.Regex.IsMatch(mcEffect.name, "effect_mons_[0-9]+"))) {
                    _aEffectMc.Add(mcEffect);
                }
            }
        }
        return _aEffectMc;
    }

    /// <summary>
    /// Only the inner clip and the effect clips are stopped or played; the outer _mcMons is
    /// untouched. On resume, a clip whose current label is "end" or "_end" stays stopped, so a
    /// finished motion holds its last pose.
    /// </summary>
    protected virtual void _updatePause() {
        ArrayList aMcEffect = _aEffectMc;
        if (_bPause) {
            (_mcMons.getChildByName("monster") as MovieClip).stop();
            foreach (MovieClip mcEffect in aMcEffect) mcEffect.stop();

        } else {
            string currentLabel = AScomp.currentFrameLabel(_mcMons.getChildByName("monster"));
            if (currentLabel != "end" && currentLabel != "_end") (_mcMons.getChildByName("monster") as MovieClip).play();
            foreach (MovieClip mcEffect in aMcEffect) {
                currentLabel = AScomp.currentFrameLabel(mcEffect);
                if (currentLabel != "end" && currentLabel != "_end") mcEffect.play();
            }
        }
    }

    /// <summary>
    /// Plays the inner clip whatever the pause flag says.
    /// </summary>
    public virtual void resumePlayMotion() { (_mcMons.getChildByName("monster") as MovieClip).play(); }

    /// <summary>
    /// A draw scale of 0.8 while flipped gives scaleX -0.8. A sky height of 50 with a drop of 10
    /// puts the wrapper at y -60.
    /// </summary>
    protected virtual void _drawUpdateOfs() {
        _sprOfsScale.scaleX = _drawScale * (_bFlipX ? -1 : 1);
        _sprOfsScale.scaleY = _drawScale;
        _sprOfsScale.y = -_skyHeight + _drawOffsetY - _skyDrop;
    }

    /// <summary>
    /// Moves the caption sprite onto the caption anchor, in the caption sprite's parent space. The
    /// front, back and ground sprites copy the monster child's x, y and rotation, but not its
    /// scale.
    /// </summary>
    protected virtual void _updateNullPos() {
        if (_mcMons.getChildByName("caption") != null) {
            AsPoint pos = ZnUtils.changeMcLocalPos(null, _mcMons.getChildByName("caption"), _sprCaption.parent);
            _sprCaption.x = pos.x; _sprCaption.y = pos.y;
        }

        _sprFront.x = _mcMons.getChildByName("monster").x;
        _sprFront.y = _mcMons.getChildByName("monster").y;
        _sprFront.rotation = _mcMons.getChildByName("monster").rotation;
        _sprBack.x = _mcMons.getChildByName("monster").x;
        _sprBack.y = _mcMons.getChildByName("monster").y;
        _sprBack.rotation = _mcMons.getChildByName("monster").rotation;
        _sprGround.x = _mcMons.getChildByName("monster").x;
        _sprGround.y = _mcMons.getChildByName("monster").y;
        _sprGround.rotation = _mcMons.getChildByName("monster").rotation;

        // The bottom follow sprites are shrunk to 0.6 of the marker's scale.
        MovieClip mcBottom = _mcMons.getChildByTree("monster.bottom") as MovieClip;
        if (mcBottom != null) {
            _sprFrontBottom.x = mcBottom.x;
            _sprFrontBottom.y = mcBottom.y;
            _sprFrontBottom.scaleX = mcBottom.scaleX * 0.6f;
            _sprFrontBottom.scaleY = mcBottom.scaleY * 0.6f;
            _sprBackBottom.x = mcBottom.x;
            _sprBackBottom.y = mcBottom.y;
            _sprBackBottom.scaleX = mcBottom.scaleX * 0.6f;
            _sprBackBottom.scaleY = mcBottom.scaleY * 0.6f;
            _sprGroundBottom.x = mcBottom.x;
            _sprGroundBottom.y = mcBottom.y;
            _sprGroundBottom.scaleX = mcBottom.scaleX * 0.6f;
            _sprGroundBottom.scaleY = mcBottom.scaleY * 0.6f;
        }
    }

    /// <summary>
    /// Scales the shadow child's bounds by the draw scale and mirrors them when flipped. It adds
    /// _drawOffsetY but not _skyHeight or _skyDrop, so the shadow stays at ground level while the
    /// body rises. The rectangle is then mapped through this object into the shadow layer, and the
    /// bitmap is sized to fill it.
    /// </summary>
    protected virtual void _drawShadow() {
        MovieClip mcMonsShadow = _mcMons.getChildByTree("monster.shadow") as MovieClip;
        if (mcMonsShadow != null) mcMonsShadow.visible = false;
        bool bShadow = true;
        if (_shadowLayer != null && mcMonsShadow != null && bShadow) {
            Rectangle r = mcMonsShadow.getBounds(_mcMons.getChildByName("monster"));
            r.x *= _drawScale;
            r.y *= _drawScale;
            r.width *= _drawScale;
            r.height *= _drawScale;
            r.y += _drawOffsetY;
            if (_bFlipX) r.x = -r.x - r.width;

            r = ZnUtils.localToGlobalRect(r, this);
            r = ZnUtils.globalToLocalRect(r, _shadowLayer);
           
            _sprShadow.x = (r.left + r.right) * 0.5f;
            _sprShadow.y = (r.top + r.bottom) * 0.5f;
            _sprShadow.scaleX = r.width / _SHADOW_BMP_W;
            _sprShadow.scaleY = r.height / _SHADOW_BMP_H;
            _sprShadow.alpha = base.alpha;
            // Re-adds the shadow to the layer on each draw. It is detached below when there is no
            // layer or no shadow child.
            _shadowLayer.addChild(_sprShadow);

        } else if (_sprShadow.parent != null) {
            _sprShadow.parent.removeChild(_sprShadow);
        }
    }

}
