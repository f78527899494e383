/*
 * Drives the team bulletin-board message input through fixed phases. INIT loads the board movie
 * clip, the character icon and the current text. INPUT hands editing to TeamInputBoardClass,
 * ERROR_CHECK tests the result, and END marks completion for m_bEnd. The owner calls control()
 * each update, and each call advances at most one phase. Once ended, the result is read from
 * m_setText, m_bCancel and m_errorMsgId.
 */
using System;
using pumpkin.display;
using pumpkin.geom;

public class TeamInputBoard
{
  private int _phase = 0;
  private int _errorMsgId = -1;
  private DisplayObjectContainer _parent;
  private MovieClip _baseMc;
  private TeamInputBoardClass _inputBase;
  private PngImageLoader _icon;
  private WindowYesNoWindow _ynWnd;
  private bool _bControlledGrandmenu;
  private string _setText = string.Empty;

  public TeamInputBoard(DisplayObjectContainer parent, string setText, bool bControlledGrandmenu)
  {
    this._parent = parent;
    this._setText = setText;
    this._bControlledGrandmenu = bControlledGrandmenu;
    // _phase starts at 0 (NONE), so this change runs phaseInit immediately and the board is shown
    // before the first control().
    this.setPhase(AScomp.toInt((object) TeamInputBoard.PHASE_NUMBER.INIT));
  }

  public void release()
  {
    if (this._inputBase != null)
      this._inputBase.release();
    this._inputBase = (TeamInputBoardClass) null;
    if (this._icon != null)
      this._icon.release();
    this._icon = (PngImageLoader) null;
    if (this._baseMc != null && this._baseMc.parent != null)
      this._baseMc.parent.removeChild((DisplayObject) this._baseMc);
    this._baseMc = (MovieClip) null;
    this._parent = (DisplayObjectContainer) null;
  }

  /// <summary>
  /// The case numbers are the PHASE_NUMBER values. END (4) has no step, so calls after completion
  /// do nothing.
  /// </summary>
  public void control()
  {
    switch (this._phase)
    {
      case 1:
        this.controlInit();
        break;
      case 2:
        this.controlInput();
        break;
      case 3:
        this.controlErrorCheck();
        break;
    }
  }

  public bool m_bEnd
  {
    get
    {
      return this._phase == (int)PHASE_NUMBER.END;
    }
  }

  public string m_setText
  {
    get
    {
      return this._setText;
    }
  }

  public int m_errorMsgId
  {
    get
    {
      return this._errorMsgId;
    }
  }

  public bool m_bCancel { get; set; }

  private void setPhase(int phase)
  {
    if (this._phase == phase)
      return;
    this._phase = phase;
    switch (this._phase)
    {
      case 1:
        this.phaseInit();
        break;
      case 2:
        this.phaseInput();
        break;
      case 3:
        this.phaseErrorCheck();
        break;
      case 4:
        this.phaseEnd();
        break;
    }
  }

  private void phaseInit()
  {
    this._baseMc = ResourceManager.getInstance().createResource("boardMessageInputMc", "Team/UI_bulletinBoard.swf");
    this._parent.addChild((DisplayObject) this._baseMc);
    // The icon is added only when the profile's icon id resolves in CharacterIconTable; otherwise
    // the icon slot stays empty.
    CharacterIconBase characterIcon = CharacterIconTable.GetCharacterIcon(ProfileSystem.m_profileUser.m_characterIconId);
    if (characterIcon != null)
    {
      this._icon = new PngImageLoader(CharacterIconTable.m_characterBigIconPath + characterIcon.m_fileName, null);
      (this._baseMc.getChildByName("monsNullMc") as DisplayObjectContainer).addChild((DisplayObject) this._icon);
    }
    this.setText();
    TextControl.setIdText(this._baseMc.getChildByTree("titleMc.textDt"), 2197, false, true);
  }

  private void controlInit()
  {
    this.setPhase(AScomp.toInt((object) TeamInputBoard.PHASE_NUMBER.INPUT));
  }

  private void phaseInput()
  {
    this._inputBase = new TeamInputBoardClass(this._baseMc.getChildByTree("textMc.textDt"), this._setText, this._bControlledGrandmenu);
  }

  /// <summary>
  /// On a cancel the previous text is kept, and ERROR_CHECK still runs on it.
  /// </summary>
  private void controlInput()
  {
    if (this._inputBase == null)
      return;
    this._inputBase.control();
    if (!this._inputBase.m_bEnd)
      return;
    this.m_bCancel = this._inputBase.m_bCancel;
    if (!this.m_bCancel)
      this._setText = this._inputBase.m_setText;
    this._inputBase.release();
    this._inputBase = (TeamInputBoardClass) null;
    this.setPhase(AScomp.toInt((object) TeamInputBoard.PHASE_NUMBER.ERROR_CHECK));
  }

  /// <summary>
  /// Removes carriage returns and line feeds, then trims. Only text that ends up empty sets the
  /// error id, so "  \r\n " gives 2333 while "a\nb" leaves the id at -1.
  /// </summary>
  private void phaseErrorCheck()
  {
    string text = this._setText.Clone() as string;
    string withoutReturn = text.Replace("\r", string.Empty);
    string withoutNewline = withoutReturn.Replace("\n", string.Empty);
    string trimmed = withoutNewline.Trim();
    if (trimmed.Length != 0)
      return;
    this._errorMsgId = 2333;
  }

  private void controlErrorCheck()
  {
    this.setPhase(AScomp.toInt((object) TeamInputBoard.PHASE_NUMBER.END));
  }

  private void phaseEnd()
  {
  }

  private void setText()
  {
    TextControl.setText(this._baseMc.getChildByTree("textMc.textDt"), this._setText, false, true, (ColorTransform) null);
  }

  private enum PHASE_NUMBER
  {
    NONE,
    INIT,
    INPUT,
    ERROR_CHECK,
    END,
  }
}
