/*
 * Builds and drives a status display made of level, name, experience, gem, gold, player-image and
 * team-button widgets, plus a DeviceState object. restart() only raises a flag. checkRestart()
 * then releases the widgets and reloads the swf they are drawn from. control(), called every
 * frame, waits for ResourceManager.isLoaded to report true, creates a hidden DeviceState and sets
 * _bInit, and from then on ticks each widget that exists. open() attaches widgets under named
 * children of a given clip and close() releases them again. The forwarding methods act only on
 * widgets that exist, so before open() or after close() they do nothing.
 */
using pumpkin.display;
using pumpkin.geom;
using pumpkin.swf;
using static ZnCallback;
using UnityEngine;

public class StatusBar
{

    /// <summary>
    /// Every Status* widget creates its clips from this path, and _restart() loads and pins it, so
    /// this class owns the lifetime of the shared swf.
    /// </summary>
    public const string m_swfPath = "UserInterface/UI_Function.swf";

    /// <summary>
    /// Created in control() once loading finishes, not in open(); close() leaves it alone and only
    /// release() discards it.
    /// </summary>
    private DeviceState		_deviceState = null;
    private StatusLvCounter			_lvCounter = null;
    private StatusUserName			_userName = null;
    private StatusExpCounter		_expCounter = null;
    private StatusGoldCounter		_goldCounter = null;
    private StatusGemCounter		_gemCounter = null;
    private StatusImage				_playerImage = null;
    private StatusTeamButton		_teamBtn = null;

    /// <summary>
    /// Gates control(): while false, it only polls the resource manager instead of updating
    /// widgets.
    /// </summary>
    private bool			_bInit = false;
    /// <summary>
    /// Set by restart() and consumed by checkRestart(), so a reload always happens at a known point
    /// in the frame.
    /// </summary>
    private bool			_bRestart = false;

    //------------------------------------------------------------------------------
    public StatusLvCounter m_lvCounter { get { return _lvCounter; } }
    /// <summary>
    /// Each accessor returns null until open() finds the matching child clip, and again after
    /// close() or release().
    /// </summary>
    public StatusUserName m_userName { get { return _userName; } }
    public StatusExpCounter m_expCounter { get { return _expCounter; } }
    public StatusGoldCounter m_goldCounter { get { return _goldCounter; } }
    public StatusGemCounter m_gemCounter { get { return _gemCounter; } }
    public StatusImage m_playerImage { get { return _playerImage; } }
    public StatusTeamButton m_teamBtn { get { return _teamBtn; } }
    //************************************************************************
    //!
    //!	@brief		コンストラクタ
    //! 			
    //!	@param[in]	なし
    //!
    //!	@retval		なし（コンストラクタ）
    //!
    //************************************************************************
    public StatusBar()
    {
        // Only marks a restart; the swf is loaded on the first checkRestart() call, not here.
        restart();
    }
    //************************************************************************
    //!
    //!	@brief		解放処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void release()
    {
        // Each member is released before its field is cleared, so a second call finds nulls and
        // does nothing more; clearing _bInit makes control() build a new DeviceState after the
        // next load.
        if(_deviceState != null)
        {
            _deviceState.release();
        }
        _deviceState = null;
        if(_userName != null)
        {
            _userName.release();
        }
        _userName = null;
        if(_gemCounter != null)
        {
            _gemCounter.release();
        }
        _gemCounter = null;
        if(_goldCounter != null)
        {
            _goldCounter.release();
        }
        _goldCounter = null;
        if(_playerImage != null)
        {
            _playerImage.release();
        }
        _playerImage = null;
        if(_teamBtn != null)
        {
            _teamBtn.release();
        }
        _teamBtn = null;

        _bInit = false;
    }
    //************************************************************************
    //!
    //!	@brief		recover処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void _restart()
    {
        // Releasing first removes the old clips and callbacks before the swf is requested again.
        release();
        ResourceManager.getInstance().load(m_swfPath, null, null, false);
        // Uses the same m_swfPath that each widget's createResource call reads from.
        ResourceManager.getInstance().skipProcessUnload(m_swfPath, true);
        _bInit = false;
    }
    //************************************************************************
    //!
    //!	@brief		restart処理チェック処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void checkRestart()
    {
        // Runs at most once per pending request: the flag is cleared either way, so several
        // restart() calls before one checkRestart() cause a single reload.
        if(_bRestart)
        {
            _restart();
        }
        _bRestart = false;
    }
    //************************************************************************
    //!
    //!	@brief		restart処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void restart()
    {
        // Nothing is reloaded until the next checkRestart().
        _bRestart = true;
    }
    //************************************************************************
    //!
    //!	@brief		端末情報の表示変更
    //!
    //!	@param[in]	b	表示フラグ
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void setDeviceVisible(bool b)
    {
        // _deviceState exists only after control() has seen the load finish, so calls made earlier
        // are dropped.
        if(_deviceState != null)
        {
            _deviceState.setVisible(b);
        }
    }
    //************************************************************************
    //!
    //!	@brief		端末情報の優先度変更
    //!
    //!	@param[in]	b	優先度
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void changePrioHigh(bool bHigh)
    {
        // Same as setDeviceVisible: ignored until control() has created DeviceState.
        if (_deviceState != null)
        {
            _deviceState.changePrioHigh(bHigh);
        }
    }
    //************************************************************************
    //!
    //!	@brief		編成遷移ボタンのコールバック
    //!
    //!	@param[in]	cbTeambtn	編成遷移ボタンのコールバック
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void setTeamBtnCallBack(ZnCallback.DefaultCallback cbTeambtn)
    {
        // Forwarded only if open() built the team button; StatusTeamButton clears the callback
        // after it fires once, so it must be set again before the next click is to do anything.
        if (_teamBtn != null)
        {
            _teamBtn.setTeamBtnCallBack(cbTeambtn);
        }
    }
    //************************************************************************
    //!
    //!	@brief		編成遷移ボタンのON/OFF
    //!
    //!	@param[in]	bEnable	操作の有効/無効
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void enableTeamButton(bool bEnable)
    {

        // Enabling and showing are separate: the button is enabled per bEnable, but system switch
        // 5 hides it whatever bEnable is.
        if (_teamBtn != null)
        {
            _teamBtn.enable(bEnable);
            bool bVisible = true;
            if (ProfileSystem.getInstance().isSystemSwitch(5))
            {
                bVisible = false;
            }
            _teamBtn.visible(bVisible);
        }
    }
    //************************************************************************
    //!
    //!	@brief		編成遷移ボタンの一時停止
    //!
    //!	@param[in]	bPause	一時停止
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void pauseTeamButton(bool bPause)
    {
        // Removes the button from ButtonManager on pause and re-adds it on resume; no effect
        // before open().
        if (_teamBtn != null)
        {
            _teamBtn.pauseButton(bPause);
        }
    }

    //************************************************************************
    //!
    //!	@brief		ステータス表示開始処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void open(DisplayObject dispObj)
    {
        // dispObj must be a MovieClip: otherwise mc is null and the next getChildByName call
        // throws NullReferenceException.
        MovieClip mc = dispObj as MovieClip;

        // Each widget is built only if its named child exists and the field is still null, so a
        // repeated open() keeps the existing widgets and a missing child simply leaves that widget
        // out.
        MovieClip mcMyLvNull = mc.getChildByName("myLvLayNull") as MovieClip;
        if (mcMyLvNull != null)
        {
            if (_lvCounter == null)
            {
                _lvCounter = new StatusLvCounter(mcMyLvNull);
            }
        }

        MovieClip mcMyNameNull = mc.getChildByName("myNameNull") as MovieClip;
        if (mcMyNameNull != null)
        {
            if (_userName == null)
            {
                _userName = new StatusUserName(mcMyNameNull);
            }
        }

        MovieClip mcExpNull = mc.getChildByName("expBarLayNull") as MovieClip;
        if (mcExpNull != null)
        {
            if (_expCounter == null)
            {
                _expCounter = new StatusExpCounter(mcExpNull);
            }
        }

        MovieClip mcjemNull = mc.getChildByName("jemLayNull") as MovieClip;
        if (mcjemNull != null)
        {
            if (_gemCounter == null)
            {
                _gemCounter = new StatusGemCounter(mcjemNull);
            }
        }

        MovieClip mcGoldNull = mc.getChildByName("goldLayNull") as MovieClip;
        if (mcGoldNull != null)
        {
            if (_goldCounter == null)
            {
                _goldCounter = new StatusGoldCounter(mcGoldNull);
            }
        }

        // StatusImage takes this clip itself as its button, unlike the others, which add a new
        // clip under the child.
        MovieClip mcImageNull = mc.getChildByName("imageIconBtn") as MovieClip;
        if (mcImageNull != null)
        {
            if (_playerImage == null)
            {
                _playerImage = new StatusImage(mcImageNull);
            }
        }

        MovieClip mcTeamBtn = mc.getChildByName("teamBtn") as MovieClip;
        if (mcTeamBtn != null)
        {
            if (_teamBtn == null)
            {
                _teamBtn = new StatusTeamButton(mcTeamBtn);
            }
        }
    }
    //************************************************************************
    //!
    //!	@brief		ステータス表示終了処理
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void close()
    {
        // Releases and nulls all seven widgets that open() can create, so a later open() builds
        // fresh ones; _deviceState and _bInit are left as they are.
        if (_lvCounter != null)
        {
            _lvCounter.release();
        }
        _lvCounter = null;

        if (_userName != null)
        {
            _userName.release();
        }
        _userName = null;

        if (_expCounter != null)
        {
            _expCounter.release();
        }
        _expCounter = null;

        if (_gemCounter != null)
        {
            _gemCounter.release();
        }
        _gemCounter = null;

        if (_goldCounter != null)
        {
            _goldCounter.release();
        }
        _goldCounter = null;

        if (_playerImage != null)
        {
            _playerImage.release();
        }
        _playerImage = null;

        if (_teamBtn != null)
        {
            _teamBtn.release();
        }
        _teamBtn = null;

    }
    //************************************************************************
    //!
    //!	@brief		毎フレーム制御
    //!
    //!	@param[in]	なし
    //!
    //!	@retval		なし
    //!
    //************************************************************************
    public void control()
    {
        // Gem, gold and level counters are ticked through update(), while the experience bar,
        // device state and image use control().
        if (_bInit == true)
        {
            if (_lvCounter != null)
            {
                _lvCounter.update();
            }
            if (_goldCounter != null)
            {
                _goldCounter.update();
            }
            if (_gemCounter != null)
            {
                _gemCounter.update();
            }
            if (_expCounter != null)
            {
                _expCounter.control();
            }
            if (_deviceState != null)
            {
                _deviceState.control();
            }
            if(_playerImage != null)
            {
                _playerImage.control();
            }
        }
        else
        {
            // Until this returns true nothing is updated; DeviceState is created once, starts
            // hidden, and stays hidden until setDeviceVisible(true).
            if (ResourceManager.getInstance().isLoaded("") == true)
            {
                _deviceState = new DeviceState();
                _deviceState.setVisible(false);
                _bInit = true;
            }
        }
    }
}
