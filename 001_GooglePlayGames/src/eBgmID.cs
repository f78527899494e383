/// <summary>
/// Music ids (positions in sound/SoundData.xml) by cue name; 0 to 10 are the other screens'.
/// </summary>
public enum eBgmID
{
	M0042 = 11,	// チーム
}
