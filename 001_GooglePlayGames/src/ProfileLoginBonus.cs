/*
 * Login-bonus state. setProfile stores the day reached, the current reward list and the sheet
 * name, and on day 10 also the next list and next sheet name. m_bChange reports new data until
 * reset is called, unless system switch 5 is on.
 */
using System.Collections;

public class ProfileLoginBonus
{
	private bool _bChange = false;
	public bool m_bChange
    {
		get { return _bChange && !ProfileSystem.getInstance().isSystemSwitch( 5 ); }
    }
	
    private ArrayList _aList;
	public ArrayList m_aList
    {
		get { return _aList.Clone() as ArrayList; }
    }

	private int _getDay;
	public int m_getDay
    {
		get { return _getDay; }
    }
	
    private ArrayList _aNextList;
	public ArrayList m_aNextList
    {
		get { return _aNextList.Clone() as ArrayList; }
    }

	private string _sheetName;
	public string m_sheetName
    {
		get { return _sheetName; }
    }

	private string _nextSheetName;
	public string m_nextSheetName
    {
		get { return _nextSheetName; }
    }
	
	
	
	public ProfileLoginBonus()
	{
		_aList = new ArrayList();
		_aNextList = new ArrayList();
	}
	
	
	public virtual void setProfile( Hashtable objectData )
	{
		_getDay = AScomp.toInt( objectData["getDay"] );

		// 今の情報を保持
		_aList.Clear();
		ArrayList data = objectData["aNowList"] as ArrayList;
		foreach ( Hashtable itemData in data ) {
			ProfileRewardItem profItem = new ProfileRewardItem( itemData );
			_aList.Add( profItem );
		}
		_sheetName = AScomp.toString( objectData["sheetName"] );

	
		// 次情報を取る
		_aNextList.Clear();
		// On other days _aNextList stays empty after the Clear above, and _nextSheetName keeps its
		// earlier value.
		if ( _getDay == 10 ) {  // 10以外は次の情報は取らない
			ArrayList nextData = objectData["aNextList"] as ArrayList;
			foreach ( Hashtable itemData in nextData ) {
				ProfileRewardItem profItem = new ProfileRewardItem( itemData );
				_aNextList.Add( profItem );
			}
			_nextSheetName = AScomp.toString( objectData["nextSheetName"] );
		}	
		
		_bChange = true;
	}
	

	public ProfileRewardItem getDayItem()
	{
		// getDay is 1-based: day 3 returns _aList[2], so the day must lie between 1 and the list
		// count.
		return _aList[_getDay-1] as ProfileRewardItem;
	}

	public virtual void reset()
	{
		// Only the change flag is cleared; the lists stay as they are.
		_bChange = false;
	}
}
