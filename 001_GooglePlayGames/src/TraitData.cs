/// <summary>
/// Trait ids and trait class tags that the skills look up on a monster.
/// </summary>
public class TraitData
{
	/// <summary>
	/// The critical guard trait (かいしんガード): a target holding it takes no critical.
	/// </summary>
	public const int ID_CRIT_GUARD = TraitID.KAISHIN_GUARD;

	/// <summary>
	/// Class tag of TraitMetalBody (TraitBase.m_classType).
	/// </summary>
	public const int CLS_METALBODY = TraitBase.TRAIT_TYPE_METALBODY;
}
