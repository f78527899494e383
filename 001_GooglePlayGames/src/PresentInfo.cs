/*
 * Holds one present-history entry read from a response Hashtable. setXML copies presentId, name,
 * requestCode, multiFlag and date, and turns each table in the "aInfo" list into a
 * PresentItemInfo. setDummy instead fills a Hashtable with random test values in the same key
 * layout, so it can be passed to setXML.
 */
using System;
using System.Collections;


public class PresentInfo
{
  protected int _id;
  protected String _name;
  protected String _requestCode;
  protected bool _multiFlag;
  protected int _date;
  protected ArrayList _itemInfo;

  public PresentInfo()
  {
    // An id of -1 and a null item list mark an entry that setXML has not yet filled.
    _id = -1;
    _itemInfo = null;
  }
  
  public void setXML( Hashtable infoObj )
  {
    _id = AScomp.toInt( infoObj[ "presentId" ] );
    _name = (String)infoObj[ "name" ];
    _requestCode = (String)infoObj[ "requestCode" ];
    _multiFlag = System.Convert.ToBoolean( infoObj[ "multiFlag" ] );
    _date     = AScomp.toInt( infoObj[ "date" ] );

    // After setXML the item list is never null; it stays empty when "aInfo" is missing.
    _itemInfo = new ArrayList();
    if ( infoObj[ "aInfo" ] != null ) {
      ArrayList aList = infoObj[ "aInfo" ] as ArrayList;
      // The foreach casts every element to Hashtable, so the list must hold only tables.
      foreach ( Hashtable infoItemObj  in aList ) {
        PresentItemInfo  info = new PresentItemInfo();
        info.setXML( infoItemObj );
        _itemInfo.Add( info );
      }
    }
  }

  static public void setDummy( Hashtable infoObj )
  {
    if ( infoObj == null ) { infoObj = new Hashtable(); }

    infoObj[ "presentId" ] = ZnRandom.globalInstance().getRange16(1,32);
    infoObj[ "name" ] = Printf.printf( "仮プレゼント%d", infoObj[ "presentId" ] );
    if ( (ZnRandom.globalInstance().getRange16(0,31) & 1) != 0 )
    {
      infoObj[ "requestCode" ] = "aaaabbbbcccc";
    }
    else
    {
      infoObj[ "requestCode" ] = "ああああ";
    }
    // This overwrites the numbered name set above, so every dummy ends up with this fixed name.
    infoObj[ "name" ] = "テストアイテム";
    infoObj[ "multiFlag" ] = true;
    infoObj[ "date" ] = ProfileSystem.getInstance().getNowEpochTime();

    ArrayList  aList = new ArrayList();
    Hashtable itemObj = new Hashtable();
    // The first item (id 0) is always added. A second (id 0) and a third (id 1) are each added
    // when a random value's low bit is set, so a dummy has one to three items.
    PresentItemInfo.setDummy( itemObj, 0 );

    aList.Add( itemObj );
    if ( (ZnRandom.globalInstance().getRange16(0,31) & 1) != 0 )
    {
      itemObj = new Hashtable();
      PresentItemInfo.setDummy( itemObj, 0 );
      aList.Add( itemObj );
    }
    if ( (ZnRandom.globalInstance().getRange16(0,31) & 1) != 0 )
    {
      itemObj = new Hashtable();
      PresentItemInfo.setDummy( itemObj, 1 );
      aList.Add( itemObj );
    }
    infoObj[ "aInfo" ] = aList;
  }
  
  public int m_id
  {
    get { return _id; }
    set { _id = value; }
  }
  public String m_name
  {
    get { return _name; }
    set { _name = value; }
  }
  public String m_requestCode
  {
    get { return _requestCode; }
    set { _requestCode = value; }
  }
  public int m_date
  {
    get { return _date; }
    set { _date = value; }
  }

  public bool m_multiFlag
  {
    get { return _multiFlag; }
    set { _multiFlag = value; }
  }
  
  public ArrayList m_itemInfo
  {
    get { return _itemInfo; }
    set { _itemInfo = value; }
  }
}
