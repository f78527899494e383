/*
 * Reads a named integer rectangle (x, y, width, height) from a rect XML element; BGParamInfo keeps
 * one per element.
 */
using pumpkin.geom;

public class BGParamRect
{
    public string m_name;
    public Rectangle m_rect;

    public BGParamRect(XMLNode xml)
    {
        m_name = xml.attribute("name");

        m_rect = new Rectangle();
        m_rect.x = AScomp.toInt(xml.attribute("x"));
        m_rect.y = AScomp.toInt(xml.attribute("y"));
        m_rect.width = AScomp.toInt(xml.attribute("width"));
        m_rect.height = AScomp.toInt(xml.attribute("height"));
    }
}
