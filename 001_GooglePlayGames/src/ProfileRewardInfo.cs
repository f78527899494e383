/*
 * Holds one reward parsed from a server Hashtable by setParameter: item category, id and count
 * from a nested itemInfo table, then gold, icon, title and gem values, plus an optional monster
 * and equip, each built from its own nested table. The constructor sets every int to -1 so that
 * absent item data can be told apart.
 */
using UnityEngine;
using System.Collections;

public class ProfileRewardInfo
{
    public int m_itemCategory { get; private set; }
    public int m_itemId { get; private set; }
    public int m_itemNum { get; private set; }
    public int m_gold { get; private set; }
    public int m_iconId { get; private set; }
    public int m_titleId { get; private set; }
    public int m_gem { get; private set; }

    public ProfileMonster m_mons { get { return _mons; } }
    public ProfileEquip m_equip { get { return _equip; } }
    private ProfileMonster _mons;
    private ProfileEquip _equip;

    public ProfileRewardInfo()
    {
        m_itemCategory = -1;
        m_itemId = -1;
        m_itemNum = -1;
        m_gold = -1;
        m_iconId = -1;
        m_titleId = -1;
        m_gem = -1;
    }

    public void setParameter( Hashtable data )
    {
        // Without itemInfo, the three item fields keep their -1 default.
        if ( data["itemInfo"] != null ) {
            Hashtable itemInfo = (Hashtable)data["itemInfo"];
            m_itemCategory  = AScomp.toInt( itemInfo["category"] );
            m_itemId        = AScomp.toInt( itemInfo["id"] );
            m_itemNum       = AScomp.toInt( itemInfo["num"] );
        }
        if ( (Hashtable)data["monster"] != null ) {
            Hashtable mons = (Hashtable)data["monster"];
            _mons = new ProfileMonster();
            _mons.setProfile( mons );
        }
        if ( (Hashtable)data["equip"] != null ) {
            Hashtable equip = (Hashtable)data["equip"];
            _equip = new ProfileEquip();
            _equip.setProfile( equip );
        }
        // These four are read even when the key is absent, so they take whatever AScomp.toInt
        // gives for a missing value rather than -1.
        m_gold = AScomp.toInt( data["gold"] );
        m_iconId = AScomp.toInt( data["iconId"] );
        m_titleId = AScomp.toInt( data["titleId"] );
        m_gem = AScomp.toInt( data["gem"] );
    }
}
