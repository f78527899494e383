/*
 * Holds one skill's static data read from an XML node. setXmlData first lets AbilityParam fill the
 * shared fields, then copies each skill-specific attribute into a private field that a read-only
 * property returns unchanged. The private fields are assigned only in setXmlData, so values change
 * only when it runs again. The public constants give local names to ConstDefine skill codes, so
 * callers can compare m_category, m_bound, m_damageType and m_reflectType against them.
 * m_aAdditionalSe adds an extra sound-effect id for two fixed skill ids.
 */
using UnityEngine;
using System.Collections;

public class SkillParam : AbilityParam
{
	// 系統（@hierarchy）: 奥義スキル
	public const int _HIERARCHY_MAIN		= ConstDefine.SKILL_HIERARCHY_SPECIAL;
	// 分類（@category）
	public const int _CATEGORY_HEALING		= ConstDefine.SKILL_CATEGORY_HEALING;
	public const int CATE_DB_ATTACK0		= ConstDefine.SKILL_CATEGORY_ATTACK;
	public const int CATE_DB_ATTDOWN		= ConstDefine.SKILL_CATEGORY_WEAKENING;
	/// <summary>
	/// CATE_DB_HEAL and _CATEGORY_HEALING take the same ConstDefine value, so either name matches a
	/// healing skill.
	/// </summary>
	public const int CATE_DB_HEAL			= ConstDefine.SKILL_CATEGORY_HEALING;
	public const int CATE_DB_REVIVE			= ConstDefine.SKILL_CATEGORY_REVIVAL;
	public const int CATE_DB_ATTUP0			= ConstDefine.SKILL_CATEGORY_POWERUP;
	/// <summary>
	/// Its value is ConstDefine's category count, not a named ConstDefine category code.
	/// </summary>
	public const int CATE_ABSORB			= ConstDefine.NUM_SKILL_CATEGORY;		// 吸収（上の六分類の外）
	// 範囲（@bound）
	public const int BOUND_MYSELF			= ConstDefine.SKILL_BOUND_ME;					// 自分のみ
	public const int BOUND_DEPEND			= ConstDefine.SKILL_BOUND_ATTACK_HEAR_CIRCLE;	// 自分中心の円範囲
	// ダメージ計算（@damageType）
	public const int _DAMAGE_TYPE_FIX		= ConstDefine.SKILL_DAMAGE_TYPE_FIX;
	public const int _DAMAGE_TYPE_PHYSICAL	= ConstDefine.SKILL_DAMAGE_TYPE_PHYSICAL;
	public const int _DAMAGE_TYPE_INT		= ConstDefine.SKILL_DAMAGE_TYPE_INT;
	public const int _DAMAGE_TYPE_HPRATIO	= ConstDefine.SKILL_DAMAGE_TYPE_HP_RATIO;
	public const int _DAMAGE_TYPE_MPRATIO	= ConstDefine.SKILL_DAMAGE_TYPE_MP_RATIO;
	// 当たりチェック（@hitcheck）
	public const int _HIT_CHECK_HIT			= ConstDefine.SKILL_HITCHECK_SURELY;	// 必中
	public const int _HIT_CHECK_HITATK		= ConstDefine.SKILL_HITCHECK_PHYSICAL;	// 物理攻撃と同じ
	public const int _HIT_CHECK_RESIST		= ConstDefine.SKILL_HITCHECK_TABLE;		// 状態異常抵抗判定
	public const int _HIT_CHECK_ITEM		= ConstDefine.SKILL_HITCHECK_FIX;		// 固定値
	// リフレクタイプ（@refType）
	public const int _REFLECT_REFLECT		= ConstDefine.SKILL_REFLECT_TYPE_ADDITIONAL;

	/// <summary>
	/// Backing fields for the read-only properties below, each set by exactly one assignment in
	/// setXmlData.
	/// </summary>
	private int _hitEffectType;
	private int _effAction;
	private int _reflect;
	private int _reflectType;
	private int _bound;
	private int _distance;
	private int _category;
	private int _orbit;
	private bool _bReversible;
	private int _damageType;
	private int _expendMp;
	private int _needMp;
	private int _mpType;
	private int _numAtkMin;
	private int _numAtkMax;
	private int _enchantTurn;
	private int _seStart;
	private int _seMy;
	private int _seBullet;
	private int _seAction;
	private int _seHit;
	private float _learnPer;
	private float _learnMaxPer;
	private float _critical;
	
	/// <summary>
	/// Builds a new list on every read, so a caller may add to it without affecting later reads.
	/// Skills 84 and 85 get sound id 218; every other skill gets an empty list.
	/// </summary>
	public System.Collections.ArrayList m_aAdditionalSe
	{
		get
		{
			ArrayList aSe = new ArrayList();
			switch(m_id){
			case 84:
			case 85:
				aSe.Add(218);
				break;
			}
			return aSe;
		}
	}

	public int m_hitEffectType
	{
		get{return _hitEffectType;}
	}

	public int m_effAction
	{
		get{return _effAction;}
	}

	public int m_reflect
	{
		get{return _reflect;}
	}

	public override int m_reflectType
	{
		get{return _reflectType;}
	}

	public int m_bound
	{
		get{return _bound;}
	}

	public int m_distance
	{
		get{return _distance;}
	}

	public int m_category
	{
		get{return _category;}
	}

	public int m_orbit
	{
		get{return _orbit;}
	}

	public bool m_bReversible
	{
		get{return _bReversible;}
	}

	public int m_damageType
	{
		get{return _damageType;}
	}

	public int m_expendMp
	{
		get{return _expendMp;}
	}

	public int m_needMp
	{
		get{return _needMp;}
	}

	public int m_mpType
	{
		get{return _mpType;}
	}

	public int m_numAtkMin
	{
		get{return _numAtkMin;}
	}

	public int m_numAtkMax
	{
		get{return _numAtkMax;}
	}
	
	public int m_enchantTurn
	{
		get{return _enchantTurn;}
	}
	
	public int m_seStart
	{
		get{return _seStart;}
	}
	
	public int m_seMy
	{
		get{return _seMy;}
	}
	
	public int m_seBullet
	{
		get{return _seBullet;}
	}
	
	public int m_seAction
	{
		get{return _seAction;}
	}
	
	public int m_seHit
	{
		get{return _seHit;}
	}
	
	public float m_learnPer
	{
		get{return _learnPer;}
	}
	
	public float m_learnMaxPer
	{
		get{return _learnMaxPer;}
	}
	
	public float m_critical
	{
		get{return _critical;}
	}
	
	public override void setXmlData(XMLNode skillXml)
	{
		// Must come first so the AbilityParam fields are filled before the skill-specific ones;
		// none of the later reads depends on another.
		base.setXmlData(skillXml);
		
		// Most integer attributes go through ZnUtils.getXmlAttrInt, while distance, reversible,
		// expendMp and needMp use AScomp.toInt. Before moving an attribute to the other helper,
		// check how each helper treats a missing or non-numeric value.
		this._hitEffectType = ZnUtils.getXmlAttrInt(skillXml["@hitEffect"]);
		this._effAction = ZnUtils.getXmlAttrInt(skillXml["@effAction"]);
		this._reflect = ZnUtils.getXmlAttrInt(skillXml["@reflection"]);
		this._reflectType = ZnUtils.getXmlAttrInt(skillXml["@refType"]);
		this._bound = ZnUtils.getXmlAttrInt(skillXml["@bound"]);
		this._distance = AScomp.toInt(skillXml["@distance"]);
		
		this._category = ZnUtils.getXmlAttrInt(skillXml["@category"]);
		this._orbit = ZnUtils.getXmlAttrInt(skillXml["@orbit"]);
		// Any nonzero number counts as reversible; 0, or any text that toInt turns into 0, gives
		// false.
		this._bReversible = AScomp.toInt(skillXml["@reversible"]) != 0;
		this._damageType = ZnUtils.getXmlAttrInt(skillXml["@damageType"]);
		
		// This literal text is stored as 0 instead of being passed to toInt, so m_expendMp returns
		// 0 for it, just as it does for a skill with no MP cost.
		if(AScomp.toString(skillXml["@expendMp"]) == "残り半分"){
			this._expendMp = 0;
		}
		else{
			this._expendMp = AScomp.toInt(skillXml["@expendMp"]);
		}
		
		this._needMp = AScomp.toInt(skillXml["@needMp"]);
		this._mpType = ZnUtils.getXmlAttrInt(skillXml["@mpType"]);
		
		this._numAtkMin = ZnUtils.getXmlAttrInt(skillXml["@numAtkMin"]);
		this._numAtkMax = ZnUtils.getXmlAttrInt(skillXml["@numAtkMax"]);
		
		// The enchant turn count is read from the @enchantScale attribute.
		this._enchantTurn = ZnUtils.getXmlAttrInt(skillXml["@enchantScale"]);
		
		// Sound-effect ids, one per stage of the skill. TraitParam.m_aAdditionalSe skips any of
		// these that equal -1.
		this._seStart = ZnUtils.getXmlAttrInt(skillXml["@se_start"]);
		this._seMy = ZnUtils.getXmlAttrInt(skillXml["@se_my"]);
		this._seBullet = ZnUtils.getXmlAttrInt(skillXml["@se_bullet"]);
		this._seAction = ZnUtils.getXmlAttrInt(skillXml["@se_action"]);
		this._seHit = ZnUtils.getXmlAttrInt(skillXml["@se_hit"]);
		// The learn rates and the critical value are parsed as floats, unlike the integer fields
		// above.
		this._learnPer = AScomp.toFloat(skillXml["@learnPer"]);
		this._learnMaxPer = AScomp.toFloat(skillXml["@learnMaxPer"]);
		this._critical = AScomp.toFloat(skillXml["@critical"]);
		
		// Only the exact text "true" sets the base flag; "True", "1" or any other text leaves it
		// false.
		this._bTraitHierarchy = (skillXml["@bTraitHierarchy"].ToString() == "true") ? true :false;

	}

}
