/// <summary>
/// Sound ids of the synthesis screens: positions in sound/SoundData.xml. ONE_LEVELUP is the
/// level-up jingle (ME 10), as the other level-up screens play it.
/// </summary>
public class SoundSetup
{
	public enum SE
	{
		ONE_LEVELUP = 10,
		STONE_FALL = 47,	// 落下時SE
	}
}
