/// <summary>
/// Sound effect ids of the battle actions: positions in sound/SoundData.xml.
/// </summary>
public static class SoundMap
{
	public const int SE_HOMERUNMON = 44;	// ホームランモーション
}
