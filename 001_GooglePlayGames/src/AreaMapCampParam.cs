/*
 * Reads one camp from XML: integer id and type, the name, and the id attribute of each CampNext
 * child, kept unconverted in m_aNext.
 */
using System;
using System.Collections;

public class AreaMapCampParam
{
	public int		m_id;
	public string	m_name;
	public int 		m_type;
	public ArrayList m_aNext;	// Array[String]

	public AreaMapCampParam(XMLNode xml)
	{
		m_id = AScomp.toInt(xml.attribute("id"));
		m_name = xml.attribute("name");
		m_type = AScomp.toInt(xml.attribute("type"));
		
		m_aNext = new ArrayList();
		XMLNodeList xnlNextList = xml.elements("CampNext");
		for (int i = 0, max = xnlNextList.length() ; i < max ; ++i) {
			XMLNode xnNext = xnlNextList[i] as XMLNode;
			m_aNext.Add(xnNext.attribute("id"));
		}
	}
}
