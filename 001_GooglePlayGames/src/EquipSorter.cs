/*
 * Filters and sorts lists of ProfileEquip by numeric ids, and supplies the predicate and
 * comparison callbacks those ids select. filterSortEquip chains the two steps: filterEquip picks a
 * type predicate for AScomp.filter, then sortEquip picks a comparison for AScomp.sort. Both steps
 * work on a shallow copy made with ArrayList.Clone, so the caller's list is never handed to
 * AScomp, while the elements themselves are shared. The comparison callbacks are public so
 * EquipSortWindow can register them directly. Each one reduces a pair to a signed difference,
 * returns true when it is positive, and on a zero stat difference mostly falls back to
 * _compareSortEquipProfCommon.
 */
using System.Collections;

public class EquipSorter
{
	/// <summary>
	/// Filter ids are one higher than the m_type value each type filter tests; for example, weapon
	/// id 1 checks type 0.
	/// </summary>
	public	const	int		FILTER_ID_ALL					= 0;
	public	const	int		FILTER_ID_WEAPON				= 1;
	public	const	int		FILTER_ID_ARMOR					= 2;
	public	const	int		FILTER_ID_ACCESSORY				= 3;
	public	const	int		FILTER_ID_MATERIAL				= 4;
	// 装備選択のタブ（絞り込みID）
	public	const	int		SORT_WEAPON						= FILTER_ID_WEAPON;
	public	const	int		SORT_ARM						= FILTER_ID_ARMOR;
	public	const	int		SORT_ACCESSORIE					= FILTER_ID_ACCESSORY;
	public	const	int		SORT_MATERIAL					= FILTER_ID_MATERIAL;
	/// <summary>
	/// Count of filter ids, 0 through 4.
	/// </summary>
	public	const	int		NUM_FILTER_ID					= 5;

	/// <summary>
	/// Sort ids outside 0 to 24 make sortEquip return the list unsorted.
	/// </summary>
	public	const	int		SORT_ID_NEW						= 0;
	public	const	int		SORT_ID_OLD						= 1;
	public	const	int		SORT_ID_NUMBER					= 2;
	public	const	int		SORT_ID_SKILL					= 3;
	public	const	int		SORT_ID_NO_SKILL				= 4;
	public	const	int		SORT_ID_RANK_DSC				= 5;
	public	const	int		SORT_ID_RANK_ASC				= 6;
	public	const	int		SORT_ID_AUGMENT					= 7;
	public	const	int		SORT_ID_NO_AUGMENT				= 8;
	public	const	int		SORT_ID_ATK_DSC					= 9;
	public	const	int		SORT_ID_ATK_ASC					= 10;
	public	const	int		SORT_ID_DEF_DSC					= 11;
	public	const	int		SORT_ID_DEF_ASC					= 12;
	public	const	int		SORT_ID_SPD_DSC					= 13;
	public	const	int		SORT_ID_SPD_ASC					= 14;
	public	const	int		SORT_ID_INT_DSC					= 15;
	public	const	int		SORT_ID_INT_ASC					= 16;
	public	const	int		SORT_ID_HP_DSC					= 17;
	public	const	int		SORT_ID_HP_ASC					= 18;
	public	const	int		SORT_ID_MP_DSC					= 19;
	public	const	int		SORT_ID_MP_ASC					= 20;
	public	const	int		SORT_ID_CRI_DSC					= 21;
	public	const	int		SORT_ID_CRI_ASC					= 22;
	public	const	int		SORT_ID_DDG_DSC					= 23;
	public	const	int		SORT_ID_DDG_ASC					= 24;
	/// <summary>
	/// One past SORT_ID_DDG_ASC, the last sort id.
	/// </summary>
	public	const	int		NUM_SORT_ID						= 25;

	/// <summary>
	/// Filters first and sorts the filtered copy. An unknown filterId or sortId skips that step
	/// instead of failing.
	/// </summary>
	public static	ArrayList	filterSortEquip(
		ArrayList	aSrcEquip,
		int			filterId,
		int			sortId
		)
	{
		return	sortEquip(filterEquip(aSrcEquip, filterId), sortId);
	}
	public static	ArrayList	filterEquip(
		ArrayList	aSrcEquip,
		int			filterId
		)
	{
		// An unknown filterId leaves this null, and the method returns an unfiltered copy.
		AScomp.filterFunc			fncFilter =	null;
		switch (filterId)
		{
							case FILTER_ID_ALL:
								fncFilter =	cbFilterAll;
								break;
							case FILTER_ID_WEAPON:
								fncFilter =	cbFilterTypeWeapon;
								break;
							case FILTER_ID_ARMOR:
								fncFilter =	cbFilterTypeArmor;
								break;
							case FILTER_ID_ACCESSORY:
								fncFilter =	cbFilterTypeAccessory;
								break;
							case FILTER_ID_MATERIAL:
								fncFilter =	cbFilterTypeMaterial;
								break;
		}
		if (null != fncFilter)
		{
			// The source is cloned before filtering, so AScomp.filter never receives the caller's
			// list.
			return	AScomp.filter(aSrcEquip.Clone() as ArrayList, fncFilter);
		}

		return	aSrcEquip.Clone() as ArrayList;
	}
	/// <summary>
	/// Cloning first means AScomp.sort reorders only the copy. For example, sortId 9 sorts the copy
	/// by attack descending, while sortId 25 or -1 returns the copy in source order.
	/// </summary>
	public static ArrayList	sortEquip(
		ArrayList	aSrcEquip,
		int			sortId
		)
	{
		ZnCallback.SortCallback		fncSort =	null;
		ArrayList					aSorted =	aSrcEquip.Clone() as ArrayList;
		switch (sortId)
		{
							case SORT_ID_NEW:
								fncSort =	cbSortNew;
								break;
							case SORT_ID_OLD:
								fncSort =	cbSortOld;
								break;
							case SORT_ID_NUMBER:
								fncSort =	cbSortNumber;
								break;
							case SORT_ID_SKILL:
								fncSort =	cbSortSkill;
								break;
							case SORT_ID_NO_SKILL:
								fncSort =	cbSortNoSkill;
								break;
							case SORT_ID_RANK_DSC:
								fncSort =	cbSortRankDsc;
								break;
							case SORT_ID_RANK_ASC:
								fncSort =	cbSortRankAsc;
								break;
							case SORT_ID_AUGMENT:
								fncSort =	cbSortAugment;
								break;
							case SORT_ID_NO_AUGMENT:
								fncSort =	cbSortNoAugment;
								break;
							case SORT_ID_ATK_DSC:
								fncSort =	cbSortAttackDsc;
								break;
							case SORT_ID_ATK_ASC:
								fncSort =	cbSortAttackAsc;
								break;
							case SORT_ID_DEF_DSC:
								fncSort =	cbSortDefenceDsc;
								break;
							case SORT_ID_DEF_ASC:
								fncSort =	cbSortDefenceAsc;
								break;
							case SORT_ID_SPD_DSC:
								fncSort =	cbSortSpeedDsc;
								break;
							case SORT_ID_SPD_ASC:
								fncSort =	cbSortSpeedAsc;
								break;
							case SORT_ID_INT_DSC:
								fncSort =	cbSortIntDsc;
								break;
							case SORT_ID_INT_ASC:
								fncSort =	cbSortIntAsc;
								break;
							case SORT_ID_HP_DSC:
								fncSort =	cbSortHpDsc;
								break;
							case SORT_ID_HP_ASC:
								fncSort =	cbSortHpAsc;
								break;
							case SORT_ID_MP_DSC:
								fncSort =	cbSortMpDsc;
								break;
							case SORT_ID_MP_ASC:
								fncSort =	cbSortMpAsc;
								break;
							case SORT_ID_CRI_DSC:
								fncSort =	cbSortCriticalDsc;
								break;
							case SORT_ID_CRI_ASC:
								fncSort =	cbSortCriticalAsc;
								break;
							case SORT_ID_DDG_DSC:
								fncSort =	cbSortDdgDsc;
								break;
							case SORT_ID_DDG_ASC:
								fncSort =	cbSortDdgAsc;
								break;
							default:
								break;
		}
		if (null != fncSort)
		{
			AScomp.sort(aSorted, fncSort);
		}

		return	aSorted;
	}

	/// <summary>
	/// Accepts every element, so filter id 0 yields a full copy.
	/// </summary>
	public static bool	cbFilterAll(
		object		a,
		int			index,
		ArrayList	ary)
	{
		return	true;
	}

	/// <summary>
	/// The type filters map to m_equip.m_type as follows: weapon 0, armor 1, accessory 2, material
	/// 3.
	/// </summary>
	public static bool	cbFilterTypeWeapon(
		object		a,
		int			index,
		ArrayList	ary)
	{
		return	_checkFilterType(a, 0);
	}

	public static bool	cbFilterTypeArmor(
		object		a,
		int			index,
		ArrayList	ary)
	{
		return	_checkFilterType(a, 1);
	}

	public static bool	cbFilterTypeAccessory(
		object		a,
		int			index,
		ArrayList	ary)
	{
		return	_checkFilterType(a, 2);
	}

	public static bool	cbFilterTypeMaterial(
		object		a,
		int			index,
		ArrayList	ary)
	{
		return	_checkFilterType(a, 3);
	}

	/// <summary>
	/// Every element must be a ProfileEquip with a non-null m_equip. The 'as' cast gives null for
	/// any other object, and the member access then throws NullReferenceException.
	/// </summary>
	private static bool	_checkFilterType(
		object	a,
		int		type
		)
	{
		ProfileEquip	equip =	a as ProfileEquip;

		return	equip.m_equip.m_type == type;
	}

	/// <summary>
	/// Orders by the common comparer alone. For master ids 12 on a and 7 on b, the result is 5, so
	/// this returns true.
	/// </summary>
	public static bool	cbSortNumber(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int				result =	_compareSortEquipProfCommon(equipL, equipR);

		return		0 < result;
	}

	/// <summary>
	/// True when b's m_getDate is later than a's. Equal dates fall back to comparing m_equip.m_id,
	/// where a larger id on b gives true; the common comparer is not used, so m_uniqueId is never
	/// consulted.
	/// </summary>
	public static bool	cbSortNew(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int				result =	equipR.m_getDate - equipL.m_getDate;
		if (0 == result)
		{
			result =	equipR.m_equip.m_id - equipL.m_equip.m_id;
		}
		return		0 < result;
	}

	/// <summary>
	/// Mirror of cbSortNew with the operands swapped: true when a's date is later, then when a's
	/// m_id is larger.
	/// </summary>
	public static bool	cbSortOld(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int				result =	equipL.m_getDate - equipR.m_getDate;
		if (0 == result)
		{
			result =	equipL.m_equip.m_id - equipR.m_equip.m_id;
		}
		return		0 < result;
	}

	/// <summary>
	/// True when b's m_rank exceeds a's; equal ranks defer to the common comparer. cbSortRankAsc
	/// swaps the operands.
	/// </summary>
	public static bool	cbSortRankDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_equip.m_rank - equipL.m_equip.m_rank;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return	0 < result;
	}

	public static bool	cbSortRankAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_equip.m_rank - equipR.m_equip.m_rank;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return	0 < result;
	}

	/// <summary>
	/// The skill-id check runs after the sp-type check and overwrites its result whenever skill ids
	/// differ, so skill presence takes precedence over m_spType. Example: a skillId 5 against b
	/// skillId -1 gives -1 and false; a -1 against b 5 gives 1 and true. A higher m_spType on a
	/// alone gives -1.
	/// </summary>
	public static bool	cbSortSkill(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	0;
		if (equipL.m_equip.m_spType != equipR.m_equip.m_spType)
		{
			result =	(equipL.m_equip.m_spType > equipR.m_equip.m_spType) ? -1 : 1;
		}
		if (equipL.m_equip.m_skillId != equipR.m_equip.m_skillId)
		{
			result =	(equipL.m_equip.m_skillId != -1) ? -1 : 1;
		}
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return	0 < result;
	}

	/// <summary>
	/// Same steps as cbSortSkill with every sign flipped. A higher m_spType on a, or a skill id
	/// other than -1 on a, now gives 1 and so returns true.
	/// </summary>
	public static bool	cbSortNoSkill(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	0;
		if (equipL.m_equip.m_spType != equipR.m_equip.m_spType)
		{
			result =	(equipL.m_equip.m_spType > equipR.m_equip.m_spType) ? 1 : -1;
		}
		if (equipL.m_equip.m_skillId != equipR.m_equip.m_skillId)
		{
			result =	(equipL.m_equip.m_skillId != -1) ? 1 : -1;
		}
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return	0 < result;
	}

	/// <summary>
	/// True when b's m_plus is larger. cbSortNoAugment swaps the operands.
	/// </summary>
	public static bool	cbSortAugment(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_plus - equipL.m_plus;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return	0 < result;
	}

	public static bool	cbSortNoAugment(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_plus - equipR.m_plus;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return	0 < result;
	}

	/// <summary>
	/// All stat comparators share one shape: Dsc subtracts a's total from b's, Asc subtracts b's
	/// from a's, and a zero difference defers to the common comparer. With attack 30 on a and 50 on
	/// b, Dsc gives 20 and true, while Asc gives -20 and false.
	/// </summary>
	public static bool	cbSortAttackDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_totalAtk - equipL.m_totalAtk;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortAttackAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_totalAtk - equipR.m_totalAtk;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Same shape as attack, applied to m_totalDef.
	/// </summary>
	public static bool	cbSortDefenceDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_totalDef - equipL.m_totalDef;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortDefenceAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_totalDef - equipR.m_totalDef;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Same shape, applied to m_totalAgl.
	/// </summary>
	public static bool	cbSortSpeedDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_totalAgl - equipL.m_totalAgl;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortSpeedAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_totalAgl - equipR.m_totalAgl;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Same shape, applied to m_totalInt.
	/// </summary>
	public static bool	cbSortIntDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_totalInt - equipL.m_totalInt;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortIntAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_totalInt - equipR.m_totalInt;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Same shape, applied to m_totalHp.
	/// </summary>
	public static bool	cbSortHpDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_totalHp - equipL.m_totalHp;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortHpAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_totalHp - equipR.m_totalHp;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Same shape, applied to m_totalMp.
	/// </summary>
	public static bool	cbSortMpDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipR.m_totalMp - equipL.m_totalMp;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortMpAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		int			result =	equipL.m_totalMp - equipR.m_totalMp;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Critical totals are float, so the difference is float and the int tie-break result is
	/// widened to float. The zero test is an exact float comparison, so only identical totals reach
	/// the tie-break.
	/// </summary>
	public static bool	cbSortCriticalDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		float		result =	equipR.m_totalCrt - equipL.m_totalCrt;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortCriticalAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		float		result =	equipL.m_totalCrt - equipR.m_totalCrt;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Dodge uses the same float handling as critical.
	/// </summary>
	public static bool	cbSortDdgDsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		float		result =	equipR.m_totalDdg - equipL.m_totalDdg;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	public static bool	cbSortDdgAsc(
		object		a,
		object		b)
	{
		ProfileEquip	equipL =	a as ProfileEquip;
		ProfileEquip	equipR =	b as ProfileEquip;

		float		result =	equipL.m_totalDdg - equipR.m_totalDdg;
		if (0 == result)
		{
			result =	_compareSortEquipProfCommon(equipL, equipR);
		}

		return		0 < result;
	}

	/// <summary>
	/// Shared tie-break: ascending master id first, where a larger m_id on a gives a positive
	/// result. Ties then go to newer m_getDate first, then to larger m_uniqueId first. It returns a
	/// signed difference rather than a bool so callers can chain it, and it is zero only when all
	/// three fields match.
	/// </summary>
	protected static int		_compareSortEquipProfCommon(
		ProfileEquip	equipL,
		ProfileEquip	equipR)
	{
		int				result =	equipL.m_equip.m_id - equipR.m_equip.m_id;

		if (0 == result)
		{
			// The operands are reversed relative to the id step, so among equal ids the later date
			// gives a positive result when it belongs to b.
			result =	equipR.m_getDate - equipL.m_getDate;
			if (0 == result)
			{
				result =	equipR.m_uniqueId - equipL.m_uniqueId;
			}
		}

		return		result;
	}
}
