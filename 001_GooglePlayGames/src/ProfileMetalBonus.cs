/*
 * Keeps a per-species experience bonus table filled from received data.
 */
using System.Collections;

public class ProfileMetalBonus
{
	// speciesId, exp
	private Hashtable _aMetalBonus = new Hashtable();

	public ProfileMetalBonus()
	{
	}

	public void setReceiveData(ArrayList P2301Result_aMetalExp)
	{
		foreach (Hashtable ht in P2301Result_aMetalExp)
		{
			int speciesId = AScomp.toInt(ht["speciesId"]);
			int exp = AScomp.toInt(ht["exp"]);

			_aMetalBonus[speciesId] = exp;
		}
	}


	public int selectMetalBonus(int speciesId)
	{
		// Species with no entry give 0; a repeated speciesId keeps its last value.
		return _aMetalBonus[speciesId] == null ? 0 : AScomp.toInt(_aMetalBonus[speciesId]);
	}
}
