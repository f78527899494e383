/*
 * Routes the Android back key to a screen's own buttons and functions. The constructor registers
 * _cbEscape with the InputManager singleton under the given owner object and input level, and
 * release removes it by the same owner. When the manager dispatches Escape, _cbEscape tries the
 * registered buttons first and then the registered functions. Returning true stops the manager
 * from passing the key on to later callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

public class AndroidBackKey
{
    object _obj;
    List<ButtonBase> _aButton;
    List<AndroidCallback.AndroidCallbackFunc> _aCallBackFunc;

    ButtonManager _buttonManager;

    // コンストラクタの入力レベル（InputManager.CBT_*）を呼び出し側が付ける名前
    public const int PRI_WND = InputManager.CBT_NORMAL;
    public static class PRIORITY
    {
        public const int DEFAULT = InputManager.CBT_NORMAL;
    }
    public static class Setup
    {
        public const int NONE = InputManager.CBT_NORMAL;
    }

    public AndroidBackKey(object obj, int type = InputManager.CBT_NORMAL)
    {
        _obj = obj;
        _buttonManager = null;
        _aButton = new List<ButtonBase>();
        _aCallBackFunc = new List<AndroidCallback.AndroidCallbackFunc>();

        InputManager.getInstance().addBackKeyCallback(_obj, type, _cbEscape);
    }

    public void release()
    {
        _aButton.Clear();
        _aCallBackFunc.Clear();
        _buttonManager = null;
        InputManager.getInstance().delBackKeyCallback(_obj);
    }

    /// <summary>
    /// Does nothing unless the CBT_FORCE level is enabled, which fails while level 13 or 14 is
    /// started or CBT_FORCE input is disabled. Buttons are pressed at point (-1,-1), and only when
    /// their movie stands on the "offMouse" or "onMouse" frame. Each loop stops at its first
    /// success, and the function loop runs even after a button succeeded.
    /// </summary>
    bool _cbEscape()
    {
        bool bRet = false;
        if (!InputManager.getInstance().isEnable(InputManager.CBT_FORCE))
        {
            return bRet;
        }
        AsPoint pos = new AsPoint(-1, -1);
        // Falls back to the global ButtonManager unless setButtonManager supplied one.
        ButtonManager btnManager = _buttonManager == null ? ButtonManager.getInstance() : _buttonManager;
        foreach (ButtonBase btn in _aButton)
        {
            if (btnManager.isEnableButton(btn))
            {
                string label = AScomp.currentFrameLabel(btn.movie);
                if (label == "offMouse" || label == "onMouse")
                {
                    if (btn.clickButton(pos))
                    {
                        bRet = true;
                        break;
                    }
                }
            }
        }
        foreach (AndroidCallback.AndroidCallbackFunc func in _aCallBackFunc)
        {
            if (func())
            {
                bRet = true;
                break;
            }
        }
        return bRet;
    }

    public void setButtonManager(ButtonManager btnManager)
    {
        _buttonManager = btnManager;
    }

    public void clearButton()
    {
        _aButton.Clear();
    }

    public void addBackKeyButton(ButtonBase btn)
    {
        // Duplicate buttons are ignored, while a function can be added more than once.
        if (_aButton.IndexOf(btn) != -1)
        {
            return;
        }
        _aButton.Add(btn);
    }

    public void addBackKeyFunc(AndroidCallback.AndroidCallbackFunc func)
    {
        _aCallBackFunc.Add(func);
    }
}
