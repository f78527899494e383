/*
 * Holds one monster's level-up result: the monster id, the experience gained, a list of experience
 * values, and accumulated level and stat offsets. It is filled either from a server hashtable by
 * setNetData or from per-level quest data by setQuestLevelupParam. genMaxLevelUp builds a
 * hashtable with only the id and maxLevel set and feeds it through setNetData, so that path parses
 * the same way as server data.
 */
using System.Collections;

public class ProfileMonsterLevelup
{
	private int _monsUniqId;
	private int _addedExp;
	private ArrayList _aExpNext;

	private int _ofsLevel;
	private int _ofsHp;
	private int _ofsMp;
	private int _ofsAtk;
	private int _ofsDef;
	private int _ofsInt;
	private int _ofsAgl;
	private int _ofsRank;
	private int _ofsMaxLevel;
	private int _ofsSynthe;
	private float _ofsCrt;
	private float _ofsDdg;

	public ProfileMonsterLevelup()
	{
		_aExpNext = new ArrayList();
	}

	public static ProfileMonsterLevelup genMaxLevelUp(ProfileMonster pm, int upValue)
	{
		// The Crt and Ddg keys are absent, so setNetData leaves those offsets at 0; every other
		// offset except maxLevel is 0.
		Hashtable orgData = new Hashtable();
		orgData["id"] = pm.m_uniqId;
		orgData["exp"] = 0;
		orgData["aExpNext"] = new ArrayList();
		orgData["level"] = 0;
		orgData["HP"] = 0;
		orgData["MP"] = 0;
		orgData["Atk"] = 0;
		orgData["Def"] = 0;
		orgData["Int"] = 0;
		orgData["Agl"] = 0;
		orgData["rank"] = 0;
		orgData["maxLevel"] = upValue;
		orgData["synthe"] = 0;
		
		ProfileMonsterLevelup data = new ProfileMonsterLevelup();
		data.setNetData(orgData);
		return data;
	}

	//>Getter/Stter-------------------------------------------------


	//プロパティ
	public int monsUniqId
	{
		get { return _monsUniqId; }
		set { _monsUniqId = value; }
	}
	public int addedExp{ get{ return _addedExp; } }
	public ArrayList aExpNext{ get{ return _aExpNext; } }
	
	//オフセット値取得/指定
	public int ofsRank
	{
		get { return _ofsRank; }
		set { _ofsRank = value; }
	}
	public int ofsMaxLevel
	{
		get { return _ofsMaxLevel; }
		set { _ofsMaxLevel = value; }
	}
	public int ofsSynthe
	{
		get { return _ofsSynthe; }
		set { _ofsSynthe = value; }
	}
	public int ofsLevel
	{
		get { return _ofsLevel; }
		set { _ofsLevel = value; }
	}
	public int ofsHp
	{
		get { return _ofsHp; }
		set { _ofsHp = value; }
	}
	public int ofsMp
	{
		get { return _ofsMp; }
		set { _ofsMp = value; }
	}
	public int ofsAtk
	{
		get { return _ofsAtk; }
		set { _ofsAtk = value; }
	}
	public int ofsDef
	{
		get { return _ofsDef; }
		set { _ofsDef = value; }
	}
	public int ofsInt
	{
		get { return _ofsInt; }
		set { _ofsInt = value; }
	}
	public int ofsAgl
	{
		get { return _ofsAgl; }
		set { _ofsAgl = value; }
	}
	public float ofsCrt
	{
		get { return _ofsCrt; }
		set { _ofsCrt = value; }
	}

	public float ofsDdg
	{
		get { return _ofsDdg; }
		set { _ofsDdg = value; }
	}
	
	//>-------------------------------------------------------------
	
	
	//>Function-----------------------------------------------------

	//サーバから送られてきた情報をセットアップ
	public void setNetData(Hashtable data)
	{
		_monsUniqId = AScomp.toInt( data["id"] );
		_addedExp = AScomp.toInt( data["exp"] );
		// This is a cast, not a copy, so the object shares the hashtable's list; a value that is
		// not an ArrayList throws InvalidCastException.
		_aExpNext = (ArrayList)data["aExpNext"];
		
		_ofsLevel = AScomp.toInt( data["level"] );
		_ofsHp = AScomp.toInt( data["HP"] );
		_ofsMp = AScomp.toInt( data["MP"] );
		_ofsAtk = AScomp.toInt( data["Atk"] );
		_ofsDef = AScomp.toInt( data["Def"] );
		_ofsInt = AScomp.toInt( data["Int"] );
		_ofsAgl = AScomp.toInt( data["Agl"] );
		
		_ofsRank = AScomp.toInt( data["rank"] );
		_ofsMaxLevel = AScomp.toInt( data["maxLevel"] );
		_ofsSynthe = AScomp.toInt( data["synthe"] );
		
		// Reset first so that an absent Crt or Ddg key gives 0 instead of a value left over from
		// an earlier call.
		_ofsCrt = 0;
		_ofsDdg = 0;
		
		if ( data.ContainsKey("Crt")){
			_ofsCrt = AScomp.toFloat( data["Crt"] );
		}
		if ( data.ContainsKey("Ddg")){
			_ofsDdg = AScomp.toFloat( data["Ddg"] );
		}
	}

	//>-------------------------------------------------------------

	public void setQuestLevelupParam(int monsUniqId, int addedExp, ArrayList aLvupParam, int preExp, int nextExp )
	{
		_monsUniqId = monsUniqId;
		_addedExp = addedExp;
		// The list starts with preExp, gains one exp per level entry and ends with nextExp, so it
		// holds Count+2 values.
		_aExpNext = new ArrayList ((new int[]{preExp}));
		
		// Every offset is reset, but only level and the six base stats are summed below, so rank,
		// maxLevel, synthe, Crt and Ddg stay 0.
		_ofsLevel = 0;
		_ofsHp = 0;
		_ofsMp = 0;
		_ofsAtk = 0;
		_ofsDef = 0;
		_ofsInt = 0;
		_ofsAgl = 0;
		_ofsRank = 0;
		_ofsMaxLevel = 0;
		_ofsSynthe = 0;
		_ofsCrt = 0;
		_ofsDdg = 0;
		
		int len = aLvupParam.Count;
		for( int i=0; i<len; i++ ){
			// Each element counts as one level; an element that is not a
			// ProfileJourneyLevelupParam becomes null and throws on the next field read. Example:
			// entries with exp 100 and 250, preExp 40 and nextExp 400 give ofsLevel 2 and aExpNext
			// [40, 100, 250, 400].
			ProfileJourneyLevelupParam lvp = aLvupParam[i] as ProfileJourneyLevelupParam;
			
			_ofsLevel++;
			_ofsHp 	+= lvp.ofsHp;
			_ofsMp 	+= lvp.ofsMp;
			_ofsAtk += lvp.ofsAtk;
			_ofsDef += lvp.ofsDef;
			_ofsAgl += lvp.ofsAgl;			
			_ofsInt += lvp.ofsInt;			
			_aExpNext.Add( lvp.exp );
		}
		
		_aExpNext.Add(nextExp);
	}

}
