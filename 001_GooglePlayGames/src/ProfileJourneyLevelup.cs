/*
 * Level-up history for one monster. setProfileObject reads the monster's unique id, finds its
 * species in the user profile, and builds one ProfileJourneyLevelupParam per entry.
 */
using System.Collections;

public class ProfileJourneyLevelup
{
	private int _monsUniqId;
	public int m_monsUniqId {
		get { return _monsUniqId; }
	}
	
	private ArrayList _aLevelup;
	public ArrayList m_aLevelup {
		get { return _aLevelup.Clone() as ArrayList; }
	}
	
	
	
	public ProfileJourneyLevelup()
	{
		
	}
	
	public void setProfileObject( Hashtable data )
	{
		_monsUniqId = AScomp.toInt( data["id"] );
		// The id must already resolve to a monster profile, since its m_profSpecies is read
		// directly.
		ProfileMonsterSpecies profSpecies = ProfileSystem.m_profileUser.getMonsterProfile( _monsUniqId ).m_profSpecies;
		_aLevelup = new ArrayList();
		ArrayList aLevelup = data["aLevelup"] as ArrayList;
		foreach ( Hashtable paramData in aLevelup ) {
			var param = new ProfileJourneyLevelupParam();
			param.setProfileObject( paramData, profSpecies );
			_aLevelup.Add( param );
		}
	}
}
