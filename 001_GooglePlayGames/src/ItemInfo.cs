/*
 * A plain record of what an item gives: a spec, a unique id, and flags that mark a treasure box or
 * gold together with its amount.
 */
using UnityEngine;
using pumpkin;

public class ItemInfo {
	
	private ItemSpec _spec;
	private bool _bTreasure;
	private int _uniqueId;
	private bool _bGold;				//Gであることを示すフラグ
	private int _numGold;				//G数

	public ItemInfo( ItemSpec spec, int uniqueId ) {
		_spec = spec.clone();
		_uniqueId = uniqueId;
	}

	public ItemSpec m_spec {
		get {
			// Hands out a clone rather than the stored spec.
			return _spec.clone();
		}
	}

	public bool m_bTreasure {
		get {
			return _bTreasure;
		}
	}

	public int m_uniqueId {
		get {
			return _uniqueId;
		}
	}

	public bool m_bGold { get { return _bGold; } }
	public int m_numGold { get { return _numGold; } }
	
	public void setTreasure() {
		_bTreasure = true;
	}

	public void setGold( int num ) {
		_bGold = true;
		_numGold = num;
	}
}
