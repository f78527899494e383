/*
 * Builds the character table from parameter/CharaWndId.xml in a lazily created single instance:
 * load() starts the resource load, and its callback parses the file. The file holds Labels, Swfs
 * and Datas groups, and each Datas entry refers to a label and an swf by id. Those ids are
 * replaced with names before the entries are stored in A_CHAR_DATA. Until the callback runs,
 * A_CHAR_DATA is an empty list and isLoaded() returns false.
 */
using System.Collections;
using System.Collections.Generic;

public class CharaWndData
{
	private static CharaWndData _instance;
	private bool _isLoaded = false;
	private CharaWndData()
	{
		A_CHAR_DATA = new ArrayList();
	}
	
	public static CharaWndData getInstance()
	{
		if( _instance == null )
		{
			_instance = new CharaWndData();
		}		
		return _instance;
	}
	
	public void load()
	{
		ResourceManager.getInstance().load( "parameter/CharaWndId.xml", delegate( ResourceManager.IResourceLoader iRsLoader )
		{
			_initialize();
		});
	}
	
	public bool isLoaded()
	{
		// Returns true only once the load callback has read the XML and filled the table.
		return _isLoaded;
	}
	
	private void _initialize()
	{
		XMLNode root = ResourceManager.getInstance().createXml( "parameter/CharaWndId.xml" );
		
		Dictionary<int, string> labelNameList = new Dictionary<int, string>();
		Dictionary<int, string> swfNameList = new Dictionary<int, string>();
		Dictionary<int, Hashtable> swfTable = new Dictionary<int, Hashtable>();
		
		XMLNodeList rootNodeList = root.elements();
		foreach( XMLNode node in rootNodeList )
		{
			string nodeName = node.localName().ToString();
			// Groups are matched by a substring of the element name, so any name containing
			// "Labels" counts. An id repeated within a group makes Dictionary.Add throw.
			if( nodeName.Contains("Labels") )
			{
				XMLNodeList elm = node.elements();
				foreach( XMLNode labelNode in elm )
				{	
					labelNameList.Add( System.Convert.ToInt32(labelNode["@id"]), System.Convert.ToString(labelNode["@name"]) );
				}
			}else if( nodeName.Contains("Swfs") )
			{
				XMLNodeList elm = node.elements();
				foreach( XMLNode swfNode in elm )
				{	
					swfNameList.Add( System.Convert.ToInt32(swfNode["@id"]), System.Convert.ToString(swfNode["@name"]) );
				}
			}else if( nodeName.Contains("Datas") )
			{
				XMLNodeList elmDatas = node.elements();
				foreach( XMLNode dataNode in elmDatas )
				{
					swfTable.Add( System.Convert.ToInt32(dataNode["@id"]), new Hashtable()
						{ 
							{ "swf", System.Convert.ToInt32(dataNode["@swf"]) }, 
							{ "label", System.Convert.ToInt32(dataNode["@label"]) }, 
							{ "voiceSeId", System.Convert.ToInt32(dataNode["@se"]) }, 
						}
					);
				}
			}
		}
		
		foreach( KeyValuePair<int, Hashtable> swfData in swfTable )
		{
			swfData.Value["label"] = labelNameList[ System.Convert.ToInt32(swfData.Value["label"]) ];
			swfData.Value["swf"] = swfNameList[ System.Convert.ToInt32(swfData.Value["swf"]) ];
		}
		
		A_CHAR_DATA = new ArrayList();
		// Entries are fetched by index 0..Count-1, so Datas ids must run from 0 with no gaps, or
		// the lookup throws.
		for( int i=0; i<swfTable.Count; i++ )
		{
			A_CHAR_DATA.Add( swfTable[i] );
		}
		_isLoaded = true;
	}
	
	public ArrayList A_CHAR_DATA
	{
		get;
		private set;
	}
}
