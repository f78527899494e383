/*
 * Owned-item record that adds a count, an expiry value and a latest-add value to the base item.
 * setProfile reads these values from server data and caps the count. clone builds a new record
 * carrying the same values.
 */
using System.Collections;

using UnityEngine;

public class ProfileItemInventory : ProfileItem
{
	// メールで届く仮想アイテムのID（ItemListId の 9 番グループ）
	public static class VIRTUAL_ITEM
	{
		public const int GOLD = ItemListId.ID_VIRTUAL_ITEM_GOLD;
		public const int MONSTER = ItemListId.ID_VIRTUAL_MONSTER_ICON;
		public const int GEM = ItemListId.ID_VIRTUAL_ITEM_GEM;
		/// <summary>
		/// COIN and FRIENDSHIP have no ItemListId entry of their own and are placed one and two ids
		/// after ID_VIRTUAL_ITEM_EVENT_PARADE_20.
		/// </summary>
		public const int COIN = ItemListId.ID_VIRTUAL_ITEM_EVENT_PARADE_20 + 1;
		public const int FRIENDSHIP = ItemListId.ID_VIRTUAL_ITEM_EVENT_PARADE_20 + 2;
	}

	protected int _num = 0;
	public int m_num {
		get { return _num; }
		set { _num = value; }
	}

	protected int _expire = -1;
	public int m_expire {
		get { return _expire; }
		set { _expire = value; }
	}

	protected int _latestAdd = 0;
	public int m_latestAdd {
		get { return _latestAdd; }
	}

	public ProfileItemInventory( int category = -1, int id = -1, int num = 0, int expire = -1, int latestAdd = 0 )
		: base( category, id )
	{
		_num = num;
		_expire = expire;
		_latestAdd = latestAdd;
	}
	
	public override void setProfile( Hashtable objectData )
	{
		base.setProfile( objectData );
		
		// The stored count never exceeds 99: a server value of 150 becomes 99, while 12 stays 12.
		_num = Mathf.Min( AScomp.toInt( objectData["num"] ), 99 );
		_expire = AScomp.toInt( objectData["expireDate"] );
		_latestAdd = AScomp.toInt( objectData["latestAdd"] );
	}

	public ProfileItemInventory clone()
	{
		// Category and id come from the base _spec, so the copy carries the same identity as well
		// as the same count, expiry and latest-add values.
		ProfileItemInventory profileItemInventory = new ProfileItemInventory( _spec.m_category, _spec.m_id, _num, _expire, _latestAdd );
		return profileItemInventory;
	}
}
