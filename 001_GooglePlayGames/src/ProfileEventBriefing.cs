/*
 * Combines an event and one of its levels into briefing data. The title, level, stamina, enemy
 * level, wave count, event kind, boss data, parade rule and slayer settings go to the
 * ProfileBriefing constructor. The event-specific values are copied into fields that are exposed
 * as read-only properties.
 */
using UnityEngine;
using System.Collections.Generic;

using pumpkin.events;

public class ProfileEventBriefing : ProfileBriefing
{
	// パレードの種類（m_paradeType、ConstDefine.EVENT_PARADE_TYPE_*）
	public static class PARADE_TYPE
	{
		public const int PARADE_TYPE_NORMAL = ConstDefine.EVENT_PARADE_TYPE_NORMAL;
		public const int PARADE_TYPE_NORMAL_BOSS = ConstDefine.EVENT_PARADE_TYPE_BOSS;
	}

	protected int      _eventId;		// イベントID
	protected string   _name;			// ステージ名
	protected int      _paradeType;		// イベント種類
	protected int      _startTime;		// 開催開始時間
	protected int      _endTime;		// 開催終了時間
	private   string   _partyComment;	// 味方側のコメント
	private   string   _enemyComment;	// 敵側のコメント
	private   bool     _bUseHeal;		// 当該クエストにて使用可能なのかどうか

	/// <summary>
	/// The title is profEvent.getTitle(), so it gains the grade level suffix when the event has
	/// grade data; the level's own name is kept separately in m_name.
	/// </summary>
	public ProfileEventBriefing(
		ProfileEventList profEvent       // 依頼データ
		, ProfileEventLevel profLevel     // イベントクエストデータ
		, BriefingBossData bossData       // ブリーフィング用ボスデータ
	)
		: base(
		1
		, profEvent.getTitle()
		, profLevel.m_level
		, profLevel.m_stamina
		, true
		, profLevel.m_enemyLevel
		, profLevel.m_waveNum
		, profEvent.m_eventKind
		, bossData
		, null
		, null
		, profLevel.m_paradeRule
		, profEvent.m_slayerParam
	)
	{
		_eventId        = profEvent.m_eventId;
		_name           = profLevel.m_name;
		_paradeType     = profLevel.m_type;
		_startTime      = profEvent.m_startTime;
		_endTime        = profEvent.m_endTime;
		_partyComment   = profEvent.m_partyComment;
		_enemyComment   = profEvent.m_enemyComment;
		_bUseHeal       = profLevel.m_bUseHeal;
		// Assigns the event's list object itself, not a copy, so changes made to that list later
		// show here too.
		this.m_teamEffectTextList = profEvent.m_teamEffectTextList;
	}

	#region プロパティ
	public int m_eventId
	{
		get
		{
			return _eventId;
		}
	}

	public string m_name
	{
		get
		{
			return _name;
		}
	}

	public int m_paradeType
	{
		get
		{
			return _paradeType;
		}
	}

	public int m_startTime
	{
		get
		{
			return _startTime;
		}
	}

	public int m_endTime
	{
		get
		{
			return _endTime;
		}
	}

	public string m_partyComment
	{
		get
		{
			return _partyComment;
		}
	}

	public string m_enemyComment
	{
		get
		{
			return _enemyComment;
		}
	}

	public bool m_bUseHeal
	{
		get
		{
			return _bUseHeal;
		}
	}

	public List<string> m_teamEffectTextList { get; private set; }

	#endregion

}
