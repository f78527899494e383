/*
 * Shows quest details in a window whose layout is one of two movie clips loaded up front from the
 * same SWF: a main-quest layout and a sub-quest layout. setEquest with index 0 picks the layout by
 * quest type, attaches it and makes it the window clip of the WindowInStayOut base. setEquest with
 * index 1 then fills a second panel for the same quest, which open2nd reveals by playing a
 * timeline label; control marks that panel shown once the stay label is reached. The close button
 * is wired by enableCloseButton and joins button selection through beginButtonSelect and
 * endButtonSelect, which push and pop a ButtonManager layer. The expected order is construct,
 * setEquest(0), optionally setEquest(1), then open, with open2nd only after the window has opened.
 */
using UnityEngine;
using System.Collections;

using pumpkin.display;

/// <summary>
/// Open and close animation state, m_bOpened and _wndMc come from WindowInStayOut; this class adds
/// the layout choice, the second panel and the close button.
/// </summary>
public class EquestDetailWnd : WindowInStayOut
{
    // 表示欄（setEquest などの index）: 0 一つ目、1 二つ目
    public const int IDX_1ST = 0;
    public const int IDX_2ND = 1;


    /// <summary>
    /// Container that the active layout is added to on each setEquest(0); the constructor asserts
    /// it is not null.
    /// </summary>
    private DisplayObjectContainer _parent;
    /// <summary>
    /// Local position given to whichever layout becomes active; it is (0,0) when no pos is passed.
    /// </summary>
    private AsPoint _position;

    private MovieClip _mainBaseMc;
    private MovieClip _subBaseMc;
    /// <summary>
    /// Aliases either _mainBaseMc or _subBaseMc, and is null before the first setEquest(0), so it
    /// is never released on its own.
    /// </summary>
    private MovieClip _baseMc;
    /// <summary>
    /// True when the main layout is active; it decides whether the panels receive terms clips,
    /// which only the sub layout passes.
    /// </summary>
    private bool _bMainQuest;

    /// <summary>
    /// Panel bound to questInfoMc (slot 0), while _detailDisp2nd is bound to questInfo2Mc (slot 1);
    /// both are recreated on every setEquest(0).
    /// </summary>
    private EquestDetailDisp _detailDisp;
    private EquestDetailDisp _detailDisp2nd;

    private MovieClip _closeButtonMC;
    private ButtonBase _closeButtonBase;
    /// <summary>
    /// Invoked from _clickCloseButtonCallback and cleared whenever the button wrapper is released
    /// or dropped.
    /// </summary>
    private EquestDetailWndCallback _cbCloseButton;

    /// <summary>
    /// Fired from _procEndOpen and _procEndClose, before the base class handles the end of the
    /// animation.
    /// </summary>
    private EquestDetailWndCallback _cbEndOpen;
    private EquestDetailWndCallback _cbEndClose;

    const string _LABEL_OUT2 = "out2";
    const string _LABEL_STAY2 = "stay2";
    const string _LABEL_OUT3 = "out3";

    /// <summary>
    /// Second-panel state: HIDE until open2nd, OPEN while the out2 label plays, and SHOW once
    /// control sees stay2.
    /// </summary>
    const int _2ND_STATUS_HIDE = 0;
    const int _2ND_STATUS_OPEN = 1;
    const int _2ND_STATUS_SHOW = 2;
    const int _2ND_STATUS_CLOSE = 3;

    private int _2ndStatus;

    /// <summary>
    /// Keeps ButtonManager push and pop paired: beginButtonSelect pushes only when this is false,
    /// and endButtonSelect pops only when it is true.
    /// </summary>
    private bool _bCallButtonManagerPush;
    private AndroidBackKey _backkey;

    public delegate void EquestDetailWndCallback();
    public delegate void EquestDetailWndStartClearAnimCallback(EquestDetailWnd wnd);

    /// <summary>
    /// pos is optional, and null gives (0,0). Both layouts are created here, so setEquest can
    /// switch between them without loading.
    /// </summary>
    public EquestDetailWnd(DisplayObjectContainer parent, Vector2? pos = null)
        : base(0)
    {

        DebugUtil.assert(parent != null, "EquestDetailWnd.as:69");

        _parent = parent;
        if (pos != null)
        {
            _position = new AsPoint(pos.Value.x, pos.Value.y);
        }
        else
        {
            _position = new AsPoint(0, 0);
        }

        _mainBaseMc = null;
        _subBaseMc = null;
        _baseMc = null;
        _bMainQuest = false;

        _detailDisp = null;
        _detailDisp2nd = null;

        _closeButtonMC = null;
        _closeButtonBase = null;
        _cbCloseButton = null;

        _cbEndOpen = null;
        _cbEndClose = null;

        _2ndStatus = _2ND_STATUS_HIDE;

        _bCallButtonManagerPush = false;

        _mainBaseMc = ResourceManager.getInstance().createResource("mainQuestWindowCMc", "main/UI_QuestList.swf");
        _subBaseMc = ResourceManager.getInstance().createResource("questWindowCMc", "main/UI_QuestList.swf");
        DebugUtil.assert(_mainBaseMc != null, "EquestDetailWnd.as:94");
        DebugUtil.assert(_subBaseMc != null, "EquestDetailWnd.as:95");
        _baseMc = null;
        // Masks are bound once on both layouts, so they stay in place across later layout
        // switches.
        _setMask();

        _detailDisp = null;
        _detailDisp2nd = null;
        _closeButtonMC = null;
        _closeButtonBase = null;
        _cbCloseButton = null;
        _cbEndOpen = null;
        _cbEndClose = null;

        _2ndStatus = _2ND_STATUS_HIDE;

        _bCallButtonManagerPush = false;

        _openSe = SE.WND_OPEN_0;
        _closeSe = SE.WND_CLOSE_0;

    }

    /// <summary>
    /// Returns a new list on each call, holding the one SWF that the constructor loads both layouts
    /// from.
    /// </summary>
    public static ArrayList getSwfPath()
    {
        ArrayList list = new ArrayList();
        list.Add("main/UI_QuestList.swf");
        return list;
    }

    /// <summary>
    /// Exposes the inherited _wndMc, which setEquest(0) sets to the active layout through
    /// _setWndMc.
    /// </summary>
    public MovieClip m_wndMc
    {
        get
        {
            return _wndMc;
        }
    }

    /// <summary>
    /// Tears down in a fixed order: the back-key handler, both layouts off the display list, both
    /// panels, the close button wrapper, the window clip, and then the base. _baseMc is only nulled
    /// because it aliases a layout already removed above.
    /// </summary>
    public override void release()
    {

        if (_backkey != null)
        {
            _backkey.release();
        }
        _backkey = null;

        if (_mainBaseMc != null)
        {
            if (_mainBaseMc.parent != null)
            {
                _mainBaseMc.parent.removeChild(_mainBaseMc);
            }
            _mainBaseMc = null;
        }

        if (_subBaseMc != null)
        {
            if (_subBaseMc.parent != null)
            {
                _subBaseMc.parent.removeChild(_subBaseMc);
            }
            _subBaseMc = null;
        }
        _baseMc = null;

        if (_detailDisp != null)
        {
            _detailDisp.release();
            _detailDisp = null;
        }

        if (_detailDisp2nd != null)
        {
            _detailDisp2nd.release();
            _detailDisp2nd = null;
        }

        if (_closeButtonBase != null)
        {
            _closeButtonBase.release();
            _closeButtonBase = null;
        }

        if (_wndMc.parent != null)
        {
            _wndMc.parent.removeChild(_wndMc);
        }

        base.release();

    }

    /// <summary>
    /// Requires setEquest(0) first, since _baseMc is set only there; the animation itself runs in
    /// the base class's _openCore.
    /// </summary>
    public void open()
    {
        DebugUtil.assert(_baseMc != null, "EquestDetailWnd.as:156");

        _openCore();
    }

    /// <summary>
    /// Only valid once the window has opened (m_bOpened) and the second panel is still hidden; any
    /// other state only asserts. It plays out2 with a sound, and control later moves the status
    /// from OPEN to SHOW.
    /// </summary>
    public void open2nd()
    {
        DebugUtil.assert(_baseMc != null, "EquestDetailWnd.as:162");

        if (m_bOpened && (_2ndStatus == _2ND_STATUS_HIDE))
        {
            AsSoundManager.getInstance().playSe(SE.WND_OPEN_0, 1.0f, 2, 0);
            ZnUtils.playLabel(_baseMc, _LABEL_OUT2);
            _2ndStatus = _2ND_STATUS_OPEN;
        }
        else
        {
            DebugUtil.assert(false, "EquestDetailWnd.as:171");
        }
    }

    /// <summary>
    /// Returns false during the out2 transition (OPEN) and true only after control has seen the
    /// stay2 label.
    /// </summary>
    public bool isOpened2nd()
    {
        if (_2ndStatus == _2ND_STATUS_SHOW)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// For each layout, masks questInfoMc with mask2Mc and questInfo2Mc with maskMc, but only when
    /// that info clip exists. The matching mask clip must then exist too, because it is used
    /// without a check.
    /// </summary>
    private void _setMask()
    {
        //main
        if (_mainBaseMc != null)
        {
            MovieClip mcInfo = _mainBaseMc.getChildByName("questInfoMc") as MovieClip;
            MovieClip mcInfo2 = _mainBaseMc.getChildByName("questInfo2Mc") as MovieClip;
            MovieClip mcMask = null;

            if (mcInfo != null)
            {
                mcMask = _mainBaseMc.getChildByName("mask2Mc") as MovieClip;
                mcMask.setHalfTexelShift(true);
                mcInfo.setMask(mcMask);
            }

            if (mcInfo2 != null)
            {
                mcMask = _mainBaseMc.getChildByName("maskMc") as MovieClip;
                mcMask.setHalfTexelShift(true);
                mcInfo2.setMask(mcMask);
            }
        }

        //sub
        if (_subBaseMc != null)
        {
            MovieClip mcInfo = _subBaseMc.getChildByName("questInfoMc") as MovieClip;
            MovieClip mcInfo2 = _subBaseMc.getChildByName("questInfo2Mc") as MovieClip;
            MovieClip mcMask = null;

            if (mcInfo != null)
            {
                mcMask = _subBaseMc.getChildByName("mask2Mc") as MovieClip;
                mcMask.setHalfTexelShift(true);
                mcInfo.setMask(mcMask);
            }

            if (mcInfo2 != null)
            {
                mcMask = _subBaseMc.getChildByName("maskMc") as MovieClip;
                mcMask.setHalfTexelShift(true);
                mcInfo2.setMask(mcMask);
            }
        }

    }

    /// <summary>
    /// Index 0 (IDX_1ST) rebuilds the whole window for the quest: it detaches both layouts,
    /// releases both panels, picks a layout by m_data.m_type, attaches it at _position and creates
    /// fresh panels. Index 1 (IDX_2ND) fills only the second panel, and slot 0 must already show a
    /// quest with the same m_id. For example, setEquest(0, q) followed by setEquest(1, q, phase)
    /// shows q in both panels, with phase data passed to the second.
    /// </summary>
    public void setEquest(int index, Equest equest, EquestPhaseData equestPhaseData = null)
    {

        DebugUtil.assert(equest != null, "EquestDetailWnd.as:184");
        DebugUtil.assert(equest.m_data != null, "EquestDetailWnd.as:185");

        if (index == 0)
        {

            // Both layouts are detached because either one may be showing from an earlier call.
            if (_mainBaseMc.parent != null)
            {
                _mainBaseMc.parent.removeChild(_mainBaseMc);
            }
            if (_subBaseMc.parent != null)
            {
                _subBaseMc.parent.removeChild(_subBaseMc);
            }

            _baseMc = null;

            if (_detailDisp != null)
            {
                _detailDisp.release();
                _detailDisp = null;
            }

            if (_detailDisp2nd != null)
            {
                _detailDisp2nd.release();
                _detailDisp2nd = null;
            }



            if (equest.m_data.m_type == (int)Equest.TYPE.MAIN)
            {
                _baseMc = _mainBaseMc;
                _bMainQuest = true;

            }
            else if (equest.m_data.m_type == (int)Equest.TYPE.SUB)
            {
                _baseMc = _subBaseMc;
                _bMainQuest = false;

            }
            else
            {
                DebugUtil.assert(false, "EquestDetailWnd.as:213");
            }

            _parent.addChild(_baseMc);
            _baseMc.x = _position.x;
            _baseMc.y = _position.y;

            // From here on, m_wndMc and the close-button text and visibility methods act on the
            // chosen layout.
            _setWndMc(_baseMc);


            if (_bMainQuest == true)
            {

                // The main layout has no terms clips, so both panels get null for them.
                _detailDisp = new EquestDetailDisp(_baseMc.getChildByName("questInfoMc") as MovieClip, null);
                _detailDisp2nd = new EquestDetailDisp(_baseMc.getChildByName("questInfo2Mc") as MovieClip, null);

            }
            else
            {

                _detailDisp = new EquestDetailDisp(_baseMc.getChildByName("questInfoMc") as MovieClip, _baseMc.getChildByName("termsMc") as MovieClip);
                _detailDisp2nd = new EquestDetailDisp(_baseMc.getChildByName("questInfo2Mc") as MovieClip, _baseMc.getChildByName("terms2Mc") as MovieClip);

            }

            DebugUtil.assert(_baseMc.getChildByName("closeBtn") != null, "EquestDetailWnd.as:232");
            _closeButtonMC = _baseMc.getChildByName("closeBtn") as MovieClip;
            // Any earlier wrapper belonged to the previous layout's closeBtn, so it is dropped,
            // and enableCloseButton must be called again after each setEquest(0).
            if (_closeButtonBase != null)
            {
                _closeButtonBase.release();
            }
            _closeButtonBase = null;

            _cbCloseButton = null;

            DebugUtil.assert(_detailDisp != null, "EquestDetailWnd.as:237");
            // Only slot 0 is filled here; slot 1 stays empty until setEquest(1).
            _detailDisp.setEquest(equest, equestPhaseData);

        }
        else if (index == 1)
        {
            DebugUtil.assert(_detailDisp != null, "EquestDetailWnd.as:241");
            DebugUtil.assert(_detailDisp.m_equest != null, "EquestDetailWnd.as:242");
            DebugUtil.assert(_detailDisp.m_equest.m_id == equest.m_id, "EquestDetailWnd.as:243");
            DebugUtil.assert(_detailDisp2nd != null, "EquestDetailWnd.as:245");
            _detailDisp2nd.setEquest(equest, equestPhaseData);

        }
        else
        {
            DebugUtil.assert(false, "EquestDetailWnd.as:248");
        }

    }

    /// <summary>
    /// Plays the clear animation on panel 0 or 1, and when it ends calls cbEnd with this window
    /// rather than the panel. Any other index only asserts, and cbEnd never fires.
    /// </summary>
    public void startClearAnim(int index, EquestDetailWndStartClearAnimCallback cbEnd)
    {

        DebugUtil.assert(_baseMc != null, "EquestDetailWnd.as:278");

        if (index == 0)
        {
            _detailDisp.startClearAnim((disp) =>
            {
                _cbEndClearAnim(cbEnd);
            });
        }
        else if (index == 1)
        {
            _detailDisp2nd.startClearAnim((disp) =>
            {
                _cbEndClearAnim(cbEnd);
            });

        }
        else
        {
            DebugUtil.assert(false, "EquestDetailWnd.as:289");
        }

    }

    /// <summary>
    /// Shared by both panel callbacks; a null cbEnd is accepted and ignored.
    /// </summary>
    protected void _cbEndClearAnim(EquestDetailWndStartClearAnimCallback cbEnd)
    {
        if (cbEnd != null)
        {
            cbEnd(this);
        }
    }

    /// <summary>
    /// Routes by index in the same way as startClearAnim, but uses the panel's continued animation.
    /// </summary>
    public void startContinuedAnim(int index, EquestDetailWndStartClearAnimCallback cbEnd)
    {

        DebugUtil.assert(_baseMc != null, "EquestDetailWnd.as:301");

        if (index == 0)
        {
            _detailDisp.startContinuedAnim((disp) =>
            {
                _cbEndContinuedAnim(cbEnd);
            });
        }
        else if (index == 1)
        {
            _detailDisp2nd.startContinuedAnim((disp) =>
            {
                _cbEndContinuedAnim(cbEnd);
            });

        }
        else
        {
            DebugUtil.assert(false, "EquestDetailWnd.as:312");
        }

    }

    protected void _cbEndContinuedAnim(EquestDetailWndStartClearAnimCallback cbEnd)
    {
        if (cbEnd != null)
        {
            cbEnd(this);
        }
    }

    /// <summary>
    /// Only stores the callback; because it fires from _procEndOpen, it has to be set before open()
    /// completes.
    /// </summary>
    public void setEndOpenCallback(EquestDetailWndCallback cbFunc)
    {
        _cbEndOpen = cbFunc;
    }

    public void setEndCloseCallback(EquestDetailWndCallback cbFunc)
    {
        _cbEndClose = cbFunc;
    }

    /// <summary>
    /// Writes into closeBtn.textMc.textDt of the current window clip, so setEquest(0) must have
    /// run.
    /// </summary>
    public void setCloseButtonText(string text)
    {
        DebugUtil.assert(_baseMc != null, "EquestDetailWnd.as:331");
        DebugUtil.assert(_wndMc != null, "EquestDetailWnd.as:332");
        DebugUtil.assert(_wndMc.getChildByName("closeBtn") != null, "EquestDetailWnd.as:333");
        TextControl.setText(_wndMc.getChildByTree("closeBtn.textMc.textDt"), text);
    }

    /// <summary>
    /// Changes visibility only; creating the clickable wrapper is handled separately by
    /// enableCloseButton.
    /// </summary>
    public void showCloseButton()
    {
        DebugUtil.assert(_baseMc != null, "EquestDetailWnd.as:339");
        DebugUtil.assert(_wndMc != null, "EquestDetailWnd.as:340");
        DebugUtil.assert(_wndMc.getChildByName("closeBtn") != null, "EquestDetailWnd.as:341");
        _wndMc.getChildByName("closeBtn").visible = true;
    }
    public void hideCloseButton()
    {
        DebugUtil.assert(_baseMc != null, "EquestDetailWnd.as:345");
        DebugUtil.assert(_wndMc != null, "EquestDetailWnd.as:346");
        DebugUtil.assert(_wndMc.getChildByName("closeBtn") != null, "EquestDetailWnd.as:347");
        _wndMc.getChildByName("closeBtn").visible = false;
    }

    /// <summary>
    /// Wraps the closeBtn clip found by the last setEquest(0) in a ButtonBase. If a wrapper already
    /// exists it does nothing, so a second call keeps the first callback instead of replacing it.
    /// </summary>
    public void enableCloseButton(EquestDetailWndCallback callback)
    {

        if (_closeButtonBase == null)
        {
            _closeButtonBase = new ButtonBase(_closeButtonMC, _clickCloseButtonCallback, null, null, null);
            _cbCloseButton = callback;
        }
    }

    /// <summary>
    /// Releases the wrapper and forgets the callback; it does nothing when the button is not
    /// enabled.
    /// </summary>
    public void disableCloseButton()
    {

        if (_closeButtonBase != null)
        {
            _closeButtonBase.release();
            _closeButtonBase = null;

            _cbCloseButton = null;
        }
    }

    /// <summary>
    /// This method and setClearVisible affect only panel 0.
    /// </summary>
    public void setAcceptTermsVisible(bool bVisible)
    {
        DebugUtil.assert(_detailDisp != null, "EquestDetailWnd.as:369");
        _detailDisp.setAcceptTermsVisible(bVisible);
    }

    public void setClearVisible(bool bVisible)
    {
        DebugUtil.assert(_detailDisp != null, "EquestDetailWnd.as:377");
        _detailDisp.setClearVisible(bVisible);
    }

    public void setSeatVisible(bool bVisible)
    {
        if (_baseMc != null)
        {
        }
    }

    /// <summary>
    /// Pushes a new ButtonManager layer holding only the close button, and registers the button
    /// with a fresh back-key handler at window priority. It does nothing if already pushed or if
    /// enableCloseButton has not created the wrapper.
    /// </summary>
    public void beginButtonSelect()
    {
        if (_bCallButtonManagerPush == false && _closeButtonBase != null)
        {
            ButtonManager.getInstance().push();
            ButtonManager.getInstance().addButton(_closeButtonBase, 1, false);
            ButtonManager.getInstance().updateOnMouse();
            _bCallButtonManagerPush = true;

            if (_backkey != null)
            {
                _backkey.release();
            }
            _backkey = new AndroidBackKey(this, AndroidBackKey.PRI_WND);
            _backkey.addBackKeyButton(_closeButtonBase);
        }
    }

    /// <summary>
    /// Leaves _backkey alive; it is released by the next beginButtonSelect or in release().
    /// </summary>
    public void endButtonSelect()
    {
        if (_bCallButtonManagerPush == true)
        {
            ButtonManager.getInstance().pop();
            _bCallButtonManagerPush = false;
        }
    }

    /// <summary>
    /// Runs each frame. Only the OPEN state needs work, switching to SHOW once the timeline reaches
    /// stay2; the base class update runs afterwards in every state.
    /// </summary>
    public override void control()
    {
        if (_2ndStatus == _2ND_STATUS_HIDE)
        {
        }
        else if (_2ndStatus == _2ND_STATUS_OPEN)
        {
            if (_baseMc.currentLabel == _LABEL_STAY2)
            {
                _2ndStatus = _2ND_STATUS_SHOW;
            }
        }
        else if ((_2ndStatus == _2ND_STATUS_SHOW) || (_2ndStatus == _2ND_STATUS_CLOSE))
        {
        }
        else
        {
            DebugUtil.assert(false, "EquestDetailWnd.as:427");
        }

        base.control();
    }

    /// <summary>
    /// The caller's callback runs before the base class finishes its own end-of-open handling.
    /// </summary>
    protected override void _procEndOpen()
    {
        if (_cbEndOpen != null)
        {
            _cbEndOpen();
        }

        base._procEndOpen();
    }

    protected override void _procEndClose()
    {
        if (_cbEndClose != null)
        {
            _cbEndClose();
        }

        base._procEndClose();
    }
    /// <summary>
    /// Forwards a close-button click to the callback given to enableCloseButton, if one is still
    /// set.
    /// </summary>
    private void _clickCloseButtonCallback(ButtonBase btn, AsPoint pos)
    {
        if (_cbCloseButton != null)
        {
            _cbCloseButton();
        }
    }

}
