/*
 * Shared static tables and helpers for monster data on battle and menu screens. Tables indexed by
 * rank, tribe, strategy or resist id turn those ids into message ids, frame labels, slot counts or
 * level caps, and the getters index them directly, so an id outside a table's range throws. Resist
 * handling goes through _AA_RESIST_TYPE: getDispResist reads it from resist id to display group,
 * and getResistListByDispType reads it the other way. The rest fills HP/MP bars, rank badges and
 * status text, and gathers the asset paths and sound ids a list of monsters needs. There is no
 * instance state, and every field is const or static readonly.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using UnityEngine;

public class MonsterCommon
{
	public const int DIVISION_PLAYER = 0;

	public const int DIVISION_ENEMY = 1;

	public const int DIVISION_CARRIAGE = 2;

	/// <summary>
	/// Equals the count of the three division values above it.
	/// </summary>
	public const int DIVISION_MAX = 3;

	// ヘナトス（種）のアイテムID: 0 攻撃力、1 防御力、2 素早さ、3 賢さ、4 ＨＰ、5 ＭＰ
	public const int SEED_ITEM_0 = ItemListId.ID_POWER_SEED;
	public const int SEED_ITEM_1 = ItemListId.ID_DEFENCE_SEED;
	public const int SEED_ITEM_2 = ItemListId.ID_SPEED_SEED;
	public const int SEED_ITEM_3 = ItemListId.ID_JENIUS_SEED;
	public const int SEED_ITEM_4 = ItemListId.ID_LIFE_SEED;
	public const int SEED_ITEM_5 = ItemListId.ID_MANA_SEED;

	// スキル取得ルート（ProfileMonsterSkill.m_roots）
	public enum Roots {
		MONS_SKILL_CLASS_NORMAL = 0,	// 初期
		MONS_SKILL_CLASS_LEVEL = 1,		// レベルで覚える
		MONS_SKILL_CLASS_UNIQUE = 2,	// スカウト
		MONS_SKILL_CLASS_GET = 3,		// 習得済み
	}

	public const string LABEL_STOP = "stop";

	public const string LABEL_STAY = "stay";

	public const string LABEL_WALK = "walk";

	public const string LABEL_FIGHT = "fight";

	public const string LABEL_ATTACK = "attack";

	public const string LABEL_DAMAGE = "damage";

	public const string LABEL_DEAD = "dead";

	public const string LABEL_SKILL = "skill";

	public const string LABEL_SLEEP = "sleep";

	public const string LABEL_CATCH = "catch";

	public const string LABEL_DOWN = "down";

	public const string LABEL_REMOTE = "remote";

	public const string MONSLABEL_END = "_end";

	public const string MONSLABEL_SKILL_END = "_loop_end";

	public const int NAME_COLOR_NORMAL = 16777215;

	public const int NAME_COLOR_NOSCOUT = 16746666;

	/// <summary>
	/// The DSTATUS values are the cases that getDStatusTitle and getDStatusParam switch on.
	/// </summary>
	public const int DSTATUS_NONE = 0;

	public const int DSTATUS_COST = 1;

	public const int DSTATUS_RANK = 2;

	public const int DSTATUS_SPECIES = 3;

	public const int DSTATUS_ATTACK_TYPE = 4;

	public const int DSTATUS_HP = 5;

	public const int DSTATUS_MP = 6;

	public const int DSTATUS_ATK = 7;

	public const int DSTATUS_DEF = 8;

	public const int DSTATUS_AGL = 9;

	public const int DSTATUS_INT = 10;

	public const int DSTATUS_LEVEL = 11;

	public const int DSTATUS_GET_DAY = 12;

	public const int DSTATUS_NAME = 13;

	public const int REFLECT_TYPE_MAGIC = 4;

	public const int REFLECT_TYPE_ATTACK = 5;

	public const int SKILL_EFFECT_REFLECT_NORMAL = 0;

	public const int SKILL_EFFECT_REFLECT_ATTACK_COUNTER = 1;

	public const int SKILL_EFFECT_REFLECT_MAGIC_COUNTER = 2;

	public const int CRITICAL_TYPE_LOT_PARAM = 0;

	public const int CRITICAL_TYPE_SUCCESS = 1;

	public const int CRITICAL_TYPE_FAILED = 2;

	public const int ITEM_EFFECT_HEAL_HP = 0;

	public const int ITEM_EFFECT_HEAL_MP = 1;

	public const int ITEM_EFFECT_CURE = 2;

	public const int ICON_SIZE_S = 0;

	public const int ICON_SIZE_L = 1;

	public const int PRAISE_TYPE_GOODJOB = 0;

	public const int EXTRA_ICON_TYPE_NONE = 0;

	public const int EXTRA_ICON_TYPE_STAMEN = 1;

	public const int EXTRA_ICON_TYPE_STADIUM = 2;

	public const int EXTRA_ICON_TYPE_RETURNPOST = 3;

	public const int MYSTIFY_NORMAL = 0;

	public const int MYSTIFY_WATER = 1;

	/// <summary>
	/// These four constants hold the same values that calcMonsterIconBmpScale and getDStatusParam
	/// write as literals, so changing a constant alone does not change those methods.
	/// </summary>
	private const float _MONSTER_ICON_WH = 180f;

	private const int _ONE_DAY_SEC = 86400;

	private const int _ONE_MONTH_DAY = 30;

	private const int _ONE_YEAR_DAY = 365;

	/// <summary>
	/// The tribe and rank message tables each have eight entries and are indexed by tribe or rank.
	/// </summary>
	public static readonly ArrayList A_TRIBE_MSG_ID = new ArrayList(new int[8] { 763, 764, 765, 766, 767, 768, 769, 770 });

	public static readonly ArrayList A_RANK_MSG_ID = new ArrayList(new int[8] { 771, 772, 773, 774, 775, 776, 777, 778 });

	/// <summary>
	/// The label and name lists follow the same rank order as A_RANK_MSG_ID, with index 0 for Ｆ and
	/// index 7 for ＳＳ.
	/// </summary>
	public static readonly List<string> A_LABEL_RANK = new List<string> { "rank_f", "rank_e", "rank_d", "rank_c", "rank_b", "rank_a", "rank_s", "rank_ss" };

	public static readonly List<string> A_RANK_NAME = new List<string> { "Ｆ", "Ｅ", "Ｄ", "Ｃ", "Ｂ", "Ａ", "Ｓ", "ＳＳ" };

	/// <summary>
	/// Skill and trait slots both rise by one every two ranks, so ranks 0 and 1 get 1 slot and
	/// ranks 6 and 7 get 4.
	/// </summary>
	public static readonly ArrayList A_NUM_SKILL_SLOT = new ArrayList(new int[8] { 1, 1, 2, 2, 3, 3, 4, 4 });

	public static readonly ArrayList A_NUM_TRAIT_SLOT = new ArrayList(new int[8] { 1, 1, 2, 2, 3, 3, 4, 4 });

	public static readonly int[] A_TACTICAL_FORM_MSG_ID = new int[4] { 71, 72, 73, 74 };

	public static readonly ArrayList A_RESIST_TYPE_MSG_ID = new ArrayList(new int[28]
	{
		319, 320, 321, 322, 323, 324, 325, 326, 327, 328,
		329, 330, 331, 332, 333, 334, 335, 336, 337, 338,
		339, 340, 341, 342, 343, 344, 345, 346
	});

	/// <summary>
	/// There are 11 entries, one for each display group 0 to 10 used in the second column of
	/// _AA_RESIST_TYPE.
	/// </summary>
	public static readonly int[] A_DISP_RESIST_TYPE_MSG_ID = new int[11]
	{
		347, 348, 349, 350, 351, 352, 353, 354, 355, 356,
		357
	};

	/// <summary>
	/// The four strategy arrays are parallel and indexed by the same position. A_STRATEGY_ID swaps
	/// the first two, so position 0 holds strategy 1 and position 1 holds strategy 0, and the
	/// message ids and icon labels follow that order.
	/// </summary>
	public static readonly int[] A_STRATEGY_MSG_ID = new int[6] { 76, 75, 77, 78, 79, 80 };

	public static readonly int[] A_STRATEGY_DETAIL_MSG_ID = new int[6] { 82, 81, 83, 84, 85, 86 };

	public static readonly int[] A_STRATEGY_ID = new int[6] { 1, 0, 2, 3, 4, 5 };

	public static readonly string[] A_STRATEGY_ICON_LABEL = new string[6] { "opIcon2", "opIcon1", "opIcon3", "opIcon4", "opIcon5", "opIcon6" };

	/// <summary>
	/// Resist ids 0 to 27. getResistId checks that the count stays at 28.
	/// </summary>
	private static readonly ArrayList _A_RESIST_ID = new ArrayList
	{
		0,
		1,
		2,
		3,
		4,
		5,
		6,
		7,
		8,
		9,
		10,
		11,
		12,
		13,
		14,
		15,
		16,
		17,
		18,
		19,
		20,
		21,
		22,
		23,
		24,
		25,
		26,
		27
	};

	/// <summary>
	/// Each row pairs a resist id with its display group, and -1 means the resist has no group. For
	/// example, resist 1 maps to group 2, several resists share group 8, and resists 7, 8 and 9
	/// have no group.
	/// </summary>
	private static readonly int[,] _AA_RESIST_TYPE = new int[28, 2]
	{
		{ 0, 0 },
		{ 1, 2 },
		{ 2, 3 },
		{ 3, 1 },
		{ 4, 4 },
		{ 5, 6 },
		{ 6, 5 },
		{ 7, -1 },
		{ 8, -1 },
		{ 9, -1 },
		{ 10, 10 },
		{ 11, 10 },
		{ 12, 10 },
		{ 13, 10 },
		{ 14, 9 },
		{ 15, 9 },
		{ 16, 9 },
		{ 17, 9 },
		{ 18, 7 },
		{ 19, 8 },
		{ 20, 8 },
		{ 21, 9 },
		{ 22, 10 },
		{ 23, 8 },
		{ 24, 8 },
		{ 25, 8 },
		{ 26, 8 },
		{ 27, 9 }
	};

	/// <summary>
	/// The maximum level for each rank: ranks 0 to 2 cap at 15 and the top two ranks cap at 90.
	/// </summary>
	public static readonly Dictionary<int, int> A_RANK_MAX_LEVEL = new Dictionary<int, int>
	{
		{ 0, 15 },
		{ 1, 15 },
		{ 2, 15 },
		{ 3, 30 },
		{ 4, 50 },
		{ 5, 75 },
		{ 6, 90 },
		{ 7, 90 }
	};

	/// <summary>
	/// Condition ids 19 to 32, with 20 placed last. They are only handed out as copies through
	/// getGoodConditionArray.
	/// </summary>
	private static readonly ArrayList _aGoodConditions = new ArrayList
	{
		19,
		21,
		22,
		23,
		24,
		25,
		26,
		27,
		28,
		29,
		30,
		31,
		32,
		20
	};

	/// <summary>
	/// Condition ids 1 to 18. They are only handed out as copies through getBadConditionArray.
	/// </summary>
	private static readonly ArrayList _aBadConditions = new ArrayList
	{
		1,
		2,
		3,
		4,
		5,
		6,
		7,
		8,
		9,
		10,
		11,
		12,
		13,
		14,
		15,
		16,
		17,
		18
	};

	public static readonly ArrayList A_MONSTER_LABEL = new ArrayList
	{
		"Ａ", "Ｂ", "Ｃ", "Ｄ", "Ｅ", "Ｆ", "Ｇ", "Ｈ", "Ｉ", "Ｊ",
		"Ｋ", "Ｌ", "Ｍ", "Ｎ", "Ｏ", "Ｐ", "Ｑ", "Ｒ", "Ｓ", "Ｔ",
		"Ｕ", "Ｖ", "Ｗ", "Ｘ", "Ｙ", "Ｚ"
	};

	/// <summary>
	/// Set once when the class is initialized, from five separate Random.value draws, so its value
	/// differs between runs.
	/// </summary>
	public static readonly int FAKE_CODE = (AScomp.toInt(Random.value * 15f) ^ 0x50000) + (AScomp.toInt(Random.value * 15f) ^ 0xA000) + (AScomp.toInt(Random.value * 15f) ^ 0x500) + (AScomp.toInt(Random.value * 15f) ^ 0xA0) + (AScomp.toInt(Random.value * 15f) ^ 5);

	/// <summary>
	/// Effect names indexed by MYSTIFY_NORMAL and MYSTIFY_WATER.
	/// </summary>
	private static readonly ArrayList A_MYSTYFY_TYPE = new ArrayList { "MystifyEffectMc", "WaterEffectMc" };

	/// <summary>
	/// Scans the rows in order and returns the group of the first row whose resist id matches. It
	/// returns -1 for an unknown id and for a resist mapped to -1, so both cases look the same to
	/// the caller. For example, 14 returns 9.
	/// </summary>
	public static int getDispResist(int type)
	{
		for (int i = 0; i < _AA_RESIST_TYPE.GetLength(0); i++)
		{
			if (type == _AA_RESIST_TYPE[i, 0])
			{
				return _AA_RESIST_TYPE[i, 1];
			}
		}
		return -1;
	}

	public static ArrayList getResistListByDispType(int type)
	{
		// Returning early for -1 means resists with no display group are never listed as a group.
		if (type == -1)
		{
			return new ArrayList();
		}
		ArrayList arrayList = new ArrayList();
		// Collects every resist in the group, in table order. For example, group 8 gives 19, 20,
		// 23, 24, 25 and 26.
		for (int i = 0; i < _AA_RESIST_TYPE.GetLength(0); i++)
		{
			if (type == _AA_RESIST_TYPE[i, 1])
			{
				arrayList.Add(_AA_RESIST_TYPE[i, 0]);
			}
		}
		return arrayList;
	}

	public static ArrayList getResistId()
	{
		DebugUtil.assert(_A_RESIST_ID.Count == 28, "耐性の数がずれている");
		// Returns the shared list itself and not a copy, so a caller that changes it changes it
		// for every later caller.
		return _A_RESIST_ID;
	}

	public static ArrayList getGoodConditionArray()
	{
		// The copy lets callers add or remove entries without changing the static table.
		return _aGoodConditions.Clone() as ArrayList;
	}

	public static ArrayList getBadConditionArray()
	{
		return _aBadConditions.Clone() as ArrayList;
	}

	public static string getMystfyType(int type)
	{
		return (string)A_MYSTYFY_TYPE[type];
	}

	/// <summary>
	/// Returns the index of the first threshold that hp is strictly above, as a fraction of hpmax,
	/// or the table's count if it is above none. For example, with thresholds 0.5 and 0.25 and an
	/// hpmax of 100, an hp of 40 gives 1 and an hp of 10 gives 2.
	/// </summary>
	public static int calcHpCaution(int hp, int hpmax)
	{
		int count = Config.A_HP_CAUTION_TBL.Count;
		for (int i = 0; i < count; i++)
		{
			if ((float)hp > (float)hpmax * AScomp.toFloat(Config.A_HP_CAUTION_TBL[i]))
			{
				return i;
			}
		}
		return count;
	}

	/// <summary>
	/// Picks a point inside the middle band of the rectangle on each axis, using getRange16(20, 80)
	/// as a percentage. For example, with x 100, width 50 and a roll of 50, x becomes 125. A new
	/// ZnRandom is created on every call.
	/// </summary>
	public static AsPoint calcRandomRectPos(pumpkin.geom.Rectangle dmgRect)
	{
		AsPoint asPoint = new AsPoint();
		ZnRandom znRandom = new ZnRandom();
		asPoint.x = dmgRect.x + (float)znRandom.getRange16(20, 80) / 100f * dmgRect.width;
		asPoint.y = dmgRect.y + (float)znRandom.getRange16(20, 80) / 100f * dmgRect.height;
		return asPoint;
	}

	public static ArrayList getMonsterSwfPathAry(ArrayList aProfMons, bool bAddCoffin = true)
	{
		ArrayList arrayList = new ArrayList();
		// When bAddCoffin is true the coffin path comes first, so the monster paths start at index
		// 1.
		if (bAddCoffin)
		{
			arrayList.Add(getCoffinSwfPath());
		}
		foreach (ProfileMonster aProfMon in aProfMons)
		{
			arrayList.Add(getMonsterSwfPathBySpeciesId(aProfMon.m_speciesId));
		}
		return arrayList;
	}

	public static string getCoffinSwfPath()
	{
		return "Monster/kanoke.swf";
	}

	public static string getMonsterSwfPathBySpeciesId(int speciesId)
	{
		return "Monster/" + ProfileMonsterSpeciesManager.getInstance().getSpeciesData(speciesId).m_swfName;
	}

	public static string getTribeName(int tribe)
	{
		return MessageManager.getInstance().getMessage(AScomp.toInt(A_TRIBE_MSG_ID[tribe]));
	}

	public static string getRankName(int rank)
	{
		return MessageManager.getInstance().getMessage(AScomp.toInt(A_RANK_MSG_ID[rank]));
	}

	/// <summary>
	/// This returns the frame label from A_LABEL_RANK, not the message used by getRankName.
	/// </summary>
	public static string getRankLabel(int rank)
	{
		return A_LABEL_RANK[rank];
	}

	public static int getNumSkillSlotByRank(int rank)
	{
		return AScomp.toInt(A_NUM_SKILL_SLOT[rank]);
	}

	public static int getNumTraitSlotByRank(int rank)
	{
		return AScomp.toInt(A_NUM_TRAIT_SLOT[rank]);
	}

	public static string getTacticalFormName(int tacticalForm)
	{
		return MessageManager.getInstance().getMessage(AScomp.toInt(A_TACTICAL_FORM_MSG_ID[tacticalForm]));
	}

	public static string getDispResistTypeName(int dispResistType)
	{
		return MessageManager.getInstance().getMessage(AScomp.toInt(A_DISP_RESIST_TYPE_MSG_ID[dispResistType]));
	}

	public static string getStrategyName(int strategy)
	{
		return MessageManager.getInstance().getMessage(A_STRATEGY_MSG_ID[strategy]);
	}

	/// <summary>
	/// Kill types 0 and 2 give experience. isKillTypeDropItem accepts the same two types.
	/// </summary>
	public static bool isKillTypeGetExp(int killType)
	{
		switch (killType)
		{
		case 0:
		case 2:
			return true;
		default:
			return false;
		}
	}

	public static bool isKillTypeDropItem(int killType)
	{
		switch (killType)
		{
		case 0:
		case 2:
			return true;
		default:
			return false;
		}
	}

	public static void initializeHpMpMc(DisplayObject hpmpMc)
	{
		TextControl.setText(hpmpMc.getChildByTree("hpNumMc.textDt"), "H");
		TextControl.setText(hpmpMc.getChildByTree("mpNumMc.textDt"), "M");
	}

	public static void updateHpMpMc(DisplayObject hpmpObj, int nowHp, int maxHp, int nowMp, int maxMp)
	{
		MovieClip movieClip = hpmpObj as MovieClip;
		// A maximum of zero gives an empty bar and avoids dividing by zero. The ratio is not
		// clamped, so 150 out of 100 gives a scale of 1.5, and 30 out of 120 gives 0.25.
		float scaleX = ((maxHp != 0) ? ((float)nowHp / (float)maxHp) : 0f);
		movieClip.getChildByName("HpBarMc").scaleX = scaleX;
		float scaleX2 = ((maxMp != 0) ? ((float)nowMp / (float)maxMp) : 0f);
		movieClip.getChildByName("MpBarMc").scaleX = scaleX2;
		TextControl.setText(movieClip.getChildByTree("hpNumMc.numDt"), nowHp.ToString());
		TextControl.setText(movieClip.getChildByTree("mpNumMc.numDt"), nowMp.ToString());
	}

	/// <summary>
	/// Returns true if any trait id is 230 or the species id is 80. Either one alone is enough.
	/// </summary>
	public static bool checkMetal(ProfileMonster prof)
	{
		foreach (int item in prof.m_aTraitId)
		{
			if (item == 230)
			{
				return true;
			}
		}
		if (prof.m_speciesId == 80)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only resists 0 to 9 and 21 count as absorbable.
	/// </summary>
	public static bool isAbsorbResistType(int resist)
	{
		switch (resist)
		{
		case 0:
		case 1:
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 21:
			return true;
		default:
			return false;
		}
	}

	public static string getSexLabel(int sex, bool bUnknown = false)
	{
		string result = string.Empty;
		// bUnknown overrides the sex value. Any sex other than 0, 1 or -1 returns an empty string.
		if (bUnknown)
		{
			result = "unknown";
		}
		else
		{
			switch (sex)
			{
			case 0:
				result = "man";
				break;
			case 1:
				result = "woman";
				break;
			case -1:
				result = "both";
				break;
			}
		}
		return result;
	}

	public static bool checkSameSex(BattleMonster mons1, BattleMonster mons2)
	{
		// A sex of -1 matches either sex, so when either monster has -1, both checkSameSex and
		// checkOtherSex return true.
		if (mons1.m_profMons.m_sex == -1 || mons2.m_profMons.m_sex == -1)
		{
			return true;
		}
		return mons1.m_profMons.m_sex == mons2.m_profMons.m_sex;
	}

	public static bool checkOtherSex(BattleMonster mons1, BattleMonster mons2)
	{
		if (mons1.m_profMons.m_sex == -1 || mons2.m_profMons.m_sex == -1)
		{
			return true;
		}
		return mons1.m_profMons.m_sex != mons2.m_profMons.m_sex;
	}

	public static void setupTextCapRank(DisplayObject rankObj, int capRank)
	{
		MovieClip movieClip = rankObj as MovieClip;
		// The text is only written when capRank is positive, but visibility is always updated, so
		// zero or a negative value hides any old text.
		if (capRank > 0)
		{
			TextControl.setText(movieClip.getChildByTree("rankNumMc.numDt"), "＋" + capRank);
		}
		movieClip.getChildByName("rankNumMc").visible = capRank > 0;
	}

	/// <summary>
	/// There are two tiers. A value at or above max gets one colour tag, and a value that also
	/// reaches cap gets the other. A cap of -1 turns off the second tier. For example, a value of
	/// 9999 with a max of 999 and the default cap gets the cap colour. Below max the result is an
	/// empty string, so callers can always put it in front of the text.
	/// </summary>
	public static string getStatusCapColor(int value, int max, int cap = 9999)
	{
		if (value >= max)
		{
			if (value >= cap && cap != -1)
			{
				return TextControl.createColorTag(16758368u);
			}
			return TextControl.createColorTag(16770560u);
		}
		return string.Empty;
	}

	public static string getStatusCapColorNum(float value, float max)
	{
		if (value >= max)
		{
			return TextControl.createColorTag(16770560u);
		}
		return string.Empty;
	}

	/// <summary>
	/// A negative value and a positive value get different colour tags, and zero gets an empty
	/// string.
	/// </summary>
	public static string getUpDownColor(int value)
	{
		if (value < 0)
		{
			return TextControl.createColorTag(11823605u);
		}
		if (value > 0)
		{
			return TextControl.createColorTag(6750156u);
		}
		return string.Empty;
	}

	public static string getStatusString(object value, bool bMark = false, bool bNumber = false)
	{
		string text;
		// Ints go through int2zen unless bNumber is set. Every other type goes through number2zen
		// as a float. Both paths drop the sign.
		if (bNumber || !(value is int))
		{
			float num = AScomp.toFloat(value);
			text = ZnUtils.number2zen((!(num < 0f)) ? num : (0f - num));
		}
		else
		{
			text = ZnUtils.int2zen(Mathf.Abs(AScomp.toInt(value)));
		}
		// The sign mark comes from the original value, and zero gets no mark. For example, -5 with
		// bMark gives "ー" followed by a full-width 5.
		if (bMark)
		{
			float num2 = AScomp.toFloat(value);
			if (num2 < 0f)
			{
				text = "ー" + text;
			}
			else if (num2 > 0f)
			{
				text = "＋" + text;
			}
		}
		return text;
	}

	public static void addMonsterIconBmp(DisplayObjectContainer parent, float width, float height, BitmapArk bmp)
	{
		float num = calcMonsterIconBmpScale(width, height);
		// The bitmap is added and scaled before the offset is computed, so bmp.width and
		// bmp.height already include the scale.
		parent.addChild(bmp);
		bmp.scaleX = num;
		bmp.scaleY = num;
		// The offset uses half the scaled size, which centres the bitmap on the parent's origin.
		bmp.x = (0f - bmp.width) / 2f;
		bmp.y = (0f - bmp.height) / 2f;
	}

	public static float calcMonsterIconBmpScale(float width, float height)
	{
		// Scales the larger side against the 180-unit icon. For example, 90 by 60 gives 0.5.
		return Mathf.Max(width, height) / 180f;
	}

	public static string getDStatusTitle(int dstatus)
	{
		MessageManager messageManager = MessageManager.getInstance();
		int num = -1;
		string text = string.Empty;
		switch (dstatus)
		{
		// DSTATUS_SPECIES and any value not listed, such as NONE, COST, RANK or NAME, keep num at
		// -1 and return an empty string.
		case 3:
			break;
		case 4:
			num = 54;
			break;
		case 5:
			num = 35;
			break;
		case 6:
			num = 36;
			break;
		case 7:
			num = 37;
			break;
		case 8:
			num = 38;
			break;
		case 9:
			num = 39;
			break;
		case 10:
			num = 40;
			break;
		case 11:
			num = 89;
			break;
		case 12:
			num = 90;
			break;
		}
		if (num != -1)
		{
			text = messageManager.getMessage(num);
		}
		return text;
	}

	public static string getDStatusParam(int dstatus, ProfileMonster profMons)
	{
		MessageManager messageManager = MessageManager.getInstance();
		string text = string.Empty;
		// Values not listed return an empty string. Every result is converted to full width at the
		// end.
		switch (dstatus)
		{
		case 3:
			text = profMons.m_profSpecies.m_name;
			break;
		case 4:
			text = getTacticalFormName(profMons.m_profSpecies.m_tacticalForm);
			break;
		case 5:
			text = profMons.m_totalHp.ToString();
			break;
		case 6:
			text = profMons.m_totalMp.ToString();
			break;
		case 7:
			text = profMons.m_totalAtk.ToString();
			break;
		case 8:
			text = profMons.m_totalDef.ToString();
			break;
		case 9:
			text = profMons.m_totalAgl.ToString();
			break;
		case 10:
			text = profMons.m_totalInt.ToString();
			break;
		case 11:
			text = profMons.m_level.ToString();
			break;
		case 12:
		{
			// Both times are shifted by the same timezone offset before being divided into whole
			// days, so they are cut into days on the same boundary.
			int num = ProfileSystem.getInstance().m_timezoneOffsetSec;
			int num2 = AScomp.toInt((profMons.m_bornTime - num) / 86400);
			int num3 = AScomp.toInt((ProfileSystem.getInstance().getNowEpochTime() - num) / 86400);
			int num4 = num3 - num2;
			// A birth day on or after today uses message 311, one day uses 312, under 30 days
			// gives a day count, under 365 gives whole 30-day months, and anything longer gives
			// whole 365-day years. For example, 45 days shows 1 month and 400 days shows 1 year.
			if (num4 <= 0)
			{
				text = messageManager.getMessage(311);
			}
			else if (num4 == 1)
			{
				text = messageManager.getMessage(312);
			}
			else if (num4 < 30)
			{
				text = Printf.printf(messageManager.getMessage(313), num4);
			}
			else if (num4 < 365)
			{
				text = Printf.printf(messageManager.getMessage(314), AScomp.toInt(num4 / 30));
			}
			else
			{
				text = Printf.printf(messageManager.getMessage(315), AScomp.toInt(num4 / 365));
			}
			break;
		}
		}
		return ZnUtils.str2zenkaku(text);
	}

	/// <summary>
	/// For each monster it lists its skill and trait assets, its drop item file and its species
	/// files. Sound effects are added as "%seid%" plus an id. Duplicates are not removed, so two
	/// monsters with the same skill add its entries twice.
	/// </summary>
	public static List<string> makeBattleMonsterFileNameList(ArrayList aMonsterList)
	{
		List<string> list = new List<string>();
		foreach (ProfileMonster aMonster in aMonsterList)
		{
			foreach (ProfileMonsterSkill item in aMonster.m_aMonsSkill)
			{
				// While the tutorial resource flag is set, every skill and trait entry is skipped,
				// but the drop item and species files are still added.
				if (ResourceManager.getInstance().m_bTutorialResourceLoad)
				{
					continue;
				}
				SkillParam skillParam = item.m_skillParam;
				if (skillParam == null || skillParam.m_swf == null)
				{
					continue;
				}
				list.Add("Skill/" + skillParam.m_swf);
				// A sound id of -1 means there is no sound, so nothing is added for it.
				if (skillParam.m_seStart != -1)
				{
					list.Add("%seid%" + skillParam.m_seStart);
				}
				if (skillParam.m_seMy != -1)
				{
					list.Add("%seid%" + skillParam.m_seMy);
				}
				if (skillParam.m_seBullet != -1)
				{
					list.Add("%seid%" + skillParam.m_seBullet);
				}
				if (skillParam.m_seAction != -1)
				{
					list.Add("%seid%" + skillParam.m_seAction);
				}
				if (skillParam.m_seHit != -1)
				{
					list.Add("%seid%" + skillParam.m_seHit);
				}
				foreach (int item2 in skillParam.m_aAdditionalSe)
				{
					list.Add("%seid%" + item2);
				}
			}
			foreach (int item3 in aMonster.m_aTraitId)
			{
				if (ResourceManager.getInstance().m_bTutorialResourceLoad)
				{
					continue;
				}
				TraitParam traitParam = SkillManager.getInstance().getTraitParam(item3);
				if (traitParam == null)
				{
					continue;
				}
				if (!string.IsNullOrEmpty(traitParam.m_swf))
				{
					list.Add("Skill/" + traitParam.m_swf);
				}
				if (!string.IsNullOrEmpty(traitParam.m_effectMine))
				{
					list.Add("Effect/" + traitParam.m_effectMine);
				}
				if (!string.IsNullOrEmpty(traitParam.m_effectTarget))
				{
					list.Add("Effect/" + traitParam.m_effectTarget);
				}
				foreach (int item4 in traitParam.m_aAdditionalSe)
				{
					list.Add("%seid%" + item4);
				}
			}
			if (aMonster.m_dropItem != null)
			{
				list.Add(ProfileSystem.m_pItemDataManager.getFileNameFromSpec(aMonster.m_dropItem.m_spec));
			}
			if (!string.IsNullOrEmpty(aMonster.m_profSpecies.m_swfName))
			{
				list.Add("Monster/" + aMonster.m_profSpecies.m_swfName);
			}
			if (!string.IsNullOrEmpty(aMonster.m_profSpecies.m_swfExName))
			{
				list.Add("Monster/" + aMonster.m_profSpecies.m_swfExName);
			}
		}
		return list;
	}
}
