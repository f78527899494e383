/// <summary>
/// Holds one zone read from an XML node: world, area and zone ids, a name, and the ids of its
/// Monster child elements. All values are read once in the constructor and exposed through
/// read-only properties.
/// </summary>
public class ZoneRecord
{
	private int _worldId;
	private int _areaId;
	private int _zoneId;
	private string _name = string.Empty;
	private System.Collections.ArrayList _aMonsId = new System.Collections.ArrayList();

	//--------------------------------------------------------------------------------
	public ZoneRecord(XMLNode xml)
	{
		_worldId = AScomp.toInt(xml.attribute("worldId"));
		_areaId = AScomp.toInt(xml.attribute("areaId"));
		_zoneId = AScomp.toInt(xml.attribute("zoneId"));
		_name = AScomp.toString(xml.attribute("name"));
		
		XMLNodeList nodes = xml.elements("Monster");
		for (int i = 0, n = nodes.Count; i < n; i++) {
			int id = AScomp.toInt((nodes[i] as XMLNode).attribute("id"));
			// Ids are stored as boxed ints, in the document order of the Monster elements.
			_aMonsId.Add(id);
		}
	}
	
	//--------------------------------------------------------------------------------
	public int m_worldId
	{
		get { return _worldId; }
	}
	
	//--------------------------------------------------------------------------------
	public int m_areaId
	{
		get { return _areaId; }
	}
	
	//--------------------------------------------------------------------------------
	public int m_zoneId
	{
		get { return _zoneId; }
	}
	
	//--------------------------------------------------------------------------------
	public string m_name
	{
		get { return _name; }
	}
	
	//--------------------------------------------------------------------------------
	public System.Collections.ArrayList m_aMonsId
	{
		// Returns the list itself, so changes made through it alter this record.
		get { return _aMonsId; }
	}
}
