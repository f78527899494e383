/*
 * One level-up step: the level, experience and six stat offsets read from server data, plus
 * optional detail tables for base growth and star-power bonus. addParam lets a caller total the
 * offsets of several steps onto one instance.
 */
using System.Collections;

public class ProfileJourneyLevelupParam
{
	private int _level;
	public int level {
		get { return _level; }
		set { _level = value; }
	}
	
	private int _exp;
	public int exp {
		get { return _exp; }
		set { _exp = value; }
	}
	
	private int _ofsHp;
	public int ofsHp {
		get { return _ofsHp; }
		set { _ofsHp = value; }
	}
	
	private int _ofsMp;
	public int ofsMp {
		get { return _ofsMp; }
		set { _ofsMp = value; }
	}
	
	private int _ofsAtk;
	public int ofsAtk {
		get { return _ofsAtk; }
		set { _ofsAtk = value; }
	}
	
	private int _ofsDef;
	public int ofsDef {
		get { return _ofsDef; }
		set { _ofsDef = value; }
	}
	
	private int _ofsInt;
	public int ofsInt {
		get { return _ofsInt; }
		set { _ofsInt = value; }
	}
	
	private int _ofsAgl;
	public int ofsAgl {
		get { return _ofsAgl; }
		set { _ofsAgl = value; }
	}

	/// <summary>
	/// 育成基礎値
	/// </summary>
	private Hashtable _baseDetail;
	public Hashtable m_baseDetail {
		get { return _baseDetail; }
	}
	
	/// <summary>
	/// 星の力ボーナス値
	/// </summary>
	private Hashtable _seedBonusDetail;
	public Hashtable m_seedBonusDetail {
		get { return _seedBonusDetail; }
	}
	
	
	
	public ProfileJourneyLevelupParam()
	{
		
	}
	
	public void setProfileObject( Hashtable data, ProfileMonsterSpecies profSpecies )
	{
		_level = AScomp.toInt( data["level"] );
		_exp = AScomp.toInt( data["exp"] );
		_ofsHp = AScomp.toInt( data["HP"] );
		_ofsMp = AScomp.toInt( data["MP"] );
		_ofsAtk = AScomp.toInt( data["Atk"] );
		_ofsDef = AScomp.toInt( data["Def"] );
		_ofsInt = AScomp.toInt( data["Int"] );
		_ofsAgl = AScomp.toInt( data["Agl"] );

        var aParameterDetail = data["aParameterDetail"] as ArrayList;
        // When the detail list is present it needs at least two entries: index 0 holds the base
        // growth table and index 1 the bonus table.
        if ( aParameterDetail != null ) {
            // 育成基礎値
            _baseDetail = ZnUtils.clone(aParameterDetail[0]) as Hashtable;
            // 星の力ボーナス値
            _seedBonusDetail = ZnUtils.clone(aParameterDetail[1]) as Hashtable;
        } else {
            // Without detail data both tables are null, so readers of m_baseDetail and
            // m_seedBonusDetail must check for null.
            _baseDetail = null;
            _seedBonusDetail = null;
        }
	}

	public void addParam( ProfileJourneyLevelupParam param )
	{
		// Only the six offsets are summed; level, exp and the detail tables stay as they were.
		// Example: ofsHp 5 plus a step with ofsHp 3 gives 8.
		_ofsHp += param.ofsHp;
		_ofsMp += param.ofsMp;
		_ofsAtk += param.ofsAtk;
		_ofsDef += param.ofsDef;
		_ofsInt += param.ofsInt;
		_ofsAgl += param.ofsAgl;
	}
}
