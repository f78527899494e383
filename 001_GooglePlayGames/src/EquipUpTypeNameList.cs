/*
 * Maps status type codes 0 to 41 to display labels using two parallel tables. In the first, the
 * resist and guard labels carry a "/value/" marker between the name and the suffix. The effect
 * table puts a space there instead. Both lookups scan by m_type rather than indexing by position,
 * so entries need not be in order. An unknown type yields a fixed placeholder label rather than
 * null.
 */
using UnityEngine;

// 装備の効果語句リスト
public static class EquipUpTYpeNameList {
  /// <summary>
  /// Pairs a type code with its label; it is private, so only the two lookups read it.
  /// </summary>
  private class NameData {
    public int    m_type;	// Common_Defineの装備要素定義と連動。変更する場合は修正要
    public string m_name;
    public NameData(int type, string name) {
      m_type = type;
      m_name = name;
    }
  }
  
  /// <summary>
  /// Codes 0 to 7 are the types ProfileEquip.updateStatus adds into its totals; 6 and 7 are the
  /// rate stats that ProfileEquipAugment scales by 1/100.
  /// </summary>
  private static readonly NameData[] _A_NAMELIST = new NameData[] {
    new NameData( 0, "ＨＰ"),
    new NameData( 1, "ＭＰ"),
    new NameData( 2, "攻撃力"),
    new NameData( 3, "守備力"),
    new NameData( 4, "すばやさ"),
    new NameData( 5, "かしこさ"),
    new NameData( 6, "かいしん率"),
    new NameData( 7, "みかわし率"),
    new NameData( 8, "メラ/value/％カット"),
    new NameData( 9, "ヒャド/value/％カット"),
    new NameData(10, "イオ/value/％カット"),
    new NameData(11, "バギ/value/％カット"),
    new NameData(12, "デイン/value/％カット"),
    new NameData(13, "ギラ/value/％カット"),
    new NameData(14, "ドルマ/value/％カット"),
    new NameData(15, "呪文/value/％カット"),
    new NameData(16, "ブレス/value/％カット"),
    new NameData(17, "斬撃/value/％カット"),
    new NameData(18, "体技/value/％カット"),
    new NameData(19, "踊り/value/％カット"),
    new NameData(20, "毒/value/％カット"),
    new NameData(21, "ザキ/value/％カット"),
    new NameData(22, "異常/value/％カット"),
    new NameData(23, "弱体/value/％カット"),
    new NameData(24, "封印/value/％カット"),
    new NameData(25, "体技封じ/value/％ガード"),
    new NameData(26, "斬撃封じ/value/％ガード"),
    new NameData(27, "息封じ/value/％ガード"),
    new NameData(28, "踊り封じ/value/％ガード"),
    new NameData(29, "ルカニ/value/％ガード"),
    new NameData(30, "ボミエ/value/％ガード"),
    new NameData(31, "フール/value/％ガード"),
    new NameData(32, "ハック/value/％ガード"),
    new NameData(33, "マヌーサ/value/％ガード"),
    new NameData(34, "毒/value/％ガード"),
    new NameData(35, "マホトラ/value/％ガード"),
    new NameData(36, "マホトーン/value/％ガード"),
    new NameData(37, "混乱/value/％ガード"),
    new NameData(38, "マインド/value/％ガード"),
    new NameData(39, "マヒ/value/％ガード"),
    new NameData(40, "眠り/value/％ガード"),
    new NameData(41, "ダウン/value/％ガード")
  };
  /// <summary>
  /// Uses the same codes in the same order as _A_NAMELIST; a type added to one table and not the
  /// other makes only that lookup fall back to the placeholder.
  /// </summary>
  private static readonly NameData[] _A_EFFECTNAMELIST = new NameData[] {
    new NameData( 0, "ＨＰ"),
    new NameData( 1, "ＭＰ"),
    new NameData( 2, "攻撃力"),
    new NameData( 3, "守備力"),
    new NameData( 4, "すばやさ"),
    new NameData( 5, "かしこさ"),
    new NameData( 6, "かいしん率"),
    new NameData( 7, "みかわし率"),
    new NameData( 8, "メラ　カット"),
    new NameData( 9, "ヒャド　カット"),
    new NameData(10, "イオ　カット"),
    new NameData(11, "バギ　カット"),
    new NameData(12, "デイン　カット"),
    new NameData(13, "ギラ　カット"),
    new NameData(14, "ドルマ　カット"),
    new NameData(15, "呪文　カット"),
    new NameData(16, "ブレス　カット"),
    new NameData(17, "斬撃　カット"),
    new NameData(18, "体技　カット"),
    new NameData(19, "踊り　カット"),
    new NameData(20, "毒　カット"),
    new NameData(21, "ザキ　カット"),
    new NameData(22, "異常　カット"),
    new NameData(23, "弱体　カット"),
    new NameData(24, "封印　カット"),
    new NameData(25, "体技封じ　ガード"),
    new NameData(26, "斬撃封じ ガード"),
    new NameData(27, "息封じ　ガード"),
    new NameData(28, "踊り封じ　ガード"),
    new NameData(29, "ルカニ　ガード"),
    new NameData(30, "ボミエ　ガード"),
    new NameData(31, "フール　ガード"),
    new NameData(32, "ハック　ガード"),
    new NameData(33, "マヌーサ　ガード"),
    new NameData(34, "毒　ガード"),
    new NameData(35, "マホトラ　ガード"),
    new NameData(36, "マホトーン　ガード"),
    new NameData(37, "混乱　ガード"),
    new NameData(38, "マインド　ガード"),
    new NameData(39, "マヒ　ガード"),
    new NameData(40, "眠り　ガード"),
    new NameData(41, "ダウン　ガード")
  };
  
  // typeに対応した名称を返す
  public static string getUpTypeName(int type) {
    // A linear scan returns the first match, so a duplicated code would hide later entries; e.g.
    // type 34 matches the thirty-fifth entry.
    foreach (NameData item in _A_NAMELIST) {
      if (type == item.m_type) return item.m_name;
    }
    
    // Returned for any code not in the table, such as -1 or 42, so callers always get a non-null
    // string.
    return "未対応名称";
  }
  
  // typeに対応した名称を返す
  public static string getUpTypeEffectName(int type) {
    // Same search over the effect table, with the same placeholder when nothing matches.
    foreach (NameData item in _A_EFFECTNAMELIST) {
      if (type == item.m_type) return item.m_name;
    }
    
    return "未対応名称";
  }
}
