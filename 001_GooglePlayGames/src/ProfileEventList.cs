/*
 * Turns hashtables of event data into event profiles. ProfileEventList.setProfile reads one
 * event's fields and its optional item, monster, team, special and grade data. It then builds one
 * ProfileEventLevel for each entry of the aLevel list, and each level fills itself through its own
 * setProfile. Neither constructor reads data, so the properties hold real values only after
 * setProfile has run. The schedule checks compare the stored start and end times with
 * ProfileSystem's current epoch time, and getTitle adds a grade level suffix only when grade data
 * was present.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;

using pumpkin.events;

//*******************************************************************************
//	イベントレベルのプロファイル.
//*******************************************************************************
public class ProfileEventLevel : ProfileBase
{
	/// <summary>
	/// Read through m_type; ProfileEventBriefing copies it as its parade type.
	/// </summary>
	private int _type;
	private int _level;
	private string _name;
	private int _stamina;
	private bool _bClear;
	private int _enemyLevel;
	private int _waveNum;
	private string _enemyName;
	/// <summary>
	/// Filled from the "useLevel" key, not from a key named after the field.
	/// </summary>
	private int _needLevel;
	private bool _bUseHeal;	// ヒール/アイテムを使用可能かどうか

	/// <summary>
	/// Built by setProfile from the whole level hashtable rather than from a nested entry;
	/// ProfileEventBriefing hands it on to its base class.
	/// </summary>
	public IParadeRule m_paradeRule  { get; set; }

	//==========================================================================
	// SlayerMonsterParamを追加
	//==========================================================================
	public ISlayerMonster m_slayerParam  { get; set; }

	//========================================
	//コンストラクタ.
	//========================================
	public ProfileEventLevel()
	{
	}
	
	//==========================================================================
	//	プロパティ
	//==========================================================================

	//========================================
	//種別
	//========================================
	public int m_type {
		get {
			return this._type;
		}
	}
	//========================================
	//レベル.
	//========================================
	public int m_level
	{
		get
		{
			return _level;
		}
	}
	
	//========================================
	//名前.
	//========================================
	public string m_name {
		get {
			return this._name;
		}
	}
	//========================================
	//必要スタミナ.
	//========================================
	public int m_stamina {
		get {
			return this._stamina;
		}
	}
	//========================================
	//クリア済みか.
	//========================================
	public bool m_bClear {
		get {
			return this._bClear;
		}
	}
	//========================================
	//敵のレベル（最初に攻めてくるモンスターの平均レベル）.
	//========================================
	public int m_enemyLevel {
		get {
			return this._enemyLevel;
		}
	}
	//========================================
	//ウェーブ数(バトル回数).
	//========================================
	public int m_waveNum {
		get {
			return this._waveNum;
		}
	}
	//========================================
	//敵の名前.
	//========================================
	public string m_enemyName {
		get {
			return this._enemyName;
		}
	}
	//========================================
	//攻略に必要なプレイヤーレベル.
	//========================================
	public int m_needLevel {
		get {
			return this._needLevel;
		}
	}
	//========================================
	//ヒール/アイテムを使うことができるかどうか
	//========================================
	public bool m_bUseHeal {
		get {
			return this._bUseHeal;
		}
	}

	//***************************************************************
	//	データ設定.
	//***************************************************************
	public override void setProfile( Hashtable objectData )
	{
		// Every field goes through an AScomp converter, so what a missing key yields depends on
		// that converter. No assignment here depends on another, so their order does not matter.
		_type       = AScomp.toInt(		objectData[ "type" ] );
		_level      = AScomp.toInt(		objectData[ "level" ] );
		_name       = AScomp.toString(	objectData[ "name" ] );
		_stamina    = AScomp.toInt(		objectData[ "stamina" ] );
		_bClear     = AScomp.toBoolean(	objectData[ "bClear" ] );
		_bUseHeal	= AScomp.toBoolean(	objectData[ "bUseHeal" ] );
		_enemyLevel = AScomp.toInt(		objectData[ "enemyLevel" ] );
		_waveNum    = AScomp.toInt(		objectData[ "waveNum" ] );
		_enemyName  = AScomp.toString(	objectData[ "enemyName" ] );
		_needLevel  = AScomp.toInt(		objectData[ "useLevel" ] );

		// The parade rule and the slayer settings are both built from the same flat level
		// hashtable, so their keys sit beside the fields read above.
		m_paradeRule = ParadeRuleParam.generateFromNetData( objectData );

		//==========================================================================
		// SlayerMonsterParamを追加
		//==========================================================================
		m_slayerParam = SlayerMonsterParam.createSlayerMonster( objectData );
	}
}


//*******************************************************************************
//	イベントのプロファイル.
//*******************************************************************************
public class ProfileEventList : ProfileBase
{
	private int _eventId;		// イベントID
	private string _name;		// イベント名
	private string _image;		// 画像ファイル名
	private int _startTime;		// 開催開始時間
	private int _endTime;		// 開催終了時間
	private int _eventKind;		// イベント種別
	private bool _bPreEvent;	// 先行開催を済んでいるかどうか


	/// <summary>
	/// Null until setProfile runs. Each call replaces it with a fresh list holding one entry per
	/// aLevel element, in the order of the data.
	/// </summary>
	List<ProfileEventLevel> _aDetail;	// ステージ情報.

	private string _comment;	// コメント
	private string _partyComment;	// 味方側のコメント
	private string _enemyComment;	// 敵内容のコメント

	private ProfileItem _itemInfo;	// 配布アイテム情報.
	private ProfileMonster _mons;	// モンスター情報.

	/// <summary>
	/// Stays false unless bTeamEvent is present and non-null; a later setProfile call without that
	/// key keeps the old value.
	/// </summary>
	private bool _bTeamEvent;	// チーム編成イベントかどうか

	/// <summary>
	/// The value -1 marks a non-special event for m_bSpecialEvent. setProfile always overwrites it
	/// from spType, so this default lasts only until then.
	/// </summary>
	private int _specialType = -1;	//特殊イベントの種類

	//========================================
	//コンストラクタ.
	//========================================
	public ProfileEventList()
	{
		_eventKind = 0;
		_comment = string.Empty;

		_itemInfo = null;
		_mons = null;

		// Starts empty so that m_teamEffectTextList is non-null when the data has no
		// aTeamSkillText; ProfileEventBriefing shares this same list object.
		m_teamEffectTextList = new List<string>();
	}

	//==========================================================================
	//	プロパティ.
	//==========================================================================

	//========================================
	//イベントID.
	//========================================
	public int m_eventId
	{
		get
		{
			return _eventId;
		}
	}
	
	//========================================
	//イベント名.
	//========================================
	public string m_name
	{
		get
		{
			return _name;
		}
	}

	//========================================
	//画像名
	//========================================
	public string m_image
	{
		get
		{
			return _image;
		}
	}
	
	//========================================
	//開催開始
	//========================================
	public int m_startTime
	{
		get
		{
			return _startTime;
		}
	}
	
	//========================================
	//開催終了
	//========================================
	public int m_endTime
	{
		get
		{
			return _endTime;
		}
	}

	//========================================
	//イベントの種類.
	//========================================
	public int m_eventKind
	{
		get
		{
			return _eventKind;
		}
	}

	//========================================
	//先行開催を済んでいるかどうか
	//========================================
	public bool m_bPreEvent
	{
		get
		{
			return _bPreEvent;
		}
		set
		{
			_bPreEvent = value;
		}
	}

	//========================================
	//ステージデータリスト.
	//========================================
	public List<ProfileEventLevel> m_aDetail
	{
		get
		{
			return _aDetail;
		}
	}

	//========================================
	//概要コメント.
	//========================================
	public string m_comment
	{
		get
		{
			return _comment;
		}
	}

	//========================================
	//味方側コメント.
	//========================================
	public string m_partyComment
	{
		get
		{
			return _partyComment;
		}
	}
	
	//========================================
	//敵側コメント.
	//========================================
	public string m_enemyComment
	{
		get
		{
			return _enemyComment;
		}
	}

	//========================================
	//配布アイテム配布.
	//========================================
	public ProfileItem m_itemInfo
	{
		get
		{
			return _itemInfo;
		}
	}

	//========================================
	//モンスター情報.
	//========================================
	public ProfileMonster m_mons
	{
		get
		{
			return _mons;
		}
	}

	//========================================
    // チーム編成イベントかどうか
	//========================================
	public bool m_bTeamEvent
	{
		get
		{
			return _bTeamEvent;
		}
	}

	//========================================
	//特殊イベントかどうか
	//========================================
	public bool m_bSpecialEvent
	{
		get { return m_specialType != -1; }
	}

	public int m_specialType
	{
		get { return _specialType; }
		private set { _specialType = value; }
	}


	/// <summary>
	/// Stays null unless grade data was supplied; m_enemyLevel and getTitle both depend on that
	/// null.
	/// </summary>
	public ParadeEventParadeGradeInfo m_gradeInfo { get; private set; }

	public int m_enemyLevel
	{
		get
		{
			// The value -1 stands for no grade info, and getTitle tests for exactly this value to
			// decide whether to add the level suffix.
			if ( m_gradeInfo == null ) { return -1; }

			return m_gradeInfo.m_enemyLv;
		}
	}


	public ISlayerMonster m_slayerParam { get; private set; }

	public List<string> m_teamEffectTextList { get; private set; }

	//configから値を取得しプロパティ設定
	public override void setProfile( Hashtable objectData )
	{
		_eventId    = AScomp.toInt(   objectData[ "eventId" ] );
		// These are plain casts, unlike the AScomp calls around them. A missing key gives null,
		// but a non-string value throws InvalidCastException.
		_name       = (string)objectData[ "name"];
		_image      = (string)objectData[ "image"];
		_startTime  = AScomp.toInt( objectData[ "startTime" ] );
		_endTime    = AScomp.toInt( objectData[ "endTime" ] );

		// 詳細データ.
		_aDetail = new List<ProfileEventLevel>();

			_eventKind  = AScomp.toInt( objectData[ "eventKind" ] );
			_comment    = AScomp.toString( objectData[ "comment" ] );
			_partyComment = AScomp.toString( objectData[ "partyComment" ] );
			_enemyComment = AScomp.toString( objectData[ "enemyComment" ] );

			// 配布アイテム情報.
			_itemInfo = null;
			// The field is reset to null first and rebuilt only when the key holds a value. The
			// "as Hashtable" cast passes null to setProfile when the value is not a hashtable.
			if( objectData[ "itemInfoId" ] != null )
			{
				_itemInfo = new ProfileItem(-1, -1);
				_itemInfo.setProfile( objectData[ "itemInfoId" ] as Hashtable );
			}
			// モンスター情報.
			_mons = null;
			// Same pattern as the item info: the monster stays null unless the key holds a value.
			if( objectData[ "monster" ] != null )
			{
				_mons = new ProfileMonster();
				_mons.setProfile( objectData[ "monster" ] as Hashtable );
			}

			// aLevel must be an ArrayList of Hashtables. A missing or non-ArrayList value makes
			// the as-cast null, and foreach then throws NullReferenceException. A non-Hashtable
			// element throws InvalidCastException. For example, three entries give three levels in
			// m_aDetail, in the same order.
			foreach( Hashtable data in objectData[ "aLevel" ] as ArrayList )
			{
				ProfileEventLevel level = new ProfileEventLevel();
				level.setProfile( data );
				_aDetail.Add( level );
			}
		
		if( objectData.Contains("bTeamEvent") &&
			objectData[ "bTeamEvent" ] != null )
		{
			_bTeamEvent = AScomp.toBoolean( objectData["bTeamEvent"] );
		}

		// ToArray(typeof(string)) fails if any element is not a string. When the key is absent,
		// the list keeps its previous contents, which is the constructor's empty list on first
		// use.
		if ( objectData.ContainsKey("aTeamSkillText") && objectData["aTeamSkillText"]	!= null ) {

			this.m_teamEffectTextList = new List<string>( (string[])(objectData["aTeamSkillText"] as ArrayList).ToArray( typeof(string) ) );
		}

		this.m_specialType = AScomp.toInt( objectData["spType"] );


		// Set only when grade data is present; a later call without grade data keeps the earlier
		// grade info.
		if ( objectData["grade"] != null ) {
			this.m_gradeInfo = new ParadeEventParadeGradeInfo( objectData["grade"] as Hashtable );
		}


		//==========================================================================
		// SlayerMonsterParamを追加
		//==========================================================================
		m_slayerParam = SlayerMonsterParam.createSlayerMonster( objectData );
	}


	//========================================
	//開催前かどうか.
	//========================================
	public bool isNotStart()
	{
		// Uses <=, so at exactly the start time the event still counts as not started. With start
		// 1000 and now 1000, this returns true while getStartRestTime returns 0.
		return ( ProfileSystem.getInstance().getNowEpochTime() <= _startTime );
	}

	//========================================
	//終了しているか.
	//========================================
	public bool isEnd()
	{
		// Uses >=, so the end moment itself already counts as ended. With end 5000 and now 5000,
		// this returns true and getLimitTime returns 0.
		return ( ProfileSystem.getInstance().getNowEpochTime() >= _endTime );
	}

	//========================================
	//開催開始まで残り時間を取得.
	//========================================
	public int getStartRestTime()
	{
		// Uses the same units as getNowEpochTime and turns negative once the start has passed; for
		// example, start 1000 and now 1200 give -200.
		return _startTime - ProfileSystem.getInstance().getNowEpochTime();
	}

	//========================================
	//終了時間を取得.
	//========================================
	public int getLimitTime()
	{
		// Turns negative after the end time; for example, end 5000 and now 5100 give -100.
		return _endTime - ProfileSystem.getInstance().getNowEpochTime();
	}



	//========================================
	//イベント詳細タイトルを取得
	//========================================
	public string getTitle()
	{
		// Without grade data, the title is just the event name.
		if ( this.m_enemyLevel == -1 ) {
			return this.m_name;
		}

		// The message for key paradeGrade_lv and the enemy level as text go to Printf.printf, and
		// its result is appended to the name. For an enemy level of 35, the second argument is
		// "35".
		string[] param = { MessageManager.getInstance().getMessage( "paradeGrade_lv" ), this.m_enemyLevel.ToString() };

		return this.m_name + Printf.printf( param );
	}


	
}
