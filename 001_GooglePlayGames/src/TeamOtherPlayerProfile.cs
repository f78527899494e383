/*
 * Holds the visited player's monsters, equipment and identity, parsed by setProfile from a server
 * hashtable, plus the treasure-box status that TeamHomeMenuMain and TeamOtherHomeProcess read and
 * update.
 */
using pumpkin.display;
using System.Collections;
using System.Collections.Generic;

public class TeamOtherPlayerProfile
{
	List<ProfileMonster> _aMonsterProf;
	List<ProfileEquip> _aEquipItem;
	uint _otherInquiryId;
	string _otherName;
	int _otherLv;
	int _otherIconId;
	int _otherTitleId;
	/// <summary>
	/// Read as 0 for no box, 1 for a closed box and 2 for an opened one. setProfile leaves it
	/// unchanged, so only the property setter changes it.
	/// </summary>
	int _treasureStatus;

	public TeamOtherPlayerProfile(){
		_treasureStatus = 0;
	}

	public List<ProfileMonster> m_aMonsterProf
	{
		get
		{
			return _aMonsterProf;
		}
	}

	public List<ProfileEquip> m_aEquipItem
	{
		get
		{
			return _aEquipItem;
		}
	}

	public uint m_otherInquiryId
	{
		get
		{
			return _otherInquiryId;
		}
	}
	
	public string m_otherName
	{
		get
		{
			return _otherName;
		}
	}

	public int m_otherLv
	{
		get
		{
			return _otherLv;
		}
	}

	public int m_otherIconId
	{
		get
		{
			return _otherIconId;
		}
	}

	public int m_otherTitleId
	{
		get
		{
			return _otherTitleId;
		}
	}

	public int m_treasureStatus
	{
		get
		{
			return _treasureStatus;
		}
		set
		{
			_treasureStatus = value;
		}
	}

	/// <summary>
	/// aMonsterList must be present. A missing aEquipList just gives an empty equipment list.
	/// </summary>
	public void setProfile( Hashtable userData )
	{
		_aMonsterProf = new List<ProfileMonster>();
		ArrayList aList = userData["aMonsterList"] as ArrayList;
		foreach( Hashtable picupData in aList )
		{
			ProfileMonster profMons = new ProfileMonster();
			profMons.setProfile( picupData );
			_aMonsterProf.Add( profMons );
		}
		
		ArrayList aEquipItem = userData["aEquipList"] as ArrayList;
		_setEquipItemProfile( aEquipItem );


		_otherInquiryId	 = AScomp.toUint( userData["inquiryId"] );
		_otherName = AScomp.toString( userData["name"] );
		_otherLv = AScomp.toInt( userData["level"] );
		_otherIconId = AScomp.toInt( userData["characterIconId"] );
		_otherTitleId = AScomp.toInt( userData["titleId"] );
	}
	
	void _setEquipItemProfile( ArrayList aEquipItem )
	{
		_aEquipItem = new List<ProfileEquip>();
		if( aEquipItem != null )
		{
			foreach( Hashtable item in aEquipItem )
			{
				_addEquipProfile( item );
			}
		}
	}

	void _addEquipProfile( Hashtable equipObject )
	{
		ProfileEquip equip = new ProfileEquip();
		equip.setProfile( equipObject );
		// Another player's equipment is always marked as not new.
		equip.m_isNew = false;
		_aEquipItem.Add( equip );
	}

	public void release()
	{
		_aMonsterProf.Clear();
		_aEquipItem.Clear();
	}
}
