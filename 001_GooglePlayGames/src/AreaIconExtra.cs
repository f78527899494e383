/*
 * An extra symbol icon is loaded from the map/AreaMap/icon/ folder and placed at another icon's
 * world point plus a scaled offset. Until the resource arrives, an empty placeholder clip stands
 * in; `_setup` then swaps in the real "IconMc". `move` arms a glide to a new point and offset, and
 * each `control` advances it one step until the frame count is reached and the end callback fires.
 */
using pumpkin.display;
using pumpkin.events;

using UnityEngine;

public class AreaIconExtra : AreaIconBase
{
  protected int _id;
  protected string _filename;

  protected Vector3 _prev;
  protected float _prevIx;
  protected float _prevIy;
  protected Vector3 _next;
  protected float _nextIx;
  protected float _nextIy;
  protected int _count;
  protected int _frame;
  protected bool _bMove;
  protected ZnCallback.DefaultCallback _cbMoveEnd;

  protected Vector3 _subPoint;

  protected AreaMapField _field;

  /// <summary>
  /// Takes the point and map-object name from `baseIcon` at construction; later changes to
  /// `baseIcon` are not followed.
  /// </summary>
  public AreaIconExtra(string filename, int id, PriorityAreaMap priority, AreaMapField field, AreaIconBase baseIcon, float ix, float iy, ZnCallback.DefaultCallback cbLoadEnd)
                       : base(new MovieClip(), priority)
  {
    _id = id;
    _priority = priority;
    _prioId   = PriorityAreaMap.PRIO_SYMBOL;
    _field = field;

    _iconType = ICON_EXTRA;

    _orgPoint = baseIcon.m_orgPoint;
    _subPoint = new Vector3(ix, iy, 0.0f);

    _filename = "map/AreaMap/icon/" + filename;

    ResourceManager.getInstance().load(_filename, (swfLoader) =>
    {
      _setup();
      if (cbLoadEnd != null)
      {
        cbLoadEnd();
      }
    });

    _nullName = baseIcon.m_nullName;
  }

  public override int m_id
  {
    get
    {
      return this._id;
    }
  }

  /// <summary>
  /// If the placeholder was already attached, its parent is remembered so the new clip takes its
  /// place and stays visible.
  /// </summary>
  protected virtual void _setup()
  {
    DisplayObjectContainer parent = null;

    if (_bAddChild)
    {
      parent = this._iconMc.parent;
      ZnUtils.removeParent(_iconMc);
      _iconMc = null;
    }

    _iconMc = ResourceManager.getInstance().createResource("IconMc", _filename);
    ZnUtils.StopLabel(_iconMc, "stay");

    if (_bAddChild && parent != null)
    {
      parent.addChild(_iconMc);
    }
  }

  /// <summary>
  /// Hides or shows the icon through the look flag; the draw and alpha conditions still apply.
  /// </summary>
  public virtual void disp(bool bDisp)
  {
    _bLook = bDisp;
    _drawSetting(_bLook);
  }

  /// <summary>
  /// Example: an offset x of 10 at field scale 2 moves the icon 30 pixels right.
  /// </summary>
  protected override void _calcScreenPosition(float scale)
  {
    base._calcScreenPosition(scale);
    _baseVec.x += _subPoint.x * (scale * 1.5f);
    _baseVec.y += _subPoint.y * (scale * 1.5f);
  }

  /// <summary>
  /// Snapshots the current point and offset as the start; the steps happen in `_moveIcon`, called
  /// from `control`.
  /// </summary>
  public virtual void move(Vector3 pt, float ix, float iy, int frame, ZnCallback.DefaultCallback cbEnd)
  {
    _prev = new Vector3(_orgPoint.x, _orgPoint.y, _orgPoint.z);
    _prevIx = _subPoint.x;
    _prevIy = _subPoint.y;
    _next = new Vector3(pt.x, pt.y, pt.z);
    _nextIx = ix;
    _nextIy = iy;
    _frame = frame;
    _count = 0;
    _cbMoveEnd = cbEnd;
    _bMove = true;
  }

  public override void release()
  {
    base.release();
  }

  public virtual void verify()
  {}

  public override bool control()
  {
    if (_bMove)
    {
      _moveIcon();
    }

    return base.control();
  }

  public override void draw(AreaMapField field, float scale)
  {
    // call virtual function
    base.draw(field, scale);
  }

  /// <summary>
  /// The clip must have a child named "animeMc", which is played after the jump to the label.
  /// </summary>
  public virtual void anime(string name)
  {
    ZnUtils.StopLabel(_iconMc, name);
    (_iconMc.getChildByName("animeMc") as MovieClip).play();
  }

  public virtual void btnEnable(bool val)
  {
  }

  /// <summary>
  /// `_count` rises by one per call and is passed to `Interpolate.GetF` as the position between 0
  /// and `_frame`, for both the world point and the offset. The x scale is forced to 1 when moving
  /// right and to -1 otherwise, which overrides any scale set by `setScale`.
  /// </summary>
  protected virtual void _moveIcon()
  {
    _count++;
    Vector3 pos = new Vector3(Interpolate.GetF(0, _frame, _prev.x, _next.x, 0, _count),
                              Interpolate.GetF(0, _frame, _prev.y, _next.y, 0, _count),
                              Interpolate.GetF(0, _frame, _prev.z, _next.z, 0, _count));
    _subPoint.x = Interpolate.GetF(0, _frame, _prevIx, _nextIx, 0, _count);
    _subPoint.y = Interpolate.GetF(0, _frame, _prevIy, _nextIy, 0, _count);

    _iconMc.scaleX = (_prev.x < _next.x ? 1 : -1);

    _orgPoint.x = pos.x;
    _orgPoint.y = pos.y;
    _orgPoint.z = pos.z;

    // Finishes after _frame calls to control; _count is reset by move, so each movement starts
    // from zero.
    if (_count >= _frame)
    {
      _bMove = false;

      if (_cbMoveEnd != null)
      {
        _cbMoveEnd();
      }
    }
  }
}
