/*
 * Quest icons are built around a clip that a subclass supplies through `_createBaseIcon`. A button
 * on its "infoMc.baseMc.buttonMc" child calls the callback with this icon. `open` shows a quest
 * detail window on the menu layer. `control` drives that window, closes it once an entry is
 * selected and releases it when it reports done.
 */
using pumpkin.display;
using pumpkin.events;

using UnityEngine;

public class AreaIconQuestBase : AreaIconBase
{
  protected AreaIconQuestBase.CallbackFunc _cbFunction;
  protected Equest _quest;

  protected ButtonWithPriority _btn;
  protected MovieClip _buttonMc;

  protected QuestDetailMapWindow _questDetailMapWindow;

  protected bool _bBtnEnable;

  /// <summary>
  /// `construct` is not called: the subclass clip becomes the container itself, and the flags
  /// `construct` sets keep their defaults.
  /// </summary>
  public AreaIconQuestBase(Equest quest, PriorityAreaMap priority, string resFile, AreaIconQuestBase.CallbackFunc cbFunction)
  {
    _quest = quest;
    _priority = priority;
    // This calls the subclass override before the subclass constructor body runs.
    _iconBaseMc = _createBaseIcon(resFile);
    _buttonMc = _iconBaseMc.getChildByTree("infoMc.baseMc.buttonMc") as MovieClip;
    _cbFunction = cbFunction;
    init();
    _prioId = PriorityAreaMap.PRIO_ICON;
    _iconType = AreaIconBase.ICON_EQUEST;
  }

  public Equest m_quest
  {
    get
    {
      return _quest;
    }
  }

  public override void release()
  {
    _releaseQuestDetail();

    if (_btn != null)
    {
      ButtonManager.getInstance().delButton(_btn, true);
      _btn = null;
    }

    base.release();
  }

  protected void _releaseQuestDetail()
  {
    if (_questDetailMapWindow != null)
    {
      _questDetailMapWindow.release();
      _questDetailMapWindow = null;
    }
  }

  /// <summary>
  /// The constructor reads a child of the result at once, so subclasses must return a clip.
  /// </summary>
  protected virtual MovieClip _createBaseIcon(string resFile)
  {
    return null;
  }

  public override bool control()
  {
    if (_questDetailMapWindow != null)
    {
      _questDetailMapWindow.control();

      if (_questDetailMapWindow.isSelected())
      {
        close();
      }

      if (_questDetailMapWindow.isDone())
      {
        _releaseQuestDetail();
      }
    }

    return base.control();
  }

  public override void draw(AreaMapField field, float scale)
  {
    base.draw(field, scale);
  }

  public void open(ZnCallback.DefaultCallback cbExitFunc)
  {
    _questDetailMapWindow = new QuestDetailMapWindow(_priority.getPriorityMc(PriorityAreaMap.PRIO_MENU));
    _questDetailMapWindow.setCloseCallback(cbExitFunc);
    _questDetailMapWindow.open(_quest, null, 1);
  }

  /// <summary>
  /// Needs a prior `open`; the window is used without a null check.
  /// </summary>
  public void close()
  {
    _questDetailMapWindow.close();
  }

  protected int _getAttainType()
  {
    return _quest.m_currentPhaseData.m_attainData.m_attainType;
  }

  protected override void _clickEnable(bool bEnable, bool bBase)
  {
    _btnEnable(bEnable);
  }

  protected void _btnEnable(bool val)
  {
    if (_btn != null)
    {
      _btn.enable(_bBtnEnable && val);
    }
  }

  /// <summary>
  /// Plays "in" or "out" on the icon only when the permission actually changes.
  /// </summary>
  public void btnEnable(bool val)
  {
    if (_bBtnEnable != val)
    {
      _bBtnEnable = val;
      _btnEnable(_bBtnEnable);

      if (_bBtnEnable)
      {
        ZnUtils.playLabel(_iconBaseMc, "in");
      }
      else
      {
        ZnUtils.playLabel(_iconBaseMc, "out");
      }
    }
  }

  /// <summary>
  /// The button uses priority -4 and starts disabled until `btnEnable(true)`. `_bSetup` is set
  /// here, so `draw` already runs before any `setup` call.
  /// </summary>
  protected void init()
  {
    _btn = new ButtonWithPriority(_buttonMc, -4, new ZnCallback.ButtonCallback(_cbClick), null, null, null);
    _btn.enable(false);
    _btn.m_bSe = false;
    ButtonManager.getInstance().addButton(_btn, 0, false);
    _bSetup = true;
  }

  protected void _cbClick(ButtonBase btn, AsPoint pt)
  {
    _cbFunction(this);
  }

  /// <summary>
  /// Hides the base delegate with a one-argument version that takes only the icon.
  /// </summary>
  public new delegate bool CallbackFunc(AreaIconBase a);
}
