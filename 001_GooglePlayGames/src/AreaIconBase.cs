/*
 * Map icons are built as an icon MovieClip held inside a container Sprite that sits on one layer
 * of a PriorityAreaMap. `setup` stores the world point and attaches the container to the layer
 * picked by `_prioId`, so `_prioId` must be set before it is called. Each `draw` projects that
 * point to the screen, flips y, applies scale and culls against the screen edges. The cull result
 * and the look and alpha flags meet in `_drawSetting`, which attaches or detaches the icon clip
 * from the container and switches click handling through the `_clickEnable` hook that subclasses
 * override.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.events;


using UnityEngine;

public class AreaIconBase : EventDispatcherEx
{
  public const int ICON_CAMP         = 0;
  public const int ICON_DUNGEON      = 1;
  public const int ICON_ROUTE        = 2;
  public const int ICON_PARTS        = 3;
  public const int ICON_DOJO         = 4;
  public const int ICON_CAMP_MONSTER = 5;
  public const int ICON_DAILY        = 6;
  public const int ICON_EQUEST       = 7;
  public const int ICON_EXTRA        = 8;
  /// <summary>
  /// Shares the value 8 with ICON_EXTRA, so a check of `_iconType` against either constant matches
  /// both.
  /// </summary>
  public const int ICON_TREASURE_BOX = 8;
  // シンボルの種類（_getAreaSymbolAsIdType / _changeIconProfile）
  public const int TYPE_CAMP    = ICON_CAMP;
  public const int TYPE_DUNGEON = ICON_DUNGEON;
  protected Sprite _iconBaseMc;
  protected MovieClip _iconMc;
  protected Vector3 _orgPoint;
  protected Vector3 _baseVec;
  protected float _scale;
  protected bool _bAddChild;
  protected bool _bEnable;
  protected int _iconType;
  protected bool _bLook;
  protected bool _bDraw;
  protected PriorityAreaMap _priority;
  protected int _prioId;
  protected ZnCallback.Vector3Callback _calcFunc;
  protected bool _bSetup;
  /// <summary>
  /// Name of the map object used to look up the icon's position; stays empty unless a subclass
  /// assigns it.
  /// </summary>
  protected string _nullName = string.Empty;

  public AreaIconBase()
  {
  }

  public AreaIconBase(MovieClip mc, PriorityAreaMap priority)
  {
    construct(mc, priority);
  }

  public Sprite getIconBaseMc()
  {
    return _iconBaseMc;
  }

  public MovieClip getIconMc()
  {
    return _iconMc;
  }

  public virtual Vector3 m_orgPoint
  {
    get
    {
      return _orgPoint;
    }
  }

  public virtual Vector3 m_baseVec
  {
    get
    {
      return _baseVec;
    }
    set
    {
      _baseVec = value;
    }
  }

  public virtual float m_scale
  {
    get
    {
      return _scale;
    }
    set
    {
      _scale = value;
    }
  }

  public virtual bool m_bAddChild
  {
    get
    {
      return _bAddChild;
    }
  }

  public virtual int m_iconType
  {
    get
    {
      return _iconType;
    }
  }

  public virtual bool m_bSymbolType
  {
    get
    {
      return false;
    }
  }

  public virtual int m_id
  {
    get
    {
      return 0;
    }
  }

  public string m_nullName
  {
    get
    {
      return _nullName;
    }
  }

  /// <summary>
  /// Makes a new container Sprite and starts the icon enabled, looked at and drawable at scale 1.
  /// `_bAddChild` stays false, so the first `_drawSetting` that passes its checks attaches the
  /// icon. `_prioId` is not set here and keeps whatever the subclass gives it.
  /// </summary>
  public void construct(MovieClip mc, PriorityAreaMap priority)
  {
    this._iconBaseMc = new Sprite();
    this._iconMc   = mc;
    this._bEnable  = true;
    this._bLook    = true;
    this._bDraw    = true;
    this._scale    = 1f;
    this._priority = priority;
    this._orgPoint = new Vector3();
  }

  /// <summary>
  /// Detaches the container from its layer before dropping it; the icon clip stays a child of the
  /// container.
  /// </summary>
  public override void release()
  {
    if (_iconBaseMc != null)
    {
      if (_iconBaseMc.parent != null)
      {
        _iconBaseMc.parent.removeChild(this._iconBaseMc);
      }

      _iconBaseMc = null;
    }

    base.release();
  }

  /// <summary>
  /// `draw` does nothing until this has set `_bSetup`.
  /// </summary>
  public virtual void setup(Vector3 pos)
  {
    this._orgPoint = pos;
    _priority.getPriorityMc(_prioId).addChild(this._iconBaseMc);
    _bSetup = true;
  }

  public virtual bool control()
  {
    return false;
  }

  /// <summary>
  /// Example: a screen point of (100, 200) puts the container at x 100, y 376. It is culled once it
  /// lies a full width past the left edge 0 or right edge 1024, or a full height above y 60 or
  /// below 576.
  /// </summary>
  public virtual void draw(AreaMapField field, float scale)
  {
    if (_bSetup)
    {
      _calcScreenPosition(scale);
      _iconBaseMc.x = _baseVec.x;
      // Screen points count y upward; the display counts down from the top of a 576-high screen.
      _iconBaseMc.y = 576.0f - _baseVec.y;
      _calcScreenScale(scale);
      enableDraw(!(_iconBaseMc.x + _iconBaseMc.width < 0.0f ||
                   _iconBaseMc.x - _iconBaseMc.width > 1024.0f ||
                   _iconBaseMc.y + _iconBaseMc.height < 60.0f ||
                   _iconBaseMc.y - _iconBaseMc.height > 576.0f));
    }
  }

  protected virtual void _calcScreenPosition(float scale)
  {
    _baseVec = ASutil.GetMainDriver().getScreenPoint(_orgPoint);
  }

  protected virtual void _calcScreenScale(float scale)
  {
    // Example: a field scale of 1.25 gives a container scale of 1.0.
    _iconBaseMc.scaleX = _iconBaseMc.scaleY = scale * 0.8f;
  }

  public virtual void resetIcon()
  {
  }

  public virtual void enable(bool bEnable)
  {
    _bEnable = bEnable;
    _drawSetting(true);
  }

  /// <summary>
  /// Only a change of `_bDraw` counts as a change; the result is always passed on to
  /// `_drawSetting`.
  /// </summary>
  public virtual void enableDraw(bool bDraw)
  {
    bool bChange = _bDraw != bDraw;
    _bDraw = bDraw;
    _drawSetting(bChange);
  }

  /// <summary>
  /// The icon is attached only when it is drawable, looked at and not fully transparent; `_bEnable`
  /// plays no part. Work happens only when this differs from `_bAddChild`, and removal needs the
  /// icon to have a parent.
  /// </summary>
  protected virtual void _drawSetting(bool bChange)
  {
    bool bAdd = _bDraw && _bLook && _iconMc.alpha > 0f;

    if (bAdd != _bAddChild)
    {
      if (bAdd)
      {
        _addParent();
      }
      else if (this._iconMc.parent != null)
      {
        _removeParent();
      }
    }
  }

  protected virtual void _addParent()
  {
    _bAddChild = true;
    _iconBaseMc.addChild(_iconMc);
    _clickEnable(true, false);
  }

  protected virtual void _removeParent()
  {
    _bAddChild = false;

    if (_iconMc.parent != null)
    {
      _iconMc.parent.removeChild(_iconMc);
    }

    _clickEnable(false, false);
  }

  /// <summary>
  /// Empty here; subclasses use it to enable their buttons together with attachment.
  /// </summary>
  protected virtual void _clickEnable(bool bEnable, bool bBase)
  {
  }

  public virtual void visible(bool bVisible)
  {
    _iconMc.visible = bVisible;
  }

  public virtual bool isMouseTouch(AsPoint pt)
  {
    return false;
  }

  /// <summary>
  /// An alpha of 0 detaches the icon through `_drawSetting`. A positive alpha reattaches it if the
  /// other flags allow.
  /// </summary>
  public virtual void setAlpha(float alpha)
  {
    _iconMc.alpha = alpha;
    _drawSetting((alpha == 0f && _iconMc.parent != null) ||
                 (alpha > 0f && _iconMc.parent == null));
  }

  public virtual void setScale(float scale)
  {
    // The final icon scale is the requested scale times `m_scale`, which starts at 1.
    _iconMc.scaleX = _iconMc.scaleY = scale * m_scale;
  }

  public virtual void verifyProfile(AreaProfile areaProfile, ArrayList aRegistFileName)
  {
  }

  public virtual void trans(ZnCallback.Vector3Callback calcFunc)
  {
    _calcFunc = calcFunc;
  }

  /// <summary>
  /// Click callback type; `AreaIconBoss` calls it with null as the second argument.
  /// </summary>
  public delegate bool CallbackFunc(AreaIconBase a, object n);
}
