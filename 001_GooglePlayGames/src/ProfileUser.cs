/*
 * Holds one player's client-side profile: level and experience, currencies, stamina, position,
 * item inventory, equipment, owned monsters and assorted flags. setProfile fills it from a server
 * hashtable in a fixed order: carriage and user data, then items, equipment, equipped ids,
 * monsters and the mini map. After that, the add*, update*, verify* and set* methods patch single
 * parts. Equipment and monsters share _hEquippedId, a table of equip unique id to worn flag, which
 * setMonsterEquip, removeEquipProfile, removeMonster and removeMonsterEquip keep in step. Stamina
 * is derived from _move, _limitMove, _moveHealSec and the deadline _moveRecoverTime, through
 * controlStamina and the m_move setter.
 */
using System;
using System.Collections;
using UnityEngine;

public class ProfileUser : ProfileBase
{
	// チュートリアルミッションのID（2 ぜんかいふく、20 装備カスタマイズ、25 ランク2でLv15 は呼び出し側が番号で使う）
	public enum ClearId
	{
		ID_OPEN_PROF_STATUS = 21,	// ステータス画面を開いた
		ID_USE_SKILL_ON_OFF = 22,	// スキルの使用を切り替えた
	}

	/// <summary>
	/// Open window for one world/area pair, on the same epoch-second scale as getNowEpochTime;
	/// addPeriodWorldArea builds these and isEnableArea reads them.
	/// </summary>
	private class AreaTimeLimitInfo
	{
		private int _worldId;
		private int _areaId;
		private int _startSec;
		private int _endSec;

		public AreaTimeLimitInfo(int worldId, int areaId, int startSec, int endSec)
		{
			_worldId = worldId;
			_areaId = areaId;
			_startSec = startSec;
			_endSec = endSec;
		}

		/// <summary>
		/// Both ends are inclusive: with start 100 and end 200, the times 100 and 200 return true
		/// while 99 and 201 return false. If end is below start, no time passes.
		/// </summary>
		public bool isInTime(int timeSec)
		{
			if (timeSec < _startSec || _endSec < timeSec) {
				return false;
			}
			return true;
		}

		public int m_worldId {
			get {
				return _worldId;
			}
		}

		public int m_areaId
		{
			get {
				return _areaId;
			}
		}



	}


	/// <summary>
	/// Pairs a place id with a name. addChangeCampIcon keeps at most one entry per place id and
	/// rewrites the name through the setter.
	/// </summary>
	private class ChangeCampIconInfo
	{
		private int _placeId;
		private string _name;

		public ChangeCampIconInfo(int placeId, string name)
		{
			_placeId = placeId;
			_name = name;
		}

		public int m_placeId {
			get {
				return _placeId;
			}
		}

		public string m_name {
			get {
				return _name;
			}
			set {
				_name = value;
			}
		}

	}

	private string _name ;
	private int _level;
	private int _levelMax;
	private int _honor;
	private int _entryMax;
	private int _monsterMax;
	private int _costMax;
	private int _equipMax;
	private int _move;
	private int _limitMove;
	private int _mailBoxUnreadCount;//未読メールのカウント
	private int _gold;
	private int _age;
	private int _gem;
	private int _exp;
	private int _nextLevelExp;
	private int _prevLevelExp;
	private ProfileCarriage _carriage = null;
	private ArrayList _aItemList = new ArrayList();
	private ArrayList _aEquipItem = new ArrayList();
	/// <summary>
	/// Maps equip unique id to a bool. Unequipping stores false rather than removing the key, so
	/// readers must check the value, as getEquipped does, and not just the presence of the key.
	/// </summary>
	private Hashtable _hEquippedId = new Hashtable();
	private int _elapsedDays;
	private string _userId;
	private ArrayList _aMonsterList;
	private int _totalMonster;
	private ArrayList _aActionLog = new ArrayList();
	/// <summary>
	/// -1 means none, as m_bToolCarriage tests; the same holds for _churchCarriage.
	/// </summary>
	private int _toolCarriage;
	private int _churchCarriage;
	private PlaceSpec _placeSpec;
	private int _toBaseId;
	private ProfileBriefing _briefing;
	private int _oldBaseId;
	private int _characterIconId;
	private int _titleId;
	private bool _bNewMail = false;
	private bool _bParadeSuccess = false;
	public ArrayList _aGameSetting;
	private ArrayList _aPassenger;
	private ArrayList _aDestination;
	/// <summary>
	/// Set when m_aDestination is assigned and cleared by the next read of m_aDestination, so it
	/// flags an unread destination update.
	/// </summary>
	private bool _bUpdateDestination = false;
	private ArrayList _aGuildRankInfo;
	private ProfileTeamInfo _team = new ProfileTeamInfo();
	/// <summary>
	/// Int destinations kept sorted and without duplicates by addWingMove; zeros are filtered out
	/// only on read.
	/// </summary>
	private ArrayList _aWingMove;
	private ArrayList _aRecovery;
	private ProfileMiniMap _miniMap;
	private int _createTime;
	private ArrayList _aAreaTimeLimitInfo = new ArrayList();
	private ArrayList _aChangeCampIcon;
	private bool _bMonsterBuff = false;
	/// <summary>
	/// Epoch second at which stamina reaches _limitMove; getStaminaRestTimeAll subtracts the
	/// current time from it.
	/// </summary>
	private int _moveRecoverTime;
	/// <summary>
	/// Seconds per stamina point. It is a divisor in controlStamina and getStaminaRestTime, so it
	/// must be non-zero before either is called.
	/// </summary>
	private int _moveHealSec;
	/// <summary>
	/// True while stamina is below the cap and counting toward _moveRecoverTime; controlStamina
	/// does nothing while it is false.
	/// </summary>
	private bool _bMoveRecover;
	private uint _homeReloadTime = 0;
	private int _informationUnreadCount;
	private bool _bPlantCompletion = false;
	private bool _bNewGame = false;
	private bool _bReviveConnect = true;

	/// <summary>
	/// reset supplies the defaults. _name, _carriage, _miniMap, _aGameSetting, _aPassenger and
	/// _aGuildRankInfo stay null until setProfile or their setters run.
	/// </summary>
	public ProfileUser()
	{
		reset();
	}

	public string m_name
	{
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	public int m_level 
	{
		get {
			return _level;
		}
	}

	public int m_levelMax {
		get {
			return _levelMax;
		}
	}

	public int m_honor {
		get {
			return _honor;
		}
	}

	public int m_entryMax {
		get {
			return _entryMax;
		}
	}

	public int m_monsterMax {
		get {
			return _monsterMax;
		}
		set {
			_monsterMax = value;
		}
	}

	public int m_costMax {
		get {
			return _costMax;
		}
	}
	
	public int m_equipMax
	{
		get {
			return _equipMax;
		}
		set {
			_equipMax = value;
		}
	}

	public ProfileTeamInfo m_team {
		get {
			return _team;
		}
	}

	public int m_move
	{
		get{
			return _move;
		}
		set{
			// Must run before the assignment because _calcNextRecoveryTime reads the old _move.
			// Whichever branch it takes, the next line leaves _move equal to value.
			_calcNextRecoveryTime(value - _move);
			_move = value;
		}
	}

	public int m_limitMove
	{
		get {
			return _limitMove;
		}
	}

	public bool m_bMove {
		get {
			return _move > 0;
		}
	}

	public int m_mailBoxUnreadCount {
		get {
			return _mailBoxUnreadCount;
		}
		set {
			_mailBoxUnreadCount = value;
		}
	}

	public int m_gold 
	{
		get {
			return _gold;
		}
		set {
			// Capped only from above; negative values are stored as given.
			_gold = Mathf.Min(value, 99999999);
		}
	}
	
	public int m_age
	{
		get {
			return _age;
		}
		set {
			_age = value;
		}
	}
	
	public int m_gem
	{
		get {
			// With system switch 12 on, every read yields 0. Otherwise the cap is applied on read
			// only, so the stored _gem that useGem and addGem adjust can exceed it.
			if (ProfileSystem.getInstance().isSystemSwitch(12)) {
				return 0;
			}
			return Mathf.Min(_gem, 99999999);
		}
	}

	public void verifyGem(int gem)
	{
		_gem = gem;
	}

	public void useGem(int price)
	{
		_gem-= price;
	}

	public void addGem(int price)
	{
		_gem+= price;
	}

	public int m_exp
	{
		get {
			return _exp;
		}
		set {
			_exp = value;
		}
	}

	public int m_nextLevelExp {
		get {
			return _nextLevelExp;
		}
	}

	public int m_prevLevelExp {
		get {
			return _prevLevelExp;
		}
	}
	
	public ProfileCarriage m_carriage
	{
		get {
			return _carriage;
		}
	}
	
	public ArrayList m_aEquipItem
	{
		get {
			// ArrayList.Clone is shallow: callers get their own list, but the ProfileEquip objects
			// are shared, so edits to elements change the profile. m_aMonsterList behaves the same
			// way.
			return _aEquipItem.Clone() as ArrayList;
		}
	}

	public int m_elapsedDays {
		get {
			return _elapsedDays;
		}
	}
	
	public string m_userId {
		get {
			return _userId;
		}
	}

	public ArrayList m_aMonsterList
	{
		get {
			return _aMonsterList.Clone() as ArrayList;
		}
	}

	public int m_totalMonster {
		get {
			return _totalMonster;
		}
		set {
			_totalMonster = value;
		}
	}
	
	public ArrayList m_aPartyMonster
	{
		get {
			// Same result as getPartyMonsterAry and getFormationMonsters: monsters flagged
			// m_bCarriageParty, in list order.
			ArrayList pAryMonster = new ArrayList();
			foreach(ProfileMonster pMonster in _aMonsterList) {
				if (pMonster.m_bCarriageParty) {
					pAryMonster.Add(pMonster);
				}
			}
			return pAryMonster;
		}
	}

	private bool m_bToolCarriage {
		get {
			return _toolCarriage != -1;
		}
	}
	
	private int m_toolCarriageId {
		get {
			return _toolCarriage;
		}
	}

	private bool m_bChurchCarriage {
		get {
			return _churchCarriage != -1;
		}
	}
	
	private int m_churchCarriageId {
		get {
			return _churchCarriage;
		}
	}

	public PlaceSpec m_placeSpec
	{
		get {
			return _placeSpec;
		}
		set {
			// Stores a copy so later changes to the caller's spec do not move the player. Every
			// assignment also resets the target base to 1.
			_placeSpec = value.clone();
			_toBaseId = 1;
		}
	}
	
	public int m_worldId
	{
		get {
			return _placeSpec.world;
		}
	}

	public int m_areaId
	{
		get {
			return _placeSpec.area;
		}
	}
	
	public int m_baseId
	{
		get {
			return _placeSpec.baseId;
		}
		set {
			// Writes into _placeSpec in place, so m_worldId, m_areaId and m_baseIdCheck see the
			// change at once.
			_placeSpec.baseId = value;
		}
	}

	public int m_toBaseId
	{
		get {
			return _toBaseId;
		}
		set {
			_toBaseId = value;
		}
	}

	public ProfileBriefing m_briefing
	{
		get {
			return _briefing;
		}
		set {
			_briefing = value;
		}
	}

	public int m_oldBaseId
	{
		get {
			return _oldBaseId;
		}
		set {
			_oldBaseId = value;
		}
	}
	
	public bool m_baseIdCheck
	{
		get {
			// reset sets _oldBaseId to -1, so this reads true until a caller stores the current
			// base into m_oldBaseId.
			return m_oldBaseId != m_baseId;
		}
	}

	public ArrayList m_aActionLog {
		get {
			return _aActionLog;
		}
	}

	public int m_characterIconId
	{
		get {
			return _characterIconId;
		}
		set {
			_characterIconId = value;
		}
	}

	public int m_titleId
	{
		get {
			return _titleId;
		}
		set {
			_titleId = value;
		}
	}

	public bool m_bNewMail
	{
		get {
			return _bNewMail;
		}
		set {
			_bNewMail = value;
		}
	}

	public bool m_bParadeSuccess
	{
		get {
			return _bParadeSuccess;
		}
		set {
			_bParadeSuccess = value;
		}
	}

	public bool getGameSetting(int index)
	{
		// _aGameSetting is null until setProfile runs; index is a position in that server list.
		return AScomp.toBoolean(_aGameSetting[index]);
	}

	public ArrayList m_aPassenger
	{
		get {
			if(null == _aPassenger)
			{
				return null;
			}
			// Returns null if never assigned. Both directions copy the list, so the caller can
			// reuse or change its own list freely.
			return _aPassenger.Clone() as ArrayList; 
		}
		set {
			_aPassenger = value.Clone() as ArrayList;
		}
	}

	public ArrayList m_aDestination
	{
		get {
			// Reading clears the update flag, so check m_bUpdateDestination before reading this.
			// After reset the list is empty rather than null.
			_bUpdateDestination = false;
			if(null == _aDestination)
			{
				return null;
			}
			return _aDestination.Clone() as ArrayList; 
		}
		set {
			_aDestination = value.Clone() as ArrayList;
			_bUpdateDestination = true;
		}
	}

	public bool m_bUpdateDestination {
		get {
			return _bUpdateDestination;
		}
	}

	public ArrayList m_aGuildRankInfo
	{
		get {
			if(null == _aGuildRankInfo)
			{
				return null;
			}
			return _aGuildRankInfo.Clone() as ArrayList; 
		}
		set {
			_aGuildRankInfo = value.Clone() as ArrayList;
		}
	}

	public ArrayList m_aWingMove
	{
		get {
			// Sorts the stored list in place, then returns a new list without zero entries.
			_aWingMove.Sort();
			ArrayList aDest = new ArrayList();
			foreach (int dest in _aWingMove) {
				if(dest != 0) {
					aDest.Add (dest);
				}
			}
			return aDest; 
		}
	}

	public ArrayList m_aRecovery
	{
		get {
			ArrayList aDest = new ArrayList();
			foreach (AreaMapRecoveryInfo recInfo in _aRecovery) {
				// Entries with place id 0 are dropped from the returned copy.
				if(recInfo.m_placeId != 0) {
					aDest.Add (recInfo);
				}
			}
			return aDest; 
		}
	}

	public ProfileMiniMap m_miniMap {
		get {
			return _miniMap;
		}
	}

	public int m_createTime
	{
		get {
			return _createTime;
		}
		set {
			_createTime = value;
		}
	}

	public ArrayList m_aChangeCampIcon
	{
		get {
			return _aChangeCampIcon.Clone() as ArrayList; 
		}
	}

	public bool m_bMonsterBuff
	{
		get {
			return _bMonsterBuff;
		}
	}
	
	public int m_moveRecoverTime
	{
		get {
			return _moveRecoverTime;
		}
		set {
			_moveRecoverTime = value;
		}
	}
	
	public int m_moveHealSec
	{
		get {
			return _moveHealSec;
		}
	}
	
	public uint m_homeReloadTime
	{
		get {
			return _homeReloadTime;
		}
		set {
			_homeReloadTime = value;
		}
	}

	public int m_informationUnreadCount
	{
		get {
			return _informationUnreadCount;
		}
		set {
			_informationUnreadCount = value;
		}
	}

	public bool m_bPlantCompletion
	{
		get {
			return _bPlantCompletion;
		}
		set {
			_bPlantCompletion = value;
		}
	}

	public bool m_bNewGame
	{
		get {
			return _bNewGame;
		}
		set {
			_bNewGame = value;
		}
	}

	public bool m_bReviveConnect
	{
		get {
			return _bReviveConnect;
		}
		set {
			_bReviveConnect = value;
		}
	}


	///	<summary>
	///	プロフィール情報
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public override void setProfile(Hashtable objectData)
	{
		// The item, equipment and equipped-id setters iterate their lists directly, so those keys
		// must be present; only aMonsterList may be missing. setCarriageProfile runs first so
		// level, place and stamina are set before the lists.
		_userId = (string)objectData["userId"];
		setCarriageProfile(objectData["userData"] as Hashtable);
		setItemProfile( objectData );
		setEquipItemProfile( objectData );
		setEquippedIdProfile( objectData );
		ProfileSystem.getInstance().m_bAllMonsterRecieve = false;	// プロフィールにモンスターデータがセットされれば false
		// The monster list is emptied first, so _setMonsterProfile adds every incoming monster
		// fresh instead of merging into stale entries.
		_aMonsterList = new ArrayList();
		setMonsterProfileAll( objectData["aMonsterList"] as ArrayList );
		_totalMonster = AScomp.toInt(objectData["totalMonster"]);
		_miniMap = new ProfileMiniMap();
		_miniMap.setProfile( objectData["miniMap"] as Hashtable );
		_aGameSetting = objectData["aGameSetting"] as ArrayList;
	}

	///	<summary>
	///	プロフィール情報
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public void setCarriageProfile(Hashtable objectData)
	{
		_name = objectData["name"] != null ? (string)objectData["name"] : string.Empty;
		_level = AScomp.toInt(objectData["level"]);
		// Fixed at 999 whatever the data says.
		_levelMax = 999; //修正前の値
		_honor = AScomp.toInt(objectData["honor"]);
		_entryMax = AScomp.toInt(objectData["entryMax"]);
		_monsterMax = AScomp.toInt(objectData["monsterMax"]);
		_costMax = AScomp.toInt(objectData["cost"]);
		_move = AScomp.toInt(objectData["move"]);
		_limitMove = AScomp.toInt(objectData["limitMove"]);
		_equipMax = AScomp.toInt(objectData["equipMax"]);
		_gold = AScomp.toInt(objectData["gold"]);
		_exp = AScomp.toInt(objectData["exp"]);
		_nextLevelExp = AScomp.toInt(objectData["nextExp"]);
		_prevLevelExp = AScomp.toInt(objectData["prevExp"]);
		_toBaseId = AScomp.toInt(objectData["toBaseId"]);
		_elapsedDays = AScomp.toInt(objectData["totalDays"]);
		_characterIconId = AScomp.toInt(objectData["characterIconId"]);
		_titleId = AScomp.toInt(objectData["titleId"]);
		_createTime = AScomp.toInt(objectData["createTime"]);
		_toolCarriage = AScomp.toInt(objectData["toolCarriage"]);
		_churchCarriage = AScomp.toInt(objectData["churchCarriage"]);
		_carriage = new ProfileCarriage();
		_carriage.setProfile(objectData["carriage"] as Hashtable);
		_placeSpec = new PlaceSpec(-1,-1,-1);
		_placeSpec.world = AScomp.toInt(objectData["worldId"]);
		_placeSpec.area = AScomp.toInt(objectData["areaId"]);
		_placeSpec.baseId = AScomp.toInt(objectData["baseId"]);
		// Runs last so that _bMoveRecover is computed from the move and limitMove just loaded; it
		// reads those values again from the same table.
		verifyStamina(objectData);
		_bNewMail = false;
	}

	public void verifyUserDataMax(Hashtable objectData)
	{
		// Only the monster capacity is refreshed here.
		_monsterMax = AScomp.toInt(objectData["monsterMax"]);
	}

	public void verifyStamina(Hashtable objectData)
	{
		if (null == objectData) {
			return;
		}

		// moveRecoverTime, moveHealSec and move are optional and keep their old values when
		// absent; limitMove is always read.
		if(objectData.ContainsKey("moveRecoverTime")) {
			_moveRecoverTime = AScomp.toInt(objectData["moveRecoverTime"]);
		}
		if (objectData.ContainsKey("moveHealSec")) {
			_moveHealSec = AScomp.toInt(objectData["moveHealSec"]);
		}
		if (objectData.ContainsKey("move")) {
			_move = AScomp.toInt(objectData["move"]);
		}
		_limitMove = AScomp.toInt(objectData["limitMove"]);
		// For example, with move 30 and limit 50 recovery is on, and controlStamina will then
		// derive move from the deadline.
		_bMoveRecover = _move < _limitMove;
	} 

	public void moveArea(int worldId, int areaId, int toBaseId)
	{
		// The base id inside _placeSpec is left unchanged; the destination base is kept separately
		// in _toBaseId.
		_placeSpec.world = worldId;
		_placeSpec.area = areaId;
		_toBaseId = toBaseId;
	}


	///	<summary>
	///	アイテムリストプロフィールセット
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public void setItemProfile(Hashtable objectData)
	{
		// The list is rebuilt from empty; addItemProfile merges repeated category and id pairs
		// into one entry.
		_aItemList = new ArrayList();
		foreach( Hashtable obj in objectData["aItemList"] as ArrayList) {
			addItemProfile( obj );
		}
	}

	///	<summary>
	///	加算式のアイテムリストプロフィールセット! 1つ
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public void addItemProfile(Hashtable itemObject)
	{
		ProfileItemInventory addItem =  new ProfileItemInventory(-1, -1, 0, -1, 0);
		addItem.setProfile(itemObject);
		// Counts add up, and a negative incoming count subtracts. The result is floored at 0 but
		// the entry is kept: with 3 held and -5 incoming, the entry stays with 0. Category 11 is
		// held to 1, and there is no cap at 99 here, unlike addItem.
		foreach (ProfileItemInventory item in _aItemList) {
			if(item.m_category == addItem.m_category && addItem.m_id == item.m_id) {
				item.m_num += addItem.m_num;
				if (item.m_category == 11 && item.m_num > 1) {
					item.m_num = 1;	// キーアイテムは1つまで
				}
				if (item.m_num < 0) {
					item.m_num = 0;
				}
				return; 
			}
		}
		if (addItem.m_num < 0) {
			addItem.m_num = 0;
		}
		_aItemList.Add(addItem);
	}

	/// <summary>
	/// 単一のアイテム情報を更新
	/// </summary>
	/// <param name="itemObject">Item object.</param>
	public void setItemProfileSingle(Hashtable itemObject)
	{
		ProfileItemInventory inventory =  new ProfileItemInventory(-1, -1, 0, -1, 0);
		inventory.setProfile(itemObject);
		foreach (ProfileItemInventory item in _aItemList) {
			if(item.m_category == inventory.m_category && inventory.m_id == item.m_id) {
				// An existing entry takes the incoming count as is; only a new entry is floored at
				// 0.
				item.m_num = inventory.m_num;
				return;
			}
		}
		if (inventory.m_num < 0) {
			inventory.m_num = 0;
		}
		_aItemList.Add(inventory);
	}
	
	///	<summary>
	///	装備アイテムリストプロフィールセット
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public void setEquipItemProfile(Hashtable objectData)
	{
		_aEquipItem = new ArrayList();
		foreach( Hashtable obj in objectData["aEquipItem"] as ArrayList) {
			addEquipProfile( obj );
		}
	}
	
	///	<summary>
	///	加算式の装備アイテムリストプロフィールセット
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public void addEquipProfile(Hashtable equipObject, bool isNew = false)
	{
		ProfileEquip pEquip = new ProfileEquip();
		pEquip.setProfile(equipObject);
		// Appended without a duplicate check. The bulk load in setEquipItemProfile passes the
		// default false, so loaded equipment is not marked new.
		pEquip.m_isNew = isNew;
		_aEquipItem.Add(pEquip);
	}

	///	<summary>
	/// 特定の装備アイテム情報更新
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public void updateEquipProfile(Hashtable itemObject, bool isNew = true)
	{
		ProfileEquip pEquip = new ProfileEquip();
		pEquip.setProfile(itemObject);
		// Updates the first entry with the same unique id in place; if none matches, nothing is
		// added. The monster wearing it is then refreshed with the same id.
		foreach(ProfileEquip pEquipData in _aEquipItem) {
			if (pEquipData.m_uniqueId != pEquip.m_uniqueId) {
				continue;
			}
			pEquipData.updateProfile(pEquip);
			pEquipData.m_isNew = isNew;
			break;
		}
		ProfileMonster pMonster = equipMountCheck(pEquip.m_uniqueId);
		if (pMonster != null) {
			pMonster.updateEquip(pEquip.m_uniqueId);
		}
	}

	/// <summary>
	/// 装備IDで特定の装備アイテムを削除する
	/// </summary>
	/// <param name="iUniqueID">装備ユニークID.</param>
	public void removeEquipProfile(int UniqueId)
	{
		for (int i = 0; i < _aEquipItem.Count; i++) {
			ProfileEquip pEquipData =  _aEquipItem[i] as ProfileEquip;
			if (pEquipData.m_uniqueId != UniqueId) {
				continue;
			}
			// Only the first match is removed and its worn flag set false. A monster's
			// m_equipUniqueId is not cleared here; removeMonsterEquip does that.
			_aEquipItem.RemoveAt(i);
			setEquippedId(UniqueId, false);
			break;
		}

	}

	public int getEquipItemNum(int category, int id)
	{
		int num = 0;
		// Counts copies of one master equipment, matched by category and id, across all owned
		// equipment.
		for (int i = 0; i < _aEquipItem.Count; i++) {
			ProfileEquip pEquipData =  _aEquipItem[i] as ProfileEquip;
			if (pEquipData.m_equip.m_category == category && pEquipData.m_equip.m_id == id) {
				num++;
			}
			
		}
		return num;
	}

	/// <summary>
	/// シンセサイズ可能な装備があればtrue
	/// </summary>
	/// <returns><c>true</c>, if synthesis was equiped, <c>false</c> otherwise.</returns>
	public bool equipSynthesis()
	{
		// Tests every ordered pair of distinct entries, so both directions are tried. With fewer
		// than two entries it returns false.
		for (int i = 0; i < _aEquipItem.Count; i++) {
			ProfileEquip pEquip1 =  _aEquipItem[i] as ProfileEquip;
			for (int j = 0; j < _aEquipItem.Count; j++) {
				if (i == j) {
					continue;
				}
				ProfileEquip pEquip2 =  _aEquipItem[j] as ProfileEquip;
				if (pEquip1.m_equip.testSyntheEquip(pEquip2.m_equip.m_id) == true) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// シンセサイズ削除可能な装備があればtrue
	/// </summary>
	/// <returns><c>true</c>, if synthesis delete was equiped, <c>false</c> otherwise.</returns>
	public bool equipSynthesisDelete()
	{
		bool flag = false;
		for (int i = 0; i < _aEquipItem.Count; i++) {
			ProfileEquip pEquip1 =  _aEquipItem[i] as ProfileEquip;
			// True as soon as any equipment has a plus value above 0.
			if (pEquip1.m_plus > 0) {
				flag = true;
				break;
			}
		}
		return flag;
	}

	/// <summary>
	/// 指定のUNIQUE IDの装備が誰かに装備されていないかチェックして、装備されているならモンスターインスタンスを返却
	/// </summary>
	public ProfileMonster equipMountCheck(int uniqueId)
	{
		ProfileMonster mounteMonster = null;
		// Returns the first monster whose m_equipUniqueId matches, or null when nobody wears it.
		foreach(ProfileMonster pMons in _aMonsterList) {
			if (pMons.m_equipUniqueId == uniqueId) {
				mounteMonster = pMons;
				break;
			}
		}
		return mounteMonster;
	}

	/// <summary>
	/// モンスターが所持している指定のユニークの装備を解除する
	/// </summary>
	public void removeMonsterEquip(int equipUniqueId)
	{
		foreach(ProfileMonster pMons in _aMonsterList) {
			if (pMons.m_equipUniqueId == equipUniqueId) {
				// -1 is the no-equipment id, the same value setMonsterEquip treats as unequipping.
				pMons.updateEquip(-1);
				setEquippedId(equipUniqueId, false);
				break;
			}
		}

	}

	/// <summary>
	///装備アイテムのNEW状態を最初に戻す
	/// </summary>
	public void resetEquipIsNew()
	{
		int count = _aEquipItem.Count;
		for (int i = 0; i < count; i ++) {
			ProfileEquip equip = _aEquipItem[i] as ProfileEquip;
			equip.m_isNew = false;
		}
	}


	///	<summary>
	///	装備リストのIDプロフィールセット
	///	</summary>
	///	<param name="objectData">object data from DB.</param>
	public void setEquippedIdProfile(Hashtable objectData)
	{
		_hEquippedId = new Hashtable();
		// Each listed id is marked worn. The cast requires the list to hold boxed ints.
		foreach(Int32 equipId in objectData["aEquippedId"] as ArrayList)
		{
			setEquippedId(equipId, true);
		}
	}

	public void setEquippedId(int equipUniqueId, bool bEquipped)
	{
		_hEquippedId[equipUniqueId] = bEquipped;
	}	

	public bool getEquipped(int equipUniqueId)
	{
		return _hEquippedId.ContainsKey(equipUniqueId) ? AScomp.toBoolean(_hEquippedId[equipUniqueId]) : false;
	}

	#region モンスター情報

///	<summary>
///	所持モンスターセット
///	</summary>
///	<param name="aMonsData">monster data array</param>
public void setMonsterProfileAll(ArrayList aMonsData)
{
	// A null list is ignored. Otherwise the list is merged into the current one, which setProfile
	// has just emptied.
	if (null != aMonsData) {
		_setMonsterProfile(aMonsData);
	}
}

///	<summary>
///	モンスター追加
///	</summary>
///	<param name="pMonsData">monster data</param>
public void addMonster(Hashtable monsData)
{
	ProfileMonster pMons = new ProfileMonster();
	pMons.setProfile(monsData);
	_aMonsterList.Add(pMons);
	// _totalMonster is a separate counter that starts from the server's totalMonster, so it can
	// differ from _aMonsterList.Count.
	_totalMonster++;
}

///	<summary>
///	モンスター削除
///	</summary>
///	<param name="monsData">monster data</param>
public void removeMonster(int uniqId)
{
	int befMonsterNum = _aMonsterList.Count;

	ArrayList aNewList = new ArrayList();
	// Every monster with the id is dropped, and the equipment each one wore is marked not worn.
	foreach(ProfileMonster pMons in _aMonsterList) {
		if (pMons.m_uniqId != uniqId) {
			aNewList.Add(pMons);
		} else {
			// ユニークアイテム
		setEquippedId(pMons.m_equipUniqueId, false);
		}
	}
	_aMonsterList = aNewList;
	
	// The counter falls by the number actually removed: with 10 listed and one match it drops by
	// 1; with no match it is unchanged.
	_totalMonster -= befMonsterNum - _aMonsterList.Count;
}

///	<summary>
///	アクティブモンスター配列取得
///	</summary>
public ArrayList getPartyMonsterAry()
{
	ArrayList aPartyMonster = new ArrayList();
	foreach(ProfileMonster pMons in _aMonsterList) {
		if (pMons.m_bCarriageParty) {
			aPartyMonster.Add(pMons);
		}
	}
	return aPartyMonster;
}


///	<summary>
///	クエストプロフィールセット
///	</summary>
///	<param name="objectData">object data from DB.</param>
public void setQuestProfile(Hashtable objectData, bool bVerify = false)
{
	// Merges only when no monsters are loaded yet or when bVerify forces it.
	if (_aMonsterList.Count <= 0 || bVerify) {
		_setMonsterProfile(objectData["aMonsterList"] as ArrayList);
	}
}

///	<summary>
///	モンスターセット
///	</summary>
///	<param name="aMonsData">monster data array</param>
protected void _setMonsterProfile(ArrayList aMonsData)
{
	// Matches on the data's id against m_uniqId. A match is updated in place, so references held
	// elsewhere see the new data; anything else is appended. _totalMonster is not changed here.
	foreach(Hashtable hashMonsData in aMonsData) {
		
		bool bSet = false;
		foreach(ProfileMonster pMons in _aMonsterList) {
			if (AScomp.toInt(hashMonsData["id"]) == pMons.m_uniqId) {
				pMons.setProfile(hashMonsData);
				bSet = true;
				break;
			}
		}
		if (!bSet) {
			ProfileMonster pMons = new ProfileMonster();
			pMons.setProfile(hashMonsData);
			_aMonsterList.Add(pMons);
		}
	}
}

public ProfileMonster getMonsterProfile(int uniqId)
{
	foreach(ProfileMonster pMons in _aMonsterList) {
		if (pMons.m_uniqId == uniqId) {
			return pMons;
		}
	}
	return null;
}

public void setMonsterEquip(int monsUniqueId, int equipUniqueId, bool bSendToServer = true)
{
	ProfileMonster mons = getMonsterProfile(monsUniqueId);
	if (mons != null) {
		// Reports mission 20 only when sending is allowed, the mission is not yet cleared, and the
		// monster gets a different, real equipment rather than -1.
		if (bSendToServer && (ProfileSystem.getInstance().isClearMission(20) == false) &&
				mons.m_equipUniqueId != equipUniqueId && equipUniqueId != -1) {
			// 装備カスタマイズを押した
			NetMediator.getInstance().request(new NetTaskMissionClear(null, 20));
		}
		// The old equipment is marked not worn before the new one is applied. The new one is
		// marked worn only if an owned equipment has that id, so unequipping with -1 sets no flag.
		setEquippedId(mons.m_equipUniqueId, false);
		mons.updateEquip(equipUniqueId);
		ProfileEquip equip = getProfileEquip(equipUniqueId);

		if (equip != null) {
			setEquippedId(equip.m_uniqueId, true);
		}
	}
}

/// <summary>
/// 瀕死のモンスターのみを抜き出して、配列で返却する
/// </summary>
/// <returns>The monster ary.</returns>
public ArrayList getDeadMonsterAry()
{
	ArrayList aDeadMonster = new ArrayList();

	foreach(ProfileMonster pMons in _aMonsterList) {
		if (pMons.m_bDead) {
			aDeadMonster.Add(pMons);
		}
	}

	return aDeadMonster;
}

/// <summary>
/// 編成パーティのみを抜き出して、配列で返却する
/// </summary>
/// <returns>The monster ary.</returns>
public ArrayList getFormationMonsters()
{
	ArrayList aMonster = new ArrayList();
	
	foreach(ProfileMonster pMons in _aMonsterList) {
		if (pMons.m_bCarriageParty) {
			aMonster.Add(pMons);
		}
	}
	return aMonster;
}

/// <summary>
/// アップデート要素があるモンスターのみを抜き出して、配列で返却する
/// </summary>
/// <returns>The monster ary.</returns>
public ArrayList getUpdateMonster()
{
	ArrayList aMonster = new ArrayList();
	
	foreach(ProfileMonster pMons in _aMonsterList) {
		// Any one of the three pending-update flags is enough for a monster to be listed.
		if (pMons.m_bUpdateEquip || pMons.m_bUpdateStrategy || pMons.m_bUpdateaPermitSkill) {
			aMonster.Add(pMons);
		}
	}
	return aMonster;
}

public bool isCarriageParty()
{
	// True when at least one monster is in the carriage party.
	foreach(ProfileMonster pMons in _aMonsterList) {
		if (pMons.m_bCarriageParty) {
			return true;
		}
	}
	return false;
}

public void clearAllMonsterProfLvup()
{
	foreach(ProfileMonster pMons in _aMonsterList) {
		pMons.m_profLvup = null;
		pMons.clearCaptureMonsSkill();
	}
}

#endregion

	///	<summary>
	///	リセット
	///	</summary>
	public override void reset()
	{
		// Restores defaults only for the fields listed. Equipment, equipped flags, stamina values,
		// name and the list fields not reset below keep their values.
		_level = 1;
		_entryMax = 3;
		_monsterMax = 100; //モンスター所持最大数。 全員一律にする
		_costMax = 0;
		_equipMax = 0;
		_gold = 0;
		_exp = 0;
		_age = -1;
		_gem = 0;
		_toBaseId = 1;
		_oldBaseId = -1;
		_elapsedDays = 0;
		_placeSpec = new PlaceSpec(-1,-1,-1);
		_placeSpec.world = 1;
		_placeSpec.area = 1;
		_placeSpec.baseId = 1;
		AScomp.splice(_aItemList, 0, -1, null);
		_aMonsterList = new ArrayList();
		_aWingMove = new ArrayList();
		_aRecovery = new ArrayList();
		_aDestination = new ArrayList();
		_aChangeCampIcon = new ArrayList();
		_bMonsterBuff = false;
		_homeReloadTime = 0;
		_informationUnreadCount = 0;
		_bPlantCompletion = false;
		_bNewGame = false;
		_totalMonster = 0;
		_bReviveConnect = true;
		_team.reset();
	}

	public void setCarriageLevelup(ProfileJourneyResult pQuestResult)
	{
		// m_carriageLevel is the number of levels gained. The last two entries of m_aCarriageExp
		// become next and previous thresholds: for [100, 250, 450], prev is 250 and next is 450.
		// With a level gain the list must hold at least two entries; experience is added either
		// way.
		if( pQuestResult.m_carriageLevel > 0 ) {
			_level += pQuestResult.m_carriageLevel;
			_costMax += pQuestResult.m_carriageCost;
			_entryMax += pQuestResult.m_carriageEntryMax;
			_nextLevelExp = AScomp.toInt(pQuestResult.m_aCarriageExp[pQuestResult.m_aCarriageExp.Count-1]);
			_prevLevelExp = AScomp.toInt(pQuestResult.m_aCarriageExp[pQuestResult.m_aCarriageExp.Count-2]);
		}
		_exp += pQuestResult.m_exp;
	}


	public ProfileItemInventory getProfileItemInventoryBySpec(ItemSpec itemSpec, bool bUseble = false)
	{
		return getProfileItemInventory(itemSpec.m_category, itemSpec.m_id, bUseble);
	}
	
	public ProfileItemInventory getProfileItemInventory(int category, int id, bool bUseble = false)
	{
		foreach(ProfileItemInventory pItem in _aItemList) {
			if (pItem.m_category == category && pItem.m_id == id) {
				// Returns the first entry with that category and id. With bUseble, an entry with
				// count 0 or less is skipped and null is returned.
				if (!bUseble || (bUseble && pItem.m_num > 0)) {
					return pItem;
				}
			}
		}
		return null;
	}

	public ArrayList getItemAllAry()
	{
		return new ArrayList(_aItemList);
	}

	public ArrayList getItemInventoryAry(int category)
	{
		ArrayList aItem = new ArrayList();
		foreach(ProfileItemInventory pItem in _aItemList) {
			// Only entries with a positive count are returned; zero-count entries kept by
			// addItemProfile are hidden here.
			if (pItem.m_category == category && pItem.m_num > 0) {
				aItem.Add(pItem);
			}
		}
		return aItem;
	}

	public ArrayList getCanSellItemInventoryAry()
	{
		ArrayList aSellItem = new ArrayList();
		foreach(ProfileItemInventory pItem in _aItemList) {
			// Looks up each held item's master data to read its sell flag; the same pattern below
			// reads the synthesis flag.
			if (pItem.m_num > 0 && ProfileSystem.m_pItemDataManager.getItemObject(pItem).m_bIsCanSell ) {
				aSellItem.Add(pItem);
			}
		}
		return aSellItem;
	}

	public ArrayList getCanSynthesizeItemInventoryAry()
	{
		ArrayList aSellItem = new ArrayList();
		foreach(ProfileItemInventory pItem in _aItemList) {
			if (pItem.m_num > 0 && ProfileSystem.m_pItemDataManager.getItemObject(pItem).m_bIsCanSynthe ) {
				aSellItem.Add(pItem);
			}
		}
		return aSellItem;
	}

	public ArrayList getItemIconPathAry(ArrayList aItemCategory, int iconSize)
	{
		ArrayList aPath = new ArrayList();
		ProfileItemDataManager pItemDataManager = ProfileSystem.m_pItemDataManager;
		// Paths follow the order of the given categories, then the inventory order within each
		// category.
		foreach(int category in aItemCategory) {
			ArrayList aItem = getItemInventoryAry(category);
			foreach(ProfileItemInventory pItem in aItem) {
				aPath.Add(pItemDataManager.getFileNameFromItemBase(pItem, iconSize, true));
			}
		}
		return aPath;
	}


	/// <summary>
	/// アイテムを追加する
	/// </summary>
	public void addItem(ProfileItemInventory addedItem)
	{
		// Counts of 0 or less are ignored. The expiry is replaced only by a positive one. A merged
		// count is capped at 99: with 95 held, adding 10 gives 99. A new entry is stored as a copy
		// with no 99 cap; category 11 is held to 1 in both cases.
		if (addedItem.m_num > 0) {
			ProfileItemInventory item = getProfileItemInventory(addedItem.m_category, addedItem.m_id, false);
			if (item != null) {
				if (addedItem.m_expire > 0) {
					item.m_expire = addedItem.m_expire;
				}
				item.m_num = ZnUtils.min(item.m_num + addedItem.m_num, 99);
				if (item.m_category == 11 && item.m_num > 1) {
					item.m_num = 1;	// キーアイテムは1つまで
				}
			}
			else {
				if (addedItem.m_category == 11 && addedItem.m_num > 1) {
					addedItem.m_num = 1;	// キーアイテムは1つまで
				}
				_aItemList.Add(addedItem.clone());
			}
		}
	}
	

	/// <summary>
	/// アイテムを追加する
	/// </summary>
	public void addItemBySpec(ItemSpecNum addedItem)
	{
		ProfileItemInventory newItemInventory = new ProfileItemInventory(addedItem.item.m_category, addedItem.item.m_id, addedItem.num, -1, 0);
		addItem (newItemInventory);
	}

	/// <summary>
	/// アイテム情報をプロフィールに適応する
	/// 0の場合でも所持する
	/// </summary>
	/// <param name="itemInfo">Item info.</param>
	public void verifyItemByNetItemInfo(Hashtable itemInfo)
	{
		ProfileItemInventory pInventory = new ProfileItemInventory(-1, -1, 0, -1, 0);
		pInventory.setProfile(itemInfo);
		verifyItem(pInventory);
	}

	public void verifyItem(ProfileItemInventory item)
	{
		// The server count replaces the held one, and a count of 0 or less removes the entry. An
		// unheld item with a positive count goes through addItem, so it is copied and capped
		// there.
		ProfileItemInventory pInventory = getProfileItemInventory(item.m_category, item.m_id, false);
		if (pInventory != null) {
			if((item.m_expire) > 0) {
				pInventory.m_expire = item.m_expire;
			}
			if (item.m_num > 0) {
				pInventory.m_num = item.m_num;
			} else {
				AScomp.splice(_aItemList, _aItemList.IndexOf(pInventory), 1, null);
			}
		} else if (item.m_num > 0) {
			addItem(item);
		}
	}

	public void verifyItemCategory(int category, ArrayList aItem)
	{
		// The category is cleared, then each item is re-added through addItem, so entries with
		// non-positive counts are dropped.
		_removeItemCategory(category);
		foreach( ProfileItemInventory pItem in aItem ) {
			addItem(pItem);
		}
	}


	private void _removeItemCategory(int category)
	{
		ArrayList aItem = new ArrayList();
		// With category -1 nothing is kept, so the whole inventory is cleared.
		if (category != -1) {
			foreach(ProfileItemInventory pItem in _aItemList) {
				if (pItem.m_spec.m_category != category) {
					aItem.Add(pItem);
				}
			}
		}
		_aItemList = aItem;
	}


	public bool isHaveRevivalItem()
	{
		// Looks only at held category-0 items and asks the master data whether any of them is a
		// battle revival consumable.
		ArrayList aItem = getItemInventoryAry( 0 );
		foreach(ProfileItemInventory pItem in aItem) {
			ProfileItemConsume pItemConsume = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec(pItem.m_spec) as ProfileItemConsume;
			if (pItemConsume != null && pItemConsume.m_consumeCategory == EItemConsume.BATTLE_REVIVAL) {
				return true;
			}
		}
		return false;
	}


	public int getItemNumById(int itemId)
	{
		return getItemNumBySpec(ItemSpec.getSpecFromId(itemId));
	}

	public int getItemNumBySpec(ItemSpec itemSpec)
	{
		return getItemNum(itemSpec.m_category, itemSpec.m_id);
	}
	
	public int getItemNum(int category, int id)
	{
		ProfileItemInventory item = getProfileItemInventory(category, id, false);
		if (item != null) {
			return item.m_num;
		}
		return 0;
	}
	
	public bool isValidItemById(int itemId)
	{
		return isValidItemByItemSpec(ItemSpec.getSpecFromId(itemId));
	}

	public bool isValidItemByItemSpec(ItemSpec itemSpec)
	{
		ProfileItemInventory item = getProfileItemInventoryBySpec(itemSpec, false);
		if (item != null) {
			// A positive count is required. An expiry of 0 or less means the item never expires;
			// otherwise it is valid strictly before the expiry: with expiry 1000, time 999 passes
			// and time 1000 fails.
			if (item.m_num <= 0) {
				return false;
			}
			if (item.m_expire <= 0) {
				return true;
			}
			int nowEpochTime = ProfileSystem.getInstance().getNowEpochTime();
			if (nowEpochTime >= item.m_expire) {
				return false;	// 期限切れ
			}
			return true;
		}
		return false;
	}

	public bool isValidItemBySpec(ItemSpec itemSpec)
	{
		// Goes through the item's combined id and back to a spec before checking.
		return isValidItemById(itemSpec.m_itemId);
	}
	
	public void setItemNum(int sCategory, int id, int num)
	{
		ProfileItemInventory pItem = getProfileItemInventory(sCategory, id, false);
		if (pItem != null) {
			pItem.m_num = num;
			// Only exactly 0 removes the entry. An unheld item with a positive count is added
			// through addItemProfile, built from a table with category, id and num keys.
			if (num == 0) {
				AScomp.splice(_aItemList, _aItemList.IndexOf(pItem), 1, null);
			}
		} else if (pItem == null && num > 0) {
			Hashtable aItem = new Hashtable();
			aItem["category"] = sCategory;
			aItem["id"] = id;
			aItem["num"] = num;
			addItemProfile(aItem);
		}
	}
	
	public ProfileEquip getProfileEquip(int uniqueId)
	{
		foreach(ProfileEquip pEquip in _aEquipItem) {
			if (pEquip.m_uniqueId == uniqueId) {
				return pEquip;
			}
		}
		return null;
	}

	// モンスター所持数 表示変更
	public string getMonsterNumPerMaxMessage()
	{
		string zenkaku;
		// Message 1201 has /num/ and /max/ placeholders. Each is replaced by a three-wide number
		// converted to full-width characters; 7 becomes two spaces and 7 before conversion. The
		// count shown is _totalMonster, not the list length.
		string message = MessageManager.getInstance().getMessage(1201);
		zenkaku = ZnUtils.str2zenkaku(Printf.printf("%3d", _totalMonster));
		message = AScomp.replace(message, new RegexPack("/num/", "g"), zenkaku);
		zenkaku = ZnUtils.str2zenkaku(Printf.printf("%3d", _monsterMax));
		message = AScomp.replace(message, new RegexPack("/max/", "g"), zenkaku);
		return message;
	}
	
	//期間限定エリア情報追加
	public void addPeriodWorldArea(ArrayList aTimeLimit)
	{
		// Replaces any earlier set of windows.
		_aAreaTimeLimitInfo = new ArrayList();
		foreach (Hashtable limitinfo in aTimeLimit) {
			_aAreaTimeLimitInfo.Add(new AreaTimeLimitInfo(
										AScomp.toInt(limitinfo[(object)"worldId"]),
										AScomp.toInt(limitinfo[(object)"areaId"]),
										AScomp.toInt(limitinfo[(object)"startSec"]),
										AScomp.toInt(limitinfo[(object)"endSec"])));
		}
	}

	public bool isEnableArea(PlaceSpec placeSpec, int timeSec = -1)
	{
		int eTime = ProfileSystem.getInstance().getNowEpochTime();
		if (timeSec != -1) {
			eTime = timeSec;
		}
		bool flag = true;
		// The first entry for the world and area decides, and areas without an entry are always
		// enabled. For example, with an entry for world 1, area 2 open from 100 to 200, time 250
		// returns false.
		foreach(AreaTimeLimitInfo limit in _aAreaTimeLimitInfo) {
			if(limit.m_worldId == placeSpec.world && limit.m_areaId == placeSpec.area) {
				flag = limit.isInTime(eTime);
				break;
			}

		}
		return flag;
	}

	public void addWingMove(ArrayList aAdd)
	{
		if (null == aAdd) {
			return;
		}
		// Null input is ignored and values already present are skipped, so the list stays unique
		// and is re-sorted.
		foreach (int dest in aAdd) {
			if (_aWingMove.IndexOf(dest) == -1) {
				_aWingMove.Add(dest);
			}
		}
		_aWingMove.Sort();
	}

	public void setRecovery(ArrayList aSet)
	{
		// Replaces the previous list; areaName must be a string or null for the cast.
		_aRecovery = new ArrayList();
		foreach (Hashtable recinfo in aSet) {
			AreaMapRecoveryInfo info = new AreaMapRecoveryInfo(AScomp.toInt(recinfo["placeId"]), (string)recinfo["areaName"]);
			_aRecovery.Add(info);
		}
	} 

	public bool isExistRemoteMonsterInParty()
	{
		ArrayList aPartyMonster = getPartyMonsterAry();
		// These three checks scan the party only; the next three scan every owned monster. A
		// remote test passes for either of the two remote flags.
		foreach(ProfileMonster monster in aPartyMonster) {
			if (monster.m_profSpecies.m_bRemote || monster.m_profSpecies.m_bCloseRemote) {
				return true;
			}
		}
		return false;
	}

	public bool isExistSkyMonsterInParty()
	{
		ArrayList aPartyMonster = getPartyMonsterAry();
		foreach(ProfileMonster monster in aPartyMonster) {
			if (monster.m_profSpecies.m_bSky) {
				return true;
			}
		}
		return false;
	}

	public bool isExistHugeMonsterInParty()
	{
		ArrayList aPartyMonster = getPartyMonsterAry();
		foreach(ProfileMonster monster in aPartyMonster) {
			if (monster.m_profSpecies.m_bHuge) {
				return true;
			}
		}
		return false;
	}


	public bool isExistRemoteMonster()
	{
		foreach(ProfileMonster monster in _aMonsterList) {
			if (monster.m_profSpecies.m_bRemote || monster.m_profSpecies.m_bCloseRemote) {
				return true;
			}
		}
		return false;
	}
	
	public bool isExistSkyMonster()
	{
		foreach(ProfileMonster monster in _aMonsterList) {
			if (monster.m_profSpecies.m_bSky) {
				return true;
			}
		}
		return false;
	}
	
	public bool isExistHugeMonster()
	{
		foreach(ProfileMonster monster in _aMonsterList) {
			if (monster.m_profSpecies.m_bHuge) {
				return true;
			}
		}
		return false;
	}

	public void verifyMonster(ArrayList aMonster)
	{
		foreach(Hashtable profMonster in aMonster){
			// Only monsters already held are updated; ids not in the list are ignored, unlike
			// _setMonsterProfile, which appends them.
			foreach(ProfileMonster setMonster in _aMonsterList){
				if (setMonster.m_uniqId == AScomp.toInt(profMonster["id"])) {
					setMonster.setProfile(profMonster);
					break;
				}
			}
		}
	}
	
	public void addChangeCampIcon(int placeId, string name)
	{
		// Insert or update keyed by place id, so each place has at most one name.
		ChangeCampIconInfo info = _getChangeCampIcon(placeId);
		if (info == null) {
			info = new ChangeCampIconInfo(placeId, name);
			_aChangeCampIcon.Add(info);
		} else {
			// 書き換え
			info.m_name = name;
		}
	}

	private ChangeCampIconInfo _getChangeCampIcon(int placeId)
	{
		foreach(ChangeCampIconInfo info in _aChangeCampIcon) {
			if(info.m_placeId == placeId)
			{
				return info;
			}
		}
		return null;
	}

	public string getChangeCampIcon(int placeId)
	{
		ChangeCampIconInfo info = _getChangeCampIcon(placeId);
		if (info != null) {
			return info.m_name;
		}
		// Null when the place has no entry.
		return null;
	}

	public ArrayList getChangeCampIconListFromArea(int areaId)
	{
		// The area id and each stored place id are turned into specs, and the names of places
		// inside that area are returned.
		PlaceSpec placeSpec = PlaceSpec.getSpecFromId(areaId);
		ArrayList icons = new ArrayList();
		foreach(ChangeCampIconInfo info in _aChangeCampIcon) {
			if(placeSpec.isArea(PlaceSpec.getSpecFromId(info.m_placeId))) {
				icons.Add(info.m_name);
			}
		}
		return icons;
	}

	public void resetChangeCampIcon()
	{
		_aChangeCampIcon = new ArrayList();
	}

	/// <summary>
	/// スタミナ補完
	/// </summary>
	public void controlStamina()
	{
		if (_bMoveRecover && _move < _limitMove) {
			// Points still to recover are the remaining seconds divided by seconds per point,
			// rounded up. With limit 50, 300 s per point and 1000 s left, ceil(3.33) is 4, so move
			// becomes 46. Once the deadline has passed, move equals the limit.
			int nSubSec = AScomp.toInt(Mathf.Ceil((float)getStaminaRestTimeAll()/_moveHealSec));
			_move = _limitMove - nSubSec;
		}
	}
	///	<summary>
	///	スタミナ全体の
	///	回復までの秒数
	///	</summary>
	public int getStaminaRestTimeAll()
	{
		// Floored at 0 once the deadline is past.
		return Mathf.Max(_moveRecoverTime - ProfileSystem.getInstance().getNowEpochTime(), 0);
	}
	
	///	<summary>
	///	スタミナ1ポイント分の
	///	回復までの秒数
	///	</summary>
	public int getStaminaRestTime()
	{
		// Seconds until the next single point: 1000 s left at 300 s per point gives 100. An exact
		// multiple gives 0.
		return getStaminaRestTimeAll() % _moveHealSec;
	}
	
	public void _calcNextRecoveryTime(int sub)
	{
		// sub is the change in stamina, negative when spending. Reaching the cap stops recovery,
		// and only in this branch is _move itself updated; the other branch leaves that to the
		// caller, as the m_move setter does.
		if (_move + sub >= _limitMove) {
			_move += sub;
			_bMoveRecover = false;
		} else {
			// Stamina at or above the cap has no running deadline, so the deadline is restarted from now
			// and only the points that drop below the cap count. Example: cap 50, move 60, sub
			// -15, heal 300 s: sub becomes -5 and the deadline is now + 1500 s.
			if (_move >= _limitMove) {
				sub += _move - _limitMove;
				_moveRecoverTime = ProfileSystem.getInstance().getNowEpochTime();
			}
			// A negative sub pushes the deadline later and a positive sub pulls it earlier. With
			// move 40, limit 50, 300 s per point and the deadline 3000 s away, spending 5 moves it
			// to 4500 s away.
			_moveRecoverTime -= (_moveHealSec * sub);
			_bMoveRecover = true;
		}
	}
}
