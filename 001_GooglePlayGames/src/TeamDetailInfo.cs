/*
 * Holds one team's full detail record on top of TeamInfoBase. setData fills the extra fields from
 * a Hashtable and then lets the base fill the shared ones. The set and update methods change the
 * cached values in place after an edit, and any later setData call replaces those changes with
 * whatever the table holds.
 */
using System.Collections;

public class TeamDetailInfo : TeamInfoBase
{
  protected string _password;
  protected int _exp;
  protected int _prevExp;
  protected int _nextExp;
  protected int _successQuestNum;
  protected int _subLeaderMax;
  protected string _comment;

  public TeamDetailInfo()
  {
    this._password = string.Empty;
    this._exp = 0;
    this._prevExp = 0;
    this._nextExp = 0;
    this._successQuestNum = 0;
    this._subLeaderMax = 0;
    this._comment = string.Empty;
  }

  public string m_password
  {
    get
    {
      return this._password;
    }
  }

  public int m_exp
  {
    get
    {
      return this._exp;
    }
  }

  public int m_prevExp
  {
    get
    {
      return this._prevExp;
    }
  }

  public int m_nextExp
  {
    get
    {
      return this._nextExp;
    }
  }

  public int m_successQuestNum
  {
    get
    {
      return this._successQuestNum;
    }
  }

  public int m_subLeaderMax
  {
    get
    {
      return this._subLeaderMax;
    }
  }

  public string m_comment
  {
    get
    {
      return this._comment;
    }
  }

  /// <summary>
  /// Reads "password", "exp", "prevExp" and "nextExp" under matching names, "clearQuest" into
  /// _successQuestNum, "maxSubLeader" into _subLeaderMax and "comment". It then calls the base so
  /// the shared keys such as "id" and "lv" are read as well.
  /// </summary>
  public override void setData(Hashtable obj)
  {
    this._password = AScomp.toString(obj[(object) "password"]);
    this._exp = AScomp.toInt(obj[(object) "exp"]);
    this._prevExp = AScomp.toInt(obj[(object) "prevExp"]);
    this._nextExp = AScomp.toInt(obj[(object) "nextExp"]);
    this._successQuestNum = AScomp.toInt(obj[(object) "clearQuest"]);
    this._subLeaderMax = AScomp.toInt(obj[(object) "maxSubLeader"]);
    this._comment = AScomp.toString(obj[(object) "comment"]);
    base.setData(obj);
  }

  public void setName(string name)
  {
    this._teamName = name;
  }

  public void setSlogan(int id)
  {
    this._sloganType = id;
  }

  /// <summary>
  /// Type and password are stored together, so changing the accept type also replaces the stored
  /// password.
  /// </summary>
  public void setAcceptType(int type, string password)
  {
    this._acceptType = type;
    this._password = password;
  }

  public void setIntroduction(string introduction)
  {
    this._introduction = introduction;
  }

  public void setComment(string comment)
  {
    this._comment = comment;
  }

  /// <summary>
  /// Writes _level, which belongs to TeamInfoBase, together with the experience values and the
  /// cleared quest count.
  /// </summary>
  public void updateQuestInfo(int level, int exp, int prevExp, int nextExp, int successQuestNum)
  {
    this._level = level;
    this._exp = exp;
    this._prevExp = prevExp;
    this._nextExp = nextExp;
    this._successQuestNum = successQuestNum;
  }

  public void updateMemberMax(int max)
  {
    this._memberMax = max;
  }
}
