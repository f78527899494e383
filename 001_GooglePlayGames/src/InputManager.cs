/*
 * Central input dispatcher, used as a lazily created singleton that initialize must set up before
 * any other call. Owners register mouse and Android key callbacks, and each change rebuilds
 * filtered "use" lists from the current input level, the per-level disable counters and an
 * optional only-use owner. Each frame updateMouse turns touch or mouse state into move, down, up,
 * click, flick and pinch events, and updateAndroidKeyControl turns key releases into key events.
 * Each walks its use list, mostly stopping at the first callback that returns true. The class also
 * tracks cursor visibility and the last pointer position.
 */
using UnityEngine;
using System;
using System.Collections;
using pumpkin.geom;
using pumpkin.display;
using pumpkin.events;

public class InputManager
{
    public const int MOUSE_UP = 0;
    public const int MOUSE_DOWN = 1;
    public const int MOUSE_CLICK = 2;
    public const int MOUSE_MOVE = 3;
    public const int MOUSE_MIDDLE = 4;
    public const int MOUSE_FLICK = 5;

    static InputManager _inscance = null;

    //	マウス入力タイプ
    public const int CBT_NORMAL = 0;
    public const int CBT_NORMAL_HIGH = 1;
    public const int CBT_YESNO_LOW = 2;
	public const int CBT_GRANDMENU = 3;
    public const int CBT_BBS = 4;
    /// <summary>
    /// Shares value 4 with CBT_BBS, so both names address one counter and one level.
    /// </summary>
    public const int CBT_TEAM_INVITE = 4;
    public const int CBT_OPTION = 5;
    public const int CBT_INFOMATION = 6;
    public const int CBT_YESNO_HIGH = 7;
    public const int CBT_SHOP = 8;
    public const int CBT_TUTORIAL_GUIDE = 9;
    public const int CBT_ERROR = 10;
    public const int CBT_DEBUG = 11;
    public const int CBT_FORCE = 12;
    public const int CBT_SCENE_MOVE = 13;
    public const int CBT_KEYBOARD = 14;
    /// <summary>
    /// Size of the per-level arrays; every type passed to inputEnable, isEnable, startTypeLevel or
    /// endTypeLevel must be below it, or the array access throws.
    /// </summary>
    public const int NUM_CBT = 15;

    // 入力レベル（CBT_*）を呼び出し側が付ける名前
    public static class TYPE
    {
        public const int MENU = CBT_NORMAL;
    }
    public static class INPUT_TYPE
    {
        public const int ERROR_WINDOW = CBT_ERROR;
        public const int LOAD_ERROR_WINDOW = CBT_ERROR;
    }
    public static class Phase
    {
        public const int WEAK_END = CBT_NORMAL;
    }
    public static class Priority
    {
        public const int HIGH = CBT_NORMAL_HIGH;
        public const int MSG_WND = CBT_NORMAL;
        public const int MSG_WND_BTN = ButtonManager.BTID_WINDOW;  // ButtonManager.addButton の登録先
    }

    public delegate bool InputCallbackFunc(CEvent a);


    private int _lastMouseTimeMilisec;

    float _adjust_scale;
    float _adjust_x;
    float _adjust_y;


    /// <summary>
    /// Minimum average horizontal travel per drag frame, in stage units, for a release to count as
    /// a flick.
    /// </summary>
    const double _FLICK_DISTANCE = 10.0;
    /// <summary>
    /// While non-null, only this owner's callbacks, plus CBT_FORCE ones, receive mouse events.
    /// </summary>
    object _onlyUseClass;

    bool _bMouseDown;

    /// <summary>
    /// Per-level disable counters; a level counts as enabled only while its counter is exactly
    /// zero.
    /// </summary>
    int[] _aDisableCount;
    /// <summary>
    /// Per-level nesting counters from startTypeLevel/endTypeLevel; _typeLevel is the highest index
    /// with a positive count.
    /// </summary>
    int[] _aTypeLevel;
    pumpkin.display.Sprite _cursorMc;
    bool _bCursor;

    /// <summary>
    /// All registered mouse callbacks, kept in descending priority order by _addMouseCallback.
    /// </summary>
    ArrayList _aMouseCallback;
    /// <summary>
    /// Filtered, sorted lists rebuilt by _typeCallbackUpdate; only entries in these receive events.
    /// </summary>
    ArrayList _aUseMouseCallback;
    ArrayList _aAndroidCallback;
    ArrayList _aUseAndroidCallback;

    int _typeLevel;
    Vector2 _downPos;
    /// <summary>
    /// Number of _mouseMove calls since the last press, used as the time base for flick speed.
    /// </summary>
    int _drugFrame;

    /// <summary>
    /// Set when the only-use owner is cleared, so proc rebuilds the lists on the next frame.
    /// </summary>
    protected bool _bUpdateCallbackList;
    protected bool _bIgnoreNextClick;
    bool _bEnableMouse;
    Vector2 _cursorPos;
    Vector2 _lastPos;
    bool _bActive;

    bool _bPinch;
    float _interval;

    public InputManager()
    {
    }

    public static InputManager getInstance()
    {
        if (_inscance == null)
        {
            _inscance = new InputManager();
        }
        return _inscance;
    }
    /// <summary>
    /// Must run before any registration or input call, since it creates the counter arrays and
    /// callback lists.
    /// </summary>
    public void initialize(pumpkin.display.DisplayObject screen)
    {
        _cursorMc = null;
        _bCursor = false;

        _bUpdateCallbackList = false;
        _bIgnoreNextClick = false;
        
        _typeLevel = 0;
        _aDisableCount = new int[NUM_CBT];
        _aTypeLevel = new int[NUM_CBT];
        for (int i = 0; i < NUM_CBT; i++)
        {
            _aDisableCount[i] = 0;
            _aTypeLevel[i] = 0;
        }

        _aMouseCallback = new ArrayList();
        _aAndroidCallback = new ArrayList();
        _aUseMouseCallback = new ArrayList();
        _aUseAndroidCallback = new ArrayList();

        _bActive = true;
        _downPos = new Vector2();
        _drugFrame = 0;
        _onlyUseClass = null;
        m_bSystemEnable = true;

        ASutil.GetMainDriver().setInputManager();

        // Compares aspect ratios as floor(width/height*100) and picks the mapping from screen
        // pixels to a 1024x576 area, offsetting vertically when the screen ratio is lower and
        // horizontally when it is higher.
        float logicScale = Mathf.Floor(Const.BaseResolution.x / Const.BaseResolution.y * 100.0f);
        float realScale = Mathf.Floor(System.Convert.ToSingle(Screen.width) / System.Convert.ToSingle(Screen.height) * 100.0f);
        if(realScale == logicScale)
        {
            // Matching ratios set only the scale and leave _adjust_x/_adjust_y as they were.
            _adjust_scale = 1024.0f / System.Convert.ToSingle(Screen.width);
        }
        else if(realScale < logicScale)
		{
            _adjust_scale = 1024.0f / System.Convert.ToSingle(Screen.width);
            _adjust_x = 0.0f;
            // Example: 2048x1536 in this branch gives scale 0.5 and _adjust_y = (768 - 576) * 0.5
            // = 96.
            _adjust_y = ((Screen.height * _adjust_scale) - 576.0f) * 0.5f;
        }
        else
        {
            _adjust_scale = 576.0f / System.Convert.ToSingle(Screen.height);
            // Example: 2400x1080 in this branch gives scale 576/1080 ≈ 0.533 and _adjust_x = (1280
            // - 1024) * 0.5 = 128.
            _adjust_x = ((Screen.width * _adjust_scale) - 1024.0f) * 0.5f;
            _adjust_y = 0.0f;
        }
    }
    public void finalize()
    {
        // Undoes one inputEnable(false, CBT_NORMAL); without a matching disable the counter drops
        // to -1, and isEnable(CBT_NORMAL) then returns false.
        inputEnable(true, CBT_NORMAL);
    }
    public bool bIgnoreNextClick
    {
        set { _bIgnoreNextClick = value; }
    }
    public object m_onlyUseMode
    {
        get { return _onlyUseClass; }
        // A new owner takes effect at once, but clearing it waits for the next proc call, so the
        // restricted list stays until then.
        set
        {
            _onlyUseClass = value;
            if (_onlyUseClass != null)
            {
                _typeCallbackUpdate();
            }
			else
			{
				_bUpdateCallbackList = true;
			}
		}
    }
    //	全コールバック削除（リセット）
    public void reset(ArrayList aObj)
    {
        // Zeroes every counter and level, keeps only the mouse callbacks whose owner is in aObj,
        // drops every Android callback, and then rebuilds the use lists.
        _bUpdateCallbackList = false;
        _bIgnoreNextClick = false;
        _typeLevel = 0;
        for (int i = 0; i < NUM_CBT; i++)
        {
            _aDisableCount[i] = 0;
            _aTypeLevel[i] = 0;
        }

        _bActive = true;
        _downPos = new Vector2();
        _drugFrame = 0;
        _onlyUseClass = null;
        m_bSystemEnable = true;

        ArrayList aNewCallback = new ArrayList();
        foreach (MouseCallback cb in _aMouseCallback)
        {
            if (aObj.IndexOf(cb.m_object) != -1)
            {
                aNewCallback.Add(cb);
            }
        }
        _aMouseCallback = aNewCallback;
        _aAndroidCallback.Clear();
        _aUseMouseCallback.Clear();
        _aUseAndroidCallback.Clear();

        _typeCallbackUpdate();
    }
    //	左ボタンコールバック登録
    public void addMouseCallback(object sobject, int type, InputCallbackFunc cbMove = null, InputCallbackFunc cbClick = null, InputCallbackFunc cbUp = null, InputCallbackFunc cbDown = null, int priority = 0)
    {
        // One entry per owner: a repeat call replaces only the move and left-button handlers and
        // keeps the first type and priority. The delegates reach MouseCallback in the order move,
        // up, down, click.
        MouseCallback cback = _getMouseCallback(sobject, _aMouseCallback) as MouseCallback;
        if (cback == null)
        {
            _addMouseCallback(new MouseCallback(sobject, type, priority, cbMove, cbUp, cbDown, cbClick), _aMouseCallback);
        }
        else
        {
            cback.setLeftCallback(cbMove, cbUp, cbDown, cbClick);
        }
        _typeCallbackUpdate();
    }
    //	左ボタンコールバック削除
    public void delMouseCallback(object obj)
    {
        _aMouseCallback = _delMouseCallback(obj, _aMouseCallback);
        _typeCallbackUpdate();
    }
    public void addBackKeyCallback(object obj, int type, AndroidCallback.AndroidCallbackFunc cbEscape, AndroidCallback.AndroidCallbackFunc cbHome = null, AndroidCallback.AndroidCallbackFunc cbMenu = null, int priority = 0)
    {
        // Unlike mouse callbacks, each call adds a new entry even for the same owner;
        // delBackKeyCallback removes all of them.
        _addMouseCallback(new AndroidCallback(obj, type, priority, cbEscape, cbHome, cbMenu), _aAndroidCallback);
        _typeCallbackUpdate();

    }
    public void delBackKeyCallback(object obj)
    {
        _aAndroidCallback = _delMouseCallback(obj, _aAndroidCallback);
        _typeCallbackUpdate();
    }
    public void updateAndroidKeyControl()
    {
        // The three keys are checked independently and dispatched on release, so several can fire
        // in one frame.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            _cbAndroidKey(AScomp.toInt(KeyCode.Escape));
        }
        if (Input.GetKeyUp(KeyCode.Home))
        {
            _cbAndroidKey(AScomp.toInt(KeyCode.Home));
        }
        if (Input.GetKeyUp(KeyCode.Menu))
        {
            _cbAndroidKey(AScomp.toInt(KeyCode.Menu));
        }
    }
    private void _cbAndroidKey(int keycode)
    {
        foreach (AndroidCallback callback in _aUseAndroidCallback)
        {
            // Stops at the first callback that reports the key handled.
            if (callback.key(keycode)) break;
        }
    }

    //	コールバック登録（優先順に登録）
    private void _addMouseCallback(InputCallback callback, ArrayList aCallback)
    {
        // Inserts before the first entry with a lower priority, keeping descending order with
        // equal priorities in registration order; e.g. adding 3 to [5, 3, 0] gives [5, 3, new 3,
        // 0].
        int len = aCallback.Count;
        int i = 0;
        for (; i < len; i++)
        {
            if (callback.m_priority > (aCallback[i] as InputCallback).m_priority)
            {
                aCallback.Insert(i, callback);
                break;
            }
        }
        if (i >= len)
        {
            aCallback.Add(callback);
        }
    }
    //	コールバック取得
    private object _getMouseCallback(object obj, ArrayList aCallback)
    {
        // Matches the owner by reference and returns the first hit, or null.
        foreach (MouseCallback cb in aCallback)
        {
            if (cb.m_object == obj)
            {
                return cb;
            }
        }
        return null;
    }
    //	コールバック削除
    private ArrayList _delMouseCallback(object obj, ArrayList aCallback)
    {
        // Builds a new list that leaves out every entry of that owner, rather than removing
        // entries in place.
        ArrayList aNewCallback = new ArrayList();
        foreach (InputCallback cb in aCallback)
        {
            if (cb.m_object != obj)
            {
                aNewCallback.Add(cb);
            }
        }
        return aNewCallback;
    }
    //	右ボタンコールバック登録
    public void setRightButtonCallback(object obj, InputCallbackFunc cbClick = null, InputCallbackFunc cbUp = null, InputCallbackFunc cbDown = null)
    {
        // The owner must already have a mouse callback, or cback is null and the call throws; the
        // same holds for the middle-button and enable calls below.
        MouseCallback cback = _getMouseCallback(obj, _aMouseCallback) as MouseCallback;
        cback.setRightCallback(cbUp, cbDown, cbClick);
    }
    //	ミドルボタンコールバック登録
    public void setMiddleButtonCallback(object obj, InputCallbackFunc cbClick = null, InputCallbackFunc cbUp = null, InputCallbackFunc cbDown = null, InputCallbackFunc cbWheel = null)
    {
        MouseCallback cback = _getMouseCallback(obj, _aMouseCallback) as MouseCallback;
        cback.setMiddleCallback(cbUp, cbDown, cbClick, cbWheel);
    }
    //	フリック登録
    public void setFlickCallback(object obj, int type, InputCallbackFunc cbRight = null, InputCallbackFunc cbLeft = null, int priority = 0)
    {
        MouseCallback cback = _getMouseCallback(obj, _aMouseCallback) as MouseCallback;
        if (cback == null)
        {
            // A new callback created here is added to the list with the given type and priority.
            cback = new MouseCallback(obj, type, priority, null, null, null, null);
            _addMouseCallback(cback, _aMouseCallback);
            _typeCallbackUpdate();
        }
        // For an existing entry, the type and priority arguments are ignored.
        cback.setFlickCallback(cbRight, cbLeft);
    }
    //	ピンチ登録
    public void setPinchCallback(object obj, int type, InputCallbackFunc cbPinch = null, int priority = 0)
    {
        MouseCallback cback = _getMouseCallback(obj, _aMouseCallback) as MouseCallback;
        if (cback == null)
        {
            cback = new MouseCallback(obj, type, priority, null, null, null, null);
            _addMouseCallback(cback, _aMouseCallback);
            _typeCallbackUpdate();
        }
        cback.setPinchCallback(cbPinch);
    }
    //	有効無効
    public void enableMouseCallback(object obj, bool bEnable)
    {
        MouseCallback cback = _getMouseCallback(obj, _aMouseCallback) as MouseCallback;
        cback.enable(bEnable);
    }
    public void setMouseCursor(pumpkin.display.Sprite curMc)
    {
        _cursorMc = curMc;
        // A null sprite leaves _bCursor unchanged.
        if (_cursorMc != null)
        {
            _bCursor = true;
        }

        _cusorEnable(true);

        if (_cursorMc != null)
        {
			// Stops the sprite that follows the pointer, and its children, from receiving mouse
			// events.
			_cursorMc.mouseEnabled = false;
            _cursorMc.mouseChildrenEnabled = false;
        }
    }

    public pumpkin.display.Sprite getMouseCursor()
    {
        return _cursorMc;
    }

    public void cusorEnable(bool enable)
    {
        _cusorEnable(enable);
    }

    public void reset()
    {
    }

    public void proc()
    {
        // Keeps the system cursor in step with the cursor sprite's visibility, then performs any
        // rebuild deferred by m_onlyUseMode.
        if (_bCursor && _cursorMc != null)
        {
            _cusorEnable(_cursorMc.visible);
        }

        if (_bUpdateCallbackList)
        {
            _bUpdateCallbackList = false;
            _typeCallbackUpdate();
        }
    }

    public void updateMouse(float stageX, float stageY)
    {
        // タッチ操作に対応
        if( Input.touchCount > 0)
        {
            // The first touch replaces the passed coordinates: Unity reports touches bottom-up, so
            // y is flipped, then scaled and offset into stage space. Passed mouse coordinates are
            // used as they are.
            Touch t = Input.GetTouch(0);
            stageX = t.position.x;
            stageY = Screen.height - t.position.y;        
            stageX = stageX * _adjust_scale - _adjust_x;
            stageY = stageY * _adjust_scale - _adjust_y;
        }

        int mouseButtonIndex = 0;
        // Compared before Mouse.stageX/Y are overwritten; the position is stored even while the
        // system is disabled.
        bool isMouseMove = !(Mouse.stageX == stageX && Mouse.stageY == stageY);
        Mouse.stageX = stageX;
        Mouse.stageY = stageY;

        if (!m_bSystemEnable)
        {
            return;
        }
        // While a pinch is active, no move, press or release is dispatched.
        if (_checkPinch())
        {
            return;
        }
        bool isButtonPress = Input.GetMouseButton(mouseButtonIndex);
        // Moves are also sent on every frame the button is held, so _drugFrame counts held frames.
        // This runs before _mouseDown, so _cursorPos already holds the press point.
        if (isMouseMove || isButtonPress)
        {
            _mouseMove(stageX, stageY);
        }
        if (Input.GetMouseButtonDown(mouseButtonIndex))
        {
            _mouseDown(stageX, stageY);
            _bMouseDown = true;
        }
        else if (Input.GetMouseButtonUp(mouseButtonIndex) || (_bMouseDown && !isButtonPress))
        {
            _mouseUp(stageX, stageY);
            _mouseClick(stageX, stageY);
            _bMouseDown = false;
        }
    }
    public bool m_bMouseDown
    {
        get { return _bMouseDown; }
    }
    public void inputEnable(bool bEnable, int type = CBT_NORMAL)
    {
        // Counters nest: each disable needs one matching enable. Example: two disables then one
        // enable leave 1, so isEnable(type) stays false.
        if (bEnable)
        {
            _aDisableCount[type]--;
        }
        else
        {
            _aDisableCount[type]++;
        }
        _typeCallbackUpdate();
    }
    public bool isEnable(int type = CBT_NORMAL)
    {
        // Also false when a level higher than type is started, since _typeLevel must not exceed
        // type.
        return (_aDisableCount[type] == 0 && (_typeLevel <= type));
    }
    public int m_typeLevel
    {
        get { return _typeLevel; }
    }
    //	レベル操作
    public void startTypeLevel(int type)
    {
        _aTypeLevel[type] = _aTypeLevel[type] + 1;
        _typeCallbackUpdate();
    }
    public void endTypeLevel(int type)
    {
        // Clamped at zero, so extra end calls cannot unbalance later starts.
        _aTypeLevel[type] = _aTypeLevel[type] - 1;
        if (_aTypeLevel[type] < 0)
        {
            _aTypeLevel[type] = 0;
        }
        _typeCallbackUpdate();
    }
    //	コールバックリスト作成
    private void _typeCallbackUpdate()
    {
        // _typeLevel becomes the highest level with a positive count, or 0 when none is started.
        _typeLevel = 0;
        for (int i = 0; i < NUM_CBT; i++)
        {
            if (_aTypeLevel[i] > 0)
            {
                _typeLevel = i;
            }
        }
        _aUseMouseCallback = new ArrayList();
        foreach (MouseCallback cb in _aMouseCallback)
        {
            // CBT_FORCE entries bypass every filter. Otherwise an only-use owner limits the list
            // to its own callbacks, and with no such owner an entry needs a type at or above
            // _typeLevel while the counter of _typeLevel itself, not of the entry's type, is zero.
            // Example: with CBT_SHOP (8) started, CBT_NORMAL callbacks drop out and types 8 to 14
            // stay.
            if (cb.m_type == CBT_FORCE)
            {
                _aUseMouseCallback.Add(cb);
            }
            else if (_onlyUseClass != null)
            {
                if (cb.m_object == _onlyUseClass)
                {
                    _aUseMouseCallback.Add(cb);
                }
            }
            else if ((cb.m_type >= _typeLevel) && (_aDisableCount[_typeLevel] == 0))
            {
                _aUseMouseCallback.Add(cb);
            }
        }
        // Orders by type, then by priority, and equal pairs compare false; which order a true
        // result means is set by AScomp.sort.
        AScomp.sort(_aUseMouseCallback, (object a, object b) =>
        {
            int ta = (a as MouseCallback).m_type;
            int tb = (b as MouseCallback).m_type;
            if (ta < tb) return true;
            if (ta > tb) return false;

            int pa = (a as MouseCallback).m_priority;
            int pb = (b as MouseCallback).m_priority;
            if (pa < pb) return true;
            if (pa > pb) return false;

            return false;
        });
        _aUseAndroidCallback = new ArrayList();
        foreach (AndroidCallback cb in _aAndroidCallback)
        {
            // Android keys have neither the CBT_FORCE nor the only-use exception.
            if ((cb.m_type >= _typeLevel) && (_aDisableCount[_typeLevel] == 0))
            {
                _aUseAndroidCallback.Add(cb);
            }
        }
        AScomp.sort(_aUseAndroidCallback, (object a, object b) =>
        {
            int ta = (a as AndroidCallback).m_type;
            int tb = (b as AndroidCallback).m_type;
            if (ta < tb) return true;
            if (ta > tb) return false;

            int pa = (a as AndroidCallback).m_priority;
            int pb = (b as AndroidCallback).m_priority;
            if (pa < pb) return true;
            if (pa > pb) return false;

            return false;
        });
    }
    public void mouseCursor(string cursor, bool enable = false)
    {
    }
    public UnityEngine.Vector2 calcMove()
    {
        return _cursorPos - _lastPos;
    }
    public Vector2 getPos()
    {
        return _cursorPos;
    }
    public AsPoint getPoint()
    {
        return new AsPoint(_cursorPos.x, _cursorPos.y);
    }
    /// <summary>
    /// When false, updateMouse still records the pointer position but dispatches nothing.
    /// </summary>
    public bool m_bSystemEnable { private get; set; }

    void _cusorEnable(bool enable)
    {
        // With a cursor sprite, showing the sprite hides the system cursor and the reverse, but
        // the system cursor changes only on a state change while the app is active. Without one,
        // the sprite is hidden and the system cursor shown.
        if (_bCursor)
        {
            if (_cursorMc != null)
            {
                _cursorMc.visible = enable;
            }

            if ((_bEnableMouse != enable)&&(_bActive))
            {
                if (!enable)
                {
                    Mouse.show();
                }
                else
                {
                    Mouse.hide();
                }
                _bEnableMouse = enable;
            }
        }
        else
        {
            if (_cursorMc != null)
            {
                _cursorMc.visible = false;
            }
            Mouse.show();
            _bEnableMouse = false;
        }

    }

	void _cbDeactivate(CEvent e)
	{
        // Shows the system cursor and keeps _cusorEnable from toggling it until _cbActivate hides
        // it again.
        _bActive = false;
        Mouse.show();
	}

	void _cbActivate(CEvent e)
	{
        _bActive = true;
        _bEnableMouse = true;
        Mouse.hide();
	}

	void _onScreenMouse(MouseEvent e)
	{
		_cusorEnable( true );
    }
	void _offScreenMouse(MouseEvent e)
	{
		_cusorEnable( false );
	}

    //	マウス移動
    void _mouseMove(float ix, float iy)
    {
        // Counts moves since the last press for the flick speed in _mouseUp.
        _drugFrame++;

        MouseEvent cevent = new MouseEvent(MouseEvent.MOUSE_MOVE);
        cevent.stageX = ix;
        cevent.stageY = iy;

        _lastMouseTimeMilisec = AScomp.toInt(AScomp.getTimer());

        if ((_bCursor)&&(_cursorMc != null))
        {
            _cursorMc.x = cevent.stageX;
            _cursorMc.y = cevent.stageY;
        }

        // The previous position is kept so calcMove can return the delta of the latest move.
        _lastPos.x = _cursorPos.x;
        _lastPos.y = _cursorPos.y;
        _cursorPos.x = cevent.stageX;
        _cursorPos.y = cevent.stageY;

        foreach (MouseCallback cb in _aUseMouseCallback)
        {
            if (cb.mouseMove(cevent))
            {
                break;
            }
        }
    }
    //	マウスアップ
    void _mouseUp(float ix, float iy)
    {
        // Only horizontal travel counts. Example: 150 units over 10 drag frames averages 15 > 10,
        // a flick, and it is rightward when the press was left of the release.
        double dist = Mathf.Abs(AScomp.toInt(_downPos.x - _cursorPos.x));
        bool bFlick = (_drugFrame > 0) ? (dist / _drugFrame > _FLICK_DISTANCE) : false;
        bool bFlickRight = (_downPos.x < _cursorPos.x);

        MouseEvent cevent = new MouseEvent(MouseEvent.MOUSE_UP);
        cevent.stageX = ix;
        cevent.stageY = iy;

        _lastMouseTimeMilisec = AScomp.toInt(AScomp.getTimer());

        // Each callback gets the up event first and then, on a flick, the flick. The first one to
        // handle either stops the loop and cancels the following click.
        foreach (MouseCallback cb in _aUseMouseCallback)
        {
            if (cb.leftButtonUp(cevent))
            {
                _bIgnoreNextClick = true;
                break;
            }
            if (bFlick)
            {
                if (bFlickRight ? cb.flickRight(cevent) : cb.flickLeft(cevent))
                {
                    _bIgnoreNextClick = true;
                    break;
                }
            }
        }
        // getPos returns float.MinValue components until the next move.
        _cursorPos.x = float.MinValue;
        _cursorPos.y = float.MinValue;
    }
    //	マウスダウン
    void _mouseDown(float ix, float iy)
    {
        // _cursorPos was set by this frame's _mouseMove, so this records the press point.
        _downPos = new Vector2(_cursorPos.x, _cursorPos.y);
        _drugFrame = 0;

        MouseEvent cevent = new MouseEvent(MouseEvent.MOUSE_DOWN);
        cevent.stageX = ix;
        cevent.stageY = iy;

        _lastMouseTimeMilisec = AScomp.toInt(AScomp.getTimer());

        foreach (MouseCallback cb in _aUseMouseCallback)
        {
            if (cb.leftButtonDown(cevent))
            {
                break;
            }
        }
    }
    //	マウスクリック
    void _mouseClick(float ix, float iy)
    {
        MouseEvent cevent = new MouseEvent(MouseEvent.MOUSE_DOWN);
        cevent.stageX = ix;
        cevent.stageY = iy;

        _lastMouseTimeMilisec = AScomp.toInt(AScomp.getTimer());

        // A handled up or flick, a handled right-button up, or the bIgnoreNextClick setter cancels
        // exactly one click; the idle timer was still updated.
        if (_bIgnoreNextClick)
        {
            _bIgnoreNextClick = false;
            return;
        }


        foreach (MouseCallback cb in _aUseMouseCallback)
        {
            if (cb.leftButtonClick(cevent))
            {
                break;
            }
        }
    }
    //	最後の入力からの経過時間（ミリ秒）
    public int calcIdleTimeMilisec()
    {
        // Counts from the last move, press, release or click; before any input,
        // _lastMouseTimeMilisec is 0.
        return AScomp.toInt(AScomp.getTimer()) - _lastMouseTimeMilisec;
    }
    void _mouseRightUp(MouseEvent cevent)
    {
        foreach (MouseCallback cb in _aUseMouseCallback)
        {
            if (cb.rightButtonUp(cevent))
            {
                _bIgnoreNextClick = true;
                break;
            }
        }
    }

    
    bool _checkPinch()
    {
        // Two touches start or continue a pinch. The first frame records the spacing, so its delta
        // is 0, and later frames send the change in spacing since the previous frame to every
        // listed callback without stopping early.
        if (Input.touchCount == 2)
        {
            if (!_bPinch)
            {
                _interval = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
            }

            _bPinch = true;

            float tmp = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);

            MouseEvent cevent = new MouseEvent(MouseEvent.PINCH);
            cevent.pinch = (tmp - _interval);
            _interval = tmp;

            foreach (MouseCallback cb in _aUseMouseCallback)
            {
                cb.pinch(cevent);
            }
        }
        else if (!_bPinch || Input.touchCount == 0)
        {
            _interval = 0.0f;
            _bPinch = false;
            return false;
        }

        return true;

    }
    public bool m_bPinch
    {
        get { return _bPinch; }
    }

}
