/// <summary>
/// Event-script triggers of the shop. Each process has its own hundred (scout 300, formation 400,
/// synthesis 500, equipment synthesis 600); the shop takes 700.
/// </summary>
public static class AdvEvent
{
	public static class ID
	{
		public const int TUTORIAL_GATE = 700;
	}
}
