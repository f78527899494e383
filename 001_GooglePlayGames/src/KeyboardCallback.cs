/*
 * Keyboard counterpart of the mouse callbacks: keyUp and keyDown hand the event to the stored
 * delegate as its CEvent argument and report whether it was handled. Disabled entries and missing
 * delegates return false.
 */
using UnityEngine;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

public class KeyboardCallback : InputCallback
{
    InputManager.InputCallbackFunc _cbUp;
    InputManager.InputCallbackFunc _cbDown;

    public KeyboardCallback(object obj, int type, int priority, InputManager.InputCallbackFunc cbUp, InputManager.InputCallbackFunc cbDown) : base(obj, type, priority)
    {
        _cbUp = cbUp;
        _cbDown = cbDown;
    }
    public bool keyUp(KeyboardEventArk cevent)
    {
        if (_bEnable && _cbUp != null)
        {
            return _cbUp(cevent);
        }
        else
        {
            return false;
        }
    }
    public bool keyDown(KeyboardEventArk cevent)
    {
        if (_bEnable && _cbDown != null)
        {
            return _cbDown(cevent);
        }
        else
        {
            return false;
        }
    }
}
