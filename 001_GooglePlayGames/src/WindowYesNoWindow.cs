/*
 * Builds and runs a modal message window from a WindowYesNoWindowConfig filled through chained add
 * calls. The constructor picks a movie clip by whether text or an image is given, sets up a shared
 * or private button manager from the input level, makes one button per label, sizes the window and
 * opens it. A choice list wins over yes/no labels, which win over a single close button. Buttons
 * stay disabled until the open animation ends. A click stores the label, calls the clicked
 * callback and, with auto close, closes the window, after which the closed callback runs. Callers
 * read the result through the m_bWas properties, which compare the stored label text.
 */
using System.Collections.Generic;

public class WindowYesNoWindow : WindowInStayOut
{
    // Message ids: the close label of an error window, and the yes/no labels.
    public const int TITLE_ERROR = 10;
    public static class YES_NO
    {
        public const int WYW_YES = 1;
        public const int WYW_NO = 2;
    }

    /// <summary>
    /// Created only for the yes/no layout, where it binds the back key to the no button; null in
    /// every other layout, hence the guard in release.
    /// </summary>
    private AndroidBackKey _backkey;

    private WindowYesNoWindowConfig m_config { get; set; }

    private pumpkin.display.DisplayObjectContainer m_parent
    {
        get { return m_config.m_parent; }
    }

    /// <summary>
    /// ButtonManager.getInstance() when the input level is 0, otherwise a private instance for that
    /// level; close sets it to null.
    /// </summary>
    private ButtonManager m_buttonManager { get; set; }
    /// <summary>
    /// m_buttonList and m_buttonNameList are filled together, so entry i of each describes the same
    /// button; _cbClicked relies on that pairing to turn a clicked button into its label.
    /// </summary>
    private List<ButtonBase> m_buttonList { get; set; }
    private List<string> m_buttonNameList { get; set; }
    /// <summary>
    /// Null until a button is clicked; the m_bWas properties compare it with the config's label
    /// texts.
    /// </summary>
    private string m_selectedLabel { get; set; }

    /// <summary>
    /// These three values are read from the movie before _updateDisp resizes it; _adjustWindow
    /// measures growth and placement against them.
    /// </summary>
    private float m_defaultButtonNullMcPos { get; set; }
    private float m_defaultWindowMcHeight { get; set; }
    private float m_defaultSelectWindowMcHeight { get; set; }

    public WindowYesNoWindow(WindowYesNoWindowConfig config)
        : base(config.m_inputLevel)
    {
        m_buttonList = new List<ButtonBase>();
        m_buttonNameList = new System.Collections.Generic.List<string>();
        m_config = config;
        // Open sound; _createButton sets it again for the chosen layout, and a value of -1 would
        // make _startOpenAnim skip the sound.
        _openSe = 0x3e;
        string mcName = string.Empty;
        // With text or an image the window needs a resizable layout, picked by whether a title is
        // set; without either it uses the fixed one-line clip.
        if (_isMultiline())
        {
            mcName = (m_config.m_title != null) ? "YesNoWindow3Mc" : "YesNoWindow2Mc";
        }
        else
        {
            mcName = "YesNoWindow1Mc";
        }
        _setWndMc(ResourceManager.getInstance().createResource(mcName, "UserInterface/UI_MessageWindow.swf"));
        this.m_defaultSelectWindowMcHeight = _wndMc.getChildByTree("selectWindowMc").height;
        this.m_defaultWindowMcHeight = _wndMc.getChildByTree("selectWindowMc.windowMc").height;
        this.m_defaultButtonNullMcPos = _wndMc.getChildByTree("selectWindowMc.btnNullMc").y;

        // Order matters: _createButton needs m_buttonManager from _setupInput for the back key,
        // and _updateDisp sizes the window before _open adds it to the parent.
        _setupInput();
        _createButton();
        _updateDisp();
        _open();
    }

    public override void release()
    {
        if (_backkey != null) { _backkey.release(); }
        _backkey = null;

        // Buttons leave the manager, the push made at open is popped under the same flag, and only
        // then are the button objects released.
        _removeButtonAll();
        if ((m_buttonManager != null) && m_config.m_bButtonPush) { m_buttonManager.pop(); }
        _releaseButton();
        if (_wndMc.parent != null) { _wndMc.parent.removeChild(_wndMc); }

        // Only a private manager is torn down; the shared one from level 0 is left running. After
        // close has run, m_buttonManager is already null, so release skips every manager step.
        if ((!_isNormalInputManager()) && (m_buttonManager != null))
        {
            InputManager.getInstance().endTypeLevel(m_config.m_inputLevel);
            m_buttonManager.finalize();
            m_buttonManager = null;
        }
        base.release();
        // Cleared last because every step above reads the config.
        m_config = null;
    }

    public override void close()
    {
        // Unlike release, close keeps the button objects and the movie, so release must still
        // follow; the manager reference is dropped in both branches, which turns _addButtonAll and
        // _removeButtonAll into no-ops afterwards.
        _removeButtonAll();
        if ((m_buttonManager != null) && m_config.m_bButtonPush) { m_buttonManager.pop(); }
        if ((!_isNormalInputManager()) && (m_buttonManager != null))
        {
            InputManager.getInstance().endTypeLevel(m_config.m_inputLevel);
            m_buttonManager.finalize();
        }
        m_buttonManager = null;
        base.close();
    }

    /// <summary>
    /// Strings compare by value: true when the clicked button's text equals the yes text, and false
    /// before any click.
    /// </summary>
    public bool m_bWasYes
    {
        get { return ((m_selectedLabel == m_config.m_yesTitle) ? true : false); }
    }
    public bool m_bWasNo
    {
        get { return ((m_selectedLabel == m_config.m_noTitle) ? true : false); }
    }
    /// <summary>
    /// Indexes the choice list, so the list must be set and hold at least one entry; B, C and D
    /// need two, three and four entries.
    /// </summary>
    public bool m_bWasChoiceA
    {
        get { return ((m_selectedLabel == m_config.m_choiceTitleList[0]) ? true : false); }
    }
    public bool m_bWasChoiceB
    {
        get { return ((m_selectedLabel == m_config.m_choiceTitleList[1]) ? true : false); }
    }
    public bool m_bWasChoiceC
    {
        get { return ((m_selectedLabel == m_config.m_choiceTitleList[2]) ? true : false); }
    }
    public bool m_bWasChoiceD
    {
        get { return ((m_selectedLabel == m_config.m_choiceTitleList[3]) ? true : false); }
    }

    /// <summary>
    /// Only toggles whether the buttons respond; they stay registered with the manager. With auto
    /// close off, this is how the buttons are turned back on after a click.
    /// </summary>
    public void changeButtonEnable(bool bEnable)
    {
        _enableButton(bEnable);
    }

    public override void control()
    {
        base.control();
    }

    /// <summary>
    /// Attaches the window to the configured parent before the base open sequence runs.
    /// </summary>
    protected virtual void _open()
    {
        m_parent.addChild(_wndMc);
        _openCore();
    }

    protected override void _startOpenAnim()
    {
        // Starts the private manager's input level; the matching endTypeLevel call is in close and
        // release.
        if ((!_isNormalInputManager()) && (m_buttonManager != null))
        {
            InputManager.getInstance().startTypeLevel(m_config.m_inputLevel);
        }
        if (_openSe != -1)
        {
            AsSoundManager.getInstance().playSe(_openSe, 1f, 2, 0);
        }

        _procStartOpen();
        // Buttons are enabled only in the callback run when the in animation ends, so taps during
        // the animation do nothing.
        _wndIsoc.startIn((isoc) => {
            _enableButton(true);
            _procEndOpen();
        }, false);
    }

    /// <summary>
    /// No out animation is played: the stay flag is dropped and the close is finished at once.
    /// </summary>
    protected override void _startCloseAnim()
    {
        _procStartClose();

        if (_closeSe != -1) { AsSoundManager.getInstance().playSe(_closeSe, 1f, 2, 0); }
        _wndIsoc.m_bStay = false;
        _procEndClose();
    }

    protected override void _procEndOpen()
    {
        base._procEndOpen();
        // Pushed only when m_bButtonPush is set; close and release pop under the same flag, so
        // each push is paired with one pop.
        if (m_config.m_bButtonPush) { m_buttonManager.push(); }
        _addButtonAll();
        m_buttonManager.updateOnMouse();
    }

    protected override void _procEndClose()
    {
        base._procEndClose();

        // The closed callback gets the window while m_config and the selected label are still set,
        // so it can read m_bWasYes and the other properties.
        if (m_config.m_cbClosed != null)
        {
            m_config.m_cbClosed(this);
        }

        // The window is detached here; release checks the parent again, so a window already
        // detached here is skipped there.
        if ((_wndMc != null) && (_wndMc.parent != null))
        {
            _wndMc.parent.removeChild(_wndMc);
        }
    }

    private void _setupInput()
    {
        // Level 0 shares the global manager; any other level, including the config default of 7,
        // gets its own manager, enabled at that level.
        if (_isNormalInputManager())
        {
            m_buttonManager = ButtonManager.getInstance();
        }
        else
        {
            m_buttonManager = new ButtonManager();
            m_buttonManager.initialize(m_config.m_inputLevel);
            m_buttonManager.enable(true);
        }
    }

    /// <summary>
    /// All buttons sit under btnNullMc; a frame label on that clip shows one, two, three or four
    /// buttons, and button i is found at btn(i+1), so the first choice is
    /// selectWindowMc.btnNullMc.btn1.
    /// </summary>
    private void _createButton()
    {
        string labelName = "selectWindowMc.btnNullMc";
        if (m_config.m_choiceTitleList != null)
        {
            if (m_config.m_choiceTitleList.Count == 2)
            {
                ZnUtils.StopLabel(_wndMc.getChildByTree(labelName), (m_config.m_bMultiChoice) ? "btn2choice1" : "btn2");

            }
            else if (m_config.m_choiceTitleList.Count == 3)
            {
                ZnUtils.StopLabel(_wndMc.getChildByTree(labelName), (m_config.m_bMultiChoice) ? "btn3choice2" : "btn3");
            }
            else if (m_config.m_choiceTitleList.Count == 4)
            {
                ZnUtils.StopLabel(_wndMc.getChildByTree(labelName), "btn4choice3");
            }
            else {
                // Any other count only raises the assert; no frame is chosen, yet the loop below
                // still looks up one button per entry.
                DebugUtil.assert(false, "m_choiceTitleListのサイズが間違っている");
            }
            
            for (int i = 0; i < m_config.m_choiceTitleList.Count; i++)
            {
                pumpkin.display.DisplayObjectContainer btn = _wndMc.getChildByTree(labelName + ".btn" + (i + 1)) as pumpkin.display.DisplayObjectContainer;
                TextControl.setText(((pumpkin.display.MovieClip)btn.getChildByName("textMc")).getChildByName("textDt") as pumpkin.text.TextField, m_config.m_choiceTitleList[i], false, true, null);
                m_buttonList.Add(new ButtonBase(btn, new ZnCallback.ButtonCallback(_cbClicked), null, null, null));
                m_buttonNameList.Add(m_config.m_choiceTitleList[i]);
            }
            // Same open sound as the yes/no layout; only the close-only layout sets a different
            // one.
            _openSe = 0x3e;
        }
        else if (m_config.m_yesTitle != null)
        {
            ZnUtils.StopLabel(_wndMc.getChildByTree(labelName), "btn2");

            pumpkin.display.DisplayObjectContainer btn = _wndMc.getChildByTree(labelName + ".btn1") as pumpkin.display.DisplayObjectContainer;
            TextControl.setText(((pumpkin.display.MovieClip)btn.getChildByName("textMc")).getChildByName("textDt") as pumpkin.text.TextField, m_config.m_yesTitle, false, true, null);
            m_buttonList.Add(new ButtonBase(btn, new ZnCallback.ButtonCallback(_cbClicked), null, null, null));
            m_buttonNameList.Add(m_config.m_yesTitle);

            btn = _wndMc.getChildByTree(labelName + ".btn2") as pumpkin.display.DisplayObjectContainer;
            TextControl.setText(((pumpkin.display.MovieClip)btn.getChildByName("textMc")).getChildByName("textDt") as pumpkin.text.TextField, m_config.m_noTitle, false, true, null);
            ButtonBase bb = new ButtonBase(btn, new ZnCallback.ButtonCallback(_cbClicked), null, null, null);
            m_buttonList.Add(bb);
            m_buttonNameList.Add(m_config.m_noTitle);
            _openSe = 0x3e;

            // The back key is tied to the no button bb, so pressing it acts like choosing no.
            _backkey = new AndroidBackKey(this, m_config.m_inputLevel);
            _backkey.setButtonManager(m_buttonManager);
            _backkey.addBackKeyButton(bb);
        }
        else
        {
            // Close-only layout: one button labelled with m_closeTitle, which is null if
            // addCloseButton was never called.
            ZnUtils.StopLabel(_wndMc.getChildByTree(labelName), "btn");

            pumpkin.display.DisplayObjectContainer btn = _wndMc.getChildByTree(labelName + ".btn1") as pumpkin.display.DisplayObjectContainer;
            TextControl.setText(((pumpkin.display.MovieClip)btn.getChildByName("textMc")).getChildByName("textDt") as pumpkin.text.TextField, m_config.m_closeTitle, false, true, null);
            m_buttonList.Add(new ButtonBase(btn, new ZnCallback.ButtonCallback(_cbClicked), null, null, null));
            m_buttonNameList.Add(m_config.m_closeTitle);
            _openSe = 0x2a;
        }
        // All buttons start disabled and are enabled when the open animation ends.
        _enableButton(false);
    }

    private void _releaseButton()
    {
        for (int i = 0; i < m_buttonList.Count; ++i)
        {
            m_buttonList[i].release();
        }
        // Both lists are cleared together to keep their pairing.
        m_buttonList.Clear();
        m_buttonNameList.Clear();
    }

    private void _addButtonAll()
    {
        // The manager is null after close, in which case nothing is registered.
        if (m_buttonManager == null) { return; }

        for (int i = 0; i < m_buttonList.Count; ++i)
        {
            m_buttonManager.addButton(m_buttonList[i], 0, false);
        }
    }

    private void _removeButtonAll()
    {
        if (m_buttonManager == null) { return; }

        for (int i = 0; i < m_buttonList.Count; ++i)
        {
            m_buttonManager.delButton(m_buttonList[i], true);
        }
    }

    private void _cbClicked(ButtonBase btn, AsPoint pt)
    {
        // Disabled first so a second tap cannot fire before the window closes or the callback
        // acts.
        _enableButton(false);

        // IndexOf finds the clicked object, and its position picks the label from
        // m_buttonNameList; in the yes/no layout the no button is index 1, giving m_noTitle.
        int index = m_buttonList.IndexOf(btn);
        this.m_selectedLabel = m_buttonNameList[index];
        // m_selectedLabel is already set, so the callback can read m_bWasYes; with auto close off,
        // the buttons stay disabled until changeButtonEnable(true).
        if (m_config.m_cbClicked != null)
        {
            m_config.m_cbClicked(this);
        }
        if (m_config.m_bAutoClose)
        {
            close();
        }
    }

    private void _updateDisp()
    {
        // The title is written only if the chosen clip has a title text field.
        if ((m_config.m_title != null) && (_wndMc.getChildByTree("selectWindowMc.titleMc.textDt") != null))
        {
            TextControl.setText(_wndMc.getChildByTree("selectWindowMc.titleMc.textDt"), m_config.m_title, false, true, null);
        }

        // The one-line layout keeps the clip's own height, so _adjustWindow only positions it.
        if (_isMultiline() == false)
        {
            _adjustWindow(_wndMc.getChildByTree("selectWindowMc.windowMc").height);
            return;
        }

        // The clip's base3 part is replaced by the measured text and image heights: windowMc 200
        // high, base3 60, text 90 and no image gives 200 - 60 + 90 = 230.
        float totalHeight = _wndMc.getChildByTree("selectWindowMc.windowMc").height;
        totalHeight -= _wndMc.getChildByTree("selectWindowMc.windowMc.base3").height;

        if (m_config.m_textList != null)
        {
            // The lines are joined with newlines and set as one text, and its measured height is
            // what grows the window.
            totalHeight += TextControl.setText(_wndMc.getChildByTree("selectWindowMc.textMc.textDt"), string.Join("\n", m_config.m_textList), false, true, null).getHeight();
        }

        if (m_config.m_image != null)
        {
            pumpkin.display.MovieClip nullMc = _wndMc.getChildByTree("selectWindowMc.NullMc") as pumpkin.display.MovieClip;
            nullMc.addChild(m_config.m_image);
            // An image child named heightBase, if present, sets the height instead of the image's
            // full bounds.
            pumpkin.display.DisplayObject heightBase = m_config.m_image.getChildByName("heightBase");
            totalHeight += (heightBase != null) ? heightBase.height : m_config.m_image.height;
        }
        _adjustWindow(totalHeight);
    }

    private bool _isNormalInputManager()
    {
        return ((m_config.m_inputLevel == 0) ? true : false);
    }

    private bool _isMultiline()
    {
        // Text or an image selects the resizable layout, even when the text is an empty array.
        return ((m_config.m_textList != null) || (m_config.m_image != null)) ? true : false;
    }

    private bool _is4Choice()
    {
        if (m_config.m_choiceTitleList != null)
        {
            return (m_config.m_choiceTitleList.Count == 4);
        }

        return false;
    }

    private void _adjustWindow(float totalHeight)
    {
        _wndMc.getChildByTree("selectWindowMc.windowMc").height = totalHeight;
        // btnNullMc moves down by as much as the window grew from its authored height: an authored
        // height of 200 and a total of 230 put the buttons 30 below their authored y.
        _wndMc.getChildByTree("selectWindowMc.btnNullMc").y = (totalHeight - this.m_defaultWindowMcHeight) + this.m_defaultButtonNullMcPos;
        _wndMc.x = 512f;
        _wndMc.y = 288f - (totalHeight / 2f);
        _wndMc.y += ((_is4Choice() ? this.m_defaultSelectWindowMcHeight : this.m_defaultWindowMcHeight) - totalHeight);
        _wndMc.x += m_config.m_offsetX;
        _wndMc.y += m_config.m_offsetY;
        // This reset discards the x and y computed above, so each offset is applied once below.
        _wndMc.x = 512f;
        _wndMc.y = 288f;
        _wndMc.y -= totalHeight / 2f;
        _wndMc.y += this.m_defaultWindowMcHeight / 2f;
        _wndMc.x += m_config.m_offsetX;
        _wndMc.y += m_config.m_offsetY;
    }

    private void _enableButton(bool bEnable)
    {
        foreach (ButtonBase bb in m_buttonList)
        {
            bb.enable(bEnable);
        }
    }
}

/// <summary>
/// Collects the window's labels, texts, callbacks and placement through chained add calls, each
/// returning the same instance; a later call to the same method replaces the earlier value.
/// </summary>
public class WindowYesNoWindowConfig
{
    // The buttons by the message ids of their labels (as addYesNoButton(1, 2)).
    public static class TAPPED_BUTTON
    {
        public const int NONE = 0;
        public const int YES = 1;
        public const int NO = 2;
    }

    private bool _bMultiChoice;

    public string m_closeTitle { get; private set; }

    public string m_yesTitle { get; private set; }

    public string m_noTitle { get; private set; }

    public List<string> m_choiceTitleList { get; private set; }

    public int m_inputLevel { get; private set; }

    public string m_title { get; private set; }

    public string[] m_textList { get; private set; }

    public pumpkin.display.DisplayObjectContainer m_image { get; private set; }

    public CallbackFunc m_cbClosed { get; private set; }

    public CallbackFunc m_cbClicked { get; private set; }

    public bool m_bAutoClose { get; private set; }

    public float m_offsetX { get; private set; }

    public float m_offsetY { get; private set; }

    public pumpkin.display.DisplayObjectContainer m_parent { get; private set; }

    public bool m_bButtonPush { get; private set; }

    public bool m_bMultiChoice
    {
        get { return _bMultiChoice; }
    }

    public delegate void CallbackFunc(WindowYesNoWindow window);

    public WindowYesNoWindowConfig()
    {
        // Defaults: input level 7, so the window gets its own button manager, the parent from
        // priority layer 14, and auto close and button push both on.
        m_inputLevel = 7;

        m_parent = ProcessMain.getInstance().getPriority(14);

        m_bAutoClose = true;

        m_bButtonPush = true;

        _bMultiChoice = false;
    }

    public WindowYesNoWindowConfig addCloseButton(string closeName)
    {
        m_closeTitle = closeName;
        return this;
    }

    /// <summary>
    /// The id overloads resolve text through MessageManager at call time, so the config keeps only
    /// the resolved strings.
    /// </summary>
    public WindowYesNoWindowConfig addCloseButton(int closeMessageId = WindowYesNoWindow.TITLE_ERROR)
    {
        return addCloseButton(MessageManager.getInstance().getMessage(closeMessageId));
    }

    public WindowYesNoWindowConfig addYesNoButton(string yesName, string noName)
    {
        m_yesTitle = yesName;
        m_noTitle = noName;
        return this;
    }

    /// <summary>
    /// Defaults to message ids 1 and 2, the same values as TAPPED_BUTTON.YES and TAPPED_BUTTON.NO.
    /// </summary>
    public WindowYesNoWindowConfig addYesNoButton(int yesMessageId = TAPPED_BUTTON.YES, int noMessageId = TAPPED_BUTTON.NO)
    {
        return addYesNoButton(MessageManager.getInstance().getMessage(yesMessageId), MessageManager.getInstance().getMessage(noMessageId));
    }

    public WindowYesNoWindowConfig add2ChoiceButton(string aName, string bName)
    {
        // Each choice setter builds a new list, dropping any earlier one, and turns the
        // multi-choice flag on; once set, the list takes precedence over the yes/no and close
        // labels.
        _bMultiChoice = true;

        m_choiceTitleList = new List<string>();
        m_choiceTitleList.Add(aName);
        m_choiceTitleList.Add(bName);
        return this;
    }

    public WindowYesNoWindowConfig add2ChoiceButton(int aMessageId, int bMessageId)
    {
        return add2ChoiceButton(MessageManager.getInstance().getMessage(aMessageId), MessageManager.getInstance().getMessage(bMessageId));
    }

    public WindowYesNoWindowConfig add3ChoiceButton(string aName, string bName, string cName)
    {
        _bMultiChoice = true;

        m_choiceTitleList = new List<string>();
        m_choiceTitleList.Add(aName);
        m_choiceTitleList.Add(bName);
        m_choiceTitleList.Add(cName);
        return this;
    }

    public WindowYesNoWindowConfig add3ChoiceButton(int aMessageId, int bMessageId, int cMessageId)
    {
        return add3ChoiceButton(MessageManager.getInstance().getMessage(aMessageId), MessageManager.getInstance().getMessage(bMessageId), MessageManager.getInstance().getMessage(cMessageId));
    }

    public WindowYesNoWindowConfig add4ChoiceButton(string aName, string bName, string cName, string dName)
    {
        _bMultiChoice = true;

        m_choiceTitleList = new List<string>();
        m_choiceTitleList.Add(aName);
        m_choiceTitleList.Add(bName);
        m_choiceTitleList.Add(cName);
        m_choiceTitleList.Add(dName);
        return this;
    }

    public WindowYesNoWindowConfig add4ChoiceButton(int aMessageId, int bMessageId, int cMessageId, int dMessageId)
    {
        return add4ChoiceButton(MessageManager.getInstance().getMessage(aMessageId), MessageManager.getInstance().getMessage(bMessageId), MessageManager.getInstance().getMessage(cMessageId), MessageManager.getInstance().getMessage(dMessageId));
    }

    public WindowYesNoWindowConfig addClosedCallback(CallbackFunc cb)
    {
        m_cbClosed = cb;
        return this;
    }

    public WindowYesNoWindowConfig addClickedCallback(CallbackFunc cb)
    {
        m_cbClicked = cb;
        return this;
    }

    public WindowYesNoWindowConfig addTitle(string title)
    {
        m_title = title;
        return this;
    }

    public WindowYesNoWindowConfig addTitle(int titleMessageId)
    {
        return addTitle(MessageManager.getInstance().getMessage(titleMessageId));
    }

    public WindowYesNoWindowConfig addTexts(params string[] texts)
    {
        // Calling with no arguments still stores an empty, non-null array, which selects the
        // multi-line layout with no text.
        m_textList = texts;
        return this;
    }

    public WindowYesNoWindowConfig addTexts(params int[] texts)
    {
        // Ids are resolved in order, so the lines appear in the order they were passed.
        List<string> stringTexts = new List<string>();

        foreach (int text in texts)
        {
            stringTexts.Add(MessageManager.getInstance().getMessage(text));
        }
        return addTexts(stringTexts.ToArray());
    }

    public WindowYesNoWindowConfig addImage(pumpkin.display.DisplayObjectContainer image)
    {
        // The image is added under the window's NullMc when the window is built.
        m_image = image;
        return this;
    }

    public WindowYesNoWindowConfig addInputLevel(int inputLevel)
    {
        // 0 selects the shared ButtonManager; any other value gives a private one at that level.
        m_inputLevel = inputLevel;
        return this;
    }

    public WindowYesNoWindowConfig addAutoClose(bool bAutoClose = true)
    {
        m_bAutoClose = bAutoClose;
        return this;
    }

    public WindowYesNoWindowConfig addOffsetXY(float ox, float oy)
    {
        // Added to the computed position after centering.
        m_offsetX = ox;
        m_offsetY = oy;
        return this;
    }

    public WindowYesNoWindowConfig addParent(pumpkin.display.DisplayObjectContainer parent)
    {
        m_parent = parent;
        return this;
    }

    public WindowYesNoWindowConfig addButtonPush(bool bButtonPush)
    {
        // When false, the manager is neither pushed on open nor popped on close.
        m_bButtonPush = bButtonPush;
        return this;
    }
}
