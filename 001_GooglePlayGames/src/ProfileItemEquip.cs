/*
 * Equipment item data read from XML. setXml fills read-only stat bonuses, special-effect values,
 * and the synthesis and sex-restriction lists after the base item fields. testEquipRule and
 * testSyntheEquip later answer checks against those values. When an optional attribute is missing,
 * its default stays: equipable true, synthesis-all false, and an empty sex list, which means no
 * sex restriction.
 */
using System.Collections.Generic;
using System;

public class ProfileItemEquip : ProfileItemData
{
	// 装備種別
	public int m_type {
		get { return _type; }
	}
	private int _type = 0;
	// 武器ジャンル
	public int m_genre {
		get { return _genre; }
	}
	private int _genre = 0;
	// レア度
	public int m_rank {
		get { return _rank; }
	}
	private int _rank = 0;
	// HP上昇値
	public int m_upHp {
		get { return _upHp; }
	}
	private int _upHp = 0;
	// MP上昇値
	public int m_upMp {
		get { return _upMp; }
	}
	private int _upMp = 0;
	// 攻撃上昇値
	public int m_upAtk {
		get { return _upAtk; }
	}
	private int _upAtk = 0;
	// 防御上昇値
	public int m_upDef {
		get { return _upDef; }
	}
	private int _upDef = 0;
	// 素早さ上昇値
	public int m_upAgl {
		get { return _upAgl; }
	}
	private int _upAgl = 0;
	// 知性上昇値
	public int m_upInt {
		get { return _upInt; }
	}
	private int _upInt = 0;
	// 会心率上昇値
	public float m_upCrt {
		get { return _upCrt; }
	}
	private float _upCrt = 0f;
	// 回避率上昇値
	public float m_upDdg {
		get { return _upDdg; }
	}
	private float _upDdg = 0f;
	// 特殊効果タイプ
	public int m_spType {
		get { return _spType; }
	}
	private int _spType = 0;
	// 特殊効果値
	public int m_spValue {
		get { return _spValue; }
	}
	private int _spValue = 0;
	// スキルID（特殊効果タイプが0の時のみ）
	public int m_skillId {
		get { return _skillId; }
	}
	private int _skillId = 0;
	// 合成したアイテムIDリスト
	private List<int> _aSyntheEquipId = new List<int>();
    // 合成したすべて
    public bool m_bSyntheAll { get; set; }
	// 装備制限
	private List<int> _aEquipRuleSex = new List<int>();
	public bool m_bEquipRuleSex {
		// True as soon as the XML listed any sex value; an empty list lets every monster pass the
		// sex check in testEquipRule.
		get { return (0 < _aEquipRuleSex.Count) ? true : false; }
	}
	public bool m_bEquipRuleSexIsMale {
		// Checks only for the value 0 in the rule list, so a list holding 0 and another value also
		// returns true.
		get { return _aEquipRuleSex.Contains(0); }
	}
	// 装備可能フラグ
	private bool _bEquipable = true;

    /// <summary>
    /// Returns false when the item is flagged unequippable, or when a sex rule exists and pm.m_sex
    /// is not among its values; otherwise true. Example: rule list {1} and a monster with m_sex 0
    /// gives false.
    /// </summary>
    public bool testEquipRule(ProfileMonster pm)
    {
        // 装備できないモンスターはダメ
        if ( ! _bEquipable ) {
            return false;
        }
        
        // 性別が違うとダメ
        if ( m_bEquipRuleSex && ! _aEquipRuleSex.Contains( pm.m_sex ) ) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// ベースアイテムによる合成パターンを探す
    /// </summary>
    public bool testSyntheEquip(int baseEquipItemId)
    {
        // True when the given base item id appears in the parsed id list, or for any id when
        // m_bSyntheAll is set.
        return _aSyntheEquipId.Contains(baseEquipItemId) || m_bSyntheAll;
    }

	public override void setXml( XMLNode dataXml )
	{
		base.setXml( dataXml );
		
		_type = AScomp.toInt( dataXml["@equipType"] );
		_genre = AScomp.toInt( dataXml["@equipCategory"] );
		_rank = AScomp.toInt( dataXml["@equipRank"] );
		_upHp = AScomp.toInt( dataXml["@hpUp"] );
		_upMp = AScomp.toInt( dataXml["@mpUp"] );
		_upAtk = AScomp.toInt( dataXml["@atkUp"] );
		_upDef = AScomp.toInt( dataXml["@defUp"] );
		_upAgl = AScomp.toInt( dataXml["@aglUp"] );
		_upInt = AScomp.toInt( dataXml["@intUp"] );
		_upCrt = AScomp.toFloat( dataXml["@critUp"] );
		_upDdg = AScomp.toFloat( dataXml["@ddgUp"] );
		_spType = AScomp.toInt( dataXml["@spType"] );
		_spValue = AScomp.toInt( dataXml["@spVal"] );

		// The comma-separated id list is parsed entry by entry with int.Parse, so a non-numeric
		// entry makes the load throw.
		new List<string>( ( dataXml["@aSyntheEquipId"] as string ).Split( ',' ) ).ForEach( a => _aSyntheEquipId.Add( int.Parse( a ) ) );
		if ( dataXml.ContainsKey( "@aRuleSex" ) ) {
			new List<string>( ( dataXml["@aRuleSex"] as string ).Split( ',' ) ).ForEach( a => _aEquipRuleSex.Add( int.Parse( a ) ) );
		}
		if ( dataXml.ContainsKey( "@canEquip" ) ) {
			// Any nonzero value enables equipping; only 0 disables it.
			_bEquipable = ( AScomp.toInt( dataXml["@canEquip"] ) == 0 ) ? false : true;
		}
		if ( dataXml.ContainsKey( "@syntheAll" ) ) {
			m_bSyntheAll = ( AScomp.toInt( dataXml["@syntheAll"] ) == 0 ) ? false : true;
		}
		// The special value doubles as a skill id only when the special type is 0; otherwise the
		// id is -1. Example: spType 0 with spVal 120 gives skill 120, while spType 2 gives -1.
		_skillId = ( _spType == 0 ) ? _spValue : -1;
	}
}
