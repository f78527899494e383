/*
 * Stores one parsed XML element as a hash table and answers path and child queries over it. Keys
 * follow a fixed layout: "_name" holds the tag name, keys prefixed with "@" hold attribute
 * strings, each child tag name maps to an XMLNodeList of nodes, and "_child" is an ArrayList of
 * alternating tag name and list index pairs in document order. GetObject walks '>'-separated paths
 * through this layout. children and child(int) replay "_child" to keep order, while elements and
 * child(string) follow the hash table's unordered key enumeration.
 */
using System.Collections ;

public class XMLNode : Hashtable {

	public XMLNode() {}
	
	public XMLNodeList GetNodeList( string path ) {
		return GetObject( path ) as XMLNodeList;
	}
	private XMLNode GetNode( string path ) {
		return GetObject( path ) as XMLNode;
	}
	public string GetValue( string path ) {
		return GetObject( path ) as string ;
	}

	private object GetObject( string path ) {
		// After a segment that yields a list, the next segment is a numeric index: "item>1>@id"
		// takes the second item node and returns its id string, while a path that ends on a list
		// name returns the whole XMLNodeList.
		string[] l = path.Split( '>' );
		XMLNode node  = this;
		XMLNodeList nodeList = null ;
		bool nodeListFlag = false;
		
		for( int i=0; i<l.Length; i++ ) {
			if( nodeListFlag == false ) {
				object data = node[ l[i] ] ;
				if( data is XMLNodeList ) {
					nodeList = data as XMLNodeList;
					nodeListFlag = true ;
				}
				else {
					if( (i+1) != l.Length ) {
						var log = string.Empty;
						for( int j=0; j<=i; j++ ) {
							log += ">" + l[j];
						}
					}
						
					return data ;
				}
			} else {
				object data = node = nodeList[ AScomp.toInt(l[i]) ] as XMLNode ;
				nodeListFlag = false ;
			}
		}

		if( nodeListFlag == true ) {
			return nodeList ;
		}

		return node ;
	}

	/// <summary>
	/// Builds a debug dump with one tab per depth: strings are quoted with CRLF shown as \n,
	/// Hashtables (and so XMLNodes) become key =&gt; value blocks, ArrayLists are bracketed, and
	/// anything else is concatenated.
	/// </summary>
	public static string printNode( object val, int _Depth ) {
		string	ret = string.Empty;
		string	pre = string.Empty;
		for( int i=0; i<_Depth; i++ ) {
			pre += "\t";
		}
		if( val is string ) {
			val = (val as string).Replace("\r\n", "\\n");
			ret = pre + "'" + val + "'";
		} else
		if( val is Hashtable ) {
			ret = pre + "{\n";
			Hashtable ht = val as Hashtable;
			foreach (string key in ht.Keys) {
				ret += pre + "\t" + key + " => " + printNode( ht[key], _Depth + 1 ) + ",\n";
			}
			ret += pre + "}";
		} else
		if( val is ArrayList ) {
			ret = "[\n";
			ArrayList ar = val as ArrayList;
			foreach (object v in ar) {
				ret += printNode( v, _Depth + 1 ) + ",\n";
			}
			ret += pre + "]";
		} else {
			ret = pre + val;
		}
		return ret;
	}

	public XMLNodeList elements() {
		return elements(string.Empty);
	}
	// 全指定タグ
	public XMLNodeList elements( string _Key ) {
		// 現段階の構成では XMLNodeList と empty
		XMLNodeList	list = new XMLNodeList();
		
		// Collects the node lists of every key, or only of _Key when it is non-empty, in hash
		// table order.
		foreach (string key in Keys) {
			if( (this[key] is XMLNodeList) == false ) continue;
			if( _Key != string.Empty && _Key != key ) continue;
			
			foreach( XMLNode pNode in this[key] as XMLNodeList ) {
				list.Add( pNode );
			}
		}
		
		return list;
	}

	// 指定したインデックスの子
	public XMLNodeList child(int _Index) {
		// 現段階の構成では XMLNodeList と empty
		XMLNodeList	list = new XMLNodeList();
		
		// 最大
		if( (this["_child"] as ArrayList).Count <= _Index * 2 ) return list;
		
		// Child _Index uses the "_child" entries at _Index*2 and _Index*2+1; index 1, for example,
		// reads the tag name at 2 and the list position at 3, and an index past the end returns an
		// empty list.
		string    name  = (this["_child"] as ArrayList)[(_Index*2)+0] as string;
		int idx   = AScomp.toInt( (this["_child"] as ArrayList)[(_Index*2)+1] );
		
		list.Add( (this[name] as ArrayList)[idx] );
		
		return list;
	}

	// 指定文字列の子
	public XMLNodeList child(string _Name) {
		// 現段階の構成では XMLNodeList と empty
		XMLNodeList	list = new XMLNodeList();
		
		foreach (string key in Keys) {
			// The '*' name matches every key; the type-name check then skips "_name", "_child" and
			// the attribute strings.
			if( _Name != key && _Name != "*" ) continue;
			if( this[key].GetType().ToString() != "XMLNodeList"  ) continue;
			
			foreach( XMLNode pNode in this[key] as XMLNodeList ) {
				if( pNode is XMLNode ) {
					list.Add( pNode );
				}
			}
		}
		
		return list;
	}

	// 子
	public XMLNodeList children() {
		// 現段階の構成では XMLNodeList と empty
		XMLNodeList	list = new XMLNodeList();
		
		// 順番通りなので子の数だけ
		for( int i=0; i<(this["_child"] as ArrayList).Count; i+=2 ) {
			string    name  = (this["_child"] as ArrayList)[i+0] as string;
			int idx   = AScomp.toInt( (this["_child"] as ArrayList)[i+1] );
			list.Add( (this[name] as ArrayList)[idx] );
		}
		
		return list;
	}

	// ノード名
	public string localName() {
		return this["_name"] as string;
	}

	// 特定属性 @
	public string attribute( string _Name ) {		// "@" + _Name
		// @"@属性" の存在確認
		string key = "@" + _Name;
		if( ContainsKey(key) ) {
			return this[key] as string;
		}
		
		return null;
	}

	// 属性
	public XMLNodeList attributes() {
		XMLNodeList ret = new XMLNodeList();

		foreach (string key in Keys) {
			if( key.Substring(0,1) != "@" ) continue;
			
			// Each result node carries only the attribute name, under "_name"; read the values
			// with attribute().
			XMLNode pAttr = new XMLNode();
			pAttr["_name"] = key.Substring(1);
			ret.Add( pAttr );
		}

		return ret;
	}
}
