/*
 * Loads tiered coefficient tables from the XML parameter file and turns a monster's rank, level
 * and skill count into a gold amount. The constructor sorts the root's child elements into three
 * lists by element name, keeping file order. getByeGold walks each list and keeps the coefficient
 * of the last tier whose threshold the monster reaches, then multiplies the three. getByeTotalGold
 * sums that over a list, and release drops the tables.
 */
using System;
using System.Collections;
using UnityEngine;

// バイの計算クラス
public class ByeDataManager {
	/// <summary>
	/// One rank tier: the threshold and coefficient are read from the element's attributes.
	/// </summary>
	public class ByeRankParam {
		private int _rank;
		private float _coefficient;
		public ByeRankParam (XMLNode element) {
			_rank = System.Convert.ToInt32(element["@rank"]);
			_coefficient = AScomp.toFloat(element["@coefficient"]);
		}
		public int m_rank {get{return _rank;}}
		public float m_coefficient {get{return _coefficient;}}
	};
	public class ByeLevelParam {
		private int _level;
		private float _coefficient;
		public ByeLevelParam (XMLNode element) {
			_level = System.Convert.ToInt32(element["@level"]);
			_coefficient = AScomp.toFloat(element["@coefficient"]);
		}
		public int m_level {get{return _level;}}
		public float m_coefficient {get{return _coefficient;}}
	};
	public class ByeSkillParam {
		private int _skill;
		private float _coefficient;
		public ByeSkillParam (XMLNode element) {
			_skill = System.Convert.ToInt32(element["@skill"]);
			_coefficient = AScomp.toFloat(element["@coefficient"]);
		}
		public int m_skill {get{return _skill;}}
		public float m_coefficient {get{return _coefficient;}}
	};

	// コンストラクタ
	public ByeDataManager () {
		// XML作成
		XMLNode  regist = ResourceManager.getInstance().createXml(getRegistFileName());
		_aRank = new ArrayList();
		_aLevel = new ArrayList();
		_aSkill = new ArrayList();
		XMLNodeList xmllist = regist.elements();
		foreach(XMLNode node in xmllist) {
			// Elements with any other name are skipped, and each list keeps the order the elements
			// appear in the file.
			if(node.localName().ToString()=="BreakupRank") {
				ByeRankParam param = new ByeRankParam(node);
				_aRank.Add(param);
			}else if(node.localName().ToString()=="BreakupLevel") {
				ByeLevelParam param = new ByeLevelParam(node);
				_aLevel.Add(param);
			}else if(node.localName().ToString()=="BreakupSkill") {
				ByeSkillParam param = new ByeSkillParam(node);
				_aSkill.Add(param);
			}
		}
	}
	// XML定義ファイル名
	public static string getRegistFileName () {
		// ファイル名を返す
		return "parameter/breakup.xml";
	}
	// 後始末
	public void release () {
		_aRank = null;
		_aLevel = null;
		_aSkill = null;
	}
	// バイ計算
	public int getByeTotalGold (ArrayList aMonster) {
		int goldTotal = 0;
		// Each element is cast to ProfileMonster; an empty list gives 0.
		foreach(ProfileMonster profMonster in aMonster) {
			goldTotal += getByeGold(profMonster);
		}
		return goldTotal;
	}

	// バイ単体計算
	public int getByeGold (ProfileMonster profMonster) {
		float rankCoefficient = 1.0f;
		float levelCoefficient = 1.0f;
		float skillCoefficient = 1.0f;
		
		// ランク
		foreach(ByeRankParam rankparam in _aRank) {
			// The lookup relies on tiers in ascending order: it stops at the first tier above the
			// monster's value and keeps the last coefficient passed. With tiers 1→1.0, 5→1.5 and
			// 10→2.0, rank 7 gives 1.5. Below the first tier, or with an empty list, the
			// coefficient stays 1.0.
			if(profMonster.m_rank < rankparam.m_rank) {
				break;
			}
			rankCoefficient = rankparam.m_coefficient;
		}
		// レベル
		foreach(ByeLevelParam levelparam in _aLevel) {
			if(profMonster.m_level < levelparam.m_level) {
				break;
			}
			levelCoefficient = levelparam.m_coefficient;
		}
		// スキル
		int skillnum = profMonster.m_aTraitParam.Count;
		foreach(ProfileMonsterSkill skill in profMonster.m_aMonsSkill) {
			if(skill.m_roots != 3) {
				skillnum++;
			}
		}
		foreach(ProfileMonsterTrait trait in profMonster.m_aTrait) {
			if(trait.m_type != 1) {
				skillnum++;
			}
		}
		foreach(ByeSkillParam skillparam in _aSkill) {
			if(skillnum < skillparam.m_skill) {
				break;
			}
			skillCoefficient = skillparam.m_coefficient;
		}
		// The product is floored and then multiplied by 10. For example, 1.5 × 2.0 × 1.2 = 3.6
		// floors to 3, which returns 30.
		return AScomp.toInt(Mathf.FloorToInt(rankCoefficient * levelCoefficient * skillCoefficient)) * 10;
	}

	private ArrayList _aRank;
	private ArrayList _aLevel;
	private ArrayList _aSkill;
}
