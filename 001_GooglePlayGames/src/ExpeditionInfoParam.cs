/*
 * Master data for one expedition type, built from a Hashtable. setInfo reads the id, price and
 * name, works out the repeat price, and rebuilds the rank and monster lists from nested
 * ArrayLists. toConnectObject writes the id, price and name back with empty lists.
 */
using System.Collections;
using System.Collections.Generic;

// ************************************************************************ //
/// <summary>
/// 遠征情報パラメータ
/// </summary>
// ************************************************************************ //
public class ExpeditionInfoParam
{
//=========================================================================
// var
//=========================================================================

	// 探検隊のマスターデータID（ConstDefine.EXPEDITION_TYPE_*）
	public const int ID_NORMAL = ConstDefine.EXPEDITION_TYPE_NORMAL;	// ゴールドで出す探検隊
	/// <summary>
	/// The nested ID class gives two more names for the same values, so a switch over ID_NORMAL and
	/// ID.KAI cannot use both as cases.
	/// </summary>
	public const int ID_RARE = ConstDefine.EXPEDITION_TYPE_GEM;		// 魔石で出す探検隊
	public static class ID {
		public const int KAI = ID_NORMAL;
		public const int MEGUMI = ID_RARE;
	}

	/// <summary>
	/// _priceRepeat is never read from data. setInfo always sets it to ten times _price.
	/// </summary>
	private int _id;
	private int _price;
	private int _priceRepeat;
	private string _name;
	private List<ExpeditionAppearanceRank> _aRank;
	private List<ExpeditionAppearanceMonster> _aMonster;
	
//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionInfoParam()
	{
		_name = string.Empty;
		_aRank = new List<ExpeditionAppearanceRank>();
		_aMonster = new List<ExpeditionAppearanceMonster>();
	}
//-------------------------------------------------------------------------
/// <summary>
/// マスターデータID
/// </summary> 
// ---------------------------------------------------------------------
	public int m_id { get { return _id; } }

//-------------------------------------------------------------------------
/// <summary>
/// 価格
/// </summary> 
// ---------------------------------------------------------------------
	public int m_price { get { return _price; } }

//-------------------------------------------------------------------------
/// <summary>
/// リピート価格
/// </summary> 
// ---------------------------------------------------------------------
	public int m_priceRepeat { get { return _priceRepeat; } }

//-------------------------------------------------------------------------
/// <summary>
/// 名前
/// </summary> 
// ---------------------------------------------------------------------
	public string m_name { get { return _name; } }

	public List<ExpeditionAppearanceRank> m_aRank { get { return _aRank; } }

	public List<ExpeditionAppearanceMonster> m_aMonster { get { return _aMonster; } }

	public void setInfo(Hashtable obj)
	{
		_id = AScomp.toInt(obj["id"]);
		_price = AScomp.toInt(obj["price"]);
		// Example: a price of 300 gives a repeat price of 3000.
		_priceRepeat = _price * 10;
		_name = AScomp.toString(obj["name"]);
		// The lists are emptied first, so calling setInfo again replaces the entries rather than
		// adding to them.
		_aRank.Clear();
		_aMonster.Clear();
		// If the key is missing or is not an ArrayList, the list stays empty. Any element that is
		// not a Hashtable makes the foreach cast throw InvalidCastException.
		ArrayList aRank = obj["aRank"] as ArrayList;
		if (aRank != null)
		{
			foreach (Hashtable data in aRank)
			{
				ExpeditionAppearanceRank rankData = new ExpeditionAppearanceRank();
				rankData.setParam(data);
				_aRank.Add(rankData);
			}
		}
		ArrayList aMonster = obj["aMonster"] as ArrayList;
		if (aMonster != null)
		{
			foreach (Hashtable data in aMonster)
			{
				ExpeditionAppearanceMonster monsData = new ExpeditionAppearanceMonster();
				monsData.setParam(data);
				_aMonster.Add(monsData);
			}
		}
	}

	/// <summary>
	/// The result holds only id, price and name, with empty "aRank" and "aMonster" lists. Passing
	/// it back to setInfo gives an object with no ranks or monsters.
	/// </summary>
	public Hashtable toConnectObject()
	{
		Hashtable obj = new Hashtable();
		obj["id"] = _id;
		obj["price"] = _price;
		obj["name"] = _name;
		
		obj["aRank"] = new ArrayList();
		obj["aMonster"] = new ArrayList();
		
		return obj;
	}
}
