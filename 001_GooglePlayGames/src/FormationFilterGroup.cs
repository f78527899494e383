/*
 * Holds one set of skill and resist filters, together with the owned monsters that pass them, and
 * builds the heading strings for the group. The filter lists are copied first, and _filterMonster
 * reads those copies, so the result is fixed at construction. Later changes to the caller's lists
 * have no effect.
 */
using UnityEngine;
using System.Collections;

using pumpkin.events;

/// <summary>
/// フォーメーションフィルタ設定データ単位
/// </summary>
public class FormationFilterGroup {
	// 能力フィルタリスト
	protected ArrayList _aSkillFilter;
	// 耐性フィルタリスト
	protected ArrayList _aResistFilter;
	// フィルタリング適用モンスターリスト
	protected ArrayList _aMonster;
	
	public FormationFilterGroup(ArrayList aSkillFilter, ArrayList aResistFilter, ArrayList aMonster) {
		_aSkillFilter = aSkillFilter.Clone() as ArrayList;
		_aResistFilter = aResistFilter.Clone() as ArrayList;
		_aMonster = _filterMonster(aMonster);
	}
	
	public string m_skillFilterTitle {
		get {
			// The heading is a message plus ':', then each filter name after a full-width space;
			// with no filters it is an empty string.
			if (_aSkillFilter.Count > 0) {
				string ret = MessageManager.getInstance().getMessage(87) + ":";
				foreach (int type in _aSkillFilter) {
					ret = ret + "　" + MonsterFilterSelect.getFilterName(type);
				}
				return ret;
			} else
				return string.Empty;
		}
	}

	public string m_resistFilterTitle {
		get {
			// Same format as the skill heading, with a different message.
			if (_aResistFilter.Count > 0) {
				string ret = MessageManager.getInstance().getMessage(88) + ":";
				foreach (int type in _aResistFilter) {
					ret = ret + "　" + MonsterFilterSelect.getFilterName(type);
				}
				return ret;
			} else
				return string.Empty;
		}
	}
	
	public ArrayList m_aMonster {
		get { return _aMonster.Clone() as ArrayList; }
	}

	public int m_monsterNum {
		get { return _aMonster.Count; }
	}

	public void release() {
		_aSkillFilter = null;
		_aResistFilter = null;
		_aMonster = null;
	}

	/// <summary>
	/// そのインデックス番号の所持モンスタープロフィールを返す
	/// </summary>
	/// <param name="index">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="ProfileMonster"/>
	/// </returns>
	public ProfileMonster getProfile(int index) {
		// -1 and indices past the end return null.
		if (index == -1 || index >= _aMonster.Count)
			return null;

		return _aMonster[index] as ProfileMonster;
	}
	
	private ArrayList _filterMonster(ArrayList aMonster) {
		ArrayList aRet = new ArrayList();
		foreach (ProfileMonster prof in aMonster) {
			// A monster passes only if every resist filter and every skill filter matches; with
			// both lists empty, every monster passes.
			bool bResistAny = true;
			foreach (int resist in _aResistFilter) {
				if (!prof.m_profSpecies.isDispResistType(resist, 2)) {
					bResistAny = false;
				}
			}

			bool bSkillAny = true;
			foreach (int skill in _aSkillFilter) {
				bool bAnySkill = false;

				foreach (ProfileMonsterSkill c in prof.m_aMonsSkill) {
					// Only skills the monster is permitted and has reached by level count.
					if (prof.isSkillPermit(c) && c.m_level <= prof.m_level) {
						switch (skill) {
						// Filters 11 to 14 test skill category 2, 4, 3 and 5; any other filter
						// value is compared with the display resist of the skill's two resist
						// fields. For example, filter 12 is met by any counted skill of category
						// 4.
						case 11:
							bAnySkill = (c.m_skillParam.m_category == 2);
							break;							
						case 12:
							bAnySkill = (c.m_skillParam.m_category == 4);
							break;							
						case 13:
							bAnySkill = (c.m_skillParam.m_category == 3);
							break;							
						case 14:
							bAnySkill = (c.m_skillParam.m_category == 5);
							break;
						default:
							int a = MonsterCommon.getDispResist(c.m_skillParam.m_resist1);
							int b = MonsterCommon.getDispResist(c.m_skillParam.m_resist2);
							bAnySkill = (skill == a || skill == b);
							break;
						}
						if (bAnySkill)
							break;
					}
				}
				if (!bAnySkill)
					bSkillAny = false;
			}

			if (bResistAny && bSkillAny) {
				aRet.Add(prof);
			}
		}
		
		return aRet;
	}
}
