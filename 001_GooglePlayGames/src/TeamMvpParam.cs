/// <summary>
/// Holds one MVP entry read from the XML attributes id, name and description; setXmlData turns each
/// "[br]" in the description into a newline.
/// </summary>
public class TeamMvpParam
{
	private int _id;
	private string _name;
	private string _description;

	public int m_id
	{
		get {
			return _id;
		}
	}

	public string m_name
	{
		get {
			return _name;
		}
	}

	public string m_description
	{
		get {
			return _description;
		}
	}

	public void setXmlData(XMLNode mvpXml)
	{
		_id = ZnUtils.getXmlAttrInt(mvpXml["@id"]);
		_name = mvpXml["@name"] as string;
		_description = (mvpXml["@description"] as string).Replace("[br]", "\n");
	}
}
