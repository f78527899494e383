using System.Collections;
using System.IO;
using System.Xml;

/// <summary>
/// Reads XML text into an XMLNode tree: "_name" holds the tag, "@attr" each attribute, a child
/// tag's name its XMLNodeList, and "_child" the children in document order as name and index
/// pairs. Parse returns the root element.
/// </summary>
public class XMLParser
{
	public XMLNode Parse( string content )
	{
		XmlDocument doc = new XmlDocument();
		// A byte order mark left by the UTF-8 decode is not part of the document.
		doc.Load( new StringReader( content.TrimStart( '\uFEFF' ) ) );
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
