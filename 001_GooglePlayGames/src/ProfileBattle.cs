/// <summary>
/// Keeps the battle settings: speed, MP-full, battle log display, parade acceleration and the PvP
/// flag. Speed is passed on to a BattleSpeedParam, and each scale property passes the current
/// m_bPvp on every read, so toggling PvP changes the scales without setting the speed again.
/// </summary>
public class ProfileBattle
{
    protected bool _bPvp;
    protected int _speed;
    protected BattleSpeedParam _speedParam;
    protected bool _bMpFull;
    protected bool _bBattleLog;
    protected int _paradeAccelerateScale;

    public ProfileBattle()
    {
        _bPvp = false;
        _speed = 0;
        _bMpFull = false;
        _bBattleLog = false;
        _speedParam = new BattleSpeedParam();
        _paradeAccelerateScale = 1;
        m_bNextParadeAccelerateForceOff = false;
    }

    /// <summary>
    /// Keeps the raw speed here as well. m_speed therefore still reports it in PvP, while
    /// m_chantSpeed reports 1.
    /// </summary>
    public void setSpeed(int speed)
    {
        _speed = speed;
        _speedParam.setSpeed(speed);
    }

    public void setMpFull(bool bHeal)
    {
        _bMpFull = bHeal;
    }

    public void setBattleLog(bool bDisp)
    {
        _bBattleLog = bDisp;
    }

    public void setParadeAccelerate(int accel)
    {
        _paradeAccelerateScale = accel;
    }

    public bool m_bPvp
    {
        get { return _bPvp; }
        set { _bPvp = value; }
    }

    public int m_speed
    {
        get { return _speed; }
    }

    public float m_attackDelayScale
    {
        get { return _speedParam.getAttackDelayScale(m_bPvp); }
    }

    public float m_approachScale
    {
        get { return _speedParam.getApproachScale(m_bPvp); }
    }

    public float m_chantWaitScale
    {
        get { return _speedParam.getChantWaitScale(m_bPvp); }
    }

    public int m_chantSpeed
    {
        get { return _speedParam.getChantSpeed(m_bPvp); }
    }

    public bool m_bMpFull
    {
        get { return _bMpFull; }
    }

    public bool m_bBattleLog
    {
        get { return _bBattleLog; }
    }

    public int m_paradeAccelerateScale
    {
        get { return _paradeAccelerateScale; }
    }
    /// <summary>
    /// Only stored here; this class never reads it.
    /// </summary>
    public bool m_bNextParadeAccelerateForceOff { get; set; }
}
