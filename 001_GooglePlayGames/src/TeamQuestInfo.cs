/*
 * Team quest progress read from a Hashtable. Counts and targets become numbers, while the
 * joined-member and MVP lists are kept as the table's ArrayList objects. isJoin and isMvp search
 * those lists for an id, and m_bClear compares the progress count with its maximum.
 */
using System.Collections;

public class TeamQuestInfo
{
  protected int _questId;
  protected string _name;
  protected int _exp;
  protected int _count;
  protected int _maxCount;
  protected int _targetId;
  protected int _targetValue;
  protected int _targetArea;
  protected int _targetRaffleId;
  protected int _targetRaffleType;
  protected ArrayList _aJoinMemberNameId;
  protected ArrayList _aMvp;
  protected string _replaceStr;

  public TeamQuestInfo()
  {
    this._questId = -1;
    this._name = string.Empty;
    this._exp = 0;
    this._count = 0;
    this._maxCount = 0;
    this._targetId = -1;
    this._targetValue = 0;
    this._targetArea = -1;
    this._targetRaffleId = -1;
    this._targetRaffleType = -1;
    this._aJoinMemberNameId = new ArrayList();
    this._aMvp = new ArrayList();
    this._replaceStr = string.Empty;
  }

  public int m_questId
  {
    get
    {
      return this._questId;
    }
  }

  public string m_name
  {
    get
    {
      return this._name;
    }
  }

  public int m_exp
  {
    get
    {
      return this._exp;
    }
  }

  public int m_count
  {
    get
    {
      return this._count;
    }
  }

  public int m_maxCount
  {
    get
    {
      return this._maxCount;
    }
  }

  public int m_targeId
  {
    get
    {
      return this._targetId;
    }
  }

  public int m_targetValue
  {
    get
    {
      return this._targetValue;
    }
  }

  public int m_targetArea
  {
    get
    {
      return this._targetArea;
    }
  }

  public int m_targetRaffleId
  {
    get
    {
      return this._targetRaffleId;
    }
  }

  public int m_targetRaffleType
  {
    get
    {
      return this._targetRaffleType;
    }
  }

  /// <summary>
  /// Returns a shallow copy, so callers can change the list without touching the stored one. m_aMvp
  /// instead returns the stored list itself.
  /// </summary>
  public ArrayList m_aJoinMemberNameId
  {
    get
    {
      if (this._aJoinMemberNameId == null)
        return (ArrayList) null;
      return this._aJoinMemberNameId.Clone() as ArrayList;
    }
  }

  public ArrayList m_aMvp
  {
    get
    {
      return this._aMvp;
    }
  }

  public string m_replaceStr
  {
    get
    {
      return this._replaceStr;
    }
  }

  /// <summary>
  /// A count of 3 of 5 gives false and 5 of 5 gives true. With the defaults of 0 and 0 it is
  /// already true.
  /// </summary>
  public bool m_bClear
  {
    get
    {
      return this._count >= this._maxCount;
    }
  }

  /// <summary>
  /// The "as ArrayList" reads leave a list null when its entry is missing or of another type, and
  /// isJoin and isMvp then return false.
  /// </summary>
  public virtual void setData(Hashtable obj)
  {
    this._questId = AScomp.toInt(obj[(object) "id"]);
    this._name = AScomp.toString(obj[(object) "name"]);
    this._exp = AScomp.toInt(obj[(object) "exp"]);
    this._count = AScomp.toInt(obj[(object) "count"]);
    this._maxCount = AScomp.toInt(obj[(object) "maxCount"]);
    this._targetId = AScomp.toInt(obj[(object) "targetId"]);
    this._targetValue = AScomp.toInt(obj[(object) "targetValue"]);
    this._targetArea = AScomp.toInt(obj[(object) "targetArea"]);
    this._targetRaffleId = AScomp.toInt(obj[(object) "targetRaffleId"]);
    this._targetRaffleType = AScomp.toInt(obj[(object) "targetRaffleType"]);
    this._aJoinMemberNameId = obj[(object) "aJoinMemberNameId"] as ArrayList;
    this._aMvp = obj[(object) "aMvp"] as ArrayList;
    this._replaceStr = AScomp.toString(obj[(object) "replaceStr"]);
  }

  /// <summary>
  /// Entries of -1 are skipped, so isJoin(-1) is false even when the list holds -1. Each element
  /// must be a boxed int, or the foreach cast throws.
  /// </summary>
  public bool isJoin(int alterId)
  {
    if (this.m_aJoinMemberNameId == null)
      return false;
    foreach (int num in this.m_aJoinMemberNameId)
    {
      if (num != -1 && num == alterId)
        return true;
    }
    return false;
  }

  /// <summary>
  /// Unlike isJoin, -1 entries are not skipped, so isMvp(-1) is true when the list holds -1.
  /// </summary>
  public bool isMvp(int alterId)
  {
    if (this.m_aMvp == null)
      return false;
    foreach (int num in this.m_aMvp)
    {
      if (num == alterId)
        return true;
    }
    return false;
  }
}
