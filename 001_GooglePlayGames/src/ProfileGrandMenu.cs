/*
 * Holds grand menu entries from a profile Hashtable in seven slots indexed by menu type, and for a
 * given type returns the first entry whose time window contains the current time. getMenuItem
 * finds nothing until setProfile has filled a slot, because every slot starts as null. The quest
 * counts are not stored here; each read asks the quest manager again.
 */
using System.Collections;


public class ProfileGrandMenu
{
	ArrayList	_aMenu;
	bool		_bNewStory;

	public ProfileGrandMenu()
	{
		_aMenu = new ArrayList();
		for (int i = 0; i < 7; i++) {
			_aMenu.Add( null );
		}
	}
	public ArrayList	m_aMenu { get { return _aMenu; } }
	public bool			m_bNewStory { get { return _bNewStory; } }

	public int			m_questNum { get { return EquestManager.getInstance().getEquestNoneClearNum(); } }
	public int			m_questMax { get { return EquestManager.getInstance().getEquestListMax(); } }

	////////////////////////////////////////////////////////////////////////////////

	public void	setProfile( Hashtable data )
	{
		_bNewStory = AScomp.toBoolean( data["bNewStory"] );

		// メニュー情報の取得
		_aMenu.Clear();
		for (int i = 0; i < 7; i++) {
			_aMenu.Add( null );
		}
		// Each type must be 0 to 6, because the list is refilled with exactly seven null slots
		// above; any other value throws on assignment. A type repeated in the data overwrites the
		// earlier array.
		foreach (Hashtable hashType in data["aMenu"] as ArrayList) {
			ArrayList		aItemList = hashType["aList"] as ArrayList;
			int				eType     = (int)hashType["type"];
			ProfileGrandMenuItem[]	aMenuItem = new ProfileGrandMenuItem[ aItemList.Count ];
			
			int		index = 0;
			foreach (Hashtable itemList in aItemList) {
				ProfileGrandMenuItem	item = new ProfileGrandMenuItem( itemList );
				aMenuItem[ index ] = item;
				index++;
			}
			_aMenu[ eType ] = aMenuItem;
		}
	}
	
	public ProfileGrandMenuItem	getMenuItem( int type )
	{
		ProfileGrandMenuItem[]	aItem = _aMenu[ type ] as ProfileGrandMenuItem[];
		if (aItem == null) {
			return null;
		}
		foreach (ProfileGrandMenuItem item in aItem) {
			if (item.m_bTime) {
				return item;
			}
		}
		return null;
	}
}
