/*
 * Plain holder for an invite candidate's profile, filled from a Hashtable by setData and read
 * through getters.
 */
using System.Collections;

public class TeamInvitePlayerProfileInfo
{
  private uint _inquiryId;
  private string _name;
  private int _characterIconId;
  private int _titleId;
  private int _level;
  private int _exp;
  private int _nextExp;
  private int _honor;
  private int _nowCost;
  private int _maxCost;
  private int _gold;

  /// <summary>
  /// The icon and title ids default to -1 and every other number to 0 until setData runs.
  /// </summary>
  public TeamInvitePlayerProfileInfo()
  {
    this._inquiryId = 0U;
    this._name = string.Empty;
    this._characterIconId = -1;
    this._titleId = -1;
    this._level = 0;
    this._exp = 0;
    this._nextExp = 0;
    this._honor = 0;
    this._nowCost = 0;
    this._maxCost = 0;
    this._gold = 0;
  }

  public uint m_inquiryId
  {
    get
    {
      return this._inquiryId;
    }
  }

  public string m_name
  {
    get
    {
      return this._name;
    }
  }

  public int m_characterIconId
  {
    get
    {
      return this._characterIconId;
    }
  }

  public int m_titleId
  {
    get
    {
      return this._titleId;
    }
  }

  public int m_level
  {
    get
    {
      return this._level;
    }
  }

  public int m_exp
  {
    get
    {
      return this._exp;
    }
  }

  public int m_nextExp
  {
    get
    {
      return this._nextExp;
    }
  }

  public int m_honor
  {
    get
    {
      return this._honor;
    }
  }

  public int m_nowCost
  {
    get
    {
      return this._nowCost;
    }
  }

  public int m_maxCost
  {
    get
    {
      return this._maxCost;
    }
  }

  public int m_gold
  {
    get
    {
      return this._gold;
    }
  }

  /// <summary>
  /// Overwrites all eleven fields on each call. "inquiryId" goes through AScomp.toUint to fit the
  /// uint field. The rest use toInt or toString under keys named like the fields, e.g.
  /// "characterIconId" into _characterIconId and "nowCost" into _nowCost.
  /// </summary>
  public void setData(Hashtable obj)
  {
    this._inquiryId = AScomp.toUint(obj[(object) "inquiryId"]);
    this._name = AScomp.toString(obj[(object) "name"]);
    this._characterIconId = AScomp.toInt(obj[(object) "characterIconId"]);
    this._titleId = AScomp.toInt(obj[(object) "titleId"]);
    this._level = AScomp.toInt(obj[(object) "level"]);
    this._exp = AScomp.toInt(obj[(object) "exp"]);
    this._nextExp = AScomp.toInt(obj[(object) "nextExp"]);
    this._honor = AScomp.toInt(obj[(object) "honor"]);
    this._nowCost = AScomp.toInt(obj[(object) "nowCost"]);
    this._maxCost = AScomp.toInt(obj[(object) "maxCost"]);
    this._gold = AScomp.toInt(obj[(object) "gold"]);
  }
}
