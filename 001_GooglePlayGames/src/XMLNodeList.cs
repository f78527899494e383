/*
 * Holds the XMLNode results of a query so that queries can chain: child and children run the same
 * call on every XMLNode entry and concatenate the results in list order, while attribute reads
 * only the first entry.
 */
using System.Collections ;

// 2次元配列
public class XMLNodeList : ArrayList {
	public XMLNode xml(int _Index) {
        // Returns null for an index at or past Count, or for an entry whose type name is not
        // XMLNode.
        if (_Index < this.Count && this[_Index].GetType().Name == "XMLNode")
        {
            return this[_Index] as XMLNode;
        }
        return null;
    }
	
	// 特定属性	@
	public string attribute( string _Name ) {
		XMLNode pNode = xml( 0 );
		if( pNode == null ) return null;
		return pNode.attribute( _Name );
	}
	
	// 同じ階層の数
	public int length() {
		return Count;
	}
	
	// 指定したインデックス	の子
    public XMLNodeList child(string _Name) {
        XMLNodeList list = new XMLNodeList();
        foreach( XMLNode pNode in this ) {		// _Indexを考慮しても意味が無い
            if( (pNode is XMLNode) == false ) continue;
            list.AddRange( pNode.child(_Name) );
        }
        return list;
    }
    /// <summary>
    /// _Index is applied inside each node, so child(0) on a list of three nodes can return three
    /// first children.
    /// </summary>
    public XMLNodeList child(int _Index) {
        XMLNodeList list = new XMLNodeList();
        foreach( XMLNode pNode in this ) {		// _Indexを考慮しても意味が無い
            if( (pNode is XMLNode) == false ) continue;
            list.AddRange( pNode.child(_Index) );
        }
        return list;
    }
	// 子
	public XMLNodeList children() {
		XMLNodeList list = new XMLNodeList();

		foreach( XMLNode pNode in this ) {		// _Indexを考慮しても意味が無い
			if( (pNode is XMLNode) == false ) continue;
			list.AddRange( pNode.children() );
		}

		return list;
	}
}
