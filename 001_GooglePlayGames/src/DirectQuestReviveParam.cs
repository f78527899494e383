/// <summary>
/// Carries the revive inputs: the monster, the heal value (default 1), the route and the condition
/// and trait ids. The route constants are REVIVE_TYPE_CONDITION and REVIVE_TYPE_TRAIT, and the
/// route and ids default to -1.
/// </summary>
public	class	DirectQuestReviveParam {
	public	const int	REVIVE_TYPE_CONDITION	= 0;
	public	const int	REVIVE_TYPE_TRAIT		= 1;

	public	BattleMonster	m_mons;
	public	int				m_healVal;
	public	int				m_roots;
	public	int				m_conditionId;
	public	int				m_traitId;
	
	public	DirectQuestReviveParam
	(
		BattleMonster	mons,
		int				healVal = 1,
		int				roots = -1,
		int				conditionId = -1,
		int				traitId = -1
	){
		m_mons			= mons;
		m_healVal		= healVal;
		m_roots			= roots;
		m_conditionId	= conditionId;
		m_traitId		= traitId;
	}
}
