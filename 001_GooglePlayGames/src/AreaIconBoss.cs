/*
 * A route boss is shown as a monster icon with a popup (`AreaBossInfo`) and a button on the
 * monster clip. Clicking the monster calls the supplied callback with this icon. Hovering switches
 * the monster between the walk and stay motions. Each `control` turns the monster to face its base
 * camp icon, and each `draw` pins the popup to the monster's caption point. `open` puts the popup
 * on the menu layer and plays it in; `close` plays it out and removes it when its "end" label is
 * reached.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;


using UnityEngine;

public class AreaIconBoss : AreaIconMonster
{
  public delegate UnityEngine.Object open_cbExitBossInfoCallback();

  private bool _bBtnEnable;
  private AreaIconBase.CallbackFunc _cbFunction;

  private AreaBossInfo _bossInfo;
  private ButtonBase _btn;

  private int _routeId;
  private ProfileRouteBossInfo _routeBossInfo;

  private AreaIconBase _baseCamp;

  /// <summary>
  /// The assert requires the species resource to be loaded already: the monster base creates
  /// `_mons` at once only in that case, and otherwise only in its load callback.
  /// </summary>
  public AreaIconBoss(ProfileRouteBossInfo bossInfo, int routeId, PriorityAreaMap priority, ArrayList aRegistFileName, AreaIconBase.CallbackFunc cbFunction, AreaIconBase baseCamp)
                      : base(bossInfo.m_speciesId, priority)
  {
    _routeId       = routeId;
    _routeBossInfo = bossInfo;
    _baseCamp      = baseCamp;
    _priority      = priority;

    DebugUtil.assert(_mons != null, "AreaIconBoss::モンスターの読み込みがされていません");

    _bossInfo   = new AreaBossInfo(bossInfo, aRegistFileName);
    _cbFunction = cbFunction;
    // initialize origin: right
    _mons.m_bFlipX = true;

    init();
  }

  /// <summary>
  /// Dead zone in screen pixels; the facing only changes once the camp is more than 10 pixels away
  /// horizontally, so it does not flicker when the two line up.
  /// </summary>
  static int CENTER_LEAVE = 10;

  public override void release()
  {
    if (_btn != null)
    {
      ButtonManager.getInstance().delButton(_btn, true);
      _btn = null;
    }

    base.release();
  }

  /// <summary>
  /// Example: camp x 300 and monster x 305 differ by 5, so the facing is kept. With monster x 400
  /// the camp lies to the left and `m_bFlipX` becomes true. This is skipped while the camp icon is
  /// detached.
  /// </summary>
  public override bool control()
  {
    // calc camp's flip
    if (_baseCamp.m_bAddChild &&
        Mathf.Abs(_baseCamp.getIconBaseMc().x - _mons.m_bottomGlobalPos.x) > CENTER_LEAVE)
    {
      _mons.m_bFlipX = _baseCamp.getIconBaseMc().x < _mons.m_bottomGlobalPos.x;
    }

    _bossInfo.control();

    return base.control();
  }

  public override void draw(AreaMapField field, float scale)
  {
    if (_bossInfo != null)
    {
      _bossInfo.draw();
      _bossInfo.m_mc.x = _mons.m_captionGlobalPos.x;
      _bossInfo.m_mc.y = _mons.m_captionGlobalPos.y;
    }

    base.draw(field, scale);
  }

  public void open(ZnCallback.DefaultCallback cbExitFunc)
  {
    _priority.getPriorityMc(PriorityAreaMap.PRIO_MENU).addChild(_bossInfo.m_mc);

    // The monster's local origin is converted to global coordinates to decide which half of the
    // 1024-wide screen it is on.
    AsPoint monsPos = new AsPoint(_mons.localToGlobal(new AsPoint().v));
    // Left of centre opens the popup to the right and vice versa, so it stays on screen.
    if (monsPos.x < 512.0f)
    {
      ZnUtils.StopLabel(_bossInfo.m_mc.getChildByName("baseMc"), "right");
    }
    else
    {
      ZnUtils.StopLabel(_bossInfo.m_mc.getChildByName("baseMc"), "left");
    }

    ZnUtils.StopLabel(_bossInfo.m_mc.getChildByTree("baseMc.buttonMc"), "one");

    _bossInfo.startIn(cbExitFunc);
    _mons.setMotion("stay", false, false);
  }

  /// <summary>
  /// The popup is removed only when the out animation reaches "end"; the watcher releases itself in
  /// the same callback.
  /// </summary>
  public void close()
  {
    _bossInfo.startOut();
    new LabelWatcher(_bossInfo.m_mc, "end", true,
      (LabelWatcher lw) => {
        lw.release();
        _bossInfo.m_mc.parent.removeChild(_bossInfo.m_mc);
      });
  }

  public void changeBase(AreaIconBase iconBase)
  {
    _baseCamp = iconBase;
  }

  /// <summary>
  /// Tries enemy&lt;prev&gt;_&lt;next&gt; first, for example enemy003_007, then the reversed
  /// enemy007_003, because a route's map object may be named in either direction. The reversed name
  /// is taken without checking that it exists.
  /// </summary>
  public void setUpName(int prev, int next)
  {
    string prefix = (ProcessMain.getInstance().m_currentProcess as AreaMap).m_areaNamePath + ".enemyPoint.enemy";
    this._nullName = prefix + Printf.printf("%03d_%03d", prev, next);

    if (!MapManager.GetInstance().HasMapObject(_nullName))
    {
      _nullName = prefix + Printf.printf("%03d_%03d", next, prev);
    }
  }

  protected override void _clickEnable(bool bEnable, bool bBase)
  {
    _btnEnable(bEnable);
  }

  /// <summary>
  /// The button works only when it is allowed from outside, the icon is attached and the caller
  /// passes true.
  /// </summary>
  protected void _btnEnable(bool val)
  {
    if (_btn != null)
    {
      _btn.enable(_bBtnEnable && _bAddChild && val);
    }
  }

  /// <summary>
  /// Stores the outside permission. The attachment state still gates the result.
  /// </summary>
  public void btnEnable(bool val)
  {
    _bBtnEnable = val;
    _btnEnable(_bBtnEnable);
  }

  /// <summary>
  /// The button wraps the monster clip itself and plays no sound effect. It stays registered with
  /// ButtonManager until `release` deletes it.
  /// </summary>
  private void init()
  {
    _btn = new ButtonBase(_mons, new ZnCallback.ButtonCallback(_cbClick),
                          new ZnCallback.ButtonCallback(_cbOnMouse), new ZnCallback.ButtonCallback(_cbOffMouse), null);
    _btn.m_bSe = false;
    ButtonManager.getInstance().addButton(_btn, 0, false);
  }

  private void _cbClick(ButtonBase btn, AsPoint pt)
  {
    _cbFunction(this, null);
  }

  private void _cbOnMouse(ButtonBase btn, AsPoint pt)
  {
    _mons.setMotion("walk", false, false);
  }

  private void _cbOffMouse(ButtonBase btn, AsPoint pt)
  {
    _mons.setMotion("stay", false, false);
  }

  public int m_routeId
  {
    get
    {
      return _routeId;
    }
  }

  public ProfileRouteBossInfo m_routeBossInfo
  {
    get
    {
      return _routeBossInfo;
    }
  }
}
