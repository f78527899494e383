/// <summary>
/// Sound effect ids of the menus: positions in sound/SoundData.xml. ANNAI_DECIDE is the resident
/// decide sound (17) that AsSoundManager loads at start.
/// </summary>
public class Sound
{
	public enum SE
	{
		ANNAI_DECIDE = 17,
		JINGLE_GET_ACHIEVEMENT = 48,
	}
}
