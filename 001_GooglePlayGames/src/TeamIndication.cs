/*
 * Runs a small phase machine around the team comment input. The constructor adds its own Sprite
 * under the given parent, builds two callback lists and enters the input phase, and the owner then
 * calls control() each update until m_bEnd turns true. Entering a phase runs its entry from
 * _phaseList once, and each control() call runs the current phase's step from _controlList. On
 * finish the entered text is kept in m_inputtext or the run is marked cancelled, and the optional
 * closed callback fires once the phase is END.
 */
using System.Collections.Generic;
using pumpkin.display;

public class TeamIndication
{
  protected ZnCallback.DefaultCallback _cbClosed = (ZnCallback.DefaultCallback) null;
  private int _phase = 0;
  private List<ZnCallback.DefaultCallback> _phaseList;
  private List<ZnCallback.DefaultCallback> _controlList;
  private WindowYesNoWindow _ynWnd;
  private TeamInputComment _inputComment;
  private Sprite _parent;
  private MovieClip _baseMc;
  private string _inputText;
  private bool _bCancel;
  private bool _bTeamComment;

  /// <summary>
  /// init() must run before setPhase because setPhase indexes the phase lists. _phase starts at 0
  /// (NONE), so moving to INPUT is a real change and creates the input object right away.
  /// </summary>
  public TeamIndication(DisplayObjectContainer parent, string inputText, ZnCallback.DefaultCallback cbClosed = null, bool bTeamComment = true)
  {
    this._parent = new Sprite();
    parent.addChild((DisplayObject) this._parent);
    this._inputText = inputText;
    this._cbClosed = cbClosed;
    this._bTeamComment = bTeamComment;
    this.init();
    this.setPhase(AScomp.toInt((object) TeamIndication.PHASE_TYPE.PHASE_INPUT));
  }

  /// <summary>
  /// Releases the child windows and removes its own Sprite from the parent. The phase lists are
  /// nulled, so later control() calls return at once.
  /// </summary>
  public void release()
  {
    if (this._ynWnd != null)
      this._ynWnd.release();
    this._ynWnd = (WindowYesNoWindow) null;
    if (this._inputComment != null)
      this._inputComment.release();
    this._inputComment = (TeamInputComment) null;
    if (this._baseMc != null && this._baseMc.parent != null)
      this._baseMc.parent.removeChild((DisplayObject) this._baseMc);
    this._baseMc = (MovieClip) null;
    if (this._parent != null && this._parent.parent != null)
      this._parent.parent.removeChild((DisplayObject) this._parent);
    this._parent = (Sprite) null;
    this._phaseList = (List<ZnCallback.DefaultCallback>) null;
    this._controlList = (List<ZnCallback.DefaultCallback>) null;
  }

  public void control()
  {
    if (this._controlList == null || this._controlList[this._phase] == null)
      return;
    this._controlList[this._phase]();
  }

  public bool m_bEnd
  {
    get
    {
      return this._phase == AScomp.toInt((object) TeamIndication.PHASE_TYPE.PHASE_END);
    }
  }

  public bool m_bCancel
  {
    get
    {
      return this._bCancel;
    }
  }

  public string m_inputtext
  {
    get
    {
      return this._inputText;
    }
  }

  /// <summary>
  /// Setting the phase already in effect does nothing, so an entry callback runs only once per
  /// change. The phase value is the list index: INPUT is 1, so it runs phaseInput.
  /// </summary>
  private void setPhase(int phase)
  {
    if (this._phase == phase)
      return;
    this._phase = phase;
    if (this._phaseList == null || this._phaseList[this._phase] == null)
      return;
    this._phaseList[this._phase]();
  }

  private void phaseInput()
  {
    if (this._inputComment != null)
      this._inputComment.release();
    this._inputComment = new TeamInputComment((DisplayObjectContainer) this._parent, this._inputText, this._bTeamComment);
  }

  /// <summary>
  /// Polls the input each update. Once it ends, a cancel keeps the original text and sets
  /// m_bCancel, while a confirm copies the entered text; both go to CLOSE before the input object
  /// is released.
  /// </summary>
  private void controlInput()
  {
    if (this._inputComment == null)
      return;
    this._inputComment.control();
    if (!this._inputComment.m_bEnd)
      return;
    if (this._inputComment.m_bCancel)
    {
      this._bCancel = true;
      this.setPhase(AScomp.toInt((object) TeamIndication.PHASE_TYPE.PHASE_CLOSE));
    }
    else
    {
      this._inputText = this._inputComment.m_setText;
      this.setPhase(AScomp.toInt((object) TeamIndication.PHASE_TYPE.PHASE_CLOSE));
    }
    this._inputComment.release();
    this._inputComment = (TeamInputComment) null;
  }

  private void phaseCheck()
  {
    WindowYesNoWindowConfig conf = new WindowYesNoWindowConfig().addParent((DisplayObjectContainer) this._parent).addAutoClose(true).addYesNoButton(1, 2).addTexts(new int[1]{ 128 });
    this._ynWnd = new WindowYesNoWindow(conf);
  }

  /// <summary>
  /// Yes moves to CLOSE. No returns to INPUT, which rebuilds the comment input with the current
  /// text.
  /// </summary>
  private void controlCheck()
  {
    if (this._ynWnd == null)
      return;
    this._ynWnd.control();
    if (!this._ynWnd.m_bClosed)
      return;
    if (this._ynWnd.m_bWasYes)
      this.setPhase(AScomp.toInt((object) TeamIndication.PHASE_TYPE.PHASE_CLOSE));
    if (this._ynWnd.m_bWasNo)
      this.setPhase(AScomp.toInt((object) TeamIndication.PHASE_TYPE.PHASE_INPUT));
    this._ynWnd.release();
    this._ynWnd = (WindowYesNoWindow) null;
  }

  private void phaseClose()
  {
  }

  /// <summary>
  /// The phase becomes END before the callback runs, so m_bEnd already reads true inside it.
  /// </summary>
  private void controlClose()
  {
    this.setPhase(AScomp.toInt((object) TeamIndication.PHASE_TYPE.PHASE_END));
    if (this._cbClosed == null)
      return;
    this._cbClosed();
  }

  /// <summary>
  /// Entries are added in PHASE_TYPE order because setPhase and control index the lists by the enum
  /// value. NONE and END have no callbacks.
  /// </summary>
  private void init()
  {
    this._phaseList = new List<ZnCallback.DefaultCallback>();
    this._phaseList.Add((ZnCallback.DefaultCallback) null);
    this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseInput));
    this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseCheck));
    this._phaseList.Add(new ZnCallback.DefaultCallback(this.phaseClose));
    this._phaseList.Add((ZnCallback.DefaultCallback) null);
    this._controlList = new List<ZnCallback.DefaultCallback>();
    this._controlList.Add((ZnCallback.DefaultCallback) null);
    this._controlList.Add(new ZnCallback.DefaultCallback(this.controlInput));
    this._controlList.Add(new ZnCallback.DefaultCallback(this.controlCheck));
    this._controlList.Add(new ZnCallback.DefaultCallback(this.controlClose));
    this._controlList.Add((ZnCallback.DefaultCallback) null);
    this._bCancel = false;
  }

  private enum PHASE_TYPE
  {
    PHASE_NONE,
    PHASE_INPUT,
    PHASE_CHECK,
    PHASE_CLOSE,
    PHASE_END,
  }
}
