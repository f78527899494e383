/// <summary>
/// Holds paid and free gem counts; m_total adds them, so 30 paid and 5 free give 35.
/// </summary>
public class Gem
{
    private int _pay;
    private int _free;

    public Gem(int payGem, int freeGem)
    {
        this._pay = payGem;
        this._free = freeGem;
    }

    public int m_pay
    {
        get
        {
            return this._pay;
        }
        set
        {
            this._pay = value;
        }
    }

    public int m_free
    {
        get
        {
            return this._free;
        }
        set
        {
            this._free = value;
        }
    }

    public int m_total
    {
        get
        {
            return this._pay + this._free;
        }
    }
}
