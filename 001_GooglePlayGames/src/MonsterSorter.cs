/*
 * Sorts and filters lists of monsters for display. sortMons and filterMons shallow-copy the input
 * ArrayList, pick one comparison or predicate callback by numeric id, and hand it to AScomp.sort
 * or AScomp.filter. Each callback first turns a list element into a ProfileMonster, through the
 * static _cbChangeProfile delegate when one is set or by a direct cast otherwise. Both entry
 * points install the icon-unwrapping delegate when bIconToProf is true and clear it when they
 * finish. Sort ids also index _A_SORT_DATA, from which the getters read a label message id, a
 * dstatus value and a cost-display flag, and every sort comparison falls back to the shared
 * tie-break chain in _compareSortMonsProfCommon.
 */
using System.Collections;

public class MonsterSorter
{
	/// <summary>
	/// Sort id 0 has its own label row in _A_SORT_DATA, but sortMons orders it exactly like
	/// SORT_ID_NEW, through cbSortNew.
	/// </summary>
	public const int SORT_ID_FREE = 0;

	public const int SORT_ID_NAME_ASC = 1;
	public const int SORT_ID_NAME_DSC = 2;
	public const int SORT_ID_SPNAME_ASC = 3;
	public const int SORT_ID_SPNAME_DSC = 4;
	public const int SORT_ID_NEW = 5;
	public const int SORT_ID_OLD = 6;
	public const int SORT_ID_RANK_ASC = 7;
	public const int SORT_ID_RANK_DSC = 8;
	public const int SORT_ID_COST_ASC = 9;
	public const int SORT_ID_COST_DSC = 10;
	public const int SORT_ID_LEVEL_ASC = 11;
	public const int SORT_ID_LEVEL_DSC = 12;
	public const int SORT_ID_HP_ASC = 13;
	public const int SORT_ID_HP_DSC = 14;
	public const int SORT_ID_MP_ASC = 15;
	public const int SORT_ID_MP_DSC = 16;
	public const int SORT_ID_ATK_ASC = 17;
	public const int SORT_ID_ATK_DSC = 18;
	public const int SORT_ID_DEF_ASC = 19;
	public const int SORT_ID_DEF_DSC = 20;
	public const int SORT_ID_AGL_ASC = 21;
	public const int SORT_ID_AGL_DSC = 22;
	public const int SORT_ID_INT_ASC = 23;
	public const int SORT_ID_INT_DSC = 24;
	/// <summary>
	/// Count of sort ids 0 to 24. _A_SORT_DATA holds one row per id in the same order, so a new
	/// sort id needs a row at the matching index and a new case in sortMons.
	/// </summary>
	public const int NUM_SORT_ID = 25;

	/// <summary>
	/// Filter ids 0 to 14 select a skill-based predicate, true when some skill that passes the
	/// level check matches. Ids 15 to 25 select a resistance-based predicate, true when every
	/// listed resist value is nonzero. Each id has exactly one case in filterMons.
	/// </summary>
	public const int FILTER_ID_SKILL_MERA = 0;
	public const int FILTER_ID_SKILL_HYADO = 1;
	public const int FILTER_ID_SKILL_IO = 2;
	public const int FILTER_ID_SKILL_BAGI = 3;
	public const int FILTER_ID_SKILL_DEIN = 4;
	public const int FILTER_ID_SKILL_GIRA = 5;
	public const int FILTER_ID_SKILL_DORUMA = 6;
	public const int FILTER_ID_SKILL_ZAKI = 7;
	public const int FILTER_ID_SKILL_AILMENT = 8; // 状態異常
	public const int FILTER_ID_SKILL_DEBUFF = 9;  // デバフ
	public const int FILTER_ID_SKILL_SEAL = 10;   // パワー封じ
	public const int FILTER_ID_SKILL_HEALING = 11; // 回復
	public const int FILTER_ID_SKILL_REVIVAL = 12; // 蘇生
	public const int FILTER_ID_SKILL_CURE = 13; // 解除
	public const int FILTER_ID_SKILL_POWERUP = 14; // 強化
	public const int FILTER_ID_RESIST_MERA = 15;
	public const int FILTER_ID_RESIST_HYADO = 16;
	public const int FILTER_ID_RESIST_IO = 17;
	public const int FILTER_ID_RESIST_BAGI = 18;
	public const int FILTER_ID_RESIST_DEIN = 19;
	public const int FILTER_ID_RESIST_GIRA = 20;
	public const int FILTER_ID_RESIST_DORUMA = 21;
	public const int FILTER_ID_RESIST_ZAKI = 22;
	public const int FILTER_ID_RESIST_AILMENT = 23; // 状態異常
	public const int FILTER_ID_RESIST_DEBUFF = 24;  // デバフ
	public const int FILTER_ID_RESIST_SEAL = 25;   // パワー封じ
	/// <summary>
	/// Equals one past FILTER_ID_RESIST_SEAL, so it spans all 26 filter ids, skill and resist
	/// alike.
	/// </summary>
	public const int NUM_RESIST_FILTER_ID = 26;

	/// <summary>
	/// Per-sort display data indexed by sort id. msgId is looked up in MessageManager for the
	/// label, and dstatus is returned by getSortDstatus. bDispCost is true only for the two cost
	/// sorts (ids 9 and 10). Each ascending/descending pair shares the same dstatus value.
	/// </summary>
	protected static ArrayList _A_SORT_DATA = new ArrayList(new Hashtable[]
	{
		new Hashtable() { { "msgId", 265 }, { "dstatus", 0 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 267 }, { "dstatus", 0 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 268 }, { "dstatus", 0 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 270 }, { "dstatus", 0 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 271 }, { "dstatus", 0 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 275 }, { "dstatus", 12 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 276 }, { "dstatus", 12 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 278 }, { "dstatus", 0 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 279 }, { "dstatus", 0 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 281 }, { "dstatus", 0 }, { "bDispCost", true } },
		new Hashtable() { { "msgId", 282 }, { "dstatus", 0 }, { "bDispCost", true } },
		new Hashtable() { { "msgId", 291 }, { "dstatus", 11 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 292 }, { "dstatus", 11 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 294 }, { "dstatus", 5 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 295 }, { "dstatus", 5 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 297 }, { "dstatus", 6 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 298 }, { "dstatus", 6 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 300 }, { "dstatus", 7 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 301 }, { "dstatus", 7 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 303 }, { "dstatus", 8 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 304 }, { "dstatus", 8 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 306 }, { "dstatus", 9 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 307 }, { "dstatus", 9 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 309 }, { "dstatus", 10 }, { "bDispCost", false } },
		new Hashtable() { { "msgId", 310 }, { "dstatus", 10 }, { "bDispCost", false } },
	});

	public MonsterSorter()
	{
	}

	/// <summary>
	/// Does nothing; the class keeps only static state.
	/// </summary>
	public void release()
	{
	}

	/// <summary>
	/// Maps one list element to the ProfileMonster that the callbacks read, which lets the list
	/// hold elements of another type.
	/// </summary>
	public delegate ProfileMonster callbackChangeProfile(object sortData);
	/// <summary>
	/// Shared by every sort and filter callback and by all instances. sortMons and filterMons set
	/// it at entry when bIconToProf is true and set it to null on exit, so in practice it takes
	/// effect only during one of those calls.
	/// </summary>
	protected static callbackChangeProfile _cbChangeProfile = null;
	/// <summary>
	/// Instance access to the same static delegate, so setting it on one instance changes it for
	/// all. A value set here is replaced at the start of the next sortMons or filterMons call when
	/// bIconToProf is true, and cleared when that call finishes.
	/// </summary>
	public callbackChangeProfile m_cbChangeProfile
	{
		get { return MonsterSorter._cbChangeProfile; }
		set { MonsterSorter._cbChangeProfile = value; }
	}

	static void resetChangeProf()
	{
		_cbChangeProfile = null;
	}
	/// <summary>
	/// Installs _cbChangeIconProf so the callbacks read the ProfileMonster held by each
	/// MonsterIconProf element.
	/// </summary>
	static void setChangeIconProf()
	{
		_cbChangeProfile = new callbackChangeProfile(_cbChangeIconProf);
	}
	/// <summary>
	/// Every element must be a MonsterIconProf while this is installed. For any other object the
	/// as-cast yields null and reading m_profMons throws NullReferenceException.
	/// </summary>
	protected static ProfileMonster _cbChangeIconProf(object data)
	{
		MonsterIconProf iconProf = data as MonsterIconProf;
		return iconProf.m_profMons;
	}

	/// <summary>
	/// An index past the table throws ArgumentOutOfRangeException from the ArrayList indexer; only
	/// a row that is not a Hashtable yields -1. Example: sortId 13 reads row 13 and returns 294.
	/// </summary>
	static public int getSortMessageId(int sortId)
	{
		Hashtable sortData = _A_SORT_DATA[sortId] as Hashtable;
		return AScomp.toInt((sortData != null) ? sortData["msgId"] : (object)(-1));
	}

	/// <summary>
	/// Returns string.Empty for -1 instead of asking MessageManager for that id.
	/// </summary>
	static public string getSortName(int sortId)
	{
		int msgId = getSortMessageId(sortId);
		return (msgId != -1) ? MessageManager.getInstance().getMessage(msgId) : string.Empty;
	}

	/// <summary>
	/// Falls back to 0 for a row that is not a Hashtable. For example, sortId 5 returns 12 and
	/// sortId 11 returns 11.
	/// </summary>
	static public int getSortDstatus(int sortId)
	{
		Hashtable sortData = _A_SORT_DATA[sortId] as Hashtable;
		return AScomp.toInt((sortData != null) ? sortData["dstatus"] : (object)0);
	}

	/// <summary>
	/// Convert.ToBoolean turns the boxed flag back into a bool. With the current table only
	/// SORT_ID_COST_ASC and SORT_ID_COST_DSC return true.
	/// </summary>
	static public bool isSortDispCost(int sortId)
	{
		Hashtable sortData = _A_SORT_DATA[sortId] as Hashtable;
		return (sortData != null) ? System.Convert.ToBoolean(sortData["bDispCost"]) : false;
	}

	/// <summary>
	/// Returns a sorted copy and leaves aSrcMons in its original order. When bIconToProf is false,
	/// the callbacks use whatever delegate is already in _cbChangeProfile, or a direct cast if it
	/// is null.
	/// </summary>
	static public ArrayList sortMons(ArrayList aSrcMons,int sortId,bool bIconToProf = true)
	{
		// ArrayList.Clone is a shallow copy, so the result holds the same element objects as the
		// source; only their order changes.
		ArrayList aDstMons = aSrcMons.Clone() as ArrayList;

		if (bIconToProf)
		{
			setChangeIconProf();
		}

		switch (sortId) {
		// A sortId with no case leaves the copy in source order. Each callback returns true when
		// its first argument's key is greater than the second's under that sort's direction.
		case SORT_ID_FREE:	AScomp.sort(aDstMons,new ZnCallback.SortCallback(cbSortNew));		break;
		case SORT_ID_NAME_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortNameAsc));	break;
		case SORT_ID_NAME_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortNameDes));	break;
		case SORT_ID_SPNAME_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortSpNameAsc));	break;
		case SORT_ID_SPNAME_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortSpNameDes));	break;

		case SORT_ID_NEW:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortNew));		break;
		case SORT_ID_OLD:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortOld));		break;

		case SORT_ID_RANK_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortRankAsc));	break;
		case SORT_ID_RANK_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortRankDes));	break;

		case SORT_ID_COST_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortCostAsc));	break;
		case SORT_ID_COST_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortCostDes));	break;

		case SORT_ID_LEVEL_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortLevelAsc));	break;
		case SORT_ID_LEVEL_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortLevelDes));	break;

		case SORT_ID_HP_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortMaxHpAsc));	break;
		case SORT_ID_HP_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortMaxHpDes));	break;

		case SORT_ID_MP_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortMaxMpAsc));	break;
		case SORT_ID_MP_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortMaxMpDes));	break;

		case SORT_ID_ATK_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortAtkAsc));	break;
		case SORT_ID_ATK_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortAtkDes));	break;

		case SORT_ID_DEF_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortDefAsc));	break;
		case SORT_ID_DEF_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortDefDes));	break;

		case SORT_ID_AGL_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortAglAsc));	break;
		case SORT_ID_AGL_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortAglDes));	break;

		case SORT_ID_INT_ASC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortIntAsc));	break;
		case SORT_ID_INT_DSC:	AScomp.sort(aDstMons, new ZnCallback.SortCallback(cbSortIntDes));	break;
		}
		// Runs whether or not this call installed the delegate, so a delegate set earlier through
		// m_cbChangeProfile is cleared here too.
		resetChangeProf();

		return aDstMons;
	}

	/// <summary>
	/// Returns the elements of a copy for which the chosen predicate is true. No predicate here
	/// reads the index and ary arguments supplied by AScomp.filter. An unknown filterId returns the
	/// whole copy unfiltered.
	/// </summary>
	static public ArrayList filterMons(ArrayList aSrcMons, int filterId, bool bIconToProf = true)
	{
		// Cloned so that even an unknown filterId returns a separate list, which the caller can
		// change without altering aSrcMons.
		ArrayList	ret = aSrcMons.Clone() as ArrayList;

		if (bIconToProf)
		{
			setChangeIconProf();
		}

		switch (filterId) {
		// ret is reassigned to the list that AScomp.filter returns, rather than being filtered in
		// place.
		case FILTER_ID_SKILL_MERA:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillMera));		break;
		case FILTER_ID_SKILL_HYADO:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillHyado));	break;
		case FILTER_ID_SKILL_IO:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillIo));		break;
		case FILTER_ID_SKILL_BAGI:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillBagi));		break;
		case FILTER_ID_SKILL_DEIN:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillDein));		break;
		case FILTER_ID_SKILL_GIRA:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillGira));		break;
		case FILTER_ID_SKILL_DORUMA:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillDoruma));	break;
		case FILTER_ID_SKILL_ZAKI:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillZaki));		break;
		case FILTER_ID_SKILL_AILMENT:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillAilment));	break;
		case FILTER_ID_SKILL_DEBUFF:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillDebuff));	break;
		case FILTER_ID_SKILL_SEAL:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillSeal));		break;
		case FILTER_ID_SKILL_HEALING:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillHealing));	break;
		case FILTER_ID_SKILL_REVIVAL:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillRevival));	break;
		case FILTER_ID_SKILL_CURE:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillCure));		break;
		case FILTER_ID_SKILL_POWERUP:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterSkillPowerup));	break;

		case FILTER_ID_RESIST_MERA:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistMera));		break;
		case FILTER_ID_RESIST_HYADO:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistHyado));		break;
		case FILTER_ID_RESIST_IO:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistIo));			break;
		case FILTER_ID_RESIST_BAGI:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistBagi));		break;
		case FILTER_ID_RESIST_DEIN:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistDein));		break;
		case FILTER_ID_RESIST_GIRA:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistGira));		break;
		case FILTER_ID_RESIST_DORUMA:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistDoruma));		break;
		case FILTER_ID_RESIST_ZAKI:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistZaki));		break;
		case FILTER_ID_RESIST_AILMENT:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistAilment));		break;
		case FILTER_ID_RESIST_DEBUFF:	ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistDebuff));		break;
		case FILTER_ID_RESIST_SEAL:		ret = AScomp.filter(ret, new AScomp.filterFunc(cbFilterResistSeal));		break;
		}
		// The same unconditional reset as in sortMons.
		resetChangeProf();

		return ret;
	}

	/// <summary>
	/// Newest first: key is positive when data1 has the smaller m_bornTime. Example: born 100
	/// against 250 gives 150, so it returns true. Ties go to the common chain with bBornTime false,
	/// because the born times are already known to be equal.
	/// </summary>
	static public bool cbSortNew(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_bornTime - mons1.m_bornTime;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, false);
		}

		return (key > 0);
	}

	/// <summary>
	/// Reverse of cbSortNew: born 250 against 100 gives 150 and returns true. Equal born times fall
	/// through to the tie-break without repeating the born-time step.
	/// </summary>
	static public bool cbSortOld(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_bornTime - mons2.m_bornTime;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, false);
		}

		return (key > 0);
	}

	/// <summary>
	/// Orders by the nickname after Config.convertSortNickname, compared ordinally by UTF-16 code
	/// unit, so the result does not depend on the current culture. Returns true when data1's
	/// converted name sorts after data2's.
	/// </summary>
	static public bool cbSortNameAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		string sortName1 = Config.convertSortNickname(mons1.m_nick);
		string sortName2 = Config.convertSortNickname(mons2.m_nick);

		int key = string.Compare(sortName1, sortName2, System.StringComparison.Ordinal);
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Only the primary comparison is swapped. Equal names still go through
	/// _compareSortMonsProfCommon(mons1, mons2, true) in the same direction as the ascending sort,
	/// so tied monsters keep the same relative order in both directions.
	/// </summary>
	static public bool cbSortNameDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		string sortName1 = Config.convertSortNickname(mons1.m_nick);
		string sortName2 = Config.convertSortNickname(mons2.m_nick);

		int key = string.Compare(sortName2, sortName1, System.StringComparison.Ordinal);
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Orders by the species kana string. Unlike the nickname sorts, this uses string.CompareTo,
	/// which compares using the current culture.
	/// </summary>
	static public bool cbSortSpNameAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		string sortName1 = mons1.m_profSpecies.m_kana;
		string sortName2 = mons2.m_profSpecies.m_kana;

		int key = sortName1.CompareTo(sortName2);
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Reversed kana comparison, with the same unreversed tie-break chain as cbSortSpNameAsc.
	/// </summary>
	static public bool cbSortSpNameDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		string sortName1 = mons1.m_profSpecies.m_kana;
		string sortName2 = mons2.m_profSpecies.m_kana;

		int key = sortName2.CompareTo(sortName1);
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Each numeric sort computes key as the difference of one field and returns key &gt; 0. Here
	/// rank 5 against 3 gives 2, so it returns true; equal ranks go to the full tie-break chain,
	/// including born time.
	/// </summary>
	static public bool cbSortRankAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_rank - mons2.m_rank;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Operands swapped: rank 3 against 5 gives 2 and returns true.
	/// </summary>
	static public bool cbSortRankDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_rank - mons1.m_rank;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// The same pattern on m_cost: cost 20 against 15 gives 5 and returns true.
	/// </summary>
	static public bool cbSortCostAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_cost - mons2.m_cost;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending m_cost; ties use the chain unchanged, still in its ascending-book direction.
	/// </summary>
	static public bool cbSortCostDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_cost - mons1.m_cost;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// m_level difference. Equal levels go straight to the chain, whose own level step then yields
	/// 0 and moves on to experience unless the book numbers differ.
	/// </summary>
	static public bool cbSortLevelAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_level - mons2.m_level;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending level. The chain's level step compares in the opposite sense (monsR minus monsL),
	/// but it never decides here, because it is reached only when the levels are equal.
	/// </summary>
	static public bool cbSortLevelDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_level - mons1.m_level;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Compares m_totalHp, the same field for both monsters; 450 against 300 gives 150, so it
	/// returns true.
	/// </summary>
	static public bool cbSortMaxHpAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_totalHp - mons2.m_totalHp;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending m_totalHp: 300 against 450 gives 150, so it returns true.
	/// </summary>
	static public bool cbSortMaxHpDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_totalHp - mons1.m_totalHp;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// m_totalMp difference, with the same tie handling as the other stat sorts.
	/// </summary>
	static public bool cbSortMaxMpAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_totalMp - mons2.m_totalMp;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending m_totalMp. A false result also covers full ties, where every step of the chain is
	/// 0.
	/// </summary>
	static public bool cbSortMaxMpDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_totalMp - mons1.m_totalMp;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// m_totalAtk ascending. For example, 80 against 80 gives 0, so the chain decides.
	/// </summary>
	static public bool cbSortAtkAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_totalAtk - mons2.m_totalAtk;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending m_totalAtk: 80 against 95 gives 15, so it returns true.
	/// </summary>
	static public bool cbSortAtkDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_totalAtk - mons1.m_totalAtk;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// mons1 and mons2 are null when an element is neither unwrapped by the delegate nor a
	/// ProfileMonster, and the field read then throws; this holds for every callback here.
	/// </summary>
	static public bool cbSortDefAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_totalDef - mons2.m_totalDef;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending m_totalDef, with operands swapped as in the other descending stat sorts.
	/// </summary>
	static public bool cbSortDefDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_totalDef - mons1.m_totalDef;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// m_totalAgl ascending; ties go to the chain with born time included.
	/// </summary>
	static public bool cbSortAglAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_totalAgl - mons2.m_totalAgl;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending m_totalAgl.
	/// </summary>
	static public bool cbSortAglDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_totalAgl - mons1.m_totalAgl;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// m_totalInt ascending; 120 against 90 gives 30, so it returns true.
	/// </summary>
	static public bool cbSortIntAsc(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons1.m_totalInt - mons2.m_totalInt;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Descending m_totalInt; equal values resolve exactly as in cbSortIntAsc.
	/// </summary>
	static public bool cbSortIntDes(object data1, object data2)
	{
		ProfileMonster mons1 = (_cbChangeProfile != null) ? _cbChangeProfile(data1) : data1 as ProfileMonster;
		ProfileMonster mons2 = (_cbChangeProfile != null) ? _cbChangeProfile(data2) : data2 as ProfileMonster;

		int key = mons2.m_totalInt - mons1.m_totalInt;
		if (key == 0)
		{
			key = _compareSortMonsProfCommon(mons1, mons2, true);
		}

		return (key > 0);
	}

	/// <summary>
	/// Shared tie-break that returns a signed key, which callers turn into true when it is
	/// positive. The order is reference book number ascending, then level descending, then m_nowExp
	/// descending, then born time ascending when bBornTime is true.
	/// </summary>
	static protected int _compareSortMonsProfCommon(ProfileMonster monsL, ProfileMonster monsR, bool bBornTime = true)
	{
		// Example: book number 12 against 7 gives 5, and the comparison is decided here.
		int key = monsL.m_profSpecies.m_referenceBookNum - monsR.m_profSpecies.m_referenceBookNum;
		if (key == 0)
		{
			// Operands are reversed relative to the book step: level 30 against 40 gives 10, which
			// is positive, so the lower-level monster gets the true result.
			key = monsR.m_level - monsL.m_level;
			if (key == 0)
			{
				// Reached only when book number and level both match; here too the higher
				// experience counts as smaller.
				key = monsR.m_nowExp - monsL.m_nowExp;
				// Callers that already compared born time pass false. A full match then returns 0,
				// and the callback returns false.
				if ((key == 0) && bBornTime)
				{
					key = monsL.m_bornTime - monsR.m_bornTime;
				}
			}
		}

		return key;
	}

	/// <summary>
	/// Returns true as soon as one counted skill lists resist id 0 in m_skillParam.m_aResist. A
	/// monster with no skills, or with no match, returns false.
	/// </summary>
	public static bool cbFilterSkillMera(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			// A skill is skipped only when m_roots is not 3 and its m_level exceeds the monster's.
			// With the monster at level 10, a level-12 skill with m_roots 1 is skipped, while the
			// same skill with m_roots 3 is counted.
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 0) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The same scan, matching resist id 3. The ids the skill filters match do not follow FILTER_ID
	/// order: the Hyado filter (1) checks 3, and the Io filter (2) checks 1.
	/// </summary>
	public static bool cbFilterSkillHyado(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 3) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Matches resist id 1.
	/// </summary>
	public static bool cbFilterSkillIo(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 1) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Matches resist id 2.
	/// </summary>
	public static bool cbFilterSkillBagi(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 2) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Matches resist id 4, the only skill filter whose matched id equals its filter id.
	/// </summary>
	public static bool cbFilterSkillDein(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 4) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Matches resist id 6, while cbFilterResistGira passes dispType 5.
	/// </summary>
	public static bool cbFilterSkillGira(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 6) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Matches resist id 5, while cbFilterResistDoruma passes dispType 6.
	/// </summary>
	public static bool cbFilterSkillDoruma(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 5) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Matches resist id 18, outside the 0 to 10 range that the resist filters pass as dispType.
	/// </summary>
	public static bool cbFilterSkillZaki(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				if (resistId == 18) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Matches when any resist id of a counted skill appears in the list MonsterCommon returns for
	/// dispType 8, the same list cbFilterResistAilment checks. An empty list yields false.
	/// </summary>
	public static bool cbFilterSkillAilment(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(8);
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				// The nested loops make (counted skills × resist ids × list length) comparisons at
				// most per monster; the first equal pair ends the search.
				foreach (int id in aResistList)
				{
					if (resistId == id) {
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the dispType 9 list, shared with cbFilterResistDebuff.
	/// </summary>
	public static bool cbFilterSkillDebuff(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(9);
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				foreach (int id in aResistList)
				{
					if (resistId == id) {
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Uses the dispType 10 list, shared with cbFilterResistSeal.
	/// </summary>
	public static bool cbFilterSkillSeal(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(10);
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			ArrayList aResist = profSkill.m_skillParam.m_aResist;

			foreach (int resistId in aResist)
			{
				foreach (int id in aResistList)
				{
					if (resistId == id) {
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Tests the skill's category instead of its resist ids: returns true for the first counted
	/// skill with m_category 2.
	/// </summary>
	public static bool cbFilterSkillHealing(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			if (profSkill.m_skillParam.m_category == 2)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Matches m_category 3, with the same level check.
	/// </summary>
	public static bool cbFilterSkillRevival(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			if (profSkill.m_skillParam.m_category == 3)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Matches m_category 4.
	/// </summary>
	public static bool cbFilterSkillCure(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			if (profSkill.m_skillParam.m_category == 4)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Matches m_category 5, with the same level check as the other skill filters.
	/// </summary>
	public static bool cbFilterSkillPowerup(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList	monsSkill = mons.m_aMonsSkill;

		foreach (ProfileMonsterSkill profSkill in monsSkill)
		{
			if (profSkill.m_roots != 3 && profSkill.m_level > mons.m_level) continue;

			if (profSkill.m_skillParam.m_category == 5)
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>
	/// Passes only if the monster has a nonzero getResistVal for every id in the dispType 0 list; a
	/// single zero fails it, and an empty list passes every monster.
	/// </summary>
	public static bool cbFilterResistMera(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(0);

		// Example: for a list {a, b} with values 50 and 0, the loop returns false at b.
		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Here dispType equals the filter id minus 15 (16 − 15 = 1), a pattern that all eleven resist
	/// filters follow.
	/// </summary>
	public static bool cbFilterResistHyado(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(1);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 2 list.
	/// </summary>
	public static bool cbFilterResistIo(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(2);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 3 list.
	/// </summary>
	public static bool cbFilterResistBagi(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(3);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 4 list.
	/// </summary>
	public static bool cbFilterResistDein(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(4);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 5 list.
	/// </summary>
	public static bool cbFilterResistGira(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(5);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 6 list.
	/// </summary>
	public static bool cbFilterResistDoruma(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(6);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 7 list.
	/// </summary>
	public static bool cbFilterResistZaki(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(7);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 8 list, the one cbFilterSkillAilment matches skill resists against.
	/// </summary>
	public static bool cbFilterResistAilment(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(8);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 9 list; like the others, it stops at the first zero value.
	/// </summary>
	public static bool cbFilterResistDebuff(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(9);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Uses the dispType 10 list, the last resist filter id (25 − 15 = 10).
	/// </summary>
	public static bool cbFilterResistSeal(object data, int index, ArrayList ary)
	{
		ProfileMonster mons = (_cbChangeProfile != null) ? _cbChangeProfile(data) : data as ProfileMonster;
		ArrayList aResistList = MonsterCommon.getResistListByDispType(10);

		foreach (int id in aResistList)
		{
			if (mons.getResistVal(id) == 0) {
				return false;
			}
		}

		return true;
	}
}
