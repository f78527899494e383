/*
 * Keeps a player's mission list, built from Hashtable records, and answers whether missions are
 * cleared. setProfile converts each record into a ProfileMissionData. It then either takes the
 * result as the whole list or merges it by id, re-sorts by id and fires the update event.
 * getUnClearedMissionFirstOrDefault walks a copy of the list, so after a setProfile it yields the
 * lowest-id uncleared mission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//==================================================
// class ProfileMission
//==================================================
public class ProfileMission
{
	List<ProfileMissionData> _aMissonData;

	/// <summary>
	/// Starts with an empty handler, so the call in setProfile never meets a null delegate, even
	/// with no subscribers.
	/// </summary>
	public event Action<ProfileMission> m_eventUpdateMissionHandler = delegate(ProfileMission mission) {};

	public ProfileMission()
	{
		_aMissonData = new List<ProfileMissionData>();
	}

	/// <summary>
	/// Returns a new list on each call, so callers can add or remove entries without touching the
	/// stored one, though the elements are the same objects.
	/// </summary>
	public List<ProfileMissionData> m_aMissionData
	{
		get { return new List<ProfileMissionData>(_aMissonData); }
	}

	public void setProfile(ArrayList aMission)
	{
		// Null or empty input leaves the data unchanged and fires no update event.
		if( aMission == null || aMission.Count <= 0 )
		{
			return;
		}

		List<ProfileMissionData> aReceived = _convertProfileMissionDataList(aMission);
		// On the first fill the received list is taken as is, duplicates included; later fills
		// merge by id.
		if( _aMissonData.Count <= 0 )
		{
			_aMissonData = aReceived;
		}
		else
		{
			_upsert(aReceived);
		}
		// Sorting uses ProfileMissionData's id comparison, which keeps the list in ascending id
		// order.
		_aMissonData.Sort();

		m_eventUpdateMissionHandler( this );
	}


	/// <summary>
	/// Updates matching missions in place and appends new ones; for example, stored ids [1,3] plus
	/// received [3,2] overwrite 3, append 2, and after the sort give [1,2,3].
	/// </summary>
	void _upsert(List<ProfileMissionData> aReceived)
	{
		foreach( ProfileMissionData received in aReceived )
		{
			bool bInsert = true;
			foreach( ProfileMissionData data in _aMissonData )
			{
				if( data.m_id == received.m_id )
				{
					data.varify(received);
					bInsert = false;
					break;
				}
			}
			if( bInsert )
			{
				_aMissonData.Add(received);
			}
		}
	}


	List<ProfileMissionData> _convertProfileMissionDataList(ArrayList aMission)
	{
		List<ProfileMissionData> aCreated = new List<ProfileMissionData>();
		// The foreach casts each element to Hashtable, so any other element type throws
		// InvalidCastException.
		foreach( Hashtable objMission in aMission )
		{
			ProfileMissionData data = new ProfileMissionData();
			data.setProfile(objMission);
			aCreated.Add(data);
		}
		return aCreated;
	}


	/**
		指定のミッションがクリアされているか判定
		@param missionId	対象のミッションID
		@return				true:指定のミッションがクリアされている　false:指定のミッションがクリアされていない
	*/
	public bool isClearMission(int missionId)
	{
		if( _aMissonData == null )
		{
			return false;
		}

		foreach( ProfileMissionData profile in _aMissonData )
		{
			if( profile.m_id == missionId && profile.m_bClear )
			{
				return true;
			}
		}
		return false;
	}

	/**
		クリアしていないミッションがあるか
		@return	true：すべてのミッションがクリアされている　false：クリアしていないミッションがある
	*/
	public bool isAllClear()
	{
		if( _aMissonData == null )
		{
			return true;
		}
		// Also true when the list is empty.
		if( _aMissonData.Where(mission => !mission.m_bClear).ToList().Count <= 0 )
		{
			return true;
		}
		return false;
	}

	/**
		未クリアのミッションを取得
		@return	nullの場合はすべてのミッションがクリアされている
	*/
	public ProfileMissionData getUnClearedMissionFirstOrDefault()
	{
		if( m_aMissionData == null )
		{
			return null;
		}
		foreach( ProfileMissionData data in m_aMissionData )
		{
			if( !data.m_bClear )
			{
				return data;
			}
		}
		return null;
	}
}


//==================================================
// class ProfileMissionData
//==================================================
public class ProfileMissionData : IComparable<ProfileMissionData>
{
	int _id; ///< ミッションID
	string _title; ///< ミッションタイトル文言
	string _help; ///< ミッション説明文言
	bool _bClear; ///< クリア判定（true:クリア false:未クリア）
	ProfileRewardItem _item; ///< 報酬アイテム

	public ProfileMissionData()
	{
	}

	int IComparable<ProfileMissionData>.CompareTo(ProfileMissionData other)
	{
		if( other == null )
		{
			return 1;
		}
		return m_id.CompareTo(other.m_id);
	}

	public int m_id
	{
		get { return _id; }
	}

	public string m_title
	{
		get { return _title; }
	}
	public string m_help
	{
		get { return _help; }
	}
	public bool m_bClear
	{
		get { return _bClear; }
	}

	public ProfileRewardItem m_item
	{
		get { return _item; }
	}

	public virtual void setProfile(Hashtable objectData)
	{
        _id = AScomp.toInt(objectData["id"]);
        _title = AScomp.toString(objectData["title"]);
        _help = AScomp.toString(objectData["help"]).Replace("[br]", "\n");
        _bClear = AScomp.toBoolean(objectData["bClear"]);
		_item = new ProfileRewardItem(objectData["item"] as Hashtable);
	}

	public void varify(ProfileMissionData data)
	{
		_id = data.m_id;
		_title = data.m_title;
		_help = data.m_help;
		_bClear = data.m_bClear;
		_item = data.m_item;
	}
}
