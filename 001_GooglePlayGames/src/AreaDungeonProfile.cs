/*
 * Holds one dungeon icon on the area map. setProfile decodes the hashtable id into a PlaceSpec
 * with PlaceSpec.getSpecFromId, and m_id exposes that spec's baseId. m_place returns a clone, so
 * callers cannot change the stored place. AreaProfile.findDungeonProfile matches on m_id together
 * with m_type 2.
 */
using System.Collections;

public class AreaDungeonProfile : ProfileBase
{
    private PlaceSpec _place;
    private string _iconFile;
    private string _name;
    private int _condition;
    private int _type;

    public AreaDungeonProfile()
    {
    }

    public PlaceSpec m_place
    {
        get
        {
            return this._place.clone();
        }
    }

    public int m_id
    {
        get
        {
            return this._place.baseId;
        }
    }

    public string m_iconFile
    {
        get
        {
            return this._iconFile;
        }
    }

    public string m_name
    {
        get
        {
            return this._name;
        }
    }

    public int m_condition
    {
        get
        {
            return this._condition;
        }
        set
        {
            this._condition = value;
        }
    }

    public int m_type
    {
        get
        {
            return this._type;
        }
    }

    public override void setProfile(Hashtable objectData)
    {
        this._place = PlaceSpec.getSpecFromId(AScomp.toInt(objectData["id"]));
        this._name = (string)objectData["name"];
        this._condition = AScomp.toInt(objectData["condition"]);
        this._iconFile = (string)objectData["icon"];
        this._type = AScomp.toInt(objectData["type"]);
    }

    /// <summary>
    /// Sets the place to (-1, -1, -1), so m_id becomes -1. The icon file and type are left as they
    /// were.
    /// </summary>
    public override void reset()
    {
        this._place = new PlaceSpec(-1, -1, -1);
        this._name = string.Empty;
        this._condition = 0;
    }
}
