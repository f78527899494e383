/*
 * Encounter area read from a hash: an encounter position clamped to zero or more, and a fresh list
 * of ProfileJourneyGroup built from its group entries.
 */
using System.Collections;

public class ProfileJourneyArea : ProfileBase
{
	public int m_encountPos;
	
	public ArrayList m_aGroup;
	
	public ProfileJourneyArea()
	{
		
	}
	
	public override void setProfile( Hashtable objectData ) {
		m_encountPos = AScomp.toInt( objectData["encountPos"] );
		// Negative positions are stored as 0, so -3 becomes 0.
		if ( m_encountPos < 0 ) {
			m_encountPos = 0;
		}
		m_aGroup = new ArrayList();

		var objectGroup = objectData["group"] as ArrayList;
		foreach ( Hashtable objGroup in objectGroup ) {
			var areaGroup = new ProfileJourneyGroup();
			areaGroup.setProfile( objGroup );
			m_aGroup.Add( areaGroup );
		}
	}
}
