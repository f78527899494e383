/*
 * Holds one reward of a present: setXML builds an ItemSpecNum from "category", "id" and "num", and
 * a "monster" entry switches it to a monster reward.
 */
using System.Collections;


public class PresentItemInfo
{
  protected ItemSpecNum _item;
  protected int _monsterId;
  
  public PresentItemInfo()
  {
    _item = null;
    _monsterId = 0;
  }
  
  public void setXML( Hashtable infoObj )
  {
    _item = new ItemSpecNum( null, 0 );
    ItemSpec  itemSpec = new ItemSpec( AScomp.toInt( infoObj[ "category" ] ), AScomp.toInt( infoObj[ "id" ] ) );
    _item.item = itemSpec;
    _item.num  = AScomp.toInt( infoObj[ "num" ] );

    _monsterId = 0;
    // With "monster" present, the item spec is replaced by the spec for id 589828 and the nested
    // "speciesId" is kept. Otherwise m_monsterId stays 0, which the display code uses to choose an
    // item name over a monster name.
    if ( infoObj[ "monster" ] != null )
    {
      itemSpec = ItemSpec.getSpecFromId( 589828 );
      _item.item = itemSpec;
      _monsterId  = AScomp.toInt( (infoObj[ "monster" ] as Hashtable)[ "speciesId" ] );
    }
  }

  static public void setDummy( Hashtable infoObj, int itemid )
  {
    if ( infoObj == null ) { infoObj = new Hashtable(); }

    ItemSpec  itemSpec = ItemSpec.getSpecFromId(itemid);
    infoObj[ "category" ] = itemSpec.m_category;
    infoObj[ "id" ]       = itemSpec.m_id;
    // Dummy tables always have a count of 1 and no monster.
    infoObj[ "num" ]      = 1;

    infoObj[ "monster" ] = null;
  }
  
  public ItemSpecNum m_item
  {
    get { return _item; }
    set { _item = value; }
  }

  public int m_monsterId
  {
    get { return _monsterId; }
    set { _monsterId = value; }
  }
}
