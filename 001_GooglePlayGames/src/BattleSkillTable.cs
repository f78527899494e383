/// <summary>
/// Skill codes that have no name in SkillID; they use codes the SkillID list leaves unnamed.
/// </summary>
public class BattleSkillTable
{
	public enum _SKILL_ID
	{
		ARETA = 242,	// 行動不能
	}
}
