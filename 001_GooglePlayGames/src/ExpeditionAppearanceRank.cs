/*
 * Holds one rank and how likely it is to appear on an expedition. setParam fills both values from
 * a Hashtable, and ExpeditionInfoParam.setInfo builds one of these for each entry in its "aRank"
 * list.
 */
using System.Collections;

// ************************************************************************ //
/// <summary>
/// 遠征出現ランク情報
/// </summary>
// ************************************************************************ //
public class ExpeditionAppearanceRank
{
//=========================================================================
// var
//=========================================================================

	private int _rank;
	private float _probabirity;
	
//-------------------------------------------------------------------------
/// <summary>
/// コンストラクタ
/// </summary>
// ---------------------------------------------------------------------
	public ExpeditionAppearanceRank()
	{
	}

	public int m_rank { get { return _rank; } }

	public float m_probabirity { get { return _probabirity; } }

	public void setParam(Hashtable data)
	{
		_rank = AScomp.toInt(data["rank"]);
		// The Hashtable key is spelled "probability", unlike the field and property names, so
		// anything that writes this data must use the key as shown here.
		_probabirity = AScomp.toFloat(data["probability"]);
	}
}
