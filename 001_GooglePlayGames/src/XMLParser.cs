using System.Collections;
using System.Xml;

/// <summary>
/// Turns XML text into the XMLNode tree the loaders read. Parse returns the document's root
/// element. Each node keeps its tag in "_name", each attribute under "@" + its name, the child
/// elements of one tag in an XMLNodeList under that tag, and the children in document order in
/// "_child" as pairs of tag and index into that tag's list.
/// </summary>
public class XMLParser
{
	public XMLParser()
	{
	}

	public XMLNode Parse( string content )
	{
		XmlDocument doc = new XmlDocument();
		// A byte order mark left by the UTF-8 decode is not part of the document.
		doc.LoadXml( content.TrimStart( '\uFEFF' ) );
		return _createNode( doc.DocumentElement );
	}

	private XMLNode _createNode( XmlElement element )
	{
		XMLNode node = new XMLNode();
		ArrayList aChild = new ArrayList();
		node["_name"] = element.Name;
		node["_child"] = aChild;

		foreach( XmlAttribute attr in element.Attributes ) {
			node["@" + attr.Name] = attr.Value;
		}

		foreach( XmlNode child in element.ChildNodes ) {
			XmlElement childElement = child as XmlElement;
			if( childElement == null ) continue;

			XMLNodeList list = node[childElement.Name] as XMLNodeList;
			if( list == null ) {
				list = new XMLNodeList();
				node[childElement.Name] = list;
			}
			aChild.Add( childElement.Name );
			aChild.Add( list.Count );
			list.Add( _createNode( childElement ) );
		}

		return node;
	}
}
