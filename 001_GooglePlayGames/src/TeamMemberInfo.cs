/*
 * One team member's record, filled from a Hashtable. setData overwrites every field, and the
 * optional "eventScore" entry decides whether m_eventScore holds a BigNum or null. Role changes
 * can be applied locally through setLeaderAuth.
 */
using System.Collections;
using UnityEngine;

public class TeamMemberInfo
{
  // 宝箱の状態（treasureStatus、ConstDefine.TEAM_TREASURE_STATUS_*）
  public const int TREASURE_STATUS_NONE = ConstDefine.TEAM_TREASURE_STATUS_NONE;
  public const int TREASURE_STATUS_CLOSE = ConstDefine.TEAM_TREASURE_STATUS_CLOSE;
  public const int TREASURE_STATUS_OPEN = ConstDefine.TEAM_TREASURE_STATUS_OPENED;

  protected uint _inquiryId;
  protected string _userName;
  protected int _iconId;
  protected int _leaderAuth;
  protected int _level;
  protected int _titleId;
  protected int _lastLoginTime;
  protected int _joinTime;
  protected int _treasureStatus;

  /// <summary>
  /// _joinTime and _treasureStatus are not set here and keep the int default of 0 until setData.
  /// </summary>
  public TeamMemberInfo()
  {
    this._inquiryId = 0U;
    this._userName = string.Empty;
    this._iconId = -1;
    this._leaderAuth = 0;
    this._level = 1;
    this._titleId = -1;
    this._lastLoginTime = 0;
    this.m_eventScore = (BigNum) null;
  }

  public uint m_inquiryId
  {
    get
    {
      return this._inquiryId;
    }
  }

  public string m_userName
  {
    get
    {
      return this._userName;
    }
  }

  public int m_iconId
  {
    get
    {
      return this._iconId;
    }
  }

  public int m_leaderAuth
  {
    get
    {
      return this._leaderAuth;
    }
  }

  public int m_level
  {
    get
    {
      return this._level;
    }
  }

  public int m_titleId
  {
    get
    {
      return this._titleId;
    }
  }

  public int m_lastLoginTime
  {
    get
    {
      return this._lastLoginTime;
    }
  }

  public int m_joinTime
  {
    get
    {
      return this._joinTime;
    }
  }

  public int m_treasureStatus
  {
    get
    {
      return this._treasureStatus;
    }
  }

  /// <summary>
  /// Set only inside this class, by the constructor and by setData.
  /// </summary>
  public BigNum m_eventScore { get; private set; }

  /// <summary>
  /// Reports whether the last setData found an "eventScore" entry; it is false before any setData.
  /// </summary>
  public bool m_bHasEventScore
  {
    get
    {
      return this.m_eventScore != (BigNum) null;
    }
  }

  /// <summary>
  /// The "role" key feeds _leaderAuth and "lastLogin" feeds _lastLoginTime. A missing "eventScore"
  /// resets m_eventScore to null, so a score from an earlier call does not linger.
  /// </summary>
  public virtual void setData(Hashtable obj)
  {
    this._inquiryId = AScomp.toUint(obj[(object) "inquiryId"]);
    this._userName = AScomp.toString(obj[(object) "name"]);
    this._iconId = AScomp.toInt(obj[(object) "characterIconId"]);
    this._leaderAuth = AScomp.toInt(obj[(object) "role"]);
    this._level = AScomp.toInt(obj[(object) "level"]);
    this._titleId = AScomp.toInt(obj[(object) "titleId"]);
    this._lastLoginTime = AScomp.toInt(obj[(object) "lastLogin"]);
    this._joinTime = AScomp.toInt(obj[(object) "joinTime"]);
    this._treasureStatus = AScomp.toInt(obj[(object) "treasureStatus"]);
    if (obj[(object) "eventScore"] != null)
      this.m_eventScore = new BigNum(obj[(object) "eventScore"] as Hashtable);
    else
      this.m_eventScore = (BigNum) null;
  }

  /// <summary>
  /// Changes only the cached role; the next setData replaces it with the table's "role".
  /// </summary>
  public void setLeaderAuth(int leaderAuth)
  {
    this._leaderAuth = leaderAuth;
  }
}
