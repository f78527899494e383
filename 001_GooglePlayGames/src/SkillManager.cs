/*
 * Holds skill and trait parameter tables loaded from two XML files, and sums trait bonuses for
 * monster stats. A single instance is reached through getInstance. initialize must run before
 * loadData or any lookup, because the tables start null and only initialize or the load callbacks
 * create them. loadData starts both loads, each callback rebuilds its id and name tables, and
 * m_bEndLoad becomes true only after both callbacks have run.
 */
using UnityEngine;
using System.Collections;

public class SkillManager {
	protected bool		_bEndLoadSkill;
	protected bool		_bEndLoadTrait;
	protected Hashtable	_aSkillParam;
	protected Hashtable	_oSkillNameToId;
	protected Hashtable	_aTraitParam;
	protected Hashtable	_oTraitNameToId;
	
	public SkillManager(Blocker blocker)
	{
	}
	
	/// <summary>
	/// The instance is created on the first call, without locking.
	/// </summary>
	private static SkillManager _inscance	= null;
	public static SkillManager getInstance()
	{
		if( _inscance == null ) {
			_inscance = new SkillManager(new Blocker());
		}
		return _inscance;
	}
	
	/// <summary>
	/// Resets the tables and completion flags. Running this after a load empties the data until
	/// loadData is called again.
	/// </summary>
	public void initialize() {
		_bEndLoadSkill	= false;
		_bEndLoadTrait	= false;
		_aSkillParam	= new Hashtable();
		_oSkillNameToId	= new Hashtable();
		_aTraitParam	= new Hashtable();
		_oTraitNameToId	= new Hashtable();
	}
	
	public bool		m_bEndLoad			{ get{ return _bEndLoadSkill && _bEndLoadTrait; } }
	
	public void loadData()
	{
		_loadSkillParam();
		_loadTraitParam();
	}
	
	/// <summary>
	/// Returns null for an id of any type other than int or string. An unknown name becomes -1,
	/// which finds nothing unless a skill has id -1.
	/// </summary>
	public SkillParam getSkillParam(object idObj)
	{
		int id = -1;
		if( idObj is int )					id = AScomp.toInt(idObj);
		else if( idObj is string )			id = skillName2Id((string)idObj);
		else									return null;
		return _aSkillParam[id] as SkillParam;
	}

	/// <summary>
	/// A name that appears twice in the XML maps to the id of the later entry, because the callback
	/// overwrites the earlier one.
	/// </summary>
	public int skillName2Id(string name)
	{
		if( _oSkillNameToId.ContainsKey(name) == false )		{ return -1; }
		return AScomp.toInt(_oSkillNameToId[name]);
	}
	
	public string skillId2Name(int id)
	{
		SkillParam param = getSkillParam(id);
		if( param != null )		return param.m_name;
		return string.Empty;
	}        
	
	/// <summary>
	/// Works the same way as getSkillParam, but on the trait tables.
	/// </summary>
	public TraitParam getTraitParam(object idObj)
	{
		int id = -1;
		if( idObj is int )					id = AScomp.toInt(idObj);
		else if( idObj is string )			id = traitName2Id((string)idObj);
		else									return null;
		return _aTraitParam[id] as TraitParam;
	}

	public int traitName2Id(string name)
	{
		if( _oTraitNameToId.ContainsKey(name) == false )		{ return -1; }
		return AScomp.toInt(_oTraitNameToId[name]);
	}
	
	public string traitId2Name(int id)
	{
		TraitParam param = getTraitParam(id);
		if( param != null )		return param.m_name;
		return string.Empty;
	}
	
	/// <summary>
	/// Returns only the bonus, not the stat. It adds the flat m_damageNumber of every type 17 trait
	/// to ZnUtils.calcPercent of defVal with the summed m_damage of type 25 traits, and only the
	/// second part is rounded up. The other integer stats follow the same pattern with their own
	/// pair of codes.
	/// </summary>
	public int calcTraitBonusHp(int defVal, ArrayList aTraitId)
	{
		int ret = AScomp.toInt(_calcTraitBonusAdd(aTraitId, 17));
		ret += (int)Mathf.Ceil(_calcTraitBonusMul(defVal, aTraitId, 25));
		return ret;
	}
	
	public int calcTraitBonusMp(int defVal, ArrayList aTraitId)
	{
		int ret = AScomp.toInt(_calcTraitBonusAdd(aTraitId, 18));
		ret += (int)Mathf.Ceil(_calcTraitBonusMul(defVal, aTraitId, 26));
		return ret;
	}
	
	public int calcTraitBonusAtk(int defVal, ArrayList aTraitId)
	{
		int ret = AScomp.toInt(_calcTraitBonusAdd(aTraitId, 19));
		ret += (int)Mathf.Ceil(_calcTraitBonusMul(defVal, aTraitId, 27));
		return ret;
	}
	
	public int calcTraitBonusDef(int defVal, ArrayList aTraitId)
	{
		int ret = AScomp.toInt(_calcTraitBonusAdd(aTraitId, 20));
		ret += (int)Mathf.Ceil(_calcTraitBonusMul(defVal, aTraitId, 28));
		return ret;
	}
	
	public int calcTraitBonusAgl(int defVal, ArrayList aTraitId)
	{
		int ret = AScomp.toInt(_calcTraitBonusAdd(aTraitId, 21));
		ret += (int)Mathf.Ceil(_calcTraitBonusMul(defVal, aTraitId, 29));
		return ret;
	}
	
	public int calcTraitBonusInt(int defVal, ArrayList aTraitId)
	{
		int ret = AScomp.toInt(_calcTraitBonusAdd(aTraitId, 22));
		ret += (int)Mathf.Ceil(_calcTraitBonusMul(defVal, aTraitId, 30));
		return ret;
	}
		
	/// <summary>
	/// Both parts stay unrounded here, unlike in the integer variants.
	/// </summary>
	public float calcTraitBonusCri(float defVal, ArrayList aTraitId)
	{
		// 確率は変化切り捨ては一度しかしない
		float ret = _calcTraitBonusAdd(aTraitId, 23);
		ret += _calcTraitBonusMul(defVal, aTraitId, 31);
		return ret;
	}
	
	public float calcTraitBonusDdg(float defVal, ArrayList aTraitId)
	{
		// 確率は変化切り捨ては一度しかしない
		float ret = _calcTraitBonusAdd(aTraitId, 24);
		ret += _calcTraitBonusMul(defVal, aTraitId, 32);
		return ret;
	}
	
	/// <summary>
	/// Reads traits through the shared instance rather than this one, and skips unknown ids and
	/// traits of other types. Every element of aTraitId must be an int for the foreach cast.
	/// </summary>
	protected float _calcTraitBonusAdd(ArrayList aTraitId, int type)
	{
		float ret = 0;
		foreach( int iterId in aTraitId )
		{
			TraitParam trait = SkillManager.getInstance().getTraitParam(iterId);
			if( trait == null )					continue;
			if( trait.m_traitType != type)		continue;
			ret += trait.m_damageNumber;
		}
		return ret;
	}
	
	/// <summary>
	/// Sums m_damage over the matching traits, so traits of 10 and 5 pass 15 together with defVal.
	/// A sum of 0 returns 0 without calling calcPercent.
	/// </summary>
	protected float _calcTraitBonusMul(float defVal, ArrayList aTraitId, int type)
	{
		int totalMul = 0;
		foreach( int iterId in aTraitId )
		{
			TraitParam trait = SkillManager.getInstance().getTraitParam(iterId);
			if( trait == null )					continue;
			if( trait.m_traitType != type)		continue;
			totalMul += trait.m_damage;
		}
		if( totalMul == 0 )		return 0;
		return ZnUtils.calcPercent(defVal, totalMul);
	}
	
	/// <summary>
	/// Hierarchy 7 returns every trait. Any other value returns the skills whose m_hierarchy
	/// matches. The order follows Hashtable enumeration, which is not fixed.
	/// </summary>
	public ArrayList getSkillParamAryByHerarcy(int hierarcy)
	{
		ArrayList ret = new ArrayList();
		if( hierarcy == 7 )
		{
			foreach( TraitParam trait in _aTraitParam.Values )
			{
				ret.Add(trait);
			}
		}
		else
		{
			foreach( SkillParam skill in _aSkillParam.Values )
			{
				if( skill == null )						continue;
				if( skill.m_hierarchy != hierarcy )		continue;
				ret.Add(skill);
			}
		}
		return ret;
	}
	
	// スキルパラメーター読込み
	protected void _loadSkillParam()
	{
		XmlLoader loader = new XmlLoader();
		loader.load("parameter/SkillParameter.xml", _cbLoadedSkillParam);
	}
	
	// スキルパラメーター読込み終了
	protected void _cbLoadedSkillParam(XmlLoader loader)
	{
		XMLNode xml_root		= loader.m_xml;
		_aSkillParam			= new Hashtable();
		_oSkillNameToId			= new Hashtable();
		foreach( XMLNode xml in xml_root.GetNodeList("Skill") ){
			SkillParam param		= new SkillParam();
			param.setXmlData(xml);
			_aSkillParam[param.m_id]	= param;
			_oSkillNameToId[param.m_name]	= param.m_id;
		}
		loader.release();
		
		_bEndLoadSkill				= true;
	}
	
	// 特性パラメーター読込み
	protected void _loadTraitParam()
	{
		XmlLoader loader = new XmlLoader();
		loader.load("parameter/TraitParameter.xml", _cbLoadedTraitParam);
	}
	
	// 特性パラメーター読込み終了
	protected void _cbLoadedTraitParam(XmlLoader loader)
	{
		XMLNode xml_root			= loader.m_xml;
		_aTraitParam				= new Hashtable();
		_oTraitNameToId				= new Hashtable();
		foreach( XMLNode xml in xml_root.GetNodeList("Trait") ){
			TraitParam param		= new TraitParam();
			param.setXmlData(xml);
			_aTraitParam[param.m_id]		= param;
			_oTraitNameToId[param.m_name]	= param.m_id;
		}
		loader.release();
		
		_bEndLoadTrait				= true;
	}
	
	//--------------------------------------------------
	// blocker
	//--------------------------------------------------
	public class Blocker {}
}
