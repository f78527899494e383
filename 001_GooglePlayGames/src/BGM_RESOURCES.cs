/// <summary>
/// Music ids (positions in sound/SoundData.xml) by screen.
/// </summary>
public static class BGM_RESOURCES
{
	public const int BGM_HOME = 3;	// ホーム (その他・牧場・図鑑と同じ曲)
}
