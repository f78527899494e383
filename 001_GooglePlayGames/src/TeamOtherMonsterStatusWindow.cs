/*
 * Shows another player's monster status using that player's equipment rather than the user's own.
 * open keeps the given list, and _getProfileEquip resolves equipment against it.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;

public class TeamOtherMonsterStatusWindow : MonsterStatusWindow
{
	List<ProfileEquip> _aEquipItem;

	public TeamOtherMonsterStatusWindow( DisplayObjectContainer parent ) : base( parent )
	{
	}

	public override void release()
	{
		_aEquipItem = null;
		base.release();
	}

	public void open( ProfileMonster profMons, List<ProfileEquip> aEquipItem, List<ProfileMonster> aProfMons = null )
	{
		_aEquipItem = aEquipItem;
		base.open( profMons, false, true, false, false, aProfMons, false, false, false );
	}
		
	/// <summary>
	/// Linear search by unique id, returning null when no list is set or nothing matches.
	/// </summary>
	protected override ProfileEquip _getProfileEquip( int uniqueId )
	{
		if( _aEquipItem == null )
		{
			return null;
		}
		foreach( ProfileEquip equip in _aEquipItem )
		{
			if( equip.m_uniqueId == uniqueId )
			{
				return equip;
			}
		}
		return null;
	}
}
