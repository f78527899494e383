/*
 * Holds a monster's base stats, level, cost and rank, plus separate passive, equipment,
 * forced-display and limit stat sets, and turns them into coloured display strings. Values come in
 * through the Hashtable constructor. generate packs plain arguments into such a Hashtable so both
 * paths share it, and clone rebuilds through generate before copying flags and stat sets. Each
 * stat getter picks the forced value when one is set, otherwise original plus passive, and passes
 * it to _makeDispStr, whose colouring depends on flags set through the write-only properties.
 */
using System.Collections;

// レベルやランクイン表、ステータスイン
// 「+」「-」表示対応の基礎ステータスクラス
public class ProfileMonsBasicStatus
{
	int _level;
	int _levelMax;
	/// <summary>
	/// These sets are allocated up front, so getters read them without null checks, unlike
	/// _forceDispStatus.
	/// </summary>
	BasicStatus _originalStatus = new BasicStatus();
	BasicStatus _passiveStatusOffset = new BasicStatus();
	BasicStatus _equipStatusOffset = new BasicStatus();
	/// <summary>
	/// Null means no forced display; once setForceDispStatus allocates it, every stat getter shows
	/// its values instead of original plus passive.
	/// </summary>
	BasicStatus _forceDispStatus;
	/// <summary>
	/// setStatusLimit fills only HP to Int, so the Crt and Ddg limits stay 0 and never trigger cap
	/// colouring.
	/// </summary>
	BasicStatus _statusLimit = new BasicStatus();
	int _cost;
	int _rank;
	int _fixedRank;
	int _capRank;

	bool _bDispPlusMinus;
	bool _bDispFoodPassiveColor;
	bool _bDispCapRank;

	/// <summary>
	/// Reads the keys level, HP, MP, Atk, Def, Agl, Int, Crt, Ddg and cost; the display flags start
	/// false.
	/// </summary>
	public ProfileMonsBasicStatus(Hashtable netData, int levelMax, int rank, int fixedRank, int capRank)
	{
		_level = AScomp.toInt(netData["level"]);
		_levelMax = levelMax;

		_originalStatus.m_hp = AScomp.toInt(netData["HP"]);
	    _originalStatus.m_mp = AScomp.toInt(netData["MP"]);
	    _originalStatus.m_atk = AScomp.toInt(netData["Atk"]);
	    _originalStatus.m_def = AScomp.toInt(netData["Def"]);
	    _originalStatus.m_agl = AScomp.toInt(netData["Agl"]);
	    _originalStatus.m_int = AScomp.toInt(netData["Int"]);
	    _originalStatus.m_crt = AScomp.toFloat(netData["Crt"]);
	    _originalStatus.m_ddg = AScomp.toFloat(netData["Ddg"]);

        _cost = AScomp.toInt(netData["cost"]);

		_rank = rank;
		_fixedRank = fixedRank;
		_capRank = capRank;
	}
	
	public static ProfileMonsBasicStatus generate(int level, int levelMax, int HP, int MP, int Atk, int Def, int Agl, int Int, float Crt, float Ddg, int cost, int rank, int fixedRank, int capRank)
	{
		Hashtable netData = new Hashtable(){
				{"level", level}, 
				{"HP", HP}, 
				{"MP", MP}, 
				{"Atk", Atk}, 
				{"Def", Def}, 
				{"Agl", Agl}, 
				{"Int", Int}, 
				{"Crt", Crt}, 
				{"Ddg", Ddg}, 
				{"cost", cost}, 
			};
		
		return new ProfileMonsBasicStatus(netData, levelMax, rank, fixedRank, capRank);
	}

	/// <summary>
	/// Flags are copied after generate because the constructor leaves them false; the stat sets are
	/// cloned, so later changes to the copy do not reach this instance.
	/// </summary>
	public ProfileMonsBasicStatus clone()
	{
		ProfileMonsBasicStatus status = generate(
				m_level,
				m_levelMax,
				m_orgHp,
				m_orgMp,
				m_orgAtk,
				m_orgDef,
				m_orgAgl,
				m_orgInt,
				m_orgCrt,
				m_orgDdg,
				m_cost,
				m_rank,
				_fixedRank,
				_capRank
			);

		status._bDispPlusMinus = _bDispPlusMinus;
		status._bDispFoodPassiveColor = _bDispFoodPassiveColor;
		status._bDispCapRank = _bDispCapRank;
		
	    status._equipStatusOffset = _equipStatusOffset.clone();
	    status._passiveStatusOffset = _passiveStatusOffset.clone();
		if( _forceDispStatus != null ) status._forceDispStatus = _forceDispStatus.clone();
		status._statusLimit = _statusLimit.clone();

		return status;
	}

	/// <summary>
	/// With the passive offset at zero, getters without a forced value show the original values and
	/// lose the passive colour.
	/// </summary>
	public void clearPassiveOffset()
	{
	    _passiveStatusOffset.clear();
	}

	public int m_level
	{
		get { return _level; }
	}

	public int m_levelMax
	{
		get { return _levelMax; }
	}

	public int m_cost
	{
		get { return _cost; }
	}

	public int m_rank
	{
		get { return _rank; }
	}

	public int m_orgHp
	{
		get { return _originalStatus.m_hp; }
	}

	public int m_orgMp
	{
		get { return _originalStatus.m_mp; }
	}

	public int m_orgAtk
	{
		get { return _originalStatus.m_atk; }
	}

	public int m_orgDef
	{
		get { return _originalStatus.m_def; }
	}

	public int m_orgAgl
	{
		get { return _originalStatus.m_agl; }
	}

	public int m_orgInt
	{
		get { return _originalStatus.m_int; }
	}

	public float m_orgCrt
	{
		get { return _originalStatus.m_crt; }
	}

	public float m_orgDdg
	{
		get { return _originalStatus.m_ddg; }
	}

	public void setPassiveOffset(int hp, int mp, int atk, int def, int agl, int inte, float crt, float ddg)
	{
		_passiveStatusOffset.m_hp = hp;
	    _passiveStatusOffset.m_mp = mp;
	    _passiveStatusOffset.m_atk = atk;
	    _passiveStatusOffset.m_def = def;
	    _passiveStatusOffset.m_agl = agl;
	    _passiveStatusOffset.m_int = inte;
	    _passiveStatusOffset.m_crt = crt;
	    _passiveStatusOffset.m_ddg = ddg;
	}

	public void setEquipOffset(int hp, int mp, int atk, int def, int agl, int inte, float crt, float ddg)
	{
		_equipStatusOffset.m_hp = hp;
	    _equipStatusOffset.m_mp = mp;
	    _equipStatusOffset.m_atk = atk;
	    _equipStatusOffset.m_def = def;
	    _equipStatusOffset.m_agl = agl;
	    _equipStatusOffset.m_int = inte;
	    _equipStatusOffset.m_crt = crt;
	    _equipStatusOffset.m_ddg = ddg;
	}

	public void setForceDispStatus(int hp, int mp, int atk, int def, int agl, int inte, float crt, float ddg)
	{
		_forceDispStatus = new BasicStatus();
		_forceDispStatus.m_hp = hp;
	    _forceDispStatus.m_mp = mp;
	    _forceDispStatus.m_atk = atk;
	    _forceDispStatus.m_def = def;
	    _forceDispStatus.m_agl = agl;
	    _forceDispStatus.m_int = inte;
	    _forceDispStatus.m_crt = crt;
	    _forceDispStatus.m_ddg = ddg;
	}

	/// <summary>
	/// Empty in rank-in mode; otherwise the level is coloured against m_levelMax, with cap -1
	/// instead of the default 9999.
	/// </summary>
	public string m_dispLevel
	{
		get 
		{
			if( _bDispCapRank )
			{
				return string.Empty;
			}
			return _makeDispStr(m_level, m_levelMax, false, -1);
		}
	}
	
	string _makeDispIntValueCore(int orgValue, int passiveValue, int forceValue, int max)
	{
		// -1 means no override, so a forced value of exactly -1 cannot be shown. With org 120,
		// passive 15 and no force the result is 135; a forced 200 gives 200.
		int dispValue = ((forceValue == -1) ? (orgValue + passiveValue) : forceValue);
		
		// The colour flag follows the passive offset even when a forced value replaces the sum.
		bool bDiffOriginal = (passiveValue != 0);
		return _makeDispStr(dispValue, max, bDiffOriginal && _bDispFoodPassiveColor);
	}


	string _makeDispNumberValue(float orgValue, float passiveValue, float forceValue, float max)
	{
		float dispValue = ((forceValue == -1) ? (orgValue + passiveValue) : forceValue);
		
		bool bDiffOriginal = (passiveValue != 0);
		// Passes bNumber true on to getStatusString and cap -1 instead of the default 9999.
		return _makeDispStr(dispValue, max, bDiffOriginal && _bDispFoodPassiveColor, -1, true);
	}

	string _makeDispIntValue(int orgValue, int passiveValue, int forceValue, int max)
	{
		string ret = _makeDispIntValueCore(orgValue, passiveValue, forceValue, max);
		
		// ランクインだったら
		if( _bDispCapRank )
		{
			// In rank-in mode this colour tag is first stripped from the string. A non-empty
			// result is then wrapped in the same tag and full-width parentheses, so 150 becomes
			// tag + （150）.
			ret = AScomp.replace(ret, TextControl.createColorTag(0x66FFCCu), string.Empty);
			if( 0 < ret.Length )
			{
				ret = TextControl.createColorTag(0x66FFCCu) + "（" + ret + "）";
			}
		}
		return ret;
	}

	public string m_dispHp
	{
		get { return _makeDispIntValue(m_orgHp, _passiveStatusOffset.m_hp, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_hp), _statusLimit.m_hp); }
	}

	public string m_dispMp
	{
		get { return _makeDispIntValue(m_orgMp, _passiveStatusOffset.m_mp, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_mp), _statusLimit.m_mp); }
	}

	public string m_dispAtk
	{
		get { return _makeDispIntValue(m_orgAtk, _passiveStatusOffset.m_atk, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_atk), _statusLimit.m_atk); }
	}

	public string m_dispDef
	{
		get { return _makeDispIntValue(m_orgDef, _passiveStatusOffset.m_def, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_def), _statusLimit.m_def); }
	}

	public string m_dispAgl
	{
		get { return _makeDispIntValue(m_orgAgl, _passiveStatusOffset.m_agl, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_agl), _statusLimit.m_agl); }
	}

	public string m_dispInt
	{
		get { return _makeDispIntValue(m_orgInt, _passiveStatusOffset.m_int, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_int), _statusLimit.m_int); }
	}

	public string m_dispCrt
	{
		// ランキングイン表示は空
		get 
		{ 
			if( _bDispCapRank )
			{
				return string.Empty;
			}
			return _makeDispNumberValue(m_orgCrt, _passiveStatusOffset.m_crt, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_crt), _statusLimit.m_crt); 
		}
	}

	public string m_dispDdg
	{
		// ランキングイン表示は空
		get 
		{ 
			if( _bDispCapRank )
			{
				return string.Empty;
			}
			return _makeDispNumberValue(m_orgDdg, _passiveStatusOffset.m_ddg, ((_forceDispStatus == null) ? -1 : _forceDispStatus.m_ddg), _statusLimit.m_ddg); 
		}
	}

	public string m_dispCost
	{
		// A max of -1 skips the cap colour, and no passive colour applies, so cost is coloured
		// only in plus/minus mode.
		get { return _makeDispStr(m_cost, -1, false, -1); }
	}

	public void setStatusLimit(ProfileMonster profile)
	{
		if( profile != null )
		{
			_statusLimit.m_hp = profile.m_maxHp;
			_statusLimit.m_mp = profile.m_maxMp;
			_statusLimit.m_atk = profile.m_maxAtk;
			_statusLimit.m_def = profile.m_maxDef;
			_statusLimit.m_agl = profile.m_maxAgl;
			_statusLimit.m_int = profile.m_maxInt;
		}
		else
		{
			// A null profile resets all limits to 0, which turns cap colouring off for every stat.
			_statusLimit.clear();
		}
	}

	// プラスステータスをある時に色をつけて表示する
	public bool m_bDispFoodPassiveColor
	{
		set { _bDispFoodPassiveColor = value; }
	}
	
	// ランクイン表示(レベルと判定に影響しない全ステータスを「？」表示)
	public bool m_bDispCapRank
	{
		set { _bDispCapRank = value; }
	}

	// ランク比較
	// 負	this.rank < 相手.rank
	// 0	this.rank = 相手.rank
	// 正	this.rank > 相手.rank
	public int compareRank(ProfileMonsBasicStatus compareTargetStatus)
	{
		// ランクSS-が最大
		int ret = compareTargetStatus.m_rank - _rank;
		// Computed as the other's rank minus this rank: this 3 and other 5 give 2, so a positive
		// result means this rank is lower.
		return ret;
	}

	// ステータス比較
	// 0	相手を下回るステータスがない
	// 正	いずれかのステータスが相手を下回る
	public int compareStatus(ProfileMonsBasicStatus compareTargetStatus)
	{
		// Only original stats are compared; passive, equipment and forced values are ignored, and
		// equal stats count as not lower.
		if( (m_orgHp < compareTargetStatus.m_orgHp) || (m_orgMp < compareTargetStatus.m_orgMp) || (m_orgAtk < compareTargetStatus.m_orgAtk) || (m_orgDef < compareTargetStatus.m_orgDef) || (m_orgAgl < compareTargetStatus.m_orgAgl) || (m_orgInt < compareTargetStatus.m_orgInt) || (m_orgCrt < compareTargetStatus.m_orgCrt) || (m_orgDdg < compareTargetStatus.m_orgDdg) )
		{
			return 1;
		}
		return 0;
	}

	// コスト比較
	// 負	this > 相手
	// 0	this = 相手
	// 正	this < 相手
	public int compareCost(ProfileMonsBasicStatus compareTargetStatus)
	{
		// With this cost 10 and other cost 15 the result is 5; it is positive when this cost is
		// lower.
		int ret = compareTargetStatus.m_cost - _cost;
		return ret;
	}

	// 「+」「-」表示をするか
	public bool m_bDispPlusMinus
	{
		set { _bDispPlusMinus = value; }
	}

	// 文字列作成
	string _makeDispStr(object value, object max, bool bDiffOriginal = false, object cap = null, bool bNumber = false)
	{
		// capを指定しなかったら9999
		cap = ((cap == null) ? 9999 : cap);
		
		// +-表示でnullだったら空を返す
		if( _bDispPlusMinus && (value == null) )
		{
			return string.Empty;
		}
		
		string col = string.Empty;
		if( _bDispPlusMinus )
		{
			// In plus/minus mode the colour depends only on the value; cap and passive colouring
			// are skipped.
			col = MonsterCommon.getUpDownColor(AScomp.toInt(value));
		}
		else
		{
			// 通常の表示
			// キャップ文字判定
			if( (col == string.Empty) && (0 < AScomp.toInt(max)) ) 
			{
				// Runs only when max is positive; a max of 0 or -1 goes straight to the passive
				// check.
				col = MonsterCommon.getStatusCapColor(AScomp.toInt(value), AScomp.toInt(max), AScomp.toInt(cap));
			}
			// オリジナルと変わっている場合はダイスの色にしておく
			if( (col == string.Empty) && bDiffOriginal )
			{
				// Used only when the cap colour came back empty, so a cap colour wins over the
				// passive colour.
				col = TextControl.createColorTag(0xFF5596u);
			}
		}
		
		// col may be empty, in which case the value string is returned uncoloured.
		return (col + MonsterCommon.getStatusString( AScomp.toInt(value), _bDispPlusMinus, bNumber));
	}
}

// ステータスクラス
class BasicStatus
{
	int _hp;
	int _mp;
	int _atk;
	int _def;
	int _agl;
	int _int;
	float _crt;
	float _ddg;

	public BasicStatus()
	{
		// Every stat starts at 0, so unset offsets add nothing and unset limits leave cap
		// colouring off.
		clear();
	}

	public void clear()
	{
	    m_int = m_agl = m_def = m_atk = m_mp = m_hp = 0;
	    m_crt = m_ddg = 0f;
	}

	public BasicStatus clone()
	{
		// The object initializer runs after the constructor's clear, so the copy ends with this
		// instance's values in a separate object.
		return new BasicStatus(){
			m_hp = m_hp,
			m_mp = m_mp,
			m_atk = m_atk,
			m_def = m_def,
			m_agl = m_agl,
			m_int = m_int,
			m_crt = m_crt,
			m_ddg = m_ddg
		};
	}

	public int m_hp
	{
		get { return _hp; }
		set { _hp = value; }
	}

	public int m_mp
	{
		get { return _mp; }
		set { _mp = value; }
	}

	public int m_atk
	{
		get { return _atk; }
		set { _atk = value; }
	}

	public int m_def
	{
		get { return _def; }
		set { _def = value; }
	}

	public int m_agl
	{
		get { return _agl; }
		set { _agl = value; }
	}

	public int m_int
	{
		get { return _int; }
		set { _int = value; }
	}
	
	public float m_crt
	{
		get { return _crt; }
		set { _crt = value; }
	}
	
	public float m_ddg
	{
		get { return _ddg; }
		set { _ddg = value; }
	}
}
