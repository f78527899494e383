/*
 * Holds one monster that can appear on an expedition. setParam fills its rank, name and species id
 * from a Hashtable, and the m_ properties only read those values back. ExpeditionInfoParam.setInfo
 * builds one of these for each entry in its "aMonster" list.
 */
using System.Collections;

// ************************************************************************ //
/// <summary>
/// 遠征出現モンスター情報
/// </summary>
// ************************************************************************ //
public class ExpeditionAppearanceMonster
{
//=========================================================================
// var
//=========================================================================

	private int _rank;
	private string _name;
	private int _speciesId;
	
//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionAppearanceMonster()
	{
	}

	public int m_rank { get { return _rank; } }

	public string m_name { get { return _name; } }

	public int m_speciesId { get { return _speciesId; } }

	public void setParam(Hashtable data)
	{
		// Each value goes through an AScomp conversion, not a direct cast, so the Hashtable can
		// hold the number in whatever boxed form its source produced.
		_rank = AScomp.toInt(data["rank"]);
		_name = AScomp.toString(data["name"]);
		_speciesId = AScomp.toInt(data["speciesId"]);
	}
}
