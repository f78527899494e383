/// <summary>
/// Species ids of the guest helpers whose AI waits before healing and support skills
/// (AIBase2.isSpecialHealCharacter). They sit in a block of their own, apart from the ids of the
/// monsters players collect.
/// </summary>
public static class AISpeciesEntry
{
	public const int MetoNPCPriest4 = 1001;
	public const int MetoNPCPriest5 = 1002;
	public const int MetoNPCPriest6 = 1003;
	public const int MetoNPCWizard5Uniq = 1004;
	public const int MetoNPCKnight6 = 1005;
	public const int PinkHat = 1006;
	public const int GreenHat = 1007;
}
