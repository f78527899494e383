/*
 * Static helpers that turn equipment numbers into display data. getEquipParams lays an item's
 * eight bonus values into an array, and a lookup table maps special-up types to augment types. The
 * text helpers join names from EquipUpTYpeNameList or MessageManager with signed values passed
 * through ZnUtils.str2zenkaku. statusNameAndParamForSP runs a type through that table and then
 * through statusNameAndParam, which falls back to paramValue when the name has no /value/
 * placeholder.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipCommon
{
	//-------------------------------------------------------
	// member
	//-------------------------------------------------------
	public static readonly List<string> A_LABEL_RANK = new List<string>(new string[] {
		"rank_f", "rank_e", "rank_d", "rank_c", "rank_b", "rank_a", "rank_s", "rank_ss" } );
	
	/// <summary>
	/// Rows of (special-up type, augment type) pairs, searched top to bottom by the first column;
	/// getAugmentTypeBySP returns the second column of the first match.
	/// </summary>
	private static readonly int[,] _AA_EQUIP_TYPE = {
		{1,8},{2,9},{3,10},{4,11},{5,12},{6,13},{7,14},{8,15},{9,16},{10,17},{11,18},{12,19},{13,20},{14,21},{15,22},{16,23},
		{17,24},{18,25},{19,26},{20,27},{21,28},{22,29},{23,30},{24,31},{25,32},{26,33},{27,34},{28,35},{29,36},{30,37},{31,38},{32,39},
		{33,40},{34,41},{0,-1}
	};

	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static float[] getEquipParams(ProfileItemEquip equip)
	{
		// Slots follow a fixed order, HP, MP, ATK, DEF, AGL, INT, CRT and DDG in 0 to 7, so
		// MAX_PARAM must be at least 8; any further slots stay 0.
		var arr = new float[EquipConst.MAX_PARAM];
		arr[0] = equip.m_upHp;
		arr[1] = equip.m_upMp;
		arr[2] = equip.m_upAtk;
		arr[3] = equip.m_upDef;
		arr[4] = equip.m_upAgl;
		arr[5] = equip.m_upInt;
		arr[6] = equip.m_upCrt;
		arr[7] = equip.m_upDdg;
		return arr;
	}

	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static int getAugmentTypeBySP(int spType)
	{
		int augType = (int)AugmentEffectType.AUG_NONE;
		// Linear scan of the table: spType 3 matches the row {3,10} and returns 10, and a type
		// found in no row returns AUG_NONE.
		for (int i = 0; i < _AA_EQUIP_TYPE.GetLength(0); i++)
		{
			if (spType == _AA_EQUIP_TYPE[i, 0])
			{
				augType = _AA_EQUIP_TYPE[i, 1];
				break;
			}
		}

		return augType;
	}
	
	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static string statusNameAndParamForSP( int type, float value )
	{
		// NONE gives empty text, and SP treats value, truncated to int, as a skill id whose name
		// is returned. Other types go through the augment table, and a type missing from the table
		// also gives empty text.
		if (type == (int)SpecialUpTYpe.NONE)
		{
			return string.Empty;
		}
		
		if (type == (int)SpecialUpTYpe.SP)
		{
			return SkillManager.getInstance().skillId2Name((int)value);
		}
		
		string ret = string.Empty;
		int augType = getAugmentTypeBySP(type);
		if (augType != (int)AugmentEffectType.AUG_NONE)
		{
			ret = statusNameAndParam(augType, value );
		}

		return ret;
	}

	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static string statusNameAndParam( int type, float upValue )
	{
		string name = EquipUpTYpeNameList.getUpTypeName( type );
		// The value is truncated, not rounded, so 12.7 shows as 12 in the placeholder form.
		string val = ((int)upValue).ToString();
		
		// Names with a /value/ placeholder get every occurrence replaced, as set by the g flag;
		// names without it get the signed value from paramValue appended.
		if (name.IndexOf("/value/", 0) >= 0)
		{
			name = AScomp.replace( name, new RegexPack( "/value/", "g" ), ZnUtils.str2zenkaku(val));
		}
		else
		{
			name += paramValue( type, upValue );
		}
		return name;
	}
	
	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static string statusEffectName( int type )
	{
		return EquipUpTYpeNameList.getUpTypeEffectName( type );
	}

	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static string equipTypeName( int typeId )
	{
		// Types other than the four listed return an empty string.
		string name = string.Empty;

		switch (typeId)
		{
		case (int)EquipType.WEAPON:
			name = MessageManager.getInstance().getMessage(1980);
			break;
		case (int)EquipType.ARMOR:
			name = MessageManager.getInstance().getMessage(1981);
			break;
		case (int)EquipType.TRINKET:
			name = MessageManager.getInstance().getMessage(1982);
			break;
		case (int)EquipType.SUIT:
			name = MessageManager.getInstance().getMessage(1983);
			break;
		}

		return name;
	}

	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static string paramValue( int type, float value )
	{
		string ret = string.Empty;

		// Zero gets no sign, positives get + and negatives -, and the magnitude follows: -3
		// becomes -3 and 0 becomes 0.
		if (0f < value)
		{
			ret = "+";
		}
		else if (value < 0f)
		{
			ret = "-";
		}

		string text = Mathf.Abs(value).ToString();
		// Critical and dodge values use two decimals, so 0.5 becomes +0.50, while other types use
		// the default float text, so 5 becomes +5.
		if (type == EquipConst.PARAM_CRT || type == EquipConst.PARAM_DDG)
		{
			text = Mathf.Abs(value).ToString("F2");
		}

		return ZnUtils.str2zenkaku(ret + text);
	}
	
	//-------------------------------------------------------
	//
	//-------------------------------------------------------
	public static string getDispPlusName( string name, int plus)
	{
		// A plus of 1 or more appends message 2030 and the number to the name; 0 or a negative
		// plus returns the name unchanged.
		return (0 < plus) ? Printf.printf("%s%d", name + MessageManager.getInstance().getMessage(2030), plus) : name;
	}
	
	/// <summary>
	/// Builds a label and total for one stat of an equip, such as the ATK label with m_totalAtk.
	/// </summary>
	public static string getDispStatusText(int statusType, ProfileEquip equip)
	{
		float num = 0f;
		string str1 = string.Empty;
		string contrastChar = ":";
		switch (statusType)
		{
		case EquipConst.PARAM_ATK:
			str1 = MessageManager.getInstance().getMessage(37);
			num += equip.m_totalAtk;
			break;
		case EquipConst.PARAM_DEF:
			str1 = MessageManager.getInstance().getMessage(38);
			num += equip.m_totalDef;
			break;
		case EquipConst.PARAM_AGL:
			str1 = MessageManager.getInstance().getMessage(39);
			num += equip.m_totalAgl;
			break;
		case EquipConst.PARAM_INT:
			str1 = MessageManager.getInstance().getMessage(40);
			num += equip.m_totalInt;
			break;
		case EquipConst.PARAM_HP:
			str1 = MessageManager.getInstance().getMessage(33);
			num += equip.m_totalHp;
			break;
		case EquipConst.PARAM_MP:
			str1 = MessageManager.getInstance().getMessage(34);
			num += equip.m_totalMp;
			break;
		case EquipConst.PARAM_CRT:
			str1 = MessageManager.getInstance().getMessage(42);
			num += equip.m_totalCrt;
			break;
		case EquipConst.PARAM_DDG:
			str1 = MessageManager.getInstance().getMessage(41);
			num += equip.m_totalDdg;
			break;
		default:
			str1 = string.Empty;
			num = 0.0f;
			break;
		}
		// A zero total or an unknown stat type returns an empty string, so stats without a bonus
		// show nothing; otherwise the colon and total go through str2zenkaku and follow the label.
		if (num != 0f)
		{
			contrastChar = ZnUtils.str2zenkaku(contrastChar + num);
			str1 += contrastChar;
		}
		else
			str1 = string.Empty;
		return str1;
	}
}
