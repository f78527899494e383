/*
 * Describes one route between two camps. setProfile reads the id, an optional level (default 1),
 * optional boss info, the event flag, wave count, average level and name. setCamp then finds the
 * endpoints by locating the first camp whose connections name this route id. isRoute compares
 * those endpoints in either direction, which lets AreaProfile look a route up from a camp pair.
 */
using System.Collections;

public class AreaRouteProfile : ProfileBase
{
  private int _id;
  private int _level;
  private ProfileRouteBossInfo _bossInfo;
  private int _fromId;
  private int _toId;
  private bool _bEvent;
  private string _name;

  public AreaRouteProfile()
  {
    // -1 marks endpoints not yet found. They stay -1 if setCamp finds no connection naming this
    // route.
    this._fromId = -1;
    this._toId = -1;
    this._bossInfo = null;
    this._bEvent = false;
    this._level = 1;
  }

  public int m_id
  {
    get
    {
      return this._id;
    }
  }

  public int m_needPoint
  {
    get
    {
      return 0;
    }
  }

  public int m_level
  {
    get
    {
      return this._level;
    }
  }

  public ProfileRouteBossInfo m_bossInfo
  {
    get
    {
      return this._bossInfo;
    }
  }

  public int m_fromId
  {
    get
    {
      return this._fromId;
    }
  }

  public int m_toId
  {
    get
    {
      return this._toId;
    }
  }

  public bool m_bEvent
  {
    get
    {
      return this._bEvent;
    }
  }

  public int m_waveNum { get; private set; }

  public int m_averageLv { get; private set; }

  public string m_name
  {
    get
    {
      return this._name;
    }
  }

  public override void setProfile(Hashtable objectData)
  {
    this._id = AScomp.toInt(objectData["id"]);
    // Without a level key, the constructor's level of 1 is kept.
    if (objectData.ContainsKey("level"))
      this._level = AScomp.toInt(objectData["level"]);
    // Boss info is created only when bossInfo is non-null; otherwise it is explicitly reset to
    // null.
    if (objectData["bossInfo"] != null)
    {
      this._bossInfo = new ProfileRouteBossInfo();
      this._bossInfo.setRouteBossInfo(objectData["bossInfo"] as Hashtable);
    }
    else
      this._bossInfo = null;
    this._bEvent = AScomp.toBoolean(objectData["bEvent"]);
    this.m_waveNum = AScomp.toInt(objectData["waveNum"]);
    this.m_averageLv = AScomp.toInt(objectData["averageLv"]);
    this._name = AScomp.toString(objectData["name"]);
  }

  /// <summary>
  /// Stops at the first match, scanning camps and then their connections in list order. If camps 3
  /// and 8 both list this route, camp 3 becomes the from end.
  /// </summary>
  public void setCamp(ArrayList aCamp)
  {
    foreach (AreaCampProfile areaCampProfile in aCamp)
    {
      foreach (AreaCampConnectProfile campConnectProfile in areaCampProfile.m_aConnect)
      {
        if (campConnectProfile.m_routeId == this._id)
        {
          this._fromId = areaCampProfile.m_id;
          this._toId = campConnectProfile.m_id;
          return;
        }
      }
    }
  }

  public bool isRoute(int fromId, int toId)
  {
    // Order-free comparison. With from 3 and to 8, both isRoute(3, 8) and isRoute(8, 3) return
    // true.
    if (this._fromId == fromId && this._toId == toId || this._fromId == toId && this._toId == fromId)
      return true;
    return false;
  }

  /// <summary>
  /// Clears only the id and boss info; endpoints, level, event flag and name remain.
  /// </summary>
  public override void reset()
  {
    this._id = 0;
    this._bossInfo = null;
  }
}
