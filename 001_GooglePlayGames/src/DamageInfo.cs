/*
 * Holds one damage event between an attacker and a defender: its type, amount and origin (root),
 * the skill, condition or trait behind it, plus flags and correction ratios. The constructor runs
 * reset, so a new instance and a reused one start from the same defaults. clone builds a fresh
 * instance and copies fields across. getDamageInfoHashData and setDamageInfoHashData move the
 * event to and from a string-keyed Hashtable. calcDispDamageRatio and updateDispBaseDamageValue
 * derive a displayed base damage from _value, the two ratios and m_totalNumCombo.
 */
using System.Collections;
using pumpkin.display;
using pumpkin.geom;

public class DamageInfo
{
	// タイプ.
	public const int TYPE_HP_DAMAGE = 0;
	public const int TYPE_HP_HEAL = 1;
	public const int TYPE_MP_DAMAGE = 2;				// mp減少.
	public const int TYPE_MP_HEAL = 3;					// mp増加.
	public const int TYPE_MP_ABSORB = 4;				// mp吸収.
	public const int TYPE_RESIST_ABSORB = 5;			// 無効・吸収.
	public const int TYPE_RESIST_INVALID = 6;			// 無効（反射).
	public const int TYPE_SUICIDE = 7;					// 自殺.
	public const int TYPE_DIE_INSTANTLY = 8;			// 即死.
	/// <summary>
	/// Same value as TYPE_RESIST_INVALID (6), so the two names cannot be told apart at run time.
	/// </summary>
	public const int _REFLECT = TYPE_RESIST_INVALID;	// 反射.
	// タイプの別名.
	public static class TYPE {
		public const int HEAL_HP = TYPE_HP_HEAL;
		public const int HEAL_MP = TYPE_MP_HEAL;
		/// <summary>
		/// DECREASE_MP and MAGIC both equal 2, while HEAL is 4 (absorb) and not HEAL_HP (1).
		/// </summary>
		public const int DECREASE_MP = TYPE_MP_DAMAGE;
		public const int MAGIC = TYPE_MP_DAMAGE;		// MPを奪う側のダメージ.
		public const int HEAL = TYPE_MP_ABSORB;			// MPを奪った側の回復.
	}
	// 発生元（_root）: スキル=1、状態異常=2、特性=3、反射=4、即死=5、それ以外（通常攻撃）=0.
	public static class ROOT {
		public const int ATTACK = 0;
		/// <summary>
		/// These values drive the switch in getDamageInfoHashData: only 1, 2 and 3 put an id into
		/// the saved table.
		/// </summary>
		public const int SKILL = 1;
		public const int CONDITION = 2;
		public const int TRAIT = 3;
		public const int REFLECT = 4;
		public const int DEATH = 5;
	}
	public static class SORT {
		/// <summary>
		/// Equals ROOT.TRAIT (3).
		/// </summary>
		public const int TRAIT = ROOT.TRAIT;
	}
	public static class LIFE {
		/// <summary>
		/// Equals ROOT.SKILL (1).
		/// </summary>
		public const int REVIVE = ROOT.SKILL;		// 吸収スキルによる回復.
	}

	// 付随情報.
	private bool _bSimulation;							// シミュレーションタイプかどうか.
	private int _attackMonsterId;						// 攻撃側ID.
	/// <summary>
	/// Display ids are -1 after reset until assigned through their properties, while the stack ids
	/// are fixed by the constructor or by setDamageInfoHashData.
	/// </summary>
	private int _attackDispId;							// 攻撃側ID.
	private int _defenceMonsterId;						// 防御側ID.
	private int _defenceDispId;							// 防御側ID.
	private int _type;									// タイプ.
	private int _value;									// ダメージ値.
	/// <summary>
	/// Neither reset nor clone touches this field, and updateDispBaseDamageValue uses
	/// m_totalNumCombo instead.
	/// </summary>
	private int _numCombo;								// コンボ数
	private bool _bAreaOfEffect;						// 全体被攻撃フラグ.
	private bool _bCritical;							// クリティカルフラグ.
	private ArrayList _aConditionId;					// 付加する状態異常のID配列.
	private int _killType;								// 死に方.
	
	private int _resist;								// キャラクターに発生した各種耐性.
	
	/// <summary>
	/// Multiplied with _slayerDamageRatio in calcDispDamageRatio; both are 1.0 after reset.
	/// </summary>
	private float _resistDamageRatio = 1.0f;			// 属性等耐性によるダメージ補正.
	private int _resistId;								// 無効(吸収/反射)したキャラクターのID.

	// どの効果から発生したメッセージか.
	// 必要に応じて追加すること.
	private int _root;									// スキル=1、状態異常=2、特性=3、反射=4、即死=5
	/// <summary>
	/// The condition, skill and trait ids are -1 when unset, and getDamageInfoHashData saves only
	/// the one that matches _root.
	/// </summary>
	private int _conditionId;
	private bool _bTrait;
	private int _useSkillId;
	private int _useTraitId;
	
	private bool _bGamble;								// ギャンブルによる攻撃かどうか.
	private bool _bReflect;								// 反射によるダメージかどうか.
	/// <summary>
	/// -1 means not reflected, and m_bReflect is derived from this field alone.
	/// </summary>
	private int _reflectId;								// 反射種類.
	
	private bool _bSlipDamage;
	private float _slayerDamageRatio = 1.0f;			// 特効によるダメージ補正.
	
	private int _tension;								// 怒り値補正.
	
	private int _baseDamage;							// アルゴリズムによる基礎ダメージ.

	/// <summary>
	/// Written only by updateDispBaseDamageValue, so it keeps its old value until that is called
	/// again.
	/// </summary>
	private int _dispBaseDamageValue;					// 表示用のベースダメージ.

	

	/** コンストラクタ.
	 * @param attackId 攻撃側.
	 * @param defenceId 防御側.
	 */
	public DamageInfo( int attackId, int defenceId, int type=TYPE_HP_DAMAGE, int value=0, int root=0  )
	{
		_attackMonsterId = attackId;
		_defenceMonsterId = defenceId;
		
		m_totalNumCombo = 1;
		
		// reset sets every remaining per-event field; _numCombo stays at its default 0.
		this.reset( type, value, root );
	}
	
	
	/** リセット */
	public void reset( int type, int value, int root )
	{
		_type = type;
		_value = value;
		_bCritical = false;
		// A new list on each reset means lists taken earlier through m_aConditionId or clone are
		// not shared with this one.
		_aConditionId = new ArrayList();
		_killType = 0;
		_resist = 1;		// C++と違い、1はパーフェクト（フィルターでは除外）.
		_resistId = -1;
		_root = root;
		_bTrait = true;
		_bReflect = false;
		_reflectId = -1;
		_conditionId = -1;
		_useSkillId = -1;
		_useTraitId = -1;
		_bGamble = false;
		_tension = 0;
		// -1 marks the base damage as not yet set, and getDamageInfoHashData asserts on that
		// value.
		_baseDamage = -1;
		
		_attackDispId = -1;
		_defenceDispId = -1;
		
		m_totalNumCombo = 1;
		
		m_bSlayerDamage = false;
		_slayerDamageRatio = 1.0f;
		_resistDamageRatio = 1.0f;
		_bSlipDamage = false;
		_bAreaOfEffect = false;
		// The Zaki and Mahotora flags are not cleared here, so once an add method sets them they
		// stay set across reset.
		m_extendMahotoraAbsorbMp = 0;
	}
	
	
	/** コピー */
	public DamageInfo clone()
	{
		// The constructor runs reset, so any field not copied below keeps its reset default in the
		// copy.
		DamageInfo damage = new DamageInfo( _attackMonsterId, _defenceMonsterId );
		damage._attackDispId = _attackDispId;
		damage._defenceDispId = _defenceDispId;
		damage._type = _type;
		damage._value = _value;
		damage._bCritical = _bCritical;
		// ArrayList.Clone is a shallow copy, but the boxed ints inside it make the new list
		// independent in practice.
		damage._aConditionId = _aConditionId.Clone() as ArrayList;
		damage._killType = _killType;
		damage._resist = _resist;
		damage._resistId = _resistId;
		damage._root = _root;
		damage._bTrait = _bTrait;
		damage._conditionId = _conditionId;
		damage._useSkillId = _useSkillId;
		damage._useTraitId = _useTraitId;
		damage._bGamble = _bGamble;
		damage._tension = _tension;
		damage._baseDamage = _baseDamage;
		damage._bAreaOfEffect = _bAreaOfEffect;
		damage._bReflect = _bReflect;
		damage._reflectId = _reflectId;
		damage._bSlipDamage = _bSlipDamage;
		
		damage.m_bExtendZaki = m_bExtendZaki;
		
		damage.m_bExtendMahotora = m_bExtendMahotora;
		damage.m_extendMahotoraAbsorbMp = m_extendMahotoraAbsorbMp;
		
		damage.m_totalNumCombo = m_totalNumCombo;

		return damage;
	}
	
	
	/** ダメージデータ取得 */
	public Hashtable getDamageInfoHashData()
	{
		Hashtable saveHash = new Hashtable();
		saveHash[ "fromMonsId" ] = _attackMonsterId;
		saveHash[ "reflectId" ] = _reflectId;
		saveHash[ "fromMonsDispId" ] = _attackDispId;
		saveHash[ "monsId" ] = _defenceMonsterId;
		saveHash[ "monsDispId" ] = _defenceDispId;
		saveHash[ "damage" ] = _value;
		// All three ids default to -1 and the switch below fills at most one. For example root 2
		// with conditionId 7 saves conditionId 7, skillId -1 and traitId -1; roots 0, 4 and 5
		// leave all three at -1.
		saveHash[ "skillId" ] = -1;
		saveHash[ "conditionId" ] = -1;
		saveHash[ "traitId" ] = -1;
		saveHash[ "bCritical" ] = _bCritical;
		saveHash[ "tension" ] = _tension;
		// Only warns through DebugUtil; the -1 value is still saved.
		DebugUtil.assert( _baseDamage != -1, Printf.printf( "基本ダメージ設定漏れ skillId:%d, conditionId:%d, traitId:%d - BattleDamageInfo", _useSkillId, _conditionId, _useTraitId ) );
		saveHash[ "baseDamage" ] = _baseDamage;
		saveHash[ "root" ] = _root;
		
		switch( _root ) {
			case 1: saveHash[ "skillId" ] = _useSkillId; break;
			case 2:
				saveHash[ "conditionId" ] = _conditionId;
				break;
			case 3: saveHash[ "traitId" ] = _useTraitId; break;
		}
		
		return saveHash;
	}
	
	
	/** ダメージデータ読込 */
	public void setDamageInfoHashData( Hashtable dataObj )
	{
		// Reads back the keys written by getDamageInfoHashData; fields without a key, such as
		// type, resist and combo counts, keep their current values.
		_attackMonsterId = AScomp.toInt( dataObj[ "fromMonsId" ] );
		_attackDispId = AScomp.toInt( dataObj[ "fromMonsDispId" ] );
		_defenceMonsterId = AScomp.toInt( dataObj[ "monsId" ] );
		_defenceDispId = AScomp.toInt( dataObj[ "monsDispId" ] );
		_value = AScomp.toInt( dataObj[ "damage" ] );
		_root = AScomp.toInt( dataObj[ "root" ] );
		// The ids come back exactly as saved, so the two that did not match root return as -1.
		_useSkillId	= AScomp.toInt( dataObj[ "skillId" ] );
		_conditionId = AScomp.toInt( dataObj[ "conditionId" ] );
		_useTraitId	= AScomp.toInt( dataObj[ "traitId" ] );
		_bCritical = AScomp.toBoolean( dataObj[ "bCritical" ] );
		_tension = AScomp.toInt( dataObj[ "tension" ] );
		_reflectId = AScomp.toInt( dataObj[ "reflectId" ] );
		_baseDamage = AScomp.toInt( dataObj[ "baseDamage" ] );
	}

	/// <summary>
	/// Neither reset nor clone sets this flag.
	/// </summary>
	public bool m_bSimulation {
		get { return _bSimulation; }
		set { _bSimulation = value; }
	}
	
	/**　攻撃者スタックID取得 */
	public int m_attackMonsterId	{ get { return _attackMonsterId; } }

	/**　攻撃者モンスター表示ID取得 */
	public int m_attackDispId	{ get { return _attackDispId; } set { _attackDispId = value; } }

	/** 防御者のスタックID取得 */
	public int m_defenceMonsterId	{ get { return _defenceMonsterId; } }

	/** 防御者のモンスター表示ID取得 */
	public int m_defenceDispId	{ get { return _defenceDispId; } set { _defenceDispId = value; } }
	
	/** ダメージタイプ取得 */
	public int m_type		{ get { return _type; } set { _type = value; } }
	
	/** ダメージ値取得 */
	public int m_value		{ get { return _value; } set { _value = value; } }
	
	/** コンボ数取得 */
	public int m_numCombo	{ get { return _numCombo; } set { _numCombo = value; } }
	
	/** 全体被攻撃かどうか */
	public bool m_bAreaOfEffect	{ get { return _bAreaOfEffect; } set { _bAreaOfEffect = value; } }
	
	/** クリティカルメッセージ表示フラグ取得 */
	public bool m_bCritical	{ get { return _bCritical; } set { _bCritical = value; } }

	/** 状態異常のID配列取得 */
	public ArrayList m_aConditionId { get { return _aConditionId.Clone() as ArrayList; } }
	
	// ↓が無いと、m_aConditionIdに追加しても反映されないので追加。
	// 別にm_aConditionIdから取得しても、_aConditionIdが変更されることはない。
	/** 状態異常のID配列を追加 */	
	public void addCondition( int id ) { _aConditionId.Add( id ); }
	/// <summary>
	/// Appends to the internal list, unlike edits to the copy returned by m_aConditionId.
	/// </summary>
	public void addConditionArray( ArrayList aId ) { _aConditionId.AddRange( aId ); }
	
	/** 死に方 */
	public int m_killType	{ get { return _killType; } set { _killType = value; } }
	
	/** 耐性 */
	public int m_resist		{ get { return _resist; } set { _resist = value; } }
	
	/** 無効ID */
	public int m_resistId	{ get { return _resistId; } set { _resistId = value; } }
	
	/** ルート */
	public int m_root		{ get { return _root; } set { _root = value; } }
	
	/** キャラその原因となった状態異常のID */
	public int m_conditionId	{ get { return _conditionId; } set { _conditionId = value; } }

	/** キャラその原因となった特性を使うかどうか */
	public bool m_bTrait	{ get { return _bTrait; } set { _bTrait = value; } }

	/** キャラその原因となったスキルのID */
	public int m_useSkillId	{ get { return _useSkillId; } set { _useSkillId = value; } }

	/** キャラその原因となった特性のID */
	public int m_useTraitId	{ get { return _useTraitId; } set { _useTraitId = value; } }

	/** ギャンブルの攻撃かどうか取得 */
	public bool m_bGamble { get { return _bGamble; } set { _bGamble = value; } }

	/** 反射によるダメージかどうか */
	public bool m_bReflect { get { return (m_reflectId != -1); } }
	
	/** リフレクターによるダメージかどうか取得 */
	public int m_reflectId		{ get { return _reflectId; } set { _reflectId = value; } }

	/** 時間の経過によりダメージが発生したかどうか */
	public bool m_bSlipDamage	{ get { return _bSlipDamage; } set { _bSlipDamage = value; } }
	
	/** 怒り値補正 */
	public int m_tension		{ get { return _tension; } set { _tension = value; } }

	/** 基礎ダメージ */
	public int m_baseDamage		{ get { return _baseDamage; } set { _baseDamage = value; } }


	/** 全コンボ数 */
	public int m_totalNumCombo { private get; set; }

	/** 通常攻撃かどうか */
	public bool m_bNormalAttack { get { return ( _type == TYPE_HP_DAMAGE && _useSkillId == -1 && _useTraitId == -1 && m_bReflect == false && _bSlipDamage == false ); } }


	/** ザキを加味 */
	public void addZakiAttack( bool bZakiAttack ) { this.m_bExtendZaki |= bZakiAttack; }
	/// <summary>
	/// Set only through addZakiAttack, which ORs the flag in, so once true it stays true.
	/// </summary>
	public bool m_bExtendZaki { get; private set; }


	/** 属性などを加味 */
	public void addMahotoraAttack( bool bMahotoraAttack, int absorbMp ) {
		this.m_bExtendMahotora |= bMahotoraAttack;
		// Absorbed MP adds up across calls (for example 5 and then 3 gives 8), and only reset
		// zeroes it.
		this.m_extendMahotoraAbsorbMp += absorbMp;
	}
	public bool m_bExtendMahotora { get; private set; }
	public int m_extendMahotoraAbsorbMp { get; private set; }


	/** 属性などダメージ割合(/Config.A_PERFECT_RESIST_VALUE) */
	public float m_resistDamageRatio { get { return _resistDamageRatio; } set { _resistDamageRatio = value; } }

	/** 特攻の追加ダメージ割合 */
	public bool m_bSlayerDamage { get; private set; }
	/// <summary>
	/// Assigning any value, even 1.0, marks slayer damage as present; only reset clears the mark.
	/// </summary>
	public float m_slayerDamageRatio { get { return _slayerDamageRatio; }
										set {	this.m_bSlayerDamage = true;
												_slayerDamageRatio = value;
										}}

	/** ダメージ割合を計算 */
	public int calcDispDamageRatio() {
		// The product of the two ratios is floored, so 1.5 × 1.0 gives 1.
		int ratio = UnityEngine.Mathf.FloorToInt( _resistDamageRatio * _slayerDamageRatio );
		// A floored ratio of 0 (for example 0.5 × 1.0) becomes 1, which keeps the division in
		// updateDispBaseDamageValue away from zero.
		return (ratio == 0) ? ( 1 ) : ( ratio );
	}

	/** ベースのダメージを更新 */
	public void updateDispBaseDamageValue() {
		// Divides the damage by the ratio and then by the total combo count. For example _value
		// 300 with ratios 2.0 and 1.5 gives a ratio of 3, and with 2 combos the result is
		// floor(300 / 3 / 2) = 50.
		_dispBaseDamageValue = UnityEngine.Mathf.FloorToInt( (float)_value / (float)this.calcDispDamageRatio() / this.m_totalNumCombo );
	}

	/** 表示ベースのダメージを返す */
	public int m_dispBaseDamageValue { get { return _dispBaseDamageValue; } private set { _dispBaseDamageValue = value; } }
}
