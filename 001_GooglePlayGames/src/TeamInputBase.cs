/*
 * Wraps the system keyboard for one text field. construct opens the keyboard with the start text
 * and, when allowed, turns the grand menu off. control() is polled each update to mirror typed
 * text into the display object and to detect done or cancel. release() closes the keyboard and
 * restores the grand menu. Subclasses limit the text by overriding _checkCodeLength, which every
 * display update and every m_setText read passes through.
 */
using pumpkin.display;
using pumpkin.geom;

public class TeamInputBase
{
  protected DisplayObject _textDt;
  protected bool _bGrandMenuEnable;
  protected bool _bCurrentGrandMenuEnable;
  protected bool _bEnd;
  protected bool _bCancel;
  protected bool _bActive;
  protected string _setText;
  protected string REPLACE_ENTER_R;
  protected string REPLACE_ENTER_N;

  /// <summary>
  /// Leaves construct uncalled, so a subclass using this constructor must call construct itself.
  /// </summary>
  public TeamInputBase()
  {
    this.REPLACE_ENTER_R = "\r";
    this.REPLACE_ENTER_N = "\n";
  }

  public TeamInputBase(DisplayObject textDt, string startText)
  {
    this.REPLACE_ENTER_R = "\r";
    this.REPLACE_ENTER_N = "\n";
    this.construct(textDt, startText, false, true, true);
  }

  /// <summary>
  /// The grand menu state is recorded before anything changes. The menu is turned off only when
  /// this input controls it and it was on.
  /// </summary>
  protected void construct(DisplayObject textDt, string startText, bool bMultiLine = false, bool bActive = true, bool bGrandMenuEnable = true)
  {
    this._textDt = textDt;
    this._bActive = bActive;
    this._bGrandMenuEnable = bGrandMenuEnable;
    this._bCurrentGrandMenuEnable = ProcessMain.getInstance().m_grandmenu.isEnable();
    this._bCancel = false;
    this._bEnd = false;
    VirtualKeyboard.Config data = new VirtualKeyboard.Config();
    data.multiline(bMultiLine);
    data.text(startText);
    SystemKeyboard.getInstance().Open(data);
    if (!this._bGrandMenuEnable || !this._bCurrentGrandMenuEnable)
      return;
    ProcessMain.getInstance().m_grandmenu.enable(false);
  }

  /// <summary>
  /// Restores the grand menu to the state recorded in construct rather than simply enabling it.
  /// </summary>
  public virtual void release()
  {
    SystemKeyboard.getInstance().Close();
    if (this._textDt != null && this._textDt.parent != null)
      this._textDt.parent.removeChild(this._textDt);
    this._textDt = (DisplayObject) null;
    if (!this._bGrandMenuEnable)
      return;
    ProcessMain.getInstance().m_grandmenu.enable(this._bCurrentGrandMenuEnable);
  }

  /// <summary>
  /// _setText starts null, so the first poll always differs from the keyboard text and refreshes
  /// the display. If the keyboard is neither done nor active and _bActive is set, it is reactivated
  /// with the length-checked text.
  /// </summary>
  public virtual void control()
  {
    if (this._bEnd || this._bCancel)
      return;
    if (SystemKeyboard.getInstance().isCancel())
    {
      this._bCancel = true;
      this._bEnd = true;
    }
    else
    {
      string text = SystemKeyboard.getInstance().getText();
      if (this._setText != text)
      {
        this._setText = text;
        this.setInputText();
      }
      if (SystemKeyboard.getInstance().isDone())
        this._bEnd = true;
      else if (this._bActive && !SystemKeyboard.getInstance().isActive())
        SystemKeyboard.getInstance().Active(this._checkCodeLength(this._setText));
    }
  }

  public virtual bool m_bEnd
  {
    get
    {
      return this._bEnd;
    }
  }

  public bool m_bCancel
  {
    get
    {
      return this._bCancel;
    }
  }

  public string m_setText
  {
    get
    {
      return this._checkCodeLength(this._setText);
    }
  }

  protected void setInputText()
  {
    TextControl.setText(this._textDt, this._checkCodeLength(this._setText), false, true, (ColorTransform) null);
  }

  /// <summary>
  /// Returns the input unchanged here; subclasses return a limited version.
  /// </summary>
  protected virtual string _checkCodeLength(string inputName)
  {
    return inputName;
  }
}
