/// <summary>
/// Special skill codes that have no name in SkillID; they use codes the SkillID list leaves unnamed.
/// </summary>
public class BattleTable
{
	public enum SPSKILL_ID
	{
		SPSKILL_KAIDIAHOUGYOKU = 243,	// ケイディアの宝玉
	}
}
