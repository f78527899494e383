/*
 * Team item bid entry read from a Hashtable, with bidGold parsed into a new BigNum on each
 * setData.
 */
using System.Collections;

public class TeamItemBidData
{
  private int _itemId;
  private int _requireLv;
  private int _num;
  private int _expireTime;
  private BigNum _bidGold;

  public TeamItemBidData()
  {
  }

  public int m_itemId
  {
    get
    {
      return this._itemId;
    }
  }

  public int m_requireLv
  {
    get
    {
      return this._requireLv;
    }
  }

  public int m_num
  {
    get
    {
      return this._num;
    }
  }

  public int m_expireTime
  {
    get
    {
      return this._expireTime;
    }
  }

  public BigNum m_bidGold
  {
    get
    {
      return this._bidGold;
    }
  }

  /// <summary>
  /// True whenever _num is above 0; otherwise true only while _expireTime is above 0. With num 0
  /// and expireTime 300 it is true, and after resetExpireTime (-1) it is false.
  /// </summary>
  public bool m_bBidComplete
  {
    get
    {
      if (this._num <= 0)
        return this._expireTime > 0;
      return true;
    }
  }

  public void setData(Hashtable obj)
  {
    this._itemId = AScomp.toInt(obj[(object) "id"]);
    this._requireLv = AScomp.toInt(obj[(object) "requireLv"]);
    this._num = AScomp.toInt(obj[(object) "num"]);
    this._expireTime = AScomp.toInt(obj[(object) "expireTime"]);
    this._bidGold = new BigNum();
    this._bidGold.SetObject(obj[(object) "bidGold"] as Hashtable);
  }

  /// <summary>
  /// Sets -1 so m_bBidComplete turns false for an entry whose count is 0 or less.
  /// </summary>
  public void resetExpireTime()
  {
    this._expireTime = -1;
  }
}
