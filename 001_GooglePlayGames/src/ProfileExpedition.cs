/*
 * Holds expedition options from the server: free flag, coupon use, coupon count and campaign id.
 */
using System.Collections;

public class ProfileExpedition
{
  private bool _bFree;
  private bool _bUseCoupon;
  private int _numCoupon;
  private int _campaignId;

  public ProfileExpedition()
  {
    this._bFree = false;
    this._bUseCoupon = false;
  }

  public bool m_bFree
  {
    get
    {
      return this._bFree;
    }
  }

  public bool m_bUseCoupon
  {
    get
    {
      return this._bUseCoupon;
    }
  }

  public int m_numCoupon
  {
    get
    {
      return this._numCoupon;
    }
  }

  public int m_campaignId
  {
    get
    {
      return this._campaignId;
    }
  }

  public void setProfile(Hashtable data)
  {
    this._bFree = AScomp.toBoolean(data["bFree"]);
    this._bUseCoupon = AScomp.toBoolean(data["bUseCoupon"]);
    this._numCoupon = AScomp.toInt(data["numCoupon"]);
    // Coupon use is forced off when no coupons remain. For example, bUseCoupon true with numCoupon
    // 0 gives false.
    if (this._numCoupon == 0)
      this._bUseCoupon = false;
    this._campaignId = AScomp.toInt(data["campaignId"]);
  }

  public void checkNexyDay()
  {
  }
}
