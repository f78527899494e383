/*
 * Caches the player's team state on the client from server payloads. That state covers the team's
 * identity, detail, members, bulletin board, MVP data, quests, notices, new-item markers and a
 * list of players to visit. Payloads arrive as Hashtable/ArrayList values, are converted with
 * AScomp through the receive and update methods, and are read back through properties, several of
 * which return copies. Freshness is tracked with epoch seconds from ProfileSystem against
 * 30-second reload windows. Changes in join state are pushed to registered BoolCallbacks by
 * _dispatchJoinStatus, which is held back while the notify count is positive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static ZnCallback;


/*--------------------------------------------------------------------------*/
/**
 *  チーム情報プロフィールクラス
 */
public class ProfileTeamInfo : ProfileBase
{
	/// <summary>
	/// Seconds added to _lastReceivedTime before m_bReload turns true; for example, data received
	/// at 1000 becomes stale from 1031.
	/// </summary>
	private const int _TEAM_INFO_RELOAD_TIME	= 30;
	/// <summary>
	/// Same window for m_bQuestReload, measured from _questLastReceivedTime.
	/// </summary>
	private const int _TEAM_QUEST_RELOAD_TIME	= 30;


	/// <summary>
	/// The local player's leader rank, taken from their entry in the member list; -1 while unknown,
	/// and member ranks use 2 for leader and 1 for sub-leader.
	/// </summary>
	private int _teamExecutive;

	private TeamDetailInfo _teamInfo;


	/// <summary>
	/// Join state last reported to callbacks, or recorded by setTeamId; _dispatchJoinStatus fires
	/// only when m_bTeamJoined differs from it.
	/// </summary>
	private bool _bLastTeamJoined	= false;
	/// <summary>
	/// Number of setNotify(true) calls minus setNotify(false) calls; while it is above zero,
	/// join-status dispatch is suppressed.
	/// </summary>
	private int _notifyCount		= 0;
	/// <summary>
	/// -1 after a reset; m_bHasLevelUp needs a value above zero.
	/// </summary>
	private int _levelDiff;
	private List<TeamMemberInfo> _aMemberInfo;
	private int _teamLimitReleaseTime;
	/// <summary>
	/// Epoch time of the last receiveTeamInfo; -1 makes m_bReload true.
	/// </summary>
	private int _lastReceivedTime;

	private TeamOtherPlayerProfile _otherHomeIn;
	/// <summary>
	/// Inquiry ids that getGotoPlayList rotates through and removeGotoPlayInquiryId trims.
	/// </summary>
	private List<uint> _aGotoPlayInquiryId;

	/// <summary>
	/// Null until the board is first filled or reset, which is what m_bBoardReceived tests.
	/// </summary>
	private List<TeamBoardMessage> _aBoardMessage;
	private int _lastInputBoardTime;
	private int _lastBoardRequestTime;
	private int _bbsReloadTime;
	private int _bbsInputTime;
	private int _lastScrollRequestTime;

	/// <summary>
	/// Notice ids with no duplicates, as kept by addTeamNotice.
	/// </summary>
	private ArrayList _aNotice;

	private List<TeamMvpInfoDetail> _aTeamMvpInfo;
	private bool _bMvpHoner;
	private bool _bAnnouncedMvp;

	private List<int> _aTeamOwnedMvpId;
	
	private int _alterNameMyId = -1;

	private List<TeamQuestInfo> _aTeamQuestInfo;
	private int _questStartTime;
	private int _questLastReceivedTime;
	
	/// <summary>
	/// Join-status listeners; adding an existing one or removing a missing one does nothing.
	/// </summary>
	private List<ZnCallback.BoolCallback> _aJoinStatusCallback = new List<ZnCallback.BoolCallback>();


	/// <summary>
	/// Maps alter-name id (int) to display name.
	/// </summary>
	private Hashtable _oMemberAlterName;
	/// <summary>
	/// Maps member inquiry id (uint) to that member's ArrayList of MVP ids.
	/// </summary>
	private Hashtable _oMemberMvpId;
	

	//新アイテム
	private List<int> _aTeamNewIconId;
	
	//新ショップオブジェクトアイテム
	private List<int> _aTeamNewShopItemId;
	
	//新購入アイテム
	private List<int> _aTeamNewBoughtItemId;

public ProfileTeamInfo() : base()
	{
		// Running reset here leaves the notice and new-item lists empty rather than null, which
		// the getters that call Count or Contains on them rely on.
		reset();
	}

	public int m_teamExecutive
	{
		get{ return _teamExecutive; }
	}
	
	public TeamDetailInfo m_teamInfo
	{
		get{ return _teamInfo; }
	}


	public string m_teamId{ get; set; }
	public string m_teamName{ get; set; }
	
	public bool m_bTeamJoined
	{
		// Joined means a non-empty team id; reset and resetTeamInfo set it to string.Empty.
		get{ return !string.IsNullOrEmpty(m_teamId); }
	}


	public bool m_bNotify
	{
		get{ return _notifyCount > 0; }
	}
	
	
	public int m_levelDiff
	{
		get{ return _levelDiff; }
	}
	
	public bool m_bHasLevelUp
	{
		get{ return m_levelDiff > 0; }
	}
	
	
	public int m_memberNum
	{
		get{ return _aMemberInfo == null ? 0 : _aMemberInfo.Count; }
	}
	
	public bool m_bMemberMax
	{
		// Reads the maximum from the received team detail, so receiveTeamInfo must have run first.
		get{ return m_memberNum >= _teamInfo.m_memberMax;	}
	}


	public List<TeamMemberInfo> m_aMemberInfo
	{
		// The list is copied so callers cannot add or remove cached members, but the
		// TeamMemberInfo objects themselves are shared.
		get{ return _aMemberInfo == null ? null : new List<TeamMemberInfo>(_aMemberInfo); }
	}


	public int m_teamLimitReleaseTime
	{
		get{ return _teamLimitReleaseTime; }
		set{ _teamLimitReleaseTime = value; }
	}

	public bool m_isTeamJoinLimited
	{
		// Limited only while the release time lies in the future; the 0 set by reset leaves this
		// false for any positive current time.
		get{ return _teamLimitReleaseTime > ProfileSystem.getInstance().getNowEpochTime();}
	}

	public int m_lastReceivedTime
	{
		get{ return _lastReceivedTime; }
	}
	
	public bool m_bReload
	{
		// Uses a strict comparison, so once _lastReceivedTime is -1 (after reset or
		// invalidateTeamInfo) any current time above 29 reports a reload.
		get{ return ProfileSystem.getInstance().getNowEpochTime() > _lastReceivedTime + _TEAM_INFO_RELOAD_TIME; }
	}


	public TeamOtherPlayerProfile m_otherHomeIn
	{
		get{ return _otherHomeIn; }
		set{ _otherHomeIn = value; }
	}

	public List<uint> m_aGotoPlayInquiryId
	{
		get{ return _aGotoPlayInquiryId; }
		set{ _aGotoPlayInquiryId = value; }
	}


	public List<TeamBoardMessage> m_aBoardMessage
	{
		// Gives an empty list instead of null before the board is received.
		get{ return _aBoardMessage == null ? new List<TeamBoardMessage>() : new List<TeamBoardMessage>(_aBoardMessage); }
	}
	
	public int m_bbsDispCount{ get; set; }
	
	public bool m_bMaxDispCount
	{
		// Needs the board to have been received; true when the display count has reached the
		// number of stored messages.
		get{ return m_bbsDispCount >= _aBoardMessage.Count; }
	}

	public bool m_bBoardReceived
	{
		get{ return _aBoardMessage != null; }
	}

	public int m_lastInputBoardTime
	{
		get{ return _lastInputBoardTime; }
		set{ _lastInputBoardTime = value; }
	}

	public int m_lastBoardRequestTime
	{
		get{ return _lastBoardRequestTime; }
		set{ _lastBoardRequestTime = value; }
	}

	public int m_bbsReloadTime
	{
		get{ return _bbsReloadTime; }
		set{ _bbsReloadTime = value; }
	}

	public int m_bbsInputTime
	{
		get{ return _bbsInputTime; }
		set{ _bbsInputTime = value; }
	}

	public bool m_bBoardRequestTime
	{
		// True once more than one second has passed since the last scroll request; the initial -1
		// makes it true.
		get{ return ProfileSystem.getInstance().getNowEpochTime() - _lastScrollRequestTime > 1; }
	}

	public int m_lastScrollRequestTime
	{
		get{ return _lastScrollRequestTime; }
		set{ _lastScrollRequestTime = value; }
	}

	public ArrayList m_aNotice
	{
		// Clone is shallow: the list is new, but its elements are the same objects.
		get{ return _aNotice == null ? new ArrayList() : _aNotice.Clone() as ArrayList; }
		set{ _aNotice = value; }
	}

	public bool m_bHasNotice
	{
		get{ return _aNotice != null && _aNotice.Count > 0; }
	}


	public List<TeamMvpInfoDetail> m_aTeamMvpInfo
	{
		get{ return _aTeamMvpInfo; }
		set{ _aTeamMvpInfo = value; }
	}
	
	public bool m_bMvpHoner
	{
		// The honour flag counts only once MVP info exists.
		get{ return _bMvpHoner && _aTeamMvpInfo != null; }
		set{ _bMvpHoner = value; }
	}

	public bool m_bAnnouncedMvp
	{
		get{ return _bAnnouncedMvp; }
		set{ _bAnnouncedMvp = value; }
	}

	public List<int> m_aTeamOwnedMvpId
	{
		get{ return _aTeamOwnedMvpId; }
		set{ _aTeamOwnedMvpId = value; }
	}


	public List<TeamQuestInfo> m_aTeamQuestInfo
	{
		get{ return _aTeamQuestInfo == null ? new List<TeamQuestInfo>() : new List<TeamQuestInfo>(_aTeamQuestInfo); }
	}

	public int m_questStartTime
	{
		get{ return _questStartTime; }
		set{ _questStartTime = value; }
	}

	public int m_questLastReceivedTime
	{
		get{ return _questLastReceivedTime; }
		set{ _questLastReceivedTime = value; }
	}

	public bool m_bQuestReload
	{
		// After reset the received time is 0, so this is true at any current time above 30.
		get{ return ProfileSystem.getInstance().getNowEpochTime() > _questLastReceivedTime + _TEAM_QUEST_RELOAD_TIME; }
	}

	public int m_alterNameMyId
	{
		get{ return _alterNameMyId; }
	}

	public List<int> m_aTeamNewIconId
	{
		get{ return _aTeamNewIconId; }
		set{ _aTeamNewIconId = value; }
	}
	
	public List<int> m_aTeamNewShopItemId
	{
		get{ return _aTeamNewShopItemId; }
		set{ _aTeamNewShopItemId = value; }
	}
	
	public bool m_bNewShopItem
	{
		// Icon id 1 in the new-icon list also marks the shop as new; receiveTeamNewShopItem
		// removes that marker.
		get{ return _aTeamNewShopItemId.Count > 0 || isTeamNewIcon(1); }
	}

	public List<int> m_aTeamNewBoughtItemId
	{
		get{ return _aTeamNewBoughtItemId; }
		set{ _aTeamNewBoughtItemId = value; }
	}
	
	public bool m_bNewBoughtItem
	{
		// Icon id 2 plays the same role for bought items and is removed by
		// receiveTeamNewBoughtItem.
		get{ return _aTeamNewBoughtItemId.Count > 0 || isTeamNewIcon(2); }
	}

	public uint m_leaderInquiryId { get; set; }
	public ArrayList m_aSubLeaderInquiryId { get; set; }


	//パレードグレードがあるかどうか
	public bool m_bHasEventParadeGrade
	{
		get{ return m_teamEventParadeGrade != null; }
	}

	//パレードグレード情報
	public TeamEventParadeGradeInfo	m_teamEventParadeGrade{ get; private set; }




/*----------------------------------------------------------------*/
//データ受信


	//全リセット
	/*--------------------------------------------------------------------------*/
	/**
	 *  リセット
	 */
	override public void reset()
	{
		// Full reset, including board messages and notices, which resetCache leaves alone; the
		// new-item lists are recreated empty because their getters dereference them.
		m_teamId            = string.Empty;
		m_teamName          = string.Empty;
		_aBoardMessage      = null;
		_teamExecutive      = -1;
		_teamInfo           = null;
		_levelDiff          = -1;
		_aMemberInfo        = null;
		_teamLimitReleaseTime = 0;
		_lastReceivedTime   = -1;
		_lastBoardRequestTime = -1;
		_lastScrollRequestTime = -1;
		_questStartTime     = 0;
		_questLastReceivedTime = 0;
		_aTeamQuestInfo     = null;
		_aNotice            = new ArrayList();
		_aTeamMvpInfo       = null;
		_aTeamOwnedMvpId    = null;
		_oMemberAlterName   = null;
		_oMemberMvpId       = null;
		_alterNameMyId      = -1;
		_aTeamNewShopItemId = new List<int>();
		_aTeamNewBoughtItemId = new List<int>();
		_aTeamNewIconId     = new List<int>();
		m_teamEventParadeGrade = null;
	}
	
	
	//チーム情報リセット
	/*--------------------------------------------------------------------------*/
	/**
	 *  チーム情報リセット
	 */
	public void resetTeamInfo()
	{
		// Clears identity before dispatching so listeners see false, but only if they last saw
		// true and no notify hold is active.
		m_teamId   = string.Empty;
		m_teamName = string.Empty;
		
		resetCache();
		_dispatchJoinStatus();
	}
	
	
	//キャッシュリセット
	/*--------------------------------------------------------------------------*/
	/**
	 *  キャッシュリセット
	 */
	public void resetCache()
	{
		// Leaves the team id and name, board messages, notices, MVP lists, join limit and parade
		// grade untouched.
		_teamExecutive = -1;
		_teamInfo      = null;
		_levelDiff     = -1;
		_aMemberInfo   = null;
		_lastReceivedTime = -1;
		_lastBoardRequestTime = -1;
		_lastScrollRequestTime = -1;
		_questStartTime = 0;
		_questLastReceivedTime = 0;
		_aTeamQuestInfo = null;
		_oMemberAlterName = null;
		_oMemberMvpId     = null;
		_alterNameMyId    = -1;
		_aTeamNewShopItemId = new List<int>();
		_aTeamNewBoughtItemId = new List<int>();
		_aTeamNewIconId     = new List<int>();
	}
	
	//ホームプロフィールのキャッシュリセット
	/*--------------------------------------------------------------------------*/
	/**
	 *  ホームプロフィールのキャッシュリセット
	 */
	public void resetOtherHomeCache()
	{
		if(_otherHomeIn != null)
		{
			// The profile is released before the reference is dropped so its resources are freed,
			// not just forgotten.
			_otherHomeIn.release();
			_otherHomeIn = null;
		}
		_aGotoPlayInquiryId = null;
	}


	//強制チーム情報リロード
	/*--------------------------------------------------------------------------*/
	/**
	 *  強制チーム情報リロード
	 */
	public void invalidateTeamInfo()
	{
		// Setting -1 makes m_bReload true on its next read without discarding the cached data.
		_lastReceivedTime = -1;
	}


	//コールバック登録
	/*--------------------------------------------------------------------------*/
	/**
	 *  コールバック登録
	 */
	public void addJoinStatusCallback(BoolCallback callback)
	{
		//登録済みだったら中止
		if(_aJoinStatusCallback.Contains(callback)) return;
		
		_aJoinStatusCallback.Add(callback);
	}
	
	
	//コールバック登録解除
	/*--------------------------------------------------------------------------*/
	/**
	 *  コールバック登録解除
	 */
	public void removeJoinStatusCallback(BoolCallback callback)
	{
		//登録が無かったら中止
		if(!_aJoinStatusCallback.Contains(callback)) return;
		
		_aJoinStatusCallback.Remove(callback);
	}
	
	/*--------------------------------------------------------------------------*/
	/**
	 *  コールバック登録解除
	 */
	public void resetJoinStatusCallback()
	{
		_aJoinStatusCallback.Clear();
	}
	
	
	//コールバック
	/*--------------------------------------------------------------------------*/
	/**
	 *  コールバック発信
	 */
	private void _dispatchJoinStatus()
	{
		// Fires only on a change: if the last report was false and the player is now joined,
		// callbacks get true and the stored state becomes true, while a repeat call does nothing.
		if(_bLastTeamJoined == m_bTeamJoined) return;
		// While held, _bLastTeamJoined keeps its old value, so the pending change is sent by the
		// setNotify(false) that brings the count back to zero.
		if(m_bNotify) return;
		
		//コールバック登録分呼び出す
		for(int i = 0; i < _aJoinStatusCallback.Count; i++)
		{
			_aJoinStatusCallback[i](m_bTeamJoined);
		}
		
		_bLastTeamJoined = m_bTeamJoined;
	}

	
	//通知状態設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  通知状態設定
	 */
	public void setNotify(bool bNotify)
	{
		//有効か無効か
		if(bNotify)
		{
			// Each true should be matched later by one false; nested holds stack.
			_notifyCount++;
		}
		else
		{
			_notifyCount--;
		}
		
		
		// Dispatching after every change lets the last release deliver any join change that was
		// suppressed meanwhile.
		_dispatchJoinStatus();
	}


/*----------------------------------------------------------------*/
//受信


	//チームID設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  チームID設定
	 */
	public void setTeamId(string teamId)
	{
		m_teamId = teamId;

		// Marks the new state as already reported, so setting the id directly never makes a later
		// dispatch announce it.
		_bLastTeamJoined = m_bTeamJoined;
	}
	
	//チーム入団
	/*--------------------------------------------------------------------------*/
	/**
	 *  チーム入団
	 */
	public void joinTeam(string teamId, string teamName)
	{
		m_teamId   = teamId;
		m_teamName = teamName;
		
		// Listeners hear true only if their last report was false and nothing is holding
		// notifications.
		_dispatchJoinStatus();
	}

	//チーム情報設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  チーム情報設定
	 */
	public void receiveTeamInfo(Hashtable obj)
	{
		//キャッシュの日付を保存
		_lastReceivedTime = ProfileSystem.getInstance().getNowEpochTime();

		//チーム情報設定
		if(_teamInfo == null)
		{
			_teamInfo = new TeamDetailInfo();
		}
		// The TeamDetailInfo instance is reused across receives and refilled from the same hash
		// that carries the member list.
		_teamInfo.setData(obj);
		
		//メンバーリスト設定
		_setMemberList(obj["aMemberList"] as ArrayList);

		// Identity is taken from the parsed detail, so the join state follows the server data
		// rather than the arguments given to joinTeam.
		m_teamId   = _teamInfo.m_teamId;
		m_teamName = _teamInfo.m_teamName;
		
		_dispatchJoinStatus();
	}

	/*--------------------------------------------------------------------------*/
	/**
	 *  チーム情報検証
	 */
	public void verifyTeamInfo (Hashtable obj)
	{
		//ユーザー情報一致検証
		if(_teamInfo != null)
		{
			// Updates level, experience and cleared-quest values only when team detail already
			// exists; otherwise the payload is ignored.
			_teamInfo.updateQuestInfo(
				AScomp.toInt(obj["teamLevel"]),
				AScomp.toInt(obj["teamExp"]),
				AScomp.toInt(obj["teamPrevExp"]),
				AScomp.toInt(obj["teamNextExp"]),
				AScomp.toInt(obj["clearQuest"])
			);
		}
	}


	//レベル差設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  レベル差設定
	 */
	public void receieveLevelDiff(int levelDiff)
	{
		_levelDiff = levelDiff;
	}


	//レベル差初期化
	/*--------------------------------------------------------------------------*/
	/**
	 *  レベル差初期化
	 */
	public void initializeLevelDiff()
	{
		// -1 is the same "no difference" value used by reset.
		_levelDiff = -1;
	}


	//チーム未所属自分のMVP情報設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  チーム未所属自分のMVP情報設定
	 */
	public void receiveTeamMvpInfoTeamIn(Hashtable myMvpInfo)
	{
		//MVP情報生成
		_aTeamMvpInfo = new List<TeamMvpInfoDetail>();
		// Both MVP lists are replaced here, whereas receiveTeamMvpInfoDetail alone appends to
		// whatever exists.
		_aTeamOwnedMvpId = new List<int>();
		
		//MVP情報設定
		receiveTeamMvpInfoDetail(myMvpInfo["aMvpInfoDetail"] as ArrayList);
		
		//MVP所持情報
		_receiveTeamOwnedMvpId(myMvpInfo["aOwnedMvp"] as ArrayList);
		
		//結成ポップアップ出力済み
		m_bAnnouncedMvp = true;
		
		//表彰済み
		m_bMvpHoner = true;
	}


	/*--------------------------------------------------------------------------*/
	/**
	 *  チームMVP情報設定
	 */
	public void receiveTeamMvpInfoDetail(ArrayList aMvpInfoHash)
	{
		//MVP情報生成
		if(_aTeamMvpInfo == null)
		{
			// Created on first use only; later calls append, so receiving the same payload twice
			// doubles the entries.
			_aTeamMvpInfo = new List<TeamMvpInfoDetail>();
		}
		
		foreach(Hashtable obj in aMvpInfoHash)
		{
			TeamMvpInfoDetail info = new TeamMvpInfoDetail();
			info.setData(obj);
			_aTeamMvpInfo.Add(info);
		}
	}
	
	//チームMVP所持界設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  チームMVP所持界設定
	 */
	private void _receiveTeamOwnedMvpId(ArrayList aIdHash)
	{
		// Expects _aTeamOwnedMvpId to be non-null, which receiveTeamMvpInfoTeamIn arranges just
		// before calling; ids of -1 are skipped.
		foreach(object objId in aIdHash)
		{
			int mvpId = AScomp.toInt(objId);
			if(mvpId != -1)
			{
				_aTeamOwnedMvpId.Add(mvpId);
			}
		}
	}

	//新チームアイテム追加
	/*--------------------------------------------------------------------------*/
	/**
	 *  新チームアイテム追加
	 */
	public void receiveTeamNewIcon(ArrayList aTeamIconObj)
	{
		// A null payload leaves the current markers unchanged.
		if(aTeamIconObj == null) return;

		if(m_aTeamNewIconId == null)
		{
			m_aTeamNewIconId = new List<int>();
		}

		foreach(object objId in aTeamIconObj)
		{
			int newId = AScomp.toInt(objId);
			// Skips -1 and duplicates; for example, [3, -1, 3] added to an empty list leaves only
			// [3].
			if( 	newId != -1
				&&	!m_aTeamNewIconId.Contains(newId) )
			{
				m_aTeamNewIconId.Add(newId);
			}
		}
	}

	public bool isTeamNewIcon(int iconId)
	{
		return m_aTeamNewIconId.Contains(iconId);
	}

	public void removeTeamNewIcon(int iconId)
	{
		m_aTeamNewIconId.Remove(iconId);
	}



	//新ショップアイテム追加
	/*--------------------------------------------------------------------------*/
	/**
	 *  新ショップアイテム追加
	 */
	public void receiveTeamNewShopItem(ArrayList aTeamShopItemObj)
	{
		if(aTeamShopItemObj == null) return;

		// Receiving shop items replaces the generic shop marker (icon 1) with per-item markers.
		removeTeamNewIcon(1);

		foreach(object objId in aTeamShopItemObj)
		{
			int newId = AScomp.toInt(objId);
			if( 	newId != -1
				&&	!m_aTeamNewShopItemId.Contains(newId) )
			{
				m_aTeamNewShopItemId.Add(newId);
			}
		}
	}
	
	public void removeNewShopItem(List<int> aItem)
	{
		// Ids that are not present are ignored by List.Remove.
		foreach(int intVal in aItem)
		{
			m_aTeamNewShopItemId.Remove(intVal);
		}
	}

	public bool isNewShopItem(int itemId)
	{
		return m_aTeamNewShopItemId.Contains(itemId);
	}

	
	//新ガチャアイテム追加
	/*--------------------------------------------------------------------------*/
	/**
	 *  新ガチャアイテム追加
	 */
	public void receiveTeamNewBoughtItem(ArrayList aTeamBoughtItemObj)
	{
		if(aTeamBoughtItemObj == null) return;

		// Receiving bought items clears the generic bought marker (icon 2).
		removeTeamNewIcon(2);

		foreach(object objId in aTeamBoughtItemObj)
		{
			int newId = AScomp.toInt(objId);
			if( 	newId != -1
				&&	!m_aTeamNewBoughtItemId.Contains(newId) )
			{
				m_aTeamNewBoughtItemId.Add(newId);
			}
		}
	}

	public void removeNewBoughtItem(List<int> aItem)
	{
		foreach(int intVal in aItem)
		{
			m_aTeamNewBoughtItemId.Remove(intVal);
		}
	}
	
	public bool isNewBoughtItem(int itemId)
	{
		return m_aTeamNewBoughtItemId.Contains(itemId);
	}


	//メンバーリスト設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  メンバーリスト設定
	 */
	private void _setMemberList(ArrayList aMemberHash)
	{
		//メンバーリスト
		_aMemberInfo = new List<TeamMemberInfo>();
		// The list is rebuilt from scratch; a null payload would fail here after the old list has
		// already been discarded.
		foreach(Hashtable memberHash in aMemberHash)
		{
			TeamMemberInfo memberInfo = new TeamMemberInfo();
			memberInfo.setData(memberHash);
			_aMemberInfo.Add(memberInfo);
			
			//リーダー権限取得
			if(memberInfo.m_inquiryId == ProfileSystem.getInstance().m_inquiryId)
			{
				// The rank is updated only if the local player appears in the list; otherwise the
				// previous value stays.
				_teamExecutive = memberInfo.m_leaderAuth;
			}
		}
	}


	//リーダー情報取得
	/*--------------------------------------------------------------------------*/
	/**
	 *  リーダー情報取得
	 */
	public TeamMemberInfo getLeaderInfo()
	{
		if(_aMemberInfo != null)
		{
			for(int i = 0; i < _aMemberInfo.Count; i++)
			{
				// Returns the first member with rank 2, or null when none exists or no members are
				// cached.
				if(_aMemberInfo[i].m_leaderAuth == 2)return _aMemberInfo[i];
			}
		}
		
		return null;
	}


	//副リーダー人数取得
	/*--------------------------------------------------------------------------*/
	/**
	 *  副リーダー人数取得
	 */
	public int getSubLeaderNum()
	{
		int num = 0;
		
		if(_aMemberInfo != null)
		{
			for(int i = 0; i < _aMemberInfo.Count; i++)
			{
				if(_aMemberInfo[i].m_leaderAuth == 1)
				{
					num++;
				}
			}
		}
		
		return num;
	}


	//副リーダー残り設定可能人数取得
	/*--------------------------------------------------------------------------*/
	/**
	 *  副リーダー残り設定可能人数取得
	 */
	public int getSubLeaderRestNum()
	{
		// The limit comes from the team detail, so m_teamInfo must be set.
		return m_teamInfo.m_subLeaderMax - getSubLeaderNum();
	}


	//同一チームの判定
	/*--------------------------------------------------------------------------*/
	/**
	 *  同一チームの判定
	 */
	public bool isSameTeam(uint inquiryId)
	{
		bool isSame = false;
		
		if(_aMemberInfo != null)
		{
			for(int i = 0; i < _aMemberInfo.Count; i++)
			{
				if(_aMemberInfo[i].m_inquiryId == inquiryId)
				{
					isSame = true;
					break;
				}
			}
		}
		
		return isSame;
	}


	//チーム宝箱開封済み人数算出
	/*--------------------------------------------------------------------------*/
	/**
	 *  チーム宝箱開封済み人数算出
	 */
	public int getTreasureNum()
	{
		int result = 0;
		
		if(_aMemberInfo != null)
		{
			for(int i = 0; i < _aMemberInfo.Count; i++)
			{
				// Counts members whose treasure status is 1; an uncached member list gives 0.
				if(_aMemberInfo[i].m_treasureStatus == 1)
				{
					result++;
				}
			}
		}
		
		return result;
	}


	//自分自身のリーダー階級設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  自分自身のリーダー階級設定
	 */
	public void setMyLeaderAuth(int leaderAuth)
	{
		_teamExecutive = leaderAuth;
		
		// Keeps the cached rank and the player's own member entry in agreement.
		setLeaderAuth(ProfileSystem.getInstance().m_inquiryId, leaderAuth);
	}


	//リーダー階級設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  リーダー階級設定
	 */
	public void setLeaderAuth(uint inquiryId, int leaderAuth)
	{
		if(_aMemberInfo != null)
		{
			for(int i = 0; i < _aMemberInfo.Count; i++)
			{
				// Only the first member with a matching id is changed; an unknown id changes
				// nothing.
				if(_aMemberInfo[i].m_inquiryId == inquiryId)
				{
					_aMemberInfo[i].setLeaderAuth(leaderAuth);
					break;
				}
			}
		}
	}


	//メンバー脱退
	/*--------------------------------------------------------------------------*/
	/**
	 *  メンバー脱退
	 */
	public void removeMember(uint inquiryId)
	{
		if(_aMemberInfo != null)
		{
			// -1 means not found, in which case nothing is removed.
			int removeNum = -1;
			
			//削除候補探索
			for(int i = 0; i < _aMemberInfo.Count; i++)
			{
				if(_aMemberInfo[i].m_inquiryId == inquiryId)
				{
					removeNum = i;
					break;
				}
			}

			//退出
			if(removeNum != -1)
			{
				_aMemberInfo.RemoveAt(removeNum);
			}
		}
	}

	
	//掲示板情報初期化
	/*--------------------------------------------------------------------------*/
	/**
	 *  掲示板情報初期化
	 */
	public void resetBoardMessage()
	{
		_aBoardMessage = new List<TeamBoardMessage>();
	}
	
	//掲示板情報設定
	/*--------------------------------------------------------------------------*/
	/**
	 *  掲示板情報設定
	 */
	public void updateBoardMessage(Hashtable obj, int requestType)
	{
		// When bUpdate is false the whole payload, including the display count and leader ids, is
		// ignored.
		if(AScomp.toBoolean(obj["bUpdate"]))
		{
			//データ設定
			m_bbsDispCount       = AScomp.toInt(obj["dispCount"]);
			m_leaderInquiryId    = AScomp.toUint(obj["leaderInquiryId"]);
			m_aSubLeaderInquiryId = _convertToUnsignedArrayFromIntArray(obj["aSubLeaderInquiryId"] as ArrayList);
			
			//メッセージ更新
			_addBoardMessage(obj["aMessage"] as ArrayList, requestType);
			// The order is: add messages, flag deleted ones, hide deleted users' icons, then
			// recompute every message's kind against the leader ids received above.
			_deleteBoardMessage(obj["aDelete"] as ArrayList);
			_deleteUser(obj["aDeleteUser"] as ArrayList);
			
			foreach(TeamBoardMessage item in _aBoardMessage)
			{
				// Kind is reset each pass: 2 for the leader, 1 for a sub-leader and 0 otherwise,
				// so a demoted member loses the mark.
				item.m_kind = 0;
				
				//リーダー
				if(item.m_inquiryId == m_leaderInquiryId)
				{
					item.m_kind = 2;
				}
				else
				{
					//副リーダー
					foreach(uint inquiryId in m_aSubLeaderInquiryId)
					{
						if(inquiryId == item.m_inquiryId)
						{
							item.m_kind = 1;
						}
					}
				}
			}
		}
	}
	
	
	//掲示板権限取得
	/*--------------------------------------------------------------------------*/
	/**
	 *  掲示板権限取得
	 */
	private ArrayList _convertToUnsignedArrayFromIntArray(ArrayList aInteger)
	{
		// A missing list becomes empty, so getLeaderAuthInBBS and the kind loop can iterate
		// without null checks.
		if(aInteger == null) return new ArrayList();
		
		ArrayList result = new ArrayList();

		foreach(int intVal in aInteger)
		{
			result.Add(AScomp.toUint(intVal));
		}
		
		return result;
	}
	
	
	//最終掲示情報
	/*--------------------------------------------------------------------------*/
	/**
	 *  最終掲示情報
	 */
	public TeamMessageIndex getLaseMessageIndex()
	{
		// Requires the board to exist; an empty board yields an index built from null.
		if(_aBoardMessage.Count <= 0)
		{
			return new TeamMessageIndex(null);
		}
		
		TeamBoardMessage boardMessage = _aBoardMessage[_aBoardMessage.Count - 1];
		return boardMessage.m_index;
	}


	//最初の掲示情報
	/*--------------------------------------------------------------------------*/
	/**
	 *  最初の掲示情報
	 */
	public TeamMessageIndex getStartMessageIndex()
	{
		if(_aBoardMessage.Count <= 0)
		{
			return new TeamMessageIndex(null);
		}
		
		// Index 0 holds the oldest kept message, because newer ones are appended at the end.
		TeamBoardMessage boardMessage = _aBoardMessage[0];
		return boardMessage.m_index;
	}
	
	
	
	//自分の掲示板アイコン更新
	/*--------------------------------------------------------------------------*/
	/**
	 *  自分の掲示板アイコン更新
	 */
	public void updateMyBoardMessageByIconId()
	{
		if(_aBoardMessage == null || (_aBoardMessage != null && _aBoardMessage.Count == 0)) return;
		foreach(TeamBoardMessage item in _aBoardMessage)
		{
			if(item.m_inquiryId == ProfileSystem.getInstance().m_inquiryId)
			{
				// Only the local player's messages pick up their current character icon.
				item.m_iconId = ProfileSystem.m_profileUser.m_characterIconId;
			}
		}
	}


	//掲示板情報追加
	/*--------------------------------------------------------------------------*/
	/**
	 *  掲示板情報追加
	 */
	private void _addBoardMessage(ArrayList aMessage, int requestType)
	{
		if(aMessage == null) return;
		
		
		//掲示板リストが生成されていない
		if(_aBoardMessage == null)
		{
			resetBoardMessage();
		}
		
		//新着順 古いのから追加していく
		if(requestType == 0)
		{
			// Type 0 appends in received order, so the newest messages sit at the end; type 1
			// builds the new block and puts it in front of the existing messages.
			for(int i = 0; i < aMessage.Count; i++)
			{
				_aBoardMessage.Add(new TeamBoardMessage(aMessage[i] as Hashtable));
			}
		}
		//先頭に追記
		else if(requestType == 1)
		{
			//届いた分を生成
			List<TeamBoardMessage> aAddBoardMessage = new List<TeamBoardMessage>();
			for(int i = 0; i < aMessage.Count; i++)
			{
				aAddBoardMessage.Add(new TeamBoardMessage(aMessage[i] as Hashtable));
			}
			
			//入れ替えて追記
			aAddBoardMessage.AddRange(_aBoardMessage);
			_aBoardMessage = aAddBoardMessage;
		}
		
		//設定数以上なら配列前方から削除していく
		while(_aBoardMessage.Count > m_bbsDispCount)
		{
			// The list is trimmed from the front down to m_bbsDispCount; for example, 48 stored
			// plus 5 appended with a count of 50 removes the first 3, and a count of 0 empties the
			// list.
			_aBoardMessage.RemoveAt(0);
		}

		//アイコン制御
		if(!ProfileSystem.getInstance().isSystemSwitch(ProfileSystem.sSwitchLabel.SWITCH_IS_VIEW_OLD_TEAM_CHARA_ICON) )	// 掲示板のアイコンを最新のキャラアイコンに制御中
		{
			// Walks from newest to oldest, recording the first icon seen for each inquiry id and
			// copying it onto that sender's older messages; if a sender's icons go 5, 7, 9 from
			// oldest to newest, all three end up as 9.
			Hashtable hash = new Hashtable();
			for(int i = _aBoardMessage.Count - 1; i >= 0; i--)
			{
				TeamBoardMessage item = _aBoardMessage[i];
				
				//ハッシュに存在しない
				if(!hash.ContainsKey(item.m_inquiryId))
				{
					hash[item.m_inquiryId] = item.m_iconId;
				}
				else
				{
					item.m_iconId = AScomp.toInt(hash[item.m_inquiryId]);
				}
			}
		}
	}
	
	//削除
	/*--------------------------------------------------------------------------*/
	/**
	 *  削除
	 */
	private void _deleteUser(ArrayList aDeleteUser)
	{
		// Expects a non-null list; ids are converted to uint so they compare with the messages'
		// inquiry ids.
		ArrayList aInquiryId = new ArrayList();
		foreach(int intVal in aDeleteUser)
		{
			aInquiryId.Add(AScomp.toUint(intVal));
		}
		
		foreach(TeamBoardMessage boardMessage in _aBoardMessage)
		{
			//アイコンIDが-1で非表示になる
			if(AScomp.indexOf(aInquiryId, boardMessage.m_inquiryId) != -1)
			{
				// An icon id of -1 makes the message hidden while keeping it in the list.
				boardMessage.m_iconId = -1;
			}
		}
	}


	//掲示板情報削除
	/*--------------------------------------------------------------------------*/
	/**
	 *  掲示板情報削除
	 */
	private void _deleteBoardMessage(ArrayList aMessage)
	{
		if(_aBoardMessage != null)
		{
			// Only sets the delete flag on the first match for each index; removeBoardMessage does
			// the actual removal.
			for(int i = 0; i < aMessage.Count; i++)
			{
				TeamMessageIndex messageIndex = new TeamMessageIndex(aMessage[i] as Hashtable);
				
				//削除フラグON
				for(int j = 0; j < _aBoardMessage.Count; j++)
				{
					if(_aBoardMessage[j].m_index == messageIndex)
					{
						_aBoardMessage[j].m_bDelete = true;
						break;
					}
				}
			}
		}
	}

	//メンバーの権限取得
	/*--------------------------------------------------------------------------*/
	/**
	 *  メンバーの権限取得
	 */
	public int getLeaderAuthInBBS(uint ownInquiryId)
	{
		if(m_leaderInquiryId == ownInquiryId)
		{
			// Uses the leader ids stored by updateBoardMessage, returning 2 for the leader, 1 for
			// a sub-leader and 0 otherwise.
			return 2;
		}
		
		foreach(uint subLeaderInquiryId in m_aSubLeaderInquiryId)
		{
			if(subLeaderInquiryId == ownInquiryId)
			{
				return 1;
			}
		}
		
		return 0;
	}


	//削除フラグが立っているメッセージを削除
	/*--------------------------------------------------------------------------*/
	/**
	 *  削除フラグが立っているメッセージを削除
	 */
	public void removeBoardMessage()
	{
		if(_aBoardMessage != null)
		{
			// Iterating backwards keeps RemoveAt from shifting entries that have not been checked
			// yet.
			for(int i = _aBoardMessage.Count - 1; i >= 0; i--)
			{
				if(_aBoardMessage[i].m_bDelete)
				{
					_aBoardMessage.RemoveAt(i);
				}
			}
		}
	}

	//チームクエスト受信
	/*--------------------------------------------------------------------------*/
	/**
	 *  チームクエスト受信
	 */
	public void receiveTeamQuest(ArrayList aQuest)
	{
		// The timestamp drives m_bQuestReload, and the quest list is replaced rather than merged.
		_questLastReceivedTime = ProfileSystem.getInstance().getNowEpochTime();
		
		_aTeamQuestInfo = new List<TeamQuestInfo>();

		foreach(Hashtable obj in aQuest)
		{
			TeamQuestInfo questInfo = new TeamQuestInfo();
			questInfo.setData(obj);
			_aTeamQuestInfo.Add(questInfo);
		}
	}
	
	public void receiveMemberAlterName(ArrayList aAlterName)
	{
		// Replaced wholesale, so names missing from the new payload become unknown.
		_oMemberAlterName = new Hashtable();
		
		foreach(Hashtable obj in aAlterName)
		{
			_oMemberAlterName[AScomp.toInt(obj["id"])] = AScomp.toString(obj["name"]);
		}
	}
	
	public string getMemberNameFromAlterId(int alterId)
	{
		// An id of -1, an unknown id or a missing table all fall back to message 2319.
		if(alterId != -1 && _oMemberAlterName != null && _oMemberAlterName.ContainsKey(alterId))
		{
			return AScomp.toString(_oMemberAlterName[alterId]);
		}
		
		//不明なプレイヤー
		return MessageManager.getInstance().getMessage(2319);
	}
	
	public void receiveAlterNameMyId(Hashtable obj)
	{
		// A missing key keeps the previous id.
		if(obj["alterNameMyId"] == null) return;
		
		_alterNameMyId = AScomp.toInt(obj["alterNameMyId"]);
	}
	
	public void receiveMemberMvpInfo(ArrayList aMemberMvpInfo)
	{
		//チームMVPアイコンID生成
		_oMemberMvpId = new Hashtable();
		
		//MVPアイコンID設定
		foreach(Hashtable memberMvpInfo in aMemberMvpInfo)
		{
			// Keyed by uint so that getMemberMvpId's uint lookup matches the boxed key.
			_oMemberMvpId[AScomp.toUint(memberMvpInfo["inquiryId"])] = memberMvpInfo["aMvpId"] as ArrayList;
		}
	}

	//チームパレードグレード受信
	public void receiveEventParadeGrade(Hashtable eventParadeGradeHash)
	{
		// A null hash keeps the previously received grade.
		if(eventParadeGradeHash != null)
		{
			m_teamEventParadeGrade = new TeamEventParadeGradeInfo(eventParadeGradeHash);
		}
	}

	public ArrayList getMemberMvpId(uint inquiryId)
	{
		if(_oMemberMvpId != null && _oMemberMvpId.ContainsKey(inquiryId))
		{
			return _oMemberMvpId[inquiryId] as ArrayList;
		}
		
		// Unknown members get an empty list, not null.
		return new ArrayList();
	}


//*--------------------------------------------------------------------------*
//チーム通知機能

	public void addTeamNotice(ArrayList aNotice)
	{
		if(aNotice != null)
		{
			if(_aNotice == null) _aNotice = new ArrayList();
			
			foreach(int notice in aNotice)
			{
				// Duplicate notice ids are dropped, so repeated delivery has no effect.
				if(!_aNotice.Contains(notice))
				{
					_aNotice.Add(notice);
				}
			}
		}
	}


	public void resetTeamNotice()
	{
		_aNotice = new ArrayList();
	}
	

	public List<uint> getGotoPlayList(uint startId, bool bNext)
	{
		List<uint> result = new List<uint>();
		
		if(_aGotoPlayInquiryId != null)
		{
			List<uint> gotoPlayList = new List<uint>(_aGotoPlayInquiryId);
			//逆順
			if(!bNext)
			{
				gotoPlayList.Reverse();
			}
			
			//ピックアップ開始位置まで移動
			int startPos = gotoPlayList.IndexOf(startId) + 1;
			if(startPos >= gotoPlayList.Count)
			{
				// When startId is the last entry, or is absent (IndexOf gives -1, so startPos is
				// 0), the list starts from its beginning.
				startPos = 0;
			}
			
			//入れ替えて追加
			result.AddRange(gotoPlayList.GetRange(startPos, gotoPlayList.Count - startPos));
			// The wrapped part runs up to and including startId itself, so it comes last.
			if(startPos > 0) result.AddRange(gotoPlayList.GetRange(0, startPos));
		}
		
		return result;
	}
	
	public void removeGotoPlayInquiryId(ArrayList aInquiryId)
	{
		if(_aGotoPlayInquiryId != null && aInquiryId != null)
		{
			for(int i = 0; i < aInquiryId.Count; i++)
			{
				uint val = AScomp.toUint(aInquiryId[i]);
				// Entries are converted to uint first so they compare equal to the stored ids.
				_aGotoPlayInquiryId.Remove(val);
			}
		}
	}
}
