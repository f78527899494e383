/*
 * Base item identity, a category and id pair held in an ItemSpec, set from a Hashtable by
 * setProfile or by subclasses. Equality compares those two numbers. The treasure-box checks match
 * the spec's m_itemId against a fixed list of four ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// アイテムのプロフィール.
/// 該当アイテムマスタの値ではなく、キャラクターの持つアイテムのプロフィールになる。
/// </summary>
public class ProfileItem
{
	// アイテム種別（ConstDefine.ITEM_CATEGORY_*）
	public enum CATEGORY
	{
		OKAKE = ConstDefine.ITEM_CATEGORY_LURE,	// おびきだしくん：売却一覧に出さない
	}

	protected	ItemSpec	_spec;
	
	////////////////////////////////////////////////////////////////////////////////
	
	public ProfileItem( int category = -1, int id = -1 )
	{
		_spec = new ItemSpec( category, id );
	}
	
	public static ArrayList	A_CATEGORY_TO_MSG_ID = new ArrayList{
			246,
			247,
			248,
			249,
			250
	};

	/// <summary>
	/// Position matters here: getTreasureBoxMcName takes the index of the matching id in this list
	/// and picks the name at the same index, so the two lists must stay in step.
	/// </summary>
	private static List<int> _A_ID_VIRTUAL_ITEM_TREASURE_BOX = new List<int>{
		589824,
		589829,
		589830,
		589831,
	};

	public int		m_category	{ get { return _spec.m_category; } }
	public int		m_id		{ get { return _spec.m_id; } }
	/// <summary>
	/// Returns a clone so callers cannot change this item's spec.
	/// </summary>
	public ItemSpec	m_spec		{ get { return _spec.clone(); } }

	////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// プロフィールから情報をセットする関数
	/// どのアイテムも基本的なプロフィールが同様なので
	/// Hashtableの扱い方を統一しようと思う
	/// </summary>
	/// <param name="itemObj">Item object.</param>
	public virtual void				setProfile( Hashtable itemObj )
	{
		_spec = new ItemSpec(	AScomp.toInt( itemObj["category"] ),
								AScomp.toInt( itemObj["id"]       ) );
	}

	/// <summary>
	/// 等しいかチェックします 
	/// アイデンティフィアがこれで入っていればOKです
	/// </summary>
	/// <returns><c>true</c>, if equal was ised, <c>false</c> otherwise.</returns>
	/// <param name="other">Other.</param>
	public virtual bool isEqual( ProfileItem other )
	{
		if( other == null )
			return false;
		
		// Only category and id are compared, so subclass fields play no part and two items match
		// when both numbers are equal.
		return ( m_category == other.m_category && m_id == other.m_id );
	}

	/// <summary>
	/// 宝箱（アイテムバック）かどうか
	/// </summary>
	/// <returns><c>true</c>, if treasure box was ised, <c>false</c> otherwise.</returns>
	public virtual bool isTreasureBox()
	{
		return _A_ID_VIRTUAL_ITEM_TREASURE_BOX.Contains( _spec.m_itemId );
	}

	public virtual string getTreasureBoxMcName()
	{
		string[] AITEM_BOX_MC_NAME = {
			"ItemboxMc",
			"treasureBoxMcCopper",
			"treasureBoxMcSilver",
			"treasureBoxMcGold",
		};
		return AITEM_BOX_MC_NAME[ _A_ID_VIRTUAL_ITEM_TREASURE_BOX.IndexOf( _spec.m_itemId ) ];
	}
}
