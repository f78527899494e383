/*
 * Holds field map settings: map path, level, main, battle and boss bgm ids, route and endpoint
 * names and icons, and the maximum parade length. setNetFieldInfo unpacks mapPath and basicInfo
 * and passes them to setMapPathAndBasicInfo, which fills every field; setMapPath sets only the
 * path. Every path gets the "map/bgInfo/" prefix, so "route01" becomes "map/bgInfo/route01".
 */
using System.Collections;

public class ProfileFieldInfo
{
  protected string _mapPath;
  protected int _mapLevel;
  protected int _bgmMain;
  protected int _bgmBattle;
  protected int _bgmBoss;
  protected string _routeName;
  protected string _fromName;
  protected string _fromIconFile;
  protected string _toName;
  protected string _toIconFile;
  protected int _maxParadeLength;

  public ProfileFieldInfo()
  {
  }

  public string m_mapPath
  {
    get
    {
      return this._mapPath;
    }
  }

  public int m_mapLevel
  {
    get
    {
      return this._mapLevel;
    }
  }

  public int m_bgmMain
  {
    get
    {
      return this._bgmMain;
    }
  }

  public int m_bgmBattle
  {
    get
    {
      return this._bgmBattle;
    }
  }

  public int m_bgmBoss
  {
    get
    {
      return this._bgmBoss;
    }
  }

  public string m_routeName
  {
    get
    {
      return this._routeName;
    }
  }

  public string m_fromName
  {
    get
    {
      return this._fromName;
    }
  }

  public string m_fromIconFile
  {
    get
    {
      return this._fromIconFile;
    }
  }

  public string m_toName
  {
    get
    {
      return this._toName;
    }
  }

  public string m_toIconFile
  {
    get
    {
      return this._toIconFile;
    }
  }

  public int m_maxParadeLength
  {
    get
    {
      return this._maxParadeLength;
    }
  }

  public void setMapPathAndBasicInfo(string mapPath, Hashtable basicInfo)
  {
    this._mapPath = "map/bgInfo/" + mapPath;
    this._mapLevel = AScomp.toInt(basicInfo["level"]);
    this._bgmMain = AScomp.toInt(basicInfo["bgmMain"]);
    this._bgmBattle = AScomp.toInt(basicInfo["bgmBattle"]);
    this._bgmBoss = AScomp.toInt(basicInfo["bgmBoss"]);
    this._routeName = (string) basicInfo["routeName"];
    this._fromName = (string) basicInfo["fromName"];
    this._fromIconFile = (string) basicInfo["fromIconFile"];
    this._toName = (string) basicInfo["toName"];
    this._toIconFile = (string) basicInfo["toIconFile"];
    // The key bgMaxLength feeds m_maxParadeLength.
    this._maxParadeLength = AScomp.toInt(basicInfo["bgMaxLength"]);
  }

  /// <summary>
  /// Changes only the path; all other fields keep their values.
  /// </summary>
  public void setMapPath(string mapPath)
  {
    this._mapPath = "map/bgInfo/" + mapPath;
  }

  public void setNetFieldInfo(Hashtable fieldInfo)
  {
    // Both values are cast directly, so a wrong type throws InvalidCastException. basicInfo must
    // be present, because it is indexed without a null check.
    this.setMapPathAndBasicInfo((string) fieldInfo["mapPath"], (Hashtable) fieldInfo["basicInfo"]);
  }
}
