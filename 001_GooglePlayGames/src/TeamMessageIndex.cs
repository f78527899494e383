/*
 * Message position made of two unsigned halves, ordered by _high first and by _low only when _high
 * matches. A flag marks an index built without a table. The relational operators return false
 * whenever either side is flagged. getHash rebuilds the "low"/"high" table, or returns null for a
 * flagged index.
 */
using System;
using System.Collections;
using UnityEngine;

public class TeamMessageIndex
{
  private uint _low;
  private uint _high;
  private bool _bNull;

  public TeamMessageIndex(Hashtable obj = null)
  {
    if (obj != null)
    {
      this._low = AScomp.toUint(obj[(object) "low"]);
      this._high = AScomp.toUint(obj[(object) "high"]);
      this._bNull = false;
    }
    else
      this._bNull = true;
  }

  /// <summary>
  /// Anything that is not a TeamMessageIndex compares unequal; otherwise the typed overload
  /// decides.
  /// </summary>
  public override bool Equals(object obj)
  {
    if (obj == null)
      return false;
    TeamMessageIndex compTeamMessageIndex = obj as TeamMessageIndex;
    if ((object) compTeamMessageIndex == null)
      return false;
    return this.Equals(compTeamMessageIndex);
  }

  public bool Equals(TeamMessageIndex compTeamMessageIdx)
  {
    if ((object) compTeamMessageIdx == null)
      return false;
    // The int casts keep every bit, so equality matches the unsigned values.
    if ((int) this._high == (int) compTeamMessageIdx._high)
      return (int) this._low == (int) compTeamMessageIdx._low;
    return false;
  }

  /// <summary>
  /// Built from the same two values Equals compares, so equal indexes hash alike. For example, low
  /// 5 and high 2 hash the string "5 2".
  /// </summary>
  public override int GetHashCode()
  {
    return (this._low.ToString() + " " + (object) this._high).GetHashCode();
  }

  public Hashtable getHash()
  {
    if (this._bNull)
      return (Hashtable) null;
    return new Hashtable()
    {
      [(object) "low"] = (object) this._low,
      [(object) "high"] = (object) this._high
    };
  }

  public static bool operator ==(TeamMessageIndex c1, TeamMessageIndex c2)
  {
    if (c1._bNull || c2._bNull)
      return false;
    if ((int) c1._high == (int) c2._high)
      return (int) c1._low == (int) c2._low;
    return false;
  }

  public static bool operator !=(TeamMessageIndex c1, TeamMessageIndex c2)
  {
    if (c1._bNull || c2._bNull)
      return false;
    if ((int) c1._high == (int) c2._high)
      return (int) c1._low != (int) c2._low;
    return true;
  }

  public static bool operator <(TeamMessageIndex c1, TeamMessageIndex c2)
  {
    if (c1._bNull || c2._bNull)
      return false;
    // Values are compared unsigned, so values of 2^31 and above order above small
    // values.
    if (c1._high < c2._high)
      return true;
    return c1._high == c2._high && c1._low < c2._low;
  }

  /// <summary>
  /// High 1 with low 0 is greater than high 0 with low 4294967295, because _high decides before
  /// _low is looked at.
  /// </summary>
  public static bool operator >(TeamMessageIndex c1, TeamMessageIndex c2)
  {
    if (c1._bNull || c2._bNull)
      return false;
    if (c1._high > c2._high)
      return true;
    return c1._high == c2._high && c1._low > c2._low;
  }

  public static bool operator <=(TeamMessageIndex c1, TeamMessageIndex c2)
  {
    if (c1._bNull || c2._bNull)
      return false;
    if (c1._high < c2._high)
      return true;
    return c1._high == c2._high && c1._low <= c2._low;
  }

  public static bool operator >=(TeamMessageIndex c1, TeamMessageIndex c2)
  {
    if (c1._bNull || c2._bNull)
      return false;
    if (c1._high > c2._high)
      return true;
    return c1._high == c2._high && c1._low >= c2._low;
  }
}
