/// <summary>
/// Holds one ability's settings. setXmlData reads them from a single XML node, and read-only
/// virtual properties expose them so a subclass can override them. Nothing is filled in until
/// setXmlData runs: before that the condition list is null, numbers are zero and strings are null.
/// Each damage attribute is read twice, once as an int and once as a float, so callers can take
/// either form of the same value. m_aResist packs the two resist values into a fresh list on each
/// read, so changing that list leaves the fields untouched.
/// </summary>
public class AbilityParam
{
	protected	int					_id;
	protected	string				_name;
	protected	string				_swf;
	protected	int					_hierarchy;
	protected	int					_resist1;
	protected	int					_resist2;
	
	/// <summary>
	/// Condition ids come from child elements named Condition, in document order, and duplicates
	/// are kept.
	/// </summary>
	protected	System.Collections.ArrayList	_aConditionId;
	
	protected	int					_conditionPower;			//!< 条件変化量
	protected	int					_hitCheck;
	protected	int					_lottery;
	protected	int					_fixLot;
	
	protected	int					_damage;
	protected	int					_damageMax;
	/// <summary>
	/// Filled from the damageCap attribute, not from an attribute named damageCapMax; the float
	/// twin below reads the same attribute.
	/// </summary>
	protected	int					_damageCapMax;
	
	protected	float				_damageNumber;
	protected	float				_damageMaxNumber;
	protected	float				_damageCapMaxNumber;
	protected	int					_damageLimit;
	
	protected	bool				_bEnemyOnly;
	protected	string				_explanation;
	
	protected	bool				_bTraitHierarchy;
	
	/**
	 * コンストラクタ
	 *
	 * @param	なし
	 *
	 * @return	なし
	 */
	public AbilityParam()
	{
	}
	
	/**
	 * 特性パラメータの取得
	 *
	 * @param	なし
	 *
	 * @return	特性パラメータ
	 */
	virtual	public	int		m_id				{ get{ return _id; } }
	virtual	public	string	m_name				{ get{ return _name; } }
	virtual	public	string	m_swf				{ get{ return _swf; } }
	virtual	public	int		m_hierarchy			{ get{ return _hierarchy; } }
	virtual	public	int		m_resist1			{ get{ return _resist1; } }
	virtual	public	int		m_resist2			{ get{ return _resist2; } }
	virtual	public	System.Collections.ArrayList	m_aResist{ get{ return new System.Collections.ArrayList((new int[] {_resist1, _resist2})); } }
	/// <summary>
	/// Returns the stored list itself, so changes a caller makes to it show up in later reads.
	/// </summary>
	virtual	public	System.Collections.ArrayList	m_aConditionId{ get{ return _aConditionId; } }
	virtual	public	int		m_conditionPower	{ get{ return _conditionPower; } }
	virtual	public	int		m_hitCheck			{ get{ return _hitCheck; } }
	virtual	public	int		m_lottery			{ get{ return _lottery; } }
	virtual	public	int		m_fixLot			{ get{ return _fixLot; } }
	virtual	public	int		m_damage			{ get{ return _damage; } }
	virtual	public	int		m_damageMax			{ get{ return _damageMax; } }
	virtual	public	int		m_damageCapMax		{ get{ return _damageCapMax; } }
	virtual	public	int		m_damageLimit		{ get{ return _damageLimit; } }
	virtual	public	float	m_damageNumber		{ get{ return _damageNumber; } }
	virtual	public	float	m_damageMaxNumber	{ get{ return _damageMaxNumber; } }
	virtual	public	float	m_damageCapMaxNumber{ get{ return _damageCapMaxNumber; } }
	virtual	public	bool	m_bEnemyOnly		{ get{ return _bEnemyOnly; } }
	virtual	public	string	m_explanation		{ get{ return _explanation; } }
	
	/// <summary>
	/// Fixed at 0 here; only an override returns anything else.
	/// </summary>
	virtual public	int		m_reflectType		{ get{ return 0; } }

			public	bool	m_bTraitHierarchy	{ get{ return _bTraitHierarchy; } }

	
	/**
	 * サムネール用SWFパスの取得
	 *
	 * @param	なし
	 *
	 * @return	サムネール用SWFパス
	 */
	virtual	public	string	m_swfPath{ get{ return "Skill/" + _swf; } }
	
	/**
	 * XMLデータから情報を設定
	 *
	 * @param	skillXml	XMLデータ
	 *
	 * @return	なし
	 */
	virtual	public	void	setXmlData(XMLNode skillXml)
	{
		_id						= AScomp.toInt(skillXml["@id"]);
		_name					= skillXml["@name"] as string;
		// A missing swf attribute becomes an empty string rather than null, so m_swfPath never
		// concatenates a null.
		_swf					= (skillXml["@swf"] != null) ? skillXml["@swf"] as string : "";
		_hierarchy				= ZnUtils.getXmlAttrInt(skillXml["@hierarchy"]);
		_resist1				= ZnUtils.getXmlAttrInt(skillXml["@resist1"]);
		_resist2				= ZnUtils.getXmlAttrInt(skillXml["@resist2"]);

		// A new list on each call, so loading the same object twice does not pile up ids from the
		// earlier node.
		_aConditionId = new System.Collections.ArrayList();
		XMLNodeList	aCon = skillXml.elements();
		foreach( XMLNode condition in aCon ){
			if( condition.localName().ToString() == "Condition" ){
				_aConditionId.Add( AScomp.toInt(condition["@id"]) );
			}
		}
		
		_conditionPower			= AScomp.toInt(skillXml["@conditionPower"]);
		_hitCheck				= AScomp.toInt(skillXml["@hitcheck"]);
		_lottery				= AScomp.toInt(skillXml["@lottery"]);
		_fixLot					= AScomp.toInt(skillXml["@fixLot"]);
		_damage					= AScomp.toInt(skillXml["@damage"]);
		_damageMax				= AScomp.toInt(skillXml["@damageMax"]);
		_damageCapMax			= AScomp.toInt(skillXml["@damageCap"]);
		_damageNumber			= AScomp.toFloat(skillXml["@damage"]);
		_damageMaxNumber		= AScomp.toFloat(skillXml["@damageMax"]);
		_damageCapMaxNumber		= AScomp.toFloat(skillXml["@damageCap"]);
		_damageLimit			= AScomp.toInt(skillXml["@damageLimit"]);
		// Any nonzero result counts as true.
		_bEnemyOnly				= AScomp.toInt(skillXml["@enemyOnly"]) != 0;
		// A missing attribute gives an empty string, and each [br] marker becomes a newline, e.g.
		// "Hits[br]twice" becomes "Hits\ntwice".
		_explanation			= ((skillXml["@explanation"] as string) ?? "").Replace("[br]", "\n");

		// Never read from XML; reset to false on every load, and its accessor is the only one that
		// is not virtual.
		_bTraitHierarchy		= false;
	}
}
