/*
 * Holds one dungeon's id, name, type and trigger id, read from XML node attributes, with the
 * numbers converted by AScomp.toInt.
 */
using pumpkin.swf;

public class AreaMapDungeonParam {

	public int	m_id;
	public string	m_name;
	public int	m_type;
	public int	m_triggerId;

	public AreaMapDungeonParam( XMLNode xml ) {
		m_id = AScomp.toInt( xml.attribute( "id" ) );
		m_name = xml.attribute( "name" );
		m_type = AScomp.toInt( xml.attribute( "type" ) );

		m_triggerId = AScomp.toInt(xml.attribute("triggerId"));
	}
}
