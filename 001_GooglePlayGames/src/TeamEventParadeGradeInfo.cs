/*
 * Team-event grade info that passes its optional table unchanged to ParadeEventParadeGradeInfo.
 */
using System.Collections;

public sealed class TeamEventParadeGradeInfo : ParadeEventParadeGradeInfo
{
  public TeamEventParadeGradeInfo(Hashtable dataHash = null)
    : base(dataHash)
  {
  }
}
