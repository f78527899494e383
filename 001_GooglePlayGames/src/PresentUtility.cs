/*
 * Helpers that read reward names out of a PresentInfo: a monster entry resolves to its species
 * name, and any other entry to its item data name.
 */
using System;
using System.Collections;


public class PresentUtility
{
  static public String getContentNameByPresentInfo( PresentInfo presentInfo, int index )
  {
    // Returns null for a null info, a missing item list, an index past the end, or an element that
    // is not a PresentItemInfo.
    if ( presentInfo == null ) { return null; }
    
    ArrayList  aList = presentInfo.m_itemInfo;
    if ( aList == null ) { return null; }
    if ( index >= aList.Count ) { return null; }
    PresentItemInfo   itemInfo = aList[ index ] as PresentItemInfo;
    
    if ( itemInfo == null ) { return null; }
    
    if ( itemInfo.m_monsterId != 0 )
    {
      int                     monsterId = itemInfo.m_monsterId;
      ProfileMonsterSpecies   monSpec = ProfileMonsterSpeciesManager.getInstance().getSpeciesData( monsterId );
      return monSpec.m_name;
    }
    
    ProfileItemData  itemData = ProfileSystem.m_pItemDataManager.getItemObjectFromSpec( itemInfo.m_item.item );
    return itemData.m_name;
  }

  static public int getContentCountByPresentInfo( PresentInfo presentInfo )
  {
    // Counts the leading entries that have a name, up to three: two items give 2, and five items
    // give 3.
    int        countCnt = 0;

    if ( getContentNameByPresentInfo( presentInfo, 0 ) == null )
    {
      return countCnt;
    }
    countCnt++;
    
    if ( getContentNameByPresentInfo( presentInfo, 1 ) == null )
    {
      return countCnt;
    }
    countCnt++;
    
    if ( getContentNameByPresentInfo( presentInfo, 2 ) == null )
    {
      return countCnt;
    }
    countCnt++;
    return countCnt;
  }
}
