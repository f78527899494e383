/*
 * Wraps one reward entry of a type, id and count read from a Hashtable, and turns it into an icon
 * loader and display text. The type picks the data source in each method. ITEM and EQUIP look up
 * item data by their own id. GOLD, EMBLEM, ICON and GEM use fixed spec ids for icons. CHARACTER
 * uses monster species data. A CHARACTER entry that carries a monster table also gets a
 * ProfileMonster, whose nickname getName prefers.
 */
using UnityEngine;
using System.Collections;

public class ProfileRewardItem
{
    public int m_type { get { return _type; } }
    public int m_id   { get { return _id; } }
    public int m_num  { get { return _num; } }
    public ProfileMonster m_monster  { get { return _monster; } }

    private int _type;
    private int _id;
    private int _num;
    private ProfileMonster _monster;
    private int size;

    public ProfileRewardItem( Hashtable itemObj )
    {
        _type = AScomp.toInt( itemObj[ "type" ] );
        _id   = AScomp.toInt( itemObj[ "id" ] );
        _num  = AScomp.toInt( itemObj[ "num" ] );
        // _monster stays null for other types, and for CHARACTER entries without a monster table.
        if ( _type == (int)ItemType.CHARACTER && itemObj[ "monster" ] != null ) {
            _monster = new ProfileMonster();
            _monster.setProfile( itemObj["monster"] as Hashtable );
        }
    }

    public PngImageLoader createPng( int size )
    {
        string fileName = string.Empty;
        switch( _type ) {
            case (int)ItemType.ITEM:
                fileName = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( _id ), 0, true );
                break;
            case (int)ItemType.GOLD:
                // GOLD, EMBLEM, ICON and GEM ignore _id and use one fixed spec each, so every
                // reward of such a type gets the same icon.
                fileName = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589825 ), 0, true );
                break;
            case (int)ItemType.EMBLEM:
                fileName = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589826 ), 0, true );
                break;
            case (int)ItemType.ICON:
                fileName = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589828 ), 0, true );
                break;
            case (int)ItemType.CHARACTER:
                ProfileMonsterSpecies species = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _id );
                // The icon always comes from the species of _id, even when _monster is set.
                fileName = "monsterIcon/" + species.m_imageName;
                break;
            case (int)ItemType.GEM:
                fileName = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( 589832 ), 0, true );
                break;
            case (int)ItemType.EQUIP:
                fileName = ProfileSystem.m_pItemDataManager.getFileNameFromSpec( ItemSpec.getSpecFromId( _id ), 0, true );
                break;
        }
        PngImageLoader png = new PngImageLoader( fileName, null );
        png.setIconSize( size );
        return png;
    }

    public string getName( bool bNumDisp )
    {
        string name = string.Empty;
        switch ( _type ) {
            case (int)ItemType.ITEM:
                name = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( _id ) ).m_name;
                break;
            case (int)ItemType.GOLD:
                // GOLD and GEM names are the count followed by a message text; for example, m_num
                // 500 gives "500" plus the text of message 1209.
                name = m_num + MessageManager.getInstance().getMessage( 1209 );
                break;
            case (int)ItemType.EMBLEM:
                name = PlayerProfileManager.getInstance().getTitleInfoById( _id ).m_title;
                break;
            case (int)ItemType.ICON:
                name = CharacterIconTable.GetCharacterIcon( _id ).m_name + MessageManager.getInstance().getMessage( 1211 );
                break;
            case (int)ItemType.CHARACTER:
                // _monster is set only when the reward data included "monster"; otherwise the
                // species name of _id is used, as createPng does for the icon.
                if ( _monster != null ) {
                    name = _monster.m_nick;
                } else {
                    name = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( _id ).m_name;
                }
                break;
            case (int)ItemType.GEM:
                name = m_num + MessageManager.getInstance().getMessage( 1210 );
                break;
            case (int)ItemType.EQUIP:
                name = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( ItemSpec.getSpecFromId( _id ) ).m_name;
                break;
        }

        // The count suffix is added only for ITEM and EQUIP, because GOLD and GEM names already
        // carry the count and other types never show it.
        if ( bNumDisp ) {
            switch( _type ) {
                case (int)ItemType.ITEM:
                case (int)ItemType.EQUIP:
                    name = name + m_num + MessageManager.getInstance().getMessage( 215 );
                    break;
            }
        }

        // Every name, whichever branch built it, passes through ZnUtils.str2zenkaku before it is
        // returned.
        return ZnUtils.str2zenkaku( name );
    }

    public string getNumName()
    {
        switch ( _type ) {
            case (int)ItemType.ITEM:
            case (int)ItemType.EQUIP:
                // Message 838 is used as a Printf format with m_num; types other than ITEM and
                // EQUIP return string.Empty.
                return ZnUtils.str2zenkaku( Printf.printf( MessageManager.getInstance().getMessage( 838 ), m_num ) );
            default:
                return string.Empty;
        }
    }
}
