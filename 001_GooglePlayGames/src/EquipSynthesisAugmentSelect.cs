/*
 * Shows a window where the player picks one of four augments: the incoming new one or one of the
 * equipment's existing three. The player confirms the pick in a yes/no dialog, and then the window
 * closes. A phase number drives the flow by indexing two callback lists. setPhase runs a phase's
 * entry callback once, and control, which must be called every frame, runs the current phase's
 * per-frame callback and then ticks the dialog. Phases run open, select, yes/no, close, end, and a
 * No answer goes back to open. m_bEnd signals completion, m_selectIndex holds the choice, and
 * release frees the buttons, dialog and clips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using static ZnCallback;

public class EquipSynthesisAugmentSelect
{
  /// <summary>
  /// Phase values double as indexes into _phaseList and _controlList, so their order must match the
  /// order in which those lists are filled.
  /// </summary>
  private const int PHASE_NONE = 0;
  private const int PHASE_OPEN = 1;
  private const int PHASE_SELECT = 2;
  private const int PHASE_YES_NO = 3;
  private const int PHASE_CLOSE = 4;
  private const int PHASE_END = 5;

  private int _phase;
  /// <summary>
  /// -1 means the new augment, 0 to 2 an index into the equipment's augments, and 3 that no button
  /// is checked; it starts at -1 before any click.
  /// </summary>
  private int _selectIndex;

  private List<DefaultCallback> _phaseList;	//PHASE毎の最初に呼ばれる処理
  private List<DefaultCallback> _controlList;	//PHASE毎の毎フレーム呼ばれる処理

  private Dictionary <int, string> _aText;
  private ArrayList _aButton;

  private DisplayObjectContainer _parent;
  private MovieClip _baseMc;
  private InStayOutClip _iso;
  private WindowYesNoWindow _ynWindow;

  private ProfileEquip _selectEquip;
  private ProfileEquipAugment _newAugment;

  private MovieClip _decideMc;
  private ButtonBase _decideBtn;

  public EquipSynthesisAugmentSelect(DisplayObjectContainer parent, ProfileEquip selectEquip, ProfileEquipAugment newAugment)
  {
    _phaseList = new List<DefaultCallback>();
    // The slots for PHASE_NONE and PHASE_END are null, so entering or sitting in those phases runs
    // nothing.
    _phaseList.Add(null); 
    _phaseList.Add(phaseOpen);
    _phaseList.Add(phaseSelect);
    _phaseList.Add(phaseYesNo);
    _phaseList.Add(phaseClose);
    _phaseList.Add(null);

    _controlList = new List<DefaultCallback>();
    _controlList.Add(null);
    _controlList.Add(controlOpen);
    _controlList.Add(controlSelect);
    _controlList.Add(controlYesNo);
    _controlList.Add(controlClose);
    _controlList.Add(null);

    _parent = parent;
    _selectEquip = selectEquip;
    _newAugment = newAugment;
    _selectIndex = -1;

    init();
    // _phase is still 0 here, so this call passes the same-phase check and starts the in
    // animation.
    setPhase(PHASE_OPEN);
  }

  public void release()
  {
    foreach (var btn in _aButton) {
      ButtonManager.getInstance().delButton(btn as ButtonBase, true);
    }
    _aButton = null;

    if (_decideBtn != null) {
      ButtonManager.getInstance().delButton(_decideBtn, true);
    }
    _decideBtn = null;
    _decideMc = null;

    if (_ynWindow != null) {
      _ynWindow.release();
    }
    _ynWindow = null;

    if (_iso != null) {
      _iso.release();
    }
    _iso = null;

    if (_baseMc != null && _baseMc.parent != null) {
      _baseMc.parent.removeChild(_baseMc);
    }
    _baseMc = null;
  }

  public void control()
  {
    // The dialog is ticked after the phase callback, so in the frame where controlYesNo releases
    // it, _ynWindow is already null and is skipped.
    if (_controlList != null && _controlList[_phase] != null) {
      _controlList[_phase]();
    }

    if (_ynWindow != null) {
      _ynWindow.control();
    }
  }

  private void init()
  {
    _baseMc = ResourceManager.getInstance().createResource("itemDeleteContinueMc", EquipSynthesizeMain.fileName);
    _parent.addChild(_baseMc);

    _iso = new InStayOutClip(_baseMc, false);
    MovieClip winMc = _baseMc.getChildByName("windowSetMc") as MovieClip;
    TextControl.setIdText(winMc.getChildByTree("deletePreviewMc.captionTextMc.textDt"), 2001, false, true);
    TextControl.setIdText(winMc.getChildByTree("deletePreviewMc.deleteItemMc.titleMc.textDt"), 1975, false, true);
    
    _decideMc = winMc.getChildByTree("decideBtnSetMc") as MovieClip;
    _decideBtn = ButtonManager.getInstance().createButton(_decideMc.getChildByTree("decideBtn"), cbDecideBtn);
    TextControl.setIdText(_decideBtn.movie.getChildByTree("textMc.textDt"), 9, false, true);
    // The decide button stays disabled until a check mark is set and openDecideBtn enables it.
    _decideBtn.enable(false);

    _aText = new Dictionary<int, string>();
    _aButton = new ArrayList();
    // Id -1 labels the new augment and 0 to 2 the existing ones; augmentText indexes m_aAugments
    // with 0 to 2, so the equipment needs at least three augments here. Example: i = 0 gives
    // delete1Btn with id -1.
    List<int> idList = new List<int>() { -1, 0, 1, 2 };
    for (int i = 0; i < 4; i++) {
      string name = "delete" + (i + 1) + "Btn";
      string text = augmentText(idList[i]);

      MovieClip btnMc = winMc.getChildByTree("deletePreviewMc.deleteItemMc." + name) as MovieClip;
      ButtonBase btn = ButtonManager.getInstance().createButton(btnMc, cbAugSelectBtn);
      (btn.movie.getChildByName("checkIcon") as MovieClip).visible = false;
      TextControl.setText(btn.movie.getChildByTree("textMc.textDt"), text, false, true);
      btn.setId(idList[i]);
      
      _aText.Add(idList[i], text);
      _aButton.Add(btn);

    }

    // All selection buttons start disabled; phaseSelect enables them once the open animation has
    // settled.
    setEnableButton(false);
  }

  public bool m_bEnd
  {
    get { return _phase == PHASE_END; }
  }

  public int m_selectIndex
  {
    get { return _selectIndex; }
  }

  private void setPhase(int phase)
  {
    // Re-entering the current phase is ignored, so an entry callback never runs twice in a row.
    if (_phase == phase) return;
    _phase = phase;
    if (_phaseList != null && _phaseList[_phase] != null) {
      _phaseList[_phase]();
    }
  }

  private void phaseOpen()
  {
    _iso.startIn(null, false);
  }

  private void controlOpen()
  {
    if (_iso.m_bStay) {
      setPhase(PHASE_SELECT);
    }
  }

  private void phaseSelect()
  {
    setEnableButton(true);
    // The decide button is re-enabled only if its clip sits at the "end" label, which matters when
    // coming back here after a No with a choice still checked.
    if (_decideMc.currentLabel == "end") {
      _decideBtn.enable(true);
    }
  }

  /// <summary>
  /// Nothing runs per frame; selection is handled entirely by the button callbacks.
  /// </summary>
  private void controlSelect()
  {
  }

  private void phaseYesNo()
  {
    setEnableButton(false);

    MovieClip mc = ResourceManager.getInstance().createResource("confirmationDeleteContinueMc", EquipSynthesizeMain.fileName);
    string text = MessageManager.getInstance().getMessage(2002);
    // The %d placeholder is replaced by the chosen augment's status text, not by a number.
    text = text.Replace("%d", augmentText(_selectIndex));
    // The new icon shows only when the incoming augment (id -1) was chosen.
    mc.getChildByTree("newIcon").visible = _selectIndex == -1;
    TextControl.setIdText(mc.getChildByTree("titleMc.textDt"), 1999, false, true);
    TextControl.setText(mc.getChildByTree("textMc.textDt"), text, false, true);
    TextControl.setText(mc.getChildByTree("delete1Btn.textMc.textDt"), augmentText(_selectIndex), false, true);
    
    _ynWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig()
                                                .addParent(_parent)
                                                .addYesNoButton(1, 2)
                                                .addImage(mc)
                                                .addAutoClose(true));
  }

  private void controlYesNo()
  {
    // On Yes the window fades out. On No it returns to PHASE_OPEN, whose in animation leads back
    // to PHASE_SELECT with the check marks and _selectIndex kept. The dialog is released after the
    // phase change in both cases.
    if (_ynWindow.m_bClosed) {
      if (_ynWindow.m_bWasYes) {
        setPhase(PHASE_CLOSE);
      } else {
        setPhase(PHASE_OPEN);
      }
      _ynWindow.release();
      _ynWindow = null;
    }
  }

  private void phaseClose()
  {
    _iso.startOut(null, false);
  }

  private void controlClose()
  {
    // Once the out animation finishes, PHASE_END makes m_bEnd true for the caller.
    if (_iso.m_bEnd) {
      setPhase(PHASE_END);
    }
  }

  private string augmentText(int id)
  {
    string text = string.Empty;

    // Id -1 reads the new augment; other ids index a copy of the equipment's augment list.
    if (id == -1) {
      text = EquipCommon.statusNameAndParam(_newAugment.m_type, _newAugment.m_valaue);

    } else {
      var augm = _selectEquip.m_aAugments[id] as ProfileEquipAugment;
      text = EquipCommon.statusNameAndParam(augm.m_type, augm.m_valaue);
    }

    return text;
  }


  private void setEnableButton(bool bEnable)
  {
    foreach (var btn in _aButton) {
      (btn as ButtonBase).enable(bEnable);
    }
  }

  private void openDecideBtn(bool bOpen)
  {
    // The in animation plays only from the "stop" label, so checking another button while the
    // decide button is already shown does not replay it.
    if (bOpen && _decideMc.currentLabel == "stop") {
      ZnUtils.playLabel(_decideMc, "in");
      _decideBtn.enable(true);

    } else if (!bOpen) {
      ZnUtils.StopLabel(_decideMc, "stop");
      _decideBtn.enable(false);
    }
  }

  private void cbDecideBtn(ButtonBase btn, AsPoint pos)
  {
    // 3 means no button is checked, so the press is ignored.
    if (_selectIndex == 3) {
      return;
    }
    setEnableButton(false);
    _decideBtn.enable(false);
    setPhase(PHASE_YES_NO);
  }

  private void cbAugSelectBtn(ButtonBase btn, AsPoint pos)
  {
    bool bCheck = false;
    // Starts as "none checked" and is overwritten only if the pressed button goes from unchecked
    // to checked. Example: pressing id 1 while id 0 is checked clears 0, checks 1 and gives 1;
    // pressing id 1 again clears it and leaves 3.
    _selectIndex = 3;
    foreach (var keyBtn in _aButton) {
      if ((keyBtn as ButtonBase).m_id == btn.m_id) {
        if (!(keyBtn as ButtonBase).movie.getChildByTree("checkIcon").visible) {
          bCheck = true;
          _selectIndex = (keyBtn as ButtonBase).m_id;
          (keyBtn as ButtonBase).movie.getChildByTree("checkIcon").visible = true;
        } else {
          (keyBtn as ButtonBase).movie.getChildByTree("checkIcon").visible = false;
        }
      } else {
        (keyBtn as ButtonBase).movie.getChildByTree("checkIcon").visible = false;
      }
    }

    // A false bCheck puts the decide clip back at "stop" and disables the button.
    openDecideBtn(bCheck);
  }
}
