/*
 * Holds a delivery goal: the place to deliver to (read from the first AttainCamp element), a list
 * of item-and-count entries (one per AttainItem element), and an optional hunting alternative in
 * which a given monster drops a given item in listed fields. decodeXml fills every field from one
 * goal node. The place and item getters return clones, and the field getter returns a new list, so
 * callers get copies of the stored objects or a copy of the stored list. isValidField checks a
 * route against the hunt fields in either direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// クエストの目標：配達
/// </summary>
public class EquestAttainDeliveryData : EquestAttainData
{
    /*===    変数    ===*/
    #region member variables

    protected PlaceSpec _placeSpec;		// 配達元

    /// <summary>
    /// Each entry is an ItemSpecNum built by EquestData.decodeXmlItemSpecNum, and getItemData hands
    /// out a clone of it.
    /// </summary>
    protected ArrayList _aItemData;		// 配達データ(複数可能らしい)

    /// <summary>
    /// Set to true only when decodeXml finds at least one AttainField and an AttainDrop that yields
    /// a drop item.
    /// </summary>
    protected bool _bHunt;				// フィールドからのドロップで代用するかどうか
    protected List<FieldSpec> _aHuntField = new List<FieldSpec>();	// ドロップ対象なフィールド
    protected int _huntMonsId = 0;		// ドロップさせるモンスター
    protected ItemSpec _dropItem = null;// ドロップ品

    #endregion member variables


    /*===    メソッド    ===*/
    #region member functions

    public override void release()
    {
        base.release();
    }
    #endregion member functions

    #region properties

    /// <summary>
    /// Fixed type code for this goal kind; the hunt, move and none goals return 0, 1 and -1.
    /// </summary>
    override public int m_attainType { get { return 2; } }

    public PlaceSpec m_placeSpec { get { return (_placeSpec.clone()); } }
    public int m_numItemData { get { return (_aItemData.Count); } }
    public ItemSpecNum getItemData(int idx) { return ((_aItemData[idx] as ItemSpecNum).clone()); }

    public bool m_bHunt { get { return _bHunt;} }
    /// <summary>
    /// A new list is built on every call, so adding or removing entries leaves _aHuntField
    /// unchanged; the FieldSpec elements are the same objects.
    /// </summary>
    public List<FieldSpec> m_aHuntField { get { return new List<FieldSpec>(_aHuntField); } }
    public int m_huntMonsId { get { return _huntMonsId; } }
    public ItemSpec m_dropItem { get { return _dropItem; } }
    public int m_numItem { get; private set; }

    #endregion properties

    /*===   エクエスト　フェイズ、セクションデータを読み込む  ===*/
    #region public functions

    public void decodeXml(XMLNode xml)
    {
        _placeSpec = EquestData.decodeXmlPlaceSpec(xml.GetNodeList("AttainCamp")[0] as XMLNode);

        _aItemData = new ArrayList();
        XMLNodeList nlItem = xml.GetNodeList("AttainItem");
        foreach (XMLNode itemNode in nlItem)
        {
            _aItemData.Add(EquestData.decodeXmlItemSpecNum(itemNode));
        }

        XMLNodeList nlHuntField = xml.GetNodeList("AttainField");
        XMLNodeList nlHuntDrop = xml.GetNodeList("AttainDrop");
        // The hunt alternative is read only when both node lists are present.
        if (nlHuntField != null && nlHuntDrop != null)
        {
            foreach (XMLNode huntNode in nlHuntField)
            {
                _aHuntField.Add(EquestData.decodeXmlFieldSpec(huntNode));
            }

            if (nlHuntDrop.length() > 0)
            {
                _huntMonsId = AScomp.toInt((nlHuntDrop[0] as XMLNode)["@monsId"]);
                int category = AScomp.toInt((nlHuntDrop[0] as XMLNode)["@itemCategory"]);
                int itemId = AScomp.toInt((nlHuntDrop[0] as XMLNode)["@itemId"]);
                _dropItem = new ItemSpec(category, itemId);
                // The required drop count is the num attribute of the first AttainItem element;
                // outside this branch m_numItem stays 0.
                m_numItem = AScomp.toInt((nlItem[0] as XMLNode)["@num"]);
            }

            // Both a field and a drop item are needed. With fields but no AttainDrop node, _bHunt
            // stays false.
            if (_aHuntField.Count > 0 && _dropItem != null) { _bHunt = true; }
        }
    }
    #endregion public functions

    #region private functions


    /// <summary>
    /// Matches on world and area, then on the base pair in either order. For example, a field
    /// (world 1, area 2, 3→4) accepts both (1, 2, 3, 4) and (1, 2, 4, 3).
    /// </summary>
    public bool isValidField(int id_world, int id_area, int id_base, int id_tobase)
    {
        /* フィールドが有効かどうか判定する */

        foreach (FieldSpec val in _aHuntField)
        {
            if (val.world == id_world && val.area == id_area)
            {
                if (val.fromBase == id_base && val.toBase == id_tobase)
                {
                    return true;
                }
                else if (val.fromBase == id_tobase && val.toBase == id_base)
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion private functions


}
