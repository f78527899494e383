/*
 * Describes one road read from the area XML: its id and name attributes, and the base ids of its
 * "camp" children. Each base id is decoded from the camp's full place id with
 * PlaceSpec.getSpecFromId. m_aCampId returns the stored list itself, and reset clears the id and
 * list but keeps the name.
 */
using System.Collections;

public class AreaRoadProfile : ProfileBase
{
    private int _id;
    private string _name;
    private ArrayList _aCampId;

    public AreaRoadProfile()
    {
    }

    public int m_id
    {
        get
        {
            return this._id;
        }
    }

    public string m_name
    {
        get
        {
            return this._name;
        }
    }

    public ArrayList m_aCampId
    {
        get
        {
            return this._aCampId;
        }
    }

    public void setXmlProfile(XMLNode routeXml)
    {
        this._id = AScomp.toInt(routeXml.attribute("id"));
        this._name = AScomp.toString(routeXml.attribute("name"));
        this._aCampId = new ArrayList();
        foreach (XMLNode xmlNode in routeXml.elements("camp"))
        {
            PlaceSpec specFromId = PlaceSpec.getSpecFromId(AScomp.toInt(xmlNode.attribute("id")));
            // Stores the boxed int baseId, in document order, so readers must unbox entries as
            // int.
            this._aCampId.Add((object)specFromId.baseId);
        }
    }

    public override void reset()
    {
        this._id = 0;
        this._aCampId = new ArrayList();
    }
}
