/*
 * Describes one exit from the current area to a given world, area and camp, with its display name,
 * icon, title and a same-bgm flag. setProfile fills it from a hashtable, and reset returns every
 * field to 0, an empty string or false.
 */
using System.Collections;

public class AreaMoveProfile : ProfileBase
{
    private int _id;
    private int _worldId;
    private int _areaId;
    private int _campId;
    private string _areaName;
    private string _icon;
    private string _title;
    private bool _bSameBgm;

    public AreaMoveProfile()
    {
    }

    public int m_id
    {
        get
        {
            return this._id;
        }
    }

    public int m_worldId
    {
        get
        {
            return this._worldId;
        }
    }

    public int m_areaId
    {
        get
        {
            return this._areaId;
        }
    }

    public int m_campId
    {
        get
        {
            return this._campId;
        }
    }

    public string m_areaName
    {
        get
        {
            return this._areaName;
        }
    }

    public string m_icon
    {
        get
        {
            return this._icon;
        }
    }

    public string m_title
    {
        get
        {
            return this._title;
        }
    }

    public bool m_bSameBgm
    {
        get
        {
            return this._bSameBgm;
        }
    }

    public override void setProfile(Hashtable objectData)
    {
        this._id = AScomp.toInt(objectData["id"]);
        this._worldId = AScomp.toInt(objectData["worldId"]);
        this._areaId = AScomp.toInt(objectData["areaId"]);
        this._campId = AScomp.toInt(objectData["campId"]);
        // Strings are cast directly, so a missing key gives null, while a non-string value throws
        // InvalidCastException.
        this._areaName = (string)objectData["areaName"];
        this._icon = (string)objectData["icon"];
        this._title = (string)objectData["title"];
        // Unlike the other keys, bSameBgm is read through ASutil.GetHash before AScomp.toBoolean
        // turns it into the flag.
        this._bSameBgm = AScomp.toBoolean(ASutil.GetHash(objectData, "bSameBgm"));
    }

    public override void reset()
    {
        this._id = 0;
        this._worldId = 0;
        this._areaId = 0;
        this._campId = 0;
        this._areaName = string.Empty;
        this._icon = string.Empty;
        this._title = string.Empty;
        this._bSameBgm = false;
    }
}
