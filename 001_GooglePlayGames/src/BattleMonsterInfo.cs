/// <summary>
/// Plain data record for a battle monster; m_profSpecies looks up species data by m_speciesId on
/// every read.
/// </summary>
public class BattleMonsterInfo
{
	public int m_speciesId;
	public int m_uniqueId;
	public bool m_bBoss;
	public int m_level;
	public int m_exp;
	public ProfileMonsterSpecies m_profSpecies
	{
		get{ return ProfileMonsterSpeciesManager.getInstance().getSpeciesData(m_speciesId); }
	}
	public BattleMonsterInfo()
	{
	}
	
}
