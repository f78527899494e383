/*
 * Holds one trait's data read from XML, on top of AbilityParam. setXmlData fills the type, tribe,
 * probability, coefficient, timing, effect names and duplication flag, plus the ids of any
 * Connection child elements. isExecute rolls against the stored probability. For three trait ids,
 * the animation name and extra sounds are taken from a fixed SkillParam fetched from SkillManager,
 * so those traits play that skill's effects.
 */
using UnityEngine;
using System.Collections;

public class TraitParam : AbilityParam
{
	// 特性の種類（m_traitType、ConstDefine.TRAIT_TYPE_*）
	public static class TYPE {
		/// <summary>
		/// Local names for ConstDefine trait type codes, for comparison with m_traitType.
		/// </summary>
		public const int KOKOROE = ConstDefine.TRAIT_TYPE_KOKOROE;
		public const int KILLER = ConstDefine.TRAIT_TYPE_KILLER;
		public const int RESIST_BE_DAMAGE = ConstDefine.TRAIT_TYPE_TSUKAITE;			// 使い手：相手の耐性を下げる
		public const int TURN = ConstDefine.TRAIT_TYPE_AFTER_ACTION;					// 行動終了後に発動
		public const int CRITICAL_TENSION = ConstDefine.TRAIT_TYPE_CRITICAL_DAMAGE;
		public const int USE_SKILL = ConstDefine.TRAIT_TYPE_USE_SKILL;
		public const int GUARD_DAMAGE = ConstDefine.TRAIT_TYPE_GUARD_DAMAGE;
		public const int GUARD_SKILL = ConstDefine.TRAIT_TYPE_GUARD_SKILL;
		public const int RESIST_TARGET = ConstDefine.TRAIT_TYPE_RESIST_SET_TARGET;
		public const int DAMAGE_CUT = ConstDefine.TRAIT_TYPE_DAMAGE_CUT;
		public const int FANATIC = ConstDefine.TRAIT_TYPE_HIERARCHY_SKILL;			// 系統ごとのダメージ倍率
	}
	// 特性ID（TraitID）
	public static class ID {
		/// <summary>
		/// Local names for trait ids, for comparison with m_id.
		/// </summary>
		public const int METAL_BODY_BIG = TraitID.METAL_BODY;
		public const int METAL_DAMAGE = TraitID.METAL_KILLER;
		public const int CANTA_ATK_UP = TraitID.TSUNENI_ATTACKCANTA;
		public const int CANTA_MAHO_UP = TraitID.TSUNENI_MAHOCANTA;
		public const int FAINT_GAUGE = TraitID.TENSHINOKIMAGURE;
		public const int SINONBI_BARRIER = 344;										// 倒れても働くシノビバリヤ（TraitID の 1..343 の次）
	}
	private string _effDispName;
	private int _traitType;
	protected float _coefficient;
	protected int _timing;
	protected string _effectMine;
	protected string _effectTarget;
	protected ArrayList _aConnection;
	protected bool _bDuplication;
	protected int _tribe;
	protected int _probability;
	
	/// <summary>
	///　表示用の特技名を返します
	/// </summary>
	/// <returns>表示用の特技名</returns>
	public string m_effDispName
	{
		get{ return _effDispName; }
	}
	
	public int m_traitType
	{
		get{return _traitType;}
	}
	
	public float m_coefficient
	{
		get{return _coefficient;}
	}
	
	public int m_timing
	{
		get{return _timing;}
	}
	
	public string m_effectMine
	{
		get{return _effectMine;}
	}
	
	public string m_effectTarget
	{
		get{return _effectTarget;}
	}
	
	public int m_attribute
	{
		// Returns the base m_resist1 value under another name; it has no field of its own.
		get{return this.m_resist1;}
	}
	
	public ArrayList m_aConnection
	{
		get{return _aConnection;}
	}
	
	public bool m_bDuplication
	{
		get{return _bDuplication;}
	}

	public int m_tribe
	{
		get{return _tribe;}
	}

	public int m_probability
	{
		get{return _probability;}
	}
	
	/// <summary>
	/// 表示用の特技名を取得
	/// </summary>
	/// <returns>表示用特技名</returns>
	public string getEffDispName()
	{
		// Falls back to m_name only when the display name is exactly the empty string.
		return (_effDispName != string.Empty)? _effDispName : m_name;
	}

	public override void setXmlData(XMLNode skillXml)
	{
		base.setXmlData (skillXml);
	
		this._effDispName = AScomp.toString(skillXml["@effDispName"]);
		this._traitType = AScomp.toInt(skillXml["@traitType"]);
		this._tribe = AScomp.toInt(skillXml["@tribe"]);
		this._probability = AScomp.toInt(skillXml["@probability"]);
		this._coefficient = AScomp.toFloat(skillXml["@coefficient"]);
		this._timing = AScomp.toInt(skillXml["@timing"]);
		this._effectMine = AScomp.toString(skillXml["@effectMine"]);
		this._effectTarget = AScomp.toString(skillXml["@effectTarget"]);
		// Any nonzero value allows duplication.
		this._bDuplication = AScomp.toInt(skillXml["@duplication"]) != 0;
		
		this._aConnection = new ArrayList();
		// Scans every direct child, keeps only the ones named Connection and converts each one's
		// @id to int; other children are ignored.
		XMLNodeList xmlList = skillXml.elements();
		foreach(XMLNode xml in xmlList){
		    if(xml.localName().ToString() == "Connection"){
		    	this._aConnection.Add(AScomp.toInt(xml["@id"]));
		    }
		}
	}
	
	public bool isExecute()
	{
		// The trait fires when the probability is at least the rolled value. For example,
		// probability 30 fires on any roll of 30 or less. Whether 0 or 100 can be rolled depends
		// on getRange16's bounds.
		return (_probability >= ZnRandom.globalInstance().getRange16(0, 100))? true : false;
	}
	
	public override string m_swf
	{
		get
		{
			string strSwf = base.m_swf;
			SkillParam skillParam = null;
			
			// Traits 198, 161 and 162 take the animation of skills 30, 130 and 129 in turn; other
			// ids keep the base value.
			switch(m_id){
			case 198:
				skillParam = SkillManager.getInstance().getSkillParam(30);
				break;
			case 161:
				skillParam = SkillManager.getInstance().getSkillParam(130);
				break;
			case 162:
				skillParam = SkillManager.getInstance().getSkillParam(129);
				break;
			}
			
			// If SkillManager returns null, the base value is kept.
			if(skillParam != null){
				strSwf = skillParam.m_swf;
			}
			
			return strSwf;
		}
	}
	
	public ArrayList m_aAdditionalSe
	{
		get
		{
			// A new list is built on every read. Traits 144 and 145 add sound 218 directly, and
			// the three mapped traits copy their skill's stage sounds in order.
			ArrayList aSe = new ArrayList();
			SkillParam skillParam = null;
			
			switch(m_id){
			case 198:
				skillParam = SkillManager.getInstance().getSkillParam(30);
				break;
			case 161:
				skillParam = SkillManager.getInstance().getSkillParam(130);
				break;
			case 162:
				skillParam = SkillManager.getInstance().getSkillParam(129);
				break;
			case 144:
			case 145:
				aSe.Add(218);
				break;
			}
			
			if(skillParam != null){
				// An id of -1 is skipped, so a skill with fewer sounds set adds fewer entries.
				if(skillParam.m_seStart != -1){aSe.Add(skillParam.m_seStart);}
				if(skillParam.m_seMy != -1){aSe.Add(skillParam.m_seMy);}
				if(skillParam.m_seBullet != -1){aSe.Add(skillParam.m_seBullet);}
				if(skillParam.m_seAction != -1){aSe.Add(skillParam.m_seAction);}
				if(skillParam.m_seHit != -1){aSe.Add(skillParam.m_seHit);}
			}
			
			return aSe;
		}
	}
}
