/// <summary>
/// Skill codes that have no name in SkillId; they use codes the SkillId list leaves unnamed.
/// </summary>
public class BattleSkillTable
{
	public enum _SKILL_ID
	{
		ARETA = 242,	// 行動不能
	}
}
