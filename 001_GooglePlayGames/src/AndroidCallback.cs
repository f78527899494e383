/*
 * Holds one owner's handlers for the Escape, Home and Menu keys, keyed by the integer values of
 * Unity's KeyCode members. key picks the handler for the given code and calls it only when the
 * entry is enabled. InputManager stops dispatch at the first call that returns true.
 */
using UnityEngine;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

public class AndroidCallback : InputCallback
{
    public delegate bool AndroidCallbackFunc();
    public const int ESCAPE = (int)KeyCode.Escape;
    public const int HOME = (int)KeyCode.Home;
    public const int MENU = (int)KeyCode.Menu;

    AndroidCallbackFunc _cbEscape;
    AndroidCallbackFunc _cbHome;
    AndroidCallbackFunc _cbMenu;

    public AndroidCallback(object sobject, int type, int priority, AndroidCallback.AndroidCallbackFunc cbEscape, AndroidCallback.AndroidCallbackFunc cbHome, AndroidCallback.AndroidCallbackFunc cbMenu) : base(sobject, type, priority)
    {
        _cbEscape = cbEscape;
        _cbHome = cbHome;
        _cbMenu = cbMenu;
    }
    public bool key(int keycode)
    {
        AndroidCallbackFunc func = null;
        switch (keycode)
        {
            case ESCAPE:
                func = _cbEscape;
                break;
            case HOME:
                func = _cbHome;
                break;
            case MENU:
                func = _cbMenu;
                break;
        }
        // Unknown key codes, missing handlers and disabled entries all yield false, so the key
        // passes on to the next callback.
        if (_bEnable && func != null)
        {
            return func();
        }

        return false;
    }
}
