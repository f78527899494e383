/*
 * Shared team data read from a Hashtable keyed by names such as "id", "name" and "lv". Subclasses
 * extend setData and call this version for the common fields. Before setData, level is 1, the
 * slogan and accept types are -1, and the counts are 0.
 */
using System.Collections;
using UnityEngine;

public class TeamInfoBase
{
  protected string _teamId;
  protected string _teamName;
  protected string _introduction;
  protected int _level;
  protected int _sloganType;
  protected int _acceptType;
  protected int _memberMax;
  protected int _createdTime;

  public TeamInfoBase()
  {
    this._teamId = string.Empty;
    this._teamName = string.Empty;
    this._introduction = string.Empty;
    this._level = 1;
    this._sloganType = -1;
    this._acceptType = -1;
    this._memberMax = 0;
    this._createdTime = 0;
  }

  public string m_teamId
  {
    get
    {
      return this._teamId;
    }
  }

  public string m_teamName
  {
    get
    {
      return this._teamName;
    }
  }

  public string m_introduction
  {
    get
    {
      return this._introduction;
    }
  }

  public int m_level
  {
    get
    {
      return this._level;
    }
  }

  public int m_sloganType
  {
    get
    {
      return this._sloganType;
    }
  }

  public int m_acceptType
  {
    get
    {
      return this._acceptType;
    }
  }

  public int m_memberMax
  {
    get
    {
      return this._memberMax;
    }
  }

  public int m_createdTime
  {
    get
    {
      return this._createdTime;
    }
  }

  /// <summary>
  /// _createdTime is taken as seconds and multiplied by 1000 for AsDate, so a stored 60 becomes
  /// 60000.0.
  /// </summary>
  public AsDate m_createdDate
  {
    get
    {
      return new AsDate(AScomp.toDouble((object) this._createdTime) * 1000.0);
    }
  }

  /// <summary>
  /// Every field here is overwritten on each call: "maxMember" feeds _memberMax and "createTime"
  /// feeds _createdTime.
  /// </summary>
  public virtual void setData(Hashtable obj)
  {
    this._teamId = AScomp.toString(obj[(object) "id"]);
    this._teamName = AScomp.toString(obj[(object) "name"]);
    this._introduction = AScomp.toString(obj[(object) "introduction"]);
    this._level = AScomp.toInt(obj[(object) "lv"]);
    this._sloganType = AScomp.toInt(obj[(object) "slogan"]);
    this._acceptType = AScomp.toInt(obj[(object) "accept"]);
    this._memberMax = AScomp.toInt(obj[(object) "maxMember"]);
    this._createdTime = AScomp.toInt(obj[(object) "createTime"]);
  }
}
