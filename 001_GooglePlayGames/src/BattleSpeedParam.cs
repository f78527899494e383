/// <summary>
/// Turns a battle speed setting into scale factors for attack delay, approach and chant wait. Speed
/// 1 selects 0.27, 2 and 0.8; any other value gives 1 for all three. In PvP every getter ignores
/// the stored setting and returns the speed-1 values, with chant speed 1.
/// </summary>
public class BattleSpeedParam
{
    protected float _attackDelayScale;
    protected float _approachScale;
    protected float _chantWaitScale;
    protected int _chantSpeed;

    public BattleSpeedParam()
    {
        this._attackDelayScale = 1f;
        this._approachScale = 1f;
        this._chantWaitScale = 1f;
        this._chantSpeed = 0;
    }

    public void release()
    {
    }

    public void setSpeed(int speed)
    {
        // The raw value is kept even when it is not 1. For example, setSpeed(2) gives all scales
        // of 1 but a chant speed of 2.
        this._chantSpeed = speed;
        if (speed == 1)
        {
            this._attackDelayScale = 0.27f;
            this._approachScale = 2f;
            this._chantWaitScale = 0.8f;
        }
        else
        {
            this._attackDelayScale = 1f;
            this._approachScale = 1f;
            this._chantWaitScale = 1f;
        }
    }

    public float getAttackDelayScale(bool bPvp)
    {
        return bPvp ? 0.27f : this._attackDelayScale;
    }

    public float getApproachScale(bool bPvp)
    {
        return bPvp ? 2f : this._approachScale;
    }

    public float getChantWaitScale(bool bPvp)
    {
        return bPvp ? 0.8f : this._chantWaitScale;
    }

    public int getChantSpeed(bool bPvp)
    {
        return bPvp ? 1 : this._chantSpeed;
    }
}
