/*
 * Extends AreaCampListParam for a route XML node. It collects the id attribute of each "camp"
 * child as an int, in document order, and reads the node's own id attribute.
 */
using System.Collections;

public class AreaRoiuteListParam : AreaCampListParam
{
    private ArrayList _aCamp;
    private int _id;

    public AreaRoiuteListParam(XMLNode xml)
      : base(xml)
    {
        this._aCamp = new ArrayList();
        XMLNodeList xmlNodeList = xml.elements("camp");
        int count = xmlNodeList.Count;
        // The loop runs from 1 to count and reads child index - 1, so each child from 0 to count -
        // 1 is read exactly once. Zero children leave the list empty.
        for (int index = 1; index <= count; ++index)
        {
            XMLNode xmlNode = xmlNodeList.xml(index - 1);
            this._aCamp.Add((object)AScomp.toInt(xmlNode.attribute("id")));
        }
        this._id = AScomp.toInt(xml.attribute("id"));
    }

    public ArrayList m_aCamp
    {
        get
        {
            return this._aCamp;
        }
    }

    public int m_id
    {
        get
        {
            return this._id;
        }
    }
}
