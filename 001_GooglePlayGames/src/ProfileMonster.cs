/*
 * Holds one monster's data, loaded from the server's Hashtable by setProfile, and derives its
 * status in layers. Grown base, bonus, seed bonus and equipment make the base; trait offsets are
 * computed from that base, and passive skill offsets from the base plus traits. Some setters raise
 * dirty flags for status, equipment, strategy and skill permits. Callers read these flags to send
 * getFormationObject or getUpdateStatusObject, then clear them with resetUpdateFlag. A checksum
 * over the level, rank and stat layers is stored whenever those values are set, and memoryCheck
 * compares against it. Formation positions live in a fixed formation space, and the static helpers
 * map them to and from screen rectangles.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using pumpkin.geom;

/// <summary>
/// One monster of a player (or an enemy of a battle), built from the server's monster Hashtable.
/// Its status totals are the grown base (org) plus bonus, seed bonus, equipment, passive skill and
/// trait offsets.
/// </summary>
public class ProfileMonster : ProfileBase
{
	/// <summary>
	/// How a trait of m_aTrait was obtained; the value is ProfileMonsterTrait.m_type.
	/// </summary>
	public static class MonsterTraitType
	{
		public const int FIX	= 1;	// 種族の固定特性
		public const int NORMAL	= 2;	// 通常の特性
	}

	//------------------------------------------------------------------
	// Formation space: x runs 0..FORMATION_WIDTH and y FORMATION_TOP..FORMATION_TOP+FORMATION_HEIGHT
	// (FormationDrag.calcFormationPos gives these coordinates).
	//------------------------------------------------------------------
	public const float FORMATION_WIDTH	= 819.2f;
	/// <summary>
	/// With these values y covers 317 to 512 (317 + 195) and x covers 0 to 819.2.
	/// </summary>
	public const float FORMATION_TOP	= 317f;
	public const float FORMATION_HEIGHT	= 195f;

	/// <summary>
	/// -1 after reset; sent as "id" in both server payloads.
	/// </summary>
	protected int		_uniqId;
	protected int		_speciesId;
	/// <summary>
	/// Cache of the species data for _speciesId; m_profSpecies fetches it again when it is null or
	/// belongs to another species id.
	/// </summary>
	protected ProfileMonsterSpecies	_profSpecies;
	protected string	_nick;
	protected int		_level;
	protected int		_levelMax;
	protected int		_rank;
	protected int		_capRank;
	protected int		_cost;
	protected int		_sex;
	protected int		_familyId;
	protected int		_numCouple;
	protected int		_numSynthe;
	protected int		_bornTime;

	protected int		_nowExp;
	/// <summary>
	/// -1 when the server sends no "nextExp" key.
	/// </summary>
	protected int		_nextExp;
	protected int		_preExp;
	/// <summary>
	/// Taken from the server's "nowHP" when present; otherwise setProfile fills it from the totals.
	/// </summary>
	protected int		_nowHp;
	protected int		_nowMp;

	protected int		_strategy;
	protected AsPoint	_formationPos;
	/// <summary>
	/// -1 means no equipment; updateEquip sets it and getFormationObject sends it as "equipId".
	/// </summary>
	protected int		_equipUniqueId;
	/// <summary>
	/// Added into every base stat. It also carries the damage-cut and guard-probability arrays,
	/// which updateEquip carries over when it rebuilds the status.
	/// </summary>
	protected ProfileMonsterEquipStatus	_equipStatus;

	protected bool		_bCarriageParty;
	protected bool		_bDead;
	protected bool		_bLock;
	protected bool		_bNew;
	protected bool		_bBoss;
	protected bool		_bTrans;
	protected bool		_bNotArrow;
	protected bool		_bCarriageTarget;
	protected bool		_bEggMons;
	protected bool		_bSlarin;
	protected bool		_bEnableParade;
	protected bool		_bEnableCoupling;
	protected bool		_bEnableSyntheCoach;
	protected bool		_bEnableSynthePupil;
	/// <summary>
	/// Set by memoryCheck on a checksum mismatch; neither reset nor setProfile clears it.
	/// </summary>
	protected bool		_bEnCh;

	// 基礎ステータス
	protected int		_orgHp, _orgMp, _orgAtk, _orgDef, _orgAgl, _orgInt;
	protected float		_orgCrt, _orgDdg;
	// ボーナス
	protected int		_bonusHp, _bonusMp, _bonusAtk, _bonusDef, _bonusAgl, _bonusInt;
	/// <summary>
	/// Crt and Ddg have no seed bonus layer, so _baseCrt and _baseDdg sum only org, bonus and
	/// equipment.
	/// </summary>
	protected float		_bonusCrt, _bonusDdg;
	// 星の力（種）ボーナス
	protected int		_seedBonusHp, _seedBonusMp, _seedBonusAtk, _seedBonusDef, _seedBonusAgl, _seedBonusInt;
	// ステータス上限
	protected int		_maxHp, _maxMp, _maxAtk, _maxDef, _maxAgl, _maxInt;
	/// <summary>
	/// Read from "statusMax" for display; the totals below are not clamped to these limits.
	/// </summary>
	protected float		_maxCrt, _maxDdg;
	// パッシブスキル補正
	protected int		_passiveOfsHp, _passiveOfsMp, _passiveOfsAtk, _passiveOfsDef, _passiveOfsAgl, _passiveOfsInt;
	/// <summary>
	/// Zero until updatePassiveSkillOffset runs; setProfile clears them, so a freshly loaded
	/// monster has no passive offsets.
	/// </summary>
	protected float		_passiveOfsCrt, _passiveOfsDdg;
	// 特性補正
	protected int		_traitOfsHp, _traitOfsMp, _traitOfsAtk, _traitOfsDef, _traitOfsAgl, _traitOfsInt;
	/// <summary>
	/// Rebuilt from scratch each time by updateTraitOffset or updateTraitOffsetBattle; never
	/// adjusted in place.
	/// </summary>
	protected float		_traitOfsCrt, _traitOfsDdg;

	protected ArrayList	_aMonsSkill;		// ProfileMonsterSkill
	protected ArrayList	_aPermitSkill;		// bool, index-aligned with _aMonsSkill
	/// <summary>
	/// null means no capture has been taken; diffCaptureMonsSkill then reports nothing new.
	/// </summary>
	protected ArrayList	_aCaptureSkill;		// bool per skill: learned when captured
	/// <summary>
	/// After _updateTrait the fixed traits come first, followed by the normal ones in the order
	/// given.
	/// </summary>
	protected List<ProfileMonsterTrait>	_aTrait;
	/// <summary>
	/// Per-monster copy of the species resist values, indexed by resist id (see getResistVal).
	/// </summary>
	protected ArrayList	_aResist;

	protected int		_passiveSkillId;
	/// <summary>
	/// Built from _passiveSkillId; reset builds it with id 0.
	/// </summary>
	protected PassiveSkillHelper	_passiveSkill;

	protected ProfileItem	_dropItem;
	protected int		_initTension;
	protected float		_specificScale;

	protected ProfileMonsterLevelup	_profLvup;
	/// <summary>
	/// While true, both trait-offset updates leave the offsets at zero. The setter does not
	/// recompute them, so an update call must follow a change.
	/// </summary>
	protected bool		_bParadeRuleSealTrait;

	/// <summary>
	/// Dirty flags: set only when a value actually changes, cleared together by resetUpdateFlag.
	/// </summary>
	protected bool		_bUpdateStatus;
	protected bool		_bUpdateEquip;
	protected bool		_bUpdateStrategy;
	protected bool		_bUpdateaPermitSkill;

	/// <summary>
	/// Stored sum that memoryCheck compares with a fresh _calcCheckSum.
	/// </summary>
	protected int		_checkSum;

	public ProfileMonster()
	{
		// A new profile starts with the reset values and a checksum that matches them.
		reset();
	}

	public override void reset()
	{
		// Only the fields set here are reset; stat layers, offsets and most flags keep their
		// previous values, and the checksum is taken over whatever they hold.
		_uniqId = -1;
		_speciesId = -1;
		_profSpecies = null;
		_nick = string.Empty;
		_level = 1;
		_levelMax = 1;
		_nextExp = -1;
		_formationPos = new AsPoint();
		_equipUniqueId = -1;
		_equipStatus = new ProfileMonsterEquipStatus();
		_bEnableParade = _bEnableCoupling = _bEnableSyntheCoach = _bEnableSynthePupil = true;
		_aMonsSkill = new ArrayList();
		_aPermitSkill = new ArrayList();
		_aCaptureSkill = null;
		_aTrait = new List<ProfileMonsterTrait>();
		_aResist = new ArrayList();
		_passiveSkillId = 0;
		_passiveSkill = new PassiveSkillHelper(0);
		_dropItem = null;
		_specificScale = 1f;
		_profLvup = null;
		// Taken last so it reflects the values just reset.
		_checkSum = _calcCheckSum();
	}

	///	<summary>
	///	サーバのモンスター情報から設定
	///	</summary>
	public override void setProfile(Hashtable objectData)
	{
		// A null table leaves every field untouched, including the checksum.
		if (objectData == null) {
			return;
		}
		_uniqId = AScomp.toInt(objectData["id"]);
		_speciesId = AScomp.toInt(objectData["speciesId"]);
		// Looked up before the nickname so an empty nick can fall back to the species name.
		_profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_speciesId);

		_nick = AScomp.toString(objectData["nick"]);
		// Example: a nick of "" with a known species becomes m_name, so m_bDefaultNick is true.
		if (string.IsNullOrEmpty(_nick) && _profSpecies != null) {
			_nick = _profSpecies.m_name;
		}
		_level = AScomp.toInt(objectData["level"]);
		_levelMax = AScomp.toInt(objectData["maxLevel"]);
		_rank = AScomp.toInt(objectData["rank"]);
		_capRank = AScomp.toInt(objectData["capRank"]);
		_cost = AScomp.toInt(objectData["cost"]);
		_sex = AScomp.toInt(objectData["sex"]);
		_familyId = AScomp.toInt(objectData["familyId"]);
		_numCouple = AScomp.toInt(objectData["numCouple"]);
		_numSynthe = AScomp.toInt(objectData["numSynthe"]);
		_bornTime = AScomp.toInt(objectData["bornTime"]);

		_nowExp = AScomp.toInt(objectData["exp"]);
		// ContainsKey separates a missing key (-1) from a value the server sent.
		_nextExp = objectData.ContainsKey("nextExp") ? AScomp.toInt(objectData["nextExp"]) : -1;
		_preExp = AScomp.toInt(objectData["preExp"]);

		_orgHp = AScomp.toInt(objectData["HP"]);
		_orgMp = AScomp.toInt(objectData["MP"]);
		_orgAtk = AScomp.toInt(objectData["Atk"]);
		_orgDef = AScomp.toInt(objectData["Def"]);
		_orgAgl = AScomp.toInt(objectData["Agl"]);
		_orgInt = AScomp.toInt(objectData["Int"]);
		_orgCrt = AScomp.toFloat(objectData["Crt"]);
		_orgDdg = AScomp.toFloat(objectData["Ddg"]);

		// A missing or non-Hashtable "bonus" makes every _readInt and _readFloat return 0.
		Hashtable bonus = objectData["bonus"] as Hashtable;
		_bonusHp = _readInt(bonus, "HP");
		_bonusMp = _readInt(bonus, "MP");
		_bonusAtk = _readInt(bonus, "Atk");
		_bonusDef = _readInt(bonus, "Def");
		_bonusAgl = _readInt(bonus, "Agl");
		_bonusInt = _readInt(bonus, "Int");
		_bonusCrt = _readFloat(bonus, "Crt");
		_bonusDdg = _readFloat(bonus, "Ddg");

		// aParameterDetail: [0] the grown base, [1] the seed bonus (as in the level-up data).
		ArrayList aDetail = objectData["aParameterDetail"] as ArrayList;
		// Fewer than two detail entries pass null, and with bKeepIfNull false that zeroes all six
		// seed bonuses.
		_setSeedBonus((aDetail != null && aDetail.Count > 1) ? aDetail[1] as Hashtable : null);

		// As with bonus, a missing "statusMax" gives zero limits.
		Hashtable max = objectData["statusMax"] as Hashtable;
		_maxHp = _readInt(max, "HP");
		_maxMp = _readInt(max, "MP");
		_maxAtk = _readInt(max, "Atk");
		_maxDef = _readInt(max, "Def");
		_maxAgl = _readInt(max, "Agl");
		_maxInt = _readInt(max, "Int");
		_maxCrt = _readFloat(max, "Crt");
		_maxDdg = _readFloat(max, "Ddg");

		_strategy = AScomp.toInt(objectData["strategy"]);
		_formationPos = new AsPoint(AScomp.toFloat(objectData["formationX"]), AScomp.toFloat(objectData["formationY"]));

		_bCarriageParty = AScomp.toBoolean(objectData["bCarriageParty"]);
		_bDead = AScomp.toBoolean(objectData["bDead"]);
		_bLock = AScomp.toBoolean(objectData["bLock"]);
		_bNew = AScomp.toBoolean(objectData["bNew"]);
		_bBoss = AScomp.toBoolean(objectData["bBoss"]);
		_bTrans = AScomp.toBoolean(objectData["bTrans"]);
		_bNotArrow = AScomp.toBoolean(objectData["bNotArrow"]);
		_bCarriageTarget = AScomp.toBoolean(objectData["bCarriageTarget"]);
		_bEggMons = AScomp.toBoolean(objectData["bEggMons"]);
		_bSlarin = AScomp.toBoolean(objectData["bSlarin"]);
		// These four default to true when the key is absent, matching reset.
		_bEnableParade = _readBool(objectData, "bEnableParade", true);
		_bEnableCoupling = _readBool(objectData, "bEnableCoupling", true);
		_bEnableSyntheCoach = _readBool(objectData, "bEnableSyntheCoach", true);
		_bEnableSynthePupil = _readBool(objectData, "bEnableSynthePupil", true);
		_initTension = AScomp.toInt(objectData["tension"]);

		// スキル
		_aMonsSkill = new ArrayList();
		ArrayList aSkill = objectData["aSkill"] as ArrayList;
		// Each element is cast to Hashtable by foreach; the skills keep the server's order, which
		// the permit list follows by index.
		if (aSkill != null) {
			foreach (Hashtable skillData in aSkill) {
				ProfileMonsterSkill skill = new ProfileMonsterSkill();
				skill.setNetData(skillData);
				_aMonsSkill.Add(skill);
			}
		}
		_aPermitSkill = new ArrayList();
		ArrayList aPermit = objectData["aPermitSkill"] as ArrayList;
		// The loop runs over the skills rather than the permit list, so surplus permit entries are
		// dropped. The result always has one entry per skill.
		for (int i = 0; i < _aMonsSkill.Count; i++) {
			// A skill without an entry is permitted.
			_aPermitSkill.Add((aPermit != null && i < aPermit.Count) ? AScomp.toBoolean(aPermit[i]) : true);
		}

		// 特性
		_aTrait = new List<ProfileMonsterTrait>();
		ArrayList aTrait = objectData["aTrait"] as ArrayList;
		if (aTrait != null) {
			foreach (Hashtable traitData in aTrait) {
				// Every trait keeps the type the server sent, FIX or NORMAL, which _updateTrait
				// later uses to decide what survives.
				_aTrait.Add(new ProfileMonsterTrait(AScomp.toInt(traitData["id"]), AScomp.toInt(traitData["type"])));
			}
		}

		// 耐性
		_aResist = (_profSpecies != null) ? _profSpecies.cloneResist() : new ArrayList();

		// パッシブスキル
		_passiveSkillId = objectData.ContainsKey("passiveSkillId") ? AScomp.toInt(objectData["passiveSkillId"])
			: ((_profSpecies != null) ? _profSpecies.m_passiveSkillId : 0);
		// The server's "passiveSkillId" wins; without it the species' id is used, and 0 without a
		// species.
		_passiveSkill = new PassiveSkillHelper(_passiveSkillId);

		// ドロップアイテム
		_dropItem = null;
		// No "dropItem" table leaves _dropItem null.
		Hashtable drop = objectData["dropItem"] as Hashtable;
		if (drop != null) {
			_dropItem = new ProfileItem();
			_dropItem.setProfile(drop);
		}

		// 装備
		_equipUniqueId = objectData.ContainsKey("equipId") ? AScomp.toInt(objectData["equipId"]) : -1;
		_equipStatus = new ProfileMonsterEquipStatus();
		// The status comes from the server's "equipStatus" table, not from the player's equipment
		// list as in updateEquip.
		_equipStatus.setParam(objectData["equipStatus"] as Hashtable);

		// Order matters here. The equipment status must already be set because percentage traits
		// read _baseX, which includes equipment, and both offsets must be settled before the
		// totals are read just below.
		clearPassiveSkillOffset();
		updateTraitOffset(false);

		// "nowMP" is read only under the "nowHP" key check, so the server sends the two together
		// or neither.
		if (objectData.ContainsKey("nowHP")) {
			_nowHp = AScomp.toInt(objectData["nowHP"]);
			_nowMp = AScomp.toInt(objectData["nowMP"]);
		} else {
			// Example: a dead monster with a total HP of 120 starts at 0 HP, and MP still starts
			// full.
			_nowHp = _bDead ? 0 : m_totalHp;
			_nowMp = m_totalMp;
		}

		// Loading is not a local change, so no dirty flag should report it.
		resetUpdateFlag();
		// Taken after every stat layer is set, so memoryCheck returns 0 right after loading.
		_checkSum = _calcCheckSum();
	}

	/// <summary>
	/// Makes this profile a copy of another; lists are copied so the two can change apart.
	/// </summary>
	public void copy(ProfileMonster src)
	{
		// Reflection copies every field value of src. Reference fields would then point at src's
		// objects, so the mutable containers are replaced with copies below. _passiveSkill,
		// _dropItem, _profLvup and _profSpecies stay shared with src.
		foreach (FieldInfo field in typeof(ProfileMonster).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			field.SetValue(this, field.GetValue(src));
		}
		// ArrayList.Clone and the List copy constructor are shallow, so the skill and trait
		// objects themselves are still shared; only the lists can change apart.
		_formationPos = src._formationPos.clone();
		_equipStatus = src._equipStatus.clone();
		_aMonsSkill = src._aMonsSkill.Clone() as ArrayList;
		_aPermitSkill = src._aPermitSkill.Clone() as ArrayList;
		_aCaptureSkill = (src._aCaptureSkill != null) ? src._aCaptureSkill.Clone() as ArrayList : null;
		_aTrait = new List<ProfileMonsterTrait>(src._aTrait);
		_aResist = src._aResist.Clone() as ArrayList;
	}

	//==================================================================
	// 基本情報
	//==================================================================
	public int m_uniqId		{ get { return _uniqId; } }
	public int m_speciesId	{ get { return _speciesId; } }
	public ProfileMonsterSpecies m_profSpecies
	{
		get {
			// Re-fetches when the cached species does not match _speciesId, so a stale cache is
			// never returned.
			if (_profSpecies == null || _profSpecies.m_speciesId != _speciesId) {
				_profSpecies = ProfileMonsterSpeciesManager.getInstance().getSpeciesData(_speciesId);
			}
			return _profSpecies;
		}
	}

	public string m_nick
	{
		get { return _nick; }
		set { _nick = value; }
	}
	/// <summary>
	/// True while the nickname is the species name.
	/// </summary>
	public bool m_bDefaultNick	{ get { return (m_profSpecies != null) && (_nick == m_profSpecies.m_name); } }

	/// <summary>
	/// Unlike the status setters, this raises no dirty flag.
	/// </summary>
	public void updateNickname(string nick)
	{
		_nick = nick;
	}

	public int m_level		{ get { return _level; } }
	public int m_levelMax	{ get { return _levelMax; } }
	/// <summary>
	/// Same value as m_levelMax under a second name.
	/// </summary>
	public int m_maxLevel	{ get { return _levelMax; } }
	/// <summary>
	/// The level as text, coloured once it reaches the maximum level.
	/// </summary>
	public string m_dispLevel
	{
		// The colour prefix comes from comparing the level with the maximum; -1 is passed as the
		// third argument.
		get { return MonsterCommon.getStatusCapColor(_level, _levelMax, -1) + MonsterCommon.getStatusString(_level); }
	}
	public int m_rank		{ get { return _rank; } }
	public int m_capRank	{ get { return _capRank; } }
	public int m_cost		{ get { return _cost; } }
	public int m_sex		{ get { return _sex; } }
	public int m_familyId	{ get { return _familyId; } }
	public int m_numCouple	{ get { return _numCouple; } }
	public int m_numSynthe	{ get { return _numSynthe; } }
	public int m_bornTime	{ get { return _bornTime; } }

	public int m_nowExp
	{
		get { return _nowExp; }
		set { _nowExp = value; }
	}
	/// <summary>
	/// -1 at the maximum level.
	/// </summary>
	public int m_nextExp	{ get { return _nextExp; } }
	/// <summary>
	/// The experience at which the current level began.
	/// </summary>
	public int m_preExp		{ get { return _preExp; } }

	public int m_nowHp		{ get { return _nowHp; } }
	public int m_nowMp		{ get { return _nowMp; } }

	/// <summary>
	/// Only a real change raises _bUpdateStatus. The value is not clamped to m_totalHp here.
	/// </summary>
	public void setNowHp(int hp)
	{
		if (_nowHp != hp) {
			_nowHp = hp;
			_bUpdateStatus = true;
		}
	}

	public void setNowMp(int mp)
	{
		if (_nowMp != mp) {
			_nowMp = mp;
			_bUpdateStatus = true;
		}
	}

	public bool m_bCarriageParty
	{
		get { return _bCarriageParty; }
		set { _bCarriageParty = value; }
	}
	public bool m_bDead
	{
		get { return _bDead; }
		set {
			if (_bDead != value) {
				_bDead = value;
				_bUpdateStatus = true;
			}
		}
	}
	public bool m_bLock
	{
		get { return _bLock; }
		set { _bLock = value; }
	}
	public bool m_bNew
	{
		get { return _bNew; }
		set { _bNew = value; }
	}
	public bool m_bBoss				{ get { return _bBoss; } }
	public bool m_bTrans			{ get { return _bTrans; } }
	public bool m_bNotArrow			{ get { return _bNotArrow; } }
	public bool m_bCarriageTarget	{ get { return _bCarriageTarget; } }
	public bool m_bEggMons			{ get { return _bEggMons; } }
	public bool m_bSlarin			{ get { return _bSlarin; } }
	public bool m_bEnableParade		{ get { return _bEnableParade; } }
	public bool m_bEnableCoupling	{ get { return _bEnableCoupling; } }
	public bool m_bEnableSyntheCoach	{ get { return _bEnableSyntheCoach; } }
	public bool m_bEnableSynthePupil	{ get { return _bEnableSynthePupil; } }

	/// <summary>
	/// Only a real change raises _bUpdateStrategy, which callers check before sending the
	/// formation.
	/// </summary>
	public int m_strategy
	{
		get { return _strategy; }
		set {
			if (_strategy != value) {
				_strategy = value;
				_bUpdateStrategy = true;
			}
		}
	}

	public ProfileMonsterLevelup m_profLvup
	{
		get { return _profLvup; }
		set { _profLvup = value; }
	}

	//==================================================================
	// バトル用
	//==================================================================
	public int m_enemyExp		{ get { return (m_profSpecies != null) ? m_profSpecies.m_exp : 0; } }
	public int m_enemyGold		{ get { return (m_profSpecies != null) ? m_profSpecies.m_gold : 0; } }
	public int m_attackDelay	{ get { return (m_profSpecies != null) ? m_profSpecies.m_attackDelay : 0; } }
	/// <summary>
	/// The species' drive: how far the monster moves in one frame.
	/// </summary>
	public float m_moveSpeed	{ get { return (m_profSpecies != null) ? m_profSpecies.m_attackDrive : 0f; } }
	public int m_initTension	{ get { return _initTension; } }
	public ProfileItem m_dropItem	{ get { return _dropItem; } }
	public float m_specificScale	{ get { return _specificScale; } }

	/// <summary>
	/// Overrides the default scale of 1 that reset sets.
	/// </summary>
	public void setForceScale(float scale)
	{
		_specificScale = scale;
	}

	public bool m_bParadeRuleSealTrait
	{
		get { return _bParadeRuleSealTrait; }
		set { _bParadeRuleSealTrait = value; }
	}

	/// <summary>
	/// Applies one level gained in the journey: the level, the stat offsets and the experience
	/// range of the new level.
	/// </summary>
	public void setBjLevelup(ProfileJourneyLevelupParam levelup, int nextExp)
	{
		// Only the six integer org stats grow; Crt and Ddg are untouched. Example: ofsAtk 3 turns
		// _orgAtk 40 into 43.
		_level = levelup.level;
		_orgHp += levelup.ofsHp;
		_orgMp += levelup.ofsMp;
		_orgAtk += levelup.ofsAtk;
		_orgDef += levelup.ofsDef;
		_orgInt += levelup.ofsInt;
		_orgAgl += levelup.ofsAgl;
		// bKeepIfNull keeps the previous seed bonus when the level-up carries no seed detail,
		// unlike setProfile, which zeroes it.
		_setSeedBonus(levelup.m_seedBonusDetail, true);
		_preExp = levelup.exp;
		_nextExp = nextExp;
		// Percentage traits depend on the base, so they are recomputed after the org stats change.
		// Passive offsets are left as they were.
		updateTraitOffset(false);
		// The org stats changed legitimately, so the checksum is re-taken to keep memoryCheck at
		// 0.
		_checkSum = _calcCheckSum();
	}

	//==================================================================
	// ステータス
	//==================================================================
	public int m_orgHp		{ get { return _orgHp; } }
	public int m_orgMp		{ get { return _orgMp; } }
	public int m_orgAtk		{ get { return _orgAtk; } }
	public int m_orgDef		{ get { return _orgDef; } }
	public int m_orgAgl		{ get { return _orgAgl; } }
	public int m_orgInt		{ get { return _orgInt; } }

	public int m_bonusHp	{ get { return _bonusHp; } }
	public int m_bonusMp	{ get { return _bonusMp; } }
	public int m_bonusAtk	{ get { return _bonusAtk; } }
	public int m_bonusDef	{ get { return _bonusDef; } }
	public int m_bonusAgi	{ get { return _bonusAgl; } }
	public int m_bonusInt	{ get { return _bonusInt; } }
	public float m_bonusCrt	{ get { return _bonusCrt; } }
	public float m_bonusDdg	{ get { return _bonusDdg; } }

	public int m_seedBonusHp	{ get { return _seedBonusHp; } }
	public int m_seedBonusMp	{ get { return _seedBonusMp; } }
	public int m_seedBonusAtk	{ get { return _seedBonusAtk; } }
	public int m_seedBonusDef	{ get { return _seedBonusDef; } }
	public int m_seedBonusAgi	{ get { return _seedBonusAgl; } }
	public int m_seedBonusInt	{ get { return _seedBonusInt; } }

	public int m_maxHp		{ get { return _maxHp; } }
	public int m_maxMp		{ get { return _maxMp; } }
	public int m_maxAtk		{ get { return _maxAtk; } }
	public int m_maxDef		{ get { return _maxDef; } }
	public int m_maxAgl		{ get { return _maxAgl; } }
	public int m_maxInt		{ get { return _maxInt; } }
	public float m_maxCrt	{ get { return _maxCrt; } }
	public float m_maxDdg	{ get { return _maxDdg; } }

	// Base before the passive and trait offsets.
	protected int _baseHp	{ get { return _orgHp + _bonusHp + _seedBonusHp + _equipStatus.m_hp; } }
	protected int _baseMp	{ get { return _orgMp + _bonusMp + _seedBonusMp + _equipStatus.m_mp; } }
	protected int _baseAtk	{ get { return _orgAtk + _bonusAtk + _seedBonusAtk + _equipStatus.m_atk; } }
	protected int _baseDef	{ get { return _orgDef + _bonusDef + _seedBonusDef + _equipStatus.m_def; } }
	protected int _baseAgl	{ get { return _orgAgl + _bonusAgl + _seedBonusAgl + _equipStatus.m_agl; } }
	protected int _baseInt	{ get { return _orgInt + _bonusInt + _seedBonusInt + _equipStatus.m_int; } }
	/// <summary>
	/// No seed bonus term: see the Crt and Ddg fields.
	/// </summary>
	protected float _baseCrt	{ get { return _orgCrt + _bonusCrt + _equipStatus.m_crt; } }
	protected float _baseDdg	{ get { return _orgDdg + _bonusDdg + _equipStatus.m_ddg; } }

	/// <summary>
	/// Example: org 100, bonus 5, seed 3, equipment 12 give a base of 120; a trait offset of 12 and
	/// a passive offset of 6 make a total of 138.
	/// </summary>
	public int m_totalHp	{ get { return _baseHp + _passiveOfsHp + _traitOfsHp; } }
	public int m_totalMp	{ get { return _baseMp + _passiveOfsMp + _traitOfsMp; } }
	public int m_totalAtk	{ get { return _baseAtk + _passiveOfsAtk + _traitOfsAtk; } }
	public int m_totalDef	{ get { return _baseDef + _passiveOfsDef + _traitOfsDef; } }
	public int m_totalAgl	{ get { return _baseAgl + _passiveOfsAgl + _traitOfsAgl; } }
	public int m_totalInt	{ get { return _baseInt + _passiveOfsInt + _traitOfsInt; } }
	public float m_totalCrt	{ get { return _baseCrt + _passiveOfsCrt + _traitOfsCrt; } }
	public float m_totalDdg	{ get { return _baseDdg + _passiveOfsDdg + _traitOfsDdg; } }

	/// <summary>
	/// True only while updatePassiveSkillOffset has left a non-zero offset on that stat; used to
	/// mark passive-boosted stats.
	/// </summary>
	public bool m_bPassiveOfsHp		{ get { return _passiveOfsHp != 0; } }
	public bool m_bPassiveOfsMp		{ get { return _passiveOfsMp != 0; } }
	public bool m_bPassiveOfsAtk	{ get { return _passiveOfsAtk != 0; } }
	public bool m_bPassiveOfsDef	{ get { return _passiveOfsDef != 0; } }
	public bool m_bPassiveOfsAgl	{ get { return _passiveOfsAgl != 0; } }
	public bool m_bPassiveOfsInt	{ get { return _passiveOfsInt != 0; } }
	public bool m_bPassiveOfsCrt	{ get { return _passiveOfsCrt != 0f; } }
	public bool m_bPassiveOfsDdg	{ get { return _passiveOfsDdg != 0f; } }

	/// <summary>
	/// Positive when the monster's detailed status beats its plain growth: the number of stats
	/// that carry a bonus.
	/// </summary>
	public int compareDetailStatus()
	{
		// Counts stats with a positive bonus; negative or zero bonuses add nothing. Example:
		// bonuses of 5 HP and 0.5 Crt give 2.
		int count = 0;
		if (_bonusHp > 0) count++;
		if (_bonusMp > 0) count++;
		if (_bonusAtk > 0) count++;
		if (_bonusDef > 0) count++;
		if (_bonusAgl > 0) count++;
		if (_bonusInt > 0) count++;
		if (_bonusCrt > 0f) count++;
		if (_bonusDdg > 0f) count++;
		return count;
	}

	/// <summary>
	/// The cost against the species' default cost: negative when the monster costs less.
	/// </summary>
	public int compareDetailCost()
	{
		// Without species data the default falls back to _cost itself, so the result is 0.
		return _cost - ((m_profSpecies != null) ? m_profSpecies.m_defaultCost : _cost);
	}

	//==================================================================
	// 装備
	//==================================================================
	public int m_equipUniqueId	{ get { return _equipUniqueId; } }
	public ProfileMonsterEquipStatus m_equipStatus	{ get { return _equipStatus; } }
	public bool m_bUpdateEquip	{ get { return _bUpdateEquip; } }

	/// <summary>
	/// Equips the player's equipment with this unique id (-1 removes it) and takes its status.
	/// </summary>
	public void updateEquip(int equipUniqueId)
	{
		// The flag is raised only for a different id, but the status is rebuilt on every call so
		// it follows the equipment's current totals.
		if (_equipUniqueId != equipUniqueId) {
			_bUpdateEquip = true;
		}
		_equipUniqueId = equipUniqueId;
		// An id that is not found among the user's equipment is treated like -1: the monster ends
		// up with no equipment status.
		ProfileEquip equip = (equipUniqueId != -1) ? ProfileSystem.m_profileUser.getProfileEquip(equipUniqueId) : null;
		if (equip != null) {
			// The damage-cut and guard-probability arrays are carried over from the previous
			// status; only the eight stat totals come from the equipment.
			_equipStatus = new ProfileMonsterEquipStatus(equip.m_totalHp, equip.m_totalMp, equip.m_totalAtk, equip.m_totalDef,
				equip.m_totalAgl, equip.m_totalInt, equip.m_totalCrt, equip.m_totalDdg,
				_equipStatus.m_aDamageCut, _equipStatus.m_aGuardProb);
		} else {
			// A fresh status also drops the damage-cut and guard-probability arrays.
			_equipStatus = new ProfileMonsterEquipStatus();
		}
		// Percentage traits read the equipment-inclusive base, so they are recomputed, and current
		// HP and MP are lowered if the new totals fall below them. Passive offsets are not
		// recomputed here.
		updateTraitOffset(true);
	}

	//==================================================================
	// スキル
	//==================================================================
	public ArrayList m_aMonsSkill	{ get { return _aMonsSkill; } }
	public ArrayList m_aPermitSkill	{ get { return _aPermitSkill; } }
	public bool m_bUpdateaPermitSkill	{ get { return _bUpdateaPermitSkill; } }
	/// <summary>
	/// The slot count depends only on rank, not on how many skills are listed.
	/// </summary>
	public int m_numSkillSlot	{ get { return MonsterCommon.getNumSkillSlotByRank(_rank); } }

	/// <summary>
	/// True when a skill has been learned at the current level.
	/// </summary>
	public bool m_bHaveSkill
	{
		get {
			foreach (ProfileMonsterSkill skill in _aMonsSkill) {
				// A skill's m_level is the level at which it is learned; a skill with m_level 5
				// counts from level 5 onwards.
				if (skill.m_level <= _level) {
					return true;
				}
			}
			return false;
		}
	}

	protected int _indexOfSkill(ProfileMonsterSkill skill)
	{
		// Tries IndexOf first, then falls back to the skill's own equals so an equal skill object
		// from elsewhere still finds its slot.
		int index = _aMonsSkill.IndexOf(skill);
		if (index == -1) {
			for (int i = 0; i < _aMonsSkill.Count; i++) {
				// Returns the first equal skill, so with duplicates only the earliest entry is
				// matched.
				if ((_aMonsSkill[i] as ProfileMonsterSkill).equals(skill)) {
					return i;
				}
			}
		}
		return index;
	}

	public bool isSkillPermit(ProfileMonsterSkill skill)
	{
		int index = _indexOfSkill(skill);
		// Unknown skills and skills without a permit entry count as permitted, matching the
		// default in setProfile.
		if (index < 0 || index >= _aPermitSkill.Count) {
			return true;
		}
		return AScomp.toBoolean(_aPermitSkill[index]);
	}

	public void setSkillPermit(ProfileMonsterSkill skill, bool bPermit)
	{
		int index = _indexOfSkill(skill);
		if (index >= 0) {
			setSkillPermitId(index, bPermit);
		}
	}

	public void setSkillPermitId(int index, bool bPermit)
	{
		// Pads with permitted entries so the index exists. Example: with 2 entries and index 4,
		// three true entries are added before index 4 is set.
		while (_aPermitSkill.Count <= index) {
			_aPermitSkill.Add(true);
		}
		// The flag is raised only when the stored value actually flips; padding alone does not
		// raise it.
		if (AScomp.toBoolean(_aPermitSkill[index]) != bPermit) {
			_aPermitSkill[index] = bPermit;
			_bUpdateaPermitSkill = true;
		}
	}

	/// <summary>
	/// Records which skills are learned now, for diffCaptureMonsSkill.
	/// </summary>
	public void captureMonsSkill()
	{
		// The capture is a snapshot of flags by index, so it stays valid only while the skill list
		// keeps its order.
		_aCaptureSkill = _learnedSkillFlags();
	}

	public void clearCaptureMonsSkill()
	{
		_aCaptureSkill = null;
	}

	/// <summary>
	/// One flag per skill: true for a skill learned since captureMonsSkill. Without a capture every
	/// flag is false.
	/// </summary>
	public ArrayList diffCaptureMonsSkill()
	{
		ArrayList aNow = _learnedSkillFlags();
		ArrayList aDiff = new ArrayList();
		for (int i = 0; i < aNow.Count; i++) {
			// Without a capture every skill counts as already learned, so nothing is new. Indices
			// past the capture count as not learned before.
			bool bBefore = (_aCaptureSkill == null) || (i < _aCaptureSkill.Count && AScomp.toBoolean(_aCaptureSkill[i]));
			aDiff.Add(AScomp.toBoolean(aNow[i]) && !bBefore);
		}
		return aDiff;
	}

	protected ArrayList _learnedSkillFlags()
	{
		ArrayList aFlag = new ArrayList();
		foreach (ProfileMonsterSkill skill in _aMonsSkill) {
			// Example: at level 10, skills with m_level 1, 10 and 20 give true, true, false.
			aFlag.Add(skill.m_level <= _level);
		}
		return aFlag;
	}

	//==================================================================
	// パッシブスキル
	//==================================================================
	public int m_passiveSkillId	{ get { return _passiveSkillId; } }
	public PassiveSkillHelper m_passiveSkill	{ get { return _passiveSkill; } }

	public bool hasPassiveSkill()
	{
		// A null helper counts as no passive skill; otherwise the helper decides.
		return _passiveSkill != null && _passiveSkill.isEnable();
	}

	/// <summary>
	/// Takes the offsets that the passive skills of the living party members give this monster.
	/// </summary>
	public void updatePassiveSkillOffset(ArrayList aAliveProfMons)
	{
		// Cleared first so the base below never includes an earlier passive result.
		clearPassiveSkillOffset();
		// The passive skill works on the base plus trait offsets, so traits must be current before
		// this is called.
		int baseHp = _baseHp + _traitOfsHp;
		int baseMp = _baseMp + _traitOfsMp;
		int baseAtk = _baseAtk + _traitOfsAtk;
		int baseDef = _baseDef + _traitOfsDef;
		int baseAgl = _baseAgl + _traitOfsAgl;
		int baseInt = _baseInt + _traitOfsInt;
		float baseCrt = _baseCrt + _traitOfsCrt;
		float baseDdg = _baseDdg + _traitOfsDdg;
		// Each offset is the helper's result minus its input. Example: a trait-inclusive Atk of
		// 220 that the helper returns as 242 gives an offset of 22.
		_passiveOfsHp = _passiveSkill.calcStatusHp(baseHp, this, aAliveProfMons) - baseHp;
		_passiveOfsMp = _passiveSkill.calcStatusMp(baseMp, this, aAliveProfMons) - baseMp;
		_passiveOfsAtk = _passiveSkill.calcStatusAtk(baseAtk, this, aAliveProfMons) - baseAtk;
		_passiveOfsDef = _passiveSkill.calcStatusDef(baseDef, this, aAliveProfMons) - baseDef;
		_passiveOfsAgl = _passiveSkill.calcStatusAgl(baseAgl, this, aAliveProfMons) - baseAgl;
		_passiveOfsInt = _passiveSkill.calcStatusInt(baseInt, this, aAliveProfMons) - baseInt;
		_passiveOfsCrt = _passiveSkill.calcStatusCrt(baseCrt, this, aAliveProfMons) - baseCrt;
		_passiveOfsDdg = _passiveSkill.calcStatusDdg(baseDdg, this, aAliveProfMons) - baseDdg;
	}

	public void clearPassiveSkillOffset()
	{
		_passiveOfsHp = _passiveOfsMp = _passiveOfsAtk = _passiveOfsDef = _passiveOfsAgl = _passiveOfsInt = 0;
		_passiveOfsCrt = _passiveOfsDdg = 0f;
	}

	//==================================================================
	// 特性
	//==================================================================
	public List<ProfileMonsterTrait> m_aTrait	{ get { return _aTrait; } }

	public ArrayList m_aTraitId
	{
		get {
			// A new list is built on each read, so changing it does not change the traits.
			ArrayList aId = new ArrayList();
			foreach (ProfileMonsterTrait trait in _aTrait) {
				aId.Add(trait.m_id);
			}
			return aId;
		}
	}

	/// <summary>
	/// The parameters of the traits that exist in the trait table.
	/// </summary>
	public ArrayList m_aTraitParam
	{
		get {
			ArrayList aParam = new ArrayList();
			foreach (ProfileMonsterTrait trait in _aTrait) {
				// Ids missing from the trait table are skipped, so this list can be shorter than
				// m_aTrait.
				TraitParam param = SkillManager.getInstance().getTraitParam(trait.m_id);
				if (param != null) {
					aParam.Add(param);
				}
			}
			return aParam;
		}
	}

	public int m_traitSlotNum	{ get { return MonsterCommon.getNumTraitSlotByRank(_rank); } }

	public bool canRemoveTrait(int traitId)
	{
		// Without species data every trait counts as removable.
		return (m_profSpecies == null) || m_profSpecies.canRemoveTrait(traitId);
	}

	/// <summary>
	/// True once the monster has been coupled often enough to release its latent trait.
	/// </summary>
	public bool isTraitRelease()
	{
		return getTraitReleaseRest() <= 0;
	}

	/// <summary>
	/// Couplings still needed to release the latent trait.
	/// </summary>
	public int getTraitReleaseRest()
	{
		int openNum = (m_profSpecies != null) ? m_profSpecies.m_latentTraitOpenNum : 0;
		// Example: an open number of 3 with 1 coupling leaves 2; with 5 couplings it is 0. Without
		// species data the open number is 0, so the trait counts as released.
		return (openNum > _numCouple) ? (openNum - _numCouple) : 0;
	}

	/// <summary>
	/// Replaces the non-fixed traits with the given trait ids; fixed traits stay.
	/// </summary>
	protected void _updateTrait(ArrayList aTraitId)
	{
		// A new list is built and assigned at the end, so a list taken earlier from m_aTrait is
		// not changed.
		List<ProfileMonsterTrait> aNew = new List<ProfileMonsterTrait>();
		foreach (ProfileMonsterTrait trait in _aTrait) {
			// Only FIX traits survive; any NORMAL trait not in aTraitId is dropped.
			if (trait.m_type == MonsterTraitType.FIX) {
				aNew.Add(trait);
			}
		}
		// Ids are added as NORMAL in the given order; duplicates are not filtered.
		foreach (object id in aTraitId) {
			aNew.Add(new ProfileMonsterTrait(AScomp.toInt(id), MonsterTraitType.NORMAL));
		}
		// The offsets are not recomputed here; updateTraitOffset must follow for the totals to
		// reflect the new traits.
		_aTrait = aNew;
	}

	/// <summary>
	/// Recomputes the status offsets of the status-up traits (trait types 17 to 24 add the
	/// coefficient, 25 to 32 add that percentage of the base). Sealed traits give none. With
	/// bKeepInRange the current HP and MP are held within the new totals.
	/// </summary>
	public void updateTraitOffset(bool bKeepInRange)
	{
		// The old offsets are cleared even when the traits are sealed, so sealing takes effect on
		// the next update.
		clearTraitOffset();
		// Traits sealed by the parade rule give no offsets at all.
		if (!_bParadeRuleSealTrait) {
			foreach (TraitParam param in m_aTraitParam) {
				_addTraitOffset(param);
			}
		}
		// Clamping reads m_totalHp, which also includes the current passive offsets.
		if (bKeepInRange) {
			_keepNowInRange();
		}
	}

	/// <summary>
	/// The battle form of updateTraitOffset: only the traits the ability manager has in effect
	/// count.
	/// </summary>
	public void updateTraitOffsetBattle(BattleAbilityManager abilityManager, ArrayList aAliveProfMons)
	{
		// Unlike updateTraitOffset, this never clamps current HP or MP.
		clearTraitOffset();
		if (!_bParadeRuleSealTrait) {
			// Only the traits in effect in battle count, not every trait in m_aTrait.
			foreach (TraitBase trait in abilityManager.getAvailableTraitAry()) {
				_addTraitOffset(trait.m_param as TraitParam);
			}
		}
	}

	public void clearTraitOffset()
	{
		_traitOfsHp = _traitOfsMp = _traitOfsAtk = _traitOfsDef = _traitOfsAgl = _traitOfsInt = 0;
		_traitOfsCrt = _traitOfsDdg = 0f;
	}

	protected void _addTraitOffset(TraitParam param)
	{
		// Null params and trait types that are not status-up add nothing.
		if (param == null || !TraitStatusUp.checkTraitType(param.m_traitType)) {
			return;
		}
		float coef = param.m_coefficient;
		// Each percentage case reads _baseX, which excludes all trait and passive offsets, so
		// traits never compound with each other and the order they are added in does not change
		// the result.
		switch (param.m_traitType) {
		case 17: _traitOfsHp += AScomp.toInt(coef); break;
		case 18: _traitOfsMp += AScomp.toInt(coef); break;
		case 19: _traitOfsAtk += AScomp.toInt(coef); break;
		case 20: _traitOfsDef += AScomp.toInt(coef); break;
		case 21: _traitOfsAgl += AScomp.toInt(coef); break;
		case 22: _traitOfsInt += AScomp.toInt(coef); break;
		case 23: _traitOfsCrt += coef; break;
		case 24: _traitOfsDdg += coef; break;
		// Example: a base of 250 HP and a coefficient of 10 add 25 HP.
		case 25: _traitOfsHp += AScomp.toInt(_baseHp * coef / 100f); break;
		case 26: _traitOfsMp += AScomp.toInt(_baseMp * coef / 100f); break;
		case 27: _traitOfsAtk += AScomp.toInt(_baseAtk * coef / 100f); break;
		case 28: _traitOfsDef += AScomp.toInt(_baseDef * coef / 100f); break;
		case 29: _traitOfsAgl += AScomp.toInt(_baseAgl * coef / 100f); break;
		case 30: _traitOfsInt += AScomp.toInt(_baseInt * coef / 100f); break;
		case 31: _traitOfsCrt += _baseCrt * coef / 100f; break;
		case 32: _traitOfsDdg += _baseDdg * coef / 100f; break;
		}
	}

	protected void _keepNowInRange()
	{
		// Only lowers values above the new totals; it never raises them.
		if (_nowHp > m_totalHp) _nowHp = m_totalHp;
		if (_nowMp > m_totalMp) _nowMp = m_totalMp;
	}

	//==================================================================
	// 耐性
	//==================================================================
	public int getResistVal(int resistId)
	{
		// resistId indexes the cloned species list directly.
		return AScomp.toInt(_aResist[resistId]);
	}

	public ProfileMonsterSpecies.DispResistInfo[] getDispResists()
	{
		return m_profSpecies.getDispResists();
	}

	//==================================================================
	// 編成
	//==================================================================
	public AsPoint m_formationPos
	{
		get { return _formationPos; }
		set { _formationPos = value; }
	}

	/// <summary>
	/// Maps a point of formation space into the given rectangle (a negative width mirrors it).
	/// </summary>
	public static AsPoint mapFormationPos(AsPoint pos, Rectangle rc)
	{
		// Example: a pos of (409.6, 414.5) in a rect at (0, 0) of size 100 by 50 maps to (50, 25).
		return new AsPoint(rc.x + (pos.x / FORMATION_WIDTH) * rc.width,
			rc.y + ((pos.y - FORMATION_TOP) / FORMATION_HEIGHT) * rc.height);
	}

	/// <summary>
	/// The inverse of mapFormationPos.
	/// </summary>
	public static AsPoint unmapFormationPos(AsPoint pos, Rectangle rc)
	{
		// Example: (50, 25) in the same rect maps back to (409.6, 414.5).
		return new AsPoint(((pos.x - rc.x) / rc.width) * FORMATION_WIDTH,
			((pos.y - rc.y) / rc.height) * FORMATION_HEIGHT + FORMATION_TOP);
	}

	/// <summary>
	/// The formation entry sent to the server (protocol 1021).
	/// </summary>
	public Hashtable getFormationObject()
	{
		Hashtable data = new Hashtable();
		data["id"] = _uniqId;
		// Coordinates are sent as strings of the integer value.
		data["formationX"] = AScomp.toInt(_formationPos.x).ToString();
		data["formationY"] = AScomp.toInt(_formationPos.y).ToString();
		data["strategy"] = _strategy;
		data["equipId"] = _equipUniqueId;
		// A clone, so later permit changes do not alter a payload already built.
		data["aPermit"] = _aPermitSkill.Clone();
		return data;
	}

	//==================================================================
	// 更新
	//==================================================================
	public bool m_bUpdateStatus		{ get { return _bUpdateStatus; } }
	public bool m_bUpdateStrategy	{ get { return _bUpdateStrategy; } }

	/// <summary>
	/// The status entry sent to the server (protocol 1051).
	/// </summary>
	public Hashtable getUpdateStatusObject()
	{
		Hashtable data = new Hashtable();
		data["id"] = _uniqId;
		// Sends the current HP and MP, not the totals.
		data["HP"] = _nowHp;
		data["MP"] = _nowMp;
		data["bDead"] = _bDead;
		return data;
	}

	public void resetUpdateFlag()
	{
		// Clears all four flags together, typically after the changes have been sent.
		_bUpdateStatus = false;
		_bUpdateEquip = false;
		_bUpdateStrategy = false;
		_bUpdateaPermitSkill = false;
	}

	/// <summary>
	/// Checks the status values against the sum taken when they were last set: 0 while they agree.
	/// A mismatch also sets m_bEnCh, which stays set.
	/// </summary>
	public int memoryCheck()
	{
		// Only the values in _calcCheckSum are checked; Crt, Ddg, max values, offsets and current
		// HP and MP are not covered.
		int ret = (_calcCheckSum() != _checkSum) ? 1 : 0;
		if (ret != 0) {
			_bEnCh = true;
		}
		return ret;
	}

	public bool m_bEnCh	{ get { return _bEnCh; } }

	protected int _calcCheckSum()
	{
		// Each value is folded in with sum * 31 + value, so the order of the array matters.
		// Example: species 2 and level 3 give 2 * 31 + 3 = 65 after the first step.
		int sum = _speciesId;
		int[] aValue = {
			_level, _rank, _orgHp, _orgMp, _orgAtk, _orgDef, _orgAgl, _orgInt,
			_bonusHp, _bonusMp, _bonusAtk, _bonusDef, _bonusAgl, _bonusInt,
			_seedBonusHp, _seedBonusMp, _seedBonusAtk, _seedBonusDef, _seedBonusAgl, _seedBonusInt,
		};
		foreach (int value in aValue) {
			// unchecked lets the sum wrap on overflow instead of throwing.
			sum = unchecked(sum * 31 + value);
		}
		return sum;
	}

	//==================================================================
	protected void _setSeedBonus(Hashtable seed, bool bKeepIfNull = false)
	{
		// With bKeepIfNull a missing table leaves the current values alone; without it, the reads
		// below turn null into zeros.
		if (seed == null && bKeepIfNull) {
			return;
		}
		// Only the six integer stats have a seed bonus.
		_seedBonusHp = _readInt(seed, "HP");
		_seedBonusMp = _readInt(seed, "MP");
		_seedBonusAtk = _readInt(seed, "Atk");
		_seedBonusDef = _readInt(seed, "Def");
		_seedBonusAgl = _readInt(seed, "Agl");
		_seedBonusInt = _readInt(seed, "Int");
	}

	protected static int _readInt(Hashtable data, string key)
	{
		// A null table gives 0 for every key.
		return (data != null) ? AScomp.toInt(data[key]) : 0;
	}

	protected static float _readFloat(Hashtable data, string key)
	{
		return (data != null) ? AScomp.toFloat(data[key]) : 0f;
	}

	protected static bool _readBool(Hashtable data, string key, bool bDefault)
	{
		// Unlike _readInt, this needs a non-null table because it calls ContainsKey; setProfile
		// only calls it after its own null check.
		return data.ContainsKey(key) ? AScomp.toBoolean(data[key]) : bDefault;
	}
}
