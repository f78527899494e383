/// <summary>
/// Special skill codes that have no name in SkillId; they use codes the SkillId list leaves unnamed.
/// </summary>
public class BattleTable
{
	public enum SPSKILL_ID
	{
		SPSKILL_KAIDIAHOUGYOKU = 243,	// ケイディアの宝玉
	}
}
