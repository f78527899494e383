//======================================================================
// @brief 全ての世界の情報をここに保持する
//======================================================================
public class WorldAreaInfo
{
	int _worldId;
	int _areaId;
	string _uniqueName;

	/// <summary>
	/// Reads world id, area id and name from the node's id, areaId and name attributes through
	/// AScomp converters; the class has no setters.
	/// </summary>
	public WorldAreaInfo(XMLNode xml)
	{
		_worldId = AScomp.toInt(xml["@id"]);
		_areaId = AScomp.toInt(xml["@areaId"]);
		_uniqueName = AScomp.toString(xml["@name"]);
	}

	public int m_worldId
	{
		get
		{
			return _worldId;
		}
	}

	public int m_areaId
	{
		get
		{
			return _areaId;
		}
	}

	public string m_uniqueName
	{
		get
		{
			return _uniqueName;
		}
	}
}
