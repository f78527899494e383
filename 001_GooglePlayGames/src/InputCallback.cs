/*
 * Base record shared by the mouse, Android key and keyboard callbacks: an owner object, an input
 * level (CBT_*), a priority and an enabled flag. InputManager filters its lists by the level and
 * orders them by level and priority.
 */
using UnityEngine;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

public class InputCallback
{
    protected int _type;
    protected object _object;
    protected int _priority;
    protected bool _bEnable;

    public InputCallback(object sobject, int type, int priority)
    {
        _object = sobject;
        _type = type;
        _priority = priority;
        _bEnable = true;
    }

    public int m_type
    {
        get
        {
            return _type;
        }
    }
    public object m_object
    {
        get
        {
            return _object;
        }
    }
    public int m_priority
    {
        get
        {
            return _priority;
        }
    }
    public bool m_bEnable
    {
        get
        {
            return _bEnable;
        }
    }

    public void setPriority(int priority)
    {
        _priority = priority;
    }
    public void enable(bool bEnable)
    {
        // Entries of type CBT_FORCE ignore this call, so they stay enabled.
        if (m_type != InputManager.CBT_FORCE)
        {
            _bEnable = bEnable;
        }
    }
}
