/// <summary>
/// Holds one condition's parameters behind read-only properties, filled by setXmlData from the
/// attributes of a Condition XML node. Numbers go through AScomp.toInt and text through
/// AScomp.toString, while each flag is true only when its attribute is exactly the string "true".
/// Some properties read differently named attributes: m_bRleaseBattleEnd reads bReleaseBattleEnd
/// and m_recoveryMessage reads recoveryMes. Condition uses the auto-end bounds for its lifetime,
/// m_repeatFrame for periodic effects, and m_power with m_powerLimit for effect size.
/// ConditionManager reads m_bNextTurnEnd to end conditions at the next turn.
/// </summary>
public class ConditionData
{
	protected int		_numSynthe;
	protected int		_maxLevel;
	protected int		_id;	
	protected string	_name;
	protected int		_autoEndMin;	
	protected int		_autoEndMax;
	protected bool		_bRleaseBattleEnd;	
	protected bool		_bNextTurnEnd;		
	protected string	_endType;	
	protected int		_repeatFrame;	
	protected int		_power;	
	protected int		_powerLimit;	
	protected bool		_bEffect;	
	protected string	_symbol;	
	protected string	_recoveryMessage;	

	public ConditionData()
	{
	}

	public int m_numSynthe
	{
		get{return _numSynthe;}
	}
	public int m_maxLevel
	{
		get{return _maxLevel;}
	}
	public int m_id
	{
		get{return _id;}
	}

	public string m_name
	{
		get{return _name;}
	}
	
	public int m_autoEndMin
	{
		get{return _autoEndMin;}
	}
	
	public int m_autoEndMax
	{
		get{return _autoEndMax;}
	}

	public bool m_bRleaseBattleEnd
	{
		get{return _bRleaseBattleEnd;}
	}

	public bool m_bNextTurnEnd
	{
		get{return _bNextTurnEnd;}
	}
	public int m_repeatFrame
	{
		get{return _repeatFrame;}
	}

	public int m_power
	{
		get{return _power;}
	}

	public int m_powerLimit
	{
		get{return _powerLimit;}
	}
	public bool m_bEffect
	{
		get{return _bEffect;}
	}
	public string m_symbol
	{
		get{return _symbol;}
	}
	public string m_recoveryMessage
	{
		get{return _recoveryMessage;}
	}
	public void setXmlData(XMLNode element)
	{
		_id					= AScomp.toInt(		element["@id"]);
		_name				= AScomp.toString(	element["@name"]);
		_autoEndMin			= AScomp.toInt(		element["@autoEndMin"]);
		_autoEndMax			= AScomp.toInt(		element["@autoEndMax"]);
		_bRleaseBattleEnd	= (string)element["@bReleaseBattleEnd"] == "true";
		_bNextTurnEnd	= (string)element["@bNextTurnEnd"] == "true";
		_repeatFrame		= AScomp.toInt(		element["@repeatFrame"]);
		_power				= AScomp.toInt(		element["@power"]);
		_powerLimit			= AScomp.toInt(		element["@powerLimit"]);
		_bEffect			= (string)element["@bEffect"] == "true";
		_symbol				= AScomp.toString(	element["@symbol"]);
		_recoveryMessage	= AScomp.toString(	element["@recoveryMes"]);
	}
}
