/// <summary>
/// Text alignment of the character window, numbered as TextControl numbers it (left 0, center 1,
/// right 2).
/// </summary>
public static class CharacterWindowJapaneseMessage
{
	public static class ALIGN_MODE
	{
		public const int CENTER = 1;
	}
}
