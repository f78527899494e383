/// <summary>
/// Holds the display name, rank and species profile of one monster for the expedition probability
/// list; only the constructor sets these values.
/// </summary>
public class ExpeditionMonsterInfoData {
	public int m_rank{	get{ return( _rank ); }	}
	public string m_name{	get{ return( _name ); }	}
	public ProfileMonsterSpecies m_profile{	get{ return( _profile ); }	}

	private int						_rank;
	private string					_name;
	private ProfileMonsterSpecies	_profile;
	
	public ExpeditionMonsterInfoData( string name, int rank, ProfileMonsterSpecies prof ) {
		_name	= name;
		_rank	= rank;
		
		_profile	= prof;
	}
}
