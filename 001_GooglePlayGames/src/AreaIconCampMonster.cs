/*
 * A monster is placed at a camp spot at a fixed offset from its base point. It can arrive with a
 * mystify effect and leave by blinking, after which an exit callback runs. Arrival runs when the
 * monster clip is attached, at once or after its resource loads. Removal is a frame countdown
 * driven by `control`.
 */
using pumpkin.display;
using pumpkin.events;


using UnityEngine;

public class AreaIconCampMonster : AreaIconMonster
{
  private int _placeId;

  protected bool _bMystify = false;
  protected EffectMystify _effectMystify;
  protected bool _bRemove = false;
  protected int _blink;
  protected ZnCallback.DefaultCallback _cbExit;

  protected ZnCallback.DefaultCallback _cbLoadEnd;

  protected bool _bFlip;

  /// <summary>
  /// With the monster already loaded, `_addParent` runs here, so the load callback and mystify
  /// start now. Otherwise the base's load handler calls this class's `_addParent` once the resource
  /// arrives.
  /// </summary>
  public AreaIconCampMonster(int speciesId, PriorityAreaMap priority, int placeId, float ix, float iy, bool bFlip,
                             bool bMystify, ZnCallback.DefaultCallback cbLoadEnd)
                             : base(speciesId, priority)
  {
    _bMystify = bMystify;
    _cbLoadEnd = cbLoadEnd;

    _bFlip = bFlip;

    _placeId   = placeId;
    _iconType  = AreaIconBase.ICON_CAMP_MONSTER;
    _subPoint  = new Vector3(ix, iy);

    if (_mons != null)
    {
      _addParent();
    }
  }

  public override void release()
  {
    base.release();
  }

  /// <summary>
  /// While the effect lives, it is re-added on top of the container's layer and follows the
  /// monster's centre each frame. `_blink`, set to 6 at arrival, keeps the monster hidden until it
  /// counts down to 0.
  /// </summary>
  public override bool control()
  {
    if (_effectMystify != null)
    {
      if (_iconBaseMc.parent != null)
      {
        _iconBaseMc.parent.addChild(_effectMystify.m_mcEffect);
      }

      if (_mons != null)
      {
        _effectMystify.setGlobalPos(_mons.m_drawCenterGlobalPos);
      }

      _effectMystify.control();

      if (_effectMystify.m_bRequestRelease)
      {
        _effectMystify.release();
        _effectMystify = null;
      }

      if (_blink != 0)
      {
        _blink--;
      }

      _iconBaseMc.visible = _blink == 0;
    }

    // `_blink` starts at 16 and is lowered before the test: 15 shows, 14 hides, and so on. At 0,
    // after 16 frames, `_cbExit` is called once.
    if (_bRemove)
    {
      _blink--;
      _iconBaseMc.alpha = _blink % 2 == 0 ? 0 : 1;

      if (_blink == 0)
      {
        _cbExit();
        _bRemove = false;
      }
    }

    return base.control();
  }

  /// <summary>
  /// `cbExit` is later called without a null check.
  /// </summary>
  public void remove(ZnCallback.DefaultCallback cbExit)
  {
    _cbExit = cbExit;
    _bRemove = true;
    _blink = 16;
  }

  public int m_speciesId
  {
    get
    {
      return _mons.m_profSpecies.m_speciesId;
    }
  }

  public int m_placeId
  {
    get
    {
      return _placeId;
    }
  }

  /// <summary>
  /// Does nothing until the monster exists. `_bMystify` is cleared so the effect and its sound (id
  /// 35) play only once.
  /// </summary>
  protected override void _addParent()
  {
    if (_mons != null)
    {
      base._addParent();

      if (_cbLoadEnd != null)
      {
        _cbLoadEnd();
      }

      if (_bMystify)
      {
        _effectMystify = new EffectMystify(_iconBaseMc, _iconMc.scaleX);
        _iconBaseMc.visible = false;
        _blink = 6;
        _bMystify = false;
        AsSoundManager.getInstance().playSe(35);

        _effectMystify.setGlobalPos(new AsPoint(_iconBaseMc.x, _iconBaseMc.y));
      }
    }
  }

  /// <summary>
  /// Applies the stored facing to the monster that the base just built.
  /// </summary>
  protected override MovieClip _createMonsterIcon(int speciesId)
  {
    base._createMonsterIcon(speciesId);
    _mons.m_bFlipX = _bFlip;
    return _mons;
  }
}
