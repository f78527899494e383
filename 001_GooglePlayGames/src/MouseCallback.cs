/*
 * Stores an owner's handler functions for mouse, flick and pinch events and forwards each event to
 * the matching handler through _call, returning whether it was taken. The constructor sets only
 * the left-button handlers. The others stay null until their setter runs, so those events return
 * false and pass on. A setter may be called again at any time to swap handlers.
 */
using UnityEngine;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// Mouse callbacks of one owner: left button move/up/down/click, right and middle buttons, flick
/// and pinch. Each handler returns true when it has taken the event, so InputManager stops there.
/// </summary>
public class MouseCallback : InputCallback
{
    /// <summary>
    /// Each handler field starts null, and a null handler makes its event return false.
    /// </summary>
    InputManager.InputCallbackFunc _cbMove;
    InputManager.InputCallbackFunc _cbUp;
    InputManager.InputCallbackFunc _cbDown;
    InputManager.InputCallbackFunc _cbClick;
    InputManager.InputCallbackFunc _cbRightUp;
    InputManager.InputCallbackFunc _cbRightDown;
    InputManager.InputCallbackFunc _cbRightClick;
    InputManager.InputCallbackFunc _cbMiddleUp;
    InputManager.InputCallbackFunc _cbMiddleDown;
    InputManager.InputCallbackFunc _cbMiddleClick;
    InputManager.InputCallbackFunc _cbWheel;
    InputManager.InputCallbackFunc _cbFlickRight;
    InputManager.InputCallbackFunc _cbFlickLeft;
    InputManager.InputCallbackFunc _cbPinch;

    /// <summary>
    /// sobject, type and priority go to InputCallback unchanged; only the four left-button handlers
    /// are set here.
    /// </summary>
    public MouseCallback(object sobject, int type, int priority, InputManager.InputCallbackFunc cbMove, InputManager.InputCallbackFunc cbUp, InputManager.InputCallbackFunc cbDown, InputManager.InputCallbackFunc cbClick) : base(sobject, type, priority)
    {
        setLeftCallback(cbMove, cbUp, cbDown, cbClick);
    }

    /// <summary>
    /// Replaces all four left handlers together, so passing null for one of them clears that
    /// handler.
    /// </summary>
    public void setLeftCallback(InputManager.InputCallbackFunc cbMove, InputManager.InputCallbackFunc cbUp, InputManager.InputCallbackFunc cbDown, InputManager.InputCallbackFunc cbClick)
    {
        _cbMove = cbMove;
        _cbUp = cbUp;
        _cbDown = cbDown;
        _cbClick = cbClick;
    }

    /// <summary>
    /// Same pattern for the right button; each call overwrites all three handlers.
    /// </summary>
    public void setRightCallback(InputManager.InputCallbackFunc cbUp, InputManager.InputCallbackFunc cbDown, InputManager.InputCallbackFunc cbClick)
    {
        _cbRightUp = cbUp;
        _cbRightDown = cbDown;
        _cbRightClick = cbClick;
    }
    /// <summary>
    /// The wheel handler is stored with the middle-button handlers and is replaced along with them.
    /// </summary>
    public void setMiddleCallback(InputManager.InputCallbackFunc cbUp, InputManager.InputCallbackFunc cbDown, InputManager.InputCallbackFunc cbClick, InputManager.InputCallbackFunc cbWheel)
    {
        _cbMiddleUp = cbUp;
        _cbMiddleDown = cbDown;
        _cbMiddleClick = cbClick;
        _cbWheel = cbWheel;
    }
    public void setFlickCallback(InputManager.InputCallbackFunc cbRight, InputManager.InputCallbackFunc cbLeft)
    {
        _cbFlickRight = cbRight;
        _cbFlickLeft = cbLeft;
    }
    public void setPinchCallback(InputManager.InputCallbackFunc cbPinch)
    {
        _cbPinch = cbPinch;
    }

    /// <summary>
    /// Each event method maps to exactly one stored handler; for example, leftButtonDown calls
    /// _cbDown with the same CEvent.
    /// </summary>
    public bool mouseMove(CEvent cevent) { return _call(_cbMove, cevent); }
    public bool leftButtonUp(CEvent cevent) { return _call(_cbUp, cevent); }
    public bool leftButtonDown(CEvent cevent) { return _call(_cbDown, cevent); }
    public bool leftButtonClick(CEvent cevent) { return _call(_cbClick, cevent); }
    public bool rightButtonUp(CEvent cevent) { return _call(_cbRightUp, cevent); }
    public bool flickRight(CEvent cevent) { return _call(_cbFlickRight, cevent); }
    public bool flickLeft(CEvent cevent) { return _call(_cbFlickLeft, cevent); }
    public bool pinch(CEvent cevent) { return _call(_cbPinch, cevent); }

    // A disabled callback, or one with no function for the event, lets the event go on.
    bool _call(InputManager.InputCallbackFunc func, CEvent cevent)
    {
        // Both checks must pass; while _bEnable is false, even a set handler is skipped and false
        // comes back.
        if (_bEnable && func != null)
        {
            return func(cevent);
        }
        return false;
    }
}
