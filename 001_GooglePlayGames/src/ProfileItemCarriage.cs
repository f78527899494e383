/*
 * Carriage item loaded from XML. The base setXml fills the common item fields first, then this
 * class reads the type, the swf file and the hp, spd, weight and luk stats from attributes.
 */
using System;


public class ProfileItemCarriage : ProfileItemData {
    public int m_type = 0;
    public string m_swfFile = null;
    public int m_hp = 0;
    public int m_spd = 0;
    public int m_weight = 0;
    public int m_luk = 0;

    /// <summary>
    /// The -1 id is a placeholder; setXml replaces the whole spec with values from the XML
    /// attributes.
    /// </summary>
    public ProfileItemCarriage() {
        //----------------------
        // アイテム共通
        //----------------------
        _spec = new ItemSpec((int)ITEM_CATEGORY.CARRIAGE, -1);
    }
    public override void setXml(XMLNode dataXml) {
        base.setXml(dataXml);
        m_type = Convert.ToInt32(dataXml["@type"]);
        m_swfFile = dataXml["@swf"].ToString();
        m_hp = Convert.ToInt32(dataXml["@hp"]);
        m_spd = Convert.ToInt32(dataXml["@spd"]);
        m_weight = Convert.ToInt32(dataXml["@weight"]);
        m_luk = Convert.ToInt32(dataXml["@luk"]);
    }
}
